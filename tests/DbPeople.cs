/*
 * Drives the people screens' business objects against a live database, one fact per screen action.
 * Each fact opens a connection, creates employees under a last name from TestDatabase.Unique, acts
 * on them, checks what the screens would read back, and deletes them in a finally block. Refusals
 * are turned by Shown into the message the program displays, so assertions compare against
 * user-visible text. Removal order matters: reports go before their managers, because deleting a
 * manager who still has reports is refused. Changes that a screen saves together are made inside
 * one transaction, and they are committed before anything is read back on the bare connection.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using WelleFen;
using WellaRia;
using Xunit;

namespace InstantHR.Tests
{
    // People and employee records (add, hire, edit, terminate, find, the people explorer and grid,
    // custom fields, the person window's tabs) through the business objects the people screens
    // use, against the SQL Server stand-in and db/20-22.
    public class DbPeople
    {
        /// <summary>
        /// Creates an employee from only a first and last name, leaving the title, middle name,
        /// suffix and last text argument empty, and returns the new employee ID.
        /// </summary>
        static int AddEmployee(SqlConnection connection, string first, string last)
        {
            return Employees.Insert(connection, "", first, "", last, "", "");
        }

        // The message the program shows for a refused change.
        static string Shown(Exception refused)
        {
            string outer;
            // Looks for a SqlException inside the thrown exception. When none is found, the ??
            // formats the original exception instead, so refusals raised outside SQL still yield a
            // message.
            Exception sql = Data.GetInnerSqlException(refused, out outer);
            return TALLETRAUtilities.GetErrorMessage(sql ?? refused);
        }

        // Deletes employees in the order given (employees before their managers).
        static void Remove(SqlConnection connection, params int[] employeeIDs)
        {
            // The caller sets the order. Deleting a manager who still has reports is refused, as
            // the termination fact shows, so every fact lists reports first.
            foreach (int employeeID in employeeIDs)
                Employees.Delete(connection, employeeID);
        }

        [Fact]
        public void EmployeesAreAddedAndADuplicateNameIsRefused()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                // A unique last name keeps the duplicate-person check from matching other people
                // in the database, and it lets the listing assertions find exactly these two rows.
                string last = TestDatabase.Unique("Doe");
                int jane = Employees.Insert(connection, "Ms.", "Jane", "", last, "", "");
                int john = Employees.Insert(connection, "Mr.", "John", "Q", last, "Jr.", "");
                try
                {
                    // TriState.True lists active employees. Their text is "Last, First", and with
                    // a suffix and middle initial it is "Last Suffix, First Middle", which the two
                    // assertions check.
                    string[] listed = Employees.List(connection, TriState.True).Select(i => i.Text).ToArray();
                    Assert.Contains(last + ", Jane", listed);
                    Assert.Contains(last + " Jr., John Q", listed);
                    // FullName reads in natural order: first and middle names, then last name and
                    // suffix. RoleMask is a flag set, so masking with Employee and comparing tests
                    // only that bit.
                    PersonSelect work = People.SelectWork(connection, john);
                    Assert.Equal("John Q " + last + " Jr.", work.FullName);
                    Assert.Equal(PersonRoleEnum.Employee, work.RoleMask & PersonRoleEnum.Employee);

                    // The repeat has no title where the first insert had one, yet it is still
                    // refused. So the duplicate check does not count the title.
                    Exception refused = Assert.ThrowsAny<Exception>(() => Employees.Insert(connection, "", "Jane", "", last, "", ""));
                    Assert.StartsWith("You entered a duplicate person.", Shown(refused));
                }
                finally
                {
                    Remove(connection, john, jane);
                }
            }
        }

        [Fact]
        public void AHireIsDatedAndTheOrganisationTabSavesAndRefusesACircularManager()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                string last = TestDatabase.Unique("Hire");
                int boss = AddEmployee(connection, "Beth", last);
                int worker = AddEmployee(connection, "Walt", last);
                try
                {
                    DateTime hired = new DateTime(2020, 3, 2);
                    // Hire, SelectOrg and Update all take the transaction, because SqlClient
                    // rejects a command on this connection without it while the transaction is
                    // open. The reads after Commit use the connection alone.
                    using (SqlTransaction transaction = connection.BeginTransaction())
                    {
                        Employees.Hire(transaction, worker, hired);
                        // The organisation values are read, changed in two properties and passed
                        // back whole to Update.
                        EmployeeOrgSelect org = Employees.SelectOrg(transaction, worker);
                        org.ManagerID = NullableInt.Int(boss);
                        org.EmployeeNumber = "W-17";
                        Employees.Update(transaction, org, worker);
                        transaction.Commit();
                    }
                    EmployeeOrgSelect read = Employees.SelectOrg(connection, worker);
                    // DOH is compared by date only, so any time part stored with the hire does not
                    // affect the result.
                    Assert.Equal(hired, read.DOH.Date);
                    Assert.Equal(boss, read.ManagerID.ID);
                    // The manager's name comes back formatted as "Last, First".
                    Assert.Equal(last + ", Beth", read.Manager);
                    Assert.Equal("W-17", read.EmployeeNumber);
                    // The employee number just saved leads back to the worker's ID.
                    Assert.Equal(worker, Employees.GetEmployeeIDFromEmployeeNumber(connection, "W-17").ID);

                    // The worker already reports to the boss, so making the boss report to the
                    // worker would form a loop, and the change is refused.
                    Exception refused = Assert.ThrowsAny<Exception>(() => Employees.UpdateManager(connection, boss, NullableInt.Int(worker)));
                    Assert.StartsWith("Invalid manager.", Shown(refused));
                }
                finally
                {
                    Remove(connection, worker, boss);
                }
            }
        }

        [Fact]
        public void ATerminatedManagerLeavesTheActiveListButCannotBeDeletedWhileManaging()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                string last = TestDatabase.Unique("Term");
                int boss = AddEmployee(connection, "Bill", last);
                int worker = AddEmployee(connection, "Wes", last);
                try
                {
                    // Giving the boss a report makes him a manager, which is what makes the delete
                    // below fail.
                    Employees.UpdateManager(connection, worker, NullableInt.Int(boss));
                    Exception refused = Assert.ThrowsAny<Exception>(() => Employees.Delete(connection, boss));
                    Assert.StartsWith("A manager cannot be deleted.", Shown(refused));

                    DateTime effective = new DateTime(2021, 5, 31);
                    // Inactivate takes the boss off the active list. ReassignManager moves his
                    // reports to the manager passed next; NullableInt.Null leaves them with none,
                    // as the last assertion confirms. The true argument comes back as Rehire.
                    Employees.Terminate(connection, boss, effective, "Moved away", true,
                        TerminateActionEnum.Inactivate | TerminateActionEnum.ReassignManager, NullableInt.Null, 0, NullableInt.Null);
                    Assert.True(Employees.IsTerminated(connection, boss));
                    EmployeeTerminationSelect termination = Employees.SelectTermination(connection, boss);
                    // The termination date is compared by date part. Reason and Rehire read back
                    // exactly as they were passed to Terminate.
                    Assert.Equal(effective, termination.Terminated.Date);
                    Assert.Equal("Moved away", termination.Reason);
                    Assert.True(termination.Rehire);
                    // Only the terminated boss leaves the active keys; his former report stays
                    // active.
                    int[] active = Employees.List(connection, TriState.True).Select(i => i.Key).ToArray();
                    Assert.DoesNotContain(boss, active);
                    Assert.Contains(worker, active);
                    Assert.True(Employees.GetManagerID(connection, worker).IsNull);
                }
                finally
                {
                    // Reports are removed before the manager, matching the rule Remove relies on.
                    Remove(connection, worker, boss);
                }
            }
        }

        // The explorer's Delete (People.Delete): an inactive employee's time entries and leave go with her,
        // and another employee keeps his leave she authorized and loses her as his manager.
        [Fact]
        public void DeletingAPersonDeletesHerRecordsAndClearsOthersReferencesToHer()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                string last = TestDatabase.Unique("Gone");
                int dora = AddEmployee(connection, "Dora", last);
                int otto = AddEmployee(connection, "Otto", last);
                DateTime monday = new DateTime(2021, 5, 3);
                // A pending time entry of 4 × 3600 = 14400 seconds (four hours) from 8:00, using
                // the first time type. It gives this employee a record that People.Delete has to
                // remove with her.
                new EmployeeTime { EmployeeID = dora, In = monday.AddHours(8), Seconds = 4 * 3600, TypeID = TimeTypes.GetFirstTypeIDV44(connection),
                    StatusID = EmployeeTimeStatusEnum.Pending, EmployeeComment = "" }.Insert(connection);
                // The leave type is named after the unique last name so it cannot clash with
                // existing types. The next line books 8 × 3600 seconds of earned credit against
                // it.
                int typeID = new LeaveType { Type = last, Abbreviation = "GON", Flags = LeaveTypeFlagEnum.Paid }.Insert(connection);
                new EmployeeLeaveEarned { EmployeeID = dora, TypeID = typeID, CreditSeconds = 8 * 3600, Effective = monday }.Insert(connection, false);
                // The second employee now reports to the first, which is one of the references the
                // delete has to clear.
                Employees.UpdateManager(connection, otto, NullableInt.Int(dora));
                int leaveID;
                using (SqlTransaction transaction = connection.BeginTransaction())
                {
                    // An approved leave for the second employee, authorized by the first. Its ID
                    // is kept so the authorizer can be read back after the delete.
                    leaveID = new UsedLeave { DepartingEmployeeID = otto, Status = LOAStatusEnum.Approved, Requested = monday,
                        AuthorizingEmployeeID = NullableInt.Int(dora), Authorized = new NullableDate(monday) }.Insert(transaction);
                    transaction.Commit();
                }
                // Terminating four days later with Inactivate only makes the first employee
                // inactive before the explorer's delete runs.
                Employees.Terminate(connection, dora, monday.AddDays(4), "Moved away", false, TerminateActionEnum.Inactivate,
                    NullableInt.Null, 0, NullableInt.Null);
                try
                {
                    People.Delete(connection, dora);
                    // TriState.Null lists active and inactive employees alike, so her absence
                    // means the row is gone, not merely inactive.
                    Assert.DoesNotContain(dora, Employees.List(connection, TriState.Null).Select(i => i.Key));
                    // The other employee's leave record survives with its authorizer cleared, and
                    // his manager is cleared as well.
                    Assert.True(UsedLeaves.Select(connection, leaveID).AuthorizingEmployeeID.IsNull);
                    Assert.True(Employees.GetManagerID(connection, otto).IsNull);
                }
                finally
                {
                    // Only the second employee is left to remove, because the first was deleted
                    // inside the try.
                    Remove(connection, otto);
                }
            }
        }

        [Fact]
        public void APersonIsFoundByNameAndBySocialSecurityNumber()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                string last = TestDatabase.Unique("Find");
                int anna = AddEmployee(connection, "Anna", last);
                int andy = AddEmployee(connection, "Andy", last);
                try
                {
                    using (SqlTransaction transaction = connection.BeginTransaction())
                    {
                        // Stores an SSN written with dashes and a date of birth for one of the two
                        // people only.
                        PeopleExtended.Update(transaction, andy, "123-45-6789", new NullableDate(new DateTime(1980, 1, 15)));
                        transaction.Commit();
                    }
                    // "An" matches both first names. The results come back sorted by first name
                    // within the shared last name, so the person given the SSN is index 0 even
                    // though that person was added second.
                    PersonListItem[] found = People.ListWithName(connection, "An", last, PersonRoleEnum.All);
                    Assert.Equal(new[] { andy, anna }, found.Select(p => p.Key).ToArray());
                    Assert.Equal(new DateTime(1980, 1, 15), found[0].DOB.Date);
                    // The SSN lookup is given the digits without dashes and still finds the dashed
                    // value stored above.
                    Assert.Equal(andy, Employees.GetEmployeeIDFromString(connection, EmployeeIdentificationColumnEnum.SSN, "123456789").ID);
                    // A non-numeric string looked up in the employee-ID column yields a null ID
                    // instead of an exception.
                    Assert.True(Employees.GetEmployeeIDFromString(connection, EmployeeIdentificationColumnEnum.EmployeeID, "not a number").IsNull);
                }
                finally
                {
                    Remove(connection, andy, anna);
                }
            }
        }

        [Fact]
        public void TheExplorerListsManagersAndTheirActiveEmployees()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                string last = TestDatabase.Unique("Tree");
                int boss = AddEmployee(connection, "Mia", last);
                int first = AddEmployee(connection, "Ned", last);
                int second = AddEmployee(connection, "Ola", last);
                try
                {
                    Employees.UpdateManager(connection, first, NullableInt.Int(boss));
                    Employees.UpdateManager(connection, second, NullableInt.Int(boss));
                    using (SqlTransaction transaction = connection.BeginTransaction())
                    {
                        // Only the second report is made inactive, so the two ListInManager calls
                        // below return different sets.
                        Employees.SetActive(transaction, second, false);
                        transaction.Commit();
                    }
                    Assert.Contains(boss, Employees.ListManagers(connection).Select(i => i.Key));
                    // TriState.Null returns both reports whatever their activity, while
                    // TriState.True drops the inactive one.
                    Assert.Equal(new[] { first, second }, Employees.ListInManager(connection, boss, TriState.Null).Select(i => i.Key).ToArray());
                    Assert.Equal(new[] { first }, Employees.ListInManager(connection, boss, TriState.True).Select(i => i.Key).ToArray());
                }
                finally
                {
                    // Reports are removed before their manager.
                    Remove(connection, second, first, boss);
                }
            }
        }

        [Fact]
        public void TheGridShowsABatchAndSavesACellButRefusesABadEmail()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                string last = TestDatabase.Unique("Grid");
                int kim = AddEmployee(connection, "Kim", last);
                int lou = AddEmployee(connection, "Lou", last);
                try
                {
                    // PersonUpdateField writes a single field, as one grid cell does, here the
                    // work phone.
                    People.PersonUpdateField(connection, lou, PeopleFieldEnum.WorkPhone, "555-0100");
                    // Prepare returns the ID of a batch holding these two people, and ListAsRows
                    // reads the grid rows for that batch.
                    int batchID = Batches.Prepare(connection, new[] { kim, lou });
                    PersonRowCollection rows = People.ListAsRows(connection, batchID, true);
                    Assert.Equal(2, rows.Count);
                    // Row 0 is the person whose "Last, First" text sorts first.
                    Assert.Equal(last + ", Kim", rows.GetAtIndex(0).ListAs);
                    // GetPersonID finds the row by person ID rather than by position, and the
                    // phone saved above shows in its Work part.
                    Assert.Equal("555-0100", rows.GetPersonID(lou).Work.WorkPhone);

                    // A value that is not an e-mail address is refused when saved through the same
                    // single-field update.
                    Exception refused = Assert.ThrowsAny<Exception>(() => People.PersonUpdateField(connection, kim, PeopleFieldEnum.WorkEmail, "kim at work"));
                    Assert.StartsWith("The work e-mail address is invalid.", Shown(refused));
                }
                finally
                {
                    Remove(connection, lou, kim);
                }
            }
        }

        [Fact]
        public void CustomFieldsKeepAPersonsValuesAndRefuseADuplicateName()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                // The field name comes from Unique, so the duplicate-name refusal below can only
                // be caused by this fact's own repeat.
                string name = TestDatabase.Unique("Shirt");
                int person = AddEmployee(connection, "Cy", TestDatabase.Unique("Custom"));
                // An integer field shown as radio buttons, with choices from the items added
                // below. The badge field is left at the default type.
                CustomField size = new CustomField { Field = name, TypeID = CustomFieldType.Integer, Attributes = CustomFieldAttributeEnum.Radio };
                CustomField badge = new CustomField { Field = name + " badge" };
                int sizeID = size.Insert(connection);
                int badgeID = badge.Insert(connection);
                try
                {
                    using (SqlTransaction transaction = connection.BeginTransaction())
                    {
                        // Both items go in one transaction, and the list reads them back in the
                        // order inserted.
                        new CustomFieldItem { Text = "Small" }.Insert(transaction, sizeID);
                        new CustomFieldItem { Text = "Large" }.Insert(transaction, sizeID);
                        transaction.Commit();
                    }
                    Assert.Equal(new[] { "Small", "Large" }, CustomFieldItems.List(connection, sizeID).Select(i => i.Text).ToArray());
                    // The integer value 2 reads back below as the second item's text, "Large". The
                    // badge field keeps its string exactly as given.
                    new PersonCustomField { PersonID = person, FieldID = sizeID, Value = 2 }.Update(connection);
                    new PersonCustomField { PersonID = person, FieldID = badgeID, Value = "B-9" }.Update(connection);

                    PersonCustomFieldSelect[] values = PersonCustomFields.ListForPerson(connection, person);
                    Assert.Equal("Large", values.Single(v => v.FieldID == sizeID).Text);
                    Assert.Equal("B-9", values.Single(v => v.FieldID == badgeID).Value);

                    // A new field with the size field's name is refused with the full custom-field
                    // message.
                    Exception refused = Assert.ThrowsAny<Exception>(() => new CustomField { Field = name }.Insert(connection));
                    Assert.Equal("You entered a duplicate custom field. Fields must have unique names.", Shown(refused));
                }
                finally
                {
                    Remove(connection, person);
                    CustomFields.Delete(connection, badgeID);
                    CustomFields.Delete(connection, sizeID);
                }
            }
        }

        [Fact]
        public void ThePersonWindowsTabsSaveContactsPersonalDataAndSkills()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                string last = TestDatabase.Unique("Tabs");
                int employee = AddEmployee(connection, "Pat", last);
                int spouse, sister;
                try
                {
                    // This overload creates a new person as the employee's emergency contact. It
                    // returns the contact's ID and gives that person's ID through out.
                    int spouseContact = EmergencyContacts.Insert(connection, employee, "", "Sam", "", last, "", "", out spouse);
                    EmergencyContacts.Insert(connection, employee, "", "Sue", "", last, "", "", out sister);
                    // The personal data is read, edited in two properties, and written back in the
                    // same transaction as the contact's relationship.
                    PersonExtendedSelect personal = PeopleExtended.Select(connection, employee);
                    personal.Spouse = "Sam";
                    personal.Dependents = 2;
                    using (SqlTransaction transaction = connection.BeginTransaction())
                    {
                        EmergencyContacts.UpdateRelationship(transaction, spouseContact, "Spouse");
                        personal.Update(transaction, employee);
                        transaction.Commit();
                    }
                    // Contacts come back sorted by "Last, First", so the spouse is index 0 and
                    // carries the relationship set above.
                    EmergencyContactListItem[] contacts = EmergencyContacts.ListForEmployee(connection, employee);
                    Assert.Equal(new[] { last + ", Sam", last + ", Sue" }, contacts.Select(c => c.ListAs).ToArray());
                    Assert.Equal("Spouse", contacts[0].Relationship);
                    PersonExtendedSelect read = PeopleExtended.Select(connection, employee);
                    Assert.Equal("Sam", read.Spouse);
                    Assert.Equal(2, read.Dependents);

                    // The skills are inserted out of alphabetical order, and the list returns them
                    // sorted by name.
                    new PersonXSkill { PersonID = NullableInt.Int(employee), Level = 3, Skill = "Welding" }.Insert(connection);
                    new PersonXSkill { PersonID = NullableInt.Int(employee), Level = 5, Skill = "Forklift" }.Insert(connection);
                    Assert.Equal(new[] { "Forklift", "Welding" }, PersonXSkills.List(connection, employee).Select(s => s.Skill).ToArray());

                    // This overload links an existing person as a contact. The second contact is
                    // already linked to the employee, so linking again is refused as a duplicate.
                    Exception refused = Assert.ThrowsAny<Exception>(() => EmergencyContacts.Insert(connection, employee, sister));
                    Assert.StartsWith("You entered a duplicate emergency contact.", Shown(refused));
                }
                finally
                {
                    Remove(connection, employee);
                }
            }
        }
    }
}
