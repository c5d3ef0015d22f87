/*
 * Exercises the leave business objects on a live SQL Server connection. It covers types, plans
 * with their rates and limits, credits and recorded leave, block-out projections, plans set for a
 * batch, accrual under mid-year plans and seniority steps, annual limits and carryover, FMLA
 * cases, holidays, occurrences, tardies, and the leave lists and summaries. Helpers add a paid
 * type, an employee and approved leave, and one puts an employee on a plan with monthly credits
 * from a fixed seniority date. Each fact checks balances in seconds or report columns in hours
 * with worked numbers, then deletes its rows in a finally block, dependents first; refusals go
 * through Shown.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using WelleFen;
using WellaRia;
using Xunit;

namespace InstantHR.Tests
{
    // Leave (types and plans, leave recorded for an employee, plans set for a batch of employees,
    // FMLA, holidays, occurrences, tardiness, the leave reports) through the business objects the
    // leave screens use, against the SQL Server stand-in and db/30-32.
    public class DbLeave
    {
        // The message the program shows for a refused change.
        static string Shown(Exception refused)
        {
            // GetInnerSqlException looks for the SqlException inside what was thrown, which may
            // wrap it. When none is found, the outer exception itself is formatted; the out text
            // is not used here.
            string outer;
            Exception sql = Data.GetInnerSqlException(refused, out outer);
            return TALLETRAUtilities.GetErrorMessage(sql ?? refused);
        }

        /// <summary>
        /// Adds a paid leave type with a unique name and the given abbreviation and returns its ID;
        /// callers remove it with LeaveTypes.Delete in their finally blocks.
        /// </summary>
        static int AddType(SqlConnection connection, string name, string abbreviation)
        {
            LeaveType type = new LeaveType();
            type.Type = TestDatabase.Unique(name);
            type.Abbreviation = abbreviation;
            type.Flags = LeaveTypeFlagEnum.Paid;
            return type.Insert(connection);
        }

        /// <summary>
        /// Adds an employee with the given first name and a unique last name and returns the person
        /// ID.
        /// </summary>
        static int AddEmployee(SqlConnection connection, string first)
        {
            return Employees.Insert(connection, "", first, "", TestDatabase.Unique("Leave"), "", "");
        }

        /// <summary>
        /// Records one approved leave, requested today, with a 4-hour item on each given day, and
        /// returns the leave ID; with no days the leave has no items.
        /// </summary>
        static int AddLeave(SqlConnection connection, int employeeID, int typeID, params DateTime[] days)
        {
            UsedLeave leave = new UsedLeave();
            leave.DepartingEmployeeID = employeeID;
            leave.Status = LOAStatusEnum.Approved;
            leave.Requested = DateTime.Today;
            // The leave and its items share one transaction, so the items are committed together
            // with the leave they belong to.
            SqlTransaction transaction = connection.BeginTransaction();
            int leaveID = leave.Insert(transaction);
            foreach (DateTime day in days)
            {
                UsedLeaveItem item = new UsedLeaveItem();
                item.Date = day;
                // 4 × 3600 = 14400 seconds, so two days make the 8 hours the summaries below
                // expect.
                item.Seconds = 4 * 3600;
                item.TypeID = typeID;
                item.Insert(transaction, leaveID);
            }
            transaction.Commit();
            return leaveID;
        }

        [Fact]
        public void TypesAndPlansAreSetUpAndADuplicateTypeIsRefused()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                // Two types and two plans are created: full time with FTE 1 and half time with FTE
                // 0.5.
                int vacation = AddType(connection, "Vacation", "VAC");
                int sick = AddType(connection, "Sick", "SCK");
                LeavePlan full = new LeavePlan { Plan = TestDatabase.Unique("Full time"), Description = "40 hours", FTE = 1 };
                LeavePlan half = new LeavePlan { Plan = TestDatabase.Unique("Half time"), Description = "20 hours", FTE = 0.5M };
                int fullID = full.Insert(connection);
                int halfID = half.Insert(connection);
                try
                {
                    Assert.NotEqual(vacation, sick);
                    string[] types = LeaveTypes.List(connection, false).Select(t => t.Type).ToArray();
                    Assert.Contains(LeaveTypes.GetNameFromTypeID(connection, vacation), types);
                    Assert.Contains(LeaveTypes.GetNameFromTypeID(connection, sick), types);
                    // Other plans may exist, so only these two IDs are taken, ordered by PlanID.
                    Assert.Equal(new[] { full.Plan, half.Plan }, LeavePlans.List(connection).Where(p => p.PlanID == fullID || p.PlanID == halfID)
                        .OrderBy(p => p.PlanID).Select(p => p.Plan).ToArray());

                    SqlTransaction transaction = connection.BeginTransaction();
                    // Two rates for the same plan and type with consecutive bounds, 0–59 and 60
                    // upward, must list back in that order with 8 and 12 hours. LeaveRates.Insert
                    // needs a transaction, which is committed before the reads.
                    LeaveRates.Insert(transaction, fullID, vacation, 0, 59, 8 * 3600, 16, 0, 0, LeavePeriodEnum.Constantly, 1, 1, int.MaxValue);
                    LeaveRates.Insert(transaction, fullID, vacation, 60, int.MaxValue, 12 * 3600, 16, 0, 0, LeavePeriodEnum.Constantly, 1, 1, int.MaxValue);
                    transaction.Commit();
                    Assert.Equal(new[] { 8 * 3600, 12 * 3600 }, LeaveRates.List(connection, fullID, vacation).Select(r => r.Seconds).ToArray());
                    // For these rates the period name of the plan and type comes back as Monthly.
                    Assert.Equal("Monthly", LeaveRates.GetPeriodForPlanIDTypeID(connection, fullID, vacation));
                    // A plan's limits list offers each type, one with no limit too, so that it can be given one.
                    LeaveLimitSelect unlimited = LeaveLimits.List(connection, halfID).Single(l => l.TypeID == sick);
                    Assert.Equal("No limit", unlimited.Description);

                    // The new type reuses the sick type's name with a different abbreviation, so
                    // the name alone is refused.
                    LeaveType again = new LeaveType();
                    again.Type = LeaveTypes.GetNameFromTypeID(connection, sick);
                    again.Abbreviation = "SCK2";
                    Exception refused = Assert.ThrowsAny<Exception>(() => again.Insert(connection));
                    Assert.Equal("You entered a duplicate type of leave. Rename the new type and try again.", Shown(refused));
                }
                finally
                {
                    // The plans go before the types they were given rates for.
                    LeavePlans.Delete(connection, fullID);
                    LeavePlans.Delete(connection, halfID);
                    LeaveTypes.Delete(connection, vacation, NullableInt.Null);
                    LeaveTypes.Delete(connection, sick, NullableInt.Null);
                }
            }
        }

        [Fact]
        public void LeaveIsRecordedForAnEmployeeAndADuplicateDayIsRefused()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                // Two 8-hour credits, effective 7 days and 1 day before monday, make 16 hours. The
                // same credit object is inserted twice with only Effective changed, and each
                // insert returns its own ID.
                int typeID = AddType(connection, "Personal", "PER");
                int employeeID = AddEmployee(connection, "Lena");
                DateTime monday = DateTime.Today.AddDays(-14);
                EmployeeLeaveEarned credit = new EmployeeLeaveEarned { EmployeeID = employeeID, TypeID = typeID, CreditSeconds = 8 * 3600, Effective = monday.AddDays(-7) };
                int firstCredit = credit.Insert(connection, false);
                credit.Effective = monday.AddDays(-1);
                int secondCredit = credit.Insert(connection, false);
                // Two 4-hour days from monday make the leave: its Start is the first day and its
                // Seconds their sum, 8 hours. That leaves 16 − 8 = 8 hours available today.
                int leaveID = AddLeave(connection, employeeID, typeID, monday, monday.AddDays(1));
                try
                {
                    UsedLeaveSelect leave = UsedLeaves.Select(connection, leaveID);
                    Assert.Equal(LOAStatusEnum.Approved, leave.Status);
                    Assert.Equal(monday, leave.Start);
                    Assert.Equal(8 * 3600, leave.Seconds);
                    Assert.Equal(2, UsedLeaveItems.List(connection, leaveID, DateTime.MinValue, DateTime.MaxValue).Length);
                    Assert.Equal(8 * 3600, EmployeeLeaves.GetAvailableLeave(connection, employeeID, typeID, DateTime.Today));

                    // A second item on a date this leave already covers, for the same type, is
                    // refused. The transaction is rolled back because the failed insert ran inside
                    // it, and only the start of the message is checked.
                    SqlTransaction transaction = connection.BeginTransaction();
                    UsedLeaveItem twice = new UsedLeaveItem { Date = monday, Seconds = 3600, TypeID = typeID };
                    Exception refused = Assert.ThrowsAny<Exception>(() => twice.Insert(transaction, leaveID));
                    transaction.Rollback();
                    Assert.StartsWith("You entered duplicate leave.", Shown(refused));
                }
                finally
                {
                    // The leave goes first, then the credits, the employee and the type they point
                    // to.
                    UsedLeaves.Delete(connection, leaveID);
                    EmployeeLeaves.DeleteLeaveEarned(connection, false, firstCredit);
                    EmployeeLeaves.DeleteLeaveEarned(connection, false, secondCredit);
                    Employees.Delete(connection, employeeID);
                    LeaveTypes.Delete(connection, typeID, NullableInt.Null);
                }
            }
        }

        // Leave Itemization and Summary for One Employee as of a later day: 12 hours earned less 4 approved
        // for next week leave 8 available, as the Available Leave Summary gives; the 4 are taken off once.
        // The Consolidated Summary for One Type of Leave as of today gives the same 8 as its Available Hrs (data
        // column Accumulated) beside Accumulated Hrs 12; for a period that takes the 4 in, none is scheduled.
        [Fact]
        public void TheOneEmployeeAndConsolidatedSummariesTakeLeaveScheduledAfterTheirDayOffOnce()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                // 12 hours are credited today, less 4 hours of approved leave 8 days ahead.
                int typeID = AddType(connection, "Sick", "SCK");
                int employeeID = AddEmployee(connection, "Carol");
                int creditID = new EmployeeLeaveEarned { EmployeeID = employeeID, TypeID = typeID, CreditSeconds = 12 * 3600, Effective = DateTime.Today }.Insert(connection, false);
                int leaveID = AddLeave(connection, employeeID, typeID, DateTime.Today.AddDays(8));
                try
                {
                    // As of a year on, Available Hrs gives 12 − 4 = 8; Select picks this type's
                    // row among the summary's rows.
                    using (IDataReader reader = EmployeeLeaves.SummarizeAccruedLeaveForEmployeeAsReader(connection, employeeID, DateTime.Today.AddYears(1), TriState.Null, int.MaxValue, false, false))
                        Assert.Equal(8M, Data.ConvertDataReaderToDataTable(reader).Select("TypeID = " + typeID)[0]["Available Hrs"]);
                    bool authorized;
                    // Each summary gets a fresh batch holding just this employee from
                    // Batches.Prepare; the authorized flag is not checked here.
                    DataRow today = EmployeeLeaves.SummarizeLeaveForBatchAsTableV29(connection, Batches.Prepare(connection, employeeID), DateTime.Today, DateTime.Today,
                        typeID, LeaveSummaryOptionEnum.None, out authorized).Rows[0];
                    Assert.Equal(new[] { 8M, 12M }, new[] { (decimal)today["Accumulated"], (decimal)today["Available Hrs"] });
                    // Stretching the period to day 8 takes the leave in, so its 4 hours count as
                    // used and none stays scheduled.
                    DataRow period = EmployeeLeaves.SummarizeLeaveForBatchAsTableV29(connection, Batches.Prepare(connection, employeeID), DateTime.Today, DateTime.Today.AddDays(8),
                        typeID, LeaveSummaryOptionEnum.None, out authorized).Rows[0];
                    Assert.Equal(new[] { 4M, 0M }, new[] { (decimal)period["Used Hrs"], (decimal)period["Scheduled Hrs"] });
                }
                finally
                {
                    UsedLeaves.Delete(connection, leaveID);
                    EmployeeLeaves.DeleteLeaveEarned(connection, false, creditID);
                    Employees.Delete(connection, employeeID);
                    LeaveTypes.Delete(connection, typeID, NullableInt.Null);
                }
            }
        }

        // Add Leave (Block Out Leave) with "Do not use more leave than is available": 16 hours dated on a
        // Monday are taken on that day and the next by a block from the Friday before to the Wednesday.
        [Fact]
        public void BlockOutLeaveWithinTheAvailableTakesLeaveDatedOnItsFirstDay()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                // 16 hours are credited from monday, 12/14/2026, a Monday.
                int typeID = AddType(connection, "Holiday", "HOL");
                int employeeID = AddEmployee(connection, "Alice");
                DateTime monday = new DateTime(2026, 12, 14);
                int creditID = new EmployeeLeaveEarned { EmployeeID = employeeID, TypeID = typeID, CreditSeconds = 16 * 3600, Effective = monday }.Insert(connection, false);
                try
                {
                    bool authorized;
                    // The block runs from Friday 12/11 to Wednesday 12/16 at 8 hours a day for the
                    // one type in the batch, with the availability flag set. The days before the
                    // credit's effective date get nothing, and the 16 hours cover Monday and
                    // Tuesday only.
                    UsedLeaveItem[] items = UsedLeaveItems.ProjectLeaveMaxDate(connection, employeeID, Batches.Prepare(connection, typeID), monday.AddDays(-3),
                        8 * 3600, typeID, true, monday.AddDays(2), out authorized);
                    Assert.Equal(new[] { monday, monday.AddDays(1) }, items.Select(i => i.Date).ToArray());
                    Assert.Equal(new[] { 8 * 3600, 8 * 3600 }, items.Select(i => i.Seconds).ToArray());
                }
                finally
                {
                    EmployeeLeaves.DeleteLeaveEarned(connection, false, creditID);
                    Employees.Delete(connection, employeeID);
                    LeaveTypes.Delete(connection, typeID, NullableInt.Null);
                }
            }
        }

        // Add Leave with an advanced (concurrent) type ticked: the block's type batch holds it beside the
        // primary type; each day is taken from the primary type and carries the advanced type in its mask.
        [Fact]
        public void BlockOutLeaveWithAnAdvancedTypeTakesThePrimaryTypeAndMarksTheAdvancedOne()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                // The sick type carries the Advanced flag and holds the only credit, 8 hours;
                // vacation has none.
                LeaveType sick = new LeaveType { Type = TestDatabase.Unique("Sick"), Abbreviation = "S", Flags = LeaveTypeFlagEnum.Paid | LeaveTypeFlagEnum.Advanced };
                int sickID = sick.Insert(connection);
                int vacationID = AddType(connection, "Vacation", "V");
                int employeeID = AddEmployee(connection, "Dora");
                DateTime monday = new DateTime(2026, 12, 14);
                int creditID = new EmployeeLeaveEarned { EmployeeID = employeeID, TypeID = sickID, CreditSeconds = 8 * 3600, Effective = monday }.Insert(connection, false);
                try
                {
                    bool authorized;
                    // The type batch holds both IDs. Projecting one day for vacation with the
                    // availability flag clear yields one item: vacation as its type, the full 8
                    // hours, and the sick type's ID as its AdvancedTypeMask.
                    UsedLeaveItem[] items = UsedLeaveItems.ProjectLeaveMaxDate(connection, employeeID, Batches.Prepare(connection, new[] { vacationID, sickID }),
                        monday, 8 * 3600, vacationID, false, monday, out authorized);
                    Assert.Equal(new[] { new[] { vacationID, 8 * 3600, sickID } }, items.Select(i => new[] { i.TypeID, i.Seconds, i.AdvancedTypeMask }).ToArray());
                }
                finally
                {
                    EmployeeLeaves.DeleteLeaveEarned(connection, false, creditID);
                    Employees.Delete(connection, employeeID);
                    LeaveTypes.Delete(connection, vacationID, NullableInt.Null);
                    LeaveTypes.Delete(connection, sickID, NullableInt.Null);
                }
            }
        }

        [Fact]
        public void APlanIsSetForABatchWhichAccruesAndThePlanCannotThenBeDeleted()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                // One plan with a single 8-hour rate over all bounds, for two employees.
                int typeID = AddType(connection, "Annual", "ANL");
                int planID = new LeavePlan { Plan = TestDatabase.Unique("Monthly"), Description = "", FTE = 1 }.Insert(connection);
                int[] employees = { AddEmployee(connection, "Ada"), AddEmployee(connection, "Bo") };
                // The start lies three months and one day back, so three monthly periods from it
                // have ended by today: 3 × 8 = 24 hours.
                DateTime start = DateTime.Today.AddMonths(-3).AddDays(-1);
                try
                {
                    SqlTransaction transaction = connection.BeginTransaction();
                    LeaveRates.Insert(transaction, planID, typeID, 0, int.MaxValue, 8 * 3600, 139280, 0, 0, LeavePeriodEnum.Constantly, 1, 1, int.MaxValue);
                    transaction.Commit();
                    // Leave accrues from the seniority date; the employees were hired at the plan's start.
                    EmployeeOrgSelect[] orgs = employees.Select(e => Employees.SelectOrg(connection, e)).ToArray();
                    // Accrual counts from SeniorityBegins, so each org record gets the start and
                    // is saved in one transaction before the plan is set.
                    transaction = connection.BeginTransaction();
                    for (int i = 0; i < employees.Length; i++)
                    {
                        orgs[i].SeniorityBegins = start;
                        orgs[i].Update(transaction, employees[i]);
                    }
                    transaction.Commit();
                    int batchID = Batches.Prepare(connection, employees);
                    transaction = connection.BeginTransaction();
                    // Step1 and Step2 run in the same transaction over the batch. Step1 returns
                    // one item per affected employee, and its keys must be exactly the two
                    // employees.
                    ListItem[] affected = EmployeeLeavePlans.ClearAndSetAllStep1(transaction, planID, start, false, batchID);
                    EmployeeLeavePlans.ClearAndSetAllStep2(transaction, start, batchID);
                    transaction.Commit();
                    Assert.Equal(employees.OrderBy(e => e), affected.Select(a => a.Key).OrderBy(k => k));

                    foreach (int employeeID in employees)
                        Assert.Equal(3 * 8 * 3600, EmployeeLeaves.GetAvailableLeave(connection, employeeID, typeID, DateTime.Today));
                    AccrualSummary[] rates = EmployeeLeaves.SummarizeAccruedLeaveForType(connection, typeID, DateTime.Today, Batches.Prepare(connection, employees));
                    // The per-type accrual summary gives the 8-hour rate for each employee.
                    Assert.Equal(new[] { 8 * 3600, 8 * 3600 }, rates.Select(r => r.RateSeconds).ToArray());
                    // Once a month from the seniority date: 96 hours a year, on the rates' summaries as in the person's leave totals.
                    Assert.Equal(new[] { 96 * 3600, 96 * 3600 }, rates.Select(r => r.AnnualizedRateSeconds).ToArray());
                    bool authorized;
                    // The yearly accrual table has a row per employee (RowID) and a column named
                    // after the type, each reading 96 hours.
                    DataTable yearly = EmployeeLeaves.SummarizeAccrualAsTable(connection, DateTime.Today, Batches.Prepare(connection, employees), out authorized);
                    Assert.Equal(new[] { 96M, 96M }, employees.Select(e => Convert.ToDecimal(yearly.Select("RowID = " + e)[0][LeaveTypes.GetNameFromTypeID(connection, typeID)])).ToArray());
                    // The Consolidated Summary (its Annualized Accrual) and the Summary for One Type of Leave (what was earned).
                    DataTable consolidated = EmployeeLeaves.SummarizeLeaveForBatchAsTableV29(connection, Batches.Prepare(connection, employees), start, DateTime.Today,
                        typeID, LeaveSummaryOptionEnum.None, out authorized);
                    Assert.Equal(new[] { 96M, 96M }, consolidated.Rows.Cast<DataRow>().Select(r => (decimal)r["Annualized Hrs"]).ToArray());
                    // SummarizeForType fills a table the caller creates with an Earned column;
                    // each row gets the 24 hours earned from start to today.
                    DataTable oneType = new DataTable();
                    oneType.Columns.Add("Earned", typeof(decimal));
                    EmployeeLeaves.SummarizeForType(connection, oneType, Batches.Prepare(connection, employees), typeID, start, DateTime.Today, false, out authorized);
                    Assert.Equal(new[] { 24M, 24M }, oneType.Rows.Cast<DataRow>().Select(r => (decimal)r["Earned"]).ToArray());

                    // With employees on it, the plan cannot be deleted, so the finally block
                    // removes each employee's plan items before the plan.
                    Exception refused = Assert.ThrowsAny<Exception>(() => LeavePlans.Delete(connection, planID));
                    Assert.Equal("You cannot delete this leave plan because an employee is associated with it.", Shown(refused));
                }
                finally
                {
                    foreach (int employeeID in employees)
                    {
                        foreach (EmployeeLeavePlanSelect plan in EmployeeLeavePlans.List(connection, employeeID))
                            EmployeeLeavePlans.Delete(connection, plan.ItemID);
                        Employees.Delete(connection, employeeID);
                    }
                    LeavePlans.Delete(connection, planID);
                    LeaveTypes.Delete(connection, typeID, NullableInt.Null);
                }
            }
        }

        // A plan from 07/01 at 8 hours a month from the seniority date (01/01) grants August to December:
        // the month that ends on the plan's first day was worked before it. A plan at 12 hours from 10/01
        // then grants November and December, and the first, left open or stopped on 09/30, still October.
        [Fact]
        public void AMidYearPlanAccruesOnlyThePeriodsEndingAfterItsStart()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                // Seniority starts 01/01/2024, and there are two plans for one type: 8 hours and
                // 12 hours per period, with the other rate settings alike.
                int typeID = AddType(connection, "Floating", "FLT");
                int planID = new LeavePlan { Plan = TestDatabase.Unique("Mid-year"), Description = "", FTE = 1 }.Insert(connection);
                int seniorID = new LeavePlan { Plan = TestDatabase.Unique("Senior"), Description = "", FTE = 1 }.Insert(connection);
                int employeeID = AddEmployee(connection, "Mia");
                EmployeeOrgSelect org = Employees.SelectOrg(connection, employeeID);
                org.SeniorityBegins = new DateTime(2024, 1, 1);
                SqlTransaction transaction = connection.BeginTransaction();
                org.Update(transaction, employeeID);
                LeaveRates.Insert(transaction, planID, typeID, 0, int.MaxValue, 8 * 3600, 139280, 0, 0, LeavePeriodEnum.Constantly, 1, 1, int.MaxValue);
                LeaveRates.Insert(transaction, seniorID, typeID, 0, int.MaxValue, 12 * 3600, 139280, 0, 0, LeavePeriodEnum.Constantly, 1, 1, int.MaxValue);
                transaction.Commit();
                // The first plan starts 07/01/2024 with no stop date.
                int itemID = new EmployeeLeavePlan(planID, new DateTime(2024, 7, 1), NullableDate.Null).Insert(connection, employeeID);
                // Stays 0 unless the second plan is added, and is deleted in the finally block
                // either way.
                int seniorItemID = 0;
                try
                {
                    // August to December at 8 hours: 5 × 8 = 40 hours at year end.
                    Assert.Equal(40 * 3600, EmployeeLeaves.GetAvailableLeave(connection, employeeID, typeID, new DateTime(2024, 12, 31)));
                    seniorItemID = new EmployeeLeavePlan(seniorID, new DateTime(2024, 10, 1), NullableDate.Null).Insert(connection, employeeID);
                    // With the second plan from 10/01: 3 × 8 for August to October plus 2 × 12 for
                    // November and December = 48 hours.
                    Assert.Equal(48 * 3600, EmployeeLeaves.GetAvailableLeave(connection, employeeID, typeID, new DateTime(2024, 12, 31)));
                    // Stopping the first plan on 09/30 leaves the total at 48, as it still pays
                    // October.
                    new EmployeeLeavePlan(planID, new DateTime(2024, 7, 1), new NullableDate(new DateTime(2024, 9, 30))).Update(connection, itemID);
                    Assert.Equal(48 * 3600, EmployeeLeaves.GetAvailableLeave(connection, employeeID, typeID, new DateTime(2024, 12, 31)));
                }
                finally
                {
                    // The employee's plan items go first, then the employee, the plans and the
                    // type.
                    EmployeeLeavePlans.Delete(connection, seniorItemID);
                    EmployeeLeavePlans.Delete(connection, itemID);
                    Employees.Delete(connection, employeeID);
                    LeavePlans.Delete(connection, seniorID);
                    LeavePlans.Delete(connection, planID);
                    LeaveTypes.Delete(connection, typeID, NullableInt.Null);
                }
            }
        }

        // Steps as the plan window writes them (Stop Month the step's last month), seniority 01/15/2024: 80 hours a year
        // in year 0 and 120 from year 1 pay 80 on 01/15/2025 and 120 on 01/15/2026, each for the year just worked;
        // 8 hours a month after 3 months' wait first pays on 05/15/2024, for month 3.
        [Fact]
        public void EachCreditIsPaidAtTheSeniorityOfThePeriodItPaysFor()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                int vacation = AddType(connection, "Vacation", "VAC");
                int sick = AddType(connection, "Sick", "SCK");
                int planID = new LeavePlan { Plan = TestDatabase.Unique("Steps"), Description = "", FTE = 1 }.Insert(connection);
                int employeeID = AddEmployee(connection, "Ned");
                EmployeeOrgSelect org = Employees.SelectOrg(connection, employeeID);
                org.SeniorityBegins = new DateTime(2024, 1, 15);
                SqlTransaction transaction = connection.BeginTransaction();
                org.Update(transaction, employeeID);
                LeaveRates.Insert(transaction, planID, vacation, 0, 11, 80 * 3600, 22530, 0, 0, LeavePeriodEnum.Constantly, 1, 1, int.MaxValue);
                LeaveRates.Insert(transaction, planID, vacation, 12, int.MaxValue, 120 * 3600, 22530, 0, 0, LeavePeriodEnum.Constantly, 1, 1, int.MaxValue);
                LeaveRates.Insert(transaction, planID, sick, 0, int.MaxValue, 8 * 3600, 139280, 3, 0, LeavePeriodEnum.Constantly, 1, 1, int.MaxValue);
                transaction.Commit();
                // The plan starts on the seniority date, 01/15/2024, with no stop date.
                int itemID = new EmployeeLeavePlan(planID, new DateTime(2024, 1, 15), NullableDate.Null).Insert(connection, employeeID);
                try
                {
                    // Vacation is 80 hours as of 01/15/2025 and 80 + 120 = 200 hours as of
                    // 01/15/2026; the second credit is paid at the step from 12 up.
                    Assert.Equal(new[] { 80 * 3600, 200 * 3600 }, new[] { 2025, 2026 }.Select(y => EmployeeLeaves.GetAvailableLeave(connection, employeeID, vacation, new DateTime(y, 1, 15))));
                    // Sick is still 0 on 05/14/2024 and 8 hours a day later, on 05/15/2024.
                    Assert.Equal(new[] { 0, 8 * 3600 }, new[] { 14, 15 }.Select(d => EmployeeLeaves.GetAvailableLeave(connection, employeeID, sick, new DateTime(2024, 5, d))));
                }
                finally
                {
                    EmployeeLeavePlans.Delete(connection, itemID);
                    Employees.Delete(connection, employeeID);
                    LeavePlans.Delete(connection, planID);
                    LeaveTypes.Delete(connection, vacation, NullableInt.Null);
                    LeaveTypes.Delete(connection, sick, NullableInt.Null);
                }
            }
        }

        // Ann on a plan from 12/15/2022 (her seniority) crediting each type's hours on the first of each calendar month.
        static int AddAnnOnPlan(SqlConnection connection, int planID, params int[] typeHours)
        {
            // typeHours holds pairs of type ID and hours per credit, so its length must be even.
            // Each pair gets one rate on the plan, and the employee's plan starts at the seniority
            // date with no stop.
            int employeeID = AddEmployee(connection, "Ann");
            EmployeeOrgSelect org = Employees.SelectOrg(connection, employeeID);
            org.SeniorityBegins = new DateTime(2022, 12, 15);
            SqlTransaction transaction = connection.BeginTransaction();
            org.Update(transaction, employeeID);
            for (int i = 0; i < typeHours.Length; i += 2)
                LeaveRates.Insert(transaction, planID, typeHours[i], 0, int.MaxValue, typeHours[i + 1] * 3600, 129040, 0, 0, LeavePeriodEnum.Constantly, 1, 1, int.MaxValue);
            transaction.Commit();
            new EmployeeLeavePlan(planID, new DateTime(2022, 12, 15), NullableDate.Null).Insert(connection, employeeID);
            return employeeID;
        }

        // Vacation 10 h a month and, saved as the plan's limit window saves it, "use or lose above 100 hours every
        // December 31": 120 is cut to 100 on 12/31/2023 and 220 on 12/31/2024, so 160 on 06/30/2024; Forfeited Leave lists 140.
        [Fact]
        public void AnAnnualLimitForfeitsTheBalanceAboveItOnItsDayAndForfeitedLeaveListsIt()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                int typeID = AddType(connection, "Vacation", "VAC");
                int planID = new LeavePlan { Plan = TestDatabase.Unique("Main"), Description = "", FTE = 1 }.Insert(connection);
                int employeeID = AddAnnOnPlan(connection, planID, typeID, 10);
                try
                {
                    // The limit is 100 hours, applied annually on month 12, day 31, for this plan
                    // and type.
                    LeaveLimit limit = new LeaveLimit { PlanID = planID, TypeID = typeID, MaxSeconds = NullableInt.Int(100 * 3600), PeriodID = LeavePeriodEnum.Annually, Month = 12, Day = 31 };
                    // UpdateLimitAsync is given the connection string rather than the open
                    // connection. The fact checks Save's Exception property, which must stay null,
                    // instead of catching a throw.
                    UpdateLimitAsync save = new UpdateLimitAsync(TestDatabase.ConnectionString, true, limit, false, NullableInt.Null, NullableInt.Null);
                    save.Save();
                    Assert.Null(save.Exception);
                    // On 06/30/2024 the balance is 2023's 120 cut to 100, plus six 10-hour credits
                    // in 2024: 160 hours.
                    Assert.Equal(160 * 3600, EmployeeLeaves.GetAvailableLeave(connection, employeeID, typeID, new DateTime(2024, 6, 30)));
                    bool authorized;
                    // Over 2023–2024 the forfeits are 120 − 100 = 20 and then 220 − 100 = 120,
                    // giving 140 hours in the type's column of the single row.
                    DataTable forfeited = EmployeeLeaves.SummarizeForfeitedAsTable(connection, Batches.Prepare(connection, new[] { employeeID }),
                        new DateTime(2023, 1, 1), new DateTime(2024, 12, 31), null, out authorized);
                    Assert.Equal(140M, Convert.ToDecimal(forfeited.Rows.Cast<DataRow>().Single()[LeaveTypes.GetNameFromTypeID(connection, typeID)]));
                }
                finally
                {
                    Employees.Delete(connection, employeeID);
                    LeavePlans.Delete(connection, planID);
                    LeaveTypes.Delete(connection, typeID, NullableInt.Null);
                }
            }
        }

        // Sick 8 h a month "use or lose above 40 hours every June 30" with Company's carryover account Sick into Vacation:
        // on 06/30/2023 Sick 48 is cut to 40 and Vacation's 60 gets the 8. Vacation (10 h a month) then set in the type
        // window to "carry over at most 40 hours": its 128 at 12/31/2023 carries 40, the rest is forfeited.
        [Fact]
        public void ATypesCarryoverForfeitsAboveItsLimitAtYearEndAndTheCarryoverAccountTakesAnotherTypesForfeit()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                int vacationID = AddType(connection, "Vacation", "VAC");
                int sickID = AddType(connection, "Sick", "SCK");
                int planID = new LeavePlan { Plan = TestDatabase.Unique("Main"), Description = "", FTE = 1 }.Insert(connection);
                int employeeID = AddAnnOnPlan(connection, planID, vacationID, 10, sickID, 8);
                try
                {
                    // Sick is limited to 40 hours every June 30, and the save names vacation as
                    // the carryover type.
                    LeaveLimit limit = new LeaveLimit { PlanID = planID, TypeID = sickID, MaxSeconds = NullableInt.Int(40 * 3600), PeriodID = LeavePeriodEnum.Annually, Month = 6, Day = 30 };
                    UpdateLimitAsync save = new UpdateLimitAsync(TestDatabase.ConnectionString, true, limit, true, NullableInt.Null, NullableInt.Int(vacationID));
                    save.Save();
                    Assert.Null(save.Exception);
                    // Rewrites the vacation type with the same name, abbreviation and flags and a
                    // 40-hour carryover limit.
                    new LeaveType { Type = LeaveTypes.GetNameFromTypeID(connection, vacationID), Abbreviation = "VAC", Flags = LeaveTypeFlagEnum.Paid,
                        CarryoverLimitSeconds = 40 * 3600 }.Update(connection, vacationID);
                    // On 06/30/2023 sick holds six 8-hour credits, 48, cut to 40. Vacation holds
                    // six 10-hour credits, 60, plus the 8 moved over: 68. At 12/31/2023 vacation's
                    // 12 × 10 + 8 = 128 carries only 40.
                    Assert.Equal(new[] { 40, 68, 40 }.Select(h => h * 3600), new[] { EmployeeLeaves.GetAvailableLeave(connection, employeeID, sickID, new DateTime(2023, 6, 30)),
                        EmployeeLeaves.GetAvailableLeave(connection, employeeID, vacationID, new DateTime(2023, 6, 30)),
                        EmployeeLeaves.GetAvailableLeave(connection, employeeID, vacationID, new DateTime(2023, 12, 31)) });
                }
                finally
                {
                    // The company carryover setting goes back to nulls before the other deletes.
                    Company.UpdateCarryover(connection, NullableInt.Null, NullableInt.Null);
                    Employees.Delete(connection, employeeID);
                    LeavePlans.Delete(connection, planID);
                    LeaveTypes.Delete(connection, sickID, NullableInt.Null);
                    LeaveTypes.Delete(connection, vacationID, NullableInt.Null);
                }
            }
        }

        [Fact]
        public void FMLACasesAreRecordedAndADuplicateReasonIsRefused()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                int employeeID = AddEmployee(connection, "Fay");
                // Uses the first qualifying event the database lists, so at least one must exist.
                int eventID = QualifyingEvents.List(connection)[0].Key;
                int[] cases = new int[2];
                // Two cases, requested today and 30 days ago, with every optional date null and no
                // authorizer.
                for (int i = 0; i < 2; i++)
                {
                    FMLA item = new FMLA { EventID = eventID, RequestedDate = DateTime.Today.AddDays(-30 * i), Note = "case " + i, ReasonForDenial = "",
                        AuthorizedByEmployeeID = new NullableID(DBNull.Value), Authorized = NullableDate.Null,
                        EmployerFirstRequestedCertification = NullableDate.Null, EmployerLastRequestedCertification = NullableDate.Null,
                        EmployeeFirstProvidedCertification = NullableDate.Null, EmployeeLastProvidedCertification = NullableDate.Null,
                        FirstDayOff = NullableDate.Null, AnticipatedLastDayOff = NullableDate.Null };
                    cases[i] = item.Insert(connection, employeeID);
                }
                Reason reason = new Reason { Text = TestDatabase.Unique("Own illness"), FMLA = true };
                int reasonID = Reasons.Insert(connection, reason);
                try
                {
                    // Notes are sorted before comparing, so the list's own order is not checked.
                    Assert.Equal(new[] { "case 0", "case 1" }, FMLAs.List(connection, employeeID).Select(f => f.Note).OrderBy(n => n).ToArray());
                    Assert.Equal(2, FMLAs.ListAsListItem(connection, employeeID).Length);
                    // Select gives back the employee the case was inserted for as
                    // RequestedByEmployeeID.
                    Assert.Equal(employeeID, FMLAs.Select(connection, cases[1]).RequestedByEmployeeID);
                    int seconds;
                    DateTime lastDayOff;
                    // As of today, GetRemaining reports 480 hours, in seconds, for this employee,
                    // who has taken no leave.
                    FMLAs.GetRemaining(connection, employeeID, DateTime.Today, out seconds, out lastDayOff);
                    Assert.Equal(480 * 3600, seconds);

                    // The same Reason object inserted again repeats its unique text and is
                    // refused.
                    Exception refused = Assert.ThrowsAny<Exception>(() => Reasons.Insert(connection, reason));
                    Assert.Equal("You entered a duplicate reason. Reasons must be unique. Either rename the reason or delete it.", Shown(refused));
                }
                finally
                {
                    Reasons.Delete(connection, reasonID);
                    foreach (int fmlaID in cases)
                        FMLAs.Delete(connection, fmlaID);
                    Employees.Delete(connection, employeeID);
                }
            }
        }

        [Fact]
        public void HolidaysArePlannedAndADuplicateDayIsRefused()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                // A new holiday plan gets one holiday for every year (Year null) and one for 2030
                // only.
                int planID = HolidayPlans.Insert(connection, TestDatabase.Unique("Plant"));
                Holiday newYear = new Holiday { HolidayText = "New Year", Month = 1, Day = 1, Year = NullableInt.Null };
                Holiday boxingDay = new Holiday { HolidayText = "Boxing Day", Month = 12, Day = 26, Year = new NullableInt(2030) };
                int[] holidays = { newYear.Insert(connection, planID), boxingDay.Insert(connection, planID) };
                try
                {
                    HolidayCollection listed = Holidays.List(connection, planID);
                    Assert.Equal(new[] { "New Year", "Boxing Day" }, listed.Cast<HolidaySelect>().Select(h => h.HolidayText).ToArray());
                    // The 2029 summary lists only the yearly holiday; the 2030-only one is left
                    // out.
                    Assert.Equal(new[] { "New Year" }, Holidays.ListSummary(connection, planID, 2029).Select(h => h.Holiday).ToArray());

                    // The same month, day and year as an existing holiday is refused even with
                    // other text.
                    Holiday again = new Holiday { HolidayText = "Boxing Day again", Month = 12, Day = 26, Year = new NullableInt(2030) };
                    Exception refused = Assert.ThrowsAny<Exception>(() => again.Insert(connection, planID));
                    Assert.StartsWith("The holiday has already been entered.", Shown(refused));
                }
                finally
                {
                    foreach (int holidayID in holidays)
                        Holidays.Delete(connection, holidayID);
                    HolidayPlans.Delete(connection, planID);
                }
            }
        }

        [Fact]
        public void OccurrencesAddUpAndADuplicateTypeIsRefused()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                string name = TestDatabase.Unique("No show");
                // The abbreviation is the last five characters of the unique name.
                int typeID = new OccurrenceType { Type = name, Abbreviation = name.Substring(name.Length - 5) }.Insert(connection);
                int employeeID = AddEmployee(connection, "Otto");
                int[] occurrences = new int[2];
                // Two occurrences, yesterday with weight 1 and the day before with weight 2, and
                // no expiry.
                for (int i = 0; i < 2; i++)
                    occurrences[i] = new Occurrence { EmployeeID = employeeID, TypeID = typeID, Date = DateTime.Today.AddDays(-i - 1), Expires = NullableDate.Null,
                        Weight = i + 1, Note = "" }.Insert(connection);
                try
                {
                    // The balance as of today is 1 + 2 = 3.
                    Assert.Equal(3M, Occurrences.Summarize(connection, employeeID, typeID, DateTime.Today).Balance);
                    // occurrences[0] is the later one, dated yesterday; its BalanceInitial reads 3
                    // as well.
                    OccurrenceSelect later = Occurrences.Select(connection, occurrences[0]);
                    Assert.Equal(name, later.Type);
                    Assert.Equal(3M, later.BalanceInitial);

                    // The same type name with another abbreviation is refused.
                    OccurrenceType again = new OccurrenceType { Type = name, Abbreviation = "DUP" };
                    Exception refused = Assert.ThrowsAny<Exception>(() => again.Insert(connection));
                    Assert.Equal("You entered two occurrence types that are the same. Each type must be unique.", Shown(refused));
                }
                finally
                {
                    foreach (int occurrenceID in occurrences)
                        Occurrences.Delete(connection, occurrenceID);
                    Employees.Delete(connection, employeeID);
                    OccurrenceTypes.Delete(connection, typeID);
                }
            }
        }

        [Fact]
        public void TardiesAreRecordedAndOnlyUnexcusedOnesCount()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                int employeeID = AddEmployee(connection, "Tim");
                // One unexcused tardy two days ago and one excused yesterday, both inside the week
                // the report covers.
                int late = new EmployeeTardy { EmployeeID = employeeID, Date = DateTime.Today.AddDays(-2), Note = "bus", Excused = false }.Insert(connection);
                int excused = new EmployeeTardy { EmployeeID = employeeID, Date = DateTime.Today.AddDays(-1), Note = "doctor", Excused = true }.Insert(connection);
                try
                {
                    EmployeeTardySelect first = EmployeeTardies.Select(connection, late);
                    Assert.Equal(DateTime.Today.AddDays(-2), first.Date);
                    Assert.Equal("bus", first.Note);
                    Assert.True(EmployeeTardies.Select(connection, excused).Excused);

                    // The most-truant list covers the top 10 over the last seven days for a batch
                    // of this one employee. It counts 1 tardy, leaving out the excused one.
                    using (IDataReader reader = EmployeeLeaves.ListEmployeeMostTruant(connection, 10, DateTime.Today.AddDays(-7), DateTime.Today,
                        EmployeeOrgFilter.Employee(employeeID).Batch(connection)))
                    {
                        DataTable table = Data.ConvertDataReaderToDataTable(reader);
                        Assert.Equal(1, (int)table.Rows[0]["Tardies"]);
                    }
                }
                finally
                {
                    Employees.Delete(connection, employeeID);
                }
            }
        }

        [Fact]
        public void PendingLeaveStaysListedWithTheLeavesUsedAfterTheLastID()
        {
            // As Enter Timecards or Leave for Many Employees... > Review pending entries refreshes after Save.
            using (SqlConnection connection = TestDatabase.Open())
            {
                int typeID = AddType(connection, "Bereavement", "BER");
                int employeeID = AddEmployee(connection, "Pia");
                // An approved leave for today, then a pending one with a 4-hour item tomorrow,
                // inserted in one transaction.
                int approved = AddLeave(connection, employeeID, typeID, DateTime.Today);
                UsedLeave leave = new UsedLeave { DepartingEmployeeID = employeeID, Status = LOAStatusEnum.Pending, Requested = DateTime.Today };
                SqlTransaction transaction = connection.BeginTransaction();
                int pending = leave.Insert(transaction);
                new UsedLeaveItem { Date = DateTime.Today.AddDays(1), Seconds = 4 * 3600, TypeID = typeID }.Insert(transaction, pending);
                transaction.Commit();
                // The filter asks for pending leave and, through AllUsedAfterLeaveID, for any
                // leave with an ID after the last one used when the filter was made.
                LeaveFilter filter = LeaveFilter.GetUsedLeave(false, LOAStatusEnum.Pending);
                filter.AllUsedAfterLeaveID = UsedLeaves.GetLastUsedLeaveID(connection);
                // An approved leave added after that mark is listed beside the pending one, while
                // the approved leave from before the mark is not. The rows come pending first,
                // then saved.
                int saved = AddLeave(connection, employeeID, typeID, DateTime.Today.AddDays(2));
                try
                {
                    bool authorized;
                    DataTable table = EmployeeLeaves.ListAsTable(connection, Batches.Prepare(connection, new[] { employeeID }), filter, out authorized);
                    Assert.Equal(new[] { pending, saved }, table.Rows.Cast<DataRow>().Select(r => (int)r["LeaveID"]));
                }
                finally
                {
                    foreach (int leaveID in new[] { approved, pending, saved })
                        UsedLeaves.Delete(connection, leaveID);
                    Employees.Delete(connection, employeeID);
                    LeaveTypes.Delete(connection, typeID, NullableInt.Null);
                }
            }
        }

        [Fact]
        public void UsedLeaveIsSummarizedByEmployeeAndAnInvertedRangeListsNothing()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                // Both leaves start 10 days back: one employee takes one 4-hour day and the other
                // takes two.
                int typeID = AddType(connection, "Jury duty", "JURY");
                int[] employees = { AddEmployee(connection, "Ina"), AddEmployee(connection, "Jo") };
                DateTime day = DateTime.Today.AddDays(-10);
                int[] leaves = { AddLeave(connection, employees[0], typeID, day), AddLeave(connection, employees[1], typeID, day, day.AddDays(1)) };
                try
                {
                    bool authorized;
                    // The range runs from a day before the leave to today. Summarized by employee,
                    // rows go by RowID under a column named after the type: 4 and 8 hours.
                    DataTable table = EmployeeLeaves.SummarizeUsed(connection, day.AddDays(-1), DateTime.Today, Batches.Prepare(connection, employees),
                        LeaveSummaryReportEnum.Employee, false, out authorized);
                    Assert.True(authorized);
                    string column = LeaveTypes.GetNameFromTypeID(connection, typeID);
                    Assert.Equal(new[] { 4M, 8M }, employees.Select(e => Convert.ToDecimal(table.Select("RowID = " + e)[0][column])).ToArray());

                    // EverythingBetween with its start after its stop lists nothing.
                    LeaveFilter inverted = LeaveFilter.EverythingBetween(DateTime.Today, day);
                    Assert.Empty(EmployeeLeaves.List(connection, Batches.Prepare(connection, employees), inverted, out authorized));
                }
                finally
                {
                    foreach (int leaveID in leaves)
                        UsedLeaves.Delete(connection, leaveID);
                    foreach (int employeeID in employees)
                        Employees.Delete(connection, employeeID);
                    LeaveTypes.Delete(connection, typeID, NullableInt.Null);
                }
            }
        }
    }
}
