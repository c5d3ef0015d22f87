/*
 * Saves departments, locations and annual holidays through their dialogs and grids, then reads
 * them back. The department and location tests use the Shown pattern: fill the form, click its
 * button, and let ShowDialog return. The holiday tests drive ctlAnnualHolidays directly on a
 * connection the test owns. They commit through the test's own transaction and delete the plan's
 * holidays and then the plan in finally.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using QuaroTo;
using Global = QuaroTo.Global;
using WellaRia;
using WelleFen;
using Xunit;

namespace InstantHR.Tests
{
    // Company > Departments, Locations and Holidays through the forms and controls the main window
    // opens with its Global (018 ApexOrgCtls, 007 PelreTia, 014 ApexHolidayCtls), against the SQL
    // Server stand-in and db/.
    public class OrgJobs
    {
        [Fact]
        public void TwoDepartmentsAddedInTheDepartmentsWindowAreSavedWhenItCloses()
        {
            Global global = TestDatabase.NewGlobal();
            bool requeried = false;
            global.Syncs.DepartmentsSync.Subscribe(new VoidDelegate(() => requeried = true));
            string first = TestDatabase.Unique("Shipping");
            string second = TestDatabase.Unique("Receiving");
            using (ApexOrgCtls.frmDepartments form = new ApexOrgCtls.frmDepartments())
            {
                form.Shown += delegate
                {
                    ApexOrgCtls.ctlDepartments grid = form.Controls.OfType<ApexOrgCtls.ctlDepartments>().Single();
                    // Each row leaves the key as DBNull for the database and passes
                    // NullableInt.Null in its third column. Both rows must be written on the
                    // single OK click.
                    grid.Table.Rows.Add(new object[] { DBNull.Value, first, NullableInt.Null });
                    grid.Table.Rows.Add(new object[] { DBNull.Value, second, NullableInt.Null });
                    // This dialog's button text has no mnemonic ampersand, unlike the "&Save"
                    // buttons elsewhere.
                    form.Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();
                };
                form.ShowDialog(null, global);
            }
            using (SqlConnection connection = TestDatabase.Open())
            {
                // Where is used instead of Single so both names are collected. The rows are
                // deleted before the count is asserted, so extra or missing rows still get cleaned
                // up.
                DepartmentSelect[] saved = Departments.List(connection).Where(d => d.DepartmentText == first || d.DepartmentText == second).ToArray();
                foreach (DepartmentSelect department in saved)
                    Departments.Delete(connection, department.DepartmentID, NullableInt.Null);
                Assert.Equal(2, saved.Length);
            }
            Assert.True(requeried);
        }

        [Fact]
        public void ALocationEnteredInTheLocationDialogIsSavedAndTheListsRequeried()
        {
            Global global = TestDatabase.NewGlobal();
            bool requeried = false;
            global.Syncs.LocationsSync.Subscribe(new VoidDelegate(() => requeried = true));
            string name = TestDatabase.Unique("Depot");
            using (ApexOrgCtls.frmLocation form = new ApexOrgCtls.frmLocation())
            {
                form.Shown += delegate
                {
                    // The indexes follow the order of the form's direct TextBox children: box 0 is
                    // the name read back as ListAs, box 5 the city. Boxes 1 to 4 stay empty.
                    TextBox[] boxes = form.Controls.OfType<TextBox>().ToArray();
                    boxes[0].Text = name;
                    boxes[5].Text = "Duluth";
                    boxes[6].Text = "MN";
                    boxes[7].Text = "55802";
                    boxes[8].Text = "USA";
                    form.Controls.OfType<Button>().Single(b => b.Text == "Save").PerformClick();
                };
                form.ShowDialog(null, global);
            }
            using (SqlConnection connection = TestDatabase.Open())
            {
                LocationX saved = Locations.List(connection).Single(l => l.ListAs == name);
                Locations.Delete(connection, saved.LocationID, NullableInt.Null);
                Assert.Equal("Duluth", saved.City);
            }
            Assert.True(requeried);
        }

        [Fact]
        public void AnAnnualHolidayIsSavedForThePlanTheHolidaysWindowShows()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                int planID = HolidayPlans.Insert(connection, TestDatabase.Unique("Plant"));
                try
                {
                    // The grid is placed on a shown form before Init and Requery, so it runs with
                    // a live window handle.
                    PelreTia.ctlAnnualHolidays annual = new PelreTia.ctlAnnualHolidays();
                    Form form = new Form();
                    form.Controls.Add(annual);
                    form.Show();
                    annual.Init(TestDatabase.ConnectionString);
                    annual.Requery(connection, planID);
                    // DBNull leaves the key to the database. 7 and 4 are read back as Month and
                    // Day.
                    annual.Table.Rows.Add(new object[] { DBNull.Value, "Independence Day", 7, 4m });
                    SqlTransaction transaction = connection.BeginTransaction();
                    // Deletes are written before inserts and updates in the one transaction.
                    // AcceptChanges follows Commit so the pending changes clear only once the rows
                    // are stored.
                    annual.CommitDeletes(transaction);
                    annual.CommitUpdatesInserts(transaction);
                    transaction.Commit();
                    annual.AcceptChanges();

                    HolidayX[] recurring = Holidays.List(connection, planID).Recurring;
                    Assert.Equal("Independence Day", recurring.Single().HolidayText);
                    Assert.Equal(7, recurring.Single().Month);
                    Assert.Equal(4, recurring.Single().Day);
                    // After the commit, the grid row's first column must hold the key the database
                    // assigned, not the DBNull it was added with.
                    Assert.Equal(recurring.Single().HolidayID, (int)annual.Table.Rows[0][0]);
                    form.Close();
                }
                finally
                {
                    // Holidays are removed before the plan they belong to. This runs even when an
                    // assertion has already failed.
                    foreach (HolidayX holiday in Holidays.List(connection, planID).Recurring)
                        Holidays.Delete(connection, holiday.HolidayID);
                    HolidayPlans.Delete(connection, planID);
                }
            }
        }

        // A holiday row added without touching its day is saved on the 1st, the least day the grid allows.
        [Fact]
        public void AnAnnualHolidayAddedWithoutADayIsSavedOnTheFirst()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                int planID = HolidayPlans.Insert(connection, TestDatabase.Unique("Plant"));
                try
                {
                    // No form or window is needed here. Init and Requery alone let the grid save.
                    PelreTia.ctlAnnualHolidays annual = new PelreTia.ctlAnnualHolidays();
                    annual.Init(TestDatabase.ConnectionString);
                    annual.Requery(connection, planID);
                    // NewRow applies the table's column defaults. Only the name is set, so the
                    // saved day comes from those defaults or from the save itself.
                    DataRow row = annual.Table.NewRow();
                    row[1] = "Founders Day";
                    annual.Table.Rows.Add(row);
                    using (SqlTransaction transaction = connection.BeginTransaction())
                    {
                        // Nothing was deleted, so only CommitUpdatesInserts is needed before the
                        // commit.
                        annual.CommitUpdatesInserts(transaction);
                        transaction.Commit();
                    }
                    Assert.Equal(1, Holidays.List(connection, planID).Recurring.Single().Day);
                }
                finally
                {
                    foreach (HolidayX holiday in Holidays.List(connection, planID).Recurring)
                        Holidays.Delete(connection, holiday.HolidayID);
                    HolidayPlans.Delete(connection, planID);
                }
            }
        }
    }
}
