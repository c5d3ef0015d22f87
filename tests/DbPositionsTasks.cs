/*
 * Drives positions, pay tables, compensation, tasks, reminders, notes and projects through their
 * business objects against a live database. Each fact builds its own rows, mostly with names from
 * TestDatabase.Unique. It then deletes them in a finally block in dependency order: batches and
 * employees first, then the positions, projects and classes they refer to. NewPosition fills a
 * Position from the first category, status, pay grade and FLSA status the lookups return, so facts
 * need not know those IDs. Refusals are read back through Shown as the displayed message. Several
 * expectations are worked pay figures, such as an hourly rate × 2080 hours.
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
    // Positions, pay tables, promotions and compensation, tasks and reminders, notes and projects
    // through the business objects their screens use, against the SQL Server stand-in and db/70-71.
    public class DbPositionsTasks
    {
        // The message the program shows for a refused change.
        static string Shown(Exception refused)
        {
            string outer;
            // This unwrapping matches the people facts. It takes the inner SqlException when there
            // is one and otherwise the exception itself, formatted as the user sees it.
            Exception sql = Data.GetInnerSqlException(refused, out outer);
            return TALLETRAUtilities.GetErrorMessage(sql ?? refused);
        }

        internal static Position NewPosition(SqlConnection connection, string title, string number)
        {
            // Returns an unsaved Position, and callers Insert it themselves. The FLSA lookup is
            // asked with TriState.False.
            return new Position
            {
                JobTitle = title, PositionNumber = number,
                CategoryID = JobCategories.GetFirstCategoryIDv25(connection).ID,
                StatusID = PositionStatuses.GetFirstStatusIDv25(connection).ID,
                PayGradeID = PayGrades.GetFirstPayGradeIDv25(connection).ID,
                FLSAID = FLSAStatuses.GetFirstFLSAStatusID(connection, TriState.False).ID,
            };
        }

        [Fact]
        public void PositionsAreListedInactivatedAndADuplicateJobTitleIsRefused()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                string title = TestDatabase.Unique("Clerk");
                // Two positions share one title with different numbers, and both are accepted. The
                // second has an FTE of 0.5 to check that a fraction is stored.
                int first = NewPosition(connection, title, "A1").Insert(connection);
                Position half = NewPosition(connection, title, "A2");
                half.FTE = 0.5M;
                int second = half.Insert(connection);
                try
                {
                    // Positions.List may hold other rows, so filtering by the unique title
                    // isolates these two, and sorting by number puts A1 before A2.
                    PositionSelect[] listed = Positions.List(connection, true).Where(p => p.JobTitle == title).OrderBy(p => p.PositionNumber).ToArray();
                    Assert.Equal(new[] { first, second }, listed.Select(p => p.PositionID));
                    Assert.Equal(0.5M, listed[1].FTE);
                    // The listed Status text matches what the status ID used by NewPosition
                    // resolves to.
                    Assert.Equal(PositionStatuses.GetStatusFromStatusID(connection, half.StatusID), listed[1].Status);

                    // Inactivating removes the position from the active item list. ListAsItems
                    // given that position's ID still includes it.
                    Positions.Inactivate(connection, second);
                    Assert.DoesNotContain(second, Positions.ListAsItems(connection, TriState.True).Select(i => i.Key));
                    Assert.Contains(second, Positions.ListAsItems(connection, NullableInt.Int(second)).Select(i => i.Key));

                    // Repeating both the title and the number A1 is refused, while the same title
                    // with A2 was accepted above.
                    Exception refused = Assert.ThrowsAny<Exception>(() => NewPosition(connection, title, "A1").Insert(connection));
                    Assert.StartsWith("You entered a duplicate job title.", Shown(refused));
                }
                finally
                {
                    // Each position is deleted by ID with NullableInt.Null as the second argument.
                    Positions.Delete(connection, second, NullableInt.Null);
                    Positions.Delete(connection, first, NullableInt.Null);
                }
            }
        }

        [Fact]
        public void APayTableHoldsRatesByGradeAndStepAndRefusesADuplicateGrade()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                int table = PayTables.Insert(connection, TestDatabase.Unique("Clerical"));
                try
                {
                    // The grades and steps belong to this table, and Order sets their sequence.
                    // Only the second step carries a number of months (12).
                    int g1 = new PayGrade { Grade = "G1", Order = 1 }.Insert(connection, table);
                    int g2 = new PayGrade { Grade = "G2", Order = 2 }.Insert(connection, table);
                    int s1 = new PayStep { Step = "Start", Order = 1 }.Insert(connection, table);
                    int s2 = new PayStep { Step = "Year 1", Order = 2, Months = NullableInt.Int(12) }.Insert(connection, table);
                    // Each UpdatePay prices one grade/step cell. The fourth call hits the same
                    // cell as the third, and the later 16 is what the table reports.
                    PayTables.UpdatePay(connection, g1, s1, 10M);
                    PayTables.UpdatePay(connection, g1, s2, 11M);
                    PayTables.UpdatePay(connection, g2, s1, 15M);
                    PayTables.UpdatePay(connection, g2, s1, 16M);

                    Assert.Equal(2, PayGrades.Count(connection, table));
                    Assert.Equal(12, PaySteps.List(connection, table).Single(s => s.StepID == s2).Months.ID);
                    // ListPayAsTable multiplies each rate by the 2080 passed in. For G1 that gives
                    // 10 × 2080 = 20800 and 11 × 2080 = 22880. For G2 it gives 16 × 2080 = 33280,
                    // and 0 for the step never priced. Each row holds the grade ID, the grade
                    // name, then one column per step.
                    DataTable annual = PayTables.ListPayAsTable(connection, table, 2080M);
                    Assert.Equal(new object[] { g1, "G1", 20800M, 22880M }, annual.Rows[0].ItemArray);
                    Assert.Equal(new object[] { g2, "G2", 33280M, 0M }, annual.Rows[1].ItemArray);

                    // A grade named G2 already exists in this table, so the insert is refused.
                    Exception refused = Assert.ThrowsAny<Exception>(() => new PayGrade { Grade = "G2" }.Insert(connection, table));
                    Assert.StartsWith("You entered two pay grades with the same name.", Shown(refused));
                }
                finally
                {
                    PayTables.Delete(connection, table);
                }
            }
        }

        [Fact]
        public void APromotionEndsThePositionBeforeAndAGroupRaiseStartsNewPay()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                string title = TestDatabase.Unique("Teller");
                // Two positions with the same title, told apart by an empty number and "Head".
                int teller = NewPosition(connection, title, "").Insert(connection);
                int head = NewPosition(connection, title, "Head").Insert(connection);
                int employee = Employees.Insert(connection, "", "Pat", "", TestDatabase.Unique("Promoted"), "", "");
                // Both dates are relative to today, so the raise run today falls after the hire
                // and after the promotion.
                DateTime hired = DateTime.Today.AddYears(-2), promoted = DateTime.Today.AddMonths(-1);
                int batch = Batches.Prepare(connection, new[] { employee });
                try
                {
                    new EmployeePosition { PositionID = teller, Start = hired, Stop = NullableDate.Null }.Insert(connection, employee);
                    // Inserting a second open position closes the earlier open one on the day
                    // before the new start, which the Stop assertion checks.
                    new EmployeePosition { PositionID = head, Start = promoted, Stop = NullableDate.Null }.Insert(connection, employee);
                    EmployeePositionSelect[] positions = EmployeePositions.List(connection, employee);
                    Assert.Equal(2, positions.Length);
                    Assert.Equal(promoted.AddDays(-1), positions.Single(p => p.PositionID == teller).Stop.Date);
                    Assert.Equal(head, EmployeePositions.GetLastOpenPosition(connection, employee).PositionID);

                    // An hourly base of 20 on the promoted position, starting at the hire date
                    // with no stop.
                    EmployeeCompensation pay = new EmployeeCompensation
                    {
                        PeriodID = (int)PeriodEnum.Hourly, Start = hired, BasePay = 20M, PositionID = head, PayStepID = 1, StartEventID = 1,
                        EmploymentStatusID = EmploymentStatuses.GetFullTimeV25(connection).ID,
                    };
                    pay.Insert(connection, employee);
                    // The group raise runs today over the one-employee batch. The assertions
                    // expect the base of 20 to become 22 under the 10 passed here, and the old
                    // entry to stop yesterday with the stop event "Raise".
                    EmployeeCompensations.Raise(connection, DateTime.Today, batch, 10M, 0M, 2, 2, 2, false);
                    EmployeeCompensationSelect[] history = EmployeeCompensations.List(connection, employee);
                    // History lists the newest entry first. AnnualizedPay for the new hourly entry
                    // is 22 × 2080 = 45760.
                    Assert.Equal(new[] { 22M, 20M }, history.Select(h => h.BasePay));
                    Assert.Equal(45760M, history[0].AnnualizedPay);
                    Assert.Equal(DateTime.Today.AddDays(-1), history[1].Stop.Date);
                    Assert.Equal("Raise", history[1].StopEvent);

                    // The same object is reused with its stop one day before its start, and the
                    // insert is refused with the exact message.
                    pay.Stop = new NullableDate(hired.AddDays(-1));
                    Exception refused = Assert.ThrowsAny<Exception>(() => pay.Insert(connection, employee));
                    Assert.Equal("The stop day cannot be earlier in date than the start day.", Shown(refused));
                }
                finally
                {
                    // The batch goes first, then the employee, then the positions his history
                    // pointed at.
                    Batches.Delete(connection, batch);
                    Employees.Delete(connection, employee);
                    Positions.Delete(connection, head, NullableInt.Null);
                    Positions.Delete(connection, teller, NullableInt.Null);
                }
            }
        }

        // Terminate... with "Discontinue compensation" and "Reassign tasks to" ticked.
        [Fact]
        public void ATerminationEndsThePayOnItsDayAndHandsTheOpenTasksOn()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                int position = NewPosition(connection, TestDatabase.Unique("Porter"), "").Insert(connection);
                int leaver = Employees.Insert(connection, "", "Lee", "", TestDatabase.Unique("Leaver"), "", "");
                int heir = Employees.Insert(connection, "", "Hal", "", TestDatabase.Unique("Heir"), "", "");
                try
                {
                    new EmployeeCompensation
                    {
                        PeriodID = (int)PeriodEnum.Hourly, Start = DateTime.Today.AddYears(-1), BasePay = 20M, PositionID = position, PayStepID = 1, StartEventID = 1,
                        EmploymentStatusID = EmploymentStatuses.GetFullTimeV25(connection).ID,
                    }.Insert(connection, leaver);
                    // An open task owned by the leaver, with one occurrence due a week from today,
                    // is what ReassignTasks has to hand on.
                    int task = new Task { OwnerID = leaver, Text = "Count the keys" }.Insert(connection);
                    new TaskOccurrence { Due = DateTime.Today.AddDays(7) }.Insert(connection, task);

                    DateTime effective = DateTime.Today.AddDays(-2);
                    // Compensation ends the leaver's pay on the effective date. ReassignTasks
                    // gives his tasks to the employee passed as the eighth argument.
                    Employees.Terminate(connection, leaver, effective, "", false,
                        TerminateActionEnum.Compensation | TerminateActionEnum.ReassignTasks, NullableInt.Null, heir, NullableInt.Null);
                    // Single shows that termination closes the existing entry rather than adding
                    // one. Its stop is the effective day itself, two days ago, with the stop event
                    // "Terminated".
                    EmployeeCompensationSelect pay = EmployeeCompensations.List(connection, leaver).Single();
                    Assert.Equal(effective, pay.Stop.Date);
                    Assert.Equal("Terminated", pay.StopEvent);
                    Assert.Equal(heir, Tasks.Select(connection, task).OwnerID);
                }
                finally
                {
                    // Both employees are deleted before the position their pay entry referred to.
                    Employees.Delete(connection, heir);
                    Employees.Delete(connection, leaver);
                    Positions.Delete(connection, position, NullableInt.Null);
                }
            }
        }

        [Fact]
        public void TheCompensationReportsPriceAndCountThePositionsEmployees()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                int position = NewPosition(connection, TestDatabase.Unique("Driver"), "").Insert(connection);
                int employee = Employees.Insert(connection, "", "Rex", "", TestDatabase.Unique("Reported"), "", "");
                DateTime hired = DateTime.Today.AddDays(-10);
                using (SqlTransaction transaction = connection.BeginTransaction())
                {
                    Employees.Hire(transaction, employee, hired);
                    transaction.Commit();
                }
                int batch = Batches.Prepare(connection, new[] { employee });
                try
                {
                    // A weekly pay of 800 annualizes to 800 × 52 = 41600, and over 2080 hours that
                    // is 41600 / 2080 = 20 an hour. These are the figures the reports are checked
                    // against.
                    EmployeeCompensation pay = new EmployeeCompensation
                    {
                        PeriodID = (int)PeriodEnum.Weekly, Start = hired, BasePay = 800M, PositionID = position, PayStepID = 1, StartEventID = 1,
                        EmploymentStatusID = EmploymentStatuses.GetFullTimeV25(connection).ID,
                    };
                    pay.Insert(connection, employee);

                    SqlParameter authorized;
                    DataTable ranges;
                    // The reader is copied into a DataTable inside the using, so it is closed
                    // before authorized.Value is read. SqlClient fills output parameters only once
                    // the reader is closed.
                    using (IDataReader reader = EmployeeCompensations.GroupByPositionAsReader(connection, NullableInt.Null, out authorized))
                        ranges = Data.ConvertDataReaderToDataTable(reader);
                    Assert.True((bool)authorized.Value);
                    // The report covers every position, so the row is picked by this position's
                    // ID: one employee, averaging 41600.
                    DataRow row = ranges.Select("PositionID = " + position).Single();
                    Assert.Equal(1, row["Employees"]);
                    Assert.Equal(41600M, row["Average Pay"]);
                    // The batch summary expressed hourly gives 20, the weekly 800 spread over 2080
                    // annual hours.
                    using (IDataReader reader = EmployeeCompensations.CompensationSummary(connection, batch, DateTime.Today, PeriodEnum.Hourly))
                        Assert.Equal(20M, Data.ConvertDataReaderToDataTable(reader).Rows.Cast<DataRow>().Single()["Pay"]);
                    bool all;
                    // Hires within the last month include the hire ten days ago, and the batch
                    // holds only this employee.
                    DataTable hires = EmployeeCompensations.ListTurnoverDetailHiredAsTable(connection, batch, DateTime.Today.AddMonths(-1), DateTime.Today, out all);
                    Assert.Equal(employee, hires.Rows.Cast<DataRow>().Single()["EmployeeID"]);

                    // A negative base pay on the same object is refused.
                    pay.BasePay = -1M;
                    Exception refused = Assert.ThrowsAny<Exception>(() => pay.Insert(connection, employee));
                    Assert.StartsWith("Invalid base pay.", Shown(refused));
                }
                finally
                {
                    Batches.Delete(connection, batch);
                    Employees.Delete(connection, employee);
                    Positions.Delete(connection, position, NullableInt.Null);
                }
            }
        }

        // Compensation: the Hire entry's start moved is the date of hire read again (General tab, reports).
        [Fact]
        public void MovingTheHireEntrysStartMovesTheDateOfHire()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                int position = NewPosition(connection, TestDatabase.Unique("Baker"), "").Insert(connection);
                int employee = Employees.Insert(connection, "", "Hal", "", TestDatabase.Unique("Rehired"), "", "");
                try
                {
                    // After the insert, Update moves this entry's start twelve days earlier.
                    // SelectOrg's DOH then reads the moved start, not the one first inserted.
                    EmployeeCompensation pay = new EmployeeCompensation
                    {
                        PeriodID = (int)PeriodEnum.Hourly, Start = new DateTime(2026, 12, 14), BasePay = 20M, PositionID = position, PayStepID = 1, StartEventID = 1,
                        EmploymentStatusID = EmploymentStatuses.GetFullTimeV25(connection).ID,
                    };
                    int compensation = pay.Insert(connection, employee);
                    pay.Start = new DateTime(2026, 12, 2);
                    pay.Update(connection, compensation);
                    Assert.Equal(new DateTime(2026, 12, 2), Employees.SelectOrg(connection, employee).DOH.Date);
                }
                finally
                {
                    Employees.Delete(connection, employee);
                    Positions.Delete(connection, position, NullableInt.Null);
                }
            }
        }

        // Employees > Record Group Pay Change... left at its start event Hire: the new entry's start is the date of hire.
        [Fact]
        public void AGroupPayChangeStartedByAHireMovesTheDateOfHire()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                int position = NewPosition(connection, TestDatabase.Unique("Cook"), "").Insert(connection);
                int employee = Employees.Insert(connection, "", "Ida", "", TestDatabase.Unique("Raised"), "", "");
                int batch = Batches.Prepare(connection, new[] { employee });
                try
                {
                    new EmployeeCompensation
                    {
                        PeriodID = (int)PeriodEnum.Hourly, Start = new DateTime(2026, 1, 5), BasePay = 20M, PositionID = position, PayStepID = 1, StartEventID = 1,
                        EmploymentStatusID = EmploymentStatuses.GetFullTimeV25(connection).ID,
                    }.Insert(connection, employee);
                    // Raise records a new entry on the date passed, for the one-employee batch.
                    // The earlier entry started at the beginning of the year.
                    EmployeeCompensations.Raise(connection, new DateTime(2026, 12, 1), batch, 10M, 0M, 1, 1, 2, false);
                    // DOH now reads the date passed to Raise, not the first entry's start.
                    Assert.Equal(new DateTime(2026, 12, 1), Employees.SelectOrg(connection, employee).DOH.Date);
                }
                finally
                {
                    Batches.Delete(connection, batch);
                    Employees.Delete(connection, employee);
                    Positions.Delete(connection, position, NullableInt.Null);
                }
            }
        }

        [Fact]
        public void AnOwnersTasksAndRemindersAreListedAndAReminderOwnerCannotBeDeleted()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                string last = TestDatabase.Unique("Tasks");
                int owner = Employees.Insert(connection, "", "Olga", "", last, "", "");
                int worker = Employees.Insert(connection, "", "Walt", "", last, "", "");
                using (SqlTransaction transaction = connection.BeginTransaction())
                {
                    // Hired one year ago plus three days, so the first anniversary falls three
                    // days from today.
                    Employees.Hire(transaction, worker, DateTime.Today.AddYears(-1).AddDays(3));
                    transaction.Commit();
                }
                // Reminder type 2 is shared data, so its owner is saved here and restored in
                // finally. Pointing it at the new owner puts its reminders into this owner's
                // lists.
                ReminderTypeX anniversary = ReminderTypes.Select(connection, 2);
                NullableInt ownerBefore = anniversary.OwnerID;
                anniversary.OwnerID = NullableInt.Int(owner);
                anniversary.Update(connection);
                // Both tasks concern the worker, and only the second is urgent.
                int first = new Task { OwnerID = owner, RegardingID = NullableInt.Int(worker), Text = "Order a badge" }.Insert(connection);
                int second = new Task { OwnerID = owner, RegardingID = NullableInt.Int(worker), Text = "Book the induction", Urgent = true }.Insert(connection);
                try
                {
                    new TaskOccurrence { Due = DateTime.Today }.Insert(connection, first);
                    new TaskOccurrence { Due = DateTime.Today.AddDays(1) }.Insert(connection, second);
                    TaskFilter filter = new TaskFilter();
                    filter.OwnerID = NullableInt.Int(owner);
                    filter.RegardingID = NullableInt.Int(worker);
                    // Tasks.List merges tasks and reminders. Each TaskMerge holds one or the
                    // other, so tasks are picked where Task is set and the single reminder where
                    // Reminder is set.
                    TaskMerge[] listed = Tasks.List(connection, filter);
                    Assert.Equal(new[] { "Order a badge", "Book the induction" }, listed.Where(m => m.Task != null).Select(m => m.Task.Text));
                    Assert.True(listed.Single(m => m.Task != null && m.Task.TaskID == second).Task.Urgent);
                    Reminder reminder = listed.Single(m => m.Reminder != null).Reminder;
                    // The reminder is due three days from today, one year after the hire date set
                    // above.
                    Assert.Equal(DateTime.Today.AddDays(3), reminder.Due);
                    Assert.Equal(worker, reminder.RegardingID.ID);

                    // Over the next 30 days this owner and worker have exactly one reminder, of
                    // type 2.
                    ReminderSelect[] reminders = Reminders.List(connection, new NullableID(owner), new NullableID(worker), DateTime.Today, DateTime.Today.AddDays(30));
                    Assert.Equal(2, reminders.Single().ReminderTypeID);

                    // The owner is tied to the reminder type, so deleting her is refused with this
                    // message.
                    Exception refused = Assert.ThrowsAny<Exception>(() => Employees.Delete(connection, owner));
                    Assert.StartsWith("You cannot delete this employee because he/she is associated with automatically generated reminders.", Shown(refused));
                }
                finally
                {
                    // The reminder type's owner is restored before the owner is deleted, since
                    // that delete is refused while she owns it.
                    anniversary.OwnerID = ownerBefore;
                    anniversary.Update(connection);
                    Tasks.Delete(connection, first);
                    Tasks.Delete(connection, second);
                    Employees.Delete(connection, worker);
                    Employees.Delete(connection, owner);
                }
            }
        }

        [Fact]
        public void NotesAreFiledByClassAndAClassInUseCannotBeDeleted()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                string name = TestDatabase.Unique("Grievance");
                int noteClass = NoteClasses.Insert(connection, name);
                int employee = Employees.Insert(connection, "", "Nell", "", TestDatabase.Unique("Noted"), "", "");
                try
                {
                    // Two notes are filed under the new class for the employee.
                    foreach (string subject in new[] { "Parking", "Overtime" })
                        new Note { Subject = subject, Text = "Raised at the meeting", ClassID = NullableInt.Int(noteClass), Date = DateTime.Today, PersonID = NullableInt.Int(employee) }.Insert(connection);
                    NoteFilter filter = new NoteFilter();
                    filter.PersonID = NullableInt.Int(employee);
                    NoteSelect[] notes = Notes.List(connection, filter);
                    // The order of Notes.List is not relied on, so the subjects are sorted before
                    // comparing.
                    Assert.Equal(new[] { "Overtime", "Parking" }, notes.Select(n => n.Subject).OrderBy(s => s));
                    Assert.All(notes, n => Assert.Equal(name, n.Class));
                    // Distinct subjects span all notes in the database, so only containment is
                    // checked.
                    Assert.Contains("Overtime", Notes.ListDistinctSubjects(connection));

                    // The class still has notes filed under it, so it cannot be deleted.
                    Exception refused = Assert.ThrowsAny<Exception>(() => NoteClasses.Delete(connection, noteClass));
                    Assert.Equal("You cannot delete this category because notes are associated with it.", Shown(refused));
                }
                finally
                {
                    Employees.Delete(connection, employee);
                    NoteClasses.Delete(connection, noteClass);
                }
            }
        }

        [Fact]
        public void ProjectsAndTheirEmployeesAreSavedAndAClassInUseCannotBeDeleted()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                int projectClass = ProjectClasses.Insert(connection, TestDatabase.Unique("Capital"));
                int employee = Employees.Insert(connection, "", "Pia", "", TestDatabase.Unique("Project"), "", "");
                // One active project with a pay rate of 30, and one inactive project with no rate.
                // Both are in the new class at location 1.
                int bridge = new Project { ProjectText = TestDatabase.Unique("Bridge"), ClassID = projectClass, LocationID = 1, PayRate = new NullableDecimal(30M) }.Insert(connection);
                int tunnel = new Project { ProjectText = TestDatabase.Unique("Tunnel"), ClassID = projectClass, LocationID = 1, Active = false }.Insert(connection);
                int batch = Batches.Prepare(connection, new[] { employee });
                try
                {
                    // The class filter lists the inactive project too, in the order asserted.
                    Assert.Equal(new[] { bridge, tunnel }, Projects.List(connection, ProjectFilter.Class(projectClass)).Select(p => p.ProjectID));
                    // The employee works 50 percent on one project from a week ago and 25 on the
                    // other from today.
                    new EmployeeProject { ProjectID = bridge, EmployeeID = employee, Start = DateTime.Today.AddDays(-7), Percent = 50, Comment = "" }.Insert(connection);
                    new EmployeeProject { ProjectID = tunnel, EmployeeID = employee, Start = DateTime.Today, Percent = 25, Comment = "" }.Insert(connection);
                    EmployeeProjectFilter filter = new EmployeeProjectFilter();
                    filter.BatchID = batch;
                    bool authorized;
                    // The out flag reports whether the batch could be read. Both assignments come
                    // back for the one-employee batch.
                    EmployeeProjectSelect[] work = EmployeeProjects.List(connection, filter, out authorized);
                    Assert.True(authorized);
                    Assert.Equal(new[] { 50, 25 }, work.OrderBy(w => w.Start).Select(w => w.Percent));
                    // The assignment sets no rate of its own, so InheritedPayRate shows the
                    // project's 30.
                    Assert.Equal(30M, work.Single(w => w.ProjectID == bridge).InheritedPayRate);

                    // The class is still used by both projects, so deleting it is refused.
                    Exception refused = Assert.ThrowsAny<Exception>(() => ProjectClasses.Delete(connection, projectClass));
                    Assert.StartsWith("You cannot delete this class because it is associated with at least one project.", Shown(refused));
                }
                finally
                {
                    // The batch and employee go first, then both projects, and the class last,
                    // once nothing refers to it.
                    Batches.Delete(connection, batch);
                    Employees.Delete(connection, employee);
                    Projects.Delete(connection, tunnel);
                    Projects.Delete(connection, bridge);
                    ProjectClasses.Delete(connection, projectClass);
                }
            }
        }
    }
}
