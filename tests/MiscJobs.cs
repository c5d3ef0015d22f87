/*
 * Drives the application's dialogs, list windows and panels as a user would: each test fills
 * controls inside a form's Shown handler, presses its buttons, and then reads the database back to
 * check what was saved or listed. Rows each test needs are inserted first under names from
 * TestDatabase.Unique, so the test can pick out its own row with Single even when other rows
 * exist. Those rows are deleted afterwards, usually in finally blocks, so runs can repeat against
 * the same database. Every form gets a fresh Global from TestDatabase.NewGlobal, and the helpers
 * at the top find controls by type and text and press buttons.
 */
using System;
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
    // Tasks, courses, projects, positions and pay tables, notes, terminals, injuries and occurrences
    // through the forms and controls the main window opens with its Global (ApexActivitiesCtls,
    // ApexCourseCtls, ApexProjectCtls, ApexRecruitmentCtls, ApexInjuryCtls, ApexOccurrenceCtls,
    // SolnoVio, ApexNoteCtls), against the SQL Server stand-in and db/.
    public class MiscJobs
    {
        // The first control of the type (and text, when given) anywhere inside parent.
        static T Find<T>(Control parent, string text = null) where T : Control
        {
            // The search is depth-first. A child that matches is returned at once, and a child
            // that does not match has all its descendants searched before its later siblings are
            // looked at.
            foreach (Control control in parent.Controls)
            {
                T found = control as T;
                // A control of the right type but with the wrong text is still searched inside.
                // This is how Find reaches a TextBox nested within another control, such as the
                // edit box inside a NumericUpDown.
                if (found == null || (text != null && found.Text != text))
                    found = Find<T>(control, text);
                if (found != null)
                    return found;
            }
            // Callers use the result directly, so a control that cannot be found shows up as a
            // NullReferenceException at the call site.
            return null;
        }

        static void Click(Form form, string text)
        {
            // Only the form's direct controls are searched, and Single throws unless exactly one
            // button matches. The text must therefore match exactly, including any mnemonic
            // ampersand, as in "&Save".
            form.Controls.OfType<Button>().Single(b => b.Text == text).PerformClick();
        }

        // Opens an MDI child window the way the main window does and hands back its list.
        static ListView ShowListWindow(Action<Form> show, Form mdiParent)
        {
            // The show action must open exactly one MDI child in mdiParent, because Single throws
            // otherwise; the parent has to start with no children.
            show(mdiParent);
            return Find<ListView>(mdiParent.MdiChildren.Single());
        }

        [Fact]
        public void AMaritalStatusAddedInTheChoicesDialogIsSaved()
        {
            string name = TestDatabase.Unique("Partnered");
            using (ApexRecruitmentCtls.frmMaritalStatuses form = new ApexRecruitmentCtls.frmMaritalStatuses())
            {
                form.Shown += delegate
                {
                    // The row has a DBNull first column, so it is a new entry with no key yet, and
                    // the unique name goes in the second column.
                    Find<PrisaTia.ctlAxGridXList>(form).Table.Rows.Add(new object[] { DBNull.Value, name });
                    // Pressing OK inside Shown closes the modal dialog, so ShowDialog returns and
                    // the code after it runs.
                    Click(form, "OK");
                };
                form.ShowDialog(null, TestDatabase.NewGlobal());
                Assert.True(form.Changed);
            }
            using (SqlConnection connection = TestDatabase.Open())
            {
                // Single fails the test if the new entry was not saved, or was saved more than
                // once. The delete then removes the row the test added.
                IListItem saved = MaritalStatuses.List(connection).Single(i => i.Text == name);
                MaritalStatuses.Delete(connection, saved.Key);
            }
        }

        [Fact]
        public void APayTableRenamedInItsSetUpDialogIsSavedAndThePaySyncTold()
        {
            Global global = TestDatabase.NewGlobal();
            using (SqlConnection connection = TestDatabase.Open())
            {
                // The table is inserted directly so the dialog can be opened for update on a known
                // ID.
                int tableID = PayTables.Insert(connection, TestDatabase.Unique("Hourly"));
                string name = TestDatabase.Unique("Clerical");
                try
                {
                    using (ApexRecruitmentCtls.frmPayTable form = new ApexRecruitmentCtls.frmPayTable())
                    {
                        form.Shown += delegate
                        {
                            form.Controls.OfType<TextBox>().Single().Text = name;
                            Click(form, "OK");
                        };
                        // ShowDialogForUpdate returns true only when the dialog ended through a
                        // saving OK, which the rename relies on.
                        Assert.True(form.ShowDialogForUpdate(null, global, tableID));
                    }
                    Assert.Equal(name, PayTables.Select(connection, tableID).Text);
                }
                finally
                {
                    // The table is removed even when an assertion fails.
                    PayTables.Delete(connection, tableID);
                }
            }
        }

        [Fact]
        public void AProjectClassAddedInTheDialogIsSavedAndReportedChanged()
        {
            string name = TestDatabase.Unique("Capital");
            using (ApexProjectCtls.frmProjectClasses form = new ApexProjectCtls.frmProjectClasses())
            {
                form.Shown += delegate
                {
                    Find<ApexProjectCtls.ctlProjectClasses>(form).Table.Rows.Add(new object[] { DBNull.Value, name });
                    Click(form, "OK");
                };
                Assert.True(form.ShowDialog(null, TestDatabase.NewGlobal()));
            }
            using (SqlConnection connection = TestDatabase.Open())
            {
                IListItem saved = ProjectClasses.List(connection).Single(i => i.Text == name);
                ProjectClasses.Delete(connection, saved.Key);
            }
        }

        [Fact]
        public void ANoteClassAddedFromTheNoteWindowIsSaved()
        {
            string name = TestDatabase.Unique("Grievance");
            using (ApexNoteCtls.frmNoteClasses form = new ApexNoteCtls.frmNoteClasses())
            {
                form.Shown += delegate
                {
                    Find<ApexNoteCtls.ctlNoteClasses>(form).Table.Rows.Add(new object[] { DBNull.Value, name });
                    Click(form, "OK");
                };
                form.ShowDialog(null, TestDatabase.NewGlobal());
            }
            using (SqlConnection connection = TestDatabase.Open())
            {
                IListItem saved = NoteClasses.List(connection).Single(i => i.Text == name);
                NoteClasses.Delete(connection, saved.Key);
            }
        }

        [Fact]
        public void AStandardTaskEnteredInTheDialogIsListedAndTheSyncTold()
        {
            Global global = TestDatabase.NewGlobal();
            bool requeried = false;
            // The flag is set only if the dialog notifies the StandardTasksSync after saving, and
            // the test checks it at the end.
            global.Syncs.StandardTasksSync.Subscribe(new VoidDelegate(() => requeried = true));
            string text = TestDatabase.Unique("Collect the badge");
            using (ApexActivitiesCtls.frmStandardTask form = new ApexActivitiesCtls.frmStandardTask())
            {
                form.Shown += delegate
                {
                    form.Controls.OfType<TextBox>().Single().Text = text;
                    // 7 days, typed over the number the box shows.
                    TextBox days = Find<TextBox>(Find<NumericUpDown>(form));
                    // Selecting the whole value first makes the typed digit replace it instead of
                    // being inserted next to the digits already there.
                    days.SelectAll();
                    // The '7' goes to the inner text box as typed input rather than being set
                    // through the control's Value.
                    GridJobs.Send(days, 0x102, '7', 1, 0);
                    Click(form, "OK");
                };
                Assert.True(form.ShowDialogForInsert(null, global));
            }
            using (SqlConnection connection = TestDatabase.Open())
            {
                StandardTaskSelect saved = StandardTasks.List(connection).Single(t => t.Task == text);
                // The row is deleted before the assertions run, so a failing check still leaves no
                // task behind.
                StandardTasks.Delete(connection, saved.TaskID);
                // No owner is chosen in the dialog, so this checks the owner the dialog assigns
                // when it saves.
                Assert.Equal(StandardTaskOwnerEnum.CurrentUser, saved.Owner);
                Assert.Equal(7, saved.Offset);
            }
            Assert.True(requeried);
        }

        [Fact]
        public void ThePersonTaskPanelListsTheTasksItsFilterAsksFor()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                // One employee serves as both owner and creator, and the filter below narrows the
                // list to that owner.
                int owner = Employees.Insert(connection, "", "Tess", "", TestDatabase.Unique("Owner"), "", "");
                string text = TestDatabase.Unique("Renew the forklift licence");
                int taskID = Tasks.Insert(connection, new Task { OwnerID = owner, CreatorID = owner, Text = text, CreatedDay = DateTime.Today });
                // The occurrence is inserted after the task because it needs the task's new ID.
                new TaskOccurrence { Due = DateTime.Today }.Insert(connection, taskID);
                try
                {
                    TaskFilter filter = new TaskFilter();
                    // With the filter limited to this unique owner, Single can expect exactly one
                    // row whatever other tasks exist.
                    filter.OwnerID = NullableInt.Int(owner);
                    using (ApexActivitiesCtls.ctlTasks tasks = new ApexActivitiesCtls.ctlTasks())
                    {
                        // The panel must be given its Global, columns and filter by Init before
                        // Requery can load anything.
                        tasks.Init(TestDatabase.NewGlobal(), TaskColumnEnum.Due | TaskColumnEnum.Owner, filter, "Tasks");
                        tasks.Requery();
                        // Only the end of the item text is compared with the task text.
                        Assert.EndsWith(text, tasks.Items.Cast<ListViewItem>().Single().Text);
                    }
                }
                finally
                {
                    // The task is deleted before the employee it names as owner and creator.
                    Tasks.Delete(connection, taskID);
                    Employees.Delete(connection, owner);
                }
            }
        }

        [Fact]
        public void TheTerminalSettingsAreSavedWithOK()
        {
            // Select takes no key, so there is a single settings record shared by every test. Its
            // Enable value is stored here and put back in finally.
            bool before;
            using (SqlConnection connection = TestDatabase.Open())
                before = TerminalSettingsRO.Select(connection).Enable;
            try
            {
                // The dialog is made inside the static ShowDialog, so the test acts once it is open.
                using (Timer timer = new Timer { Interval = 200 })
                {
                    // Ticks run on the UI thread while ShowDialog's modal loop is running, so this
                    // polls every 200 ms until the dialog appears.
                    timer.Tick += delegate
                    {
                        Form shown = Application.OpenForms.OfType<SolnoVio.frmTerminals>().SingleOrDefault();
                        if (shown == null)
                            return;
                        // Stopping first keeps a later tick from finding the closing form and
                        // pressing OK again.
                        timer.Stop();
                        CheckBox enable = Find<CheckBox>(shown, "Poll the time clock terminals");
                        // Toggling guarantees a change whichever value was stored; for example,
                        // false before must read back as true.
                        enable.Checked = !enable.Checked;
                        Click(shown, "OK");
                    };
                    timer.Start();
                    // This call blocks until the tick handler's OK closes the dialog, and the
                    // timer is disposed only after that.
                    SolnoVio.frmTerminals.ShowDialog(null, TestDatabase.NewGlobal());
                }
                using (SqlConnection connection = TestDatabase.Open())
                    Assert.Equal(!before, TerminalSettingsRO.Select(connection).Enable);
            }
            finally
            {
                using (SqlConnection connection = TestDatabase.Open())
                {
                    TerminalSettingsRO settings = TerminalSettingsRO.Select(connection);
                    settings.Enable = before;
                    settings.Update(connection);
                }
            }
        }

        // A terminal opened from the Terminals tab to be edited is clean until the user changes it.
        [Fact]
        public void ATerminalEditedInItsDialogOpensCleanAndSaves()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                // Next excludes the upper bound, so the value lies in 1000–59999 and is used as
                // both the terminal ID and its port.
                int id = new Random().Next(1000, 60000);
                Terminal terminal = new Terminal { TerminalID = id, Port = id, Source = "Door" };
                terminal.ParseIP("127.0.0.1");
                terminal.Insert(connection);
                try
                {
                    // The flag starts true, so the assertion below also fails if the Shown handler
                    // never ran.
                    bool openedDirty = true;
                    using (SolnoVio.frmTerminal form = new SolnoVio.frmTerminal())
                    {
                        form.Shown += delegate
                        {
                            Button save = Find<Button>(form, "&Save");
                            // The Save button's enabled state before any edit shows whether the
                            // form treated the freshly loaded terminal as changed.
                            openedDirty = save.Enabled;
                            // The Source text box is found by the value it was loaded with, so
                            // this also checks that the dialog loaded the terminal.
                            Find<TextBox>(form, "Door").Text = "Gate";
                            save.PerformClick();
                        };
                        // ShowDialogForUpdate must report the save made by the Save button.
                        Assert.True(form.ShowDialogForUpdate(null, TestDatabase.NewGlobal(), id));
                    }
                    Assert.False(openedDirty, "Save was enabled before any edit");
                    Assert.Equal("Gate", Terminals.Select(connection, id).Source);
                }
                finally
                {
                    Terminals.Delete(connection, id);
                }
            }
        }

        [Fact]
        public void ACourseEnteredInTheCourseDialogIsSavedWithItsType()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                int typeID = CourseTypes.Insert(connection, TestDatabase.Unique("Safety"));
                string name = TestDatabase.Unique("Ladder safety");
                try
                {
                    using (ApexCourseCtls.frmCourse form = new ApexCourseCtls.frmCourse())
                    {
                        form.Shown += delegate
                        {
                            // The course type is set through its selector, using the type inserted
                            // above.
                            Find<SelriVel.ctlSelectCourseType>(form).SelectedInt = typeID;
                            // The form has several direct text boxes, so the course name box is
                            // picked by its Name.
                            form.Controls.OfType<TextBox>().First(t => t.Name == "txtCourse").Text = name;
                            Click(form, "OK");
                        };
                        Assert.True(form.ShowDialogForInsert(null, TestDatabase.NewGlobal()));
                    }
                    CourseSelect saved = Courses.ListAll(connection).Single(c => c.CourseText == name);
                    // The course is deleted before the assertions and before the type it belongs
                    // to is removed in finally.
                    Courses.Delete(connection, saved.CourseID);
                    Assert.Equal(typeID, saved.TypeID);
                    // Active is never set in the dialog, so this checks the value a newly inserted
                    // course gets.
                    Assert.True(saved.Active);
                }
                finally
                {
                    CourseTypes.Delete(connection, typeID, NullableInt.Null);
                }
            }
        }

        [Fact]
        public void GroupTrainingRecordsTheCourseForEachCheckedEmployee()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                int typeID = CourseTypes.Insert(connection, TestDatabase.Unique("Safety"));
                Course course = new Course { TypeID = typeID, CourseText = TestDatabase.Unique("First aid"), AbbreviatedName = "FA" };
                // The course is made active before it is inserted.
                course.Active = true;
                int courseID = course.Insert(connection);
                string last = TestDatabase.Unique("Trainee");
                int employee = Employees.Insert(connection, "", "Ann", "", last, "", "");
                try
                {
                    using (ApexCourseCtls.frmGroupTraining2 form = new ApexCourseCtls.frmGroupTraining2())
                    {
                        form.Shown += delegate
                        {
                            Find<SelriVel.ctlSelectCourse>(form).SelectedInt = courseID;
                            CheckedListBox employees = Find<CheckedListBox>(form);
                            // The list items are IListItems, so the employee's row is found by
                            // Key. An index of -1 here would make SetItemChecked throw.
                            employees.SetItemChecked(employees.Items.Cast<IListItem>().ToList().FindIndex(i => i.Key == employee), true);
                            Click(form, "Record");
                        };
                        form.ShowDialog(null, TestDatabase.NewGlobal());
                    }
                    EmployeeCourseSelect recorded = EmployeeCourses.Select(connection, employee, courseID);
                    Assert.NotNull(recorded);
                    // Only the date part of LastCompleted is compared with today.
                    Assert.Equal(DateTime.Today, recorded.LastCompleted.Date);
                    EmployeeCourses.Delete(connection, recorded.ItemID);
                }
                finally
                {
                    Employees.Delete(connection, employee);
                    Courses.Delete(connection, courseID);
                    CourseTypes.Delete(connection, typeID, NullableInt.Null);
                }
            }
        }

        [Fact]
        public void TheOccurrencesWindowListsTheEmployeesOccurrences()
        {
            // A bare MDI container takes the main window's place as the parent of the list window.
            using (SqlConnection connection = TestDatabase.Open())
            using (Form main = new Form { IsMdiContainer = true })
            {
                int typeID = new OccurrenceType { Type = TestDatabase.Unique("Tardy"), Abbreviation = "T" }.Insert(connection);
                int employee = Employees.Insert(connection, "", "Lee", "", TestDatabase.Unique("Late"), "", "");
                // Expires is left null, and the weight of 0.5 is what the list must show as
                // "0.50".
                int occurrenceID = new Occurrence { EmployeeID = employee, TypeID = typeID, Date = DateTime.Today, Expires = NullableDate.Null, Weight = 0.5M, Note = "Bus" }.Insert(connection);
                try
                {
                    // The window is opened for this one employee, so a single list row is
                    // expected.
                    ListView list = ShowListWindow(parent => ApexOccurrenceCtls.frmOccurrences.Show(parent, TestDatabase.NewGlobal(), NullableInt.Int(employee)), main);
                    ListViewItem item = list.Items.Cast<ListViewItem>().Single();
                    Assert.Equal(occurrenceID, (int)item.Tag);
                    // The fourth column shows the weight with two decimals, so 0.5M becomes
                    // "0.50".
                    Assert.Equal("0.50", item.SubItems[3].Text);
                }
                finally
                {
                    Occurrences.Delete(connection, occurrenceID);
                    Employees.Delete(connection, employee);
                    OccurrenceTypes.Delete(connection, typeID);
                }
            }
        }

        [Fact]
        public void TheInjuriesWindowListsARecordedInjury()
        {
            using (SqlConnection connection = TestDatabase.Open())
            using (Form main = new Form { IsMdiContainer = true })
            {
                int typeID = InjuryTypes.Insert(connection, TestDatabase.Unique("Sprain"), 1);
                int employee = Employees.Insert(connection, "", "Max", "", TestDatabase.Unique("Hurt"), "", "");
                int injuryID = new Injury { InjuredEmployeeID = employee, CreatorEmployeeID = employee, TypeID = typeID, DaysOffWork = 3 }.Insert(connection);
                try
                {
                    // The injuries window is opened without an employee, so other injuries may be
                    // listed too and the row is picked by its Tag.
                    ListView list = ShowListWindow(parent => ApexInjuryCtls.frmInjuries.Show(parent, TestDatabase.NewGlobal()), main);
                    ListViewItem item = list.Items.Cast<ListViewItem>().Single(i => (int)i.Tag == injuryID);
                    // The fifth column holds DaysOffWork, so the 3 days entered appear as "3".
                    Assert.Equal("3", item.SubItems[4].Text);
                }
                finally
                {
                    Injuries.Delete(connection, injuryID);
                    Employees.Delete(connection, employee);
                    InjuryTypes.Delete(connection, typeID);
                }
            }
        }

        // A project saved in its dialog shows its class in the projects list at once.
        [Fact]
        public void AProjectSavedInItsDialogShowsItsClassInTheList()
        {
            Global global = TestDatabase.NewGlobal();
            IListItem projectClass;
            int projectID, managerID;
            using (SqlConnection connection = TestDatabase.Open())
            {
                // The project uses the first existing class and the first existing location, so
                // the database must already hold at least one of each.
                projectClass = ProjectClasses.List(connection)[0];
                managerID = Employees.Insert(connection, "", "Mo", "", TestDatabase.Unique("Builds"), "", "");
                projectID = new ProjectSelect { ProjectText = TestDatabase.Unique("Bridge"), ClassID = projectClass.Key, ProjectManagerID = new NullableInt(managerID),
                    LocationID = Locations.ListAsListItems(connection)[0].Key }.Insert(connection);
            }
            using (Form window = new Form())
            using (ApexProjectCtls.ctlProjects list = new ApexProjectCtls.ctlProjects())
            using (ApexProjectCtls.frmProject form = new ApexProjectCtls.frmProject())
            {
                // The list sits in a window that is then passed to the dialog as its owner.
                window.Controls.Add(list);
                list.Init(global);
                // The list is loaded before the dialog opens, so the row read afterwards shows the
                // list's state following the save.
                list.Requery();
                form.Shown += delegate
                {
                    // The form's only multiline text box is edited, which gives Save a change to
                    // store.
                    form.Controls.OfType<TextBox>().Single(t => t.Multiline).Text = "Note";
                    Click(form, "&Save");
                };
                form.ShowDialogForUpdate(window, global, projectID);
                ListViewItem item = Find<ListView>(list).Items.Cast<ListViewItem>().Single(i => (int)i.Tag == projectID);
                using (SqlConnection connection = TestDatabase.Open())
                {
                    // The rows are deleted before the final assertion, so a failing check leaves
                    // neither the project nor the manager behind.
                    Projects.Delete(connection, projectID);
                    Employees.Delete(connection, managerID);
                }
                // The fifth column must show the text of the project's class.
                Assert.Equal(projectClass.Text, item.SubItems[4].Text);
            }
        }
    }
}
