/*
 * Renders a list of the participants in one benefit from a DataTable the caller supplies. The
 * layout comes from a resource embedded in the assembly. The constructor loads that layout and
 * binds each section and control to a field by its position, then sets the page margins. Run puts
 * the benefit name in the header, binds the table and renders it. While the report renders, the
 * detail handler rewrites date columns as short dates and the footer handler stamps the current
 * date on every page.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using WelleFen;
using PrisaTia;
using WellaRia;
using SelriVel;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;

namespace ZenlaBex
{
	/// <summary>
	/// Report of the participants in a benefit.
	/// </summary>
	public class BenefitEnrollmentForTDRP : DataDynamics.ActiveReports.ActiveReport
	{
		/// <summary>
		/// Each field below stays null until InitializeReport assigns it from the loaded layout, by
		/// section name and control index.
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
		private Label Eligible6 = null;
		private Label Label6 = null;
		private Detail Detail = null;
		private TextBox txtEligibleDate = null;
		private TextBox txtNotifiedDate = null;
		private TextBox txt1stEnrolledDate = null;
		private TextBox txtLastEnrolledDate = null;
		private TextBox txtDeclinedDate = null;
		private TextBox Declined2 = null;
		private TextBox Declined4 = null;
		private TextBox Eligible11 = null;
		private PageFooter PageFooter = null;
		private Label lblDatebot = null;
		private TextBox txtPageNumber = null;
		private Label Label3 = null;
		private Label Label4 = null;
		private TextBox TextBox1 = null;
		private ReportFooter ReportFooter = null;
		/// <summary>
		/// InitializeReport must run first. The margins are set after the layout loads, so these
		/// are the values in force when the report renders.
		/// </summary>
		public BenefitEnrollmentForTDRP()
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
		/// Runs each time the page footer is formatted, so every page shows the date of rendering
		/// in the current culture's short date form.
		/// </summary>
		private void PageFooter_Format(object sender, EventArgs eArgs)
		{
			lblDatebot.Text = DateTime.Now.ToShortDateString();
		}

		/// <summary>
		/// The rows come from the caller already fetched, and nothing here checks for an empty
		/// table. The header text is set before binding, and the parameterless base Run then
		/// renders the bound rows.
		/// </summary>
		public void Run(DataTable table, string benefit)
		{
			lblReportHeader.Text = "Participants in " + benefit;
			this.DataSource = table;
			this.Run();
		}

		/// <summary>
		/// For each detail row, rewrites every text box whose name contains "Date" after its first
		/// character as a short date. For example, "txtEligibleDate" has "Date" at index 11 and is
		/// rewritten, while "Declined2" gives -1 and is left as bound. A blank date stays blank,
		/// and any other text in such a box must parse as a date, or DateTime.Parse throws.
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
		/// Loads the embedded layout by its full resource name, then casts controls by index. The
		/// order and types of controls in the layout must match these indexes, or a cast fails.
		/// Both Format handlers are attached here, once per instance.
		/// </summary>
		public void InitializeReport()
		{
			this.LoadLayout(this.GetType(), "ZenlaBex.BenefitEnrollmentForTDRP.rpx");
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
			this.Eligible6 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[8]));
			this.Label6 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[9]));
			this.txtEligibleDate = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[0]));
			this.txtNotifiedDate = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[1]));
			this.txt1stEnrolledDate = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[2]));
			this.txtLastEnrolledDate = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[3]));
			this.txtDeclinedDate = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[4]));
			this.Declined2 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[5]));
			this.Declined4 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[6]));
			this.Eligible11 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[7]));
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
