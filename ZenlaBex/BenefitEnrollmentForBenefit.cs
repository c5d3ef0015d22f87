/*
 * Renders a landscape list of one benefit's participants from a caller-supplied DataTable, using
 * an ActiveReports layout loaded from an embedded .rpx resource. The constructor loads the layout,
 * binds the fields by position to the page header, detail and page footer controls, and then sets
 * the orientation and margins. Run writes the header title, tags the premium column label with the
 * currency format, sets the data source and renders. During rendering, each detail row's date text
 * boxes are rewritten as short dates, and each page footer gets the current date.
 */
using System;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;

namespace ZenlaBex
{
	/// <summary>
	/// Summary description for BenefitEnrollmentForBenefit.
	/// </summary>
	public class BenefitEnrollmentForBenefit : DataDynamics.ActiveReports.ActiveReport
	{
		/// <summary>
		/// This layout has no group header or footer. Every field stays null until InitializeReport
		/// assigns it.
		/// </summary>
		private DataDynamics.ActiveReports.ReportHeader ReportHeader = null;
		private DataDynamics.ActiveReports.Label lblReportHeader = null;
		private DataDynamics.ActiveReports.PageHeader PageHeader = null;
		private DataDynamics.ActiveReports.Label lblPremium = null;
		private DataDynamics.ActiveReports.Label Label5 = null;
		private DataDynamics.ActiveReports.Label lblCol0 = null;
		private DataDynamics.ActiveReports.Line Line1 = null;
		private DataDynamics.ActiveReports.Label Eligible1 = null;
		private DataDynamics.ActiveReports.Label Eligible2 = null;
		private DataDynamics.ActiveReports.Label Eligible3 = null;
		private DataDynamics.ActiveReports.Label Eligible4 = null;
		private DataDynamics.ActiveReports.Label Eligible5 = null;
		private DataDynamics.ActiveReports.Label Eligible6 = null;
		private DataDynamics.ActiveReports.Label Eligible7 = null;
		private DataDynamics.ActiveReports.Label Eligible9 = null;
		private DataDynamics.ActiveReports.Label Eligible10 = null;
		private DataDynamics.ActiveReports.Label Label6 = null;
		private DataDynamics.ActiveReports.Detail Detail = null;
		private DataDynamics.ActiveReports.TextBox txtEligibleDate = null;
		private DataDynamics.ActiveReports.TextBox txtNotifiedDate = null;
		private DataDynamics.ActiveReports.TextBox txt1stEnrolledDate = null;
		private DataDynamics.ActiveReports.TextBox txtLastEnrolledDate = null;
		private DataDynamics.ActiveReports.TextBox txtDeclinedDate = null;
		private DataDynamics.ActiveReports.TextBox Declined1 = null;
		private DataDynamics.ActiveReports.TextBox Declined2 = null;
		private DataDynamics.ActiveReports.TextBox Declined3 = null;
		private DataDynamics.ActiveReports.TextBox Declined4 = null;
		private DataDynamics.ActiveReports.TextBox Declined5 = null;
		private DataDynamics.ActiveReports.TextBox Eligible11 = null;
		private DataDynamics.ActiveReports.PageFooter PageFooter = null;
		private DataDynamics.ActiveReports.Label lblDatebot = null;
		private DataDynamics.ActiveReports.TextBox txtPageNumber = null;
		private DataDynamics.ActiveReports.Label Label3 = null;
		private DataDynamics.ActiveReports.Label Label4 = null;
		private DataDynamics.ActiveReports.TextBox TextBox1 = null;
		private DataDynamics.ActiveReports.ReportFooter ReportFooter = null;
		public BenefitEnrollmentForBenefit()
		{
			// Orientation and margins are set after the layout loads, so they override the
			// layout's own page settings. Mirroring swaps left and right on facing pages, which
			// has no visible effect while both are 0.75.
			InitializeReport();
			this.PageSettings.Orientation = PageOrientation.Landscape;
			this.PageSettings.Margins.Bottom = 0.5f;
			this.PageSettings.Margins.Top = 0.5f;
			this.PageSettings.Margins.Left = 0.75f;
			this.PageSettings.Margins.Right = 0.75f;
			this.PageSettings.MirrorMargins = true;
		}

		private void PageFooter_Format(object sender, System.EventArgs eArgs)
		{
			// Evaluated each time a page footer formats, so every page shows the current short
			// date.
			lblDatebot.Text = DateTime.Now.ToShortDateString();
		}

		public void Run( System.Data.DataTable table, string currencyFormat, string benefit )
		{
			// For a benefit named "Dental", the header reads "Participants in Dental".
			this.lblReportHeader.Text = "Participants in " + benefit;
			// The format is appended only when the label has no "$". For example, "Premium" with
			// the format "$#,##0.00" becomes "Premium($#,##0.00)", and a later Run on the same
			// instance then leaves it unchanged.
			if( this.lblPremium.Text.IndexOf("$") == -1 )
				this.lblPremium.Text += "(" + currencyFormat + ")";
			this.DataSource = table ; 
			// Renders through the base parameterless Run, which fires the Format handlers wired in
			// InitializeReport.
			this.Run();
		}
		private void Detail_Format(object sender, System.EventArgs eArgs)
		{
			// Every detail control is visited, but only text boxes whose Name contains "Date"
			// after the first character are changed. A name like "txtEligibleDate" has "Date" at
			// index 11 and qualifies. A name that starts with "Date" gives index 0 and is skipped,
			// as are labels and other control types.
			foreach( ARControl ctl in this.Detail.Controls )
			{
				if( ctl is TextBox )
				{
					TextBox tb = (TextBox)ctl;
					// Empty text is skipped, so blank dates stay blank. Other text goes through
					// DateTime.Parse under the current culture, which throws if the text is not a
					// date, and is rewritten in short date form, dropping any time of day.
					if( tb != null && tb.Name.IndexOf("Date") > 0 && tb.Text.Length > 0  )
					{
						tb.Text = DateTime.Parse( tb.Text ).ToShortDateString();
					}
				}
			}
		}

		public void InitializeReport()
		{
			// Only five sections are looked up. Controls are taken by index within each section,
			// so reordering them in the .rpx changes which control each field refers to, or makes
			// a cast throw.
			this.LoadLayout(this.GetType(), "ZenlaBex.BenefitEnrollmentForBenefit.rpx");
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
			this.PageFooter.Format += new System.EventHandler(this.PageFooter_Format);
			// This handler runs once per data row, so the date rewriting applies to every detail
			// row.
			this.Detail.Format += new System.EventHandler(this.Detail_Format);
		}
	}
}
