/*
 * Opens the pay table list as a non-modal child window of the given MDI parent.
 */
using System.Windows.Forms;

namespace ApexRecruitmentCtls
{
	/// <summary>
	/// Window listing the pay tables (ctlPayTables) as a child of the main window.
	/// </summary>
	public class frmPayTables : System.Windows.Forms.Form
	{
		private ApexRecruitmentCtls.ctlPayTables ctlPayTables1;
		private System.ComponentModel.Container components = null;

		public frmPayTables()
		{
			InitializeComponent();
		}

		public static void Show(Form mdiParent, QuaroTo.Global global)
		{
			// The form is not disposed here because it stays open after Show returns. Init must
			// give the control its Global before Requery loads it.
			frmPayTables frm = new frmPayTables();
			frm.ctlPayTables1.Init(global);
			frm.ctlPayTables1.Requery();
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
			this.ctlPayTables1 = new ApexRecruitmentCtls.ctlPayTables();
			this.SuspendLayout();
			// 
			// ctlPayTables1
			// 
			this.ctlPayTables1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlPayTables1.Name = "ctlPayTables1";
			this.ctlPayTables1.TabIndex = 0;
			// 
			// frmPayTables
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(520, 360);
			this.Controls.Add(this.ctlPayTables1);
			this.Name = "frmPayTables";
			this.Text = "Pay Tables";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
