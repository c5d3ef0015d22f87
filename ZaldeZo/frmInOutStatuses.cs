/*
 * Shows the in/out status list as a modal dialog. ShowDialog initialises the control, applies the
 * current user's permission and loads the list before showing it. After the dialog closes, it
 * requeries the in/out status syncs only if the control reports a change.
 */
using System.Data.SqlClient;
using System.Windows.Forms;
using QuaroTo;
using WellaRia;

namespace ZaldeZo
{
	/// <summary>
	/// In/out status choices: hosts ctlInOutStatuses with the user's permission on them.
	/// </summary>
	public class frmInOutStatuses : System.Windows.Forms.Form
	{
		private ZaldeZo.ctlInOutStatuses ctlStatuses;
		private System.Windows.Forms.Button btnOK;
		private System.ComponentModel.Container components = null;

		public frmInOutStatuses()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Open timecard screens are requeried only when a status was added, changed, moved or
		/// deleted.
		/// </summary>
		public void ShowDialog(IWin32Window owner, QuaroTo.Global global)
		{
			ctlStatuses.Init(global);
			using (SqlConnection openConnection = global.OpenConnection())
				ctlStatuses.SetPermission(Permissions.GetPermissionOnObjectForCurrentUser(openConnection, PermissionObjectWCDEnum.InOutStatuses));
			ctlStatuses.Requery();
			base.ShowDialog(owner);
			if (ctlStatuses.Changed)
				global.Syncs.InOutStatusSyncs.Requery();
		}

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
		/// OK is both the accept and the cancel button, so Enter and Escape both close the dialog
		/// through it.
		/// </summary>
		private void InitializeComponent()
		{
			this.ctlStatuses = new ZaldeZo.ctlInOutStatuses();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// ctlStatuses
			// 
			this.ctlStatuses.Location = new System.Drawing.Point(8, 8);
			this.ctlStatuses.Name = "ctlStatuses";
			this.ctlStatuses.Size = new System.Drawing.Size(448, 296);
			this.ctlStatuses.TabIndex = 0;
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(360, 312);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "&OK";
			// 
			// frmInOutStatuses
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnOK;
			this.ClientSize = new System.Drawing.Size(464, 344);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnOK,
																		  this.ctlStatuses});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmInOutStatuses";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "In / Out Status Choices";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
