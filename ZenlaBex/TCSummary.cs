/*
 * Builds and prints a payroll timecard summary report with ActiveReports from a caller-supplied
 * DataTable. The constructor calls InitializeReport, which loads the layout from the embedded
 * "ZenlaBex.TCSummary.rpx" resource and binds each field below to a control by its section and
 * index. The constructor then passes the report to rptMatrix.InitReportHeaders and writes the
 * current date into the footer. Callers then use the five-argument Run, which picks the ID column,
 * sets the title and pay header, and renders. While rendering, Detail_Format alternates each row's
 * background colour.
 */
using System;
using System.Drawing;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;
using System.Data;
using TorvaTor;
using WelleFen;



namespace ZenlaBex {
	public class TCSummary : ActiveReport {

		/// <summary>
		/// All these fields stay null until InitializeReport assigns them from the loaded layout.
		/// </summary>
		private ReportHeader ReportHeader = null;
		private Label lblTitle = null;
		private PageHeader PageHeader = null;
		private Label Label29 = null;
		private Label lblPrincipal = null;
		private Label lblID = null;
		private Label Label19 = null;
		private Label Label20 = null;
		private Label Label21 = null;
		private Label Label22 = null;
		private Label Label23 = null;
		private Label Label24 = null;
		private Label Label25 = null;
		private Label Label26 = null;
		private Label Label27 = null;
		private Label Label28 = null;
		private Label lblPay = null;
		private Label Label30 = null;
		private Label Label31 = null;
		private Line Line8 = null;
		private Detail Detail = null;
		private TextBox txtPrincipal = null;
		private TextBox txtID = null;
		private TextBox EmployeeID1 = null;
		private TextBox TextBox3 = null;
		private TextBox TextBox4 = null;
		private TextBox TextBox5 = null;
		private TextBox TextBox6 = null;
		private TextBox TextBox7 = null;
		private TextBox TextBox8 = null;
		private TextBox TextBox9 = null;
		private TextBox Employee2 = null;
		private TextBox TextBox11 = null;
		private TextBox TextBox12 = null;
		private TextBox TextBox13 = null;
		private PageFooter PageFooter = null;
		private Label lblDate = null;
		private TextBox txtPageNumber = null;
		private Label Label3 = null;
		private Label Label4 = null;
		private TextBox TextBox10 = null;
		private ReportFooter ReportFooter = null;


		/// <summary>
		/// InitializeReport must come first because lblDate and the other controls are null until
		/// the layout is loaded. The footer date is the local short date at construction time, not
		/// at render time.
		/// </summary>
		public TCSummary() {
			InitializeReport();
			rptMatrix.InitReportHeaders(this, null, true);
			lblDate.Text = DateTime.Now.ToShortDateString();
		}

		/// <summary>
		/// The chosen DataField must name a column in dataSource for the ID column to show values.
		/// </summary>
		public void Run(DataTable dataSource, TCSummaryIDEnum idColumn, string currency, DateTime start, DateTime stop) {
			switch(idColumn) {
				case TCSummaryIDEnum.ID:
					lblID.Text = "Employee ID";
					txtID.DataField = "EmployeeID";
					break;

				case TCSummaryIDEnum.Number:
					lblID.Text = "Employee #";
					txtID.DataField = "Employee Number";
					break;

				// Covers TCSummaryIDEnum values other than ID and Number, including any undefined
				// cast value, so the report falls back to the "SSN" column.
				default:
					lblID.Text = "SSN";
					txtID.DataField = "SSN";
					break;
			}

			// The range text comes entirely from NullableDate.FormatDateRange in month-day-year
			// form.
			lblTitle.Text = "Timecard Summary for Payroll, " + NullableDate.FormatDateRange(start, stop, DateFormat.MonthDayYear);
			// For example, currency "USD" gives "Pay (USD)". A null currency gives "Pay ()"
			// because C# string concatenation treats null as empty.
			lblPay.Text = "Pay (" + currency + ")";

			// The data source must be assigned before rendering starts. The parameterless
			// this.Run() resolves to the base ActiveReport overload, not back to this method.
			this.DataSource = dataSource;
			this.Run();
		}

		/// <summary>
		/// Each time a Detail row is formatted, its background flips between White and LightGray,
		/// giving striped rows. The colour carries over from row to row, so the first row depends
		/// on the layout's starting BackColor. A White start gives LightGray, and any other colour
		/// gives White.
		/// </summary>
		private void Detail_Format(object sender, System.EventArgs eArgs) {
			if (Detail.BackColor == Color.White)
				Detail.BackColor = Color.LightGray;
			else
				Detail.BackColor = Color.White;
		}

		#region ActiveReports Designer generated code



		/// <summary>
		/// Controls are fetched by position, not by name. If controls in the .rpx are reordered,
		/// added or removed, fields get the wrong control or the casts throw InvalidCastException.
		/// </summary>
		public void InitializeReport() {
			// The resource name must exactly match the embedded .rpx, or the layout cannot load.
			this.LoadLayout(this.GetType(), "ZenlaBex.TCSummary.rpx");
			this.ReportHeader = ((DataDynamics.ActiveReports.ReportHeader)(this.Sections["ReportHeader"]));
			this.PageHeader = ((DataDynamics.ActiveReports.PageHeader)(this.Sections["PageHeader"]));
			this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
			this.PageFooter = ((DataDynamics.ActiveReports.PageFooter)(this.Sections["PageFooter"]));
			this.ReportFooter = ((DataDynamics.ActiveReports.ReportFooter)(this.Sections["ReportFooter"]));
			this.lblTitle = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[0]));
			this.Label29 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[0]));
			this.lblPrincipal = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[1]));
			this.lblID = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[2]));
			this.Label19 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[3]));
			this.Label20 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[4]));
			this.Label21 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[5]));
			this.Label22 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[6]));
			this.Label23 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[7]));
			this.Label24 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[8]));
			this.Label25 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[9]));
			this.Label26 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[10]));
			this.Label27 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[11]));
			this.Label28 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[12]));
			this.lblPay = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[13]));
			this.Label30 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[14]));
			this.Label31 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[15]));
			this.Line8 = ((DataDynamics.ActiveReports.Line)(this.PageHeader.Controls[16]));
			this.txtPrincipal = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[0]));
			this.txtID = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[1]));
			this.EmployeeID1 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[2]));
			this.TextBox3 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[3]));
			this.TextBox4 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[4]));
			this.TextBox5 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[5]));
			this.TextBox6 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[6]));
			this.TextBox7 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[7]));
			this.TextBox8 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[8]));
			this.TextBox9 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[9]));
			this.Employee2 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[10]));
			this.TextBox11 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[11]));
			this.TextBox12 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[12]));
			this.TextBox13 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[13]));
			this.lblDate = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[0]));
			this.txtPageNumber = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[1]));
			this.Label3 = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[2]));
			this.Label4 = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[3]));
			this.TextBox10 = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[4]));
			// Without this subscription the Detail rows keep the layout's single background
			// colour.
			this.Detail.Format += new EventHandler(this.Detail_Format);
		}

		#endregion
	}
}
