/*
 * Shows one employee's leave and tardiness entries in the list view, filtered by person,
 * leave-type bit mask, date range and whether earned leave is included. The six-argument Requery
 * stores that filter, lists the matching entries through EmployeeLeaves.ListForEmployeeType on an
 * already open connection, and rebuilds the rows; the parameterless Requery repeats this with the
 * stored filter, opening and closing the shared connection itself. Each rebuild subscribes the
 * control to LeaveSync, whose RequeryBCEntryChanged and RequeryBCEntryAdded calls trigger a
 * refresh only when a change matches the stored filter. Init must run before any requery, add,
 * edit or delete, because they all use m_oGlobal.
 */
#region USING DIRECTIVES

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;

using WellaRia;
using WelleFen;
using PrisaTia;
using TorreRix;

#endregion

namespace PrivaFen
{
	/// <summary>
	/// Summary description for ctlLeaveEmployeeDetail.
	/// </summary>
	internal class ctlLeaveEmployeeDetail : ctlAxDetail, IRequeryLeave
	{
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ColumnHeader columnHeader4;
		private System.Windows.Forms.ColumnHeader columnHeader5;
		private System.Windows.Forms.ColumnHeader columnHeader6;
		private Global m_oGlobal;
		private int m_iPersonID;
		/// <summary>
		/// Bit mask of the leave types being shown; a change notification counts as relevant when
		/// its own mask shares at least one bit with this one.
		/// </summary>
		private int m_iTypeMask;
		private DateTime m_dtStart;
		private DateTime m_dtStop;
		private bool m_fShowEarned;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ctlLeaveEmployeeDetail()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

		}

		public void Init(Global global)
		{
			m_oGlobal = global;
		}

		public void RequeryBCEntryChanged(RequeryLeaveArgs newArg, RequeryLeaveArgs oldArg)
		{
			if(DoRequeryLeaveArgsMatch(newArg) || DoRequeryLeaveArgsMatch(oldArg))
				Requery();
		}
		/// <summary>
		/// The loop stops at the first matching argument; an empty array leaves the flag false, so
		/// nothing is requeried.
		/// </summary>
		public void RequeryBCEntryAdded(RequeryLeaveArgs[] newArgs)
		{
			bool	fRequeryArgsMatchUs = false;

			foreach(RequeryLeaveArgs arg in newArgs)
			{
				fRequeryArgsMatchUs = DoRequeryLeaveArgsMatch(arg);

				if(fRequeryArgsMatchUs)
					break;
			}

			if(fRequeryArgsMatchUs)
				Requery();
		}
		/// <summary>
		/// A change matches when it is for the same employee, shares at least one type bit and
		/// starts no later than the stored stop date. The stored start date is not checked, so a
		/// change dated before the visible range still matches. Example: with a stop of Jan 31, a
		/// change starting Feb 1 is ignored, while one starting Jan 1 refreshes the list.
		/// </summary>
		private bool DoRequeryLeaveArgsMatch(RequeryLeaveArgs arg)
		{
			bool fMatch = false;

			if(arg != null)
			{
				fMatch = arg.EmployeeID == m_iPersonID;

				if(fMatch)
					fMatch = (arg.TypeMask & m_iTypeMask) != 0;

				if(fMatch)
					fMatch = arg.Start <= m_dtStop;

			}

			return fMatch;
		}

		/// <summary>
		/// The caller must pass a connection that is already open. The stored values are reused by
		/// the parameterless Requery and by the sync matching.
		/// </summary>
		public void Requery(SqlConnection openConnection
			, int personID
			, int TypeMask
			, DateTime start
			, DateTime stop
			, bool showEarned)
		{
			m_iPersonID = personID;
			m_iTypeMask = TypeMask;
			m_dtStart = start;
			m_dtStop = stop;
			m_fShowEarned = showEarned;

			Requery(openConnection);
		}

		/// <summary>
		/// This overload opens the shared connection itself. DeleteObject therefore calls the
		/// private connection overload while it already holds the connection open, because
		/// SqlConnection.Open throws on a connection that is already open.
		/// </summary>
		public void Requery()
		{
			m_oGlobal.Connection.Open();
			try
			{
				Requery(m_oGlobal.Connection);
			}
			finally
			{
				m_oGlobal.Connection.Close();
			}

		}
		private void Requery(SqlConnection openConnection)
		{
			Requery(
				List(openConnection));
		}
		private EmployeeAbsenceListItem[] List(SqlConnection openConnection)
		{
			return EmployeeLeaves.ListForEmployeeType(openConnection
				, m_iPersonID
				, m_iTypeMask
				, m_dtStart
				, m_dtStop
				, m_fShowEarned);
		}
		private void Requery(EmployeeAbsenceListItem[] oAbsences)
		{
			// Remembers the first selected row, defaulting to 0, so that a row near the same
			// position can be reselected after Items.Clear.
			int editIndex = lvItems.SelectedIndices.Count == 0 ? 0 : lvItems.SelectedIndices[0];

			lvItems.Items.Clear();
			foreach(EmployeeAbsenceListItem oBase in oAbsences)
			{
				if(oBase is EmployeeLeaveListItem)
				{
					EmployeeLeaveListItem oLeave = (EmployeeLeaveListItem) oBase;
					string	leftColText;

					// For earned leave, only the start date is shown
					if((oLeave.Attributes & Constants.EMPLOYEE_LEAVES_ATTRIB_LEAVEEARNED) > 0)
						leftColText = oBase.Start.ToString("yyyy-MM-dd");
					else
						leftColText = DateUtilities.FormatDateRange(oLeave.Start, oLeave.Stop, DateFormat.yyyy_mm_dd);

					ListViewItem item = lvItems.Items.Add(leftColText);
					item.Tag = oLeave;

					// Red for upcoming entries is checked first, so an entry that is both upcoming
					// and accrual-calculated shows red, not gray.
					if((oLeave.Attributes & Constants.EMPLOYEE_LEAVES_ATTRIB_UPCOMING) > 0)
						item.ForeColor = Color.Red;
					else if((oLeave.Attributes & Constants.EMPLOYEE_LEAVES_ATTRIB_ACCRUAL_CALCULATED) > 0)
						item.ForeColor = Color.Gray;
					// The sub-items must follow the designer's column order: Date, Type, Used,
					// Earned, Accumulated, Note.
					item.SubItems.Add(oLeave.Type);
					item.SubItems.Add(DateUtilities.ConvertSecondsToHoursText(oLeave.UsedSeconds, HoursFormat.Hours));
					item.SubItems.Add(DateUtilities.ConvertSecondsToHoursText(oLeave.EarnedSeconds, HoursFormat.Hours));
					item.SubItems.Add(DateUtilities.ConvertSecondsToHoursText(oLeave.AccumulatedSeconds, HoursFormat.Hours));
					item.SubItems.Add(WelleFen.StringUtilities.CleanNote(oLeave.Note));
				}
				else
				{
					// If it isn't an EmployeeLeave, then it must
					//	be tardiness
					ListViewItem item = lvItems.Items.Add(oBase.Start.ToString("yyyy-MM-dd"));
					item.Tag = oBase;

					// Tardiness has no hour values, so the three hours columns get a single space
					// each to keep the note in the Note column.
					item.SubItems.Add("Tardiness");
					item.SubItems.Add(" ");
					item.SubItems.Add(" ");
					item.SubItems.Add(" ");
					item.SubItems.Add(StringUtilities.CleanNote(oBase.Note));
				}

			}

			EnableDisableButtons();

			// Clamps the remembered index to the shorter list. Example: index 5 with 3 rows
			// selects row 2; an empty list gives -1 and nothing is selected.
			if(editIndex >= lvItems.Items.Count)
				editIndex = lvItems.Items.Count - 1;
			if(editIndex >= 0)
				lvItems.Items[editIndex].Selected = true;

			// Subscription happens on every rebuild, so sync notifications reach this control only
			// after its first requery.
			m_oGlobal.Syncs.LeaveSync.Subscribe(this);
		}

		protected override void AddObject()
		{
			frmAbsenceAddAskType	dialog = new frmAbsenceAddAskType();
			
			dialog.ShowDialog(this, m_oGlobal, m_iPersonID);
		}

		/// <summary>
		/// The attribute checks run in order, so an accrual-calculated entry is refused before any
		/// other bit is examined. An entry carrying none of the four bits opens no dialog.
		/// </summary>
		protected override void EditObject()
		{
			EmployeeAbsenceListItem	oAbsence = (EmployeeAbsenceListItem) base.SelectedObject;

			if((oAbsence.Attributes & Constants.EMPLOYEE_LEAVES_ATTRIB_ACCRUAL_CALCULATED) > 0)
			{
				PrisaTia.StandardMsgs.Inform("You cannot edit this entry because the system "
					+ "automatically generated it based on the paid leave "
					+ "accrual plan. To change the paid leave accrual "
					+ "plan, click CHANGE ACCRUAL.",
					"Cannot Edit Calculated Adjustments");
			}
			else if((oAbsence.Attributes & Constants.EMPLOYEE_LEAVES_ATTRIB_LEAVEEARNED) > 0)
			{
				frmLeaveEarned dialog = new frmLeaveEarned();
			
				dialog.ShowDialogForUpdate(this, m_oGlobal.Connection, oAbsence.ID, m_oGlobal.Syncs.LeaveSync);
			}
			else if((oAbsence.Attributes & Constants.EMPLOYEE_LEAVES_ATTRIB_TARDY) > 0)
			{
				frmTardy dialog = new frmTardy();
			
				dialog.ShowDialogForUpdate(this, m_oGlobal.Connection, m_oGlobal.Syncs.LeaveSync, oAbsence.ID);
			}
			else if((oAbsence.Attributes & Constants.EMPLOYEE_LEAVES_ATTRIB_LEAVE_USED) > 0)
			{
				frmLeaveUsedUpdate dialog = new frmLeaveUsedUpdate();
			
				dialog.ShowDialog(this, m_oGlobal.Connection, oAbsence.ID, m_oGlobal.Syncs.LeaveSync);
			}
		}

		protected override void DeleteObject()
		{
			EmployeeAbsenceListItem	oAbsence = (EmployeeAbsenceListItem) base.SelectedObject;

			// Entries that are neither tardiness nor used leave are deleted as earned leave.
			if((oAbsence.Attributes & Constants.EMPLOYEE_LEAVES_ATTRIB_ACCRUAL_CALCULATED) > 0)
			{
				PrisaTia.StandardMsgs.Inform("The system automatically generated this "
					+ "adjustment based on the paid leave "
					+ "accrual plan. To change the paid leave accrual "
					+ "plan, click CHANGE ACCRUAL.",
					"Cannot Delete Calculated Adjustments");
			}
			else if(StandardMsgs.ConfirmDelete(this))
			{
				m_oGlobal.Connection.Open();
				try
				{
					if((oAbsence.Attributes & Constants.EMPLOYEE_LEAVES_ATTRIB_TARDY) > 0)
						EmployeeLeaves.DeleteTardiness(m_oGlobal.Connection, oAbsence.ID);
					else if((oAbsence.Attributes & Constants.EMPLOYEE_LEAVES_ATTRIB_LEAVE_USED) > 0)
						UsedLeaves.Delete(m_oGlobal.Connection, oAbsence.ID);
					else
						EmployeeLeaves.DeleteLeaveEarned(m_oGlobal.Connection, oAbsence.ID);
				
					// If the deleted item had an accrual plan adjustment (EmployeeLeaves attrib ACCRUAL_CALC), we will
					// have to requery the entire list to get accurate accumulation totals.
					if((oAbsence.Attributes & Constants.EMPLOYEE_LEAVES_ATTRIB_REQUERY_AFTER_DELETE) > 0)
						Requery(m_oGlobal.Connection);
					else
						base.RemoveSelectedItemAndSelectNextItem();
				}
				finally
				{
					m_oGlobal.Connection.Close();
				}

				// The notification is built after the connection is closed, carrying the deleted
				// entry's employee, start date and type mask with a null old argument, so that
				// LeaveSync subscribers can decide whether to refresh.
				RequeryLeaveArgs arg = new RequeryLeaveArgs();
				arg.EmployeeID = m_iPersonID;
				arg.Start = oAbsence.Start;
				arg.TypeMask = oAbsence.TypeMask;
				m_oGlobal.Syncs.LeaveSync.RequeryBCEntryChanged(this, arg, null);
				EnableDisableButtons();
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Guarded because Init may never have run, leaving m_oGlobal null.
				if(m_oGlobal != null && m_oGlobal.Syncs.LeaveSync != null)
					m_oGlobal.Syncs.LeaveSync.Unsubscribe(this);
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// lvItems
			// 
			this.lvItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					  this.columnHeader1,
																					  this.columnHeader2,
																					  this.columnHeader3,
																					  this.columnHeader5,
																					  this.columnHeader6,
																					  this.columnHeader4});
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Date";
			this.columnHeader1.Width = 120;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Type";
			this.columnHeader2.Width = 80;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Used";
			this.columnHeader3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.columnHeader3.Width = 56;
			// 
			// columnHeader4
			// 
			this.columnHeader4.Text = "Note";
			this.columnHeader4.Width = 160;
			// 
			// columnHeader5
			// 
			this.columnHeader5.Text = "Earned";
			this.columnHeader5.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.columnHeader5.Width = 56;
			// 
			// columnHeader6
			// 
			this.columnHeader6.Text = "Accumulated";
			this.columnHeader6.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.columnHeader6.Width = 80;
			// 
			// ctlLeaveEmployeeDetail
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.panel1,
																		  this.btnDelete,
																		  this.btnEdit,
																		  this.btnAdd,
																		  this.lvItems});
			this.Name = "ctlLeaveEmployeeDetail";
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
