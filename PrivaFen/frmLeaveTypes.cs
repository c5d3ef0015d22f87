/*
 * Shows the leave-type editor control in a modal dialog. The control first gets global, then the
 * current user's permission on leave types, then its data, all loaded over one connection. After
 * the dialog closes, the other leave screens are requeried through LeaveSync2, but only if the
 * control reports a change.
 */
using System.Data.SqlClient;
using System.Windows.Forms;
using QuaroTo;
using WellaRia;

namespace PrivaFen
{
	/// <summary>
	/// Types of leave: hosts ctlLeaveTypes with the user's permission on leave types.
	/// </summary>
	public class frmLeaveTypes : System.Windows.Forms.Form
	{
		private PrivaFen.ctlLeaveTypes ctlTypes;
		private System.Windows.Forms.Button btnOK;
		private System.ComponentModel.Container components = null;

		public frmLeaveTypes()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Other open leave screens are requeried only when a type was added, changed or deleted.
		/// </summary>
		public void ShowDialog(IWin32Window owner, QuaroTo.Global global)
		{
			// Init runs first, before SetPermission and Requery work on the control.
			ctlTypes.Init(global);
			using (SqlConnection openConnection = global.OpenConnection())
			{
				ctlTypes.SetPermission(Permissions.GetPermissionOnObjectForCurrentUser(openConnection, PermissionObjectWCDEnum.LeaveTypes));
				ctlTypes.Requery(openConnection);
			}
			base.ShowDialog(owner);
			if (ctlTypes.Changed)
				global.Syncs.LeaveSync2.Requery(RequeryLeaveReasonEnum.TypesChanged);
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
			this.ctlTypes = new PrivaFen.ctlLeaveTypes();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// ctlTypes
			// 
			this.ctlTypes.Location = new System.Drawing.Point(8, 8);
			this.ctlTypes.Name = "ctlTypes";
			this.ctlTypes.Size = new System.Drawing.Size(520, 328);
			this.ctlTypes.TabIndex = 0;
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(432, 344);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "&OK";
			// 
			// frmLeaveTypes
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnOK;
			this.ClientSize = new System.Drawing.Size(536, 376);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnOK,
																		  this.ctlTypes});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmLeaveTypes";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Types of Leave";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
