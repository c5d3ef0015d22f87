/*
 * Prints an absence summary whose rows come from a forward-only data reader, with header text
 * supplied by the caller. The constructor only loads the layout and assigns the fields. The caller
 * then calls the four-argument Run, which fills the footer date, the title, the subtitle and the
 * first column caption, attaches the reader and starts the base rendering. While rendering, each
 * page footer rewrites its page text. No code here sets the detail boxes' data fields, so what
 * they show is decided by the layout.
 */
using System;
using System.Data;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;
using WellaRia;
using TorvaTor;

namespace ZenlaBex
{
	public class SummaryOfAbsence : ActiveReport
	{
		private DataDynamics.ActiveReports.ReportHeader ReportHeader = null;
		private DataDynamics.ActiveReports.Label lblTitle = null;
		private DataDynamics.ActiveReports.Label lblSubtitle = null;
		private DataDynamics.ActiveReports.PageHeader PageHeader = null;
		private DataDynamics.ActiveReports.Label lblPrincipal = null;
		private DataDynamics.ActiveReports.Label Label1 = null;
		private DataDynamics.ActiveReports.Label Label3 = null;
		private DataDynamics.ActiveReports.Label Label5 = null;
		private DataDynamics.ActiveReports.Label Label6 = null;
		private DataDynamics.ActiveReports.Label Label7 = null;
		private DataDynamics.ActiveReports.Label Label8 = null;
		private DataDynamics.ActiveReports.Label Label9 = null;
		private DataDynamics.ActiveReports.Label Label10 = null;
		private DataDynamics.ActiveReports.Label Label11 = null;
		private DataDynamics.ActiveReports.Label Label12 = null;
		private DataDynamics.ActiveReports.Label Label13 = null;
		private DataDynamics.ActiveReports.Label Label14 = null;
		private DataDynamics.ActiveReports.Line Line8 = null;
		private DataDynamics.ActiveReports.Detail Detail = null;
		private DataDynamics.ActiveReports.TextBox txtPreviousUnused = null;
		private DataDynamics.ActiveReports.TextBox txtUsed = null;
		private DataDynamics.ActiveReports.TextBox txtPrincipal = null;
		private DataDynamics.ActiveReports.TextBox txtType = null;
		private DataDynamics.ActiveReports.TextBox txtUnuexcusedOccurances = null;
		private DataDynamics.ActiveReports.TextBox txtTotalOccurrances = null;
		private DataDynamics.ActiveReports.TextBox txtUnexcusedHours = null;
		private DataDynamics.ActiveReports.TextBox txtAdjustedHours = null;
		private DataDynamics.ActiveReports.TextBox txtEarned = null;
		private DataDynamics.ActiveReports.TextBox TextBox1 = null;
		private DataDynamics.ActiveReports.PageFooter PageFooter = null;
		private DataDynamics.ActiveReports.Label lblDate = null;
		private DataDynamics.ActiveReports.TextBox txtPage = null;
		private DataDynamics.ActiveReports.Line Line10 = null;
		private DataDynamics.ActiveReports.ReportFooter ReportFooter = null;
		public SummaryOfAbsence()
		{
			InitializeReport();
		}

		/// <summary>
		/// Overloads the base parameterless Run. The final call takes no arguments, so it resolves
		/// to the base method and starts rendering instead of recursing.
		/// </summary>
		public void Run(IDataReader dataSource, string title, string subtitle, string principalLabel)
		{
			// Set once before rendering, so every page repeats the same date even if a long run
			// crosses midnight.
			lblDate.Text = DateTime.Now.ToShortDateString();
			lblTitle.Text = title;
			lblSubtitle.Text = subtitle;
			// Captions the control that comes first in the page header's collection. The other
			// header labels keep their layout text.
			lblPrincipal.Text = principalLabel;
			// The reader is consumed as the report renders. It must stay open until Run returns
			// and cannot be rewound for a second run.
			DataSource = dataSource;
			Run();
		}

		private void PageFooter_Format(object sender, EventArgs eArgs)
		{
			// Rebuilt for each page footer as it is formatted; the page count box beside it adds the
			// total. Example: "Page 2 of 5".
			txtPage.Text = "Page " + PageNumber.ToString() + " of ";
		}

		public void InitializeReport()
		{
			// Every field below depends on the control order in this resource. The page header
			// holds thirteen labels and then a line at index 13, the detail holds ten boxes, and
			// the footer holds a date label, the page box and a line. A changed order changes
			// which control a field gets, or makes a cast throw.
			this.LoadLayout(this.GetType(), "ZenlaBex.SummaryOfAbsence.rpx");
			this.ReportHeader = ((DataDynamics.ActiveReports.ReportHeader)(this.Sections["ReportHeader"]));
			this.PageHeader = ((DataDynamics.ActiveReports.PageHeader)(this.Sections["PageHeader"]));
			this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
			this.PageFooter = ((DataDynamics.ActiveReports.PageFooter)(this.Sections["PageFooter"]));
			this.ReportFooter = ((DataDynamics.ActiveReports.ReportFooter)(this.Sections["ReportFooter"]));
			this.lblTitle = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[0]));
			this.lblSubtitle = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[1]));
			this.lblPrincipal = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[0]));
			this.Label1 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[1]));
			this.Label3 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[2]));
			this.Label5 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[3]));
			this.Label6 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[4]));
			this.Label7 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[5]));
			this.Label8 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[6]));
			this.Label9 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[7]));
			this.Label10 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[8]));
			this.Label11 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[9]));
			this.Label12 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[10]));
			this.Label13 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[11]));
			this.Label14 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[12]));
			this.Line8 = ((DataDynamics.ActiveReports.Line)(this.PageHeader.Controls[13]));
			this.txtPreviousUnused = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[0]));
			this.txtUsed = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[1]));
			this.txtPrincipal = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[2]));
			this.txtType = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[3]));
			this.txtUnuexcusedOccurances = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[4]));
			this.txtTotalOccurrances = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[5]));
			this.txtUnexcusedHours = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[6]));
			this.txtAdjustedHours = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[7]));
			this.txtEarned = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[8]));
			this.TextBox1 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[9]));
			this.lblDate = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[0]));
			this.txtPage = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[1]));
			this.Line10 = ((DataDynamics.ActiveReports.Line)(this.PageFooter.Controls[2]));
			// This is the only event the report handles. Without it, the page box keeps its layout
			// text.
			this.PageFooter.Format += new System.EventHandler(this.PageFooter_Format);
		}
	}
}
