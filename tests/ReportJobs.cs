/*
 * Runs the application's report menus end to end as xUnit facts. Each test seeds records through
 * the data layer on its own SqlConnection, then calls Preview. Preview opens a fresh main window,
 * walks a menu path and lets a UI timer fill in and preview the modal filter dialog that appears.
 * It then returns the text items of the pages the report viewer opened. Message boxes and
 * exceptions raised on the way come back in the same list as "shown ..." and "threw ..." strings.
 * Tests clean up their seeded rows in finally blocks, and the main window is always closed before
 * the next test opens one.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DataDynamics.ActiveReports;
using WellaRia;
using WelleFen;
using Xunit;
using CheckBox = System.Windows.Forms.CheckBox;

namespace InstantHR.Tests
{
    // Each report family from its Reports menu item through its filter dialog's Preview into the viewer,
    // over employees the test seeds; the rows are read off the pages the viewer shows.
    public class ReportJobs
    {
        /// <summary>
        /// Builds the main window against the test database with the loaded user settings and shows
        /// it. It then closes every MDI child that opened with it, so menu clicks and later
        /// MdiChildren checks start from an empty workspace. MdiChildren returns an array, so
        /// closing forms inside the loop does not disturb the iteration. The closing pump gives
        /// those closes time to finish before the caller starts clicking.
        /// </summary>
        static frmMain OpenMain()
        {
            frmMain main = new frmMain();
            main.Init(TestDatabase.ConnectionString, UserSettings2.Load(), false, "ihr");
            main.Show();
            foreach (Form form in main.MdiChildren)
                form.Close();
            TestDatabase.Pump(0.3);
            return main;
        }

        /// <summary>
        /// Depth-first search for a Preview button, comparing text with the mnemonic ampersands
        /// removed, so "&amp;Preview..." matches. A form's own buttons are checked before its
        /// nested containers are searched. Null means no such button exists anywhere in the tree,
        /// and Preview's timer reads that as "this modal form is a message box".
        /// </summary>
        static Button PreviewButton(Control parent)
        {
            return parent.Controls.OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "").StartsWith("Preview"))
                ?? parent.Controls.Cast<Control>().Select(PreviewButton).FirstOrDefault(b => b != null);
        }

        // Clicks the menu item: its dialog is set up by prepare and previewed, message boxes are answered and kept
        // as "shown ...". Returns what was shown and the text of the pages of the report the viewer opened.
        static List<string> Preview(string path, Action<Form> prepare, out ActiveReport report)
        {
            frmMain main = OpenMain();
            // Snapshot of the forms open before the menu click. The timer and the viewer search
            // only look at forms missing from this set, so the main window and anything left over
            // from earlier are never taken for the dialog or the viewer.
            HashSet<Form> before = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            List<string> seen = new List<string>();
            // Marks each dialog as dealt with, so later ticks skip it while it is still closing. A
            // dialog is removed again only when its Preview button is still disabled, so that it
            // gets another look on the next tick.
            HashSet<Form> handled = new HashSet<Form>();
            // The out parameter must be assigned on every path. It stays null when no report
            // viewer opened, for example when the dialog only showed a message box.
            report = null;
            try
            {
                // A Windows Forms timer ticks on the UI thread's message loop. Because of that it
                // keeps firing while the menu click below sits inside the dialog's modal
                // ShowDialog loop, and that is how the test gets to act on a modal dialog it
                // cannot otherwise reach. Ticks come every 100 ms.
                using (Timer timer = new Timer { Interval = 100 })
                {
                    timer.Tick += delegate
                    {
                        // OpenForms is copied with ToArray because the posted handlers below can
                        // close forms while this loop is still running.
                        foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                        {
                            // Skips forms that were already open, forms that are not modal (such
                            // as the viewer and MDI children), hidden forms, busy-message forms,
                            // and dialogs already handled. handled.Add comes last, so a form is
                            // marked only once it has passed every other test.
                            if (before.Contains(form) || !form.Modal || !form.Visible || form.GetType().Name.StartsWith("frmBusyMessage") || !handled.Add(form))
                                continue;
                            Button preview = PreviewButton(form);
                            if (preview == null)
                            {
                                // Message-box forms are read through their private msgbox_text
                                // field. A modal form without that field is recorded by its type
                                // name instead. The result looks like "shown Nothing matched your
                                // criteria.", which is what the audit-log test asserts.
                                FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                                seen.Add("shown " + (text == null ? form.GetType().Name : text.GetValue(form)));
                                // Posted rather than run in place, so the dialog's result is set
                                // from its own message loop after this tick returns. Setting
                                // DialogResult on a modal form ends its ShowDialog.
                                form.BeginInvoke((MethodInvoker)delegate { form.DialogResult = DialogResult.Cancel; });
                                continue;
                            }
                            // Some dialogs enable Preview once their columns are loaded.
                            if (!preview.Enabled)
                            {
                                // Clearing the mark lets the next tick, 100 ms later, find the
                                // button again. A dialog whose Preview never enables is retried on
                                // every tick until the timer stops.
                                handled.Remove(form);
                                continue;
                            }
                            // prepare runs on the UI thread before the click, so it can set
                            // pickers, radio buttons and check boxes directly. A null prepare
                            // previews the dialog exactly as it opened, with its saved settings.
                            if (prepare != null)
                                prepare(form);
                            // The click and the wait after it run after this tick returns, from
                            // the dialog's own message loop. Any message box the click shows then
                            // goes through the same timer as any other modal form.
                            form.BeginInvoke((MethodInvoker)delegate
                            {
                                // Exceptions from the report are recorded as "threw" plus the
                                // innermost message instead of failing the tick. The test sees
                                // them in the returned list, and in the failure text of asserts
                                // that join it.
                                try { preview.PerformClick(); }
                                catch (Exception e) { seen.Add("threw " + e.GetBaseException().Message); }
                                // A report that runs on a worker closes the dialog when it is shown.
                                for (DateTime until = DateTime.Now.AddSeconds(5); !form.IsDisposed && form.Visible && DateTime.Now < until; )
                                    TestDatabase.Pump(0.1);
                                // If the dialog is still visible after the five-second wait,
                                // cancelling it ends its ShowDialog. The menu click then returns
                                // and the test can go on.
                                if (!form.IsDisposed && form.Visible)
                                    form.DialogResult = DialogResult.Cancel;
                            });
                        }
                    };
                    // The timer has to be running before the click, because PerformClick does not
                    // return until the modal dialog it opens has closed.
                    timer.Start();
                    // A path such as "Reports > Audit Log..." becomes ["Reports", "Audit Log..."].
                    // Each step must match exactly one item at its level once ampersands are
                    // removed. Single throws when none or several match, which fails the test at
                    // the step whose text is wrong.
                    string[] steps = path.Split('>').Select(t => t.Trim()).ToArray();
                    // The walk starts at the main window's menu and moves down through MenuItem,
                    // which also derives from Menu. After the last step, menu holds the item to
                    // click.
                    Menu menu = main.Menu;
                    foreach (string step in steps)
                        menu = menu.MenuItems.Cast<MenuItem>().Single(i => i.Text.Replace("&", "") == step);
                    try { ((MenuItem)menu).PerformClick(); }
                    catch (Exception e) { seen.Add("threw " + e.GetBaseException().Message); }
                    // After the click returns, the timer stays on for another 1.5 seconds of
                    // pumping. Dialogs and message boxes that open late are still handled, and the
                    // viewer gets time to render before its pages are read.
                    TestDatabase.Pump(1.5);
                    timer.Stop();
                }
                // Only viewers opened since the snapshot are read. ToArray is needed because each
                // one is closed inside the loop. If several open, their texts follow one another
                // and report ends up as the last one.
                foreach (Form viewer in Application.OpenForms.Cast<Form>().Where(f => !before.Contains(f) && f is ZenlaBex.frmReportViewer).ToArray())
                {
                    // The viewer's report is read from its private m_oReport field, so callers can
                    // inspect page layout or export it.
                    report = (ActiveReport)typeof(ZenlaBex.frmReportViewer).GetField("m_oReport", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(viewer);
                    // Every non-empty text item of every page is added in page and item order,
                    // after any messages. Tests rely on that order when they take the items just
                    // after a name, for example the period and status after an employee's row.
                    seen.AddRange(report.Document.Pages.SelectMany(p => p.Items).Where(i => !string.IsNullOrEmpty(i.Text)).Select(i => i.Text));
                    viewer.Close();
                }
            }
            finally
            {
                // The main window is closed and disposed even when a step threw, and the pump lets
                // the close finish. Without it, the next test's OpenMain could run while this
                // window still holds the menus.
                main.Close();
                main.Dispose();
                TestDatabase.Pump(0.3);
            }
            // Messages and exceptions come first, in the order they happened, followed by the
            // report's text.
            return seen;
        }

        /// <summary>
        /// For tests that only need the text, this overload discards the report.
        /// </summary>
        static List<string> Preview(string path, Action<Form> prepare)
        {
            ActiveReport report;
            return Preview(path, prepare, out report);
        }

        // Every date choice of the dialog set to "regardless", and every type of leave ticked.
        static void Regardless(Form form)
        {
            // Ticks every radio button anywhere in the form whose caption contains "regardless",
            // with a case-sensitive match. It works on dialogs whose date groups are nested in
            // other containers.
            foreach (RadioButton choice in Controls(form).OfType<RadioButton>().Where(r => r.Text.Contains("regardless")))
                choice.Checked = true;
            // Dialogs without a leave-type control get an empty list, so the loop below does
            // nothing instead of failing. That lets Regardless be used on any dialog, such as the
            // task and training ones.
            SelriVel.ctlLeaveCategoryMask types = TestDatabase.Find<SelriVel.ctlLeaveCategoryMask>(form);
            CheckedListBox list = types == null ? new CheckedListBox() : TestDatabase.Find<CheckedListBox>(types);
            // Every leave type is ticked, including the one the test just added, whatever the
            // saved selection held.
            for (int i = 0; i < list.Items.Count; i++)
                list.SetItemChecked(i, true);
        }

        /// <summary>
        /// Lazy pre-order walk over all descendants: each child is followed by its own children.
        /// The parent itself is not included. Tests search it by type, name or caption.
        /// </summary>
        static IEnumerable<Control> Controls(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Controls(c)));
        }

        /// <summary>
        /// Inserts a person with only a first and last name, then records the hire on the given
        /// date in a transaction of its own. No department is set.
        /// </summary>
        static int AddHired(SqlConnection connection, string first, string last, DateTime hired)
        {
            int employeeID = Employees.Insert(connection, "", first, "", last, "", "");
            using (SqlTransaction transaction = connection.BeginTransaction())
            {
                Employees.Hire(transaction, employeeID, hired);
                transaction.Commit();
            }
            return employeeID;
        }

        /// <summary>
        /// Same as AddHired, but hired two years ago. It then reads the employee's org record, sets
        /// its department and writes it back inside the same transaction, so both the hire and the
        /// department are committed together. Tests that need no department pass 0.
        /// </summary>
        static int AddEmployee(SqlConnection connection, string first, string last, int departmentID)
        {
            int employeeID = Employees.Insert(connection, "", first, "", last, "", "");
            using (SqlTransaction transaction = connection.BeginTransaction())
            {
                Employees.Hire(transaction, employeeID, DateTime.Today.AddYears(-2));
                EmployeeOrgSelect org = Employees.SelectOrg(transaction, employeeID);
                org.DepartmentID = departmentID;
                Employees.Update(transaction, org, employeeID);
                transaction.Commit();
            }
            return employeeID;
        }

        /// <summary>
        /// Adds a leave request of two days on one leave type: 8 hours on day and 4 on the next, 12
        /// hours in all, which is the "12.00" the itemization asserts. It is requested a week
        /// before day, and authorized five days before day only when approved. The request and its
        /// items commit together, and the leave's ID is returned after the commit.
        /// </summary>
        static int AddLeave(SqlConnection connection, int employeeID, LOAStatusEnum status, int typeID, DateTime day, NullableDate expectedReturn)
        {
            UsedLeave leave = new UsedLeave { DepartingEmployeeID = employeeID, Status = status, Requested = day.AddDays(-7), Note = "Trip",
                ExpectedReturn = expectedReturn, Authorized = status == LOAStatusEnum.Approved ? new NullableDate(day.AddDays(-5)) : NullableDate.Null };
            using (SqlTransaction transaction = connection.BeginTransaction())
            {
                int leaveID = leave.Insert(transaction);
                new UsedLeaveItem { Date = day, Seconds = 8 * 3600, TypeID = typeID }.Insert(transaction, leaveID);
                new UsedLeaveItem { Date = day.AddDays(1), Seconds = 4 * 3600, TypeID = typeID }.Insert(transaction, leaveID);
                transaction.Commit();
                return leaveID;
            }
        }

        /// <summary>
        /// Seeds a department, a paid leave type, Ada with two approved leaves (one 20 days ago
        /// with a return date, one 30 days before that) and Abe with a pending request 20 days
        /// ahead. It then checks four leave reports against them.
        /// </summary>
        [Fact]
        public void LeaveReportsListItemizedPendingApprovedAndLostTimeRows()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                string last = TestDatabase.Unique("Leave");
                Department department = new Department { DepartmentText = TestDatabase.Unique("Leave Dept") };
                int departmentID = department.Insert(connection);
                int typeID = new LeaveType { Type = TestDatabase.Unique("Report"), Abbreviation = "RP", Flags = LeaveTypeFlagEnum.Paid }.Insert(connection);
                int away = AddEmployee(connection, "Ada", last, departmentID);
                int asking = AddEmployee(connection, "Abe", last, departmentID);
                DateTime day = DateTime.Today.AddDays(-20);
                int approved = AddLeave(connection, away, LOAStatusEnum.Approved, typeID, day, new NullableDate(day.AddDays(3)));
                int earlier = AddLeave(connection, away, LOAStatusEnum.Approved, typeID, day.AddDays(-30), NullableDate.Null);
                int pending = AddLeave(connection, asking, LOAStatusEnum.Pending, typeID, DateTime.Today.AddDays(20), NullableDate.Null);
                try
                {
                    // Counts the TempX rows keyed by Ada's ID before the itemization runs, so the
                    // count afterwards can be compared with it.
                    SqlCommand batched = new SqlCommand("SELECT COUNT(*) FROM TempX WHERE X = @x", connection);
                    batched.Parameters.AddWithValue("@x", away);
                    long batchedBefore = Convert.ToInt64(batched.ExecuteScalar());
                    List<string> itemized = Preview("Reports > Leave Lists and Calendars > Leave Itemization and Summary for One Employee...",
                        form => TestDatabase.Find<SelriVel.ctlSelectPerson>(form).SelectedInt = away);
                    // The expected line is the return date, day plus three, formatted by
                    // ToShortDateYYString, followed by ". Trip", the note AddLeave gives every
                    // leave. Joining the list makes the failure message show everything the report
                    // printed.
                    Assert.True(itemized.Contains("Expected return " + new NullableDate(day.AddDays(3)).ToShortDateYYString("") + ". Trip"), string.Join("|", itemized));
                    Assert.Contains("12.00", itemized);
                    // The one-employee batch the history is listed from is deleted after it.
                    Assert.Equal(batchedBefore, Convert.ToInt64(batched.ExecuteScalar()));

                    // With every type ticked and every date choice set to "regardless", Abe's
                    // pending request is listed. Ada's leaves are approved, so she must not
                    // appear.
                    List<string> asked = Preview("Reports > Leave Lists and Calendars > Pending Leave Requests...", Regardless);
                    Assert.Contains(last + ", Abe", asked);
                    Assert.DoesNotContain(last + ", Ada", asked);
                    // Authorization Begins (the first day off when none is given) within the next ten days, before Abe's: his request is left out.
                    Assert.DoesNotContain(last + ", Abe", Preview("Reports > Leave Lists and Calendars > Pending Leave Requests...", form =>
                    {
                        Regardless(form);
                        // The Authorization Begins group is found by its control name. Its period,
                        // today to ten days ahead, ends before Abe's request 20 days out.
                        Control begins = Controls(form).Single(c => c.Name == "ctlAuthorizedBegins");
                        Controls(begins).OfType<RadioButton>().Single(r => r.Text == "List leave authorized between").Checked = true;
                        TestDatabase.Find<PrisaTia.ctlAxPeriod>(begins).Start = new NullableDate(DateTime.Today);
                        TestDatabase.Find<PrisaTia.ctlAxPeriod>(begins).Stop = new NullableDate(DateTime.Today.AddDays(10));
                    }));

                    // Ticked here: the ticks are the user's saved settings, which other runs may have changed. Only Ada's last leave is listed.
                    List<string> granted = Preview("Reports > Leave Lists and Calendars > Approved Leave Requests...", form =>
                    {
                        Regardless(form);
                        // Only Period and Status are ticked, so the two items after Ada's name are
                        // exactly those fields. That is what the Skip and Take below compare.
                        foreach (CheckBox tick in Controls(form).OfType<GroupBox>().Single(g => g.Text == "Fields on Report").Controls.OfType<CheckBox>())
                            tick.Checked = tick.Text == "Period" || tick.Text == "Status";
                        // Only the last leave is listed, so the one 50 days ago is dropped and
                        // Ada's name appears once.
                        Controls(form).OfType<CheckBox>().Single(c => c.Name == "chkOnlyListLast").Checked = true;
                    });
                    // Requires Ada's name to appear exactly once: the first and last index must be
                    // the same, and non-negative.
                    int row = granted.IndexOf(last + ", Ada");
                    Assert.True(row >= 0 && row == granted.LastIndexOf(last + ", Ada"), string.Join("|", granted));
                    Assert.Contains("Period", granted);
                    // The period runs from day to the day after, the two days AddLeave fills, in
                    // invariant "MMM d,yyyy" form. The status shown is "Approved".
                    Assert.Equal(new[] { day.ToString("MMM d,yyyy", CultureInfo.InvariantCulture) + " to " + day.AddDays(1).ToString("MMM d,yyyy", CultureInfo.InvariantCulture),
                        "Approved" }, granted.Skip(row + 1).Take(2));

                    // Every type ticked: the saved type mask holds the types of the run that saved it, which may not take in this test's new one.
                    List<string> lost = Preview("Reports > Lost Time Analysis > Lost Time Analysis for One Department...", form =>
                    {
                        // Runs the lost-time report for the seeded department only, so its name
                        // and a Total line must show.
                        TestDatabase.Find<SelriVel.ctlSelectDepartment>(form).SelectedInt = departmentID;
                        TestDatabase.Find<SelriVel.ctlLeaveCategoryMask2>(form).SetMask(int.MaxValue);
                    });
                    Assert.Contains(department.DepartmentText, lost);
                    Assert.Contains("Total", lost);
                }
                finally
                {
                    // The leaves go first, as they name the employees and the leave type deleted
                    // after them. The department goes last.
                    UsedLeaves.Delete(connection, approved);
                    UsedLeaves.Delete(connection, earlier);
                    UsedLeaves.Delete(connection, pending);
                    Employees.Delete(connection, away);
                    Employees.Delete(connection, asking);
                    LeaveTypes.Delete(connection, typeID, NullableInt.Null);
                    Departments.Delete(connection, departmentID, NullableInt.Null);
                }
            }
        }

        /// <summary>
        /// An occurrence dated three days ago with no expiry must still be listed when expired
        /// occurrences are excluded and all dates are chosen. The type's abbreviation is the last
        /// five characters of its unique name.
        /// </summary>
        [Fact]
        public void OccurrencesDetailNamesTheEmployeeOfAnOccurrenceThatNeverExpires()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                string last = TestDatabase.Unique("Late");
                int typeID = new OccurrenceType { Type = last, Abbreviation = last.Substring(last.Length - 5) }.Insert(connection);
                int employeeID = AddEmployee(connection, "Ola", last, 0);
                // Expires is left null; this is the case the report must keep.
                new Occurrence { EmployeeID = employeeID, TypeID = typeID, Date = DateTime.Today.AddDays(-3), Expires = NullableDate.Null, Weight = 1, Note = "" }.Insert(connection);
                try
                {
                    Assert.Contains(last + ", Ola", Preview("Reports > Occurrences > Occurrences Detail...", form =>
                    {
                        Controls(form).OfType<CheckBox>().Single(c => c.Text == "Include expired occurrences").Checked = false;
                        Controls(form).OfType<RadioButton>().Single(r => r.Name == "radioDateAll").Checked = true;
                    }));
                }
                finally
                {
                    Employees.Delete(connection, employeeID);
                    OccurrenceTypes.Delete(connection, typeID);
                }
            }
        }

        // Reports > Employment > Turnover Detail, Hires... at its first grouping, "Year, Month": a hire is headed by its month.
        [Fact]
        public void TurnoverDetailHiresGroupedByYearMonthHeadsTheMonth()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                // The hire falls on January 5 of the current year, and the dialog is previewed
                // with its own defaults (prepare is null).
                int employeeID = AddHired(connection, "Jan", TestDatabase.Unique("Hired"), new DateTime(DateTime.Today.Year, 1, 5));
                try
                {
                    Assert.Contains("January", Preview("Reports > Employment > Turnover Detail, Hires...", null));
                }
                finally
                {
                    Employees.Delete(connection, employeeID);
                }
            }
        }

        /// <summary>
        /// Two employees in one department, each paid 30,000 a year in the same position at
        /// full-time status. The test checks the per-employee report's premiums heading and layout,
        /// the department totals, and the PDF export's alignment.
        /// </summary>
        [Fact]
        public void CompensationReportsShowEmployerPremiumsAndDepartmentTotalsAndExportAligned()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                string last = TestDatabase.Unique("Paid");
                Department department = new Department { DepartmentText = TestDatabase.Unique("Pay Dept") };
                int departmentID = department.Insert(connection);
                int positionID = DbPositionsTasks.NewPosition(connection, TestDatabase.Unique("Aide"), "").Insert(connection);
                int[] employees = { AddEmployee(connection, "Pia", last, departmentID), AddEmployee(connection, "Pat", last, departmentID) };
                foreach (int employeeID in employees)
                    new EmployeeCompensation
                    {
                        PeriodID = (int)PeriodEnum.Annually, Start = DateTime.Today.AddYears(-1), BasePay = 30000M, PositionID = positionID, PayStepID = 1,
                        StartEventID = 1, EmploymentStatusID = EmploymentStatuses.GetFullTimeV25(connection).ID,
                    }.Insert(connection, employeeID);
                try
                {
                    ActiveReport report;
                    List<string> paid = Preview("Reports > Compensation > Compensation for Each Employee...", null, out report);
                    Assert.Contains("Employer Premiums", paid);
                    Assert.Contains(last + ", Pia", paid);
                    // The footer's page count, and each total of the total row, stand on the last page, on the Total line.
                    DataDynamics.ActiveReports.Document.Page page = report.Document.Pages.Last();
                    // No item on the last page may reach past the page's right edge, with 0.01
                    // allowed for float rounding.
                    Assert.All(page.Items, i => Assert.True(i.Bounds.Right <= page.Width + 0.01f, i.Text));
                    float total = page.Items.Single(i => i.Text == "Total").Bounds.Top;
                    // Counts the all-digit items on the same baseline as "Total", within 0.01. Per
                    // the comment above these are the page count and the row's totals, and there
                    // must be exactly three.
                    Assert.Equal(3, page.Items.Count(i => Math.Abs(i.Bounds.Top - total) < 0.01f && i.Text != null && Regex.IsMatch(i.Text, "^[0-9]+$")));

                    List<string> departments = Preview("Reports > Compensation > Total FTE and Compensation for Each Department...", null, out report);
                    // The seeded department must appear exactly once, so IndexOf below finds its
                    // only row.
                    Assert.Equal(1, departments.Count(t => t == department.DepartmentText));
                    int row = departments.IndexOf(department.DepartmentText);
                    // Two employees make 2.00 FTE, printed just before the department's name.
                    // Their 30,000 each make 60,000.00, printed just after it. Skip(row - 1)
                    // starts one item before the name.
                    Assert.Equal(new[] { "2.00", department.DepartmentText, "60,000.00" }, departments.Skip(row - 1).Take(3));

                    // Saved as PDF from the viewer, a right-aligned column keeps its right edge: the value starts right of its longer heading.
                    string pdf = Path.Combine(Path.GetTempPath(), TestDatabase.Unique("report") + ".pdf");
                    // report is now the department report from the Preview just above, so that is
                    // what gets saved.
                    TorvaTor.ReportColumns.SaveReport(report, pdf, ReportExportFormatEnum.PDF);
                    string content = File.ReadAllText(pdf);
                    File.Delete(pdf);
                    // Finds a "<x> <y> Td (<text>) Tj" sequence in the PDF, a text move followed
                    // by showing the literal string, and returns its x. The invariant culture
                    // matches the period decimals of PDF numbers. If the text is not found, the
                    // match group is empty and Parse throws, which fails the test.
                    Func<string, double> x = text => double.Parse(Regex.Match(content, @"([0-9.]+) [0-9.]+ Td \(" + Regex.Escape(text) + @"\) Tj").Groups[1].Value, CultureInfo.InvariantCulture);
                    // A shorter value that starts right of its longer heading means the column is
                    // aligned on its right edge.
                    Assert.True(x("60,000.00") > x("Annualized Pay"));
                }
                finally
                {
                    // Employees go first, as their compensation rows name the position deleted
                    // after them.
                    foreach (int employeeID in employees)
                        Employees.Delete(connection, employeeID);
                    Positions.Delete(connection, positionID, NullableInt.Null);
                    Departments.Delete(connection, departmentID, NullableInt.Null);
                }
            }
        }

        // Reports > Compensation > Salary Table... prints each grade's name beside its rates, for the period's paid hours.
        [Fact]
        public void TheSalaryTableNamesEachGradeBesideItsRates()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                // A new pay table with one grade and one step. UpdatePay puts a rate of 20 at that
                // grade and step.
                int tableID = PayTables.Insert(connection, TestDatabase.Unique("Table"));
                try
                {
                    string grade = TestDatabase.Unique("Grade");
                    int gradeID = new PayGrade { Grade = grade, Order = 1 }.Insert(connection, tableID);
                    PayTables.UpdatePay(connection, gradeID, new PayStep { Step = "1", Order = 1 }.Insert(connection, tableID), 20M);
                    List<string> shown = Preview("Reports > Compensation > Salary Table...", form =>
                    {
                        TestDatabase.Find<SelriVel.ctlSelectPayTable>(form).SelectedInt = tableID;
                        TestDatabase.Find<SelriVel.ctlSelectPeriod>(form).SelectedInt = (int)PeriodEnum.Annually;
                    });
                    // At 20 a paid hour, the annual rate comes to 41600.00, that is 20 times 2080
                    // hours. It must be the item printed right after the grade's name.
                    Assert.Equal(new[] { grade, "41600.00" }, shown.Skip(shown.IndexOf(grade)).Take(2));
                }
                finally
                {
                    PayTables.Delete(connection, tableID);
                }
            }
        }

        [Fact]
        public void ReviewHistoryOpensForOneEmployeeAndItsAllChoiceListsEveryonesReviews()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                // A review type, a rating and an employee who reviews themself, with a unique
                // comment the report must print.
                int typeID = EmployeeReviewTypes.Insert(connection, TestDatabase.Unique("Yearly"));
                int ratingID = EmployeeReviewRatings.Insert(connection, TestDatabase.Unique("Fine"));
                string comment = TestDatabase.Unique("Kept the books");
                int employeeID = AddEmployee(connection, "Rae", TestDatabase.Unique("Reviewed"), 0);
                EmployeeReviews.Insert(connection, new EmployeeReview { DayPast1900 = DateTime.Today, TypeID = typeID, RatingID = ratingID,
                    ReviewedByEmployeeID = employeeID, Comment = comment }, employeeID);
                try
                {
                    // Starts at true, so the assert below also fails when prepare never ran,
                    // meaning no dialog with a Preview button appeared.
                    bool peopleFilterShown = true;
                    List<string> reviews = Preview("Reports > Performance Reviews > Performance Review History...",
                        form => peopleFilterShown = TestDatabase.Find<SelriVel.ctlFilter>(form).Visible);
                    Assert.False(peopleFilterShown);
                    Assert.Contains(comment, reviews);
                }
                finally
                {
                    Employees.Delete(connection, employeeID);
                    EmployeeReviewTypes.Delete(connection, typeID);
                    EmployeeReviewRatings.Delete(connection, ratingID);
                }
            }
        }

        // Continuing Education History for One Employee opens on its employee picker, the people filter hidden, and runs for the one picked.
        [Fact]
        public void ContinuingEducationHistoryOpensForOneEmployeeAndRunsForTheOnePicked()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                // One course record with a unique name for a new employee. prepare picks that
                // employee and records whether the people filter was visible.
                int employeeID = AddEmployee(connection, "Cal", TestDatabase.Unique("Schooled"), 0);
                string course = TestDatabase.Unique("Ethics");
                PersonXEducationContinuings.Insert(connection, new PersonXEducationContinuing { Credits = 1m, Completed = DateTime.Today,
                    Location = "Online", Course = course, Grade = "A", Comment = "" }, employeeID);
                try
                {
                    // Starts at true, so a dialog that never opened cannot pass the hidden-filter
                    // check.
                    bool peopleFilterShown = true;
                    List<string> shown = Preview("Reports > Continuing Education > Continuing Education History for One Employee...", form =>
                    {
                        peopleFilterShown = TestDatabase.Find<SelriVel.ctlFilter>(form).Visible;
                        TestDatabase.Find<SelriVel.ctlSelectPerson>(form).SelectedInt = employeeID;
                    });
                    Assert.False(peopleFilterShown);
                    Assert.Contains(course, shown);
                }
                finally
                {
                    Employees.Delete(connection, employeeID);
                }
            }
        }

        // The one-employee qualification reports print headed columns, without the rows' database IDs.
        [Fact]
        public void LicensingHistoryForOneEmployeeHeadsItsColumnsWithoutIDs()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                // A license held by one employee, with jurisdiction "OR". The report must print
                // that value and its "Jurisdiction" heading, and no text ending in "ID".
                int licenseID = Licenses.Insert(connection, TestDatabase.Unique("Forklift"));
                int employeeID = AddEmployee(connection, "Lou", TestDatabase.Unique("Licensed"), 0);
                new PersonXLicense { LicenseID = licenseID, Completed = DateTime.Today, Comments = "", Jurisdiction = "OR",
                    Renewed = NullableDate.Null, Expires = NullableDate.Null }.Insert(connection, employeeID);
                try
                {
                    List<string> shown = Preview("Reports > Licensing > Licensing History for One Employee...",
                        form => TestDatabase.Find<SelriVel.ctlSelectPerson>(form).SelectedInt = employeeID);
                    Assert.Contains("OR", shown);
                    Assert.Contains("Jurisdiction", shown);
                    // Any printed text ending in "ID" fails this, whether it is a heading or a
                    // value.
                    Assert.Empty(shown.Where(s => s.EndsWith("ID")));
                }
                finally
                {
                    Employees.Delete(connection, employeeID);
                    Licenses.Delete(connection, licenseID);
                }
            }
        }

        // Training History for One Employee opens on its employee picker and runs for the employee chosen there.
        [Fact]
        public void TrainingHistoryForOneEmployeeRunsForTheEmployeePicked()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                // A training course with a unique name, begun today by one employee. prepare picks
                // the employee, then sets every date choice to "regardless".
                string course = TestDatabase.Unique("Ladder Safety");
                int trainingID = Trainings.Insert(connection, course);
                int employeeID = AddEmployee(connection, "Tam", TestDatabase.Unique("Trained"), 0);
                new PersonXTraining { TrainingID = trainingID, Began = DateTime.Today, Hours = 2m, Comments = "" }.Insert(connection, employeeID);
                try
                {
                    // Starts at true, so the check fails if prepare never ran.
                    bool peopleFilterShown = true;
                    List<string> shown = Preview("Reports > Training > Training History for One Employee...", form =>
                    {
                        peopleFilterShown = TestDatabase.Find<SelriVel.ctlFilter>(form).Visible;
                        TestDatabase.Find<SelriVel.ctlSelectPerson>(form).SelectedInt = employeeID;
                        Regardless(form);
                    });
                    Assert.False(peopleFilterShown);
                    Assert.Contains(course, shown);
                    // Training listed regardless of completion is not titled as completed.
                    Assert.DoesNotContain(shown, t => t.Contains("Completed Training"));
                }
                finally
                {
                    Employees.Delete(connection, employeeID);
                    Trainings.Delete(connection, trainingID);
                }
            }
        }

        /// <summary>
        /// Em's first anniversary of hire falls three days from now, and Mo is made her manager.
        /// The reminder text must appear in both the task list window and the tasks report.
        /// </summary>
        [Fact]
        public void TheTaskListAndTheTaskReportShowAManagersAnniversaryReminder()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                string last = TestDatabase.Unique("Remind");
                int managerID = AddEmployee(connection, "Mo", last, 0);
                int employeeID = AddHired(connection, "Em", last, DateTime.Today.AddYears(-1).AddDays(3));
                Employees.UpdateManager(connection, employeeID, NullableInt.Int(managerID));
                string reminder = "Anniversary of Hire: " + last + ", Em";
                try
                {
                    frmMain main = OpenMain();
                    List<string> listed;
                    try
                    {
                        // The task list is an MDI window rather than a report, so the menu is
                        // walked by hand here instead of through Preview. Its list items are read
                        // before the main window closes, and the asserts come after the finally.
                        main.Menu.MenuItems.Cast<MenuItem>().Single(i => i.Text.Replace("&", "") == "Tasks").MenuItems.Cast<MenuItem>()
                            .Single(i => i.Text.Replace("&", "") == "List / Edit Tasks...").PerformClick();
                        TestDatabase.Pump(1);
                        // Single requires exactly one task window among the main window's MDI
                        // children. The list's first-column texts are copied to a List before the
                        // window goes away.
                        listed = TestDatabase.Find<ListView>(main.MdiChildren.OfType<ApexActivitiesCtls.frmTasks>().Single()).Items.Cast<ListViewItem>().Select(i => i.Text).ToList();
                    }
                    finally
                    {
                        main.Close();
                        main.Dispose();
                        TestDatabase.Pump(0.3);
                    }
                    Assert.Contains(reminder, listed);
                    // Regardless ticks every leave type and date choice the tasks dialog has;
                    // dialogs without them are left unchanged.
                    Assert.Contains(reminder, Preview("Reports > Tasks and Reminders > Tasks and Reminders...", Regardless));
                }
                finally
                {
                    Employees.Delete(connection, employeeID);
                    Employees.Delete(connection, managerID);
                }
            }
        }

        // Reports > Seniority Anniversaries > Seniority Anniversary Calendar, One Month... for December of next year, One year
        // ticked: this year's December hire is listed, last year's is not.
        [Fact]
        public void TheSeniorityCalendarForDecemberNextYearListsThisYearsDecemberHiresUnderOneYear()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                // Two employees hired on December 10, one this year and one last year. By December
                // of next year they reach one and two years of seniority.
                string[] last = { TestDatabase.Unique("New"), TestDatabase.Unique("Old") };
                int[] hired = new int[2];
                for (int i = 0; i < 2; i++)
                {
                    // In round 0 the hire is this year's December 10, in round 1 last year's.
                    hired[i] = AddHired(connection, "Al", last[i], new DateTime(DateTime.Today.Year - i, 12, 10));
                }
                try
                {
                    List<string> shown = Preview("Reports > Seniority Anniversaries > Seniority Anniversary Calendar, One Month...", form =>
                    {
                        TestDatabase.Find<PrisaTia.ctlSelectMonth>(form).SelectedInt = 12;
                        TestDatabase.Find<PrisaTia.ctlSelectYear>(form).Year = DateTime.Today.Year + 1;
                        // Only the one-year anniversary is chosen, so the two-year anniversary of
                        // last year's hire is left out.
                        TestDatabase.Find<ZenlaBex.ctlSeniorityRange>(form).SeniorityMask = 2;   // One year
                    });
                    Assert.Contains(shown, s => s.Contains(last[0]));
                    Assert.DoesNotContain(shown, s => s.Contains(last[1]));
                }
                finally
                {
                    foreach (int employeeID in hired)
                        Employees.Delete(connection, employeeID);
                }
            }
        }

        // Nothing ticked matches nothing: the seniority calendar with "Only include the checked anniversaries" and no box
        // ticked, and Reports > Audit Log... with every action unticked, give their own empty messages.
        [Fact]
        public void NothingTickedInTheSeniorityCalendarOrTheAuditLogGivesItsEmptyMessage()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                string last = TestDatabase.Unique("Anniversary");
                // Hired exactly one year ago, so the employee has an anniversary to list once
                // every box is ticked.
                int employeeID = AddHired(connection, "Al", last, DateTime.Today.AddYears(-1));
                // Audit is called with Create before a department is added and deleted, and with
                // None afterwards. The finally makes the second call run even if the insert fails.
                CompanyJobs.Audit(connection, ReadWriteCreateDeleteEnum.Create);
                try
                {
                    Departments.Delete(connection, new Department { DepartmentText = TestDatabase.Unique("Audited") }.Insert(connection), NullableInt.Null);
                }
                finally
                {
                    CompanyJobs.Audit(connection, ReadWriteCreateDeleteEnum.None);
                }
                try
                {
                    const string calendar = "Reports > Seniority Anniversaries > Seniority Anniversary Calendar, One Month...";
                    // With no box ticked, the calendar shows a message box instead of a report.
                    // Preview records it as "shown" followed by the text held in msgbox_text.
                    Assert.Contains("shown No anniversaries occur for the dates and people that you selected.",
                        Preview(calendar, form => TestDatabase.Find<ZenlaBex.ctlSeniorityRange>(form).SeniorityMask = 0));
                    // "Include all seniority anniversaries" lists the hire, and is the choice the calendar saves for the next run.
                    Assert.Contains(Preview(calendar, form => TestDatabase.Find<ZenlaBex.ctlSeniorityRange>(form).SeniorityMask = int.MaxValue),
                        s => s.Contains(last));
                    // Every action of the audit log unticked gives its own message, recorded the
                    // same way.
                    Assert.Contains("shown Nothing matched your criteria.", Preview("Reports > Audit Log...", form =>
                    {
                        // The actions list is found by its control name, so it does not matter
                        // where in the form it sits.
                        CheckedListBox actions = Controls(form).OfType<CheckedListBox>().Single(l => l.Name == "lstActions");
                        for (int i = 0; i < actions.Items.Count; i++)
                            actions.SetItemChecked(i, false);
                    }));
                }
                finally
                {
                    Employees.Delete(connection, employeeID);
                }
            }
        }

        [Fact]
        public void PayrollDeductionListShowsTheEnrolledLeavingOutTheExcluded()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                string last = TestDatabase.Unique("Deducted");
                // A dental benefit with both employees enrolled from the first of last month, each
                // with an employee premium of 20 and an employer premium of 30.
                int benefitID = new InsuranceBenefit { Benefit = TestDatabase.Unique("Dental"), Note = "", DeductionCode = "" }.Insert(connection);
                int[] employees = { AddEmployee(connection, "Dee", last, 0), AddEmployee(connection, "Dan", last, 0) };
                foreach (int employeeID in employees)
                    new EmployeeBenefit
                    {
                        EmployeeID = employeeID, BenefitID = benefitID, Provider = "Blue", Plan = "PPO", Coverage = "Family", EmployeePremium = 20M,
                        EmployerPremium = 30M, IndividualPolicyNumber = "", GroupPolicyNumber = "G1", Note = "", Eligible = NullableDate.Null,
                        FirstEnrolled = new NullableDate(new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(-1)),
                        LastEnrolled = NullableDate.Null, Notified = NullableDate.Null, Declined = NullableDate.Null, Expires = NullableDate.Null
                    }.Update(connection);
                using (SqlTransaction transaction = connection.BeginTransaction())
                {
                    // Only Dan gets AdvancePay. The asserts expect Dee listed, with the employer
                    // premium 30.00, and Dan left out.
                    new EmployeeBINV { AdvancePay = true }.Update(transaction, employees[1]);
                    transaction.Commit();
                }
                try
                {
                    List<string> listed = Preview("Reports > Benefits > List of Employees Scheduled for Payroll Deduction...", null);
                    Assert.Contains(last + ", Dee", listed);
                    Assert.DoesNotContain(last + ", Dan", listed);
                    Assert.Contains("30.00", listed);
                }
                finally
                {
                    foreach (int employeeID in employees)
                        Employees.Delete(connection, employeeID);
                    Benefits.Delete(connection, benefitID);
                }
            }
        }

        // Employees > Spreadsheets, Preview of a spreadsheet with the Sex column: each person's sex is printed;
        // one sorted by a custom field that is not a column still runs.
        [Fact]
        public void ASpreadsheetWithTheSexColumnPrintsEachPersonsSex()
        {
            // Ann and Bob are seeded on one connection that is closed before the report runs.
            // Cleanup opens a new connection of its own.
            string last = TestDatabase.Unique("Sexed");
            int ann, bob;
            using (SqlConnection connection = TestDatabase.Open())
            {
                ann = AddEmployee(connection, "Ann", last, 0);
                bob = AddEmployee(connection, "Bob", last, 0);
                using (SqlTransaction transaction = connection.BeginTransaction())
                {
                    // The true argument is what makes Bob print as "M" below. Ann keeps her
                    // default and prints as "F".
                    People.Update(transaction, bob, true, "", "", "", "", "");
                    transaction.Commit();
                }
            }
            try
            {
                // A spreadsheet template of first name and sex over just these two employees, run
                // directly on the report object without a viewer.
                FilterCriteriaEmployees filter = new FilterCriteriaEmployees { Employees = new[] { ann, bob } };
                ReportTemplate2 template = new ReportTemplate2 { Template = "Sexes", Filter = filter,
                    Fields = new[] { new ReportTemplateField(PeopleFieldEnum.FirstName), new ReportTemplateField(PeopleFieldEnum.Sex) } };
                ZenlaBex.rptCustomTabular report = new ZenlaBex.rptCustomTabular();
                // Run returns true when the report ran. The page texts are then read the same way
                // Preview reads them.
                Assert.True(report.Run(null, TestDatabase.NewGlobal(), template));
                string[] texts = report.Document.Pages.SelectMany(p => p.Items).Where(i => !string.IsNullOrEmpty(i.Text)).Select(i => i.Text).ToArray();
                // After Ann's row heading come her fields, "Ann" and "F", then Bob's heading
                // "Last, Bob" and his fields. Each row is a "Last, First" heading followed by the
                // chosen columns in order.
                Assert.Equal(new[] { "Ann", "F", last + ", Bob", "Bob", "M" }, texts.SkipWhile(t => t != last + ", Ann").Skip(1).Take(5));

                // Sorted by a custom field that is no column (e.g. deleted since), it still runs, unsorted.
                template.SortBy = new ReportTemplateField(ReportTemplateFieldTypeEnum.CustomField, 0);
                // A new report object is run on the template with the changed sort; only its
                // return value is checked.
                Assert.True(new ZenlaBex.rptCustomTabular().Run(null, TestDatabase.NewGlobal(), template));
            }
            finally
            {
                using (SqlConnection connection = TestDatabase.Open())
                {
                    Employees.Delete(connection, ann);
                    Employees.Delete(connection, bob);
                }
            }
        }

        // Timecards > Punch Analysis...: an employee's day of two punches shows its first in, last out, hours and break.
        [Fact]
        public void PunchAnalysisShowsADaysInOutHoursAndBreak()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                int employeeID = AddEmployee(connection, "Pat", TestDatabase.Unique("Punched"), 0);
                // Two approved four-hour punches on the first time type: 8:00 to 12:00 and 13:00
                // to 17:00.
                int regular = TimeTypes.GetFirstTypeIDV44(connection);
                int[] items = new[] { 8, 13 }.Select(hour => new EmployeeTime { EmployeeID = employeeID, In = DateTime.Today.AddHours(hour),
                    Seconds = 4 * 3600, TypeID = regular, StatusID = EmployeeTimeStatusEnum.Approved, EmployeeComment = "" }.Insert(connection)).ToArray();
                try
                {
                    List<string> shown = Preview("Timecards > Punch Analysis...",
                        form => Controls(form).OfType<RadioButton>().Single(r => r.Text == "Report viewer").Checked = true);
                    // The first in is 8:00 and the last out is 17:00, in the current culture's
                    // short time format. The hours add up to 8.00, and 12:00 to 13:00 gives a
                    // break of 1.00.
                    Assert.Contains(DateTime.Today.AddHours(8).ToString("t"), shown);
                    Assert.Contains(DateTime.Today.AddHours(17).ToString("t"), shown);
                    Assert.Contains("8.00", shown);
                    Assert.Contains("1.00", shown);
                }
                finally
                {
                    foreach (int itemID in items)
                        EmployeeTimes.Delete(connection, itemID);
                    Employees.Delete(connection, employeeID);
                }
            }
        }

        // Reports > Timecards > Timecard Summary for Payroll... with an hours minimum, on a machine that writes decimals
        // with a comma: the employee above the minimum is listed.
        [Fact]
        public void TheTimecardSummaryForPayrollKeepsTheEmployeesAboveTheHoursMinimumWithACommaDecimal()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                string last = TestDatabase.Unique("Minimum");
                int employeeID = AddEmployee(connection, "Max", last, 0);
                // Five approved hours today, above the 1.5-hour minimum set below.
                int timeID = new EmployeeTime { EmployeeID = employeeID, In = DateTime.Today.AddHours(8), Seconds = 5 * 3600,
                    TypeID = TimeTypes.GetFirstTypeIDV44(connection), StatusID = EmployeeTimeStatusEnum.Approved, EmployeeComment = "" }.Insert(connection);
                // The culture is saved before prepare changes it, so the finally can put it back.
                CultureInfo culture = CultureInfo.CurrentCulture;
                try
                {
                    List<string> shown = Preview("Reports > Timecards > Timecard Summary for Payroll...", form =>
                    {
                        // German writes the decimal with a comma. Setting the default thread
                        // culture as well covers threads started after this point, not only the UI
                        // thread.
                        System.Threading.Thread.CurrentThread.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("de-DE");
                        Controls(form).OfType<RadioButton>().Single(r => r.Text == "Include time for all dates").Checked = true;
                        // Under de-DE, "1,5" is one and a half hours, so the employee's five hours
                        // are above the minimum.
                        TestDatabase.Find<NumericUpDown>(TestDatabase.Find<PrisaTia.ctlAxNUD>(form)).Text = "1,5";
                    });
                    Assert.Contains(shown, t => t.Contains(last));
                }
                finally
                {
                    // Restores the test thread's culture and clears the default for new threads,
                    // so later tests format numbers as before.
                    System.Threading.Thread.CurrentThread.CurrentCulture = culture;
                    CultureInfo.DefaultThreadCurrentCulture = null;
                    EmployeeTimes.Delete(connection, timeID);
                    Employees.Delete(connection, employeeID);
                }
            }
        }

        // Employees > Spreadsheets > List / Edit Spreadsheets..., Preview: the list closes once the report is shown and the
        // main window is usable again (Mono enables the windows a dialog disabled only once it closes, not when it hides).
        [Fact]
        public void TheMainWindowIsUsableAfterASpreadsheetsPreview()
        {
            // A saved spreadsheet of family names over active employees, plus one new employee so
            // the list has a row to show.
            ReportTemplate2 template = new ReportTemplate2 { Template = TestDatabase.Unique("Names"), Filter = FilterCriteriaEmployees.Active2 };
            template.Fields = new[] { new ReportTemplateField(PeopleFieldEnum.FamilyName) };
            int templateID, employeeID;
            using (SqlConnection connection = TestDatabase.Open())
            {
                templateID = template.Insert(connection);
                employeeID = AddEmployee(connection, "Sam", TestDatabase.Unique("Listed"), 0);
            }
            frmMain main = OpenMain();
            try
            {
                // Checks every 200 ms for the visible spreadsheet list. The timer stops itself
                // before the first click, so Preview is clicked only once.
                using (Timer timer = new Timer { Interval = 200 })
                {
                    timer.Tick += delegate
                    {
                        Form list = Application.OpenForms.OfType<PelreTia.frmGridTemplate>().FirstOrDefault(f => f.Visible);
                        if (list == null)
                            return;
                        timer.Stop();
                        // Selects the template by its unique name; Single fails when it is missing
                        // or listed twice.
                        TestDatabase.Find<ListView>(list).Items.Cast<ListViewItem>().Single(i => i.Text == template.Template).Selected = true;
                        PreviewButton(list).PerformClick();
                    };
                    timer.Start();
                    Menu menu = main.Menu;
                    foreach (string step in new[] { "Employees", "Spreadsheets", "List / Edit Spreadsheets..." })
                        menu = menu.MenuItems.Cast<MenuItem>().Single(i => i.Text.Replace("&", "") == step);
                    ((MenuItem)menu).PerformClick();
                }
                // After the menu click returns, the main window must be enabled again and hold
                // exactly one report viewer among its MDI children.
                Assert.True(main.Enabled, "the main window stayed disabled");
                Assert.Single(main.MdiChildren.OfType<ZenlaBex.frmReportViewer>());
            }
            finally
            {
                // The viewer and any other children are closed before the main window, and the
                // seeded rows are deleted on a new connection.
                foreach (Form child in main.MdiChildren)
                    child.Close();
                main.Close();
                main.Dispose();
                TestDatabase.Pump(0.3);
                using (SqlConnection connection = TestDatabase.Open())
                {
                    ReportTemplates2.Delete(connection, templateID);
                    Employees.Delete(connection, employeeID);
                }
            }
        }

        // Employees > Spreadsheets > List / Edit Spreadsheets... for a user without the delete right: a click on a
        // spreadsheet in the list leaves Delete off.
        [Fact]
        public void AClickInTheSpreadsheetsListLeavesDeleteOffWithoutTheRight()
        {
            ReportTemplate2 template = new ReportTemplate2 { Template = TestDatabase.Unique("Names"), Filter = FilterCriteriaEmployees.Active2 };
            template.Fields = new[] { new ReportTemplateField(PeopleFieldEnum.FamilyName) };
            int templateID;
            using (SqlConnection connection = TestDatabase.Open())
                templateID = template.Insert(connection);
            try
            {
                // The spreadsheet list control is hosted in a plain form, with read and write
                // rights but no delete, and shown so it has a handle.
                using (Form form = new Form())
                {
                    ZenlaBex.ctlAxGridTemplate list = new ZenlaBex.ctlAxGridTemplate();
                    form.Controls.Add(list);
                    form.Show();
                    list.Init(TestDatabase.NewGlobal(), null);
                    list.SetPermission(ReadWriteCreateDeleteEnum.Read | ReadWriteCreateDeleteEnum.Write);
                    list.Requery();
                    // Control.OnClick is protected, so it is called through reflection on the
                    // inner ListView to raise Click without a real mouse.
                    typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(TestDatabase.Find<ListView>(list), new object[] { EventArgs.Empty });
                    // The Delete button is looked up by its control name among the list control's
                    // own children.
                    Assert.False(((Button)list.Controls["btnDelete"]).Enabled);
                }
            }
            finally
            {
                using (SqlConnection connection = TestDatabase.Open())
                    ReportTemplates2.Delete(connection, templateID);
            }
        }
    }
}
