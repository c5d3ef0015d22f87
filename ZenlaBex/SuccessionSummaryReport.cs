/*
 * Renders a three-column succession listing from a DataTable in one of two modes that share one
 * layout. The constructor loads the layout and then passes the report to
 * rptMatrix.InitReportHeaders. The caller then calls RunItemization or RunSummary. Each of these
 * attaches the table, rebinds the two right-hand detail boxes to different column names and starts
 * rendering. The footer's date label is refilled each time a page footer is formatted.
 */
using System;
using System.Data;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;
using TorvaTor;

namespace ZenlaBex
{
	public class SuccessionSummaryReport : ActiveReport
	{
		private DataDynamics.ActiveReports.ReportHeader ReportHeader = null;
		private DataDynamics.ActiveReports.Label lblReportHeader = null;
		private DataDynamics.ActiveReports.PageHeader PageHeader = null;
		private DataDynamics.ActiveReports.Label lblEmployee = null;
		private DataDynamics.ActiveReports.Line Line1 = null;
		private DataDynamics.ActiveReports.Label lblSucceeds = null;
		private DataDynamics.ActiveReports.Label lblSucceededBy = null;
		private DataDynamics.ActiveReports.Detail Detail = null;
		private DataDynamics.ActiveReports.TextBox txtEmployee = null;
		private DataDynamics.ActiveReports.TextBox txtSucceeds = null;
		private DataDynamics.ActiveReports.TextBox txtSucceededBy = null;
		private DataDynamics.ActiveReports.PageFooter PageFooter = null;
		private DataDynamics.ActiveReports.Label lblDatebot = null;
		private DataDynamics.ActiveReports.TextBox txtPageNumber = null;
		private DataDynamics.ActiveReports.Label Label3 = null;
		private DataDynamics.ActiveReports.Label Label4 = null;
		private DataDynamics.ActiveReports.TextBox TextBox1 = null;
		private DataDynamics.ActiveReports.ReportFooter ReportFooter = null;
		public SuccessionSummaryReport()
		{
			InitializeReport();
			// Called after InitializeReport, so the layout is already loaded and the fields are
			// assigned when the report is handed over.
			rptMatrix.InitReportHeaders(this, null, false);
		}

		private void PageFooter_Format(object sender, EventArgs eArgs)
		{
			// Reads the clock in the short date format of the current culture, so the footer shows
			// the date of rendering rather than a data value.
			lblDatebot.Text = DateTime.Now.ToShortDateString();
		}

		public void RunItemization(DataTable source)
		{
			DataSource = source;
			lblReportHeader.Text = "Succession Itemization";
			// The table must contain columns named exactly Succeeds and Stage for these two boxes
			// to receive values.
			txtSucceeds.DataField = "Succeeds";
			txtSucceededBy.DataField = "Stage";
			lblSucceededBy.Text = "Stage";
			Run();
		}

		public void RunSummary(DataTable source, bool showInitials)
		{
			DataSource = source;
			lblReportHeader.Text = "Succession Summary";
			// The column names are built from the flag. True binds "Succeeds Initials" and
			// "Successor Initials", and false binds "Succeeds Names" and "Successor Names", so the
			// table must carry the pair that matches the flag.
			txtSucceeds.DataField = "Succeeds " + (showInitials ? "Initials" : "Names");
			txtSucceededBy.DataField = "Successor " + (showInitials ? "Initials" : "Names");
			Run();
		}

		public void InitializeReport()
		{
			// Loads the named layout resource from this type's assembly. Every assignment below
			// picks sections by name and controls by index, so reordering controls in the layout
			// changes which control each field holds, or makes a cast throw.
			this.LoadLayout(this.GetType(), "ZenlaBex.SuccessionSummaryReport.rpx");
			this.ReportHeader = ((DataDynamics.ActiveReports.ReportHeader)(this.Sections["ReportHeader"]));
			this.PageHeader = ((DataDynamics.ActiveReports.PageHeader)(this.Sections["PageHeader"]));
			this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
			this.PageFooter = ((DataDynamics.ActiveReports.PageFooter)(this.Sections["PageFooter"]));
			this.ReportFooter = ((DataDynamics.ActiveReports.ReportFooter)(this.Sections["ReportFooter"]));
			this.lblReportHeader = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[0]));
			this.lblEmployee = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[0]));
			this.Line1 = ((DataDynamics.ActiveReports.Line)(this.PageHeader.Controls[1]));
			this.lblSucceeds = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[2]));
			this.lblSucceededBy = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[3]));
			this.txtEmployee = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[0]));
			this.txtSucceeds = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[1]));
			this.txtSucceededBy = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[2]));
			this.lblDatebot = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[0]));
			this.txtPageNumber = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[1]));
			this.Label3 = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[2]));
			this.Label4 = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[3]));
			this.TextBox1 = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[4]));
			this.PageFooter.Format += new System.EventHandler(this.PageFooter_Format);
		}
	}
}
