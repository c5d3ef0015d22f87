/*
 * Prints an employee's timecards as an ActiveReports list, with optional weekly and payroll
 * totals. A constructor loads the .rpx layout, either from a file under a root folder or from the
 * embedded resource, then MyInit binds the layout's sections and controls to fields and attaches
 * the format handlers. Init must then be called with the data table: it sets the header text,
 * shows or hides sections, builds the detail columns from the column mask, aligns the footer
 * totals and sets the data source. While the report runs, Detail_Format adds each row into
 * per-week fields that GroupFooter1_Format prints and then resets. PayrollGroupFooter_Format fills
 * in the paid total when the table supplies none.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;

using WelleFen;
using WellaRia;

using DataDynamics.ActiveReports;

namespace TorvaTor
{
    public class rptTimecard_List : DataDynamics.ActiveReports.ActiveReport
    {
        /// <summary>
        /// Index of the table row being formatted. Detail_Format reads m_oTable.Rows[iRow] and then
        /// increments it, so it relies on detail sections being formatted once per row, in table
        /// order.
        /// </summary>
        private int iRow = 0;

        /// <summary>
        /// Short date format from NullableDate, set in MyInit. It is used for the week and payroll
        /// start boxes and for the In/Out columns.
        /// </summary>
        private string m_tDateFormat = "";

        /// <summary>
        /// Project label passed to Init. It heads the Project column and is made plural for the
        /// project count in the weekly footer.
        /// </summary>
        private string m_tProjectLabel = "";

        // Columns

        private System.Data.DataTable m_oTable = null;
        /// <summary>
        /// Cached in Init and read by Detail_Format for every row. Only the ProjectID column is
        /// checked for null before use.
        /// </summary>
        private System.Data.DataColumn m_oSecondsColumn = null;
        private System.Data.DataColumn m_oStatusIDColumn = null;
        private System.Data.DataColumn m_oMileageColumn = null;
        private System.Data.DataColumn m_iProjectIDColumn = null;

        /// <summary>
        /// Running totals for the current week group. Detail_Format adds to them and
        /// GroupFooter1_Format prints them and sets them back to zero, so each footer shows only
        /// its own group.
        /// </summary>
        private int m_iWeekMileage = 0;
        private int m_iWeekSeconds = 0;
        private bool m_fPending = false;
        private int m_iProjects = 0;

        // Controls

        private DataDynamics.ActiveReports.GroupHeader ReportGroup = null;
        /// <summary>
        /// Controls below are taken from the loaded layout by section name and control position in
        /// InitializeReport, not created in code.
        /// </summary>
        private DataDynamics.ActiveReports.Label lblReportHeader = null;
        private DataDynamics.ActiveReports.Label lblReportHeader2 = null;

        private DataDynamics.ActiveReports.GroupHeader PageHeaderCompressed = null;
        private DataDynamics.ActiveReports.Label lblPageHeaderCompressed = null;

        private DataDynamics.ActiveReports.GroupHeader PayrollGroupHeader = null;
        private DataDynamics.ActiveReports.Label lblPayroll = null;
        private DataDynamics.ActiveReports.TextBox txtPayrollStart = null;

        private DataDynamics.ActiveReports.GroupHeader PayrollGroupHeader2;

        private DataDynamics.ActiveReports.GroupHeader GroupHeader1 = null;
        private DataDynamics.ActiveReports.Label Label1 = null;
        private DataDynamics.ActiveReports.TextBox txtWeekStart = null;

        private DataDynamics.ActiveReports.Detail Detail = null;

        private DataDynamics.ActiveReports.GroupFooter GroupFooter1 = null;
        private DataDynamics.ActiveReports.Label lblTotal = null;
        private DataDynamics.ActiveReports.TextBox txtTotal = null;
        private DataDynamics.ActiveReports.TextBox txtTotalMileage = null;
        private DataDynamics.ActiveReports.Line Line2 = null;
        private DataDynamics.ActiveReports.Line Line3 = null;
        private DataDynamics.ActiveReports.TextBox txtProjects = null;

        private DataDynamics.ActiveReports.GroupFooter PayrollGroupFooter2 = null;
        private DataDynamics.ActiveReports.Label lblTOT2PaidLeave = null;
        private DataDynamics.ActiveReports.TextBox txtTOT2PaidLeave = null;
        private DataDynamics.ActiveReports.Label lblTOT2Regular = null;
        private DataDynamics.ActiveReports.TextBox txtTOT2Regular = null;
        private DataDynamics.ActiveReports.Label lblTOT2OT = null;
        private DataDynamics.ActiveReports.TextBox txtTOT2OT = null;
        private DataDynamics.ActiveReports.Label lblTOT2Holiday = null;
        private DataDynamics.ActiveReports.TextBox txtTOT2Holiday = null;
        private DataDynamics.ActiveReports.Label lblTOT2 = null;
        private DataDynamics.ActiveReports.TextBox txtTOT2 = null;
        private DataDynamics.ActiveReports.Label lblTOT2PendingLeave = null;
        private DataDynamics.ActiveReports.TextBox txtTOT2PendingLeave = null;
        private DataDynamics.ActiveReports.Label lblTOT2PendingTime = null;
        private DataDynamics.ActiveReports.TextBox txtTOT2PendingTime = null;
        private DataDynamics.ActiveReports.Label lblTOT2X2 = null;
        private DataDynamics.ActiveReports.TextBox txtTOT2X2 = null;

        private DataDynamics.ActiveReports.GroupFooter PayrollGroupFooter = null;
        private DataDynamics.ActiveReports.TextBox txtX2Total = null;
        private DataDynamics.ActiveReports.Label lblX2 = null;
        private DataDynamics.ActiveReports.Label lblPayrollTotal = null;
        private DataDynamics.ActiveReports.Label lblHrsTotal = null;
        private DataDynamics.ActiveReports.TextBox txtPaidTotal = null;
        private DataDynamics.ActiveReports.Label lblPaidLeaveTotal = null;
        private DataDynamics.ActiveReports.Label lblHolidayTotal = null;
        private DataDynamics.ActiveReports.Label lblTimecardsTotals = null;
        private DataDynamics.ActiveReports.TextBox txtHolidayTotal = null;
        private DataDynamics.ActiveReports.TextBox txtTimecardTotal = null;
        private DataDynamics.ActiveReports.TextBox txtPayrollTotal = null;
        private DataDynamics.ActiveReports.TextBox txtUnpaidTotal = null;
        private DataDynamics.ActiveReports.Label lblUnpaidLeaveTotal = null;
        private DataDynamics.ActiveReports.TextBox TextBox1 = null;
        private DataDynamics.ActiveReports.Label Label2 = null;
        private DataDynamics.ActiveReports.TextBox TextBox2 = null;
        private DataDynamics.ActiveReports.TextBox TextBox3 = null;
        private DataDynamics.ActiveReports.TextBox txtPaidRegular;
        private DataDynamics.ActiveReports.TextBox txtPaidTotal2;
        private DataDynamics.ActiveReports.Line lneTotal;
        private DataDynamics.ActiveReports.TextBox TextBox5;
        private DataDynamics.ActiveReports.Label Label3;
        private DataDynamics.ActiveReports.TextBox TextBox6;

        private DataDynamics.ActiveReports.GroupFooter GroupFooter3;
        private DataDynamics.ActiveReports.GroupFooter GroupFooter2;

        /// <summary>
        /// Loads the layout embedded in the assembly and then binds the controls.
        /// </summary>
        public rptTimecard_List()
        {
            base.LoadLayout(this.GetType(), "TorvaTor.rptTimecard_List.rpx");

            this.MyInit();
        }

        /// <summary>
        /// Uses a layout file from root when one exists, and otherwise the embedded layout. The
        /// file name is appended to root directly, so root must already end with a directory
        /// separator. An empty root skips the file check and always uses the embedded layout.
        /// </summary>
        public rptTimecard_List(
            string root)
        {
            string tLayout = root + "rptTimecard_List.rpx";

            if (root != "" && File.Exists(tLayout))
            {
                // The string overload is not hidden by the empty LoadLayout(Type, string) below,
                // so this call really loads the file.
                this.LoadLayout(tLayout);
            }
            else
            {
                base.LoadLayout(this.GetType(), "TorvaTor.rptTimecard_List.rpx");
            }

            this.MyInit();
        }

        // The layout is loaded by the constructors

        public new void LoadLayout(
            Type type,
            string name)
        {
        }

        /// <summary>
        /// Runs once per constructor, after the layout is loaded. InitializeReport needs the
        /// sections to exist before it can look them up by name.
        /// </summary>
        private void MyInit()
        {
            this.InitializeReport();

            // Format the dates

            m_tDateFormat = NullableDate.GetShortDateYYFormatString();

            // The null checks allow for a layout where these boxes were not bound.
            if (this.txtWeekStart != null)
            {
                this.txtWeekStart.OutputFormat = m_tDateFormat;
            }

            if (this.txtPayrollStart != null)
            {
                this.txtPayrollStart.OutputFormat = m_tDateFormat;
            }
        }


        /// <summary>
        /// Must run before the report is run. The table must hold the In, Hrs, Seconds, StatusID
        /// and Mileage columns, plus Out when the DateHours bit is clear. Other columns are needed
        /// only for the mask bits that use them.
        /// </summary>
        public void Init(
            DataTable table,
            string employee,
            System.DateTime start,
            System.DateTime stop,
            string projectLabel,
            TimecardColumnEnum columnMask,
            LayoutColumnCollectionFlagEnum layoutColumnsFlag,
            bool showWeeklyTotal,
            bool compressFooter)
        {
            // Stored for GroupFooter1_Format, which prints the plural of this label next to the
            // project count.
            m_tProjectLabel = projectLabel;

            this.lblReportHeader.Text = "Timecards for " + employee;

            this.lblReportHeader2.Text =
                NullableDate.FormatDateRange(start, stop, DateFormat.LongFormat);

            // Header that carries the employee and the date range in one line. It is shown only
            // when compressFooter replaces the report header group.
            this.lblPageHeaderCompressed.Text =
                "Timecards for " + employee + " " +
                NullableDate.FormatDateRange(start, stop, DateFormat.LongFormat);

            // Compress the footer, if requested

            if (compressFooter)
            {
                // In compressed mode the single payroll footer PayrollGroupFooter2 replaces
                // PayrollGroupFooter, GroupFooter2 is hidden, and the one-line page header
                // replaces the two-line report header.
                this.PayrollGroupFooter.Visible = false;
                this.PayrollGroupFooter2.Visible = true;

                this.GroupFooter2.Visible = false;

                this.PageHeaderCompressed.Visible = true;
                this.ReportGroup.Visible = false;
            }

            // If no Payroll data, hide these

            if (!table.Columns.Contains("Paid Leave Hours"))
            {
                // Without a "Paid Leave Hours" column there is no payroll data. Both payroll
                // sections are hidden, and clearing DataField stops the header from grouping on a
                // field. This overrides the footer switch above, but PayrollGroupFooter2 keeps the
                // visibility compressFooter gave it.
                this.PayrollGroupHeader.Visible = false;
                this.PayrollGroupFooter.Visible = false;

                this.PayrollGroupHeader.DataField = "";
            }
            else
            {
                // If we selected less than one week, then don't do the group header

                TimeSpan span = stop.Subtract(start);

                // For example, start Monday and stop the next Sunday gives 6 days, so the payroll
                // group falls back to grouping by week and its total reads "Weekly Total". A
                // 14-day range with showWeeklyTotal false keeps payroll grouping and hides the
                // weekly header and footer.
                if (span.TotalDays <= 7)
                {
                    this.lblPayrollTotal.Text = "Weekly Total";
                    this.PayrollGroupHeader.DataField = "Week Start";

                    // The payroll header is hidden because it would repeat the weekly header for
                    // the same group.
                    this.PayrollGroupHeader.Visible = false;
                }
                else if (!showWeeklyTotal)
                {
                    this.GroupHeader1.Visible = false;
                    this.GroupFooter1.Visible = false;
                }
            }

            // Layout the controls on the header, details and footer.            

            TextBox projectText = null;
            TextBox mileageText = null;

            // The Number column is added only when the table has it, the Projects bit is set and
            // IsColumnFilled reports the column as filled.
            bool fAddProjectNumber = false;

            if ((table.Columns.Contains("Project Number")) &&
                ((columnMask & TimecardColumnEnum.Projects) != 0))
            {
                fAddProjectNumber = WelleFen.Data.IsColumnFilled(
                    table,
                    table.Columns["Project Number"]);
            }

            // Find the rectangle we can work in

            ReportColumns columns = new ReportColumns(
                this,
                this.GroupHeader1,
                .42f,
                this.Detail);

            // Filled inside the try block. The alignment code after it depends on this because Hrs
            // is always added.
            TextBox oHourColumn = null;

            // The finally block disposes the ReportColumns helper even when a column lookup or Add
            // throws.
            try
            {
                DataColumnCollection headers = table.Columns;
                DataColumn column;
                TextBox tb;

                columns.SectionTopMarginInches = 0.2f;

                // With DateHours set, one Date column built from In shows the date only, and its
                // width matches lblTotal. Otherwise In and Out both show date and time, for
                // example the date followed by "09:30AM".
                if ((columnMask & TimecardColumnEnum.DateHours) != 0)
                {
                    column = table.Columns["In"];
                    column.Caption = "Date";

                    tb = columns.Add(column, 0,
                        lblTotal.Width).TextBox;

                    tb.OutputFormat = m_tDateFormat;
                }
                else
                {
                    String tFormat = m_tDateFormat + " hh:mmtt";

                    column = headers["In"];

                    tb = columns.Add(column, 0).TextBox;
                    tb.OutputFormat = tFormat;

                    column = headers["Out"];

                    tb = columns.Add(column, 0).TextBox;
                    tb.OutputFormat = tFormat;
                }

                // Hour column is always shown

                oHourColumn = columns.Add(headers["Hrs"],
                    LayoutColumnFlagEnum.None,
                    columns.MeasureText("xxx.xx",
                        new System.Drawing.Font("Arial", 8)).Width).TextBox;

                // The custom numeric format "+0;-0;0" prints positive offsets with a plus sign and
                // negative ones with a minus sign: 5 gives "+5", -3 gives "-3" and 0 gives "0".
                if (((columnMask & TimecardColumnEnum.GMT) != 0) &&
                    headers.Contains("GMT+Hours"))
                {
                    column = headers["GMT+Hours"];
                    column.Caption = "GMT";

                    tb = columns.Add(column, 0).TextBox;
                    tb.OutputFormat = "+0;-0;0";
                }

                if ((columnMask & TimecardColumnEnum.ProjectClass) != 0)
                {
                    // The name indexer of DataColumnCollection returns null for a missing column,
                    // so this column is optional. Project and the columns below are looked up by
                    // name without a check.
                    column = headers["Project Class"];

                    if (column != null)
                    {
                        column.Caption = "Class";
                        columns.Add(column);
                    }
                }

                if ((columnMask & TimecardColumnEnum.Projects) != 0)
                {
                    column = headers["Project Number"];

                    if (column != null)
                    {
                        if (fAddProjectNumber)
                        {
                            column.Caption = "Number";
                            columns.Add(column);
                        }
                    }

                    column = headers["Project"];
                    // The Project column takes the caller's label as its caption, and its text box
                    // is kept so the project count can be right-aligned under it.
                    column.Caption = projectLabel;

                    projectText = columns.Add(column).TextBox;
                }

                if ((columnMask & TimecardColumnEnum.Type) != 0)
                {
                    columns.Add(headers["Type"]);
                }

                if ((columnMask & TimecardColumnEnum.BillingRate) != 0)
                {
                    columns.Add(headers["Billing Rate"]);
                }

                if ((columnMask & TimecardColumnEnum.FixedBilling) != 0)
                {
                    columns.Add(headers["Fixed Billing"]);
                }

                if ((columnMask & TimecardColumnEnum.PayRate) != 0)
                {
                    columns.Add(headers["Pay Rate"]);
                }

                if ((columnMask & TimecardColumnEnum.FixedPay) != 0)
                {
                    columns.Add(headers["Fixed Pay"]);
                }

                if ((columnMask & (TimecardColumnEnum.Mileage)) != 0)
                {
                    // Odometer start and stop columns appear only together with mileage. The
                    // mileage text box is kept to position the mileage total.
                    if ((columnMask & TimecardColumnEnum.OdometerStartStop) != 0)
                    {
                        columns.Add(headers["Odometer Start"]);
                        columns.Add(headers["Odometer Stop"]);
                    }

                    mileageText = columns.Add(headers["Mileage"]).TextBox;
                }

                if ((columnMask & TimecardColumnEnum.EmployeeComments) != 0)
                {
                    columns.Add(headers["Employee Comment"]);
                }

                if ((columnMask & TimecardColumnEnum.ManagerApproval) != 0)
                {
                    columns.Add(headers["Status"]);
                    columns.Add(headers["Manager Comment"]);
                }

                if ((columnMask & TimecardColumnEnum.Source) != 0)
                {
                    // Source columns are optional, and each is added only if the table contains
                    // it.
                    column = headers["SourceIn"];

                    if (column != null)
                    {
                        column.Caption = "Source In";
                        columns.Add(column);
                    }

                    column = headers["SourceOut"];

                    if (column != null)
                    {
                        column.Caption = "Source Out";
                        columns.Add(column);
                    }
                }

                // Lays out every column added above across the available width using the caller's
                // layout flags. The text boxes returned by Add are positioned here, which is why
                // the alignment code runs only after this call.
                columns.LayoutColumns(table, layoutColumnsFlag);
            }
            finally
            {
                if (columns != null)
                {
                    columns.Dispose();
                }
            }

            // Justify the fields

            this.lblTotal.Left = oHourColumn.Left - this.lblTotal.Width;
            // Puts the hours total directly under the Hrs column, with the total label ending at
            // the column's left edge. Line2 then ends at the column's right edge.
            this.txtTotal.Left = oHourColumn.Left;
            this.txtTotal.Width = oHourColumn.Width;
            this.Line2.X2 = this.txtTotal.Left + this.txtTotal.Width;

            if (projectText != null)
            {
                // Right-aligns the project count with the right edge of the Project column.
                this.txtProjects.Left = projectText.Left + projectText.Width - this.txtProjects.Width;
            }

            if (mileageText != null)
            {
                // The mileage total and its rule appear only when the Mileage column was laid out,
                // and they sit under it. GroupFooter1_Format later hides the rule for weeks with
                // no mileage.
                this.txtTotalMileage.Left = mileageText.Left;
                this.txtTotalMileage.Visible = true;

                this.Line3.X1 = this.txtTotalMileage.Left;
                this.Line3.Width = this.txtTotalMileage.Width;
                this.Line3.Visible = true;
            }

            // Stretches the payroll start box from its left position to the printable width.
            this.txtPayrollStart.Width = this.PrintWidth - this.txtPayrollStart.Left;

            if (table.Columns.Contains("Paid NonOT Hours"))
            {
                // These footer boxes are bound only when the table supplies the values. An unbound
                // paid total is computed in PayrollGroupFooter_Format instead.
                this.txtPaidRegular.DataField = "Paid NonOT Hours";
            }

            if (table.Columns.Contains("Paid Hrs"))
            {
                this.txtPaidTotal2.DataField = "Paid Hrs";
            }

            // finally... the data

            this.DataSource = table;

            // The table and its columns are cached for Detail_Format. ProjectID may be absent, but
            // Seconds, Mileage and StatusID are read without a null check.
            m_oTable = table;
            m_oSecondsColumn = table.Columns["Seconds"];
            m_oStatusIDColumn = table.Columns["StatusID"];
            m_oMileageColumn = table.Columns["Mileage"];
            m_iProjectIDColumn = table.Columns["ProjectID"];
        }

        /// <summary>
        /// Makes a label and its text box visible at the same left position. It then moves left
        /// past the label plus a spacer for the next pair: left 1.0, label width 0.8 and spacer 0.1
        /// give 1.9.
        /// </summary>
        private void AddColumn(
            Label label, 
            TextBox text, 
            ref float left, 
            float spacer)
        {
            label.Visible = true;
            text.Visible = true;

            label.Left = left;
            text.Left = left;

            left = label.Left + label.Width + spacer;
        }

        /// <summary>
        /// Runs for each detail row and accumulates totals for the current week. The Seconds,
        /// Mileage and StatusID cells must hold boxed int values, because these unboxing casts
        /// accept nothing else.
        /// </summary>
        private void Detail_Format(object sender, System.EventArgs eArgs)
        {
            int iSeconds = (int)m_oTable.Rows[iRow][m_oSecondsColumn];
            int iMileage = (int)m_oTable.Rows[iRow][m_oMileageColumn];

            object oProjectID;

            if (m_iProjectIDColumn == null)
            {
                oProjectID = System.DBNull.Value;
            }
            else
            {
                oProjectID = m_oTable.Rows[iRow][m_iProjectIDColumn];
            }

            EmployeeTimeStatusEnum iStatus =
                (EmployeeTimeStatusEnum)m_oTable.Rows[iRow][m_oStatusIDColumn];

            // A row counts as a project row whenever it has a ProjectID, including denied rows.
            if (!System.DBNull.Value.Equals(oProjectID))
            {
                m_iProjects++;
            }

            if (iStatus == EmployeeTimeStatusEnum.Pending)
            {
                // A single pending row makes the whole week's total read as pending.
                m_fPending = true;
            }

            // Count up the hours and milage

            if (iStatus != EmployeeTimeStatusEnum.Denied)
            {
                // Denied rows are printed but left out of the hours and mileage totals. For
                // example, rows of 3600, 1800 and a denied 900 seconds add up to 5400.
                m_iWeekSeconds += iSeconds;
                m_iWeekMileage += iMileage;
            }

            // Move to the next record

            iRow++;
        }

        /// <summary>
        /// Prints the week's totals from the fields that Detail_Format filled, then resets them for
        /// the next group.
        /// </summary>
        private void GroupFooter1_Format(object sender, System.EventArgs eArgs)
        {
            // A label 0.70 wide or narrower gets the short "Pending" or "Approved" text. A wider
            // one gets the text with "Total" added.
            if (lblTotal.Width <= 0.70)
            {
                if (m_fPending)
                {
                    lblTotal.Text = "Pending";
                }
                else
                {
                    lblTotal.Text = "Approved";
                }
            }
            else
            {
                if (m_fPending)
                {
                    lblTotal.Text = "Pending Total";
                }
                else
                {
                    lblTotal.Text = "Approved Total";
                }
            }

            txtTotal.Value = NullableDate.ConvertSecondsToHours(m_iWeekSeconds);

            txtTotalMileage.Value = m_iWeekMileage;

            if (m_iProjects == 0)
            {
                txtProjects.Text = "";
            }
            else
            {
                // For a label of "Project" and 3 rows with a project, this shows the pluralized
                // label from StringUtilities.MakePlural followed by ": 3".
                txtProjects.Value = StringUtilities.MakePlural(m_tProjectLabel) + ": " + m_iProjects.ToString();
            }

            // Hides the mileage rule in weeks with no mileage, even when Init made it visible.
            Line3.Visible = (m_iWeekMileage != 0);

            // The reset is needed because the fields would otherwise carry one week's totals into
            // the next.
            m_fPending = false;

            m_iWeekSeconds = 0;
            m_iWeekMileage = 0;
            m_iProjects = 0;
        }

        /// <summary>
        /// When the paid total box has no data field, the paid hours are computed as the payroll
        /// total minus the unpaid total.
        /// </summary>
        private void PayrollGroupFooter_Format(object sender, System.EventArgs eArgs)
        {
            if (this.txtPaidTotal2.DataField == "")
            {
                // A value that is not a double counts as nothing. For example, a payroll total of
                // 80.0 and an unpaid total of 8.0 give 72.0, and a missing payroll total with 8.0
                // unpaid gives -8.0.
                double h = 0;

                if (this.txtPayrollTotal.Value is double)
                {
                    h = (double)this.txtPayrollTotal.Value;
                }

                if (this.txtUnpaidTotal.Value is double)
                {
                    h -= (double)this.txtUnpaidTotal.Value;
                }

                this.txtPaidTotal2.Value = h;
            }
        }

        /// <summary>
        /// Binds sections by name and controls by their index in each section. Reordering controls
        /// in the .rpx file changes which object each field gets, and a type mismatch makes the
        /// cast throw.
        /// </summary>
        public void InitializeReport()
        {
            // Resolves to the empty LoadLayout declared in this class, so the layout the
            // constructor loaded is not loaded again.
            this.LoadLayout(this.GetType(), "TorvaTor.rptTimecard_List.rpx");
            // Assign a named instance to each design-time control
            this.ReportGroup = (GroupHeader)this.Sections["ReportGroup"];
            this.PageHeaderCompressed = (GroupHeader)this.Sections["PageHeaderCompressed"];
            this.PayrollGroupHeader = (GroupHeader)this.Sections["PayrollGroupHeader"];
            this.PayrollGroupHeader2 = (GroupHeader)this.Sections["PayrollGroupHeader2"];
            this.GroupHeader1 = (GroupHeader)this.Sections["GroupHeader1"];
            this.Detail = (Detail)this.Sections["Detail"];
            this.GroupFooter1 = (GroupFooter)this.Sections["GroupFooter1"];
            this.PayrollGroupFooter2 = (GroupFooter)this.Sections["PayrollGroupFooter2"];
            this.PayrollGroupFooter = (GroupFooter)this.Sections["PayrollGroupFooter"];
            this.GroupFooter3 = (GroupFooter)this.Sections["GroupFooter3"];
            this.GroupFooter2 = (GroupFooter)this.Sections["GroupFooter2"];
            this.lblReportHeader = (Label)this.ReportGroup.Controls[0];
            this.lblReportHeader2 = (Label)this.ReportGroup.Controls[1];
            this.lblPageHeaderCompressed = (Label)this.PageHeaderCompressed.Controls[0];
            this.lblPayroll = (Label)this.PayrollGroupHeader.Controls[0];
            this.txtPayrollStart = (TextBox)this.PayrollGroupHeader.Controls[1];
            this.Label1 = (Label)this.GroupHeader1.Controls[0];
            this.txtWeekStart = (TextBox)this.GroupHeader1.Controls[1];
            this.lblTotal = (Label)this.GroupFooter1.Controls[0];
            this.txtTotal = (TextBox)this.GroupFooter1.Controls[1];
            this.txtTotalMileage = (TextBox)this.GroupFooter1.Controls[2];
            this.Line2 = (Line)this.GroupFooter1.Controls[3];
            this.Line3 = (Line)this.GroupFooter1.Controls[4];
            this.txtProjects = (TextBox)this.GroupFooter1.Controls[5];
            this.lblTOT2PaidLeave = (Label)this.PayrollGroupFooter2.Controls[0];
            this.txtTOT2PaidLeave = (TextBox)this.PayrollGroupFooter2.Controls[1];
            this.lblTOT2Regular = (Label)this.PayrollGroupFooter2.Controls[2];
            this.txtTOT2Regular = (TextBox)this.PayrollGroupFooter2.Controls[3];
            this.lblTOT2OT = (Label)this.PayrollGroupFooter2.Controls[4];
            this.txtTOT2OT = (TextBox)this.PayrollGroupFooter2.Controls[5];
            this.lblTOT2Holiday = (Label)this.PayrollGroupFooter2.Controls[6];
            this.txtTOT2Holiday = (TextBox)this.PayrollGroupFooter2.Controls[7];
            this.lblTOT2 = (Label)this.PayrollGroupFooter2.Controls[8];
            this.txtTOT2 = (TextBox)this.PayrollGroupFooter2.Controls[9];
            this.lblTOT2PendingLeave = (Label)this.PayrollGroupFooter2.Controls[10];
            this.txtTOT2PendingLeave = (TextBox)this.PayrollGroupFooter2.Controls[11];
            this.lblTOT2PendingTime = (Label)this.PayrollGroupFooter2.Controls[12];
            this.txtTOT2PendingTime = (TextBox)this.PayrollGroupFooter2.Controls[13];
            this.lblTOT2X2 = (Label)this.PayrollGroupFooter2.Controls[14];
            this.txtTOT2X2 = (TextBox)this.PayrollGroupFooter2.Controls[15];
            this.txtX2Total = (TextBox)this.PayrollGroupFooter.Controls[0];
            this.lblX2 = (Label)this.PayrollGroupFooter.Controls[1];
            this.lblPayrollTotal = (Label)this.PayrollGroupFooter.Controls[2];
            this.lblHrsTotal = (Label)this.PayrollGroupFooter.Controls[3];
            this.txtPaidTotal = (TextBox)this.PayrollGroupFooter.Controls[4];
            this.lblPaidLeaveTotal = (Label)this.PayrollGroupFooter.Controls[5];
            this.lblHolidayTotal = (Label)this.PayrollGroupFooter.Controls[6];
            this.lblTimecardsTotals = (Label)this.PayrollGroupFooter.Controls[7];
            this.txtHolidayTotal = (TextBox)this.PayrollGroupFooter.Controls[8];
            this.txtTimecardTotal = (TextBox)this.PayrollGroupFooter.Controls[9];
            this.txtPayrollTotal = (TextBox)this.PayrollGroupFooter.Controls[10];
            this.txtUnpaidTotal = (TextBox)this.PayrollGroupFooter.Controls[11];
            this.lblUnpaidLeaveTotal = (Label)this.PayrollGroupFooter.Controls[12];
            this.TextBox1 = (TextBox)this.PayrollGroupFooter.Controls[13];
            this.Label2 = (Label)this.PayrollGroupFooter.Controls[14];
            this.TextBox2 = (TextBox)this.PayrollGroupFooter.Controls[15];
            this.TextBox3 = (TextBox)this.PayrollGroupFooter.Controls[16];
            this.txtPaidRegular = (TextBox)this.PayrollGroupFooter.Controls[17];
            this.txtPaidTotal2 = (TextBox)this.PayrollGroupFooter.Controls[18];
            this.lneTotal = (Line)this.PayrollGroupFooter.Controls[19];
            this.TextBox5 = (TextBox)this.PayrollGroupFooter.Controls[20];
            this.Label3 = (Label)this.PayrollGroupFooter.Controls[21];
            this.TextBox6 = (TextBox)this.PayrollGroupFooter.Controls[22];
            // Attach delegates
            this.Detail.Format += new System.EventHandler(this.Detail_Format);
            this.GroupFooter1.Format += new System.EventHandler(this.GroupFooter1_Format);
            this.PayrollGroupFooter.Format += new System.EventHandler(this.PayrollGroupFooter_Format);
        }
    }
}
