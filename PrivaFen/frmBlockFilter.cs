/*
 * Runs a modal dialog that blocks out leave for one employee, either over a date period or for a
 * total number of hours, and projects the resulting leave items. A caller opens it with
 * ShowDialogForInsert or ShowDialogForUpdate. Both go through CommonInit, which loads the pickers,
 * and then EmployeeChanged, which sets hours per day and fills lvLastDays with candidate leave
 * types and their last available days. Checking a simple type in the list unchecks the other
 * simple types and selects it in the type picker, and picking a type does the reverse. Timers
 * delay both the hookup of that check handler and the requery after period edits. After the dialog
 * returns, the caller reads GetItems, GetTypeMask and the related public members, which read the
 * controls' final state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;
using SelriVel;

namespace PrivaFen
{
	/// <summary>
	/// Summary description for frmBlockFilter.
	/// </summary> 
	public class frmBlockFilter : System.Windows.Forms.Form
	{
		#region Member Attributes
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.NumericUpDown nudHoursPerDay;
		private System.Windows.Forms.RadioButton radPeriod;
		private System.Windows.Forms.RadioButton radHrs;
		/// <summary>
		/// Public so a caller can read or preset the total hours used when the "Total Hrs" option
		/// is chosen.
		/// </summary>
		public System.Windows.Forms.NumericUpDown nudHoursBlock;
		private ctlSelectLeaveType ctlTypeID;
		private SelriVel.ctlSelectLeaveType ctlBackupTypeID;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.DateTimePicker dtStart;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ListView lvLastDays;
		private System.Windows.Forms.Label label3;
		/// <summary>
		/// Enabled at the end of CommonInit. Its first tick attaches lvLastDays_ItemCheck and stops
		/// the timer, so check states set before the dialog's message loop runs never go through
		/// that handler.
		/// </summary>
		private System.Windows.Forms.Timer timer1;

		/// <summary>
		/// The user can block leave for a given person or just a block of
		/// time. The former is useful for when employees are departing: the
		/// location manager can block that employee's leave after that
		/// employee's last day. The latter is used for when the company shuts
		/// down and no one is supposed to leave during that time.
		/// </summary>
		private SelriVel.ctlSelectPerson ctlDepartingEmployeeID;
		protected System.Windows.Forms.Label label15;

		/// <summary>
		/// True when the dialog opened with no employee. The block panel and Apply stay disabled
		/// until the first employee selection clears this state.
		/// </summary>
		private bool m_fEmployeeUnspecified;

		/// <summary>
		/// See Global object for explanation.
		/// </summary>
		private Global m_oGlobal;

		private ListItemCollection m_oTypesHashedByTypeID;

		/// <summary>
		/// The key is the TypeID of a leave type as an integer. The value is a
		/// date. The date contains the last day this employee can use a given
		/// leave type.
		/// </summary>
		private Hashtable m_oLastDayHashedByTypeID = new Hashtable();

		/// <summary>
		/// Contains List View Items that represent simple leaves.
		/// </summary>
		private ArrayList m_oSimpleItems = new ArrayList();

		private System.Windows.Forms.Panel pnlBlock;
		private System.Windows.Forms.Panel pnlEmployee;
		private System.Windows.Forms.Panel pnlButtons;
		private System.Windows.Forms.Panel panel1;
		/// <summary>
		/// Delays the expiration requery by 500 ms after a period change. The tick disables the
		/// timer, so each run happens once.
		/// </summary>
		private System.Windows.Forms.Timer timer2;

		/// <summary>
		/// Label displayed in the last days column when the last available
		/// day lies before the start date.
		/// </summary>
		private string m_tExhausted = "Exhausted";
		#endregion
		/// <summary>
		/// Public so callers can read or set the block period directly. Its Start and Stop feed
		/// GetPeriod, btnAdd_Click and the requery.
		/// </summary>
		public ctlAxPeriod ctlPeriod;
		private System.Windows.Forms.Label lbIfExpires;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.CheckBox chkDontUseMoreThanAvailable;
		/// <summary>
		/// Optional callback that writes pending changes inside a transaction before projecting.
		/// GetItems rolls that transaction back afterwards.
		/// </summary>
		private WelleFen.SqlTransactionDelegate m_fnTempSave;

		/// <summary>
		/// The end date cannot excede these upper limits. For example, if the
		/// company has just discovered that 20 people are ill through the end
		/// of next month, then this array would be filled with 1 member: the
		/// last day of next month.
		/// </summary>
		private DateString[] m_oUpperLimits;

		#region Constructors
        /// <summary>
        /// dtStart defaults to today here, but CommonInit overwrites it with the caller's start
        /// date.
        /// </summary>
        public frmBlockFilter()
		{
			InitializeComponent();

			dtStart.Value = DateTime.Today;
			
		}
		#endregion
		#region Event Handlers

		private void ctlTypeID_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			SyncLastDaysWithSelectedTypeID();
		}
		
		/// <summary>
		/// Pushes the type picker's choice into the list. The matching simple row is checked and
		/// every other simple row is unchecked. Advanced rows are not in m_oSimpleItems, so they
		/// keep their state.
		/// </summary>
		private void SyncLastDaysWithSelectedTypeID()
		{
			LeaveTypeX oLT = ctlTypeID.SelectedType;
			
			foreach (ListViewItem oItem in m_oSimpleItems)
			{
				LeaveTypeX oRow = (LeaveTypeX) oItem.Tag;
			
				if (oRow.TypeID == oLT.TypeID && ! oItem.Checked)
				{
					oItem.Checked = true;
				}
				else if (oRow.TypeID != oLT.TypeID && oItem.Checked)
				{
					oItem.Checked = false;
				}
			}
			
			RefreshExpiresLabel(oLT.Abbreviation);
		}
		#endregion

		/// <summary>
		/// With abbreviation "SL", the label reads "If SL expires use". It sits beside the backup
		/// type picker.
		/// </summary>
		private void RefreshExpiresLabel(string abbreviation)
		{
			lbIfExpires.Text = "If " + abbreviation + " expires use";
		}

		#region Override Methods
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion		// Override Methods

		#region Event Handling Methods
		/// <summary>
		/// On the first selection after opening with no employee, the Unspecified option is removed
		/// so the user cannot go back to it, and the block controls are enabled. The mask is taken
		/// from the current checks before the list is rebuilt.
		/// </summary>
		private void ctlDepartingEmployeeID_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			if (m_fEmployeeUnspecified)
			{
				ctlDepartingEmployeeID.RemoveOption(SelectPersonOptionEnum.Unspecified);
				pnlBlock.Enabled = true;
				btnAdd.Enabled = true;
			}
			EmployeeChanged(GetTypeMask(), NullableInt.Null);
		}

		/// <summary>
		/// A null seconds value means the hours per day are looked up from the employee's shift.
		/// Otherwise the given value is used. Either way the hours are clamped into
		/// nudHoursPerDay's range; for example, 8 hours of shift seconds stays 8 when the range
		/// allows it. typeMask decides which list rows come back checked.
		/// </summary>
		private void EmployeeChanged(int typeMask, NullableInt seconds)
		{
			Debug.AssertIfNull(seconds, "seconds");

			if (seconds.IsNull)
			{
				int nSeconds;
				int nEmployeeID = ctlDepartingEmployeeID.SelectedID.ID;
				using (SqlConnection oConnection = m_oGlobal.OpenConnection())
				{
					nSeconds = Shifts.GetShiftSecondsForEmployee(oConnection, nEmployeeID);
				}
				nudHoursPerDay.Value = MathUtilities.Bound(nudHoursPerDay.Minimum,
					NullableDate.ConvertSecondsToHours(nSeconds),
					nudHoursPerDay.Maximum);
			}
			else
			{
				nudHoursPerDay.Value = MathUtilities.Bound(nudHoursPerDay.Minimum,
					NullableDate.ConvertSecondsToHours(seconds.ID),
					nudHoursPerDay.Maximum);
			}

			// Uses dtStart, not ctlPeriod.Start. CommonInit sets both to the same start date
			// before this runs.
			RequeryLeaveExpirations(dtStart.Value, typeMask);
		}
		#endregion		// Event Handling Methods
		
		#region Display
		/// <summary>
		/// Opens the dialog for a new block. When employeeID is null, the employee row stays
		/// visible and the block controls are disabled until a person is chosen. Otherwise the
		/// employee row is hidden and the form shrinks by its height. The period starts and stops
		/// on the same date.
		/// </summary>
		public void ShowDialogForInsert(IWin32Window owner,
			Global @global, NullableInt employeeID, DateTime start,
			int advancedTypeMask, DateString[] upperLimits,
			SqlTransactionDelegate fnTempSave)
		{
			chkDontUseMoreThanAvailable.Visible = true;
			// The check box holds the inverse of the stored setting, and the setting is written
			// back inverted after the dialog closes.
			chkDontUseMoreThanAvailable.Checked = ! @global.UserSettings.LeaveBlockUseMoreThanAvailable;

			CommonInit(@global, upperLimits, employeeID, start, start, NullableInt.Null, fnTempSave);

			if (employeeID.IsNull)
			{
				pnlBlock.Enabled = false;
				btnAdd.Enabled = false;
			}
			else
			{
				pnlEmployee.Visible = false;
				ClientSize = new Size(ClientSize.Width, ClientSize.Height - pnlEmployee.Height);
				// The main type's ID is OR-ed into the mask so its row comes back checked along
				// with any advanced types.
				EmployeeChanged(advancedTypeMask | ctlTypeID.TypeID, NullableInt.Null);
			}

			ShowDialog(owner);

			CommonExit();

			m_oGlobal.UserSettings.LeaveBlockUseMoreThanAvailable = ! chkDontUseMoreThanAvailable.Checked;
		}

		/// <summary>
		/// Opens the dialog for an existing block, restoring its type, period and seconds per day.
		/// The availability check box is hidden and forced off, so GetItems and btnAdd_Click treat
		/// it as unchecked for updates.
		/// </summary>
		public void ShowDialogForUpdate(IWin32Window owner,
			Global @global, int employeeID, DateTime start,
			int advancedTypeMask, DateString[] upperLimits,
			int typeID, int seconds,
			DateTime stop, SqlTransactionDelegate fnTempSave)
		{
			chkDontUseMoreThanAvailable.Visible = false;
			chkDontUseMoreThanAvailable.Checked = false;

			pnlEmployee.Visible = false;
			ClientSize = new Size(ClientSize.Width, ClientSize.Height - pnlEmployee.Height);
			CommonInit(@global, upperLimits, NullableInt.Int(employeeID), start, stop, NullableInt.Int(typeID), fnTempSave);

			EmployeeChanged(advancedTypeMask | ctlTypeID.TypeID, NullableInt.Int(seconds));

			ShowDialog(owner);

			CommonExit();
		}

		public bool DontUseMoreThanAvailable
		{
			// Read by the caller after the dialog closes. It is always false after
			// ShowDialogForUpdate.
			get { return chkDontUseMoreThanAvailable.Checked; }
		}

		/// <summary>
		/// m_oGlobal must be set first, because every connection in this class is opened through
		/// it. ctlTypeID must be requeried before its SelectedType feeds the label. The backup
		/// picker starts from the user's saved backup type.
		/// </summary>
		private void CommonInit(Global oGlobal, DateString[] upperLimits,
			NullableInt employeeID, DateTime start, DateTime stop,
			NullableInt typeID, SqlTransactionDelegate fnTempSave)
		{
			m_fnTempSave = fnTempSave;
			m_oUpperLimits = upperLimits;
			m_oGlobal = oGlobal;

			m_fEmployeeUnspecified = employeeID.IsNull;

			ctlDepartingEmployeeID.Init(oGlobal);

			using (SqlConnection oConnection = m_oGlobal.OpenConnection())
			{
				m_oTypesHashedByTypeID = new ListItemCollection(LeaveTypes.List(oConnection, TriState.Null));

				ctlDepartingEmployeeID.Requery(employeeID,
					employeeID.IsNull
					? SelectPersonOptionEnum.RequireSelection | SelectPersonOptionEnum.Unspecified
					: SelectPersonOptionEnum.RequireSelection);

				ctlTypeID.Requery(oConnection, typeID, 
					SelectLeaveTypeOptionEnum.RequireSelection | SelectLeaveTypeOptionEnum.DontRequirePoints); 

				ctlBackupTypeID.Requery(oConnection, oGlobal.UserSettings.LeaveExpiredBackupTypeID, 
					SelectLeaveTypeOptionEnum.RequireSelection | SelectLeaveTypeOptionEnum.DontRequirePoints);
			}
			
			LeaveTypeX oLeaveTypeX = ctlTypeID.SelectedType;
			RefreshExpiresLabel(oLeaveTypeX.Abbreviation);

			dtStart.Value = start;
			ctlPeriod.SetPeriod(start, stop);

			// The ItemCheck handler is attached only on this timer's first tick.
			timer1.Enabled = true;
		}

		/// <summary>
		/// Stores the chosen backup type as the user's default for the next dialog.
		/// </summary>
		private void CommonExit()
		{
			m_oGlobal.UserSettings.LeaveExpiredBackupTypeID.ID = ctlBackupTypeID.SelectedType.TypeID;
		}
		#endregion		// Display
		
		#region RequeryData Methods

		/// <summary>
		/// Set lvLastDays by querying the leave type names and entitlement of
		/// accrued leave for a given employee.
		/// </summary>
		/// <param name="start"></param>
		/// <param name="typeMask"></param>
		private void RequeryLeaveExpirations(DateTime start, int typeMask)
		{
			// Rebuilds the last-day table from scratch. A type the employee no longer accrues
			// drops out of both the table and the list.
			NullableInt employeeID = ctlDepartingEmployeeID.SelectedID;
			m_oLastDayHashedByTypeID.Clear();

			LeaveTypeSelect[] oAllRows;
			LeaveTypeSelect[] oAcccuredRows;
			using (SqlConnection cn = m_oGlobal.OpenConnection())
			{
				oAllRows = LeaveTypes.List(cn, TriState.Null);

				oAcccuredRows = LeaveTypes.ListAccrued(cn, employeeID);

				foreach (LeaveTypeX oLeaveTypeX in oAcccuredRows)
				{
					// The table records one last day per accrued type, measured from start.
					DateTime dtDay = EmployeeLeaves.GetLastEarnedDay(cn, employeeID.ID, oLeaveTypeX.TypeID, start);
					m_oLastDayHashedByTypeID[oLeaveTypeX.TypeID] = dtDay;
				}
			}

			ArrayList oListViewRows = new ArrayList();
			
			foreach (LeaveTypeX oLeaveTypeX in oAllRows)
			{
				// A row is shown only if its type is advanced or the employee accrues it. Types
				// that are neither never appear.
				if (oLeaveTypeX.Advanced || m_oLastDayHashedByTypeID.Contains(oLeaveTypeX.TypeID))
				{
					oListViewRows.Add(oLeaveTypeX);
				}
			}
			
			// Clear Entire ListView and m_oSimpleItems.
			m_oSimpleItems.Clear();
			lvLastDays.Items.Clear();

			foreach (LeaveTypeX oLeaveTypeX in oListViewRows)
			{

				ListViewItem oItem = lvLastDays.Items.Add(oLeaveTypeX.Type);
				// "Skip Holidays" shows Yes when the HolidayConcurrent flag is clear. TypeIDs are
				// tested as bits, so with a mask of 5, the types with ID 1 and ID 4 come back
				// checked.
				oItem.SubItems.Add((oLeaveTypeX.Flags & LeaveTypeFlagEnum.HolidayConcurrent) == 0 ? "Yes" : "No");
				oItem.Tag = oLeaveTypeX;
				oItem.Checked = (typeMask & oLeaveTypeX.TypeID) != 0;

				if (m_oLastDayHashedByTypeID.Contains(oLeaveTypeX.TypeID))
				{
					DateTime dt = (DateTime) m_oLastDayHashedByTypeID[oLeaveTypeX.TypeID];
					// A last day before start shows m_tExhausted instead of a date. btnAdd_Click
					// and lvLastDays_MouseUp both compare against that text.
					if (dt < start)
					{
						oItem.SubItems.Add(m_tExhausted);
					}
					else
					{
						oItem.SubItems.Add(dt.ToShortDateString());
					}
				}
				else
				{
					oItem.SubItems.Add("");
				}

				if (! oLeaveTypeX.Advanced)
				{
					m_oSimpleItems.Add(oItem);
				}
			}
		}
		#endregion RequeryData Methods

		/// <summary>
		/// Only checks are handled; unchecks pass through untouched. Checking a simple type
		/// unchecks every other simple row and selects that type in ctlTypeID. Checking an advanced
		/// type changes nothing else.
		/// </summary>
		private void lvLastDays_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			if (e.NewValue == CheckState.Checked)
			{
				ItemCheckEventHandler delegateCode = new ItemCheckEventHandler(lvLastDays_ItemCheck);
				// Detached while this handler changes other rows' check state, so those changes
				// don't re-enter it. The finally block reattaches it even if a cast throws.
				lvLastDays.ItemCheck -= delegateCode;
				
				try
				{
					ListViewItem oItem = lvLastDays.Items[e.Index];
					LeaveTypeX oSelectedRow = (LeaveTypeX) oItem.Tag;
					if (! oSelectedRow.Advanced)
					{
						foreach (ListViewItem oItem2 in m_oSimpleItems)
						{
							LeaveTypeX oRow = (LeaveTypeX) oItem2.Tag;
		
							if (oRow.TypeID != oSelectedRow.TypeID && oItem2.Checked)
							{
								oItem2.Checked = false;
							}
						}
						ctlTypeID.TypeID = oSelectedRow.TypeID;
					}
				}
				finally
				{
					lvLastDays.ItemCheck += delegateCode;
				}
			}
		}
		
		/// <summary>
		/// The main type's ID is always included, even if its row is unchecked or absent. For
		/// example, with a main type of 2 and checked rows 1 and 8, the result is 11.
		/// </summary>
		public int GetTypeMask()
		{
			int nRetVal = ctlTypeID.SelectedType.TypeID;
			
			foreach (ListViewItem oItem in lvLastDays.Items)
			{
				if (oItem.Checked)
				{
					LeaveTypeX oRow = (LeaveTypeX) oItem.Tag;
					nRetVal = nRetVal | oRow.TypeID;
				}
			}
			return nRetVal;
		}

		/// <summary>
		/// Unlike GetTypeMask, this leaves out the main type and every simple row, so the result is
		/// 0 when no advanced row is checked.
		/// </summary>
		public int GetAdvancedTypeMask()
		{
			int nRetVal = 0;
			
			foreach (ListViewItem oItem in lvLastDays.Items)
			{
				if (oItem.Checked)
				{
					LeaveTypeX oRow = (LeaveTypeX) oItem.Tag;
					if (oRow.Advanced)
					{
						nRetVal = nRetVal | oRow.TypeID;
					}
				}
			}
			return nRetVal;
		}

		/// <summary>
		/// Returns the same advanced types as GetAdvancedTypeMask, but as a list of separate IDs,
		/// which Batches.Prepare takes.
		/// </summary>
		private int[] MyGetSelectedAdvancedTypes()
		{
			ArrayList al = new ArrayList();
			
			foreach (ListViewItem oItem in lvLastDays.CheckedItems)
			{
				LeaveTypeX oRow = (LeaveTypeX) oItem.Tag;
				if (oRow.Advanced)
				{
					al.Add(oRow.TypeID);
				}
			}
			return (int[])al.ToArray(typeof(Int32));
		}

		/// <summary>
		/// An empty start is ignored. Otherwise the requery is deferred to timer2.
		/// </summary>
		private void ctlPeriod_ValueChanged(object sender, EventArgs e)
		{
			if (! ctlPeriod.Start.IsNull)
			{
				timer2.Enabled = true;
			}
		}

		private void timer2_Tick(object sender, System.EventArgs e)
		{
			timer2.Enabled = false;
			if (! ctlPeriod.Start.IsNull)
			{
				// GetTypeMask is read before the rebuild, so the current check states carry over
				// to the new rows.
				RequeryLeaveExpirations(ctlPeriod.Start.Date, GetTypeMask());
			}
		}

		/// <summary>
		/// Wired to both radio buttons. It enables either the period control or the pair of start
		/// date and hours for the chosen mode.
		/// </summary>
		private void radPeriod_CheckedChanged(object sender, System.EventArgs e)
		{
			ctlPeriod.Enabled = radPeriod.Checked;
			dtStart.Enabled = radHrs.Checked;
			nudHoursBlock.Enabled = radHrs.Checked;
		}

		private LeaveTypeX Type
		{
			get { return ctlTypeID.SelectedType; }
		}

		private decimal HoursPerDay
		{
			get { return ctlAxNUD.ValueShown(nudHoursPerDay); }
		}

		private int SecondsPerDay
		{
			get { return NullableDate.ConvertHoursToSeconds(ctlAxNUD.ValueShown(nudHoursPerDay), (m_oGlobal.Flags & (CompanyFlagEnum.DontRoundThirdsOfHoursToTensOfMinutes)) == 0); }
		}

		private decimal Hours
		{
			get { return ctlAxNUD.ValueShown(nudHoursBlock); }
		}

		private int Seconds
		{
			// Passes true to round thirds of an hour unless the company flag
			// DontRoundThirdsOfHoursToTensOfMinutes is set. SecondsPerDay applies the same rule to
			// the hours per day.
			get { return NullableDate.ConvertHoursToSeconds(ctlAxNUD.ValueShown(nudHoursBlock), (m_oGlobal.Flags & (CompanyFlagEnum.DontRoundThirdsOfHoursToTensOfMinutes)) == 0); }
		}

		/// <summary>
		/// Use employeeID only to determine if you want to block someone out
		/// or a period of time (for example, company shut for Christmas
		/// vacation).
		/// </summary>
		public NullableInt EmployeeID
		{
			get { return ctlDepartingEmployeeID.SelectedID; }
		}

		private DateTime Start
		{
			get { return dtStart.Value;	}
		}

		/// <summary>
		/// False indicates to free up a number of hours. True indicates to
		/// free up the period starting next day of last-worked-day and ending
		/// with "End".
		/// </summary>
		private bool BlockOutPeriod
		{
			get { return radPeriod.Checked; }
		}

		/// <summary>
		/// Take the values from start and stop and copy them into the argument
		/// parameters.
		/// </summary>
		/// <param name="start"></param>
		/// <param name="stop"></param>
		private void GetPeriod(out DateTime start, out DateTime stop)
		{
			start = ctlPeriod.Start.Date;
			stop = ctlPeriod.Stop.Date;
		}

		/// <summary>
		/// A click left of the first two columns' combined width (208 + 90 = 298 pixels at design
		/// widths) is ignored. A click further right on a row with a real last day sets only the
		/// period's stop date to that day.
		/// </summary>
		private void lvLastDays_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.X < lvLastDays.Columns[0].Width + lvLastDays.Columns[1].Width)
			{
				//They may click on the name of the leave type, if so return.
				return;
			}

			ListViewItem oItem = lvLastDays.GetItemAt(e.X, e.Y);
			if (oItem == null)
			{
				return;
			}

			// A blank entry means no last day was recorded, so there is nothing to parse. Dates
			// were written with ToShortDateString, which DateTime.Parse reads back.
			string strLastDay = oItem.SubItems[2].Text;
			
			if (strLastDay == "" || strLastDay == m_tExhausted)
			{
				return;
			}
			
			/* There is a non-empty last day for this row,
			 * so get it and use it as the end date of the
			 * idle period.
			 */
			DateTime dtLastDay = DateTime.Parse(strLastDay);

			//Only change stop date of idle period, not start date.
			ctlPeriod.Stop = NullableDate.Date2(dtLastDay);
		}

		/// <summary>
		/// Runs once, after the dialog has shown.
		/// </summary>
		private void timer1_Tick(object sender, System.EventArgs e)
		{
			timer1.Enabled = false;
			lvLastDays.ItemCheck += new ItemCheckEventHandler(lvLastDays_ItemCheck);
		}

		/// <summary>
		/// Projects the leave items for employeeID without saving anything. It registers the main
		/// and advanced types under a fresh batch ID, then projects either up to the period's stop
		/// date or up to Seconds of leave from dtStart, depending on the mode. The
		/// limited-by-available flag is not passed back.
		/// </summary>
		public UsedLeaveItem[] GetItems(int employeeID)
		{
			bool fDontUseMoreThanAvailable = chkDontUseMoreThanAvailable.Checked;
			int backupTypeID = ctlBackupTypeID.SelectedType.TypeID;
			int[] arTypeID = MyGetSelectedAdvancedTypes();
			int nTypeID = ctlTypeID.SelectedType.TypeID;

			using (SqlConnection oConnection = m_oGlobal.OpenConnection())
			{
				bool fLimitedByAvailableLeave;
				int nBatchID = Batches.GetRandomBatchID(oConnection);
				Batches.Prepare(oConnection, nTypeID, nBatchID);
				Batches.Prepare(oConnection, arTypeID, nBatchID);

				WriteCreateDeleteEnum wcdEnum = Permissions.GetPermissionOnAttributeForCurrentUser(oConnection, PermissionAttributeWCDEnum.CrossProfileSchedule, employeeID);
				// Projection runs straight on the connection when there is no temp-save callback
				// or the user lacks Create permission on CrossProfileSchedule. Otherwise it runs
				// after that callback, inside a transaction.
				if (m_fnTempSave == null || (wcdEnum & WriteCreateDeleteEnum.Create) == 0)
				{
					// Just do the date parameter calculation
					if (BlockOutPeriod)
					{
						DateTime start;
						DateTime stop;
						this.GetPeriod(out start, out stop);
						return UsedLeaveItems.ProjectLeaveMaxDate(oConnection, 
							employeeID, 
							nBatchID,
							start,
							SecondsPerDay, 
							
							backupTypeID,
							fDontUseMoreThanAvailable,
							stop,
							out fLimitedByAvailableLeave);
					}
					else
					{
						return UsedLeaveItems.ProjectLeaveMaxUsedSeconds(oConnection, 
							employeeID, 
							nBatchID,
							dtStart.Value,
							SecondsPerDay, 
							
							backupTypeID,
							fDontUseMoreThanAvailable,
							
							Seconds,
							out fLimitedByAvailableLeave);
					}
				}
				else
				{
					using (SqlTransaction trxn = oConnection.BeginTransaction())
					{
						try
						{
							m_fnTempSave(trxn);

							if (BlockOutPeriod)
							{
								DateTime start;
								DateTime stop;
								this.GetPeriod(out start, out stop);
								return UsedLeaveItems.ProjectLeaveMaxDate(trxn, 
									employeeID, 
									nBatchID,
									start,
									SecondsPerDay, 
							
									backupTypeID,
									fDontUseMoreThanAvailable,
									stop,
									out fLimitedByAvailableLeave);
							}
							else
							{
								return UsedLeaveItems.ProjectLeaveMaxUsedSeconds(trxn, 
									employeeID, 
									nBatchID,
									dtStart.Value,
									SecondsPerDay, 
							
									backupTypeID,
									fDontUseMoreThanAvailable,
							
									Seconds,
									out fLimitedByAvailableLeave);
							}
						}
						finally
						{
							// Runs after the projection has produced its result, so the callback's
							// writes are seen only by the projection and are always undone.
							trxn.Rollback();
						}
					}
				}
			}
		}

		/// <summary>
		/// Checks run only when upper limits were given. Each limit passed by the period's stop
		/// date adds a line to the warning. When the availability box is checked, each checked type
		/// whose last day falls before the start date adds one too. Yes keeps the dialog open. No,
		/// or no warnings at all, closes it with OK.
		/// </summary>
		private void btnAdd_Click(object sender, EventArgs e)
		{
			/* Cannot check
			 *   Seconds requested
			 * against
			 *   Remaining leave
			 * at this point because the code does not compute
			 * ReplaceableSeconds. The offline simulation does. Instead,
			 * check the date
			 *   Block stop date
			 * against the upper limits here and see if past due.
			 * 
			 */
			
			DateTime startDate, endDate;
			// Uses the period dates even in hours mode.
			this.GetPeriod(out startDate, out endDate); // blocking off period

			if (m_oUpperLimits != null)
			{
				StringBuilder sb = new StringBuilder("", 256);

				// Check the block stop date
				foreach (DateString oDateString in m_oUpperLimits)
				{
					// For example, a stop date of 31 March against a limit of 28 February adds
					// "3/31/… exceeds …", with the text taken from that limit's String.
					if (endDate > oDateString.Date)
					{
						sb.Append(endDate.ToShortDateString());
						sb.Append(" exceeds ");
						sb.Append(oDateString.String);
						sb.Append(".");
						sb.Append(Environment.NewLine);
					}
				}

				// Check blocked times against available limit
				if (chkDontUseMoreThanAvailable.Checked)
				{
					foreach (ListViewItem oItem in lvLastDays.CheckedItems)
					{
						LeaveTypeX oLeaveTypeX = (LeaveTypeX) oItem.Tag;
						if (m_oLastDayHashedByTypeID.Contains(oLeaveTypeX.TypeID))
						{
							DateTime oDate = (DateTime) m_oLastDayHashedByTypeID[oLeaveTypeX.TypeID];

							if (oDate < startDate)
							{
								sb.Append(oLeaveTypeX.Abbreviation);
								sb.Append(" will be excluded because ");
								sb.Append(oLeaveTypeX.Abbreviation);
								sb.Append(" is exhausted and you checked \"Do not use more leave than is available\". To include it either uncheck the checkbox or change ");
								sb.Append(oLeaveTypeX.Abbreviation);
								sb.Append(" to not be a banked type (\"Leave > Set Up Leave\").");
								sb.Append(Environment.NewLine);
							}
						}
					}
				}

				if (sb.Length > 0)
				{
					DialogResult oDR = StandardMsgs.Ask("Do you want to revise your end date? Click YES to change the end date. Click NO to schedule the leave anyway." + Environment.NewLine + Environment.NewLine + sb.ToString(), "Warning -- End Date Exceeds Limits");
					if (oDR == DialogResult.Yes)
					{
						return;
					}
				}
			}
			// Setting DialogResult closes the modal dialog and returns OK to ShowDialog.
			DialogResult = DialogResult.OK;
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.ctlPeriod = new PrisaTia.ctlAxPeriod();
			this.label13 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.ctlTypeID = new SelriVel.ctlSelectLeaveType();
			this.nudHoursPerDay = new System.Windows.Forms.NumericUpDown();
			this.btnAdd = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.dtStart = new System.Windows.Forms.DateTimePicker();
			this.label1 = new System.Windows.Forms.Label();
			this.nudHoursBlock = new System.Windows.Forms.NumericUpDown();
			this.radHrs = new System.Windows.Forms.RadioButton();
			this.radPeriod = new System.Windows.Forms.RadioButton();
			this.lvLastDays = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.label3 = new System.Windows.Forms.Label();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.pnlBlock = new System.Windows.Forms.Panel();
			this.ctlBackupTypeID = new SelriVel.ctlSelectLeaveType();
			this.chkDontUseMoreThanAvailable = new System.Windows.Forms.CheckBox();
			this.lbIfExpires = new System.Windows.Forms.Label();
			this.ctlDepartingEmployeeID = new SelriVel.ctlSelectPerson();
			this.label15 = new System.Windows.Forms.Label();
			this.pnlEmployee = new System.Windows.Forms.Panel();
			this.pnlButtons = new System.Windows.Forms.Panel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.timer2 = new System.Windows.Forms.Timer(this.components);
			((System.ComponentModel.ISupportInitialize)(this.nudHoursPerDay)).BeginInit();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudHoursBlock)).BeginInit();
			this.pnlBlock.SuspendLayout();
			this.pnlEmployee.SuspendLayout();
			this.pnlButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// ctlPeriod
			// 
			this.ctlPeriod.Location = new System.Drawing.Point(80, 24);
			this.ctlPeriod.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.ctlPeriod.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.ctlPeriod.Name = "ctlPeriod";
			this.ctlPeriod.ShowCheckBoxStart = false;
			this.ctlPeriod.ShowCheckBoxStop = false;
			this.ctlPeriod.Size = new System.Drawing.Size(240, 24);
			this.ctlPeriod.StartMax = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.ctlPeriod.StartMin = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.ctlPeriod.StopMax = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.ctlPeriod.StopMin = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.ctlPeriod.TabIndex = 1;
			this.ctlPeriod.ToText = "to";
			this.ctlPeriod.ValueChanged += new System.EventHandler(this.ctlPeriod_ValueChanged);
			// 
			// label13
			// 
			this.label13.Location = new System.Drawing.Point(16, 0);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(104, 20);
			this.label13.TabIndex = 0;
			this.label13.Text = "Type of Leave";
			this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(8, 56);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(112, 20);
			this.label8.TabIndex = 5;
			this.label8.Text = "Hours Used per Day";
			this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ctlTypeID
			// 
			this.ctlTypeID.Location = new System.Drawing.Point(120, 0);
			this.ctlTypeID.Name = "ctlTypeID";
			this.ctlTypeID.Size = new System.Drawing.Size(240, 21);
			this.ctlTypeID.TabIndex = 1;
			this.ctlTypeID.SelectionChangeCommitted += new System.EventHandler(this.ctlTypeID_SelectionChangeCommitted);
			// 
			// nudHoursPerDay
			// 
			this.nudHoursPerDay.DecimalPlaces = 2;
			this.nudHoursPerDay.Location = new System.Drawing.Point(120, 56);
			this.nudHoursPerDay.Name = "nudHoursPerDay";
			this.nudHoursPerDay.Size = new System.Drawing.Size(72, 20);
			this.nudHoursPerDay.TabIndex = 6;
			this.nudHoursPerDay.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.nudHoursPerDay.Value = new decimal(new int[] {
            8,
            0,
            0,
            0});
			// 
			// btnAdd
			// 
			this.btnAdd.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnAdd.Location = new System.Drawing.Point(720, 8);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(96, 24);
			this.btnAdd.TabIndex = 62;
			this.btnAdd.Text = "&Apply";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(616, 8);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 60;
			this.btnCancel.Text = "&Cancel";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.dtStart,
            this.label1,
            this.nudHoursBlock,
            this.radHrs,
            this.radPeriod,
            this.ctlPeriod});
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(8, 88);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(360, 80);
			this.groupBox1.TabIndex = 10;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Block out...";
			// 
			// dtStart
			// 
			this.dtStart.Enabled = false;
			this.dtStart.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtStart.Location = new System.Drawing.Point(216, 48);
			this.dtStart.Name = "dtStart";
			this.dtStart.Size = new System.Drawing.Size(104, 20);
			this.dtStart.TabIndex = 13;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(160, 48);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(48, 23);
			this.label1.TabIndex = 12;
			this.label1.Text = "starting";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// nudHoursBlock
			// 
			this.nudHoursBlock.DecimalPlaces = 2;
			this.nudHoursBlock.Enabled = false;
			this.nudHoursBlock.Location = new System.Drawing.Point(80, 48);
			this.nudHoursBlock.Name = "nudHoursBlock";
			this.nudHoursBlock.Size = new System.Drawing.Size(72, 20);
			this.nudHoursBlock.TabIndex = 11;
			this.nudHoursBlock.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.nudHoursBlock.Value = new decimal(new int[] {
            8,
            0,
            0,
            0});
			// 
			// radHrs
			// 
			this.radHrs.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radHrs.Location = new System.Drawing.Point(8, 48);
			this.radHrs.Name = "radHrs";
			this.radHrs.Size = new System.Drawing.Size(72, 24);
			this.radHrs.TabIndex = 10;
			this.radHrs.Text = "Total Hrs";
			this.radHrs.CheckedChanged += new System.EventHandler(this.radPeriod_CheckedChanged);
			// 
			// radPeriod
			// 
			this.radPeriod.Checked = true;
			this.radPeriod.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radPeriod.Location = new System.Drawing.Point(8, 24);
			this.radPeriod.Name = "radPeriod";
			this.radPeriod.Size = new System.Drawing.Size(56, 24);
			this.radPeriod.TabIndex = 0;
			this.radPeriod.TabStop = true;
			this.radPeriod.Text = "From";
			this.radPeriod.CheckedChanged += new System.EventHandler(this.radPeriod_CheckedChanged);
			// 
			// lvLastDays
			// 
			this.lvLastDays.CheckBoxes = true;
			this.lvLastDays.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader3,
            this.columnHeader2});
			this.lvLastDays.FullRowSelect = true;
			this.lvLastDays.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lvLastDays.Location = new System.Drawing.Point(376, 24);
			this.lvLastDays.Name = "lvLastDays";
			this.lvLastDays.Size = new System.Drawing.Size(440, 176);
			this.lvLastDays.TabIndex = 80;
			this.lvLastDays.View = System.Windows.Forms.View.Details;
			this.lvLastDays.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lvLastDays_MouseUp);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Type";
			this.columnHeader1.Width = 208;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Skip Holidays";
			this.columnHeader3.Width = 90;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Last Available Day";
			this.columnHeader2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.columnHeader2.Width = 120;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(376, 0);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(352, 24);
			this.label3.TabIndex = 70;
			this.label3.Text = "Check all concurrent types of leave.";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// timer1
			// 
			this.timer1.Interval = 50;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// pnlBlock
			// 
			this.pnlBlock.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.ctlTypeID,
            this.label13,
            this.label8,
            this.groupBox1,
            this.nudHoursPerDay,
            this.label3,
            this.lvLastDays,
            this.ctlBackupTypeID,
            this.chkDontUseMoreThanAvailable,
            this.lbIfExpires});
			this.pnlBlock.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlBlock.Location = new System.Drawing.Point(0, 32);
			this.pnlBlock.Name = "pnlBlock";
			this.pnlBlock.Size = new System.Drawing.Size(826, 200);
			this.pnlBlock.TabIndex = 63;
			// 
			// ctlBackupTypeID
			// 
			this.ctlBackupTypeID.Location = new System.Drawing.Point(120, 24);
			this.ctlBackupTypeID.Name = "ctlBackupTypeID";
			this.ctlBackupTypeID.Size = new System.Drawing.Size(240, 21);
			this.ctlBackupTypeID.TabIndex = 3;
			// 
			// chkDontUseMoreThanAvailable
			// 
			this.chkDontUseMoreThanAvailable.Checked = true;
			this.chkDontUseMoreThanAvailable.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkDontUseMoreThanAvailable.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkDontUseMoreThanAvailable.Location = new System.Drawing.Point(8, 176);
			this.chkDontUseMoreThanAvailable.Name = "chkDontUseMoreThanAvailable";
			this.chkDontUseMoreThanAvailable.Size = new System.Drawing.Size(320, 24);
			this.chkDontUseMoreThanAvailable.TabIndex = 20;
			this.chkDontUseMoreThanAvailable.Text = "Do not use more leave than is available";
			// 
			// lbIfExpires
			// 
			this.lbIfExpires.Location = new System.Drawing.Point(8, 24);
			this.lbIfExpires.Name = "lbIfExpires";
			this.lbIfExpires.Size = new System.Drawing.Size(108, 20);
			this.lbIfExpires.TabIndex = 2;
			this.lbIfExpires.Text = "If XXXX expires use";
			this.lbIfExpires.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ctlDepartingEmployeeID
			// 
			this.ctlDepartingEmployeeID.Location = new System.Drawing.Point(120, 0);
			this.ctlDepartingEmployeeID.Name = "ctlDepartingEmployeeID";
			this.ctlDepartingEmployeeID.Size = new System.Drawing.Size(208, 21);
			this.ctlDepartingEmployeeID.TabIndex = 177;
			this.ctlDepartingEmployeeID.SelectionChangeCommitted += new System.EventHandler(this.ctlDepartingEmployeeID_SelectionChangeCommitted);
			// 
			// label15
			// 
			this.label15.Location = new System.Drawing.Point(8, 0);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(112, 21);
			this.label15.TabIndex = 176;
			this.label15.Text = "Departing Employee";
			this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// pnlEmployee
			// 
			this.pnlEmployee.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.label15,
            this.ctlDepartingEmployeeID});
			this.pnlEmployee.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlEmployee.Location = new System.Drawing.Point(0, 8);
			this.pnlEmployee.Name = "pnlEmployee";
			this.pnlEmployee.Size = new System.Drawing.Size(826, 24);
			this.pnlEmployee.TabIndex = 178;
			// 
			// pnlButtons
			// 
			this.pnlButtons.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.btnAdd,
            this.btnCancel});
			this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlButtons.Location = new System.Drawing.Point(0, 232);
			this.pnlButtons.Name = "pnlButtons";
			this.pnlButtons.Size = new System.Drawing.Size(826, 40);
			this.pnlButtons.TabIndex = 179;
			// 
			// panel1
			// 
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(826, 8);
			this.panel1.TabIndex = 180;
			// 
			// timer2
			// 
			this.timer2.Interval = 500;
			this.timer2.Tick += new System.EventHandler(this.timer2_Tick);
			// 
			// frmBlockFilter
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(826, 272);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.pnlButtons,
            this.pnlBlock,
            this.pnlEmployee,
            this.panel1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmBlockFilter";
			this.ShowInTaskbar = false;
			this.Text = "Block Out Leave";
			((System.ComponentModel.ISupportInitialize)(this.nudHoursPerDay)).EndInit();
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudHoursBlock)).EndInit();
			this.pnlBlock.ResumeLayout(false);
			this.pnlEmployee.ResumeLayout(false);
			this.pnlButtons.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
