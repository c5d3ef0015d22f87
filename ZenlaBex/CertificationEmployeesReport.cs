/*
 * Prints a caller-supplied table as a titled list whose columns are bound by the loaded layout.
 * The constructor loads the layout and sets margins. Run then puts the title in the report header,
 * attaches the table and starts the engine. While each detail row is formatted, text boxes holding
 * a midnight date-time are shown as short dates, and each page footer gets today's date.
 */
using System;
using System.ComponentModel;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;
using System.Data; 


namespace ZenlaBex
{
	/// <summary>
	/// Report listing the employees for a certification.
	/// </summary>
	public class CertificationEmployeesReport : ActiveReport
	{
 
		private DataDynamics.ActiveReports.ReportHeader ReportHeader = null;
		private DataDynamics.ActiveReports.Label lblReportHeader = null;
		private DataDynamics.ActiveReports.PageHeader PageHeader = null;
		private DataDynamics.ActiveReports.Label lblEmployeeName = null;
		private DataDynamics.ActiveReports.Label lblCol2 = null;
		private DataDynamics.ActiveReports.Line Line1 = null;
		private DataDynamics.ActiveReports.Detail Detail = null;
		private DataDynamics.ActiveReports.TextBox txtEmployee = null;
		private DataDynamics.ActiveReports.TextBox txtCol2 = null;
		private DataDynamics.ActiveReports.PageFooter PageFooter = null;
		private DataDynamics.ActiveReports.Label lblDatebot = null;
		private DataDynamics.ActiveReports.TextBox txtPageNumber = null;
		private DataDynamics.ActiveReports.Label Label3 = null;
		private DataDynamics.ActiveReports.Label Label4 = null;
		private DataDynamics.ActiveReports.TextBox TextBox1 = null;
		private DataDynamics.ActiveReports.ReportFooter ReportFooter = null;
		public CertificationEmployeesReport()
		{
			InitializeReport();

			this.PageSettings.Margins.Bottom = 0.5f;	
			this.PageSettings.Margins.Top	= 0.5f;	
			this.PageSettings.Margins.Left	= 0.75f;	
			this.PageSettings.Margins.Right	= 0.75f;
			this.PageSettings.MirrorMargins = true;

		}

		/// <summary>
		/// Overloads the engine's Run: title and data are set first, then this.Run() resolves to
		/// the parameterless engine call.
		/// </summary>
		public void Run(DataTable table,string title) 
		{

			this.lblReportHeader.Text = title;

			this.DataSource = table;
			this.Run();
		}
		
		private void PageFooter_Format(object sender, System.EventArgs eArgs)
		{
			this.lblDatebot.Text = DateTime.Now.ToShortDateString();
		}

		/// <summary>
		/// Checks every text box in the detail row. Text ending in " 12:00:00 AM" is how a
		/// date-only DateTime prints in cultures with that time pattern, so it is reparsed and
		/// shown as a short date. Other text, including dates with a non-midnight time, is left
		/// unchanged. Parsing uses the current culture, and text that ends with the suffix but is
		/// not a date makes DateTime.Parse throw.
		/// </summary>
		private void Detail_Format(object sender, System.EventArgs eArgs)
		{
			TextBox	tTemp;
			foreach (ARControl j in this.Detail.Controls)
			{
				if ((j is TextBox))
				{		
					tTemp = (TextBox)j;
		
					if (tTemp.Text.EndsWith(" 12:00:00 AM"))
						tTemp.Text = DateTime.Parse(tTemp.Text).ToShortDateString();
				}

			}
		}
		

		#region ActiveReports Designer generated code



		/// <summary>
		/// Fields bind by control index within each section, so the layout's control order must
		/// match these indexes.
		/// </summary>
		public void InitializeReport()
		{
			this.LoadLayout(this.GetType(), "ZenlaBex.CertificationEmployeesReport.rpx");

			this.ReportHeader = ((DataDynamics.ActiveReports.ReportHeader)(this.Sections["ReportHeader"]));
			this.PageHeader = ((DataDynamics.ActiveReports.PageHeader)(this.Sections["PageHeader"]));
			this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
			this.PageFooter = ((DataDynamics.ActiveReports.PageFooter)(this.Sections["PageFooter"]));
			this.ReportFooter = ((DataDynamics.ActiveReports.ReportFooter)(this.Sections["ReportFooter"]));
			this.lblReportHeader = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[0]));
			this.lblEmployeeName = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[0]));
			this.lblCol2 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[1]));
			this.Line1 = ((DataDynamics.ActiveReports.Line)(this.PageHeader.Controls[2]));
			this.txtEmployee = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[0]));
			this.txtCol2 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[1]));
			this.lblDatebot = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[0]));
			this.txtPageNumber = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[1]));
			this.Label3 = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[2]));
			this.Label4 = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[3]));
			this.TextBox1 = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[4]));
			this.PageFooter.Format += new EventHandler(PageFooter_Format);
			this.Detail.Format += new EventHandler(Detail_Format);
		}

		#endregion
	}
}
