/*
 * Lists every expense account with its option flags in a list view and lets the user add, edit and
 * delete accounts through the shared detail base class. Init must run first: it stores the Global
 * that every later database call uses, subscribes the control to the expense sync and applies the
 * current user's permission on expense accounts. Add and edit open frmExpenseAccount as a modal
 * dialog. Delete removes the account in the database and then broadcasts an account change, which
 * comes back through IRequeryExpense.Requery and reloads this list. Dispose unsubscribes so the
 * sync stops calling a disposed control.
 */
using System.Windows.Forms;
using QuaroTo;
using PrisaTia;
using WelleFen;
using WellaRia;
using System.Data.SqlClient;

namespace ApexExpenseCtls
{
    /// <summary>
    /// Summary description for ctlExpenseAccounts.
    /// </summary>
    /// 

    public class ctlExpenseAccounts : PrisaTia.ctlAxDetail, IRequeryExpense
    {
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Set only by Init and null until then, so Requery and the add, edit and delete paths
        /// depend on Init having run.
        /// </summary>
        private Global m_oGlobal;
        private System.Windows.Forms.ColumnHeader columnHeader5;

        public ctlExpenseAccounts()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }
        public void Init(Global global)
        {
            global.Syncs.ExpenseSync.Subscribe(false, this);
            m_oGlobal = global;
            using (SqlConnection conn = global.OpenConnection())
            {
                // Stops initialisation with an error when the server is older than this screen
                // needs, before any permission is applied.
                Company.InsureServerVersionThrowError(conn, 73);
                this.SetPermission(WellaRia.Permissions.GetPermissionOnObjectForCurrentUser(conn, WellaRia.PermissionObjectWCDEnum.ExpenseAccounts));
            }
            
        }
        void IRequeryExpense.Requery(RequeryExpenseReasonEnum reason)
        {
            // Only account changes reload this list; plain expense changes leave it as it is.
            if (reason == RequeryExpenseReasonEnum.ExpenseAccountChanged) this.Requery();
        }
        public override void Requery()
        {
            ExpenseAccountX[] accounts;

            using (SqlConnection cn = m_oGlobal.OpenConnection())
            {
                accounts = ExpenseAccounts.List(cn);
            }

            // The list is cleared before the refill so that a reload replaces the rows instead of
            // appending duplicates.
            this.lvItems.Items.Clear();

            foreach (ExpenseAccountX account in accounts)
            {
                ListViewItem oItem = this.lvItems.Items.Add(account.Account);
                // The tag keeps the account ID so that each row can be matched back to its
                // database record.
                oItem.Tag = account.AccountID;
                // Subitems follow the designer's column order: Reimbursable, Accumulated, Project
                // Tracking, Note. Each flag shows "Yes" or a single space, so an account that is
                // only reimbursable shows "Yes", " ", " ".
                oItem.SubItems.Add(account.Reimbursable ? "Yes" : " ");
                oItem.SubItems.Add(account.Accumulated ? "Yes" : " ");
                oItem.SubItems.Add(account.ProjectTracking ? "Yes" : " ");
                oItem.SubItems.Add(StringUtilities.CleanNote(account.Note));
            }

            // This runs after the refill so the button state matches the new set of rows,
            // including an empty list.
            this.EnableDisableButtons();

        }
        protected override void AddObject()
        {
            using (ApexExpenseCtls.frmExpenseAccount f =
                       new ApexExpenseCtls.frmExpenseAccount())
            {
                f.ShowDialogForInsert(this, m_oGlobal);
            }
        }
        protected override void EditObject()
        {
            using (ApexExpenseCtls.frmExpenseAccount f =
                       new ApexExpenseCtls.frmExpenseAccount())
            {
                f.ShowDialogForUpdate(this, m_oGlobal, this.SelectedInt);
            }
        }
        protected override void DeleteObject()
        {
        
            if (StandardMsgs.ConfirmDelete(this))
            {
                using (SqlConnection cn = m_oGlobal.OpenConnection())
                {
                    WellaRia.ExpenseAccounts.Delete(cn, this.SelectedInt);
                }
                // The list is not reloaded here. The account broadcast updates every subscribed view,
                // including this one and any expense lists whose columns depend on account
                // options.
                m_oGlobal.Syncs.ExpenseSync.Requery(RequeryExpenseReasonEnum.ExpenseAccountChanged); 
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // m_oGlobal is null when Init never ran, and in that case there is no subscription
                // to remove.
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
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lvItems
            // 
            this.lvItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader5,
            this.columnHeader4});
            this.lvItems.Size = new System.Drawing.Size(432, 296);
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(440, 64);
            // 
            // btnEdit
            // 
            this.btnEdit.Location = new System.Drawing.Point(440, 32);
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(440, 0);
            // 
            // panel1
            // 
            this.panel1.Size = new System.Drawing.Size(432, 296);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Account";
            this.columnHeader1.Width = 120;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Reimbursable";
            this.columnHeader2.Width = 90;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Accumulated";
            this.columnHeader3.Width = 90;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Note";
            this.columnHeader4.Width = 180;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "Project Tracking";
            this.columnHeader5.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeader5.Width = 104;
            // 
            // ctlExpenseAccounts
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.btnDelete,
            this.btnEdit,
            this.btnAdd,
            this.lvItems,
            this.panel1});
            this.Name = "ctlExpenseAccounts";
            this.Size = new System.Drawing.Size(536, 296);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    
    
    }
}
