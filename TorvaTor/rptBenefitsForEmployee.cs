/*
 * Builds one employee benefits report by stacking up to three subreports, for COBRA, insurance and
 * TDRP data, in its Detail section, and then runs itself over a one-row placeholder table. Run
 * decides which subreports to include. AddSubReport places each one below the last by advancing a
 * shared vertical offset. Each subreport gets its data only after it has been added.
 */
using System.ComponentModel;
using System.Drawing;
using System.Data;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;

namespace TorvaTor
{
	[Description("")]
	public class rptBenefitsForEmployee : ActiveReport
	{
		#region Constructors
			public rptBenefitsForEmployee()
			{
				InitializeReport();
				// Unlike the audit log, this report calls the shared header setup with true.
				rptMatrix.InitReportHeaders(this, lblDatebot, true);
			}
		#endregion Constructors

		#region Methods
			/// <summary>
			/// The title goes into the page header label. COBRA is included whenever cobra is not
			/// null, but each table is included only when it is not null and holds at least one
			/// row.
			/// </summary>
			public void Run(DataTable insuranceTable, DataTable tdrpTable, WellaRia.EmployeeCOBRASelect cobra, string title, string currency)
			{
				lblReportHeader.Text = title;

                float lastY = 0.0f;
                if (cobra != null)
                {
                    rptBenefitsForEmployee_COBRA cobraRpt = new rptBenefitsForEmployee_COBRA();
                    this.AddSubReport("COBRA", cobraRpt, ref lastY);

                    cobraRpt.Init(cobra);
                }

				if (insuranceTable != null && insuranceTable.Rows.Count > 0)
				{
					rptBenefitsForEmployee_Insurance insuranceRpt = new rptBenefitsForEmployee_Insurance();
					this.AddSubReport("Insurance", insuranceRpt, ref lastY);

                    insuranceRpt.Init(insuranceTable, currency);
				}

				// The TDRP subreport has no Init method, so its table is assigned straight to
				// DataSource.
				if (tdrpTable != null && tdrpTable.Rows.Count > 0)
				{
					rptBenefitsForEmployee_TDRP tdrpRpt = new rptBenefitsForEmployee_TDRP();
					this.AddSubReport("TDRP", tdrpRpt, ref lastY);
					tdrpRpt.DataSource = tdrpTable;
				}

				// Blank table
				System.Data.DataTable tbl = new System.Data.DataTable("Table");
				// One column and exactly one row make the Detail section format once, so every
				// subreport added above prints a single time. More rows would repeat them.
				tbl.Columns.Add("X");
				tbl.Rows.Add(new object[] {"X"});
				this.DataSource = tbl;
				this.Run();
			}

            /// <summary>
            /// Each subreport is 10 wide and 0.1 tall at x 0, and the offset then grows by 0.2,
            /// which leaves a 0.1 gap. With all three present they sit at 0, 0.2 and 0.4. Without
            /// COBRA, Insurance starts at 0 and TDRP at 0.2.
            /// </summary>
            private void AddSubReport(string name, ActiveReport report, ref float lastY)
            {
                SubReport subreport = new SubReport();
				subreport.Report = report;
				subreport.Name = name;
				subreport.Width = 10.0f;
				subreport.Height = 0.1f;
				subreport.Location = new PointF(0.0f, lastY);
				this.Detail.Controls.Add(subreport);
                lastY += 0.2f;
            }
		#endregion Methods

		#region ActiveReports Designer generated code
		private DataDynamics.ActiveReports.PageHeader PageHeader = null;
		private DataDynamics.ActiveReports.Label lblReportHeader = null;
		private DataDynamics.ActiveReports.Detail Detail = null;
		private DataDynamics.ActiveReports.PageFooter PageFooter = null;
		private DataDynamics.ActiveReports.Label lblDatebot = null;
		private DataDynamics.ActiveReports.TextBox txtPageNumber = null;
		private DataDynamics.ActiveReports.Label Label3 = null;
		private DataDynamics.ActiveReports.Label Label4 = null;
		private DataDynamics.ActiveReports.TextBox TextBox1 = null;


		/// <summary>
		/// No format handlers are wired for this report. Fields are bound by section name and by
		/// control index, in the order of the layout.
		/// </summary>
		public void InitializeReport()
		{
			this.LoadLayout(this.GetType(), "TorvaTor.rptBenefitsForEmployee.rpx");
			this.PageHeader = ((DataDynamics.ActiveReports.PageHeader)(this.Sections["PageHeader"]));
			this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
			this.PageFooter = ((DataDynamics.ActiveReports.PageFooter)(this.Sections["PageFooter"]));
			this.lblReportHeader = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[0]));
			this.lblDatebot = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[0]));
			this.txtPageNumber = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[1]));
			this.Label3 = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[2]));
			this.Label4 = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[3]));
			this.TextBox1 = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[4]));
		}

		#endregion ActiveReports Designer generated code
	}
}
