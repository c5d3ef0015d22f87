using System.Windows.Forms;
using WelleFen;
using QuaroTo;

namespace TalriRex
{
	/// <summary>
	/// Benefits > Insurance Enrollment Matrix: insurance enrollment of every employee, filtered by
	/// the user's saved benefit filter, as a window inside the main window.
	/// </summary>
	public class frmInsuranceMatrix : Form
	{
		private ctlBenefitEnrollment ctlBenefitEnrollment1;
		private System.ComponentModel.Container components = null;

		public frmInsuranceMatrix()
		{
			InitializeComponent();
		}

		/// <summary>
		/// An open matrix is brought forward instead of opening a second one.
		/// </summary>
		public static void Show(Form mdiParent, Global global)
		{
			foreach (Form child in mdiParent.MdiChildren)
			{
				if (child is frmInsuranceMatrix)
				{
					child.BringToFront();
					child.Focus();
					return;
				}
			}
			frmInsuranceMatrix f = new frmInsuranceMatrix();
			f.MdiParent = mdiParent;
			f.ctlBenefitEnrollment1.Init(global, null);
			f.Show();
			f.ctlBenefitEnrollment1.Requery();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.ctlBenefitEnrollment1 = new ctlBenefitEnrollment();
			this.SuspendLayout();
			// 
			// ctlBenefitEnrollment1
			// 
			this.ctlBenefitEnrollment1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlBenefitEnrollment1.Name = "ctlBenefitEnrollment1";
			this.ctlBenefitEnrollment1.TabIndex = 0;
			// 
			// frmInsuranceMatrix
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(760, 400);
			this.Controls.Add(this.ctlBenefitEnrollment1);
			this.Name = "frmInsuranceMatrix";
			this.Text = "Insurance Enrollment";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
