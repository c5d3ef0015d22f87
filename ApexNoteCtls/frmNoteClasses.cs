/*
 * Reuses the frmListItems dialog with a ctlNoteClasses grid. InitializeComponent replaces the
 * inherited grid, and ShowDialog initializes it with the connection string, then returns the base
 * Changed flag after the dialog closes.
 */
using System.Windows.Forms;
using PrisaTia;

namespace ApexNoteCtls
{
	/// <summary>
	/// Note class choices: the frmListItems dialog with its grid replaced by
	/// ctlNoteClasses. ShowDialog tells the caller whether the list was written.
	/// </summary>
	public class frmNoteClasses : PrisaTia.frmListItems
	{
		private System.ComponentModel.IContainer components = null;

		public frmNoteClasses()
		{
			InitializeComponent();
		}

		public bool ShowDialog(IWin32Window owner, QuaroTo.Global global)
		{
			((ctlNoteClasses)ctlGrid).Init(global.ConnectionString);
			// The one-argument call resolves to Form.ShowDialog rather than to this overload.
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
		/// The inherited ctlGrid is removed and disposed before a ctlNoteClasses takes its place,
		/// which is what lets ShowDialog cast ctlGrid to that type.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.Controls.Remove(this.ctlGrid);
			this.ctlGrid.Dispose();
			this.ctlGrid = new ApexNoteCtls.ctlNoteClasses();
			// 
			// ctlGrid
			// 
			this.ctlGrid.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.ctlGrid.Location = new System.Drawing.Point(8, 8);
			this.ctlGrid.Name = "ctlGrid";
			this.ctlGrid.Size = new System.Drawing.Size(456, 264);
			this.ctlGrid.TabIndex = 0;
			// 
			// frmNoteClasses
			// 
			this.Controls.Add(this.ctlGrid);
			this.Name = "frmNoteClasses";
			this.Text = "Note Classes";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
