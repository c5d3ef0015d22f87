/*
 * Lists people by date, grouped by year and then by month, with an optional covering column. Run
 * binds the table, hides the covering field on request and widens txtPerson over its space, then
 * starts rendering. During rendering, GroupHeader2_Format turns the numeric month into a month
 * name in the current culture and resets m_iLastDay. Detail_Format uses m_iLastDay to print each
 * day number only on its first row within the month. PageFooter_Format stamps the current date on
 * each page footer.
 */
using System;
using System.ComponentModel;
using System.Data;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;
using TorvaTor;

namespace ZenlaBex
{
	public class rptLeaveHistory : DataDynamics.ActiveReports.ActiveReport
	{
    private DataDynamics.ActiveReports.ReportHeader ReportHeader = null;
    private DataDynamics.ActiveReports.Label lblReportHeaderYear = null;
    private DataDynamics.ActiveReports.Label lblReportHeader = null;
    private DataDynamics.ActiveReports.PageHeader PageHeader = null;
    private DataDynamics.ActiveReports.GroupHeader GroupHeader1 = null;
    private DataDynamics.ActiveReports.TextBox txtYear = null;
    private DataDynamics.ActiveReports.GroupHeader GroupHeader2 = null;
    private DataDynamics.ActiveReports.TextBox txtMonth = null;
    private DataDynamics.ActiveReports.Detail Detail = null;
    private DataDynamics.ActiveReports.TextBox txtDay = null;
    private DataDynamics.ActiveReports.TextBox txtPerson = null;
    private DataDynamics.ActiveReports.TextBox txtCovering = null;
    private DataDynamics.ActiveReports.GroupFooter GroupFooter2 = null;
    private DataDynamics.ActiveReports.GroupFooter GroupFooter1 = null;
    private DataDynamics.ActiveReports.PageFooter PageFooter = null;
    private DataDynamics.ActiveReports.Label lblDatebot = null;
    private DataDynamics.ActiveReports.TextBox txtPageNumber = null;
    private DataDynamics.ActiveReports.Label Label3 = null;
    private DataDynamics.ActiveReports.Label Label4 = null;
    private DataDynamics.ActiveReports.TextBox TextBox1 = null;
    private DataDynamics.ActiveReports.ReportFooter ReportFooter = null;

		public rptLeaveHistory()
		{
			InitializeReport();
      rptMatrix.InitReportHeaders(this, null, false);
		}

    public void Run(DataTable table, bool showCovering)
    {
      this.DataSource = table;
      // Layout changes are made before base.Run so they are in place when the first Detail section
      // is formatted.
      txtCovering.Visible = showCovering;
      if (!showCovering)
      {
        // Stretches txtPerson so its right edge lands on txtCovering's right edge. For example,
        // with person Left 1, covering Left 3 and covering Width 2, the person Width becomes 4,
        // ending at 5.
        txtPerson.Width = txtCovering.Left + txtCovering.Width - txtPerson.Left;
      }
      base.Run();
    }

		#region ActiveReport Designer generated code
		public void InitializeReport() {
			this.LoadLayout(this.GetType(), "ZenlaBex.rptLeaveHistory.rpx");
      this.ReportHeader = (DataDynamics.ActiveReports.ReportHeader) this.Sections["ReportHeader"];
      this.PageHeader = (DataDynamics.ActiveReports.PageHeader) this.Sections["PageHeader"];
      this.GroupHeader1 = (DataDynamics.ActiveReports.GroupHeader) this.Sections["GroupHeader1"];
      this.GroupHeader2 = (DataDynamics.ActiveReports.GroupHeader) this.Sections["GroupHeader2"];
      this.Detail = (DataDynamics.ActiveReports.Detail) this.Sections["Detail"];
      this.GroupFooter2 = (DataDynamics.ActiveReports.GroupFooter) this.Sections["GroupFooter2"];
      this.GroupFooter1 = (DataDynamics.ActiveReports.GroupFooter) this.Sections["GroupFooter1"];
      this.PageFooter = (DataDynamics.ActiveReports.PageFooter) this.Sections["PageFooter"];
      this.ReportFooter = (DataDynamics.ActiveReports.ReportFooter) this.Sections["ReportFooter"];
      this.lblReportHeaderYear = (DataDynamics.ActiveReports.Label) this.ReportHeader.Controls[0];
      this.lblReportHeader = (DataDynamics.ActiveReports.Label) this.ReportHeader.Controls[1];
      this.txtYear = (DataDynamics.ActiveReports.TextBox) this.GroupHeader1.Controls[0];
      this.txtMonth = (DataDynamics.ActiveReports.TextBox) this.GroupHeader2.Controls[0];
      this.txtDay = (DataDynamics.ActiveReports.TextBox) this.Detail.Controls[0];
      this.txtPerson = (DataDynamics.ActiveReports.TextBox) this.Detail.Controls[1];
      this.txtCovering = (DataDynamics.ActiveReports.TextBox) this.Detail.Controls[2];
      this.lblDatebot = (DataDynamics.ActiveReports.Label) this.PageFooter.Controls[0];
      this.txtPageNumber = (DataDynamics.ActiveReports.TextBox) this.PageFooter.Controls[1];
      this.Label3 = (DataDynamics.ActiveReports.Label) this.PageFooter.Controls[2];
      this.Label4 = (DataDynamics.ActiveReports.Label) this.PageFooter.Controls[3];
      this.TextBox1 = (DataDynamics.ActiveReports.TextBox) this.PageFooter.Controls[4];
      this.PageFooter.Format += new EventHandler(this.PageFooter_Format);
      this.Detail.Format += new EventHandler(this.Detail_Format);
      this.GroupHeader2.Format += new EventHandler(this.GroupHeader2_Format);
		}
		#endregion

    private void GroupHeader2_Format(object sender, EventArgs eArgs)
    {
      // The bound month value must be a boxed int. GetMonthName throws ArgumentOutOfRangeException
      // outside 1 to 13, and 13 gives an empty name in twelve-month calendars.
      int iMonth = (int) this.txtMonth.Value;
      this.txtMonth.Text = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(iMonth);
      // -1 matches no real day, so the first row of each month shows its day even when the
      // previous month's last row had the same day number.
      m_iLastDay = -1;
    }

    private void PageFooter_Format(object sender, EventArgs eArgs)
    {
      // Reads the clock when each footer is formatted, so a run that crosses midnight can show
      // different dates on different pages.
      this.lblDatebot.Text = System.DateTime.Now.ToShortDateString();
    }

    /// <summary>
    /// Holds the day printed by the previous Detail row. GroupHeader2_Format shares it and resets
    /// it for each month.
    /// </summary>
    private int m_iLastDay = 0;
    private void Detail_Format(object sender, EventArgs eArgs)
    {
      int iDay = (int) this.txtDay.Value;
      // Repeated days are blanked rather than removed: days 3, 3, 7 in one month print as 3,
      // blank, 7. The cast needs a boxed int day value.
      this.txtDay.Visible = (iDay != m_iLastDay);
      m_iLastDay = iDay;
    }	
	}
}
