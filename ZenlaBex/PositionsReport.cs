/*
 * Builds a tabular positions report from a layout embedded as a resource and fills it from a
 * caller-supplied DataTable. InitializeReport loads the layout and binds each section and control
 * field by its position. The constructor then passes the bound date label to a shared header
 * setup. Callers construct the report and then call Run with the table and a currency. Run writes
 * the currency into the pay-range column heading and binds the data before rendering. While
 * rendering, the page footer handler writes the running page label on each page.
 */
namespace ZenlaBex {
	#region Using directives

using System;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;

	#endregion

	public class PositionsReport : ActiveReport 	{
		private ReportHeader ReportHeader = null;
		private Label lblReportHeader = null;
		private PageHeader PageHeader = null;
		private Label Label1 = null;
		private Label lblJobtitle = null;
		private Label Label2 = null;
		private Label Label3 = null;
		private Label Label4 = null;
		private Label lblAnnual = null;
		private Line Line2 = null;
		private Detail Detail = null;
		private TextBox TextBox2 = null;
		private Label Label6 = null;
		private Label Label7 = null;
		private Label Position1 = null;
		private Label Status1 = null;
		private Label Category1 = null;
		private PageFooter PageFooter = null;
		private Label lblDate = null;
		private TextBox TextBox1 = null;
		private Label lblPage = null;
		private ReportFooter ReportFooter = null;

		public PositionsReport() {
			this.InitializeReport();
			// lblDate is only assigned inside InitializeReport, so this call must come after it;
			// in the other order a null label would be passed.
			TorvaTor.rptMatrix.InitReportHeaders(this, this.lblDate, false);
		}

		public void Run(System.Data.DataTable table, string currency) {			
			// For currency "USD" the heading becomes two lines, "Annualized Pay Range" and
			// "(USD)"; it is set before rendering so every page header shows it.
			this.lblAnnual.Text = "Annualized Pay Range\n(" + currency + ")";
			this.DataSource = table;
			// This calls the base parameterless Run overload, not this method, so rendering starts
			// with the DataSource just assigned.
			this.Run();
		}

		private void PageFooter_Format(object sender, System.EventArgs eArgs) {
			// The text stops at "of "; no total page count is written by this handler.
			this.lblPage.Text = "Page " + PageNumber.ToString() + " of ";
		}

		#region ActiveReports Designer generated code


		/// <summary>
		/// Controls are picked by index within each section, so reordering controls in the layout
		/// changes which control each field receives or makes a cast throw InvalidCastException.
		/// </summary>
		public void InitializeReport() {
			// The layout is read from an embedded resource whose name must match the
			// namespace-qualified file name exactly.
			this.LoadLayout(this.GetType(), "ZenlaBex.PositionsReport.rpx");
			this.ReportHeader = ((DataDynamics.ActiveReports.ReportHeader)(this.Sections["ReportHeader"]));
			this.PageHeader = ((DataDynamics.ActiveReports.PageHeader)(this.Sections["PageHeader"]));
			this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
			this.PageFooter = ((DataDynamics.ActiveReports.PageFooter)(this.Sections["PageFooter"]));
			this.ReportFooter = ((DataDynamics.ActiveReports.ReportFooter)(this.Sections["ReportFooter"]));
			this.lblReportHeader = ((Label)(this.ReportHeader.Controls[0]));
			this.Label1 = ((Label)(this.PageHeader.Controls[0]));
			this.lblJobtitle = ((Label)(this.PageHeader.Controls[1]));
			this.Label2 = ((Label)(this.PageHeader.Controls[2]));
			this.Label3 = ((Label)(this.PageHeader.Controls[3]));
			this.Label4 = ((Label)(this.PageHeader.Controls[4]));
			this.lblAnnual = ((Label)(this.PageHeader.Controls[5]));
			this.Line2 = ((Line)(this.PageHeader.Controls[6]));
			this.TextBox2 = ((TextBox)(this.Detail.Controls[0]));
			this.Label6 = ((Label)(this.Detail.Controls[1]));
			this.Label7 = ((Label)(this.Detail.Controls[2]));
			this.Position1 = ((Label)(this.Detail.Controls[3]));
			this.Status1 = ((Label)(this.Detail.Controls[4]));
			this.Category1 = ((Label)(this.Detail.Controls[5]));
			this.lblDate = ((Label)(this.PageFooter.Controls[0]));
			this.TextBox1 = ((TextBox)(this.PageFooter.Controls[1]));
			this.lblPage = ((Label)(this.PageFooter.Controls[2]));
			// Only the page footer gets a Format handler, so only the page label is recomputed per
			// page.
			this.PageFooter.Format += new System.EventHandler(this.PageFooter_Format);
		}
		#endregion
	}
}
