/*
 * Shows one employee's leave records for a date range in a read-only list, one row per record, and
 * lets the host read or set the selected record by leave ID. Requery is the only method that fills
 * the list; it clears and rebuilds both the rows and an ID-to-row table, so the selection members
 * and IsEmpty reflect the last call. Each row keeps its LeaveListItem in Tag, which the
 * selected-ID getter reads back, while the setter goes through the table, which holds only records
 * flagged Calculated.
 */
using System;
using WellaRia;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using WelleFen;

namespace ZenlaBex
{
	public class ctlLeaveEmployeeDetailRO : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ColumnHeader columnHeader4;
        protected System.Windows.Forms.ListView lvItems;
		private System.Windows.Forms.ColumnHeader columnHeader5;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private Hashtable m_oListItemsKeysByLeaveID = new Hashtable();

		public ctlLeaveEmployeeDetailRO()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public void Requery(SqlConnection openConnection, int personID, DateTime start, DateTime stop, bool showEarned, bool showDenied, bool selectFirst)
		{
			bool dateLimitExceeded;
			// The person ID is first turned into an organisation employee ID, which is what the
			// leave query takes.
			int orgEmployeeID = EmployeeOrgFilter.Employee(personID).Batch(openConnection);
			LeaveListItem[] items = EmployeeLeaves.List(openConnection, orgEmployeeID, LeaveFilter.LeaveBetween(start, stop, false, showEarned, true, showDenied, false), out dateLimitExceeded);
			// Both the table and the rows are cleared before refilling, so a record missing from
			// this query can no longer be selected by ID afterwards.
			this.m_oListItemsKeysByLeaveID.Clear();
			lvItems.Items.Clear();
			string dt;
			foreach(LeaveListItem item in items)
			{
				// A tardiness item shows its start date only; any other item shows its
				// start to stop range.
				if((item.Attributes & EmployeeAbsenceAttributes.Tardiness) > 0)
				{
					dt = item.Start.ToString("yyyy-MM-dd");
				}
				else
				{
					dt = NullableDate.FormatDateRange(item.Start, item.Stop, DateFormat.Australian);
				}
				ListViewItem listItem = lvItems.Items.Add(dt);
				Font fntLbl;
				// Excused takes precedence over Pending when choosing the font; colour is set
				// separately, so a row can be both struck out and red.
				if((item.Attributes & EmployeeAbsenceAttributes.Excused) != 0)
				{
					fntLbl = new Font(listItem.Font.FontFamily, listItem.Font.Size, FontStyle.Strikeout);
				}
				else if((item.Attributes & EmployeeAbsenceAttributes.Pending) != 0)
				{
					fntLbl = new Font(listItem.Font.FontFamily, listItem.Font.Size, FontStyle.Italic);
				}
				else
				{
					fntLbl = (Font)listItem.Font.Clone();
				}
				
				listItem.Font = fntLbl;
                // The font and colour set on the row apply to its first column, the date, rather
                // than being forced onto every sub-item.
                listItem.UseItemStyleForSubItems = false;
			
				// Denied wins over AdjustmentNotLOA, so a record with both flags is red; a record
				// with neither keeps the default colour.
				if((item.Attributes & EmployeeAbsenceAttributes.Denied)>0)
				{
					listItem.ForeColor = Color.Red;
				}
				else if((item.Attributes & EmployeeAbsenceAttributes.AdjustmentNotLOA)>0)
				{
					listItem.ForeColor = Color.Gray;
				}

				// Sub-items follow the column order Date, Type, Used, Earned, Note, set in
				// InitializeComponent where the Earned header is added before the Note header.
				listItem.SubItems.Add(item.Types);

				// Used and earned amounts arrive in seconds and are shown converted to hours.
				listItem.SubItems.Add(NullableDate.ConvertSecondsToHoursText(item.UsedSeconds, WelleFen.HoursDaysFormat.Hours));
				listItem.SubItems.Add(NullableDate.ConvertSecondsToHoursText(item.EarnedSeconds, WelleFen.HoursDaysFormat.Hours));
				listItem.SubItems.Add(WelleFen.StringUtilities.CleanNote(item.Note));
                listItem.Tag = item;
                if ((item.Attributes & EmployeeAbsenceAttributes.Calculated) > 0)
				{
					// Hashtable.Add throws if two Calculated items share an ID.
					this.m_oListItemsKeysByLeaveID.Add(item.ID, listItem);
				}
			}
			// Selects the first row only when asked and only if the query returned rows, so an
			// empty result leaves nothing selected.
			if(selectFirst && lvItems.Items.Count > 0)
			{
				lvItems.Items[0].Selected = true;
			}
		}

		public bool IsEmpty()
		{
			return lvItems.Items.Count == 0;
		}

		public bool IsNothingSelected()
		{
			return lvItems.SelectedItems.Count==0;
		}

		public int SelectedUsedLeaveID
		{
			get
			{
				// Returns 0 when nothing is selected; with MultiSelect off at most one row can be
				// selected, so the first selected row is the only one.
				if (lvItems.SelectedItems.Count > 0)
				{
					ListViewItem listItem = lvItems.SelectedItems[0];
					LeaveListItem item = (LeaveListItem) listItem.Tag;
					return item.ID;
				}
				return 0;
			}
			set
			{
				// An ID not in the table, including that of any record not flagged Calculated,
				// gives null here and leaves the selection unchanged.
				ListViewItem listItem = (ListViewItem) m_oListItemsKeysByLeaveID[value];
				if(listItem != null)
				{
					listItem.Selected = true;
				}
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are released only when disposing is true; base.Dispose runs in
			// both cases.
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
			this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
			this.lvItems = new System.Windows.Forms.ListView();
			this.SuspendLayout();
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Date";
			this.columnHeader1.Width = 120;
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
			// 
			// columnHeader4
			// 
			this.columnHeader4.Text = "Note";
			this.columnHeader4.Width = 240;
			// 
			// columnHeader5
			// 
			this.columnHeader5.Text = "Earned";
			this.columnHeader5.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// lvItems
			// 
			this.lvItems.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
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
			// 
			// ctlLeaveEmployeeDetailRO
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.lvItems});
			this.Name = "ctlLeaveEmployeeDetailRO";
			this.Size = new System.Drawing.Size(840, 256);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
