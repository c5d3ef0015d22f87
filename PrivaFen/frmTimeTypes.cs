/*
 * Shows the time-type editor control in a modal dialog. Init comes first, then the current user's
 * permission on time types, read over a short-lived connection. Requery takes no connection, and
 * nothing is requeried after the dialog closes.
 */
using System.Data.SqlClient;
using System.Windows.Forms;
using QuaroTo;
using WellaRia;

namespace PrivaFen
{
	/// <summary>
	/// Types of time: hosts ctlTimeTypes with the user's permission on time types.
	/// </summary>
	public class frmTimeTypes : System.Windows.Forms.Form
	{
		private PrivaFen.ctlTimeTypes ctlTypes;
		private System.Windows.Forms.Button btnOK;
		private System.ComponentModel.Container components = null;

		public frmTimeTypes()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The control keeps itself current through the time type sync, which its dialogs raise.
		/// </summary>
		public void ShowDialog(IWin32Window owner, QuaroTo.Global global)
		{
			ctlTypes.Init(global);
			using (SqlConnection openConnection = global.OpenConnection())
				ctlTypes.SetPermission(Permissions.GetPermissionOnObjectForCurrentUser(openConnection, PermissionObjectWCDEnum.TimeTypes));
			// Requery runs after the permission connection has been closed.
			ctlTypes.Requery();
			base.ShowDialog(owner);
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
		private void InitializeComponent()
		{
			this.ctlTypes = new PrivaFen.ctlTimeTypes();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// ctlTypes
			// 
			this.ctlTypes.Location = new System.Drawing.Point(8, 8);
			this.ctlTypes.Name = "ctlTypes";
			this.ctlTypes.Size = new System.Drawing.Size(448, 296);
			this.ctlTypes.TabIndex = 0;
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
			// frmTimeTypes
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnOK;
			this.ClientSize = new System.Drawing.Size(464, 344);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnOK,
																		  this.ctlTypes});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmTimeTypes";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Types of Time";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
