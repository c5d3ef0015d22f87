/*
 * Lists all benefits. Run fetches the rows itself through a connection that it opens and closes,
 * then renders them with a layout embedded in the assembly. The constructor loads that layout and
 * binds sections and controls to fields by position. The footer handler stamps the current date on
 * each page. When no benefit exists, the user gets a message and no report runs.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using WelleFen;
using PrisaTia;
using WellaRia;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;

namespace ZenlaBex
{
	/// <summary>
	/// Report of all benefits.
	/// </summary>
	public class BenefitList : DataDynamics.ActiveReports.ActiveReport
	{
		/// <summary>
		/// Each field is null until InitializeReport assigns it from the loaded layout, by section
		/// name and control index.
		/// </summary>
		private ReportHeader ReportHeader = null;
		private Label lblReportHeader = null;
		private PageHeader PageHeader = null;
		private Label lblEmployeeName = null;
		private Label lblCol2 = null;
		private Label lblCol3 = null;
		private Line Line1 = null;
		private Detail Detail = null;
		private TextBox txtEmployee = null;
		private TextBox txtCol2 = null;
		private TextBox txtCol3 = null;
		private PageFooter PageFooter = null;
		private Label lblDatebot = null;
		private TextBox txtPageNumber = null;
		private Label Label3 = null;
		private Label Label4 = null;
		private TextBox TextBox1 = null;
		private ReportFooter ReportFooter = null;
		/// <summary>
		/// The margins are set after InitializeReport, so they are the values in force when the
		/// report renders.
		/// </summary>
		public BenefitList()
		{
			// This call is required by the TemplateIt Report Designer.
			this.InitializeReport();

			this.PageSettings.Margins.Bottom = 0.5F;
			this.PageSettings.Margins.Top = 0.5F;
			this.PageSettings.Margins.Left = 0.75F;
			this.PageSettings.Margins.Right = 0.75F;
			this.PageSettings.MirrorMargins = true;
		}
		/// <summary>
		/// The connection must arrive closed, because SqlConnection.Open throws on a connection
		/// that is already open. The finally block closes it again even when the read throws. The
		/// reader is copied into a DataTable before closing, so the report can still read the rows
		/// after the connection is shut.
		/// </summary>
		public void Run(SqlConnection closedConnection)
		{
			DataTable benefits;
			closedConnection.Open();
			try
			{
				benefits = WelleFen.Data.ConvertDataReaderToDataTable(Benefits.ListAsDataReader(closedConnection));
			}
			finally
			{
				closedConnection.Close();
			}

			// An empty result shows an informational message and returns without setting
			// DataSource or rendering anything.
			if (benefits.Rows.Count == 0)
			{
				StandardMsgs.Inform("No benefits.", "Empty Report");
				return;
			}
			this.DataSource = benefits;
			this.Run();
		}
		/// <summary>
		/// Runs once per page footer, so each page shows the date of rendering in short form.
		/// </summary>
		private void PageFooter_Format(object sender, EventArgs eArgs)
		{
			lblDatebot.Text = DateTime.Now.ToShortDateString();
		}

		/// <summary>
		/// Controls are taken by index in the layout's order, so a changed layout must keep these
		/// positions and types. Only the footer handler is attached, and this report does not
		/// reformat detail text.
		/// </summary>
		public void InitializeReport()
		{
			this.LoadLayout(this.GetType(), "ZenlaBex.BenefitList.rpx");
			this.ReportHeader = ((DataDynamics.ActiveReports.ReportHeader)(this.Sections["ReportHeader"]));
			this.PageHeader = ((DataDynamics.ActiveReports.PageHeader)(this.Sections["PageHeader"]));
			this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
			this.PageFooter = ((DataDynamics.ActiveReports.PageFooter)(this.Sections["PageFooter"]));
			this.ReportFooter = ((DataDynamics.ActiveReports.ReportFooter)(this.Sections["ReportFooter"]));

			this.lblReportHeader = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[0]));
			this.lblEmployeeName = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[0]));
			this.lblCol2 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[1]));
			this.lblCol3 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[2]));
			this.Line1 = ((DataDynamics.ActiveReports.Line)(this.PageHeader.Controls[3]));
			this.txtEmployee = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[0]));
			this.txtCol2 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[1]));
			this.txtCol3 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[2]));
			this.lblDatebot = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[0]));
			this.txtPageNumber = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[1]));
			this.Label3 = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[2]));
			this.Label4 = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[3]));
			this.TextBox1 = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[4]));
			this.PageFooter.Format += new System.EventHandler(PageFooter_Format);
		}

	}
}
