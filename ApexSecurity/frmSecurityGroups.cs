using System.Windows.Forms;

namespace ApexSecurity
{
	/// <summary>
	/// The security window: the database's users, logins and roles in a ctlSecurityGroups, as a
	/// child of the main window. One is open at most; the callers focus an open one instead.
	/// </summary>
	public class frmSecurityGroups : System.Windows.Forms.Form
	{
		private ApexSecurity.ctlSecurityGroups ctlSecurityGroups1;
		private System.ComponentModel.Container components = null;

		public frmSecurityGroups()
		{
			InitializeComponent();
		}

		public static void Show(Form mdiParent, QuaroTo.Global global)
		{
			frmSecurityGroups form = new frmSecurityGroups();
			form.MdiParent = mdiParent;
			form.ctlSecurityGroups1.Init(global);
			form.ctlSecurityGroups1.Requery();
			form.Show();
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
			this.ctlSecurityGroups1 = new ApexSecurity.ctlSecurityGroups();
			this.SuspendLayout();
			// 
			// ctlSecurityGroups1
			// 
			this.ctlSecurityGroups1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlSecurityGroups1.Name = "ctlSecurityGroups1";
			this.ctlSecurityGroups1.TabIndex = 0;
			// 
			// frmSecurityGroups
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(640, 400);
			this.Controls.Add(this.ctlSecurityGroups1);
			this.Name = "frmSecurityGroups";
			this.Text = "Security";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
