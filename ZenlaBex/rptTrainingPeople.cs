/*
 * Prints a grouped list from a DataTable, using an ActiveReports layout loaded from an embedded
 * .rpx resource. The constructor binds the section and control fields, passes the report and its
 * footer date label to rptMatrix.InitReportHeaders, and sets a short date format on the two date
 * columns. Run sets the header title, attaches the table and renders. During rendering, the page
 * footer's format event writes the current page number into the footer label.
 */
using System;
using System.Data;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;
using WelleFen;

namespace ZenlaBex
{
	public class rptTrainingPeople : DataDynamics.ActiveReports.ActiveReport
	{
		private DataDynamics.ActiveReports.ReportHeader ReportHeader = null;
		private DataDynamics.ActiveReports.Label lblReportHeader = null;
		private DataDynamics.ActiveReports.PageHeader PageHeader = null;
		private DataDynamics.ActiveReports.GroupHeader GroupHeader1 = null;
		private DataDynamics.ActiveReports.Label Label4 = null;
		private DataDynamics.ActiveReports.Label Label1 = null;
		private DataDynamics.ActiveReports.Label Label3 = null;
		private DataDynamics.ActiveReports.Line Line1 = null;
		private DataDynamics.ActiveReports.Detail Detail = null;
		private DataDynamics.ActiveReports.TextBox TextBox1 = null;
		private DataDynamics.ActiveReports.TextBox txtBegan = null;
		private DataDynamics.ActiveReports.TextBox txtCompleted = null;
		private DataDynamics.ActiveReports.GroupFooter GroupFooter1 = null;
		private DataDynamics.ActiveReports.PageFooter PageFooter = null;
		private DataDynamics.ActiveReports.TextBox txtPages = null;
		private DataDynamics.ActiveReports.Label lblPage = null;
		private DataDynamics.ActiveReports.Label lblDate = null;
		private DataDynamics.ActiveReports.ReportFooter ReportFooter = null;

		/// <summary>
		/// InitializeReport runs first because lblDate, txtBegan and txtCompleted are null until it
		/// binds them. The format string from NullableDate.GetShortDateYYFormatString is applied to
		/// both date boxes alike, so the two columns render dates the same way.
		/// </summary>
		public rptTrainingPeople()
		{
			InitializeReport();
			TorvaTor.rptMatrix.InitReportHeaders(this, lblDate, false);
			// Init date format
			string format = NullableDate.GetShortDateYYFormatString();
			this.txtBegan.OutputFormat = format;
			this.txtCompleted.OutputFormat = format;
		}

		/// <summary>
		/// The title must be placed in the report header label before the base Run call renders the
		/// report. The table is assigned as the data source just before rendering, for the same
		/// reason.
		/// </summary>
		public void Run (DataTable table, string title)
		{
			lblReportHeader.Text = title;
			this.DataSource = table;
			this.Run();
		}

		#region ActiveReports Designer generated code
		/// <summary>
		/// Controls are bound by their position within each section; GroupFooter1, PageHeader and
		/// ReportFooter get no control fields here. Reordering controls in the .rpx shifts these
		/// indices. Only the page footer gets a format handler.
		/// </summary>
		public void InitializeReport()
		{
			this.LoadLayout(this.GetType(), "ZenlaBex.rptTrainingPeople.rpx");
			this.ReportHeader = ((DataDynamics.ActiveReports.ReportHeader)(this.Sections["ReportHeader"]));
			this.PageHeader = ((DataDynamics.ActiveReports.PageHeader)(this.Sections["PageHeader"]));
			this.GroupHeader1 = ((DataDynamics.ActiveReports.GroupHeader)(this.Sections["GroupHeader1"]));
			this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
			this.GroupFooter1 = ((DataDynamics.ActiveReports.GroupFooter)(this.Sections["GroupFooter1"]));
			this.PageFooter = ((DataDynamics.ActiveReports.PageFooter)(this.Sections["PageFooter"]));
			this.ReportFooter = ((DataDynamics.ActiveReports.ReportFooter)(this.Sections["ReportFooter"]));
			this.lblReportHeader = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[0]));
			this.Label4 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[0]));
			this.Label1 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[1]));
			this.Label3 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[2]));
			this.Line1 = ((DataDynamics.ActiveReports.Line)(this.GroupHeader1.Controls[3]));
			this.TextBox1 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[0]));
			this.txtBegan = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[1]));
			this.txtCompleted = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[2]));
			this.txtPages = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[0]));
			this.lblPage = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[1]));
			this.lblDate = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[2]));
			this.PageFooter.Format += new System.EventHandler(this.PageFooter_Format);
		}

		#endregion

		/// <summary>
		/// This handler runs each time the page footer is formatted, so PageNumber is that page's
		/// number: on page 3 the label reads "Page 3 of ". The total after "of " is not written
		/// here.
		/// </summary>
		private void PageFooter_Format(object sender, System.EventArgs eArgs)
		{
			this.lblPage.Text = "Page " + PageNumber.ToString() + " of ";	
		}

	}
}
