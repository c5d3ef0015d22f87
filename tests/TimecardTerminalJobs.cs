/*
 * Tests that drive the timecard controls and the terminal punch processing against a live test
 * database. Each test inserts its own uniquely named employees, schemas or terminals and removes
 * them in a finally block, so a failed assertion still leaves the database as it was found. The
 * grid tests host a control on a shown form, call Init before Requery, and pump the message loop
 * so the grid finishes laying out before anything is read. The terminal tests write rows directly,
 * run the queued-punch processing and read back what it stored. The settings test puts back the
 * shared terminal defaults it changes.
 */
using System;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PrisaTia;
using QuaroTo;
using WellaRia;
using WelleFen;
using Xunit;

namespace InstantHR.Tests
{
    // A person's timecards: the grid after its schema is edited, and an open timecard that a terminal's punch closes
    // (ZaldeZo, SolnoVio).
    public class TimecardTerminalJobs
    {
        /// <summary>
        /// A schema edit raised as a sync notification must leave every one of the card's column
        /// styles laid out in the grid, not merely added to its collection.
        /// </summary>
        [Fact]
        public void TheOpenTimecardGridShowsTheColumnsASchemaEditAdds()
        {
            using (SqlConnection connection = TestDatabase.Open())
            using (Form form = new Form { Size = new Size(1800, 500) })
            {
                // A unique last name keeps reruns and other tests from colliding on the same
                // employee.
                int employeeID = Employees.Insert(connection, "", "Tia", "", TestDatabase.Unique("Card"), "", "");
                try
                {
                    Global global = TestDatabase.NewGlobal();
                    ZaldeZo.ctlTimeEmployee card = new ZaldeZo.ctlTimeEmployee { Dock = DockStyle.Fill };
                    form.Controls.Add(card);
                    form.Show();
                    // Init runs before Requery and hands the card the global whose Syncs the test
                    // raises later.
                    card.Init(global, SelectPersonOptionEnum.All, NullableInt.Int(employeeID));
                    card.Requery(employeeID);
                    // Lets the message loop run so the grid has loaded before its schema is
                    // changed.
                    TestDatabase.Pump(1);
                    // As the Schemas window's Save tells the open windows: the schema now also shows projects and rates.
                    TimeSchemaX schema = TimeSchemas.Select(connection, card.SchemaID);
                    // The id is set on the loaded object before it is sent, so the notification
                    // names the card's own schema.
                    schema.SchemaID = card.SchemaID;
                    // The compound OR keeps the columns the schema already shows and adds three
                    // more flags.
                    schema.ColumnMask |= TimecardColumnEnum.Project | TimecardColumnEnum.BillingRate | TimecardColumnEnum.PayRate;
                    global.Syncs.TimeSchemaSync.Requery(null, RequeryReasonEnum.ExternalUpdate, schema);
                    TestDatabase.Pump(0.5);
                    // visible_column_count is a non-public DataGrid field read by reflection;
                    // GetField returns null if the runtime's DataGrid has no such field.
                    FieldInfo visible = typeof(DataGrid).GetField("visible_column_count", BindingFlags.NonPublic | BindingFlags.Instance);
                    Assert.Equal(card.ColumnStyles.Count, (int)visible.GetValue(card.DataGrid));
                }
                finally
                {
                    Employees.Delete(connection, employeeID);
                }
            }
        }

        // The person window's Timecards tab, moving on to the next person: the grid takes that person's schema.
        [Fact]
        public void TheTimecardGridTakesTheSchemaOfTheNextEmployee()
        {
            using (SqlConnection connection = TestDatabase.Open())
            using (Form form = new Form { Size = new Size(1800, 500) })
            {
                int first = Employees.Insert(connection, "", "Tia", "", TestDatabase.Unique("Card"), "", "");
                int second = Employees.Insert(connection, "", "Ned", "", TestDatabase.Unique("Card"), "", "");
                // Insert returns the new schema's id, which is used for the assignment, the
                // assertion and the cleanup.
                int schemaID = new TimeSchema { Schema = TestDatabase.Unique("Own"), ColumnMask = TimecardColumnEnum.Project }.Insert(connection);
                try
                {
                    // Only the second employee gets the new schema, so a changed SchemaID can come
                    // only from switching people.
                    using (SqlTransaction transaction = connection.BeginTransaction())
                    {
                        Employees.UpdateTimecardSchemaID(transaction, second, schemaID);
                        transaction.Commit();
                    }
                    ZaldeZo.ctlTimeEmployee card = new ZaldeZo.ctlTimeEmployee { Dock = DockStyle.Fill };
                    form.Controls.Add(card);
                    form.Show();
                    card.Init(TestDatabase.NewGlobal(), SelectPersonOptionEnum.All, NullableInt.Int(first));
                    // Two Requery calls with no second Init mirror moving from one person to the
                    // next on an already initialised tab.
                    card.Requery(first);
                    card.Requery(second);
                    Assert.Equal(schemaID, card.SchemaID);
                }
                finally
                {
                    Employees.Delete(connection, first);
                    Employees.Delete(connection, second);
                    TimeSchemas.Delete(connection, schemaID, NullableInt.Null);
                }
            }
        }

        // Timecards > In / Out Timecards for Week / Payroll...: after a time the column refuses with its message,
        // the grid moves to another cell, and the time typed there is saved.
        [Fact]
        public void AfterABadTimeTheInOutGridTakesAnotherCellAndSavesIt()
        {
            using (SqlConnection connection = TestDatabase.Open())
            using (Form form = new Form { Size = new Size(1800, 500) })
            {
                int employeeID = Employees.Insert(connection, "", "Ida", "", TestDatabase.Unique("InOut"), "", "");
                // DayOfWeek counts Sunday as 0, so on a Wednesday (3) this steps back three days,
                // and on a Sunday it stays on today; Sunday through Sunday plus 6 spans one week.
                DateTime sunday = DateTime.Today.AddDays(-(int)DateTime.Today.DayOfWeek);
                try
                {
                    ZaldeZo.ctlTimeInOut card = new ZaldeZo.ctlTimeInOut { Dock = DockStyle.Fill };
                    form.Controls.Add(card);
                    form.Show();
                    card.Init(TestDatabase.NewGlobal());
                    card.Requery(employeeID, sunday, sunday.AddDays(6));
                    TestDatabase.Pump(1);
                    DataGrid grid = card.DataGrid;
                    GridColumnStylesCollection columns = grid.TableStyles[0].GridColumnStyles;
                    // Looking the column up by its mapping name keeps the test independent of
                    // column order.
                    int in1 = columns.IndexOf(columns["In1"]);
                    // "25:99" has an hour and minute out of range, so the column rejects it on
                    // leaving the cell.
                    GridJobs.Type(grid, 1, in1, "25:99");
                    // Tab, as the user leaves the cell.
                    Assert.Throws<FriendlyException>(() => grid.CurrentCell = new DataGridCell(1, in1 + 1));
                    // A click on the next day's In.
                    grid.CurrentCell = new DataGridCell(2, in1);
                    // The grid must really have moved after the refused edit rather than stay on
                    // the bad cell.
                    Assert.Equal(new DataGridCell(2, in1), grid.CurrentCell);
                    GridJobs.Type(grid, 2, in1, "7:00");
                    // Leaving row 2 commits its typed time before Save reads the rows.
                    grid.CurrentCell = new DataGridCell(3, in1);
                    using (SqlTransaction transaction = connection.BeginTransaction())
                    {
                        // Save writes inside the transaction; without Commit the insert is rolled
                        // back when the transaction is disposed.
                        card.Save(transaction);
                        transaction.Commit();
                    }
                    // The assertion maps row index to day offset: row 2 at 7:00 is Sunday plus two
                    // days and 07:00. Single also proves nothing was saved from row 1.
                    Assert.Equal(sunday.AddDays(2).AddHours(7), EmployeeTimes.List(connection, employeeID, sunday, sunday.AddDays(6)).Single().In);
                }
                finally
                {
                    // The cleanup lists the same week range, so it removes whatever the test
                    // saved.
                    foreach (EmployeeTimeSelect item in EmployeeTimes.List(connection, employeeID, sunday, sunday.AddDays(6)))
                        EmployeeTimes.Delete(connection, item.ItemID);
                    Employees.Delete(connection, employeeID);
                }
            }
        }

        // Timecards > In / Out Timecards for Week / Payroll...: the next and previous employee buttons step through the
        // names as the picker lists them, where a hyphen sorts otherwise than in the database's order.
        [Fact]
        public void TheNextAndPreviousEmployeeButtonsStepToTheNeighbouringNames()
        {
            // A GUID prefix makes both last names unique, so only these two rows share the prefix.
            // Ordinal order puts "-" before "e", so the hyphened name comes first there, yet the
            // assertions expect the picker to list the plain name first.
            string last = "Step" + Guid.NewGuid().ToString("N").Substring(0, 8);
            using (SqlConnection connection = TestDatabase.Open())
            using (Form main = new Form { IsMdiContainer = true })
            {
                int hyphened = Employees.Insert(connection, "", "Ann", "", last + "-Jones", "", "");
                int plain = Employees.Insert(connection, "", "Bo", "", last + "e", "", "");
                try
                {
                    main.Show();
                    Form batch = ZaldeZo.frmLeaveBatch.ShowInOut(main, TestDatabase.NewGlobal());
                    // Find searches all descendants by name, and Single fails unless exactly one
                    // control matches.
                    Control filter = batch.Controls.Find("ctlLeaveBatchFilter1", true).Single();
                    SelriVel.ctlSelectPerson picker = TestDatabase.Find<SelriVel.ctlSelectPerson>(filter);
                    // The empty-bodied loop waits up to 30 seconds for the picker's combo box to
                    // be enabled, pumping every 0.1. If it never becomes enabled, the loop just
                    // ends and the test carries on.
                    for (DateTime giveUp = DateTime.Now.AddSeconds(30); !TestDatabase.Find<ComboBox>(picker).Enabled && DateTime.Now < giveUp; TestDatabase.Pump(0.1)) { }
                    picker.SelectedInt = plain;
                    // Setting SelectedInt in code is followed by invoking the commit method by
                    // name, so the filter reacts as it would to a user's choice.
                    GridJobs.Call(picker, "RaiseSelectionChangeCommitted");
                    TestDatabase.Pump(1);
                    filter.Controls.Find("btnEmployeeNext", true).OfType<Button>().Single().PerformClick();
                    // Next from the plain name lands on the hyphened one, and Previous comes back.
                    Assert.Equal(hyphened, picker.SelectedInt);
                    filter.Controls.Find("btnEmployeePrev", true).OfType<Button>().Single().PerformClick();
                    Assert.Equal(plain, picker.SelectedInt);
                }
                finally
                {
                    Employees.Delete(connection, hyphened);
                    Employees.Delete(connection, plain);
                }
            }
        }

        [Fact]
        public void ATerminalPunchClosesTheTimecardSavedWithOutToBeDetermined()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                // Twelve hex characters of a GUID give an employee number no other row is likely
                // to hold.
                string number = Guid.NewGuid().ToString("N").Substring(0, 12);
                int employeeID = Employees.Insert(connection, "", "Tom", "", TestDatabase.Unique("Punch"), "", "");
                // Next's upper bound is exclusive, so the id lies in 1000 to 59999; the same value
                // serves as terminal id and port.
                int id = new Random().Next(1000, 60000);
                Terminal terminal = new Terminal { TerminalID = id, Port = id, Source = "Door" };
                terminal.ParseIP("127.0.0.1");
                terminal.Insert(connection);
                // Declared before the try so the finally block can delete the timecard.
                int itemID = 0;
                try
                {
                    // The punch names the employee only by number, so the number is written
                    // straight into the Employee row.
                    SqlCommand setNumber = new SqlCommand("UPDATE Employee SET [Employee Number] = @number WHERE EmployeeID = @id", connection);
                    setNumber.Parameters.AddWithValue("@number", number);
                    setNumber.Parameters.AddWithValue("@id", employeeID);
                    setNumber.ExecuteNonQuery();
                    DateTime start = DateTime.Today.AddHours(8);
                    // The grid saves a row whose Out is <To Be Determined> with no seconds.
                    itemID = new EmployeeTime { EmployeeID = employeeID, In = start, Seconds = 0, TypeID = 1 }.Insert(connection);
                    // Saved against this terminal four hours after the timecard's In, at 12:00, as
                    // a queued punch.
                    new TerminalPunch { EmployeeNumber = number, Time = start.AddHours(4), InOutMode = 1 }.Save(connection, terminal.TerminalID);
                    // Processing the queue must close the open row instead of starting a new
                    // timecard.
                    Terminals.ProcessQueuedPunches(connection);
                    SqlCommand select = new SqlCommand("SELECT Seconds, SourceOut FROM EmployeeTime WHERE EmployeeID = @id", connection);
                    select.Parameters.AddWithValue("@id", employeeID);
                    using (SqlDataReader reader = select.ExecuteReader())
                    {
                        Assert.True(reader.Read());
                        // 08:00 to 12:00 is 4 × 3600 = 14400 seconds.
                        Assert.Equal(4 * 3600, reader.GetInt32(0));
                        // SourceOut names the terminal that closed the timecard.
                        Assert.Equal("Terminal " + terminal.TerminalID, reader.GetString(1));
                        Assert.False(reader.Read(), "the punch opened a timecard of its own");
                    }
                }
                finally
                {
                    EmployeeTimes.Delete(connection, itemID);
                    Employees.Delete(connection, employeeID);
                    Terminals.Delete(connection, terminal.TerminalID);
                }
            }
        }
        [Fact]
        public void ANewEmployeeTakesTheTerminalsNewEmployeeDefaults()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                // The terminal settings are shared across the database, so the old flags and mask
                // are kept for restoring.
                TerminalSettingsRO settings = TerminalSettingsRO.Select(connection);
                TerminalUserSyncFlagEnum flags = settings.DefaultSyncFlags;
                int mask = settings.DefaultEnrolledTerminalsMask;
                settings.DefaultSyncFlags = TerminalUserSyncFlagEnum.SynchUser | TerminalUserSyncFlagEnum.EnableUserOnEnrolledTerminals;
                settings.DefaultEnrolledTerminalsMask = 5;
                // The new defaults have to be stored before the employee is inserted.
                settings.Update(connection);
                // Declared before the try so the finally block can delete the employee.
                int employeeID = 0;
                try
                {
                    employeeID = Employees.Insert(connection, "", "Nia", "", TestDatabase.Unique("Sync"), "", "");
                    TerminalEmployeeSelect employee = TerminalEmployees.Select(connection, employeeID);
                    // The expected flags are the values assigned two steps before the Update.
                    Assert.Equal(settings.DefaultSyncFlags, employee.Flags);
                    Assert.Equal(5, employee.EnrolledTerminalsMask);
                }
                finally
                {
                    // The original defaults are written back before the employee is deleted, even
                    // when an assertion fails.
                    settings.DefaultSyncFlags = flags;
                    settings.DefaultEnrolledTerminalsMask = mask;
                    settings.Update(connection);
                    Employees.Delete(connection, employeeID);
                }
            }
        }
    }
}
