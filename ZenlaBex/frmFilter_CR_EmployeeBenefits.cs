/*
 * Report dialog for benefit reports. It replaces the people filter with an insurance filter
 * control placed above the inherited column and output controls. ShowDialog binds that control to
 * the report's Filter and calls the base OurShowDialog. When report settings are updated, the
 * control's state is written into the filter before the base gathers column choices. OpenReport
 * hands the report and the column data to a nested worker and closes the form only when the
 * worker's Run returns true. On one connection the worker reads the filtered rows and a title; it
 * returns null when no rows match and otherwise builds a matrix report with subtotals.
 */
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using DataDynamics.ActiveReports;
using PrisaTia;
using TorvaTor;
using WelleFen;
using QuaroTo;
using WellaRia;
using SelriVel;

namespace ZenlaBex
{
    public class frmFilter_CR_EmployeeBenefits : frmFilter_CR
    {
        private ctlInsuranceFilter ctlFilter;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public frmFilter_CR_EmployeeBenefits()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.ctlFilter = new ctlInsuranceFilter();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(408, 424);
            this.btnCancel.Visible = true;
            // 
            // btnPreview
            // 
            this.btnPreview.Location = new System.Drawing.Point(304, 424);
            this.btnPreview.Visible = true;
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(8, 424);
            this.btnSave.Visible = true;
            // 
            // ctlReportColumnsSelected1
            // 
            this.ctlReportColumnsSelected1.Location = new System.Drawing.Point(8, 256);
            this.ctlReportColumnsSelected1.Size = new System.Drawing.Size(496, 72);
            this.ctlReportColumnsSelected1.Visible = true;
            // 
            // ctlReportOutput1
            // 
            this.ctlReportOutput1.Location = new System.Drawing.Point(8, 336);
            this.ctlReportOutput1.Size = new System.Drawing.Size(496, 80);
            this.ctlReportOutput1.Visible = true;
            // 
            // ctlFilter
            // 
            this.ctlFilter.Location = new System.Drawing.Point(8, 8);
            this.ctlFilter.Name = "ctlFilter";
            this.ctlFilter.Size = new System.Drawing.Size(496, 240);
            this.ctlFilter.TabIndex = 131;
            // 
            // frmFilter_CR_EmployeeBenefits
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(514, 456);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.ctlReportOutput1,
                                                                          this.btnSave,
                                                                          this.ctlReportColumnsSelected1,
                                                                          this.btnPreview,
                                                                          this.btnCancel,
                                                                          this.ctlFilter});
            this.Name = "frmFilter_CR_EmployeeBenefits";
            this.Text = "frmFilter_CR_EmployeeBenefits";
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// The report has to be a BenefitReportSettings, because UpdateReportSettings, OpenReport
        /// and the worker all cast m_oReport to that type.
        /// </summary>
        public void ShowDialog(IWin32Window owner, Global global, BenefitReportSettings report)
        {
            this.ctlFilter.Init(global, report.Filter);
            base.OurShowDialog(owner, global, report);
        }

        /// <summary>
        /// SetFilter runs first, so the settings hold the control's current choices before the base
        /// fills in the column outputs.
        /// </summary>
        protected override void UpdateReportSettings(out ReportColumnCollection reportColumns, out ReportColumnSelections columnSelections)
        {
            BenefitReportSettings settings = (BenefitReportSettings)this.m_oReport;
            this.ctlFilter.SetFilter(settings.Filter);
            base.UpdateReportSettings(out reportColumns, out columnSelections);
        }

        protected override void OpenReport()
        {
            // A false result from Run leaves the dialog open.
            AsyncQueryAndRunEB anotherWorker = new AsyncQueryAndRunEB(this, this.m_oGlobal, (BenefitReportSettings)m_oReport, m_oReportColumns, m_oColumnSelections);
            if (anotherWorker.Run())
                this.Close();
        }

        private class AsyncQueryAndRunEB : AsyncQueryAndRunReport
        {
            public AsyncQueryAndRunEB(Form owner, Global global, BenefitReportSettings report, ReportColumnCollection reportColumns, ReportColumnSelections selections)
                : base(owner, global, report, reportColumns, selections)
            {
            }

            /// <summary>
            /// Returns null when the filter matches no rows; otherwise it returns the report, which
            /// has already been run.
            /// </summary>
            protected override DataDynamics.ActiveReports.ActiveReport WorkSafe()
            {
                BenefitReportSettings settings = (BenefitReportSettings)this.m_oReport;
                DataTable oData;
                string title;
                using (SqlConnection cn = this.m_oGlobal.OpenConnection())
                {
                    // The rows and the title are read on the same connection, which is closed
                    // before the report is built.
                    oData = settings.Filter.ListAsTableAll(cn);
                    title = settings.Filter.GetTitle(cn);
                }
                if (oData.Rows.Count == 0)
                    return null;
                // Reached only when rows exist; the call ensures a "List As" selection, offering
                // the Employee, Initials, Last Name and Full Name column names.
                m_oSelections.InsureSelection("List As", this.m_oReportColumns, "Employee", "Initials", "Last Name", "Full Name");

                rptMatrix oReport = new TorvaTor.rptMatrix();
                // The report heading comes from the settings' ToString and the subtitle from the
                // filter's title.
                oReport.Run(oData.DefaultView, this.m_oReport.ToString(), title, LayoutColumnCollectionFlagEnum.None | LayoutColumnCollectionFlagEnum.IncludeSubTotal, this.m_oReportColumns, this.m_oSelections, 0);
                return oReport;
            }
        }
    }
}
