/*
 * Opens report filter dialogs as the main window would, presses Preview from the Shown handler,
 * and reads the rendered report from the viewer. That viewer appears as the only MDI child of a
 * bare MDI container form. Report text is gathered by flattening the items of every page and
 * keeping those that carry text. Some tests then use an item's vertical position to tie values to
 * the same printed line. Other tests skip rendering and check only what a dialog or settings
 * object builds from saved user settings. Rows created for a report are removed in finally blocks,
 * so cleanup runs even when an assert fails.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using DataDynamics.ActiveReports.Document;
using QuaroTo;
using Global = QuaroTo.Global;
using WellaRia;
using WelleFen;
using Xunit;

namespace InstantHR.Tests
{
    // Report filter dialogs the main window opens, run through their own Preview against the stand-in and db/.
    public class ReportFilters
    {
        /// <summary>
        /// Reports &gt; Occurrences &gt; Summary for a single occurrence type: the new employee's
        /// balance appears with two decimals.
        /// </summary>
        [Fact]
        public void TheOccurrencesSummaryShowsEachEmployeesBalanceInTheMainWindow()
        {
            using (SqlConnection connection = TestDatabase.Open())
            using (Form main = new Form { IsMdiContainer = true })
            {
                string last = TestDatabase.Unique("Tardy");
                int typeID = new OccurrenceType { Type = TestDatabase.Unique("Late"), Abbreviation = "L" }.Insert(connection);
                int employee = Employees.Insert(connection, "", "Lou", "", last, "", "");
                // A weight of 1.5 is expected to print as "1.50" further down.
                int occurrenceID = new Occurrence { EmployeeID = employee, TypeID = typeID, Date = DateTime.Today, Expires = NullableDate.Null, Weight = 1.5M, Note = "" }.Insert(connection);
                try
                {
                    // As Reports > Occurrences > Summary opens it.
                    using (ZenlaBex.frmFilterAdvancedOccurrences form = new ZenlaBex.frmFilterAdvancedOccurrences())
                    {
                        form.Shown += delegate
                        {
                            // Limiting the report to the new type keeps other occurrences out of
                            // the balance being checked.
                            TestDatabase.Find<SelriVel.ctlSelectOccurrenceType>(form).SelectedInt = typeID;
                            form.Controls.OfType<Button>().Single(b => b.Text == "Preview...").PerformClick();
                        };
                        form.ShowDialog(main, TestDatabase.NewGlobal(), FilterCriteriaEmployees.Active2);
                    }
                    // Single requires the preview to have opened exactly one child window in the
                    // container.
                    Form viewer = main.MdiChildren.Single();
                    // Items from all pages are flattened in page order, and items without text,
                    // such as lines, are dropped.
                    string[] texts = TestDatabase.Find<DataDynamics.ActiveReports.Viewer.Viewer>(viewer).Document.Pages.Cast<Page>()
                        .SelectMany(p => p.Items.Cast<Page.Item>()).Where(i => i.Text != null).Select(i => i.Text).ToArray();
                    Assert.Contains("Occurrences Summary", texts);
                    Assert.Contains(texts, t => t.Contains(last));
                    Assert.Contains("1.50", texts);
                }
                finally
                {
                    Occurrences.Delete(connection, occurrenceID);
                    Employees.Delete(connection, employee);
                    OccurrenceTypes.Delete(connection, typeID);
                }
            }
        }

        // Reports > Benefits > List of Employees Eligible for Benefit..., this year, "not enrolled": an employee first enrolled
        // within the year is left out, one first enrolled after it is listed.
        [Fact]
        public void TheEligibleNotEnrolledListLeavesOutThoseEnrolledInThePeriod()
        {
            using (SqlConnection connection = TestDatabase.Open())
            using (Form main = new Form { IsMdiContainer = true })
            {
                DateTime first = new DateTime(DateTime.Today.Year, 1, 1);
                int benefitID = new InsuranceBenefit { Benefit = TestDatabase.Unique("Eligible"), Note = "", DeductionCode = "" }.Insert(connection);
                string inPeriod = TestDatabase.Unique("Inside"), later = TestDatabase.Unique("Later");
                int[] employees = { Employees.Insert(connection, "", "Ann", "", inPeriod, "", ""), Employees.Insert(connection, "", "Bob", "", later, "", "") };
                // Both people become eligible on 1 January of this year. For i = 0 the first
                // enrollment falls on that same day, inside the period; for i = 1 it falls on 1
                // January of next year, after the period.
                for (int i = 0; i < 2; i++)
                    new EmployeeBenefit { EmployeeID = employees[i], BenefitID = benefitID, Provider = "Blue", Plan = "PPO", Coverage = "Single", IndividualPolicyNumber = "",
                        GroupPolicyNumber = "", Note = "", Eligible = new NullableDate(first), FirstEnrolled = new NullableDate(first.AddYears(i)), LastEnrolled = NullableDate.Null,
                        Notified = NullableDate.Null, Declined = NullableDate.Null, Expires = NullableDate.Null }.Update(connection);
                try
                {
                    Global global = TestDatabase.NewGlobal();
                    PeriodBenefitReportSettings settings = global.UserSettings.EligiblePeriodBenefitReportSettings;
                    settings.Tag = -1;
                    settings.BenefitID = NullableInt.Int(benefitID);
                    // ThisYear makes the period the current calendar year, against which the two
                    // enrollment dates are judged.
                    settings.SelectedPeriod = new SelectedPeriodStandard(PeriodOptionEnum.ThisYear);
                    using (ZenlaBex.frmFilterAdvancedPeriodBenefitEligible form = new ZenlaBex.frmFilterAdvancedPeriodBenefitEligible())
                    {
                        // Removing the ampersand lets the button match whether or not its caption
                        // carries a mnemonic.
                        form.Shown += delegate { form.Controls.OfType<Button>().Single(b => b.Text.Replace("&", "") == "Preview...").PerformClick(); };
                        form.ShowDialog(main, global);
                    }
                    string[] texts = TestDatabase.Find<DataDynamics.ActiveReports.Viewer.Viewer>(main.MdiChildren.Single()).Document.Pages.Cast<Page>()
                        .SelectMany(p => p.Items.Cast<Page.Item>()).Where(i => i.Text != null).Select(i => i.Text).ToArray();
                    Assert.Contains(texts, t => t.Contains(later));
                    Assert.DoesNotContain(texts, t => t.Contains(inPeriod));
                }
                finally
                {
                    foreach (int employee in employees)
                        Employees.Delete(connection, employee);
                    InsuranceBenefits.Delete(connection, benefitID);
                }
            }
        }

        // Reports > Timecards > Timecard Summary, "Group by day for one week, starting" a past day, picked at some time of
        // that day as the date box holds it: the week starts on that day.
        [Fact]
        public void TheTimecardSummarysWeekOfDaysStartsOnThePickedDay()
        {
            using (ZenlaBex.ctlGroupByPeriod group = new ZenlaBex.ctlGroupByPeriod())
            {
                group.Controls.Find("rdoDay", true).OfType<RadioButton>().Single().Checked = true;
                // The picker holds 10:00 on a day nine days back. The assert expects the
                // selection's date at midnight of that day, so the time of day must be dropped.
                group.Controls.Find("dtpDay", true).OfType<DateTimePicker>().Single().Value = DateTime.Today.AddDays(-9).AddHours(10);
                Assert.Equal(DateTime.Today.AddDays(-9), group.GetSelection().Date);
            }
        }

        // Reports > Employee Profile..., reopened after a preview for a range of dates: the range is chosen and its dates
        // can be changed.
        [Fact]
        public void TheEmployeeProfileReopensWithItsRangeOfDatesToChange()
        {
            using (Form main = new Form { IsMdiContainer = true })
            {
                Global global = TestDatabase.NewGlobal();
                // Saved settings with a range from one month back to today, as a previous preview
                // would leave them.
                global.UserSettings.ProfileFilter = new ProfileFilter { Start = DateTime.Today.AddMonths(-1), Stop = DateTime.Today };
                bool chosen = false, editable = false;
                using (ZenlaBex.frmFilterEmployeeProfile form = new ZenlaBex.frmFilterEmployeeProfile())
                {
                    form.Shown += delegate
                    {
                        // Both values are read inside Shown, after the dialog has loaded its
                        // settings and before it closes.
                        chosen = form.Controls.Find("radioDateRange", true).OfType<RadioButton>().Single().Checked;
                        editable = form.Controls.Find("ctlRange", true).Single().Enabled;
                        form.Close();
                    };
                    form.ShowDialog(main, main, global, true, 0, NullableInt.Null);
                }
                Assert.True(chosen);
                Assert.True(editable);
            }
        }

        // Reports > Timecards > Timecard Summary for Payroll..., reopened after a preview "between" two dates: the same dates.
        [Fact]
        public void TheTimecardSummaryForPayrollReopensWithItsDatesBetween()
        {
            using (Form main = new Form { IsMdiContainer = true })
            {
                Global global = TestDatabase.NewGlobal();
                // A custom period from 16 days back to 12 days back, which the filter list should
                // offer again unchanged.
                global.UserSettings.TimecardSummaryFilterPeriod = new SelectedPeriodCustom(DateTime.Today.AddDays(-16), DateTime.Today.AddDays(-12));
                DateTime start = DateTime.MinValue, stop = DateTime.MinValue;
                using (ZenlaBex.frmFilterAdvancedTCSummary2 form = new ZenlaBex.frmFilterAdvancedTCSummary2())
                {
                    form.Shown += delegate { TestDatabase.Find<ZenlaBex.ctlFilterList>(form).GetPeriod(out start, out stop); form.Close(); };
                    form.ShowDialog(main, global);
                }
                Assert.Equal(DateTime.Today.AddDays(-16), start);
                Assert.Equal(DateTime.Today.AddDays(-12), stop);
            }
        }

        // Reports > Timecards > Timecard Summary Report..., "Group by day for one payroll" picked on the period's last day:
        // a column a day from the period's first, and a person's time on that first day in the row's total.
        [Fact]
        public void TheTimecardSummaryByDayForOnePayrollShowsThePeriodsDays()
        {
            using (SqlConnection connection = TestDatabase.Open())
            using (Form main = new Form { IsMdiContainer = true })
            {
                DateTime start, stop;
                // Picks the payroll period that contains the day 30 days back; start is its first
                // day and stop its last.
                Company.GetPayrollPeriod(connection, DateTime.Today.AddDays(-30), out start, out stop);
                string last = TestDatabase.Unique("Payroll");
                int employee = Employees.Insert(connection, "", "Ann", "", last, "", "");
                // Five hours, 5 × 3600 = 18000 seconds, starting at 08:00 on the period's first
                // day, so the row's total should read "5.00".
                int timeID = new EmployeeTime { EmployeeID = employee, In = start.AddHours(8), Seconds = 5 * 3600, TypeID = TimeTypes.GetFirstTypeIDV44(connection),
                    StatusID = EmployeeTimeStatusEnum.Pending }.Insert(connection);
                try
                {
                    Global global = TestDatabase.NewGlobal();
                    // Grouping by day for one payroll, with the date on the period's last day; the
                    // columns must still begin at the period's first day.
                    global.UserSettings.TimeSummaryFilterSettings.Selection = new GroupByPeriodSelection { GroupBy = TimecardReportColumnRadioEnum.DayPayroll, Date = stop };
                    using (ZenlaBex.frmFilterTimeSummary form = new ZenlaBex.frmFilterTimeSummary())
                    {
                        form.Shown += delegate { form.Controls.OfType<Button>().Single(b => b.Text == "&Preview...").PerformClick(); };
                        form.ShowDialog(main, global);
                    }
                    Page.Item[] items = TestDatabase.Find<DataDynamics.ActiveReports.Viewer.Viewer>(main.MdiChildren.Single()).Document.Pages.Cast<Page>()
                        .SelectMany(p => p.Items.Cast<Page.Item>()).Where(i => i.Text != null).ToArray();
                    // The name and the total share a line only if their items have the same Y
                    // position. Last takes the final item at that Y in page item order as the row
                    // total.
                    float row = items.Single(i => i.Text.Contains(last)).Bounds.Y;
                    Assert.Equal("5.00", items.Last(i => i.Bounds.Y == row).Text);
                    // One column heading must be the period's first day, formatted with the
                    // short-date format NullableDate supplies.
                    Assert.Contains(items, i => i.Text == start.ToString(NullableDate.GetShortDateYYFormatString()));
                }
                finally
                {
                    EmployeeTimes.Delete(connection, timeID);
                    Employees.Delete(connection, employee);
                }
            }
        }

        // Reports > Training > List People without Selected Training...: the list closes with its totals
        // footer's rule under the rows.
        [Fact]
        public void TheEmployeesWithoutTrainingListClosesWithItsFooterRule()
        {
            using (SqlConnection connection = TestDatabase.Open())
            using (Form main = new Form { IsMdiContainer = true })
            {
                int trainingID = Trainings.Insert(connection, TestDatabase.Unique("Safety"));
                string last = TestDatabase.Unique("Untrained");
                int employee = Employees.Insert(connection, "", "Una", "", last, "", "");
                try
                {
                    using (ZenlaBex.frmFilterEmployeesListNoTraining form = new ZenlaBex.frmFilterEmployeesListNoTraining())
                    {
                        form.Shown += delegate
                        {
                            TestDatabase.Find<SelriVel.ctlSelectTraining>(form).SelectedInt = trainingID;
                            form.Controls.OfType<Button>().Single(b => b.Text == "&Preview...").PerformClick();
                        };
                        form.ShowDialog(main, TestDatabase.NewGlobal());
                    }
                    Page.Item[] items = TestDatabase.Find<DataDynamics.ActiveReports.Viewer.Viewer>(main.MdiChildren.Single()).Document.Pages.Cast<Page>()
                        .Last().Items.Cast<Page.Item>().ToArray();
                    float row = items.Single(i => i.Text != null && i.Text.Contains(last)).Bounds.Y;
                    // The footer's rule is a line item whose Y position lies below the employee's
                    // row.
                    Assert.Contains(items, i => i.IsLine && i.Bounds.Y > row);
                }
                finally
                {
                    Employees.Delete(connection, employee);
                    Trainings.Delete(connection, trainingID);
                }
            }
        }

        // A leaves-of-absence report's settings filter by when authorization begins and when it was given, as its filter dialog does.
        [Fact]
        public void TheLeavesOfAbsenceSettingsFilterByBothAuthorizedPeriods()
        {
            LeavesOfAbsenceReportSettings settings = new LeavesOfAbsenceReportSettings();
            // A January period for when authorization begins and a March period for when it was
            // given.
            settings.AuthorizedStart = new SelectedPeriodCustom(new DateTime(2024, 1, 1), new DateTime(2024, 1, 31));
            settings.AuthorizedDuring = new SelectedPeriodCustom(new DateTime(2024, 3, 1), new DateTime(2024, 3, 31));
            LeaveFilter filter = settings.GetLeaveFilter();
            // The January period's stop, 31 January, becomes FirstAuthorizedStop, and the March
            // period's start, 1 March, becomes AuthorizedStart.
            Assert.Equal(new DateTime(2024, 1, 31), filter.FirstAuthorizedStop);
            Assert.Equal(new DateTime(2024, 3, 1), filter.AuthorizedStart);
        }

        // Reports > Leave Lists and Calendars > Single Leave of Absence..., opened with no employee chosen in the main window:
        // the dialog picks the first employee itself, and lists that employee's approved leave.
        [Fact]
        public void TheSingleLeaveOfAbsenceListsTheLeaveOfTheEmployeeItPicksItself()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                int typeID = new LeaveType { Type = TestDatabase.Unique("Vacation"), Abbreviation = "V", Flags = LeaveTypeFlagEnum.Paid }.Insert(connection);
                int employee = Employees.Insert(connection, "", "Ann", "", TestDatabase.Unique("0Absent"), "", "");
                // The leave and its single day are inserted in one transaction, so the leave is
                // not committed without its item.
                SqlTransaction transaction = connection.BeginTransaction();
                int leaveID = new UsedLeave { DepartingEmployeeID = employee, Status = LOAStatusEnum.Approved, Requested = DateTime.Today,
                    Authorized = new NullableDate(DateTime.Today) }.Insert(transaction);
                new UsedLeaveItem { Date = DateTime.Today, Seconds = 8 * 3600, TypeID = typeID }.Insert(transaction, leaveID);
                transaction.Commit();
                try
                {
                    NullableInt picked = NullableInt.Null;
                    int listed = -1;
                    using (ZenlaBex.frmFilterEmployeeLOA form = new ZenlaBex.frmFilterEmployeeLOA())
                    {
                        form.Shown += delegate
                        {
                            // The chosen employee and the list are read only after
                            // TestDatabase.Pump(2) has been called.
                            TestDatabase.Pump(2);
                            picked = form.EmployeeID;
                            listed = TestDatabase.Find<ListView>(form).Items.Count;
                            // Setting DialogResult on a modal form closes it, so ShowDialog
                            // returns after the values have been read.
                            form.DialogResult = DialogResult.Cancel;
                        };
                        // NullableInt.Null means no employee is chosen in the main window, so the
                        // dialog has to pick one itself.
                        form.ShowDialog(null, TestDatabase.NewGlobal(), NullableInt.Null);
                    }
                    Assert.Equal(employee, picked.ID);
                    Assert.Equal(1, listed);
                }
                finally
                {
                    // The leave is deleted before the employee and the leave type it refers to.
                    UsedLeaves.Delete(connection, leaveID);
                    Employees.Delete(connection, employee);
                    LeaveTypes.Delete(connection, typeID, NullableInt.Null);
                }
            }
        }
    }
}
