/*
 * Renders premiums from a DataTable, with a heading that names the currency given by the caller.
 * The layout comes from an embedded .rpx resource and has a group header and group footer around
 * the detail rows; their grouping and totals come from that layout, not from code here. The
 * constructor binds the fields and passes lblDatebot to rptMatrix.InitReportHeaders. Run sets the
 * heading, binds the table and renders. The page-footer handler writes the page number.
 */
using System;
using System.Data;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;
using TorvaTor;

namespace ZenlaBex
{
	/// <summary>
	/// ActiveReports 2 report designer based class for rptPremiumsPerEmployee.rpx
	/// </summary>
	public class rptPremiumsPerEmployee : DataDynamics.ActiveReports.ActiveReport
	{
		private DataDynamics.ActiveReports.ReportHeader ReportHeader = null;
		private DataDynamics.ActiveReports.Label lblReportHeader = null;
		private DataDynamics.ActiveReports.PageHeader PageHeader = null;
		private DataDynamics.ActiveReports.GroupHeader GroupHeader1 = null;
		private DataDynamics.ActiveReports.Label Label1 = null;
		private DataDynamics.ActiveReports.Label Label3 = null;
		private DataDynamics.ActiveReports.Label Label4 = null;
		private DataDynamics.ActiveReports.Label lblPremiums = null;
		private DataDynamics.ActiveReports.Line Line3 = null;
		private DataDynamics.ActiveReports.Detail Detail = null;
		private DataDynamics.ActiveReports.TextBox Plan1 = null;
		private DataDynamics.ActiveReports.TextBox Employee1 = null;
		private DataDynamics.ActiveReports.TextBox TextBox2 = null;
		private DataDynamics.ActiveReports.GroupFooter GroupFooter1 = null;
		private DataDynamics.ActiveReports.TextBox TextBox3 = null;
		private DataDynamics.ActiveReports.TextBox TextBox4 = null;
		private DataDynamics.ActiveReports.Line Line4 = null;
		private DataDynamics.ActiveReports.PageFooter PageFooter = null;
		private DataDynamics.ActiveReports.Label lblDatebot = null;
		private DataDynamics.ActiveReports.Label lblPage = null;
		private DataDynamics.ActiveReports.TextBox TextBox1 = null;
		private DataDynamics.ActiveReports.ReportFooter ReportFooter = null;
		/// <summary>
		/// InitializeReport runs first so that lblDatebot is non-null when it is passed on.
		/// </summary>
		public rptPremiumsPerEmployee()
		{
			InitializeReport();
			rptMatrix.InitReportHeaders(this, lblDatebot, false);
		}
		/// <summary>
		/// The currency string is inserted as given. For example, "EUR" gives "Premiums (EUR)", an
		/// empty string gives "Premiums ()", and null also gives "Premiums ()", because string
		/// concatenation treats null as empty. The heading is set before Run so that every group
		/// header shows it.
		/// </summary>
		public void Run(DataTable table, string currency)
		{
			this.lblPremiums.Text= "Premiums (" + currency	+ ")";
			base.DataSource = table;
			base.Run();
		}
		/// <summary>
		/// This writes, for example, "Page 2 of " into lblPage each time the page footer is
		/// formatted.
		/// </summary>
		private void PageFooter_Format(object sender, System.EventArgs eArgs)
		{
			lblPage.Text = "Page " +  base.PageNumber + " of ";
		}


		#region ActiveReports Designer generated code

		/// <summary>
		/// Controls are fetched by their index within each section. The group header holds four
		/// labels and then a line at position 4, and the group footer holds two text boxes and then
		/// a line at position 2. Reordering them in the .rpx breaks these casts.
		/// </summary>
		public void InitializeReport()
		{
			this.LoadLayout(this.GetType(), "ZenlaBex.rptPremiumsPerEmployee.rpx");
			this.ReportHeader = ((DataDynamics.ActiveReports.ReportHeader)(this.Sections["ReportHeader"]));
			this.PageHeader = ((DataDynamics.ActiveReports.PageHeader)(this.Sections["PageHeader"]));
			this.GroupHeader1 = ((DataDynamics.ActiveReports.GroupHeader)(this.Sections["GroupHeader1"]));
			this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
			this.GroupFooter1 = ((DataDynamics.ActiveReports.GroupFooter)(this.Sections["GroupFooter1"]));
			this.PageFooter = ((DataDynamics.ActiveReports.PageFooter)(this.Sections["PageFooter"]));
			this.ReportFooter = ((DataDynamics.ActiveReports.ReportFooter)(this.Sections["ReportFooter"]));
			this.lblReportHeader = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[0]));
			this.Label1 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[0]));
			this.Label3 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[1]));
			this.Label4 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[2]));
			this.lblPremiums = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[3]));
			this.Line3 = ((DataDynamics.ActiveReports.Line)(this.GroupHeader1.Controls[4]));
			this.Plan1 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[0]));
			this.Employee1 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[1]));
			this.TextBox2 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[2]));
			this.TextBox3 = ((DataDynamics.ActiveReports.TextBox)(this.GroupFooter1.Controls[0]));
			this.TextBox4 = ((DataDynamics.ActiveReports.TextBox)(this.GroupFooter1.Controls[1]));
			this.Line4 = ((DataDynamics.ActiveReports.Line)(this.GroupFooter1.Controls[2]));
			this.lblDatebot = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[0]));
			this.lblPage = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[1]));
			this.TextBox1 = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[2]));
			// The handler is attached after PageFooter is bound, because the section is null
			// before that.
			this.PageFooter.Format += new System.EventHandler(this.PageFooter_Format);
		}

		#endregion
	}
}
