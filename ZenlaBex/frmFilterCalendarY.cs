namespace ZenlaBex
{
	/// <summary>
	/// Used to capture year information.
	/// </summary>
	public class frmFilterCalendarY : frmFilterCalendar
	{
		private PrisaTia.ctlSelectYear ctlYear;
	

		#region InitializeComponent
		private void InitializeComponent()
		{
			this.ctlYear = new PrisaTia.ctlSelectYear();
			this.SuspendLayout();
			// 
			// ctlYear
			// 
			this.ctlYear.Location = new System.Drawing.Point(248, 40);
			this.ctlYear.Name = "ctlYear";
			this.ctlYear.Size = new System.Drawing.Size(56, 20);
			this.ctlYear.TabIndex = 8;
			this.ctlYear.Year = 2004;
			// 
			// frmFilterCalendarY
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.ctlYear});
			this.Name = "frmFilterCalendarY";
			this.ResumeLayout(false);

		}
		#endregion
	
		/// <summary>
		/// Initializes a new instance of the frmFilterCalendarY class.
		/// </summary>
		public frmFilterCalendarY()
		{
			// The InitializeComponent() call is required for
			// Windows Form Designer support.
			InitializeComponent();
			// The designer fixes a literal year, so the current year is set here after
			// InitializeComponent to make it the default.
			this.ctlYear.Year = System.DateTime.Today.Year;
		}

		/// <summary>
		/// Gets the year.
		/// </summary>
		public int Year
		{
			get
			{
				// Reads the control directly, so it reflects whatever the user picked.
				return this.ctlYear.Year;
			}
		}
	}
}
