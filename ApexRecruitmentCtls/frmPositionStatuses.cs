using System.Windows.Forms;
using PrisaTia;

namespace ApexRecruitmentCtls
{
	/// <summary>
	/// Position status choices: the frmListItems dialog with its grid replaced by
	/// ctlPositionStatuses, which brings its own permission and list delegates.
	/// </summary>
	public class frmPositionStatuses : PrisaTia.frmListItems
	{
		private System.ComponentModel.IContainer components = null;

		public frmPositionStatuses()
		{
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, QuaroTo.Global global)
		{
			((ctlPositionStatuses)ctlGrid).Init(global);
			ShowDialog(owner);
			// Positions show their status text, so they reload when the list was written.
			if (Changed)
				global.Syncs.PositionsSync2.Requery(QuaroTo.RequeryPositionReasonEnum.PositionStatusChanged);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.Controls.Remove(this.ctlGrid);
			this.ctlGrid.Dispose();
			this.ctlGrid = new ApexRecruitmentCtls.ctlPositionStatuses();
			// 
			// ctlGrid
			// 
			this.ctlGrid.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.ctlGrid.Location = new System.Drawing.Point(8, 8);
			this.ctlGrid.Name = "ctlGrid";
			this.ctlGrid.Size = new System.Drawing.Size(456, 264);
			this.ctlGrid.TabIndex = 0;
			// 
			// frmPositionStatuses
			// 
			this.Controls.Add(this.ctlGrid);
			this.Name = "frmPositionStatuses";
			this.Text = "Position Status Choices";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
