namespace TalriRex
{
	public partial class ctlEnrollment3
	{
		#region Component Designer generated code
		/// <summary>
		/// The enrollment dates with a calculator button beside Eligible that opens frmBenefitCalc.
		/// </summary>
		private void InitializeComponent()
		{
			this.picCalc = new System.Windows.Forms.PictureBox();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// picCalc
			// 
			this.picCalc.Cursor = System.Windows.Forms.Cursors.Hand;
			this.picCalc.Location = new System.Drawing.Point(170, 24);
			this.picCalc.Name = "picCalc";
			this.picCalc.Size = new System.Drawing.Size(20, 20);
			this.picCalc.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.picCalc.Visible = false;
			this.picCalc.Click += new System.EventHandler(this.picCalc_Click);
			// 
			// ctlEnrollment3
			// 
			this.groupBox1.Controls.Add(this.picCalc);
			this.Name = "ctlEnrollment3";
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
