/*
 * Drives company administration end to end through the real forms, controls and business objects,
 * then reads the database back to check what was stored. Each test makes its own rows under
 * TestDatabase.Unique names and removes them in a finally block or straight after reading. Modal
 * dialogs block in ShowDialog, so tests act from a Shown handler or from a WinForms Timer tick
 * that fires inside the dialog's message loop. Answering lets a click raise message boxes while
 * collecting their texts, and Button finds a button by caption anywhere in a control tree. The
 * import tests pass token arrays to ImportEmployeesAsync, and the setup-wizard tests call its
 * private NukeLeave by reflection and clear leave types afterwards.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using QuaroTo;
using WellaRia;
using WelleFen;
using Xunit;

namespace InstantHR.Tests
{
    // Company setup and administration (Company > Set Up Company..., Settings, Departments, Locations, Back Up
    // Database, User Preferences, auditing) and the people grid's custom fields, through the forms, controls and
    // business objects the main window uses, against the SQL Server stand-in and db/.
    public class CompanyJobs
    {
        // Runs show while a timer answers every message box it raises; returns their texts.
        static List<string> Answering(DialogResult answer, Action show)
        {
            // Texts are added in the order the timer finds the boxes and are returned only after
            // show has come back.
            List<string> texts = new List<string>();
            // Message boxes left open before show are not its own.
            HashSet<Form> answered = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            // A WinForms Timer ticks on the UI thread's message loop, so it only fires while show
            // is pumping messages, for example inside a modal message box. If show never pumps, no
            // box is answered and the list stays empty.
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += delegate
                {
                    // Boxes are matched by the type name string. ToArray takes a copy, so the loop
                    // runs over a fixed list of forms.
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm" && f.Visible).ToArray())
                    {
                        // Add returns false for a box already handled. Each box is therefore
                        // recorded and answered once, even when it is still visible on the next
                        // tick because its queued answer has not run yet.
                        if (!answered.Add(form))
                            continue;
                        // The private msgbox_text field is read by reflection. When the form's
                        // type has no such field, the caption in form.Text is recorded instead.
                        FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                        texts.Add(text == null ? form.Text : (string)text.GetValue(form));
                        // Setting DialogResult closes a modal form. BeginInvoke queues this so it
                        // runs after the tick handler returns.
                        form.BeginInvoke((MethodInvoker)delegate { form.DialogResult = answer; });
                    }
                };
                // The timer has to be running before show, because show blocks until its boxes are
                // answered.
                timer.Start();
                show();
            }
            // The using block has already disposed the timer, so any box raised after show returns
            // is left alone.
            return texts;
        }

        /// <summary>
        /// Searches depth-first in Controls order and returns the first Button whose text, with
        /// '&amp;' mnemonic markers stripped, equals text. "&amp;OK" matches "OK". Returns null
        /// when no control in the tree matches.
        /// </summary>
        static Button Button(Control parent, string text)
        {
            foreach (Control control in parent.Controls)
            {
                // A control that is not a matching button is searched recursively, so buttons
                // nested in panels or user controls are found.
                Button found = control is Button && control.Text.Replace("&", "") == text ? (Button)control : Button(control, text);
                if (found != null)
                    return found;
            }
            return null;
        }

        [Fact]
        public void ADunsNumberAnEeoCompanyAndANineDigitEmployerIDAreSavedAsEntered()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                // The company's current IDs are read first so that the finally block can write
                // them back whatever the assertion does.
                CompanyIDs before = CompanyIDs.Select(connection);
                CompanyIDs ids = new CompanyIDs { EmployerID = "123456789", DUNS = "987654321", EEOCompany = "ACME EEO", NAICS = "541511", SIC = "7372" };
                try
                {
                    ids.Update(connection);
                    CompanyIDs saved = CompanyIDs.Select(connection);
                    // Only the employer ID, DUNS and EEO company are compared. NAICS and SIC are
                    // written but not checked.
                    Assert.Equal(new[] { "123456789", "987654321", "ACME EEO" }, new[] { saved.EmployerID, saved.DUNS, saved.EEOCompany });
                }
                finally
                {
                    before.Update(connection);
                }
            }
        }

        // Reports > EEO-1 of a single-establishment company with "Save result for next year's EEO-1 Report" ticked:
        // the totals are saved under the headquarters, where next year's report reads them.
        [Fact]
        public void ASingleEstablishmentEeoReportSavesItsTotalsForNextYear()
        {
            // The "N" format gives 32 hex digits with no hyphens, so each run gets its own folder.
            // It becomes the report's output path and is deleted recursively in finally.
            string root = Path.Combine(Path.GetTempPath(), "ihr-eeo-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(root);
            Global global = TestDatabase.NewGlobal();
            // saved starts at -1, so if no row matches the read-back, the assertion compares
            // against a value no count can equal and fails.
            int employeeID, year = DateTime.Today.Year, saved = -1;
            using (SqlConnection connection = TestDatabase.Open())
            {
                // This employee is picked as both the certifying official and the contact person
                // on the form.
                employeeID = Employees.Insert(connection, "", "Eeo", "", TestDatabase.Unique("Officer"), "", "");
                // Writes a headquarters entry keyed by 0 and true, the same pair the read-back
                // below matches as RaceID and Male, so that row exists before the report saves
                // into it.
                Locations.UpdateLocationRaceEEO(connection, global.CompanySettings.HeadquartersID, 0, true, -1);
            }
            // Holds the text of any exception from the click except a Win32Exception. Null means
            // success, and the text becomes the message of Assert.True.
            string thrown = null;
            try
            {
                // ShowDialog blocks, so the timer does the work. Ticks do nothing until the form
                // is visible, and the first visible tick stops the timer so the steps run once.
                using (PelreTia.frmCompanyEEO form = new PelreTia.frmCompanyEEO())
                using (Timer timer = new Timer { Interval = 250 })
                {
                    timer.Tick += delegate
                    {
                        if (!form.Visible)
                            return;
                        timer.Stop();
                        // Find searches the whole tree by control name. Single throws if either
                        // picker is missing or appears twice.
                        foreach (string picker in new[] { "ctlCertifyingOfficial", "ctlContactPerson" })
                            ((SelriVel.ctlSelectPerson)form.Controls.Find(picker, true).Single()).SelectedInt = employeeID;
                        // The report period runs from the first of July to the end of September of
                        // the current year. ListEmployeeCountEEO below uses the same dates, so the
                        // expected counts cover the same span.
                        TestDatabase.Find<PrisaTia.ctlAxPeriod>(form).Start = new NullableDate(new DateTime(year, 7, 1));
                        TestDatabase.Find<PrisaTia.ctlAxPeriod>(form).Stop = new NullableDate(new DateTime(year, 9, 30));
                        TestDatabase.Find<PrisaTia.ctlBrowseFileDialog>(form).Path = root;
                        ((CheckBox)form.Controls.Find("chkSaveResult", true).Single()).Checked = true;
                        // The click is queued so that it runs from the message loop after the tick
                        // handler has finished, with the timer already stopped.
                        form.BeginInvoke((MethodInvoker)delegate
                        {
                            // Mono opens no .txt through a shell association; by then the report and its totals are saved.
                            try { Button(form, "Report...").PerformClick(); }
                            catch (Exception e) { thrown = e is System.ComponentModel.Win32Exception ? null : e.ToString(); }
                            // Closing the form ends ShowDialog, so the test continues with the
                            // assertions.
                            form.Close();
                        });
                    };
                    timer.Start();
                    form.ShowDialog(null, global);
                }
                Assert.True(thrown == null, thrown);
                using (SqlConnection connection = TestDatabase.Open())
                {
                    // The expected counts are computed separately from the form, over the same
                    // period.
                    DataTable counts = Employees.ListEmployeeCountEEO(connection, new DateTime(year, 7, 1), new DateTime(year, 9, 30), NullableInt.Null);
                    using (IDataReader reader = Locations.ListLocationRaceEEOAsReader(connection, global.CompanySettings.HeadquartersID))
                        while (reader.Read())
                            if (Convert.ToInt32(reader["RaceID"]) == 0 && Convert.ToBoolean(reader["Male"]))
                                saved = Convert.ToInt32(reader["Previous Count"]);
                    // Takes the "0.M" column of the second-to-last row, index Rows.Count - 2, so
                    // with 5 rows this is row 3. The column name pairs with the RaceID 0 and Male
                    // filter used on the read-back.
                    Assert.Equal((int)counts.Rows[counts.Rows.Count - 2]["0.M"], saved);
                }
            }
            finally
            {
                // Runs even when an assertion failed: the report folder and the employee are
                // removed, the employee through a fresh connection.
                Directory.Delete(root, true);
                using (SqlConnection connection = TestDatabase.Open())
                    Employees.Delete(connection, employeeID);
            }
        }

        [Fact]
        public void DeleteInTheDepartmentsWindowAsksAndRemovesTheDepartment()
        {
            Global global = TestDatabase.NewGlobal();
            // The unique name lets the test find its row among any other departments. Column 1 of
            // the grid's table is compared with it.
            string name = TestDatabase.Unique("Closing");
            using (SqlConnection connection = TestDatabase.Open())
                new Department { DepartmentText = name }.Insert(connection);
            List<string> questions = null;
            using (ApexOrgCtls.frmDepartments form = new ApexOrgCtls.frmDepartments())
            {
                // Shown fires once the dialog is displayed and its loop is running, so Answering's
                // timer can tick inside the confirmation box's own loop.
                form.Shown += delegate
                {
                    ApexOrgCtls.ctlDepartments grid = form.Controls.OfType<ApexOrgCtls.ctlDepartments>().Single();
                    // Setting CurrentRow selects the department that Delete acts on. Single throws
                    // unless the name appears exactly once.
                    grid.CurrentRow = grid.Table.Rows.Cast<DataRow>().Single(r => (string)r[1] == name);
                    // Yes answers the confirmation, and every box the click raises is recorded.
                    questions = Answering(DialogResult.Yes, () => Button(grid, "Delete").PerformClick());
                    // OK ends ShowDialog. The database check afterwards shows whether the delete
                    // was stored.
                    Button(form, "OK").PerformClick();
                };
                form.ShowDialog(null, global);
            }
            using (SqlConnection connection = TestDatabase.Open())
                Assert.DoesNotContain(Departments.List(connection), d => d.DepartmentText == name);
            // Exactly one box is expected: the confirmation, with no error after it.
            Assert.Single(questions);
        }

        [Fact]
        public void TheDeleteKeyOnASelectedDepartmentAsksAndRemovesIt()
        {
            Global global = TestDatabase.NewGlobal();
            string name = TestDatabase.Unique("Closing");
            using (SqlConnection connection = TestDatabase.Open())
                new Department { DepartmentText = name }.Insert(connection);
            List<string> questions = null;
            using (ApexOrgCtls.frmDepartments form = new ApexOrgCtls.frmDepartments())
            {
                form.Shown += delegate
                {
                    ApexOrgCtls.ctlDepartments departments = form.Controls.OfType<ApexOrgCtls.ctlDepartments>().Single();
                    departments.CurrentRow = departments.Table.Rows.Cast<DataRow>().Single(r => (string)r[1] == name);
                    // The inner DataGrid is found by its control name anywhere inside the
                    // departments control.
                    DataGrid grid = (DataGrid)departments.Controls.Find("dataGrid1", true).Single();
                    // y lies two pixels below the top of the current row's first cell. The x of 2
                    // used below falls in the row header.
                    int y = grid.GetCellBounds(grid.CurrentRowIndex, 0).Y + 2;
                    // A click on its row header selects the row.
                    GridJobs.Send(grid, 0x201, 1, 2, y);
                    // 0x201 and 0x202 are the Win32 left-button-down and left-button-up messages.
                    GridJobs.Send(grid, 0x202, 0, 2, y);
                    // The key as the message loop hands it to the focused control: the grid's edit box.
                    Control box = grid.Controls.Cast<Control>().Single(c => c.Focused);
                    // 0x100 is the Win32 key-down message; wParam carries the Delete virtual key
                    // and lParam is zero.
                    Message key = Message.Create(box.Handle, 0x100, (IntPtr)Keys.Delete, IntPtr.Zero);
                    // PreProcessControlMessage applies the same key pre-processing the message
                    // loop would, so Delete reaches the grid's handling without a real keystroke.
                    questions = Answering(DialogResult.Yes, () => box.PreProcessControlMessage(ref key));
                    Button(form, "OK").PerformClick();
                };
                form.ShowDialog(null, global);
            }
            using (SqlConnection connection = TestDatabase.Open())
                Assert.DoesNotContain(Departments.List(connection), d => d.DepartmentText == name);
            Assert.Single(questions);
        }

        // Company > Choices > Unions: Delete removes the union from the database and its row from the grid.
        [Fact]
        public void DeleteInTheUnionsWindowRemovesTheUnionAndItsRow()
        {
            string name = TestDatabase.Unique("Local");
            using (SqlConnection connection = TestDatabase.Open())
                new Union { Text = name }.Insert(connection);
            string[] shown = null;
            using (GarriTia.frmUnions form = new GarriTia.frmUnions())
            {
                form.Shown += delegate
                {
                    GarriTia.ctlUnions grid = form.Controls.OfType<GarriTia.ctlUnions>().Single();
                    // Selects the new union's row, found by name in column 1.
                    grid.CurrentRow = grid.Table.Rows.Cast<DataRow>().Single(r => (string)r[1] == name);
                    // The click is not wrapped in Answering, so this path must raise no message
                    // box; a box would block the test with nobody to answer it.
                    Button(grid, "Delete").PerformClick();
                    // An empty filter and sort with CurrentRows lists only rows not marked
                    // Deleted, so a row that is deleted but still in the table is excluded too.
                    shown = grid.Table.Select("", "", DataViewRowState.CurrentRows).Select(r => (string)r[1]).ToArray();
                    Button(form, "OK").PerformClick();
                };
                form.ShowDialog(null, TestDatabase.NewGlobal());
            }
            using (SqlConnection connection = TestDatabase.Open())
                Assert.DoesNotContain(Unions.List(connection), u => u.Text == name);
            // The database check above covers storage; this one covers what the grid still lists.
            Assert.DoesNotContain(name, shown);
        }

        // Company > Choices > Form I-9 Status Choices, for a user with no rights on them: no Add or Delete.
        [Fact]
        public void FormI9StatusChoicesOfferNoAddOrDeleteToAUserWithoutThoseRights()
        {
            // The login name is "user" plus 8 hex digits of a GUID, unique for each run, and the
            // password is derived from it.
            string user = "user" + Guid.NewGuid().ToString("N").Substring(0, 8);
            using (SqlConnection connection = TestDatabase.Open())
            {
                // The new login is dropped in finally, even when an assertion fails.
                Permissions.AddSQLUser(connection, user, "Pw-" + user);
                try
                {
                    // A plain Global on this login's connection string is used rather than
                    // NewGlobal, so the control sees the new user's rights.
                    Global global = new Global();
                    global.SetConnectionString(new SqlConnectionStringBuilder(TestDatabase.ConnectionString) { UserID = user, Password = "Pw-" + user }.ConnectionString, "");
                    using (ApexRecruitmentCtls.ctlI9Statuses statuses = new ApexRecruitmentCtls.ctlI9Statuses())
                    {
                        // The control is only initialised, never shown. Button states are read
                        // straight after Init.
                        statuses.Init(global);
                        Assert.False(Button(statuses, "Add").Enabled);
                        Assert.False(Button(statuses, "Delete").Enabled);
                    }
                }
                finally
                {
                    Permissions.DropSQLUser(connection, user, user);
                }
            }
        }

        // Company > Shifts: OK with a blank shift fails and says so; named, OK saves and the main window is usable again.
        [Fact]
        public void AShiftNamedAfterAFailedSaveIsSavedAndLeavesTheOwnerEnabled()
        {
            Global global = TestDatabase.NewGlobal();
            string name = TestDatabase.Unique("Late");
            List<string> messages = new List<string>();
            // The save's error reaches the handler Program.Main sets.
            System.Threading.ThreadExceptionEventHandler error = (System.Threading.ThreadExceptionEventHandler)Delegate.CreateDelegate(typeof(System.Threading.ThreadExceptionEventHandler),
                typeof(Program).GetMethod("ShowError", BindingFlags.NonPublic | BindingFlags.Static));
            // The handler is Program's private static ShowError, bound by reflection;
            // CreateDelegate throws if its signature does not match ThreadExceptionEventHandler.
            // The event is application-wide, so it is removed in finally.
            Application.ThreadException += error;
            try
            {
                // The owner is shown modelessly to play the main window. A modal dialog disables
                // its owner, and the check after ShowDialog requires it to be enabled again.
                using (Form owner = new Form())
                using (ApexOrgCtls.frmShifts form = new ApexOrgCtls.frmShifts())
                {
                    owner.Show();
                    form.Shown += delegate
                    {
                        ApexOrgCtls.ctlShifts shifts = form.Controls.OfType<ApexOrgCtls.ctlShifts>().Single();
                        // Add creates a new row with the shift left blank.
                        Button(shifts, "Add").PerformClick();
                        // The first OK fails on the blank shift. Its error box is answered with OK
                        // and its text recorded.
                        messages.AddRange(Answering(DialogResult.OK, () => Button(form, "OK").PerformClick()));
                        // The new row is found by its Added state, and column 1 is given the name.
                        shifts.Table.Rows.Cast<DataRow>().Single(r => r.RowState == DataRowState.Added)[1] = name;
                        // The second OK saves and ends the dialog.
                        Button(form, "OK").PerformClick();
                    };
                    form.ShowDialog(owner, global);
                    Assert.True(owner.Enabled, "the main window stayed disabled");
                }
            }
            finally
            {
                Application.ThreadException -= error;
            }
            // Exactly one message is expected: the blank-shift error.
            Assert.Equal(new[] { "The Shift field cannot be left blank. Please enter a valid shift." }, messages);
            using (SqlConnection connection = TestDatabase.Open())
                Shifts.Delete(connection, Shifts.List(connection).Single(s => s.ShiftText == name).ShiftID, NullableInt.Null);
        }

        [Fact]
        public void TheLocationDialogAsksForCityStateZipAndCountryBeforeSaving()
        {
            Global global = TestDatabase.NewGlobal();
            string name = TestDatabase.Unique("Annex");
            List<string> messages = null;
            using (ApexOrgCtls.frmLocation form = new ApexOrgCtls.frmLocation())
            {
                form.Shown += delegate
                {
                    // The TextBoxes directly on the form, in Controls order. Index 0 gets the name
                    // and index 5 the city, while state, zip and country stay empty.
                    TextBox[] boxes = form.Controls.OfType<TextBox>().ToArray();
                    boxes[0].Text = name;
                    boxes[5].Text = "Duluth";
                    // Save is expected to raise the required-fields box, which is answered OK.
                    messages = Answering(DialogResult.OK, () => Button(form, "Save").PerformClick());
                    // Closing the form ends ShowDialog whether or not the save went through.
                    form.Close();
                };
                form.ShowDialog(null, global);
            }
            using (SqlConnection connection = TestDatabase.Open())
                Assert.DoesNotContain(Locations.List(connection), l => l.ListAs == name);
            Assert.Equal(new[] { "City, State\\Region, Zip\\Postal Code and Country are all required." }, messages);
        }

        [Fact]
        public void ThePeopleGridLoadsACustomFieldThatAPersonHasNoValueFor()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                // A text custom field for employees, plus a new person who has no value for it.
                int fieldID = CustomFields.Insert(connection, new CustomField { Field = TestDatabase.Unique("Shirt"), RoleMask = PersonRoleEnum.Employee, TypeID = CustomFieldType.Text });
                int personID = Employees.Insert(connection, "", "Ann", "", TestDatabase.Unique("Grid"), "", "");
                try
                {
                    // The loader gets a batch for just this person and runs synchronously through
                    // Work on this thread.
                    ApexPeopleGridCtls.AsyncQueryDataForPeopleGrid loader = new ApexPeopleGridCtls.AsyncQueryDataForPeopleGrid(TestDatabase.ConnectionString, Batches.Prepare(connection, new int[] { personID }));
                    loader.Work();
                    // A failed load is reported through Exception rather than thrown.
                    Assert.Null(loader.Exception);
                    // The field's position in CustomFields indexes CustomFieldValues, which must
                    // hold a single "" for the one person. FindIndex gives -1 if the field is
                    // missing, and the index then throws.
                    Assert.Equal(new object[] { "" }, loader.CustomFieldValues[Array.FindIndex(loader.CustomFields, f => f.FieldID == fieldID)]);
                }
                finally
                {
                    Employees.Delete(connection, personID);
                    CustomFields.Delete(connection, fieldID);
                }
            }
        }

        [Fact]
        public void ABackupRestoresTheDatabaseItWasMadeFrom()
        {
            string path = Path.Combine(Path.GetTempPath(), "ihr-" + Guid.NewGuid().ToString("N") + ".sql");
            string name = TestDatabase.Unique("Founders");
            using (SqlConnection connection = TestDatabase.Open())
            {
                int holidayID = Holidays.Insert(connection, new Holiday { HolidayText = name, Month = 6, Day = 15, Year = new NullableInt(2031) }, 1);
                try
                {
                    // The holiday is deleted after the backup, so only the restore can bring it
                    // back.
                    TALLETRAUtilities.Backup(connection, path);
                    Holidays.Delete(connection, holidayID);
                    // As osql would: the file is run by the database's own command-line client.
                    // Into the database behind the test connection, whichever slot's it is.
                    ProcessStartInfo restore = new ProcessStartInfo("mariadb", "--no-defaults -h 127.0.0.1 -P "
                        + new SqlCommand("SELECT @@port", connection).ExecuteScalar() + " -u sa -pihr IHR")
                        { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardError = true };
                    // Input and error are redirected. The whole file is written to input, then
                    // input is closed so the client reaches end of input and exits.
                    using (Process client = Process.Start(restore))
                    {
                        client.StandardInput.Write(File.ReadAllText(path));
                        client.StandardInput.Close();
                        // Error output is read to its end before WaitForExit; waiting first could
                        // hang if the client filled the pipe.
                        string errors = client.StandardError.ReadToEnd();
                        client.WaitForExit();
                        // A nonzero exit code fails the test with the client's error text.
                        Assert.True(client.ExitCode == 0, errors);
                    }
                    // The holiday is read back by its old ID, so the restore must bring it back
                    // under the same ID.
                    Assert.Equal(name, Holidays.Select(connection, holidayID).HolidayText);
                }
                finally
                {
                    // Deleted again in any case, together with the backup file.
                    Holidays.Delete(connection, holidayID);
                    File.Delete(path);
                }
            }
        }

        [Fact]
        public void UntickingTheToolbarInUserPreferencesHidesIt()
        {
            // A real main window is initialised with the loaded user settings and shown.
            frmMain main = new frmMain();
            main.Init(TestDatabase.ConnectionString, UserSettings2.Load(), false, "ihr");
            main.Show();
            ToolBar toolbar = TestDatabase.Find<ToolBar>(main);
            MenuItem company = main.Menu.MenuItems.Cast<MenuItem>().Single(i => i.Text.Replace("&", "") == "Company");
            // The menu item opens Preferences modally, so a timer waits for the visible form and
            // then acts once.
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += delegate
                {
                    PelreTia.frmPreferences form = Application.OpenForms.OfType<PelreTia.frmPreferences>().FirstOrDefault(f => f.Visible);
                    if (form == null)
                        return;
                    timer.Stop();
                    // Item 1 of the first CheckedListBox is unticked; the test takes it to be the
                    // toolbar entry.
                    TestDatabase.Find<CheckedListBox>(form).SetItemChecked(1, false);
                    Button(form, "OK").PerformClick();
                };
                timer.Start();
                company.MenuItems.Cast<MenuItem>().Single(i => i.Text.Replace("&", "") == "User Preferences...").PerformClick();
            }
            // Visibility is captured before the window closes.
            bool visible = toolbar.Visible;
            UserSettings settings = main.Global.UserSettings;
            main.Close();
            main.Dispose();
            // The toolbar setting is restored and saved before the assertion, so a failing check
            // does not leave it hidden.
            settings.ToolbarVisible = true;
            settings.Save();
            Assert.False(visible);
        }

        [Fact]
        public void ADigitTypedOverTheMileageRateInCompanySettingsSwitchesApplyOnAndApplySavesIt()
        {
            Global global = TestDatabase.NewGlobal();
            // A fresh UserSettings2 object on this Global.
            global.UserSettings2 = new UserSettings2();
            // The current rate is kept so that finally can restore it.
            decimal before = global.CompanySettings.ExpenseMileageReimbursement;
            // For each value typed, this records Apply's enabled state and then the stored rate,
            // in that order; the expected sequence is true, 12, true, 6.
            List<object> seen = new List<object>();
            try
            {
                using (Timer timer = new Timer { Interval = 100 })
                {
                    timer.Tick += delegate
                    {
                        NorneTo.frmCompany form = Application.OpenForms.OfType<NorneTo.frmCompany>().FirstOrDefault(f => f.Visible);
                        if (form == null)
                            return;
                        timer.Stop();
                        Button apply = Button(form, "Apply");
                        // The text box inside the NumericUpDown on the selected tab, which is the
                        // Currency tab the dialog is opened on.
                        TextBox rate = TestDatabase.Find<TextBox>(TestDatabase.Find<NumericUpDown>(TestDatabase.Find<TabControl>(form).SelectedTab));
                        // 12 typed over the loaded rate and applied; then 6 typed over the 12 and applied.
                        foreach (string typed in new[] { "12", "6" })
                        {
                            rate.Focus();
                            // Focus plus SelectAll makes the typed characters replace the loaded
                            // value rather than append to it.
                            rate.SelectAll();
                            foreach (char key in typed)
                                GridJobs.Send(rate, 0x102, key, 1, 0);
                            // Apply's state is recorded before it is clicked, so typing alone has
                            // to enable it.
                            seen.Add(apply.Enabled);
                            // Focus moves off the rate box before the click, as it would with a
                            // mouse click.
                            apply.Focus();
                            apply.PerformClick();
                            using (SqlConnection connection = TestDatabase.Open())
                                seen.Add(CompanySettings.Select(connection).ExpenseMileageReimbursement);
                        }
                        form.Close();
                    };
                    timer.Start();
                    NorneTo.frmCompany.ShowDialog(null, global, CompanySettingsTabEnum.Currency);
                }
                Assert.Equal(new object[] { true, 12m, true, 6m }, seen);
            }
            finally
            {
                // Puts back the rate read at the start, whatever happened above.
                using (SqlConnection connection = TestDatabase.Open())
                {
                    CompanySettings settings = CompanySettings.Select(connection);
                    settings.ExpenseMileageReimbursement = before;
                    settings.Update(connection);
                }
            }
        }

        /// <summary>
        /// Sets the audit action mask for the Departments object in one committed transaction. None
        /// turns auditing off again.
        /// </summary>
        internal static void Audit(SqlConnection connection, ReadWriteCreateDeleteEnum actions)
        {
            using (SqlTransaction transaction = connection.BeginTransaction())
            {
                new AuditSettingX { ObjectID = (int)PermissionObjectWCDEnum.Departments, ActionMask = actions }.Update(transaction);
                transaction.Commit();
            }
        }

        [Fact]
        public void AnAuditedObjectsChangesAreWrittenToTheAuditLog()
        {
            string name = TestDatabase.Unique("Audited");
            using (SqlConnection connection = TestDatabase.Open())
            {
                // Creates and deletes are audited. The finally block switches auditing off.
                Audit(connection, ReadWriteCreateDeleteEnum.Create | ReadWriteCreateDeleteEnum.Delete);
                try
                {
                    // Insert returns the new ID, which is passed straight to Delete.
                    Departments.Delete(connection, new Department { DepartmentText = name }.Insert(connection), NullableInt.Null);
                    // Called with the All mask and the department's name among its filters, for
                    // today only.
                    DataTable log = AuditLog.ListAsTable(connection, (int)ReadWriteCreateDeleteEnum.All, "", name, DateTime.Today, DateTime.Today, NullableInt.Null, NullableInt.Null, NullableInt.Null, NullableInt.Null);
                    // Exactly two entries are expected, in this order, each made from the row's
                    // Action and Object joined by a space.
                    Assert.Equal(new[] { "Create Departments", "Delete Departments" }, log.Rows.Cast<DataRow>().Select(r => r["Action"] + " " + r["Object"]));
                }
                finally
                {
                    Audit(connection, ReadWriteCreateDeleteEnum.None);
                }
            }
        }

        // Company > Import > Import Employees from CSV File...: cells go to the database as text, read as SQL Server
        // reads dates (month/day/year).
        [Fact]
        public void AnEmployeeFileWithUSDatesImportsEachRowWithItsDates()
        {
            string number = TestDatabase.Unique("E");
            // Each mapping pairs a field with a column index in the token rows.
            PeopleFieldCollection mappings = new PeopleFieldCollection();
            mappings.Add(new PeopleField(PeopleFieldEnum.LastName, 0));
            mappings.Add(new PeopleField(PeopleFieldEnum.EmployeeNumber, 1));
            mappings.Add(new PeopleField(PeopleFieldEnum.DOH, 2));
            mappings.Add(new PeopleField(PeopleFieldEnum.SeniorityBegins, 3));
            // One row of cells. "11/02" must read as month 11, day 2, and "1/5 … 2:30 PM" as month
            // 1, day 5 at 14:30.
            ImportEmployeesAsync importer = new ImportEmployeesAsync { ConnectionString = TestDatabase.ConnectionString, Mappings = mappings,
                Tokens = new[] { new[] { TestDatabase.Unique("Csv"), number, "11/02/2026", "1/5/2027 2:30 PM" } } };
            // Import runs synchronously and records a failure in Exception instead of throwing.
            importer.Import();
            Assert.Null(importer.Exception);
            using (SqlConnection connection = TestDatabase.Open())
            {
                int employeeID = Employees.GetEmployeeIDFromEmployeeNumber(connection, number).ID;
                EmployeeOrgSelect org = Employees.SelectOrg(connection, employeeID);
                // The employee is deleted before the assertions, so a failed check leaves nothing
                // behind.
                Employees.Delete(connection, employeeID);
                // DOH is compared by date only, while SeniorityBegins must keep its time.
                Assert.Equal(new DateTime(2026, 11, 2), org.DOH.Date);
                Assert.Equal(new DateTime(2027, 1, 5, 14, 30, 0), org.SeniorityBegins);
            }
        }

        // The same, with the fields the importer looks up: department, manager (by employee number), current position
        // with its pay and leave plan (by name) are offered for mapping and imported; a later row for the same
        // employee moves that employee's own enrolment to its plan.
        [Fact]
        public void AnEmployeeFileWithDepartmentManagerPositionPayAndLeavePlanImportsThem()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                // Two plans with unique names; the clerk's two rows name different ones.
                LeavePlan[] plans = { new LeavePlan { Plan = TestDatabase.Unique("Import"), Description = "" }, new LeavePlan { Plan = TestDatabase.Unique("Import"), Description = "" } };
                int[] planIDs = plans.Select(p => p.Insert(connection)).ToArray();
                // A person with no plan first, so that the imported people's IDs are not their enrolments' IDs.
                int spare = Employees.Insert(connection, "", "", "", TestDatabase.Unique("Spare"), "", "");
                string boss = TestDatabase.Unique("E"), number = TestDatabase.Unique("E"), department = TestDatabase.Unique("Dept");
                // The i-th label is mapped to column i. Single throws if a label is not among the
                // importable fields, which checks that each one is offered.
                string[] labels = { "Last Name", "Employee Number", "Department", "Manager", "Current Position", "Hourly Pay", "Last Leave Accrual Plan" };
                ListItem[] fields = People.ListImportableFields(connection);
                PeopleFieldCollection mappings = new PeopleFieldCollection();
                for (int i = 0; i < labels.Length; i++)
                    mappings.Add(new PeopleField((PeopleFieldEnum)fields.Single(f => f.Text == labels[i]).Key, i));
                // Row one is the boss. Row two is the clerk, managed by the boss's number, on the
                // first plan. Row three repeats the clerk on the second plan.
                ImportEmployeesAsync importer = new ImportEmployeesAsync { ConnectionString = TestDatabase.ConnectionString, Mappings = mappings,
                    Tokens = new[] { new[] { "Boss", boss, department, "", "", "", plans[0].Plan }, new[] { "Clerk", number, department, boss, "Clerk", "20.50", plans[0].Plan },
                        new[] { "Clerk", number, department, boss, "Clerk", "20.50", plans[1].Plan } } };
                importer.Import();
                Assert.Null(importer.Exception);
                int[] ids = { Employees.GetEmployeeIDFromEmployeeNumber(connection, boss).ID, Employees.GetEmployeeIDFromEmployeeNumber(connection, number).ID };
                EmployeeOrgSelect org = Employees.SelectOrg(connection, ids[1]);
                // Single: the clerk appearing twice must still give only one compensation record.
                EmployeeCompensationSelect pay = EmployeeCompensations.List(connection, ids[1]).Single();
                // Each person's enrolments, reduced to plan IDs, with the boss first.
                int[][] enrolments = ids.Select(id => EmployeeLeavePlans.List(connection, id).Select(e => e.PlanID).ToArray()).ToArray();
                // Cleanup comes before the assertions; the spare person and both plans go as well.
                foreach (int id in new[] { ids[1], ids[0], spare })
                    Employees.Delete(connection, id);
                foreach (int planID in planIDs)
                    LeavePlans.Delete(connection, planID);
                // Department text, a manager ID equal to the boss's ID, job title, base pay 20.50
                // and PeriodID 512 are expected.
                Assert.Equal(new object[] { department, ids[0], "Clerk", 20.50M, 512 }, new object[] { org.Department, org.ManagerID.ID, pay.JobTitle, pay.BasePay, pay.PeriodID });
                // The boss stays on the first plan only; the clerk ends up on the second plan
                // only.
                Assert.Equal(new[] { new[] { planIDs[0] }, new[] { planIDs[1] } }, enrolments);
            }
        }

        // The same, a file with a bad date among good rows: the import stops at it, and the form's Yes to "resume
        // the import after the last bad row?" (Resume) imports the rows after it without the error again.
        [Fact]
        public void AnEmployeeImportResumedPastABadDateImportsTheRestWithoutTheError()
        {
            string[] numbers = { TestDatabase.Unique("E"), TestDatabase.Unique("E"), TestDatabase.Unique("E") };
            PeopleFieldCollection mappings = new PeopleFieldCollection();
            mappings.Add(new PeopleField(PeopleFieldEnum.LastName, 0));
            mappings.Add(new PeopleField(PeopleFieldEnum.EmployeeNumber, 1));
            mappings.Add(new PeopleField(PeopleFieldEnum.DOH, 2));
            ImportEmployeesAsync importer = new ImportEmployeesAsync { ConnectionString = TestDatabase.ConnectionString, Mappings = mappings,
                Tokens = new[] { new[] { numbers[0], numbers[0], "1/2/2026" }, new[] { numbers[1], numbers[1], "13/45/2026" }, new[] { numbers[2], numbers[2], "1/3/2026" } } };
            importer.Import();
            // The first run must stop at the bad row.
            Assert.NotNull(importer.Exception);
            // Resume continues from the row after the bad one.
            importer.Resume();
            using (SqlConnection connection = TestDatabase.Open())
            {
                NullableInt[] ids = numbers.Select(n => Employees.GetEmployeeIDFromEmployeeNumber(connection, n)).ToArray();
                // Any imported people are deleted before the assertions.
                foreach (NullableInt id in ids.Where(i => !i.IsNull))
                    Employees.Delete(connection, id.ID);
                Assert.Null(importer.Exception);
                // Rows one and three must be imported and the bad row skipped, so only the second
                // lookup is null.
                Assert.Equal(new[] { false, true, false }, ids.Select(i => i.IsNull));
            }
        }

        // The same, with "Yes. Delete all employees." and a bad date on a later row: the import is undone, and the
        // employees it deleted with it, and a retry still deletes them.
        [Fact]
        public void AnImportThatDeletesTheEmployeesAndFailsKeepsThem()
        {
            using (SqlConnection connection = TestDatabase.Open())
            using (ObveMex.frmEmployeeImport form = new ObveMex.frmEmployeeImport())
            {
                // This employee exists before the import, which is set to delete all employees.
                int kept = Employees.Insert(connection, "", "", "", TestDatabase.Unique("Kept"), "", "");
                PeopleFieldCollection mappings = new PeopleFieldCollection();
                mappings.Add(new PeopleField(PeopleFieldEnum.LastName, 0));
                mappings.Add(new PeopleField(PeopleFieldEnum.DOH, 1));
                // The form is never shown. Its private global and settings fields are set by
                // reflection before MyImport is called.
                BindingFlags own = BindingFlags.NonPublic | BindingFlags.Instance;
                typeof(ObveMex.frmEmployeeImport).GetField("m_oGlobal", own).SetValue(form, TestDatabase.NewGlobal());
                typeof(ObveMex.frmEmployeeImport).GetField("m_oSettings", own).SetValue(form, new EmployeeImportSettings());
                TestDatabase.Find<PelreTia.ctlImportIntro>(form).DeleteEmployees = true;
                // The first token row is a header, followed by a good row and a row with a bad
                // date.
                TestDatabase.Find<PelreTia.ctlEmployeeImportListLeft>(form).Tokens = new[] { new[] { "Last", "Hired" }, new[] { "Csv", "1/2/2026" }, new[] { "Csv", "13/45/2026" } };
                // MyImport is called with Yes, the mappings, false and null, and every box it
                // raises is answered No.
                Answering(DialogResult.No, () => typeof(ObveMex.frmEmployeeImport).GetMethod("MyImport", own).Invoke(form, new object[] { DialogResult.Yes, mappings, false, null }));
                // The kept employee has to survive, because the deletion was undone with the
                // failed import.
                bool exists = Employees.DoesEmployeeExist(connection, kept);
                if (exists)
                    Employees.Delete(connection, kept);
                Assert.True(exists, "the employees deleted before the failed import are gone");
                // The delete option must still be ticked afterwards.
                Assert.True(TestDatabase.Find<PelreTia.ctlImportIntro>(form).DeleteEmployees, "a retry after the undone import no longer deletes");
            }
        }

        // The same, with a file to save the failed rows to and no header row: the file begins with the bad row.
        [Fact]
        public void AnEmployeeImportSavesTheRowsFromTheBadOneOn()
        {
            string[] numbers = { TestDatabase.Unique("E"), TestDatabase.Unique("E"), TestDatabase.Unique("E") };
            // GetTempFileName creates an empty file, which the importer is given for the failed
            // rows.
            string failed = System.IO.Path.GetTempFileName();
            PeopleFieldCollection mappings = new PeopleFieldCollection();
            mappings.Add(new PeopleField(PeopleFieldEnum.LastName, 0));
            mappings.Add(new PeopleField(PeopleFieldEnum.EmployeeNumber, 1));
            mappings.Add(new PeopleField(PeopleFieldEnum.DOH, 2));
            ImportEmployeesAsync importer = new ImportEmployeesAsync { ConnectionString = TestDatabase.ConnectionString, Mappings = mappings, SaveFailedRecordsTo = failed,
                Tokens = new[] { new[] { numbers[0], numbers[0], "1/2/2026" }, new[] { numbers[1], numbers[1], "13/45/2026" }, new[] { numbers[2], numbers[2], "1/3/2026" } } };
            importer.Import();
            // The file is read and deleted before cleanup and the assertions.
            string[] lines = System.IO.File.ReadAllLines(failed);
            System.IO.File.Delete(failed);
            using (SqlConnection connection = TestDatabase.Open())
                foreach (NullableInt id in numbers.Select(n => Employees.GetEmployeeIDFromEmployeeNumber(connection, n)).Where(i => !i.IsNull))
                    Employees.Delete(connection, id.ID);
            Assert.NotNull(importer.Exception);
            // Two lines are expected, the bad row and the row after it; the good first row is
            // absent. Each cell is quoted and cells are joined with commas, so cells A, A,
            // 13/45/2026 become "A","A","13/45/2026".
            Assert.Equal(new[] { "\"" + numbers[1] + "\",\"" + numbers[1] + "\",\"13/45/2026\"", "\"" + numbers[2] + "\",\"" + numbers[2] + "\",\"1/3/2026\"" }, lines);
        }

        // Company > Set Up Company...: the types of leave the wizard makes (NukeLeave) are paid where it counts them
        // as paid leave, so its common-leave-plan step finds a type for the plans to accrue and is offered; the
        // days of sick leave a year it asks for accrue yearly.
        [Fact]
        public void TheSetupWizardsPaidLeaveTypesArePaidAndItsLeavePlanStepIsOffered()
        {
            Global global = TestDatabase.NewGlobal();
            using (NorneTo.frmCWizard wizard = new NorneTo.frmCWizard())
            using (NorneTo.ctlCWiz5CommonLeavePlans plans = new NorneTo.ctlCWiz5CommonLeavePlans())
            using (SqlConnection connection = TestDatabase.Open())
            {
                // The highest plan ID before the test, or 0 when there are none, since
                // DefaultIfEmpty on ints yields 0. Plans above it belong to this test and are
                // deleted in finally.
                int last = LeavePlans.List(connection).Select(p => p.PlanID).DefaultIfEmpty().Max();
                try
                {
                    // NukeLeave takes a single argument, an object array holding the connection
                    // string and the feature flags.
                    typeof(NorneTo.frmCWizard).GetMethod("NukeLeave", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(wizard,
                        new object[] { new object[] { global.ConnectionString, FeatureXtraEnum.VacationLeave | FeatureXtraEnum.SickLeave | FeatureXtraEnum.STD } });
                    LeaveTypeSelect[] types = LeaveTypes.List(connection);
                    // The paid types must be exactly these, in list order.
                    Assert.Equal(new[] { "Vacation", "Sick Leave", "Other Paid Leave" },
                        types.Where(t => (t.Flags & LeaveTypeFlagEnum.Paid) != 0).Select(t => t.Type));
                    plans.Init(global.ConnectionString);
                    // With the payroll period and 3600, Requery must return true, meaning the step
                    // is offered.
                    Assert.True(plans.Requery(global.CompanySettings.PayrollPeriodID, 3600));
                    // The plans are saved in a transaction on the test connection and committed.
                    SqlTransaction transaction = connection.BeginTransaction();
                    plans.Save(transaction);
                    transaction.Commit();
                    // The Standard Full Time plan made in this run, told apart from older plans by
                    // ID.
                    int full = LeavePlans.List(connection).Single(p => p.PlanID > last && p.Plan == "Standard Full Time").PlanID;
                    // Sick leave in that plan must accrue annually.
                    Assert.Equal("Annually", LeaveRates.GetPeriodForPlanIDTypeID(connection, full, types.Single(t => t.Type == "Sick Leave").TypeID));
                }
                finally
                {
                    // Leave types are cleared and every plan made after last is deleted.
                    LeaveTypes.Nuke(connection);
                    foreach (LeavePlanX plan in LeavePlans.List(connection).Where(p => p.PlanID > last))
                        LeavePlans.Delete(connection, plan.PlanID);
                }
            }
        }

        // Company > Set Up Company..., employees: an employee added with the Unspecified department, division and
        // location is saved without them.
        [Fact]
        public void TheSetupWizardSavesAnEmployeeWithAnUnspecifiedDepartment()
        {
            string last = TestDatabase.Unique("Wizard");
            bool saved = false;
            using (Form host = new Form())
            using (ObveMex.ctlEmployeeSA grid = new ObveMex.ctlEmployeeSA())
            {
                // The grid is hosted on a form so it gets a handle and the Shown event runs.
                host.Controls.Add(grid);
                Global global = TestDatabase.NewGlobal();
                using (SqlConnection connection = TestDatabase.Open())
                    global.LabelHash = People.GetMapsOfFieldIDsToLabels(connection, global.CompanySettings.DivisionLabel);
                grid.Init(global);
                host.Shown += delegate
                {
                    grid.Requery();
                    DataRow row = grid.Table.NewRow();
                    // Column 4 gets the last name, and columns 14 to 16 are set to DBNull for the
                    // Unspecified department, division and location.
                    row[4] = last;
                    row[14] = row[15] = row[16] = DBNull.Value;
                    grid.Table.Rows.Add(row);
                    // Save's result is kept, and closing the host ends ShowDialog.
                    saved = grid.Save();
                    host.Close();
                };
                host.ShowDialog();
            }
            using (SqlConnection connection = TestDatabase.Open())
            {
                // Every employee whose text starts with the unique name is deleted, and exactly
                // one is expected.
                int[] ids = Employees.List(connection, TriState.Null).Where(e => e.Text.StartsWith(last)).Select(e => e.Key).ToArray();
                foreach (int id in ids)
                    Employees.Delete(connection, id);
                Assert.True(saved && ids.Length == 1, "the employee is not saved");
            }
        }

        // Company > Set Up Company..., common leave plans: 10 days a year credited each month of employment is a
        // twelfth of the year, and each Biweekly pay period the period's share of the wizard's 2,080-hour year.
        [Fact]
        public void TheSetupWizardsLeavePlanCreditsEachMonthOfEmploymentAndPayPeriodTheirShareOfTheYear()
        {
            using (PrivaFen.ctlLeavePlanInterview plan = new PrivaFen.ctlLeavePlanInterview())
            {
                // 60*60*40*2 is 288,000 seconds, that is 80 hours, which also equals the 10 days
                // given at 8 hours each.
                plan.Init("an employee", "Employees", true, "Vacation", "Vacation", "", "", (int)PeriodEnum.Biweekly, 60 * 60 * 40 * 2, 10M);
                ComboBox period = (ComboBox)plan.Controls.Find("cboPeriod", true).Single();
                // Index 1 of cboPeriod is the each-month choice and index 2 the each-pay-period
                // choice, as the test uses them.
                period.SelectedIndex = 1;
                // A twelfth of 288,000 seconds is 24,000.
                Assert.Equal(24000, plan.StartSeconds.ID);
                period.SelectedIndex = 2;
                // 2,080 hours over an 80-hour period gives 26 periods, and 288,000 / 26 =
                // 11,076.9, stored as 11,077.
                Assert.Equal(11077, plan.StartSeconds.ID);
            }
        }

        // Company > Set Up Company..., common leave plans "each pay period" with a Monthly payroll: the rate takes the
        // payroll's own period, which the plan window's rate grid names (frmLeaveRateWhen, as ctlLeaveSeniorityVsX inits it).
        [Fact]
        public void TheSetupWizardsEachPayPeriodRateOfAMonthlyPayrollIsNamedInThePlanWindow()
        {
            using (PrivaFen.ctlLeavePlanInterview plan = new PrivaFen.ctlLeavePlanInterview())
            using (PrivaFen.frmLeaveRateWhen when = new PrivaFen.frmLeaveRateWhen())
            using (SqlConnection connection = TestDatabase.Open())
            {
                // 624,000 seconds is 173⅓ hours, a twelfth of 2,080, the hours of a Monthly
                // period.
                plan.Init("an employee", "Employees", true, "Vacation", "Vacation", "", "", (int)PeriodEnum.Monthly, 624000, 10M);
                ((ComboBox)plan.Controls.Find("cboPeriod", true).Single()).SelectedIndex = 2;
                when.Init(connection, false);
                // Period turns the plan's chosen PeriodID into the name the rate grid shows.
                Assert.Equal("Monthly", when.Period(plan.PeriodID));
            }
        }

        // Company > Set Up Company... run a second time, Yes to "…will clear all current leave and attendance records":
        // the clear takes the first run's plans and the people's enrolments in them, so each plan stands once, with rates.
        [Fact]
        public void ASecondSetupWizardRunLeavesEachPlanOnceWithItsRatesAndNoOldEnrolments()
        {
            Global global = TestDatabase.NewGlobal();
            using (SqlConnection connection = TestDatabase.Open())
            {
                int employeeID = Employees.Insert(connection, "", "Ann", "", TestDatabase.Unique("Wizard"), "", "");
                try
                {
                    // Two full runs, each with its own wizard and plan control. NukeLeave clears
                    // leave before plans are requeried and saved.
                    for (int run = 0; run < 2; run++)
                        using (NorneTo.frmCWizard wizard = new NorneTo.frmCWizard())
                        using (NorneTo.ctlCWiz5CommonLeavePlans plans = new NorneTo.ctlCWiz5CommonLeavePlans())
                        {
                            typeof(NorneTo.frmCWizard).GetMethod("NukeLeave", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(wizard,
                                new object[] { new object[] { global.ConnectionString, FeatureXtraEnum.VacationLeave } });
                            plans.Init(global.ConnectionString);
                            plans.Requery(global.CompanySettings.PayrollPeriodID, 3600);
                            SqlTransaction transaction = connection.BeginTransaction();
                            plans.Save(transaction);
                            transaction.Commit();
                            // After the first run only, the employee is enrolled in the newest
                            // plan, which the second run's clear has to remove.
                            if (run == 0)
                                new EmployeeLeavePlan { PlanID = LeavePlans.List(connection).Max(p => p.PlanID), Start = DateTime.Today }.Insert(connection, employeeID);
                        }
                    // Single: after two runs the plan must exist exactly once.
                    LeavePlanX full = LeavePlans.List(connection).Single(p => p.Plan == "Standard Full Time");
                    // The plan must still have vacation rates after the second run.
                    Assert.NotEmpty(LeaveRates.List(connection, full.PlanID, LeaveTypes.List(connection).Single(t => t.Type == "Vacation").TypeID));
                    Assert.Empty(EmployeeLeavePlans.List(connection, employeeID));
                }
                finally
                {
                    // Leave types are cleared and the employee is removed even when an assertion
                    // failed.
                    LeaveTypes.Nuke(connection);
                    Employees.Delete(connection, employeeID);
                }
            }
        }
    }
}
