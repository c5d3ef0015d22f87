/*
 * Lists DataTable rows grouped by month, each detail row showing a day, a person and a Day1 value
 * bound from the layout. The constructor loads and binds the layout, then passes lblDatebot to
 * rptMatrix.InitReportHeaders. Run(table, title) fills the header title, attaches the data and
 * starts rendering. m_iLastDay is shared by two handlers: GroupHeader1_Format sets it to -1 after
 * turning the month number into a name, and Detail_Format compares each row's day against it.
 * Equal days on adjacent rows therefore print once.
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

	public class rptCalendarListSeniority : DataDynamics.ActiveReports.ActiveReport
	{
        private DataDynamics.ActiveReports.ReportHeader ReportHeader;
        private DataDynamics.ActiveReports.Label lblReportHeaderYear;
        private DataDynamics.ActiveReports.Label lblReportHeader;
        private DataDynamics.ActiveReports.PageHeader PageHeader;
        private DataDynamics.ActiveReports.GroupHeader GroupHeader1;
        private DataDynamics.ActiveReports.TextBox txtMonth;
        private DataDynamics.ActiveReports.Detail Detail;
        private DataDynamics.ActiveReports.TextBox txtDay;
        private DataDynamics.ActiveReports.TextBox txtPerson;
        /// <summary>
        /// Day1 is bound from the third detail control and is not formatted by any handler here.
        /// </summary>
        private DataDynamics.ActiveReports.TextBox Day1;
        private DataDynamics.ActiveReports.GroupFooter GroupFooter1;
        private DataDynamics.ActiveReports.PageFooter PageFooter;
        private DataDynamics.ActiveReports.Label lblDatebot;
        private DataDynamics.ActiveReports.TextBox TextBox1;
        private DataDynamics.ActiveReports.Label lblPage;
        private DataDynamics.ActiveReports.ReportFooter ReportFooter;

		public rptCalendarListSeniority()
		{
            InitializeReport();
			// Needs InitializeReport to have run so that lblDatebot is a bound control rather than
			// null.
			rptMatrix.InitReportHeaders( this, this.lblDatebot, false);
		}

		public void Run( System.Data.DataTable table, string title)
		{
			// The title label and DataSource are assigned first because the engine reads them once
			// this.Run(), the base parameterless overload, begins.
			this.lblReportHeader.Text = title;
			this.DataSource = table;
			this.Run();
		}
        /// <summary>
        /// Last day number printed in the current month group, or -1 at the start of a group.
        /// </summary>
        private int m_iLastDay;

        private void PageFooter_Format(object sender, System.EventArgs eArgs)
        {
            // Recomputed on each footer from PageNumber, e.g. page 2 produces "Page 2 of ".
            lblPage.Text = "Page " + this.PageNumber + " of ";
        }

        private void GroupHeader1_Format(object sender, System.EventArgs eArgs)
        {
            // An unboxing cast, so a non-Int32 or DBNull month value throws InvalidCastException.
            int iMonth = (int)txtMonth.Value;

            // Valid input is 1 to 13; 7 under an English culture becomes "July", and 0 or 14
            // throws ArgumentOutOfRangeException.
            txtMonth.Text = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(iMonth);
            // Ensures a new month's first row always shows its day, even when it matches the final
            // day of the prior month.
            m_iLastDay = -1;
        }

        private void Detail_Format(object sender, System.EventArgs eArgs)
        {
            int iDay = (int)txtDay.Value;

            // With days 1, 1, 2 the column reads 1, blank, 2; m_iLastDay moves on regardless of
            // visibility.
            txtDay.Visible = iDay != m_iLastDay;
            m_iLastDay = iDay;
        }

        #region ActiveReport Generated Code

        public void InitializeReport()
        {
            // Sections are then looked up by name and controls by index, so the embedded layout's
            // control order must match these casts.
            this.LoadLayout(this.GetType(), "ZenlaBex.rptCalendarListSeniority.rpx");
            this.ReportHeader = ((DataDynamics.ActiveReports.ReportHeader)(this.Sections["ReportHeader"]));
            this.PageHeader = ((DataDynamics.ActiveReports.PageHeader)(this.Sections["PageHeader"]));
            this.GroupHeader1 = ((DataDynamics.ActiveReports.GroupHeader)(this.Sections["GroupHeader1"]));
            this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
            this.GroupFooter1 = ((DataDynamics.ActiveReports.GroupFooter)(this.Sections["GroupFooter1"]));
            this.PageFooter = ((DataDynamics.ActiveReports.PageFooter)(this.Sections["PageFooter"]));
            this.ReportFooter = ((DataDynamics.ActiveReports.ReportFooter)(this.Sections["ReportFooter"]));
            this.lblReportHeaderYear = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[0]));
            this.lblReportHeader = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[1]));
            this.txtMonth = ((DataDynamics.ActiveReports.TextBox)(this.GroupHeader1.Controls[0]));
            this.txtDay = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[0]));
            this.txtPerson = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[1]));
            this.Day1 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[2]));
            this.lblDatebot = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[0]));
            this.TextBox1 = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[1]));
            this.lblPage = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[2]));
            // Only the page footer, detail and GroupHeader1 sections get Format handlers.
            this.PageFooter.Format += new System.EventHandler(this.PageFooter_Format);
            this.Detail.Format += new System.EventHandler(this.Detail_Format);
            this.GroupHeader1.Format += new System.EventHandler(this.GroupHeader1_Format);
        }

        #endregion
	}
}
