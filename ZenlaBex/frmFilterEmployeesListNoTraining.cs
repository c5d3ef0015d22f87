/*
 * Reports employees who lack one chosen type of training, within a period set on the inherited
 * period control and for the employees chosen in the inherited filter. ShowDialog fills the
 * training list from the database, then opens the period dialog preset to all dates. OpenReport
 * reads the period and the options and runs the query into a DataTable on one connection. It then
 * either shows a matrix report in a viewer under the MDI parent or explains why nothing was
 * listed. When the query reports that some rows could not be read, the user is told that the
 * result is incomplete, or empty for that reason. Exceptions inside the query and report steps are
 * caught and shown as a report error.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using QuaroTo;
using WellaRia;
using WelleFen;
using PrisaTia;
using SelriVel;
using GalneTec;
using TorvaTor;

namespace ZenlaBex
{
    public class frmFilterEmployeesListNoTraining : frmFilterEmployeesPeriod
    {
        /// <summary>
        /// Training type drop-down; its selected id goes to the query and its selected text into
        /// the report title.
        /// </summary>
        private SelriVel.ctlSelectTraining ctlTrainings;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox groupBox1;
        /// <summary>
        /// Only radNeverTrained.Checked is read in OpenReport; radExpired, checked by default,
        /// stands for the other choice.
        /// </summary>
        private System.Windows.Forms.RadioButton radExpired;
        private System.Windows.Forms.RadioButton radNeverTrained;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public frmFilterEmployeesListNoTraining()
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
            if (disposing && (components != null))
            {
                components.Dispose();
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
            this.ctlTrainings = new SelriVel.ctlSelectTraining();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.radNeverTrained = new System.Windows.Forms.RadioButton();
            this.radExpired = new System.Windows.Forms.RadioButton();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ctlPeriod
            // 
            this.ctlPeriod.LabelAll = "Consider all training";
            this.ctlPeriod.LabelPayroll = "Consider training for payroll including";
            this.ctlPeriod.LabelPeriod = "Consider training for";
            this.ctlPeriod.LabelRange = "Consider training between";
            this.ctlPeriod.Location = new System.Drawing.Point(8, 64);
            this.ctlPeriod.Size = new System.Drawing.Size(408, 128);
            this.ctlPeriod.Title = "Consider training between...";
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
            this.btnClose.Location = new System.Drawing.Point(320, 288);
            this.btnClose.TabIndex = 1010;
            this.btnClose.Visible = true;
            // 
            // btnPreview
            // 
            this.btnPreview.Location = new System.Drawing.Point(216, 288);
            this.btnPreview.TabIndex = 1000;
            this.btnPreview.Visible = true;
            // 
            // ctlTrainings
            // 
            this.ctlTrainings.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ctlTrainings.Location = new System.Drawing.Point(160, 32);
            this.ctlTrainings.MaxDropDownItems = 8;
            this.ctlTrainings.Name = "ctlTrainings";
            this.ctlTrainings.Size = new System.Drawing.Size(240, 21);
            this.ctlTrainings.TabIndex = 21;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(56, 32);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(104, 21);
            this.label2.TabIndex = 20;
            this.label2.Text = "Type of Training";
            this.label2.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                    this.radNeverTrained,
                                                                                    this.radExpired});
            this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox1.Location = new System.Drawing.Point(8, 200);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(408, 80);
            this.groupBox1.TabIndex = 30;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Expired Training";
            // 
            // radNeverTrained
            // 
            this.radNeverTrained.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.radNeverTrained.Location = new System.Drawing.Point(8, 48);
            this.radNeverTrained.Name = "radNeverTrained";
            this.radNeverTrained.Size = new System.Drawing.Size(344, 24);
            this.radNeverTrained.TabIndex = 1;
            this.radNeverTrained.Text = "List people who never trained and people with expired training";
            // 
            // radExpired
            // 
            this.radExpired.Checked = true;
            this.radExpired.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.radExpired.Location = new System.Drawing.Point(8, 24);
            this.radExpired.Name = "radExpired";
            this.radExpired.Size = new System.Drawing.Size(240, 24);
            this.radExpired.TabIndex = 0;
            this.radExpired.TabStop = true;
            this.radExpired.Text = "Only list people who never trained";
            // 
            // frmFilterEmployeesListNoTraining
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(426, 320);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.ctlFilter1,
                                                                          this.ctlPeriod,
                                                                          this.btnClose,
                                                                          this.btnPreview,
                                                                          this.label1,
                                                                          this.groupBox1,
                                                                          this.ctlTrainings,
                                                                          this.label2});
            this.Name = "frmFilterEmployeesListNoTraining";
            this.Text = "List People without Selected Training";
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        public void ShowDialog(IWin32Window owner, Global global)
        {
            // m_oGlobal is assigned here because the training list needs a connection before
            // base.ShowDialog is called.
            m_oGlobal = global;

            using (SqlConnection cn = m_oGlobal.OpenConnection())
            {
                // The list is filled on a short-lived connection that is closed again before the
                // dialog is shown.
                ctlTrainings.Requery (cn, NullableInt.Null, "");
            }

            // The period control starts on the Everything option, so all dates are considered
            // unless the user narrows them.
            base.ShowDialog (owner, 
                global,
                new SelectedPeriodStandard(PeriodOptionEnum.Everything));
        }

        /// <summary>
        /// Rolls back the transaction, when there is one, and shows the error.
        /// </summary>
        private void DataError(SqlTransaction transaction, Exception e)
        {
            if (transaction != null)
                transaction.Rollback();
            StandardMsgs.Err(this, e.Message, "Report Error");
        }

        protected override void OpenReport()
        {
            DateTime dateStart;
            DateTime dateStop;
            // The period is read outside the try block, so an exception from the period control
            // reaches the caller instead of the Report Error message.
            GetPeriod(out dateStart, out dateStop);
            SqlTransaction ctx = null;
            try
            {
                bool permDeniedOnSomeRows;
                DataTable dt;
                bool blIncludeExpiredTraining = radNeverTrained.Checked;
                // measureAgainst stays null unless expired training is included; in that case
                // today's date is passed with the query.
                NullableDate measureAgainst = NullableDate.Null;
                if (blIncludeExpiredTraining)
                {
                    measureAgainst.Date = DateTime.Today;
                }

                using (SqlConnection cn = m_oGlobal.OpenConnection())
                {
                    int iBatch = this.FilterCriteriaEmployees.Batch(cn);
                    // The radNeverTrained value goes to the query both as the include flag and
                    // through measureAgainst; the out flag is inverted right after the call.
                    dt = PersonXTrainings.ListPeopleWithoutTrainingAsTable(cn, iBatch, 
                        this.ctlTrainings.SelectedInt, 
                        this.radNeverTrained.Checked,
                        dateStart, dateStop, measureAgainst,
                        out permDeniedOnSomeRows);
                    permDeniedOnSomeRows = !permDeniedOnSomeRows; // the query reports whether every row could be read
                }
                Application.DoEvents();       // Give the Label Text a Chance to Update

                // With rows, a report is built and shown; with none, the permission flag decides
                // which of the two empty-report messages is shown.
                if (dt.Rows.Count > 0) 
                {
                    // Example: with a training named Safety and a non-empty formatted range R, the
                    // title is "Employees without Safety R"; with an empty range string no space
                    // or range is added.
                    string title = "Employees without " + ctlTrainings.SelectedText;
                    string date = NullableDate.FormatDateRange(dateStart, dateStop, DateFormat.Formatted);
                    string subtitle = "";

                    if (date.Length > 0) title += ' ' + date;

                    // The subtitle is set only when expired training is included; otherwise the
                    // report gets an empty subtitle.
                    if (blIncludeExpiredTraining)
                        subtitle = "Excluding Incomplete and Expired";
                    
                    // launch the report and report viewer
                    Form m_Parent = WindowUtilities.GetMDIParent (this.Owner);
                    // Footer totals and subtotals are both requested, and MyLayoutColumns decides
                    // which table columns appear.
                    rptMatrix rpt = new rptMatrix ();
                    // Use our custom method to set up layout columns
                    rpt.Run (dt.DefaultView,
                        title,
                        subtitle,
                        LayoutColumnCollectionFlagEnum.AddReportFooterWithTotals | LayoutColumnCollectionFlagEnum.IncludeSubTotal,
                        new TorvaTor.LayoutMatrixDelegate(MyLayoutColumns));
                    
                    // The viewer is shown before this dialog closes, and the permission notice
                    // comes last, owned by the MDI parent because this dialog is already closed.
                    frmReportViewer frm = new frmReportViewer ();
                    frm.Show (m_Parent, m_oGlobal, rpt);
                    Close ();

                    if (permDeniedOnSomeRows)
                    {
                        StandardMsgs.Inform (m_Parent,
                            "You lack read permission on some employee training.",
                            "Incomplete Report");
                    }
                } 
                else 
                {
                    // Here an empty table together with the flag means permission, not the
                    // criteria, may explain the empty result.
                    if (permDeniedOnSomeRows)
                    {
                        StandardMsgs.Inform (this,
                            "You lack read permission on employee training.",
                            "Empty Report");
                    }
                    else
                    {
                        StandardMsgs.Inform (this,
                            "No employee training matched your criteria.",
                            "Empty Report");
                    }
                }
            }
            catch (Exception ex)
            {
                // ctx is null at this point, so DataError skips the rollback and only shows the
                // exception message.
                DataError (ctx, ex);
            }
        }

        /// <summary>
        /// Adds up to three columns, in the order Person, Hours, Courses, each only if the table
        /// has it; a missing column is skipped silently, so a table with none of them gives no
        /// selected columns.
        /// </summary>
        private void MyLayoutColumns (ReportColumns selectedColumns, DataColumnCollection availableColumns)
        {
            if (availableColumns.Contains ("Person"))
            {
                selectedColumns.Add (availableColumns["Person"],
                    LayoutColumnFlagEnum.None);
            }
            if (availableColumns.Contains ("Hours"))
            {
                selectedColumns.Add (availableColumns["Hours"],
                    LayoutColumnFlagEnum.None);
            }
            if (availableColumns.Contains ("Courses"))
            {
                selectedColumns.Add (availableColumns["Courses"],
                    LayoutColumnFlagEnum.None);
            }
        }

    }
}
