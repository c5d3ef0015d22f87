using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PrisaTia;
using WellaRia;
using WelleFen;
using Xunit;

namespace InstantHR.Tests
{
    // The errors the program shows, and the shared grids and number box the screens are built on, as a
    // user meets them under Mono: typing into a grid's new row, Tab, a date's check box, a number, a
    // value the column can't hold, and the invoice grids.
    public class GridJobs
    {
        internal static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null,
                args.Select(a => a.GetType()).ToArray(), null).Invoke(target, args);
        }

        // A window message, as a click reaches a control: through the message loop's own error handling.
        // Posted, it goes through the loop as a key does.
        internal static void Send(Control control, int message, int wParam, int x, int y, string how = "SendMessage")
        {
            Assembly forms = typeof(Control).Assembly;
            Type msg = forms.GetType("System.Windows.Forms.Msg");
            forms.GetType("System.Windows.Forms.XplatUI").GetMethod(how, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static,
                null, new[] { typeof(IntPtr), msg, typeof(IntPtr), typeof(IntPtr) }, null)
                .Invoke(null, new object[] { control.Handle, Enum.ToObject(msg, message), (IntPtr)wParam, (IntPtr)((y << 16) | x) });
        }

        // Shows a dialog as its job does and, once it is up, does what the user does in it.
        static void WhileShown(Action show, Action<Form> act)
        {
            HashSet<Form> before = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            Exception error = null;
            using (Timer timer = new Timer { Interval = 200 })
            {
                timer.Tick += delegate
                {
                    Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !before.Contains(f) && f.Visible);
                    if (form == null)
                        return;
                    timer.Stop();
                    try { act(form); }
                    catch (Exception e) { error = e; form.DialogResult = DialogResult.Cancel; }
                };
                timer.Start();
                show();
            }
            if (error != null)
                throw new Exception("the dialog's job threw", error);
        }

        // Types into a grid cell as the user does: the cell's edit box takes the text.
        internal static void Type(DataGrid grid, int row, int column, string text)
        {
            grid.CurrentCell = new DataGridCell(row, column);
            Rectangle cell = grid.GetCellBounds(row, column);
            grid.Controls.Cast<Control>().First(c => c.Visible && c.Bounds.IntersectsWith(cell)).Text = text;
        }

        static int NewEmployee(string first)
        {
            using (SqlConnection connection = TestDatabase.Open())
                return Employees.Insert(connection, "", first, "", TestDatabase.Unique("Grid"), "", "");
        }

        // Item 1: an error a handler raises shows as the program's own error message; the program goes on.
        [Fact]
        public void AnErrorShowsAsTheProgramsMessageAndTheProgramGoesOn()
        {
            StartExitJobs.LogonSettings();
            string shown = null;
            bool clicked = false, goesOn = false, closing = false;
            Application.DoEvents();
            StartExitJobs.RunProgram(timer =>
            {
                Form[] forms = Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToArray();
                frmLogon logon = forms.OfType<frmLogon>().FirstOrDefault();
                Form box = forms.FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                frmMain main = forms.OfType<frmMain>().FirstOrDefault();
                if (logon != null)
                {
                    logon.Controls.OfType<TextBox>().Single(t => t.PasswordChar == '*').Text = "ihr";
                    ((Button)logon.AcceptButton).PerformClick();
                }
                else if (box != null)
                {
                    string text = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
                    shown = shown ?? text;
                    box.DialogResult = text == shown ? DialogResult.OK : DialogResult.No;
                }
                else if (main != null && !clicked)
                {
                    // The windows the main window restores are closed, as MainMenuJobs opens it.
                    foreach (Form child in main.MdiChildren)
                        child.Close();
                    // Clicked after this tick, as the message shows in a loop of its own.
                    clicked = true;
                    Button button = new Button { Text = "Fails" };
                    button.Click += delegate { throw new ApplicationException("The save failed."); };
                    main.Controls.Add(button);
                    main.BeginInvoke((MethodInvoker)delegate
                    {
                        Send(button, 0x201, 1, 5, 5);
                        Send(button, 0x202, 0, 5, 5);
                    });
                }
                else if (main != null && shown != null && !closing)
                {
                    closing = true;
                    goesOn = main.Visible;
                    main.Close();
                }
                else if (closing && main == null)
                {
                    // A quit message can go unseen by the loop Program.Main runs again; a tick's error
                    // leaves it (Mono raises ticks outside the window procedure) once the window is gone.
                    timer.Stop();
                    throw new OperationCanceledException("closed");
                }
            });
            Assert.Equal("The save failed.", shown);
            Assert.True(goesOn, "the main window went with the error");
        }

        // Item 2: Employees > Add Employee... saves the person and opens the person's window.
        [Fact]
        public void AddEmployeeSavesThePersonAndOpensTheirWindow()
        {
            string last = TestDatabase.Unique("Added");
            frmMain main = new frmMain();
            main.Init(TestDatabase.ConnectionString, UserSettings2.Load(), false, "ihr");
            main.Show();
            try
            {
                MenuItem add = main.Menu.MenuItems.Cast<MenuItem>().Single(i => i.Text.Replace("&", "") == "Employees")
                    .MenuItems.Cast<MenuItem>().Single(i => i.Text.Replace("&", "") == "Add Employee...");
                WhileShown(add.PerformClick, delegate(Form form)
                {
                    TextBox[] boxes = form.Controls.OfType<TextBox>().OrderBy(t => t.TabIndex).ToArray();
                    boxes[1].Text = "Lee";
                    boxes[3].Text = last;
                    form.Controls.OfType<Button>().Single(b => b.Text == "Save").PerformClick();
                });
                frmPerson person = null;
                for (DateTime giveUp = DateTime.Now.AddSeconds(30); person == null && DateTime.Now < giveUp; TestDatabase.Pump(0.1))
                    person = main.MdiChildren.OfType<frmPerson>().FirstOrDefault(p => p.Text == "Lee " + last);
                Assert.NotNull(person);
            }
            finally
            {
                // Closed first, so that later tests' main windows do not restore it.
                foreach (Form child in main.MdiChildren)
                    child.Close();
                main.Close();
                main.Dispose();
                TestDatabase.Pump(0.3);
            }
        }

        // Item 3: a degree typed into an empty grid's new row is added when the focus leaves the grid.
        [Fact]
        public void TextTypedIntoAnEmptyGridsNewRowIsAddedOnLeavingTheGrid()
        {
            int employeeID = NewEmployee("Dana");
            using (frmEducation form = new frmEducation())
                WhileShown(() => form.ShowDialog(null, TestDatabase.NewGlobal(), employeeID), delegate
                {
                    // The focus enters the grid, the degree is typed, and the focus goes to OK.
                    DataGrid grid = TestDatabase.Find<DataGrid>(form);
                    Call(grid, "OnEnter", EventArgs.Empty);
                    grid.Controls.Cast<Control>().First(c => c.Visible).Text = "BSc";
                    Call(grid, "OnLeave", EventArgs.Empty);
                    form.Controls.OfType<Button>().Single().PerformClick();
                });
            using (SqlConnection connection = TestDatabase.Open())
                Assert.Equal(new[] { "BSc" }, PersonXEducations.List(connection, employeeID).Select(e => e.Degree).ToArray());
        }

        // Item 4: Tab from the last column of a grid's new row keeps the row and moves to the next.
        [Fact]
        public void TabFromTheLastColumnOfANewRowKeepsItAndMovesOn()
        {
            int employeeID = NewEmployee("Eli");
            using (frmEducation form = new frmEducation())
                WhileShown(() => form.ShowDialog(null, TestDatabase.NewGlobal(), employeeID), delegate
                {
                    DataGrid grid = TestDatabase.Find<DataGrid>(form);
                    Type(grid, 0, 9, "Honours");
                    Call(grid, "ProcessDialogKey", Keys.Tab);
                    Assert.Equal(new DataGridCell(1, 0), grid.CurrentCell);
                    form.Controls.OfType<Button>().Single().PerformClick();
                });
            using (SqlConnection connection = TestDatabase.Open())
                Assert.Equal(new[] { "Honours" }, PersonXEducations.List(connection, employeeID).Select(e => e.Comment).ToArray());
        }

        // Item 5: ticking a checklist item's Completed box saves its date.
        [Fact]
        public void TickingACompletedDateSavesIt()
        {
            int employeeID = NewEmployee("Fay");
            using (ObveMex.frmNewHireChecklists form = new ObveMex.frmNewHireChecklists())
                WhileShown(() => form.ShowDialog(null, TestDatabase.NewGlobal(), employeeID), delegate
                {
                    ctlAxGridX checks = TestDatabase.Find<ctlAxGridX>(form);
                    DataGrid grid = checks.DataGrid;
                    int row = checks.Table.Rows.Count;
                    Type(grid, row, 0, "Badge");
                    grid.CurrentCell = new DataGridCell(row, 1);
                    DateTimePicker picker = grid.Controls.OfType<DateTimePicker>().Single(p => p.Visible);
                    Call(picker, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 8, picker.ClientSize.Height / 2, 0));
                    Call(grid, "OnLeave", EventArgs.Empty);
                    form.Controls.OfType<Button>().Single().PerformClick();
                });
            using (SqlConnection connection = TestDatabase.Open())
            using (SqlCommand command = new SqlCommand("SELECT Completed FROM EmployeeChecklistNewHire WHERE EmployeeID = @e AND [Check] = 'Badge'", connection))
            {
                command.Parameters.AddWithValue("@e", employeeID);
                Assert.Equal(DateTime.Today, command.ExecuteScalar());
            }
        }

        // Item 6: a number cell takes the keys at the first click, and the box shows its whole number.
        [Fact]
        public void ANumberCellTakesTheKeysAndShowsItsNumber()
        {
            Form form = new Form { AutoScaleBaseSize = new Size(5, 13) };
            ctlAxGridX grid = new ctlAxGridX();
            form.Controls.Add(grid);
            grid.Columns.Add("ID", typeof(int));
            grid.AddColumnAndStyle(new DataGridTextBoxColumnStyle("Plan"), typeof(string), false, "");
            grid.AddColumnAndStyle(new DataGridNUDColumnStyle("Premium"), typeof(decimal), false, 0m);
            grid.SetPermission(WriteCreateDeleteEnum.Write | WriteCreateDeleteEnum.Create | WriteCreateDeleteEnum.Delete);
            grid.Unbind();
            grid.Table.Rows.Add(new object[] { 1, "Dental", 10m });
            grid.Bind();
            form.Show();
            try
            {
                grid.DataGrid.Focus();
                TestDatabase.Pump(0.2);
                grid.DataGrid.CurrentCell = new DataGridCell(0, 1);
                ctlAxNUD box = TestDatabase.Find<ctlAxNUD>(grid.DataGrid);
                NumericUpDown number = TestDatabase.Find<NumericUpDown>(box);
                Assert.True(number.Focused, "the keys stay with " + form.ActiveControl);
                Assert.True(number.Right <= box.ClientSize.Width, "the number lies under the box's edge");
                number.Text = "25.50";
                grid.DataGrid.CurrentCell = new DataGridCell(0, 0);
                Assert.Equal(25.5m, grid.Table.Rows[0][2]);
            }
            finally
            {
                form.Close();
            }
        }

        // Item 3, number column: a number typed into an empty grid's new row (an invoice credit) is added.
        [Fact]
        public void ANumberTypedIntoAnEmptyGridsNewRowIsAdded()
        {
            Form form = new Form { AutoScaleBaseSize = new Size(5, 13) };
            ctlAxGridX grid = new ctlAxGridX();
            form.Controls.Add(grid);
            grid.Columns.Add("ID", typeof(int));
            grid.AddColumnAndStyle(new DataGridNUDColumnStyle("Amount"), typeof(decimal), false, 0m);
            grid.AddColumnAndStyle(new DataGridTextBoxColumnStyle("Comment"), typeof(string), false, "");
            grid.SetPermission(WriteCreateDeleteEnum.Write | WriteCreateDeleteEnum.Create | WriteCreateDeleteEnum.Delete);
            grid.Bind();
            form.Show();
            try
            {
                grid.DataGrid.Focus();
                TestDatabase.Pump(0.2);
                grid.DataGrid.CurrentCell = new DataGridCell(0, 0);
                TestDatabase.Find<NumericUpDown>(TestDatabase.Find<ctlAxNUD>(grid.DataGrid)).Text = "10";
                grid.DataGrid.CurrentCell = new DataGridCell(0, 1);
                Assert.Equal(10m, grid.DataGrid[0, 0]);
            }
            finally
            {
                form.Close();
            }
        }

        // Item 7: the invoice's lines and credits grids are drawn at the size the invoice gives them.
        [Fact]
        public void TheInvoiceGridsAreDrawn()
        {
            Form form = new Form { ClientSize = new Size(640, 480) };
            ObteMex.ctlInvoiceDetail2 invoice = new ObteMex.ctlInvoiceDetail2();
            form.Controls.Add(invoice);
            form.Show();
            try
            {
                foreach (ctlAxGridX grid in invoice.Controls.OfType<ctlAxGridX>())
                {
                    Rectangle drawn = grid.RectangleToClient(grid.DataGrid.RectangleToScreen(grid.DataGrid.ClientRectangle));
                    Assert.True(drawn.Height >= grid.Height - 24 && drawn.Right > grid.Width - 110, grid.Name + " draws its rows in " + drawn + " of " + grid.Size);
                }
            }
            finally
            {
                form.Close();
            }
        }

        // Letters typed into a number column are refused and the program goes on.
        [Fact]
        public void LettersInANumberColumnAreRefused()
        {
            int employeeID = NewEmployee("Gus");
            using (frmEducation form = new frmEducation())
                WhileShown(() => form.ShowDialog(null, TestDatabase.NewGlobal(), employeeID), delegate
                {
                    DataGrid grid = TestDatabase.Find<DataGrid>(form);
                    Type(grid, 0, 0, "MSc");
                    Type(grid, 0, 4, "abc");
                    grid.CurrentCell = new DataGridCell(0, 1);
                    form.Controls.OfType<Button>().Single().PerformClick();
                });
            using (SqlConnection connection = TestDatabase.Open())
                Assert.Equal(0, PersonXEducations.List(connection, employeeID).Single().Years);
        }
        // An empty editable grid with the given first column, in a shown form.
        static ctlAxGridX EmptyGrid(Form form, DataGridColumnStyle first, Type type, object defaultValue)
        {
            ctlAxGridX grid = new ctlAxGridX();
            form.Controls.Add(grid);
            grid.Columns.Add("ID", typeof(int));
            grid.AddColumnAndStyle(first, type, false, defaultValue);
            grid.AddColumnAndStyle(new DataGridTextBoxColumnStyle("Comment"), typeof(string), false, "");
            grid.SetPermission(WriteCreateDeleteEnum.Write | WriteCreateDeleteEnum.Create | WriteCreateDeleteEnum.Delete);
            grid.Bind();
            form.Show();
            return grid;
        }

        // A number picked in an empty grid's new row (an invoice #, a provider) is kept.
        [Fact]
        public void APickInAnEmptyGridsNewRowIsKept()
        {
            DataGridComboColumnStyle invoice = new DataGridComboColumnStyle("Invoice");
            invoice.DropDownStyle = ComboBoxStyle.DropDown;
            invoice.AddItems(new[] { "1", "2" });
            using (Form form = new Form())
            {
                ctlAxGridX grid = EmptyGrid(form, invoice, typeof(string), "");
                grid.DataGrid.Focus();
                TestDatabase.Pump(0.2);
                ComboBox box = TestDatabase.Find<ComboBox2>(grid.DataGrid);
                Assert.Equal("", box.Text);
                box.Text = "2";
                grid.DataGrid.CurrentCell = new DataGridCell(0, 2);
                Assert.Equal("2", grid.CurrentRow[1]);
            }
        }

        // Down in a drop-down cell steps through its list and keeps the cursor on its row, so the
        // premiums typed next go into the same row.
        [Fact]
        public void DownInADropDownCellPicksTheNextItemOnItsRow()
        {
            DataGridComboColumnStyle provider = new DataGridComboColumnStyle("Provider");
            provider.DropDownStyle = ComboBoxStyle.DropDown;
            provider.AddItems(new[] { "Acme", "Best" });
            using (Form form = new Form())
            {
                ctlAxGridX grid = EmptyGrid(form, provider, typeof(string), "");
                grid.DataGrid.Focus();
                TestDatabase.Pump(0.2);
                ComboBox box = TestDatabase.Find<ComboBox2>(grid.DataGrid);
                box.Text = "Acme";
                Send(box, 0x0100, (int)Keys.Down, 0, 0);
                Assert.Equal(new DataGridCell(0, 0), grid.DataGrid.CurrentCell);
                Assert.Equal("Best", box.Text);
            }
        }

        // A key that picks in a drop-down list cell (a review's type, a training course) is kept, as a click in its list is;
        // picked in the dropped list, it closes the list, which would take the next click (on Hours) for itself.
        [Fact]
        public void AKeyThatPicksInADropDownListCellIsKept()
        {
            DataGridComboColumnStyle type = new DataGridComboColumnStyle("Type");
            type.AddItem("Annual", 1);
            type.AddItem("Probation", 2);
            using (Form form = new Form())
            {
                ctlAxGridX grid = EmptyGrid(form, type, typeof(int), 0);
                grid.DataGrid.Focus();
                TestDatabase.Pump(0.2);
                ComboBox2 box = TestDatabase.Find<ComboBox2>(grid.DataGrid);
                box.DroppedDown = true;
                Send(box, 0x0100, (int)Keys.Down, 0, 0);
                Assert.False(box.DroppedDown, "the list stays dropped");
                grid.DataGrid.CurrentCell = new DataGridCell(0, 2);
                Assert.Equal(2, grid.CurrentRow[1]);
            }
        }

        // Add in a grid whose first column is a check box (a person's project assignments) adds a row with its box to tick.
        [Fact]
        public void AddInAGridOfCheckBoxesAddsARowWithItsBox()
        {
            using (Form form = new Form())
            {
                ctlAxGridX grid = EmptyGrid(form, new DataGridCheckBoxColumnStyle("Default"), typeof(bool), false);
                grid.Controls.OfType<Button>().Single(b => b.Text == "&Add").PerformClick();
                TestDatabase.Pump(0.2);
                Assert.True(TestDatabase.Find<CheckBox>(grid.DataGrid).Visible, "the new row's box is not shown");
                Assert.Equal(false, grid.CurrentRow[1]);
            }
        }

        // A number box entered holds its number selected, so a typed number replaces it.
        [Fact]
        public void ATypedNumberReplacesTheNumberInTheBox()
        {
            using (Form form = new Form())
            {
                ctlAxNUD box = new ctlAxNUD { DecimalPlaces = 2, Maximum = 1000 };
                form.Controls.Add(new TextBox());
                form.Controls.Add(box);
                form.Show();
                box.Value = new NullableDecimal(8m);
                box.Focus();
                TestDatabase.Pump(0.2);
                TextBox text = TestDatabase.Find<TextBox>(box);
                Assert.True(text.Focused, "focused " + form.ActiveControl);
                text.SelectedText = "120";
                Assert.Equal(120m, box.Value.Decimal);
            }
        }

        // In the program Program.Main starts, Reports > Leave Summaries > Most Absent Employees...
        // shows its Top box's 100, aligned right, clear of the box's spin buttons.
        [Fact]
        public void ANumberAlignedRightShowsClearOfTheSpinButtons()
        {
            StartExitJobs.LogonSettings();
            TextBox text = null;
            Control buttons = null;
            bool clicked = false;
            StartExitJobs.RunProgram(timer =>
            {
                Form[] forms = Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToArray();
                frmLogon logon = forms.OfType<frmLogon>().FirstOrDefault();
                frmMain main = forms.OfType<frmMain>().FirstOrDefault();
                Form top = forms.FirstOrDefault(f => f is ZenlaBex.frmFilterEmployeesPeriodTopAbsent);
                if (logon != null)
                {
                    logon.Controls.OfType<TextBox>().Single(t => t.PasswordChar == '*').Text = "ihr";
                    ((Button)logon.AcceptButton).PerformClick();
                }
                else if (top != null)
                {
                    text = TestDatabase.Find<TextBox>(top.Controls.Find("nudTop", true).Single());
                    buttons = text.Parent.Controls.Cast<Control>().Single(c => c != text);
                    top.Close();
                }
                else if (main != null && !clicked)
                {
                    clicked = true;
                    main.BeginInvoke((MethodInvoker)StartExitJobs.Item(main.Menu, "Reports > Leave Summaries > Most Absent Employees...").PerformClick);
                }
                else if (main != null && text != null)
                    main.Close();
                else if (text != null)
                {
                    // The quit message can go unseen by the loop, as AnErrorShowsAsTheProgramsMessageAndTheProgramGoesOn
                    // finds; a tick's error leaves it.
                    timer.Stop();
                    throw new OperationCanceledException("closed");
                }
            });
            Assert.Equal("100", text.Text);
            Assert.True(text.Right <= buttons.Left, "the number is drawn under the spin buttons, its box ending at " + text.Right + ", the buttons at " + buttons.Left);
        }

        // Training > Training Matrix: a click on a course's cell opens the course dialog once.
        [Fact]
        public void AClickOnATrainingMatrixCellOpensTheCourseOnce()
        {
            int employeeID = NewEmployee("Hal"), typeID;
            using (SqlConnection connection = TestDatabase.Open())
            {
                typeID = CourseTypes.Insert(connection, TestDatabase.Unique("Safety"));
                new Course { TypeID = typeID, CourseText = TestDatabase.Unique("Ladders"), AbbreviatedName = "LD", Active = true }.Insert(connection);
            }
            HashSet<Form> opened = new HashSet<Form>();
            using (Form main = new Form { IsMdiContainer = true })
            using (Timer timer = new Timer { Interval = 200 })
            {
                main.Show();
                ApexCourseCtls.frmCourseMatrix.Show(main, TestDatabase.NewGlobal(), NullableInt.Int(typeID), false, NullableInt.Int(employeeID));
                DataGrid grid = TestDatabase.Find<DataGrid>(main.MdiChildren.Single());
                Rectangle cell = grid.GetCellBounds(0, 1);
                timer.Tick += delegate
                {
                    foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "frmEmployeeCourse" && f.Visible && opened.Add(f)).ToArray())
                        dialog.DialogResult = DialogResult.Cancel;
                };
                timer.Start();
                Send(grid, 0x200, 0, cell.X + 5, cell.Y + 5);
                Send(grid, 0x201, 1, cell.X + 5, cell.Y + 5);
                Send(grid, 0x202, 0, cell.X + 5, cell.Y + 5);
                TestDatabase.Pump(0.5);
            }
            using (SqlConnection connection = TestDatabase.Open())
            {
                CourseTypes.Delete(connection, typeID, NullableInt.Null);
                Employees.Delete(connection, employeeID);
            }
            Assert.Single(opened);
        }

        // Log On: a letter typed on the failed connection's message leaves the message up; once answered,
        // the logon is asked again.
        [Fact]
        public void ALetterTypedOnALogonMessageLeavesTheProgramRunning()
        {
            StartExitJobs.LogonSettings();
            bool tried = false, typed = false, keptUp = false;
            StartExitJobs.RunProgram(timer =>
            {
                Form[] forms = Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToArray();
                Form box = forms.FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                frmLogon logon = forms.OfType<frmLogon>().FirstOrDefault();
                if (box != null && !typed)
                {
                    typed = true;
                    Send(box.ActiveControl ?? box, 0x102, 'i', 0, 0, "PostMessage");
                }
                else if (box != null)
                {
                    keptUp = true;
                    box.DialogResult = DialogResult.OK;
                }
                else if (logon != null && !tried)
                {
                    tried = true;
                    TextBox password = logon.Controls.OfType<TextBox>().Single(t => t.PasswordChar == '*');
                    password.Text = "wrong";
                    // Enter, as the user logs on.
                    Send(password, 0x100, (int)Keys.Return, 0, 0, "PostMessage");
                }
                else if (logon != null && keptUp)
                    logon.DialogResult = DialogResult.Cancel;
            });
            Assert.True(keptUp, "the message went with the letter");
        }

        // Company > Departments: a name typed in a new row is kept when a row header is clicked.
        [Fact]
        public void ANameTypedInANewRowIsKeptOnARowHeaderClick()
        {
            object kept = null;
            using (ApexOrgCtls.frmDepartments form = new ApexOrgCtls.frmDepartments())
                WhileShown(() => form.ShowDialog(null, TestDatabase.NewGlobal()), delegate
                {
                    ApexOrgCtls.ctlDepartments departments = form.Controls.OfType<ApexOrgCtls.ctlDepartments>().Single();
                    departments.Controls.OfType<Button>().Single(b => b.Text == "&Add").PerformClick();
                    DataGrid grid = departments.DataGrid;
                    Rectangle cell = grid.GetCellBounds(grid.CurrentCell.RowNumber, 0);
                    grid.Controls.Cast<Control>().First(c => c.Visible && c.Bounds.IntersectsWith(cell)).Text = "Packing";
                    Send(grid, 0x201, 1, cell.X - 5, cell.Y + 5);
                    Send(grid, 0x202, 0, cell.X - 5, cell.Y + 5);
                    kept = departments.CurrentRow[1];
                    // Dropped, so OK closes without saving it.
                    departments.RejectChanges();
                    form.Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();
                });
            Assert.Equal("Packing", kept);
        }
    }
}
