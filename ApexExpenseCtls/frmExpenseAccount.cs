/*
 * Edits one expense account in a modal dialog. ShowDialogForInsert starts from a blank
 * ExpenseAccount, while ShowDialogForUpdate reads the row and keeps its ID. Both fill the controls
 * through LoadFields, which leaves Save disabled until an edit fires a change handler. Save builds
 * the account from the controls, inserts or updates it depending on whether an ID is held, and
 * then requeries the expense sync. The enabled state of Save serves as the dirty flag that the
 * Closing handler uses to offer saving pending edits.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using QuaroTo;
using WellaRia;

namespace ApexExpenseCtls
{
	/// <summary>
	/// Adds or edits an expense account: its name, whether it is reimbursable, accumulated,
	/// tracked by project or needs approval, and a note. A save tells every expense screen through
	/// the expense sync that the accounts changed.
	/// </summary>
	public class frmExpenseAccount : Form
	{
		private Global m_oGlobal;
		/// <summary>
		/// Null selects the insert path in Save; after an insert it holds the new ID, so any later
		/// Save updates that row.
		/// </summary>
		private NullableInt m_iAccountID = NullableInt.Null;

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtAccount;
		private System.Windows.Forms.CheckBox chkReimbursable;
		private System.Windows.Forms.CheckBox chkAccumulated;
		private System.Windows.Forms.CheckBox chkProjectTracking;
		private System.Windows.Forms.CheckBox chkRequiresApproval;
		private System.Windows.Forms.TextBox txtNote;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnClose;
		private System.ComponentModel.Container components = null;

		public frmExpenseAccount()
		{
			InitializeComponent();
		}

		public void ShowDialogForInsert(IWin32Window owner, Global global)
		{
			m_oGlobal = global;
			Text = "Add Expense Account";
			LoadFields(new ExpenseAccount());
			ShowDialog(owner);
		}

		public void ShowDialogForUpdate(IWin32Window owner, Global global, int accountID)
		{
			m_oGlobal = global;
			// Set before the read so that Save takes the update path for this account.
			m_iAccountID = new NullableInt(accountID);
			ExpenseAccountX account;
			using (SqlConnection cn = global.OpenConnection())
				account = ExpenseAccounts.Select(cn, accountID);
			Text = "Update Expense Account";
			LoadFields(account);
			ShowDialog(owner);
		}

		/// <summary>
		/// The change handlers are attached after loading, so only the user's edits enable Save.
		/// </summary>
		private void LoadFields(ExpenseAccount account)
		{
			txtAccount.Text = account.Account;
			chkReimbursable.Checked = account.Reimbursable;
			chkAccumulated.Checked = account.Accumulated;
			chkProjectTracking.Checked = account.ProjectTracking;
			chkRequiresApproval.Checked = account.RequiresApproval;
			txtNote.Text = account.Note;
			btnSave.Enabled = false;
			EventHandler enable = new EventHandler(EnableSave);
			txtAccount.TextChanged += enable;
			txtNote.TextChanged += enable;
			// A second call to LoadFields would attach the handlers again; EnableSave only sets
			// true, so repeats do no harm.
			foreach (CheckBox c in new CheckBox[] { chkReimbursable, chkAccumulated, chkProjectTracking, chkRequiresApproval })
				c.CheckedChanged += enable;
		}

		private void EnableSave(object sender, EventArgs e)
		{
			btnSave.Enabled = true;
		}

		private void Save()
		{
			// Flags starts from whatever a new ExpenseAccount holds and gains one bit per checked
			// box; for example, Reimbursable and RequiresApproval checked give those two flags
			// combined with OR.
			ExpenseAccount account = new ExpenseAccount();
			// Only the name is trimmed; the note is stored exactly as typed.
			account.Account = txtAccount.Text.Trim();
			account.Note = txtNote.Text;
			if (chkReimbursable.Checked) account.Flags |= ExpenseAccountFlagEnum.Reimbursable;
			if (chkAccumulated.Checked) account.Flags |= ExpenseAccountFlagEnum.Accumulated;
			if (chkProjectTracking.Checked) account.Flags |= ExpenseAccountFlagEnum.ProjectTracking;
			if (chkRequiresApproval.Checked) account.Flags |= ExpenseAccountFlagEnum.RequiresApproval;
			using (SqlConnection cn = m_oGlobal.OpenConnection())
			{
				if (m_iAccountID.IsNull)
					m_iAccountID = new NullableInt(account.Insert(cn));
				else
					account.Update(cn, m_iAccountID.ID);
			}
			// Cleared after the write so that the Closing prompt, which follows btnSave_Click,
			// sees no pending edits.
			btnSave.Enabled = false;
			// The reason tells sync listeners that the account list itself changed.
			m_oGlobal.Syncs.ExpenseSync.Requery(RequeryExpenseReasonEnum.ExpenseAccountChanged);
		}

		private void btnSave_Click(object sender, EventArgs e)
		{
			Save();
			// Close raises frmExpenseAccount_Closing, which now receives false for pending edits
			// because Save just disabled the button.
			Close();
		}

		private void frmExpenseAccount_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// btnSave.Enabled tells SaveChanges whether edits are pending. Save writes them before
			// the form closes, Cancel keeps the dialog open, and any other result closes without
			// saving.
			switch (StandardMsgs.SaveChanges(this, btnSave.Enabled))
			{
				case SaveChangesResult.Save:
					Save();
					break;
				case SaveChangesResult.Cancel:
					e.Cancel = true;
					break;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.txtAccount = new System.Windows.Forms.TextBox();
			this.chkReimbursable = new System.Windows.Forms.CheckBox();
			this.chkAccumulated = new System.Windows.Forms.CheckBox();
			this.chkProjectTracking = new System.Windows.Forms.CheckBox();
			this.chkRequiresApproval = new System.Windows.Forms.CheckBox();
			this.txtNote = new System.Windows.Forms.TextBox();
			this.btnSave = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1, txtAccount
			// 
			this.label1.Location = new System.Drawing.Point(8, 11);
			this.label1.Size = new System.Drawing.Size(56, 16);
			this.label1.Text = "Account:";
			this.txtAccount.Location = new System.Drawing.Point(64, 8);
			this.txtAccount.MaxLength = 50;
			this.txtAccount.Size = new System.Drawing.Size(280, 20);
			this.txtAccount.TabIndex = 0;
			// 
			// check boxes
			// 
			Check(this.chkReimbursable, "Reimbursable", 64, 36, 1);
			Check(this.chkAccumulated, "Accumulated", 200, 36, 2);
			Check(this.chkProjectTracking, "Tracked by project", 64, 60, 3);
			Check(this.chkRequiresApproval, "Requires approval", 200, 60, 4);
			// 
			// label2, txtNote
			// 
			this.label2.Location = new System.Drawing.Point(8, 91);
			this.label2.Size = new System.Drawing.Size(56, 16);
			this.label2.Text = "Note:";
			this.txtNote.Location = new System.Drawing.Point(64, 88);
			this.txtNote.MaxLength = 1000;
			this.txtNote.Multiline = true;
			this.txtNote.Size = new System.Drawing.Size(280, 64);
			this.txtNote.TabIndex = 5;
			// 
			// btnSave, btnClose
			// 
			this.btnSave.Enabled = false;
			this.btnSave.Location = new System.Drawing.Point(160, 160);
			this.btnSave.Size = new System.Drawing.Size(88, 24);
			this.btnSave.TabIndex = 6;
			this.btnSave.Text = "&Save";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(256, 160);
			this.btnClose.Size = new System.Drawing.Size(88, 24);
			this.btnClose.TabIndex = 7;
			this.btnClose.Text = "Close";
			// 
			// frmExpenseAccount
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(352, 192);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.label1, this.txtAccount, this.chkReimbursable, this.chkAccumulated, this.chkProjectTracking,
				this.chkRequiresApproval, this.label2, this.txtNote, this.btnSave, this.btnClose});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmExpenseAccount";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmExpenseAccount_Closing);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Gives each check box the same size along with its position, caption and tab order; only
		/// InitializeComponent calls it.
		/// </summary>
		private static void Check(CheckBox box, string text, int left, int top, int tabIndex)
		{
			box.Location = new System.Drawing.Point(left, top);
			box.Size = new System.Drawing.Size(136, 20);
			box.Text = text;
			box.TabIndex = tabIndex;
		}
		#endregion
	}
}
