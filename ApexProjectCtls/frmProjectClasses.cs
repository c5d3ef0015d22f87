/*
 * Reuses the base list-items dialog but swaps its grid for the project class control in
 * InitializeComponent, so the cast in ShowDialog always holds. The title comes from the company's
 * project label; for example, "Job" gives "Job Classes".
 */
using System.Windows.Forms;
using PrisaTia;

namespace ApexProjectCtls
{
	/// <summary>
	/// Project class choices: the frmListItems dialog with its grid replaced by
	/// ctlProjectClasses. ShowDialog tells the caller whether the list was written.
	/// </summary>
	public class frmProjectClasses : PrisaTia.frmListItems
	{
		private System.ComponentModel.IContainer components = null;

		public frmProjectClasses()
		{
			InitializeComponent();
		}

		public bool ShowDialog(IWin32Window owner, QuaroTo.Global global)
		{
			((ctlProjectClasses)ctlGrid).Init(global);
			this.Text = global.CompanySettings.ProjectLabel + " Classes";
			// This call resolves to Form's own ShowDialog and blocks, so Changed is read after the
			// window closes.
			ShowDialog(owner);
			return Changed;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// The base grid is removed and disposed before the replacement is added, so only one
		/// control named ctlGrid remains.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.Controls.Remove(this.ctlGrid);
			this.ctlGrid.Dispose();
			this.ctlGrid = new ApexProjectCtls.ctlProjectClasses();
			// 
			// ctlGrid
			// 
			this.ctlGrid.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.ctlGrid.Location = new System.Drawing.Point(8, 8);
			this.ctlGrid.Name = "ctlGrid";
			this.ctlGrid.Size = new System.Drawing.Size(456, 264);
			this.ctlGrid.TabIndex = 0;
			// 
			// frmProjectClasses
			// 
			this.Controls.Add(this.ctlGrid);
			this.Name = "frmProjectClasses";
			this.Text = "Project Classes";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
