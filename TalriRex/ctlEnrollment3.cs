/*
 * Adds a picture button that calculates the eligibility date through frmBenefitCalc. Init must run
 * before the button is clicked, because it stores the seniority date and the global object that
 * the dialog takes. Init also hides the button when the server version is below 204. A date the
 * dialog returns becomes Eligible and raises the value-changed event.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using WelleFen;

namespace TalriRex
{
	public partial class ctlEnrollment3 : ctlEnrollment
	{
		private System.Windows.Forms.PictureBox picCalc;
		private System.ComponentModel.Container components = null;

		public ctlEnrollment3()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Normal Designer code
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		QuaroTo.Global m_oGlobal;
		System.DateTime m_dtSeniorityBegins;

		private void picCalc_Click(object sender, System.EventArgs e)
		{
			Debug.AssertIfNull(m_oGlobal, "m_oGlobal");
			using (frmBenefitCalc form = new frmBenefitCalc())
			{
				NullableDate dt = form.ShowDialog(this, m_dtSeniorityBegins, m_oGlobal);
				// A null date from the dialog leaves Eligible untouched and raises no event.
				if (dt.IsNotNull)
				{
					this.Eligible = dt;
					this.RaiseValueChanged(this, new EventArgs());
				}
			}
		}

		public void Init(System.DateTime seniorityBegins, QuaroTo.Global g)
		{
			Debug.AssertIfNull(g, "Global");
			m_oGlobal = g;
			m_dtSeniorityBegins = seniorityBegins;

			// The old one didn't have a button to compute the date, so...
			this.picCalc.Visible = g.GetServerVersion() >= 204;
		}
	}
}
