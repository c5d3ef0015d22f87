/*
 * Drives the time and equipment business objects against a live test database, one independent
 * scenario per test. Each test opens its own connection with TestDatabase.Open and creates rows
 * whose names or numbers come from TestDatabase.Unique or Random. Each test then checks what was
 * stored and how it reads back. Three helpers add an employee, add a pending timecard entry, and
 * set an employee's shift and number. Refusals are compared by their exact user-facing text, which
 * Shown takes from the innermost SQL exception. Lists shared with other rows are filtered down to
 * the IDs a test created before their order is asserted.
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
    // Time and equipment (timecards, the time import, terminals, the in/out board, equipment
    // check-out, injuries and the timecard reports' queries) through the business objects their
    // screens use, against the SQL Server stand-in and db/50-55.
    public class DbTime
    {
        /// <summary>
        /// Every time in the tests is an offset from midnight of this day, so Monday.AddHours(8) is
        /// 08:00 and Monday.AddDays(1) is the next day.
        /// </summary>
        static readonly DateTime Monday = new DateTime(2024, 3, 4);

        /// <summary>
        /// Reduces a refusal to the message a user would see, so asserts can compare whole
        /// sentences.
        /// </summary>
        static string Shown(Exception refused)
        {
            string outer;
            // When no SQL exception is nested inside, sql is null and the exception itself is
            // formatted instead.
            Exception sql = Data.GetInnerSqlException(refused, out outer);
            return TALLETRAUtilities.GetErrorMessage(sql ?? refused);
        }

        /// <summary>
        /// Only the first name and a unique value in the fourth argument are given; the other text
        /// arguments are empty. Returns the new employee's ID.
        /// </summary>
        static int AddEmployee(SqlConnection connection, string first)
        {
            return Employees.Insert(connection, "", first, "", TestDatabase.Unique("Time"), "", "");
        }

        /// <summary>
        /// Adds a Pending entry starting at inTime whose length is kept in seconds, e.g. 4 hours
        /// becomes 14400, and returns its ID.
        /// </summary>
        static int AddTime(SqlConnection connection, int employeeID, DateTime inTime, int hours, int typeID)
        {
            EmployeeTime item = new EmployeeTime();
            item.EmployeeID = employeeID;
            item.In = inTime;
            item.Seconds = hours * 3600;
            item.TypeID = typeID;
            // Pending status matters: the hourly timecard test expects these hours in
            // PendingTimeHrs.
            item.StatusID = EmployeeTimeStatusEnum.Pending;
            item.EmployeeComment = "worked";
            return item.Insert(connection);
        }

        /// <summary>
        /// Reads the employee's current org record and changes only the shift and employee number,
        /// so the other fields are written back as read.
        /// </summary>
        static void SetOrg(SqlConnection connection, int employeeID, int shiftID, string number)
        {
            EmployeeOrgSelect org = Employees.SelectOrg(connection, employeeID);
            org.ShiftID = shiftID;
            org.EmployeeNumber = number;
            // The update needs a transaction; committing it at once lets later reads on the same
            // connection see the new shift and number.
            SqlTransaction transaction = connection.BeginTransaction();
            org.Update(transaction, employeeID);
            transaction.Commit();
        }

        [Fact]
        public void TimecardEntriesAndPunchesAreKeptAndAnOutBeforeTheInIsRefused()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                int employeeID = AddEmployee(connection, "Tess");
                // The type returned here is used as the regular time type throughout.
                int regular = TimeTypes.GetFirstTypeIDV44(connection);
                // Morning entry: 08:00 to 12:00.
                int morning = AddTime(connection, employeeID, Monday.AddHours(8), 4, regular);
                SqlTransaction transaction = connection.BeginTransaction();
                // Both punches share one transaction. With no open entry, the 13:00 punch opens
                // one and reports In. The 17:00 punch closes it and reports Out, giving another 4
                // hours.
                PunchResultMaskEnum punchIn = EmployeeTimes.Punch(transaction, employeeID, Monday.AddHours(13), "Test", NullableInt.Null, NullableInt.Null,
                    new NullableString(""), true, null, NullableInt.Null, PunchResultMaskEnum.Ignored);
                PunchResultMaskEnum punchOut = EmployeeTimes.Punch(transaction, employeeID, Monday.AddHours(17), "Test", NullableInt.Null, NullableInt.Null,
                    new NullableString(""), true, null, NullableInt.Null, PunchResultMaskEnum.Ignored);
                // Committed before reading, because the reads below run outside the transaction.
                transaction.Commit();

                Assert.Equal(PunchResultMaskEnum.In, punchIn);
                Assert.Equal(PunchResultMaskEnum.Out, punchOut);
                // A one-day range returns both entries in start-time order. The punched entry's ID
                // is not returned by Punch, so it is read back from the list itself.
                EmployeeTimeSelect[] entries = EmployeeTimes.List(connection, employeeID, Monday, Monday);
                Assert.Equal(new[] { morning, entries[1].ItemID }, entries.Select(e => e.ItemID).ToArray());
                Assert.Equal(new[] { 4 * 3600, 4 * 3600 }, entries.Select(e => e.Seconds).ToArray());
                Assert.Equal("worked", entries[0].EmployeeComment);
                // SourceOut records the source text that was passed to the closing punch.
                Assert.Equal("Test", entries[1].SourceOut);

                bool authorized;
                // Monday to Monday+6 gives one row per day, 7 in all.
                TimecardHourlyRow[] week = EmployeeTimes.ListAsHourlyTimecard(connection, employeeID, Monday, Monday.AddDays(6),
                    EmployeeTimeDayPerRowFlagEnum.None, out authorized);
                Assert.True(authorized);
                Assert.Equal(7, week.Length);
                // Hours holds one value per entry on that day: 4 and 4, then 0 for the next unused
                // slot. Both entries are pending, so PendingTimeHrs is 8.
                Assert.Equal(new[] { 4m, 4m, 0m }, week[0].Hours.Take(3).ToArray());
                Assert.Equal(8m, week[0].PendingTimeHrs);
                Assert.Equal(0m, week[1].Hours[0]);

                EmployeeTime backwards = EmployeeTimes.Select(connection, morning);
                // A negative length puts the out time an hour before the in time, and the update
                // must refuse it.
                backwards.Seconds = -3600;
                Exception refused = Assert.ThrowsAny<Exception>(() => EmployeeTimes.Update(connection, backwards, morning));
                Assert.Equal("Time Out cannot be less than Time In.", Shown(refused));
            }
        }

        [Fact]
        public void TheTimeImportPreparesAShiftDayForEachEmployeeOnceAndAShiftNeedsDaysOn()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                // A 7-hour shift starting at 06:00, on a rotation of 5 days on and 2 off that
                // begins on Monday.
                Shift shift = new Shift();
                shift.ShiftText = TestDatabase.Unique("Early");
                shift.Seconds = 7 * 3600;
                shift.Start = Monday;
                shift.DaysOn = 5;
                shift.DaysOff = 2;
                shift.StartSeconds = 6 * 3600;
                int shiftID = shift.Insert(connection);
                ShiftX early = Shifts.Select(connection, shiftID);
                // Day 9 is day 2 of the second 7-day cycle, a work day, so it gets the full 25200
                // seconds. Day 12 is day 5 of that cycle, a day off, so it gets 0.
                Assert.Equal(7 * 3600, early.GetShiftLengthSecondsForDay(connection, Monday.AddDays(9), null, true));
                Assert.Equal(0, early.GetShiftLengthSecondsForDay(connection, Monday.AddDays(12), null, true));
                // Day 5 of the first cycle is the first day off.
                Assert.False(early.IsWorkDay(connection, Monday.AddDays(5), null, true));

                int[] employees = { AddEmployee(connection, "Ida"), AddEmployee(connection, "Ivo") };
                foreach (int employeeID in employees)
                    SetOrg(connection, employeeID, shiftID, "");
                // The batch ID stands for this set of employees in the calls that take a batch.
                int batchID = Batches.Prepare(connection, employees);
                // Prepares, but does not store, one entry per batch employee for Monday. Each
                // entry starts at Monday plus the shift's StartSeconds (06:00) and lasts the
                // shift's length.
                EmployeeTime[] prepared = EmployeeTimes.BulkInsertPrepare(connection, batchID, Monday, NullableDate.Null, true,
                    NullableInt.Null, NullableInt.Null, NullableInt.Null);
                // The prepared entries follow the order of the employee array.
                Assert.Equal(employees, prepared.Select(t => t.EmployeeID).ToArray());
                Assert.All(prepared, t => Assert.Equal(Monday.AddHours(6), t.In));
                Assert.All(prepared, t => Assert.Equal(7 * 3600, t.Seconds));
                // Prepared entries are stored only by these explicit inserts.
                foreach (EmployeeTime item in prepared)
                    EmployeeTimes.Insert(connection, item);

                // Once the employees have time on that day, preparing again returns nothing, so
                // repeating the import adds no second entry.
                Assert.Empty(EmployeeTimes.BulkInsertPrepare(connection, batchID, Monday, NullableDate.Null, true,
                    NullableInt.Null, NullableInt.Null, NullableInt.Null));
                Assert.Single(EmployeeTimes.List(connection, employees[1], Monday, Monday));

                // The copy keeps the valid rotation and changes only the name and DaysOn. The
                // refusal can therefore come only from DaysOn being 0.
                Shift never = shift.Copy();
                never.ShiftText = TestDatabase.Unique("Never");
                never.DaysOn = 0;
                Exception refused = Assert.ThrowsAny<Exception>(() => never.Insert(connection));
                Assert.Equal("The number of days at work should be more than 0.", Shown(refused));
            }
        }

        [Fact]
        public void TerminalsAreListedTheirPunchesBecomeTimeAndADuplicateAddressIsRefused()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                Random random = new Random();
                // A random 10.x.y. prefix and a random ID make a clash with terminals already
                // stored less likely. The ID's lower bound of 1000 leaves room for the two smaller
                // IDs used below.
                string network = "10." + random.Next(256) + "." + random.Next(256) + ".";
                Terminal front = new Terminal();
                front.TerminalID = random.Next(1000, int.MaxValue);
                // ParseIP takes address:port text and returns true when it parses.
                Assert.True(front.ParseIP(network + "1:4370"));
                Terminal back = new Terminal();
                back.TerminalID = front.TerminalID - 1;
                Assert.True(back.ParseIP(network + "2:4370"));
                // Both inserts happen before the try block. The finally block then deletes both
                // terminals even when an assert fails.
                front.Insert(connection);
                back.Insert(connection);
                try
                {
                    // Only this test's two terminals are kept from the full list.
                    TerminalSelect[] terminals = Terminals.List(connection).Where(t => t.TerminalID == front.TerminalID || t.TerminalID == back.TerminalID).ToArray();
                    Assert.Equal(2, terminals.Length);
                    // Each terminal gets its own UniqueBit, which later serves as a one-terminal
                    // enrolment mask.
                    Assert.NotEqual(terminals[0].UniqueBit, terminals[1].UniqueBit);
                    // The stored address reads back as the same text it was parsed from.
                    Assert.Equal(front.GetIPString(), Terminals.Select(connection, front.TerminalID).GetIPString());

                    int employeeID = AddEmployee(connection, "Tim");
                    // The punches below carry this employee number instead of the employee ID, so
                    // it must be set on the employee first.
                    string number = "T" + employeeID;
                    SetOrg(connection, employeeID, 0, number);
                    TerminalEmployee enrolment = new TerminalEmployee();
                    enrolment.PIDCardNumber = "4711";
                    enrolment.Flags = TerminalUserSyncFlagEnum.SynchUser;
                    enrolment.EnrolledTerminalsMask = terminals[0].UniqueBit;
                    // The SynchUser flag is why the employee then shows up in the out-of-sync
                    // list.
                    enrolment.Update(connection, employeeID);
                    Assert.Equal("4711", TerminalEmployees.Select(connection, employeeID).PIDCardNumber);
                    Assert.Contains(employeeID, TerminalEmployees.ListOutOfSync(connection).Select(e => e.EmployeeID));

                    // Mode 0 is given to the in punch and 1 to the out punch, at 07:00 and 15:00,
                    // saved through different terminals.
                    TerminalPunch punchIn = new TerminalPunch { EmployeeNumber = number, Time = Monday.AddHours(7), InOutMode = 0 };
                    TerminalPunch punchOut = new TerminalPunch { EmployeeNumber = number, Time = Monday.AddHours(15), InOutMode = 1 };
                    punchIn.Save(connection, front.TerminalID);
                    punchOut.Save(connection, back.TerminalID);
                    // Processing pairs the two queued punches into a single entry from 07:00 to
                    // 15:00, which is 8 * 3600 = 28800 seconds.
                    Terminals.ProcessQueuedPunches(connection);
                    EmployeeTimeSelect worked = EmployeeTimes.List(connection, employeeID, Monday, Monday).Single();
                    Assert.Equal(Monday.AddHours(7), worked.In);
                    Assert.Equal(8 * 3600, worked.Seconds);

                    // Same address as the front terminal but a new ID, so only the address can
                    // cause the refusal. The terminal is never stored, so the finally block
                    // deletes just the two that were.
                    Terminal again = new Terminal();
                    again.TerminalID = front.TerminalID - 2;
                    again.ParseIP(network + "1:4370");
                    Exception refused = Assert.ThrowsAny<Exception>(() => again.Insert(connection));
                    Assert.Equal("You entered two terminals with duplicate IP addresses. Correct the IP address and try again.", Shown(refused));
                }
                finally
                {
                    Terminals.Delete(connection, front.TerminalID);
                    Terminals.Delete(connection, back.TerminalID);
                }
            }
        }

        [Fact]
        public void InOutStatusesAreOrderedAndOneInUseCannotBeDeleted()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                // Two statuses: Training counts as out, Remote counts as in.
                InOutStatus training = new InOutStatus { Status = TestDatabase.Unique("Training"), In = false, Color = 255 };
                InOutStatus remote = new InOutStatus { Status = TestDatabase.Unique("Remote"), In = true, Color = 65280 };
                int trainingID = training.Insert(connection);
                int remoteID = remote.Insert(connection);
                // The list keeps insertion order, so Training comes before Remote. Other statuses
                // in the database are filtered away before comparing.
                Assert.Equal(new[] { trainingID, remoteID }, InOutStatuses.List(connection).Select(s => s.StatusID).Where(id => id == trainingID || id == remoteID).ToArray());
                // Moving Remote up puts it ahead of Training.
                InOutStatuses.MoveUp(connection, remoteID);
                Assert.Equal(new[] { remoteID, trainingID }, InOutStatuses.List(connection).Select(s => s.StatusID).Where(id => id == trainingID || id == remoteID).ToArray());
                Assert.False(InOutStatuses.Select(connection, trainingID).In);

                int employeeID = AddEmployee(connection, "Ola");
                // Putting Training on an employee's board makes that status in use.
                Employees.Update(connection, new EmployeeInOutStatus { StatusID = trainingID, Comment = "back at 3" }, employeeID);
                // The board read returns the status text and its In flag.
                EmployeeInOutStatusSelect board = Employees.SelectInOutStatus(connection, employeeID);
                Assert.Equal(training.Status, board.Status);
                Assert.False(board.In);

                // Training is refused while an employee holds it. Only the start of the message is
                // compared.
                Exception refused = Assert.ThrowsAny<Exception>(() => InOutStatuses.Delete(connection, trainingID));
                Assert.StartsWith("You cannot delete this status option", Shown(refused));
                // Remote is not in use, so it deletes, and Select then returns null.
                InOutStatuses.Delete(connection, remoteID);
                Assert.Null(InOutStatuses.Select(connection, remoteID));
            }
        }

        [Fact]
        public void EquipmentIsCheckedOutWithItsAccessoriesAndADuplicateDescriptionIsRefused()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                // Casting int.MaxValue sets every bit of the column mask except the sign bit.
                EquipmentType laptops = new EquipmentType { Type = TestDatabase.Unique("Laptops"), ColumnMask = (EquipmentPropertyEnum)int.MaxValue };
                int typeID = laptops.Insert(connection);
                int charger = new EquipmentTypeAccessory { TypeID = typeID, Accessory = "Charger" }.Insert(connection);
                int bag = new EquipmentTypeAccessory { TypeID = typeID, Accessory = "Bag" }.Insert(connection);
                // Accessories are listed alphabetically, so Bag comes first although it was added
                // second.
                Assert.Equal(new[] { "Bag", "Charger" }, EquipmentTypeAccessories.List(connection, typeID).Select(a => a.Accessory).ToArray());

                Equipment first = new Equipment { Description = TestDatabase.Unique("Laptop"), TypeID = typeID };
                Equipment second = new Equipment { Description = TestDatabase.Unique("Laptop"), TypeID = typeID };
                int firstID = Equipments.Insert(connection, first);
                int secondID = Equipments.Insert(connection, second);
                // Only the first laptop gets accessories.
                new EquipmentAccessory { EquipmentID = firstID, AccessoryID = charger }.Insert(connection);
                new EquipmentAccessory { EquipmentID = firstID, AccessoryID = bag }.Insert(connection);

                int employeeID = AddEmployee(connection, "Eve");
                // Checking out is an update that sets the employee, the check-out date and a due
                // date 14 days later.
                first.EmployeeID = new NullableInt(employeeID);
                first.CheckedOutDate = new NullableDate(Monday);
                first.DueDate = new NullableDate(Monday.AddDays(14));
                Equipments.Update(connection, first, firstID);

                // Only the checked-out laptop is listed for the employee. Its accessory names are
                // joined alphabetically with ", ".
                EquipmentSelect held = Equipments.ListForEmployee(connection, employeeID).Single();
                Assert.Equal(first.Description, held.Description);
                Assert.Equal(Monday.AddDays(14), held.DueDate.Date);
                Assert.Equal("Bag, Charger", held.Accessories);
                Assert.True(Equipments.Select(connection, secondID).EmployeeID.IsNull);

                // The new item copies an existing description and so must be refused.
                Equipment copy = new Equipment { Description = second.Description, TypeID = typeID };
                Exception refused = Assert.ThrowsAny<Exception>(() => Equipments.Insert(connection, copy));
                Assert.Equal("Each piece of equipment must have a unique description. Change the description and try again.", Shown(refused));

                // Both items are deleted before their type.
                Equipments.Delete(connection, firstID);
                Equipments.Delete(connection, secondID);
                EquipmentTypes.Delete(connection, typeID);
            }
        }

        [Fact]
        public void InjuriesAreRecordedAndListedAndADuplicateTypeIsRefused()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                string burnName = TestDatabase.Unique("Burn");
                // Each type is inserted with a name and a second argument of 1.
                int burn = InjuryTypes.Insert(connection, burnName, 1);
                int cut = InjuryTypes.Insert(connection, TestDatabase.Unique("Cut"), 1);
                int employeeID = AddEmployee(connection, "Ian");
                string place = TestDatabase.Unique("Kitchen");
                // Only the first injury records days off work (2). The second is dated the next
                // day.
                Injury first = new Injury { InjuredEmployeeID = employeeID, CreatorEmployeeID = employeeID, TypeID = burn, DOI = Monday, PlaceOfInjury = place, DaysOffWork = 2 };
                Injury second = new Injury { InjuredEmployeeID = employeeID, CreatorEmployeeID = employeeID, TypeID = cut, DOI = Monday.AddDays(1), PlaceOfInjury = place };
                int firstID = first.Insert(connection);
                int secondID = second.Insert(connection);

                bool authorized;
                InjuryFilter filter = new InjuryFilter();
                // A one-employee batch limits the filter to this employee's injuries.
                filter.BatchID.ID = Batches.Prepare(connection, employeeID);
                InjurySelect[] injuries = filter.List(connection, out authorized);
                Assert.True(authorized);
                // The later injury is listed first. Type holds the type's name, not its ID.
                Assert.Equal(new[] { secondID, firstID }, injuries.Select(i => i.InjuryID).ToArray());
                Assert.Equal(burnName, injuries[1].Type);
                Assert.Equal(2, injuries[1].DaysOffWork);
                // The distinct-places and years lists include the values just recorded.
                Assert.Contains(place, Injuries.ListDistinctPlacesOfInjury(connection));
                Assert.Contains(Monday.Year, Injuries.ListYears(connection));

                // The same name is refused even with a different second argument.
                Exception refused = Assert.ThrowsAny<Exception>(() => InjuryTypes.Insert(connection, burnName, 2));
                Assert.Equal("You entered a duplicate injury type. Please choose another type and try again.", Shown(refused));

                Injuries.Delete(connection, firstID);
                Injuries.Delete(connection, secondID);
                // After deletion Select returns null.
                Assert.Null(Injuries.Select(connection, firstID));
            }
        }

        [Fact]
        public void TimecardReportsTotalABatchsTimeAndTotalPayNeedsHourlyRates()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                int regular = TimeTypes.GetFirstTypeIDV44(connection);
                int[] employees = { AddEmployee(connection, "Rae"), AddEmployee(connection, "Rex") };
                // Rae has 8 hours on Monday and 6 on Tuesday; Rex has 4 hours on Monday.
                AddTime(connection, employees[0], Monday.AddHours(8), 8, regular);
                AddTime(connection, employees[0], Monday.AddDays(1).AddHours(8), 6, regular);
                AddTime(connection, employees[1], Monday.AddHours(9), 4, regular);
                int batchID = Batches.Prepare(connection, employees);
                bool authorized;

                int returned;
                // One row per employee per day over Monday and Tuesday. ExcludeBlankRows drops
                // Rex's empty Tuesday, leaving the rows 8, 6 and 4. returned counts the employees,
                // 2.
                DataTable days = EmployeeTimes.ListAsTable_DayPerRow(connection, batchID, Monday, Monday.AddDays(1),
                    EmployeeTimeDayPerRowFlagEnum.ExcludeBlankRows, out authorized, out returned);
                Assert.Equal(2, returned);
                // Row order is not asserted, so rows are sorted by employee and then by date
                // before comparing.
                Assert.Equal(new[] { 8m, 6m, 4m }, days.Rows.Cast<DataRow>().OrderBy(r => (int)r["EmployeeID"] == employees[0] ? 0 : 1)
                    .ThenBy(r => (DateTime)r["Date"]).Select(r => (decimal)r["Hours1"]).ToArray());

                // Rae's week as a reader, one row per entry, converted to a table so its Hrs
                // column can be compared.
                using (IDataReader reader = EmployeeTimes.ListAsDataReader(connection, employees[0], Monday, Monday.AddDays(6), true, true))
                {
                    DataTable list = Data.ConvertDataReaderToDataTable(reader);
                    Assert.Equal(new[] { 8m, 6m }, list.Rows.Cast<DataRow>().Select(r => (decimal)r["Hrs"]).ToArray());
                }

                DateTime start = Monday;
                // The sum of every type ID is passed where the report takes the time types to
                // include.
                int allTypes = TimeTypes.List(connection).Sum(t => t.TypeID);
                // Rows are grouped by employee and columns by day from start, which is passed by
                // ref. Column C0 holds Monday: 8 for Rae and 4 for Rex.
                DataTable summary = EmployeeTimes.SummarizeByGroupAsTableV95(connection, batchID, ref start, TimecardReportRowGroupByEnum.Employee,
                    TimecardReportColumnGroupByEnum.Day, 0, 0, 0, allTypes, true, out authorized);
                Assert.True(authorized);
                Assert.Equal(new[] { 8m, 4m }, summary.Rows.Cast<DataRow>().OrderBy(r => (int)r["RowID"] == employees[0] ? 0 : 1).Select(r => (decimal)r["C0"]).ToArray());

                // Three rows come back. Among the rows that have an employee, the largest 3_zHours
                // is Rae's 8 + 6 = 14.
                DataTable punches = EmployeeTimes.TotalTimeByDayForBatch(connection, batchID, Monday, Monday.AddDays(1), 0, int.MaxValue, 2, out authorized);
                Assert.Equal(3, punches.Rows.Count);
                Assert.Equal(14m, punches.Rows.Cast<DataRow>().Where(r => !(bool)r["EmployeeIDIsNull"]).Max(r => (decimal)r["3_zHours"]));

                System.Collections.ArrayList timeColumns = new System.Collections.ArrayList();
                // The Total option gives one row per employee for the week: Rae 8 + 6 = 14, Rex 4.
                DataTable totals = EmployeeTimes.SummarizeAsDataTable2(connection, batchID, Monday, Monday.AddDays(6), TimeTotalOptionEnum.Total,
                    NullableInt.Null, TriState.Null, timeColumns, null, null, out authorized, int.MaxValue, int.MaxValue, true, true, false);
                Assert.Equal(new[] { 14m, 4m }, totals.Rows.Cast<DataRow>().OrderBy(r => (int)r["EmployeeID"] == employees[0] ? 0 : 1).Select(r => (decimal)r["Total Hrs"]).ToArray());

                // TotalPayCalcAll with 0 in both mask arguments must be refused.
                Exception refused = Assert.ThrowsAny<Exception>(() => EmployeeTimes.SummarizeAsDataTable2(connection, batchID, Monday, Monday.AddDays(6),
                    TimeTotalOptionEnum.TotalPayCalcAll, NullableInt.Null, TriState.Null, timeColumns, null, null, out authorized, 0, 0, true, true, false));
                // This message is read from the exception's own Message, not through Shown.
                Assert.Equal("Total pay cannot be selected unless hourly rates are selected too. Select hourly rates and try again.", refused.Message);
            }
        }

        // Hours per Day sends the types to include: the types left unticked (here overtime) are left out.
        [Fact]
        public void HoursPerDayTotalsTheTypesTheReportIncludes()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                int regular = TimeTypes.GetFirstTypeIDV44(connection);
                // The overtime type is the first listed type other than regular.
                int overtime = TimeTypes.List(connection).First(t => t.TypeID != regular).TypeID;
                int employeeID = AddEmployee(connection, "Day");
                AddTime(connection, employeeID, Monday.AddHours(8), 8, regular);
                // The 3 overtime hours are on Monday after the regular shift.
                AddTime(connection, employeeID, Monday.AddHours(17), 3, overtime);
                AddTime(connection, employeeID, Monday.AddDays(1).AddHours(8), 6, regular);
                bool authorized;
                // XOR clears the overtime type's bits from the all-ones mask. If overtime were 2,
                // the mask would be int.MaxValue - 2. Monday's total is therefore 8, not 11, and
                // Tuesday's is 6.
                DataTable days = EmployeeTimes.SummarizeAsDataTable3(connection, Batches.Prepare(connection, employeeID), Monday, Monday.AddDays(1),
                    TimeTotalOptionEnum.Total, NullableInt.Null, TriState.Null, new System.Collections.ArrayList(), null, null, out authorized,
                    int.MaxValue ^ overtime, int.MaxValue, true, true);
                Assert.Equal(new[] { 8m, 6m }, days.Rows.Cast<DataRow>().OrderBy(r => (DateTime)r["Date"]).Select(r => (decimal)r["Total Hrs"]).ToArray());
            }
        }

        // Timecards > Import Time from CSV File...: Cancel while the rows are imported leaves no time.
        [Fact]
        public void ATimeImportCancelledWhileImportingLeavesNoTime()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                int employeeID = AddEmployee(connection, "Cal");
                // Rows are keyed by employee ID, none is skipped as a header, hours are taken from
                // column 1, and the date is Monday.
                TimeImportSettings3 settings = new TimeImportSettings3 { SkipFirst = false, KeyByEmployeeID = true, ImportDateHours = true,
                    ColumnOut = NullableInt.Int(1), In = new NullableDate(Monday), TimeTypeID = TimeTypes.GetFirstTypeIDV44(connection) };
                // One CSV row: the employee ID, then 8 hours.
                TimeImportAsync import = new TimeImportAsync(TestDatabase.ConnectionString, new[] { new[] { employeeID.ToString(), "8" } }, settings);
                import.ParseTokens();
                import.Cancel = true;
                import.Import();
                // Cancelling is not an error, so no exception is recorded, and no time is stored.
                Assert.Null(import.Exception);
                Assert.Empty(EmployeeTimes.List(connection, employeeID, Monday, Monday));
            }
        }
    }
}
