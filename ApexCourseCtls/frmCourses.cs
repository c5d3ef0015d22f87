/*
 * Opens the courses list as a non-modal child window of the given parent. The docked ctlCourses
 * control is filled before the window is shown.
 */
using System.Windows.Forms;

namespace ApexCourseCtls
{
	/// <summary>
	/// Window listing the training courses (ctlCourses) as a child of the main window.
	/// </summary>
	public class frmCourses : System.Windows.Forms.Form
	{
		private ApexCourseCtls.ctlCourses ctlCourses1;
		private System.ComponentModel.Container components = null;

		public frmCourses()
		{
			InitializeComponent();
		}

		public static void Show(Form mdiParent, QuaroTo.Global global)
		{
			frmCourses frm = new frmCourses();
			// Init takes the global object before Requery loads the list.
			frm.ctlCourses1.Init(global);
			frm.ctlCourses1.Requery();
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
			this.ctlCourses1 = new ApexCourseCtls.ctlCourses();
			this.SuspendLayout();
			// 
			// ctlCourses1
			// 
			this.ctlCourses1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlCourses1.Name = "ctlCourses1";
			this.ctlCourses1.TabIndex = 0;
			// 
			// frmCourses
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(600, 360);
			this.Controls.Add(this.ctlCourses1);
			this.Name = "frmCourses";
			this.Text = "Courses";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
