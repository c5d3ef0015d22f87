/*
 * Summarizes earned leave per employee over a chosen period, in days or hours, for the filtered
 * employees. ShowDialog loads the days-versus-hours choice from the user settings. OpenReport
 * saves it back before querying, so it is kept even when the report turns out empty. The summary
 * table comes back with a flag about rows that could not be read. That flag chooses between the
 * two empty-report messages, or adds a warning after a report is shown. Before the matrix report
 * runs, the row text column is given the caption Employee and the row id column is dropped.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using QuaroTo;
using WellaRia;
using WelleFen;
using PrisaTia;
using SelriVel;
using GalneTec;
using TorvaTor;
using System.Data.SqlClient;

namespace ZenlaBex
{
    public class frmFilterEmployeesPeriodLeavePayrollSummary : frmFilterEmployeesPeriod
    {
        private System.Windows.Forms.CheckBox chkDays;

        public frmFilterEmployeesPeriodLeavePayrollSummary()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        public void ShowDialog(IWin32Window owner, Global global, SelectedPeriod selectedPeriod)
        {
            // The checkbox is set before the base call, so the dialog opens with the last saved
            // choice.
            chkDays.Checked = global.UserSettings.LeaveShowDaysInsteadOfHours;
            base.ShowDialog(owner, global, selectedPeriod);
        }

        protected override void OpenReport()
        {
            DataTable dt;
            DateTime dateStart;
            DateTime dateStop;
            // Filled by the query; after the inversion below, true means some leave history could
            // not be read.
            bool blPermissionDeniedAlert;

            this.GetPeriod(out dateStart, out dateStop);

            // Report heading
            string date = NullableDate.FormatDateRange(dateStart, dateStop, DateFormat.Formatted);

            //Update the user settings
            m_oGlobal.UserSettings.LeaveShowDaysInsteadOfHours = chkDays.Checked;

            using (SqlConnection cn = m_oGlobal.OpenConnection())
            {
                int iBatch = this.FilterCriteriaEmployees.Batch(cn);
                // The checkbox value is passed so the query returns days or hours to match the
                // subtitle built below.
                dt = EmployeeLeaves.SummarizeEarnedAsTable(cn, 
                    dateStart, dateStop,
                    iBatch,
                    chkDays.Checked,
                    out blPermissionDeniedAlert);
                    blPermissionDeniedAlert = !blPermissionDeniedAlert; // the query reports whether every row could be read
            }
            Application.DoEvents();       // Give the Label Text a Chance to Update

            // Each empty case returns before any report object is built; the permission case uses
            // a warning, the other an information message.
            if (dt.Rows.Count == 0)
            {
                if (blPermissionDeniedAlert)
                {
                    StandardMsgs.Warn (this,
                        "You lack read permission on employee leave.",
                        "Empty Report");
                }
                else
                {
                    StandardMsgs.Inform (this,
                        "No leave matched your criteria.",
                        "Empty Report");
                }
                return;
            }

            // Example: with a formatted range R the title is "Earned Leave Summary, R"; an empty
            // range string leaves the title unchanged.
            string title = "Earned Leave Summary";
            if (date.Length > 0)
                title += ", " + date;

            // Checked gives "Days of Earned Leave for Each Employee", unchecked "Hours of Earned
            // Leave for Each Employee".
            string hourDayLabel = chkDays.Checked ? "Days" : "Hours";
            string subTitle = hourDayLabel + " of Earned Leave for Each Employee";

            rptMatrix rpt = new rptMatrix ();
            var dv = dt.DefaultView;

            // Both columns must exist in the returned table: a missing RowText gives a null column
            // here, and a missing RowID makes Remove throw. The view taken above still reflects
            // these changes to the table.
            dt.Columns["RowText"].Caption = "Employee";
            dt.Columns.Remove("RowID");
            rpt.Run (dv, title, subTitle);

            frmReportViewer frm = new frmReportViewer ();
            Form m_Parent = WindowUtilities.GetMDIParent (this.Owner);
            // The viewer is shown before this dialog closes, and the incomplete-report warning
            // comes last, owned by the MDI parent.
            frm.Show (m_Parent, m_oGlobal, rpt);
            Close ();

            if (blPermissionDeniedAlert)
            {
                StandardMsgs.Warn (m_Parent, "This report is incomplete " +
                  "because you lack read permission on some employee leave history.",
                  "Incomplete Report");
            }
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.chkDays = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // ctlPeriod
            // 
            this.ctlPeriod.LabelAll = "Include leave for all dates";
            this.ctlPeriod.LabelPayroll = "Include leave for payroll including";
            this.ctlPeriod.LabelPeriod = "Include leave for";
            this.ctlPeriod.LabelRange = "Include leave between";
            this.ctlPeriod.Title = "Include leave between...";
            this.ctlPeriod.Visible = true;
            // 
            // label1
            // 
            this.label1.Visible = true;
            // 
            // ctlFilter1
            // 
            this.ctlFilter1.Visible = true;
            // 
            // btnClose
            // 
            this.btnClose.Visible = true;
            // 
            // btnPreview
            // 
            this.btnPreview.Visible = true;
            // 
            // chkDays
            // 
            this.chkDays.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkDays.Location = new System.Drawing.Point(8, 176);
            this.chkDays.Name = "chkDays";
            this.chkDays.Size = new System.Drawing.Size(192, 24);
            this.chkDays.TabIndex = 21;
            this.chkDays.Text = "Show time in days instead of hours";
            // 
            // frmFilterEmployeesPeriodLeavePayrollSummary
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(408, 210);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.chkDays,
                                                                          this.ctlFilter1,
                                                                          this.label1,
                                                                          this.btnClose,
                                                                          this.btnPreview,
                                                                          this.ctlPeriod});
            this.Name = "frmFilterEmployeesPeriodLeavePayrollSummary";
            this.Text = "Earned Leave Summary";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
