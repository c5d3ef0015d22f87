/*
 * Builds a time-authorization report from a DataTable, using an ActiveReports layout loaded from
 * an embedded .rpx resource. The constructor binds the section and control fields from that
 * layout, passes the report to rptMatrix.InitReportHeaders and stamps the footer date. Run then
 * sets the title from the department and date range, attaches the table and renders. While
 * rendering, each Detail format event flips the row background between White and LightGray, so the
 * band colour is state carried from one row to the next. Every field stays null until
 * InitializeReport has run, so that call must come before any use of them.
 */
using System; 
using System.Drawing;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;
using TorvaTor;

namespace ZenlaBex
{
	/// <summary>
	/// The Detail band holds one employee's values per data row, and the page footer and report
	/// footer sit below it; all of them come from the loaded layout rather than from code.
	/// </summary>
	public class rptTimecardSummary2 : DataDynamics.ActiveReports.ActiveReport
	{
		/// <summary>
		/// These section and control fields mirror the .rpx layout and are filled only by
		/// InitializeReport, by section name and by position within each section's Controls
		/// collection.
		/// </summary>
		private DataDynamics.ActiveReports.ReportHeader ReportHeader = null;
		private DataDynamics.ActiveReports.Label lblTitle = null;
		private DataDynamics.ActiveReports.PageHeader PageHeader = null;
		private DataDynamics.ActiveReports.Label lblPrincipal = null;
		private DataDynamics.ActiveReports.Label lblID = null;
		private DataDynamics.ActiveReports.Label Label1 = null;
		private DataDynamics.ActiveReports.Label Label2 = null;
		private DataDynamics.ActiveReports.Label Label3 = null;
		private DataDynamics.ActiveReports.Label Label4 = null;
		private DataDynamics.ActiveReports.Label Label5 = null;
		private DataDynamics.ActiveReports.Label Label6 = null;
		private DataDynamics.ActiveReports.Label Label7 = null;
		private DataDynamics.ActiveReports.Label Label8 = null;
		private DataDynamics.ActiveReports.Label Label9 = null;
		private DataDynamics.ActiveReports.Label Label10 = null;
		private DataDynamics.ActiveReports.Line Line8 = null;
		private DataDynamics.ActiveReports.Detail Detail = null;
		private DataDynamics.ActiveReports.TextBox txtEmployeeNumber = null;
		private DataDynamics.ActiveReports.TextBox txtEmployee = null;
		private DataDynamics.ActiveReports.TextBox txtPosition = null;
		private DataDynamics.ActiveReports.TextBox txtDateOfHire = null;
		private DataDynamics.ActiveReports.TextBox txtSickUsed = null;
		private DataDynamics.ActiveReports.TextBox txtVacationUsed = null;
		private DataDynamics.ActiveReports.TextBox txtCompUsed = null;
		private DataDynamics.ActiveReports.TextBox txtPersonalUsed = null;
		private DataDynamics.ActiveReports.TextBox txtMilitaryUsed = null;
		private DataDynamics.ActiveReports.TextBox txtInjuryLeaveUsed = null;
		private DataDynamics.ActiveReports.TextBox txtCompEarned = null;
		private DataDynamics.ActiveReports.PageFooter PageFooter = null;
		private DataDynamics.ActiveReports.TextBox txtPageNumber = null;
		private DataDynamics.ActiveReports.Label Label11 = null;
		private DataDynamics.ActiveReports.Label Label12 = null;
		private DataDynamics.ActiveReports.TextBox TextBox10 = null;
		private DataDynamics.ActiveReports.Label lblDate = null;
		private DataDynamics.ActiveReports.ReportFooter ReportFooter = null;
		private DataDynamics.ActiveReports.TextBox TextBox = null;
		private DataDynamics.ActiveReports.TextBox TextBox1 = null;
		private DataDynamics.ActiveReports.TextBox TextBox2 = null;
		private DataDynamics.ActiveReports.TextBox TextBox3 = null;
		private DataDynamics.ActiveReports.TextBox TextBox4 = null;
		private DataDynamics.ActiveReports.TextBox TextBox5 = null;
		private DataDynamics.ActiveReports.TextBox TextBox6 = null;
		private DataDynamics.ActiveReports.Line Line = null;

		/// <summary>
		/// InitializeReport has to come first, because until it runs lblDate and every other
		/// control field are null and the Text assignment below would throw. The footer date is
		/// fixed when the report is constructed, so a report built one day and run the next shows
		/// the earlier date.
		/// </summary>
		public rptTimecardSummary2()
		{
			InitializeReport();
			rptMatrix.InitReportHeaders(this, null, true);
			lblDate.Text = DateTime.Now.ToShortDateString();
		}

		/// <summary>
		/// The title and data source must both be set before the base Run call, which processes the
		/// rows and renders the report. A null department concatenates as an empty string, which
		/// leaves the title as "Time Authorization Report for , " followed by the formatted range.
		/// </summary>
		public void Run (System.Data.DataTable dataSource, DateTime start, DateTime stop, String department)
		{
			lblTitle.Text = "Time Authorization Report for " + department + ", " + WelleFen.NullableDate.FormatDateRange(start, stop, WelleFen.DateFormat.LongString);
			this.DataSource = dataSource;
			this.Run();
		}

		private void Detail_Format(object sender, System.EventArgs eArgs)
		{
			// The toggle is based on the current colour, so the first row's shade depends on the
			// BackColor saved in the layout. If the layout starts White, row 1 prints LightGray,
			// row 2 White and row 3 LightGray. Any starting colour other than White gives White on
			// row 1. The colour stays on the section between events, and that is what carries the
			// alternation across rows and pages.
			if (Detail.BackColor == Color.White)
				Detail.BackColor = Color.LightGray;
			else
				Detail.BackColor = Color.White;
		}

		#region ActiveReports Designer generated code
		/// <summary>
		/// Loads the layout resource named after the full type name, then binds fields to sections
		/// by name and to controls by index. The indices must match the control order saved in the
		/// .rpx. Adding, removing or reordering controls in the designer shifts them, which either
		/// throws an InvalidCastException or binds a field to the wrong control.
		/// </summary>
		public void InitializeReport()
		{
			this.LoadLayout(this.GetType(), "ZenlaBex.rptTimecardSummary2.rpx");
			this.ReportHeader = ((DataDynamics.ActiveReports.ReportHeader)(this.Sections["ReportHeader"]));
			this.PageHeader = ((DataDynamics.ActiveReports.PageHeader)(this.Sections["PageHeader"]));
			this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
			this.PageFooter = ((DataDynamics.ActiveReports.PageFooter)(this.Sections["PageFooter"]));
			this.ReportFooter = ((DataDynamics.ActiveReports.ReportFooter)(this.Sections["ReportFooter"]));
			this.lblTitle = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[0]));
			this.lblPrincipal = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[0]));
			this.lblID = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[1]));
			this.Label1 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[2]));
			this.Label2 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[3]));
			this.Label3 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[4]));
			this.Label4 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[5]));
			this.Label5 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[6]));
			this.Label6 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[7]));
			this.Label7 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[8]));
			this.Label8 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[9]));
			this.Label9 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[10]));
			this.Label10 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[11]));
			this.Line8 = ((DataDynamics.ActiveReports.Line)(this.PageHeader.Controls[12]));
			this.txtEmployeeNumber = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[0]));
			this.txtEmployee = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[1]));
			this.txtPosition = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[2]));
			this.txtDateOfHire = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[3]));
			this.txtSickUsed = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[4]));
			this.txtVacationUsed = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[5]));
			this.txtCompUsed = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[6]));
			this.txtPersonalUsed = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[7]));
			this.txtMilitaryUsed = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[8]));
			this.txtInjuryLeaveUsed = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[9]));
			this.txtCompEarned = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[10]));
			this.txtPageNumber = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[0]));
			this.Label11 = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[1]));
			this.Label12 = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[2]));
			this.TextBox10 = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[3]));
			this.lblDate = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[4]));
			this.TextBox = ((DataDynamics.ActiveReports.TextBox)(this.ReportFooter.Controls[0]));
			this.TextBox1 = ((DataDynamics.ActiveReports.TextBox)(this.ReportFooter.Controls[1]));
			this.TextBox2 = ((DataDynamics.ActiveReports.TextBox)(this.ReportFooter.Controls[2]));
			this.TextBox3 = ((DataDynamics.ActiveReports.TextBox)(this.ReportFooter.Controls[3]));
			this.TextBox4 = ((DataDynamics.ActiveReports.TextBox)(this.ReportFooter.Controls[4]));
			this.TextBox5 = ((DataDynamics.ActiveReports.TextBox)(this.ReportFooter.Controls[5]));
			this.TextBox6 = ((DataDynamics.ActiveReports.TextBox)(this.ReportFooter.Controls[6]));
			this.Line = ((DataDynamics.ActiveReports.Line)(this.ReportFooter.Controls[7]));
			// This subscription is the only thing that connects Detail_Format to rendering;
			// without it every row keeps the layout's background colour.
			this.Detail.Format += new System.EventHandler(this.Detail_Format);
		}

		#endregion
	}
}
