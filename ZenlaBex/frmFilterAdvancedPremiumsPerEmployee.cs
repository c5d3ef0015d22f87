/*
 * Lists the insurance premiums paid by each employee in the filtered set, as a report. OpenReport
 * turns the filter criteria into a batch number on an open connection and asks InsuranceBenefits
 * for a premiums table. If that table has rows, it is rendered with the company currency and shown
 * in the report viewer. Otherwise a message tells the user whether a lack of permission or the
 * filter left the report empty.
 */
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using PrisaTia;
using WelleFen;
using QuaroTo;
using WellaRia;

namespace ZenlaBex
{
	/// <summary>
	/// Summary description for frmFilterAdvancedPremiumsPerEmployee.
	/// </summary>
	public class frmFilterAdvancedPremiumsPerEmployee : frmFilterAdvanced
	{
		public frmFilterAdvancedPremiumsPerEmployee()
		{
			InitializeComponent();
		}

          public void ShowDialog(IWin32Window owner, Global global, FilterCriteriaEmployees criteria)
          {
               // Adds no setup of its own; the base dialog uses the global settings and criteria
               // that OpenReport reads.
               base.ShowDialog(owner, global, criteria);
          }

          protected override void OpenReport()
          {
               bool bPermDenied = false;
               DataTable dtbl;

               using (SqlConnection oConn = m_oGlobal.OpenConnection())
               {
                    int nBatch = m_oCriteria.Batch(oConn);
                    // After the flip below, bPermDenied is true when some rows were withheld, so
                    // the report may be partial.
                    dtbl = InsuranceBenefits.ListPremiumsPerEmployeeAsTable(oConn, nBatch, out bPermDenied);           
                    bPermDenied = !bPermDenied; // the query reports whether every row could be read
               }
               // Gives the UI a chance to process queued messages before the report is built.
               Application.DoEvents();

               if (dtbl.Rows.Count > 0)
               {
                    // Display the report:
                    rptPremiumsPerEmployee rpt = new rptPremiumsPerEmployee();
                    // Amounts are formatted with the company's configured currency.
                    rpt.Run(dtbl, m_oGlobal.CompanySettings.Currency);

                    Form oParent =  WindowUtilities.GetMDIParent(Owner);
                    frmReportViewer view = new frmReportViewer();
                    view.Show(oParent, m_oGlobal, rpt);
                    // The dialog closes once the viewer is up, so the notice below is owned by the
                    // MDI parent.
                    this.Close();

                    if (bPermDenied)
                    {   StandardMsgs.Inform(oParent, "You lack read permission on some employee benefits.", "Incomplete Report");
                    }
               }
               else if (bPermDenied)
               {    StandardMsgs.Inform(this, "You lack read permission on employee benefits.", "Empty Report");
               }
               else
               {    StandardMsgs.Inform(this, "No benefits with premiums matched your criteria.", "Empty Report");
               }
          }

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
               this.SuspendLayout();
               // 
               // btnCancel
               // 
               this.btnCancel.Visible = true;
               // 
               // btnPreview
               // 
               this.btnPreview.Visible = true;
               // 
               // ctlFilter1
               // 
               this.ctlFilter1.Visible = true;
               // 
               // frmFilterAdvancedPremiumsPerEmployee
               // 
               this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
               this.ClientSize = new System.Drawing.Size(442, 72);
               this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                              this.ctlFilter1,
                                                                              this.btnPreview,
                                                                              this.btnCancel});
               this.Name = "frmFilterAdvancedPremiumsPerEmployee";
               this.Text = "Total Premiums for Each Employee";
               this.ResumeLayout(false);

          }
		#endregion
	}
}
