/*
 * Prints a table report from a DataTable, with one detail band of seven text boxes for each row,
 * under a page header of fixed labels and above a footer with the page number and the date. The
 * layout comes from an embedded .rpx resource. InitializeReport must run before any control field
 * is used, because every field stays null until it is looked up there. Callers construct the
 * report and then pass their table to Run.
 */
using System;
using System.ComponentModel;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;

namespace ZenlaBex
{
	public class rptBenefitPremiums : ActiveReport
	{
		/// <summary>
		/// Order matters here: InitializeReport fills the control fields, so setting lblDate or
		/// running the shared header setup before it would find null fields.
		/// </summary>
		public rptBenefitPremiums()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeReport();

			// The date is taken once, when the report object is built, not when Run is called.
			lblDate.Text = System.DateTime.Now.ToShortDateString();
			TorvaTor.rptMatrix.InitReportHeaders(this, null, false);
		}

		/// <summary>
		/// Binds the table as the data source and then renders it. The report draws one detail band
		/// for each row, in the table's order.
		/// </summary>
		public void Run(System.Data.DataTable table)
		{
			DataSource = table;
			Run();
		}

		/// <summary>
		/// Runs each time the page footer is laid out, so PageNumber is the page being formatted;
		/// on page 3 the label reads "Page 3 of ".
		/// </summary>
		private void PageFooter_Format(object sender, System.EventArgs eArgs)
		{
			lblPage.Text = "Page " + PageNumber.ToString() + " of ";
		}

		/// <summary>
		/// Loads the layout from the resource named after the class, then binds each section by
		/// name and each control by its position within its section.
		/// </summary>
		public void InitializeReport()
		{
			this.LoadLayout(this.GetType(), "ZenlaBex.rptBenefitPremiums.rpx");
			this.ReportHeader = ((DataDynamics.ActiveReports.ReportHeader)(this.Sections["ReportHeader"]));
			this.PageHeader = ((DataDynamics.ActiveReports.PageHeader)(this.Sections["PageHeader"]));
			this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
			this.PageFooter = ((DataDynamics.ActiveReports.PageFooter)(this.Sections["PageFooter"]));
			this.ReportFooter = ((DataDynamics.ActiveReports.ReportFooter)(this.Sections["ReportFooter"]));
			// Controls are taken by index, so these indexes must match the control order in the
			// .rpx file; reordering controls there makes these casts throw or bind the wrong
			// control.
			this.lblTitle = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[0]));
			this.lblPremium = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[0]));
			this.Line1 = ((DataDynamics.ActiveReports.Line)(this.PageHeader.Controls[1]));
			this.Eligible5 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[2]));
			this.Eligible9 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[3]));
			this.Eligible10 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[4]));
			this.Label6 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[5]));
			this.Label7 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[6]));
			this.Label8 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[7]));
			this.Label9 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[8]));
			this.txtEnrollment = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[0]));
			this.txtBenefit = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[1]));
			this.txtProvider = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[2]));
			this.txtPlan = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[3]));
			this.txtCoverage = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[4]));
			this.txtEmployeePremium = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[5]));
			this.txtEmployerPremium = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[6]));
			this.TextBox1 = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[0]));
			this.lblPage = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[1]));
			this.lblDate = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[2]));
			// The footer handler is attached last, after lblPage is assigned, because the handler
			// writes to that label.
			this.PageFooter.Format += new System.EventHandler(this.PageFooter_Format);
		}

		#region ActiveReports Designer generated code
		private DataDynamics.ActiveReports.ReportHeader ReportHeader = null;
		private DataDynamics.ActiveReports.Label lblTitle = null;
		private DataDynamics.ActiveReports.PageHeader PageHeader = null;
		private DataDynamics.ActiveReports.Label lblPremium = null;
		private DataDynamics.ActiveReports.Line Line1 = null;
		private DataDynamics.ActiveReports.Label Eligible5 = null;
		private DataDynamics.ActiveReports.Label Eligible9 = null;
		private DataDynamics.ActiveReports.Label Eligible10 = null;
		private DataDynamics.ActiveReports.Label Label6 = null;
		private DataDynamics.ActiveReports.Label Label7 = null;
		private DataDynamics.ActiveReports.Label Label8 = null;
		private DataDynamics.ActiveReports.Label Label9 = null;
		private DataDynamics.ActiveReports.Detail Detail = null;
		private DataDynamics.ActiveReports.TextBox txtEnrollment = null;
		private DataDynamics.ActiveReports.TextBox txtBenefit = null;
		private DataDynamics.ActiveReports.TextBox txtProvider = null;
		private DataDynamics.ActiveReports.TextBox txtPlan = null;
		private DataDynamics.ActiveReports.TextBox txtCoverage = null;
		private DataDynamics.ActiveReports.TextBox txtEmployeePremium = null;
		private DataDynamics.ActiveReports.TextBox txtEmployerPremium = null;
		private DataDynamics.ActiveReports.PageFooter PageFooter = null;
		private DataDynamics.ActiveReports.TextBox TextBox1 = null;
		private DataDynamics.ActiveReports.Label lblPage = null;
		private DataDynamics.ActiveReports.Label lblDate = null;
		private DataDynamics.ActiveReports.ReportFooter ReportFooter = null;
		#endregion
	}
}
