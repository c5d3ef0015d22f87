/*
 * Defines a fixed-layout report whose sections and controls come from an embedded layout resource
 * and whose rows come from a DataTable the caller supplies. The constructor loads and binds the
 * layout before anything touches those fields. Run then sets the currency-specific premium header,
 * attaches the table and renders. A page footer handler writes the page-number text each time that
 * footer is formatted.
 */
namespace ZenlaBex
{
	using System;
	using DataDynamics.ActiveReports;
	using TorvaTor;
	
	public class rptCOBRA : DataDynamics.ActiveReports.ActiveReport
	{
		private DataDynamics.ActiveReports.ReportHeader ReportHeader=null;
		private DataDynamics.ActiveReports.Label lblReportHeader=null;
		private DataDynamics.ActiveReports.PageHeader PageHeader=null;
		private DataDynamics.ActiveReports.Label lblCol0=null;
		private DataDynamics.ActiveReports.Label Label14=null;
		private DataDynamics.ActiveReports.Label lblPremium=null;
		private DataDynamics.ActiveReports.Label Label16=null;
		private DataDynamics.ActiveReports.Label Label17=null;
		private DataDynamics.ActiveReports.Label Label19=null;
		private DataDynamics.ActiveReports.Label Label20=null;
		private DataDynamics.ActiveReports.Label Label21=null;
		private DataDynamics.ActiveReports.Label Label22=null;
		private DataDynamics.ActiveReports.Line Line3=null;
		private DataDynamics.ActiveReports.Detail Detail=null;
		private DataDynamics.ActiveReports.TextBox txtCount=null;
		private DataDynamics.ActiveReports.TextBox Employee1=null;
		private DataDynamics.ActiveReports.TextBox TextBox2=null;
		private DataDynamics.ActiveReports.TextBox TextBox3=null;
		private DataDynamics.ActiveReports.TextBox txtPaymentDue=null;
		private DataDynamics.ActiveReports.TextBox TextBox5=null;
		private DataDynamics.ActiveReports.TextBox Employee2=null;
		private DataDynamics.ActiveReports.TextBox Employee3=null;
		private DataDynamics.ActiveReports.PageFooter PageFooter=null;
		private DataDynamics.ActiveReports.Label lblDatebot=null;
		private DataDynamics.ActiveReports.TextBox TextBox1=null;
		private DataDynamics.ActiveReports.Label lblPage=null;
		private DataDynamics.ActiveReports.ReportFooter ReportFooter=null;
		/// <summary>
		/// The order matters here: InitializeReport must run first because it assigns lblDatebot
		/// and txtPaymentDue, and both stay null until the layout is loaded and bound.
		/// </summary>
		public rptCOBRA()
		{
			InitializeReport();
			TorvaTor.rptMatrix.InitReportHeaders(this, this.lblDatebot, true);
			this.txtPaymentDue.OutputFormat = WelleFen.NullableDate.GetShortDateYYFormatString();
		}
		/// <summary>
		/// Call this only after construction. With currency "EUR" the premium header reads
		/// "Premiums (EUR)". The header text is set before the parameterless base Run is called, so
		/// it is already in place when the page header renders.
		/// </summary>
		public void Run(System.Data.DataTable table, string currency)
		{
			this.lblPremium.Text = "Premiums ("+currency+")";
			this.DataSource = table;
			this.Run();
		}
		private void PageFooter_Format(object sender, System.EventArgs eArgs)
		{
			// Writes only the current-page part, e.g. "Page 3 of " with a trailing space.
			// InitializeReport attaches this handler as its last step.
			this.lblPage.Text = "Page " + this.PageNumber.ToString() + " of ";
		}
		public void InitializeReport()
		{
			// Loads sections and controls from the layout resource embedded in the assembly under
			// this name. Every lookup below depends on it.
			this.LoadLayout(this.GetType(), "ZenlaBex.rptCOBRA.rpx");
			this.ReportHeader = ((DataDynamics.ActiveReports.ReportHeader)(this.Sections["ReportHeader"]));
			this.PageHeader = ((DataDynamics.ActiveReports.PageHeader)(this.Sections["PageHeader"]));
			this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
			this.PageFooter = ((DataDynamics.ActiveReports.PageFooter)(this.Sections["PageFooter"]));
			this.ReportFooter = ((DataDynamics.ActiveReports.ReportFooter)(this.Sections["ReportFooter"]));
			// Controls are taken by their position within each section. Reordering controls in the
			// layout file shifts these indexes, so a cast fails or a field ends up bound to the
			// wrong control.
			this.lblReportHeader = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[0]));
			this.lblCol0 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[0]));
			this.Label14 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[1]));
			this.lblPremium = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[2]));
			this.Label16 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[3]));
			this.Label17 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[4]));
			this.Label19 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[5]));
			this.Label20 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[6]));
			this.Label21 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[7]));
			this.Label22 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[8]));
			this.Line3 = ((DataDynamics.ActiveReports.Line)(this.PageHeader.Controls[9]));
			this.txtCount = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[0]));
			this.Employee1 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[1]));
			this.TextBox2 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[2]));
			this.TextBox3 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[3]));
			this.txtPaymentDue = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[4]));
			this.TextBox5 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[5]));
			this.Employee2 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[6]));
			this.Employee3 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[7]));
			this.lblDatebot = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[0]));
			this.TextBox1 = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[1]));
			this.lblPage = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[2]));
			this.PageFooter.Format += new System.EventHandler(this.PageFooter_Format);
		}
	}
}
