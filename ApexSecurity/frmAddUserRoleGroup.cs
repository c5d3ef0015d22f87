/*
 * Lets the user pick one of three account kinds, and reports the choice through Operation after
 * the modal dialog closes. OK and Cancel close the dialog through their DialogResult settings, and
 * Operation checks that result before it reads the radio buttons.
 */
using System;
using System.Windows.Forms;

namespace ApexSecurity
{
	/// <summary>
	/// Asks which kind of account to add: a Windows user or group, a SQL Server login, or a role.
	/// Operation is the choice, or Zero when the dialog is cancelled.
	/// </summary>
	public class frmAddUserRoleGroup : System.Windows.Forms.Form
	{
		private System.Windows.Forms.RadioButton rbWindows;
		private System.Windows.Forms.RadioButton rbSQLUser;
		private System.Windows.Forms.RadioButton rbRole;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;

		public frmAddUserRoleGroup()
		{
			InitializeComponent();
		}

		public PermissionOperationEnum Operation
		{
			get
			{
				// Cancel, Escape and the close box all leave a result other than OK, so no
				// operation is reported.
				if (DialogResult != DialogResult.OK)
					return PermissionOperationEnum.Zero;
				if (rbRole.Checked)
					return PermissionOperationEnum.AddRole;
				if (rbSQLUser.Checked)
					return PermissionOperationEnum.AddSQLUser;
				// rbWindows starts checked, so Windows is the fallback whenever neither of the
				// other two buttons is checked.
				return PermissionOperationEnum.AddWindowsAccount;
			}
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
			this.rbWindows = new System.Windows.Forms.RadioButton();
			this.rbSQLUser = new System.Windows.Forms.RadioButton();
			this.rbRole = new System.Windows.Forms.RadioButton();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// rbWindows
			// 
			this.rbWindows.Checked = true;
			this.rbWindows.Location = new System.Drawing.Point(16, 16);
			this.rbWindows.Name = "rbWindows";
			this.rbWindows.Size = new System.Drawing.Size(296, 20);
			this.rbWindows.TabIndex = 0;
			this.rbWindows.Text = "&Windows user or group";
			// 
			// rbSQLUser
			// 
			this.rbSQLUser.Location = new System.Drawing.Point(16, 40);
			this.rbSQLUser.Name = "rbSQLUser";
			this.rbSQLUser.Size = new System.Drawing.Size(296, 20);
			this.rbSQLUser.TabIndex = 1;
			this.rbSQLUser.Text = "&SQL Server login";
			// 
			// rbRole
			// 
			this.rbRole.Location = new System.Drawing.Point(16, 64);
			this.rbRole.Name = "rbRole";
			this.rbRole.Size = new System.Drawing.Size(296, 20);
			this.rbRole.TabIndex = 2;
			this.rbRole.Text = "&Role (a group of users that share permissions)";
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(112, 96);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 3;
			this.btnOK.Text = "OK";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(216, 96);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Cancel";
			// 
			// frmAddUserRoleGroup
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(328, 132);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.rbWindows, this.rbSQLUser, this.rbRole, this.btnOK, this.btnCancel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmAddUserRoleGroup";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Add Account";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
