/*
 * Prints a flat list report of rows from a DataTable, with no grouping and no formatting handlers.
 * The layout comes from an embedded rpx resource, whose sections and controls are bound to fields
 * by name and index. Every value shown therefore comes from the layout's own data bindings and
 * labels. A caller constructs the report and then calls Run with the table.
 */
using System.Data;
using System.Windows.Forms;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;

namespace ZenlaBex
{
	/// <summary>
	/// List report of the most absent employees.
	/// </summary>
	public class MostAbsent : DataDynamics.ActiveReports.ActiveReport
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
		private DataDynamics.ActiveReports.TextBox txtPageNumber = null;
		private DataDynamics.ActiveReports.Label Label3 = null;
		private DataDynamics.ActiveReports.Label Label4 = null;
		private DataDynamics.ActiveReports.TextBox TextBox1 = null;
		private DataDynamics.ActiveReports.Label lblDatebot = null;
		private DataDynamics.ActiveReports.ReportFooter ReportFooter = null;

		/// <summary>
		/// Margins are set after InitializeReport, so they take effect over any the loaded layout
		/// supplies. Mirroring changes nothing visible while the left and right margins stay equal.
		/// </summary>
		public MostAbsent()
		{
			//
			// Required for ActiveReports designer support
			//
			InitializeReport();
			PageSettings.Margins.Bottom = .5f;
			PageSettings.Margins.Top = .5f;
			PageSettings.Margins.Left = .75f;
			PageSettings.Margins.Right = .75f;

			PageSettings.MirrorMargins = true;
		}


        /// <summary>
        /// Attaches the table and then calls the base parameterless Run. The table's column names
        /// must match the fields bound in the layout.
        /// </summary>
        public void Run(System.Data.DataTable table)
		{			
			this.DataSource = table;
			this.Run();
		}

		#region ActiveReports Designer generated code

public void InitializeReport()
		{
            // The control casts below depend on index order in the rpx. Here lblDatebot is the
            // last page footer control, and no code in this class sets its text.
            this.LoadLayout(this.GetType(), "ZenlaBex.MostAbsent.rpx");
			this.ReportHeader = ((DataDynamics.ActiveReports.ReportHeader)(this.Sections["ReportHeader"]));
			this.PageHeader = ((DataDynamics.ActiveReports.PageHeader)(this.Sections["PageHeader"]));
			this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
			this.PageFooter = ((DataDynamics.ActiveReports.PageFooter)(this.Sections["PageFooter"]));
			this.ReportFooter = ((DataDynamics.ActiveReports.ReportFooter)(this.Sections["ReportFooter"]));
			this.lblReportHeader = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[0]));
			this.lblCol0 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[0]));
			this.lblCol1 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[1]));
			this.lblCol2 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[2]));
			this.Line1 = ((DataDynamics.ActiveReports.Line)(this.PageHeader.Controls[3]));
			this.Label1 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[4]));
			this.txtCol0 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[0]));
			this.txtCol1 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[1]));
			this.TextBox2 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[2]));
			this.TextBox3 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[3]));
			this.txtPageNumber = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[0]));
			this.Label3 = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[1]));
			this.Label4 = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[2]));
			this.TextBox1 = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[3]));
			this.lblDatebot = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[4]));
		}

		#endregion
	}
}
