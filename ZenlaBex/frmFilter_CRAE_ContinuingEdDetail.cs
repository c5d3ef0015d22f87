/*
 * Filters and runs the continuing education detail report, either for one employee picked in a
 * person selector or for many employees chosen with the inherited people filter. A link switches
 * between the two modes by swapping which controls are visible and flipping m_fReportMany.
 * OpenReport fills an AsyncQueryContinuingEdSummary with the period range, the period text and, in
 * one-employee mode, the person, then closes the form when Run returns true. The nested query
 * turns the filter or the single person into a batch, lists the matching rows for the period and
 * lays them out with rptMatrix.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Data;
using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;
using SelriVel;
using TorvaTor;
using DataDynamics.ActiveReports;
namespace ZenlaBex
{
    public class frmFilter_CRAE_ContinuingEdDetail : frmFilter_CRAE
    {
        private System.Windows.Forms.LinkLabel lnkReportMany;
        private System.Windows.Forms.Panel panel3;
        private ctlSelectPerson ctlSelectPerson1;
        private System.Windows.Forms.Label label1;

        /// <summary>
        /// False means one-employee mode, the starting state; it matches the designer link text,
        /// which offers "many employees", and ShowDialog hiding the people filter.
        /// </summary>
        private bool m_fReportMany = false;

        private System.ComponentModel.Container components = null;

        public frmFilter_CRAE_ContinuingEdDetail()
        {
            InitializeComponent();
        }

        private void lnkReportMany_LinkClicked(
            object sender,
            LinkLabelLinkClickedEventArgs e)
        {
            ToggleMany();
        }

        /// <summary>
        /// Visibility is set from the old flag before it is flipped. Starting from false, panel3 is
        /// hidden and the people controls are shown; the flag then becomes true and the link offers
        /// a switch back to one employee.
        /// </summary>
        private void ToggleMany()
        {
            panel3.Visible = m_fReportMany;
            lblSelectPeople.Visible = ! m_fReportMany;
            ctlPeople.Visible = ! m_fReportMany;
            m_fReportMany = ! m_fReportMany;

            string text = "Click here to run this report for ";
            if (m_fReportMany)
            {
                text += "one employee.";
            }
            else
            {
                text += "many employees.";
            }
            lnkReportMany.Text = text;
        }

        public void ShowDialog(
            IWin32Window owner,
            Global global,
            ContinuingEdDetailReportSettings report,
            NullableInt personID)
        {
            ctlSelectPerson1.Init(global);
            this.ctlSelectPerson1.Requery(
                personID,
                SelectPersonOptionEnum.All);
            // The people filter starts hidden so the form opens in one-employee mode, consistent
            // with m_fReportMany being false.
            lblSelectPeople.Visible = ctlPeople.Visible = false;

            // This goes to frmFilter_CRAE.OurShowDialog, which rejects any report not derived from
            // ReportTemplate4EmployeesPeriod and initialises the period and people controls.
            base.OurShowDialog(owner, global, report);
        }

        protected override void OpenReport()
        {
            AsyncQueryContinuingEdSummary async = new AsyncQueryContinuingEdSummary(
                this,
                m_oGlobal,
                (ContinuingEdDetailReportSettings) m_oReport,
                m_oReportColumns,
                m_oColumnSelections);

            // Start and Stop are public fields, so they can be filled directly as out arguments.
            ctlPeriod.GetPeriod(out async.Start, out async.Stop);
            async.PeriodTitle = ctlPeriod.GetPeriodText(true);

            // In many-employee mode PersonID stays Null, which makes WorkSafe build the batch from
            // the report's filter instead of from a single person.
            if (false == this.m_fReportMany)
            {
                // An unpicked employee raises a FriendlyException before any query starts, and the
                // form stays open.
                if (ctlSelectPerson1.IsUnspecified)
                {
                    throw new FriendlyException(
                        "Select an employee and try again.");
                }
                async.PersonID.ID = ctlSelectPerson1.SelectedInt;
            }

            // The form closes only when Run returns true; otherwise it stays open so the user can
            // change the filter.
            if (async.Run())
            {
                Close();
            }
        }

        /// <summary>
        /// Carries the form's choices into the query as public fields, which must be set before Run
        /// is called.
        /// </summary>
        private class AsyncQueryContinuingEdSummary : AsyncQueryAndRunReport
        {
            public NullableInt PersonID = NullableInt.Null;
            public string PeriodTitle;
            public DateTime Start;
            public DateTime Stop;

            public AsyncQueryContinuingEdSummary(
                Form owner,
                Global global,
                ContinuingEdDetailReportSettings report,
                ReportColumnCollection reportColumns,
                ReportColumnSelections selections)
                :
                base(owner, global, report, reportColumns, selections)
            {
            }

            protected override ActiveReport WorkSafe()
            {
                string title = m_oReport.Name;
                ContinuingEdDetailReportSettings reportX =
                    (ContinuingEdDetailReportSettings) m_oReport;
                DataTable dt;
                using (SqlConnection cn = m_oGlobal.OpenConnection())
                {
                    int batch;
                    // A Null PersonID means many-employee mode: the batch comes from the report's
                    // filter. Otherwise, a batch is prepared for the one person and that person's
                    // full name is put in front of the report name.
                    if (PersonID.IsNull)
                    {
                        batch = reportX.Filter.Batch(cn);
                    }
                    else
                    {
                        batch = Batches.Prepare(cn, PersonID.ID);
                        title = People.GetFullNameFromPersonID(cn, PersonID.ID) + " " + title;
                    }

                    // m_fAuthorized is set by this call through its out parameter.
                    dt = PersonXEducationContinuings.ListAsTable(
                        cn,
                        batch,
                        Start,
                        Stop,
                        out m_fAuthorized);
                }
                // An empty result yields null and no report; by this point the connection has
                // already been disposed by the using block.
                if (dt.Rows.Count == 0)
                {
                    return null;
                }
                // Period text is appended only when it is non-empty. For example, full name + " "
                // + report name + " " + period text.
                if (PeriodTitle.Length > 0)
                {
                    title += " " + PeriodTitle;
                }

                // This runs only once data is known to exist, just before the matrix layout uses
                // the selections.
                m_oSelections.InsureSelection(
                    "Person",
                    m_oReportColumns,
                    "Full Name",
                    "First Name",
                    "Last Name");

                rptMatrix report = new rptMatrix();
                report.Run(dt.DefaultView, title, "", LayoutColumnCollectionFlagEnum.PadColumnsToFitPage, m_oReportColumns, m_oSelections);
                return report;
            }
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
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
            this.lnkReportMany = new System.Windows.Forms.LinkLabel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.ctlSelectPerson1 = new SelriVel.ctlSelectPerson();
            this.label1 = new System.Windows.Forms.Label();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // ctlPeriod
            // 
            this.ctlPeriod.LabelAll = "List continuing education for all dates";
            this.ctlPeriod.LabelPayroll = "List continuing education for payroll including";
            this.ctlPeriod.LabelPeriod = "List continuing education for";
            this.ctlPeriod.LabelRange = "List continuing education between";
            this.ctlPeriod.Location = new System.Drawing.Point(8, 64);
            this.ctlPeriod.Size = new System.Drawing.Size(440, 128);
            this.ctlPeriod.Visible = true;
            // 
            // ctlPeople
            // 
            this.ctlPeople.Size = new System.Drawing.Size(304, 24);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(352, 376);
            this.btnCancel.Visible = true;
            // 
            // btnPreview
            // 
            this.btnPreview.Location = new System.Drawing.Point(248, 376);
            this.btnPreview.Visible = true;
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(8, 376);
            this.btnSave.Visible = true;
            // 
            // ctlReportColumnsSelected1
            // 
            this.ctlReportColumnsSelected1.Location = new System.Drawing.Point(8, 208);
            this.ctlReportColumnsSelected1.Size = new System.Drawing.Size(440, 72);
            this.ctlReportColumnsSelected1.Visible = true;
            // 
            // ctlReportOutput1
            // 
            this.ctlReportOutput1.Location = new System.Drawing.Point(8, 288);
            this.ctlReportOutput1.Size = new System.Drawing.Size(440, 80);
            this.ctlReportOutput1.Visible = true;
            // 
            // lnkReportMany
            // 
            this.lnkReportMany.LinkArea = new System.Windows.Forms.LinkArea(0, 10);
            this.lnkReportMany.Location = new System.Drawing.Point(8, 32);
            this.lnkReportMany.Name = "lnkReportMany";
            this.lnkReportMany.Size = new System.Drawing.Size(288, 23);
            this.lnkReportMany.TabIndex = 15;
            this.lnkReportMany.TabStop = true;
            this.lnkReportMany.Text = "Click here to run this report for many employees.";
            this.lnkReportMany.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lnkReportMany.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkReportMany_LinkClicked);
            // 
            // panel3
            // 
            this.panel3.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                 this.ctlSelectPerson1,
                                                                                 this.label1});
            this.panel3.Location = new System.Drawing.Point(8, 8);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(440, 24);
            this.panel3.TabIndex = 13;
            // 
            // ctlSelectPerson1
            // 
            this.ctlSelectPerson1.Location = new System.Drawing.Point(56, 0);
            this.ctlSelectPerson1.Name = "ctlSelectPerson1";
            this.ctlSelectPerson1.Size = new System.Drawing.Size(208, 21);
            this.ctlSelectPerson1.TabIndex = 8;
            // 
            // label1
            // 
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(56, 21);
            this.label1.TabIndex = 7;
            this.label1.Text = "Employee";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // frmFilter_CRAE_ContinuingEdDetail
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(458, 408);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.panel3,
                                                                          this.lnkReportMany,
                                                                          this.ctlReportOutput1,
                                                                          this.ctlPeriod,
                                                                          this.btnSave,
                                                                          this.ctlReportColumnsSelected1,
                                                                          this.btnPreview,
                                                                          this.btnCancel,
                                                                          this.lblSelectPeople,
                                                                          this.ctlPeople});
            this.Name = "frmFilter_CRAE_ContinuingEdDetail";
            this.Text = "frmFilter_CRAE_ContinuingEdDetail";
            this.panel3.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
