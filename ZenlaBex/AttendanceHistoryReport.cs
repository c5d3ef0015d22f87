/*
 * Renders a history of dated entries from a caller-supplied DataTable, using an ActiveReports
 * layout loaded from an embedded .rpx resource that has a group header of column labels and one
 * detail row per record. The constructor loads the layout, binds the fields to controls by
 * position and sets the margins. Run assigns the data source and title and then renders. For each
 * detail row, the Format handler rebuilds the date column from the start and stop text. It also
 * grays the displayed values when the row's attributes carry the Suspended flag. The page footer
 * handler stamps the current date on each page.
 */
using System;
using System.Drawing;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;
using WelleFen;
using WellaRia;

namespace ZenlaBex
{
	/// <summary>
	/// Summary description for AttendanceHistoryReport.
	/// </summary>
	public class AttendanceHistoryReport : DataDynamics.ActiveReports.ActiveReport
	{
		/// <summary>
		/// Every field stays null until InitializeReport assigns it from the loaded layout.
		/// </summary>
		private DataDynamics.ActiveReports.ReportHeader ReportHeader = null;
		private DataDynamics.ActiveReports.Label lblReportHeader = null;
		private DataDynamics.ActiveReports.PageHeader PageHeader = null;
		private DataDynamics.ActiveReports.GroupHeader GroupHeader1 = null;
		private DataDynamics.ActiveReports.Label lblCol0 = null;
		private DataDynamics.ActiveReports.Line Line1 = null;
		private DataDynamics.ActiveReports.Label Label5 = null;
		private DataDynamics.ActiveReports.Label Label6 = null;
		private DataDynamics.ActiveReports.Label Label7 = null;
		private DataDynamics.ActiveReports.Label Label8 = null;
		private DataDynamics.ActiveReports.Label Label9 = null;
		private DataDynamics.ActiveReports.Detail Detail = null;
		private DataDynamics.ActiveReports.TextBox txtStop = null;
		private DataDynamics.ActiveReports.TextBox txtStart = null;
		private DataDynamics.ActiveReports.TextBox txtType = null;
		private DataDynamics.ActiveReports.TextBox txtUsed = null;
		private DataDynamics.ActiveReports.TextBox txtEarned = null;
		private DataDynamics.ActiveReports.TextBox txtNote = null;
		private DataDynamics.ActiveReports.TextBox txtDate = null;
		private DataDynamics.ActiveReports.TextBox txtAcc = null;
		private DataDynamics.ActiveReports.TextBox txtAttributes = null;
		private DataDynamics.ActiveReports.GroupFooter GroupFooter1 = null;
		private DataDynamics.ActiveReports.TextBox TextBox2 = null;
		private DataDynamics.ActiveReports.Line Line2 = null;
		private DataDynamics.ActiveReports.PageFooter PageFooter = null;
		private DataDynamics.ActiveReports.Label lblDatebot = null;
		private DataDynamics.ActiveReports.TextBox txtPageNumber = null;
		private DataDynamics.ActiveReports.Label Label3 = null;
		private DataDynamics.ActiveReports.Label Label4 = null;
		private DataDynamics.ActiveReports.TextBox TextBox1 = null;
		private DataDynamics.ActiveReports.ReportFooter ReportFooter = null;
		public AttendanceHistoryReport()
		{
			// The margins are set after the layout loads, so they apply on top of the layout's own
			// page settings.
			InitializeReport();

			this.PageSettings.Margins.Bottom = 0.5f;
			this.PageSettings.Margins.Top = 0.5f;
			this.PageSettings.Margins.Left = 0.75f;
			this.PageSettings.Margins.Right = 0.75f;
			this.PageSettings.MirrorMargins = true;
	}

		public void Run( System.Data.DataTable dataSource, string title )
		{
			// Both values are set before the base Run call, which formats the sections and fires
			// the Format handlers.
			this.DataSource = dataSource;
			this.lblReportHeader.Text = title ; 

			this.Run();

		}

		private void PageFooter_Format(object sender, System.EventArgs eArgs)
		{
			lblDatebot.Text = DateTime.Now.ToShortDateString();
		}

		private void Detail_Format(object sender, System.EventArgs eArgs)
		{
			// Start and stop are read from the text their boxes display. Empty text leaves the
			// NullableDate in its default state. Other text is parsed by Convert.ToDateTime under
			// the current culture, which throws if the text is not a date.
			NullableDate started = new NullableDate();
			if( txtStart.Text.Length > 0 )
				started.Date = Convert.ToDateTime( txtStart.Text ) ; 

			NullableDate stopped = new NullableDate();
			if( txtStop.Text.Length > 0 )
				stopped.Date = Convert.ToDateTime( txtStop.Text ) ;

			// Only a row with a start date gets its date column replaced by the formatted range,
			// and a missing stop is passed on as an unset NullableDate. Without a start, txtDate
			// keeps the text it already holds.
			if( !started.IsNull )
			{
				txtDate.Text = DateUtilities.FormatDateRange( started , stopped , DateFormat.BioDataGrid ) ;
			}
			
			// The attributes text must be an integer, because int.Parse throws on empty or
			// non-numeric text. The cast to the enum lets single bits be tested.
			EmployeeAbsenceAttributes abse = (EmployeeAbsenceAttributes)int.Parse(txtAttributes.Text);
			Color color;
			// This is a bitwise test, so the row turns gray whenever the Suspended bit is set,
			// whatever other bits are present. Black is assigned explicitly because the same
			// detail controls format every row, and a gray set for one row would otherwise carry
			// into the next.
			if( (abse & EmployeeAbsenceAttributes.Suspended) == EmployeeAbsenceAttributes.Suspended )
				color = Color.Gray;
			else
				color = Color.Black;

			// Only these six displayed columns take the chosen color. The start, stop and
			// attributes boxes are not recolored.
			txtDate.ForeColor = color;
			txtType.ForeColor = color;
			txtUsed.ForeColor = color;
			txtAcc.ForeColor = color;
			txtEarned.ForeColor = color;
			txtNote.ForeColor = color;

		}

		public void InitializeReport()
		{
			// Controls are taken by their index within each section. Reordering them in the .rpx
			// changes which control each field refers to, or makes a cast throw.
			this.LoadLayout(this.GetType(), "ZenlaBex.AttendanceHistoryReport.rpx");
			this.ReportHeader = ((DataDynamics.ActiveReports.ReportHeader)(this.Sections["ReportHeader"]));
			this.PageHeader = ((DataDynamics.ActiveReports.PageHeader)(this.Sections["PageHeader"]));
			this.GroupHeader1 = ((DataDynamics.ActiveReports.GroupHeader)(this.Sections["GroupHeader1"]));
			this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
			this.GroupFooter1 = ((DataDynamics.ActiveReports.GroupFooter)(this.Sections["GroupFooter1"]));
			this.PageFooter = ((DataDynamics.ActiveReports.PageFooter)(this.Sections["PageFooter"]));
			this.ReportFooter = ((DataDynamics.ActiveReports.ReportFooter)(this.Sections["ReportFooter"]));
			this.lblReportHeader = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[0]));
			this.lblCol0 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[0]));
			this.Line1 = ((DataDynamics.ActiveReports.Line)(this.GroupHeader1.Controls[1]));
			this.Label5 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[2]));
			this.Label6 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[3]));
			this.Label7 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[4]));
			this.Label8 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[5]));
			this.Label9 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[6]));
			this.txtStop = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[0]));
			this.txtStart = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[1]));
			this.txtType = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[2]));
			this.txtUsed = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[3]));
			this.txtEarned = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[4]));
			this.txtNote = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[5]));
			this.txtDate = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[6]));
			this.txtAcc = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[7]));
			this.txtAttributes = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[8]));
			this.TextBox2 = ((DataDynamics.ActiveReports.TextBox)(this.GroupFooter1.Controls[0]));
			this.Line2 = ((DataDynamics.ActiveReports.Line)(this.GroupFooter1.Controls[1]));
			this.lblDatebot = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[0]));
			this.txtPageNumber = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[1]));
			this.Label3 = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[2]));
			this.Label4 = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[3]));
			this.TextBox1 = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[4]));
			this.PageFooter.Format += new System.EventHandler(this.PageFooter_Format);
			this.Detail.Format += new System.EventHandler(this.Detail_Format);
		}
	}
}
