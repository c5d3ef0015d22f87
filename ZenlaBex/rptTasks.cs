/*
 * Prints a task list from a DataView under a caller-supplied heading, using the layout in the
 * embedded resource ZenlaBex.rptTasks.rpx. The constructor loads the layout and runs the shared
 * TorvaTor.rptMatrix.InitReportHeaders setup with true as its third argument. It then gives the
 * due, created and completed boxes one short date format and puts the current date into the
 * footer. Run sets the heading, binds the view and renders it, and each page footer shows its own
 * page number.
 */
using System;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;

using System.Data;
using WelleFen;

namespace ZenlaBex
{
	public class rptTasks : DataDynamics.ActiveReports.ActiveReport 
	{

		public rptTasks()
		{
			// This call must come before the lines below, because the text box and label fields
			// stay null until InitializeReport assigns them.
			InitializeReport();
			TorvaTor.rptMatrix.InitReportHeaders(this, null, true);
            // All three task dates share this one format string, so they print alike.
            string theShortDateFormat = WelleFen.NullableDate.GetShortDateYYFormatString();
            this.txtDue.OutputFormat = theShortDateFormat;
            this.txtCreated.OutputFormat = theShortDateFormat;
            this.txtCompleted.OutputFormat = theShortDateFormat;
            // DateTime.Now is read when the report object is built, so the footer shows that day,
            // not the day it renders.
            this.lblDatebot.Text = System.DateTime.Now.ToShortDateString();
		}
        /// <summary>
        /// Rebuilds the page text each time the footer is formatted; on the second page it reads
        /// "Page 2 of ".
        /// </summary>
        private void PageFooter_Format(object sender, System.EventArgs eArgs)
        {
            lblPageNo.Text = "Page " + this.PageNumber.ToString() + " of ";
        }
        /// <summary>
        /// Because the source is a DataView, rows print in the view's current sort order and only
        /// those passing its row filter appear. The caller has to set both before calling Run.
        /// </summary>
        public void Run(System.Data.DataView tasks, string tHeader)
        {

            // This report has no report header section and lblReportHeader sits in the page
            // header, so the heading set here repeats on every page.
            lblReportHeader.Text = tHeader;
            this.DataSource = tasks;
            this.Run();
        }

        #region ActiveReports Designer generated code

        private DataDynamics.ActiveReports.PageHeader PageHeader = null;
        private DataDynamics.ActiveReports.Label lblReportHeader = null;
        private DataDynamics.ActiveReports.Label Label1 = null;
        private DataDynamics.ActiveReports.Label Label2 = null;
        private DataDynamics.ActiveReports.Label Label5 = null;
        private DataDynamics.ActiveReports.Label Label6 = null;
        private DataDynamics.ActiveReports.Label Label7 = null;
        private DataDynamics.ActiveReports.Label Label8 = null;
        private DataDynamics.ActiveReports.Label Label9 = null;
        private DataDynamics.ActiveReports.Line Line1 = null;
        private DataDynamics.ActiveReports.Detail Detail = null;
        private DataDynamics.ActiveReports.TextBox TextBox1 = null;
        private DataDynamics.ActiveReports.TextBox txtDue = null;
        private DataDynamics.ActiveReports.TextBox TextBox3 = null;
        private DataDynamics.ActiveReports.TextBox TextBox4 = null;
        private DataDynamics.ActiveReports.TextBox txtCompleted = null;
        private DataDynamics.ActiveReports.TextBox TextBox6 = null;
        private DataDynamics.ActiveReports.TextBox txtCreated = null;
        private DataDynamics.ActiveReports.PageFooter PageFooter = null;
        private DataDynamics.ActiveReports.Label lblDatebot = null;
        private DataDynamics.ActiveReports.Label lblPageNo = null;
        private DataDynamics.ActiveReports.TextBox TextBox2 = null;
        /// <summary>
        /// Controls are taken by index from each section's Controls collection, so the .rpx layout
        /// must keep this order or a cast throws InvalidCastException.
        /// </summary>
        public void InitializeReport() 
        {
            this.LoadLayout(this.GetType(), "ZenlaBex.rptTasks.rpx");
            this.PageHeader = ((DataDynamics.ActiveReports.PageHeader)(this.Sections["PageHeader"]));
            this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
            this.PageFooter = ((DataDynamics.ActiveReports.PageFooter)(this.Sections["PageFooter"]));
            this.lblReportHeader = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[0]));
            this.Label1 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[1]));
            this.Label2 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[2]));
            this.Label5 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[3]));
            this.Label6 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[4]));
            this.Label7 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[5]));
            this.Label8 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[6]));
            this.Label9 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[7]));
            this.Line1 = ((DataDynamics.ActiveReports.Line)(this.PageHeader.Controls[8]));
            this.TextBox1 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[0]));
            this.txtDue = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[1]));
            this.TextBox3 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[2]));
            this.TextBox4 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[3]));
            this.txtCompleted = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[4]));
            this.TextBox6 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[5]));
            this.txtCreated = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[6]));
            this.lblDatebot = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[0]));
            this.lblPageNo = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[1]));
            this.TextBox2 = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[2]));
            // Without this hook, lblPageNo keeps its layout text on every page.
            this.PageFooter.Format += new System.EventHandler(this.PageFooter_Format);
        }

        #endregion

	}

}
