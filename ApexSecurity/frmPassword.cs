/*
 * Collects a new password plus a confirming entry, and keeps the dialog open until the two match.
 * The caller opens it through the login overload of ShowDialog, which first sets the caption. It
 * then checks DialogResult before reading Value.
 */
using System;
using System.Windows.Forms;
using PrisaTia;

namespace ApexSecurity
{
	/// <summary>
	/// Asks for a SQL Server login's new password twice. OK closes only when both entries match;
	/// Value is the password.
	/// </summary>
	public class frmPassword : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblPassword;
		private System.Windows.Forms.TextBox txtPassword;
		private System.Windows.Forms.Label lblConfirm;
		private System.Windows.Forms.TextBox txtConfirm;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;

		public frmPassword()
		{
			InitializeComponent();
		}

		public string Value
		{
			// Returns the first box's text even after Cancel, so callers must check DialogResult
			// before using it.
			get { return txtPassword.Text; }
		}

		public void ShowDialog(IWin32Window owner, string login)
		{
			Text = "Change Password for " + login;
			ShowDialog(owner);
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			// btnOK has no DialogResult of its own, so only this handler closes with OK; two empty
			// boxes count as a match and are accepted.
			if (txtPassword.Text != txtConfirm.Text)
			{
				StandardMsgs.Warn(this, "The two passwords differ. Type the same password in both boxes.", "Passwords Differ");
				return;
			}
			DialogResult = DialogResult.OK;
			Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblPassword = new System.Windows.Forms.Label();
			this.txtPassword = new System.Windows.Forms.TextBox();
			this.lblConfirm = new System.Windows.Forms.Label();
			this.txtConfirm = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblPassword
			// 
			this.lblPassword.Location = new System.Drawing.Point(8, 8);
			this.lblPassword.Name = "lblPassword";
			this.lblPassword.Size = new System.Drawing.Size(112, 20);
			this.lblPassword.Text = "&New Password";
			// 
			// txtPassword
			// 
			this.txtPassword.Location = new System.Drawing.Point(120, 8);
			this.txtPassword.MaxLength = 128;
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.PasswordChar = '*';
			this.txtPassword.Size = new System.Drawing.Size(176, 20);
			this.txtPassword.TabIndex = 0;
			// 
			// lblConfirm
			// 
			this.lblConfirm.Location = new System.Drawing.Point(8, 32);
			this.lblConfirm.Name = "lblConfirm";
			this.lblConfirm.Size = new System.Drawing.Size(112, 20);
			this.lblConfirm.Text = "&Confirm Password";
			// 
			// txtConfirm
			// 
			this.txtConfirm.Location = new System.Drawing.Point(120, 32);
			this.txtConfirm.MaxLength = 128;
			this.txtConfirm.Name = "txtConfirm";
			this.txtConfirm.PasswordChar = '*';
			this.txtConfirm.Size = new System.Drawing.Size(176, 20);
			this.txtConfirm.TabIndex = 1;
			// 
			// btnOK
			// 
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(96, 64);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(200, 64);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			// 
			// frmPassword
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(304, 96);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.lblPassword, this.txtPassword, this.lblConfirm, this.txtConfirm, this.btnOK, this.btnCancel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmPassword";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Change Password";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
