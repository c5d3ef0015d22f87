/*
 * A grid control for editing leave adjustments, each giving hours earned or used by an employee.
 * Init must run first: it builds the table columns and loads the leave types. Requery loads rows
 * on a worker thread through AsyncRequeryLeave, and OnRequeryCompleted copies them into the table.
 * Save writes deleted, changed and added rows inside the caller's transaction and then runs one
 * leave recalculation. The hours column holds CreditSeconds negated while the grid is in Used
 * mode, and FillItemFromRow and GetColumnValuesFromObject convert between the shown and the stored
 * sign.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;

using WellaRia;
using QuaroTo;
using WelleFen;
using PrisaTia;
using SelriVel;

namespace ZaldeZo
{
	/// <summary>
	/// Summary description for ctlLeaveBatch.
	/// </summary>
	public class ctlLeaveBatch : PrisaTia.ctlAxGridX
	{
		DataColumn m_oTypeColumn;
		DataGridDateTimeColumnStyle m_oPPEColumnStyle;
		DataGridComboColumnStyle m_oTypeColumnStyle;
		DataGridHoursColumnStyle m_oAdjustmentColumnStyle;
		DataGridPersonColumnStyle m_oEmployeeColumnStyle;
		// Active employees until the first requery, so crediting earned leave into a new batch has a filter.
		FilterCriteriaEmployees m_oEmployeeFilter = FilterCriteriaEmployees.Active2;
		DataColumn m_oEmployeeColumn;
		DataColumn m_oDateColumn;
		DataColumn m_oEarnedColumn;
		DataColumn m_oPPEColumn;
		DataColumn m_oNoteColumn;
		/// <summary>
		/// True while the hours column shows earned hours; when false, every table value is the
		/// negation of the stored CreditSeconds.
		/// </summary>
		bool m_fEarned;
		Global m_oGlobal;

		#region Event

		public event EventHandler ValueChanged;
		public event CancelEventHandler SaveRequested;

		/// <summary>
		/// Runs on RowChanging for every column, including LeaveID, so each newly added row's
		/// values become the defaults for the next new row.
		/// </summary>
		private void SetDefaults(object sender, DataRowChangeEventArgs e) 
		{
			if( e.Action == DataRowAction.Add )
				for( int i = 0; i < e.Row.ItemArray.Length; i++ )
					Columns[i].DefaultValue = e.Row.ItemArray[i];
		}

		/// <summary>
		/// Attached only after a requery has loaded its rows, so rows added during loading are not
		/// checked; reads the Proposed version because the row is not yet committed.
		/// </summary>
		private void ValidateRow(object sender, DataRowChangeEventArgs e)
		{
			if( e.Action == DataRowAction.Add || e.Action == DataRowAction.Change ) {
				NullableInt employeeID = (NullableInt)e.Row[m_oEmployeeColumn, DataRowVersion.Proposed];
				if( employeeID.IsNull )
					throw new FriendlyException("An employee must be selected.");
			}
			if( e.Action == DataRowAction.Add )
				m_oDateColumn.DefaultValue = e.Row[m_oDateColumn];
		}
		
		private void MaybeRaiseDirty(object sender, DataRowChangeEventArgs e) 
		{
			MaybeRaiseDirty();
		}
		
		private void MaybeRaiseDirty(object sender, EventArgs e) {
			MaybeRaiseDirty();
		}

		/// <summary>
		/// Always sets Dirty, whatever the caller, and notifies ValueChanged subscribers; column
		/// BeganEdit and row deletion both route here.
		/// </summary>
		private void MaybeRaiseDirty() {
			Dirty = true;
			if (ValueChanged != null)
				ValueChanged(this, new EventArgs());

		}

		#endregion Event
		
		#region Init

		public ctlLeaveBatch()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		#endregion Init

		#region Public

		[ReadOnly(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int DefaultTypeID {
			set { m_oTypeColumn.DefaultValue = value; }
		}
        public bool Dirty;

		[ReadOnly(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Earned {
			get { return m_fEarned;}
			set {
				if( value != m_fEarned ) {
					DataRow[] aRows;
					aRows = Table.Select("", "", DataViewRowState.Added);
					foreach (DataRow row in aRows) {
						row[m_oEarnedColumn] = -(int)row[m_oEarnedColumn];
					}
					aRows = Table.Select("", "", DataViewRowState.ModifiedCurrent);
					foreach (DataRow row in aRows) {
						row[m_oEarnedColumn] = -(int)row[m_oEarnedColumn];
					}
					aRows = Table.Select("", "", DataViewRowState.Unchanged);
					foreach (DataRow row in aRows) {
						row[m_oEarnedColumn] = -(int)row[m_oEarnedColumn];
						row.AcceptChanges();
					}
					m_oAdjustmentColumnStyle.HeaderText = (value ? "Earned Hrs" : "Used Hrs");
					m_fEarned = value;
					Refresh();
					lnkToggleEarnedUsed.Text = "Switch to " + (m_fEarned ? "Used" : "Earned");
				}
			}
		}
		
		/// <summary>
		/// Columns are added in the order LeaveID, Employee, PPE, Type, Effective, hours, Note;
		/// GetColumnValuesFromObject builds its array in that order and Save reads LeaveID from
		/// index 0.
		/// </summary>
		public void Init(Global global, SelectPersonOptionEnum employeeColumnOptionMask)
		{
			Clear();

			EventHandler eh = new EventHandler(MaybeRaiseDirty);
			Columns.Add("LeaveID", typeof(int));

			m_oEmployeeColumnStyle = new DataGridPersonColumnStyle("Employee", "Employee");
			m_oEmployeeColumn = AddColumnAndStyle(m_oEmployeeColumnStyle, typeof(NullableInt), false, NullableInt.Null);
			m_oEmployeeColumnStyle.BeganEdit += eh;

			m_oPPEColumnStyle = new DataGridDateTimeColumnStyle("PPE", false);
			m_oPPEColumnStyle.ClipTime = true;
			m_oPPEColumnStyle.BeganEdit += eh;
			// The PPE column is always in the table but only gets a visible style when the company
			// LeavePPE flag is set.
			m_oPPEColumn = Columns.Add(m_oPPEColumnStyle.MappingName, typeof(DateTime));
			m_oPPEColumn.AllowDBNull = false;
			m_oPPEColumn.DefaultValue = DateTime.Today;
			if ((@global.Flags & CompanyFlagEnum.LeavePPE) != 0) {
				ColumnStyles.Add(m_oPPEColumnStyle);
			}

			m_oTypeColumnStyle = new DataGridComboColumnStyle("Type");
			m_oTypeColumn = AddColumnAndStyle(m_oTypeColumnStyle, typeof(int), false);
			m_oTypeColumnStyle.BeganEdit += eh;

			DataGridDateTimeColumnStyle oDateColumnStyle = new DataGridDateTimeColumnStyle("Effective", false);
			m_oDateColumn = AddColumnAndStyle(oDateColumnStyle, typeof(DateTime), false, DateTime.Today);
			oDateColumnStyle.BeganEdit += eh;

			// Rounding is on unless the company flag DontRoundThirdsOfHoursToTensOfMinutes is set.
			m_oAdjustmentColumnStyle = new DataGridHoursColumnStyle("Earned Hrs", (@global.Flags & CompanyFlagEnum.DontRoundThirdsOfHoursToTensOfMinutes) == 0);
			m_oEarnedColumn = AddColumnAndStyle(m_oAdjustmentColumnStyle, typeof(int), false, 0);
			m_oAdjustmentColumnStyle.BeganEdit += eh;
			m_fEarned = true;

			DataGridTextBoxColumnStyle oNoteColumnStyle = new DataGridTextBoxColumnStyle("Note");
			m_oNoteColumn =  AddColumnAndStyle(oNoteColumnStyle, typeof(string), false, "");
			oNoteColumnStyle.MaxLength = int.MaxValue;
			oNoteColumnStyle.BeganEdit += eh;

			// ValidateRow is not attached here; OnRequeryCompleted attaches it after the first
			// load.
			Table.RowChanging += new DataRowChangeEventHandler(SetDefaults);
			Table.RowDeleted += new DataRowChangeEventHandler(MaybeRaiseDirty);
            
			m_oGlobal = global;
			LeaveTypeSelect[] aItems;
			using (SqlConnection cn = m_oGlobal.OpenConnection()) {
				aItems = LeaveTypes.List(cn);
			}
			m_oEmployeeColumnStyle.Init(m_oGlobal, employeeColumnOptionMask);
			foreach (LeaveTypeX item in aItems) {
				m_oTypeColumnStyle.AddItem(item.Type, item.TypeID);
			}
			// With no leave types, the Type column gets no default.
			if (aItems.Length > 0)
				DefaultTypeID = aItems[0].TypeID;
            
			// Applies the user's saved mode; when that is Used, the Earned setter flips the header
			// and link text.
			Earned = m_oGlobal.UserSettings.LeaveBatchEarned;
		}

		/// <summary>
		/// The clone is kept for BulkInsert's filter. A running earlier worker is aborted, and
		/// replacing m_oAsync lets OnRequeryCompleted notice that a newer requery superseded the
		/// one it is loading.
		/// </summary>
		public void Requery(FilterCriteriaEmployees employeeFilter, LeaveFilter leaveFilter)
		{
			m_oEmployeeFilter = employeeFilter.Clone();

			if(m_oRequeryThread != null && m_oRequeryThread.ThreadState == System.Threading.ThreadState.Running)
				m_oRequeryThread.Abort();
			
			m_oAsync = new AsyncRequeryLeave(m_oGlobal, employeeFilter, leaveFilter);

			m_oRequeryThread = new Thread(new ThreadStart(m_oAsync.Work));

			BeginRequeryingList(m_oRequeryThread);
		}

		/// <summary>
		/// Runs on the worker thread with its own connection. Errors are stored in Exception
		/// instead of thrown, and Completed is set after the try block.
		/// </summary>
		class AsyncRequeryLeave
		{
			LeaveFilter m_oLeaveFilter;
			FilterCriteriaEmployees m_oEmployeeFilter;
			public EmployeeLeaveEarnedX[] Rows;
			Global m_oGlobal;
			public bool Completed;
			public Exception Exception = null;
			
			public AsyncRequeryLeave(Global global, FilterCriteriaEmployees employeeFilter, LeaveFilter leaveFilter)
			{
				m_oEmployeeFilter = employeeFilter;
				m_oLeaveFilter = leaveFilter;
				m_oGlobal = global;
			}

			public void Work()
			{
				try
				{
					using(SqlConnection cn = m_oGlobal.OpenConnection())
					{
						// The employee filter is resolved into a batch number first, and the leave
						// list is then read for that batch.
						int batch = m_oEmployeeFilter.Batch(cn);
						
						Rows = EmployeeLeaves.ListAsLeaveEarned(cn, batch, m_oLeaveFilter);
					}
				}
				catch(Exception exc)
				{
					Exception = exc;
				}
                
				Completed = true;
			}
		}

		AsyncRequeryLeave m_oAsync;
		Thread m_oRequeryThread = null;

		/// <summary>
		/// Loads rows only when the worker finished without error. The grid is unbound during
		/// loading and ValidateRow is detached, so loaded rows skip validation.
		/// </summary>
		protected override void OnRequeryCompleted()
		{
			if(m_oAsync.Completed && m_oAsync.Exception == null)
			{
				Table.RowChanging -= new DataRowChangeEventHandler(ValidateRow);
				
				Unbind();
				int iRow = 0;
				AsyncRequeryLeave async = m_oAsync;
                
				foreach (EmployeeLeaveEarnedX item in m_oAsync.Rows) 
				{
					// Pumps messages at rows 0, 50, 100 and so on. If a newer Requery replaced
					// m_oAsync meanwhile, this returns without Bind or EndRefreshingList.
					if(iRow%50 == 0)
					{
						System.Windows.Forms.Application.DoEvents();
						if(m_oAsync != async)
							return;
					}

					iRow++;									
						
					object[] aValues	= GetColumnValuesFromObject(item.LeaveID, item);
					Table.Rows.Add(aValues);
				}
				Bind();

				Table.RowChanging += new DataRowChangeEventHandler(ValidateRow);
				// Freshly loaded rows do not count as edits.
				Dirty = false;
			}

			// Reached on failure too, passing the completion state and any error to the base
			// control.
			EndRefreshingList(m_oAsync.Completed, m_oAsync.Exception);
		}

		#endregion Public

		#region Protected

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion Protected

		#region Designer

		private Container components = null;
		private LinkLabel lnkToggleEarnedUsed;
		protected Button btnBulk;

		private void InitializeComponent()
		{
			this.lnkToggleEarnedUsed = new System.Windows.Forms.LinkLabel();
			this.btnBulk = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
			this.pnlHost.SuspendLayout();
			this.pnlReadOnly.SuspendLayout();
			this.pnlGridROContainer.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnDelete
			// 
			this.btnDelete.Text = "Delete Leave";
			// 
			// btnAdd
			// 
			this.btnAdd.Text = "&Add Adjustment";
			// 
			// pnlHost
			// 
			this.pnlHost.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			// 
			// lnkToggleEarnedUsed
			// 
			this.lnkToggleEarnedUsed.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lnkToggleEarnedUsed.LinkArea = new System.Windows.Forms.LinkArea(0, 20);
			this.lnkToggleEarnedUsed.Location = new System.Drawing.Point(352, 0);
			this.lnkToggleEarnedUsed.Name = "lnkToggleEarnedUsed";
			this.lnkToggleEarnedUsed.Size = new System.Drawing.Size(96, 16);
			this.lnkToggleEarnedUsed.TabIndex = 9;
			this.lnkToggleEarnedUsed.TabStop = true;
			this.lnkToggleEarnedUsed.Text = "Switch to Used";
			this.lnkToggleEarnedUsed.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lnkToggleEarnedUsed.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkToggleEarnedUsed_LinkClicked);
			// 
			// btnBulk
			// 
			this.btnBulk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnBulk.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnBulk.Location = new System.Drawing.Point(352, 80);
			this.btnBulk.Name = "btnBulk";
			this.btnBulk.Size = new System.Drawing.Size(96, 24);
			this.btnBulk.TabIndex = 311;
			this.btnBulk.Text = "&Bulk Insert...";
			this.btnBulk.Click += new System.EventHandler(this.btnBulk_Click);
			// 
			// ctlLeaveBatch
			// 
			this.Controls.Add(this.lnkToggleEarnedUsed);
			this.Controls.Add(this.btnDelete);
			this.Controls.Add(this.btnAdd);
			this.Controls.Add(this.pnlHost);
			this.Controls.Add(this.btnBulk);
			this.Name = "ctlLeaveBatch";
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
			this.pnlHost.ResumeLayout(false);
			this.pnlReadOnly.ResumeLayout(false);
			this.pnlGridROContainer.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		#region Support

		/// <summary>
		/// Deleted rows are read from their Original version and deleted by their original LeaveID.
		/// Modified rows register both their original and current values with recalc, so old and
		/// new employee, type and date ranges are both recalculated. One item object is reused and
		/// fully overwritten for each row. Row states are left as they are, so rows stay pending
		/// until AcceptChanges is called.
		/// </summary>
		public void Save(SqlTransaction transaction)
		{
			EmployeeLeaveEarned item = new EmployeeLeaveEarned();
			LeaveRecalc recalc = new LeaveRecalc();
			
			EndCurrentEdit();

			DataRow[] aRows = Table.Select("", "", DataViewRowState.Deleted);
			foreach (DataRow row in aRows) {
				FillItemFromRow(item, row, DataRowVersion.Original); 
				recalc.SetMinimumDateForEmployeeType(item);
				int leaveID = (int)row[0, DataRowVersion.Original];
				EmployeeLeaves.DeleteLeaveEarned(transaction, false, leaveID);
			}
			aRows = Table.Select("", "", DataViewRowState.ModifiedOriginal);
			foreach (DataRow row in aRows) {
				FillItemFromRow(item, row, DataRowVersion.Original);
				recalc.SetMinimumDateForEmployeeType(item);
			}
			DataRow rowForException = null;
			try {
				aRows = Table.Select("", "", DataViewRowState.ModifiedCurrent);
				foreach (DataRow row in aRows) {
					rowForException = row;
					FillItemFromRow(item, row, DataRowVersion.Current);
					recalc.SetMinimumDateForEmployeeType(item);
					item.Update(transaction, false, (int)row[0]);
				}
				aRows = Table.Select("", "", DataViewRowState.Added);
				foreach (DataRow row in aRows) {
					rowForException = row;
					FillItemFromRow(item, row, DataRowVersion.Current);
					recalc.SetMinimumDateForEmployeeType(item);
					// A new row with zero hours is not inserted and its LeaveID is set to 0. An
					// inserted row gets its new LeaveID written into column 0.
					if (item.CreditSeconds != 0) {
						row[0] = item.Insert(transaction, false);
					}
					else {
						row[0] = 0;
					}
				}
			}
			catch(Exception exc) {
				if(exc is SqlException) throw exc;

				string szMsg = "A problem occured while saving the leave entries.";
				if(rowForException != null) {
					try {
						CurrentRow = rowForException;
						szMsg += " Update or delete the currently selected row and save again.";
					}
					catch { }
					try {
						NullableInt personID = (NullableInt)rowForException[m_oEmployeeColumn];
						szMsg += " Employee=" + m_oEmployeeColumnStyle.GetPersonFromPersonID(personID) + ".";
					}
					catch {}
					try {
						string szValue = "";
						foreach(DataColumn column in Table.Columns) {
							object oValue = rowForException[column];
							if(szValue.Length > 0) 
								szValue += ",";
							if(oValue != null)
								szValue += oValue.ToString();
						}
						szMsg += " Values=" + szValue + ".";
					}
					catch {}
				}
				throw new ApplicationException(szMsg, exc);
			}

			// Runs once, after all rows, using the minimum dates gathered above.
			recalc.Recalc(transaction);
		}

		/// <summary>
		/// Clears Dirty along with the row states.
		/// </summary>
		public override void AcceptChanges()
		{
			base.AcceptChanges ();
			Dirty = false;
		}		

		/// <summary>
		/// Reads the requested row version. In Used mode the sign is flipped back, so a row showing
		/// 7200 used yields CreditSeconds -7200.
		/// </summary>
		public void FillItemFromRow(EmployeeLeaveEarned item, DataRow row, DataRowVersion version) 
		{
			item.EmployeeID = ((NullableInt)row[m_oEmployeeColumn, version]).ID;
			item.PPE = new NullableDate((DateTime)row[m_oPPEColumn,version]);
			item.TypeID = (int)row[m_oTypeColumn,version];
			item.Effective = (DateTime)row[m_oDateColumn,version];
			item.CreditSeconds = (int)row[m_oEarnedColumn,version];
			item.Note = (string)row[m_oNoteColumn,version];
			if(!m_fEarned) 
				item.CreditSeconds = -item.CreditSeconds;
		}

		/// <summary>
		/// The array order must match the column order built in Init; the hours value is negated in
		/// Used mode.
		/// </summary>
		public object[] GetColumnValuesFromObject(int leaveID, EmployeeLeaveEarned item) 
		{
			int iCreditSeconds = m_fEarned ? item.CreditSeconds : -item.CreditSeconds;
			object[] aValues = new object[7] { leaveID,
												 NullableInt.Int(item.EmployeeID), 
												 item.PPE.Date,
												 item.TypeID,
												 item.Effective, 
												 iCreditSeconds,
												item.Note
											 };
			return aValues;
		}

		#endregion Support

		#region Bulk

		private void lnkToggleEarnedUsed_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			Earned = !Earned;
		}

		private void btnBulk_Click(object sender, System.EventArgs e)
		{
			BulkInsert();
		}

		/// <summary>
		/// Listeners to SaveRequested may cancel before the dialog opens. Every added row gets
		/// LeaveID 0 and is inserted on the next Save. Because SetDefaults fires on each add, the
		/// last added row's values become the defaults for new rows.
		/// </summary>
		public void BulkInsert()
		{
			CancelEventArgs args = new CancelEventArgs();
			if (SaveRequested != null)
				SaveRequested(this, args);
			if (args.Cancel)
				return;

			using (frmLeaveBulkInsert frm = new frmLeaveBulkInsert()) {
				frm.ShowDialog(this, m_oGlobal, m_oEmployeeFilter);
				if (frm.SnowDay) {
					// In SnowDay mode, one item is reused for each chosen employee; only
					// EmployeeID changes, and each add gets a new values array.
					EmployeeLeaveEarned item = new EmployeeLeaveEarnedX();
					item.CreditSeconds = frm.Credit;
					item.Effective = frm.Effective;
					item.PPE = new NullableDate(frm.PPE);
					item.Note = frm.Note;
					item.TypeID = frm.TypeID;
					foreach (IntInt employee in frm.Employees) {
						item.EmployeeID = employee.X;
						object[] aValues = GetColumnValuesFromObject(0, item);
						Table.Rows.Add(aValues);
					}
					MaybeRaiseDirty();
				}
				else if (frm.Hourly) {
					// In Hourly mode, the dialog supplies one prepared credit per row.
					foreach (EmployeeLeaveEarned credit in frm.Credits) {
						object[] aValues = GetColumnValuesFromObject(0, credit);
						Rows.Add(aValues);
					}
					MaybeRaiseDirty();
				}
			}
		}
		#endregion Bulk
	}
}
