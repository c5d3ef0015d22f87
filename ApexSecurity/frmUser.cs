/*
 * Runs the shared frmAccount dialog for either an existing user or a new account. For an existing
 * user, loading and saving are left to the base; a new account gets a single page. In new mode the
 * password boxes appear only for a SQL Server login, and SaveConnection creates the account once
 * from the trimmed name.
 */
using System.Data.SqlClient;
using System.Windows.Forms;
using WellaRia;

namespace ApexSecurity
{
	/// <summary>
	/// A database user's properties: note, role membership and permissions; or, opened for a new
	/// account, the Windows account or SQL Server login to give access to the database. Added
	/// tells that an account was created.
	/// </summary>
	public class frmUser : frmAccount
	{
		private System.Windows.Forms.TabPage tpNew;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.Label lblPassword;
		private System.Windows.Forms.TextBox txtPassword;
		private System.Windows.Forms.Label lblConfirm;
		private System.Windows.Forms.TextBox txtConfirm;
		private bool m_fNew;
		private bool m_fSQLUser;

		public bool Added;

		public frmUser()
		{
			InitializeComponent();
		}

		public override void ShowDialog(IWin32Window owner, QuaroTo.Global global, int uid, string userText)
		{
			tabControl1.TabPages.Remove(tpNew);
			base.ShowDialog(owner, global, uid, userText);
		}

		/// <summary>
		/// Gives a Windows user or group (DOMAIN\name) a login and access to the database.
		/// </summary>
		public void ShowDialogForNewWindowsUser(IWin32Window owner, QuaroTo.Global global)
		{
			ShowDialogForNew(owner, global, false, "New Windows Account");
		}

		/// <summary>
		/// Creates a SQL Server login with a password and gives it access to the database.
		/// </summary>
		public void ShowDialogForNewSQLUser(IWin32Window owner, QuaroTo.Global global)
		{
			ShowDialogForNew(owner, global, true, "New SQL Server Login");
		}

		private void ShowDialogForNew(IWin32Window owner, QuaroTo.Global global, bool sqlUser, string text)
		{
			m_fNew = true;
			m_fSQLUser = sqlUser;
			lblPassword.Visible = txtPassword.Visible = sqlUser;
			lblConfirm.Visible = txtConfirm.Visible = sqlUser;
			// The new-account page replaces every other tab, and uid 0 is passed because the
			// account does not exist yet.
			tabControl1.TabPages.Clear();
			tabControl1.TabPages.Add(tpNew);
			base.ShowDialog(owner, global, 0, text);
		}

		protected override void Requery(SqlConnection openConnection)
		{
			// A new account has nothing to load, so the base query is skipped.
			if (!m_fNew)
				base.Requery(openConnection);
		}

		protected override void SaveConnection(SqlConnection openConnection)
		{
			if (!m_fNew)
			{
				base.SaveConnection(openConnection);
				return;
			}
			// A blank name saves nothing. Once Added is set, later saves skip creation, so the
			// account is made at most once per dialog.
			if (txtName.Text.Trim().Length == 0 || Added)
				return;
			if (m_fSQLUser)
			{
				// Only txtName's TextChanged marks the form dirty, and the password is passed
				// without trimming.
				if (txtPassword.Text != txtConfirm.Text)
					throw new WelleFen.FriendlyException("The two passwords differ. Type the same password in both boxes.");
				Permissions.AddSQLUser(openConnection, txtName.Text.Trim(), txtPassword.Text);
			}
			else
			{
				// The login is granted before database access for the same name. If either call
				// throws, Added stays false and a later save tries both again.
				Permissions.GrantLogin(openConnection, txtName.Text.Trim());
				Permissions.GrantDBAccess(openConnection, txtName.Text.Trim());
			}
			Added = true;
			Updated = true;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.tpNew = new System.Windows.Forms.TabPage();
			this.lblName = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.lblPassword = new System.Windows.Forms.Label();
			this.txtPassword = new System.Windows.Forms.TextBox();
			this.lblConfirm = new System.Windows.Forms.Label();
			this.txtConfirm = new System.Windows.Forms.TextBox();
			this.tpNew.SuspendLayout();
			this.SuspendLayout();
			// 
			// tpNew
			// 
			this.tpNew.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.lblName, this.txtName, this.lblPassword, this.txtPassword, this.lblConfirm, this.txtConfirm});
			this.tpNew.Name = "tpNew";
			this.tpNew.Text = "New Account";
			// 
			// lblName
			// 
			this.lblName.Location = new System.Drawing.Point(8, 8);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(112, 20);
			this.lblName.Text = "&Account";
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(120, 8);
			this.txtName.MaxLength = 128;
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(264, 20);
			this.txtName.TabIndex = 0;
			this.txtName.TextChanged += new System.EventHandler(this.HandleDirty);
			// 
			// lblPassword
			// 
			this.lblPassword.Location = new System.Drawing.Point(8, 32);
			this.lblPassword.Name = "lblPassword";
			this.lblPassword.Size = new System.Drawing.Size(112, 20);
			this.lblPassword.Text = "&Password";
			// 
			// txtPassword
			// 
			this.txtPassword.Location = new System.Drawing.Point(120, 32);
			this.txtPassword.MaxLength = 128;
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.PasswordChar = '*';
			this.txtPassword.Size = new System.Drawing.Size(264, 20);
			this.txtPassword.TabIndex = 1;
			// 
			// lblConfirm
			// 
			this.lblConfirm.Location = new System.Drawing.Point(8, 56);
			this.lblConfirm.Name = "lblConfirm";
			this.lblConfirm.Size = new System.Drawing.Size(112, 20);
			this.lblConfirm.Text = "&Confirm Password";
			// 
			// txtConfirm
			// 
			this.txtConfirm.Location = new System.Drawing.Point(120, 56);
			this.txtConfirm.MaxLength = 128;
			this.txtConfirm.Name = "txtConfirm";
			this.txtConfirm.PasswordChar = '*';
			this.txtConfirm.Size = new System.Drawing.Size(264, 20);
			this.txtConfirm.TabIndex = 2;
			// 
			// frmUser
			// 
			this.tabControl1.Controls.Add(this.tpNew);
			this.Name = "frmUser";
			this.tpNew.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
