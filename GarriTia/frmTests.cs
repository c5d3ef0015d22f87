using System.Windows.Forms;
using PrisaTia;
using QuaroTo;

namespace GarriTia
{
	/// <summary>
	/// Edits the test choices in its own ctlTests, which takes the place of the base dialog's
	/// grid, so OK and closing save it as in every list dialog.
	/// </summary>
	public class frmTests : frmListItems
	{
		private ctlTests ctlTests1;
		private System.ComponentModel.IContainer components = null;

		public frmTests()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Other screens that list these choices reload only when something was written.
		/// </summary>
		public void ShowDialog(IWin32Window owner, Global global)
		{
			ctlTests1.Init(global.ConnectionString);
			ShowDialog(owner);
			if (Changed)
				global.Syncs.TestSync.Requery();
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
			this.ctlTests1 = new ctlTests();
			this.SuspendLayout();
			this.Controls.Remove(this.ctlGrid);
			this.ctlGrid.Dispose();
			// 
			// ctlTests1
			// 
			this.ctlTests1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.ctlTests1.Location = new System.Drawing.Point(8, 8);
			this.ctlTests1.Name = "ctlTests1";
			this.ctlTests1.Size = new System.Drawing.Size(456, 264);
			this.ctlTests1.TabIndex = 0;
			this.ctlGrid = this.ctlTests1;
			// 
			// frmTests
			// 
			this.Controls.Add(this.ctlTests1);
			this.Name = "frmTests";
			this.Text = "Test Choices";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
