/*
 * Renders a DataTable grouped by month, with detail rows holding a day, person columns and a
 * last-review date. The constructor binds the layout, registers the footer date label through
 * rptMatrix.InitReportHeaders, and sets the review-date column's output format from NullableDate.
 * Run(table, title) stores the title and data source and starts the engine. GroupHeader1_Format
 * replaces the month number with its name and resets m_iLastDay. Detail_Format reads and updates
 * that field to blank a day that repeats the row just before it. GroupHeader2 has no handler, so
 * its Month1 box prints as the layout defines it.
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
    using System.Globalization;
	using WelleFen;

	#endregion

	public class rptCalendarListReview : DataDynamics.ActiveReports.ActiveReport
	{
        private DataDynamics.ActiveReports.ReportHeader ReportHeader;
        private DataDynamics.ActiveReports.Label lblReportHeaderYear;
        private DataDynamics.ActiveReports.Label lblReportHeader;
        private DataDynamics.ActiveReports.PageHeader PageHeader;
        private DataDynamics.ActiveReports.GroupHeader GroupHeader2;
        /// <summary>
        /// Month1 belongs to the second group header, which no handler in this class touches.
        /// </summary>
        private DataDynamics.ActiveReports.TextBox Month1;
        private DataDynamics.ActiveReports.GroupHeader GroupHeader1;
        private DataDynamics.ActiveReports.TextBox txtMonth;
        private DataDynamics.ActiveReports.Label Label1;
        private DataDynamics.ActiveReports.Label Label2;
        private DataDynamics.ActiveReports.Label Label3;
        private DataDynamics.ActiveReports.Label Label4;
        private DataDynamics.ActiveReports.Label Label5;
        private DataDynamics.ActiveReports.Label Label6;
        private DataDynamics.ActiveReports.Line Line1;
        private DataDynamics.ActiveReports.Detail Detail;
        private DataDynamics.ActiveReports.TextBox txtDay;
        private DataDynamics.ActiveReports.TextBox txtPerson;
        private DataDynamics.ActiveReports.TextBox Person1;
        private DataDynamics.ActiveReports.TextBox txtLastReviewDate;
        private DataDynamics.ActiveReports.TextBox TextBox3;
        private DataDynamics.ActiveReports.TextBox TextBox4;
        private DataDynamics.ActiveReports.TextBox TextBox5;
        private DataDynamics.ActiveReports.GroupFooter GroupFooter1;
        private DataDynamics.ActiveReports.GroupFooter GroupFooter2;
        private DataDynamics.ActiveReports.PageFooter PageFooter;
        private DataDynamics.ActiveReports.Label lblDatebot;
        private DataDynamics.ActiveReports.Label lblPage;
        private DataDynamics.ActiveReports.TextBox TextBox1;
        private DataDynamics.ActiveReports.ReportFooter ReportFooter;

		public rptCalendarListReview()
		{
            InitializeReport();
            // Placed after InitializeReport because lblDatebot is only bound once the layout has
            // been loaded.
            TorvaTor.rptMatrix.InitReportHeaders( this, this.lblDatebot, false);
            // Set once at construction, this format applies to the review-date column of every
            // detail row, so it has to be in place before Run is called.
            txtLastReviewDate.OutputFormat = WelleFen.NullableDate.GetShortDateYYFormatString();
		}

		public void Run( System.Data.DataTable table, string title)
		{
			// The title and table must be assigned before the engine runs; this.Run() with no
			// arguments calls the base ActiveReport.Run rather than recursing into this overload.
			this.lblReportHeader.Text = title;
			this.DataSource = table;
			this.Run();
		}
        /// <summary>
        /// Day of the previous detail row; -1 means no row yet in the current GroupHeader1 group.
        /// GroupHeader2 never resets it.
        /// </summary>
        private int m_iLastDay;

        private void PageFooter_Format(object sender, System.EventArgs eArgs)
        {
            // Set per page from PageNumber, e.g. page 12 gives "Page 12 of ".
            lblPage.Text = "Page " + this.PageNumber + " of ";
        }

        private void GroupHeader1_Format(object sender, System.EventArgs eArgs)
        {
            // The cast unboxes, so the month column must arrive as Int32; DBNull or a different
            // numeric type throws InvalidCastException.
            int iMonth = (int)txtMonth.Value;

            // GetMonthName takes 1 to 13 and throws otherwise; with an English culture, 11 prints
            // as "November".
            txtMonth.Text = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(iMonth);
            // Resetting makes the first row of each month show its day even when the number equals
            // the last day printed in the previous group.
            m_iLastDay = -1;
        }

        private void Detail_Format(object sender, System.EventArgs eArgs)
        {
            // Same unboxing rule as the month: the day value must be a boxed Int32.
            int iDay = (int)txtDay.Value;

            // Rows with days 9, 9, 9, 14 show 9, blank, blank, 14; the tracker is updated whether
            // or not the day is shown.
            txtDay.Visible = iDay != m_iLastDay;
            m_iLastDay = iDay;
        }

        #region ActiveReport Generated Code

        public void InitializeReport()
        {
            // The layout comes from an embedded resource keyed by this name, and the casts below
            // assume a fixed control order inside each section.
            this.LoadLayout(this.GetType(), "ZenlaBex.rptCalendarListReview.rpx");
            this.ReportHeader = ((DataDynamics.ActiveReports.ReportHeader)(this.Sections["ReportHeader"]));
            this.PageHeader = ((DataDynamics.ActiveReports.PageHeader)(this.Sections["PageHeader"]));
            this.GroupHeader2 = ((DataDynamics.ActiveReports.GroupHeader)(this.Sections["GroupHeader2"]));
            this.GroupHeader1 = ((DataDynamics.ActiveReports.GroupHeader)(this.Sections["GroupHeader1"]));
            this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
            this.GroupFooter1 = ((DataDynamics.ActiveReports.GroupFooter)(this.Sections["GroupFooter1"]));
            this.GroupFooter2 = ((DataDynamics.ActiveReports.GroupFooter)(this.Sections["GroupFooter2"]));
            this.PageFooter = ((DataDynamics.ActiveReports.PageFooter)(this.Sections["PageFooter"]));
            this.ReportFooter = ((DataDynamics.ActiveReports.ReportFooter)(this.Sections["ReportFooter"]));
            this.lblReportHeaderYear = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[0]));
            this.lblReportHeader = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[1]));
            this.Month1 = ((DataDynamics.ActiveReports.TextBox)(this.GroupHeader2.Controls[0]));
            this.txtMonth = ((DataDynamics.ActiveReports.TextBox)(this.GroupHeader1.Controls[0]));
            // Label1 to Label6 and Line1 occupy positions 1 to 7 of GroupHeader1, after txtMonth
            // at 0; moving any of them breaks this mapping.
            this.Label1 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[1]));
            this.Label2 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[2]));
            this.Label3 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[3]));
            this.Label4 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[4]));
            this.Label5 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[5]));
            this.Label6 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[6]));
            this.Line1 = ((DataDynamics.ActiveReports.Line)(this.GroupHeader1.Controls[7]));
            this.txtDay = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[0]));
            this.txtPerson = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[1]));
            this.Person1 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[2]));
            // The review-date box must stay at position 3 of the detail section, since the
            // constructor sets its OutputFormat through this field.
            this.txtLastReviewDate = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[3]));
            this.TextBox3 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[4]));
            this.TextBox4 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[5]));
            this.TextBox5 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[6]));
            this.lblDatebot = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[0]));
            this.lblPage = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[1]));
            this.TextBox1 = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[2]));
            // Handlers are wired after all fields are bound, so no event can fire with a null
            // control; GroupHeader2 gets no Format handler.
            this.PageFooter.Format += new System.EventHandler(this.PageFooter_Format);
            this.Detail.Format += new System.EventHandler(this.Detail_Format);
            this.GroupHeader1.Format += new System.EventHandler(this.GroupHeader1_Format);
        }

        #endregion
	}
}
