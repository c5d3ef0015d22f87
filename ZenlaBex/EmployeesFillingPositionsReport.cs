/*
 * Drives an ActiveReports layout loaded from an embedded .rpx. It adds two per-section behaviours:
 * a page caption in the footer and alternating row shading in the detail band. The constructor
 * loads the layout, then hands the report and its footer date label to a shared header helper.
 * InitializeReport maps the sections and controls to fields and attaches the two Format handlers,
 * which the engine then calls as it lays out each page footer and each record.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ZenlaBex
{
	/// <summary>
	/// Summary description for EmployeesFillingPositionsReport.
	/// </summary>
	public class EmployeesFillingPositionsReport : DataDynamics.ActiveReports.ActiveReport
	{
		private DataDynamics.ActiveReports.ReportHeader ReportHeader = null;
		private DataDynamics.ActiveReports.Label lblReportHeader = null;
		private DataDynamics.ActiveReports.PageHeader PageHeader = null;
		private DataDynamics.ActiveReports.Label Label1 = null;
		private DataDynamics.ActiveReports.Label lblJobtitle = null;
		private DataDynamics.ActiveReports.Line Line2 = null;
		private DataDynamics.ActiveReports.Detail Detail = null;
		private DataDynamics.ActiveReports.Label Label2 = null;
		private DataDynamics.ActiveReports.TextBox Employees = null;
		private DataDynamics.ActiveReports.PageFooter PageFooter = null;
		private DataDynamics.ActiveReports.Label lblDate = null;
		private DataDynamics.ActiveReports.TextBox TextBox1 = null;
		private DataDynamics.ActiveReports.Label lblPage = null;
		private DataDynamics.ActiveReports.ReportFooter ReportFooter = null;

		public EmployeesFillingPositionsReport()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeReport();
			// This runs after InitializeReport because lblDate is only assigned there; before that
			// call it is still null.
			TorvaTor.rptMatrix.InitReportHeaders(this, this.lblDate, false);
		}

		/// <summary>
		/// Builds only the leading part of the page caption. Page 3, for example, gives "Page 3 of
		/// ", and nothing in this class appends a page total after it.
		/// </summary>
		void PageFooter_Format(object sender, System.EventArgs eArgs)
		{
			this.lblPage.Text = "Page " + this.PageNumber.ToString() + " of ";
		}

		/// <summary>
		/// Shading is kept on the section itself, so it carries from one record to the next and
		/// flips on every format pass. The layout's starting colour decides the first shade:
		/// starting white, record 1 is light gray, record 2 white and record 3 light gray. A
		/// starting colour other than white makes record 1 white.
		/// </summary>
		void Detail_Format(object sender, System.EventArgs eArgs)
		{
			//Change BackGround for each record
			if (Detail.BackColor == Color.White)
				Detail.BackColor = Color.LightGray;
			else
				Detail.BackColor = Color.White;
		}

		#region ActiveReports Designer generated code

		public void InitializeReport()
		{
			// The layout must be loaded before any Sections or Controls lookup below, since those
			// collections come from it.
			this.LoadLayout(this.GetType(), "ZenlaBex.EmployeesFillingPositionsReport.rpx");
			this.ReportHeader = ((DataDynamics.ActiveReports.ReportHeader)(this.Sections["ReportHeader"]));
			this.PageHeader = ((DataDynamics.ActiveReports.PageHeader)(this.Sections["PageHeader"]));
			this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
			this.PageFooter = ((DataDynamics.ActiveReports.PageFooter)(this.Sections["PageFooter"]));
			this.ReportFooter = ((DataDynamics.ActiveReports.ReportFooter)(this.Sections["ReportFooter"]));
			// Each control is taken by its index within its section, so these lines must follow
			// the control order stored in the .rpx.
			this.lblReportHeader = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[0]));
			this.Label1 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[0]));
			this.lblJobtitle = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[1]));
			this.Line2 = ((DataDynamics.ActiveReports.Line)(this.PageHeader.Controls[2]));
			this.Label2 = ((DataDynamics.ActiveReports.Label)(this.Detail.Controls[0]));
			this.Employees = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[1]));
			this.lblDate = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[0]));
			this.TextBox1 = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[1]));
			this.lblPage = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[2]));
			((DataDynamics.ActiveReports.Section)(this.PageFooter)).Format += new System.EventHandler(this.PageFooter_Format);
			((DataDynamics.ActiveReports.Section)(this.Detail)).Format += new System.EventHandler(this.Detail_Format);
		}

		#endregion
	}
}
