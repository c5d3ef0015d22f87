/*
 * Re-lays out the inherited enrollment controls without adding any: the group box becomes 408x104
 * and is retitled, and each date picker shares its position with the text box of the same suffix,
 * with labels beside them.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TalriRex
{
	public class ctlEnrollment2 : ctlEnrollment
	{
		private System.ComponentModel.Container components = null;

		public ctlEnrollment2()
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
			// Base disposal runs after this control's own components are released, so the
			// inherited controls are torn down last.
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Size = new System.Drawing.Size(408, 104);
			this.groupBox1.Text = "COBRA Eligibility && Enrollment";
			// 
			// dtpFirstEnrolled
			// 
			this.dtpFirstEnrolled.Location = new System.Drawing.Point(296, 24);
			// 
			// label14
			// 
			this.label14.Location = new System.Drawing.Point(216, 24);
			// 
			// dtpNotified
			// 
			this.dtpNotified.Location = new System.Drawing.Point(64, 48);
			// 
			// label13
			// 
			this.label13.Location = new System.Drawing.Point(16, 48);
			// 
			// dtpExpires
			// 
			this.dtpExpires.Location = new System.Drawing.Point(64, 72);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 72);
			// 
			// dtpLastEnrolled
			// 
			this.dtpLastEnrolled.Location = new System.Drawing.Point(296, 48);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(216, 48);
			// 
			// dtpEligible
			// 
			this.dtpEligible.Location = new System.Drawing.Point(64, 24);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 24);
			// 
			// dtpDeclined
			// 
			this.dtpDeclined.Location = new System.Drawing.Point(296, 72);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(176, 72);
			// 
			// txtEligible
			// 
			this.txtEligible.Location = new System.Drawing.Point(64, 24);
			// 
			// txtNotified
			// 
			this.txtNotified.Location = new System.Drawing.Point(64, 48);
			// 
			// txtExpires
			// 
			this.txtExpires.Location = new System.Drawing.Point(64, 72);
			// 
			// txtFirstEnrolled
			// 
			this.txtFirstEnrolled.Location = new System.Drawing.Point(296, 24);
			// 
			// txtLastEnrolled
			// 
			this.txtLastEnrolled.Location = new System.Drawing.Point(296, 48);
			// 
			// txtDeclined
			// 
			this.txtDeclined.Location = new System.Drawing.Point(296, 72);
			// 
			// ctlEnrollment2
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.groupBox1});
			this.Name = "ctlEnrollment2";
			this.Size = new System.Drawing.Size(408, 104);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
