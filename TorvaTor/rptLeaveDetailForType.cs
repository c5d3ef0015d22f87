/*
 * Produces a leave-detail report for one leave type. The layout is loaded from the embedded
 * resource, and its controls are bound by section and index. The constructor then sets shared
 * headers, a print date and a used-column caption, and a page-footer handler writes the page
 * number. Run sets the title and data source, then renders.
 */
namespace TorvaTor
{
	using System;
	using System.ComponentModel;
	using System.Data;
	using DataDynamics.ActiveReports;
	using DataDynamics.ActiveReports.Document;
	/// <summary>
	/// Summary description for rptLeaveDetailForType.
	/// </summary>
	public class rptLeaveDetailForType : DataDynamics.ActiveReports.ActiveReport
	{
		private ReportHeader ReportHeader = null;
		private Label lblTitle = null;
		private PageHeader PageHeader = null;
		private Label lblCol0 = null;
		private Label Label1 = null;
		private Label Label2 = null;
		private Label lblUsed = null;
		private Label Label4 = null;
		private Label Label5 = null;
		private Line Line1 = null;
		private Detail Detail = null;
		private TextBox txtDate = null;
		private TextBox TextBox1 = null;
		private TextBox TextBox2 = null;
		private TextBox TextBox3 = null;
		private TextBox Available1 = null;
		private TextBox TextBox4 = null;
		private TextBox TextBox5 = null;
		private TextBox TextBox6 = null;
		private TextBox TextBox7 = null;
		private PageFooter PageFooter = null;
		private Label lblDatebot = null;
		private TextBox TextBox9 = null;
		private Label lblPage = null;
		private ReportFooter ReportFooter = null;

		public rptLeaveDetailForType()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeReport();
			
			// Passes true as the last argument; the invoice report passes false.
			rptMatrix.InitReportHeaders( this, null, true);
			// The print date is captured once, at construction time, so an instance built earlier
			// keeps its old date.
			DateTime l = DateTime.Now;
			string dtube = l.ToShortDateString();
			lblDatebot.Text = dtube;
			
			int iCurrentYear;
			iCurrentYear = DateTime.Today.Year;
			// For current year Y the caption reads "Used Y-1 / Y / Rolling".
			this.lblUsed.Text = "Used " + (iCurrentYear-1).ToString() 
				+ " / " + iCurrentYear.ToString() + " / Rolling";

		}


		/// <summary>
		/// The title is set before rendering so the report header shows it.
		/// </summary>
		public void Run(DataTable source, string label) 
		{
				
			lblTitle.Text = label;
			this.DataSource = source;
			this.Run();
		}

		/// <summary>
		/// Runs each time a page footer is formatted, so PageNumber is the page being laid out.
		/// Only "Page N of " is written here; nothing in this code appends a total.
		/// </summary>
		private void PageFooter_Format(object sender, EventArgs eArgs)
		{
			this.lblPage.Text = "Page " + PageNumber + " of ";
		}

		/// <summary>
		/// Binds controls by position, so reordering controls in the .rpx changes which field each
		/// one lands in, and then wires the footer Format handler.
		/// </summary>
		public void InitializeReport()
		{
			base.LoadLayout(this.GetType(), "TorvaTor.rptLeaveDetailForType.rpx");
			this.ReportHeader = (ReportHeader)this.Sections["ReportHeader"];
			this.PageHeader = (PageHeader)this.Sections["PageHeader"];
			this.Detail = (Detail)this.Sections["Detail"];
			this.PageFooter = (PageFooter)this.Sections["PageFooter"];
			this.ReportFooter = (ReportFooter)this.Sections["ReportFooter"];
			this.lblTitle = (Label)this.ReportHeader.Controls[0];
			this.lblCol0 = (Label)this.PageHeader.Controls[0];
			this.Label1 = (Label)this.PageHeader.Controls[1];
			this.Label2 = (Label)this.PageHeader.Controls[2];
			this.lblUsed = (Label)this.PageHeader.Controls[3];
			this.Label4 = (Label)this.PageHeader.Controls[4];
			this.Label5 = (Label)this.PageHeader.Controls[5];
			this.Line1 = (Line)this.PageHeader.Controls[6];
			this.txtDate = (TextBox)this.Detail.Controls[0];
			this.TextBox1 = (TextBox)this.Detail.Controls[1];
			this.TextBox2 = (TextBox)this.Detail.Controls[2];
			this.TextBox3 = (TextBox)this.Detail.Controls[3];
			this.Available1 = (TextBox)this.Detail.Controls[4];
			this.TextBox4 = (TextBox)this.Detail.Controls[5];
			this.TextBox5 = (TextBox)this.Detail.Controls[6];
			this.TextBox6 = (TextBox)this.Detail.Controls[7];
			this.TextBox7 = (TextBox)this.Detail.Controls[8];
			this.lblDatebot = (Label)this.PageFooter.Controls[0];
			this.TextBox9 = (TextBox)this.PageFooter.Controls[1];
			this.lblPage = (Label)this.PageFooter.Controls[2];
			this.PageFooter.Format += new EventHandler(this.PageFooter_Format);
		}
	}
}
