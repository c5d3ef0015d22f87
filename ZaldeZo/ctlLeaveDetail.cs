/*
 * Shows a list of leave entries for one or more employees, with used, earned and accumulated hours
 * in a sortable list view. Init must run first: it loads the saved sort and removes the Employee
 * and PPE columns when they are not wanted. After that, Requery with an employee filter and a
 * leave filter stores both filters, and later parameterless requeries reuse them. Each requery
 * starts MyAsyncRequery.Work on a new thread, which loads leaves (or takes the given array),
 * formats them into rows, sorts them with the shared ListComparer and splits them into blocks.
 * OnRequeryCompleted then fills the list from those blocks and subscribes this control once to
 * LeaveSync2, so later leave changes come back through Requery(reasonMask).
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using System.Data.SqlClient;
using QuaroTo;
using WelleFen;
using PrisaTia;
using WellaRia;
using PrivaFen;

namespace ZaldeZo
{
	internal class ctlLeaveDetail : PrisaTia.ctlAxDetail, QuaroTo.IRequeryLeave2
	{
		protected Global m_oGlobal = null;
		private System.Windows.Forms.ColumnHeader colEmployee;
		/// <summary>
		/// Cleared in Init when the company flags lack LeavePPE, and passed to FormatItem so that
		/// rows match the remaining columns.
		/// </summary>
		private bool m_fShowPPE = true;
		private System.Windows.Forms.ColumnHeader colPeriod;
        protected FilterCriteriaEmployees m_oFilterCriteriaEmployees = null;
        protected LeaveFilter m_oTypeFilter = null;
		private System.Windows.Forms.ColumnHeader colAccumulated;
		private System.Windows.Forms.MenuItem mnuOpenPerson;
		private System.Windows.Forms.ColumnHeader colRequested;
		private System.Windows.Forms.ColumnHeader colTypes;
		private System.Windows.Forms.ColumnHeader colUsed;
		private System.Windows.Forms.ColumnHeader colNote;
		private System.Windows.Forms.ColumnHeader colEarned;
		private System.Windows.Forms.ColumnHeader colPPE;
		private bool m_fShowEmployee;
		/// <summary>
		/// This instance is both the list view's sorter and the sorter the worker thread uses, so
		/// background results come back in the current column and direction.
		/// </summary>
		private ListComparer m_oSorter = new ListComparer();
		/// <summary>
		/// Guards against subscribing to LeaveSync2 twice, and tells Dispose whether to
		/// unsubscribe.
		/// </summary>
		private bool m_fSubscribed = false;
		private System.EventHandler m_oSortedHandler;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Orders rows by the LeaveListItem stored in each row's Tag, and returns 0 for anything
		/// else. For example, with Column = UsedSeconds, 3600 against 7200 gives -1; with
		/// Descending set, that becomes 1, so the larger value sorts first.
		/// </summary>
		private class ListComparer : IComparer 
		{
			/// <summary>
			/// There is no case for Start, so the default branch gives 0 and the Start tie-break
			/// below does the whole ordering.
			/// </summary>
			public LeaveFieldEnum Column = LeaveFieldEnum.Start;
			public bool Descending = false;
			public int Compare(object a, object b) 
			{
				ListViewItem ai = a as ListViewItem;
				ListViewItem bi = b as ListViewItem;
				if (ai == null || bi == null) 
					return 0;
				LeaveListItem ali = ai.Tag as LeaveListItem;
				LeaveListItem bli = bi.Tag as LeaveListItem;
				if (ali == null || bli == null)
					return 0;
				int rc;
				switch (Column) 
				{
					case LeaveFieldEnum.Requested:
						rc = ali.Requested.CompareTo(bli.Requested);
						break;
					case LeaveFieldEnum.Employee:
						rc = ali.Employee.CompareTo(bli.Employee);
						break;
					case LeaveFieldEnum.TypeOfLeave:
						rc = ali.Types.CompareTo(bli.Types);
						break;
					case LeaveFieldEnum.UsedSeconds:
						rc = ali.UsedSeconds.CompareTo(bli.UsedSeconds);
						break;
					case LeaveFieldEnum.EarnedSeconds: 
						rc = ali.EarnedSeconds.CompareTo(bli.EarnedSeconds);
						break;
					case LeaveFieldEnum.AccumulatedSeconds:
						rc = ali.AccumulatedSeconds.CompareTo(bli.AccumulatedSeconds);
						break;
					case LeaveFieldEnum.Note:
						rc = ali.Note.CompareTo(bli.Note);
						break;
                    case LeaveFieldEnum.PPE:
                        rc = ali.PPEStart.CompareTo(bli.PPEStart);
                        break;
					default:
						rc = 0;
						break;
				}

				// if equals, do secondary sort by start
				if (rc == 0)
					rc = ali.Start.CompareTo(bli.Start);

				// The sign is flipped after the tie-break, so descending order also reverses the
				// Start order among equal keys.
				if (Descending)
					rc = -rc;
				return rc;
			}
		}

		public LeaveFilter LeaveFilter { get { return m_oTypeFilter; } }

		public FilterCriteriaEmployees EmployeesFilter {
			get { return m_oFilterCriteriaEmployees; }
			set { m_oFilterCriteriaEmployees = value; }
		}


		public ctlLeaveDetail()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Matches the header object rather than the index, because Init may have removed columns
		/// and shifted the positions. colPeriod and any unmatched header map to Start.
		/// </summary>
		private LeaveFieldEnum GetLeaveFieldFromColumn(int column) 
		{
			ColumnHeader h = this.lvItems.Columns[column];
            if (h == colPPE)
                return LeaveFieldEnum.PPE;
			if (h == colRequested)
				return LeaveFieldEnum.Requested;
			if (h == colEmployee)
				return LeaveFieldEnum.Employee;
			if (h == colTypes)
				return LeaveFieldEnum.TypeOfLeave;
			if (h == colUsed)
				return LeaveFieldEnum.UsedSeconds;
			if (h == colEarned)
				return LeaveFieldEnum.EarnedSeconds;
			if (h == colAccumulated)
				return LeaveFieldEnum.AccumulatedSeconds;
			if (h == colNote)
				return LeaveFieldEnum.Note;

			return LeaveFieldEnum.Start;
		}

		/// <summary>
		/// Clicking the current sort column toggles the direction, and clicking a new column starts
		/// it ascending. The sort runs before OnSorted, so the saved settings match what is shown.
		/// </summary>
		private void lvItems_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
			LeaveFieldEnum newField = this.GetLeaveFieldFromColumn(e.Column);
			if (newField == m_oSorter.Column)
				m_oSorter.Descending = !m_oSorter.Descending;
			else
				m_oSorter.Descending = false;
			m_oSorter.Column = newField;
			lvItems.Sort();

			OnSorted(new EventArgs());
		}

		public event System.EventHandler Sorted {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {
				m_oSortedHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {
				m_oSortedHandler -= value;
			}
		}

		/// <summary>
		/// Must be called before any Requery, because MyRequery throws while m_oGlobal is null. The
		/// column removals here keep the headers aligned with the subitems FormatItem adds only
		/// under the same flags.
		/// </summary>
		public void Init(Global global, bool showEmployee) 
		{
			m_oSorter.Column = global.UserSettings.LeaveHistorySortField;
			m_oSorter.Descending = global.UserSettings.LeaveHistorySortDescending;
			lvItems.ListViewItemSorter = m_oSorter;
			m_fShowEmployee = showEmployee;
			m_oGlobal = global;
			if (!showEmployee) 
				lvItems.Columns.Remove(colEmployee);
			if ((global.Flags & CompanyFlagEnum.LeavePPE) == 0) 
			{
				m_fShowPPE = false;
				lvItems.Columns.Remove(colPPE);
			}
		}

		/// <summary>
		/// Ignores every reason except Date, OtherPeriodsDelete, OtherPeriodsEarnedChange and
		/// OtherPeriodsEdit. For those it reloads from the database with the stored filters.
		/// </summary>
		public void Requery(RequeryLeaveReasonEnum reasonMask)
		{
			if ((reasonMask & (RequeryLeaveReasonEnum.Date 
				| RequeryLeaveReasonEnum.OtherPeriodsDelete 
				| RequeryLeaveReasonEnum.OtherPeriodsEarnedChange
				| RequeryLeaveReasonEnum.OtherPeriodsEdit)) != 0)
			{
				Requery();
			}
		}

        public void Requery(FilterCriteriaEmployees filter, LeaveFilter typeFilter)
        {
            Requery(filter, typeFilter, null);
        }

		/// <summary>
		/// When items is null, the worker loads the leaves from the database. Otherwise the given
		/// array is only formatted and sorted.
		/// </summary>
		public void Requery(FilterCriteriaEmployees filter, LeaveFilter typeFilter, LeaveListItem[] items)
		{
			Debug.AssertIfNull(filter, "FilterCriteriaEmployees");
			Debug.AssertIfNull(typeFilter, "LeaveFilter");

			this.m_oFilterCriteriaEmployees = filter;
			this.m_oTypeFilter = typeFilter;
			MyRequery(items);
		}

		public void RequeryBCTypesChanged()
		{
			this.Requery();
		}

		/// <summary>
		/// Static so that the worker thread can build rows without touching the control. The
		/// subitems are added in the same order as the columns in InitializeComponent: PPE (when
		/// shown), Date, Requested, Employee (when shown), Type, Used, Earned, Accumulated, Note.
		/// </summary>
		public static void FormatItem(ListViewItem item, LeaveListItem leave, bool showEmployee, bool showPPE) 
		{
			string sPeriod;
			// A single-day entry shows one date; any other entry shows a range.
			if (leave.Start == leave.Stop)
				sPeriod = leave.Start.ToString("yyyy-MM-dd");
			else
				sPeriod = NullableDate.FormatDateRange(leave.Start, leave.Stop);
			// Cloned before item.Font is replaced, so that Earned, Accumulated and Note keep the
			// unstyled font.
			Font fontPlain = (Font)item.Font.Clone();
			Font font1;
			// Pending wins over Informational: an entry with both flags is struck out, not italic.
			if ((leave.Attributes & LeaveListItemAttributesEnum.Pending) != 0)
				font1 = new Font(item.Font.FontFamily, item.Font.Size, FontStyle.Strikeout);
			else if ((leave.Attributes & LeaveListItemAttributesEnum.Informational) != 0)
				font1 = new Font(item.Font.FontFamily, item.Font.Size, FontStyle.Italic);
			else
				font1 = (Font)item.Font.Clone();
			item.Font = font1;
			// Without this, every subitem would take the row's font and color, and the per-column
			// fonts set below would be lost.
			item.UseItemStyleForSubItems = false;
			item.Tag = leave;
			if (showPPE) 
			{
				item.Text = NullableDate.FormatDateRange(leave.PPEStart, leave.PPEStop);
				FormatSubitem(item.SubItems.Add(sPeriod), item.ForeColor, font1);
			}
			else
				item.Text = sPeriod;
			if ((leave.Attributes & LeaveListItemAttributesEnum.CannotProcess) > 0)
				item.ForeColor = Color.Red;
			else if ((leave.Attributes & LeaveListItemAttributesEnum.CalculatedAdjustment) > 0)
				item.ForeColor = Color.Gray;

			FormatSubitem(item.SubItems.Add(leave.Requested.ToShortDateString("")), item.ForeColor, font1);
			if (showEmployee)
				FormatSubitem(item.SubItems.Add(leave.Employee), item.ForeColor, font1);
			FormatSubitem(item.SubItems.Add(leave.Types), item.ForeColor, font1);
			FormatSubitem(item.SubItems.Add(NullableDate.ConvertSecondsToHoursText(leave.UsedSeconds)), item.ForeColor, font1);
			FormatSubitem(item.SubItems.Add(NullableDate.ConvertSecondsToHoursText(leave.EarnedSeconds)), item.ForeColor, fontPlain);
			FormatSubitem(item.SubItems.Add(NullableDate.ConvertSecondsToHoursText(leave.AccumulatedSeconds)), item.ForeColor, fontPlain);
			FormatSubitem(item.SubItems.Add(StringUtilities.CleanNote(leave.Note)), item.ForeColor, fontPlain);
		}

		private static void FormatSubitem(ListViewItem.ListViewSubItem subitem, Color color, Font font) 
		{
			subitem.ForeColor = color;
			subitem.Font = font;
		}

		public override void Requery()
		{
			MyRequery(null);
		}

		/// <summary>
		/// Holds a snapshot of the inputs taken when the requery starts, plus the outputs read
		/// after the thread ends. Completed is set even when Work fails, so OnRequeryCompleted can
		/// tell a failure from a run that is still going.
		/// </summary>
		class MyAsyncRequery 
		{
			public Exception Exception = null;
			private IComparer m_oSorter;

			public MyAsyncRequery(Global global, FilterCriteriaEmployees filter, LeaveFilter typeFilter, LeaveListItem[] leaves, bool showEmployee, bool showPPE, IComparer sorter, int tooMany)
			{
				this.m_oGlobal = global;
				this.m_oFilter = filter;
				this.m_oTypeFilter = typeFilter;
				this.m_fShowEmployee = showEmployee;
				this.m_fShowPPE = showPPE;
				this.m_oLeaves = leaves;
				this.m_oSorter = sorter;
				this.m_iTooMany = tooMany;
			}
			public ListViewItem[][] Result;
			public int ResultTotal;
			public bool Completed;
			private FilterCriteriaEmployees m_oFilter;
			private Global m_oGlobal;
			private LeaveFilter m_oTypeFilter;
			private LeaveListItem[] m_oLeaves;
			private bool m_fShowEmployee;
			private bool m_fShowPPE;
			private int m_iTooMany;

			public void Work() 
			{
				try 
				{
					if (this.m_oLeaves == null) 
					{
						bool fAuthorized;
						using (SqlConnection cn = this.m_oGlobal.OpenConnection()) 
						{
							int iBatch = this.m_oFilter.Batch(cn);
							this.m_oLeaves = EmployeeLeaves.List(cn, iBatch, m_oTypeFilter, out fAuthorized);
						}
					}
					ListViewItem[] items = new ListViewItem[m_oLeaves.Length];
					int ptr = 0;
					foreach (LeaveListItem li in this.m_oLeaves) 
					{
						items[ptr] = new ListViewItem();
						FormatItem(items[ptr], li, m_fShowEmployee, m_fShowPPE);
						ptr++;
					}

					ArrayList sorted = new ArrayList(items);
					sorted.Sort(this.m_oSorter);

					// divide into blocks
					Result = new ListViewItem[(sorted.Count - 1) / m_iTooMany + 1][];
					int block = 0;
					int item = 0;

					for (ptr = 0; ptr < sorted.Count; ptr++) 
					{
						// A block is allocated when its first row arrives. Its length is the
						// remaining count capped at the block size, so the last block is exactly
						// as long as the leftovers.
						if (item == 0) 
						{
							int len = sorted.Count - ptr;
							if (len > m_iTooMany)
								len = m_iTooMany;
							Result[block] = new ListViewItem[len];
						}
						Result[block][item] = (ListViewItem)sorted[ptr];
						item++;
						if (item == m_iTooMany) 
						{
							item = 0;
							block++;
						}
					}
					ResultTotal = sorted.Count;
				}
				catch (Exception ex) 
				{
					// The exception is kept rather than thrown on the worker thread;
					// OnRequeryCompleted rethrows it.
					Exception = ex;
				}
				Completed = true;
			}

		}
		private Thread m_oThread;
		private MyAsyncRequery m_oAsyncRequery;

		/// <summary>
		/// Guards that Init and the filtered Requery have both run. It then aborts the previous
		/// worker only while that worker is in ThreadState.Running (value 0), starts a new one and
		/// hands the thread to the base class. The value 269 is the block size.
		/// </summary>
		private void MyRequery(LeaveListItem[] items)
		{
			if (m_oGlobal == null)
				throw new System.ApplicationException("ctlLeaveDetail.Init must be called before calling Requery.");
            if (m_oFilterCriteriaEmployees == null || m_oTypeFilter == null)
				throw new System.ApplicationException("ctlLeaveDetail.Requery(employeeFilter,leaveFilter) must be called before calling Requery().");


			// abort previous requery and start a new one
			if (null != m_oThread && 0 == m_oThread.ThreadState)
				m_oThread.Abort();
			// Replacing m_oAsyncRequery means OnRequeryCompleted only ever reads the newest job.
			m_oAsyncRequery = new MyAsyncRequery(m_oGlobal, this.m_oFilterCriteriaEmployees, 
				this.m_oTypeFilter, items, this.m_fShowEmployee, this.m_fShowPPE, this.m_oSorter, 269);
			m_oThread = new Thread(new ThreadStart(this.m_oAsyncRequery.Work));
			m_oThread.Start();
			this.BeginRequeryingList(m_oThread);
		}

		/// <summary>
		/// Returns without changes while the current job is unfinished. A worker failure is
		/// rethrown as an ApplicationException with the same message and the original as the inner
		/// exception. The rows are added block by block, stopping early when CanceledRefresh is
		/// set, and EndRefreshingList always runs.
		/// </summary>
		protected override void OnRequeryCompleted()
		{
			// don't consume, if the results are still working
			if (!m_oAsyncRequery.Completed)
				return;

			// if exception occurred, process it and return
			if (m_oAsyncRequery.Exception != null)
				throw new ApplicationException(m_oAsyncRequery.Exception.Message, m_oAsyncRequery.Exception);

			this.BeginRefreshingList(m_oAsyncRequery.ResultTotal);
			try 
			{
				// Cleared first, so the new rows replace the old ones instead of adding to them.
				this.Items.Clear();
				foreach(ListViewItem[] array in m_oAsyncRequery.Result) 
				{
					this.AddRange(array);
					if (this.CanceledRefresh)
						break;
				}
			}
			finally 
			{
				this.EndRefreshingList();
			}

			// subscribe (if not already)
			if (!(m_fSubscribed)) {
				// Subscribing only after the first load avoids change notifications before any
				// data is shown; Dispose undoes this.
				m_oGlobal.Syncs.LeaveSync2.Subscribe(this);
				m_fSubscribed = true;
			}
		}

		protected override void AddObject()
		{
			frmLeaveUsed f = new frmLeaveUsed();
			// Passes false for the last argument, whereas btnAddFam in ctlLeaveDetail2 passes true
			// for it.
			f.ShowForInsert(WelleFen.WindowUtilities.GetMDIParent(ParentForm), m_oGlobal, m_oFilterCriteriaEmployees.EmployeeID, false);
		}

		/// <summary>
		/// Calculated adjustments are refused with a message. Adjustment entries open an update
		/// dialog, and family or medical entries open through FnOpenLeave. Entries with none of
		/// these flags do nothing. Adjustment is checked first.
		/// </summary>
		protected override void EditObject()
		{
			LeaveListItem li = (LeaveListItem)this.SelectedObject;
			// if it is a calculated adjustment, display message
			if ((li.Attributes & LeaveListItemAttributesEnum.CalculatedAdjustment) > 0) 
			{
				StandardMsgs.Inform("You cannot edit this entry because the system automatically generated it based on the leave accrual plan.", "Cannot Edit Calculated Adjustments");
				return;
			}
			if ((li.Attributes & LeaveListItemAttributesEnum.Adjustment) > 0) 
			{
                using (frmLeaveEarned f = new frmLeaveEarned())
                {
                    f.ShowDialogForUpdate(this, m_oGlobal, li.ID);
                }
			} 
			else if ((li.Attributes & LeaveListItemAttributesEnum.UsedByFamilyOrMedical) > 0)  
			{
				m_oGlobal.FnOpenLeave(li.ID);
			}
		}

		private void mnuOpenPerson_Click(object sender, System.EventArgs e)
		{
			if (this.SelectedItem != null) 
			{
				LeaveListItem li = (LeaveListItem)this.SelectedObject;
				m_oGlobal.FnOpenPerson(li.EmployeeID, PersonTabEnum.Leave);
			}
		}

		protected override void EnableDisableMenuItems()
		{
			ListViewItem i = this.SelectedItem;
			this.mnuOpenPerson.Visible = (i != null);
			base.EnableDisableMenuItems();		
		}


		/// <summary>
		/// Calculated adjustments cannot be deleted. After confirmation, family or medical entries
		/// are deleted through UsedLeaves and all others through DeleteLeaveEarned.
		/// </summary>
		protected override void DeleteObject()
		{
			LeaveListItem li = (LeaveListItem)this.SelectedObject;
			// if it is a calculated adjustment, display message
			if ((li.Attributes & LeaveListItemAttributesEnum.CalculatedAdjustment) > 0) 
			{
				StandardMsgs.Inform("The system automatically generated this adjustment based on the paid leave accrual plan. To change the paid leave accrual plan, click CHANGE ACCRUAL.", "Cannot Delete Calculated Adjustments");
				return;
			}

			if (StandardMsgs.ConfirmDelete(this)) 
			{
				using (SqlConnection cn = m_oGlobal.OpenConnection())
				{
					if ((li.Attributes & LeaveListItemAttributesEnum.UsedByFamilyOrMedical) > 0) 
					{
						UsedLeaves.Delete(cn, li.ID);
					} 
					else 
					{
                        EmployeeLeaves.DeleteLeaveEarned(cn, true, li.ID);
					}
				}
				// Date is one of the reasons Requery(reasonMask) reacts to, so this list reloads
				// to drop the deleted row.
				m_oGlobal.Syncs.LeaveSync2.Requery(RequeryLeaveReasonEnum.Date);
				this.EnableDisableButtons();
			}
		}

		/// <summary>
		/// Saves the column and direction to user settings, which Init reads the next time the
		/// control is set up, then raises Sorted.
		/// </summary>
		protected virtual void OnSorted(EventArgs e)
		{
			m_oGlobal.UserSettings.LeaveHistorySortField = this.m_oSorter.Column;
			m_oGlobal.UserSettings.LeaveHistorySortDescending = this.m_oSorter.Descending;
			if (m_oSortedHandler != null)
				m_oSortedHandler(this, new System.EventArgs());
		}

		protected override void Dispose( bool disposing )
		{
			// detach from global (if not done)
			if (disposing) {
				// Unsubscribes only when OnRequeryCompleted has subscribed.
				if (m_oGlobal != null && m_fSubscribed) {
					m_oGlobal.Syncs.LeaveSync2.Unsubscribe(this);
				} 
				if (components != null) 
					components.Dispose();
			} // disposing
			base.Dispose( disposing );
		}

		/// <summary>
		/// The column order added here must stay in step with the subitem order in FormatItem, and
		/// GetLeaveFieldFromColumn relies on these header objects.
		/// </summary>
		private void InitializeComponent()
		{
            this.colPeriod = new System.Windows.Forms.ColumnHeader();
            this.colTypes = new System.Windows.Forms.ColumnHeader();
            this.colUsed = new System.Windows.Forms.ColumnHeader();
            this.colNote = new System.Windows.Forms.ColumnHeader();
            this.colEarned = new System.Windows.Forms.ColumnHeader();
            this.colEmployee = new System.Windows.Forms.ColumnHeader();
            this.colAccumulated = new System.Windows.Forms.ColumnHeader();
            this.mnuOpenPerson = new System.Windows.Forms.MenuItem();
            this.colRequested = new System.Windows.Forms.ColumnHeader();
            this.colPPE = new System.Windows.Forms.ColumnHeader();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // colPeriod
            // 
            this.colPeriod.Text = "Date";
            this.colPeriod.Width = 136;
            // 
            // colTypes
            // 
            this.colTypes.Text = "Type";
            this.colTypes.Width = 120;
            // 
            // colUsed
            // 
            this.colUsed.Text = "Used";
            this.colUsed.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // colNote
            // 
            this.colNote.Text = "Note";
            this.colNote.Width = 240;
            // 
            // colEarned
            // 
            this.colEarned.Text = "Earned";
            this.colEarned.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // colEmployee
            // 
            this.colEmployee.Text = "Employee";
            this.colEmployee.Width = 120;
            // 
            // colAccumulated
            // 
            this.colAccumulated.Text = "Accumulated";
            this.colAccumulated.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.colAccumulated.Width = 90;
            // 
            // mnuOpenPerson
            // 
            this.mnuOpenPerson.Index = 2;
            this.mnuOpenPerson.Text = "&Open Person...";
            this.mnuOpenPerson.Click += new System.EventHandler(this.mnuOpenPerson_Click);
            // 
            // colRequested
            // 
            this.colRequested.Text = "Requested";
            this.colRequested.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.colRequested.Width = 72;
            // 
            // colPPE
            // 
            this.colPPE.Text = "PPE";
            this.colPPE.Width = 136;
            // 
            // ctlLeaveDetail
            // 
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnEdit);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.lvItems);
            this.Name = "ctlLeaveDetail";
            this.lvItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colPPE,
            this.colPeriod,
            this.colRequested,
            this.colEmployee,
            this.colTypes,
            this.colUsed,
            this.colEarned,
            this.colAccumulated,
            this.colNote});
            this.lvItems.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Clickable;
            this.lvItems.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvItems_ColumnClick);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.btnDelete.TabIndex = 40;
            this.btnEdit.TabIndex = 25;
            this.btnEdit.Text = "E&dit...";
            this.btnAdd.TabIndex = 15;
            this.btnAdd.Text = "Add Leave...";
            this.mnuItems.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuOpenPerson});
            this.mnuAdd.Text = "&Add Leave...";
            this.mnuEdit.Text = "E&dit...";
            this.mnuDelete.Index = 3;
		}
	}
}
