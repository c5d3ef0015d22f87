/*
 * Renders a DataTable as a list grouped by month, where each detail row carries a day number and a
 * person. The constructor binds the layout and passes the footer date label to
 * rptMatrix.InitReportHeaders. Run(table, title) sets the title and data source, then starts the
 * engine. During rendering, GroupHeader1_Format swaps the month number for a month name and resets
 * m_iLastDay. Detail_Format uses that field to hide a day equal to the previous row's, so a repeat
 * is hidden only when it sits on consecutive rows of the same month.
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

	public class rptCalendarListBDay : DataDynamics.ActiveReports.ActiveReport
	{
        /// <summary>
        /// These section and control fields stay null until InitializeReport binds them from the
        /// loaded layout.
        /// </summary>
        private DataDynamics.ActiveReports.ReportHeader ReportHeader;
        private DataDynamics.ActiveReports.Label lblReportHeaderYear;
        private DataDynamics.ActiveReports.Label lblReportHeader;
        private DataDynamics.ActiveReports.PageHeader PageHeader;
        private DataDynamics.ActiveReports.GroupHeader GroupHeader1;
        private DataDynamics.ActiveReports.TextBox txtMonth;
        private DataDynamics.ActiveReports.Detail Detail;
        private DataDynamics.ActiveReports.TextBox txtDay;
        private DataDynamics.ActiveReports.TextBox txtPerson;
        private DataDynamics.ActiveReports.GroupFooter GroupFooter1;
        private DataDynamics.ActiveReports.PageFooter PageFooter;
        private DataDynamics.ActiveReports.Label lblDatebot;
        private DataDynamics.ActiveReports.TextBox TextBox1;
        private DataDynamics.ActiveReports.Label lblPage;
        private DataDynamics.ActiveReports.ReportFooter ReportFooter;

		public rptCalendarListBDay()
		{
            // Must run first, because until the layout is bound lblDatebot is null and would reach
            // InitReportHeaders as null.
            InitializeReport();
            rptMatrix.InitReportHeaders(this, this.lblDatebot, false);
		}

		public void Run( System.Data.DataTable table, string title)
		{
			// Title and data source are set before the engine starts so the sections see them; the
			// argument-less this.Run() resolves to the base ActiveReport.Run, not back to this
			// overload.
			this.lblReportHeader.Text = title;
			this.DataSource = table;
			this.Run();
		}
        /// <summary>
        /// Day of the previous detail row in the current month group; -1 marks that no row has
        /// printed yet in the group.
        /// </summary>
        private int m_iLastDay;

        private void PageFooter_Format(object sender, System.EventArgs eArgs)
        {
            // Rebuilt on every page from the current PageNumber, e.g. page 3 yields "Page 3 of ".
            lblPage.Text = "Page " + this.PageNumber + " of ";
        }

        private void GroupHeader1_Format(object sender, System.EventArgs eArgs)
        {
            // Unboxing requires the bound value to be an Int32; DBNull or another numeric type
            // throws InvalidCastException.
            int iMonth = (int)txtMonth.Value;

            // GetMonthName accepts 1 to 13 and throws outside that range; under an English
            // culture, 3 becomes "March".
            txtMonth.Text = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(iMonth);
            // Without this reset, a month starting on the same day number the previous month ended
            // on would print its first row with no day.
            m_iLastDay = -1;
        }

        private void Detail_Format(object sender, System.EventArgs eArgs)
        {
            int iDay = (int)txtDay.Value;

            // For days 5, 5, 7 the day shows, hides, then shows; the next line records the day
            // even when it was hidden.
            txtDay.Visible = iDay != m_iLastDay;
            m_iLastDay = iDay;
        }

        #region ActiveReport Generated Code

        public void InitializeReport()
        {
            // After loading, sections are fetched by name and controls by position, so reordering
            // controls in the embedded layout shifts which field each lands in or throws
            // InvalidCastException.
            this.LoadLayout(this.GetType(), "ZenlaBex.rptCalendarListBDay.rpx");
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
            this.lblDatebot = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[0]));
            this.TextBox1 = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[1]));
            this.lblPage = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[2]));
            this.PageFooter.Format += new System.EventHandler(this.PageFooter_Format);
            this.Detail.Format += new System.EventHandler(this.Detail_Format);
            this.GroupHeader1.Format += new System.EventHandler(this.GroupHeader1_Format);
        }

        #endregion
	}
}
