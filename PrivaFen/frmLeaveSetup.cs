/*
 * Opens the leave setup dialog with types and plans on separate tabs. ShowDialog calls Init on
 * both controls first. It then sets their permissions and requeries them over one shared
 * connection, which is closed before the dialog is shown.
 */
using System.Data.SqlClient;
using System.Windows.Forms;
using QuaroTo;
using WellaRia;

namespace PrivaFen
{
	/// <summary>
	/// Set Up Leave: the types of leave and the leave (accrual) plans on two tabs, each with the
	/// user's permission on it. Plans report their own changes through the leave sync; a change
	/// of types is told to the leave screens when the dialog closes.
	/// </summary>
	public class frmLeaveSetup : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tpTypes;
		private System.Windows.Forms.TabPage tpPlans;
		private PrivaFen.ctlLeaveTypes ctlTypes;
		private PrivaFen.ctlLeavePlans ctlPlans;
		private System.Windows.Forms.Button btnOK;
		private System.ComponentModel.Container components = null;

		public frmLeaveSetup()
		{
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, QuaroTo.Global global)
		{
			ctlTypes.Init(global);
			ctlPlans.Init(global);
			using (SqlConnection openConnection = global.OpenConnection())
			{
				ctlTypes.SetPermission(Permissions.GetPermissionOnObjectForCurrentUser(openConnection, PermissionObjectWCDEnum.LeaveTypes));
				ctlPlans.SetPermission(Permissions.GetPermissionOnObjectForCurrentUser(openConnection, PermissionObjectWCDEnum.LeavePlans));
				ctlTypes.Requery(openConnection);
				ctlPlans.Requery(openConnection);
			}
			// The result is not checked because OK is both the accept and the cancel button.
			base.ShowDialog(owner);
			// Only a change of types is broadcast from here, with the TypesChanged reason, and
			// only when ctlTypes reports one.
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
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tpTypes = new System.Windows.Forms.TabPage();
			this.tpPlans = new System.Windows.Forms.TabPage();
			this.ctlTypes = new PrivaFen.ctlLeaveTypes();
			this.ctlPlans = new PrivaFen.ctlLeavePlans();
			this.btnOK = new System.Windows.Forms.Button();
			this.tabControl1.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.tpTypes,
																					  this.tpPlans});
			this.tabControl1.Location = new System.Drawing.Point(8, 8);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(536, 360);
			this.tabControl1.TabIndex = 0;
			// 
			// tpTypes
			// 
			this.tpTypes.Controls.AddRange(new System.Windows.Forms.Control[] {
																				  this.ctlTypes});
			this.tpTypes.Name = "tpTypes";
			this.tpTypes.Text = "Types of Leave";
			// 
			// tpPlans
			// 
			this.tpPlans.Controls.AddRange(new System.Windows.Forms.Control[] {
																				  this.ctlPlans});
			this.tpPlans.Name = "tpPlans";
			this.tpPlans.Text = "Leave Plans";
			// 
			// ctlTypes
			// 
			this.ctlTypes.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlTypes.Name = "ctlTypes";
			this.ctlTypes.TabIndex = 0;
			// 
			// ctlPlans
			// 
			this.ctlPlans.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlPlans.Name = "ctlPlans";
			this.ctlPlans.TabIndex = 0;
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(448, 376);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "&OK";
			// 
			// frmLeaveSetup
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnOK;
			this.ClientSize = new System.Drawing.Size(552, 408);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnOK,
																		  this.tabControl1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmLeaveSetup";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Set Up Leave";
			this.tabControl1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
