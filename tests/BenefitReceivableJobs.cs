/*
 * Drives the positions, equipment, expense, benefit and receivables windows through their own
 * controls and checks what reaches the database or the report viewer. Each test inserts the rows
 * it needs under names from TestDatabase.Unique and opens a form. It acts from a Shown handler,
 * because ShowDialog does not return until the dialog closes; a dialog that the code under test
 * opens itself is handled by a Timer instead. The result is read back with Scalar or the library's
 * Select and List calls. Most tests delete their rows before asserting, so a failed assertion
 * leaves nothing behind.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DataDynamics.ActiveReports.Document;
using QuaroTo;
using Global = QuaroTo.Global;
using WellaRia;
using WelleFen;
using Xunit;

namespace InstantHR.Tests
{
    // Benefits, positions, equipment and expenses as a user runs them: the dialogs the main window
    // and the person window open, with their Global, against the SQL Server stand-in and db/.
    public class BenefitReceivableJobs
    {
        /// <summary>
        /// Searches the control tree depth first and clicks a button whose Text equals the given
        /// string exactly, so the '&amp;' mnemonic marker must be included, as in "&amp;Save".
        /// Buttons nested in panels and user controls are found because the search descends into
        /// every child that is not itself the match.
        /// </summary>
        static void Click(Control root, string text)
        {
            foreach (Control control in root.Controls)
            {
                if (control is Button && control.Text == text)
                {
                    ((Button)control).PerformClick();
                    // Stops looking among this control's remaining children once the button has
                    // been clicked.
                    return;
                }
                // The child is not a matching button, so its own children are searched next.
                Click(control, text);
            }
        }

        static object Scalar(SqlConnection connection, string sql, object value)
        {
            SqlCommand command = new SqlCommand(sql, connection);
            command.Parameters.AddWithValue("@p", value);
            return command.ExecuteScalar();
        }

        // Positions > Add Position...: the position is saved with the pay grade typed.
        [Fact]
        public void APositionAddedFromThePositionsMenuIsSavedWithItsPayGrade()
        {
            // A fresh Global for this test; the pay table and grade made below give the dialog a
            // grade to resolve.
            Global global = TestDatabase.NewGlobal();
            string title = TestDatabase.Unique("Clerk");
            using (SqlConnection connection = TestDatabase.Open())
            {
                int tableID = PayTables.Insert(connection, TestDatabase.Unique("Table"));
                // Only this grade exists in the new pay table, so the saved position can only
                // point to gradeID if the typed grade was matched to it.
                int gradeID = new PayGrade { Grade = "G7" }.Insert(connection, tableID);
                using (ApexRecruitmentCtls.frmPosition form = new ApexRecruitmentCtls.frmPosition())
                {
                    form.Shown += delegate
                    {
                        ApexRecruitmentCtls.ctlPosition position = TestDatabase.Find<ApexRecruitmentCtls.ctlPosition>(form);
                        // Checks the layout first: each child of the position control must lie
                        // wholly inside its client area, and any child that is cut off is named in
                        // the failure message.
                        foreach (Control part in position.Controls)
                            Assert.True(position.ClientRectangle.Contains(part.Bounds), part.Name + " " + part.Bounds + " is cut off");
                        position.JobTitle = title;
                        // Typed in lower case while the grade is stored as "G7", so the final
                        // assertion also shows that the lookup ignores case.
                        position.PayGrade = "g7";
                        Click(form, "OK");
                    };
                    // Asserted as true, so the dialog must report a successful insert after OK.
                    Assert.True(form.ShowDialogForInsert(null, global));
                }
                // Single fails if the unique title was saved zero times or more than once.
                PositionSelect saved = Positions.List(connection).Single(p => p.JobTitle == title);
                // The position is removed before the pay table, and both go before the assertion.
                Positions.Delete(connection, saved.PositionID, NullableInt.Null);
                PayTables.Delete(connection, tableID);
                Assert.Equal(gradeID, saved.PayGradeID);
            }
        }

        // Positions > Add Position...: two positions on one grade each keep the pay range specified for
        // them, shown on Edit and in the list; the grade's rates stay as the pay table has them.
        [Fact]
        public void EachPositionKeepsItsOwnPayRangeAndShowsItOnEdit()
        {
            Global global = TestDatabase.NewGlobal();
            // The expected arrays further down assume the accountant's title sorts before the
            // clerk's.
            string accountant = TestDatabase.Unique("Accountant"), clerk = TestDatabase.Unique("Clerk");
            using (SqlConnection connection = TestDatabase.Open())
            {
                int tableID = PayTables.Insert(connection, TestDatabase.Unique("Table"));
                new PayGrade { Grade = "W1" }.Insert(connection, tableID);
                ApexRecruitmentCtls.ctlPosition position = null;
                // Each array holds a title, the range's minimum and maximum, and its period. One
                // range is hourly and one annual, so the annualized text in the list can be
                // checked for both.
                foreach (object[] range in new[] { new object[] { accountant, 25m, 35m, PeriodEnum.Hourly }, new object[] { clerk, 30000m, 40000m, PeriodEnum.Annually } })
                    using (ApexRecruitmentCtls.frmPosition form = new ApexRecruitmentCtls.frmPosition())
                    {
                        // The same position variable is overwritten by every Shown handler. After
                        // the loop and the update dialog below, it holds the control that loaded
                        // the accountant's saved position.
                        form.Shown += delegate
                        {
                            position = TestDatabase.Find<ApexRecruitmentCtls.ctlPosition>(form);
                            position.JobTitle = (string)range[0];
                            position.PayGrade = "W1";
                            position.PayRange = true;
                            position.PayRangeMinimum = (decimal)range[1];
                            position.PayRangeMaximum = (decimal)range[2];
                            // The period is stored as the enum's integer, which is how it is
                            // compared in the final assertion.
                            position.PayRangePeriodID = (int)(PeriodEnum)range[3];
                            Click(form, "OK");
                        };
                        form.ShowDialogForInsert(null, global);
                    }
                // Ordered by title, so saved[0] is the accountant's position and the expected
                // strings line up.
                PositionSelect[] saved = Positions.List(connection).Where(p => p.JobTitle == accountant || p.JobTitle == clerk).OrderBy(p => p.JobTitle).ToArray();
                using (ApexRecruitmentCtls.frmPosition form = new ApexRecruitmentCtls.frmPosition())
                {
                    // Opening for update and closing at once leaves the position control filled
                    // with what was loaded from the database.
                    form.Shown += delegate { position = TestDatabase.Find<ApexRecruitmentCtls.ctlPosition>(form); form.Close(); };
                    form.ShowDialogForUpdate(null, global, saved[0].PositionID);
                }
                // Counts the pay table's steps while the table still exists. Zero steps shows that
                // giving positions their own ranges did not add rates to the grade.
                object steps = Scalar(connection, "SELECT COUNT(*) FROM PayStep WHERE PayTableID = @p", tableID);
                foreach (PositionSelect p in saved)
                    Positions.Delete(connection, p.PositionID, NullableInt.Null);
                PayTables.Delete(connection, tableID);
                // The hourly range is annualized at 2080 hours: 25 × 2080 = 52,000 and 35 × 2080 =
                // 72,800. The annual range 30,000 – 40,000 is shown as entered.
                Assert.Equal(new[] { "52,000 - 72,800", "30,000 - 40,000" }, saved.Select(p => p.AnnualizedPayRange));
                // Both rows are compared at once: the values loaded on Edit must equal the
                // accountant's entry, and the pay table must have no steps.
                Assert.Equal(new object[] { true, 25m, 35m, (int)PeriodEnum.Hourly, 0 },
                    new object[] { position.PayRange, position.PayRangeMinimum, position.PayRangeMaximum, position.PayRangePeriodID, Convert.ToInt32(steps) });
            }
        }

        // Company > Equipment... > Add: equipment checked out to an employee is saved.
        [Fact]
        public void EquipmentAddedAndCheckedOutIsSaved()
        {
            Global global = TestDatabase.NewGlobal();
            string description = TestDatabase.Unique("Laptop");
            using (SqlConnection connection = TestDatabase.Open())
            {
                int employeeID = Employees.Insert(connection, "", "Eve", "", TestDatabase.Unique("Gear"), "", "");
                using (PelreTia.frmEquipment form = new PelreTia.frmEquipment())
                {
                    form.Shown += delegate
                    {
                        PelreTia.ctlEquipment equipment = TestDatabase.Find<PelreTia.ctlEquipment>(form);
                        // Guards the dialog's size before it is filled in.
                        Assert.True(form.Height < 1000);
                        TestDatabase.Find<TextBox>(equipment).Text = description;
                        ComboBox employee = TestDatabase.Find<ComboBox>(equipment);
                        // Picks the employee by the item's Key rather than its display text, which
                        // the code would need to reproduce to match.
                        employee.SelectedItem = employee.Items.OfType<IListItem>().Single(i => i.Key == employeeID);
                        // Checking the date picker sets a checked-out date; the picker's default
                        // value is expected to be today, as the last assertion shows.
                        TestDatabase.Find<DateTimePicker>(equipment).Checked = true;
                        Click(form, "Save");
                    };
                    form.ShowDialogForInsert(null, global, NullableInt.Null);
                }
                // Both values are read before the employee is deleted, because the equipment row
                // refers to that employee.
                object holder = Scalar(connection, "SELECT EmployeeID FROM Equipment WHERE Description = @p", description);
                object checkedOut = Scalar(connection, "SELECT [Checked Out Date] FROM Equipment WHERE Description = @p", description);
                Employees.Delete(connection, employeeID);
                // The expected value is an int and holder is boxed, so the assertion also requires
                // the column to come back as an int.
                Assert.Equal(employeeID, holder);
                Assert.Equal(DateTime.Today, checkedOut);
            }
        }

        // Person window, Expenses > Add...: on the account a new database holds, the expense is saved.
        [Fact]
        public void AnExpenseIsRecordedOnTheAccountANewDatabaseHolds()
        {
            Global global = TestDatabase.NewGlobal();
            using (SqlConnection connection = TestDatabase.Open())
            {
                int employeeID = Employees.Insert(connection, "", "Sam", "", TestDatabase.Unique("Spend"), "", "");
                using (ApexExpenseCtls.frmExpense form = new ApexExpenseCtls.frmExpense())
                {
                    form.Shown += delegate
                    {
                        // The amount is typed into the NumericUpDown inside the ctlAxNUD control
                        // as text, the way a user would enter it.
                        TestDatabase.Find<NumericUpDown>(TestDatabase.Find<PrisaTia.ctlAxNUD>(form)).Text = "42";
                        Click(form, "&Save");
                    };
                    // Account 1 is passed as the starting account; on a new database it is the one
                    // named "Expenses", which the assertion checks by joining to ExpenseAccount.
                    form.ShowDialogForInsert(null, global, new NullableInt(employeeID), new NullableInt(1));
                }
                object account = Scalar(connection, "SELECT a.Account FROM EmployeeExpense x JOIN ExpenseAccount a ON a.AccountID = x.AccountID WHERE x.EmployeeID = @p", employeeID);
                Employees.Delete(connection, employeeID);
                Assert.Equal("Expenses", account);
            }
        }

        // Credit picked on an accumulated account, then a switch to the debit-only account: the expense is saved as a debit.
        [Fact]
        public void AnExpenseMovedToADebitOnlyAccountIsSavedAsADebit()
        {
            Global global = TestDatabase.NewGlobal();
            using (SqlConnection connection = TestDatabase.Open())
            {
                int employeeID = Employees.Insert(connection, "", "Sam", "", TestDatabase.Unique("Credit"), "", "");
                int accountID = new ExpenseAccount { Account = TestDatabase.Unique("Advances"), Flags = ExpenseAccountFlagEnum.Accumulated }.Insert(connection);
                // Setting SelectedIndex from code raises SelectedIndexChanged but not
                // SelectionChangeCommitted, which WinForms raises only for a user's choice. The
                // protected OnSelectionChangeCommitted is therefore called by reflection so the
                // form reacts as it would to a click.
                MethodInfo commit = typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", BindingFlags.NonPublic | BindingFlags.Instance);
                using (ApexExpenseCtls.frmExpense form = new ApexExpenseCtls.frmExpense())
                {
                    form.Shown += delegate
                    {
                        TestDatabase.Find<NumericUpDown>(TestDatabase.Find<PrisaTia.ctlAxNUD>(form)).Text = "42";
                        ComboBox type = (ComboBox)form.Controls.Find("cboType", true).Single();
                        // Index 1 of cboType is the credit choice, picked while the accumulated
                        // account from accountID is still selected.
                        type.SelectedIndex = 1;
                        commit.Invoke(type, new object[] { EventArgs.Empty });
                        SelriVel.ctlSelectExpenseAccount account = TestDatabase.Find<SelriVel.ctlSelectExpenseAccount>(form);
                        // Switching to account 1, which takes debits only, must turn the earlier
                        // credit into a debit once the change is committed.
                        account.SelectedInt = 1;
                        commit.Invoke(TestDatabase.Find<ComboBox>(account), new object[] { EventArgs.Empty });
                        Click(form, "&Save");
                    };
                    form.ShowDialogForInsert(null, global, new NullableInt(employeeID), new NullableInt(accountID));
                }
                object amount = Scalar(connection, "SELECT Amount FROM EmployeeExpense WHERE EmployeeID = @p", employeeID);
                Employees.Delete(connection, employeeID);
                ExpenseAccounts.Delete(connection, accountID);
                // Debits are stored as negative amounts, so the 42 typed is expected back as -42.
                Assert.Equal(-42m, amount);
            }
        }

        // Reports > Expenses and Liabilities > Summary: each employee's debits and balance are shown.
        [Fact]
        public void TheExpenseSummaryShowsAnEmployeesDebitsAndBalance()
        {
            using (SqlConnection connection = TestDatabase.Open())
            using (Form main = new Form { IsMdiContainer = true })
            {
                string last = TestDatabase.Unique("Owed");
                int employeeID = Employees.Insert(connection, "", "Al", "", last, "", "");
                int accountID = new ExpenseAccount { Account = TestDatabase.Unique("Travel"), Flags = ExpenseAccountFlagEnum.Reimbursable }.Insert(connection);
                // A debit of 125.50 dated today, so it falls in the ThisMonth period the filter
                // dialog is given.
                new Expense { EmployeeID = employeeID, AccountID = accountID, Date = DateTime.Today, Amount = -125.5m, StatusID = EmployeeTimeStatusEnum.Approved }
                    .Insert(connection, NullableInt.Null);
                // The report assertions run inside try, and finally removes the employee and
                // account even if one of them fails.
                try
                {
                    using (ZenlaBex.frmFilterAdvancedFilterExpenses form = new ZenlaBex.frmFilterAdvancedFilterExpenses())
                    {
                        // Preview opens the report in the viewer as an MDI child of main, where
                        // the assertions look for it.
                        form.Shown += delegate { Click(form, "Preview..."); };
                        form.ShowDialog(main, TestDatabase.NewGlobal(), FilterCriteriaEmployees.Employee(employeeID), new SelectedPeriodStandard(PeriodOptionEnum.ThisMonth));
                    }
                    // Collects the text of every item on every rendered page; items without text,
                    // such as boxes, are left out.
                    string[] texts = TestDatabase.Find<DataDynamics.ActiveReports.Viewer.Viewer>(main.MdiChildren.Single()).Document.Pages.Cast<Page>()
                        .SelectMany(p => p.Items.Cast<Page.Item>()).Where(i => i.Text != null).Select(i => i.Text).ToArray();
                    Assert.Contains("Debits", texts);
                    // The same debit appears twice: as 125.50 under Debits and as -125.50 in the
                    // balance.
                    Assert.Contains("125.50", texts);
                    Assert.Contains("-125.50", texts);
                }
                finally
                {
                    Employees.Delete(connection, employeeID);
                    ExpenseAccounts.Delete(connection, accountID);
                }
            }
        }

        // Reports > Expenses and Liabilities > Expenses and Liabilities Detail...: each expense shows its amount, debit or
        // credit, and an account chosen in the dialog leaves out the other accounts' expenses.
        [Fact]
        public void TheExpenseDetailShowsEachExpensesAmount()
        {
            using (SqlConnection connection = TestDatabase.Open())
            using (Form main = new Form { IsMdiContainer = true })
            {
                int employeeID = Employees.Insert(connection, "", "Di", "", TestDatabase.Unique("Spent"), "", "");
                int otherAccountID = new ExpenseAccount { Account = TestDatabase.Unique("Advances") }.Insert(connection);
                // Two expenses (-125.50 and 40) go to account 1 and the 7.00 one goes to the other
                // account, so choosing account 1 must leave the 7.00 out.
                foreach (decimal amount in new[] { -125.5m, 40m, 7m })
                    new Expense { EmployeeID = employeeID, AccountID = amount == 7m ? otherAccountID : 1, Date = DateTime.Today, Amount = amount, StatusID = EmployeeTimeStatusEnum.Approved }
                        .Insert(connection, NullableInt.Null);
                using (ZenlaBex.frmFilterEmployeePeriodExpenses form = new ZenlaBex.frmFilterEmployeePeriodExpenses())
                {
                    // The account is chosen before Preview is clicked, so the report is built with
                    // that account as its filter.
                    form.Shown += delegate { TestDatabase.Find<SelriVel.ctlSelectExpenseAccount>(form).SelectedInt = 1; Click(form, "&Preview..."); };
                    form.ShowDialog(main, TestDatabase.NewGlobal(), new NullableInt(employeeID), new SelectedPeriodStandard(PeriodOptionEnum.ThisMonth));
                }
                Employees.Delete(connection, employeeID);
                ExpenseAccounts.Delete(connection, otherAccountID);
                string[] texts = TestDatabase.Find<DataDynamics.ActiveReports.Viewer.Viewer>(main.MdiChildren.Single()).Document.Pages.Cast<Page>()
                    .SelectMany(p => p.Items.Cast<Page.Item>()).Where(i => i.Text != null).Select(i => i.Text).ToArray();
                Assert.Contains("125.50", texts);
                Assert.Contains("40.00", texts);
                // Items are compared by their whole text, so only an item that reads exactly
                // "7.00" would fail this check.
                Assert.DoesNotContain("7.00", texts);
            }
        }

        // Person window, Benefits tab: a plan made through the Benefits menu is listed for every employee.
        [Fact]
        public void AnEmployeesBenefitsListEveryInsurancePlan()
        {
            Global global = TestDatabase.NewGlobal();
            using (SqlConnection connection = TestDatabase.Open())
            {
                string benefit = TestDatabase.Unique("Vision");
                int benefitID = new InsuranceBenefit { Benefit = benefit, Note = "", DeductionCode = "" }.Insert(connection);
                int employeeID = Employees.Insert(connection, "", "Bea", "", TestDatabase.Unique("Plans"), "", "");
                using (TalriRex.ctlEmployeeBenefits elections = new TalriRex.ctlEmployeeBenefits())
                {
                    // Init is called before Requery, which then loads the list for this employee.
                    elections.Init(global, null);
                    elections.Requery(employeeID);
                    // The new plan must be listed for an employee who has made no election for it.
                    // Single also fails if the plan appears twice.
                    ListViewItem listed = TestDatabase.Find<ListView>(elections).Items.Cast<ListViewItem>().Single(i => i.Text == benefit);
                    // The second column holds the status, "Not Eligible" when the employee has no
                    // election row for the plan.
                    Assert.Equal("Not Eligible", listed.SubItems[1].Text);
                }
                InsuranceBenefits.Delete(connection, benefitID);
                Employees.Delete(connection, employeeID);
            }
        }

        // Person window, Benefits tab, a plan: choosing its provider, plan and coverage fills their premiums.
        [Fact]
        public void ChoosingAPlansOptionFillsAndSavesItsPremiums()
        {
            Global global = TestDatabase.NewGlobal();
            using (SqlConnection connection = TestDatabase.Open())
            {
                string benefit = TestDatabase.Unique("Medical");
                int benefitID = new InsuranceBenefit { Benefit = benefit, Note = "", DeductionCode = "" }.Insert(connection);
                // The only premium row for the plan: Acme, PPO, Single, with 50 paid by the
                // employee and 150 by the employer.
                BenefitPremiums.Insert(connection, new BenefitPremium { Provider = "Acme", Plan = "PPO", Coverage = "Single", HomeZIP = "", EmployeePremium = 50m, EmployerPremium = 150m }, benefitID);
                int employeeID = Employees.Insert(connection, "", "Cal", "", TestDatabase.Unique("Elect"), "", "");
                using (TalriRex.frmEmployeeBenefit form = new TalriRex.frmEmployeeBenefit())
                {
                    form.Shown += delegate
                    {
                        // Provider, plan and coverage are set in that order, each combo narrowing
                        // the next, until the premium row above is found.
                        TestDatabase.Find<SelriVel.ctlComboProvider>(form).Text = "Acme";
                        TestDatabase.Find<SelriVel.ctlComboPlan>(form).Text = "PPO";
                        TestDatabase.Find<SelriVel.ctlComboCoverage>(form).Text = "Single";
                        Click(form, "&Save");
                    };
                    form.ShowDialogForInsert(null, global, employeeID, benefitID, benefit, NullableDate.Null);
                }
                // The election is read back before the plan and employee are deleted.
                EmployeeBenefitSelect elected = EmployeeBenefits.Select(connection, employeeID, benefitID);
                InsuranceBenefits.Delete(connection, benefitID);
                Employees.Delete(connection, employeeID);
                Assert.Equal(50m, elected.EmployeePremium);
                Assert.Equal(150m, elected.EmployerPremium);
            }
        }

        // Receivables > Create Invoice, "invoice current premiums": a line for the plan the employee is enrolled in, none for the others.
        [Fact]
        public void InvoicingCurrentPremiumsAddsOnlyTheEnrolledPlans()
        {
            Global global = TestDatabase.NewGlobal();
            using (SqlConnection connection = TestDatabase.Open())
            using (ObteMex.ctlInvoiceDetail detail = new ObteMex.ctlInvoiceDetail())
            using (Timer timer = new Timer { Interval = 100 })
            {
                int[] benefits = { new InsuranceBenefit { Benefit = TestDatabase.Unique("Dental"), Note = "", DeductionCode = "" }.Insert(connection),
                    new InsuranceBenefit { Benefit = TestDatabase.Unique("Vision"), Note = "", DeductionCode = "" }.Insert(connection) };
                int employeeID = Employees.Insert(connection, "", "Ina", "", TestDatabase.Unique("Billed"), "", "");
                // The employee is enrolled only in the first plan, since last month; the second
                // plan has no election and must not produce an invoice line.
                new EmployeeBenefit { EmployeeID = employeeID, BenefitID = benefits[0], Provider = "Blue", Plan = "PPO", Coverage = "Single", EmployeePremium = 25m,
                    IndividualPolicyNumber = "", GroupPolicyNumber = "", Note = "", FirstEnrolled = new NullableDate(DateTime.Today.AddMonths(-1)), Eligible = NullableDate.Null,
                    LastEnrolled = NullableDate.Null, Notified = NullableDate.Null, Declined = NullableDate.Null, Expires = NullableDate.Null }.Update(connection);
                // FillFromPremiums can open frmInput dialogs modally. A WinForms Timer ticks on
                // the UI thread, so it keeps firing inside the modal loop and answers every open
                // one with OK every 100 ms.
                timer.Tick += delegate { foreach (PrisaTia.frmInput prefix in Application.OpenForms.OfType<PrisaTia.frmInput>().ToArray()) prefix.DialogResult = DialogResult.OK; };
                timer.Start();
                detail.Init(global);
                // Runs after the timer has started, since any dialog it opens would otherwise wait
                // for a user.
                detail.FillFromPremiums(employeeID);
                Employees.Delete(connection, employeeID);
                foreach (int benefitID in benefits)
                    InsuranceBenefits.Delete(connection, benefitID);
                // Only the enrolled plan's 25 must appear, as the sole line of the invoice.
                Assert.Equal(new[] { 25m }, detail.Table.Rows.Cast<DataRow>().Select(r => (decimal)r["Split Amount"]));
            }
        }

        // Receivables > Create Invoice, recurring: each invoice of the series gets the line and the credit, and a line
        // changed after the save changes the first invoice, the one the window then shows.
        [Fact]
        public void EachInvoiceOfARecurringSeriesGetsTheLinesAndCredits()
        {
            Global global = TestDatabase.NewGlobal();
            using (SqlConnection connection = TestDatabase.Open())
            using (Form main = new Form { IsMdiContainer = true })
            using (Timer timer = new Timer { Interval = 100 })
            {
                int employeeID = Employees.Insert(connection, "", "Rae", "", TestDatabase.Unique("Series"), "", "");
                main.Show();
                // The invoice window opens as an MDI child of main, which must be shown first;
                // Single then finds it.
                ObteMex.frmInvoice.ShowForInsert(main, global, new NullableInt(employeeID));
                ObteMex.frmInvoice invoice = main.MdiChildren.OfType<ObteMex.frmInvoice>().Single();
                ObteMex.ctlInvoiceDetail lines = TestDatabase.Find<ObteMex.ctlInvoiceDetail>(invoice);
                // One line of 50 and, on the next line, a credit of 10; every invoice of the
                // series is expected to carry both.
                lines.Table.Rows.Add(null, "Premium", 50m, 0);
                TestDatabase.Find<ObteMex.ctlInvoiceCredit>(invoice).Table.Rows.Add(null, 10m, DateTime.Today, "");
                // Every weekday from Monday 4 to Wednesday 6 January 2027: three invoices.
                timer.Tick += delegate
                {
                    // Fills any open recurrence dialog with the three-day range and confirms it
                    // with OK.
                    foreach (PrisaTia.frmRecurring dialog in Application.OpenForms.OfType<PrisaTia.frmRecurring>().ToArray())
                    {
                        dialog.Start = new DateTime(2027, 1, 4);
                        dialog.Stop = new DateTime(2027, 1, 6);
                        Click(dialog, "&OK");
                    }
                };
                timer.Start();
                // Toggle opens the recurrence dialog modally; the timer runs inside that dialog's
                // loop and is stopped as soon as Toggle returns.
                TestDatabase.Find<ObteMex.ctlInvoiceDue>(invoice).Toggle();
                timer.Stop();
                // The first Apply saves the whole series; the second saves the 60 line, which must
                // change only the invoice the window shows.
                Click(invoice, "&Apply");
                lines.Table.Rows[0]["Split Amount"] = 60m;
                Click(invoice, "&Apply");
                invoice.Close();
                InvoiceSelect[] series = InvoiceFilter.InvoicesForEmployee(employeeID).List(connection).OrderBy(i => i.Due).ToArray();
                foreach (InvoiceSelect saved in series)
                    Invoices.Delete(connection, saved.InvoiceID);
                Employees.Delete(connection, employeeID);
                // Ordered by due date: the first invoice is 60 − 10 = 50, and the other two keep
                // 50 − 10 = 40.
                Assert.Equal(new[] { 50m, 40m, 40m }, series.Select(i => i.Balance));
            }
        }

        // Receivables > Record Payment...: a payment applied to an invoice brings its balance down.
        [Fact]
        public void APaymentAppliedToAnInvoiceBringsItsBalanceDown()
        {
            Global global = TestDatabase.NewGlobal();
            using (SqlConnection connection = TestDatabase.Open())
            using (Form main = new Form { IsMdiContainer = true })
            {
                int employeeID = Employees.Insert(connection, "", "Pat", "", TestDatabase.Unique("Owes"), "", "");
                // An invoice due today using the first template in the list, with a single line of
                // 1 × 50 = 50.
                int invoiceID = new Invoice { EmployeeID = employeeID, TemplateID = InvoiceTemplates.List(connection)[0].TemplateID, Due = DateTime.Today }.Insert(connection);
                new InvoiceDetail { Text = "Premium", Units = 1, UnitRate = 50m }.Insert(connection, invoiceID);
                main.Show();
                ObteMex.frmPayment form = new ObteMex.frmPayment();
                form.ShowForInsert(main, global, new NullableInt(employeeID));
                // A payment type is chosen before saving, and the 30 typed as the amount matches
                // the 30 applied to the invoice below.
                TestDatabase.Find<SelriVel.ctlSelectPaymentType>(form).SelectedIndex = 0;
                TestDatabase.Find<NumericUpDown>(TestDatabase.Find<PrisaTia.ctlAxNUD>(form)).Text = "30";
                // The invoice is named by its ID as text, the same form in which the detail combo
                // lists invoices in the next test.
                TestDatabase.Find<NorleFen.ctlPaymentDetail>(form).Table.Rows.Add(null, invoiceID.ToString(), 30m, "");
                Click(form, "&Save");
                form.Close();
                // 50 invoiced minus 30 paid leaves a balance of 20.
                decimal balance = Invoices.Select(connection, invoiceID).Balance;
                // Single expects exactly one payment for the employee, the one just saved.
                Payments.Delete(connection, PaymentFilter.CreateAllForEmployee(employeeID).List(connection).Single().PaymentID);
                Invoices.Delete(connection, invoiceID);
                Employees.Delete(connection, employeeID);
                Assert.Equal(20m, balance);
            }
        }

        // Receivables > Record Payment with no person in front offers the invoices of the person it shows, and
        // saving it beside the window of an invoice just created tells no "Invoice 0 could not be found".
        [Fact]
        public void APaymentRecordedBesideANewInvoiceIsOfferedItAndSavesWithoutAFalseMessage()
        {
            Global global = TestDatabase.NewGlobal();
            using (SqlConnection connection = TestDatabase.Open())
            using (Form main = new Form { IsMdiContainer = true })
            {
                // A last name sorted before the others, so the payment's Employee box starts on it.
                int employeeID = Employees.Insert(connection, "", "Pat", "", TestDatabase.Unique("0Owes"), "", "");
                main.Show();
                ObteMex.frmInvoice.ShowForInsert(main, global, new NullableInt(employeeID));
                ObteMex.frmInvoice invoice = main.MdiChildren.OfType<ObteMex.frmInvoice>().Single();
                TestDatabase.Find<ObteMex.ctlInvoiceDetail>(invoice).Table.Rows.Add(null, "Premium", 50m, 0);
                // Apply saves the invoice and gives it an ID while its window stays open next to
                // the payment.
                Click(invoice, "&Apply");
                int invoiceID = invoice.InvoiceID.ID;
                ObteMex.frmPayment form = new ObteMex.frmPayment();
                // No employee is passed, so the payment's Employee box starts on the first
                // employee in its list; the "0" in the last name puts this test's employee there.
                form.ShowForInsert(main, global, NullableInt.Null);
                TestDatabase.Pump(2);
                NorleFen.ctlPaymentDetail detail = TestDatabase.Find<NorleFen.ctlPaymentDetail>(form);
                // The invoice is looked for as text because the detail combo lists invoices by
                // their ID.
                bool offered = TestDatabase.Find<PrisaTia.ComboBox2>(detail).Items.Contains(invoiceID.ToString());
                TestDatabase.Find<SelriVel.ctlSelectPaymentType>(form).SelectedIndex = 0;
                TestDatabase.Find<NumericUpDown>(TestDatabase.Find<PrisaTia.ctlAxNUD>(form)).Text = "30";
                detail.Table.Rows.Add(null, invoiceID.ToString(), 30m, "");
                Click(form, "&Save");
                // The payment form is closed before the invoice window; the balance read
                // afterwards must be 50 − 30 = 20.
                form.Close();
                invoice.Close();
                decimal balance = Invoices.Select(connection, invoiceID).Balance;
                Payments.Delete(connection, PaymentFilter.CreateAllForEmployee(employeeID).List(connection).Single().PaymentID);
                Invoices.Delete(connection, invoiceID);
                Employees.Delete(connection, employeeID);
                Assert.True(offered);
                Assert.Equal(20m, balance);
            }
        }
    }
}
