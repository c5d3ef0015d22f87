/*
 * Drives the benefits, receivables and expense dialogs and controls the way a user would, and then
 * reads the database to check what they wrote. Most tests fill a dialog's fields from its Shown
 * handler, because the dialog is shown modally and code after the show call runs only once it has
 * closed. Each button is pressed by its caption through Click. Saved rows are found again by the
 * name made with TestDatabase.Unique, and most tests delete them before asserting, so a failed
 * assert does not leave them behind. Sync subscriptions on a new Global record whether the lists
 * were told about the change.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using QuaroTo;
using Global = QuaroTo.Global;
using WellaRia;
using WelleFen;
using Xunit;

namespace InstantHR.Tests
{
    // Benefits, receivables and expenses through the forms and controls the main window and the
    // person window open with their Global (004 TalriRex, 033 ObteMex, 032 ApexExpenseCtls),
    // against the SQL Server stand-in and db/.
    public class MoneyJobs
    {
        /// <summary>
        /// Looks only at the form's direct child buttons and matches the caption exactly, mnemonic
        /// ampersand included, as in "&amp;Save". Single throws if no button or several buttons
        /// match, so a renamed button fails the test here rather than at an assert.
        /// </summary>
        static void Click(Form form, string text)
        {
            form.Controls.OfType<Button>().Single(b => b.Text == text).PerformClick();
        }

        /// <summary>
        /// ORs every mask it receives into Reasons, so after a test Reasons holds the union of all
        /// requery reasons raised. An exact equality assert therefore also fails if any extra
        /// reason was signalled.
        /// </summary>
        class ExpenseListener : IRequeryExpense
        {
            public RequeryExpenseReasonEnum Reasons;
            public void Requery(RequeryExpenseReasonEnum reasonMask) { Reasons |= reasonMask; }
        }

        // Benefits > Add Tax-Deferred Retirement Plan.
        [Fact]
        public void ARetirementPlanAddedFromTheBenefitsMenuIsSavedAndTheListsTold()
        {
            Global global = TestDatabase.NewGlobal();
            bool told = false;
            // Subscribes before the dialog opens, so a notification raised during Save sets told.
            global.Syncs.TDRPsSync.Subscribe(new VoidDelegate(() => told = true));
            string name = TestDatabase.Unique("401k");
            using (TalriRex.frmTDRP form = new TalriRex.frmTDRP())
            {
                form.Shown += delegate
                {
                    // The indexes follow the order of the form's Controls collection, so
                    // reordering the designer's text boxes changes which field receives the name
                    // and which receives the account number.
                    TextBox[] boxes = form.Controls.OfType<TextBox>().ToArray();
                    boxes[0].Text = name;
                    boxes[1].Text = "ACC-9";
                    Click(form, "&Save");
                };
                form.ShowDialogForInsert(null, global);
                Assert.True(form.Saved);
            }
            using (SqlConnection connection = TestDatabase.Open())
            {
                // Single on the unique name fails if the save wrote no row or more than one. The
                // row is deleted before the asserts so that cleanup runs even when they fail.
                TDRPX saved = TDRPs.List(connection).Single(t => t.TDRPName == name);
                TDRPs.Delete(connection, saved.TDRPID);
                Assert.Equal("ACC-9", saved.AccountNumber);
            }
            // Checked last, after cleanup, because the subscription set told while the dialog
            // saved.
            Assert.True(told);
        }

        // Benefits > List / Edit Benefits: the list's menu entry Add TDRP... opens the plan dialog, as its button does.
        [Fact]
        public void TheBenefitListsAddTDRPMenuEntryOpensThePlanDialog()
        {
            using (TalriRex.ctlBenefits benefits = new TalriRex.ctlBenefits())
            {
                benefits.Init(TestDatabase.NewGlobal());
                // The entry is found by its caption, ampersand included. The test expects Opens to
                // report exactly one form type, the plan dialog, when the entry is clicked.
                MenuItem item = TestDatabase.Find<ListView>(benefits).ContextMenu.MenuItems.Cast<MenuItem>().Single(i => i.Text == "Add &TDRP...");
                Assert.Equal(new[] { "TalriRex.frmTDRP" }, MainMenuJobs.Opens(item.PerformClick, false));
            }
        }

        // Benefits > COBRA Qualifying Events: rows entered in the grid are saved when the dialog closes.
        [Fact]
        public void AQualifyingEventEnteredInTheCOBRADialogIsSavedWhenItCloses()
        {
            Global global = TestDatabase.NewGlobal();
            bool told = false;
            global.Syncs.COBRAQESync.Subscribe(new VoidDelegate(() => told = true));
            string name = TestDatabase.Unique("Divorce");
            using (TalriRex.frmCOBRAQEs form = new TalriRex.frmCOBRAQEs())
            {
                form.Shown += delegate
                {
                    // The values are positional: DBNull for the first column of a new row, then
                    // the event name, 36 and false. The lookup below matches the name by Event and
                    // checks 36 against MonthsCoverage.
                    TestDatabase.Find<TalriRex.ctlCOBRAQEs>(form).Table.Rows.Add(new object[] { DBNull.Value, name, 36, false });
                    // Nothing is written while the row is added; pressing OK is what saves it, as
                    // the query after the dialog shows.
                    Click(form, "OK");
                };
                form.ShowDialog(null, global);
            }
            using (SqlConnection connection = TestDatabase.Open())
            {
                COBRAQEX saved = COBRAQEs.List(connection).Single(q => q.Event == name);
                COBRAQEs.Delete(connection, saved.EventID);
                Assert.Equal(36, saved.MonthsCoverage);
            }
            Assert.True(told);
        }

        // Benefits > Import Enrollment: known employees and benefits are written, the rest skipped.
        [Fact]
        public void AnEnrollmentFileImportsTheRowsItCanMatchAndSkipsTheOthers()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                string benefit = TestDatabase.Unique("Dental");
                int benefitID = new InsuranceBenefit { Benefit = benefit, Note = "", DeductionCode = "" }.Insert(connection);
                int employeeID = Employees.Insert(connection, "", "Ann", "", TestDatabase.Unique("Import"), "", "");
                // Column settings are 0-based indexes into each row, and -1 marks a field the file
                // does not supply.
                BenefitImportSettings settings = new BenefitImportSettings();
                settings.EmployeeIdentification = EmployeeIdentificationColumnEnum.EmployeeID;
                settings.EmployeeColumn = 0;
                settings.BenefitColumn = new NullableInt(1);
                settings.ProviderColumn = 2;
                settings.EmployeePremiumColumn = 3;
                settings.EmployerPremiumColumn = 4;
                // Column 3 is read as a total, and the employee premium is the total minus the
                // employer premium: "$100.00" minus "60" gives 40, the value asserted below. The
                // currency sign in the cell must therefore be accepted.
                settings.EmployeePremiumEqualsTotalMinusEmployer = true;
                settings.VolumeColumn = settings.PlanColumn = settings.CoverageColumn = -1;
                settings.IndividualPolicyNumberColumn = settings.GroupPolicyNumberColumn = settings.NoteColumn = -1;
                settings.EligibleColumn = settings.NotifiedColumn = settings.ExpiresColumn = -1;
                settings.FirstEnrolledColumn = settings.LastEnrolledColumn = settings.DeclinedColumn = -1;
                // Three rows, but the counts asserted below are 1 imported and 1 skipped, so the
                // header row is counted as neither. Row two gives the benefit name in lower case
                // and must still match. Row three names a benefit that does not exist and is the
                // skipped one.
                string[][] rows = {
                    new[] { "Employee", "Benefit", "Provider", "Total", "Employer" },
                    new[] { employeeID.ToString(), benefit.ToLower(), "Acme Dental", "$100.00", "60" },
                    new[] { employeeID.ToString(), "No Such Benefit", "Acme", "1", "1" } };

                int imported, skipped;
                TalriRex.frmBenefitImport.Import(connection, rows, settings, out imported, out skipped);

                // The enrollment is read before the benefit is deleted, because the asserts need
                // its values.
                EmployeeBenefitSelect enrollment = EmployeeBenefits.Select(connection, employeeID, benefitID);
                InsuranceBenefits.Delete(connection, benefitID);
                Assert.Equal(1, imported);
                Assert.Equal(1, skipped);
                Assert.Equal("Acme Dental", enrollment.Provider);
                Assert.Equal(40m, enrollment.EmployeePremium);
                Assert.Equal(60m, enrollment.EmployerPremium);
            }
        }

        // Person window, benefits tab: deduction amounts are saved in the person window's transaction.
        [Fact]
        public void ADeductionAmountEditedOnThePersonWindowIsSavedInItsTransaction()
        {
            Global global = TestDatabase.NewGlobal();
            int employeeID, deductionID;
            using (SqlConnection connection = TestDatabase.Open())
            {
                employeeID = Employees.Insert(connection, "", "Bo", "", TestDatabase.Unique("Deduct"), "", "");
                deductionID = new Deduction { Text = TestDatabase.Unique("Union dues"), Code = "UD" }.Insert(connection);
            }
            using (TalriRex.ctlEmployeeDeductions deductions = new TalriRex.ctlEmployeeDeductions())
            {
                deductions.Init(global);
                deductions.Requery(employeeID);
                // Column 0 holds the deduction ID. The asserts further down show that column 2 is
                // saved as Amount and column 3 as Comment.
                DataRow row = deductions.Table.Rows.Cast<DataRow>().Single(r => (int)r[0] == deductionID);
                row[2] = 12.5m;
                row[3] = "monthly";
                Assert.True(deductions.Dirty);
                using (SqlConnection connection = TestDatabase.Open())
                {
                    // Save writes through the caller's transaction, and nothing is visible to
                    // other connections until Commit. This mirrors the person window saving all
                    // its tabs together.
                    SqlTransaction transaction = connection.BeginTransaction();
                    deductions.Save(transaction);
                    transaction.Commit();
                }
                // Dirty is checked as false only after AcceptChanges, which comes after the
                // commit.
                deductions.AcceptChanges();
                Assert.False(deductions.Dirty);
            }
            using (SqlConnection connection = TestDatabase.Open())
            {
                EmployeeDeductionSelect saved = EmployeeDeductions.List(connection, employeeID).Single(d => d.DeductionID == deductionID);
                // The employee's deduction row is reset to a zero amount and an empty comment, not
                // deleted, before the deduction itself is removed.
                new EmployeeDeduction { EmployeeID = employeeID, DeductionID = deductionID, Amount = 0, Comment = "" }.Update(connection);
                Deductions.Delete(connection, deductionID);
                Assert.Equal(12.5m, saved.Amount);
                Assert.Equal("monthly", saved.Comment);
            }
        }

        // Receivables > List / Edit Invoice Templates > Add.
        [Fact]
        public void AnInvoiceTemplateAddedInItsDialogIsSaved()
        {
            Global global = TestDatabase.NewGlobal();
            string name = TestDatabase.Unique("Monthly");
            using (ObteMex.frmInvoiceTemplate form = new ObteMex.frmInvoiceTemplate())
            {
                form.Shown += delegate
                {
                    TextBox[] boxes = form.Controls.OfType<TextBox>().ToArray();
                    boxes[0].Text = name;
                    boxes[1].Text = "HR Dept";
                    Click(form, "&Save");
                };
                form.ShowDialogForInsert(null, global);
                Assert.True(form.Saved);
            }
            using (SqlConnection connection = TestDatabase.Open())
            {
                // Looked up by the unique template name; SenderText is where the second text box's
                // value should land.
                InvoiceTemplateX saved = InvoiceTemplates.List(connection).Single(t => t.Template == name);
                InvoiceTemplates.Delete(connection, saved.TemplateID);
                Assert.Equal("HR Dept", saved.SenderText);
            }
        }

        // Receivables > Record Payment: the payment window, inside the main window, saves a payment.
        [Fact]
        public void APaymentRecordedInThePaymentWindowIsSavedAndTheListsTold()
        {
            Global global = TestDatabase.NewGlobal();
            bool told = false;
            global.Syncs.PaymentsSync.Subscribe(new VoidDelegate(() => told = true));
            int employeeID;
            using (SqlConnection connection = TestDatabase.Open())
            {
                employeeID = Employees.Insert(connection, "", "Cy", "", TestDatabase.Unique("Pay"), "", "");
                // Gives the payment type selector at least one entry. SelectedIndex 0 picks the
                // first entry, which need not be the type inserted here.
                PaymentTypes.Insert(connection, TestDatabase.Unique("Check"));
            }
            // A bare MDI container acts as the main window, and it is shown first so the payment
            // window has an open parent to appear inside.
            using (Form main = new Form { IsMdiContainer = true })
            {
                main.Show();
                ObteMex.frmPayment form = new ObteMex.frmPayment();
                form.ShowForInsert(main, global, new NullableInt(employeeID));
                TestDatabase.Find<SelriVel.ctlSelectPaymentType>(form).SelectedIndex = 0;
                // The amount goes into the NumericUpDown held inside the ctlAxNUD control, not
                // into the outer control.
                TestDatabase.Find<NumericUpDown>(TestDatabase.Find<PrisaTia.ctlAxNUD>(form)).Text = "75";
                // The first text box directly on the form takes the transaction number, as the
                // assert on TransactionNumber confirms.
                form.Controls.OfType<TextBox>().First().Text = "1001";
                Click(form, "&Save");
                form.Close();
            }
            using (SqlConnection connection = TestDatabase.Open())
            {
                // The employee is new, so Single expects exactly the one payment just recorded.
                // This test removes neither the payment, the employee nor the payment type.
                PaymentSelect saved = PaymentFilter.CreateAllForEmployee(employeeID).List(connection).Single();
                Assert.Equal(75m, saved.Total);
                Assert.Equal("1001", saved.TransactionNumber);
            }
            Assert.True(told);
        }

        // Person window, Expenses > Accounts > Add: a new account is saved and every expense screen told.
        [Fact]
        public void AnExpenseAccountAddedInItsDialogIsSavedAndTheExpenseScreensTold()
        {
            Global global = TestDatabase.NewGlobal();
            ExpenseListener listener = new ExpenseListener();
            global.Syncs.ExpenseSync.Subscribe(false, listener);
            string name = TestDatabase.Unique("Mileage");
            using (ApexExpenseCtls.frmExpenseAccount form = new ApexExpenseCtls.frmExpenseAccount())
            {
                form.Shown += delegate
                {
                    form.Controls.OfType<TextBox>().First().Text = name;
                    // Only Reimbursable is ticked; Accumulated is left as the dialog sets it, and
                    // the assert below expects false.
                    form.Controls.OfType<CheckBox>().Single(c => c.Text == "Reimbursable").Checked = true;
                    Click(form, "&Save");
                };
                form.ShowDialogForInsert(null, global);
            }
            using (SqlConnection connection = TestDatabase.Open())
            {
                ExpenseAccountX saved = ExpenseAccounts.List(connection).Single(a => a.Account == name);
                ExpenseAccounts.Delete(connection, saved.AccountID);
                Assert.True(saved.Reimbursable);
                Assert.False(saved.Accumulated);
            }
            // Equality, not a flag test: a single save must raise exactly the
            // ExpenseAccountChanged reason and nothing else.
            Assert.Equal(RequeryExpenseReasonEnum.ExpenseAccountChanged, listener.Reasons);
        }

        // An account added while the person window's Expenses tab is open is offered in its list.
        [Fact]
        public void AnExpenseAccountAddedIsOfferedInTheOpenExpensesTab()
        {
            Global global = TestDatabase.NewGlobal();
            string name = TestDatabase.Unique("Tolls");
            int employeeID;
            using (SqlConnection connection = TestDatabase.Open())
                employeeID = Employees.Insert(connection, "", "Di", "", TestDatabase.Unique("Spends"), "", "");
            using (ApexExpenseCtls.ctlEmployeeExpenses tab = new ApexExpenseCtls.ctlEmployeeExpenses())
            using (ApexExpenseCtls.frmExpenseAccount form = new ApexExpenseCtls.frmExpenseAccount())
            {
                // The tab is set up before the dialog saves, so it is already listening when the
                // new account is added.
                tab.Init(global, employeeID);
                form.Shown += delegate
                {
                    form.Controls.OfType<TextBox>().First().Text = name;
                    Click(form, "&Save");
                };
                form.ShowDialogForInsert(null, global);
                // Read after the dialog has closed; the new account must already be among the
                // selector's items without the tab being reloaded by the test.
                bool offered = TestDatabase.Find<SelriVel.ctlSelectExpenseAccount>(tab).Items.OfType<ExpenseAccountX>().Any(a => a.Account == name);
                using (SqlConnection connection = TestDatabase.Open())
                {
                    // Both the account and the employee are removed before the assert, so a
                    // failure leaves neither behind.
                    ExpenseAccounts.Delete(connection, ExpenseAccounts.List(connection).Single(a => a.Account == name).AccountID);
                    Employees.Delete(connection, employeeID);
                }
                Assert.True(offered);
            }
        }

        // A fresh setting shows the employee in the first column and no column for the optional fields.
        [Fact]
        public void TheEnrollmentImportStartsAFreshSettingsOptionalColumnsAtNone()
        {
            // A temporary CSV file with a header line and one data row; its header names supply
            // the column captions.
            string path = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllLines(path, new[] { "EmployeeID,Benefit,Provider,Eligible", "1,Dental,Acme,01/15/2026" });
            using (TalriRex.frmBenefitImport form = new TalriRex.frmBenefitImport())
            {
                string[] boxes = null;
                form.Shown += delegate
                {
                    // LoadFile and ShowColumns are private and are reached by reflection. If
                    // either is renamed, GetMethod returns null and Invoke throws a
                    // NullReferenceException.
                    typeof(TalriRex.frmBenefitImport).GetMethod("LoadFile", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { path });
                    typeof(TalriRex.frmBenefitImport).GetMethod("ShowColumns", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, null);
                    // Captions are read in the order of the panel's Controls collection, and that
                    // order decides which box is treated as the employee box.
                    boxes = form.Controls.OfType<Panel>().Single().Controls.OfType<ComboBox>().Select(box => box.Text).ToArray();
                    // Closing the form inside Shown ends ShowDialog, so the test continues once
                    // the captions have been read.
                    form.Close();
                };
                form.ShowDialog(null, TestDatabase.NewGlobal());
                System.IO.File.Delete(path);
                // The caption combines the 1-based column number with the file's header name, so
                // column 0 reads "1: EmployeeID".
                Assert.Equal("1: EmployeeID", boxes[0]);
                Assert.All(boxes.Skip(1), text => Assert.Equal("<None>", text));
            }
        }
    }
}
