/*
 * A modal project list dialog: ShowDialog initialises and fills the control, names the window by
 * adding "s" to the company's project label, for example "Task" gives "Tasks", and blocks until
 * closed.
 */
using System.Windows.Forms;

namespace ApexProjectCtls
{
	/// <summary>
	/// Lists, adds, edits and deletes projects (ctlProjects).
	/// </summary>
	public class frmProjects : System.Windows.Forms.Form
	{
		private ApexProjectCtls.ctlProjects ctlProjects1;
		private System.Windows.Forms.Button btnClose;
		private System.ComponentModel.Container components = null;

		public frmProjects()
		{
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, QuaroTo.Global global)
		{
			ctlProjects1.Init(global);
			ctlProjects1.Requery();
			this.Text = global.CompanySettings.ProjectLabel + "s";
			// This call resolves to Form's own ShowDialog rather than to this method.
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
			this.ctlProjects1 = new ApexProjectCtls.ctlProjects();
			this.btnClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// ctlProjects1
			// 
			this.ctlProjects1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.ctlProjects1.Location = new System.Drawing.Point(8, 8);
			this.ctlProjects1.Name = "ctlProjects1";
			this.ctlProjects1.Size = new System.Drawing.Size(704, 320);
			this.ctlProjects1.TabIndex = 0;
			// 
			// btnClose
			// 
			this.btnClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnClose.Location = new System.Drawing.Point(616, 336);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(96, 24);
			this.btnClose.TabIndex = 1;
			this.btnClose.Text = "Close";
			// 
			// frmProjects
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(720, 368);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnClose,
																		  this.ctlProjects1});
			this.Name = "frmProjects";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Projects";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
