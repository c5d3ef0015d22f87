/*
 * Prints a titled DataTable of equipment rows through an ActiveReports layout loaded from an
 * embedded .rpx. The purchase columns can be switched off before the run. The constructor loads
 * the layout and calls a shared header helper. Run(table, title, showPurchase) sets the title and
 * date, optionally hides the six purchase-related controls, binds the table and generates the
 * report. During generation the Detail handler rewrites each record's date and price text into
 * short display forms, and the footer handler restamps the current date on every page.
 */
using System;
using System.ComponentModel;

using DataDynamics.ActiveReports;

namespace ZenlaBex
{
	public class EquipmentsOutReport : DataDynamics.ActiveReports.ActiveReport
	{
		private DataDynamics.ActiveReports.ReportHeader ReportHeader = null;
		private Label lblTitle = null;
		private DataDynamics.ActiveReports.PageHeader PageHeader = null;
		private Label Label4 = null;
		private Label Label5 = null;
		private Label Label6 = null;
		private Label Label7 = null;
		private Label Label8 = null;
		private Label Label9 = null;
		private Label Label10 = null;
		private Label Label11 = null;
		private Label Label12 = null;
		private Label Label13 = null;
		private Label lblPurchaseDate = null;
		private Label lblPurchasePrice = null;
		private Line Line1 = null;
		private Label lblPurchase = null;
		private Line lnPurchase = null;
		private Label Label14 = null;
		private Line Line2 = null;
		private DataDynamics.ActiveReports.Detail Detail = null;
		private TextBox txtDescription = null;
		private TextBox txtManufacturer = null;
		private TextBox txtModel = null;
		private TextBox txtMake = null;
		private TextBox txtSerialNo = null;
		private TextBox txtServiceTag = null;
		private TextBox txtLastServiced = null;
		private TextBox txtEmployee = null;
		private TextBox txtCheckedOut = null;
		private TextBox txtDue = null;
		private TextBox txtPurchaseDate = null;
		private TextBox txtPurchasePrice = null;
		private DataDynamics.ActiveReports.PageFooter PageFooter = null;
		private Label lblDatebot = null;
		private TextBox txtPageNumber = null;
		private Label Label2 = null;
		private Label Label3 = null;
		private TextBox TextBox1 = null;
		private DataDynamics.ActiveReports.ReportFooter ReportFooter = null;
		
		public EquipmentsOutReport()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeReport();
			// Runs after InitializeReport so the report's fields are assigned. It passes null for
			// the label argument and true as the flag.
			TorvaTor.rptMatrix.InitReportHeaders(this, null, true);
		}

		/// <summary>
		/// Title and footer date are set before binding and running, so they are in place when the
		/// report is generated.
		/// </summary>
		public void Run(System.Data.DataTable table, string title, bool showPurchase)
		{
			this.lblTitle.Text = title;
			this.lblDatebot.Text = System.DateTime.Now.ToShortDateString();
			
			// Controls are only ever hidden here and never shown again, so when showPurchase is
			// true their visibility is whatever the layout gives them. Hiding covers both header
			// labels, both detail boxes, the purchase line and its caption.
			if (showPurchase == false)
			{
				this.lblPurchaseDate.Visible = false;
				this.lblPurchasePrice.Visible = false;
				this.txtPurchaseDate.Visible = false;
				this.txtPurchasePrice.Visible = false;
				this.lnPurchase.Visible = false;
				this.lblPurchase.Visible = false;
			}
			
			// DataSource must be assigned before Run, since Run reads the records from it.
			this.DataSource = table;
			this.Run();
		}

		/// <summary>
		/// Runs once per record after the bound values are placed in the text boxes and before the
		/// record is rendered. The handler reformats them in place. Empty text is skipped in every
		/// case.
		/// </summary>
		private void Detail_Format(Object sender, System.EventArgs eArgs)
		{
			//Format non standard controls
			if (this.txtPurchaseDate.Text != "")
			{
				// Parsing uses the current culture, and text that cannot be read as a date makes
				// DateTime.Parse throw, which aborts formatting of the record. The output keeps
				// only the date part in short-date form.
				this.txtPurchaseDate.Text = System.DateTime.Parse(this.txtPurchaseDate.Text).ToShortDateString();
			}
			
			if (this.txtCheckedOut.Text != "")
			{
				// The checked-out value is reduced to a short date in the same way and carries the
				// same parse requirement.
				this.txtCheckedOut.Text = System.DateTime.Parse(this.txtCheckedOut.Text).ToShortDateString();
			}
			
			//Display last services as short date
			if (this.txtLastServiced.Text != "")
			{
				// The last-serviced value gets the same treatment.
				this.txtLastServiced.Text = System.DateTime.Parse(this.txtLastServiced.Text).ToShortDateString();
			}
			
			if (this.txtDue.Text != "")
			{
				// The due value is converted the same way as the other dates.
				this.txtDue.Text = System.DateTime.Parse(this.txtDue.Text).ToShortDateString();
			}
			
			// The price is reformatted even when the purchase columns are hidden, so a non-numeric
			// price still throws here.
			if (this.txtPurchasePrice.Text != "")
			{
				// Fixes the price at two decimal places with no currency symbol: "1234.5" becomes
				// "1234.50" and "12" becomes "12.00". Text that Decimal.Parse cannot read throws.
				this.txtPurchasePrice.Text = Decimal.Parse(this.txtPurchasePrice.Text).ToString("0.00");
			}
		}
		
		private void PageFooter_Format(Object sender, System.EventArgs eArgs)
		{
			// Restamps the date on each page footer. This replaces the value Run set before
			// generation, so every page shows the date current when that page was formatted.
			this.lblDatebot.Text = System.DateTime.Now.ToShortDateString();
		}
		
		#region ActiveReports Designer generated code
		public void InitializeReport()
		{
			// Resolves sections and controls from the embedded .rpx. Loading must come first
			// because the lookups read from the loaded layout.
			this.LoadLayout(this.GetType(), "ZenlaBex.EquipmentsOutReport.rpx");
			this.ReportHeader = ((DataDynamics.ActiveReports.ReportHeader)(this.Sections["ReportHeader"]));
			this.PageHeader = ((DataDynamics.ActiveReports.PageHeader)(this.Sections["PageHeader"]));
			this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
			this.PageFooter = ((DataDynamics.ActiveReports.PageFooter)(this.Sections["PageFooter"]));
			this.ReportFooter = ((DataDynamics.ActiveReports.ReportFooter)(this.Sections["ReportFooter"]));
			// All controls are fetched by their index within their section. The purchase controls
			// that Run hides are PageHeader indexes 10, 11, 13 and 14 and Detail indexes 10 and
			// 11, so reordering the layout would hide or reformat the wrong controls.
			this.lblTitle = ((Label)(this.ReportHeader.Controls[0]));
			this.Label4 = ((Label)(this.PageHeader.Controls[0]));
			this.Label5 = ((Label)(this.PageHeader.Controls[1]));
			this.Label6 = ((Label)(this.PageHeader.Controls[2]));
			this.Label7 = ((Label)(this.PageHeader.Controls[3]));
			this.Label8 = ((Label)(this.PageHeader.Controls[4]));
			this.Label9 = ((Label)(this.PageHeader.Controls[5]));
			this.Label10 = ((Label)(this.PageHeader.Controls[6]));
			this.Label11 = ((Label)(this.PageHeader.Controls[7]));
			this.Label12 = ((Label)(this.PageHeader.Controls[8]));
			this.Label13 = ((Label)(this.PageHeader.Controls[9]));
			this.lblPurchaseDate = ((Label)(this.PageHeader.Controls[10]));
			this.lblPurchasePrice = ((Label)(this.PageHeader.Controls[11]));
			this.Line1 = ((Line)(this.PageHeader.Controls[12]));
			this.lblPurchase = ((Label)(this.PageHeader.Controls[13]));
			this.lnPurchase = ((Line)(this.PageHeader.Controls[14]));
			this.Label14 = ((Label)(this.PageHeader.Controls[15]));
			this.Line2 = ((Line)(this.PageHeader.Controls[16]));
			this.txtDescription = ((TextBox)(this.Detail.Controls[0]));
			this.txtManufacturer = ((TextBox)(this.Detail.Controls[1]));
			this.txtModel = ((TextBox)(this.Detail.Controls[2]));
			this.txtMake = ((TextBox)(this.Detail.Controls[3]));
			this.txtSerialNo = ((TextBox)(this.Detail.Controls[4]));
			this.txtServiceTag = ((TextBox)(this.Detail.Controls[5]));
			this.txtLastServiced = ((TextBox)(this.Detail.Controls[6]));
			this.txtEmployee = ((TextBox)(this.Detail.Controls[7]));
			this.txtCheckedOut = ((TextBox)(this.Detail.Controls[8]));
			this.txtDue = ((TextBox)(this.Detail.Controls[9]));
			this.txtPurchaseDate = ((TextBox)(this.Detail.Controls[10]));
			this.txtPurchasePrice = ((TextBox)(this.Detail.Controls[11]));
			this.lblDatebot = ((Label)(this.PageFooter.Controls[0]));
			this.txtPageNumber = ((TextBox)(this.PageFooter.Controls[1]));
			this.Label2 = ((Label)(this.PageFooter.Controls[2]));
			this.Label3 = ((Label)(this.PageFooter.Controls[3]));
			this.TextBox1 = ((TextBox)(this.PageFooter.Controls[4]));
			((DataDynamics.ActiveReports.Section)(this.Detail)).Format += new System.EventHandler(this.Detail_Format);
			((DataDynamics.ActiveReports.Section)(this.PageFooter)).Format += new System.EventHandler(this.PageFooter_Format);
		}
		#endregion
	}
}
