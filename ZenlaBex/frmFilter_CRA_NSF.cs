/*
 * Runs the NSF employee report from the shared filter form, which here only repositions and shows
 * the inherited controls. The OpenReport override passes the report settings and column choices to
 * a nested query class. Its WorkSafe opens one connection, turns the report's employee filter into
 * a batch id, lists NSF rows for that batch and builds the filter description. It then feeds both
 * into a matrix report named after the report.
 */
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
#region "ActiveReports"
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;
using DataDynamics.ActiveReports.Viewer;
#endregion //ActiveReports
using WelleFen;
using QuaroTo;
using SelriVel;
using TorvaTor;
using WellaRia;

namespace ZenlaBex
{
	public class frmFilter_CRA_NSF : ZenlaBex.frmFilter_CRA
	{
		private System.ComponentModel.Container components = null;

		#region "Windows Form Designer generated code"

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// ctlPeople
			// 
			this.ctlPeople.Visible = true;
			// 
			// lblSelectPeople
			// 
			this.lblSelectPeople.Visible = true;
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(336, 208);
			this.btnCancel.Visible = true;
			// 
			// btnPreview
			// 
			this.btnPreview.Location = new System.Drawing.Point(232, 208);
			this.btnPreview.Visible = true;
			// 
			// btnSave
			// 
			this.btnSave.Location = new System.Drawing.Point(8, 208);
			this.btnSave.Visible = true;
			// 
			// ctlReportColumnsSelected1
			// 
			this.ctlReportColumnsSelected1.Visible = true;
			// 
			// ctlReportOutput1
			// 
			this.ctlReportOutput1.Location = new System.Drawing.Point(8, 120);
			this.ctlReportOutput1.Visible = true;
			// 
			// frmFilter_CRA_NSF
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(442, 240);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.ctlReportOutput1,
																		  this.btnSave,
																		  this.ctlReportColumnsSelected1,
																		  this.btnPreview,
																		  this.btnCancel,
																		  this.ctlPeople,
																		  this.lblSelectPeople});
			this.Name = "frmFilter_CRA_NSF";
			this.Text = "frmFilter_CRA_NSF";
			this.ResumeLayout(false);

		}
		#endregion

		#region "Windows Form Designer generated code"

		#region Constructors and Destructor
		public frmFilter_CRA_NSF()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion //Constructors and Destructor
		#endregion //Windows Form Designer generated code

		public void ShowDialog(IWin32Window owner, Global global, ReportTemplate4Employees report)
		{
			OurShowDialog(owner, global, report);
		}

		protected override void OpenReport()
		{
			AsyncQueryAndRunNSF query = new AsyncQueryAndRunNSF(this, m_oGlobal, (ReportTemplate4Employees) m_oReport, m_oReportColumns, m_oColumnSelections);
			// The dialog closes only when Run returns true; otherwise it stays open so the user
			// can change settings.
			if (query.Run())
			{
				this.Close();
			}
		}

		private class AsyncQueryAndRunNSF : AsyncQueryAndRunReport
		{
		
			public AsyncQueryAndRunNSF(Form owner, Global global, ReportTemplate4Employees report, ReportColumnCollection reportColumns, ReportColumnSelections selections)
				: base(owner, global, report, reportColumns, selections)
			{
			}

			protected override ActiveReport WorkSafe()
			{
				DataTable dtbl;
				string sFilterDescription;
				ReportTemplate4Employees report = (ReportTemplate4Employees) m_oReport;
				using (SqlConnection cn = m_oGlobal.OpenConnection())
				{
					// The batch id is made on the same connection that the listing and description
					// calls use next.
					int iBatchId = report.Filter.Batch(cn);

					dtbl = Employees.ListNSFAsTableV95(cn, iBatchId, TriState.True);
					sFilterDescription = report.Filter.GetDescriptions(cn, m_oGlobal.LabelHash, FilterCriteriaEmployeeDescriptionOptionEnum.None);
				}

				// An empty result returns null, so no report object is created.
				if (dtbl.Rows.Count == 0)
				{
					return null;
				}

				// Runs after the empty check, so column selections are only adjusted when there
				// are rows to show.
				m_oSelections.InsureSelection("List As", m_oReportColumns, new string[] {"Initials", "Last Name", "Full Name"});

				rptMatrix rpt = new rptMatrix();

				// The report's own name and the filter description fill the two text arguments,
				// with no layout flags.
				rpt.Run(dtbl.DefaultView, m_oReport.Name, sFilterDescription, LayoutColumnCollectionFlagEnum.None | LayoutColumnCollectionFlagEnum.None, m_oReportColumns, m_oSelections, 0.0F);

				return rpt;
			}
		}
	}
}
