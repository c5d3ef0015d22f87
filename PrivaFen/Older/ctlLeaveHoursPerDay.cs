/*
 * Edits the days and hours that make up one leave in a grid whose table holds an item ID, a day, a
 * length in seconds and a leave type ID. Rows come from saved items, from the Block dialog (shift
 * days over a period, or a total of hours spread over shift days, skipping holidays) or from a
 * recurring series. Init must run first: it stores the connection and the employee lookup that the
 * buttons use, and it fills the type list. Row handlers are detached during bulk loads, and the
 * first change raises DirtyRaised once. Save turns deleted, modified and added rows into one
 * commit.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

using WellaRia;
using apx = WelleFen;


namespace PrivaFen
{
	public class ctlLeaveHoursPerDay : PrisaTia.ctlAxGridX
	{
		private System.Windows.Forms.Button btnRecurring;
		private System.Windows.Forms.Button btnBlock;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Set by the first change and cleared only by Init; while it is true, MaybeRaiseDirty does
		/// not raise DirtyRaised again.
		/// </summary>
		public bool Dirty;

		/// <summary>
		/// Create the columns.
		/// </summary>
		public ctlLeaveHoursPerDay()
		{
			InitializeComponent();
			// The table columns are ItemID (0), Day (1), Hours in seconds (2) and Type (3). ItemID
			// has no column style, so ColumnStyles index 2 is the Type combo that Init fills.
			this.Columns.Add("ItemID", typeof(object));
			
			// One handler is shared, so entering edit mode in any of the three styled columns
			// marks the control dirty.
			EventHandler oDirtyHandler = new EventHandler(MaybeRaiseDirty);
			PrisaTia.DataGridDateTimeColumnStyle oDateColumnStyle = new PrisaTia.DataGridDateTimeColumnStyle("Day");
			oDateColumnStyle.Alignment = HorizontalAlignment.Left;
			oDateColumnStyle.SetLongWidth();
			oDateColumnStyle.Format = DateTimePickerFormat.Custom;
			oDateColumnStyle.CustomFormat = "yyyy-MM-dd ddd";
			oDateColumnStyle.BeganEdit += oDirtyHandler;
			this.AddColumnAndStyle(oDateColumnStyle, typeof(System.DateTime), false, System.DateTime.Today);

			PrisaTia.DataGridHoursColumnStyle oHoursColumnStyle = new PrisaTia.DataGridHoursColumnStyle("Hours");
			oHoursColumnStyle.Minimum = 0;
			oHoursColumnStyle.Maximum = 24;
			oHoursColumnStyle.BeganEdit += oDirtyHandler;
			// Hours are stored as seconds, so the default of 28800 is 8 hours, while the editor
			// range of 0 to 24 is in hours.
			AddColumnAndStyle(oHoursColumnStyle, typeof(int), false, 28800);

			PrisaTia.DataGridComboColumnStyle oComboColumnStyle = new PrisaTia.DataGridComboColumnStyle("Type");
			oComboColumnStyle.BeganEdit += oDirtyHandler;
			oComboColumnStyle.NullText = "<Unspecified>";
			AddColumnAndStyle(oComboColumnStyle, typeof(object), false);
		}

		private int DefaultTypeID
		{
			set
			{
				// Index 3 is the Type column, so each new row starts with the type set here.
				// AddItems and the row-added handler move it to the last type used.
				this.Columns[3].DefaultValue = value;
			}
		}

		public event System.EventHandler DirtyRaised;

		private void MaybeRaiseDirty(object sender, System.Data.DataRowChangeEventArgs e)
		{
			MaybeRaiseDirty();
		}

		private void MaybeRaiseDirty(object sender, System.EventArgs e)
		{
			MaybeRaiseDirty();
		}
		
		private void MaybeRaiseDirty()
		{
			// DirtyRaised fires only on the change from clean to dirty; later calls do nothing
			// until Init resets Dirty.
			if (Dirty == false)
			{
				if (DirtyRaised != null)
					DirtyRaised(this, new EventArgs());
				Dirty = true;
			}
		}

		private SqlConnection m_oConnection;
		private apx.VoidReturnIntDelegate m_fnGetEmployeeID;
		private bool m_fBlockByPeriod;

		public void Init(SqlConnection openConnection, apx.VoidReturnIntDelegate fnGetEmployeeID, bool blockByPeriod)
		{
			m_fBlockByPeriod = blockByPeriod;
			m_fnGetEmployeeID = fnGetEmployeeID;
			m_oConnection = openConnection;

			PrisaTia.DataGridComboColumnStyle comboStyle = (PrisaTia.DataGridComboColumnStyle)this.ColumnStyles[2];
			comboStyle.Clear();
			comboStyle.AddItem("<Unspecified>");

			LeaveTypeX[] leaveTypes = WellaRia.LeaveTypes.List(openConnection);

			// Removing a handler that was never added has no effect. This unhook-then-hook pair
			// therefore lets Init run again without attaching the handlers a second time.
			this.UnhookRowChangedHandler();
			foreach (LeaveTypeX item in leaveTypes)
				comboStyle.AddItem(item.Type, item.TypeID);
			this.HookRowChangedHandler();

			Dirty = false;
		}

		public void HookRowChangedHandler()
		{
			System.Data.DataRowChangeEventHandler rowChangedHandler = new System.Data.DataRowChangeEventHandler(this.RequeryTotal);
			this.Table.RowChanged += rowChangedHandler;
			this.Table.RowDeleted += rowChangedHandler;
			// Deleting a row both updates the total and marks the control dirty; cell edits are
			// marked dirty through the BeganEdit handlers set up in the constructor.
			this.Table.RowDeleted += new System.Data.DataRowChangeEventHandler(this.MaybeRaiseDirty);
		}

		private void UnhookRowChangedHandler()
		{
			// The handlers are built anew here, yet removal still works because delegates to the
			// same method on the same object compare equal.
			System.Data.DataRowChangeEventHandler rowChangedHandler = new System.Data.DataRowChangeEventHandler(this.RequeryTotal);
			this.Table.RowChanged -= rowChangedHandler;
			this.Table.RowDeleted -= rowChangedHandler;
			this.Table.RowDeleted -= new System.Data.DataRowChangeEventHandler(this.MaybeRaiseDirty);
		}

		public void AddItems(UsedLeaveItemX[] items)
		{
			// Loading saved items does not mark the control dirty. Handlers are detached and the
			// grid is unbound while rows go in, and DefaultTypeID ends as the last item's type.
			this.btnDelete.Enabled = items.Length > 0;

			this.UnhookRowChangedHandler();
			this.Unbind();
			foreach (UsedLeaveItemX item in items)
			{
				this.Rows.Add(new object[] {item.ItemID, item.Date, item.Seconds, item.TypeID});
				DefaultTypeID = item.TypeID;
			}
			// Sorting on column 1 orders the rows by day.
			Sort(1);
			this.Bind();
			this.HookRowChangedHandler();
			RequeryTotal();
		}

		/// <summary>
		/// Returns the day after the latest day among current, undeleted rows, or today when there
		/// are none. For example, rows ending on a Monday give Tuesday, which btnBlock_Click offers
		/// as the dialog's start.
		/// </summary>
		private System.DateTime GetNextDay()
		{
			System.DateTime dateMax = System.DateTime.MinValue;
			foreach (System.Data.DataRow row in this.GetChanges(System.Data.DataViewRowState.CurrentRows))
			{
				System.DateTime date = (System.DateTime)row[1];
				if (date > dateMax)
					dateMax = date;
			}
			if (dateMax == System.DateTime.MinValue)
				dateMax = System.DateTime.Today;
			else
				dateMax = dateMax.AddDays(1);
			return dateMax;
		}

		public void GetTypeMaskAndStart(out int typeMask, out System.DateTime start)
		{
			// With no undeleted rows, start stays DateTime.MaxValue and typeMask stays 0.
			start = System.DateTime.MaxValue;
			typeMask = 0;
			foreach (System.Data.DataRow row in this.Rows)
			{
				// Deleted rows are skipped because reading their current values throws.
				if (row.RowState == System.Data.DataRowState.Deleted)
					continue;
				System.DateTime date = (System.DateTime)row[1];
				int typeID = (int)row[3];
				if (date < start)
					start = date;
				// Type IDs are combined as bit flags: rows of types 1 and 4 give a mask of 5.
				typeMask = typeMask | typeID;
			}
		}

		/// <summary>
		/// Adds one row per date of the recurring series, all with the same length and type and no
		/// item ID, so Save treats them as new. With reset, the grid is unbound during the load and
		/// rebound with Bind(false).
		/// </summary>
		public void AddItems(PrisaTia.RecurringTask oTask, int seconds, int typeID, bool reset)
		{
			UnhookRowChangedHandler();
			if (reset)
			{
				Unbind();
			}
			System.DateTime[] dates = oTask.GetSeries();
			foreach (System.DateTime dtSeries in dates)
			{
				Rows.Add(new object[] {null, dtSeries.ToShortDateString(), seconds, typeID});
			}
			MaybeRaiseDirty();
			Sort(1);
			if (reset)
				Bind(false);
			RequeryTotal();
			HookRowChangedHandler();
			MaybeRaiseDirty();
		}

		/// <summary>
		/// Spreads a total of seconds over shift days from departing, one row of secondsPerDay for
		/// each worked day that is not a holiday. For example, 72000 seconds at 28800 per day adds
		/// two full rows and a last row of 14400.
		/// </summary>
		public void AddItems(System.DateTime departing, int seconds, Shift shift, int typeID, int secondsPerDay, Holiday[] holidays)
		{
			System.DateTime dateShiftStart = shift.Start;
			int shiftDays = shift.DaysOn + shift.DaysOff;

			DefaultTypeID = typeID;
			
			if (shift.Start > departing)
			{
				// With 4 days on and 3 off, shiftDays is 7 and periods is 366 / 7 + 1 = 53, so
				// each year steps back 371 days. A shift starting one year after departing gives
				// years = 2 and moves the start back 742 days. Each step is whole cycles of more
				// than 366 days, so the on/off phase is kept, the start lands before departing and
				// the day offset below is not negative.
				int periods = 366 / shiftDays + 1;
				int years = shift.Start.Year - departing.Year + 1;
				dateShiftStart = shift.Start.AddDays(0 - shiftDays * periods * years);
			}
			else
				dateShiftStart = shift.Start;

			System.DateTime date = departing;
			TimeSpan oTimeSpan = new TimeSpan(date.Ticks - dateShiftStart.Ticks);
			int days = oTimeSpan.Days;

			UnhookRowChangedHandler();
			// The loop runs only while more than a full day remains, so a total equal to
			// secondsPerDay yields a single row on departing.
			while (seconds > secondsPerDay)
			{
				// A day is worked when its place in the repeating cycle is among the first DaysOn
				// days. With 4 on and 3 off, offsets 0 to 3 are worked and 4 to 6 are off.
				bool fIsShiftDay = ((days % shiftDays) < shift.DaysOn);
				if (fIsShiftDay && !Holidays.Contains(holidays, date))
				{
					this.Rows.Add(new object[] {null, date, secondsPerDay, typeID});
					seconds -= secondsPerDay;
				}
				date = date.AddDays(1);
				days ++;
			}
			// The remainder, at most secondsPerDay, goes on the date where the loop stopped.
			this.Rows.Add(new object[] {null, date, seconds, typeID});

			Sort(1);

			RequeryTotal();
			HookRowChangedHandler();
			MaybeRaiseDirty();
		}

		/// <summary>
		/// Adds a row of shiftLength seconds for each worked, non-holiday day from departing
		/// through returning, both included. It anchors the shift cycle the same way as the
		/// overload above.
		/// </summary>
		public void AddItems(System.DateTime departing, System.DateTime returning, Shift shift, int typeID, bool reset, Holiday[] holidays, int shiftLength)
		{
			System.DateTime dateStart = shift.Start;
			int shiftDays = shift.DaysOn + shift.DaysOff;

			DefaultTypeID = typeID;
			
			if (shift.Start > departing)
			{
				int periods = 366 / shiftDays + 1;
				int years = shift.Start.Year - departing.Year + 1;
				dateStart = shift.Start.AddDays(0 - shiftDays * periods * years);
			}
			else
				dateStart = shift.Start;

			System.DateTime dateCurrent = departing;
			TimeSpan tsOffset = new TimeSpan(dateCurrent.Ticks - dateStart.Ticks);
			int days = tsOffset.Days;

			UnhookRowChangedHandler();
			if (reset)
				this.Unbind();
			while (dateCurrent <= returning)
			{
				bool fIsShiftDay = ((days % shiftDays) < shift.DaysOn);
				if (fIsShiftDay && !Holidays.Contains(holidays, dateCurrent))
				{
					this.Rows.Add(new object[] {null, dateCurrent, shiftLength, typeID});
				}
				dateCurrent = dateCurrent.AddDays(1);
				days ++;
			}

			Sort(1);

			if (reset)
				Bind(false);
			RequeryTotal();
			HookRowChangedHandler();
			MaybeRaiseDirty();
		}

		/// <summary>
		/// Gathers the pending changes into three lists and passes them to UsedLeaveItems.Commit
		/// within the caller's transaction: IDs of deleted rows, modified rows with their IDs, and
		/// added rows without IDs.
		/// </summary>
		public void Save(SqlTransaction transaction, int leaveID)
		{
			System.Collections.ArrayList alItems = new System.Collections.ArrayList();
			System.Collections.ArrayList alItemsUpdate = new System.Collections.ArrayList();
			System.Collections.ArrayList alItemsDelete = new System.Collections.ArrayList();

			// An empty filter and sort select every row in the given state.
			System.Data.DataRow[] rows = this.Table.Select("", "", System.Data.DataViewRowState.Deleted);
			foreach (System.Data.DataRow row in rows)
			{
				// A deleted row's current values cannot be read, so its ID comes from the Original
				// version.
				int itemID = (int)row[0, System.Data.DataRowVersion.Original];
				alItemsDelete.Add(itemID);
			}

			rows = this.Table.Select("", "", System.Data.DataViewRowState.ModifiedCurrent);
			foreach (System.Data.DataRow row in rows)
			{
				UsedLeaveItemX item = new UsedLeaveItemX();
				item.ItemID = (int)row[0];
				item.Date = (System.DateTime)row[1];
				item.Seconds = (int)row[2];
				item.TypeID = (int)row[3];
				alItemsUpdate.Add(item);
			}

			rows = this.Table.Select("", "", System.Data.DataViewRowState.Added);
			foreach (System.Data.DataRow row in rows)
			{
				UsedLeaveItem item = new UsedLeaveItem();
				item.Date = (System.DateTime)row[1];
				item.Seconds = (int)row[2];
				item.TypeID = (int)row[3];
				alItems.Add(item);
			}

			WellaRia.UsedLeaveItems.Commit(transaction, leaveID, (UsedLeaveItem[])alItems.ToArray(typeof(UsedLeaveItem)),
				(UsedLeaveItemX[])alItemsUpdate.ToArray(typeof(UsedLeaveItemX)), (int[])alItemsDelete.ToArray(typeof(int)));
		}

		private void RequeryTotal(object sender, System.Data.DataRowChangeEventArgs e)
		{
			// For an added row, its seconds are passed on and its type becomes the default for the
			// next new row, so consecutive entries keep the last type chosen.
			if (e.Action == System.Data.DataRowAction.Add)
			{
				RequeryTotal((int)e.Row[2]);
				DefaultTypeID = (int)e.Row[3];
			}
			else
				RequeryTotal();
		}

		private void RequeryTotal()
		{
			RequeryTotal(0);
		}

		private void RequeryTotal(int subtotal)
		{
			subtotal = subtotal + SumSecondsInTable(this.Table);
		}

		/// <summary>
		/// Totals the seconds column over undeleted rows; a null table gives 0.
		/// </summary>
		private int SumSecondsInTable(System.Data.DataTable table)
		{
			int seconds = 0;
			if (table != null)
			{
				foreach (System.Data.DataRow row in table.Rows)
				{
					if (row.RowState != System.Data.DataRowState.Deleted)
					{
						int nSeconds = (int) row[2];
						seconds += nSeconds;
					}
				}
			}

			return seconds;
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Opens the block dialog at the day after the last entered day. On OK, it reads the
		/// employee's shift and the holidays, then adds rows either per worked day over a period or
		/// by spreading a total.
		/// </summary>
		private void btnBlock_Click(object sender, EventArgs e)
		{
			int personID = m_fnGetEmployeeID();
			frmBlockFilter o = new frmBlockFilter();
			o.ShowDialog(this, m_oConnection, personID, GetNextDay(), m_fBlockByPeriod);
			if (o.DialogResult == DialogResult.OK)
			{
				WellaRia.HolidayX[] holidays;
				Shift shift;
				// The stored connection must be closed at this point, since Open is called on it.
				// The finally block closes it again even if a read throws.
				m_oConnection.Open();
				try
				{
					shift = Shifts.SelectShiftFromEmployeeID(m_oConnection, personID);
					holidays = WellaRia.Holidays.List(m_oConnection);
				}
				finally
				{
					m_oConnection.Close();
				}

				if (o.BlockOutPeriod)
				{
					System.DateTime start;
					System.DateTime end;
					o.GetPeriod(out start, out end);
					AddItems(start, end, shift, o.TypeID, false, holidays, o.SecondsPerDay);
				}
				else
				{
					// Here SecondsPerDay is the full-day length used when the total is split.
					AddItems(o.Start, o.Seconds, shift, o.TypeID, o.SecondsPerDay, holidays);
				}
			}
		}

		private void btnRecurring_Click(object sender, EventArgs e)
		{
			frmRecurringX oForm = new frmRecurringX();
			oForm.Init(m_oConnection);
			oForm.ShowDialog(this, "Recurring Leave", System.DateTime.Today, System.DateTime.Today);
			if (oForm.DialogResult == DialogResult.OK)
			{
				// Because reset is false, rows are appended to those already in the grid.
				AddItems(oForm.GetSelected(), oForm.Seconds, oForm.TypeID, false);
			}
		}

		/// <summary>
		/// The Block and Recurring buttons sit below Add and Delete in the same column at x 352,
		/// spaced 32 pixels apart.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnRecurring = new System.Windows.Forms.Button();
			this.btnBlock = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
			this.SuspendLayout();
			this.btnDelete.Location = new System.Drawing.Point(352, 32);
			this.btnAdd.Location = new System.Drawing.Point(352, 0);
			this.dataGrid1.AlternatingBackColor = System.Drawing.Color.Honeydew;
			this.dataGrid1.Location = new System.Drawing.Point(0, 0);
			this.dataGrid1.Size = new System.Drawing.Size(344, 296);
			this.lblTitle.Text = "";
			this.btnRecurring.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnRecurring.Location = new System.Drawing.Point(352, 96);
			this.btnRecurring.Name = "btnRecurring";
			this.btnRecurring.Size = new System.Drawing.Size(96, 24);
			this.btnRecurring.TabIndex = 8;
			this.btnRecurring.Text = "Recurring...";
			this.btnRecurring.Click += new System.EventHandler(this.btnRecurring_Click);
			this.btnBlock.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnBlock.Location = new System.Drawing.Point(352, 64);
			this.btnBlock.Name = "btnBlock";
			this.btnBlock.Size = new System.Drawing.Size(96, 24);
			this.btnBlock.TabIndex = 9;
			this.btnBlock.Text = "Block...";
			this.btnBlock.Click += new System.EventHandler(this.btnBlock_Click);
			this.Caption = "";
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		   this.btnBlock,
																		   this.btnRecurring,
																		   this.btnDelete,
																		   this.btnAdd,
																		   this.dataGrid1,
																		   this.lblTitle});
			this.Name = "ctlLeaveHoursPerDay";
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
			this.ResumeLayout(false);

		}
	}
}
