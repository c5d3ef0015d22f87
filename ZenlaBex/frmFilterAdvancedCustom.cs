/*
 * Shows a filter dialog for one custom report and then opens that report in a viewer. ShowDialog
 * stores the report, shows its title and instructions, and opens the inherited dialog. OpenReport
 * gets a batch id from the criteria over an open connection and runs the report's stored procedure
 * with it. It loads the rows into a table and binds them to a layout file read from the company
 * folder. If there are no rows, it only shows a message. Otherwise the dialog closes and a viewer
 * opens under the same MDI parent.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;
using TorvaTor;
using GalneTec;

namespace ZenlaBex
{
	public class frmFilterAdvancedCustom : frmFilterAdvanced
	{
		private System.Windows.Forms.TextBox txtInstructions;

		private CustomReportX m_oReport;

		private System.ComponentModel.Container components = null;

		public frmFilterAdvancedCustom()
		{
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, Global global, CustomReportX report)
		{
			// The report is stored before the base dialog opens, because OpenReport reads it while
			// the dialog is showing.
			m_oReport = report;
			this.Text = report.Report;
			this.txtInstructions.Text = report.Instructions;

			base.ShowDialog(owner, global, null);
		}

		protected override void OpenReport() 
		{
			DataTable tDT;
			using(SqlConnection conn = m_oGlobal.OpenConnection())
			{
				int batch_id = m_oCriteria.Batch(conn);
				using(IDataReader reader = Data.ExecuteCommandReturnReader(conn,
					m_oReport.StoredProc, "@batch_id", batch_id))
				{
					tDT = Data.ConvertDataReaderToDataTable(reader);
				}
			}

			if(tDT.Rows.Count == 0)
			{
				StandardMsgs.Inform(this, "The report was empty.", "Empty Report");
				return;
			}

			DataDynamics.ActiveReports.ActiveReport rpt = new DataDynamics.ActiveReports.ActiveReport();
			rpt.LoadLayout(m_oGlobal.CompanyFolder + m_oReport.RPTRelativePath);
			rpt.DataSource = tDT;

			// The MDI parent is read before Close, so the viewer can still be attached to it after
			// this form has closed.
			System.Windows.Forms.Form mdiParent = WindowUtilities.GetMDIParent(this);

			this.Close();

			frmReportViewer frmPreview = new frmReportViewer();
			frmPreview.Show(mdiParent, m_oGlobal, rpt);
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

		#region Designer generated code
		private void InitializeComponent()
		{
			this.txtInstructions = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(336, 80);
			this.btnCancel.TabIndex = 30;
			this.btnCancel.Visible = true;
			// 
			// btnPreview
			// 
			this.btnPreview.Location = new System.Drawing.Point(336, 48);
			this.btnPreview.TabIndex = 20;
			this.btnPreview.Visible = true;
			// 
			// ctlFilter1
			// 
			this.ctlFilter1.Visible = true;
			// 
			// labelInclude0
			// 
			this.labelInclude0.Visible = true;
			// 
			// txtInstructions
			// 
			this.txtInstructions.Location = new System.Drawing.Point(8, 32);
			this.txtInstructions.Multiline = true;
			this.txtInstructions.Name = "txtInstructions";
			this.txtInstructions.ReadOnly = true;
			this.txtInstructions.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtInstructions.Size = new System.Drawing.Size(320, 72);
			this.txtInstructions.TabIndex = 13;
			this.txtInstructions.Text = "";
			// 
			// frmFilterAdvancedCustom
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(442, 112);
			this.Controls.Add(this.ctlFilter1);
			this.Controls.Add(this.labelInclude0);
			this.Controls.Add(this.btnPreview);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.txtInstructions);
			this.Name = "frmFilterAdvancedCustom";
			this.Text = "frmFilterAdvancedCustom";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
