/*
 * Exercises benefits, payroll and receivables through the same business-object calls the screens
 * make. Each test opens its own connection with TestDatabase.Open and builds fresh rows, giving
 * names a suffix through TestDatabase.Unique. Small helpers add the employee, ledger account,
 * benefit, enrolment, invoice and payment rows that later calls refer to by the IDs they return.
 * The results are then read back through list, select and report calls, and the derived totals are
 * checked. Most tests end by making one change the database refuses, and Shown turns that refusal
 * into the message a user would see.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using WelleFen;
using WellaRia;
using Xunit;

namespace InstantHR.Tests
{
    // Benefits and money (benefits setup and enrolment, TDRPs, COBRA, deductions, invoices,
    // payments, statements, the payroll wizard's paychecks, expenses and the benefit and
    // receivables reports) through the business objects the screens use, against the SQL Server
    // stand-in and db/40-44.
    public class DbMoney
    {
        /// <summary>
        /// Shared by AddAccount for ledger account numbers. Random.Next excludes its upper bound,
        /// so the numbers run from 100000 to int.MaxValue - 1.
        /// </summary>
        static readonly Random random = new Random();

        // The message the program shows for a refused change.
        static string Shown(Exception refused)
        {
            // GetInnerSqlException looks for a SqlException inside the refusal; its outer out
            // value is not used here. When none is found, sql is null and the refusal itself is
            // formatted instead.
            string outer;
            Exception sql = Data.GetInnerSqlException(refused, out outer);
            return TALLETRAUtilities.GetErrorMessage(sql ?? refused);
        }

        /// <summary>
        /// Inserts an employee with only a first name and a unique last name. It returns the new
        /// ID, which every other helper and test keys on.
        /// </summary>
        static int AddEmployee(SqlConnection connection, string first)
        {
            return Employees.Insert(connection, "", first, "", TestDatabase.Unique("Money"), "", "");
        }

        /// <summary>
        /// Creates an account of the given type with no parent and a random number. Taxes and
        /// paychecks later name the returned ID as their debit and credit accounts.
        /// </summary>
        static int AddAccount(SqlConnection connection, string name, LedgerAccountTypeEnum type)
        {
            LedgerAccount account = new LedgerAccount { Account = name, Number = random.Next(100000, int.MaxValue), ParentAccountID = NullableInt.Null };
            return account.Insert(connection, type);
        }

        /// <summary>
        /// The name passes through TestDatabase.Unique, so two calls with "Health" in one test
        /// still give two separate benefits.
        /// </summary>
        static int AddBenefit(SqlConnection connection, string name)
        {
            return new InsuranceBenefit { Benefit = TestDatabase.Unique(name), Note = "", DeductionCode = "" }.Insert(connection);
        }

        /// <summary>
        /// Records one enrolment with Family coverage and fixed provider and plan. It is eligible
        /// two months ago, first enrolled one month ago, and has no last-enrolled, notified,
        /// declined or expiry date. The tests then list such a row as "Enrolled" and as active.
        /// </summary>
        static void Enrol(SqlConnection connection, int employeeID, int benefitID, decimal employeePremium, decimal employerPremium)
        {
            EmployeeBenefit enrolment = new EmployeeBenefit
            {
                EmployeeID = employeeID, BenefitID = benefitID, Provider = "Blue", Plan = "PPO", Coverage = "Family",
                EmployeePremium = employeePremium, EmployerPremium = employerPremium, IndividualPolicyNumber = "", GroupPolicyNumber = "G1", Note = "",
                Eligible = new NullableDate(DateTime.Today.AddMonths(-2)), FirstEnrolled = new NullableDate(DateTime.Today.AddMonths(-1)),
                LastEnrolled = NullableDate.Null, Notified = NullableDate.Null, Declined = NullableDate.Null, Expires = NullableDate.Null
            };
            // Update is the only call that stores the enrolment here; no Insert is made before it.
            enrolment.Update(connection);
        }

        /// <summary>
        /// Uses the first template listed, so at least one template must already exist or the
        /// indexing throws. Each rate becomes a one-unit line numbered by its position, so the
        /// total is the sum of the rates: 100 and 25.5 give 125.5.
        /// </summary>
        static int AddInvoice(SqlConnection connection, int employeeID, DateTime due, params decimal[] lines)
        {
            int templateID = InvoiceTemplates.List(connection)[0].TemplateID;
            int invoiceID = new Invoice { EmployeeID = employeeID, TemplateID = templateID, Due = due }.Insert(connection);
            for (int i = 0; i < lines.Length; i++)
                new InvoiceDetail { Text = "Premium " + i, Units = 1, UnitRate = lines[i], Order = i }.Insert(connection, invoiceID);
            return invoiceID;
        }

        /// <summary>
        /// Takes the first payment type listed. The payment stays unapplied until PaymentDetail
        /// rows are inserted against its ID.
        /// </summary>
        static int AddPayment(SqlConnection connection, int employeeID, decimal total)
        {
            return new Payment { EmployeeID = employeeID, TypeID = PaymentTypes.List(connection)[0].Key, TransactionNumber = "1001", Received = DateTime.Today, Total = total }
                .Insert(connection);
        }

        [Fact]
        public void BenefitsAndPremiumsAreSetUpAndADuplicateBenefitIsRefused()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                int health = AddBenefit(connection, "Health");
                int dental = AddBenefit(connection, "Dental");
                new BenefitPremium { Provider = "Blue", Plan = "PPO", Coverage = "Single", HomeZIP = "", EmployeePremium = 50, EmployerPremium = 150 }.Insert(connection, health);
                new BenefitPremium { Provider = "Blue", Plan = "PPO", Coverage = "Family", HomeZIP = "", EmployeePremium = 90, EmployerPremium = 310 }.Insert(connection, health);

                string healthName = InsuranceBenefits.GetInsuranceFromInsuranceID(connection, health);
                Assert.Contains(healthName, InsuranceBenefits.List(connection).Select(b => b.Benefit));
                Assert.Contains(dental, InsuranceBenefits.List(connection).Select(b => b.BenefitID));
                // Single was inserted before Family, yet Family is expected first, so the premiums
                // come back sorted by coverage rather than by insertion order.
                Assert.Equal(new[] { "Family", "Single" }, BenefitPremiums.List(connection, health).Select(p => p.Coverage).ToArray());
                Assert.Contains("PPO", InsuranceBenefits.ListUniquePlans(connection));

                // Reuses the stored name, unique suffix included, so the second insert really
                // duplicates the first. ThrowsAny accepts any exception type.
                Exception refused = Assert.ThrowsAny<Exception>(() => new InsuranceBenefit { Benefit = healthName, Note = "" }.Insert(connection));
                Assert.StartsWith("You entered two benefits with the same name.", Shown(refused));
            }
        }

        [Fact]
        public void EnrolmentInBenefitsAndTDRPsIsListedAndABlankTDRPIsRefused()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                int employee = AddEmployee(connection, "Enrolled");
                int health = AddBenefit(connection, "Health");
                int dental = AddBenefit(connection, "Dental");
                Enrol(connection, employee, health, 90, 310);
                Enrol(connection, employee, dental, 10, 20);
                bool authorized;
                // authorized is an out flag set by the list call; the test requires it true. Both
                // sides are sorted, so only which benefits show "Enrolled" is compared, not their
                // order.
                EmployeeBenefitSelect[] enrolments = BenefitFilter.Employee(employee).List(connection, out authorized);
                Assert.True(authorized);
                Assert.Equal(new[] { health, dental }.OrderBy(i => i), enrolments.Where(e => e.Enrollment == "Enrolled").Select(e => e.BenefitID).OrderBy(i => i));
                // Push takes a transaction and is expected to return 1. After the commit, the
                // health enrolment, whose provider, plan and coverage match this premium, reads 95
                // instead of the 90 Enrol stored.
                SqlTransaction transaction = connection.BeginTransaction();
                Assert.Equal(1, new BenefitPremium { Provider = "Blue", Plan = "PPO", Coverage = "Family", HomeZIP = "", EmployeePremium = 95, EmployerPremium = 320 }
                    .Push(transaction, health));
                // The commit must come before the connection is used bare again: SqlClient refuses
                // a command on a connection with a pending local transaction unless the command is
                // given that transaction.
                transaction.Commit();
                Assert.Equal(95m, EmployeeBenefits.Select(connection, employee, health).EmployeePremium);

                transaction = connection.BeginTransaction();
                // The TDRP insert takes the transaction, and it is committed before the matching
                // tiers are inserted on the bare connection.
                int tdrp = new TDRP { TDRPName = TestDatabase.Unique("401k"), Note = "", AccountNumber = "A1", MaxEmployeeContributionPercent = 15 }.Insert(transaction);
                transaction.Commit();
                // Two matching tiers are added. The expected 3.5 for an employee contribution of 4
                // breaks down as follows: the first 3 at rate 100 gives 3, and the 1 between 3 and
                // the second maximum of 5 at rate 50 gives 0.5.
                new TDRPMatching { Maximum = 3, Rate = 100 }.Insert(connection, tdrp);
                new TDRPMatching { Maximum = 5, Rate = 50 }.Insert(connection, tdrp);
                Assert.Equal(3.5m, TDRPs.GetEmployerContribution(connection, tdrp, 4));
                // Update stores the employee's enrolment with the same 3.5. The listing then
                // returns it with that amount and the status "Enrolled".
                new EmployeeTDRP { EmployeeID = employee, TDRPID = tdrp, EmployeeContribution = 4, EmployerContribution = 3.5m, Note = "",
                    FirstEnrolled = new NullableDate(DateTime.Today) }.Update(connection);
                EmployeeTDRPSelect enrolled = EmployeeTDRPs.List(connection, employee).Single(t => t.TDRPID == tdrp);
                Assert.Equal(3.5m, enrolled.EmployerContribution);
                Assert.Equal("Enrolled", enrolled.Enrollment);

                // A TDRP with an empty name is refused with exactly this text.
                Exception refused = Assert.ThrowsAny<Exception>(() => TDRPs.Insert(connection, new TDRP { TDRPName = "", Note = "", AccountNumber = "" }));
                Assert.Equal("The name of the TDRP cannot be left blank. Please enter a name.", Shown(refused));
            }
        }

        // Reports > Benefits > Insurance Enrollment... with "Exclude people who are not actively enrolled" ticked.
        [Fact]
        public void ActiveInsuranceEnrollmentLeavesOutTheEnrolmentsNotActive()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                int enrolled = AddEmployee(connection, "Enrolled");
                int notEligible = AddEmployee(connection, "NotEligible");
                int health = AddBenefit(connection, "Health");
                Enrol(connection, enrolled, health, 90, 310);
                // Filters on the one new benefit. The employee who never enrolled still appears in
                // the unfiltered list. With ExcludeInactive set, comparing to a one-element array
                // means the enrolled employee is the only row left for this uniquely named
                // benefit.
                BenefitFilter filter = new BenefitFilter { BenefitID = new NullableInt(health) };
                bool authorized;
                Assert.Contains(notEligible, filter.List(connection, out authorized).Select(e => e.EmployeeID));
                filter.ExcludeInactive = true;
                Assert.Equal(new[] { enrolled }, filter.List(connection, out authorized).Select(e => e.EmployeeID));
            }
        }

        [Fact]
        public void COBRAIsTrackedWithItsEventsAndTrackingWithoutAFirstPaymentIsRefused()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                int employee = AddEmployee(connection, "Cobra");
                // Two qualifying events are created with 18 and 36 months of coverage. Only the
                // first sets Termination, which the select below reads back.
                int quit = new COBRAQE { Event = TestDatabase.Unique("Quit"), MonthsCoverage = 18, Termination = true }.Insert(connection);
                int divorce = new COBRAQE { Event = TestDatabase.Unique("Divorce"), MonthsCoverage = 36 }.Insert(connection);
                Assert.Equal(36, COBRAQEs.List(connection).Single(e => e.EventID == divorce).MonthsCoverage);
                Assert.True(COBRAQEs.Select(connection, quit).Termination);

                EmployeeCOBRA cobra = new EmployeeCOBRA
                {
                    Track = true, FirstPaymentDue = NullableDate.Null, NextPaymentDue = NullableDate.Null, Eligible = new NullableDate(DateTime.Today),
                    Notified = NullableDate.Null, Expires = new NullableDate(DateTime.Today.AddMonths(18)), FirstEnrolled = NullableDate.Null,
                    LastEnrolled = NullableDate.Null, Declined = NullableDate.Null, FirstQEID = NullableInt.Int(quit), FirstQEDate = new NullableDate(DateTime.Today)
                };
                // Track is set while FirstPaymentDue is null, so the update is refused. The same
                // object, once given a due date 30 days out, saves, and the select returns the
                // tracking flag, the event and that date.
                Exception refused = Assert.ThrowsAny<Exception>(() => cobra.Update(connection, employee));
                Assert.Equal("When tracking COBRA, you must specify the date that the first COBRA payment is due.", Shown(refused));

                cobra.FirstPaymentDue = new NullableDate(DateTime.Today.AddDays(30));
                cobra.Update(connection, employee);
                EmployeeCOBRASelect tracked = EmployeeCOBRAs.Select(connection, employee);
                Assert.True(tracked.Track);
                Assert.Equal(quit, tracked.FirstQEID.ID);
                Assert.Equal(DateTime.Today.AddDays(30), tracked.FirstPaymentDue.Date);
            }
        }

        [Fact]
        public void DeductionsAreOrderedForAnEmployeeAndAnOrderedDeductionCannotBeDeleted()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                int employee = AddEmployee(connection, "Deducted");
                int dues = new Deduction { Text = TestDatabase.Unique("Dues"), Code = "UD" }.Insert(connection);
                int parking = new Deduction { Text = TestDatabase.Unique("Parking"), Code = "PK" }.Insert(connection);
                // Update records each employee deduction, with amounts of 12.5 and 40.
                new EmployeeDeduction { EmployeeID = employee, DeductionID = dues, Amount = 12.5m, Comment = "" }.Update(connection);
                new EmployeeDeduction { EmployeeID = employee, DeductionID = parking, Amount = 40, Comment = "lot B" }.Update(connection);
                // The list holds every deduction of the database; this test's two carry the amounts.
                Assert.Equal(new[] { 12.5m, 40m }, EmployeeDeductions.List(connection, employee).Where(d => d.DeductionID == dues || d.DeductionID == parking).Select(d => d.Amount).OrderBy(a => a).ToArray());

                // Dues is assigned to the employee, so its deletion is refused. The list call
                // after it confirms the deduction is still there.
                Exception refused = Assert.ThrowsAny<Exception>(() => Deductions.Delete(connection, dues));
                Assert.StartsWith("You cannot delete this deduction because it has been assigned to employees.", Shown(refused));
                Assert.Contains(dues, Deductions.List(connection).Select(d => d.DeductionID));
            }
        }

        [Fact]
        public void AnInvoiceTotalsItsLinesAndACreditAboveTheBalanceIsRefused()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                int employee = AddEmployee(connection, "Invoiced");
                int templateID = new InvoiceTemplate { Template = TestDatabase.Unique("Monthly"), SenderText = "Acme", RemitText = "Net 30" }.Insert(connection);
                Assert.Equal("Net 30", InvoiceTemplates.Select(connection, templateID).RemitText);
                int invoiceID = AddInvoice(connection, employee, DateTime.Today.AddDays(30), 100, 25.5m);
                // A credit of 5.5 lowers the balance but not the total: the total is 125.5 = 100 +
                // 25.5, and the balance is 120 = 125.5 − 5.5.
                new InvoiceCredit { Comment = "goodwill", Amount = 5.5m, Date = DateTime.Today }.Insert(connection, invoiceID);

                InvoiceSelect invoice = Invoices.Select(connection, invoiceID);
                Assert.Equal(125.5m, invoice.Total);
                Assert.Equal(120m, invoice.Balance);
                // The employee is new and has one invoice, so Single succeeds.
                Assert.Equal(invoiceID, InvoiceFilter.InvoicesForEmployee(employee).List(connection).Single().InvoiceID);

                // A credit of 500 exceeds the remaining balance of 120 and is refused.
                Exception refused = Assert.ThrowsAny<Exception>(() => new InvoiceCredit { Comment = "too much", Amount = 500, Date = DateTime.Today }.Insert(connection, invoiceID));
                Assert.StartsWith("Overpayment.", Shown(refused));
            }
        }

        [Fact]
        public void APaymentIsAppliedToInvoicesAndMoreThanItsTotalIsRefused()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                int employee = AddEmployee(connection, "Payer");
                int first = AddInvoice(connection, employee, DateTime.Today, 60);
                int second = AddInvoice(connection, employee, DateTime.Today, 40);
                int paymentID = AddPayment(connection, employee, 100);
                // 60 settles the first invoice, so its balance reads 0, and 30 of the second
                // invoice's 40 is paid. That gives applied 90 = 60 + 30 and unapplied 10 = 100 −
                // 90. Split is true because one payment covers two invoices.
                new PaymentDetail { InvoiceID = first, Applied = 60, Comment = "" }.Insert(connection, paymentID);
                new PaymentDetail { InvoiceID = second, Applied = 30, Comment = "" }.Insert(connection, paymentID);

                PaymentSelect payment = Payments.Select(connection, paymentID);
                Assert.Equal(90m, payment.Applied);
                Assert.Equal(10m, payment.Unapplied);
                Assert.True(payment.Split);
                Assert.Equal(2, PaymentDetails.List(connection, paymentID).Length);
                Assert.Equal(0m, Invoices.Select(connection, first).Balance);

                // A refund of 20 would bring applied plus refunded to 110, over the payment's
                // total of 100.
                Exception refused = Assert.ThrowsAny<Exception>(() => new PaymentRefund { Comment = "", Amount = 20, Date = DateTime.Today }.Insert(connection, paymentID));
                Assert.StartsWith("The amount of money applied and/or refunded cannot exceed the total payment.", Shown(refused));
            }
        }

        [Fact]
        public void AStatementAgesTheBalancesAndAPaidInvoiceCannotBeDeleted()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                int employee = AddEmployee(connection, "Statement");
                // The late invoice is 80 and fell due 45 days ago; 30 is paid against it, leaving
                // 50. The current invoice is 20 and due today.
                int late = AddInvoice(connection, employee, DateTime.Today.AddDays(-45), 80);
                int current = AddInvoice(connection, employee, DateTime.Today, 20);
                new PaymentDetail { InvoiceID = late, Applied = 30, Comment = "" }.Insert(connection, AddPayment(connection, employee, 30));

                DataTable statement;
                // Batches.Prepare stores the employee IDs and returns the batch ID the statement
                // query reads. The reader is converted inside using, so it is closed before the
                // assertions run.
                using (IDataReader reader = Statements.ListAsReader(connection, Batches.Prepare(connection, new[] { employee }), DateTime.Today, new StatementFilter()))
                    statement = Data.ConvertDataReaderToDataTable(reader);
                // There is one row per invoice, with the late one first.
                Assert.Equal(new[] { late, current }, statement.Rows.Cast<DataRow>().Select(r => (int)r["InvoiceID"]).ToArray());
                // The first row's figures cover both invoices. Amount Due is 70 = 50 + 20; the 50
                // still owed on the late invoice is under "Amount Due 60", and the 20 is under the
                // current column.
                Assert.Equal(70m, (decimal)statement.Rows[0]["Amount Due"]);
                Assert.Equal(50m, (decimal)statement.Rows[0]["Amount Due 60"]);
                Assert.Equal(20m, (decimal)statement.Rows[0]["Current Amount Due"]);

                // The late invoice has a payment applied, so deleting it is refused. The current
                // invoice has none and deletes without error.
                Exception refused = Assert.ThrowsAny<Exception>(() => Invoices.Delete(connection, late));
                Assert.StartsWith("You cannot delete this invoice because payments have already been applied against it.", Shown(refused));
                Invoices.Delete(connection, current);
            }
        }

        [Fact]
        public void ThePayrollPaycheckWithholdsTaxesAndLeviesAndALineWithCreditAndDebitIsRefused()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                int employee = AddEmployee(connection, "Paid");
                int wages = AddAccount(connection, "Wages", LedgerAccountTypeEnum.Expense);
                int cash = AddAccount(connection, "Cash", LedgerAccountTypeEnum.Asset);
                int payable = AddAccount(connection, "Payable", LedgerAccountTypeEnum.Liability);
                // The tax is inserted through a transaction that is committed before the
                // connection is used again. Both rates are 6.2, and there is a lifetime maximum of
                // 5000 but no annual one.
                SqlTransaction transaction = connection.BeginTransaction();
                int tax = TaxesMarginal.Insert(transaction, new TaxMarginal { TaxName = TestDatabase.Unique("FICA"), AnnualMaximum = NullableDecimal.Null,
                    LifetimeMaximum = new NullableDecimal(5000m), EmployeeCreditAccountID = payable, EmployerCreditAccountID = payable, EmployerDebitAccountID = wages,
                    EmployeeRate = 6.2m, EmployerRate = 6.2m });
                transaction.Commit();
                Assert.Equal(5000m, Taxes.List(connection).Single(t => t.TaxID == tax).LifetimeMaximum.Decimal);
                // Check = true attaches the tax to the employee. The levy of 25 is booked to the
                // payable account and is not taxable.
                new EmployeeTax { EmployeeID = employee, TaxID = tax, Check = true }.Update(connection);
                new EmployeeLevy { AccountID = payable, Amount = 25, Taxable = false }.Insert(connection, employee);

                // The batch holds two transactions for the employee: the paycheck with TypeID 1
                // and the employer share with TypeID 2. PayChecks.Insert fills both from gross
                // wages of 2000.
                int batch = new LedgerTransactionBatch { ParentBatchID = NullableInt.Null, Batch = TestDatabase.Unique("Payroll") }.Insert(connection);
                int check = new LedgerTransaction { BatchID = NullableInt.Int(batch), PersonID = NullableInt.Int(employee), Transaction = "PayCheck", TypeID = 1, Number = "" }.Insert(connection);
                int share = new LedgerTransaction { BatchID = NullableInt.Int(batch), PersonID = NullableInt.Int(employee), Transaction = "Employer", TypeID = 2, Number = "" }.Insert(connection);
                PayChecks.Insert(connection, batch, employee, 2000, wages, cash);
                // The employer share is 6.2% of 2000 = 124, entered as one debit and one credit.
                // Each line sets only one side, so Debit + Credit is the line's amount.
                Assert.Equal(new[] { 124m, 124m }, PayChecks.List(connection, share).Select(l => l.Debit + l.Credit).ToArray());

                PayCheckSelect[] lines = PayChecks.List(connection, check);
                // The paycheck balances at 2000 each way. The credits are 25 for the levy, 124 for
                // the employee's tax and 1851 net, where 1851 = 2000 − 124 − 25.
                Assert.Equal(2000m, lines.Sum(l => l.Debit));
                Assert.Equal(2000m, lines.Sum(l => l.Credit));
                Assert.Equal(new[] { 25m, 124m, 1851m }, lines.Where(l => l.Credit > 0).Select(l => l.Credit).OrderBy(c => c).ToArray());

                // A single line carrying both a credit and a debit is refused.
                Exception refused = Assert.ThrowsAny<Exception>(() => new PayCheck { AccountID = cash, Credit = 5, Debit = 5, Description = "" }.Insert(connection, check));
                Assert.Equal("One ledger entry cannot contain both a credit and a debit.", Shown(refused));
            }
        }

        [Fact]
        public void ExpensesAreRecordedAndReimbursedAndAReimbursedPendingExpenseIsRefused()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                int employee = AddEmployee(connection, "Spender");
                int travel = new ExpenseAccount { Account = TestDatabase.Unique("Travel"), Flags = ExpenseAccountFlagEnum.Reimbursable }.Insert(connection);
                // Only this expense is Approved. The 70 expense below sets no status.
                new Expense { EmployeeID = employee, AccountID = travel, Date = DateTime.Today, Amount = 50, StatusID = EmployeeTimeStatusEnum.Approved }
                    .Insert(connection, NullableInt.Null);
                new Expense { EmployeeID = employee, AccountID = travel, Date = DateTime.Today, Amount = 70, EmployeeComment = "hotel" }
                    .Insert(connection, NullableInt.Null);

                // The batch reimbursement over today's dates records check CHK0100 on the approved
                // 50 only. The 70 stays without a Reimbursed date, which gives Sum 120 = 50 + 70
                // and Unreimbursed 70 on the first row.
                Expenses.BatchReimburse(connection, false, DateTime.Today, DateTime.Today, "CHK0100");
                bool authorized;
                ExpenseSelect[] listed = new ExpenseFilter { Employees = FilterCriteriaEmployees.Employee(employee) }.List(connection, out authorized);
                Assert.Equal(new[] { 50m, 70m }, listed.Select(e => e.Amount).OrderBy(a => a).ToArray());
                Assert.Equal("CHK0100", listed.Single(e => e.Amount == 50).ReimbursedCheck);
                Assert.True(listed.Single(e => e.Amount == 70).Reimbursed.IsNull);
                Assert.Equal(120m, listed[0].Sum);
                Assert.Equal(70m, listed[0].Unreimbursed);

                // An expense that carries a Reimbursed date but is not approved is refused when
                // inserted.
                Expense pending = new Expense { EmployeeID = employee, AccountID = travel, Date = DateTime.Today, Amount = 9, Reimbursed = new NullableDate(DateTime.Today) };
                Exception refused = Assert.ThrowsAny<Exception>(() => pending.Insert(connection, NullableInt.Null));
                Assert.StartsWith("Reimbursed expenses must be approved.", Shown(refused));
            }
        }

        [Fact]
        public void BenefitReportsSumThePremiumsInForce()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                int ann = AddEmployee(connection, "Ann");
                int bob = AddEmployee(connection, "Bob");
                int health = AddBenefit(connection, "Health");
                // The two employees' premiums are 90 + 310 = 400 and 10 + 290 = 300, so the plan
                // row shows 2 employees and a total premium of 700.
                Enrol(connection, ann, health, 90, 310);
                Enrol(connection, bob, health, 10, 290);
                int batch = Batches.Prepare(connection, new[] { ann, bob });
                bool authorized;

                DataTable perPlan = InsuranceBenefits.ListPremiumsPerProviderPlanAsTable(connection, batch, out authorized);
                DataRow plan = perPlan.Rows.Cast<DataRow>().Single(r => (string)r["Benefit"] == InsuranceBenefits.GetInsuranceFromInsuranceID(connection, health));
                Assert.Equal(2, (int)plan["Employees"]);
                Assert.Equal(700m, (decimal)plan["Total Premium"]);
                Assert.Equal(2, InsuranceBenefits.ListPremiumsPerEmployeeAsTable(connection, batch, out authorized).Rows.Count);

                // The pivot sums employee premiums only, 90 + 10 = 100. The check adds every
                // decimal cell in every row, so any other decimal in the table would change that
                // figure.
                DataTable pivot = EmployeeBenefits.Pivot(connection, EmployeeBenefitReportAxisEnum.Insurance, EmployeeBenefitReportAxisEnum.Coverage,
                    EmployeeBenefitFunctionEnum.Sum, EmployeeBenefitDataEnum.EmployeePremiums, DateTime.Today, batch, out authorized);
                Assert.True(authorized);
                Assert.Equal(100m, pivot.Rows.Cast<DataRow>().Select(r => r.ItemArray.OfType<decimal>().Sum()).Sum());
            }
        }

        // Reports > Benefits > Estimate of Paid Benefit Premiums over all dates: this month's premiums are counted.
        [Fact]
        public void TheEstimateOfPaidPremiumsOverAllDatesCountsThisMonth()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                int health = AddBenefit(connection, "Health");
                Enrol(connection, AddEmployee(connection, "Eve"), health, 90, 310);
                bool authorized;
                // The range spans every date. The row keyed by today's "yyyy-MM" must total 400 =
                // 90 + 310. SingleOrDefault gives 0 when no such row exists, which then fails
                // against 400.
                DataTable estimate = EmployeeBenefits.ListEstimateAsTable(connection, DateTime.MinValue, DateTime.MaxValue, new NullableInt(health), out authorized);
                Assert.Equal(400m, estimate.Rows.Cast<DataRow>().Where(r => (string)r["Month"] == DateTime.Today.ToString("yyyy-MM")).Select(r => (decimal)r["Total Premium"]).SingleOrDefault());
            }
        }

        [Fact]
        public void ReceivablesReportsListTheFilteredInvoicesAndPayments()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                int employee = AddEmployee(connection, "Receivable");
                int paid = AddInvoice(connection, employee, DateTime.Today, 30);
                AddInvoice(connection, employee, DateTime.Today, 45);
                // The first invoice is paid in full. With Paid = False only the 45 invoice is
                // left, while the unfiltered list has both invoices.
                new PaymentDetail { InvoiceID = paid, Applied = 30, Comment = "" }.Insert(connection, AddPayment(connection, employee, 30));

                DataTable open = new InvoiceFilter { EmployeeID = NullableInt.Int(employee), Paid = TriState.False }.ListAsTable(connection);
                Assert.Equal(new[] { 45m }, open.Rows.Cast<DataRow>().Select(r => (decimal)r["Balance"]).ToArray());
                Assert.Equal(2, new InvoiceFilter { EmployeeID = NullableInt.Int(employee) }.ListAsTable(connection).Rows.Count);

                // The employee's one payment is fully applied, so its Status reads "Applied".
                DataTable payments = new PaymentFilter { EmployeeID = NullableInt.Int(employee) }.ListAllColumns(connection);
                Assert.Equal("Applied", (string)payments.Rows.Cast<DataRow>().Single()["Status"]);
            }
        }
    }
}
