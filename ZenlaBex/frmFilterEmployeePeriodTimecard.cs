/*
 * Builds timecard reports for either one selected employee or many employees chosen through a
 * filter, with the link label switching between the two modes. ShowDialog sets the format,
 * signature, page break and blank-hiding options from the global settings. When a report is
 * requested, the employee ids are collected, and in many-employee mode they come from a temporary
 * batch. The data is then queried and the report rendered on two background threads in turn, each
 * behind a busy dialog if it takes over a second. Afterwards the batch is deleted, the result or
 * an empty-report message is shown, and the chosen options are saved back to the global settings.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;
using GalneTec;
using TorvaTor;
using SelriVel;

namespace ZenlaBex
{
    /// <summary>
    /// Summary description for frmFilterEmployeePeriodTimecard.
    /// </summary>
    public class frmFilterEmployeePeriodTimecard : frmFilterEmployeePeriod
    {
        private Label label1;
        private ctlAxCombo ctlFormat;
        private LinkLabel lnkReportMany;
        protected System.Windows.Forms.Label labelInclude0;
        protected ctlFilter ctlManyFilter;
        private Panel pnlMany;
        private CheckBox chkAllowTwoColumns;
        private CheckBox chkHideBlank;
        private CheckBox chkPageBreak;
        private CheckBox chkSignature;

        /// <summary>
        /// Employee criteria created in ShowDialog and shared with ctlManyFilter, so the filter the
        /// user edits is the one batched at run time.
        /// </summary>
        private FilterCriteriaEmployees m_oCriteria;
        /// <summary>
        /// False means single-employee mode, which matches the designer layout where pnlMany starts
        /// hidden.
        /// </summary>
        private bool m_fReportMany = false;

        public frmFilterEmployeePeriodTimecard()
        {
            //
            // Required for Windows Form Designer support
            //

            InitializeComponent();
        }

        /// <summary>
        /// Item value 2 is the "One entry per line" entry, and the hide-blank option is disabled
        /// for it.
        /// </summary>
        private void ctlFormat_SelectionChangeCommitted(object sender, EventArgs e)
        {
            this.chkHideBlank.Enabled = (this.ctlFormat.SelectedInt != 2);
        }

        public void ShowDialog(IWin32Window owner, Global global, NullableInt employeeID, SelectedPeriod selectedPeriod)
        {
            // The item values are cast directly to TimecardFormatEnum when the report runs.
            this.ctlFormat.AddItems(new IListItem[]{
                new ListItem("One day per line, standard format", 32),
                new ListItem("One day per line, H:MM hours format", 34),
                new ListItem("One entry per line", 2),
            });
            this.chkHideBlank.Checked = global.UserSettings.HideBlankTimecards;
            this.chkSignature.Checked = (global.Flags & CompanyFlagEnum.TimecardSignatures) != 0;
            // The setting is stored negated, so a false TimecardsPageBreakNot means one employee
            // per page.
            this.chkPageBreak.Checked = !global.UserSettings.TimecardsPageBreakNot;
            this.ctlFormat.SelectedInt = (int) global.TimecardFormat;
            this.chkHideBlank.Enabled = (global.TimecardFormat != TimecardFormatEnum.OneEntryPerLine);

            this.m_oCriteria = FilterCriteriaEmployees.Active2;
            this.ctlManyFilter.Init(global, this.m_oCriteria);

            base.ShowDialog(owner, global, employeeID, selectedPeriod);
        }

        private void lnkReportMany_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.ToggleMany();
        }

        /// <summary>
        /// Visibility is set from the flag before it is flipped. Starting from false, the panel is
        /// shown, the employee picker and its label are hidden, the flag becomes true, and the link
        /// then offers "one employee."
        /// </summary>
        private void ToggleMany()
        {
            this.pnlMany.Visible = !this.m_fReportMany;
            base.label3.Visible = this.m_fReportMany;
            base.ctlEmployeeID.Visible = this.m_fReportMany;
            this.m_fReportMany = !this.m_fReportMany;

            string label = "Click here to run this report for " + (this.m_fReportMany ? "one employee." : "many employees.");
            this.lnkReportMany.Text = label;
        }

        protected override void VerifyEmployeeSelectionAndOpenReport()
        {
            // In many-employee mode the employee picker is hidden and ignored.
            if (!this.m_fReportMany && this.ctlEmployeeID.SelectedID.IsNull)
            {
                StandardMsgs.Inform(this, "Select a person and try again.", "Select a Person");
                return;
            }

            TimecardFormatEnum format = (TimecardFormatEnum) this.ctlFormat.SelectedInt;
            bool signatures = this.chkSignature.Checked;
            bool hideBlank = this.chkHideBlank.Checked;
            bool pageBreak = this.chkPageBreak.Checked;
            bool cancel = false;

            DateTime dateMin, dateMax;
            base.GetPeriod(out dateMin, out dateMax);

            IntInt[] employees;
            // int.MinValue means no batch was created, and it decides whether the batch is deleted
            // later.
            int batch = int.MinValue;
            if (this.m_fReportMany)
            {
                using (SqlConnection sqlConnection = this.m_oGlobal.OpenConnection())
                {
                    // Batch stores the employees matching the criteria under a new batch id, and
                    // that batch is then listed back as IntInt pairs.
                    batch = this.m_oCriteria.Batch(sqlConnection);
                    employees = Batches.ListAsIntInt(sqlConnection, batch, true);
                }
            }
            else
            {
                // Only X is read later, so a single pair holding the selected employee id is
                // enough.
                employees = new IntInt[]{ new IntInt() };
                employees[0].X = this.ctlEmployeeID.SelectedInt;
            }

            Application.DoEvents();

            LayoutColumnCollectionFlagEnum flags = LayoutColumnCollectionFlagEnum.None;
            // The flags are either None or Allow2Columns.
            flags |= this.chkAllowTwoColumns.Checked ? LayoutColumnCollectionFlagEnum.Allow2Columns : 0;

            ArrayList list = new ArrayList();
            foreach (IntInt employee in employees)
                list.Add(employee.X);

            //generate the report
            IAsyncProgressTRpt asyncListQuery;
            // The one-entry-per-line format uses the list report, and every other format uses the
            // grid report, which also receives the format and batch id.
            if (format == TimecardFormatEnum.OneEntryPerLine)
            {
                rptTimecard report = new rptTimecard();
                QueryTimeRptAsync worker = new QueryTimeRptAsync(this.m_oGlobal.ConnectionString,
                    report, dateMin, dateMax, list, signatures,
                    this.m_oGlobal.CompanySettings.ProjectLabel,
                    flags,
                    hideBlank, pageBreak
                );
                asyncListQuery = worker;
            }
            else
            {
                rptTimecard_Grid report = new rptTimecard_Grid();
                
                QueryGridRptAsync worker = new QueryGridRptAsync(this.m_oGlobal.ConnectionString,
                    report, dateMin, dateMax, list, signatures,
                    this.m_oGlobal.CompanySettings.ProjectLabel,
                    format,
                    flags,
                    hideBlank, pageBreak,
                    batch
                );
                asyncListQuery = worker;
            }

            // Waiting up to one second means quick loads never show the busy dialog. Slower ones
            // get a modal dialog that is handed the worker and its thread.
            Thread threadWork = new Thread(new ThreadStart(asyncListQuery.Load));
            threadWork.Start();
            threadWork.Join(TimeSpan.FromMilliseconds(1000));
            if (threadWork.IsAlive)
            {
                frmBusy2 busyDialog = new frmBusy2();
                using (busyDialog)
                    busyDialog.ShowDialog(this, asyncListQuery, threadWork,
                        "Calculating time...", "Calculating time for "
                    );
            };

            // The worker's exception is rethrown on the UI thread, wrapped in an
            // ApplicationException that keeps the original message.
            Exception exception = asyncListQuery.Exception;
            if (exception != null) throw new ApplicationException(exception.Message, exception);
            cancel = asyncListQuery.Cancel;

            //let user cancel
            Application.DoEvents();

            if (!cancel)
            {
                // Rendering starts only if loading was not cancelled, and it follows the same
                // one-second wait and busy-dialog pattern on a second thread.
                threadWork = new Thread(new ThreadStart(asyncListQuery.Report2.Run));
                threadWork.Start();
                threadWork.Join(TimeSpan.FromMilliseconds(1000));
                if (threadWork.IsAlive)
                {
                    frmBusy2 busyDialog = new frmBusy2();
                    using (busyDialog)
                        busyDialog.ShowDialog(this, asyncListQuery.Report, threadWork,
                            "Rendering report...", "Rendering page "
                        );
                };

                exception = asyncListQuery.Report.Exception;
                if (exception != null) throw new ApplicationException(exception.Message, exception);
                cancel = asyncListQuery.Report.Cancel;
            }
            
            // The batch is deleted after both stages, whether they were cancelled or not, before
            // the cancel check returns.
            if (batch > int.MinValue)
            {
                using (SqlConnection sqlConnection = this.m_oGlobal.OpenConnection())
                    Batches.Delete(sqlConnection, batch);
            }

            if (cancel) return; // user cancelled


            //display report
            if (asyncListQuery.Report.Total > 0)
            {
                Form mdiParent = WindowUtilities.GetMDIParent(base.Owner);
                frmReportViewer reportViewer = new frmReportViewer();
                this.Close();
                reportViewer.Show(mdiParent, this.m_oGlobal, (DataDynamics.ActiveReports.ActiveReport) asyncListQuery.Report);

                if (!asyncListQuery.Authorized)
                    StandardMsgs.Warn(
                        "You lack read permission on some employee timecards.",
                        "Incomplete Report"
                    );
            }
            else if (asyncListQuery.Authorized)
            {
                StandardMsgs.Inform(
                    "Nothing met your criteria.", 
                    "Empty Report"
                );
            }
            else
            {
                StandardMsgs.Inform(
                    "You lack read permission on employee timecards.", 
                    "Empty Report"
                );
            }

            //remember format etc.
            this.m_oGlobal.TimecardFormat = format;
            format = this.m_oGlobal.TimecardFormat;
            // The options are saved only when the run was not cancelled, because cancelling
            // returns earlier. The page break choice is stored negated.
            this.m_oGlobal.UserSettings.HideBlankTimecards = hideBlank;
            this.m_oGlobal.UserSettings.TimecardsPageBreakNot = !pageBreak;
            // SetFlag sets or clears the signature bit in the company flags according to the
            // checkbox.
            this.m_oGlobal.Flags = (CompanyFlagEnum) MathUtilities.SetFlag(
                (int) this.m_oGlobal.Flags, (int) CompanyFlagEnum.TimecardSignatures,
                this.chkSignature.Checked
            );
            format = this.m_oGlobal.TimecardFormat;
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.chkSignature = new System.Windows.Forms.CheckBox();
            this.label1 = new Label();
            this.ctlFormat = new ctlAxCombo();
            this.lnkReportMany = new LinkLabel();
            this.ctlManyFilter = new SelriVel.ctlFilter();
            this.labelInclude0 = new System.Windows.Forms.Label();
            this.pnlMany = new System.Windows.Forms.Panel();
            this.chkAllowTwoColumns = new System.Windows.Forms.CheckBox();
            this.chkHideBlank = new System.Windows.Forms.CheckBox();
            this.chkPageBreak = new System.Windows.Forms.CheckBox();
            this.pnlMany.SuspendLayout();
            this.SuspendLayout();
            // 
            // ctlPeriod
            // 
            this.ctlPeriod.Location = new System.Drawing.Point(8, 176);
            this.ctlPeriod.TabIndex = 80;
            this.ctlPeriod.Visible = true;
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(304, 312);
            this.btnClose.TabIndex = 110;
            this.btnClose.Visible = true;
            // 
            // btnPreview
            // 
            this.btnPreview.Location = new System.Drawing.Point(200, 312);
            this.btnPreview.TabIndex = 100;
            this.btnPreview.Visible = true;
            // 
            // ctlEmployeeID
            // 
            this.ctlEmployeeID.Visible = true;
            // 
            // label3
            // 
            this.label3.Visible = true;
            // 
            // chkSignature
            // 
            this.chkSignature.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkSignature.Location = new System.Drawing.Point(72, 96);
            this.chkSignature.Name = "chkSignature";
            this.chkSignature.Size = new System.Drawing.Size(312, 24);
            this.chkSignature.TabIndex = 70;
            this.chkSignature.Text = "Include signature lines for employee and supervisor";
            this.chkSignature.CheckedChanged += new EventHandler(chkSignature_CheckedChanged);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(32, 72);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(40, 23);
            this.label1.TabIndex = 50;
            this.label1.Text = "Format";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ctlFormat
            // 
            this.ctlFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ctlFormat.Location = new System.Drawing.Point(72, 72);
            this.ctlFormat.MaxDropDownItems = 8;
            this.ctlFormat.Name = "ctlFormat";
            this.ctlFormat.Size = new System.Drawing.Size(280, 21);
            this.ctlFormat.TabIndex = 60;
            this.ctlFormat.SelectionChangeCommitted += new EventHandler(ctlFormat_SelectionChangeCommitted);
            // 
            // lnkReportMany
            // 
            this.lnkReportMany.LinkArea = new LinkArea(0, 10);
            this.lnkReportMany.Location = new System.Drawing.Point(8, 32);
            this.lnkReportMany.Name = "lnkReportMany";
            this.lnkReportMany.Size = new System.Drawing.Size(288, 23);
            this.lnkReportMany.TabIndex = 40;
            this.lnkReportMany.TabStop = true;
            this.lnkReportMany.Text = "Click here to run this report for many employees.";
            this.lnkReportMany.TextAlign = ContentAlignment.MiddleLeft;
            this.lnkReportMany.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnkReportMany_LinkClicked);
            // 
            // ctlManyFilter
            // 
            this.ctlManyFilter.Location = new System.Drawing.Point(136, 0);
            this.ctlManyFilter.Name = "ctlManyFilter";
            this.ctlManyFilter.Size = new System.Drawing.Size(256, 24);
            this.ctlManyFilter.TabIndex = 24;
            // 
            // labelInclude0
            // 
            this.labelInclude0.Name = "labelInclude0";
            this.labelInclude0.Size = new System.Drawing.Size(136, 24);
            this.labelInclude0.TabIndex = 23;
            this.labelInclude0.Text = "Include employees where";
            this.labelInclude0.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // pnlMany
            // 
            this.pnlMany.Controls.AddRange(new Control[] {
                this.ctlManyFilter,
                this.labelInclude0
            });
            this.pnlMany.Location = new System.Drawing.Point(8, 8);
            this.pnlMany.Name = "pnlMany";
            this.pnlMany.Size = new System.Drawing.Size(392, 24);
            this.pnlMany.TabIndex = 30;
            this.pnlMany.Visible = false;
            // 
            // chkAllowTwoColumns
            // 
            this.chkAllowTwoColumns.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkAllowTwoColumns.Location = new System.Drawing.Point(8, 312);
            this.chkAllowTwoColumns.Name = "chkAllowTwoColumns";
            this.chkAllowTwoColumns.Size = new System.Drawing.Size(160, 24);
            this.chkAllowTwoColumns.TabIndex = 99;
            this.chkAllowTwoColumns.Text = "Allow two columns";
            // 
            // chkHideBlank
            // 
            this.chkHideBlank.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkHideBlank.Location = new System.Drawing.Point(72, 144);
            this.chkHideBlank.Name = "chkHideBlank";
            this.chkHideBlank.Size = new System.Drawing.Size(312, 24);
            this.chkHideBlank.TabIndex = 72;
            this.chkHideBlank.Text = "Hide blank timecards";
            // 
            // chkPageBreak
            // 
            this.chkPageBreak.Checked = true;
            this.chkPageBreak.CheckState = CheckState.Checked;
            this.chkPageBreak.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkPageBreak.Location = new System.Drawing.Point(72, 120);
            this.chkPageBreak.Name = "chkPageBreak";
            this.chkPageBreak.Size = new System.Drawing.Size(312, 24);
            this.chkPageBreak.TabIndex = 71;
            this.chkPageBreak.Text = "Print one employee per page";
            this.chkPageBreak.CheckedChanged += new EventHandler(chkPageBreak_CheckedChanged);
            // 
            // frmFilterEmployeePeriodTimecard
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(410, 344);
            this.Controls.AddRange(new Control[] {
                this.chkPageBreak,
                this.chkHideBlank,
                this.chkAllowTwoColumns,
                this.lnkReportMany,
                this.ctlFormat,
                this.label1,
                this.chkSignature,
                this.ctlPeriod,
                this.btnClose,
                this.btnPreview,
                this.ctlEmployeeID,
                this.label3,
                this.pnlMany
            });
            this.Name = "frmFilterEmployeePeriodTimecard";
            this.Text = "Timecard History";
            this.pnlMany.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Signature lines require one employee per page, so unchecking page break also clears
        /// signatures. The resulting signature event finds its condition false, so the two handlers
        /// do not loop.
        /// </summary>
        private void chkPageBreak_CheckedChanged(object sender, EventArgs e)
        {
            if (!chkPageBreak.Checked && chkSignature.Checked)
                chkSignature.Checked = false;
        }

        /// <summary>
        /// Checking signatures forces page break on. The page break handler that this triggers then
        /// sees page break checked and does nothing.
        /// </summary>
        private void chkSignature_CheckedChanged(object sender, EventArgs e)
        {
            if (!chkPageBreak.Checked && chkSignature.Checked)
                chkPageBreak.Checked = true;
        }
    }
}
