/*
 * Builds and shows an advance-pay report for a filtered set of employees. OpenReport passes the
 * form's report, column and selection state to a nested runner, and closes the form only when that
 * runner's Run returns true. The runner's WorkSafe uses one connection to turn the people filter
 * into a batch, load the advance-pay rows for that batch and describe the filter. It then renders
 * those rows as a matrix report.
 */
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Viewer;
using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;
using TorvaTor;
using SelriVel;
using GalneTec;

namespace ZenlaBex
{
	public class frmFilter_CRA_AdvancePay : frmFilter_CRA
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmFilter_CRA_AdvancePay()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		//--------
		/// <summary>The company and report are reinserted if
		/// the dialogs are called up within an endless loop.</summary>
		//--------
		public void ShowDialog(IWin32Window owner, Global global, ReportTemplate4Employees report)
		{
			// Shows the base dialog unchanged; this form adds no controls beyond the base ones it
			// makes visible.
			base.OurShowDialog(owner, global, report);

			return;
		}

		/// <summary>Ideally, should run the report.</summary>
		protected override void OpenReport()
		{
			AsyncQueryAndRunAdvancePay oRepAW;

			// The cast requires m_oReport to be a ReportTemplate4Employees, or it throws
			// InvalidCastException.
			oRepAW = new AsyncQueryAndRunAdvancePay(this, m_oGlobal, (ReportTemplate4Employees)m_oReport, m_oReportColumns, m_oColumnSelections);

			// When Run returns false the form stays open with its current choices.
			if (oRepAW.Run() == true)
				Close();

			return;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing == true)
			{
				if (components != null)
					components.Dispose();
			}

			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		//--------
		/// <summary>Required method for Designer support - do not modify
		/// the contents of this method with the code editor.</summary>
		//--------
		private void InitializeComponent()
		{
			this.SuspendLayout();

			this.ctlPeople.Visible = true;
			this.lblSelectPeople.Visible = true;
			this.btnCancel.Location = new System.Drawing.Point(336, 208);
			this.btnCancel.Visible = true;
			this.btnPreview.Location = new System.Drawing.Point(232, 208);
			this.btnPreview.Visible = true;
			this.btnSave.Location = new System.Drawing.Point(8, 208);
			this.btnSave.Visible = true;
			this.ctlReportColumnsSelected1.Visible = true;
			this.ctlReportOutput1.Location = new System.Drawing.Point(8, 120);
			this.ctlReportOutput1.Visible = true;
			//
			// frmFilter_CRA_AdvancePay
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
			this.Name = "frmFilter_CRA_AdvancePay";
			this.Text = "frmFilter_CRA_AdvancePay";
			this.ResumeLayout(false);
		}
		#endregion

		private class AsyncQueryAndRunAdvancePay : AsyncQueryAndRunReport
		{
			#region AsyncQueryAndRun Members

			public AsyncQueryAndRunAdvancePay(Form owner, Global global,
				ReportTemplate4Employees report, ReportColumnCollection reportColumns,
				ReportColumnSelections selections)
				: base(owner, global, report, reportColumns, selections)
			{
			}

			protected override ActiveReport WorkSafe()
			{
				DataTable table;
				string sFilter;

				ReportTemplate4Employees report = (ReportTemplate4Employees)m_oReport;

				using (SqlConnection oSql = this.m_oGlobal.OpenConnection())
				{
					//Handle the selected people
					int batch = report.Filter.Batch(oSql);

					// The batch from the line above ties the stored filter to this query, so both
					// must use the same open connection.
					table = Employees.ListAdvancePayAsTableV95(oSql, batch, TriState.True);

					sFilter = report.Filter.GetDescriptions(oSql, m_oGlobal.LabelHash,
						FilterCriteriaEmployeeDescriptionOptionEnum.None);
				}

				// With no rows, null is returned and no column selection or report is built.
				if (table.Rows.Count == 0)
					return null;

				// Runs only once data exists, and is given the current columns and three name
				// column titles.
				this.m_oSelections.InsureSelection(
					"List As",
					this.m_oReportColumns,
					"Initials", "Last Name", "Full Name");//V1

				rptMatrix rpt = new rptMatrix();
				// Uses the report name as the title and the filter description as the subtitle
				// text.
				rpt.Run(table.DefaultView, this.m_oReport.Name, sFilter,
					LayoutColumnCollectionFlagEnum.AllowResizeOfReport, this.m_oReportColumns,
					this.m_oSelections, 0); //V1

				return rpt;
			}

			#endregion
		}
	}
}
