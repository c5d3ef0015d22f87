namespace ZenlaBex
{
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	/// <summary>
	/// Summary description for ctlFilterList3.
	/// </summary>
	public class ctlFilterList3 : ctlFilterList
	{
		private System.ComponentModel.Container components = null;

		public ctlFilterList3()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupDate.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupDate
			// 
			this.groupDate.Size = new System.Drawing.Size(432, 128);
			this.groupDate.Text = "List employees terminated between...";
			// 
			// ctlPeriod
			// 
			this.ctlPeriod.Location = new System.Drawing.Point(184, 72);
			// 
			// radioDateRange
			// 
			this.radioDateRange.Size = new System.Drawing.Size(176, 22);
			this.radioDateRange.Text = "List those terminated between";
			// 
			// radioDatePeriod
			// 
			this.radioDatePeriod.Size = new System.Drawing.Size(176, 21);
			this.radioDatePeriod.Text = "List those terminated during";
			// 
			// radioDateAll
			// 
			this.radioDateAll.Size = new System.Drawing.Size(312, 22);
			this.radioDateAll.Text = "List terminated employees regardless of termination date";
			// 
			// ctlRange
			// 
			this.ctlRange.Location = new System.Drawing.Point(184, 96);
			// 
			// dtpPayroll
			// 
			this.dtpPayroll.Location = new System.Drawing.Point(208, 48);
			// 
			// radDatePayroll
			// 
			this.radDatePayroll.Size = new System.Drawing.Size(200, 21);
			this.radDatePayroll.Text = "List those terminated during payroll";
			// 
			// ctlFilterList3
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.groupDate});
			this.Name = "ctlFilterList3";
			this.Size = new System.Drawing.Size(432, 128);
			this.groupDate.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
