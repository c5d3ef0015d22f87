/*
 * Lets the user choose a period, an employee filter and whether to exclude incomplete training,
 * then shows a training summary report in a viewer under the MDI parent. OpenReport reads the
 * period and batch, builds the summary table on one connection, and then either shows the report
 * or explains why it is empty.
 */
using System;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;

namespace ZenlaBex
{
  /// <summary>
  /// Summary description for frmFilterAdvancedPeriodTrainingSummary.
  /// </summary>
  public class frmFilterAdvancedPeriodTrainingSummary : frmFilterAdvancedPeriod
  {
				private System.Windows.Forms.CheckBox chkExclude;
				
				public frmFilterAdvancedPeriodTrainingSummary()
				{
								InitializeComponent();
				}
				
    /// <summary>
    /// Passes all arguments unchanged to the base dialog, which supplies the fields that OpenReport
    /// later reads.
    /// </summary>
    public void ShowDialog(IWin32Window owner, Global global, 
      FilterCriteriaEmployees criteria, SelectedPeriod selectedPeriod)
    {
				  base.ShowDialog(owner, global, criteria, selectedPeriod);
    }

    protected override void OpenReport()
    {
					bool bPermission;

      DateTime dtStart, dtEnd;
      GetPeriod(out dtStart, out dtEnd);
												
	    System.Data.DataTable dt;
      using (SqlConnection oConnection = m_oGlobal.OpenConnection())
      {
        // The batch is worked out on the same open connection just before the summary query, so
        // both steps use one connection.
        int iBatch = m_oCriteria.Batch(oConnection);
								    dt = PersonXTrainings.SummarizeAsTable(oConnection, iBatch, 
              dtStart, dtEnd, chkExclude.Checked, out bPermission);
      }
      // This runs after the using block has disposed the connection, so pending window messages
      // are handled only once the query is finished.
      System.Windows.Forms.Application.DoEvents();

      if (dt.Rows.Count > 0)
      {
		   rptTrainingSummary rpt = new rptTrainingSummary();
		   rpt.Run(dt, "Training Summary");

        Form frmOwner = WelleFen.WindowUtilities.GetMDIParent(Owner);

        frmReportViewer frm = new frmReportViewer();
        frm.Show(frmOwner, m_oGlobal, rpt);

        // The filter dialog closes once the report is shown, so any permission warning after it
        // uses the MDI parent frmOwner as its owner. A report with only some rows readable is
        // still shown, then flagged as incomplete.
        Close();
        if (!bPermission)
								{
										   PrisaTia.StandardMsgs.Inform(frmOwner,
            "You lack read permission on some employee training.",
            "Incomplete Report");
								}
      }
      else
      {
						  // With no rows, the dialog stays open. The message tells apart a lack of
						  // read permission from simply having no matches.
						  if (!bPermission)
						  {
								    PrisaTia.StandardMsgs.Inform(this,
              "You lack read permission on employee training.",
              "Empty Report");
						  }
						  else
						  {
								    PrisaTia.StandardMsgs.Inform(this, 
              "No employee training matched your criteria.", 
              "Empty Report");
						  }
      }
    }
				
				/// <summary>
				/// Sets up only chkExclude and the labels and visibility of controls from the base
				/// form. chkExclude starts checked, so true is passed to SummarizeAsTable unless
				/// the user clears it.
				/// </summary>
				private void InitializeComponent()
				{
								this.chkExclude = new System.Windows.Forms.CheckBox();
								this.SuspendLayout();
								//
								//ctlPeriod
								//
								this.ctlPeriod.LabelAll = "List training for all dates";
								this.ctlPeriod.LabelPayroll = "List training for payroll including";
								this.ctlPeriod.LabelPeriod = "List training for";
								this.ctlPeriod.LabelRange = "List training between";
								this.ctlPeriod.Title = "List training between...";
								this.ctlPeriod.Visible = true;
								//
								//btnCancel
								//
								this.btnCancel.Visible = true;
								//
								//btnPreview
								//
								this.btnPreview.Visible = true;
								//
								//ctlFilter1
								//
								this.ctlFilter1.Visible = true;
								//
								//labelInclude0
								//
								this.labelInclude0.Visible = true;
								//
								//chkExclude
								//
								this.chkExclude.Checked = true;
								this.chkExclude.CheckState = System.Windows.Forms.CheckState.Checked;
								this.chkExclude.FlatStyle = System.Windows.Forms.FlatStyle.System;
								this.chkExclude.Location = new System.Drawing.Point(8, 176);
								this.chkExclude.Name = "chkExclude";
								this.chkExclude.Size = new System.Drawing.Size(168, 24);
								this.chkExclude.TabIndex = 9;
								this.chkExclude.Text = "Exclude incomplete training";
								//
								//frmFilterAdvancedPeriodTrainingSummary
								//
								this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
								this.ClientSize = new System.Drawing.Size(410, 208);
								this.Controls.AddRange(new System.Windows.Forms.Control[] {
								this.labelInclude0,
								this.ctlFilter1,
								this.btnPreview,
								this.btnCancel,
								this.ctlPeriod,
								this.chkExclude});
								this.Name = "frmFilterAdvancedPeriodTrainingSummary";
								this.Text = "Training Summary";
								this.ResumeLayout(false);
				}
  }
}
