/*
 * Employee filter dialog with an added period picker. After the dialog closes, callers read the
 * chosen date range and period option through wrappers over ctlPeriod.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;
using QuaroTo;
using WelleFen;
using WellaRia;

namespace ZenlaBex
{
	public class frmFilterEmployeePeriod : frmFilterEmployee
	{
        protected ctlFilterList ctlPeriod;

        public frmFilterEmployeePeriod()
		{
			InitializeComponent();
		}

        public void GetPeriod(out DateTime start, out DateTime stop)
        {
            ctlPeriod.GetPeriod(out start, out stop);
        }

        public PeriodOptionEnum GetPeriodOpionEnum()
        {
            return ctlPeriod.GetPeriodOpionEnum();
        }

        protected void ShowDialog(IWin32Window owner, QuaroTo.Global global, NullableInt employeeID,
            SelectedPeriod selectedPeriod)
        {
            // Init runs before the base ShowDialog call so that the period list is set up with the
            // given selection before the form is displayed.
            ctlPeriod.Init(global, selectedPeriod);
            base.ShowDialog(owner, global, employeeID);
        }

        private void InitializeComponent()
        {
            this.ctlPeriod = new ZenlaBex.ctlFilterList();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(304, 176);
            this.btnClose.TabIndex = 21;
            this.btnClose.Visible = true;
            // 
            // btnPreview
            // 
            this.btnPreview.Location = new System.Drawing.Point(200, 176);
            this.btnPreview.TabIndex = 20;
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
            // ctlPeriod
            // 
            this.ctlPeriod.Location = new System.Drawing.Point(8, 40);
            this.ctlPeriod.Name = "ctlPeriod";
            this.ctlPeriod.Size = new System.Drawing.Size(392, 128);
            this.ctlPeriod.TabIndex = 10;
            // 
            // frmFilterEmployeePeriod
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(410, 210);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.btnClose,
                                                                          this.btnPreview,
                                                                          this.ctlEmployeeID,
                                                                          this.label3,
                                                                          this.ctlPeriod});
            this.Name = "frmFilterEmployeePeriod";
            this.ResumeLayout(false);

        }
    }
}
