/*
 * Base dialog for employee reports that also need a date range; it adds a period control to the
 * inherited employee filter. Derived forms call the three-argument ShowDialog, which sets up the
 * period control with a starting selection before the inherited dialog opens. They later read the
 * chosen range through GetPeriod. The two-argument ShowDialog is overridden to throw, so a derived
 * form cannot open this way without a period.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using QuaroTo;
using WellaRia;
using WelleFen;
using PrisaTia;
using SelriVel;
using GalneTec;

namespace ZenlaBex
{
    public class frmFilterEmployeesPeriod : frmFilterEmployees
    {
        /// <summary>
        /// Protected so derived forms can relabel, move and resize it in their own
        /// InitializeComponent, as the training and earned leave forms do.
        /// </summary>
        protected ctlFilterList ctlPeriod;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public frmFilterEmployeesPeriod()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Throws every time, so any call that reaches this override fails, including a virtual
        /// call from the base form.
        /// </summary>
        protected override void ShowDialog(IWin32Window owner, Global global)
        {
            throw new ApplicationException("Invalid call to frmFilterEmployees.ShowDialog(IWin32Window, Global). Call ShowDialog(IWin32Window, Global, SelectedPeriod) instead.");
        }

        protected void ShowDialog(IWin32Window owner, Global global, SelectedPeriod selectedPeriod)
        {
            // Init runs before the base call, so the control already holds the starting period
            // when the dialog appears.
            this.ctlPeriod.Init(global, selectedPeriod);
            base.ShowDialog(owner, global);
        }

        /// <summary>
        /// Returns the control's current start and stop unchanged; it relies on ShowDialog having
        /// called Init on the control first.
        /// </summary>
        public void GetPeriod(out DateTime start, out DateTime stop)
        {
            this.ctlPeriod.GetPeriod(out start, out stop);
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
            this.ctlPeriod = new ctlFilterList();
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
            this.btnClose.Location = new System.Drawing.Point(304, 176);
            this.btnClose.Visible = true;
            // 
            // btnPreview
            // 
            this.btnPreview.Location = new System.Drawing.Point(200, 176);
            this.btnPreview.Visible = true;
            // 
            // ctlPeriod
            // 
            this.ctlPeriod.LabelAll = "List entries for all dates";
            this.ctlPeriod.LabelPayroll = "List entries for payroll including";
            this.ctlPeriod.LabelPeriod = "List entries for";
            this.ctlPeriod.LabelRange = "List entries between";
            this.ctlPeriod.Location = new System.Drawing.Point(8, 40);
            this.ctlPeriod.Name = "ctlPeriod";
            this.ctlPeriod.Size = new System.Drawing.Size(392, 128);
            this.ctlPeriod.TabIndex = 20;
            this.ctlPeriod.Title = "List entries between...";
            // 
            // frmFilterEmployeesPeriod
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(408, 210);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.ctlFilter1,
                                                                          this.label1,
                                                                          this.btnClose,
                                                                          this.btnPreview,
                                                                          this.ctlPeriod});
            this.Name = "frmFilterEmployeesPeriod";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
