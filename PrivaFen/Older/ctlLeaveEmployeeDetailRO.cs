/*
 * Shows one employee's leave entries, other than tardiness, for a date range as a read-only
 * five-column list. Requery fetches the entries through an open connection, clears the list and
 * rebuilds it, so each call replaces what the previous one showed. Each row's date text, colour,
 * used and earned hours and note come from one fetched item.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data.SqlClient;
using System.Windows.Forms;

using WellaRia;
using apx = WelleFen;


namespace PrivaFen
{
	public class ctlLeaveEmployeeDetailRO : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ColumnHeader columnHeader4;
		protected System.Windows.Forms.ListView lvItems;

		public ctlLeaveEmployeeDetailRO()
		{
			InitializeComponent();
		}

		private System.Windows.Forms.ColumnHeader columnHeader5;

		public void Requery(System.Data.SqlClient.SqlConnection openConnection, int personID, DateTime start, DateTime stop, bool showEarned)
		{
			// int.MaxValue has every bit set except the sign bit, so XOR with TypeIDForTardiness
			// clears that type's bits and leaves a mask holding every other type bit. The same
			// bit-flag use of type IDs appears in ctlLeaveHoursPerDay.GetTypeMaskAndStart.
			EmployeeAbsenceListItem [] items = EmployeeLeaves.ListForEmployeeType(openConnection, personID, int.MaxValue ^ LeaveTypes.TypeIDForTardiness, start, stop, showEarned);

			int selectedIndex = -1;
			if (lvItems.SelectedIndices.Count > 0)
				selectedIndex = lvItems.SelectedIndices[0];

			lvItems.Items.Clear();

			string date;
			foreach (EmployeeLeaveListItem item in items)
			{
				// One-day entries show only the start date; any other entry shows a start-to-stop
				// range.
				if ((item.Attributes & AttributeFlag.IsOneDay) > 0)
					date = item.Start.ToString("yyyy-MM-dd");
				else
					date = apx.DateUtilities.FormatDateRange(item.Start, item.Stop, apx.DateFormat.YYYY_MM_DD);

				ListViewItem o = lvItems.Items.Add(date);
				// Past entries are red and future ones green; an entry flagged as neither keeps
				// the default colour.
				if ((item.Attributes & AttributeFlag.IsPast) > 0)
					o.ForeColor = System.Drawing.Color.Red;
				else if ((item.Attributes & AttributeFlag.IsFuture) > 0)
					o.ForeColor = System.Drawing.Color.Green;

				// Subitems are added as Type, Used, Earned, Note. This matches the column order
				// set in InitializeComponent, where Earned (columnHeader5) is placed before Note
				// (columnHeader4).
				o.SubItems.Add(item.Type);
				o.SubItems.Add(apx.DateUtilities.ConvertSecondsToHoursText(item.UsedSeconds, apx.HoursFormat.HoursMinutes));
				o.SubItems.Add(apx.DateUtilities.ConvertSecondsToHoursText(item.EarnedSeconds, apx.HoursFormat.HoursMinutes));
				o.SubItems.Add(apx.StringUtilities.CleanNote(item.Note));
			}
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
			this.lvItems = new System.Windows.Forms.ListView();
			this.SuspendLayout();
			this.columnHeader1.Text = "Date";
			this.columnHeader1.Width = 136;
			this.columnHeader2.Text = "Type";
			this.columnHeader2.Width = 120;
			this.columnHeader3.Text = "Used";
			this.columnHeader3.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.columnHeader3.Width = 64;
			this.columnHeader4.Text = "Note";
			this.columnHeader4.Width = 160;
			this.columnHeader5.Text = "Earned";
			this.columnHeader5.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.columnHeader5.Width = 64;
			this.lvItems.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.lvItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					   this.columnHeader1,
																					   this.columnHeader2,
																					   this.columnHeader3,
																					   this.columnHeader5,
																					   this.columnHeader4});
			this.lvItems.FullRowSelect = true;
			this.lvItems.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lvItems.HideSelection = false;
			this.lvItems.MultiSelect = false;
			this.lvItems.Name = "lvItems";
			this.lvItems.Size = new System.Drawing.Size(840, 256);
			this.lvItems.TabIndex = 1;
			this.lvItems.View = System.Windows.Forms.View.Details;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		   this.lvItems});
			this.Name = "ctlLeaveEmployeeDetailRO";
			this.Size = new System.Drawing.Size(840, 256);
			this.ResumeLayout(false);

		}
	}
}
