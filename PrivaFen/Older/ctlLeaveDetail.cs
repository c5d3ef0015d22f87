/*
 * Lists leave, earned-leave and tardiness entries for an organization filter, type mask and date
 * range, with add, edit and delete actions, and stays current through the shared LeaveSync. The
 * six-argument Requery stores the query in fields, so the parameterless Requery can repeat it
 * later on m_oGlobal.Connection. Init must supply that Global first. Each fill records the
 * employee IDs shown, and DoRequeryLeaveArgsMatch uses them to decide whether a changed or added
 * entry touches this list. Deletes notify LeaveSync so that subscribed views can refresh.
 */
using System;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using WelleFen;
using PrisaTia;
using WellaRia;
using TorreRix;

namespace PrivaFen
{
	internal class ctlLeaveDetail : ctlAxDetail, IRequeryLeave
	{
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ColumnHeader columnHeader4;
		private System.Windows.Forms.ColumnHeader columnHeader5;
		private WellaRia.Global m_oGlobal;
		private System.Windows.Forms.ColumnHeader colEmployee;
		private System.Windows.Forms.ColumnHeader columnHeader6;

		private EmployeeOrgFilter	m_oOrgFilter = null;
		private int			m_iTypeMask;
		private DateTime	m_dtStart, m_dtStop;
		private bool		m_fShowEarned;

		/// <summary>
		/// Holds the distinct employee IDs in the current rows and is rebuilt by each fill. A
		/// notification for an employee not listed here never triggers a requery.
		/// </summary>
		private System.Collections.ArrayList m_oEmployeeIDs = new ArrayList();

		/// <summary> Required designer variable. </summary>
		private System.ComponentModel.Container components = null;

		public ctlLeaveDetail()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public void Init(WellaRia.Global global)
		{
			this.m_oGlobal = global;
		}

		#region IRequeryLeave Members

		public void RequeryBCEntryChanged(RequeryLeaveArgs newArg, RequeryLeaveArgs oldArg)
		{
			// Both the new and the old values are checked, so an entry moved into or out of this
			// view (a different employee, type or date) still refreshes it.
			if (DoRequeryLeaveArgsMatch(newArg) || DoRequeryLeaveArgsMatch(oldArg))
				Requery();
		}


		public void RequeryBCEntryAdded(RequeryLeaveArgs[] newArgs)
		{
			bool fRefresh = false;
			
			// Stops at the first matching argument; an empty array leaves the list as it is.
			foreach (RequeryLeaveArgs arg in newArgs)
			{
				fRefresh = this.DoRequeryLeaveArgsMatch(arg);
				if (fRefresh)
					break;
			}
			
			if (fRefresh)
				this.Requery();
		}

		/// <summary>
		/// All three tests must hold: the employee is listed, the type masks share a bit (e.g. 0x6
		/// &amp; 0x4 = 4), and the entry starts no later than m_dtStop. Only the stop bound is
		/// tested, and a null argument never matches.
		/// </summary>
		private bool DoRequeryLeaveArgsMatch(RequeryLeaveArgs arg)
		{
			bool fMatch = false;
			if (arg != null)
			{
				fMatch = m_oEmployeeIDs.Contains(arg.EmployeeID);
				if (fMatch)
					fMatch = (arg.TypeMask & this.m_iTypeMask) != 0;
				if (fMatch)
					fMatch = (arg.Start <= m_dtStop);
			}
			return fMatch;
		}
		#endregion
		
		/// <summary>
		/// Saves the query in fields for later parameterless requeries; the connection passed in
		/// must already be open.
		/// </summary>
		public void Requery(SqlConnection openConnection, int typeMask, DateTime start, DateTime stop, bool showEarned, EmployeeOrgFilter org)
		{
			m_oOrgFilter = org;
			m_iTypeMask	 = typeMask;
			m_dtStart	 = start;
			m_dtStop	 = stop;
			m_fShowEarned= showEarned;

			Requery(openConnection);
		}

		public void Requery()
		{
			// Opens the shared connection and always closes it, so it must be closed on entry,
			// because SqlConnection.Open throws on a connection that is already open.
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
			Requery(this.List(openConnection));
		}

		private EmployeeAbsenceListItem[] List(SqlConnection openConnection)
		{
			return EmployeeLeaves.List(openConnection, m_iTypeMask, m_dtStart, m_dtStop, m_fShowEarned, m_oOrgFilter);
		}

		private void Requery(EmployeeAbsenceListItem[] oAbsences)
		{
			// Remembers the selected position, or 0 if nothing is selected, to restore it after
			// the rows are rebuilt.
			int			iIndex = lvItems.SelectedIndices.Count == 0 ? 0 : lvItems.SelectedIndices[0];

			lvItems.Items.Clear();
			m_oEmployeeIDs.Clear();
				
			foreach (EmployeeAbsenceListItem oItem in oAbsences)
			{
				if (!m_oEmployeeIDs.Contains(oItem.EmployeeID))
					m_oEmployeeIDs.Add(oItem.EmployeeID);

				if (oItem is EmployeeLeaveListItem)
				{
					EmployeeLeaveListItem	oLeave = (EmployeeLeaveListItem)oItem;
					string					strDate;

					if ((oItem.Attributes & EmployeeLeaveListItemAttributes.Earned) > 0)
						strDate = oItem.Start.ToString("yyyy-MM-dd");
					else
						strDate = DateUtilities.FormatDateRange(oLeave.Start, oLeave.Stop, DateFormat.Short);

					ListViewItem			lvi = lvItems.Items.Add(strDate);
					lvi.Tag = oLeave;
					
					// Red for a conflict takes precedence over gray for an accrual-calculated
					// entry.
					if ((oLeave.Attributes & 
						EmployeeLeaveListItemAttributes.Conflict) > 0)
						lvi.ForeColor = Color.Red;
					else if ((oLeave.Attributes & 
						EmployeeLeaveListItemAttributes.AccrualCalculated) > 0)
						lvi.ForeColor = Color.Gray;
				
					// The subitem order matches the column order added in InitializeComponent:
					// Employee, Type, Used, Earned, Accumulated, Note.
					lvi.SubItems.Add(oLeave.Employee);
					lvi.SubItems.Add(oLeave.Type);
					lvi.SubItems.Add(DateUtilities.ConvertSecondsToHoursText(oLeave.UsedSeconds, HoursFormat.Decimal));
					lvi.SubItems.Add(DateUtilities.ConvertSecondsToHoursText(oLeave.EarnedSeconds, HoursFormat.Decimal));
					lvi.SubItems.Add(DateUtilities.ConvertSecondsToHoursText(oLeave.AccumulatedSeconds, HoursFormat.Decimal));
					lvi.SubItems.Add(StringUtilities.CleanNote(oLeave.Note));
				}
				else
				{
					// Any other item is shown as tardiness with blank hour cells, so its note
					// still lands in the Note column.
					ListViewItem	lvi = lvItems.Items.Add(oItem.Start.ToString("yyyy-MM-dd"));
					lvi.Tag		= oItem;
					
					lvi.SubItems.Add(oItem.Employee);
					lvi.SubItems.Add("Tardiness");
					lvi.SubItems.Add(" ");
					lvi.SubItems.Add(" ");
					lvi.SubItems.Add(" ");
					lvi.SubItems.Add(StringUtilities.CleanNote(oItem.Note));
				}
			}

			EnableDisableButtons();
			// Clamps the old position to the new row count: position 5 with 3 rows selects row 2.
			// With no rows the index becomes -1 and nothing is selected.
			if (iIndex >= lvItems.Items.Count)
				iIndex = lvItems.Items.Count - 1;
			if (iIndex >= 0)
				lvItems.Items[iIndex].Selected = true;
			this.m_oEmployeeIDs.Sort();
			// Subscribes after each fill so LeaveSync delivers the notifications handled by the
			// IRequeryLeave members.
			m_oGlobal.Syncs.LeaveSync.Subscribe(this);
		}


		protected override void AddObject()
		{
			frmAbsenceAddAskType	frm = new frmAbsenceAddAskType();
			frm.ShowDialog(this, this.m_oGlobal);
		}

		protected override void EditObject()
		{
			EmployeeAbsenceListItem		oLeave = (EmployeeAbsenceListItem)this.SelectedObject;
			
			if ((oLeave.Attributes & EmployeeLeaveListItemAttributes.AccrualCalculated) > 0)
			{
				StandardMsgs.Inform("You cannot edit this entry because the system automatically generated it based on the leave accrual plan. To change the leave accrual plan, click the \"Change Accrual\" button.", "Cannot Edit Calculated Adjustments");
				return;
			}

			// The first flag set, checked in the order Earned, Tardy, Used, picks the form; an
			// entry with none of them opens nothing.
			if ((oLeave.Attributes & EmployeeLeaveListItemAttributes.Earned) > 0)
			{
				frmLeaveEarned		frm = new frmLeaveEarned();
				frm.ShowDialogForUpdate(this, this.m_oGlobal.Connection, oLeave.ID, m_oGlobal.Syncs.LeaveSync);
			}
			else if ((oLeave.Attributes & EmployeeLeaveListItemAttributes.Tardy) > 0)
			{
				frmTardy		frm = new frmTardy();
				frm.ShowDialogForUpdate(this, m_oGlobal.Connection, m_oGlobal.Syncs.LeaveSync, oLeave.ID);
			}
			else if ((oLeave.Attributes & EmployeeLeaveListItemAttributes.Used) > 0)
			{
				frmLeaveUsedUpdate		frm = new frmLeaveUsedUpdate();
				frm.ShowDialog(this, this.m_oGlobal.Connection, oLeave.ID, m_oGlobal.Syncs.LeaveSync);
			}
		}


		protected override void DeleteObject()
		{
			EmployeeAbsenceListItem		oLeave = (EmployeeAbsenceListItem)this.SelectedObject;

			if ((oLeave.Attributes & EmployeeLeaveListItemAttributes.AccrualCalculated) > 0)
			{
				StandardMsgs.Inform("The system automatically generated this adjustment based on the paid leave accrual plan. To change the paid leave accrual plan, click CHANGE ACCRUAL.", "Cannot Delete Calculated Adjustments");
				return;
			}

			if (StandardMsgs.ConfirmDelete(this))
			{
				m_oGlobal.Connection.Open();
				try
				{
					// Picks the delete call by flag: Tardy first, then Used; any other entry is
					// deleted as earned leave.
					if ((oLeave.Attributes & EmployeeLeaveListItemAttributes.Tardy) > 0)
					{
						EmployeeLeaves.DeleteTardiness(m_oGlobal.Connection, oLeave.ID);
					}
					else
					{
						if ((oLeave.Attributes & EmployeeLeaveListItemAttributes.Used) > 0)
						{
							UsedLeaves.Delete(m_oGlobal.Connection, oLeave.ID);
						}
						else 
						{
							EmployeeLeaves.DeleteLeaveEarned(m_oGlobal.Connection, oLeave.ID);
						}
					}

					// SharedKeyWithTardy entries reload the whole list from the database; other
					// entries only remove the selected row locally.
					if ( (oLeave.Attributes & EmployeeLeaveListItemAttributes.SharedKeyWithTardy) > 0)
						this.Requery(m_oGlobal.Connection);
					else
						RemoveSelectedItemAndSelectNextItem();
				}
				finally
				{
					m_oGlobal.Connection.Close();
				}
				
				// The notification is sent after the connection is closed. A matching subscriber
				// such as this control calls Requery(), which opens m_oGlobal.Connection again.
				RequeryLeaveArgs	arg = new RequeryLeaveArgs();
				arg.EmployeeID = oLeave.EmployeeID;
				arg.Start = oLeave.Start;
				arg.TypeMask = oLeave.TypeMask;
                m_oGlobal.Syncs.LeaveSync.RequeryBCEntryChanged(this, arg, null);
				EnableDisableButtons();
			}
		}


		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Unsubscribes so that LeaveSync stops calling into a disposed control.
				if (m_oGlobal.Syncs.LeaveSync != null)
					m_oGlobal.Syncs.LeaveSync.Unsubscribe(this);
				if (components != null) 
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
			this.colEmployee = new System.Windows.Forms.ColumnHeader();
			this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// lvItems
			// 
			this.lvItems.Columns.AddRange(
				new System.Windows.Forms.ColumnHeader[] {
															this.columnHeader1,
															this.colEmployee,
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
			this.columnHeader3.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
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
			this.columnHeader5.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.columnHeader5.Width = 56;
			// 
			// colEmployee
			// 
			this.colEmployee.Text = "Employee";
			this.colEmployee.Width = 180;
			// 
			// columnHeader6
			// 
			this.columnHeader6.Text = "Accumulated";
			this.columnHeader6.Width = 80;
			// 
			// ctlLeaveDetail
			// 
			this.Controls.AddRange(
				new System.Windows.Forms.Control[] {
													   this.panel1,
													   this.btnDelete,
													   this.btnEdit,
													   this.btnAdd,
													   this.lvItems});
			this.Name = "ctlLeaveDetail";
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
