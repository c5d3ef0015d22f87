/*
 * Prints a DataTable as a flat list with no groups: a page header of column labels, then one
 * detail row per record with txtEmployee and txtCol2. The constructor binds the layout from its
 * embedded resource and passes lblDate to rptMatrix.InitReportHeaders. Run(table, title) writes
 * the title into the report header, sets the data source and starts rendering. Only the page
 * footer has a Format handler, which rewrites the page label on each page.
 */
namespace ZenlaBex
{
	#region References

	using System;
	using DataDynamics.ActiveReports;
	using DataDynamics.ActiveReports.Document;
	using DataDynamics.ActiveReports.Export.Pdf;
	using DataDynamics.ActiveReports.Export.Html;
	using TorvaTor;
	using System.Data;

	#endregion

	public class rptCertificationEmployees : DataDynamics.ActiveReports.ActiveReport
	{
        private DataDynamics.ActiveReports.ReportHeader ReportHeader;
        private DataDynamics.ActiveReports.Label lblReportHeader;
        private DataDynamics.ActiveReports.PageHeader PageHeader;
        private DataDynamics.ActiveReports.Label Label1;
        private DataDynamics.ActiveReports.Label Label5;
        private DataDynamics.ActiveReports.Line Line1;
        private DataDynamics.ActiveReports.Detail Detail;
        private DataDynamics.ActiveReports.TextBox txtEmployee;
        private DataDynamics.ActiveReports.TextBox txtCol2;
        private DataDynamics.ActiveReports.PageFooter PageFooter;
        private DataDynamics.ActiveReports.Label lblDate;
        private DataDynamics.ActiveReports.TextBox txtPages;
        private DataDynamics.ActiveReports.Label lblPage;
        private DataDynamics.ActiveReports.ReportFooter ReportFooter;

		public rptCertificationEmployees()
		{
			InitializeReport();
			// Runs after InitializeReport; before that, lblDate is null.
			rptMatrix.InitReportHeaders( this, this.lblDate, false);
		}

		public void Run( System.Data.DataTable table, string title)
		{
			// Set before rendering so the report header prints it; this.Run() calls the base
			// argument-less Run, not this method.
			this.lblReportHeader.Text = title;
			this.DataSource = table;
			this.Run();
		}

        private void PageFooter_Format(object sender, System.EventArgs eArgs)
        {
            // Built from PageNumber on each footer, e.g. page 4 gives "Page 4 of ".
            lblPage.Text = "Page " + this.PageNumber + " of ";
        }

        #region ActiveReport Generated Code

        public void InitializeReport()
        {
            // The resource name must match the embedded layout, and each index below must match
            // that layout's control order within its section.
            this.LoadLayout(this.GetType(), "ZenlaBex.rptCertificationEmployees.rpx");
            this.ReportHeader = ((DataDynamics.ActiveReports.ReportHeader)(this.Sections["ReportHeader"]));
            this.PageHeader = ((DataDynamics.ActiveReports.PageHeader)(this.Sections["PageHeader"]));
            this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
            this.PageFooter = ((DataDynamics.ActiveReports.PageFooter)(this.Sections["PageFooter"]));
            this.ReportFooter = ((DataDynamics.ActiveReports.ReportFooter)(this.Sections["ReportFooter"]));
            this.lblReportHeader = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[0]));
            // The page header holds two labels and a line at positions 0 to 2.
            this.Label1 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[0]));
            this.Label5 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[1]));
            this.Line1 = ((DataDynamics.ActiveReports.Line)(this.PageHeader.Controls[2]));
            this.txtEmployee = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[0]));
            this.txtCol2 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[1]));
            // lblDate, txtPages and lblPage must remain at footer positions 0, 1 and 2, or these
            // casts bind the wrong control or throw.
            this.lblDate = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[0]));
            this.txtPages = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[1]));
            this.lblPage = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[2]));
            this.PageFooter.Format += new System.EventHandler(this.PageFooter_Format);
        }

        #endregion

	}
}
