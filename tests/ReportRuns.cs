/*
 * Runs report classes and the leave and seniority queries the way the program's filter dialogs do,
 * then checks rendered text, fill colours, exported CSV and returned rows. The audit-log tests use
 * the in-memory rows from AuditRows. The database tests open a connection with TestDatabase.Open,
 * insert uniquely named leave types, employees and leaves, and commit them. They then query
 * through a batch from Batches.Prepare and a list or reader method. Each deletes what it inserted
 * in a finally block, so a failed assertion leaves no rows behind.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Linq;
using DataDynamics.ActiveReports.Document;
using TorvaTor;
using WellaRia;
using WelleFen;
using ZenlaBex;
using Xunit;

namespace InstantHR.Tests
{
    // The reports as the filter dialogs run them: the program's report class over the rows its query returns.
    public class ReportRuns
    {
        /// <summary>
        /// Two audit rows whose users, events and descriptions all differ, so each can be found by
        /// its text on the rendered page and in the exported CSV.
        /// </summary>
        static DataTable AuditRows()
        {
            DataTable table = new DataTable();
            table.Columns.Add("Action");
            table.Columns.Add("Created", typeof(DateTime));
            table.Columns.Add("User");
            table.Columns.Add("Object");
            table.Columns.Add("Event");
            table.Columns.Add("Regarding");
            table.Columns.Add("Description");
            table.Rows.Add("Write", new DateTime(2024, 3, 5, 14, 30, 0), "alice", "Person", "Salary changed", "Smith, Ann", "from 100 to 120");
            table.Rows.Add("Delete", new DateTime(2024, 3, 6, 9, 0, 0), "bob", "Leave", "Leave removed", "Jones, Bo", "two days");
            return table;
        }

        [Fact]
        public void AuditLogShowsEachRowOnItsPageAndShadesEveryOtherRow()
        {
            rptAuditLog report = new rptAuditLog();
            report.Run(AuditRows());

            // Assert.Single fails if the two rows spread over more than one page, and it returns
            // the only page.
            Page page = Assert.Single(report.Document.Pages);
            string[] texts = page.Items.Where(i => i.Text != null).Select(i => i.Text).ToArray();
            foreach (string value in new[] { "alice", "Salary changed", "Smith, Ann", "bob", "Leave removed", "two days" })
                Assert.Contains(value, texts);
            // Assert.Contains on the string array compares whole items, so the footer's fixed text
            // must be an item of exactly "Page 1 of ", separate from the page count.
            Assert.Contains("Page 1 of ", texts);
            // The printed run date is today in the current culture's short date format.
            Assert.Contains(DateTime.Today.ToShortDateString(), texts);
            // The layout starts Detail white, so the first row prints light gray and the second white.
            Color[] shades = page.Items.Where(i => i.Text == null && !i.IsLine && i.BackColor.A != 0).Select(i => i.BackColor).ToArray();
            // Background fills are taken as items with no text that are not lines and whose colour
            // is not fully transparent; exactly two must exist, one per detail row, in print
            // order.
            Assert.Equal(new[] { Color.LightGray, Color.White }, shades);
        }

        [Fact]
        public void SavingAsCsvWritesTheDetailColumnsFromTheData()
        {
            rptAuditLog report = new rptAuditLog();
            report.Run(AuditRows());
            // A GUID in the temp file name keeps runs from clashing, and the finally block deletes
            // the file even when an assertion fails.
            string path = Path.Combine(Path.GetTempPath(), "ihr-report-" + Guid.NewGuid() + ".csv");
            try
            {
                ReportColumns.SaveReport(report, path, ReportExportFormatEnum.CSV);
                string[] lines = File.ReadAllLines(path);
                // Three lines are one header line plus the two audit rows, every field quoted.
                Assert.Equal(3, lines.Length);
                // The header puts Object before User, unlike the DataTable's column order, so the
                // export follows the report's detail columns rather than the table.
                Assert.Equal("\"Action\",\"Created\",\"Object\",\"User\",\"Event\",\"Regarding\",\"Description\"", lines[0]);
                // Created is exported as the short date with its time of day dropped, and a value
                // containing a comma stays inside one quoted field.
                Assert.Equal("\"Write\",\"" + new DateTime(2024, 3, 5).ToShortDateString() + "\",\"Person\",\"alice\",\"Salary changed\",\"Smith, Ann\",\"from 100 to 120\"", lines[1]);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void PendingLeaveRequestsPrintTheDayOffAuthorizationAndCertificationDates()
        {
            // As Leave > Leave Reports > Leave Lists and Calendars > Pending Leave Requests... runs it, with the date fields ticked.
            using (SqlConnection connection = TestDatabase.Open())
            {
                LeaveType type = new LeaveType { Type = TestDatabase.Unique("Medical"), Abbreviation = "MED", Flags = LeaveTypeFlagEnum.Paid };
                int typeID = type.Insert(connection);
                int employeeID = Employees.Insert(connection, "", "Ann", "", TestDatabase.Unique("Pending"), "", "");
                DateTime day = new DateTime(2025, 3, 10);
                // Every date is an offset in days from the first day off: requested −9, expected
                // departure −1, authorization expires +20, first certified −3, LastMDNote −2 and
                // recertify +30. Together with 0 and 1 for the two days off, these offsets
                // reappear in the expected row below.
                UsedLeave leave = new UsedLeave { DepartingEmployeeID = employeeID, Status = LOAStatusEnum.Pending, Requested = day.AddDays(-9),
                    ExpectedDeparture = new NullableDate(day.AddDays(-1)), AuthorizationExpires = new NullableDate(day.AddDays(20)),
                    FirstCertified = new NullableDate(day.AddDays(-3)), LastMDNote = new NullableDate(day.AddDays(-2)), Recertify = new NullableDate(day.AddDays(30)) };
                // While a local transaction is pending, SqlClient rejects commands on the
                // connection that lack it, so the transaction is committed before the query and
                // cleanup calls run.
                SqlTransaction transaction = connection.BeginTransaction();
                int leaveID = leave.Insert(transaction);
                foreach (DateTime off in new[] { day, day.AddDays(1) })
                    new UsedLeaveItem { Date = off, Seconds = 8 * 3600, TypeID = typeID }.Insert(transaction, leaveID);
                transaction.Commit();
                try
                {
                    bool authorized;
                    // The batch holds the single employee, and the filter asks for pending used
                    // leave; the out flag is not checked.
                    DataTable table = EmployeeLeaves.ListAsTable(connection, Batches.Prepare(connection, new[] { employeeID }),
                        LeaveFilter.GetUsedLeave(false, LOAStatusEnum.Pending), out authorized);
                    rptLOAlletra report = new rptLOAlletra();
                    report.Run(new DataView(table), LeaveFieldEnum.FirstDayOff | LeaveFieldEnum.LastDayOff | LeaveFieldEnum.AuthorizationBegins
                        | LeaveFieldEnum.AuthorizationEnds | LeaveFieldEnum.FirstCertified | LeaveFieldEnum.LastCertified | LeaveFieldEnum.CertificationEnds, "Leaves of Absence");

                    string[] texts = report.Document.Pages.SelectMany(p => p.Items).Where(i => !string.IsNullOrEmpty(i.Text)).Select(i => i.Text).ToArray();
                    // The seven texts after the employee's name line must be the offsets 0, 1, −1,
                    // 20, −3, −2 and 30 formatted as short dates. They are the first and last day
                    // off, the authorization begin and end, the first and last certified, and the
                    // certification end, in that order.
                    Assert.Equal(new[] { 0, 1, -1, 20, -3, -2, 30 }.Select(d => new NullableDate(day.AddDays(d)).ToShortDateYYString("")),
                        texts.SkipWhile(t => !t.EndsWith(", Ann")).Skip(1).Take(7));
                }
                finally
                {
                    // Cleanup removes the leave, then the employee, then the leave type, so rows
                    // that refer to others are removed before what they refer to.
                    UsedLeaves.Delete(connection, leaveID);
                    Employees.Delete(connection, employeeID);
                    LeaveTypes.Delete(connection, typeID, NullableInt.Null);
                }
            }
        }

        [Fact]
        public void PendingLeaveRequestsWithTheWindowsOwnDatesListThePendingLeaveOfThisPayPeriod()
        {
            // As Reports > Leave Lists and Calendars > Pending Leave Requests... opens: every date tab at this pay period.
            using (SqlConnection connection = TestDatabase.Open())
            using (ctlLeaveFilter control = new ctlLeaveFilter())
            {
                int typeID = new LeaveType { Type = TestDatabase.Unique("Personal"), Abbreviation = "PER", Flags = LeaveTypeFlagEnum.Paid }.Insert(connection);
                int[] employeeIDs = { Employees.Insert(connection, "", "Ann", "", TestDatabase.Unique("Asking"), "", ""),
                    Employees.Insert(connection, "", "Bo", "", TestDatabase.Unique("Granted"), "", "") };
                int[] leaveIDs = new int[2];
                SqlTransaction transaction = connection.BeginTransaction();
                // Index 0 is a pending leave with no authorization date, and index 1 is an
                // approved leave authorized today. Both have a 4-hour item today, 4 * 3600 = 14400
                // seconds.
                for (int i = 0; i < 2; i++)
                {
                    leaveIDs[i] = new UsedLeave { DepartingEmployeeID = employeeIDs[i], Status = i == 0 ? LOAStatusEnum.Pending : LOAStatusEnum.Approved,
                        Requested = DateTime.Today, Authorized = i == 0 ? NullableDate.Null : new NullableDate(DateTime.Today) }.Insert(transaction);
                    new UsedLeaveItem { Date = DateTime.Today, Seconds = 4 * 3600, TypeID = typeID }.Insert(transaction, leaveIDs[i]);
                }
                transaction.Commit();
                try
                {
                    // Init sets the control as the Pending Leave Requests window opens, and
                    // GetFilter builds the query filter from the control's resulting state, so
                    // Init runs before GetFilter.
                    control.Init(TestDatabase.NewGlobal(), LeaveFilterControlDefaults.CreatePendingDefaults());
                    bool authorized;
                    DataTable table = EmployeeLeaves.ListAsTable(connection, Batches.Prepare(connection, employeeIDs), control.GetFilter(), out authorized);
                    // Only the pending leave's ID comes back, and the approved leave on the same
                    // day is left out.
                    Assert.Equal(new[] { leaveIDs[0] }, table.Rows.Cast<DataRow>().Select(r => (int)r["LeaveID"]));
                }
                finally
                {
                    for (int i = 0; i < 2; i++)
                    {
                        UsedLeaves.Delete(connection, leaveIDs[i]);
                        Employees.Delete(connection, employeeIDs[i]);
                    }
                    LeaveTypes.Delete(connection, typeID, NullableInt.Null);
                }
            }
        }

        [Fact]
        public void LeaveRequestsListEveryTickedStatusAndAManualAdjustmentOnlyWithTheApproved()
        {
            // As Reports > Leave Lists and Calendars > Leave Requests... runs it with the three statuses and the approval type Manager
            // ticked, then as Pending Leave Requests... opens; the manual adjustment of 2 used hours has no status.
            using (SqlConnection connection = TestDatabase.Open())
            using (ctlLeaveFilter control = new ctlLeaveFilter())
            {
                int typeID = new LeaveType { Type = TestDatabase.Unique("Sick"), Abbreviation = "SCK", Flags = LeaveTypeFlagEnum.Paid }.Insert(connection);
                int managerID = new LeaveApprovalType { Type = TestDatabase.Unique("Manager") }.Insert(connection);
                int[] employeeIDs = { Employees.Insert(connection, "", "Ann", "", TestDatabase.Unique("Requests"), "", ""),
                    Employees.Insert(connection, "", "Bo", "", TestDatabase.Unique("Requests"), "", ""), Employees.Insert(connection, "", "Cy", "", TestDatabase.Unique("Requests"), "", "") };
                // Index i picks the status: 0 is approved, authorized and of the Manager approval
                // type; 1 is denied and authorized with no approval type; 2 is pending and not
                // authorized.
                LOAStatusEnum[] statuses = { LOAStatusEnum.Approved, LOAStatusEnum.Denied, LOAStatusEnum.Pending };
                int[] leaveIDs = new int[3];
                SqlTransaction transaction = connection.BeginTransaction();
                for (int i = 0; i < 3; i++)
                {
                    leaveIDs[i] = new UsedLeave { DepartingEmployeeID = employeeIDs[i], Status = statuses[i], Requested = DateTime.Today,
                        Authorized = i < 2 ? new NullableDate(DateTime.Today) : NullableDate.Null, ApprovalTypeID = i == 0 ? new NullableInt(managerID) : NullableInt.Null }.Insert(transaction);
                    new UsedLeaveItem { Date = DateTime.Today, Seconds = 4 * 3600, TypeID = typeID }.Insert(transaction, leaveIDs[i]);
                }
                transaction.Commit();
                // A credit of −2 * 3600 = −7200 seconds for the first employee is the manual
                // adjustment of 2 used hours; it carries no status, so its row's Status Text is
                // empty.
                int adjustmentID = new EmployeeLeaveEarned { EmployeeID = employeeIDs[0], TypeID = typeID, CreditSeconds = -2 * 3600 }.Insert(connection, false);
                try
                {
                    // One batch serves both queries, since the same three employees are listed
                    // each time.
                    int batchID = Batches.Prepare(connection, employeeIDs);
                    bool authorized;
                    control.Init(TestDatabase.NewGlobal(), new LeaveFilterControlDefaults { ApprovalTypesMask = managerID });
                    // Sorted, the adjustment's empty Status Text comes first and is followed by
                    // the three statuses, four rows in all.
                    Assert.Equal(new[] { "", "Approved", "Denied", "Pending" }, EmployeeLeaves.ListAsTable(connection, batchID, control.GetFilter(), out authorized)
                        .Rows.Cast<DataRow>().Select(r => (string)r["Status Text"]).OrderBy(s => s));
                    control.Init(TestDatabase.NewGlobal(), LeaveFilterControlDefaults.CreatePendingDefaults());
                    // With the pending defaults only the pending request remains; the adjustment
                    // is dropped along with the approved and denied leaves.
                    Assert.Equal(new[] { "Pending" }, EmployeeLeaves.ListAsTable(connection, batchID, control.GetFilter(), out authorized)
                        .Rows.Cast<DataRow>().Select(r => (string)r["Status Text"]));
                }
                finally
                {
                    // The adjustment is deleted before the employee it belongs to.
                    EmployeeLeaves.DeleteLeaveEarned(connection, false, adjustmentID);
                    for (int i = 0; i < 3; i++)
                    {
                        UsedLeaves.Delete(connection, leaveIDs[i]);
                        Employees.Delete(connection, employeeIDs[i]);
                    }
                    LeaveApprovalTypes.Delete(connection, managerID);
                    LeaveTypes.Delete(connection, typeID, NullableInt.Null);
                }
            }
        }

        [Fact]
        public void TheSeniorityCalendarsNewHireAndOneYearBoxesPickThisYearsAndLastYearsHires()
        {
            // As Reports > Seniority Anniversaries > Seniority Anniversary Calendar, One Month... asks for this month, one box ticked.
            using (SqlConnection connection = TestDatabase.Open())
            using (ctlSeniorityRange range = new ctlSeniorityRange())
            {
                // Three employees share one unique last name and are hired today, one year ago and
                // two years ago, so each index equals that employee's years of seniority.
                string last = TestDatabase.Unique("Anniversary");
                int[] hired = new int[3];
                for (int years = 0; years < 3; years++)
                {
                    hired[years] = Employees.Insert(connection, "", "Ann" + years, "", last, "", "");
                    using (SqlTransaction transaction = connection.BeginTransaction())
                    {
                        // Each hire runs in its own transaction and is committed before the next
                        // employee is inserted on the same connection.
                        Employees.Hire(transaction, hired[years], DateTime.Today.AddYears(-years));
                        transaction.Commit();
                    }
                }
                try
                {
                    ((System.Windows.Forms.RadioButton)range.Controls.Find("radChecked", true)[0]).Checked = true;
                    string[] boxes = { "New hire", "One year" };
                    for (int years = 0; years < 2; years++)
                    {
                        // Exactly one box is ticked per pass: New hire on pass 0 and One year on
                        // pass 1. Pass 0 must return only the employee hired this year, pass 1
                        // only the one hired a year ago, and neither pass the two-year hire.
                        foreach (System.Windows.Forms.CheckBox box in range.Controls.Find("pnlChecks", true)[0].Controls)
                            box.Checked = box.Text == boxes[years];
                        DataTable table;
                        // SeniorityMask is read back from the control after the boxes are ticked,
                        // and the month range is the current month alone.
                        using (IDataReader reader = Employees.ListSeniorityAnniversariesAsReader(connection, Batches.Prepare(connection, hired),
                            range.SeniorityMask, DateTime.Today.Month, DateTime.Today.Month, DateTime.Today.Year))
                            table = Data.ConvertDataReaderToDataTable(reader);
                        Assert.Equal(new[] { hired[years] }, table.Rows.Cast<DataRow>().Select(r => (int)r["EmployeeID"]));
                    }
                }
                finally
                {
                    foreach (int employeeID in hired)
                        Employees.Delete(connection, employeeID);
                }
            }
        }

        [Fact]
        public void LeaveHistoryHeadsEachMonthOfTheLeaveTheCalendarQueryReturns()
        {
            // As Leave > Leave History runs it: the calendar entries of a batch of employees, then the report.
            using (SqlConnection connection = TestDatabase.Open())
            {
                LeaveType type = new LeaveType { Type = TestDatabase.Unique("Vacation"), Abbreviation = "VAC", Flags = LeaveTypeFlagEnum.Paid };
                int typeID = type.Insert(connection);
                int employeeID = Employees.Insert(connection, "", "Ann", "", TestDatabase.Unique("History"), "", "");
                UsedLeave leave = new UsedLeave { DepartingEmployeeID = employeeID, Status = LOAStatusEnum.Approved, Requested = DateTime.Today };
                SqlTransaction transaction = connection.BeginTransaction();
                int leaveID = leave.Insert(transaction);
                // The two day items straddle the end of a month, so the report must print both
                // month headings with the last day of the first month between them.
                foreach (DateTime day in new[] { new DateTime(2025, 3, 31), new DateTime(2025, 4, 1) })
                    new UsedLeaveItem { Date = day, Seconds = 8 * 3600, TypeID = typeID }.Insert(transaction, leaveID);
                transaction.Commit();
                try
                {
                    DataTable table;
                    // The query window spans both months that hold the leave.
                    using (IDataReader reader = EmployeeLeaves.ListCalendarEntriesAsReader(connection, Batches.Prepare(connection, new[] { employeeID }),
                        new DateTime(2025, 3, 1), new DateTime(2025, 4, 30), LeaveCalendarOptionMaskEnum.IncludePendingIfReadAllowed, int.MaxValue))
                        table = Data.ConvertDataReaderToDataTable(reader);

                    rptLeaveHistory report = new rptLeaveHistory();
                    report.Run(table, false);

                    string[] texts = report.Document.Pages.SelectMany(p => p.Items).Where(i => !string.IsNullOrEmpty(i.Text)).Select(i => i.Text).ToArray();
                    // Month headings use the current culture's month names, so the expected
                    // headings are built the same way instead of being hard-coded.
                    string march = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(3);
                    string april = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(4);
                    Assert.Contains("2025", texts);
                    // The first month's name comes before day "31", which comes before the next
                    // month's name, so the day prints under its own month's heading.
                    Assert.True(Array.IndexOf(texts, march) < Array.IndexOf(texts, "31") && Array.IndexOf(texts, "31") < Array.IndexOf(texts, april));
                }
                finally
                {
                    UsedLeaves.Delete(connection, leaveID);
                    Employees.Delete(connection, employeeID);
                    LeaveTypes.Delete(connection, typeID, NullableInt.Null);
                }
            }
        }
    }
}
