/*
 * Prints a table's rows under a title supplied by the caller, with a "Page N of" footer on every
 * page. The constructor loads the layout, fetches its controls by index and passes the report and
 * its footer date label to rptMatrix.InitReportHeaders. Run then binds the table and generates the
 * report. Rows come straight from the bound DataSource, because this class wires no FetchData
 * handler.
 */
using System;
using System.Data;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;
using WelleFen;

namespace ZenlaBex
{
    public class rptLeaveCountIncidents : DataDynamics.ActiveReports.ActiveReport
	{
        /// <summary>
        /// InitializeReport fills these fields from the layout's sections in control order; they
        /// stay null until then.
        /// </summary>
        private DataDynamics.ActiveReports.PageHeader PageHeader = null;
        private DataDynamics.ActiveReports.Label lblReportHeader = null;
        private DataDynamics.ActiveReports.Label Label1 = null;
        private DataDynamics.ActiveReports.Label Label2 = null;
        private DataDynamics.ActiveReports.Label Label3 = null;
        private DataDynamics.ActiveReports.Label Label4 = null;
        private DataDynamics.ActiveReports.Label Label5 = null;
        private DataDynamics.ActiveReports.Label Label6 = null;
        private DataDynamics.ActiveReports.Label Label7 = null;
        private DataDynamics.ActiveReports.Label Label8 = null;
        private DataDynamics.ActiveReports.Label Label9 = null;
        private DataDynamics.ActiveReports.Label Label10 = null;
        private DataDynamics.ActiveReports.Label Label11 = null;
        private DataDynamics.ActiveReports.Label Label12 = null;
        private DataDynamics.ActiveReports.Detail Detail = null;
        /// <summary>
        /// TextBox1 and Jan1 through Jan12 are Detail.Controls[0] to [12]. Nothing in this class
        /// sets their data fields or text, so what they show is fixed by the layout.
        /// </summary>
        private DataDynamics.ActiveReports.TextBox TextBox1 = null;
        private DataDynamics.ActiveReports.TextBox Jan1 = null;
        private DataDynamics.ActiveReports.TextBox Jan2 = null;
        private DataDynamics.ActiveReports.TextBox Jan3 = null;
        private DataDynamics.ActiveReports.TextBox Jan4 = null;
        private DataDynamics.ActiveReports.TextBox Jan5 = null;
        private DataDynamics.ActiveReports.TextBox Jan6 = null;
        private DataDynamics.ActiveReports.TextBox Jan7 = null;
        private DataDynamics.ActiveReports.TextBox Jan8 = null;
        private DataDynamics.ActiveReports.TextBox Jan9 = null;
        private DataDynamics.ActiveReports.TextBox Jan10 = null;
        private DataDynamics.ActiveReports.TextBox Jan11 = null;
        private DataDynamics.ActiveReports.TextBox Jan12 = null;
        private DataDynamics.ActiveReports.PageFooter PageFooter = null;
        private DataDynamics.ActiveReports.TextBox TextBox2 = null;
        private DataDynamics.ActiveReports.Label lblPage = null;
        private DataDynamics.ActiveReports.Label lblDatebot = null;

		public rptLeaveCountIncidents()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeReport();
            // This runs after InitializeReport because it receives lblDatebot, which is assigned
            // only there. The third argument here is true, while rptLeaveForEmployee passes false.
            TorvaTor.rptMatrix.InitReportHeaders(this, this.lblDatebot, true);
        }


        /// <summary>
        /// The title and data source must be set before the inner Run call, because that call
        /// produces the pages. this.Run() with no arguments binds to the inherited parameterless
        /// overload, not back to this method, because the argument counts differ.
        /// </summary>
        public void Run( DataTable table, string title )
        {
            lblReportHeader.Text = title;
            this.DataSource = table;
            this.Run();
        }

        #region ActiveReport Designer generated code



        /// <summary>
        /// PageNumber is the page being laid out, so the footers read "Page 1 of ", "Page 2 of "
        /// and so on; this handler writes nothing after "of".
        /// </summary>
        private void PageFooter_Format(object sender, System.EventArgs eArgs)
        {
            this.lblPage.Text = "Page " + this.PageNumber.ToString() + " of ";
        }
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        public void InitializeReport()
        {
            // Controls are taken by position from the loaded layout. If the layout's control order
            // changes, these fields would attach to the wrong controls, or the casts would fail.
            this.LoadLayout(this.GetType(), "ZenlaBex.rptLeaveCountIncidents.rpx");
            this.PageHeader = ((DataDynamics.ActiveReports.PageHeader)(this.Sections["PageHeader"]));
            this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
            this.PageFooter = ((DataDynamics.ActiveReports.PageFooter)(this.Sections["PageFooter"]));
            this.lblReportHeader = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[0]));
            this.Label1 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[1]));
            this.Label2 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[2]));
            this.Label3 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[3]));
            this.Label4 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[4]));
            this.Label5 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[5]));
            this.Label6 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[6]));
            this.Label7 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[7]));
            this.Label8 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[8]));
            this.Label9 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[9]));
            this.Label10 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[10]));
            this.Label11 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[11]));
            this.Label12 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[12]));
            this.TextBox1 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[0]));
            this.Jan1 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[1]));
            this.Jan2 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[2]));
            this.Jan3 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[3]));
            this.Jan4 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[4]));
            this.Jan5 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[5]));
            this.Jan6 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[6]));
            this.Jan7 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[7]));
            this.Jan8 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[8]));
            this.Jan9 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[9]));
            this.Jan10 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[10]));
            this.Jan11 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[11]));
            this.Jan12 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[12]));
            this.TextBox2 = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[0]));
            this.lblPage = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[1]));
            this.lblDatebot = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[2]));
            ((DataDynamics.ActiveReports.Section)(this.PageFooter)).Format += new System.EventHandler(this.PageFooter_Format);
        }

        #endregion
    }
}
