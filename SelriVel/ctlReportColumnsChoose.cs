/*
 * Lets a user build two ordered lists from one pool of report columns: the columns a report shows,
 * and the columns it sorts by, where a check on a sort row marks that column descending. Requery
 * loads the pool and both lists, and the three Get methods read the lists back as column IDs.
 * Buttons copy the pool's selected column to the end of either list, remove entries or reorder
 * them. Each button is enabled or disabled by the selection, insert and clear events that the list
 * controls raise, not by state kept here.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using QuaroTo;
using WellaRia;

namespace SelriVel
{
	public class ctlReportColumnsChoose : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private SelriVel.ctlReportColumnsAvailable ctlLeft;
		private SelriVel.ctlReportColumns ctlRight;
		private System.Windows.Forms.Button btnSelect;
		private System.Windows.Forms.Button btnRemove;
		private System.Windows.Forms.Button btnRemoveAll;
		private System.Windows.Forms.Button btnUp;
		private System.Windows.Forms.Button btnDown;
		private SelriVel.ctlReportColumns ctlSort;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button btnSortRemoveAll;
		private System.Windows.Forms.Button btnSortRemove;
		private System.Windows.Forms.Button btnSortSelect;
		private System.Windows.Forms.Button btnSortDn;
		private System.Windows.Forms.Button btnSortUp;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Holds the collection last passed to Requery.
		/// </summary>
		private ReportColumnCollection m_oReportColumns;

		public ctlReportColumnsChoose()
		{
			InitializeComponent();
		}
		/// <summary>
		/// Feeds the same column collection to all three child controls. The sort list must be
		/// requeried before CheckColumnIDs, so the descending IDs are checked on rows that already
		/// exist.
		/// </summary>
		public void Requery(ReportColumnCollection reportColumns, ReportColumnSelections selections)
		{
			this.m_oReportColumns = reportColumns;
			this.ctlLeft.Requery(reportColumns);
			this.ctlRight.Requery(reportColumns, selections.SelectedColumnIDs);
			this.ctlSort.Requery(reportColumns, selections.SortColumnIDs);
			this.ctlSort.CheckColumnIDs(selections.DescColumnIDs);
		}
		public int[] GetSelectedColumnIDs()
		{
			return this.ctlRight.GetColumnIDs();
		}
		public int[] GetSortColumnIDs()
		{
			return this.ctlSort.GetColumnIDs();
		}
		/// <summary>
		/// Descending order is stored only as the check state of rows in the sort list, which
		/// Requery sets from DescColumnIDs.
		/// </summary>
		public int[] GetDescendingColumnIDs()
		{
			return this.ctlSort.GetCheckedColumnIDs();
		}

		private void btnSelect_Click(object sender, System.EventArgs e)
		{
			if (!this.ctlLeft.IsColumnSelected())
			{
				PrisaTia.StandardMsgs.Inform("Select a column and try again.",
					"No Column Selected");
				return;
			}

			this.SelectNode();
		}

		/// <summary>
		/// Raised by the available list itself; this path calls SelectNode without the
		/// IsColumnSelected check that btnSelect_Click makes first.
		/// </summary>
		private void ctlLeft_RequestSelectColumn(object sender, System.EventArgs e)
		{
			this.SelectNode();
		}
		/// <summary>
		/// Appends the pool's current selection to the report list by asking to insert it at
		/// position int.MaxValue, past the end of any list.
		/// </summary>
		private void SelectNode()
		{
			ReportColumn oChoice;
			oChoice = this.ctlLeft.GetSelectedColumn();  
			this.ctlRight.InsertColumn(int.MaxValue, oChoice);
		}

		/// <summary>
		/// No selection check here: the button is enabled only while ctlRight's last selection
		/// event was SelectedColumn.
		/// </summary>
		private void btnRemove_Click(object sender, System.EventArgs e)
		{
			this.ctlRight.RemoveSelectedColumn();
		}

		private void ctlRight_RequestRemoveSelection(object sender, System.EventArgs e)
		{
			if (!this.ctlRight.IsColumnSelected())
			{
				PrisaTia.StandardMsgs.Inform("Select a column and try again.",
					"No Column Selected");
				return;
			}
			
			this.ctlRight.RemoveSelectedColumn();
		}

		private void btnRemoveAll_Click(object sender, System.EventArgs e)
		{
			this.ctlRight.Clear();
		}
		/// <summary>
		/// Disposes the designer container when disposing; child controls are released by
		/// base.Dispose through the Controls collection.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.ctlLeft = new SelriVel.ctlReportColumnsAvailable();
			this.btnSelect = new System.Windows.Forms.Button();
			this.btnRemove = new System.Windows.Forms.Button();
			this.btnRemoveAll = new System.Windows.Forms.Button();
			this.ctlRight = new SelriVel.ctlReportColumns();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.btnUp = new System.Windows.Forms.Button();
			this.btnDown = new System.Windows.Forms.Button();
			this.ctlSort = new SelriVel.ctlReportColumns();
			this.label3 = new System.Windows.Forms.Label();
			this.btnSortRemoveAll = new System.Windows.Forms.Button();
			this.btnSortRemove = new System.Windows.Forms.Button();
			this.btnSortSelect = new System.Windows.Forms.Button();
			this.btnSortDn = new System.Windows.Forms.Button();
			this.btnSortUp = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// ctlLeft
			// 
			this.ctlLeft.Anchor = (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top) | System.Windows.Forms.AnchorStyles.Bottom;
			this.ctlLeft.Location = new System.Drawing.Point(0, 16);
			this.ctlLeft.Name = "ctlLeft";
			this.ctlLeft.Size = new System.Drawing.Size(240, 456);
			this.ctlLeft.TabIndex = 20;
			this.ctlLeft.SelectedColumn += new System.EventHandler(this.ctlLeft_SelectedColumn);
			this.ctlLeft.RequestSelectColumn += new System.EventHandler(this.ctlLeft_RequestSelectColumn);
			this.ctlLeft.SelectedNoColumn += new System.EventHandler(this.ctlLeft_SelectedNoColumn);
			// 
			// btnSelect
			// 
			this.btnSelect.Enabled = false;
			this.btnSelect.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnSelect.Location = new System.Drawing.Point(248, 16);
			this.btnSelect.Name = "btnSelect";
			this.btnSelect.Size = new System.Drawing.Size(96, 24);
			this.btnSelect.TabIndex = 30;
			this.btnSelect.Text = "Select >";
			this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
			// 
			// btnRemove
			// 
			this.btnRemove.Enabled = false;
			this.btnRemove.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnRemove.Location = new System.Drawing.Point(248, 48);
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.Size = new System.Drawing.Size(96, 24);
			this.btnRemove.TabIndex = 35;
			this.btnRemove.Text = "Remove <";
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			// 
			// btnRemoveAll
			// 
			this.btnRemoveAll.Enabled = false;
			this.btnRemoveAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnRemoveAll.Location = new System.Drawing.Point(248, 80);
			this.btnRemoveAll.Name = "btnRemoveAll";
			this.btnRemoveAll.Size = new System.Drawing.Size(96, 24);
			this.btnRemoveAll.TabIndex = 40;
			this.btnRemoveAll.Text = "Remove All <<";
			this.btnRemoveAll.Click += new System.EventHandler(this.btnRemoveAll_Click);
			// 
			// ctlRight
			// 
			this.ctlRight.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
			this.ctlRight.CheckBoxes = false;
			this.ctlRight.Location = new System.Drawing.Point(352, 16);
			this.ctlRight.Name = "ctlRight";
			this.ctlRight.SelectedIndex = -1;
			this.ctlRight.Size = new System.Drawing.Size(352, 328);
			this.ctlRight.TabIndex = 55;
			this.ctlRight.RequestRemoveSelection += new System.EventHandler(this.ctlRight_RequestRemoveSelection);
			this.ctlRight.Cleared += new System.EventHandler(this.ctlRight_Cleared);
			this.ctlRight.InsertedColumn += new System.EventHandler(this.ctlRight_InsertedColumn);
			this.ctlRight.SelectedColumn += new System.EventHandler(this.ctlRight_SelectedColumn);
			this.ctlRight.SelectedNoColumn += new System.EventHandler(this.ctlRight_SelectedNoColumn);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(352, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(240, 16);
			this.label1.TabIndex = 50;
			this.label1.Text = "Report Columns (in order from left to right)";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label2
			// 
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(168, 16);
			this.label2.TabIndex = 10;
			this.label2.Text = "Available Columns";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnUp
			// 
			this.btnUp.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnUp.Enabled = false;
			this.btnUp.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnUp.Location = new System.Drawing.Point(712, 16);
			this.btnUp.Name = "btnUp";
			this.btnUp.Size = new System.Drawing.Size(96, 24);
			this.btnUp.TabIndex = 60;
			this.btnUp.Text = "&Move Left\\Up";
			this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
			// 
			// btnDown
			// 
			this.btnDown.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnDown.Enabled = false;
			this.btnDown.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnDown.Location = new System.Drawing.Point(712, 48);
			this.btnDown.Name = "btnDown";
			this.btnDown.Size = new System.Drawing.Size(96, 24);
			this.btnDown.TabIndex = 70;
			this.btnDown.Text = "Mo&ve Right\\Dn";
			this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
			// 
			// ctlSort
			// 
			this.ctlSort.Anchor = (((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right) | System.Windows.Forms.AnchorStyles.Bottom);
			this.ctlSort.CheckBoxes = true;
			this.ctlSort.Location = new System.Drawing.Point(352, 376);
			this.ctlSort.Name = "ctlSort";
			this.ctlSort.SelectedIndex = -1;
			this.ctlSort.Size = new System.Drawing.Size(352, 96);
			this.ctlSort.TabIndex = 110;
			this.ctlSort.RequestRemoveSelection += new System.EventHandler(this.ctlSort_RequestRemoveSelection);
			this.ctlSort.Cleared += new System.EventHandler(this.ctlSort_Cleared);
			this.ctlSort.InsertedColumn += new System.EventHandler(this.ctlSort_InsertedColumn);
			this.ctlSort.SelectedColumn += new System.EventHandler(this.ctlSort_SelectedColumn);
			this.ctlSort.SelectedNoColumn += new System.EventHandler(this.ctlSort_SelectedNoColumn);
			// 
			// label3
			// 
			this.label3.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
			this.label3.Location = new System.Drawing.Point(352, 360);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(336, 16);
			this.label3.TabIndex = 100;
			this.label3.Text = "Sort Report by   (check column to sort descending)";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnSortRemoveAll
			// 
			this.btnSortRemoveAll.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.btnSortRemoveAll.Enabled = false;
			this.btnSortRemoveAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnSortRemoveAll.Location = new System.Drawing.Point(248, 440);
			this.btnSortRemoveAll.Name = "btnSortRemoveAll";
			this.btnSortRemoveAll.Size = new System.Drawing.Size(96, 24);
			this.btnSortRemoveAll.TabIndex = 95;
			this.btnSortRemoveAll.Text = "Remo&ve All <<";
			this.btnSortRemoveAll.Click += new System.EventHandler(this.btnSortRemoveAll_Click);
			// 
			// btnSortRemove
			// 
			this.btnSortRemove.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.btnSortRemove.Enabled = false;
			this.btnSortRemove.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnSortRemove.Location = new System.Drawing.Point(248, 408);
			this.btnSortRemove.Name = "btnSortRemove";
			this.btnSortRemove.Size = new System.Drawing.Size(96, 24);
			this.btnSortRemove.TabIndex = 90;
			this.btnSortRemove.Text = "Rem&ove <";
			this.btnSortRemove.Click += new System.EventHandler(this.btnSortRemove_Click);
			// 
			// btnSortSelect
			// 
			this.btnSortSelect.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.btnSortSelect.Enabled = false;
			this.btnSortSelect.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnSortSelect.Location = new System.Drawing.Point(248, 376);
			this.btnSortSelect.Name = "btnSortSelect";
			this.btnSortSelect.Size = new System.Drawing.Size(96, 24);
			this.btnSortSelect.TabIndex = 80;
			this.btnSortSelect.Text = "Se&lect >";
			this.btnSortSelect.Click += new System.EventHandler(this.btnSortSelect_Click);
			// 
			// btnSortDn
			// 
			this.btnSortDn.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnSortDn.Enabled = false;
			this.btnSortDn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnSortDn.Location = new System.Drawing.Point(712, 408);
			this.btnSortDn.Name = "btnSortDn";
			this.btnSortDn.Size = new System.Drawing.Size(96, 24);
			this.btnSortDn.TabIndex = 125;
			this.btnSortDn.Text = "Move &Down";
			this.btnSortDn.Click += new System.EventHandler(this.btnSortDown_Click);
			// 
			// btnSortUp
			// 
			this.btnSortUp.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnSortUp.Enabled = false;
			this.btnSortUp.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnSortUp.Location = new System.Drawing.Point(712, 376);
			this.btnSortUp.Name = "btnSortUp";
			this.btnSortUp.Size = new System.Drawing.Size(96, 24);
			this.btnSortUp.TabIndex = 120;
			this.btnSortUp.Text = "Move &Up";
			this.btnSortUp.Click += new System.EventHandler(this.btnSortUp_Click);
			// 
			// ctlReportColumnsChoose
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnSortDn,
																		  this.btnSortUp,
																		  this.btnSortRemoveAll,
																		  this.btnSortRemove,
																		  this.btnSortSelect,
																		  this.label3,
																		  this.ctlSort,
																		  this.btnDown,
																		  this.btnUp,
																		  this.label2,
																		  this.label1,
																		  this.ctlRight,
																		  this.btnRemoveAll,
																		  this.btnRemove,
																		  this.btnSelect,
																		  this.ctlLeft});
			this.Name = "ctlReportColumnsChoose";
			this.Size = new System.Drawing.Size(808, 472);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// One pool selection drives both Select buttons, since a column can be added to the report
		/// list and to the sort list independently.
		/// </summary>
		private void ctlLeft_SelectedColumn(object sender, System.EventArgs e)
		{
			this.btnSelect.Enabled = true;
			this.btnSortSelect.Enabled = true;
		}

		private void ctlLeft_SelectedNoColumn(object sender, System.EventArgs e)
		{
			this.btnSelect.Enabled = false;
			this.btnSortSelect.Enabled = false;
		}

		private void ctlRight_SelectedColumn(object sender, System.EventArgs e)
		{
			this.btnRemove.Enabled = true;
			this.btnUp.Enabled = true;
			this.btnDown.Enabled = true;
		}

		private void ctlRight_SelectedNoColumn(object sender, System.EventArgs e)
		{
			this.btnRemove.Enabled = false;
			this.btnUp.Enabled = false;
			this.btnDown.Enabled = false;
		}
		/// <summary>
		/// Remove All follows only the InsertedColumn and Cleared events, not single removals.
		/// </summary>
		private void ctlRight_InsertedColumn(object sender, System.EventArgs e)
		{
			this.btnRemoveAll.Enabled = true;
		}
		private void ctlRight_Cleared(object sender, System.EventArgs e)
		{
			this.btnRemoveAll.Enabled = false;
		}
		/// <summary>
		/// Up and Down check the selection themselves before moving, and show a message and do
		/// nothing when there is none.
		/// </summary>
		private void btnUp_Click(object sender, System.EventArgs e)
		{
			if (!this.ctlRight.IsColumnSelected())
			{
				PrisaTia.StandardMsgs.Inform("Select a column and try again.",
					"No Column Selected");
				return;
			}
			this.ctlRight.MoveSelectedItemUp();
		}

		private void btnDown_Click(object sender, System.EventArgs e)
		{
			if (!this.ctlRight.IsColumnSelected())
			{
				PrisaTia.StandardMsgs.Inform("Select a column and try again.",
					"No Column Selected");
				return;
			}
			this.ctlRight.MoveSelectedItemDown();
		}

		private void btnSortRemoveAll_Click(object sender, System.EventArgs e)
		{
			this.ctlSort.Clear();
		}

		private void btnSortRemove_Click(object sender, System.EventArgs e)
		{
			this.ctlSort.RemoveSelectedColumn();
		}

		private void ctlSort_RequestRemoveSelection(object sender, System.EventArgs e)
		{
			if (!this.ctlSort.IsColumnSelected())
			{
				PrisaTia.StandardMsgs.Inform("Select a sort column and try again.",
					"No Sort Column Selected");
				return;
			}
			
			this.ctlSort.RemoveSelectedColumn();
		}

		/// <summary>
		/// Mirrors SelectNode but targets the sort list, and keeps its own selection check.
		/// </summary>
		private void btnSortSelect_Click(object sender, System.EventArgs e)
		{
			ReportColumn oChoice;

			if (!this.ctlLeft.IsColumnSelected()) 
			{
				PrisaTia.StandardMsgs.Inform("Select a column and try again.",
					"No Column Selected");
				return;
			}

			oChoice = this.ctlLeft.GetSelectedColumn();  
			this.ctlSort.InsertColumn(int.MaxValue, oChoice);
		}

		private void btnSortUp_Click(object sender, System.EventArgs e)
		{
			if (!this.ctlSort.IsColumnSelected())
			{
				PrisaTia.StandardMsgs.Inform("Select a sort column and try again.",
					"No Sort Column Selected");
				return;
			}
			this.ctlSort.MoveSelectedItemUp();
		}

		private void btnSortDown_Click(object sender, System.EventArgs e)
		{
			if (!this.ctlSort.IsColumnSelected())
			{
				PrisaTia.StandardMsgs.Inform("Select a sort column and try again.",
					"No Sort Column Selected");
				return;
			}
			this.ctlSort.MoveSelectedItemDown();
		}

		/// <summary>
		/// The sort buttons follow the same event rules as the report-list buttons above, using the
		/// sort list's events.
		/// </summary>
		private void ctlSort_Cleared(object sender, System.EventArgs e)
		{
			this.btnSortRemoveAll.Enabled = false;
		}

		private void ctlSort_InsertedColumn(object sender, System.EventArgs e)
		{
			this.btnSortRemoveAll.Enabled = true;
		}

		private void ctlSort_SelectedColumn(object sender, System.EventArgs e)
		{
			this.btnSortRemove.Enabled = true;
			this.btnSortUp.Enabled = true;
			this.btnSortDn.Enabled = true;
		}

		private void ctlSort_SelectedNoColumn(object sender, System.EventArgs e)
		{
			this.btnSortRemove.Enabled = false;
			this.btnSortUp.Enabled = false;
			this.btnSortDn.Enabled = false;
		}
	}
}
