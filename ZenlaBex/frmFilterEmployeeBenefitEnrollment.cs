/*
 * Filter dialog for the benefit enrollment report, built on the base employee filter form. Once
 * the base form has verified the employee selection, it runs the benefits report for that employee
 * and closes itself only when that run returns true.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using QuaroTo;
using WelleFen;

namespace ZenlaBex
{
	// This form is the Filter for Benefit Enrollment Report
	public class frmFilterEmployeeBenefitEnrollment : frmFilterEmployee
	{
        public string Currency;
        public bool OpenedReport = false;

        public frmFilterEmployeeBenefitEnrollment()
		{
			InitializeComponent();
		}

        public void ShowDialog(IWin32Window owner, QuaroTo.Global global, NullableInt employeeID)
        {
            // Show this form.
            base.ShowDialog(owner, global, employeeID);
        }

        protected override void OpenReportAfterVerifyingEmployeeSelection()
        {
            // On false the form stays open, and OpenedReport lets the caller check the outcome
            // after the dialog returns.
            OpenedReport = Reports.RunBenefitsForEmployee(this, m_oGlobal, EmployeeID.ID);
            if (OpenedReport)
            {
                this.Close();
            }
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
			this.SuspendLayout();
			// 
			// btnClose
			// 
			this.btnClose.Visible = true;
			// 
			// btnPreview
			// 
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
			// frmFilterEmployeeBenefitEnrollment
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(284, 71);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {this.btnClose,
																		  this.btnPreview,
																		  this.ctlEmployeeID,
																		  this.label3});
			this.Name = "frmFilterEmployeeBenefitEnrollment";
			this.Text = "Filter Benefit Enrollment Report";
			this.ResumeLayout(false);
        }
        #endregion
	}
}
