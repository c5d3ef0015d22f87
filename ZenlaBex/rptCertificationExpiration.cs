/*
 * Renders a DataTable in two nested groups, year in GroupHeader1 and month in GroupHeader2, with
 * detail rows showing a day, a person and a certification. The constructor binds the layout and
 * calls rptMatrix.InitReportHeaders with a null label. Run(table) takes no title: it only attaches
 * the data and starts the engine. GroupHeader2_Format turns the month number into a name and
 * resets m_iLastDay, and Detail_Format blanks a day equal to the previous row's. PageFooter_Format
 * writes the current short date into lblDatebot on every page.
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

    public class rptCertificationExpiration : DataDynamics.ActiveReports.ActiveReport
    {
        private DataDynamics.ActiveReports.ReportHeader ReportHeader;
        private DataDynamics.ActiveReports.Label lblReportHeaderYear;
        private DataDynamics.ActiveReports.Label lblReportHeader;
        private DataDynamics.ActiveReports.PageHeader PageHeader;
        private DataDynamics.ActiveReports.GroupHeader GroupHeader1;
        private DataDynamics.ActiveReports.TextBox txtYear;
        private DataDynamics.ActiveReports.GroupHeader GroupHeader2;
        private DataDynamics.ActiveReports.TextBox txtMonth;
        private DataDynamics.ActiveReports.Detail Detail;
        private DataDynamics.ActiveReports.TextBox txtDay;
        private DataDynamics.ActiveReports.TextBox txtPerson;
        private DataDynamics.ActiveReports.TextBox txtCertification;
        private DataDynamics.ActiveReports.GroupFooter GroupFooter2;
        private DataDynamics.ActiveReports.GroupFooter GroupFooter1;
        private DataDynamics.ActiveReports.PageFooter PageFooter;
        private DataDynamics.ActiveReports.Label lblDatebot;
        private DataDynamics.ActiveReports.TextBox txtPageNumber;
        private DataDynamics.ActiveReports.Label Label3;
        private DataDynamics.ActiveReports.Label Label4;
        private DataDynamics.ActiveReports.TextBox TextBox1;
        private DataDynamics.ActiveReports.ReportFooter ReportFooter;

        public rptCertificationExpiration()
        {
            InitializeReport();
            // Passes null in place of a date label; lblDatebot is instead filled by
            // PageFooter_Format.
            rptMatrix.InitReportHeaders( this, null, false);
        }

        public void Run( System.Data.DataTable table)
        {
            // Unlike the other list reports, no title is written, so lblReportHeader shows
            // whatever text the layout holds. this.Run() resolves to the base parameterless Run.
            this.DataSource = table;
            this.Run();
        }
        /// <summary>
        /// Day of the last detail row in the current month group; reset to -1 by
        /// GroupHeader2_Format, not by the year header.
        /// </summary>
        private int m_iLastDay;

        private void PageFooter_Format(object sender, System.EventArgs eArgs)
        {
            // Uses DateTime.Now at the moment each footer is formatted, in the current culture's
            // short date pattern; a run that spans midnight can show two different dates.
            lblDatebot.Text = DateTime.Now.ToShortDateString();
        }

        private void Detail_Format(object sender, System.EventArgs eArgs)
        {
            // Unboxing cast: the day must be a boxed Int32, otherwise InvalidCastException.
            int iDay = (int)txtDay.Value;

            // Days 20, 20, 21 render as 20, blank, 21; the following line records the day even
            // when it is hidden.
            this.txtDay.Visible = iDay != m_iLastDay;
            m_iLastDay = iDay;
        }

        private void GroupHeader2_Format(object sender, System.EventArgs eArgs)
        {
            // Same unboxing requirement for the month value.
            int iMonth = (int)txtMonth.Value;

            // Accepts 1 to 13 and throws outside it; 2 becomes "February" under an English
            // culture.
            txtMonth.Text = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(iMonth);
            // Needed because the month group, not the year group, is where repeated days must
            // restart; without it a month opening on the previous month's last day number would
            // hide its first day.
            m_iLastDay = -1;
        }


        #region ActiveReport Generated Code

        public void InitializeReport()
        {
            // Loads the embedded layout; every cast below depends on section names and on control
            // order within each section.
            this.LoadLayout(this.GetType(), "ZenlaBex.rptCertificationExpiration.rpx");
            this.ReportHeader = ((DataDynamics.ActiveReports.ReportHeader)(this.Sections["ReportHeader"]));
            this.PageHeader = ((DataDynamics.ActiveReports.PageHeader)(this.Sections["PageHeader"]));
            this.GroupHeader1 = ((DataDynamics.ActiveReports.GroupHeader)(this.Sections["GroupHeader1"]));
            this.GroupHeader2 = ((DataDynamics.ActiveReports.GroupHeader)(this.Sections["GroupHeader2"]));
            this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
            this.GroupFooter2 = ((DataDynamics.ActiveReports.GroupFooter)(this.Sections["GroupFooter2"]));
            this.GroupFooter1 = ((DataDynamics.ActiveReports.GroupFooter)(this.Sections["GroupFooter1"]));
            this.PageFooter = ((DataDynamics.ActiveReports.PageFooter)(this.Sections["PageFooter"]));
            this.ReportFooter = ((DataDynamics.ActiveReports.ReportFooter)(this.Sections["ReportFooter"]));
            this.lblReportHeaderYear = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[0]));
            this.lblReportHeader = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[1]));
            // txtYear sits in GroupHeader1, which has no Format handler, so it prints as the
            // layout binds it.
            this.txtYear = ((DataDynamics.ActiveReports.TextBox)(this.GroupHeader1.Controls[0]));
            this.txtMonth = ((DataDynamics.ActiveReports.TextBox)(this.GroupHeader2.Controls[0]));
            this.txtDay = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[0]));
            this.txtPerson = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[1]));
            this.txtCertification = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[2]));
            this.lblDatebot = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[0]));
            // The footer holds five controls at positions 0 to 4, and only lblDatebot is changed
            // in code.
            this.txtPageNumber = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[1]));
            this.Label3 = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[2]));
            this.Label4 = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[3]));
            this.TextBox1 = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[4]));
            // Only three handlers are wired: the page footer, the detail section and GroupHeader2.
            this.PageFooter.Format += new System.EventHandler(this.PageFooter_Format);
            this.Detail.Format += new System.EventHandler(this.Detail_Format);
            this.GroupHeader2.Format += new System.EventHandler(this.GroupHeader2_Format);
        }

        #endregion

    }
}
