/*
 * Renders a DataTable with a caller-supplied title, using a layout loaded from an embedded .rpx
 * resource. The constructor binds sections and controls by name and index, then passes lblDate to
 * rptMatrix.InitReportHeaders. Run sets the title, binds the table and renders. The page-footer
 * Format handler writes the page number on each page.
 */
using System;
using System.Data;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;
using TorvaTor;


namespace ZenlaBex
{
	/// <summary>
	/// ActiveReports 2 report designer based class for rptPersonXLanguages.rpx
	/// </summary>
	public class rptPersonXLanguages : DataDynamics.ActiveReports.ActiveReport
	{
		private DataDynamics.ActiveReports.ReportHeader ReportHeader = null;
		private DataDynamics.ActiveReports.Label lblReportHeader = null;
		private DataDynamics.ActiveReports.PageHeader PageHeader = null;
		private DataDynamics.ActiveReports.Label Label1 = null;
		private DataDynamics.ActiveReports.Label lblJobtitle = null;
		private DataDynamics.ActiveReports.Label Label2 = null;
		private DataDynamics.ActiveReports.Line Line2 = null;
		private DataDynamics.ActiveReports.Detail Detail = null;
		private DataDynamics.ActiveReports.TextBox TextBox1 = null;
		private DataDynamics.ActiveReports.TextBox TextBox2 = null;
		private DataDynamics.ActiveReports.TextBox TextBox3 = null;
		private DataDynamics.ActiveReports.PageFooter PageFooter = null;
		private DataDynamics.ActiveReports.Label lblDate = null;
		private DataDynamics.ActiveReports.Label lblPage = null;
		private DataDynamics.ActiveReports.TextBox TextBox4 = null;
		private DataDynamics.ActiveReports.ReportFooter ReportFooter = null;
		/// <summary>
		/// InitializeReport has to come first because it is the step that assigns lblDate.
		/// </summary>
		public rptPersonXLanguages()
		{
			InitializeReport();
			rptMatrix.InitReportHeaders(this, lblDate, false);
		}
		/// <summary>
		/// The title is set before rendering so that the report header shows it. The table's column
		/// names must match the fields the layout's text boxes are bound to.
		/// </summary>
		public void Run(DataTable table, string title)
		{
			this.lblReportHeader.Text = title;
			base.DataSource = table;
			base.Run();
		}
		/// <summary>
		/// This writes, for example, "Page 1 of " on the first page.
		/// </summary>
		private void PageFooter_Format(object sender, System.EventArgs eArgs)
		{
			lblPage.Text = "Page " +  base.PageNumber + " of ";
		}


		#region ActiveReports Designer generated code

		/// <summary>
		/// Controls are taken by index within each section. The page header holds three labels
		/// followed by a line, and the detail holds three text boxes, so the .rpx must keep that
		/// order or the casts fail.
		/// </summary>
		public void InitializeReport()
		{
			this.LoadLayout(this.GetType(), "ZenlaBex.rptPersonXLanguages.rpx");
			this.ReportHeader = ((DataDynamics.ActiveReports.ReportHeader)(this.Sections["ReportHeader"]));
			this.PageHeader = ((DataDynamics.ActiveReports.PageHeader)(this.Sections["PageHeader"]));
			this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
			this.PageFooter = ((DataDynamics.ActiveReports.PageFooter)(this.Sections["PageFooter"]));
			this.ReportFooter = ((DataDynamics.ActiveReports.ReportFooter)(this.Sections["ReportFooter"]));
			this.lblReportHeader = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[0]));
			this.Label1 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[0]));
			this.lblJobtitle = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[1]));
			this.Label2 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[2]));
			this.Line2 = ((DataDynamics.ActiveReports.Line)(this.PageHeader.Controls[3]));
			this.TextBox1 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[0]));
			this.TextBox2 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[1]));
			this.TextBox3 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[2]));
			this.lblDate = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[0]));
			this.lblPage = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[1]));
			this.TextBox4 = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[2]));
			this.PageFooter.Format += new System.EventHandler(this.PageFooter_Format);
		}

		#endregion
	}
}
