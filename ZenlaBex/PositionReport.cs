/*
 * Prints a tabular report from a data reader. The constructor loads a layout from an embedded .rpx
 * resource and binds the fields below to its sections and controls. Run stamps the footer date,
 * attaches the reader and renders. The page footer's Format handler writes the page prefix on each
 * page. Every field is found by section name and control index, so the layout resource and
 * InitializeReport have to change together.
 */
using System;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;
using ADONET = System.Data;

namespace ZenlaBex
{
	public class PositionReport : DataDynamics.ActiveReports.ActiveReport
	{
		private DataDynamics.ActiveReports.ReportHeader ReportHeader = null;

		private DataDynamics.ActiveReports.Label lblTitle = null;
		private DataDynamics.ActiveReports.PageHeader PageHeader = null;
		private DataDynamics.ActiveReports.Line Line2 = null;
		private DataDynamics.ActiveReports.Label lblJobtitle = null;
		private DataDynamics.ActiveReports.Label Label1 = null;
		private DataDynamics.ActiveReports.Label Label2 = null;
		private DataDynamics.ActiveReports.Label Label3 = null;
		private DataDynamics.ActiveReports.Label Label4 = null;
		private DataDynamics.ActiveReports.Label Label6 = null;
		private DataDynamics.ActiveReports.Label Label7 = null;
		private DataDynamics.ActiveReports.Label Label8 = null;
		private DataDynamics.ActiveReports.Label Label9 = null;
		private DataDynamics.ActiveReports.Line Line3 = null;
		private DataDynamics.ActiveReports.Detail Detail = null;
		private DataDynamics.ActiveReports.TextBox txtJobTitle = null;
		private DataDynamics.ActiveReports.TextBox txtJobCategory = null;
		private DataDynamics.ActiveReports.TextBox txtStatus = null;
		private DataDynamics.ActiveReports.TextBox txtPayRangeMin = null;
		private DataDynamics.ActiveReports.TextBox txtFTE = null;
		private DataDynamics.ActiveReports.TextBox txtPayRangeMax = null;
		private DataDynamics.ActiveReports.TextBox TextBox1 = null;
		private DataDynamics.ActiveReports.TextBox txtPeriod = null;
		private DataDynamics.ActiveReports.PageFooter PageFooter = null;

		private DataDynamics.ActiveReports.Label lblDate = null;
		private DataDynamics.ActiveReports.TextBox txtPage = null;
		private DataDynamics.ActiveReports.ReportFooter ReportFooter = null;

		public PositionReport()
		{
			// This call is required by the Designer.
			InitializeReport();
		}

		/// <summary>
		/// The date label is set once, before rendering, so every page footer shows the same date:
		/// the day the report was run. The reader has to be open, because the engine pulls rows
		/// from it during Run.
		/// </summary>
		public void Run(ADONET.IDataReader dataSource)
		{
			// set any text boxes etc before running the report.
			lblDate.Text = System.DateTime.Now.ToShortDateString();
			// DataSource must be assigned before the parameterless Run, since that call starts
			// reading rows from it.
			this.DataSource = dataSource;
			this.Run();
		}

		/// <summary>
		/// Fires each time the page footer is formatted, which is once per page, with PageNumber
		/// holding the current page. On page 3, for example, txtPage becomes "Page 3 of ".
		/// </summary>
		private void PageFooter_Format(object sender, System.EventArgs eArgs)
		{
			// Only "Page N of " is set here; the page total of the whole document comes from the
			// page count box beside it in the footer, so the footer reads, for example, "Page 2 of 5".
			txtPage.Text = "Page " + PageNumber +" of ";
		}

		/// <summary>
		/// Called from the constructor. Run and the footer handler use the fields it assigns, so it
		/// must finish before either is used.
		/// </summary>
		public void InitializeReport()
		{
			// Reads the layout embedded in this assembly under this resource name. The Sections
			// collection and each section's Controls are filled only after this call.
			this.LoadLayout(this.GetType(), "ZenlaBex.PositionReport.rpx");
			this.ReportHeader = ((DataDynamics.ActiveReports.ReportHeader)(this.Sections["ReportHeader"]));
			this.PageHeader = ((DataDynamics.ActiveReports.PageHeader)(this.Sections["PageHeader"]));
			this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
			this.PageFooter = ((DataDynamics.ActiveReports.PageFooter)(this.Sections["PageFooter"]));
			this.ReportFooter = ((DataDynamics.ActiveReports.ReportFooter)(this.Sections["ReportFooter"]));
			// Controls are taken by position in each section's collection, not by name, so these
			// indices follow the order in the layout file. A control moved or inserted there makes
			// the cast throw InvalidCastException or binds the wrong control to a field.
			this.lblTitle = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[0]));
			this.Line2 = ((DataDynamics.ActiveReports.Line)(this.PageHeader.Controls[0]));
			this.lblJobtitle = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[1]));
			this.Label1 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[2]));
			this.Label2 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[3]));
			this.Label3 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[4]));
			this.Label4 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[5]));
			this.Label6 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[6]));
			this.Label7 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[7]));
			this.Label8 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[8]));
			this.Label9 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[9]));
			this.Line3 = ((DataDynamics.ActiveReports.Line)(this.PageHeader.Controls[10]));
			this.txtJobTitle = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[0]));
			this.txtJobCategory = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[1]));
			this.txtStatus = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[2]));
			this.txtPayRangeMin = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[3]));
			this.txtFTE = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[4]));
			this.txtPayRangeMax = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[5]));
			this.TextBox1 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[6]));
			this.txtPeriod = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[7]));
			// lblDate and txtPage are the page footer's first two controls. Run writes the first,
			// and PageFooter_Format writes the second on every page.
			this.lblDate = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[0]));
			this.txtPage = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[1]));
			// Attach report events.
			this.PageFooter.Format += new System.EventHandler(PageFooter_Format);
		}

	}
}
