/*
 * Builds a grouped count-of-employees report whose layout is loaded from the embedded
 * ZenlaBex.CountOfEmployees2.rpx. It has a page header, one group header and footer pair, a detail
 * row of name and count, and a page footer. The constructor loads and binds the layout, then sets
 * the margins. Callers supply rows through Run(DataTable). No Format handlers are attached and no
 * orientation is set here.
 */
namespace ZenlaBex
{
	/// <summary>
	/// Summary description for CountOfEmployees2.
	/// </summary>
	public class CountOfEmployees2 : DataDynamics.ActiveReports.ActiveReport
	{
		private DataDynamics.ActiveReports.PageHeader PageHeader = null;
		private DataDynamics.ActiveReports.Label lblReportHeader = null;
		private DataDynamics.ActiveReports.GroupHeader GroupHeader1 = null;
		private DataDynamics.ActiveReports.TextBox TextBox3 = null;
		private DataDynamics.ActiveReports.Line Line1 = null;
		private DataDynamics.ActiveReports.Detail Detail = null;
		private DataDynamics.ActiveReports.TextBox txtName = null;
		private DataDynamics.ActiveReports.TextBox txtCount = null;
		private DataDynamics.ActiveReports.GroupFooter GroupFooter1 = null;
		private DataDynamics.ActiveReports.TextBox TextBox2 = null;
		private DataDynamics.ActiveReports.Label Label1 = null;
		private DataDynamics.ActiveReports.PageFooter PageFooter = null;
		private DataDynamics.ActiveReports.Label lblDatebot = null;
		private DataDynamics.ActiveReports.Label Label3 = null;
		private DataDynamics.ActiveReports.TextBox txtPageNumber = null;
		private DataDynamics.ActiveReports.Label Label4 = null;
		private DataDynamics.ActiveReports.TextBox TextBox1 = null;

		/// <summary>
		/// Margins in inches are set after the layout loads, so they are the values in effect once
		/// the constructor returns.
		/// </summary>
		public CountOfEmployees2()
		{
			InitializeReport();

			this.PageSettings.Margins.Bottom = .5f;
			this.PageSettings.Margins.Top = .5f;
			this.PageSettings.Margins.Left = .75f;
			this.PageSettings.Margins.Right = .75f;
			this.PageSettings.MirrorMargins = true;
		}
		
		/// <summary>
		/// Assigns the table as the data source before starting the run, so the group and detail
		/// sections render from its rows; each call replaces the previous source.
		/// </summary>
		public void Run(System.Data.DataTable table)
		{
			this.DataSource = table;
			this.Run();
		}

		/// <summary>
		/// Sections are fetched by name, so the layout must keep the names GroupHeader1 and
		/// GroupFooter1. Controls are bound by index: two in the group header, two in detail, two
		/// in the group footer and five in the page footer. The .rpx order must match these casts.
		/// </summary>
		public void InitializeReport()
		{
			this.LoadLayout(this.GetType(), "ZenlaBex.CountOfEmployees2.rpx");
			this.PageHeader = (DataDynamics.ActiveReports.PageHeader) this.Sections["PageHeader"];
			this.GroupHeader1 = (DataDynamics.ActiveReports.GroupHeader) this.Sections["GroupHeader1"];
			this.Detail = (DataDynamics.ActiveReports.Detail) this.Sections["Detail"];
			this.GroupFooter1 = (DataDynamics.ActiveReports.GroupFooter) this.Sections["GroupFooter1"];
			this.PageFooter = (DataDynamics.ActiveReports.PageFooter) this.Sections["PageFooter"];
			this.lblReportHeader = (DataDynamics.ActiveReports.Label) this.PageHeader.Controls[0];
			this.TextBox3 = (DataDynamics.ActiveReports.TextBox) this.GroupHeader1.Controls[0];
			this.Line1 = (DataDynamics.ActiveReports.Line) this.GroupHeader1.Controls[1];
			this.txtName = (DataDynamics.ActiveReports.TextBox) this.Detail.Controls[0];
			this.txtCount = (DataDynamics.ActiveReports.TextBox) this.Detail.Controls[1];
			this.TextBox2 = (DataDynamics.ActiveReports.TextBox) this.GroupFooter1.Controls[0];
			this.Label1 = (DataDynamics.ActiveReports.Label) this.GroupFooter1.Controls[1];
			this.lblDatebot = (DataDynamics.ActiveReports.Label) this.PageFooter.Controls[0];
			this.Label3 = (DataDynamics.ActiveReports.Label) this.PageFooter.Controls[1];
			this.txtPageNumber = (DataDynamics.ActiveReports.TextBox) this.PageFooter.Controls[2];
			this.Label4 = (DataDynamics.ActiveReports.Label) this.PageFooter.Controls[3];
			this.TextBox1 = (DataDynamics.ActiveReports.TextBox) this.PageFooter.Controls[4];
		}
	}
}
