/*
 * Adds a year selector to the initials filter dialog and exposes its value as Year.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZenlaBex
{
	public class frmFilterCalendarIY : frmFilterCalendarI
	{
		private PrisaTia.ctlSelectYear ctlYear;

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
            // frmFilterCalendarIY
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.Controls.Add(this.ctlYear);
            this.Name = "frmFilterCalendarIY";
            this.ResumeLayout(false);

        }

		public frmFilterCalendarIY()
		{
			InitializeComponent();

			// Replaces the fixed year set in InitializeComponent with the current year.
			ctlYear.Year	= DateTime.Today.Year;
		}

        public int Year
        {
            get
            {
                return ctlYear.Year;
            }
        }
	}
}
