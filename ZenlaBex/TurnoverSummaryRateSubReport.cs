/*
 * Defines a subreport with a month box and six value boxes in its detail, under a header that
 * holds two groups of three year headings. The constructor passes the report to InitReportHeaders,
 * then loads the layout and binds each control field by its position in its section. When the
 * report header is formatted, both groups of headings are filled with the current year and the two
 * years before it, oldest first. Nothing here sets a data source or runs the report.
 */
namespace ZenlaBex
{
	public class TurnoverSummaryRateSubReport : DataDynamics.ActiveReports.ActiveReport
	{
		/// <summary>
		/// Here InitReportHeaders is called before InitializeReport has loaded the layout and bound
		/// the control fields.
		/// </summary>
		public TurnoverSummaryRateSubReport()
		{
            TorvaTor.rptMatrix.InitReportHeaders(this, null, true);
            InitializeReport();
		}

		#region ActiveReports Designer generated code
        private DataDynamics.ActiveReports.ReportHeader ReportHeader = null;
        private DataDynamics.ActiveReports.Label lbMonth = null;
        private DataDynamics.ActiveReports.Label lblCol4 = null;
        private DataDynamics.ActiveReports.Label lblCol5 = null;
        private DataDynamics.ActiveReports.Label lblCol6 = null;
        private DataDynamics.ActiveReports.Label lblCol7 = null;
        private DataDynamics.ActiveReports.Label lblCol8 = null;
        private DataDynamics.ActiveReports.Label lblCol9 = null;
        private DataDynamics.ActiveReports.Line Line1 = null;
        private DataDynamics.ActiveReports.Label Label15 = null;
        private DataDynamics.ActiveReports.Label Label16 = null;
        private DataDynamics.ActiveReports.Line Line3 = null;
        private DataDynamics.ActiveReports.Line Line4 = null;
        private DataDynamics.ActiveReports.Detail Detail = null;
        private DataDynamics.ActiveReports.TextBox txtMonth = null;
        private DataDynamics.ActiveReports.TextBox Cat2YM2 = null;
        private DataDynamics.ActiveReports.TextBox Cat2YM1 = null;
        private DataDynamics.ActiveReports.TextBox Cat2YM0 = null;
        private DataDynamics.ActiveReports.TextBox Cat3YM2 = null;
        private DataDynamics.ActiveReports.TextBox Cat3YM1 = null;
        private DataDynamics.ActiveReports.TextBox Cat3YM0 = null;
        private DataDynamics.ActiveReports.ReportFooter ReportFooter = null;

        /// <summary>
        /// Reads the year when the header is formatted, so the headings follow the clock at render
        /// time. For a current year Y, lblCol4 and lblCol7 get Y - 2, lblCol5 and lblCol8 get Y -
        /// 1, and lblCol6 and lblCol9 get Y. The locals are named after the Cat2 boxes, but the
        /// same three strings head the second group too.
        /// </summary>
        private void ReportHeader_Format(object sender, System.EventArgs eArgs)
        {
            int i = System.DateTime.Today.Year; 
            string cat2YM0 = i.ToString(); 
            string cat2YM1 = (i-1).ToString(); 
            string cat2YM2 = (i-2).ToString(); 
            this.lblCol4.Text = cat2YM2; 
            this.lblCol5.Text = cat2YM1; 
            this.lblCol6.Text = cat2YM0; 
            this.lblCol7.Text = cat2YM2; 
            this.lblCol8.Text = cat2YM1; 
            this.lblCol9.Text = cat2YM0; 
        }

		public void InitializeReport()
		{
            // Controls are bound by position, indexes 0 to 11 in the header and 0 to 6 in the
            // detail. Moving a control in the .rpx changes which field it lands in, or fails the
            // cast if the types differ.
            this.LoadLayout(this.GetType(), "ZenlaBex.TurnoverSummaryRateSubReport.rpx");
            this.ReportHeader = ((DataDynamics.ActiveReports.ReportHeader)(this.Sections["ReportHeader"]));
            this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
            this.ReportFooter = ((DataDynamics.ActiveReports.ReportFooter)(this.Sections["ReportFooter"]));
            this.lbMonth = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[0]));
            this.lblCol4 = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[1]));
            this.lblCol5 = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[2]));
            this.lblCol6 = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[3]));
            this.lblCol7 = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[4]));
            this.lblCol8 = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[5]));
            this.lblCol9 = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[6]));
            this.Line1 = ((DataDynamics.ActiveReports.Line)(this.ReportHeader.Controls[7]));
            this.Label15 = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[8]));
            this.Label16 = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[9]));
            this.Line3 = ((DataDynamics.ActiveReports.Line)(this.ReportHeader.Controls[10]));
            this.Line4 = ((DataDynamics.ActiveReports.Line)(this.ReportHeader.Controls[11]));
            this.txtMonth = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[0]));
            this.Cat2YM2 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[1]));
            this.Cat2YM1 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[2]));
            this.Cat2YM0 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[3]));
            this.Cat3YM2 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[4]));
            this.Cat3YM1 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[5]));
            this.Cat3YM0 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[6]));
            // Only the report header has a handler, so the detail and footer render as laid out.
            this.ReportHeader.Format += new System.EventHandler(this.ReportHeader_Format);
		}
		#endregion
	}
}
