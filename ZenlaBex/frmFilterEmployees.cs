/*
 * Base dialog for employee-filtered reports. It pairs a filter control bound to a
 * FilterCriteriaEmployees object with Preview and Cancel buttons. Derived forms show it through
 * the protected ShowDialog, which stores the global object, makes sure criteria exist, binds the
 * filter control to them and then shows the form modally. Preview calls the virtual OpenReport,
 * which does nothing here; subclasses override it to run their report and decide whether to close.
 * Cancel closes the form through its DialogResult.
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
using SelriVel;

namespace ZenlaBex
{
    public class frmFilterEmployees : System.Windows.Forms.Form
    {
        protected System.Windows.Forms.Label label1;
        protected SelriVel.ctlFilter ctlFilter1;
        protected System.Windows.Forms.Button btnClose;
        protected System.Windows.Forms.Button btnPreview;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Public so it can be preset before ShowDialog; if it is left null, ShowDialog creates an
        /// empty one.
        /// </summary>
        public FilterCriteriaEmployees FilterCriteriaEmployees = null;
        /// <summary>
        /// Null until ShowDialog(owner, global) runs, so OpenReport overrides can rely on it only
        /// after that call.
        /// </summary>
        protected Global m_oGlobal;

        public frmFilterEmployees()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }


        private void btnPreview_Click(object sender, System.EventArgs e)
        {
            this.OpenReport();
        }

        protected virtual void ShowDialog(IWin32Window owner, Global global)
        {
            m_oGlobal = global;

            if ( this.FilterCriteriaEmployees == null )
                this.FilterCriteriaEmployees = new FilterCriteriaEmployees();
            // The filter control is bound only after the null check, so it never receives a null
            // criteria object.
            this.ctlFilter1.Init(global, this.FilterCriteriaEmployees);

            this.ShowDialog(owner);
        }

        /// <summary>
        /// Empty here, so Preview does nothing unless a subclass overrides this method.
        /// </summary>
        protected virtual void OpenReport()
        {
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
            this.label1 = new System.Windows.Forms.Label();
            this.ctlFilter1 = new SelriVel.ctlFilter();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnPreview = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(152, 21);
            this.label1.TabIndex = 10;
            this.label1.Text = "Include employees matching";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ctlFilter1
            // 
            this.ctlFilter1.Location = new System.Drawing.Point(160, 8);
            this.ctlFilter1.Name = "ctlFilter1";
            this.ctlFilter1.Size = new System.Drawing.Size(240, 21);
            this.ctlFilter1.TabIndex = 11;
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnClose.Location = new System.Drawing.Point(304, 40);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(96, 24);
            this.btnClose.TabIndex = 34;
            this.btnClose.Text = "&Cancel";
            // 
            // btnPreview
            // 
            this.btnPreview.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnPreview.Location = new System.Drawing.Point(200, 40);
            this.btnPreview.Name = "btnPreview";
            this.btnPreview.Size = new System.Drawing.Size(96, 24);
            this.btnPreview.TabIndex = 33;
            this.btnPreview.Text = "&Preview...";
            this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
            // 
            // frmFilterEmployees
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(408, 69);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                this.label1,
                ctlFilter1,
                this.btnClose,
                this.btnPreview
            });
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmFilterEmployees";
            this.ShowInTaskbar = false;
            this.Text = "Filter";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
