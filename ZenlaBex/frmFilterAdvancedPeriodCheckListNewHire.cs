/*
 * Collects options for a new hire checklist report and then builds and shows that report.
 * ShowDialog loads the saved user settings into the checkboxes and the sort combo, then opens the
 * base dialog with the saved criteria and period. When the report is opened, OpenReport validates
 * the checkboxes and writes the choices back into those same settings. It then fills a
 * three-column table from the database for the batched employee criteria, warns on empty or partly
 * denied results, and shows the report in a viewer under the MDI parent.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;	// Used to format names.
using PrisaTia;
using WellaRia;
using QuaroTo;
using TorvaTor;

namespace ZenlaBex
{
	public class frmFilterAdvancedPeriodCheckListNewHire : frmFilterAdvancedPeriod
	{
		private System.Windows.Forms.CheckBox chkIncomplete;
		private System.Windows.Forms.CheckBox chkCompleted;
		private System.Windows.Forms.Label blGroupBy;
		private System.Windows.Forms.ComboBox cboSortBy;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Holds the enum values in the same order as the cboSortBy items, so a combo index can be
		/// mapped back to its enum value in OpenReport.
		/// </summary>
		private ArrayList m_oSortByItems = new ArrayList();

		public frmFilterAdvancedPeriodCheckListNewHire()
		{
			InitializeComponent();
		}

		// It is imperative that the Global object be passed so that
		// the server version can be checked and error routines called.
		public void ShowDialog(IWin32Window owner, Global global)
		{
			// Only available if server is 9.1 or greater.
			global.InsureServerVersionThrowError(91);


			CheckListFilterDefaults settings
				= global.UserSettings.NewHireCheckListFilterDefaults;

			// Completed is three-state: true lists only completed items, false lists only
			// incomplete ones, and anything else checks both boxes.
			if( settings.Completed.IsTrue() )
			{
				this.chkCompleted.Checked = true;
				this.chkIncomplete.Checked = false;
			}
			else if(settings.Completed.IsFalse() )
			{
				this.chkCompleted.Checked = false;
				this.chkIncomplete.Checked = true;
			}
			else
			{
				// Default to including both.
				this.chkCompleted.Checked = true;
				this.chkIncomplete.Checked = true;
			}

			// prep sorting options.
			int iSelectedIndex = 0;
			// If no enum value equals the saved SortBy, iSelectedIndex stays 0 and the first value
			// is selected.
			foreach( CheckListNewHireFieldEnum sortEnum
				in Enum.GetValues( typeof(CheckListNewHireFieldEnum) ) )
			{
				m_oSortByItems.Add(sortEnum);	// So indexes match.
				int iIndex;
				iIndex = this.cboSortBy.Items.Add(
					StringUtilities.FormatObjectName( sortEnum.ToString()) );
				if(sortEnum==settings.SortBy)
					iSelectedIndex = iIndex;
			}
			this.cboSortBy.SelectedIndex = iSelectedIndex;
			if( this.cboSortBy.SelectedIndex==0 )
				this.cboSortBy.SelectedIndex = 0;


			// Open dialog.
			this.ShowDialog(owner, global
								,settings.Criteria
								,settings.SelectedPeriod
								);
		}

		protected override void OpenReport()
		{
			// Collect settings
			CheckListFilterDefaults settings
				= m_oGlobal.UserSettings.NewHireCheckListFilterDefaults;

			// Both boxes checked sets Completed to null, so completion is not filtered. With
			// neither checked, the method returns before SortBy or the criteria are saved.
			if(chkCompleted.Checked && chkIncomplete.Checked)
				settings.Completed.SetToNull();
			else if(chkCompleted.Checked )
				settings.Completed.Raise();
			else if(chkIncomplete.Checked)
				settings.Completed.Lower();
			else
			{
				StandardMsgs.Warn(this
					, "You must check at least one checkbox, complete or incomplete."
					, "Your Report Is Empty");
				return;
			}

			settings.SortBy = (CheckListNewHireFieldEnum)this.m_oSortByItems[ this.cboSortBy.SelectedIndex ];

			this.m_oCriteria.CopyTo(settings.Criteria);

			// --------------------------------
			// Create a working table for the retrieved data

			bool bReadDenied = false;
			// Builds the report subtitle. For example, with both boxes checked and a period text
			// of "January", this gives "Incomplete or Completed January".
			string strCriteria = "";
			if(this.chkIncomplete.Checked)
				strCriteria = "Incomplete";

			// The defaults span all dates. The range is narrowed, and the period saved, only when
			// completed items are listed.
			DateTime opens = DateTime.MinValue;
			DateTime closes = DateTime.MaxValue;
			if(this.chkCompleted.Checked)
			{
				settings.SelectedPeriod = this.SelectedPeriod;
				this.GetPeriod(out opens, out closes);

				string strPeriod = this.ctlPeriod.GetPeriodText(true);
				if(strPeriod.Length>0)
					strCriteria += (strCriteria.Length>0?" or Completed ":"Completed ") + strPeriod;
			}


			DataTable table = new DataTable("Table");
			DataColumnCollection colList = table.Columns;

			colList.Add( "Employee Name", typeof(string)  ).Caption = "Employee";
			colList.Add( "Check", typeof(string)  ).Caption = "Item";
			colList.Add( "Completed", typeof(DateTime)  ).Caption = "Completed";

			// Populate the target table
			using (SqlConnection cnTmp = m_oGlobal.OpenConnection())
			{
				// The employee criteria are batched on the same connection that is used to read
				// the list, and the batch id links the two calls.
				int iBatch = m_oCriteria.Batch(cnTmp);
				EmployeeChecklistNewHires.ListForReportV91(cnTmp, table, iBatch, NullableInt.Null,
					settings.Completed, opens, closes, settings.SortBy, out bReadDenied);
			}

			// An empty table means either that no entries matched or that read permission was
			// denied, and the message shown depends on which.
			if(table.Rows.Count == 0)
			{
				StandardMsgs.Inform(this,
					(bReadDenied?"You lack read permission on employee new hire checklists."
					:	"No entries matched your criteria.")
					, "Empty Report");
				return;
			}

			string strTitle = "New Hire Checklist";

			// A partial denial only warns, and the report is still built from the rows that could
			// be read.
			if( bReadDenied )
				StandardMsgs.Warn(this
					, "This report is incomplete because you lack read permission on some employee compensation entries."
					, "Incomplete Report");

			rptMatrix report = new rptMatrix();
			report.Run(table.DefaultView, strTitle, strCriteria
				, LayoutColumnCollectionFlagEnum.SubtotalInGroupHeader
					| LayoutColumnCollectionFlagEnum.SubtotalInGroupFooter
				, null					// No options.
				, 0
				);

			// close the selection window
			this.Close();

			// show the report
			System.Windows.Forms.Form mdiParent
				= WelleFen.WindowUtilities.GetMDIParent(this.Owner);

			frmReportViewer frm = new frmReportViewer();
			frm.Show(mdiParent, m_oGlobal, report);
		}

		private void chkCompleted_CheckedChanged(object sender, System.EventArgs e)
		{
			// The period only bounds completion dates, so the period control is disabled when
			// completed items are not listed.
			this.ctlPeriod.Enabled = chkCompleted.Checked;
		}

		#region Dispose & InitializeComponent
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
		#endregion
        private void InitializeComponent()
        {
            chkIncomplete = new CheckBox();
            chkCompleted = new CheckBox();
            this.cboSortBy = new ComboBox();
            this.blGroupBy = new Label();
            this.SuspendLayout();
            // 
            // ctlPeriod
            // 
            this.ctlPeriod.LabelAll = "List items regardless of completion date";
            this.ctlPeriod.LabelPayroll = "List items completed during payroll including";
            this.ctlPeriod.LabelPeriod = "List items completed during";
            this.ctlPeriod.LabelRange = "List items completed between";
            this.ctlPeriod.Location = new System.Drawing.Point( 8, 96 );
            this.ctlPeriod.Size = new System.Drawing.Size( 432, 128 );
            this.ctlPeriod.Title = "List items completed between...";
            this.ctlPeriod.Visible = true;
            // 
            // labelInclude0
            // 
            this.labelInclude0.Visible = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point( 344, 280 );
            this.btnCancel.Visible = true;
            // 
            // btnPreview
            // 
            this.btnPreview.Location = new System.Drawing.Point( 240, 280 );
            this.btnPreview.Visible = true;
            // 
            // ctlFilter1
            // 
            this.ctlFilter1.Visible = true;
            // 
            // chkIncomplete
            // 
            this.chkIncomplete.Checked = true;
            this.chkIncomplete.CheckState = CheckState.Checked;
            this.chkIncomplete.FlatStyle = FlatStyle.System;
            this.chkIncomplete.Location = new System.Drawing.Point( 8, 40 );
            this.chkIncomplete.Name = "chkIncomplete";
            this.chkIncomplete.Size = new System.Drawing.Size( 168, 24 );
            this.chkIncomplete.TabIndex = 10;
            this.chkIncomplete.Text = "List incomplete items";
            // 
            // chkCompleted
            // 
            this.chkCompleted.Checked = true;
            this.chkCompleted.CheckState = CheckState.Checked;
            this.chkCompleted.FlatStyle = FlatStyle.System;
            this.chkCompleted.Location = new System.Drawing.Point( 8, 64 );
            this.chkCompleted.Name = "chkCompleted";
            this.chkCompleted.Size = new System.Drawing.Size( 168, 24 );
            this.chkCompleted.TabIndex = 11;
            this.chkCompleted.Text = "List completed items";
            this.chkCompleted.CheckedChanged += new System.EventHandler( this.chkCompleted_CheckedChanged );
            // 
            // cboSortBy
            // 
            this.cboSortBy.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboSortBy.Location = new System.Drawing.Point( 56, 232 );
            this.cboSortBy.Name = "cboSortBy";
            this.cboSortBy.Size = new System.Drawing.Size( 200, 21 );
            this.cboSortBy.TabIndex = 31;
            // 
            // blGroupBy
            // 
            this.blGroupBy.Location = new System.Drawing.Point( 8, 232 );
            this.blGroupBy.Name = "blGroupBy";
            this.blGroupBy.Size = new System.Drawing.Size( 40, 21 );
            this.blGroupBy.TabIndex = 30;
            this.blGroupBy.Text = "Sort by";
            this.blGroupBy.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // frmFilterAdvancedPeriodCheckListNewHire
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size( 5, 13 );
            this.ClientSize = new System.Drawing.Size( 450, 312 );
            this.Controls.AddRange( new System.Windows.Forms.Control[] {
                                                                        this.labelInclude0,
                                                                        this.ctlFilter1,
                                                                        this.btnPreview,
                                                                        this.btnCancel,
                                                                        this.ctlPeriod,
                                                                        this.cboSortBy,
                                                                        this.blGroupBy,
                                                                        this.chkCompleted,
                                                                        this.chkIncomplete} );
            this.Name = "frmFilterAdvancedPeriodCheckListNewHire";
            this.Text = "New Hire Checklist Report";
            this.ResumeLayout( false );

        }
	}
}
