/*
 * Builds a turnover summary report from an embedded layout and fills in the text that changes with
 * the current date. The constructor calls InitializeReport, which loads the layout, binds each
 * section and control field, and then attaches the three event handlers. ActiveReports then raises
 * ReportStart once when the run begins. It raises PageHeader_Format and PageFooter_Format each
 * time those sections are formatted. The handlers only set label text; the row data for the Detail
 * textboxes comes from whatever data source the layout or the caller supplies.
 */
#region Namespaces

using System;
using System.ComponentModel;
using System.Data.SqlClient;

#endregion

namespace ZenlaBex
{
	/// <summary>
	/// Every field below starts as null and is set only by InitializeReport, so nothing may touch
	/// them before that method has run.
	/// </summary>
	public class TurnoverSummaryReport : DataDynamics.ActiveReports.ActiveReport 
	{
		#region "Private Variables"
		
		private DataDynamics.ActiveReports.ReportHeader ReportHeader = null;	
        private DataDynamics.ActiveReports.Label lblReportHeader = null;
        private DataDynamics.ActiveReports.PageHeader PageHeader = null;	
        private DataDynamics.ActiveReports.Label lbMonth = null;
        private DataDynamics.ActiveReports.Label Label5 = null;
        private DataDynamics.ActiveReports.Label lblCol1 = null;
        private DataDynamics.ActiveReports.Label lblCol2 = null;
        private DataDynamics.ActiveReports.Label lblCol3 = null;
        private DataDynamics.ActiveReports.Label lblCol4 = null;
        private DataDynamics.ActiveReports.Label lblCol5 = null;
        private DataDynamics.ActiveReports.Label lblCol6 = null;
        private DataDynamics.ActiveReports.Label lblCol7 = null;
        private DataDynamics.ActiveReports.Label lblCol8 = null;
        private DataDynamics.ActiveReports.Label lblCol9 = null;
        private DataDynamics.ActiveReports.Line Line1 = null;
        private DataDynamics.ActiveReports.Label Label15 = null;
        private DataDynamics.ActiveReports.Label Label16 = null;
        private DataDynamics.ActiveReports.Line Line2 = null;
        private DataDynamics.ActiveReports.Line Line3 = null;
        private DataDynamics.ActiveReports.Line Line4 = null;
        private DataDynamics.ActiveReports.GroupHeader GroupHeader1 = null;	
        private DataDynamics.ActiveReports.Detail Detail = null;	
        private DataDynamics.ActiveReports.TextBox txtMonth = null;
        private DataDynamics.ActiveReports.TextBox Cat0YM2 = null;
        private DataDynamics.ActiveReports.TextBox Cat0YM1 = null;
        private DataDynamics.ActiveReports.TextBox Cat0YM0 = null;
        private DataDynamics.ActiveReports.TextBox Cat2YM2 = null;
        private DataDynamics.ActiveReports.TextBox Cat2YM1 = null;
        private DataDynamics.ActiveReports.TextBox Cat2YM0 = null;
        private DataDynamics.ActiveReports.TextBox Cat3YM2 = null;
        private DataDynamics.ActiveReports.TextBox Cat3YM1 = null;
        private DataDynamics.ActiveReports.TextBox Cat3YM0 = null;
        private DataDynamics.ActiveReports.GroupFooter GroupFooter1 = null;	
        /// <summary>
        /// This field is public, unlike the others, so code outside the class can reach the
        /// subreport in GroupFooter1 after construction.
        /// </summary>
        public DataDynamics.ActiveReports.SubReport rateSubReport = null;
        private DataDynamics.ActiveReports.PageFooter PageFooter = null;	
        private DataDynamics.ActiveReports.Label lblDatebot = null;
        private DataDynamics.ActiveReports.TextBox txtPageNumber = null;
        private DataDynamics.ActiveReports.Label Label3 = null;
        private DataDynamics.ActiveReports.Label Label4 = null;
        private DataDynamics.ActiveReports.TextBox TextBox1 = null;
        private DataDynamics.ActiveReports.ReportFooter ReportFooter = null;
      
		#endregion

		/// <summary>
		/// Loading and binding have to finish here, because the event handlers use the bound fields
		/// with no null checks.
		/// </summary>
		public TurnoverSummaryReport()
		{
			//
			// Required for Windows Form Designer support
			//
			this.InitializeReport();

		}
        /// <summary>
        /// This runs on each page-footer format, so every page shows the date of the moment it was
        /// rendered, not one date fixed at the start of the run.
        /// </summary>
        private void PageFooter_Format(object sender, System.EventArgs eArgs)
        {//render page footer dates
            lblDatebot.Text = System.DateTime.Now.ToShortDateString();
        }
        /// <summary>
        /// The nine column labels hold three repeating groups of the same three years. If
        /// Today.Year is N, lblCol1 through lblCol9 read N-2, N-1, N, N-2, N-1, N, N-2, N-1, N.
        /// </summary>
        private void PageHeader_Format(object sender, System.EventArgs eArgs)
        {
            // The year is read from the local clock each time the header is formatted, and no
            // input parameter is used. As a result, the columns always cover the two years before
            // the current one plus the current year.
            int now = System.DateTime.Today.Year;
            string YearNow = now.ToString();
            string YearNowMinus1 = (now - 1).ToString();
            string YearNowMinus2 = (now - 2).ToString();

            // The order within each group matches the Detail textboxes bound from Controls[1] to
            // Controls[9], named Cat0YM2, Cat0YM1, Cat0YM0 and so on in groups of three. If the
            // header order changes, the matching column order changes with it.
            lblCol1.Text = YearNowMinus2;
            lblCol2.Text = YearNowMinus1;
            lblCol3.Text = YearNow;
            lblCol4.Text = YearNowMinus2;
            lblCol5.Text = YearNowMinus1;
            lblCol6.Text = YearNow;
            lblCol7.Text = YearNowMinus2;
            lblCol8.Text = YearNowMinus1;
            lblCol9.Text = YearNow;
        }
        private void TurnoverSummaryReport_ReportStart(object sender, System.EventArgs eArgs)
        {
            // This runs once, when the report starts. It hands this report, a null second argument
            // and true to a shared helper before any section is formatted.
            TorvaTor.rptMatrix.InitReportHeaders(this, null, true);
        }

		#region ActiveReport Designer generated code


        /// <summary>
        /// The order of the steps matters. The layout must be loaded before Sections and Controls
        /// can be read, and the handlers are attached last, after every field they use has been
        /// bound.
        /// </summary>
        public void InitializeReport()
        {
            // The layout is read from an embedded resource named by the full path given here. If
            // the resource is renamed or moved, this name has to change with it.
            this.LoadLayout(this.GetType(), "ZenlaBex.TurnoverSummaryReport.rpx");
            // Sections are looked up by the names used in the rpx file. A section renamed in the
            // designer breaks the lookup here.
            this.ReportHeader = ((DataDynamics.ActiveReports.ReportHeader)(this.Sections["ReportHeader"]));
            this.PageHeader = ((DataDynamics.ActiveReports.PageHeader)(this.Sections["PageHeader"]));
            this.GroupHeader1 = ((DataDynamics.ActiveReports.GroupHeader)(this.Sections["GroupHeader1"]));
            this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
            this.GroupFooter1 = ((DataDynamics.ActiveReports.GroupFooter)(this.Sections["GroupFooter1"]));
            this.PageFooter = ((DataDynamics.ActiveReports.PageFooter)(this.Sections["PageFooter"]));
            this.ReportFooter = ((DataDynamics.ActiveReports.ReportFooter)(this.Sections["ReportFooter"]));
            // Controls are bound by their position within each section, not by name. If controls
            // are added, removed or reordered in the rpx, a cast can fail, or a field can end up
            // pointing at the wrong control.
            this.lblReportHeader = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[0]));
            this.lbMonth = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[0]));
            this.Label5 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[1]));
            this.lblCol1 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[2]));
            this.lblCol2 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[3]));
            this.lblCol3 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[4]));
            this.lblCol4 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[5]));
            this.lblCol5 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[6]));
            this.lblCol6 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[7]));
            this.lblCol7 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[8]));
            this.lblCol8 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[9]));
            this.lblCol9 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[10]));
            this.Line1 = ((DataDynamics.ActiveReports.Line)(this.PageHeader.Controls[11]));
            this.Label15 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[12]));
            this.Label16 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[13]));
            this.Line2 = ((DataDynamics.ActiveReports.Line)(this.PageHeader.Controls[14]));
            this.Line3 = ((DataDynamics.ActiveReports.Line)(this.PageHeader.Controls[15]));
            this.Line4 = ((DataDynamics.ActiveReports.Line)(this.PageHeader.Controls[16]));
            // Detail holds ten textboxes. Index 0 is the month, and indexes 1 to 9 are the three
            // groups of three that line up under the year labels.
            this.txtMonth = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[0]));
            this.Cat0YM2 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[1]));
            this.Cat0YM1 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[2]));
            this.Cat0YM0 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[3]));
            this.Cat2YM2 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[4]));
            this.Cat2YM1 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[5]));
            this.Cat2YM0 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[6]));
            this.Cat3YM2 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[7]));
            this.Cat3YM1 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[8]));
            this.Cat3YM0 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[9]));
            // The subreport is the only control in GroupFooter1, so it appears once for each group
            // rather than once for each detail row.
            this.rateSubReport = ((DataDynamics.ActiveReports.SubReport)(this.GroupFooter1.Controls[0]));
            this.lblDatebot = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[0]));
            this.txtPageNumber = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[1]));
            this.Label3 = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[2]));
            this.Label4 = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[3]));
            this.TextBox1 = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[4]));
            // The handlers are attached through +=, so calling InitializeReport a second time
            // would attach each handler again and reload the layout.
            this.PageFooter.Format += new System.EventHandler(this.PageFooter_Format);
            this.PageHeader.Format += new System.EventHandler(this.PageHeader_Format);
            this.ReportStart += new System.EventHandler(this.TurnoverSummaryReport_ReportStart);
        }


		#endregion
	}
}
