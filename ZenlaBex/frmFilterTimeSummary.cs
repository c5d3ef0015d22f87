/*
 * Lets the user pick a row grouping and the time, pending and leave categories for a timecard
 * summary, then builds and shows that report. ShowDialog loads time and leave types, restores the
 * saved choices from the user's TimeSummaryFilterSettings and opens the base filter dialog.
 * OpenReport writes the choices back into those same settings, builds a subtitle, and passes Work
 * to a busy-message dialog; Work fills m_oTable from the database. Servers below version 95 get
 * the older TimecardSummaryFiltered report. Newer servers get a matrix report, where
 * RunTimecardPivotTable must set m_tCaptions before Layout calls back into LayoutColumns, which
 * fills m_oLabels for the second header row.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using DataDynamics.ActiveReports;
using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;
using GalneTec;
using TorvaTor;

namespace ZenlaBex
{
    public class frmFilterTimeSummary : frmFilterAdvancedGroupBy
    {
        private Button btnUncheckAll;
        private Button btnCheckAll;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private ComboBox cboRow;
        protected CheckedListBox clbCategories;

        /// <summary>
        /// Filled by Work and read by OpenReport and RunTimecardPivotTable; one row per row group,
        /// with columns RowText and C0 upward.
        /// </summary>
        private DataTable m_oTable;
        /// <summary>
        /// Index 0 is the caption of the row-grouping column; each later entry captions one data
        /// column, so its length minus one sets how many Cn columns LayoutColumns adds.
        /// </summary>
        private string[] m_tCaptions;
        /// <summary>
        /// Second header row, one entry per data column; stays null for Month and Payroll, and then
        /// no second row is drawn.
        /// </summary>
        private string[] m_tCaptions2;
        /// <summary>
        /// Set by LayoutColumns while the report lays out; each label positions the matching entry
        /// of m_tCaptions2.
        /// </summary>
        private DataDynamics.ActiveReports.Label[] m_oLabels;
        /// <summary>
        /// Only the version 95 query sets this; it reports whether every selected employee's time
        /// could be read.
        /// </summary>
        private bool m_fAuthorized = true;

        public frmFilterTimeSummary()
        {
            InitializeComponent();
        }

        #region Public Methods

        /// <summary>
        /// Loads the type lists on a connection that is closed before any control is filled,
        /// restores the saved choices, then opens the base dialog with the saved criteria and
        /// selection.
        /// </summary>
        public void ShowDialog(IWin32Window owner, Global global)
        {
            LeaveTypeSelect[] loLeaveTypeSelects;
            TimeTypeX[] loTimeTypes;
            using (SqlConnection loConnection = global.OpenConnection())
            {
                loLeaveTypeSelects = LeaveTypes.List(loConnection, TriState.Null);
                loTimeTypes = TimeTypes.List(loConnection);
            }

            TimeSummaryFilterSettings oSettings = global.UserSettings.TimeSummaryFilterSettings;

            //Init Rows
            bool row_found = false;
            // Adds one combo item per enum value and selects the one matching the saved GroupBy;
            // if none matches, the first item is selected.
            foreach (TimecardReportRowGroupByEnum field in Enum.GetValues(typeof(TimecardReportRowGroupByEnum)))
            {
                int ind = cboRow.Items.Add(field);
                if (field == oSettings.GroupBy)
                {
                    cboRow.SelectedIndex = ind;
                    row_found = true;
                }
            }
            if (!row_found)
                cboRow.SelectedIndex = 0;

            // Init Categories
            clbCategories.Items.Clear();
            // TypeID acts as a bit flag: a type starts checked when its bit is set in the saved
            // mask.
            foreach (TimeTypeX oItem in loTimeTypes)
                clbCategories.Items.Add(oItem, (oSettings.TimeTypeMask & oItem.TypeID) != 0);
            // The only string item in the list; OpenReport recognizes it with "item is string" and
            // maps it to IncludePendingTime.
            clbCategories.Items.Add("Pending Time", oSettings.IncludePendingTime);
            foreach (LeaveTypeX oItem in loLeaveTypeSelects)
                clbCategories.Items.Add(oItem, (oSettings.LeaveTypeMask & oItem.TypeID) != 0);

            ShowDialog(owner, global, oSettings.Criteria, oSettings.Selection);
        }

        #endregion

        #region Event Handlers

        private void btnCheckAll_Click(object sender, EventArgs e)
        {
            SetAll(true);
        }

        private void btnUncheckAll_Click(object sender, EventArgs e)
        {
            SetAll(false);
        }

        #endregion

        #region Functions

        /// <summary>
        /// Checks or unchecks every category, pending time included.
        /// </summary>
        private void SetAll(bool val)
        {
            for (int i = 0; i < clbCategories.Items.Count; i++)
                clbCategories.SetItemChecked(i, val);
        }

        /// <summary>
        /// Writes the dialog's choices into the user's saved settings, fetches the data through
        /// Work, then picks the report by server version.
        /// </summary>
        protected override void OpenReport()
        {
            TimeSummaryFilterSettings loSettings = m_oGlobal.UserSettings.TimeSummaryFilterSettings;
            // Masks and the pending flag are cleared first so only the items checked now end up
            // set.
            loSettings.LeaveTypeMask = 0;
            loSettings.TimeTypeMask = 0;
            loSettings.IncludePendingTime = false;
            loSettings.GroupBy = (TimecardReportRowGroupByEnum)this.cboRow.SelectedItem;
            loSettings.Selection = ctlGroup.GetSelection();

            int version;
            using (SqlConnection connection = m_oGlobal.OpenConnection())
                version = Company.GetServerVersion(connection);

            // set title
            string category;

            // If a single pay period, expand to the days of that period.
            if (loSettings.Selection.GroupBy == TimecardReportColumnRadioEnum.DayPayroll)
            {
                // A single pay period is turned into a start date and a day count; a period from
                // the 1st to the 14th gives 13 whole days plus one, so Days is 14.
                DateTime startDate, endDate;
                using (SqlConnection connection = m_oGlobal.OpenConnection())
                    Company.GetPayrollPeriod(connection, loSettings.Selection.Date, out startDate, out endDate);
                loSettings.Selection.Date = startDate;
                loSettings.Selection.Days = (int)endDate.Subtract(startDate).TotalDays + 1;
            }

            // Copy the criteria
            m_oCriteria.CopyTo(loSettings.Criteria);

            #region Compute Version-Compatible Timecard Table
            // Summarize for hours worked and leave
            LeaveTypeX leaveType;
            TimeTypeX timeType;
            category = "";
            bool includeTime = false;
            bool includeLeave = false;
            // Each checked item adds its bit to its mask and its name to a comma-prefixed list,
            // such as ",Regular,Pending".
            foreach (object item in clbCategories.CheckedItems)
            {
                leaveType = item as LeaveTypeX;
                if (leaveType != null)
                {
                    loSettings.LeaveTypeMask |= leaveType.TypeID;
                    category += "," + leaveType.Type;
                    includeLeave = true;
                }
                timeType = item as TimeTypeX;
                if (timeType != null)
                {
                    loSettings.TimeTypeMask |= timeType.TypeID;
                    category += "," + timeType.Type;
                    includeTime = true;
                }
                if (item is string)
                {
                    loSettings.IncludePendingTime = true;
                    category += ",Pending";
                    includeTime = true;
                }
            }

            // Fewer than five checked items keep the list with its leading comma removed
            // ("Regular,Pending"); five or more collapse to a summary word. With nothing checked
            // the list is empty and no flag is set, so the exception is thrown.
            if (clbCategories.CheckedItems.Count < 5 && 
                category.Length > 1)
            {
                category = category.Substring(1);
            }
            else if (includeTime && includeLeave)
            {
                category = "Time and Leave";
            }
            else if (includeTime)
            {
                category = "Time";
            }
            else if (includeLeave)
            {
                category = "Leave";
            }
            else
            {
                throw new FriendlyException("You must select at least one time of time or leave.");
            }

            // GroupBy2 supplies the unit, giving for example "Hours of Time per Week".
            category = "Hours of " + category + " per " + loSettings.Selection.GroupBy2;

            // Get the data.
            using (frmBusyMessage dlg = new frmBusyMessage())
                dlg.ShowDialog(this, Work, "Adding timecards...");

            // Handles pending window messages after the busy dialog closes and before the report
            // is built.
            Application.DoEvents();
            #endregion

            // Run the report 
            if (version < 95)
            {
                // The older path has no permission flag, so an empty table always means no match.
                if (m_oTable.Rows.Count == 0)
                {
                    StandardMsgs.Inform("No timecards matched your criteria.", "Empty Report");
                    return;
                }

                TimecardSummaryFiltered report = new TimecardSummaryFiltered();
                frmReportViewer viewer = new frmReportViewer();

                report.Run(m_oGlobal, 
                    false, 
                    "Timecard Summary", 
                    m_oTable, 
                    loSettings.Selection.Date, 
                    loSettings.Selection.GroupBy2, 
                    loSettings.Selection.WorkWeek, 
                    loSettings.Selection.WorkWeekYear);

                // The viewer is shown under the MDI parent of this dialog's owner, found before
                // the dialog closes.
                Form parent = WindowUtilities.GetMDIParent(this.Owner);

                this.Close();

                viewer.Show(parent, m_oGlobal, report);
            }
            else
            {
                // An empty table on version 95 or later may come from missing permissions rather
                // than missing data, so m_fAuthorized picks the message.
                if (m_oTable.Rows.Count == 0)
                {
                    if (m_fAuthorized)
                        StandardMsgs.Inform("No timecards matched your criteria.", "Empty Report");
                    else
                        StandardMsgs.Inform("You lack permissions to read the selected timeacrd entries.", "Permission Denied");

                    return;
                }

                // Data is ready
                RunTimecardPivotTable(m_oGlobal, m_oTable, loSettings, m_fAuthorized, category);
            }
        }

        /// <summary>
        /// Builds the column captions and a computed Total column for the chosen column grouping,
        /// lays out and runs a matrix report, closes this dialog and shows the report.
        /// </summary>
        private void RunTimecardPivotTable(Global global,
            DataTable table,
            TimeSummaryFilterSettings settings,
            bool authorized,
            string subtitle)
        {
            #region Version 95
            // The first date column uses the short date with year, later ones month and day only,
            // so the year shows once.
            string shortDate = NullableDate.GetShortDateYYFormatString();
            string monthDay = NullableDate.GetMonthDayFormatString(WelleFen.MonthDayFormatEnum.MonthDayWithSpaceSeparator);
            DateTime date = settings.Selection.Date;
            switch (settings.Selection.GroupBy)
            {
                #region Monthly
                case TimecardReportColumnRadioEnum.Month:

                    // Twelve monthly columns starting at the selection date, totalled as C0
                    // through C11.
                    m_tCaptions = new string[]
                    {
                        settings.GroupBy.ToString(), 
                        date.ToString("MMM yy"), 
                        date.AddMonths(1).ToString("MMM yy"), 
                        date.AddMonths(2).ToString("MMM yy"), 
                        date.AddMonths(3).ToString("MMM yy"), 
                        date.AddMonths(4).ToString("MMM yy"), 
                        date.AddMonths(5).ToString("MMM yy"), 
                        date.AddMonths(6).ToString("MMM yy"), 
                        date.AddMonths(7).ToString("MMM yy"), 
                        date.AddMonths(8).ToString("MMM yy"), 
                        date.AddMonths(9).ToString("MMM yy"), 
                        date.AddMonths(10).ToString("MMM yy"), 
                        date.AddMonths(11).ToString("MMM yy")
                    };

                    // Add Total Column
                    table.Columns.Add("Total", typeof(Decimal), "C0+C1+C2+C3+C4+C5+C6+C7+C8+C9+C10+C11");

                    m_tCaptions2 = null;

                    break;
                #endregion

                #region Pay Periods
                case TimecardReportColumnRadioEnum.Payroll:

                    // Entries 0 through 15 of the returned start dates become the sixteen column
                    // captions.
                    DateTime[] oStartPayPeriods;
                    using (SqlConnection connection = global.OpenConnection())
                        oStartPayPeriods = Company.SelectPayrollRanges(connection, date, 0, 15).ToStartArray();

                    m_tCaptions = new string[]
                    {
                        settings.GroupBy.ToString(),
                        oStartPayPeriods[0].ToString(shortDate), 
                        oStartPayPeriods[1].ToString(monthDay), 
                        oStartPayPeriods[2].ToString(monthDay), 
                        oStartPayPeriods[3].ToString(monthDay), 
                        oStartPayPeriods[4].ToString(monthDay), 
                        oStartPayPeriods[5].ToString(monthDay), 
                        oStartPayPeriods[6].ToString(monthDay), 
                        oStartPayPeriods[7].ToString(monthDay), 
                        oStartPayPeriods[8].ToString(monthDay), 
                        oStartPayPeriods[9].ToString(monthDay), 
                        oStartPayPeriods[10].ToString(monthDay),
                        oStartPayPeriods[11].ToString(monthDay),
                        oStartPayPeriods[12].ToString(monthDay),
                        oStartPayPeriods[13].ToString(monthDay),
                        oStartPayPeriods[14].ToString(monthDay),
                        oStartPayPeriods[15].ToString(monthDay),
                    };

                    m_tCaptions2 = null;

                    // Add Total Column
                    table.Columns.Add("Total", typeof(Decimal), "C0+C1+C2+C3+C4+C5+C6+C7+C8+C9+C10+C11+C12+C13+C14+C15");

                    break;
                #endregion

                #region Weeks
                case TimecardReportColumnRadioEnum.Week:

                    // WWDate is a copy of the start date; each IncrementWk call moves it a week
                    // ahead and returns the number for that week.
                    int WorkWeek = settings.Selection.WorkWeek;
                    DateTime WWDate = date;

                    // Create column headers
                    m_tCaptions = new string[]
                    {
                        settings.GroupBy.ToString(), 
                        date.ToString(shortDate), 
                        date.AddDays(7).ToString(monthDay), 
                        date.AddDays(7*2).ToString(monthDay), 
                        date.AddDays(7*3).ToString(monthDay), 
                        date.AddDays(7*4).ToString(monthDay), 
                        date.AddDays(7*5).ToString(monthDay), 
                        date.AddDays(7*6).ToString(monthDay), 
                        date.AddDays(7*7).ToString(monthDay),
                        date.AddDays(7*8).ToString(monthDay),
                        date.AddDays(7*9).ToString(monthDay),
                        date.AddDays(7*10).ToString(monthDay),
                        date.AddDays(7*11).ToString(monthDay),
                        date.AddDays(7*12).ToString(monthDay),
                        date.AddDays(7*13).ToString(monthDay),
                        date.AddDays(7*14).ToString(monthDay),
                        date.AddDays(7*15).ToString(monthDay),
                    };

                    // Create secondary column headers
                    m_tCaptions2 = new string[]
                    {
                        "WW " + WorkWeek.ToString(), 
                        IncrementWk(ref WWDate), 
                        IncrementWk(ref WWDate), 
                        IncrementWk(ref WWDate), 
                        IncrementWk(ref WWDate), 
                        IncrementWk(ref WWDate), 
                        IncrementWk(ref WWDate), 
                        IncrementWk(ref WWDate), 
                        IncrementWk(ref WWDate), 
                        IncrementWk(ref WWDate), 
                        IncrementWk(ref WWDate), 
                        IncrementWk(ref WWDate),
                        IncrementWk(ref WWDate),
                        IncrementWk(ref WWDate),
                        IncrementWk(ref WWDate),
                        IncrementWk(ref WWDate),
                    };

                    // Add Total Column
                    table.Columns.Add("Total", typeof(Decimal), "C0+C1+C2+C3+C4+C5+C6+C7+C8+C9+C10+C11+C12+C13+C14+C15");

                    break;
                #endregion

                #region Days
                case TimecardReportColumnRadioEnum.DayWeek:
                    // Seven daily columns, with weekday names as the second header row.
                    m_tCaptions = new string[]
                    {
                        settings.GroupBy.ToString(), 
                        date.ToString(shortDate), 
                        date.AddDays(1).ToString(monthDay), 
                        date.AddDays(2).ToString(monthDay), 
                        date.AddDays(3).ToString(monthDay), 
                        date.AddDays(4).ToString(monthDay), 
                        date.AddDays(5).ToString(monthDay), 
                        date.AddDays(6).ToString(monthDay)
                    };

                    m_tCaptions2 = new string[]
                    {
                        date.ToString("ddd"),
                        date.AddDays(1).ToString("ddd"),
                        date.AddDays(2).ToString("ddd"),
                        date.AddDays(3).ToString("ddd"),
                        date.AddDays(4).ToString("ddd"),
                        date.AddDays(5).ToString("ddd"),
                        date.AddDays(6).ToString("ddd"),
                    };

                    // Add Total Column
                    table.Columns.Add("Total", typeof(Decimal), "C0+C1+C2+C3+C4+C5+C6");

                    break;
                #endregion

                #region unknow stuff
                default:
                    // Any grouping not listed above, DayPayroll included, gets one column per day.
                    // The loop stops at C15, so Days = 14 gives C0 through C13 and 15 captions,
                    // while Days = 30 still gives only 16 data columns.
                    ArrayList headers = new ArrayList();
                    ArrayList headers2 = new ArrayList();
                    headers.Add(settings.GroupBy.ToString());
                    headers.Add(date.ToString(shortDate));
                    headers2.Add(date.ToString("ddd"));

                    // Add Total Column
                    string query = "C0";
                    for (int i = 1; i < settings.Selection.Days && i <= 15; i++)
                    {
                        headers.Add(date.AddDays(i).ToString(shortDate));
                        headers2.Add(date.AddDays(i).ToString("ddd"));
                        query += "+C" + i.ToString();
                    }
                    m_tCaptions = (string[])headers.ToArray(typeof(string));
                    m_tCaptions2 = (string[])headers2.ToArray(typeof(string));

                    // Add Total Column
                    table.Columns.Add("Total", typeof(Decimal), query);

                    break;
                #endregion
            }

            // Summarize to PivotTable
            TorvaTor.rptMatrix report = new rptMatrix();

            // LayoutColumns is passed as the column callback, so m_tCaptions must already be set
            // here, and m_oLabels is ready only after this call returns.
            report.Layout(
                table.DefaultView, 
                "Timecard Summary for Each " + settings.GroupBy.ToString(), 
                subtitle, 
                WellaRia.LayoutColumnCollectionFlagEnum.PadColumnsToFitPage | WellaRia.LayoutColumnCollectionFlagEnum.Totals,
                LayoutColumns, 
                0);

            // Add second level of header
            if (m_tCaptions2 != null)
            {
                // Labels and m_tCaptions2 match one to one by index: Week has 16 of each, DayWeek
                // 7, and the default case one per day.
                int i = 0;
                foreach (DataDynamics.ActiveReports.Label oItem in m_oLabels)
                {
                    DataDynamics.ActiveReports.Label newLabel = new DataDynamics.ActiveReports.Label();
                    newLabel.Text = m_tCaptions2[i++];
                    newLabel.Top = 0;
                    newLabel.Left = oItem.Left;
                    newLabel.Alignment = oItem.Alignment;
                    newLabel.Width = oItem.Width;
                    newLabel.Height = .2f;
                    newLabel.WordWrap = false;
                    // The font is cloned so the new label does not share the Font object of the
                    // label it copies.
                    newLabel.Font = (Font)oItem.Font.Clone();
                    report.PageHeader2.Controls.Add(newLabel);
                }
            }

            report.Run();

            // Show the Viewer

            Form parent = WindowUtilities.GetMDIParent(this);

            this.Close(); // Close this dialog box.

            // Show the report
            frmReportViewer viewer = new frmReportViewer();
            viewer.Show(parent, m_oGlobal, report);

            // Shown after the viewer opens, so the report is still displayed when some rows were
            // held back.
            if (!authorized)
                StandardMsgs.Inform(this, "Some records were not shown because you lacked read permissions on some employees' time.", "Incomplete Report");
            #endregion
        }

        /// <summary>
        /// Moves wk ahead seven days and returns (DayOfYear + 13) / 7 as text; for DayOfYear 10
        /// that is 23 / 7 = 3.
        /// </summary>
        private string IncrementWk(ref DateTime wk)
        {
            wk = wk.AddDays(7);
            return ((wk.DayOfYear + 13) / 7).ToString();
        }

        /// <summary>
        /// Called by the report layout: adds RowText first, then one data column per caption after
        /// index 0, then Total, saving each data column's label for the second header row.
        /// </summary>
        private void LayoutColumns(ReportColumns engine,
            DataColumnCollection columns)
        {
            DataColumn column;

            // Add fixed columns
            column = columns["RowText"];
            column.Caption = m_tCaptions[0];
            engine.Add(column, LayoutColumnFlagEnum.None);

            int j = 0;
            // Add variable columns in the order they were added to the DataTable;
            // the query was designed like this and we depend upon it
            m_oLabels = new DataDynamics.ActiveReports.Label[m_tCaptions.Length - 1];
            // Columns are taken in the table's order C0, C1 and so on, and the loop stops once
            // every caption has a column, so Month adds only C0 through C11.
            foreach (string s in new string[] { 
                "C0",
                "C1", 
                "C2", 
                "C3", 
                "C4", 
                "C5", 
                "C6", 
                "C7", 
                "C8", 
                "C9", 
                "C10", 
                "C11",
                "C12",
                "C13",
                "C14",
                "C15",
                } )
            {
                    if (j >= m_oLabels.Length)
                        break;
                    column = columns[s];
                    column.Caption = m_tCaptions[j + 1];
                    m_oLabels[j] = engine.Add(column, LayoutColumnFlagEnum.None).Label;
                    j++;
            }

            // Add total column
            column = columns["Total"];
            engine.Add(column, LayoutColumnFlagEnum.None);
        }

        /// <summary>
        /// Passed to the busy dialog by OpenReport; reads the settings OpenReport just wrote and
        /// leaves the result in m_oTable.
        /// </summary>
        private void Work()
        {
            TimeSummaryFilterSettings oSettings = m_oGlobal.UserSettings.TimeSummaryFilterSettings;

            using (SqlConnection connection = m_oGlobal.OpenConnection())
            {
                int version = Company.GetServerVersion(connection);

                // Week totals need a database newer than version 92, and grouping other than by
                // employee needs version 95; either case stops with a message.
                if (version <= 92 && oSettings.Selection.GroupBy2 == TimecardReportColumnGroupByEnum.Week)
                    throw new FriendlyException("To total hours by week you must update the database to v93 or newer.");
                else if (version < 95 && oSettings.GroupBy != TimecardReportRowGroupByEnum.Employee)
                    throw new FriendlyException("To group totals by anything other than employee you must update the database to v95 or newer.");

                // Turns the filter criteria into a batch number that the summary queries read.
                int batch = m_oCriteria.Batch(connection);
                DateTime date = oSettings.Selection.Date;
                
                // Get the actual data
                if (version < 95)
                    m_oTable = EmployeeTimes.SummarizeByGroupAsTable(connection, 
                        batch,
                        ref date,
                        oSettings.GroupBy,
                        oSettings.Selection.GroupBy2,
                        oSettings.Selection.WorkWeek,
                        oSettings.Selection.WorkWeekYear,
                        oSettings.LeaveTypeMask,
                        oSettings.TimeTypeMask,
                        oSettings.IncludePendingTime);
                else
                    
                    m_oTable = EmployeeTimes.SummarizeByGroupAsTableV95(connection, 
                        batch,
                        ref date,
                        oSettings.GroupBy,
                        oSettings.Selection.GroupBy2,
                        oSettings.Selection.WorkWeek,
                        oSettings.Selection.WorkWeekYear,
                        oSettings.LeaveTypeMask,
                        oSettings.TimeTypeMask,
                        oSettings.IncludePendingTime,
                        out m_fAuthorized);

                // The query takes the date by reference, so the start date it returns is saved for
                // the captions built afterwards.
                oSettings.Selection.Date = date;
            }
        }

        #endregion

        #region InitializeComponent
        /// <summary>
        /// Designer layout: places the inherited buttons, adds the row-grouping combo and category
        /// list, and wires the check and uncheck buttons.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnUncheckAll = new System.Windows.Forms.Button();
            this.btnCheckAll = new System.Windows.Forms.Button();
            this.clbCategories = new System.Windows.Forms.CheckedListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.cboRow = new System.Windows.Forms.ComboBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.TabIndex = 20;
            this.groupBox1.Text = "Column Grouping";
            this.groupBox1.Visible = true;
            // 
            // ctlGroup
            // 
            this.ctlGroup.Visible = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(440, 424);
            this.btnCancel.TabIndex = 110;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.Visible = true;
            // 
            // btnPreview
            // 
            this.btnPreview.Location = new System.Drawing.Point(336, 424);
            this.btnPreview.TabIndex = 100;
            this.btnPreview.Text = "&Preview...";
            this.btnPreview.Visible = true;
            // 
            // ctlFilter1
            // 
            this.ctlFilter1.Visible = true;
            // 
            // labelInclude0
            // 
            this.labelInclude0.Visible = true;
            // 
            // btnUncheckAll
            // 
            this.btnUncheckAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnUncheckAll.Location = new System.Drawing.Point(440, 296);
            this.btnUncheckAll.Name = "btnUncheckAll";
            this.btnUncheckAll.Size = new System.Drawing.Size(96, 24);
            this.btnUncheckAll.TabIndex = 35;
            this.btnUncheckAll.Text = "&Uncheck All";
            this.btnUncheckAll.Click += new System.EventHandler(this.btnUncheckAll_Click);
            // 
            // btnCheckAll
            // 
            this.btnCheckAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnCheckAll.Location = new System.Drawing.Point(440, 264);
            this.btnCheckAll.Name = "btnCheckAll";
            this.btnCheckAll.Size = new System.Drawing.Size(96, 24);
            this.btnCheckAll.TabIndex = 30;
            this.btnCheckAll.Text = "&Check All";
            this.btnCheckAll.Click += new System.EventHandler(this.btnCheckAll_Click);
            // 
            // clbCategories
            // 
            this.clbCategories.CheckOnClick = true;
            this.clbCategories.ColumnWidth = 210;
            this.clbCategories.IntegralHeight = false;
            this.clbCategories.Location = new System.Drawing.Point(8, 264);
            this.clbCategories.MultiColumn = true;
            this.clbCategories.Name = "clbCategories";
            this.clbCategories.Size = new System.Drawing.Size(424, 152);
            this.clbCategories.TabIndex = 26;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 248);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(272, 16);
            this.label1.TabIndex = 25;
            this.label1.Text = "Sum time and leave for the types below...";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 208);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(80, 21);
            this.label2.TabIndex = 111;
            this.label2.Text = "Row Grouping";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboRow
            // 
            this.cboRow.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboRow.Location = new System.Drawing.Point(88, 208);
            this.cboRow.Name = "cboRow";
            this.cboRow.Size = new System.Drawing.Size(160, 21);
            this.cboRow.TabIndex = 112;
            // 
            // frmFilterTimeSummary
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(546, 456);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.ctlFilter1,
                                                                          this.labelInclude0,
                                                                          this.btnPreview,
                                                                          this.btnCancel,
                                                                          this.groupBox1,
                                                                          this.cboRow,
                                                                          this.label2,
                                                                          this.label1,
                                                                          this.clbCategories,
                                                                          this.btnUncheckAll,
                                                                          this.btnCheckAll});
            this.Name = "frmFilterTimeSummary";
            this.Text = "Filter Timecard Summary";
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
