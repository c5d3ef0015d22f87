/*
 * Lays out a per-department report of FTE and compensation, with a header naming today's date and
 * a page footer that shows the page number. The constructor loads the layout and fills the header
 * text. It then passes the report and its footer date label to rptMatrix.InitReportHeaders. Unlike
 * the other reports here, the class has no Run overload and binds no data itself.
 */
using System;
using TorvaTor;
using DataDynamics.ActiveReports;

namespace ZenlaBex
{
	/// <summary>
	/// Summary description for CompensationByDepartment.
	/// </summary>
	public class CompensationByDepartment : DataDynamics.ActiveReports.ActiveReport
	{
		public CompensationByDepartment()
		{
			InitializeReport();

			// The date is fixed when the report object is built, not when it runs, and it follows
			// the current culture's short date format.
			lblReportHeader.Text = "Total FTE and Compensation per Department as of " + System.DateTime.Today.ToShortDateString();
			// Called after InitializeReport, since lblDate is null until the layout has been
			// bound.
			rptMatrix.InitReportHeaders(this, lblDate);
		}

		void pageFooter_Format(object sender, System.EventArgs eArgs)
		{
			// Rebuilt at each footer Format from the current PageNumber, so on page 3 the label
			// reads "Page 3 of ".
			this.lblPage.Text = "Page " + PageNumber.ToString() + " of ";
		}

		#region ActiveReports Designer generated code

        private ReportHeader ReportHeader = null;
        private DataDynamics.ActiveReports.Label lblReportHeader = null;
        private PageHeader PageHeader = null;
        private GroupHeader GroupHeader1 = null;
        private DataDynamics.ActiveReports.Label lblAnnual = null;
        private DataDynamics.ActiveReports.Label lblCol0 = null;
        private DataDynamics.ActiveReports.Label lblBase = null;
        private DataDynamics.ActiveReports.Line Line1 = null;
        private Detail Detail = null;
        private DataDynamics.ActiveReports.TextBox txtFTE = null;
        private DataDynamics.ActiveReports.Label lblDepartment = null;
        private DataDynamics.ActiveReports.TextBox txtCompensation = null;
        private GroupFooter GroupFooter1 = null;
        private PageFooter PageFooter = null;
        private DataDynamics.ActiveReports.Label lblDate = null;
        private DataDynamics.ActiveReports.TextBox TextBox1 = null;
        private DataDynamics.ActiveReports.Label lblPage = null;
        private ReportFooter ReportFooter = null;
        public void InitializeReport() {
            this.LoadLayout(this.GetType(), "ZenlaBex.CompensationByDepartment.rpx");
            this.ReportHeader = ((ReportHeader)(this.Sections["ReportHeader"]));
            this.PageHeader = ((PageHeader)(this.Sections["PageHeader"]));
            // The group header and footer are also looked up by name, so the layout must define
            // GroupHeader1 and GroupFooter1.
            this.GroupHeader1 = ((GroupHeader)(this.Sections["GroupHeader1"]));
            this.Detail = ((Detail)(this.Sections["Detail"]));
            this.GroupFooter1 = ((GroupFooter)(this.Sections["GroupFooter1"]));
            this.PageFooter = ((PageFooter)(this.Sections["PageFooter"]));
            this.ReportFooter = ((ReportFooter)(this.Sections["ReportFooter"]));
            this.lblReportHeader = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[0]));
            // The column labels sit in the group header, not the page header, and are taken by
            // index like the other controls.
            this.lblAnnual = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[0]));
            this.lblCol0 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[1]));
            this.lblBase = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[2]));
            this.Line1 = ((DataDynamics.ActiveReports.Line)(this.GroupHeader1.Controls[3]));
            this.txtFTE = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[0]));
            this.lblDepartment = ((DataDynamics.ActiveReports.Label)(this.Detail.Controls[1]));
            this.txtCompensation = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[2]));
            this.lblDate = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[0]));
            this.TextBox1 = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[1]));
            this.lblPage = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[2]));
            // Hooked after PageFooter is bound; the handler writes lblPage, which is bound just
            // above.
            this.PageFooter.Format += new System.EventHandler(this.pageFooter_Format);
        }
		#endregion
	}
}
