/*
 * Renders rows from a caller-supplied DataTable under month headings, with a day and a person on
 * each detail row, using an ActiveReports layout loaded from an embedded .rpx resource. The
 * constructor loads the layout, binds the fields to its sections and controls, and then sets the
 * margins. Run sets the header title and the data source and starts rendering. While the report
 * renders, the group header's Format handler turns a month number into its English name, and the
 * page footer's handler stamps the current date.
 */
using System;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;

namespace ZenlaBex
{
	/// <summary>
	/// Summary description for AnniversaryReport.
	/// </summary>
	public class AnniversaryReport : DataDynamics.ActiveReports.ActiveReport
	{
		/// <summary>
		/// Every section and control field stays null until InitializeReport assigns it from the
		/// loaded layout.
		/// </summary>
		private DataDynamics.ActiveReports.ReportHeader ReportHeader = null;
		private DataDynamics.ActiveReports.Label lblReportHeaderYear = null;
		private DataDynamics.ActiveReports.Label lblReportHeader = null;
		private DataDynamics.ActiveReports.PageHeader PageHeader = null;
		private DataDynamics.ActiveReports.GroupHeader GroupHeader1 = null;
		private DataDynamics.ActiveReports.Label lblMonth = null;
		private DataDynamics.ActiveReports.Detail Detail = null;
		private DataDynamics.ActiveReports.TextBox txtDay = null;
		private DataDynamics.ActiveReports.TextBox txtPerson = null;
		private DataDynamics.ActiveReports.GroupFooter GroupFooter1 = null;
		private DataDynamics.ActiveReports.PageFooter PageFooter = null;
		private DataDynamics.ActiveReports.Label lblDatebot = null;
		private DataDynamics.ActiveReports.TextBox txtPageNumber = null;
		private DataDynamics.ActiveReports.Label Label3 = null;
		private DataDynamics.ActiveReports.Label Label4 = null;
		private DataDynamics.ActiveReports.TextBox TextBox1 = null;
		private DataDynamics.ActiveReports.ReportFooter ReportFooter = null;

		public AnniversaryReport()
		{
			// The layout is loaded first, so the margins below are applied on top of the layout's
			// own page settings. Mirrored margins swap left and right on facing pages, which has
			// no visible effect while both are 0.75.
			InitializeReport();
			
			this.PageSettings.Margins.Bottom = 0.5f;
			this.PageSettings.Margins.Top = 0.5f;
			this.PageSettings.Margins.Left = 0.75f;
			this.PageSettings.Margins.Right = 0.75f;
			this.PageSettings.MirrorMargins = true;
		}

		public void Run(System.Data.DataTable table, string title)
		{
			// The title is written before the base Run call, because that call formats the report
			// header and reads the label at that point.
			this.lblReportHeader.Text = title;
			this.DataSource = table;
			this.Run();
		}

		private void PageFooter_Format(object sender, System.EventArgs eArgs)
		{
			// Runs each time a page footer is formatted, so every page shows the current date in
			// the current culture's short format.
			lblDatebot.Text = DateTime.Now.ToShortDateString();
		}

		private void GroupHeader2_Format(object sender, System.EventArgs eArgs)
		{
			// Only the exact strings "1" to "12" are replaced, so "3" becomes "March". "03", an
			// empty string and any other text are left unchanged. The month names are English
			// whatever the culture.
			switch( lblMonth.Text )
			{
				case "1":
					lblMonth.Text = "January";
					break;
				case "2":
					lblMonth.Text = "February";
					break;
				case "3":
					lblMonth.Text = "March";
					break;
				case "4":
					lblMonth.Text = "April";
					break;
				case "5":
					lblMonth.Text = "May";
					break;
				case "6":
					lblMonth.Text = "June";
					break;
				case "7":
					lblMonth.Text = "July";
					break;
				case "8":
					lblMonth.Text = "August";
					break;
				case "9":
					lblMonth.Text = "September";
					break;
				case "10":
					lblMonth.Text = "October";
					break;
				case "11":
					lblMonth.Text = "November";
					break;
				case "12":
					lblMonth.Text = "December";
					break;
			}
		}

		public void InitializeReport()
		{
			// Controls are picked by their position in each section's Controls collection.
			// Reordering them in the .rpx changes which control each field gets, or makes a cast
			// throw.
			this.LoadLayout(this.GetType(), "ZenlaBex.AnniversaryReport.rpx");
			this.ReportHeader = ((DataDynamics.ActiveReports.ReportHeader)(this.Sections["ReportHeader"]));
			this.PageHeader = ((DataDynamics.ActiveReports.PageHeader)(this.Sections["PageHeader"]));
			this.GroupHeader1 = ((DataDynamics.ActiveReports.GroupHeader)(this.Sections["GroupHeader1"]));
			this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
			this.GroupFooter1 = ((DataDynamics.ActiveReports.GroupFooter)(this.Sections["GroupFooter1"]));
			this.PageFooter = ((DataDynamics.ActiveReports.PageFooter)(this.Sections["PageFooter"]));
			this.ReportFooter = ((DataDynamics.ActiveReports.ReportFooter)(this.Sections["ReportFooter"]));
			this.lblReportHeaderYear = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[0]));
			this.lblReportHeader = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[1]));
			this.lblMonth = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[0]));
			this.txtDay = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[0]));
			this.txtPerson = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[1]));
			this.lblDatebot = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[0]));
			this.txtPageNumber = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[1]));
			this.Label3 = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[2]));
			this.Label4 = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[3]));
			this.TextBox1 = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[4]));
			this.PageFooter.Format += new System.EventHandler(this.PageFooter_Format);
			this.GroupHeader1.Format += new System.EventHandler(this.GroupHeader2_Format);
		}
	}
}
