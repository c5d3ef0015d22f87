/*
 * Formats a landscape timecard detail report whose layout is loaded from an embedded resource,
 * with section and control references bound by name and position. Each detail row's time-in and
 * time-out text is parsed, reformatted and turned into a duration in hours, and that duration is
 * added to running totals that the page footer prints. The detail handler also estimates how many
 * columns the remaining rows will need and shows the second and third column headings. The page
 * header hides those headings again on every page after the first, so the estimate restarts on
 * each page. Month and week group headers rewrite their raw date text into readable form. The file
 * also declares a flag enum of profile report sections and two selection enums.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using DataDynamics.ActiveReports;
using Label = DataDynamics.ActiveReports.Label;
using TextBox = DataDynamics.ActiveReports.TextBox;
using DataDynamics.ActiveReports.Document;
using Outlook=Microsoft.Office.Interop.Outlook;
namespace ZenlaBex
{
	public partial class TimecardDetailReport : DataDynamics.ActiveReports.ActiveReport
	{
		/// <summary>
		/// Orientation and print width are set after InitializeReport, once the layout from the
		/// resource has been loaded.
		/// </summary>
		public TimecardDetailReport() : base()
		{
			InitializeReport();
            this.PageSettings.Orientation = PageOrientation.Landscape;
			this.PrintWidth = 9.0f;
		}

		#region ActiveReports Designer generated code

        private ReportHeader ReportHeader = null;
        private Label Label1 = null;
        private Label Label2 = null;
        private PageHeader PageHeader = null;
        private Label lblIn1 = null;
        private Label lblOut1 = null;
        private Label lblIn2 = null;
        private Label lblOut2 = null;
        private Label lblIn3 = null;
        private Label lblOut3 = null;
        private Line Line1 = null;
        private Label lblDur1 = null;
        private Label lblDur2 = null;
        private Label lblDur3 = null;
        private GroupHeader GroupHeaderMonth = null;
        private Label lblMonthHeader = null;
        private GroupHeader GroupHeaderWeek = null;
        private Label Label14 = null;
        private Label lblWeekHeader = null;
        private Line Line3 = null;
        private Detail Detail = null;
        private TextBox txtDuration = null;
        private TextBox txtTimeOut = null;
        private TextBox txtTimeIn = null;
        private GroupFooter GroupFooterWeek = null;
        private Label Label16 = null;
        private Label lblWeekTotal = null;
        private Line Line4 = null;
        private GroupFooter GroupFooterMonth = null;
        private Label Label18 = null;
        private Label lblMonthTotal = null;
        private PageFooter PageFooter = null;
        private Label lblDatebot = null;
        private TextBox txtPageNumber = null;
        private Label Label3 = null;
        private Label Label4 = null;
        private TextBox TextBox1 = null;
        private Line Line2 = null;
        private Label Label13 = null;
        private Label lblTotalHours = null;
        private ReportFooter ReportFooter = null;
        

        /// <summary>
        /// Sections are looked up by their names in the rpx layout, but controls are taken by index
        /// within each section. Reordering controls in the layout therefore changes which field
        /// points to which control, and a cast throws InvalidCastException if the control at an
        /// index has a different type.
        /// </summary>
        public void InitializeReport()
        {
            this.LoadLayout(this.GetType(), "ZenlaBex.TimecardDetailReport.rpx");
            this.ReportHeader = ((DataDynamics.ActiveReports.ReportHeader)(this.Sections["ReportHeader"]));
            this.PageHeader = ((DataDynamics.ActiveReports.PageHeader)(this.Sections["PageHeader"]));
            this.GroupHeaderMonth = ((DataDynamics.ActiveReports.GroupHeader)(this.Sections["GroupHeaderMonth"]));
            this.GroupHeaderWeek = ((DataDynamics.ActiveReports.GroupHeader)(this.Sections["GroupHeaderWeek"]));
            this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
            this.GroupFooterWeek = ((DataDynamics.ActiveReports.GroupFooter)(this.Sections["GroupFooterWeek"]));
            this.GroupFooterMonth = ((DataDynamics.ActiveReports.GroupFooter)(this.Sections["GroupFooterMonth"]));
            this.PageFooter = ((DataDynamics.ActiveReports.PageFooter)(this.Sections["PageFooter"]));
            this.ReportFooter = ((DataDynamics.ActiveReports.ReportFooter)(this.Sections["ReportFooter"]));
            this.Label1 = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[0]));
            this.Label2 = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[1]));
            this.lblIn1 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[0]));
            this.lblOut1 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[1]));
            this.lblIn2 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[2]));
            this.lblOut2 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[3]));
            this.lblIn3 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[4]));
            this.lblOut3 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[5]));
            this.Line1 = ((DataDynamics.ActiveReports.Line)(this.PageHeader.Controls[6]));
            this.lblDur1 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[7]));
            this.lblDur2 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[8]));
            this.lblDur3 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[9]));
            this.lblMonthHeader = ((DataDynamics.ActiveReports.Label)(this.GroupHeaderMonth.Controls[0]));
            this.Label14 = ((DataDynamics.ActiveReports.Label)(this.GroupHeaderWeek.Controls[0]));
            this.lblWeekHeader = ((DataDynamics.ActiveReports.Label)(this.GroupHeaderWeek.Controls[1]));
            this.Line3 = ((DataDynamics.ActiveReports.Line)(this.GroupHeaderWeek.Controls[2]));
            this.txtDuration = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[0]));
            this.txtTimeOut = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[1]));
            this.txtTimeIn = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[2]));
            this.Label16 = ((DataDynamics.ActiveReports.Label)(this.GroupFooterWeek.Controls[0]));
            this.lblWeekTotal = ((DataDynamics.ActiveReports.Label)(this.GroupFooterWeek.Controls[1]));
            this.Line4 = ((DataDynamics.ActiveReports.Line)(this.GroupFooterWeek.Controls[2]));
            this.Label18 = ((DataDynamics.ActiveReports.Label)(this.GroupFooterMonth.Controls[0]));
            this.lblMonthTotal = ((DataDynamics.ActiveReports.Label)(this.GroupFooterMonth.Controls[1]));
            this.lblDatebot = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[0]));
            this.txtPageNumber = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[1]));
            this.Label3 = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[2]));
            this.Label4 = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[3]));
            this.TextBox1 = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[4]));
            this.Line2 = ((DataDynamics.ActiveReports.Line)(this.PageFooter.Controls[5]));
            this.Label13 = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[6]));
            this.lblTotalHours = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[7]));
            // Handlers are attached only after every field is bound, because each handler reads
            // those fields.
            this.Detail.Format += new System.EventHandler(this.Detail_Format);
            this.PageFooter.Format += new System.EventHandler(this.PageFooter_Format);
            this.GroupHeaderMonth.Format += new EventHandler(GroupHeaderMonth_Format);
            this.GroupHeaderWeek.Format += new EventHandler(GroupHeaderWeek_Format);
            this.GroupFooterWeek.Format += new EventHandler(GroupFooterWeek_Format);
            this.GroupFooterMonth.Format += new EventHandler(GroupFooterMonth_Format);
            this.PageHeader.Format += new EventHandler(PageHeader_Format);
        }

		#endregion

        /// <summary>
        /// Totals are kept as TimeSpan and summed from the exact row durations, not from the
        /// rounded text in txtDuration, so rounding does not build up across rows.
        /// </summary>
        private TimeSpan m_TotalHours;
        private TimeSpan m_TotalWeekHours;
        private TimeSpan m_TotalMonthHours;
        /// <summary>
        /// m_NumCols holds the estimated number of columns for the current page, and m_rendRows
        /// counts the detail rows formatted so far.
        /// </summary>
        private int m_NumCols;
        private int m_rendRows;

        private void Detail_Format(object sender, System.EventArgs eArgs)
        {
            // Estimates the vertical space left for detail rows by taking the heights of the
            // report header and footer, the page header and footer, and a further 1 away from 6.5,
            // all in the same units as the section heights.
            float imgHeight = 6.5f - this.ReportHeader.Height - this.ReportFooter.Height - this.PageHeader.Height - this.PageFooter.Height - 1f;
            // Counts the rows not yet formatted, including this one, before m_rendRows is
            // incremented below. DataSource must be a DataTable or the cast throws.
            int totRows = ((DataTable)this.DataSource).Rows.Count - this.m_rendRows;
            // Example: with 50 remaining rows, a detail height of 0.2 and 4.0 of space, 50*0.2/4 =
            // 2.5 truncates to 2, plus 1 gives 3 columns. With 10 remaining rows, 0.5 truncates to
            // 0, giving 1 column.
            this.m_NumCols = (int)(totRows * this.Detail.Height / (imgHeight)) + 1;  
            this.m_rendRows++;
            // Column headings are only switched on here. Switching them off is left to
            // PageHeader_Format on later pages.
            if (this.m_NumCols > 1)
            {
                this.lblIn2.Visible = true;
                this.lblOut2.Visible = true;
                this.lblDur2.Visible = true;
            };
            if (this.m_NumCols > 2)
            {
                this.lblIn3.Visible = true;
                this.lblOut3.Visible = true;
                this.lblDur3.Visible = true;
            };


            // DateTime.Parse uses the current culture and throws FormatException if the bound text
            // is empty or is not a date.
            DateTime timeIn = DateTime.Parse(txtTimeIn.Text);
            this.txtTimeIn.Text = timeIn.ToString("yyyy-MM-dd HH:mm");
            DateTime timeOut = DateTime.Parse(txtTimeOut.Text);
            this.txtTimeOut.Text = timeOut.ToString("yyyy-MM-dd HH:mm");
            // If time-out comes before time-in, the span is negative and lowers every total.
            TimeSpan ts = timeOut.Subtract(timeIn);
            // Example: in at 08:30 and out at 17:15 gives 8.75 hours, shown as "8.75". "0.00"
            // rounds to two decimals.
            this.txtDuration.Text = ts.TotalHours.ToString("0.00");

            m_TotalHours += ts;
            m_TotalWeekHours += ts;
            m_TotalMonthHours += ts;
        }

        private void PageFooter_Format(object sender, System.EventArgs eArgs)
        {
            // The total is never reset in this class, so each page footer shows the hours of all
            // rows formatted up to that point, a running figure and not a per-page sum.
            lblTotalHours.Text = m_TotalHours.TotalHours.ToString("0.00");
            // Prints the current date in the culture's short date format.
            this.lblDatebot.Text = DateTime.Now.ToShortDateString();
        }

        private void GroupHeaderMonth_Format(object sender, System.EventArgs eArgs)
        {
            // The label arrives holding a bound date value, which is parsed twice: once for the
            // full month name and once for the four-digit year. A March value becomes "March"
            // followed by a space and its year. Text that is not a date throws FormatException.
            this.lblMonthHeader.Text = DateTime.Parse(this.lblMonthHeader.Text).ToString("MMMM") + " " + DateTime.Parse(this.lblMonthHeader.Text).ToString("yyyy");
        }

        private void GroupHeaderWeek_Format(object sender, System.EventArgs eArgs)
        {
            // Replaces the raw week value with the culture's short date form. This also throws if
            // the text does not parse.
            this.lblWeekHeader.Text = DateTime.Parse(this.lblWeekHeader.Text).ToShortDateString();
        }

        private void PageHeader_Format(object sender, System.EventArgs eArgs)
        {
            // On pages after the first, the column count is cleared and the column 2 and 3
            // headings are hidden, so the next Detail_Format recomputes them from the rows still
            // remaining. The first page keeps whatever state the layout and the detail handler
            // set.
            if (this.PageNumber > 1)
            {
                this.m_NumCols = 0;
                this.lblIn3.Visible = false;
                this.lblOut3.Visible = false;
                this.lblDur3.Visible = false; ;
                this.lblIn2.Visible = false;
                this.lblOut2.Visible = false;
                this.lblDur2.Visible = false;
            };
        }
    }
    /// <summary>
    /// Each member is a distinct power of two, so sections can be combined with bitwise OR and
    /// tested with &amp; or HasFlag. The underlying type is long because the last two values,
    /// 2147483648 and 4294967296, exceed int.MaxValue.
    /// </summary>
    [Flags]
    public enum EmployeeProfileReportSectionEnum : long
    {
        WorkInfo = 1,
        HomeInfo = 2,
        PersonalInfoAndImmigration = 4,
        OrganizationalInfo = 8,
        SecurityInfo = 16,
        PayStepInfo = 32,
        ScheduleReviews = 64,
        CustomFields = 128,
        EducationHistory = 256,
        Certifications = 512,
        TestResults = 1024,
        TrainingHistory = 2048,
        Unions = 4096,
        Skills = 8192,
        SuccessionPlanning = 16384,
        ScheduledLeaveSummaryByMonth = 32768,
        ScheduledLeaveSummaryByYear = 65536,
        ScheduledLeaveDetail = 131072,
        ExitChecklist = 262144,
        PositionHistory = 524288,
        StatusHistory = 1048576,
        CompensationHistory = 2097152,
        CommunicationHistory = 4194304,
        PerformanceReviews = 8388608,
        TimecardSummaryByMonth = 16777216,
        TimecardSummaryByYear = 33554432,
        TimecardDetail = 67108864,
        PayrollSummaryByMonth = 134217728,
        PayrollSummaryByYear = 268435456,
        PayrollDetail = 536870912,
        PastLeaveSummaryByMonth = 1073741824,
        PastLeaveSummaryByYear = 2147483648,
        LeaveHistory = 4294967296
    }

    /// <summary>
    /// Members take the default values 0, 1 and 2 in declaration order, so inserting or reordering
    /// members changes any stored numeric value.
    /// </summary>
    public enum HistoryRadioEnum
    {
        All,
        StandardRange,
        CustomPeriod
    }
    /// <summary>
    /// Values run from 0 to 6 in declaration order. All and Active sit among the grouping choices
    /// and carry no flag semantics.
    /// </summary>
    public enum SelectedFilterEnum
    {
        Department,
        Location,
        Manager,
        Division,
        All,
        Active,
        Shift
    }
}
