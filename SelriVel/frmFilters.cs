/*
 * Hosts the filters control in a modal dialog. ShowDialog initialises the control with global
 * before the modal loop starts; Close merely dismisses the dialog, which returns nothing to the
 * caller.
 */
using System;
using System.Windows.Forms;

namespace SelriVel
{
	/// <summary>
	/// The saved employee filters (Company > Filters...): the list with add, edit and delete.
	/// </summary>
	public class frmFilters : System.Windows.Forms.Form
	{
		private ctlFilters ctlFilters1;
		private Button btnClose;
		private System.ComponentModel.Container components = null;

		public frmFilters()
		{
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, QuaroTo.Global global)
		{
			ctlFilters1.Init(global);
			base.ShowDialog(owner);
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
			this.ctlFilters1 = new SelriVel.ctlFilters();
			this.btnClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// ctlFilters1
			// 
			this.ctlFilters1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.ctlFilters1.Location = new System.Drawing.Point(8, 8);
			this.ctlFilters1.Name = "ctlFilters1";
			this.ctlFilters1.Size = new System.Drawing.Size(432, 256);
			this.ctlFilters1.TabIndex = 0;
			// 
			// btnClose
			// 
			this.btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnClose.Location = new System.Drawing.Point(344, 272);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(96, 24);
			this.btnClose.TabIndex = 1;
			this.btnClose.Text = "Close";
			// 
			// frmFilters
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(448, 304);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {this.btnClose, this.ctlFilters1});
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmFilters";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Filters";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
