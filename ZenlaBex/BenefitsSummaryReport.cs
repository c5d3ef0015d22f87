/*
 * Renders one employee's benefit enrollment in landscape from a DataTable the caller supplies,
 * using a layout resource embedded in the assembly. The constructor loads the layout and binds
 * sections and controls to fields by position, then sets the orientation and margins. Run writes
 * the employee's name into the header, adds the currency format to the premium column heading,
 * binds the table and renders it. During rendering, the detail handler turns date text into short
 * dates and the footer handler stamps the current date on each page.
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
	/// Report of one employee's benefit enrollment.
	/// </summary>
	public class BenefitsSummaryReport : DataDynamics.ActiveReports.ActiveReport
	{
		/// <summary>
		/// Every field stays null until InitializeReport assigns it from the layout. The page
		/// header has fourteen controls and the detail section has eleven, each at a fixed index.
		/// </summary>
		private ReportHeader ReportHeader = null;
		private Label lblReportHeader = null;
		private PageHeader PageHeader = null;
		private Label lblPremium = null;
		private Label Label5 = null;
		private Label lblCol0 = null;
		private Line Line1 = null;
		private Label Eligible1 = null;
		private Label Eligible2 = null;
		private Label Eligible3 = null;
		private Label Eligible4 = null;
		private Label Eligible5 = null;
		private Label Eligible6 = null;
		private Label Eligible7 = null;
		private Label Eligible9 = null;
		private Label Eligible10 = null;
		private Label Label6 = null;
		private Detail Detail = null;
		private TextBox txtEligibleDate = null;
		private TextBox txtNotifiedDate = null;
		private TextBox txt1stEnrolledDate = null;
		private TextBox txtLastEnrolledDate = null;
		private TextBox txtDeclinedDate = null;
		private TextBox Declined1 = null;
		private TextBox Declined2 = null;
		private TextBox Declined3 = null;
		private TextBox Declined4 = null;
		private TextBox Declined5 = null;
		private TextBox Eligible11 = null;
		private PageFooter PageFooter = null;
		private Label lblDatebot = null;
		private TextBox txtPageNumber = null;
		private Label Label3 = null;
		private Label Label4 = null;
		private TextBox TextBox1 = null;
		private ReportFooter ReportFooter = null;
		/// <summary>
		/// Orientation and margins are set after the layout loads, so these are the values in force
		/// for rendering.
		/// </summary>
		public BenefitsSummaryReport()
		{
			// This call is required by the TemplateIt Report Designer.
			this.InitializeReport();

			this.PageSettings.Orientation = PageOrientation.Landscape;
			this.PageSettings.Margins.Bottom = 0.5F;
			this.PageSettings.Margins.Top = 0.5F;
			this.PageSettings.Margins.Left = 0.75F;
			this.PageSettings.Margins.Right = 0.75F;
			this.PageSettings.MirrorMargins = true;
		}

		/// <summary>
		/// Runs each time the page footer is formatted, so every page carries the date of rendering
		/// in the current culture's short form.
		/// </summary>
		private void PageFooter_Format(object sender, EventArgs eArgs)
		{
			lblDatebot.Text = DateTime.Now.ToShortDateString();
		}

		/// <summary>
		/// The heading is changed before binding, so the first page header already shows it. The
		/// suffix is attached with no space. The '$' test stops the suffix from being added twice
		/// only when the suffix itself holds a dollar sign. For example, "Premium" with "$" becomes
		/// "Premium($)", and a later Run on the same instance finds the '$' and leaves the heading
		/// alone. Nothing checks the table for rows.
		/// </summary>
		public void Run(DataTable table, string currencyFormat, string fullName)
		{
			lblReportHeader.Text = "Benefit Enrollment for " + fullName;
			if (lblPremium.Text.IndexOf("$") == -1)
				lblPremium.Text += "(" + currencyFormat + ")";
			this.DataSource = table;
			this.Run();
		}

		/// <summary>
		/// For each detail row, rewrites every text box whose name holds "Date" after its first
		/// character as a short date. For example, "txt1stEnrolledDate" has "Date" at index 14 and
		/// is rewritten. Declined1 to Declined5 and Eligible11 give -1 and keep their bound text.
		/// Blank text is skipped, and any other text in a date box must parse with DateTime.Parse,
		/// or the call throws.
		/// </summary>
		private void Detail_Format(object sender, EventArgs eArgs)
		{
			TextBox t;
			foreach (ARControl c in Detail.Controls)
			{
				if (c is TextBox)
				{
					t = c as TextBox;
					if (t != null)
						if (t.Name.IndexOf("Date") > 0)
							if (t.Text.Length > 0)
								t.Text = DateTime.Parse(t.Text).ToShortDateString();
				}
			}
		}
		/// <summary>
		/// Loads the layout resource by its full name, then casts each control by its index within
		/// its section. If the layout's control order or types change, these indexes must change
		/// with them, or a cast throws. Both Format handlers are attached here, once per instance.
		/// </summary>
		public void InitializeReport()
		{
			this.LoadLayout(this.GetType(), "ZenlaBex.BenefitsSummaryReport.rpx");
			this.ReportHeader = ((DataDynamics.ActiveReports.ReportHeader)(this.Sections["ReportHeader"]));
			this.PageHeader = ((DataDynamics.ActiveReports.PageHeader)(this.Sections["PageHeader"]));
			this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
			this.PageFooter = ((DataDynamics.ActiveReports.PageFooter)(this.Sections["PageFooter"]));
			this.ReportFooter = ((DataDynamics.ActiveReports.ReportFooter)(this.Sections["ReportFooter"]));

			this.lblReportHeader = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[0]));
			this.lblPremium = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[0]));
			this.Label5 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[1]));
			this.lblCol0 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[2]));
			this.Line1 = ((DataDynamics.ActiveReports.Line)(this.PageHeader.Controls[3]));
			this.Eligible1 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[4]));
			this.Eligible2 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[5]));
			this.Eligible3 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[6]));
			this.Eligible4 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[7]));
			this.Eligible5 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[8]));
			this.Eligible6 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[9]));
			this.Eligible7 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[10]));
			this.Eligible9 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[11]));
			this.Eligible10 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[12]));
			this.Label6 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[13]));
			this.txtEligibleDate = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[0]));
			this.txtNotifiedDate = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[1]));
			this.txt1stEnrolledDate = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[2]));
			this.txtLastEnrolledDate = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[3]));
			this.txtDeclinedDate = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[4]));
			this.Declined1 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[5]));
			this.Declined2 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[6]));
			this.Declined3 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[7]));
			this.Declined4 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[8]));
			this.Declined5 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[9]));
			this.Eligible11 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[10]));
			this.lblDatebot = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[0]));
			this.txtPageNumber = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[1]));
			this.Label3 = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[2]));
			this.Label4 = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[3]));
			this.TextBox1 = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[4]));
			this.PageFooter.Format += new System.EventHandler(PageFooter_Format);
			this.Detail.Format += new System.EventHandler(Detail_Format);
		}

	}
}
