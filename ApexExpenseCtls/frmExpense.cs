/*
 * Modal dialog for creating or changing one expense: a person picker chooses the employee and an
 * embedded ctlExpense edits the other values. ShowDialogForInsert leaves m_oItemID null, while
 * ShowDialogForUpdate loads the stored expense and sets m_oItemID; Save then inserts or updates
 * inside a transaction. The Save button's enabled state acts as the unsaved-changes flag: edits
 * enable it, a successful save disables it, and the closing handler reads it to offer saving.
 * After the dialog returns, a single ExpenseChanged broadcast is sent if anything was saved.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using QuaroTo;
using PrisaTia;
using System.Data.SqlClient;
using WelleFen;
using WellaRia;
using SelriVel;


namespace ApexExpenseCtls
{
	/// <summary>
	/// Summary description for frmExpense.
	/// </summary>
	/// 
	public class frmExpense : System.Windows.Forms.Form
	{
        private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Button btnSave;
		protected System.Windows.Forms.Label lblEmployee;
        private ctlExpense ctlExpense1;
        private SelriVel.ctlSelectPerson ctlSelectPerson1;
        private System.Windows.Forms.Panel pnlButtons;
        private QuaroTo.Global m_oGlobal;
        /// <summary>
        /// Required designer variable.
        /// </summary>
		private System.ComponentModel.Container components = null;
        /// <summary>
        /// Null for a new expense and the expense ID when editing; Save uses it to choose between
        /// insert and update.
        /// </summary>
        private NullableInt m_oItemID = NullableInt.Null;
        /// <summary>
        /// Set by any successful save, so the broadcast after ShowDialog happens once even after
        /// several saves.
        /// </summary>
        private bool m_fChanged;
        public frmExpense()
		{		
			InitializeComponent();
		}
        public void ShowDialogForInsert(IWin32Window owner, 
                                       Global global,
                                       NullableInt employeeID,
                                       NullableInt accountID)
        {
            m_oGlobal = global;
            this.ctlSelectPerson1.Init(m_oGlobal);
            this.ctlSelectPerson1.Requery(employeeID, 
                                          employeeID.IsNull ? SelectPersonOptionEnum.Unspecified : SelectPersonOptionEnum.None);     
                                       
            this.ctlExpense1.Init(global, accountID);

            base.ShowDialog();
            // ShowDialog blocks until the form closes, so the broadcast comes after any save made
            // by the closing handler.
            if (m_fChanged) global.Syncs.ExpenseSync.Requery(RequeryExpenseReasonEnum.ExpenseChanged);
       
        }
        private void ctlExpense1_PreferredHeightChanged(object sender, EventArgs e)
        {
            this.ctlExpense1.Height = this.ctlExpense1.PreferredHeight;
            // Fits the form to the control above the button panel: Top 32 plus height 184 plus the
            // 40-pixel panel gives the designer's client height of 256.
            this.ClientSize = new Size(this.ClientSize.Width, this.ctlExpense1.Top + this.ctlExpense1.PreferredHeight + this.pnlButtons.Height);
        }

        public void ShowDialogForUpdate(IWin32Window owner, 
                                       Global global,
                                       int itemID)
        {
            m_oItemID.ID = itemID;
            m_oGlobal = global;

            WellaRia.Expense expense;
            using(SqlConnection cn = m_oGlobal.OpenConnection())
            {
                expense = WellaRia.Expenses.Select(cn, itemID);
            }

            // The error is thrown before the form is shown when the row no longer exists.
            if (expense == null) throw new ApplicationException("The expense was deleted.");

            this.ctlSelectPerson1.Init(m_oGlobal);
            this.ctlSelectPerson1.Requery(NullableInt.Int(expense.EmployeeID), 
                                          SelectPersonOptionEnum.None);     

            this.ctlExpense1.Init(global, expense, NullableInt.Int(expense.AccountID));

            base.ShowDialog();
            if (m_fChanged) global.Syncs.ExpenseSync.Requery(RequeryExpenseReasonEnum.ExpenseChanged);

        }
        private void btnSave_Click(object sender, System.EventArgs e)
        {
            this.Save();
            // If Save throws, Close is skipped and the dialog stays open with its edits. Close
            // raises Closing, which then finds Save disabled.
            base.Close();          
        }
        private void Save()
        {

            // An employee must be chosen before anything is written.
            if (this.ctlSelectPerson1.SelectedID.IsNull )
            {
                throw new FriendlyException("You must select an employee.");           
            }
            // A new Expense is filled from the controls on each save instead of changing a loaded
            // one.
            WellaRia.Expense expense = new WellaRia.Expense();
            expense.EmployeeID = this.ctlSelectPerson1.SelectedInt ;
            this.ctlExpense1.GetValues(expense);
            using (SqlConnection cn = m_oGlobal.OpenConnection())
            {
              
                using (SqlTransaction tn = cn.BeginTransaction())
                {
                    if (this.m_oItemID.IsNull)
                    {
                        expense.Insert(tn, NullableInt.Null);
                    }
                    else 
                    {
                        expense.Update(tn, m_oItemID.ID);
                    }

                    // An exception before Commit leaves the transaction uncommitted when it is
                    // disposed.
                    tn.Commit();
                }
            }
            m_fChanged = true;
            // Disabling Save marks the changes as saved, so closing does not offer to save them
            // again.
            this.btnSave.Enabled = false;
        }

        private void ctlExpense1_Changed(object sender, EventArgs e)
        {
            // Also wired to the person picker's SelectionChangeCommitted, so choosing another
            // employee counts as a change.
            this.btnSave.Enabled = true;
        }

        private void frmExpense_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // btnSave.Enabled tells SaveChanges whether unsaved edits exist.
            WelleFen.SaveChangesResult saveResult = StandardMsgs.SaveChanges(this, this.btnSave.Enabled);
            if (saveResult == SaveChangesResult.SaveChanges){
                this.Save();
            }
            else if (saveResult == SaveChangesResult.Cancel)
            {
                // Cancel keeps the form open; any other result except SaveChanges lets it close
                // without saving.
                e.Cancel = true;
            }        
        }


        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnClose = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.lblEmployee = new System.Windows.Forms.Label();
            this.ctlExpense1 = new ApexExpenseCtls.ctlExpense();
            this.ctlSelectPerson1 = new SelriVel.ctlSelectPerson();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnClose.Location = new System.Drawing.Point(312, 8);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(96, 24);
            this.btnClose.TabIndex = 30;
            this.btnClose.Text = "&Close";
            // 
            // btnSave
            // 
            this.btnSave.Enabled = false;
            this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnSave.Location = new System.Drawing.Point(208, 8);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(96, 24);
            this.btnSave.TabIndex = 20;
            this.btnSave.Text = "&Save";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // lblEmployee
            // 
            this.lblEmployee.Location = new System.Drawing.Point(40, 8);
            this.lblEmployee.Name = "lblEmployee";
            this.lblEmployee.Size = new System.Drawing.Size(80, 21);
            this.lblEmployee.TabIndex = 2;
            this.lblEmployee.Text = "Employee";
            this.lblEmployee.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ctlExpense1
            // 
            this.ctlExpense1.Location = new System.Drawing.Point(8, 32);
            this.ctlExpense1.Name = "ctlExpense1";
            this.ctlExpense1.Size = new System.Drawing.Size(400, 184);
            this.ctlExpense1.TabIndex = 10;
            this.ctlExpense1.Changed += new System.EventHandler(this.ctlExpense1_Changed);
            this.ctlExpense1.PreferredHeightChanged += new System.EventHandler(this.ctlExpense1_PreferredHeightChanged);
            // 
            // ctlSelectPerson1
            // 
            this.ctlSelectPerson1.Location = new System.Drawing.Point(120, 8);
            this.ctlSelectPerson1.Name = "ctlSelectPerson1";
            this.ctlSelectPerson1.Size = new System.Drawing.Size(206, 21);
            this.ctlSelectPerson1.TabIndex = 3;
            this.ctlSelectPerson1.SelectionChangeCommitted += new System.EventHandler(this.ctlExpense1_Changed);
            // 
            // pnlButtons
            //
            this.pnlButtons.Controls.Add(this.btnSave);
            this.pnlButtons.Controls.Add(this.btnClose);
            this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlButtons.Location = new System.Drawing.Point(0, 216);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(418, 40);
            this.pnlButtons.TabIndex = 31;
            // 
            // frmExpense
            //
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(418, 256);
            this.Controls.Add(this.pnlButtons);
            this.Controls.Add(this.ctlSelectPerson1);
            this.Controls.Add(this.ctlExpense1);
            this.Controls.Add(this.lblEmployee);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmExpense";
            this.ShowInTaskbar = false;
            this.Text = "Liability Transaction";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmExpense_Closing);
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);
          }
		#endregion




    }
}
