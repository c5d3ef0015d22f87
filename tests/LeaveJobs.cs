/*
 * Drives the leave screens and the leave data layer against the test database through xUnit tests.
 * Each test adds the rows it needs, mostly with TestDatabase.Unique names, through AddType,
 * AddEmployee and AddPlan or the data classes directly. It then opens a window or control and acts
 * inside its Shown handler, clicking buttons so that any modal ShowDialog returns. It asserts on
 * values read back from the database or from control state. Find locates one named control
 * anywhere below a parent. Messages answers the message boxes an action raises and collects their
 * texts. Most tests delete their employees before their plans and their plans before their leave
 * types, in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using WellaRia;
using WelleFen;
using Xunit;

namespace InstantHR.Tests
{
    // Leave, occurrences and timecards as the Leave menu and the person window's Leave tab run them:
    // the leave plan's rate periods, a plan for an employee, leave and its status, the leave matrix,
    // hourly credits, occurrences and the timecard/leave adjustment grids (PrivaFen, ZaldeZo,
    // ApexOccurrenceCtls).
    public class LeaveJobs
    {
        /// <summary>
        /// Searches the whole control tree below parent for the name and casts the match to T.
        /// Single throws when no control or more than one control has that name, so a renamed or
        /// duplicated control fails the test here rather than later.
        /// </summary>
        static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        // Runs act while each message box it shows is answered OK (or answer), and hands back their texts.
        static List<string> Messages(Action act, DialogResult answer = DialogResult.OK)
        {
            List<string> texts = new List<string>();
            // A box stays visible until the deferred DialogResult is applied, so later ticks would
            // find it again. This set makes each box read and answered only once.
            HashSet<Form> answered = new HashSet<Form>();
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += delegate
                {
                    // Boxes are recognised by their runtime type name rather than a referenced
                    // type, and only visible ones are taken.
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm" && f.Visible).ToArray())
                    {
                        if (!answered.Add(form))
                            continue;
                        // Reads the box's text from its private msgbox_text field by reflection.
                        // GetField returns null if that field is absent, and the call on it then
                        // throws.
                        texts.Add((string)form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form));
                        // DialogResult is set through BeginInvoke so the box closes after this
                        // tick has returned, not in the middle of the loop over OpenForms.
                        form.BeginInvoke((MethodInvoker)delegate { form.DialogResult = answer; });
                    }
                };
                timer.Start();
                act();
                // After act returns, messages are pumped for half a second so that a box raised
                // asynchronously by act is still caught before the timer stops.
                TestDatabase.Pump(0.5);
                timer.Stop();
            }
            return texts;
        }

        static int AddType(SqlConnection connection, string name)
        {
            // Adds a Paid leave type with a unique name and a four-character abbreviation taken
            // from the start of a new GUID's 32 hex digits, and returns the new type ID.
            return new LeaveType { Type = TestDatabase.Unique(name), Abbreviation = Guid.NewGuid().ToString("N").Substring(0, 4), Flags = LeaveTypeFlagEnum.Paid }.Insert(connection);
        }

        static int AddEmployee(SqlConnection connection, string first)
        {
            // Adds an employee with the given first name and a unique last name built from
            // "Leave", and returns the new employee ID.
            return Employees.Insert(connection, "", first, "", TestDatabase.Unique("Leave"), "", "");
        }

        // A plan with one rate of the type, and the employee on it from start.
        static int AddPlan(SqlConnection connection, int typeID, int seconds, int periodID, int employeeID, DateTime start, int limitMaxSeconds = int.MaxValue)
        {
            // The plan is created with FTE 1, so the rate is credited in full. The FTE and
            // part-time tests rely on this as their baseline.
            int planID = new LeavePlan { Plan = TestDatabase.Unique("Plan"), Description = "", FTE = 1 }.Insert(connection);
            // The rate is inserted and committed before the enrolment. The employee is therefore
            // put on a plan that already has its rate.
            SqlTransaction transaction = connection.BeginTransaction();
            LeaveRates.Insert(transaction, planID, typeID, 0, int.MaxValue, seconds, periodID, 0, 0, LeavePeriodEnum.Annually, 1, 1, limitMaxSeconds);
            transaction.Commit();
            // Enrols the employee from start, which may lie in the past. The accrual tests use
            // this to get credits that are already due on today's date.
            new EmployeeLeavePlan { PlanID = planID, Start = start }.Insert(connection, employeeID);
            return planID;
        }

        /// <summary>
        /// Asserts that period 22530 is named "Annually" by the rate-period dialog. A 40 hour rate
        /// on that period, for an employee hired two years and ten days ago, must then leave 80
        /// hours available today.
        /// </summary>
        [Fact]
        public void ARateOnThePlanGridsNewCellPeriodIsNamedAndAccruesEachYearOfService()
        {
            using (SqlConnection connection = TestDatabase.Open())
            using (PrivaFen.frmLeaveRateWhen when = new PrivaFen.frmLeaveRateWhen())
            {
                // Init loads the period names from the database. Period is only called after it.
                when.Init(connection, true);
                Assert.Equal("Annually", when.Period(22530));
                int typeID = AddType(connection, "Vacation");
                int employeeID = AddEmployee(connection, "Ada");
                // Hired two full years plus ten days ago, so both anniversaries lie strictly
                // before today. 40 h × 2 = 80 h = 288000 seconds.
                DateTime hired = DateTime.Today.AddYears(-2).AddDays(-10);
                SqlTransaction transaction = connection.BeginTransaction();
                Employees.Hire(transaction, employeeID, hired);
                transaction.Commit();
                // The plan's enrolment starts on the hire date, so accrual counts from the same
                // day as seniority.
                int planID = AddPlan(connection, typeID, 40 * 3600, 22530, employeeID, hired);
                try
                {
                    // Available leave is measured in seconds: 80 × 3600 = 288000.
                    Assert.Equal(80 * 3600, EmployeeLeaves.GetAvailableLeave(connection, employeeID, typeID, DateTime.Today));
                }
                finally
                {
                    // The employee is deleted first, then the plan it was enrolled on, then the
                    // type that the plan's rate uses.
                    Employees.Delete(connection, employeeID);
                    LeavePlans.Delete(connection, planID);
                    LeaveTypes.Delete(connection, typeID, NullableInt.Null);
                }
            }
        }

        // Leave > Set Up Leave..., a plan's Edit..., a Sick rate "once a month from the seniority date" and its period: the dialog
        // opens on the rate's own row alone, and OK untouched keeps the period.
        [Fact]
        public void TheRatesPeriodDialogShowsOnlyItsOwnRowAndOKUntouchedKeepsIt()
        {
            using (SqlConnection connection = TestDatabase.Open())
            using (PrivaFen.frmLeaveRateWhen when = new PrivaFen.frmLeaveRateWhen())
            {
                // Init is given false here, whereas the naming test passes true.
                when.Init(connection, false);
                int[] selected = null;
                // ShowDialog blocks, so the rows are read in Shown. Clicking Save there closes the
                // dialog and lets ShowDialog return to the asserts.
                when.Shown += delegate
                {
                    // Collects the PeriodID stored in the Tag of each selected row. The row list
                    // is expected to hold exactly the period passed to ShowDialog.
                    selected = Find<ListView>(when, "lvPeriodID").SelectedItems.Cast<ListViewItem>().Select(i => ((LeaveRatePeriod)i.Tag).PeriodID).ToArray();
                    Find<Button>(when, "btnSave").PerformClick();
                };
                // 139280 is the rate's current period, and the remaining arguments mirror a rate
                // with no wait and an int.MaxValue limit.
                when.ShowDialog(null, 139280, false, false, false, true, 0, LeavePeriodEnum.Annually, 1, 1, int.MaxValue);
                Assert.Equal(new[] { 139280 }, selected);
                // Save was clicked without any edit, so Changed must stay false. A caller can then
                // skip rewriting the rate.
                Assert.False(when.Changed);
            }
        }

        // Leave > Set Up Leave..., Edit... a plan two people are on, its rate 8 h monthly typed as 10 h, Save: both are re-credited,
        // and the Leave tab of a person window left open lists the new credits.
        [Fact]
        public void ARateChangedInThePlanWindowRecreditsEveryoneOnThePlan()
        {
            using (SqlConnection connection = TestDatabase.Open())
            using (Form person = new Form())
            {
                // Two employees are enrolled on the same plan with a 5 month start, so the
                // re-credit must reach each person on the plan, not only the first.
                int typeID = AddType(connection, "Vacation");
                int[] employeeIDs = { AddEmployee(connection, "Ann"), AddEmployee(connection, "Bo") };
                SqlTransaction transaction = connection.BeginTransaction();
                foreach (int id in employeeIDs)
                    Employees.Hire(transaction, id, DateTime.Today.AddMonths(-5));
                transaction.Commit();
                // AddPlan enrols only employeeIDs[0]. The second enrolment is inserted on the next
                // line with the same start.
                int planID = AddPlan(connection, typeID, 8 * 3600, 129040, employeeIDs[0], DateTime.Today.AddMonths(-5));
                new EmployeeLeavePlan { PlanID = planID, Start = DateTime.Today.AddMonths(-5) }.Insert(connection, employeeIDs[1]);
                try
                {
                    // Balances are taken before the edit, with the 8 hour rate. The expected
                    // values after the edit are derived from them.
                    int[] before = employeeIDs.Select(id => EmployeeLeaves.GetAvailableLeave(connection, id, typeID, DateTime.Today)).ToArray();
                    // The rates grid names its columns after the leave type's text, so the unique
                    // type name is read back to address the column.
                    string type = LeaveTypes.List(connection).Single(t => t.TypeID == typeID).Type;
                    QuaroTo.Global global = TestDatabase.NewGlobal();
                    // The person window's Leave tab is left open throughout. It must pick up the
                    // new credits without being re-queried by the test.
                    ZaldeZo.ctlLeaveEmployee tab = new ZaldeZo.ctlLeaveEmployee { Dock = DockStyle.Fill };
                    person.Controls.Add(tab);
                    person.Show();
                    tab.Init(global, () => DateTime.Today, () => true, () => "Ann");
                    // Full permissions, so the tab lists items and does not hide them.
                    tab.SetPermission(ReadWriteCreateDeleteEnum.All, WriteCreateDeleteEnum.Both, ReadWriteEnum.Read | ReadWriteEnum.Write, true);
                    tab.Requery(employeeIDs[0], DateTime.Today);
                    // Pumped for three seconds so that the tab's load completes before the plan
                    // window opens.
                    TestDatabase.Pump(3);
                    using (PrivaFen.frmLeavePlan form = new PrivaFen.frmLeavePlan())
                    {
                        form.Shown += delegate
                        {
                            PrisaTia.ctlAxGrid grid = Find<PrisaTia.ctlAxGrid>(Find<UserControl>(form, "ctlRates"), "ctlGrid");
                            DataGridColumnStyle column = grid.ColumnStyles[type];
                            // Row 0, in the column of the test's type, is the plan's only rate
                            // cell.
                            grid.DataGrid.CurrentCell = new DataGridCell(0, grid.ColumnStyles.IndexOf(column));
                            // The grid may hold several ctlAxNUD editors. Only the one whose
                            // parent is visible is the cell being edited, and its inner
                            // NumericUpDown receives the typed text.
                            grid.DataGrid.Controls.Find("ctlAxNUD1", true).Cast<PrisaTia.ctlAxNUD>().Single(c => c.Parent.Visible).Controls.OfType<NumericUpDown>().Single().Text = "10";
                            // EndEdit with shouldAbort false commits the typed 10 into the grid's
                            // row before Save reads it.
                            grid.DataGrid.EndEdit(column, 0, false);
                            Find<Button>(form, "btnSave").PerformClick();
                            form.Close();
                        };
                        form.ShowDialog(null, global, planID, false);
                    }
                    // Gives the still-open Leave tab time to react to the change before its list
                    // is read.
                    TestDatabase.Pump(3);
                    // Searches the texts of all subitems for "10.00", the new per-period hours as
                    // the tab formats them.
                    Assert.Contains("10.00", Find<ListView>(tab, "lvItems").Items.Cast<ListViewItem>().SelectMany(i => i.SubItems.Cast<ListViewItem.ListViewSubItem>()).Select(i => i.Text));
                    // Guards against both sides of the next assert being zero, which would pass
                    // without any re-credit.
                    Assert.True(before[0] > 0);
                    // Each balance must scale by 10/8. For example, five 8 hour credits = 144000
                    // s; 144000 / 8 × 10 = 180000 s = 50 h. Dividing first keeps the product
                    // small, and the result is exact when the balance is a whole number of
                    // credits.
                    Assert.Equal(before.Select(s => s / 8 * 10), employeeIDs.Select(id => EmployeeLeaves.GetAvailableLeave(connection, id, typeID, DateTime.Today)));
                }
                finally
                {
                    foreach (int id in employeeIDs)
                        Employees.Delete(connection, id);
                    LeavePlans.Delete(connection, planID);
                    LeaveTypes.Delete(connection, typeID, NullableInt.Null);
                }
            }
        }

        // Leave > Set Up Leave..., Edit... a plan someone is on, its FTE 1.000 typed as 0.750, Save: the person is re-credited at 0.75.
        [Fact]
        public void AnFTEChangedInThePlanWindowRecreditsEveryoneOnThePlan()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                int typeID = AddType(connection, "Vacation");
                int employeeID = AddEmployee(connection, "Pat");
                SqlTransaction transaction = connection.BeginTransaction();
                Employees.Hire(transaction, employeeID, DateTime.Today.AddMonths(-5));
                transaction.Commit();
                // Same plan shape as above, with a single employee, so only the FTE change can
                // alter the balance.
                int planID = AddPlan(connection, typeID, 8 * 3600, 129040, employeeID, DateTime.Today.AddMonths(-5));
                try
                {
                    int before = EmployeeLeaves.GetAvailableLeave(connection, employeeID, typeID, DateTime.Today);
                    using (PrivaFen.frmLeavePlan form = new PrivaFen.frmLeavePlan())
                    {
                        form.Shown += delegate
                        {
                            // Setting Value raises the control's change events, as typing 0.750
                            // would.
                            Find<NumericUpDown>(form, "nudFTE").Value = 0.75m;
                            Find<Button>(form, "btnSave").PerformClick();
                            form.Close();
                        };
                        form.ShowDialog(null, TestDatabase.NewGlobal(), planID, false);
                    }
                    Assert.True(before > 0);
                    // Re-credited at 0.75 of full time. For example, five 8 hour credits = 144000
                    // s; 144000 / 4 × 3 = 108000 s = 30 h.
                    Assert.Equal(before / 4 * 3, EmployeeLeaves.GetAvailableLeave(connection, employeeID, typeID, DateTime.Today));
                }
                finally
                {
                    Employees.Delete(connection, employeeID);
                    LeavePlans.Delete(connection, planID);
                    LeaveTypes.Delete(connection, typeID, NullableInt.Null);
                }
            }
        }

        // Leave > Set Up Leave..., Edit... a plan saved in the year view (8 h, 10 h from year 1) whose rate waits 3 months:
        // it reopens in the year view.
        [Fact]
        public void APlanWhoseRateWaitsMonthsReopensInTheYearView()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                int typeID = AddType(connection, "Sick");
                // The plan is built directly, with no enrolment, because only how the window opens
                // is checked.
                int planID = new LeavePlan { Plan = TestDatabase.Unique("Plan"), Description = "", FTE = 1 }.Insert(connection);
                SqlTransaction transaction = connection.BeginTransaction();
                // Two rates split at seniority month 12, 0 to 11 at 8 h and 12 upward at 10 h,
                // both with the wait of 3 passed after the period. Whole-year boundaries like
                // these let the window choose its year view.
                LeaveRates.Insert(transaction, planID, typeID, 0, 11, 8 * 3600, 139280, 3, 0, LeavePeriodEnum.Annually, 1, 1, int.MaxValue);
                LeaveRates.Insert(transaction, planID, typeID, 12, int.MaxValue, 10 * 3600, 139280, 3, 0, LeavePeriodEnum.Annually, 1, 1, int.MaxValue);
                transaction.Commit();
                try
                {
                    bool years = false;
                    using (PrivaFen.frmLeavePlan form = new PrivaFen.frmLeavePlan())
                    {
                        // Reads which view radio button the window opened on, then closes. No Save
                        // is clicked.
                        form.Shown += delegate { years = Find<RadioButton>(form, "radYears").Checked; form.Close(); };
                        form.ShowDialog(null, TestDatabase.NewGlobal(), planID, false);
                    }
                    Assert.True(years);
                }
                finally
                {
                    LeavePlans.Delete(connection, planID);
                    LeaveTypes.Delete(connection, typeID, NullableInt.Null);
                }
            }
        }

        // Leave > Set Up Leave..., Edit... a plan whose rate rises at month 18, then the year view and Yes: year 2 on keeps the rate before.
        [Fact]
        public void TheYearViewKeepsTheRateBeforeADroppedMidYearIncrease()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                int typeID = AddType(connection, "Vacation");
                string vacation = LeaveTypes.List(connection).Single(t => t.TypeID == typeID).Type;
                int planID = new LeavePlan { Plan = TestDatabase.Unique("Plan"), Description = "", FTE = 1 }.Insert(connection);
                SqlTransaction transaction = connection.BeginTransaction();
                // The rate changes at month 18, in the middle of year two. The year view cannot
                // show that boundary, so switching to it must drop the increase.
                LeaveRates.Insert(transaction, planID, typeID, 0, 17, 80 * 3600, 22530, 0, 0, LeavePeriodEnum.Annually, 1, 1, int.MaxValue);
                LeaveRates.Insert(transaction, planID, typeID, 18, int.MaxValue, 120 * 3600, 22530, 0, 0, LeavePeriodEnum.Annually, 1, 1, int.MaxValue);
                transaction.Commit();
                try
                {
                    object year2 = null;
                    using (PrivaFen.frmLeavePlan form = new PrivaFen.frmLeavePlan())
                    {
                        form.Shown += delegate
                        {
                            // Switching to the year view raises a question, answered Yes here.
                            // Checking the radio button runs the switch synchronously inside
                            // Messages.
                            Messages(() => Find<RadioButton>(form, "radYears").Checked = true, DialogResult.Yes);
                            // Row index 2 of the year grid, in the test's type column. The cell
                            // holds a rate object rather than a plain number.
                            year2 = Find<PrisaTia.ctlAxGrid>(Find<PrivaFen.ctlLeaveSeniorityVsX>(form, "ctlRates"), "ctlGrid").Rows[2][vacation];
                            // Closing after the edit may ask a question. Messages answers OK so
                            // the test does not hang on it.
                            Messages(form.Close);
                        };
                        form.ShowDialog(null, TestDatabase.NewGlobal(), planID, false);
                    }
                    // The cell object's public Seconds field is read by reflection. It must still
                    // be 80 h = 288000 s, the rate in force before month 18.
                    Assert.Equal(80 * 3600, year2.GetType().GetField("Seconds").GetValue(year2));
                }
                finally
                {
                    LeavePlans.Delete(connection, planID);
                    LeaveTypes.Delete(connection, typeID, NullableInt.Null);
                }
            }
        }

        // Employees > a person > Hire, Leave Accrual..., a plan and OK: the Hire window is back, and Hire puts the person on the plan.
        [Fact]
        public void OKInTheHireWindowsLeaveAccrualReturnsToItAndHireKeepsThePlan()
        {
            using (SqlConnection connection = TestDatabase.Open())
            using (ObveMex.frmHire hire = new ObveMex.frmHire())
            {
                int employeeID = AddEmployee(connection, "Hal");
                int planID = new LeavePlan { Plan = TestDatabase.Unique("Plan"), Description = "", FTE = 1 }.Insert(connection);
                try
                {
                    // The accrual dialog lives in a private field of the Hire form and already
                    // exists once the form is constructed. Its Shown handler is attached before
                    // anything opens it.
                    Form accrual = (Form)typeof(ObveMex.frmHire).GetField("m_oAccrualForm", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(hire);
                    accrual.Shown += delegate
                    {
                        // Chooses the plan and clicks OK as soon as the accrual dialog appears.
                        Find<SelriVel.ctlSelectLeavePlan>(accrual, "ctlPlan").SelectedInt = planID;
                        Find<Button>(accrual, "btnOK").PerformClick();
                    };
                    bool enabled = false;
                    hire.Shown += delegate
                    {
                        // PerformClick returns only after the accrual dialog has closed. Enabled
                        // is read at that point, before anything else can change it.
                        Find<Button>(hire, "btnAccrue").PerformClick();
                        enabled = hire.Enabled;
                        // Enabled again so that Hire ends the test either way.
                        hire.Enabled = true;
                        // Hire saves the employee, including the plan chosen with OK, and closes
                        // the form so that ShowDialog returns.
                        Find<Button>(hire, "btnHire").PerformClick();
                    };
                    hire.ShowDialog(null, TestDatabase.NewGlobal(), employeeID);
                    Assert.True(enabled, "the Hire window is left disabled");
                    // Exactly one enrolment: the plan from the accrual dialog, saved by Hire.
                    Assert.Equal(1, EmployeeLeavePlans.Count(connection, employeeID));
                }
                finally
                {
                    Employees.Delete(connection, employeeID);
                    LeavePlans.Delete(connection, planID);
                }
            }
        }

        // The same, reopened, another plan chosen and Cancel: Hire puts the person on the plan saved with OK.
        [Fact]
        public void HireKeepsThePlanSavedWithOKNotOneChosenThenCancelled()
        {
            using (SqlConnection connection = TestDatabase.Open())
            using (ObveMex.frmHire hire = new ObveMex.frmHire())
            {
                int employeeID = AddEmployee(connection, "Hal");
                // Two plans: the first is chosen with OK, the second chosen on reopening and then
                // cancelled.
                int[] planIDs = new[] { 0, 1 }.Select(i => new LeavePlan { Plan = TestDatabase.Unique("Plan"), Description = "", FTE = 1 }.Insert(connection)).ToArray();
                try
                {
                    Form accrual = (Form)typeof(ObveMex.frmHire).GetField("m_oAccrualForm", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(hire);
                    int showings = 0;
                    // VisibleChanged is used instead of Shown because a form raises Shown only the
                    // first time it is displayed, and this dialog opens twice.
                    accrual.VisibleChanged += delegate
                    {
                        // The event also fires when the dialog hides. Only the showing should act.
                        if (!accrual.Visible)
                            return;
                        // The first showing (n = 0) chooses planIDs[0] and OK. The second (n = 1)
                        // chooses planIDs[1] and Cancel.
                        int n = showings++;
                        Find<SelriVel.ctlSelectLeavePlan>(accrual, "ctlPlan").SelectedInt = planIDs[n];
                        // The click is posted with BeginInvoke so that it runs once the dialog's
                        // modal loop is running, not while it is still becoming visible.
                        accrual.BeginInvoke((MethodInvoker)delegate { Find<Button>(accrual, n == 0 ? "btnOK" : "btnCancel").PerformClick(); });
                    };
                    hire.Shown += delegate
                    {
                        Find<Button>(hire, "btnAccrue").PerformClick();
                        // Two clicks open the accrual dialog twice in a row, matching the two
                        // showings handled above.
                        Find<Button>(hire, "btnAccrue").PerformClick();
                        // Re-enabled so that the Hire click below can run even if closing the
                        // dialog left the form disabled.
                        hire.Enabled = true;
                        Find<Button>(hire, "btnHire").PerformClick();
                    };
                    hire.ShowDialog(null, TestDatabase.NewGlobal(), employeeID);
                    // Only the plan confirmed with OK may be enrolled. A cancelled choice must not
                    // replace it.
                    Assert.Equal(new[] { planIDs[0] }, EmployeeLeavePlans.List(connection, employeeID).Select(e => e.PlanID));
                }
                finally
                {
                    Employees.Delete(connection, employeeID);
                    foreach (int planID in planIDs)
                        LeavePlans.Delete(connection, planID);
                }
            }
        }

        /// <summary>
        /// The change-accrual dialog, opened for a new employee with the global that NewGlobal
        /// builds, must leave both the simple plan panel and the Advanced button enabled.
        /// </summary>
        [Fact]
        public void TheOwnerCanChooseAPlanInTheEmployeesAccrualDialog()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                int employeeID = AddEmployee(connection, "Ben");
                try
                {
                    bool planEnabled = false, advancedEnabled = false;
                    using (PrivaFen.frmLeaveMultiple form = new PrivaFen.frmLeaveMultiple())
                    {
                        form.Shown += delegate
                        {
                            planEnabled = Find<Panel>(form, "pnlSimple").Enabled;
                            advancedEnabled = Find<Button>(form, "btnAdvanced").Enabled;
                            // Setting DialogResult in Shown closes the modal dialog once the
                            // states are read.
                            form.DialogResult = DialogResult.Cancel;
                        };
                        form.ShowDialog(null, TestDatabase.NewGlobal(), employeeID);
                    }
                    Assert.True(planEnabled);
                    Assert.True(advancedEnabled);
                }
                finally
                {
                    Employees.Delete(connection, employeeID);
                }
            }
        }

        // A person's Leave tab > Change Accrual... for a person with two accrual periods opens in Advanced, its grid on top with both.
        [Fact]
        public void AdvancedShowsEachAccrualPeriodOfAPersonWithTwo()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                int typeID = AddType(connection, "Vacation");
                int employeeID = AddEmployee(connection, "Eve");
                // Enrolled on the same plan twice, from a year ago and from today, which gives two
                // accrual periods.
                int planID = AddPlan(connection, typeID, 8 * 3600, 139280, employeeID, DateTime.Today.AddYears(-1));
                new EmployeeLeavePlan { PlanID = planID, Start = DateTime.Today }.Insert(connection, employeeID);
                try
                {
                    Control top = null;
                    int rows = 0;
                    using (PrivaFen.frmLeaveMultiple form = new PrivaFen.frmLeaveMultiple())
                    {
                        form.Shown += delegate
                        {
                            PrivaFen.ctlMultiplePlanGrid grid = Find<PrivaFen.ctlMultiplePlanGrid>(form, "ctlMultiple");
                            // Two enrolments should give two rows in the Advanced grid's table.
                            rows = grid.Table.Rows.Count;
                            // What lies on top at the middle of the grid's rows, as the user sees it.
                            Point point = new Point(grid.Width / 4, grid.Height / 2);
                            Control under;
                            // Hit-tests downward from the grid through visible children. At each
                            // step the point is translated into the child's coordinates by
                            // subtracting its Left and Top. The walk stops at the first DataGrid,
                            // or where no visible child lies under the point.
                            for (top = grid; !(top is DataGrid) && (under = top.GetChildAtPoint(point, GetChildAtPointSkip.Invisible)) != null; top = under)
                                point.Offset(-under.Left, -under.Top);
                            form.DialogResult = DialogResult.Cancel;
                        };
                        form.ShowDialog(null, TestDatabase.NewGlobal(), employeeID);
                    }
                    Assert.Equal(2, rows);
                    // The DataGrid must be what is under that point. Any other control covering it
                    // would have been found first.
                    Assert.IsAssignableFrom<DataGrid>(top);
                }
                finally
                {
                    Employees.Delete(connection, employeeID);
                    LeavePlans.Delete(connection, planID);
                    LeaveTypes.Delete(connection, typeID, NullableInt.Null);
                }
            }
        }

        // A person's Leave tab > Change Accrual..., Advanced >> and << Single: one period comes back with its plan and Save keeps
        // it one; with two, << Single warns and stays.
        [Fact]
        public void SingleShowsTheOnePeriodAndRefusesTwo()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                int typeID = AddType(connection, "Vacation");
                int employeeID = AddEmployee(connection, "Flo");
                int planID = AddPlan(connection, typeID, 8 * 3600, 139280, employeeID, DateTime.Today.AddYears(-1));
                try
                {
                    int shownPlan = 0;
                    using (PrivaFen.frmLeaveMultiple form = new PrivaFen.frmLeaveMultiple())
                    {
                        form.Shown += delegate
                        {
                            // The first click switches to Advanced and the second back to Single.
                            // With one period the round trip must restore the simple view with the
                            // plan selected.
                            Find<Button>(form, "btnAdvanced").PerformClick();
                            Find<Button>(form, "btnAdvanced").PerformClick();
                            shownPlan = Find<SelriVel.ctlSelectLeavePlan>(form, "ctlPlanID").SelectedInt;
                            // Save is enabled directly, since nothing was edited.
                            Find<Button>(form, "btnSave").Enabled = true;
                            Find<Button>(form, "btnSave").PerformClick();
                        };
                        form.ShowDialog(null, TestDatabase.NewGlobal(), employeeID);
                    }
                    Assert.Equal(planID, shownPlan);
                    // Saving after the round trip must leave one enrolment, not add a second.
                    Assert.Single(EmployeeLeavePlans.List(connection, employeeID));

                    // A second enrolment from today. The form then opens with two periods, so
                    // btnAdvanced offers << Single.
                    new EmployeeLeavePlan { PlanID = planID, Start = DateTime.Today }.Insert(connection, employeeID);
                    List<string> shown = null;
                    string text = null;
                    using (PrivaFen.frmLeaveMultiple form = new PrivaFen.frmLeaveMultiple())
                    {
                        form.Shown += delegate
                        {
                            // Clicking << Single with two periods must raise exactly one message
                            // box and not switch views.
                            shown = Messages(() => Find<Button>(form, "btnAdvanced").PerformClick());
                            text = Find<Button>(form, "btnAdvanced").Text;
                            form.DialogResult = DialogResult.Cancel;
                        };
                        form.ShowDialog(null, TestDatabase.NewGlobal(), employeeID);
                    }
                    Assert.Contains("more than one plan", Assert.Single(shown));
                    // The button still reads << Single, so the form stayed in Advanced.
                    Assert.Equal("<< Single", text);
                }
                finally
                {
                    // All of the employee's enrolments are removed first, since the test may have
                    // added two.
                    foreach (EmployeeLeavePlanSelect item in EmployeeLeavePlans.List(connection, employeeID))
                        EmployeeLeavePlans.Delete(connection, item.ItemID);
                    Employees.Delete(connection, employeeID);
                    LeavePlans.Delete(connection, planID);
                    LeaveTypes.Delete(connection, typeID, NullableInt.Null);
                }
            }
        }

        // A person's Leave tab > Change Accrual... on a 0.5 FTE plan of 8 h a month (the setup wizard's part-time plan: full-time
        // rates, FTE 0.5) credits 4 h a month and the Leave tab shows the halved rate; a later Save of the enrolment keeps half.
        [Fact]
        public void APartTimePlanChosenInChangeAccrualCreditsHalfAndALaterSaveKeepsIt()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                int typeID = AddType(connection, "Vacation");
                int employeeID = AddEmployee(connection, "Pat");
                // The plan has FTE 0.5 and a full-time 8 h rate, so each credit should be halved
                // to 4 h.
                int planID = new LeavePlan { Plan = TestDatabase.Unique("Part Time"), Description = "", FTE = 0.5M }.Insert(connection);
                EmployeeOrgSelect org = Employees.SelectOrg(connection, employeeID);
                // Seniority began three months and one day ago, so three monthly credits are due
                // by today: 3 × 4 h = 43200 s.
                org.SeniorityBegins = DateTime.Today.AddMonths(-3).AddDays(-1);
                SqlTransaction transaction = connection.BeginTransaction();
                org.Update(transaction, employeeID);
                // Inserted in the same transaction as the seniority update, so both are committed
                // together.
                LeaveRates.Insert(transaction, planID, typeID, 0, int.MaxValue, 8 * 3600, 139280, 0, 0, LeavePeriodEnum.Constantly, 1, 1, int.MaxValue);
                transaction.Commit();
                try
                {
                    // The first pass enrols the employee. The second saves the same choice again,
                    // and the balance must not double or return to full time.
                    for (int save = 0; save < 2; save++)
                    {
                        using (PrivaFen.frmLeaveMultiple form = new PrivaFen.frmLeaveMultiple())
                        {
                            form.Shown += delegate
                            {
                                Find<SelriVel.ctlSelectLeavePlan>(form, "ctlPlanID").SelectedInt = planID;
                                Find<Button>(form, "btnSave").Enabled = true;
                                Find<Button>(form, "btnSave").PerformClick();
                            };
                            form.ShowDialog(null, TestDatabase.NewGlobal(), employeeID);
                        }
                        Assert.Equal(3 * 4 * 3600, EmployeeLeaves.GetAvailableLeave(connection, employeeID, typeID, DateTime.Today));
                    }
                    DateRange year, lastYear;
                    // The per-period Rate must be 4 h, and AnnualizedRate 12 × 4 h = 48 h.
                    LeaveTypeSelectSummary tab = EmployeeLeaves.SummarizeAccruedLeaveForEmployee(connection, employeeID, DateTime.Today, TriState.Null, int.MaxValue,
                        false, LeaveSummaryYearEnum.Rolling, true, out year, out lastYear).Single(t => t.TypeID == typeID);
                    Assert.Equal(new[] { 4 * 3600, 48 * 3600 }, new[] { tab.Rate, tab.AnnualizedRate });
                }
                finally
                {
                    foreach (EmployeeLeavePlanSelect item in EmployeeLeavePlans.List(connection, employeeID))
                        EmployeeLeavePlans.Delete(connection, item.ItemID);
                    Employees.Delete(connection, employeeID);
                    LeavePlans.Delete(connection, planID);
                    LeaveTypes.Delete(connection, typeID, NullableInt.Null);
                }
            }
        }

        // Company > Set Up Company..., Leave Accrual page: a row's Change Accrual and the clear-all link show in the grid at once.
        [Fact]
        public void TheLeaveAccrualPageShowsEachChangeOfAccrualAtOnce()
        {
            using (SqlConnection connection = TestDatabase.Open())
            using (Form owner = new Form())
            {
                int typeID = AddType(connection, "Vacation");
                int employeeID = AddEmployee(connection, "Di");
                // Enrolled from today, so the Leave Accrual page lists the employee with this
                // plan.
                int planID = AddPlan(connection, typeID, 8 * 3600, 139280, employeeID, DateTime.Today);
                try
                {
                    QuaroTo.Global global = TestDatabase.NewGlobal();
                    NorneTo.ctlCWiz7LeaveEnrollment page = new NorneTo.ctlCWiz7LeaveEnrollment();
                    owner.Controls.Add(page);
                    owner.Show();
                    page.Init(global);
                    LeaveTypeSelect[] types; AccrualSummary[][] accrual; LAPEnrollment[] enrollment; LeavePlanX[] plans;
                    // Prequery loads the page's data into the out arrays, and Requery then hands
                    // them to the page.
                    NorneTo.ctlCWiz7LeaveEnrollment.Prequery(connection, out types, out accrual, out enrollment, out plans);
                    page.Requery(types, accrual, enrollment, plans);
                    PrivaFen.ctlAccrual grid = TestDatabase.Find<PrivaFen.ctlAccrual>(page);
                    // Reads the Enrollment column of the employee's row in the page's accrual
                    // grid, by EmployeeID. Each read sees the grid's current table, not a copy.
                    Func<object> enrolled = () => grid.Table.Select("EmployeeID = " + employeeID)[0]["Enrollment"];
                    string plan = (string)enrolled();
                    // The enrolled plan's text is kept, so the later assert can expect the same
                    // text back.
                    Assert.NotEqual("", plan);

                    // The clear-all dialog is modal, so a timer polls every 200 ms for its visible
                    // form and clicks its accept button. It stops first so that it clicks only
                    // once.
                    using (Timer timer = new Timer { Interval = 200 })
                    {
                        timer.Tick += delegate
                        {
                            Form shown = Application.OpenForms.OfType<NorneTo.frmLeavePlansClearAll>().SingleOrDefault();
                            if (shown == null || !shown.Visible)
                                return;
                            timer.Stop();
                            shown.AcceptButton.PerformClick();
                        };
                        timer.Start();
                        NorneTo.frmLeavePlansClearAll.ShowDialog(page, global);
                    }
                    // The row must read empty straight after the clear, with no Requery of the
                    // page.
                    Assert.Equal("", enrolled());

                    using (PrivaFen.frmLeaveMultiple form = new PrivaFen.frmLeaveMultiple())
                    {
                        form.Shown += delegate
                        {
                            // Choosing the plan in its box enables Save.
                            Find<SelriVel.ctlSelectLeavePlan>(form, "ctlPlanID").SelectedInt = planID;
                            Find<Button>(form, "btnSave").Enabled = true;
                            Find<Button>(form, "btnSave").PerformClick();
                        };
                        // Opened with the owner form that hosts the page. After Save, the row must
                        // show the plan's text again.
                        form.ShowDialog(owner, global, employeeID);
                    }
                    Assert.Equal(plan, enrolled());
                }
                finally
                {
                    foreach (EmployeeLeavePlanSelect item in EmployeeLeavePlans.List(connection, employeeID))
                        EmployeeLeavePlans.Delete(connection, item.ItemID);
                    Employees.Delete(connection, employeeID);
                    LeavePlans.Delete(connection, planID);
                    LeaveTypes.Delete(connection, typeID, NullableInt.Null);
                }
            }
        }

        // Schedule Leave... for an employee, as the Leave menu opens it.
        static void WithNewLeave(Action<ZaldeZo.frmLeaveUsed> act)
        {
            // Adds an employee and a non-FMLA reason, opens New Leave for the employee, runs act
            // on the form, and in finally disposes the form and deletes the rows.
            using (SqlConnection connection = TestDatabase.Open())
            using (Form owner = new Form())
            {
                int employeeID = AddEmployee(connection, "Cy");
                int reasonID = new Reason { Text = TestDatabase.Unique("Move house"), FMLA = false }.Insert(connection);
                ZaldeZo.frmLeaveUsed form = new ZaldeZo.frmLeaveUsed();
                try
                {
                    owner.Show();
                    // ShowForInsert is given the owner and returns with the form open, so act
                    // works on a live form.
                    form.ShowForInsert(owner, TestDatabase.NewGlobal(), NullableInt.Int(employeeID), false);
                    // Half a second of pumping lets the form finish loading its lists before act
                    // reads them.
                    TestDatabase.Pump(0.5);
                    act(form);
                }
                finally
                {
                    form.Dispose();
                    Reasons.Delete(connection, reasonID);
                    Employees.Delete(connection, employeeID);
                }
            }
        }

        /// <summary>
        /// With no types of leave approval defined, the Status button must raise exactly one
        /// message box with this text.
        /// </summary>
        [Fact]
        public void StatusWithNoTypesOfApprovalSaysSoInsteadOfFailing()
        {
            using (SqlConnection connection = TestDatabase.Open())
                Assert.Empty(LeaveApprovalTypes.List(connection));
            WithNewLeave(form =>
            {
                List<string> shown = Messages(() => Find<Button>(form, "btnStatus").PerformClick());
                Assert.Equal(new[] { "You must enter at least one type of approval. Click Leave > Choices > Types of Leave Approval." }, shown);
            });
        }

        // The First Day Off box lies whole in its strip and the window, to be clicked and typed into.
        [Fact]
        public void TheFirstDayOffBoxShowsWhole()
        {
            WithNewLeave(form =>
            {
                // Walks from the date box up to the form. Each control's bounds must lie within
                // its parent's client area at every level, so no ancestor clips it.
                for (Control box = Find<Control>(form, "dtpFirstDayOff"); box != form; box = box.Parent)
                    Assert.True(box.Parent.ClientRectangle.Contains(box.Bounds), box.Name + " " + box.Bounds + " is cut off by " + box.Parent.Name + " " + box.Parent.ClientRectangle);
            });
        }

        [Fact]
        public void TheReasonListShowsTheReasonsText()
        {
            WithNewLeave(form =>
            {
                ComboBox reasons = Find<ComboBox>(form, "cboReason");
                // GetItemText gives the text the combo box displays for each item.
                string[] texts = reasons.Items.Cast<object>().Select(i => reasons.GetItemText(i)).ToArray();
                // Only the start of the text is checked.
                Assert.Contains(texts, t => t.StartsWith("Move house "));
                // A text beginning with the namespace would be a type name, which is what
                // object.ToString returns for an item that supplies no text of its own.
                Assert.DoesNotContain(texts, t => t.StartsWith("WellaRia."));
            });
        }

        // A person's Leave tab: Edit... on a scheduled leave opens that leave.
        [Fact]
        public void EditOnAScheduledLeaveInThePersonsLeaveTabOpensIt()
        {
            using (SqlConnection connection = TestDatabase.Open())
            using (Form form = new Form())
            {
                int typeID = AddType(connection, "Scheduled");
                int employeeID = AddEmployee(connection, "Eve");
                SqlTransaction transaction = connection.BeginTransaction();
                // An approved leave with one 8 h item a week ago, so the tab has a row for it.
                int leaveID = new UsedLeave { DepartingEmployeeID = employeeID, Status = LOAStatusEnum.Approved, Requested = DateTime.Today }.Insert(transaction);
                new UsedLeaveItem { Date = DateTime.Today.AddDays(-7), Seconds = 8 * 3600, TypeID = typeID }.Insert(transaction, leaveID);
                transaction.Commit();
                try
                {
                    QuaroTo.Global global = TestDatabase.NewGlobal();
                    int opened = 0;
                    // Replacing the global's open-leave hook records the ID passed to it, instead
                    // of opening a window.
                    global.FnOpenLeave = id => opened = id;
                    ZaldeZo.ctlLeaveEmployee tab = new ZaldeZo.ctlLeaveEmployee { Dock = DockStyle.Fill };
                    form.Controls.Add(tab);
                    form.Show();
                    tab.Init(global, () => DateTime.Today, () => true, () => "Eve");
                    tab.SetPermission(ReadWriteCreateDeleteEnum.All, WriteCreateDeleteEnum.Both, ReadWriteEnum.Read | ReadWriteEnum.Write, true);
                    tab.Requery(employeeID, DateTime.Today);
                    // Pumped for three seconds so that the tab's lists load before row 0 is
                    // selected.
                    TestDatabase.Pump(3);
                    // ctlLeave is the tab's leave list. Its row 0 is the only leave the employee
                    // has.
                    Find<ListView>(Find<Control>(tab, "ctlLeave"), "lvItems").Items[0].Selected = true;
                    Find<Button>(Find<Control>(tab, "ctlLeave"), "btnEdit").PerformClick();
                    Assert.Equal(leaveID, opened);
                }
                finally
                {
                    UsedLeaves.Delete(connection, leaveID);
                    Employees.Delete(connection, employeeID);
                    LeaveTypes.Delete(connection, typeID, NullableInt.Null);
                }
            }
        }

        [Fact]
        public void TheLeaveMatrixNamesEachEmployeeInItsRowHeader()
        {
            using (SqlConnection connection = TestDatabase.Open())
            using (Form form = new Form { Size = new Size(800, 600) })
            {
                // Sorts above the employees other tests leave, so the row shows without scrolling.
                string last = "!" + TestDatabase.Unique("Matrix");
                // The name is built from "!" and a unique part, then used as the employee's last
                // name.
                int employeeID = Employees.Insert(connection, "", "Di", "", last, "", "");
                // The matrix has a row for each employee only where a leave type stands.
                int typeID = AddType(connection, "Matrix");
                try
                {
                    PrivaFen.ctlAccumulated matrix = new PrivaFen.ctlAccumulated { Dock = DockStyle.Fill };
                    form.Controls.Add(matrix);
                    form.Show();
                    matrix.Init(TestDatabase.NewGlobal(), null);
                    matrix.Requery(DateTime.Today, new FilterCriteriaEmployees());
                    // The matrix loads asynchronously. The loop waits up to ten seconds for the
                    // first rows, pumping in 0.2 second steps.
                    for (DateTime until = DateTime.Now.AddSeconds(10); matrix.Table.Rows.Count == 0 && DateTime.Now < until; )
                        TestDatabase.Pump(0.2);
                    // Column 1 holds the employee's display name, which starts with the unique
                    // last name.
                    int row = matrix.Table.Rows.Cast<System.Data.DataRow>().ToList().FindIndex(r => ((string)r[1]).StartsWith(last));
                    DataGrid grid = matrix.DataGrid;
                    Assert.True(row >= 0, "the employee has no row: " + grid.CaptionText);
                    // Moves the current row off the employee's row, so that row is drawn as an
                    // ordinary row.
                    grid.CurrentRowIndex = row == 0 ? 1 : 0;
                    TestDatabase.Pump(0.3);
                    // Row header pixels are checked within the bounds of the row's first cell.
                    Rectangle cell = grid.GetCellBounds(row, 0);
                    using (Bitmap picture = new Bitmap(grid.Width, grid.Height))
                    {
                        grid.DrawToBitmap(picture, new Rectangle(Point.Empty, grid.Size));
                        int dark = 0;
                        // Scans the header from x = 14 to two pixels short of its width, and the
                        // cell's height less its edges. It counts pixels darker than 0.3
                        // brightness, and more than 20 counts as drawn text.
                        for (int x = 14; x < grid.RowHeaderWidth - 2; x++)
                            for (int y = cell.Top + 2; y < cell.Bottom - 1; y++)
                                dark += picture.GetPixel(x, y).GetBrightness() < 0.3 ? 1 : 0;
                        Assert.True(dark > 20, "no name drawn in the row header");
                    }
                }
                finally
                {
                    Employees.Delete(connection, employeeID);
                    LeaveTypes.Delete(connection, typeID, NullableInt.Null);
                }
            }
        }

        // Set Up Company's Initial Balances grid: with an Advanced (state family leave) type, each
        // employee has a row and each type's column holds that type's balance.
        [Fact]
        public void TheInitialBalancesGridFillsEachTypesColumnWithThatTypeWithAnAdvancedTypePresent()
        {
            using (SqlConnection connection = TestDatabase.Open())
            using (PrivaFen.ctlInitialBalances balances = new PrivaFen.ctlInitialBalances())
            {
                // An Advanced type, given in place of AddType's Paid type, is the case under test.
                int typeID = new LeaveType { Type = TestDatabase.Unique("State FML"), Abbreviation = "SFML", Flags = LeaveTypeFlagEnum.Advanced }.Insert(connection);
                int employeeID = AddEmployee(connection, "Ian");
                try
                {
                    balances.Init(TestDatabase.NewGlobal());
                    // Filtered to this one employee, so the table must hold exactly one row.
                    balances.Requery(FilterCriteriaEmployees.Employee(employeeID));
                    System.Data.DataRow row = Assert.Single(balances.Table.Rows.Cast<System.Data.DataRow>());
                    // Column 0 is skipped. Each later column is named by a TypeID, and its cell's
                    // balance must carry that same TypeID.
                    for (int i = 1; i < balances.Table.Columns.Count; i++)
                        Assert.Equal(balances.Table.Columns[i].ColumnName, ((EmployeeLeaveInitialBalance)row[i]).Item.TypeID.ToString());
                }
                finally
                {
                    Employees.Delete(connection, employeeID);
                    LeaveTypes.Delete(connection, typeID, NullableInt.Null);
                }
            }
        }

        // Company > Set Up Company..., Initial Balances grid: a number typed and then the Up key stores that
        // number for the row it was typed in, and the row above keeps its own.
        [Fact]
        public void TheInitialBalancesGridKeepsTheRowAboveAfterANumberTypedAndUp()
        {
            using (Form form = new Form())
            {
                PrivaFen.ctlInitialBalances balances = new PrivaFen.ctlInitialBalances();
                form.Controls.Add(balances);
                balances.Init(TestDatabase.NewGlobal());
                // No database rows are used: Bob starts with 16 h = 57600 s, and Carol with an
                // empty credit.
                EmployeeLeaveInitialBalance bob = new EmployeeLeaveInitialBalance { Employee = "Bob", LeaveID = NullableInt.Null, Item = new EmployeeLeaveEarned { CreditSeconds = 16 * 3600 } };
                EmployeeLeaveInitialBalance carol = new EmployeeLeaveInitialBalance { Employee = "Carol", LeaveID = NullableInt.Null, Item = new EmployeeLeaveEarned() };
                balances.Requery(new[] { bob, carol }, new[] { new LeaveTypeSelect { TypeID = 1, Type = "Vacation" } }, FilterCriteriaEmployees.Active2);
                form.Show();
                DataGrid grid = balances.DataGrid;
                // Visiting row 0 and then row 1 leaves the editor open on Carol's cell in column
                // 1.
                grid.CurrentCell = new DataGridCell(0, 1);
                grid.CurrentCell = new DataGridCell(1, 1);
                // The text goes into the TextBox inside the grid's numeric editor, as typing
                // would.
                TestDatabase.Find<TextBox>(TestDatabase.Find<PrisaTia.ctlAxNUD>(grid)).Text = "5";
                // Moving to row 0 is what Up does. Moving back again checks that leaving the row
                // did not copy Carol's value onto Bob.
                grid.CurrentCell = new DataGridCell(0, 1);
                grid.CurrentCell = new DataGridCell(1, 1);
                Assert.Equal(16 * 3600, bob.Item.CreditSeconds);
                // The 5 typed on Carol's row is stored there as 5 × 3600 = 18000 s.
                Assert.Equal(5 * 3600, carol.Item.CreditSeconds);
            }
        }

        [Fact]
        public void HourlyCreditLeavesOutHolidayTimeUnlessAskedAndCountsAllDates()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                int typeID = AddType(connection, "Earned");
                int employeeID = AddEmployee(connection, "Eve");
                // The rate credits 360 s for each hour worked, so an 8 h day earns 8 × 360 = 2880
                // s.
                int planID = AddPlan(connection, typeID, 360, 281088, employeeID, DateTime.Today.AddYears(-1));
                DateTime monday = DateTime.Today.AddDays(-14);
                // Two 8 h entries a day apart, of time type 1 and 4. The asserts show that type 4
                // counts only when holidays are asked for.
                int[] times = { new EmployeeTime { EmployeeID = employeeID, In = monday.AddHours(8), Seconds = 8 * 3600, TypeID = 1 }.Insert(connection),
                                new EmployeeTime { EmployeeID = employeeID, In = monday.AddDays(1).AddHours(8), Seconds = 8 * 3600, TypeID = 4 }.Insert(connection) };
                try
                {
                    // Credits are summed over this employee only, since the query covers everyone.
                    Func<DateTime, DateTime, bool, int> credit = (start, stop, holidays) => EmployeeLeaves.CalcHourlyCredit(connection, start, stop, false, holidays, int.MaxValue, int.MaxValue)
                        .Where(c => c.EmployeeID == employeeID).Sum(c => c.CreditSeconds);
                    Assert.Equal(8 * 360, credit(monday, monday.AddDays(6), false));
                    // With holidays included both days count: 16 × 360 = 5760 s.
                    Assert.Equal(16 * 360, credit(monday, monday.AddDays(6), true));
                    // The widest possible date range must neither fail nor change the result.
                    Assert.Equal(8 * 360, credit(DateTime.MinValue, DateTime.MaxValue, false));
                }
                finally
                {
                    foreach (int itemID in times)
                        EmployeeTimes.Delete(connection, itemID);
                    Employees.Delete(connection, employeeID);
                    LeavePlans.Delete(connection, planID);
                    LeaveTypes.Delete(connection, typeID, NullableInt.Null);
                }
            }
        }

        // Leave > Credit Hourly Earned Leave...: an hourly rate that accrues at most 5 hours a year (from Jan 1), already
        // credited 4 this year, is offered the 1 hour left, not the 2 its time cards earn.
        [Fact]
        public void HourlyCreditStopsAtTheRatesAccrueAtMostForTheYear()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                int typeID = AddType(connection, "Sick");
                int employeeID = AddEmployee(connection, "Ann");
                DateTime monday = DateTime.Today.AddDays(-14);
                // The rate accrues at most 5 h a year, passed as AddPlan's limitMaxSeconds.
                int planID = AddPlan(connection, typeID, 360, 281088, employeeID, DateTime.Today.AddYears(-1), 5 * 3600);
                // 4 h already credited on Jan 1 of the year that holds the end of the credited
                // week, so that credit falls in the same year.
                int creditID = new EmployeeLeaveEarned { EmployeeID = employeeID, TypeID = typeID, Effective = new DateTime(monday.AddDays(6).Year, 1, 1), CreditSeconds = 4 * 3600 }.Insert(connection, false);
                // 20 h of work at 360 s an hour earns 7200 s = 2 h. Only 5 h − 4 h = 1 h = 3600 s
                // is left under the cap.
                int timeID = new EmployeeTime { EmployeeID = employeeID, In = monday.AddHours(8), Seconds = 20 * 3600, TypeID = 1 }.Insert(connection);
                try
                {
                    Assert.Equal(3600, EmployeeLeaves.CalcHourlyCredit(connection, monday, monday.AddDays(6), false, false, int.MaxValue, int.MaxValue)
                        .Single(c => c.EmployeeID == employeeID).CreditSeconds);
                }
                finally
                {
                    EmployeeTimes.Delete(connection, timeID);
                    EmployeeLeaves.DeleteLeaveEarned(connection, false, creditID);
                    Employees.Delete(connection, employeeID);
                    LeavePlans.Delete(connection, planID);
                    LeaveTypes.Delete(connection, typeID, NullableInt.Null);
                }
            }
        }

        [Fact]
        public void RecordTardinessOffersTheShippedTypeAndAsksForTheEmployee()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                // Relies on a shipped occurrence type named "Tardiness" existing exactly once.
                OccurrenceTypeX tardiness = OccurrenceTypes.List(connection).Single(t => t.Type == "Tardiness");
                List<string> shown = null;
                using (ApexOccurrenceCtls.frmOccurrence form = new ApexOccurrenceCtls.frmOccurrence())
                {
                    form.Shown += delegate
                    {
                        // Pumped for two seconds so that the form's lists load before OK is
                        // clicked.
                        TestDatabase.Pump(2);
                        shown = Messages(() => Find<Button>(form, "btnOK").PerformClick());
                        form.DialogResult = DialogResult.Cancel;
                    };
                    // Opened with no employee but with the type, so OK must ask only for the
                    // missing choice.
                    form.ShowDialogForInsert(null, TestDatabase.NewGlobal(), NullableInt.Null, NullableInt.Int(tardiness.TypeID));
                }
                Assert.Equal(new[] { "Select the employee and the type of occurrence." }, shown);
            }
        }

        // An employee added while the program runs (as Add Employee tells the people lists) is offered by
        // Record Occurrence's employee box, and recorded.
        [Fact]
        public void RecordOccurrenceOffersAnEmployeeAddedAfterThePeopleListLoaded()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                QuaroTo.Global global = TestDatabase.NewGlobal();
                NullableInt tardiness = NullableInt.Int(OccurrenceTypes.List(connection).Single(t => t.Type == "Tardiness").TypeID);
                // The first form is opened and cancelled after loading, so the global's people
                // list is filled before the new employee exists.
                using (ApexOccurrenceCtls.frmOccurrence loaded = new ApexOccurrenceCtls.frmOccurrence())
                {
                    loaded.Shown += delegate { TestDatabase.Pump(2); loaded.DialogResult = DialogResult.Cancel; };
                    loaded.ShowDialogForInsert(null, global, NullableInt.Null, tardiness);
                }
                string last = TestDatabase.Unique("Late");
                int employeeID = Employees.Insert(connection, "", "Lu", "", last, "", "");
                // Tells the shared people list that the employee was added, as Add Employee does.
                global.Syncs.PeopleSync.Requery(null, QuaroTo.RequeryPeopleReasonEnum.Added, new ListItem(last, employeeID));
                // Counts this employee's Occurrence rows. The same command is reused in finally to
                // delete them.
                SqlCommand recorded = new SqlCommand("SELECT COUNT(*) FROM Occurrence WHERE EmployeeID = @id", connection);
                recorded.Parameters.AddWithValue("@id", employeeID);
                try
                {
                    using (ApexOccurrenceCtls.frmOccurrence form = new ApexOccurrenceCtls.frmOccurrence())
                    {
                        form.Shown += delegate
                        {
                            TestDatabase.Pump(2);
                            ComboBox box = Find<ComboBox>(form, "cboPerson");
                            box.Focus();
                            // Each character is sent as a key-down and a key-press through the
                            // box's protected handlers, as typing the unique last name would be.
                            foreach (char c in last)
                            {
                                GridJobs.Call(box, "OnKeyDown", new KeyEventArgs(Keys.None));
                                GridJobs.Call(box, "OnKeyPress", new KeyPressEventArgs(c));
                            }
                            // FirstOrDefault gives null if the employee is not offered. OK then
                            // does not record, and the count assert fails.
                            box.SelectedItem = box.Items.OfType<PersonListItem>().FirstOrDefault(p => p.Key == employeeID);
                            // Messages answers any box OK raises, so the test does not block.
                            Messages(() => Find<Button>(form, "btnOK").PerformClick());
                            form.DialogResult = DialogResult.Cancel;
                        };
                        form.ShowDialogForInsert(null, global, NullableInt.Null, tardiness);
                    }
                    Assert.Equal(1, Convert.ToInt32(recorded.ExecuteScalar()));
                }
                finally
                {
                    recorded.CommandText = "DELETE FROM Occurrence WHERE EmployeeID = @id";
                    recorded.ExecuteNonQuery();
                    Employees.Delete(connection, employeeID);
                }
            }
        }

        // Leave > Enter Adjustment...: the next adjustment starts on the type of the one saved last.
        [Fact]
        public void TheNextAdjustmentStartsOnTheTypeSavedLast()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                // Two types exist, so the form has a choice other than the one saved.
                int firstID = AddType(connection, "Annual"), typeID = AddType(connection, "Comp");
                int employeeID = AddEmployee(connection, "Ed");
                try
                {
                    QuaroTo.Global global = TestDatabase.NewGlobal();
                    int offered = 0;
                    // The first pass records the type offered, then saves an adjustment on typeID.
                    // The second pass only records what it offers.
                    foreach (bool save in new[] { true, false })
                        using (PrivaFen.frmLeaveEarned form = new PrivaFen.frmLeaveEarned())
                        {
                            form.Shown += delegate
                            {
                                PrivaFen.ctlLeaveEarned leave = Find<PrivaFen.ctlLeaveEarned>(form, "ctlLeaveEarned1");
                                offered = leave.TypeID;
                                if (save)
                                {
                                    leave.TypeID = typeID;
                                    // Save is enabled directly before clicking it.
                                    Find<Button>(form, "btnSave").Enabled = true;
                                    Find<Button>(form, "btnSave").PerformClick();
                                }
                                form.DialogResult = DialogResult.Cancel;
                            };
                            form.ShowDialogForInsert(null, global, NullableInt.Int(employeeID), NullableInt.Null);
                        }
                    // offered holds the value from the second pass, which must be the type saved
                    // in the first.
                    Assert.Equal(typeID, offered);
                }
                finally
                {
                    // The adjustment saved through the form is removed with plain SQL for the
                    // employee, before the employee and types are deleted.
                    SqlCommand delete = new SqlCommand("DELETE FROM EmployeeLeave WHERE EmployeeID = @id", connection);
                    delete.Parameters.AddWithValue("@id", employeeID);
                    delete.ExecuteNonQuery();
                    Employees.Delete(connection, employeeID);
                    LeaveTypes.Delete(connection, typeID, NullableInt.Null);
                    LeaveTypes.Delete(connection, firstID, NullableInt.Null);
                }
            }
        }

        // Leave > Choices > Reasons for Leave: a click on a reason's FMLA box ticks it, and the tick is saved.
        [Fact]
        public void TickingAReasonsFamilyLeaveBoxSavesIt()
        {
            using (SqlConnection connection = TestDatabase.Open())
            using (Form form = new Form())
            {
                string text = TestDatabase.Unique("Reason");
                int reasonID = new Reason { Text = text }.Insert(connection);
                try
                {
                    PrivaFen.ctlReasons reasons = new PrivaFen.ctlReasons { Dock = DockStyle.Top };
                    // The bottom TextBox exists only to take the focus away, which ends the grid's
                    // edit.
                    TextBox other = new TextBox { Dock = DockStyle.Bottom };
                    form.Controls.Add(reasons);
                    form.Controls.Add(other);
                    form.Show();
                    reasons.Init(TestDatabase.ConnectionString);
                    reasons.Requery();
                    TestDatabase.Pump(0.3);
                    DataGrid grid = reasons.DataGrid;
                    // Column 1 holds a reason's text. The unique text finds the row of the reason
                    // just inserted.
                    int row = reasons.Table.Rows.Cast<System.Data.DataRow>().ToList().FindIndex(r => (string)r[1] == text);
                    Rectangle cell = grid.GetCellBounds(row, 1);
                    MouseEventArgs click = new MouseEventArgs(MouseButtons.Left, 1, cell.X + cell.Width / 2, cell.Y + cell.Height / 2, 0);
                    // A press and release at the centre of the FMLA cell, sent through the grid's
                    // protected mouse handlers as a real click would be.
                    GridJobs.Call(grid, "OnMouseDown", click);
                    GridJobs.Call(grid, "OnMouseUp", click);
                    // Moving the focus away commits the cell edit into the table before Save.
                    other.Focus();
                    TestDatabase.Pump(0.3);
                    reasons.Save();
                    Assert.True(Reasons.List(connection).Single(r => r.ReasonID == reasonID).FMLA);
                }
                finally
                {
                    Reasons.Delete(connection, reasonID);
                }
            }
        }

        [Fact]
        public void LeavingAnUntouchedNewAdjustmentRowDropsIt()
        {
            using (Form form = new Form())
            {
                ZaldeZo.ctlLeaveBatch adjustments = new ZaldeZo.ctlLeaveBatch { Dock = DockStyle.Top };
                TextBox other = new TextBox { Dock = DockStyle.Bottom };
                form.Controls.Add(adjustments);
                form.Controls.Add(other);
                form.Show();
                // These are the options Init is given for the person list.
                adjustments.Init(TestDatabase.NewGlobal(), SelectPersonOptionEnum.All | SelectPersonOptionEnum.ShowCostCenter);
                adjustments.Requery(new FilterCriteriaEmployees(), LeaveFilter.GetELEarnedManual());
                TestDatabase.Pump(3);
                // Row count once the adjustments have loaded, before Add.
                int rows = adjustments.Table.Rows.Count;
                Find<Button>(adjustments, "btnAdd").PerformClick();
                TestDatabase.Pump(0.3);
                other.Focus();
                TestDatabase.Pump(0.3);
                // An untouched new row must be gone again once the focus leaves the grid.
                Assert.Equal(rows, adjustments.Table.Rows.Count);
            }
        }

        // A new adjustment row left at zero hours is not saved; deleting it after the save keeps the loaded entry
        // whose values it started from.
        [Fact]
        public void DeletingASavedZeroHourAdjustmentKeepsTheLoadedOne()
        {
            using (SqlConnection connection = TestDatabase.Open())
            using (Form form = new Form())
            {
                int typeID = AddType(connection, "Sick");
                int employeeID = AddEmployee(connection, "Ann");
                // A loaded 4 h adjustment for the employee on the current date.
                int creditID = new EmployeeLeaveEarned { EmployeeID = employeeID, TypeID = typeID, Effective = DateTime.Today, CreditSeconds = 4 * 3600 }.Insert(connection, false);
                try
                {
                    ZaldeZo.ctlLeaveBatch adjustments = new ZaldeZo.ctlLeaveBatch { Dock = DockStyle.Fill };
                    form.Controls.Add(adjustments);
                    form.Show();
                    adjustments.Init(TestDatabase.NewGlobal(), SelectPersonOptionEnum.All);
                    adjustments.Requery(FilterCriteriaEmployees.Employee(employeeID), LeaveFilter.GetELEarnedManual());
                    TestDatabase.Pump(3);
                    // A row added straight to the table with column 5 set to 0, the zero-hour
                    // case.
                    System.Data.DataRow added = adjustments.Table.NewRow();
                    added[5] = 0;
                    adjustments.Table.Rows.Add(added);
                    // Saves in a committed transaction, then AcceptChanges, so the next save sees
                    // only changes made after this one.
                    Action save = delegate
                    {
                        using (SqlTransaction transaction = connection.BeginTransaction())
                        {
                            adjustments.Save(transaction);
                            transaction.Commit();
                        }
                        adjustments.AcceptChanges();
                    };
                    // The first save must store nothing for the zero row.
                    save();
                    added.Delete();
                    // The second save carries the deletion. It must not delete the loaded 4 h
                    // adjustment.
                    save();
                    // The loaded credit must still be there after both saves.
                    Assert.NotNull(EmployeeLeaves.SelectLeaveEarned(connection, creditID));
                }
                finally
                {
                    EmployeeLeaves.DeleteLeaveEarned(connection, false, creditID);
                    Employees.Delete(connection, employeeID);
                    LeaveTypes.Delete(connection, typeID, NullableInt.Null);
                }
            }
        }

        // Leave > Enter Timecards or Leave for Many Employees..., adding new entries, Next >>: Add Leave... under the leave list opens New Leave.
        [Fact]
        public void AddLeaveInTheNewEntriesBatchOpensNewLeave()
        {
            // frmLeaveBatch opens as an MDI child, so the main form must be an MDI container.
            using (Form main = new Form { IsMdiContainer = true })
            {
                main.Show();
                ZaldeZo.frmLeaveBatch.Show(main, TestDatabase.NewGlobal(), ZaldeZo.LeaveBatchFormInitEnum.AddEntries);
                // The batch window must be the only MDI child.
                Form batch = main.MdiChildren.Single();
                Find<Button>(batch, "btnNext").PerformClick();
                // Next >> moves to the entry page, and pumping lets it load.
                TestDatabase.Pump(2);
                Find<Button>(Find<Control>(batch, "ctlDetail"), "btnAdd").PerformClick();
                // Add Leave must open a second MDI child, the leave window titled "New Leave".
                Assert.Equal("New Leave", main.MdiChildren.OfType<ZaldeZo.frmLeaveUsed>().Single().Text);
            }
        }

        // Leave > Choices > Reasons for Leave: a reason typed, its FMLA box clicked, Add, a second reason typed: both are saved.
        [Fact]
        public void AReasonTypedAfterAddIsSavedWithTheFirst()
        {
            string first = TestDatabase.Unique("Jury"), second = TestDatabase.Unique("Move");
            using (Form form = new Form())
            {
                PrivaFen.ctlReasons reasons = new PrivaFen.ctlReasons { Dock = DockStyle.Top };
                TextBox other = new TextBox { Dock = DockStyle.Bottom };
                form.Controls.Add(reasons);
                form.Controls.Add(other);
                form.Show();
                reasons.Init(TestDatabase.ConnectionString);
                reasons.Requery();
                DataGrid grid = reasons.DataGrid;
                grid.Focus();
                // Row index Rows.Count is the grid's empty new row.
                grid.CurrentCell = new DataGridCell(reasons.Table.Rows.Count, 0);
                TestDatabase.Pump(0.3);
                // The keys go to the control that has the focus, as the user's keys do.
                Action<string> type = text => Array.ForEach(text.ToCharArray(), c => GridJobs.Send(grid.Controls.Cast<Control>().Single(b => b.Focused), 0x102, c, 0, 0));
                type(first);
                // The FMLA cell of the row being typed in, clicked at its centre as in the FMLA
                // test.
                Rectangle cell = grid.GetCellBounds(grid.CurrentRowIndex, 1);
                MouseEventArgs click = new MouseEventArgs(MouseButtons.Left, 1, cell.X + cell.Width / 2, cell.Y + cell.Height / 2, 0);
                GridJobs.Call(grid, "OnMouseDown", click);
                GridJobs.Call(grid, "OnMouseUp", click);
                // The Add button is found by its text, "&Add".
                reasons.Controls.OfType<Button>().Single(b => b.Text == "&Add").PerformClick();
                TestDatabase.Pump(0.2);
                type(second);
                // Moving the focus to the other box commits the second reason before Save.
                other.Focus();
                TestDatabase.Pump(0.2);
                reasons.Save();
            }
            using (SqlConnection connection = TestDatabase.Open())
            {
                // Reasons with empty text are gathered too. Any found would break the two-item
                // assert, and they are deleted with the rest.
                ReasonX[] saved = Reasons.List(connection).Where(r => r.Text == first || r.Text == second || r.Text == "").ToArray();
                foreach (ReasonX reason in saved)
                    Reasons.Delete(connection, reason.ReasonID);
                // Sorted before comparing, so the order the reasons are read back in does not
                // matter.
                Assert.Equal(new[] { first + " True", second + " False" }, saved.Select(r => r.Text + " " + r.FMLA).OrderBy(t => t).ToArray());
            }
        }

        // Leave > Import Leave from CSV File...: with year-to-date totals each row subtracts the leave already
        // recorded, so an employee listed twice for a type is refused rather than recorded twice.
        [Fact]
        public void AYearToDateLeaveImportRefusesAnEmployeeListedTwice()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                int typeID = AddType(connection, "Import");
                string employee = AddEmployee(connection, "Ivy").ToString();
                // Column 1 holds hours for the test's type, and the content is year-to-date
                // totals.
                LeaveImportAdvancedSettings7 settings = new LeaveImportAdvancedSettings7 { ColumnHour = new[] { new IntInt(typeID, 1) },
                    Content = LeaveImportContentEnum.YearToDate };
                // The same employee appears on two rows for one type, with 8 and 4 hours.
                LeaveImportAsync import = new LeaveImportAsync(TestDatabase.ConnectionString, new[] { new[] { employee, "8" }, new[] { employee, "4" } }, settings);
                import.ParseTokens();
                // Parsing must leave an exception with this message. If there is none, Message is
                // null and StartsWith fails.
                Assert.StartsWith("When the import file contains total hours of leave, an employee can only appear once", import.Exception?.Message);
            }
        }
    }
}
