/*
 * Hosts a ctlStandardTasks list in a modal dialog with a single Close button.
 */
using System.Windows.Forms;

namespace ApexActivitiesCtls
{
	/// <summary>
	/// Lists, adds, edits and deletes the standard (template) tasks (ctlStandardTasks).
	/// </summary>
	public class frmStandardTasks : System.Windows.Forms.Form
	{
		private ApexActivitiesCtls.ctlStandardTasks ctlStandardTasks1;
		private System.Windows.Forms.Button btnClose;
		private System.ComponentModel.Container components = null;

		public frmStandardTasks()
		{
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, QuaroTo.Global global)
		{
			ctlStandardTasks1.Init(global);
			// The list needs Init before RequeryList, and both must run before ShowDialog, which
			// blocks until the dialog closes.
			ctlStandardTasks1.RequeryList();
			ShowDialog(owner);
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
			this.ctlStandardTasks1 = new ApexActivitiesCtls.ctlStandardTasks();
			this.btnClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// ctlStandardTasks1
			// 
			this.ctlStandardTasks1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.ctlStandardTasks1.Location = new System.Drawing.Point(8, 8);
			this.ctlStandardTasks1.Name = "ctlStandardTasks1";
			this.ctlStandardTasks1.Size = new System.Drawing.Size(600, 280);
			this.ctlStandardTasks1.TabIndex = 0;
			// 
			// btnClose
			// 
			this.btnClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnClose.Location = new System.Drawing.Point(512, 296);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(96, 24);
			this.btnClose.TabIndex = 1;
			this.btnClose.Text = "Close";
			// 
			// frmStandardTasks
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(616, 328);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnClose,
																		  this.ctlStandardTasks1});
			this.Name = "frmStandardTasks";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Standard Tasks";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
