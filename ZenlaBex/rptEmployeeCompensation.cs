/*
 * Builds a pay-change history report from a table the caller supplies. The constructor loads the
 * rpx layout, binds each section and control field to its slot in that layout, sets up the shared
 * page headers, and gives the start and stop date boxes one date format. Run then fills the
 * heading labels, sorts the table through its DefaultView and binds that view, so rows print in
 * the sorted order. Every control field stays null until InitializeReport has run, so no other
 * member can touch a control before the constructor calls it.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using DataDynamics.ActiveReports;
using CheckBox = DataDynamics.ActiveReports.CheckBox;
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
	/// <summary>
	/// Pay-change history report with base pay shown in the currency named in its heading.
	/// </summary>
	public class rptEmployeeCompensation : ActiveReport
	{
        
		/// <summary>
		/// InitializeReport must come first because the lines after it use lblDatebot, txtStartDate
		/// and txtStopDate, which are null until the layout is loaded and bound.
		/// </summary>
		public rptEmployeeCompensation()
		{
			
			InitializeReport();
			// The page-footer date label goes to the shared header setup with true, while the
			// other reports here pass false.
			rptMatrix.InitReportHeaders(this, lblDatebot, true);
			
            // Start and stop dates share one short two-digit-year format.
            string sDateFormat=NullableDate.GetShortDateYYFormatString();
			// OutputFormat only changes how the bound value is shown; the value in the table is
			// not changed.
			txtStartDate.OutputFormat=sDateFormat;
			txtStopDate.OutputFormat=sDateFormat;
		
		}
	    
	    /// <summary>
	    /// Sort is a DataView sort expression and must name columns in the table, or setting it
	    /// throws; currency is used only in the heading text.
	    /// </summary>
	    public void Run(DataTable table, string sort, string currency, string subtitle)
        {
            // set hadings
            lblBasePay.Text="Base Pay (" + currency + ")";
            // Set before running so the header shows these values on its first render.
            lblSubtitle.Text=subtitle;
            
            // sort
            
            table.DefaultView.Sort=sort;
            
            //build report
            
            DataSource=table.DefaultView;
            
            // This is the engine's parameterless Run, because this class's own Run takes
            // arguments. The report renders from the sorted DataView set just above.
            base.Run();
        }
       
		#region ActiveReports Designer generated code
        /// <summary>
        /// Each of these fields is assigned in InitializeReport from the loaded layout. Until then
        /// each field is null.
        /// </summary>
        private ReportHeader ReportHeader = null;
        private Label lblBasePay = null;
        private Label lblStartDate = null;
        private Label Label1 = null;
        private Label Label3 = null;
        private Label Label4 = null;
        private Label Label5 = null;
        private Label Label6 = null;
        private Label Label7 = null;
        private Label Label8 = null;
        private Label Label9 = null;
        private Label Label10 = null;
        private Label lblReportHeader = null;
        /// <summary>
        /// lblSubtitle is a TextBox despite its prefix, and the cast at its index matches that
        /// type.
        /// </summary>
        private TextBox lblSubtitle = null;
        private Line Line2 = null;
        private PageHeader PageHeader = null;
        private Detail Detail = null;
        private TextBox txtAnnualized = null;
        private TextBox txtStartDate = null;
        private TextBox txtStopDate = null;
        private TextBox txtReasonChange = null;
        private TextBox Note1 = null;
        private TextBox Stop1 = null;
        private CheckBox CheckBox1 = null;
        private CheckBox CheckBox2 = null;
        private TextBox TextBox1 = null;
        private PageFooter PageFooter = null;
        private TextBox TextBox2 = null;
        private Label lblPage = null;
        private Label lblDatebot = null;
        /// <summary>
        /// ReportFooter is bound from the layout, but nothing in this class sets anything on it.
        /// </summary>
        private ReportFooter ReportFooter = null;
        /// <summary>
        /// Sets only the "Page N of " prefix, but InitializeReport never attaches this handler, so
        /// the label keeps its layout text.
        /// </summary>
        private void GroupFooter1_Format(object sender, System.EventArgs eArgs)
        {
            // On page 3, for example, the label reads "Page 3 of ".
            this.lblPage.Text = "Page " + this.PageNumber.ToString() + " of ";

        }

        /// <summary>
        /// The constructor calls this method. It loads the embedded rpx named below before any
        /// section or control lookup.
        /// </summary>
        public void InitializeReport()
        {
            // Controls are cast by index from the layout, so the rpx control order must stay as
            // listed here.
            this.LoadLayout(this.GetType(), "ZenlaBex.rptEmployeeCompensation.rpx");
            // Sections are fetched by name, so each string must match a section name in the rpx.
            // This layout is looked up without group sections.
            this.ReportHeader = ((DataDynamics.ActiveReports.ReportHeader)(this.Sections["ReportHeader"]));
            this.PageHeader = ((DataDynamics.ActiveReports.PageHeader)(this.Sections["PageHeader"]));
            this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
            this.PageFooter = ((DataDynamics.ActiveReports.PageFooter)(this.Sections["PageFooter"]));
            this.ReportFooter = ((DataDynamics.ActiveReports.ReportFooter)(this.Sections["ReportFooter"]));
            // The report header's controls are indexed 0 to 13. The title, subtitle and rule are
            // the last three.
            this.lblBasePay = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[0]));
            this.lblStartDate = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[1]));
            this.Label1 = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[2]));
            this.Label3 = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[3]));
            this.Label4 = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[4]));
            this.Label5 = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[5]));
            this.Label6 = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[6]));
            this.Label7 = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[7]));
            this.Label8 = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[8]));
            this.Label9 = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[9]));
            this.Label10 = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[10]));
            this.lblReportHeader = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[11]));
            this.lblSubtitle = ((DataDynamics.ActiveReports.TextBox)(this.ReportHeader.Controls[12]));
            this.Line2 = ((DataDynamics.ActiveReports.Line)(this.ReportHeader.Controls[13]));
            // The detail section's nine controls are indexed 0 to 8. The date boxes at 1 and 2 are
            // the ones the constructor formats.
            this.txtAnnualized = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[0]));
            this.txtStartDate = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[1]));
            this.txtStopDate = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[2]));
            this.txtReasonChange = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[3]));
            this.Note1 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[4]));
            this.Stop1 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[5]));
            this.CheckBox1 = ((DataDynamics.ActiveReports.CheckBox)(this.Detail.Controls[6]));
            this.CheckBox2 = ((DataDynamics.ActiveReports.CheckBox)(this.Detail.Controls[7]));
            this.TextBox1 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[8]));
            // The page footer order differs from the other reports here: text box first, then the
            // page label, then the date label. Index 2 is the label handed to InitReportHeaders.
            this.TextBox2 = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[0]));
            this.lblPage = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[1]));
            this.lblDatebot = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[2]));
        }
		
		#endregion
	}
}
