/*
 * Collects an as-of date and an employee filter and passes them to the leave accrual summary
 * report, together with the MDI parent that the report is shown under. The dialog closes only when
 * that call returns true; otherwise it stays open with the current choices.
 */
using System.ComponentModel;
using System.Drawing;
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
    public class frmFilterEmployeesLeaveAccrualSummary : frmFilterEmployees
    {
        private System.Windows.Forms.DateTimePicker dtpStart;
        private System.Windows.Forms.Label label2;
       
        public frmFilterEmployeesLeaveAccrualSummary()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Adds nothing to the base dialog; unlike the available leave form, no user setting is
        /// loaded here.
        /// </summary>
        public void ShowDialog(IWin32Window owner, Global global)
        {
            base.ShowDialog (owner, global);
        }

        protected override void OpenReport()
        {
            Form m_Parent = WindowUtilities.GetMDIParent (this.Owner);

            // The picker value is passed as it is, including its time-of-day part, and no settings
            // are saved before the call.
            if (Reports.RunLeaveAccrualSummary (this.m_oGlobal,
                m_Parent,
                this.dtpStart.Value,
                this.FilterCriteriaEmployees))
            {
               Close();
            }
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.dtpStart = new System.Windows.Forms.DateTimePicker();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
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
            this.btnClose.Location = new System.Drawing.Point(304, 72);
            this.btnClose.Visible = true;
            // 
            // btnPreview
            // 
            this.btnPreview.Location = new System.Drawing.Point(200, 72);
            this.btnPreview.Visible = true;
            // 
            // dtpStart
            // 
            this.dtpStart.Location = new System.Drawing.Point(160, 40);
            this.dtpStart.Name = "dtpStart";
            this.dtpStart.TabIndex = 31;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 40);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(152, 20);
            this.label2.TabIndex = 20;
            this.label2.Text = "Show Available Leave as of";
            this.label2.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // frmFilterEmployeesLeaveAccrualSummary
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(410, 104);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.ctlFilter1,
                                                                          this.label1,
                                                                          this.btnClose,
                                                                          this.btnPreview,
                                                                          this.label2,
                                                                          this.dtpStart});
            this.Name = "frmFilterEmployeesLeaveAccrualSummary";
            this.Text = "Summary of Leave Accrual Rates";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
