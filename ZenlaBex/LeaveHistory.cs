/*
 * Builds a month-grouped list report from a DataTable. The layout is loaded from an embedded rpx
 * resource, and its sections and controls are bound to fields by name and position. A caller
 * creates the report and then calls one of the Run methods, which sets the title, the grouping and
 * the bound columns, attaches the table and starts rendering. While rendering, the shared group
 * header handler turns month numbers into month names and resets the last-day marker. The detail
 * handler reads that marker to blank a day number that repeats on consecutive rows of a group.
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
	public class LeaveHistory : DataDynamics.ActiveReports.ActiveReport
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
		/// Day of the previous detail row in the current group; -1 means no row has printed yet,
		/// and group headers reset it to -1 so the first row of each group always shows its day.
		/// </summary>
		private int m_iLastDay;

		/// <summary>
		/// InitializeReport runs first so the sections and controls exist; the margins are set
		/// after it, so these values take effect over any margins loaded from the layout.
		/// </summary>
		public LeaveHistory()
		{
			//
			// Required for ActiveReports designer support
			//
			InitializeReport();
			PageSettings.Margins.Bottom = .5f;
			PageSettings.Margins.Top = .5f;
			PageSettings.Margins.Left = .75f;
			PageSettings.Margins.Right = .75f;

			// Left and right margins are both 0.75, so mirroring them on facing pages leaves odd
			// and even pages with the same widths.
			PageSettings.MirrorMargins = true;
		}


		/// <summary>
		/// Uses one grouping level on the Month column. GroupHeader2 is hidden, and lblYear,
		/// despite its name, is bound to Month, so GroupHeader2_Format turns its number into a
		/// month name. The report header label takes the Year column and txtPerson shows Holiday,
		/// so the table needs Month, Year and Holiday columns.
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
		/// Groups on Month like RunHoliday but uses a caller-given title. lblReportHeaderYear and
		/// txtPerson keep the bindings the layout gave them, or those set by an earlier call on
		/// this instance.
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
		/// Prints details in two columns and binds the certification box, leaving grouping as the
		/// layout defines it. lblYear widens by 1 only while under 2.5: for example 1.8 becomes
		/// 2.8, and 2.6 stays as it is.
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
		/// Runs each time a page footer is formatted, so every page carries the current date in the
		/// current culture's short format.
		/// </summary>
		private void PageFooter_Format(object sender, System.EventArgs eArgs)
		{
			lblDatebot.Text = DateTime.Now.ToShortDateString();
                
		}

		/// <summary>
		/// Handles Format for both group headers (see InitializeReport), so both labels are checked
		/// whichever header is laid out. Only text exactly "1" through "12" becomes an English
		/// month name, so "3" becomes "March". Anything else, such as "03" or a name already
		/// converted, is left unchanged.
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

			// Starting a new group clears the last day, so the group's first detail row never
			// hides its day.
			m_iLastDay = -1;
		}

		/// <summary>
		/// Hides the day when it equals the previous row's day, so days 5, 5, 7 print as 5, blank,
		/// 7. txtDay must hold an integer string, because int.Parse throws on empty or non-numeric
		/// text.
		/// </summary>
		private void Detail_Format(object sender, System.EventArgs eArgs)
		{
			int day = int.Parse(txtDay.Text);
			txtDay.Visible = day != m_iLastDay;
			m_iLastDay = day;
		}


		#region ActiveReports Designer generated code

public void InitializeReport()
		{
            // Sections below are looked up by name and controls by index. Reordering controls in
            // the rpx changes which field each cast receives, or makes a cast throw.
            this.LoadLayout(this.GetType(), "ZenlaBex.LeaveHistory.rpx");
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
			// GroupHeader1 is wired to the same handler as GroupHeader2, which is how lblYear gets
			// its month name while GroupHeader2 is hidden.
			this.GroupHeader1.Format += new System.EventHandler(this.GroupHeader2_Format);
			this.Detail.Format += new System.EventHandler(this.Detail_Format);

		}

		#endregion
	}
}
