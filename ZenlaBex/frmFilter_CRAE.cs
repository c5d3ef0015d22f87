/*
 * Extends the inherited report filter form with a period picker, for reports whose settings derive
 * from ReportTemplate4EmployeesPeriod. When the dialog is shown, the report's Period and Filter
 * are loaded into the period and people controls before control passes to the base dialog. When
 * settings are collected, the selected period is written back to the report before the base
 * collects columns and selections.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;
using SelriVel;
using TorvaTor;
using DataDynamics.ActiveReports;

namespace ZenlaBex
{
    public class frmFilter_CRAE : frmFilter_CRA
    {
        protected ctlFilterList ctlPeriod;
        private System.ComponentModel.Container components = null;

        public frmFilter_CRAE()
        {
            InitializeComponent();
        }

        protected override void OurShowDialog(
            IWin32Window owner,
            Global global,
            ReportTemplate4 report)
        {
            Debug.AssertIfNull(global, "global");
            Debug.AssertIfNull(report, "report");

            // Any report not derived from ReportTemplate4EmployeesPeriod stops the dialog with an
            // ApplicationException before either control is initialised.
            ReportTemplate4EmployeesPeriod reportAE =
                report as ReportTemplate4EmployeesPeriod;
            if (null == reportAE)
            {
                throw new ApplicationException(
                    "report must be inherited from ReportTemplate4EmployeesPeriod");
            }

            ctlPeriod.Init(global, reportAE.Period);
            this.ctlPeople.Init(global, reportAE.Filter);

            // Both controls are filled before the base call, so they already hold the report's
            // saved period and filter when the base takes over.
            base.OurShowDialog(owner, global, report);
        }

        protected override void UpdateReportSettings(
            out ReportColumnCollection reportColumns,
            out ReportColumnSelections columnSelections)
        {
            // This is a direct cast, so a report of another type throws InvalidCastException here.
            ReportTemplate4EmployeesPeriod reportAE =
                (ReportTemplate4EmployeesPeriod) m_oReport;

            // The period is stored on the report before the base call runs.
            reportAE.Period = ctlPeriod.SelectedPeriod;

            base.UpdateReportSettings(out reportColumns, out columnSelections);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only on an explicit Dispose, not from the
            // finalizer path.
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.ctlPeriod = new ctlFilterList();
            this.SuspendLayout();
            // 
            // ctlPeople
            // 
            this.ctlPeople.Visible = true;
            // 
            // lblSelectPeople
            // 
            this.lblSelectPeople.Visible = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(304, 344);
            this.btnCancel.Visible = true;
            // 
            // btnPreview
            // 
            this.btnPreview.Location = new System.Drawing.Point(200, 344);
            this.btnPreview.Visible = true;
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(8, 344);
            this.btnSave.Visible = true;
            // 
            // ctlReportColumnsSelected1
            // 
            this.ctlReportColumnsSelected1.Location = new System.Drawing.Point(8, 176);
            this.ctlReportColumnsSelected1.Size = new System.Drawing.Size(392, 72);
            this.ctlReportColumnsSelected1.Visible = true;
            // 
            // ctlReportOutput1
            // 
            this.ctlReportOutput1.Location = new System.Drawing.Point(8, 256);
            this.ctlReportOutput1.Size = new System.Drawing.Size(392, 80);
            this.ctlReportOutput1.Visible = true;
            // 
            // ctlPeriod
            // 
            this.ctlPeriod.LabelAll = "List history for all dates";
            this.ctlPeriod.LabelPayroll = "List history for payroll including";
            this.ctlPeriod.LabelPeriod = "List history for";
            this.ctlPeriod.LabelRange = "List history between";
            this.ctlPeriod.Location = new System.Drawing.Point(8, 40);
            this.ctlPeriod.Name = "ctlPeriod";
            this.ctlPeriod.Size = new System.Drawing.Size(392, 128);
            this.ctlPeriod.TabIndex = 20;
            this.ctlPeriod.Title = "List history between...";
            // 
            // frmFilter_CRAE
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(410, 376);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.ctlReportOutput1,
                                                                          this.ctlPeriod,
                                                                          this.btnSave,
                                                                          this.ctlReportColumnsSelected1,
                                                                          this.btnPreview,
                                                                          this.btnCancel,
                                                                          this.ctlPeople,
                                                                          this.lblSelectPeople});
            this.Name = "frmFilter_CRAE";
            this.Text = "frmFilter_CRAE";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
