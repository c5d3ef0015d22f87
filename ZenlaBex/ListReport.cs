/*
 * Renders a month-grouped list report from a DataTable. Its layout is loaded from an embedded rpx
 * resource and bound to fields by section name and control index. The caller picks one Run method,
 * which sets the title, the grouping and the bound columns, attaches the table and starts
 * rendering. A shared group header handler converts numeric month text into month names, and the
 * page footer handler stamps the print date. Unlike LeaveHistory, detail rows have no Format
 * handler, so every row shows its day even when it repeats.
 */
using System;
using System.Data;
using System.Windows.Forms;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;

namespace ZenlaBex
{
	/// <summary>
	/// Month-grouped list report for holidays, birthdays, seniority and certification expiration.
	/// </summary>
	public class ListReport : DataDynamics.ActiveReports.ActiveReport
	{
		private DataDynamics.ActiveReports.ReportHeader ReportHeader = null;
		private DataDynamics.ActiveReports.Label lblReportHeaderYear = null;
		private DataDynamics.ActiveReports.Label lblReportHeader = null;
		private DataDynamics.ActiveReports.PageHeader PageHeader = null;
		private DataDynamics.ActiveReports.GroupHeader GroupHeader1 = null;
		private DataDynamics.ActiveReports.Label lblYear = null;
		private DataDynamics.ActiveReports.GroupHeader GroupHeader2 = null;
		private DataDynamics.ActiveReports.Label lblMonth = null;
		private DataDynamics.ActiveReports.Detail Detail = null;
		private DataDynamics.ActiveReports.TextBox txtDay = null;
		private DataDynamics.ActiveReports.TextBox txtPerson = null;
		private DataDynamics.ActiveReports.TextBox txtCertification = null;
		private DataDynamics.ActiveReports.GroupFooter GroupFooter2 = null;
		private DataDynamics.ActiveReports.GroupFooter GroupFooter1 = null;
		private DataDynamics.ActiveReports.PageFooter PageFooter = null;
		private DataDynamics.ActiveReports.Label lblDatebot = null;
		private DataDynamics.ActiveReports.TextBox txtPageNumber = null;
		private DataDynamics.ActiveReports.Label Label3 = null;
		private DataDynamics.ActiveReports.Label Label4 = null;
		private DataDynamics.ActiveReports.TextBox TextBox1 = null;
		private DataDynamics.ActiveReports.ReportFooter ReportFooter = null;

		/// <summary>
		/// InitializeReport must come first so the sections and controls exist; the margin
		/// assignments after it take effect over any margins loaded from the layout.
		/// </summary>
		public ListReport()
		{
			//
			// Required for ActiveReports designer support
			//
			InitializeReport();
			PageSettings.Margins.Bottom = .5f;
			PageSettings.Margins.Top = .5f;
			PageSettings.Margins.Left = .75f;
			PageSettings.Margins.Right = .75f;

			// Left and right margins are equal, so mirroring them on facing pages leaves both
			// sides of every page the same width.
			PageSettings.MirrorMargins = true;
		}


		/// <summary>
		/// Uses a single grouping level on the Month column. GroupHeader2 is hidden and lblYear is
		/// bound to Month, so GroupHeader2_Format replaces its number with a month name. The report
		/// header takes Year, and txtPerson shows Holiday.
		/// </summary>
		public void RunHoliday(System.Data.DataTable table)
		{
			lblReportHeader.Text = "Holidays";
				
			this.GroupHeader2.Visible = false;
			lblYear.DataField = "Month";
			GroupHeader1.DataField = "Month";		
			lblReportHeaderYear.DataField = "Year";
				
			this.txtPerson.DataField = "Holiday";
				
			this.DataSource = table;
			this.Run();
		}

		/// <summary>
		/// The title comes from the caller and the grouping matches RunHoliday. The Year and person
		/// bindings stay as the layout, or a prior call on this instance, left them.
		/// </summary>
		public void RunBDaySeniority(System.Data.DataTable table, string title)
		{
			lblReportHeader.Text = title;
				
			this.GroupHeader2.Visible = false;
			lblYear.DataField = "Month";
			GroupHeader1.DataField = "Month";		

			this.DataSource = table;
			this.Run();
		}

		/// <summary>
		/// Prints two detail columns across the page, with the Certification column bound. lblYear
		/// gains 1 only while narrower than 2.5, so 1.8 becomes 2.8 and 2.6 is left alone. Called
		/// again on the same instance, a width of 1.2 would grow to 2.2 and then to 3.2.
		/// </summary>
		public void RunCertificationExpiration(System.Data.DataTable table)
		{
			lblReportHeader.Text = "Certification Expiration";
				

			this.Detail.ColumnCount = 2;
			txtCertification.DataField = "Certification";							
			if(lblYear.Width < 2.5f)
				lblYear.Width += 1;
				
			this.DataSource = table;
			this.Run();
		}

		/// <summary>
		/// Fires on each page footer, so every page shows the current date in the current culture's
		/// short date format.
		/// </summary>
		private void PageFooter_Format(object sender, System.EventArgs eArgs)
		{
			lblDatebot.Text = DateTime.Now.ToShortDateString();
                
		}

		/// <summary>
		/// Attached to both group headers in InitializeReport. Only text exactly "1" to "12" is
		/// converted, so "11" becomes "November". Text such as "011", blanks and names already
		/// converted pass through unchanged.
		/// </summary>
		private void GroupHeader2_Format(object sender, System.EventArgs eArgs)
		{
			switch(lblMonth.Text)			
			{
			case "1":
				lblMonth.Text = "January";
				break;
			case "2":
				lblMonth.Text = "February";
				break;
			case "3":
				lblMonth.Text = "March";
				break;
			case "4":
				lblMonth.Text = "April";
				break;
			case "5":
				lblMonth.Text = "May";
				break;
			case "6":
				lblMonth.Text = "June";
				break;
			case "7":
				lblMonth.Text = "July";
				break;
			case "8":
				lblMonth.Text = "August";
				break;
			case "9":
				lblMonth.Text = "September";
				break;
			case "10":
				lblMonth.Text = "October";
				break;
			case "11":
				lblMonth.Text = "November";
				break;
			case "12":
				lblMonth.Text = "December";
				break;
			}

			// lblYear holds the Month value when a Run method has bound it to Month, which is why
			// it is mapped to month names here as well.
			switch(lblYear.Text)			
			{
				case "1":
					lblYear.Text = "January";
					break;
				case "2":
					lblYear.Text = "February";
					break;
				case "3":
					lblYear.Text = "March";
					break;
				case "4":
					lblYear.Text = "April";
					break;
				case "5":
					lblYear.Text = "May";
					break;
				case "6":
					lblYear.Text = "June";
					break;
				case "7":
					lblYear.Text = "July";
					break;
				case "8":
					lblYear.Text = "August";
					break;
				case "9":
					lblYear.Text = "September";
					break;
				case "10":
					lblYear.Text = "October";
					break;
				case "11":
					lblYear.Text = "November";
					break;
				case "12":
					lblYear.Text = "December";
					break;
			}
		}

		#region ActiveReports Designer generated code

public void InitializeReport()
		{
            // Sections are fetched by name and controls by position within each section, so the
            // casts below line up only while the rpx keeps this control order.
            this.LoadLayout(this.GetType(), "ZenlaBex.ListReport.rpx");
			this.ReportHeader = ((DataDynamics.ActiveReports.ReportHeader)(this.Sections["ReportHeader"]));
			this.PageHeader = ((DataDynamics.ActiveReports.PageHeader)(this.Sections["PageHeader"]));
			this.GroupHeader1 = ((DataDynamics.ActiveReports.GroupHeader)(this.Sections["GroupHeader1"]));
			this.GroupHeader2 = ((DataDynamics.ActiveReports.GroupHeader)(this.Sections["GroupHeader2"]));
			this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
			this.GroupFooter2 = ((DataDynamics.ActiveReports.GroupFooter)(this.Sections["GroupFooter2"]));
			this.GroupFooter1 = ((DataDynamics.ActiveReports.GroupFooter)(this.Sections["GroupFooter1"]));
			this.PageFooter = ((DataDynamics.ActiveReports.PageFooter)(this.Sections["PageFooter"]));
			this.ReportFooter = ((DataDynamics.ActiveReports.ReportFooter)(this.Sections["ReportFooter"]));
			this.lblReportHeaderYear = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[0]));
			this.lblReportHeader = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[1]));
			this.lblYear = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[0]));
			this.lblMonth = ((DataDynamics.ActiveReports.Label)(this.GroupHeader2.Controls[0]));
			this.txtDay = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[0]));
			this.txtPerson = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[1]));
			this.txtCertification = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[2]));
			this.lblDatebot = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[0]));
			this.txtPageNumber = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[1]));
			this.Label3 = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[2]));
			this.Label4 = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[3]));
			this.TextBox1 = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[4]));
			this.PageFooter.Format += new System.EventHandler(this.PageFooter_Format);
			this.GroupHeader2.Format += new System.EventHandler(this.GroupHeader2_Format);
			// Sharing GroupHeader2_Format with GroupHeader1 lets lblYear be translated even while
			// GroupHeader2 is hidden.
			this.GroupHeader1.Format += new System.EventHandler(this.GroupHeader2_Format);

		}

		#endregion
	}
}
