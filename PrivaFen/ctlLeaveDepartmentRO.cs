/*
 * Shows a read-only list of leaves between two dates, either for the whole company when no
 * department is given or for one department. Requery is the only entry point: it reads the leaves
 * over a connection the caller has already opened and rebuilds every row with date, employee,
 * types, used hours and a cleaned note.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using WelleFen;
using QuaroTo;
using WellaRia;
using System.Data.SqlClient;

namespace PrivaFen
{
	/// <summary>
	/// Summary description for ctlLeaveDepartmentRO.
	/// </summary>
	public class ctlLeaveDepartmentRO : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ColumnHeader columnHeader4;
		protected System.Windows.Forms.ListView lvItems;
		private System.Windows.Forms.ColumnHeader colEmployee;
		private System.ComponentModel.Container components = null;

		public ctlLeaveDepartmentRO()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		/// <summary>
		/// The caller owns the connection, which is used but not closed here; each call replaces
		/// all rows.
		/// </summary>
		public void Requery(SqlConnection openConnection, NullableInt departmentID, DateTime start, DateTime stop)
		{
			LeaveListItem[] arr;
			LeaveFilter filter = LeaveFilter.LeaveBetween(start, stop, false, false, false, false, false);
			// A null department lists leave for the whole company.
			if(departmentID.IsNull)
				arr = EmployeeLeaves.ListForCompany(openConnection, filter);
			else
				arr = WellaRia.EmployeeLeaves.ListForDepartment(openConnection, departmentID.ID, filter);

			lvItems.Items.Clear();
			foreach(LeaveListItem leave in arr)
			{
				string date;
				// Snapshot leaves show only their start date; other leaves show the start-to-stop
				// range.
				if(((int)leave.Attributes & (int)LeaveListItemAttributes.SnapshotDate) > 0)
					date = leave.Start.ToString("yyyy-MM-dd");
				else
					date = NullableDate.FormatDateRange(leave.Start, leave.Stop, DateFormat.YearShortMonthDay);

				ListViewItem lvit = lvItems.Items.Add(date);
				
				// Temporary leave is drawn in gray to set it apart from other leave.
				if(((int)leave.Attributes & (int)LeaveListItemAttributes.TemporaryLeave) > 0)
					lvit.ForeColor = Color.Gray;

				// Subitems follow the column order Date, Employee, Type, Used Hrs, Note.
				lvit.SubItems.Add(leave.Employee);
				lvit.SubItems.Add(leave.Types);
				lvit.SubItems.Add(NullableDate.ConvertSecondsToHoursText(leave.UsedSeconds, HoursDaysFormat.HoursFull));
				lvit.SubItems.Add(StringUtilities.CleanNote(leave.Note));
			}
		}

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
			this.columnHeader2.Width = 180;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Used Hrs";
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
			this.lvItems.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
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
