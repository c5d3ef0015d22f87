/*
 * Shows the expense transactions matched by an ExpenseFilter and shapes its columns around the
 * filtered account. The constructor records every designer column in order. RequeryColumns
 * restores all of them and then removes the ones that do not apply. Requery builds each row by
 * checking which columns are still attached, so both methods must keep the same column order. Init
 * stores Global and the filter, subscribes to the expense sync and builds the columns, and it must
 * run before any requery. Adds and edits go through frmExpense and deletes go straight to the
 * database; sync broadcasts return through IRequeryExpense.Requery to refresh the rows and, on
 * account changes, the columns.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using QuaroTo;
using WellaRia;
using PrisaTia;
using WelleFen;

namespace ApexExpenseCtls
{
	/// <summary>
	/// Summary description for ctlExpenses.
	/// </summary>
	public class ctlExpenses : PrisaTia.ctlAxDetail, IRequeryExpense
	{
        private Global m_oGlobal;
        private System.Windows.Forms.ColumnHeader colEmployee;
        private System.Windows.Forms.ColumnHeader colCredit;
        private System.Windows.Forms.ColumnHeader colUsed;
        private System.Windows.Forms.ColumnHeader colAccumulated;
        private System.Windows.Forms.ColumnHeader colProject;
        private System.Windows.Forms.ColumnHeader colEffective;
        private System.Windows.Forms.ColumnHeader colNote;
        private System.Windows.Forms.ColumnHeader colReimbursed;
        private System.Windows.Forms.ColumnHeader colUnreimbursed;
        /// <summary>
        /// Supplies both the rows, through List, and the column rules, through its account and
        /// employee; it is set only by Init.
        /// </summary>
        private ExpenseFilter m_oFilter;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Holds every designer column in its original order. A header removed from lvItems is no
        /// longer in lvItems.Columns, so this list is the only way to put it back.
        /// </summary>
        private System.Collections.ArrayList m_oColumns = new ArrayList();

        public ctlExpenses()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

            foreach (ColumnHeader col in this.lvItems.Columns)
            {
                // The snapshot is taken in the constructor, before RequeryColumns can remove
                // anything.
                m_oColumns.Add(col);
            }

		}
        void IRequeryExpense.Requery(RequeryExpenseReasonEnum reason)
        {
            // Account options decide which columns exist, so the columns are rebuilt before the
            // rows; any other reason only reloads the rows.
            if (reason == RequeryExpenseReasonEnum.ExpenseAccountChanged) this.RequeryColumns();
            this.Requery();
        }
        public void RequeryColumns()
        {
            int i = 0;
            // Each missing column is inserted at its snapshot index, and all earlier columns are
            // already back in place, so the original order is restored. For example, with
            // colProject removed, i reaches 2 and the column goes back between Effective and
            // Credit.
            foreach (ColumnHeader colHdr in this.m_oColumns)
            {
                if ( ! this.lvItems.Columns.Contains(colHdr) ) 
                    this.lvItems.Columns.Insert(i, colHdr);
                i++;
            }

            // do format
            string currency = this.m_oGlobal.CompanySettings.Currency;
            // The labels are reset every time because an earlier non-accumulated account may have
            // changed colUsed to the bare currency.
            colCredit.Text = "Credit (+" + currency + ")";
            colUsed.Text = "Debit (-" + currency + ")";


            // When the filter has no account, every column stays.
            if (!(this.m_oFilter.AccountID.IsNull))
            {
                ExpenseAccountX account;
                using(SqlConnection cn = this.m_oGlobal.OpenConnection())
                {
                    if ( !(this.m_oFilter.Employees.EmployeeID.IsNull))
                    {
                        // Is it my employee?
                        WellaRia.Permissions.GetPermissionOnAttributeForCurrentUser(
                            cn, PermissionAttributeRWCDEnum.EmployeeExpensesApproved, this.m_oFilter.Employees.EmployeeID.ID);
                        // With a single employee in the filter the employee column is dropped, and
                        // Requery detects this to put the date in the first cell.
                        this.lvItems.Columns.Remove(this.colEmployee); // filtered one employee
                    }
                    account = ExpenseAccounts.Select(cn, this.m_oFilter.AccountID.ID);
                }

                // When no account is returned, all columns stay.
                if (account != null)
                {
                    if ( ! account.ProjectTracking)
                        this.lvItems.Columns.Remove(this.colProject);
                    if ( ! account.Reimbursable)
                    {
                        this.lvItems.Columns.Remove(this.colReimbursed);
                        this.lvItems.Columns.Remove(this.colUnreimbursed);
                    }
                    if ( ! account.Accumulated)
                    {
                        this.lvItems.Columns.Remove(this.colAccumulated);
                        this.lvItems.Columns.Remove(this.colCredit);
                        // With the credit column gone, the debit column shows every amount, so its
                        // header becomes just the currency.
                        this.colUsed.Text = currency;
                    }
                }                    
            }   
        }

        public void Init(Global global, ExpenseFilter filter)
        {
            global.Syncs.ExpenseSync.Subscribe(false, this);
            m_oGlobal = global;
            m_oFilter = filter;
            this.RequeryColumns();
        }
        public override void Requery()
        {

            ExpenseSelect[] expenses;
            bool hasAccum = false;

            using (SqlConnection cn = m_oGlobal.OpenConnection())
            {
                expenses = m_oFilter.List(cn, out hasAccum);
            }

            string sFormat = WelleFen.NullableDate.GetShortDateYYFormatString();
            this.lvItems.Items.Clear();


            foreach (ExpenseSelect expense in expenses)
            {
                // The item text starts empty and is set below, once it is known whether the first
                // column is the employee or the date.
                ListViewItem oItem = this.lvItems.Items.Add("");
                oItem.Tag = expense.ItemID;
              
                // assign the font
                if (expense.StatusID == EmployeeTimeStatusEnum.Denied)
                {
                    // Denied expenses are struck out and pending ones are italic; other statuses
                    // keep the default font.
                    oItem.Font = new Font(oItem.Font.FontFamily,
                        oItem.Font.Size, 
                        FontStyle.Strikeout);
                }
                else if (expense.StatusID == EmployeeTimeStatusEnum.Pending)
                {
                    oItem.Font = new Font(oItem.Font.FontFamily,
                        oItem.Font.Size, 
                        FontStyle.Italic);

                }
                // Display the columns in a different order depending on whether
                // I'm looking at all employees or only one.
                if(this.colEmployee.ListView == null) 
                     oItem.Text = expense.Date.ToString(sFormat);
                else
                {
                   // An attached colEmployee is the first column, so the name goes in the item
                   // text and the date becomes the first subitem.
                   oItem.Text = expense.Employee;
                   oItem.SubItems.Add(expense.Date.ToString(sFormat));
                }

                // Subitems are appended in the designer's column order and skip detached columns;
                // if this order diverged, values would land under the wrong headers.
                if (this.colProject.ListView != null)
                    oItem.SubItems.Add(expense.Project);

                // With one amount column the amount is negated: -12.5 shows "12.50". Otherwise an
                // amount of 25 shows "25.00" under Credit with a blank Debit, -30 shows a blank
                // Credit and "30.00", and zero goes to Debit as "0.00".
                if (this.colCredit.ListView == null)
                    oItem.SubItems.Add((-(expense.Amount)).ToString("0.00"));
                else if (expense.Amount > 0)
                {
                    oItem.SubItems.Add(expense.Amount.ToString("0.00"));
                    oItem.SubItems.Add(" ");
                }
                else
                {
                    oItem.SubItems.Add(" ");
                    oItem.SubItems.Add((-(expense.Amount)).ToString("0.00"));
                }
            
                if (this.colReimbursed.ListView != null) 
                    oItem.SubItems.Add(expense.Reimbursed.ToShortDateYYString(""));

                if (this.colUnreimbursed.ListView != null) 
                    oItem.SubItems.Add(expense.Unreimbursed.ToString("0.00"));

                if (this.colAccumulated.ListView != null) 
                    oItem.SubItems.Add(expense.Sum.ToString("0.00"));

                // The comment is always appended because the Employee Comment column is never
                // removed.
                oItem.SubItems.Add(expense.EmployeeComment);
            }

            this.EnableDisableButtons();
        }
        protected override void AddObject()
        {
            NullableInt accountID = NullableInt.Null;             
            // The filter's account is passed as the preset account when there is one; otherwise
            // the dialog gets Null.
            if (!(this.m_oFilter.AccountID.IsNull)) 
            {
                accountID.ID = this.m_oFilter.AccountID.ID; 
            }

            using (ApexExpenseCtls.frmExpense f = 
                       new ApexExpenseCtls.frmExpense())
            {
                f.ShowDialogForInsert(this, 
                    this.m_oGlobal, 
                    this.m_oFilter.Employees.EmployeeID,
                    accountID);
            }
        }
        protected override void EditObject()
        {
            using (ApexExpenseCtls.frmExpense f = 
                       new ApexExpenseCtls.frmExpense())
            {
                f.ShowDialogForUpdate(this, this.m_oGlobal, this.SelectedInt);
            }
        }
        protected override void DeleteObject()
        {
        
            if (StandardMsgs.ConfirmDelete(this))
            {
                using (SqlConnection cn = m_oGlobal.OpenConnection())
                {
                    WellaRia.Expenses.Delete(cn, this.SelectedInt);
                }
                // This broadcast reloads this list together with every other subscriber.
                m_oGlobal.Syncs.ExpenseSync.Requery(RequeryExpenseReasonEnum.ExpenseChanged); 
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_oGlobal != null)
                    m_oGlobal.Syncs.ExpenseSync.Unsubscribe(this);
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.colEffective = new System.Windows.Forms.ColumnHeader();
            this.colCredit = new System.Windows.Forms.ColumnHeader();
            this.colUsed = new System.Windows.Forms.ColumnHeader();
            this.colNote = new System.Windows.Forms.ColumnHeader();
            this.colReimbursed = new System.Windows.Forms.ColumnHeader();
            this.colAccumulated = new System.Windows.Forms.ColumnHeader();
            this.colEmployee = new System.Windows.Forms.ColumnHeader();
            this.colProject = new System.Windows.Forms.ColumnHeader();
            this.colUnreimbursed = new System.Windows.Forms.ColumnHeader();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lvItems
            // 
            this.lvItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colEmployee,
            this.colEffective,
            this.colProject,
            this.colCredit,
            this.colUsed,
            this.colReimbursed,
            this.colUnreimbursed,
            this.colAccumulated,
            this.colNote});
            this.lvItems.Size = new System.Drawing.Size(672, 296);
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(680, 64);
            // 
            // btnEdit
            // 
            this.btnEdit.Location = new System.Drawing.Point(680, 32);
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(680, 0);
            // 
            // panel1
            // 
            this.panel1.Size = new System.Drawing.Size(672, 296);
            // 
            // colEffective
            // 
            this.colEffective.Text = "Effective";
            // 
            // colCredit
            // 
            this.colCredit.Text = "Credit (+USD)";
            this.colCredit.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.colCredit.Width = 80;
            // 
            // colUsed
            // 
            this.colUsed.Text = "Debit (-USD)";
            this.colUsed.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.colUsed.Width = 80;
            // 
            // colNote
            // 
            this.colNote.Text = "Employee Comment";
            this.colNote.Width = 180;
            // 
            // colReimbursed
            // 
            this.colReimbursed.Text = "Reimbursed";
            this.colReimbursed.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.colReimbursed.Width = 72;
            // 
            // colAccumulated
            // 
            this.colAccumulated.Text = "Remaining";
            this.colAccumulated.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.colAccumulated.Width = 80;
            // 
            // colEmployee
            // 
            this.colEmployee.Text = "Employee";
            this.colEmployee.Width = 120;
            // 
            // colProject
            // 
            this.colProject.Text = "Project";
            this.colProject.Width = 120;
            // 
            // colUnreimbursed
            // 
            this.colUnreimbursed.Text = "Total Unreimbursed";
            this.colUnreimbursed.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.colUnreimbursed.Width = 112;
            // 
            // ctlExpenses
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.btnDelete,
            this.btnEdit,
            this.btnAdd,
            this.lvItems,
            this.panel1});
            this.Name = "ctlExpenses";
            this.Size = new System.Drawing.Size(776, 296);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

      }
}
