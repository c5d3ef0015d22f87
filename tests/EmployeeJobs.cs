/*
 * Drives the employee screens against the test database. Each test inserts its own rows under
 * unique names, works a form or control the way a user would, then checks the database or the
 * control's table, and deletes what it inserted in a finally block. The dialogs are modal, so each
 * user action is placed in a Shown handler, which runs inside the dialog's loop. Values are copied
 * out to locals there, and the asserts read them after the dialog returns. A WinForms timer
 * answers any message box that a save raises, because that box would otherwise block the modal
 * form.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using QuaroTo;
using WellaRia;
using WelleFen;
using Xunit;

namespace InstantHR.Tests
{
    // The Employees menu's jobs: finding people, the people grid, compensation and group changes,
    // through the forms and business objects the main window and the person window use.
    public class EmployeeJobs
    {
        /// <summary>
        /// Looks only at the form's direct child controls, so a button inside a panel or tab page
        /// is not found. Single throws when no button, or more than one, carries the text, which
        /// stops the test at the click instead of letting it do nothing.
        /// </summary>
        static void Click(Form form, string text)
        {
            form.Controls.OfType<Button>().Single(b => b.Text == text).PerformClick();
        }

        // The finders' filter sends the home address; only people living there are found.
        [Fact]
        public void APersonFinderFiltersOnTheHomeAddress()
        {
            // Both people share this unique last name, so the last-name filter alone would return
            // both, and only the city can tell them apart.
            string last = TestDatabase.Unique("Found");
            using (SqlConnection connection = TestDatabase.Open())
            {
                int inTown = Employees.Insert(connection, "", "Ann", "", last, "", "");
                int away = Employees.Insert(connection, "", "Ben", "", last, "", "");
                try
                {
                    // Only Ann gets a home address; Ben keeps none. The update is committed in its
                    // own transaction before the filter queries on the same connection.
                    PersonHome home = new PersonHome();
                    home.City = "Springfield";
                    using (SqlTransaction transaction = connection.BeginTransaction())
                    {
                        home.Update(transaction, inTown);
                        transaction.Commit();
                    }
                    PersonFilter filter = new PersonFilter();
                    filter.LastName = last;
                    filter.City = "Springfield";
                    // Equal on the key sequence requires exactly one result: Ben appearing as
                    // well, or Ann missing, both fail the test.
                    Assert.Equal(new[] { inTown }, filter.List(connection).Select(p => p.Key));
                }
                finally
                {
                    // Both people are deleted whether or not the assert passed, so a rerun does
                    // not find them.
                    Employees.Delete(connection, inTown);
                    Employees.Delete(connection, away);
                }
            }
        }

        // The people grid opens on the active employees, each row with its successors' names.
        [Fact]
        public void ThePeopleGridOpensWithEachEmployeesSuccessors()
        {
            // The IDs are declared outside the using block because the finally block, which opens
            // its own connection, needs them to delete the rows.
            int employeeID, successorID, stageID;
            string successor;
            using (SqlConnection connection = TestDatabase.Open())
            {
                employeeID = Employees.Insert(connection, "", "Gail", "", TestDatabase.Unique("Grid"), "", "");
                successorID = Employees.Insert(connection, "", "Sol", "", TestDatabase.Unique("Next"), "", "");
                stageID = EmployeeSuccessorStages.Insert(connection, TestDatabase.Unique("Ready"));
                // The link makes Sol the successor of Gail at the new stage, so the grid is
                // expected to show Sol in Gail's row.
                EmployeeSuccessors.Insert(connection, new EmployeeSuccessor { EmployeeID = employeeID, SuccessorID = successorID, StageID = stageID });
                // The successor's text is read back in the same form the application lists people
                // in, so the comparison below does not depend on how names are put together.
                successor = People.GetListAsFromPersonID(connection, successorID);
            }
            // The grid's Init is given this MDI container, which is shown before the grid is made.
            Form main = new Form { IsMdiContainer = true };
            try
            {
                main.Show();
                ReportTemplate2 template = new ReportTemplate2();
                // Active2 limits the rows to active employees, and the only field asked for is the
                // family name; the successor cell must appear anyway.
                template.Filter = FilterCriteriaEmployees.Active2;
                template.Fields = new ReportTemplateField[] { new ReportTemplateField(PeopleFieldEnum.FamilyName) };
                frmPeopleGrid grid = new frmPeopleGrid();
                Global global = TestDatabase.NewGlobal();
                // The main window's Init loads the labels and fields the grid's columns take.
                using (SqlConnection connection = global.OpenConnection())
                {
                    global.LabelHash = People.GetMapsOfFieldIDsToLabels(connection, global.CompanySettings.DivisionLabel);
                    global.PeopleGridFields = People.ListReportableFields(connection);
                }
                grid.Init(main, global, null);
                // Requery returns true on success. The rows are then read from the grid control's
                // DataTable, not from the screen.
                Assert.True(grid.Requery(template));
                DataTable rows = TestDatabase.Find<ApexPeopleGridCtls.ctlPeopleGrid>(grid).Table;
                // Every cell of every row is flattened and searched for a PossibleReadOnlyCell
                // that carries Gail's row ID and holds Sol's text. successor.Equals(object) is
                // false for any cell whose value is not that same string.
                Assert.Contains(rows.Rows.Cast<DataRow>().SelectMany(r => r.ItemArray).OfType<PossibleReadOnlyCell>(),
                    c => c.RowID == employeeID && successor.Equals(c.Value));
            }
            finally
            {
                // The window is closed before the rows it displayed are deleted.
                main.Close();
                using (SqlConnection connection = TestDatabase.Open())
                {
                    Employees.Delete(connection, employeeID);
                    Employees.Delete(connection, successorID);
                    EmployeeSuccessorStages.Delete(connection, stageID);
                }
            }
        }

        // "Yes, add one" on the Compensation tab: the dialog saves the entry with the first pay step, and the pay typed
        // after a click in its box.
        [Fact]
        public void CompensationIsAddedFromTheCompensationDialog()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                int employeeID = Employees.Insert(connection, "", "Cy", "", TestDatabase.Unique("Paid"), "", "");
                int positionID = DbPositionsTasks.NewPosition(connection, TestDatabase.Unique("Clerk"), "").Insert(connection);
                // The timer is created here but started only just before OK, so it cannot dismiss
                // anything while the fields are being filled.
                Timer dismiss = new Timer { Interval = 500 };
                // A refused save shows its message; closing it lets the test end.
                dismiss.Tick += delegate
                {
                    // Message boxes are recognised by type name only. ToArray copies the list
                    // before any box is closed. Setting DialogResult on a modal form closes it,
                    // which lets the Click on OK return.
                    foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToArray())
                        open.DialogResult = DialogResult.OK;
                };
                try
                {
                    // ShowDialogForAdd blocks until the form closes, so everything done to the
                    // form happens in its Shown handler.
                    using (ObveMex.frmEmployeeCompensation form = new ObveMex.frmEmployeeCompensation())
                    {
                        form.Shown += delegate
                        {
                            TestDatabase.Find<SelriVel.ctlSelectPosition>(form).SelectedInt = positionID;
                            // A click in the pay box after its number, then 52000 typed.
                            TextBox pay = TestDatabase.Find<TextBox>(TestDatabase.Find<NumericUpDown>(form));
                            // Both the mouse messages are sent at x = Width - 5 and y = 5, inside
                            // the box near its right end. Sending window messages, rather than
                            // setting Text, makes the input go through the box's own input
                            // handling.
                            GridJobs.Send(pay, 0x201, 1, pay.Width - 5, 5);
                            GridJobs.Send(pay, 0x202, 0, pay.Width - 5, 5);
                            // The pause lets the click be handled before the keys arrive.
                            TestDatabase.Pump(0.3);
                            foreach (char key in "52000")
                                GridJobs.Send(pay, 0x102, key, 1, 0);
                            dismiss.Start();
                            Click(form, "OK");
                            // If OK did not save, the form is closed here, so that
                            // ShowDialogForAdd returns and the assert below reports the failure
                            // instead of leaving the test waiting on an open dialog.
                            if (!form.Saved) form.Close();
                        };
                        form.ShowDialogForAdd(null, TestDatabase.NewGlobal(), employeeID, NullableDate.Null);
                        Assert.True(form.Saved, "the compensation was not saved");
                    }
                    // Single also fails if no compensation entry, or more than one, was written
                    // for the employee.
                    Assert.Equal(52000m, EmployeeCompensations.List(connection, employeeID).Single().BasePay);
                }
                finally
                {
                    dismiss.Dispose();
                    Employees.Delete(connection, employeeID);
                    Positions.Delete(connection, positionID, NullableInt.Null);
                }
            }
        }

        // Add... on the Compensation tab of a person with pay starts from the latest entry: its position, pay and
        // period, and as the start event the first that is not a hire, as Record Group Pay Change does: Promotion
        // once it is moved above Raise (Positions > Employment Transition Start Events...).
        [Fact]
        public void AnotherCompensationStartsFromTheLatestEntry()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                int employeeID = Employees.Insert(connection, "", "Di", "", TestDatabase.Unique("Paid"), "", "");
                int positionID = DbPositionsTasks.NewPosition(connection, TestDatabase.Unique("Clerk"), "").Insert(connection);
                // MoveUp here and MoveDown in finally are paired on the same ID. This puts the
                // shared start-event order back after the test, pass or fail.
                EmployeeCompensationEventStarts.MoveUp(connection, 3);
                try
                {
                    // The existing entry is a year old, with an hourly pay of 20 on the new
                    // position and start event 1. The dialog is expected to copy the position, pay
                    // and period from it, but to choose its start event by order rather than copy
                    // event 1.
                    new EmployeeCompensation
                    {
                        PeriodID = (int)PeriodEnum.Hourly, Start = DateTime.Today.AddYears(-1), BasePay = 20M, PositionID = positionID, PayStepID = 1,
                        StartEventID = 1, EmploymentStatusID = EmploymentStatuses.GetFullTimeV25(connection).ID,
                    }.Insert(connection, employeeID);
                    // shown stays null if the form never fires Shown, and the final Equal then
                    // fails.
                    object[] shown = null;
                    using (ObveMex.frmEmployeeCompensation form = new ObveMex.frmEmployeeCompensation())
                    {
                        form.Shown += delegate
                        {
                            // The four values are read as soon as the form is shown, before
                            // anything is touched. The form is then closed without saving.
                            shown = new object[] { TestDatabase.Find<SelriVel.ctlSelectPosition>(form).SelectedInt, TestDatabase.Find<PrisaTia.ctlAxNUD>(form).Value.Decimal,
                                TestDatabase.Find<SelriVel.ctlSelectPeriod>(form).SelectedInt, TestDatabase.Find<SelriVel.ctlSelectECStartEvent>(form).SelectedText };
                            form.Close();
                        };
                        form.ShowDialogForAdd(null, TestDatabase.NewGlobal(), employeeID, NullableDate.Null);
                    }
                    // The pay is compared as a decimal by value, so 20M also matches a value held
                    // as 20.00.
                    Assert.Equal(new object[] { positionID, 20M, (int)PeriodEnum.Hourly, "Promotion" }, shown);
                }
                finally
                {
                    EmployeeCompensationEventStarts.MoveDown(connection, 3);
                    Employees.Delete(connection, employeeID);
                    Positions.Delete(connection, positionID, NullableInt.Null);
                }
            }
        }

        // Employees > Record Group Pay Change... opens on a pay change: the old pay stops and the new one starts with
        // Raise, not with a termination and a hire.
        [Fact]
        public void AGroupPayChangeOpensOnRaiseEvents()
        {
            // No rows are created: the test only reads the default text of the two event boxes as
            // the form opens.
            string[] events = null;
            using (GarriTia.frmGroupRaise form = new GarriTia.frmGroupRaise())
            {
                form.Shown += delegate
                {
                    events = new[] { TestDatabase.Find<SelriVel.ctlSelectECStopEvent>(form).SelectedText,
                        TestDatabase.Find<SelriVel.ctlSelectECStartEvent>(form).SelectedText };
                    form.Close();
                };
                form.ShowDialog(null, TestDatabase.NewGlobal());
            }
            Assert.Equal(new[] { "Raise", "Raise" }, events);
        }

        // Change Manager for Group offers every employee as the new manager, even with no managers yet.
        [Fact]
        public void ChangeManagerForGroupMakesAnEmployeeTheGroupsManager()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                // Neither person is anyone's manager beforehand.
                int managerID = Employees.Insert(connection, "", "Meg", "", TestDatabase.Unique("Boss"), "", "");
                int employeeID = Employees.Insert(connection, "", "Ed", "", TestDatabase.Unique("Staff"), "", "");
                try
                {
                    using (GarriTia.frmGroupManager form = new GarriTia.frmGroupManager())
                    {
                        form.Shown += delegate
                        {
                            TestDatabase.Find<SelriVel.ctlEmployeesList>(form).SetEmployeeIDs(new[] { employeeID });
                            // Single requires exactly one ctlAxCombo among the form's direct
                            // children, and takes it as the manager box.
                            PrisaTia.ctlAxCombo manager = form.Controls.OfType<PrisaTia.ctlAxCombo>().Single();
                            manager.SelectedInt = managerID;
                            // A null SelectedID means that Meg was not offered. In that case the
                            // form is closed without OK, so the assert below fails instead of OK
                            // running with an empty choice.
                            if (manager.SelectedID.IsNull) form.Close();
                            else Click(form, "OK");
                        };
                        form.ShowDialog(null, TestDatabase.NewGlobal());
                    }
                    // The employee's stored manager must now be Meg.
                    Assert.Equal(managerID, Employees.GetManagerID(connection, employeeID).ID);
                }
                finally
                {
                    Employees.Delete(connection, employeeID);
                    Employees.Delete(connection, managerID);
                }
            }
        }
    }
}
