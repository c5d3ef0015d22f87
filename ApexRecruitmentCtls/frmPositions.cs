/*
 * Opens the position list as a non-modal child window of the given MDI parent.
 */
using System.Windows.Forms;

namespace ApexRecruitmentCtls
{
	/// <summary>
	/// Window listing the positions (ctlPositions) as a child of the main window.
	/// </summary>
	public class frmPositions : System.Windows.Forms.Form
	{
		private ApexRecruitmentCtls.ctlPositions ctlPositions1;
		private System.ComponentModel.Container components = null;

		public frmPositions()
		{
			InitializeComponent();
		}

		public static void Show(Form mdiParent, QuaroTo.Global global)
		{
			// The form is not disposed here because it stays open after Show returns. Init must
			// give the control its Global before Requery loads it.
			frmPositions frm = new frmPositions();
			frm.ctlPositions1.Init(global);
			frm.ctlPositions1.Requery();
			frm.MdiParent = mdiParent;
			frm.Show();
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
			this.ctlPositions1 = new ApexRecruitmentCtls.ctlPositions();
			this.SuspendLayout();
			// 
			// ctlPositions1
			// 
			this.ctlPositions1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlPositions1.Name = "ctlPositions1";
			this.ctlPositions1.TabIndex = 0;
			// 
			// frmPositions
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(760, 400);
			this.Controls.Add(this.ctlPositions1);
			this.Name = "frmPositions";
			this.Text = "Positions";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
