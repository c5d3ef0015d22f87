/*
 * Collects an as-of date, an employee filter and a days-versus-hours choice, then runs the
 * available leave summary report. ShowDialog loads the saved days-versus-hours choice into the
 * checkbox before the inherited dialog opens. OpenReport writes the checkbox back to the same
 * setting before running the report, so the next dialog starts with the last choice. The dialog
 * closes only when the report call returns true; on false it stays open with the user's entries
 * intact.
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
    public class frmFilterEmployeesAvailableLeaveSummary : frmFilterEmployees
    {
        private System.Windows.Forms.DateTimePicker dtpStart;
        private System.Windows.Forms.LinkLabel lnkTip;
        private System.Windows.Forms.CheckBox chkDays;
        private System.Windows.Forms.Label label2;
       
        public frmFilterEmployeesAvailableLeaveSummary()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// The checkbox is set before the base call so the dialog already shows the stored choice
        /// when it appears.
        /// </summary>
        public void ShowDialog(IWin32Window owner, Global global)
        {
            chkDays.Checked = global.UserSettings.LeaveShowDaysInsteadOfHours;
            base.ShowDialog (owner, global);
        }

        protected override void OpenReport()
        {
            // The MDI parent is found from Owner and passed on, so the report is shown under the
            // main window rather than under this dialog.
            Form m_Parent = WindowUtilities.GetMDIParent (this.Owner);

            //Update the user settings
            m_oGlobal.UserSettings.LeaveShowDaysInsteadOfHours = chkDays.Checked;

            // The setting is saved before this call, so it is kept even when the report returns
            // false and the dialog stays open.
            if (Reports.RunAvailableLeaveSummary (this.m_oGlobal,
                m_Parent,
                this.dtpStart.Value,
                this.FilterCriteriaEmployees,
                chkDays.Checked))
            {
                Close();
            }
        }

        private void lnkTip_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            // Shows a fixed help text in a message box; nothing on the form changes.
            StandardMsgs.Inform (ApexHelp.TipAvailableVsAccumulated, "Available Vs Accumulated Leave");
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
            this.lnkTip = new System.Windows.Forms.LinkLabel();
            this.chkDays = new System.Windows.Forms.CheckBox();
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
            this.btnClose.Location = new System.Drawing.Point(304, 96);
            this.btnClose.TabIndex = 52;
            this.btnClose.Visible = true;
            // 
            // btnPreview
            // 
            this.btnPreview.Location = new System.Drawing.Point(200, 96);
            this.btnPreview.TabIndex = 50;
            this.btnPreview.Visible = true;
            // 
            // dtpStart
            // 
            this.dtpStart.Location = new System.Drawing.Point(176, 40);
            this.dtpStart.Name = "dtpStart";
            this.dtpStart.TabIndex = 31;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 40);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(168, 20);
            this.label2.TabIndex = 20;
            this.label2.Text = "Show Available Leave as of";
            this.label2.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // lnkTip
            // 
            this.lnkTip.Location = new System.Drawing.Point(8, 64);
            this.lnkTip.Name = "lnkTip";
            this.lnkTip.Size = new System.Drawing.Size(408, 23);
            this.lnkTip.TabIndex = 35;
            this.lnkTip.TabStop = true;
            this.lnkTip.Text = "What is the difference between \"Available Leave\" and \"Accumulated Leave\"?";
            this.lnkTip.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.lnkTip.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkTip_LinkClicked);
            // 
            // chkDays
            // 
            this.chkDays.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkDays.Location = new System.Drawing.Point(8, 96);
            this.chkDays.Name = "chkDays";
            this.chkDays.Size = new System.Drawing.Size(192, 24);
            this.chkDays.TabIndex = 41;
            this.chkDays.Text = "Show time in days instead of hours";
            // 
            // frmFilterEmployeesAvailableLeaveSummary
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(426, 128);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.chkDays,
                                                                          this.ctlFilter1,
                                                                          this.label1,
                                                                          this.btnClose,
                                                                          this.btnPreview,
                                                                          this.lnkTip,
                                                                          this.label2,
                                                                          this.dtpStart});
            this.Name = "frmFilterEmployeesAvailableLeaveSummary";
            this.Text = "Available Leave Summary";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
