/*
 * Fills in and runs a timecard summary with up to fourteen columns. Its column headings and data
 * bindings depend on the chosen grouping: by day, by week, by payroll period or by month. The
 * constructor loads the layout and binds each control field by its position in its section, and
 * Run is called after that with the data table and start date. Run writes the heading texts,
 * points each detail text box at a column name such as Day3 or WW3, and then hands the table to
 * the report engine. While the report renders, the detail and page-footer format handlers shade
 * alternate rows, and Detail.BackColor is the only state they share.
 */
namespace ZenlaBex
{
	public class TimecardSummaryFiltered : DataDynamics.ActiveReports.ActiveReport
	{
		/// <summary>
		/// InitializeReport runs first, so by the time InitReportHeaders receives this report its
		/// layout is loaded and every section and control field is bound.
		/// </summary>
		public TimecardSummaryFiltered()
		{
			InitializeReport();
			TorvaTor.rptMatrix.InitReportHeaders(this, null, true);
		}

		#region ActiveReports Designer generated code
        /// <summary>
        /// Every control field below starts null and is filled only in InitializeReport, which
        /// takes each from its section's Controls collection by index; the order of these
        /// declarations mirrors those indexes.
        /// </summary>
        private DataDynamics.ActiveReports.ReportHeader ReportHeader = null;
        private DataDynamics.ActiveReports.Label lblReportHeader = null;
        private DataDynamics.ActiveReports.PageHeader PageHeader = null;
		private DataDynamics.ActiveReports.Label lblCol1b = null;
		private DataDynamics.ActiveReports.Label lblEmployee = null;
		private DataDynamics.ActiveReports.Label lblCol1 = null;
		private DataDynamics.ActiveReports.Label lblCol2 = null;
		private DataDynamics.ActiveReports.Label lblCol2b = null;
		private DataDynamics.ActiveReports.Label lblCol3 = null;
		private DataDynamics.ActiveReports.Label lblCol3b = null;
		private DataDynamics.ActiveReports.Label lblCol4 = null;
		private DataDynamics.ActiveReports.Label lblCol4b = null;
		private DataDynamics.ActiveReports.Label lblCol5 = null;
		private DataDynamics.ActiveReports.Label lblCol5b = null;
		private DataDynamics.ActiveReports.Label lblCol6 = null;
		private DataDynamics.ActiveReports.Label lblCol6b = null;
		private DataDynamics.ActiveReports.Label lblCol7 = null;
		private DataDynamics.ActiveReports.Label lblCol7b = null;
		private DataDynamics.ActiveReports.Label lblCol8 = null;
		private DataDynamics.ActiveReports.Label lblCol8b = null;
		private DataDynamics.ActiveReports.Label lblCol9 = null;
		private DataDynamics.ActiveReports.Label lblCol9b = null;
		private DataDynamics.ActiveReports.Label lblCol10 = null;
		private DataDynamics.ActiveReports.Label lblCol10b = null;
		private DataDynamics.ActiveReports.Label lblCol11 = null;
		private DataDynamics.ActiveReports.Label lblCol11b = null;
		private DataDynamics.ActiveReports.Label lblCol12 = null;
		private DataDynamics.ActiveReports.Label lblCol12b = null;
		private DataDynamics.ActiveReports.Label lblCol13 = null;
		private DataDynamics.ActiveReports.Label lblCol13b = null;
		private DataDynamics.ActiveReports.Label lblCol14 = null;
		private DataDynamics.ActiveReports.Label lblCol14b = null;
        private DataDynamics.ActiveReports.Label lblStarting = null; 
        private DataDynamics.ActiveReports.Label lblPayroll = null;
        private DataDynamics.ActiveReports.Line Line1 = null;
        private DataDynamics.ActiveReports.Detail Detail = null;
		private DataDynamics.ActiveReports.TextBox txtEmployee = null;
		private DataDynamics.ActiveReports.TextBox txtCol1 = null;
		private DataDynamics.ActiveReports.TextBox txtCol2 = null;
		private DataDynamics.ActiveReports.TextBox txtCol3 = null;
		private DataDynamics.ActiveReports.TextBox txtCol4 = null;
		private DataDynamics.ActiveReports.TextBox txtCol5 = null;
		private DataDynamics.ActiveReports.TextBox txtCol6 = null;
		private DataDynamics.ActiveReports.TextBox txtCol7 = null;
		private DataDynamics.ActiveReports.TextBox txtCol8 = null;
		private DataDynamics.ActiveReports.TextBox txtCol9 = null;
		private DataDynamics.ActiveReports.TextBox txtCol10 = null;
		private DataDynamics.ActiveReports.TextBox txtCol11 = null;
		private DataDynamics.ActiveReports.TextBox txtCol12 = null;
		private DataDynamics.ActiveReports.TextBox txtCol13 = null;
		private DataDynamics.ActiveReports.TextBox txtCol14 = null;
		private DataDynamics.ActiveReports.TextBox txtType = null;
        private DataDynamics.ActiveReports.PageFooter PageFooter = null;
		private DataDynamics.ActiveReports.Label lblDatebot = null;
        private DataDynamics.ActiveReports.TextBox txtPageNumber = null;
		private DataDynamics.ActiveReports.Label Label3 = null;
        private DataDynamics.ActiveReports.Label Label4 = null;
        private DataDynamics.ActiveReports.TextBox TextBox2 = null;
        private DataDynamics.ActiveReports.ReportFooter ReportFooter = null;

		/// <summary>
		/// Runs each time the page footer is formatted. It stamps the footer with today's date in
		/// the current culture's short date pattern. It also sets the detail colour back to
		/// LightGray, so Detail_Format's toggle starts from the same colour on the following page
		/// and the first row formatted after the reset turns Transparent.
		/// </summary>
		private void PageFooter_Format(object sender, System.EventArgs eArgs)
		{
            this.lblDatebot.Text = System.DateTime.Now.ToShortDateString(); 
            this.Detail.BackColor = System.Drawing.Color.LightGray;
		}

		/// <summary>
		/// Alternates row shading by flipping Detail.BackColor on every detail format: LightGray
		/// becomes Transparent, and any other colour becomes LightGray. The section's own colour is
		/// the only state, so each row's shade depends on the row before it and on
		/// PageFooter_Format's reset; after a reset the rows come out Transparent, LightGray,
		/// Transparent and so on.
		/// </summary>
		private void Detail_Format(object sender, System.EventArgs eArgs)
		{
            if (this.Detail.BackColor == System.Drawing.Color.LightGray)
            {
                this.Detail.BackColor = System.Drawing.Color.Transparent;
            }
            else
            {
                this.Detail.BackColor = System.Drawing.Color.LightGray;
            }
		}

		/// <summary>
		/// Loads the embedded layout, binds every section and control field, and hooks the two
		/// format handlers; the constructor calls it before anything else touches the fields.
		/// </summary>
		public void InitializeReport()
		{
			// The layout is read from the resource named here alongside this type, so this name
			// has to stay in step with the resource name of the .rpx file.
			this.LoadLayout(this.GetType(), "ZenlaBex.TimecardSummaryFiltered.rpx");
            // Sections are looked up by name, so each of these names has to match a section
            // defined in the layout.
            this.ReportHeader = ((DataDynamics.ActiveReports.ReportHeader)(this.Sections["ReportHeader"]));
            this.PageHeader = ((DataDynamics.ActiveReports.PageHeader)(this.Sections["PageHeader"]));
            this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
            this.PageFooter = ((DataDynamics.ActiveReports.PageFooter)(this.Sections["PageFooter"]));
            this.ReportFooter = ((DataDynamics.ActiveReports.ReportFooter)(this.Sections["ReportFooter"]));
            // Controls are taken by position, not by name. Reordering, adding or removing a
            // control in a section of the layout shifts these indexes, which either fails the cast
            // with InvalidCastException or quietly binds a field to a different control of the
            // same type.
            this.lblReportHeader = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[0]));
            this.lblCol1b = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[0]));
            this.lblEmployee = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[1]));
            this.lblCol1 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[2]));
            this.lblCol2 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[3]));
            this.lblCol2b = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[4]));
            this.lblCol3 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[5]));
            this.lblCol3b = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[6]));
            this.lblCol4 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[7]));
            this.lblCol4b = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[8]));
            this.lblCol5 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[9]));
            this.lblCol5b = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[10]));
            this.lblCol6 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[11]));
            this.lblCol6b = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[12]));
            this.lblCol7 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[13]));
            this.lblCol7b = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[14]));
            this.lblCol8 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[15]));
            this.lblCol8b = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[16]));
            this.lblCol9 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[17]));
            this.lblCol9b = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[18]));
            this.lblCol10 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[19]));
            this.lblCol10b = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[20]));
            this.lblCol11 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[21]));
            this.lblCol11b = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[22]));
            this.lblCol12 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[23]));
            this.lblCol12b = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[24]));
            this.lblCol13 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[25]));
            this.lblCol13b = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[26]));
            this.lblCol14 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[27]));
            this.lblCol14b = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[28]));
            this.lblStarting = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[29]));
            this.lblPayroll = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[30]));
            // Index 31 is the last page-header control bound here, and it is cast to Line, so the
            // layout must hold a line at that position.
            this.Line1 = ((DataDynamics.ActiveReports.Line)(this.PageHeader.Controls[31]));
            // In the detail section, index 0 is the employee box, indexes 1 to 14 are the data
            // columns in order, and index 15 is the type box whose width Run may add to the
            // employee box.
            this.txtEmployee = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[0]));
            this.txtCol1 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[1]));
            this.txtCol2 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[2]));
            this.txtCol3 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[3]));
            this.txtCol4 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[4]));
            this.txtCol5 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[5]));
            this.txtCol6 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[6]));
            this.txtCol7 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[7]));
            this.txtCol8 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[8]));
            this.txtCol9 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[9]));
            this.txtCol10 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[10]));
            this.txtCol11 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[11]));
            this.txtCol12 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[12]));
            this.txtCol13 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[13]));
            this.txtCol14 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[14]));
            this.txtType = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[15]));
            // Of these page-footer controls, only lblDatebot is written by this class, in
            // PageFooter_Format.
            this.lblDatebot = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[0]));
            this.txtPageNumber = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[1]));
            this.Label3 = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[2]));
            this.Label4 = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[3]));
            this.TextBox2 = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[4]));
            // The handlers are attached last, after every field they read has been bound.
            this.PageFooter.Format += new System.EventHandler(this.PageFooter_Format);
            this.Detail.Format += new System.EventHandler(this.Detail_Format);
		}
		#endregion

        /// <summary>
        /// Moves wk on by one week and writes the new date back through the reference, so
        /// successive calls walk forward from the same starting date. It returns a week number
        /// computed from the new date's day of year.
        /// </summary>
        private string IncrementWk(ref System.DateTime wk)
        {
            wk = wk.AddDays(7);
            // Integer division puts days 1 to 7 in week 2, days 8 to 14 in week 3 and day 15 in
            // week 4; for example, day 8 gives (8 + 13) / 7 = 3 and day 15 gives 28 / 7 = 4. Only
            // the day of year is used, so after the year changes the numbers restart from 2.
            return ((wk.DayOfYear +13) / 7).ToString();
        }

        /// <summary>
        /// Configures the columns for the chosen grouping and then renders the report from table.
        /// showType decides whether the employee box is widened over the type box, ReportHeader is
        /// the title text, and startDate anchors the first column in every mode. workWeek is used
        /// only for the first week heading. The data fields bound below name columns of table for
        /// the chosen mode, such as Day0 to Day13 or Month0 to Month11.
        /// </summary>
        public void Run(QuaroTo.Global global, bool showType, string ReportHeader,  System.Data.DataTable table, System.DateTime startDate, WellaRia.TimecardReportColumnGroupByEnum ReportType,
            int workWeek, int workWeekYear)
        {
            // The title ends with the enum member's name; for example, a ReportHeader of Hours
            // with Week gives "Hours, Grouped by Week".
            this.lblReportHeader.Text = ReportHeader + ", Grouped by " + ReportType.ToString();
            // Without a type column, the employee box grows by the type box's width; the type box
            // itself is not hidden here.
            if (!showType)
            {
                this.txtEmployee.Width += this.txtType.Width;
            }

            // Both date formats come from WelleFen.NullableDate: ShortDate is used for single full
            // dates, and MonthDay, in its Long form, for the middle week headings.
            string ShortDate = WelleFen.NullableDate.GetShortDateYYFormatString();
            string MonthDay = WelleFen.NullableDate.GetMonthDayFormatString(WelleFen.MonthDayFormatEnum.Long);

            // Day mode uses fourteen consecutive calendar days starting at startDate, one per
            // column, with each lower heading in the ShortDate format. Only the lower headings are
            // set, so the upper ones keep the layout's text.
            if (ReportType == WellaRia.TimecardReportColumnGroupByEnum.Day)
            {
                this.lblCol1b.Text = startDate.ToString(ShortDate);
                this.lblCol2b.Text = startDate.AddDays(1).ToString(ShortDate);
                this.lblCol3b.Text = startDate.AddDays(2).ToString(ShortDate);
                this.lblCol4b.Text = startDate.AddDays(3).ToString(ShortDate);
                this.lblCol5b.Text = startDate.AddDays(4).ToString(ShortDate);
                this.lblCol6b.Text = startDate.AddDays(5).ToString(ShortDate);
                this.lblCol7b.Text = startDate.AddDays(6).ToString(ShortDate);
                this.lblCol8b.Text = startDate.AddDays(7).ToString(ShortDate);
                this.lblCol9b.Text = startDate.AddDays(8).ToString(ShortDate);
                this.lblCol10b.Text = startDate.AddDays(9).ToString(ShortDate);
                this.lblCol11b.Text = startDate.AddDays(10).ToString(ShortDate);
                this.lblCol12b.Text = startDate.AddDays(11).ToString(ShortDate);
                this.lblCol13b.Text = startDate.AddDays(12).ToString(ShortDate);
                this.lblCol14b.Text = startDate.AddDays(13).ToString(ShortDate);
                // Column n is bound to field Day(n-1), so txtCol1 shows Day0, the value for
                // startDate itself, and txtCol14 shows Day13, which is startDate plus 13 days.
                this.txtCol1.DataField = "Day0";
                this.txtCol2.DataField = "Day1";
                this.txtCol3.DataField = "Day2";
                this.txtCol4.DataField = "Day3";
                this.txtCol5.DataField = "Day4";
                this.txtCol6.DataField = "Day5";
                this.txtCol7.DataField = "Day6";
                this.txtCol8.DataField = "Day7";
                this.txtCol9.DataField = "Day8";
                this.txtCol10.DataField = "Day9";
                this.txtCol11.DataField = "Day10";
                this.txtCol12.DataField = "Day11";
                this.txtCol13.DataField = "Day12";
                this.txtCol14.DataField = "Day13";
            }
            else if (ReportType == WellaRia.TimecardReportColumnGroupByEnum.Week)
            {
                // Week mode: dt1 fixes the first column's date for the lower headings, while wk is
                // the cursor that IncrementWk advances one week per call, leaving dt1 untouched.
                System.DateTime dt1 = startDate;
                System.DateTime wk = dt1;
                // lblStarting is made visible only in week and payroll modes; other modes leave
                // the layout's setting.
                this.lblStarting.Visible = true;
                // The first week number is used as passed in, and the other thirteen are computed
                // from dates. For example, a startDate on day 29 gives WW 7 for the second column,
                // because wk is then day 36 and (36 + 13) / 7 = 7.
                this.lblCol1.Text = "WW " + workWeek.ToString();
                // Each call shifts wk by seven more days before numbering it, so the fourteenth
                // heading is numbered from startDate plus 91 days.
                this.lblCol2.Text = "WW " + this.IncrementWk(ref wk);
                this.lblCol3.Text = "WW " + this.IncrementWk(ref wk);
                this.lblCol4.Text = "WW " + this.IncrementWk(ref wk);
                this.lblCol5.Text = "WW " + this.IncrementWk(ref wk);
                this.lblCol6.Text = "WW " + this.IncrementWk(ref wk);
                this.lblCol7.Text = "WW " + this.IncrementWk(ref wk);
                this.lblCol8.Text = "WW " + this.IncrementWk(ref wk);
                this.lblCol9.Text = "WW " + this.IncrementWk(ref wk);
                this.lblCol10.Text = "WW " + this.IncrementWk(ref wk);
                this.lblCol11.Text = "WW " + this.IncrementWk(ref wk);
                this.lblCol12.Text = "WW " + this.IncrementWk(ref wk);
                this.lblCol13.Text = "WW " + this.IncrementWk(ref wk);
                this.lblCol14.Text = "WW " + this.IncrementWk(ref wk);
                // Each lower heading is its column's start date, startDate plus 7 × (n - 1) days.
                // The first and last use ShortDate, and the twelve between them use MonthDay.
                this.lblCol1b.Text = dt1.ToString(ShortDate);
                this.lblCol2b.Text = dt1.AddDays(7).ToString(MonthDay);
                this.lblCol3b.Text = dt1.AddDays(14).ToString(MonthDay);
                this.lblCol4b.Text = dt1.AddDays(21).ToString(MonthDay);
                this.lblCol5b.Text = dt1.AddDays(28).ToString(MonthDay);
                this.lblCol6b.Text = dt1.AddDays(35).ToString(MonthDay);
                this.lblCol7b.Text = dt1.AddDays(42).ToString(MonthDay);
                this.lblCol8b.Text = dt1.AddDays(49).ToString(MonthDay);
                this.lblCol9b.Text = dt1.AddDays(56).ToString(MonthDay);
                this.lblCol10b.Text = dt1.AddDays(63).ToString(MonthDay);
                this.lblCol11b.Text = dt1.AddDays(70).ToString(MonthDay);
                this.lblCol12b.Text = dt1.AddDays(77).ToString(MonthDay);
                this.lblCol13b.Text = dt1.AddDays(84).ToString(MonthDay);
                this.lblCol14b.Text = dt1.AddDays(91).ToString(ShortDate);
                // The data columns bind WW0 to WW13 in the same order as the headings.
                this.txtCol1.DataField = "WW0";
                this.txtCol2.DataField = "WW1";
                this.txtCol3.DataField = "WW2";
                this.txtCol4.DataField = "WW3";
                this.txtCol5.DataField = "WW4";
                this.txtCol6.DataField = "WW5";
                this.txtCol7.DataField = "WW6";
                this.txtCol8.DataField = "WW7";
                this.txtCol9.DataField = "WW8";
                this.txtCol10.DataField = "WW9";
                this.txtCol11.DataField = "WW10";
                this.txtCol12.DataField = "WW11";
                this.txtCol13.DataField = "WW12";
                this.txtCol14.DataField = "WW13";
            }
            else if (ReportType == WellaRia.TimecardReportColumnGroupByEnum.Payroll)
            {
                // Payroll mode: the headings are dates read from the database, and both the
                // payroll label and the starting label are shown.
                this.lblPayroll.Visible = true;
                this.lblStarting.Visible = true;

                // The connection is opened before the try, so it is disposed in finally whether or
                // not the query succeeds, and before any heading is written.
                System.Data.SqlClient.SqlConnection conn = global.OpenConnection();
                System.DateTime[] payroll;
                try
                {
                    // The query result is reduced to an array of dates. The code below reads
                    // indexes 0 to 13, so the array needs at least fourteen entries or it throws
                    // IndexOutOfRangeException.
                    payroll = WellaRia.Company.SelectPayrollRanges(conn, startDate, 0, 13).ToStartArray();
                }
                finally
                {
                    // The null check keeps a null connection from OpenConnection from raising
                    // NullReferenceException here.
                    if (conn != null)
                    {
                        conn.Dispose();
                    }
                }
                // Entry n of the array heads column n + 1, in array order, all in the ShortDate
                // format.
                this.lblCol1b.Text = payroll[0].ToString(ShortDate);
                this.lblCol2b.Text = payroll[1].ToString(ShortDate);
                this.lblCol3b.Text = payroll[2].ToString(ShortDate);
                this.lblCol4b.Text = payroll[3].ToString(ShortDate);
                this.lblCol5b.Text = payroll[4].ToString(ShortDate);
                this.lblCol6b.Text = payroll[5].ToString(ShortDate);
                this.lblCol7b.Text = payroll[6].ToString(ShortDate);
                this.lblCol8b.Text = payroll[7].ToString(ShortDate);
                this.lblCol9b.Text = payroll[8].ToString(ShortDate);
                this.lblCol10b.Text = payroll[9].ToString(ShortDate);
                this.lblCol11b.Text = payroll[10].ToString(ShortDate);
                this.lblCol12b.Text = payroll[11].ToString(ShortDate);
                this.lblCol13b.Text = payroll[12].ToString(ShortDate);
                this.lblCol14b.Text = payroll[13].ToString(ShortDate);
                // The data fields Payroll0 to Payroll13 line up with payroll[0] to payroll[13].
                this.txtCol1.DataField = "Payroll0";
                this.txtCol2.DataField = "Payroll1";
                this.txtCol3.DataField = "Payroll2";
                this.txtCol4.DataField = "Payroll3";
                this.txtCol5.DataField = "Payroll4";
                this.txtCol6.DataField = "Payroll5";
                this.txtCol7.DataField = "Payroll6";
                this.txtCol8.DataField = "Payroll7";
                this.txtCol9.DataField = "Payroll8";
                this.txtCol10.DataField = "Payroll9";
                this.txtCol11.DataField = "Payroll10";
                this.txtCol12.DataField = "Payroll11";
                this.txtCol13.DataField = "Payroll12";
                this.txtCol14.DataField = "Payroll13";
            }
            else if (ReportType == WellaRia.TimecardReportColumnGroupByEnum.Month)
            {
                // Month mode fills only twelve columns, so columns 13 and 14 keep their headings
                // and data fields from the layout. AddMonths clamps the day when the target month
                // is shorter; for example, a start on the 31st becomes the 28th or 29th for
                // February. That doesn't affect the "MMM yy" text, which shows only the month and
                // a two-digit year.
                this.lblCol1b.Text = startDate.ToString("MMM yy");
                this.lblCol2b.Text = startDate.AddMonths(1).ToString("MMM yy");
                this.lblCol3b.Text = startDate.AddMonths(2).ToString("MMM yy");
                this.lblCol4b.Text = startDate.AddMonths(3).ToString("MMM yy");
                this.lblCol5b.Text = startDate.AddMonths(4).ToString("MMM yy");
                this.lblCol6b.Text = startDate.AddMonths(5).ToString("MMM yy");
                this.lblCol7b.Text = startDate.AddMonths(6).ToString("MMM yy");
                this.lblCol8b.Text = startDate.AddMonths(7).ToString("MMM yy");
                this.lblCol9b.Text = startDate.AddMonths(8).ToString("MMM yy");
                this.lblCol10b.Text = startDate.AddMonths(9).ToString("MMM yy");
                this.lblCol11b.Text = startDate.AddMonths(10).ToString("MMM yy");
                this.lblCol12b.Text = startDate.AddMonths(11).ToString("MMM yy");
                // Month0 is the month of startDate, and Month11 is eleven months later.
                this.txtCol1.DataField = "Month0";
                this.txtCol2.DataField = "Month1";
                this.txtCol3.DataField = "Month2";
                this.txtCol4.DataField = "Month3";
                this.txtCol5.DataField = "Month4";
                this.txtCol6.DataField = "Month5";
                this.txtCol7.DataField = "Month6";
                this.txtCol8.DataField = "Month7";
                this.txtCol9.DataField = "Month8";
                this.txtCol10.DataField = "Month9";
                this.txtCol11.DataField = "Month10";
                this.txtCol12.DataField = "Month11";
            }
            // Every heading and data field is set before the data source is attached and rendering
            // starts, because rendering reads them. For any other grouping value none of the
            // branches runs, and the report renders with the layout's headings and bindings.
            this.DataSource = table;
            // This calls the base class's parameterless Run, not this overload, so it doesn't
            // recurse; the engine then formats each row, firing Detail_Format and
            // PageFooter_Format.
            this.Run();
        }
	}
}
