/*
 * Saves company settings, the parent company, locations, divisions and departments through the
 * business objects, reads them back, and checks the message for each rule the database refuses.
 * Each test opens its own connection. Inserted names come from TestDatabase.Unique, and the
 * duplicate attempts reuse those exact names. A finally block either writes the settings back from
 * a copy read before any change or deletes the rows the test inserted, so later tests and runs
 * start from the same data.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using WelleFen;
using WellaRia;
using Xunit;

namespace InstantHR.Tests
{
    // Company > Settings, Locations, Divisions and Departments through the business objects the
    // company screens save with, against the SQL Server stand-in and db/.
    public class DbCompanyOrganisation
    {
        /// <summary>
        /// The two Selects give two separate objects: original stays as read and is written back in
        /// finally, while settings carries the change. FiscalYearStartMonth reads back as the byte
        /// 7. A five-digit DUNS number is refused with a SqlException, and GetErrorMessage gives
        /// the text the test compares.
        /// </summary>
        [Fact]
        public void SettingsAreSavedAndABadDUNSNumberIsRefused()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                CompanySettings original = CompanySettings.Select(connection);
                CompanySettings settings = CompanySettings.Select(connection);
                settings.Company = TestDatabase.Unique("Acme");
                settings.FiscalYearStartMonth = 7;
                settings.Update(connection);
                CompanyParent parent = CompanyParent.Select(connection);
                parent.Name = "Acme Holdings";
                parent.City = "Springfield";
                parent.Update(connection);
                try
                {
                    CompanySettings read = CompanySettings.Select(connection);
                    Assert.Equal(settings.Company, read.Company);
                    Assert.Equal((byte)7, read.FiscalYearStartMonth);
                    CompanyParent readParent = CompanyParent.Select(connection);
                    Assert.Equal("Acme Holdings", readParent.Name);
                    Assert.Equal("Springfield", readParent.City);

                    CompanyIDs ids = CompanyIDs.Select(connection);
                    ids.DUNS = "12345";
                    SqlException refused = Assert.Throws<SqlException>(() => ids.Update(connection));
                    Assert.Equal("The DUNS Number is invalid. It must be in the format 00-000-0000.", TALLETRAUtilities.GetErrorMessage(refused));
                }
                finally
                {
                    original.Update(connection);
                }
            }
        }

        // An operational year that starts apart from the administrative one is read back as saved.
        [Fact]
        public void TheOperationalYearStartIsReadBackApartFromTheAdministrativeOne()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                CompanySettings original = CompanySettings.Select(connection);
                CompanySettings settings = CompanySettings.Select(connection);
                settings.AdminYearStartDay = 1;
                settings.AdminYearStartMonth = 1;
                settings.OpYearStartDay = 15;
                settings.OpYearStartMonth = 7;
                settings.Update(connection);
                try
                {
                    CompanySettings read = CompanySettings.Select(connection);
                    Assert.Equal(new byte[] { 1, 1, 15, 7 }, new[] { read.AdminYearStartDay, read.AdminYearStartMonth, read.OpYearStartDay, read.OpYearStartMonth });
                }
                finally
                {
                    original.Update(connection);
                }
            }
        }

        /// <summary>
        /// Insert returns the new row's ID, which Select and Delete take. A location with State,
        /// Zip and Country but no City is refused with a message naming all four required fields.
        /// Each backslash in the expected text is a single backslash in the message, doubled for
        /// the C# literal.
        /// </summary>
        [Fact]
        public void LocationsAreListedAndOneWithoutACityIsRefused()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                Location north = new Location { ListAs = TestDatabase.Unique("North"), City = "Duluth", State = "MN", Zip = "55802", Country = "USA" };
                Location south = new Location { ListAs = TestDatabase.Unique("South"), City = "Austin", State = "TX", Zip = "73301", Country = "USA" };
                int northID = north.Insert(connection);
                int southID = south.Insert(connection);
                try
                {
                    string[] listed = Locations.List(connection).Select(l => l.ListAs).ToArray();
                    Assert.Contains(north.ListAs, listed);
                    Assert.Contains(south.ListAs, listed);
                    Assert.Equal("Austin", Locations.Select(connection, southID).City);

                    Location nowhere = new Location { ListAs = TestDatabase.Unique("Nowhere"), State = "TX", Zip = "73301", Country = "USA" };
                    SqlException refused = Assert.Throws<SqlException>(() => nowhere.Insert(connection));
                    Assert.Equal("City, State\\Region, Zip\\Postal Code and Country are all required.", TALLETRAUtilities.GetErrorMessage(refused));
                }
                finally
                {
                    Locations.Delete(connection, northID, NullableInt.Null);
                    Locations.Delete(connection, southID, NullableInt.Null);
                }
            }
        }

        /// <summary>
        /// The third insert reuses east's name exactly, so only the duplicate-name rule can refuse
        /// it. Both rows are deleted by ID in finally whether the assertions pass or not.
        /// </summary>
        [Fact]
        public void DivisionsAreListedAndADuplicateNameIsRefused()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                Division east = new Division { DivisionText = TestDatabase.Unique("East") };
                Division west = new Division { DivisionText = TestDatabase.Unique("West") };
                int eastID = east.Insert(connection);
                int westID = west.Insert(connection);
                try
                {
                    string[] listed = Divisions.List(connection).Select(d => d.DivisionText).ToArray();
                    Assert.Contains(east.DivisionText, listed);
                    Assert.Contains(west.DivisionText, listed);

                    SqlException refused = Assert.Throws<SqlException>(() => new Division { DivisionText = east.DivisionText }.Insert(connection));
                    Assert.Equal("You entered a duplicate division name. Please choose another division and try again.", TALLETRAUtilities.GetErrorMessage(refused));
                }
                finally
                {
                    Divisions.Delete(connection, eastID, NullableInt.Null);
                    Divisions.Delete(connection, westID, NullableInt.Null);
                }
            }
        }

        /// <summary>
        /// Besides the listing and the duplicate check, this test checks that
        /// GetDepartmentFromDepartmentID turns support's ID back into its name.
        /// </summary>
        [Fact]
        public void DepartmentsAreListedAndADuplicateNameIsRefused()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                Department sales = new Department { DepartmentText = TestDatabase.Unique("Sales") };
                Department support = new Department { DepartmentText = TestDatabase.Unique("Support") };
                int salesID = sales.Insert(connection);
                int supportID = support.Insert(connection);
                try
                {
                    string[] listed = Departments.List(connection).Select(d => d.DepartmentText).ToArray();
                    Assert.Contains(sales.DepartmentText, listed);
                    Assert.Contains(support.DepartmentText, listed);
                    Assert.Equal(support.DepartmentText, Departments.GetDepartmentFromDepartmentID(connection, supportID));

                    SqlException refused = Assert.Throws<SqlException>(() => new Department { DepartmentText = sales.DepartmentText }.Insert(connection));
                    Assert.Equal("You entered a duplicate department name.", TALLETRAUtilities.GetErrorMessage(refused));
                }
                finally
                {
                    Departments.Delete(connection, salesID, NullableInt.Null);
                    Departments.Delete(connection, supportID, NullableInt.Null);
                }
            }
        }
    }
}
