/*
 * Drives the person window, and the modal dialogs reached from it, through their real controls,
 * then checks what shows on screen and what reaches the database. ShowDialog blocks the test until
 * the dialog closes, so WhileModal runs a 200 ms timer that catches each new modal form and posts
 * a handler to it. WithPersonWindow opens a fresh main window with one new employee loaded in a
 * person window. Pick, MessageText and Stacked use reflection, and X11 for Stacked, to act as a
 * user would or to read hidden state. Each test inserts its own rows and removes them in finally
 * or after reading them back.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using QuaroTo;
using WellaRia;
using Xunit;

namespace InstantHR.Tests
{
    // Jobs of the person window and the dialogs it opens, run as a user runs them from the main window.
    public class PersonWindowJobs
    {
        // Runs start while a timer hands each modal window that opens to answer, which closes it or
        // acts in it; returns the windows' types, and what start threw.
        static List<string> WhileModal(Action start, Action<Form> answer)
        {
            // Collects, in order, the full type names of the modal forms met, plus the message of
            // anything start threw.
            List<string> seen = new List<string>();
            // Takes a snapshot of the forms already open, so only forms opened while start runs
            // count as new, nested ones included.
            HashSet<Form> before = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            using (Timer timer = new Timer { Interval = 200 })
            {
                // Timer ticks are handled on the UI thread inside the message loop that ShowDialog
                // runs, so this handler can act while start is still blocked in it.
                timer.Tick += delegate
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                        if (!before.Contains(form) && form.Modal && form.Visible)
                        {
                            // Adding the form to before marks it as handled, so a dialog that
                            // stays open over several ticks is answered only once.
                            before.Add(form);
                            seen.Add(form.GetType().FullName);
                            // BeginInvoke runs answer from a later message rather than inside the
                            // Tick handler, so answer may open nested modal dialogs, which later
                            // ticks then catch.
                            form.BeginInvoke((MethodInvoker)delegate { answer(form); });
                        }
                };
                timer.Start();
                // An exception from start is stored as a "threw " entry instead of escaping, so
                // the tests assert on it through seen.
                try { start(); }
                catch (Exception e) { seen.Add("threw " + e.Message); }
                // One more second of pumping lets queued answers and closing forms finish before
                // the timer is disposed.
                TestDatabase.Pump(1);
            }
            return seen;
        }

        // Opens a new employee in the person window of a fresh main window, and runs job in it.
        static void WithPersonWindow(Action<frmMain, frmPerson> job)
        {
            string last = TestDatabase.Unique("Window");
            int employeeID;
            // The employee is inserted before anything can fail, so the finally block always has
            // an ID to delete.
            using (SqlConnection connection = TestDatabase.Open())
                employeeID = Employees.Insert(connection, "", "Lee", "", last, "", "");
            frmMain main = new frmMain();
            try
            {
                main.Init(TestDatabase.ConnectionString, UserSettings2.Load(), false, "ihr");
                main.Show();
                main.OpenPerson(employeeID);
                frmPerson person = null;
                // Polls in 0.1-second pumps for up to 60 seconds until the first frmPerson child
                // is titled "Lee " plus the last name. If the deadline passes first, job gets
                // person as it stands, possibly null.
                for (DateTime giveUp = DateTime.Now.AddSeconds(60); (person == null || person.Text != "Lee " + last) && DateTime.Now < giveUp; TestDatabase.Pump(0.1))
                    person = main.MdiChildren.OfType<frmPerson>().FirstOrDefault();
                job(main, person);
                // This is reached only when job returns normally; after an exception, the person
                // window is left to close with the main window.
                person.Close();
            }
            finally
            {
                main.Close();
                main.Dispose();
                // Pumps for 0.3 seconds so the close messages run before the employee row is
                // deleted.
                TestDatabase.Pump(0.3);
                using (SqlConnection connection = TestDatabase.Open())
                    Employees.Delete(connection, employeeID);
            }
        }

        // Where the user may not read the employee's organisation, the box in the hire date's place says so and holds
        // no date.
        [Fact]
        public void TheHireDateStaysHiddenFromAUserWhoMayNotReadIt()
        {
            // The control is built alone, with no window or database. Permission None is set
            // before the date, and the single TextBox must then show the refusal text instead of
            // the date.
            using (ObveMex.ctlDOH doh = new ObveMex.ctlDOH())
            {
                doh.SetPermission(WelleFen.ReadWriteEnum.None);
                doh.SetDate(new WelleFen.NullableDate(new DateTime(2001, 2, 3)));
                Assert.Equal("Permission Denied", doh.Controls.OfType<TextBox>().Single().Text);
            }
        }

        [Fact]
        public void TheLowerTerminateButtonOpensTheTerminationWindow()
        {
            WithPersonWindow(delegate(frmMain main, frmPerson person)
            {
                // Searches the whole tree for the lower status-button row, then takes its one
                // Terminate... button; the ampersand is stripped because it only marks the
                // mnemonic.
                Control lower = person.Controls.Find("ctlStatusButtons2", true).Single();
                Button terminate = lower.Controls.OfType<Button>().Single(b => b.Text.Replace("&", "") == "Terminate...");
                // The click runs inside WhileModal, so the termination dialog it opens is recorded
                // and closed at once instead of blocking the test.
                List<string> seen = WhileModal(delegate { terminate.PerformClick(); TestDatabase.Pump(1); }, form => form.Close());
                Assert.Contains("ObveMex.frmFire", seen);
            });
        }

        // The Other tab's Add Note... and the Equipment tab's Check Out... lie in the main window.
        [Fact]
        public void TheNotesAndEquipmentButtonsLieInsideTheMainWindow()
        {
            WithPersonWindow(delegate(frmMain main, frmPerson person)
            {
                TabControl tabs = (TabControl)person.Controls.Find("tabControl1", true).Single();
                // The person window's parent is the main window's client area.
                Rectangle area = person.Parent.RectangleToScreen(person.Parent.ClientRectangle);
                foreach (string[] tabAndButton in new[] { new[] { "Other", "&Add Note..." }, new[] { "Equipment", "&Check Out..." } })
                {
                    // Each tab is selected and then pumped for a second, so its controls are
                    // created and laid out before their bounds are read.
                    tabs.SelectedTab = tabs.TabPages.Cast<TabPage>().Single(p => p.Text == tabAndButton[0]);
                    TestDatabase.Pump(1);
                    // The tabs name this button either btnEdit or btnAdd, so both names are
                    // searched; exactly one visible button with the exact text must be found.
                    Button add = tabs.SelectedTab.Controls.Find("btnEdit", true).Concat(tabs.SelectedTab.Controls.Find("btnAdd", true))
                        .OfType<Button>().Single(b => b.Text == tabAndButton[1] && b.Visible);
                    Rectangle button = add.RectangleToScreen(add.ClientRectangle);
                    // Only the horizontal span is compared: a button whose left or right edge
                    // passes the client area's edge fails.
                    Assert.True(button.Left >= area.Left && button.Right <= area.Right,
                        tabAndButton[1] + " lies at " + button + ", the main window's client area at " + area);
                }
            });
        }

        /// <summary>
        /// The licences dialog must refuse OK on a new row whose licence box holds text that is not
        /// in its list. It shows exactly one Save Failed message and stays open.
        /// </summary>
        [Fact]
        public void LicensingRefusesALicenceNotPickedAndStaysOpen()
        {
            string last = TestDatabase.Unique("Licence");
            int employeeID;
            using (SqlConnection connection = TestDatabase.Open())
                employeeID = Employees.Insert(connection, "", "Ada", "", last, "", "");
            bool stayedOpen = false;
            List<string> messages = new List<string>();
            try
            {
                using (GarriTia.frmPersonLicenses licenses = new GarriTia.frmPersonLicenses())
                {
                    // The handler sees both the licences dialog and any message box it opens. A
                    // message box is recorded by title and closed; the dialog itself is driven.
                    List<string> seen = WhileModal(delegate { licenses.ShowDialog(null, TestDatabase.NewGlobal(), employeeID); }, delegate(Form form)
                    {
                        if (form != licenses)
                        {
                            messages.Add(form.Text);
                            form.Close();
                            return;
                        }
                        // Add a row and leave its licence unpicked, then OK.
                        form.Controls.Find("btnAdd", true).OfType<Button>().Single().PerformClick();
                        TestDatabase.Pump(0.5);
                        // The box shows a licence that is not in the list, whatever licences the list holds.
                        ComboBox box = TestDatabase.Find<ComboBox>(form.Controls.Find("ctlLicenses", true).Single());
                        // When Find yields no combo, the licence of the new row is left unpicked,
                        // which must be refused the same way.
                        if (box != null)
                            box.Text = TestDatabase.Unique("Not listed");
                        ((Button)form.AcceptButton).PerformClick();
                        // Pumps 1.5 seconds after OK; a dialog still visible then has refused to
                        // close.
                        TestDatabase.Pump(1.5);
                        stayedOpen = form.Visible;
                        // The added row is deleted and the grid's changes rejected, so nothing of
                        // the refused row is left when the dialog is closed.
                        form.Controls.Find("btnDelete", true).OfType<Button>().Single().PerformClick();
                        ((PrisaTia.ctlAxGrid)form.Controls.Find("ctlLicenses", true).Single()).RejectChanges();
                        form.Close();
                    });
                    Assert.DoesNotContain(seen, s => s.StartsWith("threw"));
                }
            }
            finally
            {
                using (SqlConnection connection = TestDatabase.Open())
                    Employees.Delete(connection, employeeID);
            }
            // These are asserted after the cleanup, so the employee is deleted even when they
            // fail.
            Assert.True(stayedOpen, "the dialog closed on a licence that was not picked");
            Assert.Equal(new[] { "Save Failed" }, messages);
        }

        // Add, then Delete at once: the new row goes, and the saved certification above it stays.
        [Fact]
        public void DeleteAfterAddDropsOnlyTheNewCertification()
        {
            int employeeID, certificationID;
            using (SqlConnection connection = TestDatabase.Open())
            {
                employeeID = Employees.Insert(connection, "", "Cal", "", TestDatabase.Unique("Certified"), "", "");
                certificationID = Certifications.Insert(connection, TestDatabase.Unique("CPR"));
                // The saved certification exists before the dialog opens, so the grid starts with
                // it and Add puts the new row below it.
                new PersonXCertification { CertificationID = certificationID, Completed = DateTime.Today, Comments = "",
                    Renewed = WelleFen.NullableDate.Null, Expires = WelleFen.NullableDate.Null }.Insert(connection, employeeID);
            }
            try
            {
                // The dialog must be the only modal form seen, so no message box may appear during
                // Add, Delete and OK.
                using (GarriTia.frmPersonCertifications certifications = new GarriTia.frmPersonCertifications())
                    Assert.Equal(new[] { "GarriTia.frmPersonCertifications" }, WhileModal(delegate { certifications.ShowDialog(null, TestDatabase.NewGlobal(), employeeID); }, delegate(Form form)
                    {
                        form.Controls.Find("btnAdd", true).OfType<Button>().Single().PerformClick();
                        TestDatabase.Pump(0.3);
                        // A click on Delete takes the focus first.
                        Button delete = form.Controls.Find("btnDelete", true).OfType<Button>().Single();
                        // Focus goes to Delete before the click, as it would with a mouse, so the
                        // grid has lost focus while the new row is current.
                        delete.Focus();
                        delete.PerformClick();
                        ((Button)form.AcceptButton).PerformClick();
                    }));
                // Read back after the dialog closed: exactly one row must remain, the
                // certification saved before.
                using (SqlConnection connection = TestDatabase.Open())
                    Assert.Equal(new[] { certificationID }, PersonXCertifications.List(connection, employeeID).Select(c => c.CertificationID));
            }
            finally
            {
                using (SqlConnection connection = TestDatabase.Open())
                {
                    Employees.Delete(connection, employeeID);
                    Certifications.Delete(connection, certificationID);
                }
            }
        }

        // Picks text from the list of the combo that the grid shows in its current cell, as a user does.
        static void Pick(PrisaTia.ctlAxGrid grid, string text)
        {
            // Only the combo shown for the current cell is visible, so Single finds it; the call
            // fails if none or several are showing.
            ComboBox combo = grid.DataGrid.Controls.OfType<ComboBox>().Single(c => c.Visible);
            // FindStringExact returns -1 when text is not listed, which leaves the combo with no
            // selection.
            combo.SelectedIndex = combo.FindStringExact(text);
            // Setting SelectedIndex in code does not raise SelectionChangeCommitted, which only
            // user actions raise. The protected OnSelectionChangeCommitted is therefore called
            // through reflection so the grid reacts as it would to a user's pick.
            typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(combo, new object[] { EventArgs.Empty });
        }

        static string MessageText(Form box)
        {
            // Reads the body text of a message box from the private instance field msgbox_text of
            // its form's type. If that type has no such field, GetField returns null and the call
            // throws.
            return (string)box.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(box);
        }

        // A successor picked in the new row, with no stage, is refused when the user moves on to Stages...:
        // asked whether to correct it, No drops the row and the focus reaches the button.
        [Fact]
        public void ASuccessorWithoutAStageIsDroppedOnNoAndTheFocusMovesOn()
        {
            string last = TestDatabase.Unique("Successor");
            int employeeID, successorID;
            using (SqlConnection connection = TestDatabase.Open())
            {
                employeeID = Employees.Insert(connection, "", "Sam", "", TestDatabase.Unique("Succeeded"), "", "");
                successorID = Employees.Insert(connection, "", "Kim", "", last, "", "");
            }
            List<string> asked = new List<string>();
            bool focusMoved = false;
            int rowsLeft = -1;
            try
            {
                using (ObveMex.frmSuccession succession = new ObveMex.frmSuccession())
                {
                    // Any form other than the dialog is the question the grid asks. Its text is
                    // recorded and its DialogResult set to No, which closes that modal box.
                    List<string> seen = WhileModal(delegate { succession.ShowDialog(null, TestDatabase.NewGlobal(), employeeID); }, delegate(Form form)
                    {
                        if (form != succession)
                        {
                            asked.Add(MessageText(form));
                            form.DialogResult = DialogResult.No;
                            return;
                        }
                        ObveMex.ctlEmployeeSuccessor grid = (ObveMex.ctlEmployeeSuccessor)form.Controls.Find("ctlSuccessors", true).Single();
                        // The grid takes the focus and is pumped for 0.3 seconds, so a current
                        // cell with its combo is showing before Pick.
                        grid.DataGrid.Focus();
                        TestDatabase.Pump(0.3);
                        // The combo lists employees as last name, a comma and a space, then first
                        // name.
                        Pick(grid, last + ", Kim");
                        Button stages = (Button)grid.Controls.Find("btnStages", true).Single();
                        // Moving the focus out of the grid to Stages is what the question is asked
                        // on.
                        stages.Focus();
                        TestDatabase.Pump(1);
                        // Read after a second of pumping: Focused is true only if the grid let the
                        // focus go after the No.
                        focusMoved = stages.Focused;
                        // Zero means the refused row is gone; the employee had no successors
                        // before, so no other row can remain.
                        rowsLeft = grid.Table.Rows.Count;
                        form.Close();
                    });
                    Assert.DoesNotContain(seen, s => s.StartsWith("threw"));
                }
            }
            finally
            {
                using (SqlConnection connection = TestDatabase.Open())
                {
                    Employees.Delete(connection, employeeID);
                    Employees.Delete(connection, successorID);
                }
            }
            Assert.Equal(new[] { "You must select a Stage. Do you wish to correct the value?" }, asked);
            Assert.True(focusMoved, "the focus stayed in the grid");
            Assert.Equal(0, rowsLeft);
        }

        // Personal tab: 3 typed over the 0 the Dependants box shows, and Save stores 3 and keeps the military branch stored (Navy).
        [Fact]
        public void DependantsTypedOverTheNumberShownAreSaved()
        {
            object dependants = null, branch = null;
            WithPersonWindow(delegate(frmMain main, frmPerson person)
            {
                using (SqlConnection connection = TestDatabase.Open())
                using (SqlCommand command = new SqlCommand("UPDATE PersonX SET MilitaryBranchID = 2 WHERE PersonID = @p", connection))
                {
                    // The stored branch is changed behind the window, and Requery reloads it, so
                    // the window holds the stored branch before anything is typed.
                    command.Parameters.AddWithValue("@p", person.PersonID);
                    command.ExecuteNonQuery();
                }
                person.Requery(false);
                TabControl tabs = (TabControl)person.Controls.Find("tabControl1", true).Single();
                tabs.SelectedTab = tabs.TabPages.Cast<TabPage>().Single(p => p.Text == "Personal");
                TestDatabase.Pump(1);
                // The keys go to the text box that TestDatabase.Find locates inside the number box
                // of ctlPersonal1.
                TextBox box = TestDatabase.Find<TextBox>(TestDatabase.Find<NumericUpDown>(person.Controls.Find("ctlPersonal1", true).Single()));
                box.Focus();
                // SelectAll makes the 3 replace the 0 shown, instead of giving 30 or 03.
                box.SelectAll();
                // The key is sent as a message straight to the box, so it passes through the box's
                // own key handling as a keystroke would.
                GridJobs.Send(box, 0x102, '3', 1, 0);
                Button save = person.Controls.Find("btnSave", true).OfType<Button>().Single();
                // Save takes the focus first, as with a mouse click, so the number box leaves
                // editing before the save runs.
                save.Focus();
                save.PerformClick();
                TestDatabase.Pump(1);
                using (SqlConnection connection = TestDatabase.Open())
                using (SqlCommand command = new SqlCommand("SELECT Dependents, MilitaryBranchID FROM PersonX WHERE PersonID = @p", connection))
                {
                    command.Parameters.AddWithValue("@p", person.PersonID);
                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        // Read inside the job while the window is open; the assertions run after
                        // WithPersonWindow has cleaned up.
                        reader.Read();
                        dependants = reader[0];
                        branch = reader[1];
                    }
                }
            });
            // 3 and 2 are compared with boxed ints through object equality, so the columns must
            // come back as int values, not as another numeric type.
            Assert.Equal(3, dependants);
            Assert.Equal(2, branch);
        }

        // Refresh after the employee was made inactive elsewhere: Active shows unchecked and Save stays off.
        [Fact]
        public void RefreshShowsTheActiveFlagChangedElsewhereWithoutAnEdit()
        {
            // Both start true, so if the job never reaches its reads, both assertions fail.
            bool active = true, dirty = true;
            WithPersonWindow(delegate(frmMain main, frmPerson person)
            {
                using (SqlConnection connection = TestDatabase.Open())
                    People.PersonUpdateField(connection, person.PersonID, PeopleFieldEnum.Active, false);
                person.Controls.Find("btnRefresh", true).OfType<Button>().Single().PerformClick();
                TestDatabase.Pump(1);
                active = person.Controls.Find("chkActiveEmployee", true).OfType<CheckBox>().Single().Checked;
                // Dirty is read before anything else touches the window; true means the refresh
                // alone marked the record as edited.
                dirty = person.Dirty;
                // Saved, so that closing asks nothing.
                if (dirty) person.Controls.Find("btnSave", true).OfType<Button>().Single().PerformClick();
            });
            Assert.False(active);
            Assert.False(dirty, "Save is on after a refresh with no edit");
        }

        // A number box: in the program Program.Main starts, 3 typed over the Dependants box's 0, then the Up key,
        // and Save stores 4.
        [Fact]
        public void TheUpKeyRightAfterTypingStepsFromTheNumberTyped()
        {
            StartExitJobs.LogonSettings();
            string last = TestDatabase.Unique("Spin");
            int employeeID, step = 0;
            using (SqlConnection connection = TestDatabase.Open())
                employeeID = Employees.Insert(connection, "", "Lee", "", last, "", "");
            // The handler runs on each timer tick of RunProgram and moves one step per tick. Step
            // 0 opens the person and 1 selects Personal. Step 2 types 3 and presses Up, 3 saves
            // and closes, and 4 ends once no main window is visible.
            StartExitJobs.RunProgram(timer =>
            {
                frmLogon logon = Application.OpenForms.OfType<frmLogon>().FirstOrDefault(f => f.Visible);
                frmMain main = Application.OpenForms.OfType<frmMain>().FirstOrDefault(f => f.Visible);
                frmPerson person = main == null ? null : main.MdiChildren.OfType<frmPerson>().FirstOrDefault(f => f.Text == "Lee " + last);
                // The logon window is answered whenever it shows, before any step. In each else-if
                // below, ++step > 0 is always true and only advances step, so each branch runs on
                // exactly one tick.
                if (logon != null)
                {
                    logon.Controls.OfType<TextBox>().Single(t => t.PasswordChar == '*').Text = "ihr";
                    ((Button)logon.AcceptButton).PerformClick();
                }
                else if (main != null && step == 0 && ++step > 0)
                    main.OpenPerson(employeeID);
                else if (person != null && step == 1 && ++step > 0)
                {
                    TabControl tabs = (TabControl)person.Controls.Find("tabControl1", true).Single();
                    tabs.SelectedTab = tabs.TabPages.Cast<TabPage>().Single(p => p.Text == "Personal");
                }
                else if (person != null && step == 2 && ++step > 0)
                {
                    TextBox box = TestDatabase.Find<TextBox>(TestDatabase.Find<NumericUpDown>(person.Controls.Find("ctlPersonal1", true).Single()));
                    box.Focus();
                    box.SelectAll();
                    // Both messages are posted, not sent, so they are queued in order and reach
                    // the box through the program's own loop, the Up right after the typed 3.
                    GridJobs.Send(box, 0x102, '3', 0, 0, "PostMessage");
                    GridJobs.Send(box, 0x100, (int)Keys.Up, 0, 0, "PostMessage");
                }
                else if (person != null && step == 3 && ++step > 0)
                {
                    person.Controls.Find("btnSave", true).OfType<Button>().Single().PerformClick();
                    person.Close();
                    main.Close();
                }
                else if (main == null && step == 4)
                {
                    // The timer is stopped first so no later tick runs this branch again once the
                    // main window has gone.
                    timer.Stop();
                    throw new OperationCanceledException("closed");
                }
            });
            using (SqlConnection connection = TestDatabase.Open())
            using (SqlCommand command = new SqlCommand("SELECT Dependents FROM PersonX WHERE PersonID = @p", connection))
            {
                command.Parameters.AddWithValue("@p", employeeID);
                // Read first, then the employee deleted, and only then asserted. The typed 3
                // stepped up once by Up gives 4.
                object dependants = command.ExecuteScalar();
                Employees.Delete(connection, employeeID);
                Assert.Equal(4, dependants);
            }
        }

        // A course picked in the new row, then 8 typed into its Hours cell, and OK saves 8.00 hours.
        [Fact]
        public void TrainingHoursTypedIntoTheHoursCellAreSaved()
        {
            string course = TestDatabase.Unique("Course");
            int employeeID, courseID;
            decimal hours;
            using (SqlConnection connection = TestDatabase.Open())
            {
                employeeID = Employees.Insert(connection, "", "Lou", "", TestDatabase.Unique("Trained"), "", "");
                courseID = Trainings.Insert(connection, course);
            }
            try
            {
                using (GarriTia.frmPersonTrainings training = new GarriTia.frmPersonTrainings())
                {
                    List<string> seen = WhileModal(delegate { training.ShowDialog(null, TestDatabase.NewGlobal(), employeeID); }, delegate(Form form)
                    {
                        PrisaTia.ctlAxGrid grid = (PrisaTia.ctlAxGrid)form.Controls.Find("ctlPersonTraining1", true).Single();
                        grid.DataGrid.Focus();
                        TestDatabase.Pump(0.3);
                        // Pick chooses the course in the combo of the new row's current cell.
                        Pick(grid, course);
                        // A click on the Hours cell.
                        Rectangle cell = grid.DataGrid.GetCellBounds(0, 1);
                        GridJobs.Send(grid.DataGrid, 0x201, 1, cell.X + 20, cell.Y + 5);
                        GridJobs.Send(grid.DataGrid, 0x202, 0, cell.X + 20, cell.Y + 5);
                        TestDatabase.Pump(0.3);
                        // The key 8, as it reaches the number box's text.
                        GridJobs.Send(TestDatabase.Find<TextBox>(TestDatabase.Find<NumericUpDown>(grid.DataGrid)), 0x102, '8', 1, 0);
                        // A click on OK takes the focus first.
                        Button ok = form.Controls.Find("btnOK", true).OfType<Button>().Single();
                        ok.Focus();
                        ok.PerformClick();
                    });
                    // The dialog must be the only modal form seen; any message box during these
                    // steps fails the test.
                    Assert.Equal(new[] { "GarriTia.frmPersonTrainings" }, seen);
                }
                using (SqlConnection connection = TestDatabase.Open())
                using (SqlCommand command = new SqlCommand("SELECT Hours FROM PersonXTraining WHERE PersonID = @p", connection))
                {
                    command.Parameters.AddWithValue("@p", employeeID);
                    // Convert.ToDecimal reads the stored value as decimal; 8.00 equals 8m because
                    // decimal equality ignores scale.
                    hours = Convert.ToDecimal(command.ExecuteScalar());
                }
            }
            finally
            {
                using (SqlConnection connection = TestDatabase.Open())
                {
                    Employees.Delete(connection, employeeID);
                    Trainings.Delete(connection, courseID);
                }
            }
            Assert.Equal(8m, hours);
        }

        /// <summary>
        /// Binds XQueryTree of the X11 client library, which gives a window's root and parent and
        /// the children of the window queried, listed from the bottom of the stack to the top.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("libX11")]
        static extern int XQueryTree(IntPtr display, IntPtr window, out IntPtr root, out IntPtr parent, out IntPtr children, out int count);

        // Where X stacks the form's window among its siblings, from the bottom (Mono keeps an order of its own beside it).
        static int Stacked(Form form)
        {
            // Reflects into the WinForms assembly's internal Hwnd type to get, from the form's
            // handle, the X window held in WholeWindow.
            Type hwnd = typeof(Form).Assembly.GetType("System.Windows.Forms.Hwnd");
            IntPtr window = (IntPtr)hwnd.GetProperty("WholeWindow").GetValue(hwnd.GetMethod("ObjectFromHandle").Invoke(null, new object[] { form.Handle }));
            // The X display connection comes from the private static DisplayHandle of the
            // assembly's XplatUIX11 type.
            IntPtr display = (IntPtr)typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUIX11")
                .GetField("DisplayHandle", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
            IntPtr root, parent, children;
            int count;
            // The first query only yields the window's parent. The second lists that parent's
            // children, so the index of the form's window among them is its stacking place, and a
            // higher index lies nearer the front.
            XQueryTree(display, window, out root, out parent, out children, out count);
            XQueryTree(display, parent, out root, out parent, out children, out count);
            // Single throws if the window is not found exactly once among its parent's children.
            return Enumerable.Range(0, count).Single(i => System.Runtime.InteropServices.Marshal.ReadIntPtr(children, i * IntPtr.Size) == window);
        }

        // Opens the people grid over the person window, closes it and opens it again the same way, the person window
        // in front between: the people grid comes to the front.
        static void ReopenedGridComesInFront(Action<frmMain> open)
        {
            WithPersonWindow(delegate(frmMain main, frmPerson person)
            {
                open(main);
                // The people grid is taken as the active MDI child right after the first open.
                Form grid = main.ActiveMdiChild;
                grid.Close();
                person.Activate();
                open(main);
                // The same form object must be visible again after the second open, and stacked
                // above the person window that was activated in between.
                Assert.True(grid.Visible);
                Assert.True(Stacked(grid) > Stacked(person), "the people grid lies under the person window");
            });
        }

        // Employees > Spreadsheets > List / Edit Spreadsheets... > Show Grid with a person window open over the grid closed
        // before: the people grid comes to the front.
        [Fact]
        public void ShowGridBringsTheClosedPeopleGridInFrontOfThePersonWindow()
        {
            // A saved template showing only the family name of active employees gives the
            // Spreadsheets list a row the test can select by its unique name.
            ReportTemplate2 template = new ReportTemplate2 { Template = TestDatabase.Unique("Grid"), Filter = FilterCriteriaEmployees.Active2 };
            template.Fields = new[] { new ReportTemplateField(PeopleFieldEnum.FamilyName) };
            int templateID;
            using (SqlConnection connection = TestDatabase.Open())
                templateID = template.Insert(connection);
            try
            {
                ReopenedGridComesInFront(delegate(frmMain main)
                {
                    MenuItem list = main.Menu.MenuItems.Cast<MenuItem>().Single(i => i.Text == "&Employees").MenuItems.Cast<MenuItem>()
                        .Single(i => i.Text == "&Spreadsheets").MenuItems.Cast<MenuItem>().Single(i => i.Text == "&List / Edit Spreadsheets...");
                    // The list dialog is modal. The handler selects the template's item in its
                    // list view and presses Show Grid there.
                    WhileModal(list.PerformClick, delegate(Form form)
                    {
                        TestDatabase.Find<ListView>(form).Items.Cast<ListViewItem>().Single(i => i.Text == template.Template).Selected = true;
                        form.Controls.Find("btnGrid", true).OfType<Button>().Single().PerformClick();
                    });
                });
            }
            finally
            {
                using (SqlConnection connection = TestDatabase.Open())
                    ReportTemplates2.Delete(connection, templateID);
            }
        }

        // The toolbar's Open People Grid, the same over a person window.
        [Fact]
        public void ToolbarBringsTheClosedPeopleGridInFrontOfThePersonWindow()
        {
            ReopenedGridComesInFront(delegate(frmMain main)
            {
                ToolBar bar = TestDatabase.Find<ToolBar>(main);
                // Raises the toolbar's button-click handler through GridJobs.Call with the button
                // found by its tool tip, instead of clicking it with the mouse.
                GridJobs.Call(bar, "OnButtonClick", new ToolBarButtonClickEventArgs(bar.Buttons.Cast<ToolBarButton>().Single(b => b.ToolTipText == "Open People Grid")));
            });
        }

        /// <summary>
        /// Mail merge of a document against two new employees must write a greeting for each into
        /// the merged file.
        /// </summary>
        [Fact]
        public void MailMergeFillsTheDocumentWithEachEmployee()
        {
            string[] lasts = { TestDatabase.Unique("Merged"), TestDatabase.Unique("Merged") };
            List<int> ids = new List<int>();
            // The folder name has its spaces removed; the whole folder is deleted in finally.
            string folder = Path.Combine(Path.GetTempPath(), TestDatabase.Unique("merge").Replace(" ", ""));
            Directory.CreateDirectory(folder);
            string document = Path.Combine(folder, "Letter.doc"), merged = Path.Combine(folder, "Letter Merged.doc");
            // A plain text document with merge fields for first and last name. Each employee must
            // come out as "Dear Pat", a space, the last name and a comma.
            File.WriteAllText(document, "Dear { MERGEFIELD First_Name } { MERGEFIELD Last_Name },\nWelcome.\n");
            try
            {
                using (SqlConnection connection = TestDatabase.Open())
                    foreach (string last in lasts)
                        ids.Add(Employees.Insert(connection, "", "Pat", "", last, "", ""));
                FilterCriteriaEmployees criteria = new FilterCriteriaEmployees();
                criteria.Employees = ids.ToArray();
                AsyncMailMergeRoster merge = new AsyncMailMergeRoster(document, TestDatabase.ConnectionString, criteria);
                // Work is called directly on this thread. Any failure is kept in Exception rather
                // than thrown, so Exception must be null before SaveAs.
                merge.Work();
                Assert.Null(merge.Exception);
                merge.SaveAs(merged);
                string text = File.ReadAllText(merged);
                foreach (string last in lasts)
                    Assert.Contains("Dear Pat " + last + ",", text);
            }
            finally
            {
                Directory.Delete(folder, true);
                using (SqlConnection connection = TestDatabase.Open())
                    foreach (int id in ids)
                        Employees.Delete(connection, id);
            }
        }
    }
}
