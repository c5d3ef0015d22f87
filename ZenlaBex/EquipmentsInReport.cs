/*
 * Prints rows of a DataTable through an ActiveReports layout loaded from an embedded .rpx
 * resource. The constructor loads the layout through InitializeReport, which maps sections and
 * controls to fields and attaches a page-footer handler. Callers use Run(table), which binds the
 * table and starts generation. While pages are built, the footer handler writes the current date
 * into the footer label. Detail values are not reformatted in code; they appear as the layout
 * binds them.
 */
using System;
using System.ComponentModel;

using DataDynamics.ActiveReports;

namespace ZenlaBex
{
	public class EquipmentsInReport : DataDynamics.ActiveReports.ActiveReport
	{
		private DataDynamics.ActiveReports.ReportHeader ReportHeader = null;
		private Label Label1 = null;
		private DataDynamics.ActiveReports.PageHeader PageHeader = null;
		private Line Line1 = null;
		private Label Label12 = null;
		private Label Label11 = null;
		private Label Label13 = null;
		private Line lnPurchase = null;
		private Label Label4 = null;
		private Label Label5 = null;
		private Label Label6 = null;
		private Label Label7 = null;
		private Label Label8 = null;
		private Label Label9 = null;
		private DataDynamics.ActiveReports.Detail Detail = null;
		private TextBox txtPurchaseDate = null;
		private TextBox txtPurchasePrice = null;
		private TextBox txtDescription = null;
		private TextBox txtManufacturer = null;
		private TextBox txtModel = null;
		private TextBox txtMake = null;
		private TextBox txtSerialNo = null;
		private TextBox txtServiceTag = null;
		private DataDynamics.ActiveReports.PageFooter PageFooter = null;
		private Label lblDatebot = null;
		private TextBox txtPageNumber = null;
		private Label Label2 = null;
		private Label Label3 = null;
		private TextBox TextBox1 = null;
		private DataDynamics.ActiveReports.ReportFooter ReportFooter = null;
		
		public EquipmentsInReport()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeReport();
		}

		/// <summary>
		/// Sets the table as the data source before calling the inherited Run, since Run reads its
		/// records from DataSource while it generates the report. Reversing the two lines would run
		/// the report without this table.
		/// </summary>
		public void Run(System.Data.DataTable table)
		{
			this.DataSource = table;
			this.Run();
		}

		
		private void PageFooter_Format(Object sender, System.EventArgs eArgs)
		{
			// The date is read again for each page footer as it is formatted, so a run that spans
			// midnight can print two different dates on its pages.
			this.lblDatebot.Text = System.DateTime.Now.ToShortDateString();
		}
		
		#region ActiveReports Designer generated code
		/// <summary>
		/// Loads the layout and then resolves every field from it. It has to run before any field
		/// is used, which is why the constructor calls it first.
		/// </summary>
		public void InitializeReport()
		{
			// The resource name must match the embedded .rpx, and loading must precede the
			// Sections lookups below because those come from the loaded layout.
			this.LoadLayout(this.GetType(), "ZenlaBex.EquipmentsInReport.rpx");
			this.ReportHeader = ((DataDynamics.ActiveReports.ReportHeader)(this.Sections["ReportHeader"]));
			this.PageHeader = ((DataDynamics.ActiveReports.PageHeader)(this.Sections["PageHeader"]));
			this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
			this.PageFooter = ((DataDynamics.ActiveReports.PageFooter)(this.Sections["PageFooter"]));
			this.ReportFooter = ((DataDynamics.ActiveReports.ReportFooter)(this.Sections["ReportFooter"]));
			// Controls are taken by index within their section, so these casts rely on the exact
			// control order in the .rpx. Inserting or reordering a control in the designer shifts
			// every later index and breaks the casts.
			this.Label1 = ((Label)(this.ReportHeader.Controls[0]));
			this.Line1 = ((Line)(this.PageHeader.Controls[0]));
			this.Label12 = ((Label)(this.PageHeader.Controls[1]));
			this.Label11 = ((Label)(this.PageHeader.Controls[2]));
			this.Label13 = ((Label)(this.PageHeader.Controls[3]));
			this.lnPurchase = ((Line)(this.PageHeader.Controls[4]));
			this.Label4 = ((Label)(this.PageHeader.Controls[5]));
			this.Label5 = ((Label)(this.PageHeader.Controls[6]));
			this.Label6 = ((Label)(this.PageHeader.Controls[7]));
			this.Label7 = ((Label)(this.PageHeader.Controls[8]));
			this.Label8 = ((Label)(this.PageHeader.Controls[9]));
			this.Label9 = ((Label)(this.PageHeader.Controls[10]));
			// Detail controls 0 to 7 are bound in this order. txtPurchaseDate and txtPurchasePrice
			// sit at indexes 0 and 1 here.
			this.txtPurchaseDate = ((TextBox)(this.Detail.Controls[0]));
			this.txtPurchasePrice = ((TextBox)(this.Detail.Controls[1]));
			this.txtDescription = ((TextBox)(this.Detail.Controls[2]));
			this.txtManufacturer = ((TextBox)(this.Detail.Controls[3]));
			this.txtModel = ((TextBox)(this.Detail.Controls[4]));
			this.txtMake = ((TextBox)(this.Detail.Controls[5]));
			this.txtSerialNo = ((TextBox)(this.Detail.Controls[6]));
			this.txtServiceTag = ((TextBox)(this.Detail.Controls[7]));
			this.lblDatebot = ((Label)(this.PageFooter.Controls[0]));
			this.txtPageNumber = ((TextBox)(this.PageFooter.Controls[1]));
			this.Label2 = ((Label)(this.PageFooter.Controls[2]));
			this.Label3 = ((Label)(this.PageFooter.Controls[3]));
			this.TextBox1 = ((TextBox)(this.PageFooter.Controls[4]));
			((DataDynamics.ActiveReports.Section)(this.PageFooter)).Format += new System.EventHandler(this.PageFooter_Format);
		}
		#endregion
	}
}
