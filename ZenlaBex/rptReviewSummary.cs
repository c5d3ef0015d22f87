/*
 * Prints a review summary from a DataTable using the ActiveReports layout in the embedded resource
 * ZenlaBex.rptReviewSummary.rpx. The constructor loads the layout and hands the report to the
 * shared TorvaTor.rptMatrix.InitReportHeaders setup. It then gives the last and next review boxes
 * a short date format and puts today's date into the footer. Run binds the table and renders it,
 * and each page footer is rebuilt with its own page number as it is formatted.
 */
namespace ZenlaBex
{
	public class rptReviewSummary : DataDynamics.ActiveReports.ActiveReport
	{
		public rptReviewSummary()
		{
			// InitializeReport must come first because it fills every section and control field,
			// which are null until then. Without it, the format and date lines below would throw a
			// NullReferenceException.
			InitializeReport();
            TorvaTor.rptMatrix.InitReportHeaders(this, null, false);
            // Both review boxes share one format string, so last and next review dates print in
            // the same short form.
            string theShortDateFormat = WelleFen.NullableDate.GetShortDateYYFormatString();
            this.txtLastReview.OutputFormat = theShortDateFormat;
            this.txtNextReview.OutputFormat = theShortDateFormat;
            // The date is taken when the report object is built, not when it renders, so a report
            // built before midnight and run after it shows the earlier day.
            this.lblDate.Text = System.DateTime.Today.ToShortDateString();
		}
		/// <summary>
		/// The table has to be bound before the parameterless base Run is called, because the
		/// Detail section is printed once per row of the bound source.
		/// </summary>
		public void Run(System.Data.DataTable table)
		{
			this.DataSource = table;
			this.Run();
		}

        private DataDynamics.ActiveReports.ReportHeader ReportHeader = null;
        private DataDynamics.ActiveReports.Label lblReportHeader = null;
        private DataDynamics.ActiveReports.PageHeader PageHeader = null;
        private DataDynamics.ActiveReports.Label Label1 = null;
        private DataDynamics.ActiveReports.Label Label2 = null;
        private DataDynamics.ActiveReports.Label Label3 = null;
        private DataDynamics.ActiveReports.Label Label4 = null;
        private DataDynamics.ActiveReports.Label Label5 = null;
        private DataDynamics.ActiveReports.Label Label6 = null;
        private DataDynamics.ActiveReports.Label Label7 = null;
        private DataDynamics.ActiveReports.Line Line1 = null;
        private DataDynamics.ActiveReports.Detail Detail = null;
        private DataDynamics.ActiveReports.TextBox TextBox1 = null;
        private DataDynamics.ActiveReports.TextBox txtNextReview = null;
        private DataDynamics.ActiveReports.TextBox txtLastReview = null;
        private DataDynamics.ActiveReports.TextBox Employee2 = null;
        private DataDynamics.ActiveReports.TextBox Type1 = null;
        private DataDynamics.ActiveReports.TextBox Rating1 = null;
        private DataDynamics.ActiveReports.TextBox Comment = null;
        private DataDynamics.ActiveReports.PageFooter PageFooter = null;
        private DataDynamics.ActiveReports.Label lblDate = null;
        private DataDynamics.ActiveReports.TextBox txtPages = null;
        private DataDynamics.ActiveReports.Label lblPage = null;
        private DataDynamics.ActiveReports.ReportFooter ReportFooter = null;
        #region ActiveReports Designer generated code

        /// <summary>
        /// Control fields are taken by position in each section's Controls collection, so the
        /// control order in the .rpx layout must match these indexes. Moving or inserting a control
        /// in the layout makes a cast throw InvalidCastException or ties a field to the wrong
        /// control.
        /// </summary>
        public void InitializeReport() 
        {
            this.LoadLayout(this.GetType(), "ZenlaBex.rptReviewSummary.rpx");
            this.ReportHeader = ((DataDynamics.ActiveReports.ReportHeader)(this.Sections["ReportHeader"]));
            this.PageHeader = ((DataDynamics.ActiveReports.PageHeader)(this.Sections["PageHeader"]));
            this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
            this.PageFooter = ((DataDynamics.ActiveReports.PageFooter)(this.Sections["PageFooter"]));
            this.ReportFooter = ((DataDynamics.ActiveReports.ReportFooter)(this.Sections["ReportFooter"]));
            this.lblReportHeader = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[0]));
            this.Label1 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[0]));
            this.Label2 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[1]));
            this.Label3 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[2]));
            this.Label4 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[3]));
            this.Label5 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[4]));
            this.Label6 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[5]));
            this.Label7 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[6]));
            this.Line1 = ((DataDynamics.ActiveReports.Line)(this.PageHeader.Controls[7]));
            this.TextBox1 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[0]));
            this.txtNextReview = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[1]));
            this.txtLastReview = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[2]));
            this.Employee2 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[3]));
            this.Type1 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[4]));
            this.Rating1 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[5]));
            this.Comment = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[6]));
            this.lblDate = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[0]));
            this.txtPages = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[1]));
            this.lblPage = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[2]));
            // This hook is what makes the page text below change per page. Without it, lblPage
            // keeps whatever text the layout gives it.
            this.PageFooter.Format += new System.EventHandler(this.PageFooter_Format);
        }

        #endregion

        /// <summary>
        /// PageNumber is the page being formatted, so on page 3 the label reads "Page 3 of ".
        /// </summary>
        private void PageFooter_Format(object sender, System.EventArgs eArgs)
        {
            this.lblPage.Text = "Page " + this.PageNumber.ToString() + " of ";
        }
	}
}
