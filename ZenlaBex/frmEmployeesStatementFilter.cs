/*
 * Statement-printing dialog built on frmFilterEmployees, adding a control for statement options
 * beside the inherited employee filter. ShowDialog loads the statement options and a copy of the
 * saved employee filter from user settings, then lets the base show the form. The base calls
 * OpenReport when Preview is clicked. It writes both settings back, resolves the filter to a batch
 * number over a short-lived connection and runs the statements dated today. The form closes only
 * when the run reports success.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using DataDynamics.ActiveReports;
using QuaroTo;
using WelleFen;
using WellaRia;

namespace ZenlaBex
{
    public class frmEmployeesStatementFilter : frmFilterEmployees
    {
        private ctlStatementFilter ctlSFilter;

        public void ShowDialog(IWin32Window owner, Global global)
        {
            this.ctlSFilter.Init(global.UserSettings.StatementFilter);
            // The dialog edits a fresh copy of the saved filter; user settings change only when
            // OpenReport copies it back.
            this.FilterCriteriaEmployees = new FilterCriteriaEmployees();
            global.UserSettings.StatementEmployeeFilter.CopyTo(this.FilterCriteriaEmployees);
            // The base keeps this instance because it creates a new one only when the field is
            // still null.
            base.ShowDialog(owner, global);
        }

        protected override void OpenReport()
        {
            // Settings are saved before the statement runs, so the choices persist even when the
            // run does not succeed.
            this.FilterCriteriaEmployees.CopyTo(this.m_oGlobal.UserSettings.StatementEmployeeFilter);
            this.ctlSFilter.Save();
            Int32 batch;
            using (SqlConnection cn = this.m_oGlobal.OpenConnection())
            {
                // The batch is obtained inside the using block, so the connection is already
                // closed when the statements run.
                batch = this.FilterCriteriaEmployees.Batch(cn);
            }
            bool bIsOK = ZenlaBex.Reports.RunStatement(this.Owner, this.m_oGlobal, batch, DateTime.Today, this.m_oGlobal.UserSettings.StatementFilter);
            // When the run returns false, the dialog stays open.
            if (bIsOK)
                this.Close();
        }
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public frmEmployeesStatementFilter()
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
            this.ctlSFilter = new ctlStatementFilter();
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
            this.btnClose.Location = new System.Drawing.Point(208, 200);
            this.btnClose.TabIndex = 110;
            this.btnClose.Visible = true;
            // 
            // btnPreview
            // 
            this.btnPreview.Location = new System.Drawing.Point(104, 200);
            this.btnPreview.TabIndex = 100;
            this.btnPreview.Visible = true;
            // 
            // ctlSFilter
            // 
            this.ctlSFilter.Location = new System.Drawing.Point(8, 32);
            this.ctlSFilter.Name = "ctlSFilter";
            this.ctlSFilter.Size = new System.Drawing.Size(296, 160);
            this.ctlSFilter.TabIndex = 111;
            // 
            // frmEmployeesStatementFilter
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(314, 232);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.btnPreview,
                                                                          this.label1,
                                                                          this.ctlFilter1,
                                                                          this.btnClose,
                                                                          this.ctlSFilter});
            this.Name = "frmEmployeesStatementFilter";
            this.Text = "Print Statements";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
