/*
 * Renders a DataTable into a fixed layout loaded from an embedded .rpx resource. The layout itself
 * decides which columns appear, and no code here changes it. The constructor binds the sections
 * and controls, then passes lblDate to rptMatrix.InitReportHeaders. Run binds the table and
 * renders, and the page-footer Format handler writes the page number.
 */
using System;
using System.Data;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;
using TorvaTor;

namespace ZenlaBex
{
	/// <summary>
	/// ActiveReports 2 report designer based class for rptMostAbsent.rpx
	/// </summary>
	public class rptMostAbsent : DataDynamics.ActiveReports.ActiveReport
	{
		private DataDynamics.ActiveReports.ReportHeader ReportHeader = null;
		private DataDynamics.ActiveReports.Label lblReportHeader = null;
		private DataDynamics.ActiveReports.PageHeader PageHeader = null;
		private DataDynamics.ActiveReports.Label lblCol0 = null;
		private DataDynamics.ActiveReports.Label lblCol1 = null;
		private DataDynamics.ActiveReports.Label lblCol2 = null;
		private DataDynamics.ActiveReports.Line Line1 = null;
		private DataDynamics.ActiveReports.Label Label1 = null;
		private DataDynamics.ActiveReports.Detail Detail = null;
		private DataDynamics.ActiveReports.TextBox txtCol0 = null;
		private DataDynamics.ActiveReports.TextBox txtCol1 = null;
		private DataDynamics.ActiveReports.TextBox TextBox2 = null;
		private DataDynamics.ActiveReports.TextBox TextBox3 = null;
		private DataDynamics.ActiveReports.PageFooter PageFooter = null;
		private DataDynamics.ActiveReports.Label lblDate = null;
		private DataDynamics.ActiveReports.TextBox TextBox1 = null;
		private DataDynamics.ActiveReports.Label lblPage = null;
		private DataDynamics.ActiveReports.ReportFooter ReportFooter = null;
		/// <summary>
		/// The order matters: lblDate is bound by InitializeReport and is null until that call
		/// returns.
		/// </summary>
		public rptMostAbsent()
		{
			InitializeReport();
			rptMatrix.InitReportHeaders(this, lblDate, false);
		}
		/// <summary>
		/// The table is bound as it is, so its column names must match the fields that the layout's
		/// text boxes are bound to. No header text or captions are set here.
		/// </summary>
		public void Run(DataTable table)
		{
			base.DataSource = table;
			base.Run();
		}
		/// <summary>
		/// This runs for each page footer and writes, for example, "Page 3 of " into lblPage.
		/// </summary>
		private void PageFooter_Format(object sender, System.EventArgs eArgs)
		{
			lblPage.Text = "Page " +  base.PageNumber + " of ";
		}


		#region ActiveReports Designer generated code

		/// <summary>
		/// Sections are looked up by name and controls by position. If the controls in the .rpx are
		/// reordered, these casts either bind the wrong control or throw InvalidCastException.
		/// </summary>
		public void InitializeReport()
		{
			this.LoadLayout(this.GetType(), "ZenlaBex.rptMostAbsent.rpx");
			this.ReportHeader = ((DataDynamics.ActiveReports.ReportHeader)(this.Sections["ReportHeader"]));
			this.PageHeader = ((DataDynamics.ActiveReports.PageHeader)(this.Sections["PageHeader"]));
			this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
			this.PageFooter = ((DataDynamics.ActiveReports.PageFooter)(this.Sections["PageFooter"]));
			this.ReportFooter = ((DataDynamics.ActiveReports.ReportFooter)(this.Sections["ReportFooter"]));
			this.lblReportHeader = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[0]));
			// lblCol0 to Label1 are positions 0 to 4 of the page header. A Line sits at position 3
			// between the labels, so its index must stay there for the casts to line up.
			this.lblCol0 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[0]));
			this.lblCol1 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[1]));
			this.lblCol2 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[2]));
			this.Line1 = ((DataDynamics.ActiveReports.Line)(this.PageHeader.Controls[3]));
			this.Label1 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[4]));
			this.txtCol0 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[0]));
			this.txtCol1 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[1]));
			this.TextBox2 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[2]));
			this.TextBox3 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[3]));
			this.lblDate = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[0]));
			this.TextBox1 = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[1]));
			this.lblPage = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[2]));
			this.PageFooter.Format += new System.EventHandler(this.PageFooter_Format);
		}

		#endregion
	}
}
