/*
 * Builds a tabular report with one detail row per row of a DataTable: an employee column whose
 * source column the caller names, three date columns and a caller-supplied title, plus the current
 * date in the page footer. The constructor loads the layout and binds the control fields, then
 * gives the three date boxes the same short date format. Run binds the table and runs the report.
 */
using WellaRia;
using WelleFen;
using TorvaTor;
using System.Data;
using System;
using DataDynamics.ActiveReports;


namespace ZenlaBex {
	/// <summary>
	/// Summary description for CertificationExpiredReport.
	/// </summary>
	public class CertificationExpiredReport : DataDynamics.ActiveReports.ActiveReport
	{
		public CertificationExpiredReport()
		{
			// InitializeReport must come first, because every control field is null until it binds
			// them from the loaded layout; the format assignments below would otherwise throw.
			InitializeReport();
			rptMatrix.InitReportHeaders(this);
            string sFormat = WelleFen.NullableDate.GetShortDateYYFormatString();
            this.txtCompleted.OutputFormat = sFormat;
            this.txtExpires.OutputFormat = sFormat;
            this.txtRenewed.OutputFormat = sFormat;
		}

        public void Run(System.Data.DataTable table, string personDataField, string title)
        {
            // personDataField must name a column of table. Because it is set on each call, one
            // layout serves tables whose person column is named differently.
            this.txtEmployee.DataField = personDataField;
            this.lblReportHeader.Text = title; 
            this.DataSource = table;
            // With no arguments this calls the ActiveReports Run, not this overload, so there is
            // no recursion.
            this.Run();
        }

        void pageFooter_Format(object sender, System.EventArgs eArgs)
        {
            // Set on each footer Format event, so each page shows the date at the moment that page
            // was formatted.
            this.lblDatebot.Text = System.DateTime.Now.ToShortDateString();
        }

		#region ActiveReports Designer generated code

        private ReportHeader ReportHeader = null;
        private DataDynamics.ActiveReports.Label lblReportHeader = null;
        private PageHeader PageHeader = null;
        private DataDynamics.ActiveReports.Label lblEmployeeName = null;
        private DataDynamics.ActiveReports.Label lblCol2 = null;
        private DataDynamics.ActiveReports.Label lblCol3 = null;
        private DataDynamics.ActiveReports.Label lblCol4 = null;
        private DataDynamics.ActiveReports.Line Line1 = null;
        private DataDynamics.ActiveReports.Label Label5 = null;
        private Detail Detail = null;
        private DataDynamics.ActiveReports.TextBox txtEmployee = null;
        private DataDynamics.ActiveReports.TextBox txtCompleted = null;
        private DataDynamics.ActiveReports.TextBox txtRenewed = null;
        private DataDynamics.ActiveReports.TextBox txtExpires = null;
        private DataDynamics.ActiveReports.TextBox TextBox2 = null;
        private PageFooter PageFooter = null;
        private DataDynamics.ActiveReports.Label lblDatebot = null;
        private DataDynamics.ActiveReports.TextBox txtPageNumber = null;
        private DataDynamics.ActiveReports.Label Label3 = null;
        private DataDynamics.ActiveReports.Label Label4 = null;
        private DataDynamics.ActiveReports.TextBox TextBox1 = null;
        private ReportFooter ReportFooter = null;
        public void InitializeReport() {
            // Loads the layout from the embedded resource with this name; the section names looked
            // up below must match those in that layout.
            this.LoadLayout(this.GetType(), "ZenlaBex.CertificationExpiredReport.rpx");
            this.ReportHeader = ((ReportHeader)(this.Sections["ReportHeader"]));
            this.PageHeader = ((PageHeader)(this.Sections["PageHeader"]));
            this.Detail = ((Detail)(this.Sections["Detail"]));
            this.PageFooter = ((PageFooter)(this.Sections["PageFooter"]));
            this.ReportFooter = ((ReportFooter)(this.Sections["ReportFooter"]));
            // Controls are taken by index within each section, so their order in the layout
            // decides which field gets which control. Reordering the layout without changing these
            // indexes binds the wrong control or makes the cast fail.
            this.lblReportHeader = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[0]));
            this.lblEmployeeName = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[0]));
            this.lblCol2 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[1]));
            this.lblCol3 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[2]));
            this.lblCol4 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[3]));
            this.Line1 = ((DataDynamics.ActiveReports.Line)(this.PageHeader.Controls[4]));
            this.Label5 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[5]));
            this.txtEmployee = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[0]));
            this.txtCompleted = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[1]));
            this.txtRenewed = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[2]));
            this.txtExpires = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[3]));
            this.TextBox2 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[4]));
            this.lblDatebot = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[0]));
            this.txtPageNumber = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[1]));
            this.Label3 = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[2]));
            this.Label4 = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[3]));
            this.TextBox1 = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[4]));
            // The handler is hooked only after PageFooter has been assigned from the layout;
            // before that, PageFooter would still be null.
            this.PageFooter.Format += new System.EventHandler(this.pageFooter_Format);
        }
		#endregion
	}
}
