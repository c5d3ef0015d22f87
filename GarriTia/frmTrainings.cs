using System.Windows.Forms;
using PrisaTia;
using QuaroTo;

namespace GarriTia
{
	/// <summary>
	/// Edits the training course choices in its own ctlTrainings, which takes the place of the base dialog's
	/// grid, so OK and closing save it as in every list dialog.
	/// </summary>
	public class frmTrainings : frmListItems
	{
		private ctlTrainings ctlTrainings1;
		private System.ComponentModel.IContainer components = null;

		public frmTrainings()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Other screens that list these choices reload only when something was written.
		/// </summary>
		public void ShowDialog(IWin32Window owner, Global global)
		{
			ctlTrainings1.Init(global.ConnectionString);
			ShowDialog(owner);
			if (Changed)
				global.Syncs.TrainingSync.Requery();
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
			this.ctlTrainings1 = new ctlTrainings();
			this.SuspendLayout();
			this.Controls.Remove(this.ctlGrid);
			this.ctlGrid.Dispose();
			// 
			// ctlTrainings1
			// 
			this.ctlTrainings1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.ctlTrainings1.Location = new System.Drawing.Point(8, 8);
			this.ctlTrainings1.Name = "ctlTrainings1";
			this.ctlTrainings1.Size = new System.Drawing.Size(456, 264);
			this.ctlTrainings1.TabIndex = 0;
			this.ctlGrid = this.ctlTrainings1;
			// 
			// frmTrainings
			// 
			this.Controls.Add(this.ctlTrainings1);
			this.Name = "frmTrainings";
			this.Text = "Training Courses";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
