/*
 * Collects a payroll date and an employee filter, builds a timecard summary report for the payroll
 * period that contains that date, and shows it in a report viewer. The caller passes a closed
 * connection and a currency to ShowDialog, and the currency is kept for the report. OpenReport
 * opens the inherited connection only for the lookups and closes it in a finally block. An empty
 * result shows a notice and leaves the dialog open. Otherwise the dialog closes and the viewer
 * opens under the owner's MDI parent.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using WellaRia;
using SelriVel;

namespace ZenlaBex
{
	/// <summary>
	/// Summary description for frmFilterAdvancedTCSummary.
	/// </summary>
    public class frmFilterAdvancedTCSummary : ZenlaBex.frmFilterAdvanced
    {
        private System.Windows.Forms.DateTimePicker dtpDate;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Currency handed to TCSummary.Run. Only the three-argument ShowDialog sets it, so it
        /// stays null if the inherited two-argument overload is called directly.
        /// </summary>
        private string m_tCurrency;

        public frmFilterAdvancedTCSummary()
        {
            //
            // Required for Windows Form Designer support
            //
            this.InitializeComponent();

        }

        /// <summary>
        /// The currency has to be stored before the inherited ShowDialog call, because OpenReport
        /// reads it.
        /// </summary>
        public void ShowDialog(IWin32Window owner, SqlConnection closedConnection,
            string currency)
        {
            m_tCurrency = currency;
            this.ShowDialog(owner, closedConnection);
        }

        /// <summary>
        /// Overrides the base dialog's report step. The three database steps below share one open
        /// connection.
        /// </summary>
        protected override void OpenReport()
        {
            // open the database connection
            m_oConnection.Open();
            DataTable oTimecards;
            DateTime dMin, dMax;
            int nBatch;
            IDataReader oReader;
            // The picked date gives the period bounds dMin and dMax. The filter control turns its
            // selection into a batch number, and that batch plus the period select the timecards.
            // The reader is copied into a DataTable so the data is still usable after the
            // connection closes.
            try
            {
                // determine the pay period for the requested date
                Company.GetPayrollPeriod(m_oConnection, dtpDate.Value, out dMin, out dMax);
                // get the filter batch
                nBatch = this.ctlFilter.Batch(m_oConnection);
                // get the timecard data for the filters
                oReader = EmployeeTimes.SummarizeAsDataReader(m_oConnection,
                    nBatch, dMin, dMax);
                // put the data into a datatable
                oTimecards = Data.ConvertDataReaderToDataTable(oReader);
            }
            finally
            {
                // This runs even if a lookup throws, so the connection is not left open; the
                // exception still reaches the caller.
                m_oConnection.Close();
            }

            // if there are no recods to display
            if (oTimecards.Rows.Count == 0)
            {
                // With no rows, the user is told and the method returns without closing, so the
                // filters can be changed and tried again.
                StandardMsgs.Inform(this, "Nothing matched your criteria.",
                    "Empty Report");
                return;
            }
            // get the report
            TCSummary oReport = new TCSummary();
            // Run gets the stored currency and the same period bounds that selected the timecards.
            oReport.Run(oTimecards, m_tCurrency, dMin, dMax);

            // The MDI parent is found through Owner while this dialog is still open.
            Form oParent = WindowUtilities.GetMDIParent((Form) this.Owner);

            // open the report viewer
            frmReportViewer oViewer = new frmReportViewer();
            // Close comes before Show, and the viewer is parented to the MDI form, not to this
            // closing dialog.
            this.Close();
            oViewer.Show(oParent, oReport);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.dtpDate = new System.Windows.Forms.DateTimePicker();
            this.label1 = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                 this.label1,
                                                                                 this.dtpDate});
            this.panel1.Size = new System.Drawing.Size(424, 56);
            this.panel1.Visible = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(224, 32);
            this.btnCancel.Visible = true;
            // 
            // btnPreview
            // 
            this.btnPreview.Location = new System.Drawing.Point(328, 32);
            this.btnPreview.Visible = true;
            // 
            // ctlFilter
            // 
            this.ctlFilter.Visible = true;
            // 
            // dtpDate
            // 
            this.dtpDate.Location = new System.Drawing.Point(224, 0);
            this.dtpDate.Name = "dtpDate";
            this.dtpDate.TabIndex = 13;
            // 
            // label1
            // 
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(224, 20);
            this.label1.TabIndex = 14;
            this.label1.Text = "Summarize timecards for payroll beginning";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // frmFilterAdvancedTCSummary
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(444, 111);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.panel1,
                                                                          this.ctlFilter});
            this.Name = "frmFilterAdvancedTCSummary";
            this.Text = "Filter Timecard Summary for Payroll";
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
