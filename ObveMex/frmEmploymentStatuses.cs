using System.Windows.Forms;
using PrisaTia;
using QuaroTo;

namespace ObveMex
{
	/// <summary>
	/// Edits the employment status choices in its own ctlEmploymentStatuses, which takes the place of the base dialog's
	/// grid, so OK and closing save it as in every list dialog.
	/// </summary>
	public class frmEmploymentStatuses : frmListItems
	{
		private ctlEmploymentStatuses ctlEmploymentStatuses1;
		private System.ComponentModel.IContainer components = null;

		public frmEmploymentStatuses()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Other screens that list these choices reload only when something was written.
		/// </summary>
		public void ShowDialog(IWin32Window owner, Global global)
		{
			ctlEmploymentStatuses1.Init(global);
			ShowDialog(owner);
			if (Changed)
				global.Syncs.PositionsSync2.Requery(RequeryPositionReasonEnum.EmploymentStatusChanged);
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
			this.ctlEmploymentStatuses1 = new ctlEmploymentStatuses();
			this.SuspendLayout();
			this.Controls.Remove(this.ctlGrid);
			this.ctlGrid.Dispose();
			// 
			// ctlEmploymentStatuses1
			// 
			this.ctlEmploymentStatuses1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.ctlEmploymentStatuses1.Location = new System.Drawing.Point(8, 8);
			this.ctlEmploymentStatuses1.Name = "ctlEmploymentStatuses1";
			this.ctlEmploymentStatuses1.Size = new System.Drawing.Size(456, 264);
			this.ctlEmploymentStatuses1.TabIndex = 0;
			this.ctlGrid = this.ctlEmploymentStatuses1;
			// 
			// frmEmploymentStatuses
			// 
			this.Controls.Add(this.ctlEmploymentStatuses1);
			this.Name = "frmEmploymentStatuses";
			this.Text = "Employment Status Choices";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
