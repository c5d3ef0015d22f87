/*
 * Prints a list report from a DataTable grouped by month. Each month's name appears once, and
 * within a month each day number appears only on the first of its rows. Run sets the title and
 * binds the table. While rendering, the group header turns the numeric month into a name and
 * resets the last-day tracker, which the detail handler then uses to hide repeated day numbers.
 */
using System;
using System.Globalization;
using System.ComponentModel;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;

namespace ZenlaBex
{
	public class rptCalendarList : ActiveReport
	{
		/// <summary>
		/// InitializeReport must run first so that lblDatebot is assigned before it is passed to
		/// the shared header setup.
		/// </summary>
		public rptCalendarList()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeReport();

			TorvaTor.rptMatrix.InitReportHeaders(this, lblDatebot, false);
		}

		/// <summary>
		/// The title is set before Run so that it is in place when the report header is formatted.
		/// </summary>
		public void Run(System.Data.DataTable table, string title)
		{
			lblReportHeader.Text = title;
			DataSource = table;
			Run();
		}

		/// <summary>
		/// Uses the number of the page being laid out; on page 2 the label reads "Page 2 of ".
		/// </summary>
		private void PageFooter_Format(object sender, System.EventArgs eArgs)
		{
			lblPage.Text = "Page " + PageNumber.ToString() + " of ";
		}

		/// <summary>
		/// The month value must be an int to unbox; the text box then shows the current culture's
		/// month name, so 3 becomes March in English. Resetting m_iLastDay to -1, a value no day
		/// takes, makes the first row of each month show its day.
		/// </summary>
		private void GroupHeader1_Format(object sender, System.EventArgs eArgs)
		{
			int m = (int)txtMonth.Value;
			txtMonth.Text = CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(m);
			m_iLastDay = -1;
		}

		/// <summary>
		/// Only consecutive rows are compared, so days 3, 3, 5 print as 3, blank, 5. The table must
		/// list a day's rows next to each other for them to collapse.
		/// </summary>
		private void Detail_Format(object sender, System.EventArgs eArgs)
		{
			int i = (int)txtDay.Value;
			txtDay.Visible = (i != m_iLastDay);
			m_iLastDay = i;
		}

		/// <summary>
		/// Controls are bound by index, so these indexes must match the control order in the .rpx
		/// resource.
		/// </summary>
		public void InitializeReport()
		{
			this.LoadLayout(this.GetType(), "ZenlaBex.rptCalendarList.rpx");
			this.ReportHeader = ((DataDynamics.ActiveReports.ReportHeader)(this.Sections["ReportHeader"]));
			this.PageHeader = ((DataDynamics.ActiveReports.PageHeader)(this.Sections["PageHeader"]));
			this.GroupHeader2 = ((DataDynamics.ActiveReports.GroupHeader)(this.Sections["GroupHeader2"]));
			this.GroupHeader1 = ((DataDynamics.ActiveReports.GroupHeader)(this.Sections["GroupHeader1"]));
			this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
			this.GroupFooter1 = ((DataDynamics.ActiveReports.GroupFooter)(this.Sections["GroupFooter1"]));
			this.GroupFooter2 = ((DataDynamics.ActiveReports.GroupFooter)(this.Sections["GroupFooter2"]));
			this.PageFooter = ((DataDynamics.ActiveReports.PageFooter)(this.Sections["PageFooter"]));
			this.ReportFooter = ((DataDynamics.ActiveReports.ReportFooter)(this.Sections["ReportFooter"]));
			this.lblReportHeaderYear = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[0]));
			this.lblReportHeader = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[1]));
			this.Month1 = ((DataDynamics.ActiveReports.TextBox)(this.GroupHeader2.Controls[0]));
			this.txtMonth = ((DataDynamics.ActiveReports.TextBox)(this.GroupHeader1.Controls[0]));
			this.txtDay = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[0]));
			this.txtPerson = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[1]));
			this.lblDatebot = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[0]));
			this.lblPage = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[1]));
			this.TextBox1 = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[2]));
			this.PageFooter.Format += new System.EventHandler(this.PageFooter_Format);
			this.Detail.Format += new System.EventHandler(this.Detail_Format);
			this.GroupHeader1.Format += new System.EventHandler(this.GroupHeader1_Format);
		}

		#region ActiveReports Designer generated code
		private DataDynamics.ActiveReports.ReportHeader ReportHeader = null;
		private DataDynamics.ActiveReports.Label lblReportHeaderYear = null;
		private DataDynamics.ActiveReports.Label lblReportHeader = null;
		private DataDynamics.ActiveReports.PageHeader PageHeader = null;
		private DataDynamics.ActiveReports.GroupHeader GroupHeader2 = null;
		private DataDynamics.ActiveReports.TextBox Month1 = null;
		private DataDynamics.ActiveReports.GroupHeader GroupHeader1 = null;
		private DataDynamics.ActiveReports.TextBox txtMonth = null;
		private DataDynamics.ActiveReports.Detail Detail = null;
		private DataDynamics.ActiveReports.TextBox txtDay = null;
		private DataDynamics.ActiveReports.TextBox txtPerson = null;
		private DataDynamics.ActiveReports.GroupFooter GroupFooter1 = null;
		private DataDynamics.ActiveReports.GroupFooter GroupFooter2 = null;
		private DataDynamics.ActiveReports.PageFooter PageFooter = null;
		private DataDynamics.ActiveReports.Label lblDatebot = null;
		private DataDynamics.ActiveReports.Label lblPage = null;
		private DataDynamics.ActiveReports.TextBox TextBox1 = null;
		private DataDynamics.ActiveReports.ReportFooter ReportFooter = null;
		#endregion
		/// <summary>
		/// Day number of the previous detail row; set to -1 after each month header.
		/// </summary>
		private int m_iLastDay;
	}
}
