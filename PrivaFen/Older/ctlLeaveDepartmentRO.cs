/*
 * Lists leave entries read-only over a date range, for one department or for the whole company
 * when no department is given. Requery picks the company or department query, clears the list and
 * adds one row per entry. Each row holds the date, employee, type, hours used and cleaned note, in
 * the column order set in InitializeComponent.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;

using WelleFen;
using PrisaTia;
using WellaRia;

namespace PrivaFen
{
	public class ctlLeaveDepartmentRO : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ColumnHeader columnHeader4;
		protected System.Windows.Forms.ListView lvItems;
		private System.Windows.Forms.ColumnHeader colEmployee;

		/// <summary> Required designer variable. </summary>
		private System.ComponentModel.Container components = null;


		public ctlLeaveDepartmentRO()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}


		public void Requery(System.Data.SqlClient.SqlConnection openConnection, WelleFen.NullableID departmentID, System.DateTime start, System.DateTime stop)
		{
			EmployeeAbsenceListItem[]	oAbsences;

			// Int32.MaxValue ^ TypeIDForTardiness sets every low 31 bit except those in
			// TypeIDForTardiness, so the type mask leaves out tardiness entries. A null department
			// switches to the company-wide query.
			if (departmentID.IsNull)
				oAbsences = EmployeeLeaves.ListForCompany(openConnection, Int32.MaxValue ^ LeaveTypes.TypeIDForTardiness, start, stop, false);
			else
				oAbsences = EmployeeLeaves.ListForDepartment(openConnection, departmentID.ID, Int32.MaxValue ^ LeaveTypes.TypeIDForTardiness, start, stop, false);

			// Old rows are cleared before refilling, so an empty result leaves an empty list.
			lvItems.Items.Clear();
			
			foreach (EmployeeAbsenceListItem oItem in oAbsences)
			{
				// Every returned item is cast to EmployeeLeaveListItem; an item of any other type
				// throws InvalidCastException here.
				EmployeeLeaveListItem	oLeave = (EmployeeLeaveListItem)oItem;
				string					strDate;

				// Earned entries show a single date; other entries show their start-to-stop range.
				if ((oItem.Attributes & EmployeeLeaveListItemAttributes.Earned) > 0)
					strDate = oItem.Start.ToString("yyyy-MM-dd");
				else
					strDate = DateUtilities.FormatDateRange(oLeave.Start, oLeave.Stop, DateFormat.Short);

				ListViewItem			lviItem = lvItems.Items.Add(strDate);

				// Entries generated by the accrual calculation are grayed.
				if ((oLeave.Attributes & EmployeeLeaveListItemAttributes.AccrualCalculated) > 0)
					lviItem.ForeColor = Color.Gray;
				
				lviItem.SubItems.Add(oLeave.Employee);
				lviItem.SubItems.Add(oLeave.Type);
				// Used time is stored in seconds and is shown as decimal hours.
				lviItem.SubItems.Add(DateUtilities.ConvertSecondsToHoursText(oLeave.UsedSeconds, HoursFormat.Decimal));
				lviItem.SubItems.Add(StringUtilities.CleanNote(oLeave.Note));
			}
		}

		/// <summary> Clean up any resources being used. </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}


		#region Component Designer generated code
		/// <summary> Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
			this.lvItems = new System.Windows.Forms.ListView();
			this.colEmployee = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Date";
			this.columnHeader1.Width = 136;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Type";
			this.columnHeader2.Width = 120;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Used";
			this.columnHeader3.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.columnHeader3.Width = 64;
			// 
			// columnHeader4
			// 
			this.columnHeader4.Text = "Note";
			this.columnHeader4.Width = 224;
			// 
			// lvItems
			// 
			this.lvItems.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.lvItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					   this.columnHeader1,
																					   this.colEmployee,
																					   this.columnHeader2,
																					   this.columnHeader3,
																					   this.columnHeader4});
			this.lvItems.FullRowSelect = true;
			this.lvItems.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lvItems.HideSelection = false;
			this.lvItems.MultiSelect = false;
			this.lvItems.Name = "lvItems";
			this.lvItems.Size = new System.Drawing.Size(840, 256);
			this.lvItems.TabIndex = 1;
			this.lvItems.View = System.Windows.Forms.View.Details;
			// 
			// colEmployee
			// 
			this.colEmployee.Text = "Employee";
			this.colEmployee.Width = 160;
			// 
			// ctlLeaveDepartmentRO
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.lvItems});
			this.Name = "ctlLeaveDepartmentRO";
			this.Size = new System.Drawing.Size(840, 256);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
