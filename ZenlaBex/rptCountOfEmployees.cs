/*
 * Defines an ActiveReports report that loads its layout from an embedded .rpx resource and prints
 * whatever DataTable the caller passes to Run. The constructor loads the layout, binds the section
 * and control fields by their position, and then hands the report and its page-footer date label
 * to rptMatrix.InitReportHeaders. Run sets the data source and starts the report, and the page
 * footer's Format handler writes the page-number prefix on every page.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using DataDynamics.ActiveReports;
using Label = DataDynamics.ActiveReports.Label;
using TextBox = DataDynamics.ActiveReports.TextBox;
using DataDynamics.ActiveReports.Document;
using QuaroTo;
using WellaRia;
using WelleFen;
using TorvaTor;
using GalneTec;
namespace ZenlaBex
{
	public class rptCountOfEmployees : ActiveReport
	{
		public rptCountOfEmployees()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeReport();
			// This runs after InitializeReport because lblDatebot is only assigned there; called
			// any earlier, it would receive null.
			rptMatrix.InitReportHeaders(this, lblDatebot, false);
		}

		/// <summary>
		/// The table must be assigned before the inherited parameterless Run is called, because
		/// that call processes whatever DataSource holds at that moment.
		/// </summary>
		public void Run(DataTable table)
		{
			DataSource = table;
			this.Run();
		}
		
		#region ActiveReports Designer generated code
        private PageHeader PageHeader = null;
        private Label lblReportHeader = null;
        private GroupHeader GroupHeader1 = null;
        private TextBox TextBox3 = null;
        private Line Line1 = null;
        private Detail Detail = null;
        private TextBox txtName = null;
        private TextBox txtCount = null;
        private GroupFooter GroupFooter1 = null;
        private TextBox TextBox2 = null;
        private Label Label1 = null;
        private PageFooter PageFooter = null;
        private Label lblDatebot = null;
        private TextBox TextBox1 = null;
        private Label lblPage = null;
        private void PageFooter_Format(object sender, EventArgs eArgs)
        {
            // For page 3 this yields "Page 3 of "; no page total is appended here.
            this.lblPage.Text = "Page " + this.PageNumber.ToString() + " of ";
        }

        public void InitializeReport()
        {
            // The resource name ends in 2, unlike the class name. Every control below is fetched
            // by its index within a section, so reordering controls in that .rpx changes which
            // control each field receives or makes a cast throw.
            this.LoadLayout(this.GetType(), "ZenlaBex.rptCountOfEmployees2.rpx");
            this.PageHeader = ((DataDynamics.ActiveReports.PageHeader)(this.Sections["PageHeader"]));
            this.GroupHeader1 = ((DataDynamics.ActiveReports.GroupHeader)(this.Sections["GroupHeader1"]));
            this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
            this.GroupFooter1 = ((DataDynamics.ActiveReports.GroupFooter)(this.Sections["GroupFooter1"]));
            this.PageFooter = ((DataDynamics.ActiveReports.PageFooter)(this.Sections["PageFooter"]));
            this.lblReportHeader = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[0]));
            this.TextBox3 = ((DataDynamics.ActiveReports.TextBox)(this.GroupHeader1.Controls[0]));
            this.Line1 = ((DataDynamics.ActiveReports.Line)(this.GroupHeader1.Controls[1]));
            this.txtName = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[0]));
            this.txtCount = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[1]));
            this.TextBox2 = ((DataDynamics.ActiveReports.TextBox)(this.GroupFooter1.Controls[0]));
            this.Label1 = ((DataDynamics.ActiveReports.Label)(this.GroupFooter1.Controls[1]));
            this.lblDatebot = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[0]));
            this.TextBox1 = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[1]));
            this.lblPage = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[2]));
            this.PageFooter.Format += new System.EventHandler(this.PageFooter_Format);
        }

		#endregion
	}
}
