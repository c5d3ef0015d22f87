using System.Windows.Forms;
using PrisaTia;
using QuaroTo;

namespace ObveMex
{
	/// <summary>
	/// Edits the succession stage choices in its own ctlEmployeeSuccessorStages, which takes the place of the base dialog's
	/// grid, so OK and closing save it as in every list dialog.
	/// </summary>
	public class frmEmployeeSuccessorStages : frmListItems
	{
		private ctlEmployeeSuccessorStages ctlEmployeeSuccessorStages1;
		private System.ComponentModel.IContainer components = null;

		public frmEmployeeSuccessorStages()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Other screens that list these choices reload only when something was written.
		/// </summary>
		public void ShowDialog(IWin32Window owner, Global global)
		{
			ctlEmployeeSuccessorStages1.Init(global);
			ShowDialog(owner);
			if (Changed)
				global.Syncs.StagesSync.Requery();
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
			this.ctlEmployeeSuccessorStages1 = new ctlEmployeeSuccessorStages();
			this.SuspendLayout();
			this.Controls.Remove(this.ctlGrid);
			this.ctlGrid.Dispose();
			// 
			// ctlEmployeeSuccessorStages1
			// 
			this.ctlEmployeeSuccessorStages1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.ctlEmployeeSuccessorStages1.Location = new System.Drawing.Point(8, 8);
			this.ctlEmployeeSuccessorStages1.Name = "ctlEmployeeSuccessorStages1";
			this.ctlEmployeeSuccessorStages1.Size = new System.Drawing.Size(456, 264);
			this.ctlEmployeeSuccessorStages1.TabIndex = 0;
			this.ctlGrid = this.ctlEmployeeSuccessorStages1;
			// 
			// frmEmployeeSuccessorStages
			// 
			this.Controls.Add(this.ctlEmployeeSuccessorStages1);
			this.Name = "frmEmployeeSuccessorStages";
			this.Text = "Employee Succession Stages";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
