/*
 * Produces a compensation report with one detail row per DataTable row. Its title carries an as-of
 * date and its pay column headings carry a caller-given currency text. The constructor loads the
 * layout and passes the report and its footer date label to rptMatrix.InitReportHeaders. Run must
 * then be called with the table; it sets the labels before binding the data and running. Each
 * footer Format also rewrites the page label.
 */
using System.Data;
using System;

using WelleFen;
using WellaRia;
using TorvaTor;

using DataDynamics.ActiveReports;

namespace ZenlaBex
{
	/// <summary>
	/// Summary description for CompensationReport.
	/// </summary>
	public class CompensationReport : DataDynamics.ActiveReports.ActiveReport
	{
		public CompensationReport()
		{
			// Must precede the InitReportHeaders call, which receives lblDatebot, and lblDatebot
			// is null until the layout is bound.
			InitializeReport();

			rptMatrix.InitReportHeaders(this, lblDatebot);
		}

		void pageFooter_Format(object sender, System.EventArgs eArgs)
		{
			this.Document.Printer.PrinterName = "";
			// Uses PageNumber at format time, so page 2 reads "Page 2 of ".
			this.lblPage.Text = "Page " + PageNumber.ToString() + " of ";
		}

		/// <summary>
		/// currencyFormat is inserted verbatim into both pay headings: "USD" yields "Annualized
		/// Base Pay (USD)" and "Base Pay (USD)". asOf is shown in the current culture's short date
		/// format.
		/// </summary>
		public void Run(System.Data.DataTable table, string currencyFormat, System.DateTime asOf)
		{
			lblReportHeader.Text = "Compensation as of " + asOf.ToShortDateString(); 
			lblAnnual.Text = "Annualized Base Pay (" + currencyFormat + ")";
			lblBase.Text = "Base Pay (" + currencyFormat + ")";

			// The labels are set before the data is bound and the report runs, so they are in
			// place before any section is rendered. The parameterless Run below is the
			// ActiveReports one, not this overload.
			this.DataSource = table;
			this.Run();
		}

		#region ActiveReports Designer generated code

        private ReportHeader ReportHeader = null;
        private DataDynamics.ActiveReports.Label lblReportHeader = null;
        private PageHeader PageHeader = null;
        private DataDynamics.ActiveReports.Label lblAnnual = null;
        private DataDynamics.ActiveReports.Label lblCol0 = null;
        private DataDynamics.ActiveReports.Label lblBase = null;
        private DataDynamics.ActiveReports.Label Label7 = null;
        private DataDynamics.ActiveReports.Label Label8 = null;
        private DataDynamics.ActiveReports.Line Line1 = null;
        private Detail Detail = null;
        private DataDynamics.ActiveReports.TextBox txtCol0 = null;
        private DataDynamics.ActiveReports.TextBox txtAnnualized = null;
        private DataDynamics.ActiveReports.TextBox txtBasePay = null;
        private DataDynamics.ActiveReports.TextBox txtPeriod = null;
        private DataDynamics.ActiveReports.TextBox txtOtherCompensation = null;
        private PageFooter PageFooter = null;
        private DataDynamics.ActiveReports.Label lblDatebot = null;
        private DataDynamics.ActiveReports.TextBox TextBox1 = null;
        private DataDynamics.ActiveReports.Label lblPage = null;
        private ReportFooter ReportFooter = null;
        public void InitializeReport() {
            // The section and control lookups below depend on the names and control order in this
            // embedded layout resource.
            this.LoadLayout(this.GetType(), "ZenlaBex.CompensationReport.rpx");
            this.ReportHeader = ((ReportHeader)(this.Sections["ReportHeader"]));
            this.PageHeader = ((PageHeader)(this.Sections["PageHeader"]));
            this.Detail = ((Detail)(this.Sections["Detail"]));
            this.PageFooter = ((PageFooter)(this.Sections["PageFooter"]));
            this.ReportFooter = ((ReportFooter)(this.Sections["ReportFooter"]));
            this.lblReportHeader = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[0]));
            // Page header controls are taken by index, so lblAnnual and lblBase must stay the
            // first and third controls there for Run's heading text to land on them.
            this.lblAnnual = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[0]));
            this.lblCol0 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[1]));
            this.lblBase = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[2]));
            this.Label7 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[3]));
            this.Label8 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[4]));
            this.Line1 = ((DataDynamics.ActiveReports.Line)(this.PageHeader.Controls[5]));
            this.txtCol0 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[0]));
            this.txtAnnualized = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[1]));
            this.txtBasePay = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[2]));
            this.txtPeriod = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[3]));
            this.txtOtherCompensation = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[4]));
            this.lblDatebot = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[0]));
            this.TextBox1 = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[1]));
            this.lblPage = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[2]));
            // Hooked last, once PageFooter and lblPage are bound.
            this.PageFooter.Format += new System.EventHandler(this.pageFooter_Format);
        }
		#endregion
	}
}
