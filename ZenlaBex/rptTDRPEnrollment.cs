/*
 * Prints an enrollment listing from a DataTable under a caller-supplied title, using the layout in
 * the embedded resource ZenlaBex.rptTDRPEnrollment.rpx. The constructor loads the layout and
 * passes the report and its footer date label to the shared TorvaTor.rptMatrix.InitReportHeaders
 * setup. Run sets the title, binds the table and renders it. No section format events are hooked
 * in this class, so nothing here changes per page or per row.
 */
namespace ZenlaBex
{
	public class rptTDRPEnrollment : DataDynamics.ActiveReports.ActiveReport
	{

		public rptTDRPEnrollment()
		{
			// InitializeReport must run before InitReportHeaders, because lblDatebot is null until
			// it is assigned from the page footer's controls.
			InitializeReport();
            TorvaTor.rptMatrix.InitReportHeaders(this, lblDatebot, false);
		}
		/// <summary>
		/// The title and table must both be set before the parameterless base Run is called. The
		/// Detail section then prints once per row of the table.
		/// </summary>
		public void Run(System.Data.DataTable table,
			string title)
		{
			// The title goes into the report header section, which prints once at the start of the
			// report rather than on every page.
			lblReportHeader.Text = title;
			this.DataSource = table;
			this.Run();
		}

        private DataDynamics.ActiveReports.ReportHeader ReportHeader = null;
        private DataDynamics.ActiveReports.Label lblReportHeader = null;
        private DataDynamics.ActiveReports.PageHeader PageHeader = null;
        private DataDynamics.ActiveReports.Line Line1 = null;
        private DataDynamics.ActiveReports.Label lblPremium = null;
        private DataDynamics.ActiveReports.Label Eligible4 = null;
        private DataDynamics.ActiveReports.Label Eligible9 = null;
        private DataDynamics.ActiveReports.Label Eligible10 = null;
        private DataDynamics.ActiveReports.Label Label6 = null;
        private DataDynamics.ActiveReports.Label Label7 = null;
        private DataDynamics.ActiveReports.Detail Detail = null;
        private DataDynamics.ActiveReports.TextBox txtEmployee = null;
        private DataDynamics.ActiveReports.TextBox txtEnrollment = null;
        private DataDynamics.ActiveReports.TextBox txtEmployeeContribution = null;
        private DataDynamics.ActiveReports.TextBox txtEmployerContribution = null;
        private DataDynamics.ActiveReports.TextBox txtNote = null;
        private DataDynamics.ActiveReports.PageFooter PageFooter = null;
        private DataDynamics.ActiveReports.Label lblDatebot = null;
        private DataDynamics.ActiveReports.TextBox txtPageNumber = null;
        private DataDynamics.ActiveReports.Label Label3 = null;
        private DataDynamics.ActiveReports.Label Label4 = null;
        private DataDynamics.ActiveReports.TextBox TextBox1 = null;
        private DataDynamics.ActiveReports.ReportFooter ReportFooter = null;
        #region ActiveReports Designer generated code

        /// <summary>
        /// Every control field is taken by its position in its section's Controls collection, so
        /// the .rpx layout must keep this order. Reordering or inserting a control there makes a
        /// cast throw InvalidCastException or ties a field to the wrong control.
        /// </summary>
        public void InitializeReport() 
        {
            // The resource name has to match the embedded .rpx exactly, or the layout cannot be
            // loaded and none of the section lookups below will work.
            this.LoadLayout(this.GetType(), "ZenlaBex.rptTDRPEnrollment.rpx");
            this.ReportHeader = ((DataDynamics.ActiveReports.ReportHeader)(this.Sections["ReportHeader"]));
            this.PageHeader = ((DataDynamics.ActiveReports.PageHeader)(this.Sections["PageHeader"]));
            this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
            this.PageFooter = ((DataDynamics.ActiveReports.PageFooter)(this.Sections["PageFooter"]));
            this.ReportFooter = ((DataDynamics.ActiveReports.ReportFooter)(this.Sections["ReportFooter"]));
            this.lblReportHeader = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[0]));
            this.Line1 = ((DataDynamics.ActiveReports.Line)(this.PageHeader.Controls[0]));
            this.lblPremium = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[1]));
            this.Eligible4 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[2]));
            this.Eligible9 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[3]));
            this.Eligible10 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[4]));
            this.Label6 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[5]));
            this.Label7 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[6]));
            this.txtEmployee = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[0]));
            this.txtEnrollment = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[1]));
            this.txtEmployeeContribution = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[2]));
            this.txtEmployerContribution = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[3]));
            this.txtNote = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[4]));
            this.lblDatebot = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[0]));
            this.txtPageNumber = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[1]));
            this.Label3 = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[2]));
            this.Label4 = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[3]));
            this.TextBox1 = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[4]));
        }

        #endregion
	}
}
