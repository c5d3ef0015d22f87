/*
 * Shows two succession lists for one employee on separate tabs and saves whichever list was edited
 * when the form closes. ShowDialog reads the title and the user's separate rights on the two
 * attributes over one short-lived connection. It then gives each list control its rights before
 * Init and Requery load that list for the employee. On closing, each dirty list saves in turn, and
 * any exception shows its message and cancels the close; the form does not undo the first save if
 * the second one fails.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using WellaRia;

namespace ObveMex
{
	/// <summary>
	/// One employee's succession: who may succeed the employee, and whom the employee may
	/// succeed, each with its stage, under the user's rights on each list for that employee.
	/// Closing saves the edits; a failed save keeps the dialog open.
	/// </summary>
	public class frmSuccession : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tpSuccessors;
		private System.Windows.Forms.TabPage tpSucceeds;
		private ObveMex.ctlEmployeeSuccessor ctlSuccessors;
		private ObveMex.ctlEmployeeSuccessor1 ctlSucceeds;
		private System.Windows.Forms.Button btnOK;
		private System.ComponentModel.Container components = null;

		public frmSuccession()
		{
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, QuaroTo.Global global, int employeeID)
		{
			ReadWriteCreateDeleteEnum successorsPermission, succeedsPermission;
			using (SqlConnection connection = global.OpenConnection())
			{
				Text = "Succession for " + People.GetFullNameFromPersonID(connection, employeeID);
				// The two lists are guarded by different attributes, so a user may, for example,
				// edit successors yet only view whom the employee succeeds.
				successorsPermission = Permissions.GetPermissionOnAttributeForCurrentUser(connection, PermissionAttributeRWCDEnum.SucceededBy, employeeID);
				succeedsPermission = Permissions.GetPermissionOnAttributeForCurrentUser(connection, PermissionAttributeRWCDEnum.Succeeds, employeeID);
			}
			ctlSuccessors.SetPermission(successorsPermission);
			ctlSuccessors.Init(global);
			ctlSuccessors.Requery(employeeID);
			ctlSucceeds.SetPermission(succeedsPermission);
			ctlSucceeds.Init(global);
			ctlSucceeds.Requery(employeeID);
			ShowDialog(owner);
		}

		private void frmSuccession_Closing(object sender, CancelEventArgs e)
		{
			try
			{
				if (ctlSuccessors.Dirty)
					ctlSuccessors.Save();
				if (ctlSucceeds.Dirty)
					ctlSucceeds.Save();
			}
			catch (Exception ex)
			{
				StandardMsgs.Err(this, ex.Message, "Save Failed");
				e.Cancel = true;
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
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tpSuccessors = new System.Windows.Forms.TabPage();
			this.tpSucceeds = new System.Windows.Forms.TabPage();
			this.ctlSuccessors = new ObveMex.ctlEmployeeSuccessor();
			this.ctlSucceeds = new ObveMex.ctlEmployeeSuccessor1();
			this.btnOK = new System.Windows.Forms.Button();
			this.tabControl1.SuspendLayout();
			this.tpSuccessors.SuspendLayout();
			this.tpSucceeds.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.tabControl1.Controls.Add(this.tpSuccessors);
			this.tabControl1.Controls.Add(this.tpSucceeds);
			this.tabControl1.Location = new System.Drawing.Point(8, 8);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.Size = new System.Drawing.Size(544, 296);
			this.tabControl1.TabIndex = 0;
			// 
			// tpSuccessors
			// 
			this.tpSuccessors.Controls.Add(this.ctlSuccessors);
			this.tpSuccessors.Name = "tpSuccessors";
			this.tpSuccessors.Text = "Successors";
			this.ctlSuccessors.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlSuccessors.Name = "ctlSuccessors";
			// 
			// tpSucceeds
			// 
			this.tpSucceeds.Controls.Add(this.ctlSucceeds);
			this.tpSucceeds.Name = "tpSucceeds";
			this.tpSucceeds.Text = "Succeeds";
			this.ctlSucceeds.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlSucceeds.Name = "ctlSucceeds";
			// 
			// btnOK
			// 
			this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(456, 312);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			// 
			// frmSuccession
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(560, 344);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.tabControl1, this.btnOK});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "frmSuccession";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Succession";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmSuccession_Closing);
			this.tabControl1.ResumeLayout(false);
			this.tpSuccessors.ResumeLayout(false);
			this.tpSucceeds.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
