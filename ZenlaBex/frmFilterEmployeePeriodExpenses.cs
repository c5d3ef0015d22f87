/*
 * Shows the expense and liability detail report for one employee over a chosen period, with an
 * optional expense account filter added to the inherited employee and period filter form.
 * ShowDialog loads the account list before the base dialog opens. When the employee choice is
 * confirmed, the form fills a table through an expense filter and sets the column captions from
 * the company currency. It then either explains why the result is empty or runs a matrix report
 * and opens it in a viewer under the owner's MDI parent.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;
using TorvaTor;

namespace ZenlaBex
{
    /// <summary>
    /// Summary description for frmFilterEmployeePeriodExpenses.
    /// </summary>
    public class frmFilterEmployeePeriodExpenses : frmFilterEmployeePeriod
    {
        private Label label1;
        private SelriVel.ctlSelectExpenseAccount ctlAccountID;
        private System.ComponentModel.Container components = null;

        public frmFilterEmployeePeriodExpenses()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        public void ShowDialog(
            IWin32Window owner, Global global, NullableInt employeeID, SelectedPeriod selectedPeriod)
        {
            // The account list has to be loaded before the base dialog shows, because the dialog
            // runs modally from that call.
            this.ctlAccountID.Init(global);
            this.ctlAccountID.Requery("<All>");

            base.ShowDialog(owner, global, employeeID, selectedPeriod);
        }

        protected override void OpenReportAfterVerifyingEmployeeSelection()
        {
            if (this.EmployeeID.IsNull)
            {
                StandardMsgs.Warn(this, "Select an employee.", "No Employee Selected");
                return;
            }

            // The filter combines the base form's period bounds, the single selected employee and
            // the chosen account.
            ExpenseFilter f = new ExpenseFilter();
            base.GetPeriod(out f.DateMin, out f.DateMax);
            f.Employees = FilterCriteriaEmployees.Employee(this.EmployeeID.ID);
            f.AccountID = this.ctlAccountID.SelectedID;

            // ListAsTable fills t and reports through authorized whether every matching entry
            // could be read.
            bool authorized = false;
            DataTable t = new DataTable("Table");
            DataColumnCollection columns = t.Columns;
            string currency = this.m_oGlobal.CompanySettings.Currency;
            columns.Add("Account", typeof(string));
            columns.Add("Date", typeof(DateTime)).Caption = "Effective";
            columns.Add("Project", typeof(string));
            columns.Add("Credit", typeof(decimal)).Caption = "Credit (+" + currency + ")";
            DataColumn debitColumn = columns.Add("Debit", typeof(decimal));
            columns.Add("Reimbursed Date", typeof(DateTime)).Caption = "Remibursed";
            columns.Add("Unreimbursed", typeof(decimal)).Caption = "Total Unreimbursed";
            using (SqlConnection connection = m_oGlobal.OpenConnection())
                f.ListAsTable(connection, t, out authorized);
            // Captions are set after empty columns are dropped. With a currency of "USD", if
            // Credit remains the debit column reads "Debit (-USD)"; if Credit was dropped it reads
            // just "USD".
            WelleFen.Data.RemoveEmptyColumns(t);
            if (t.Columns.Contains("Credit"))
                debitColumn.Caption = "Debit (-" + currency + ")";
            else
                debitColumn.Caption = currency;

            //display empty data message
            if (t.Rows.Count == 0)
            {
                // An empty table with authorized false is reported as a permission problem rather
                // than a lack of matches.
                StandardMsgs.Inform(this, authorized ?
                    "No entries matched your criteria." :
                    "You lack read permission on employee expenses and liabilities.",
                    "Empty Report"
                );
                return;
            }

            string title = "Expenses and Liabilities Detail";
            string subtitle = this.ctlEmployeeID.SelectedText + " " + base.ctlPeriod.GetPeriodText(true);

            // Rows the user may read are still shown, with a warning that the report is
            // incomplete.
            if (!authorized)
                StandardMsgs.Warn(this,
                    "This report is incomplete because you lack read permission on some entries.",
                    "Incomplete Report"
                );

            // The filter form closes once the report has run, and the viewer opens under the MDI
            // parent of the form's owner.
            rptMatrix report = new rptMatrix();
            report.Run(t.DefaultView, title, subtitle);
            this.Close();
            Form mdiParent = WindowUtilities.GetMDIParent(base.Owner);
            frmReportViewer reportViewer = new frmReportViewer();
            reportViewer.Show(mdiParent, this.m_oGlobal, report);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.ctlAccountID = new SelriVel.ctlSelectExpenseAccount();
            this.SuspendLayout();
            // 
            // ctlPeriod
            // 
            this.ctlPeriod.Location = new Point(8, 72);
            this.ctlPeriod.TabIndex = 40;
            this.ctlPeriod.Visible = true;
            // 
            // btnClose
            // 
            this.btnClose.Location = new Point(304, 208);
            this.btnClose.TabIndex = 110;
            this.btnClose.Visible = true;
            // 
            // btnPreview
            // 
            this.btnPreview.Location = new Point(200, 208);
            this.btnPreview.TabIndex = 100;
            this.btnPreview.Visible = true;
            // 
            // ctlEmployeeID
            // 
            this.ctlEmployeeID.Size = new Size(206, 22);
            this.ctlEmployeeID.Visible = true;
            // 
            // label3
            // 
            this.label3.Visible = true;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(16, 32);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(56, 21);
            this.label1.TabIndex = 10;
            this.label1.Text = "Account";
            this.label1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // ctlAccountID
            // 
            this.ctlAccountID.DropDownStyle = ComboBoxStyle.DropDownList;
            this.ctlAccountID.Location = new Point(72, 32);
            this.ctlAccountID.MaxDropDownItems = 8;
            this.ctlAccountID.Name = "ctlAccountID";
            this.ctlAccountID.Size = new Size(178, 21);
            this.ctlAccountID.TabIndex = 12;
            // 
            // frmFilterEmployeePeriodExpenses
            // 
            this.AutoScaleBaseSize = new Size(5, 13);
            this.ClientSize = new System.Drawing.Size(410, 240);
            this.Controls.AddRange(new Control[] {
                this.label1,
                this.ctlAccountID,
                this.btnClose,
                this.btnPreview,
                this.ctlEmployeeID,
                this.label3,
                this.ctlPeriod,
            });
            this.Name = "frmFilterEmployeePeriodExpenses";
            this.Text = "Expense and Liability Detail";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
