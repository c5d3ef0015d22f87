/*
 * Single-employee leave-of-absence report dialog built on the base employee filter. It adds a
 * read-only leave grid, which is reloaded for the employee shown at start, after the picker first
 * loads, and whenever the user commits a different employee. Preview, once the base has checked
 * the employee, also requires a leave row. It then runs the single-LOA report for that row and
 * closes the dialog.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using WelleFen;
using PrisaTia;
using QuaroTo;

namespace ZenlaBex
{
    // This form is the Filter for LOA - single employee.
    public class frmFilterEmployeeLOA : frmFilterEmployee
    {
        private ctlLeaveEmployeeDetailRO ctlLeave;
        private System.Windows.Forms.Label label1;

        private System.ComponentModel.Container components = null;

        public frmFilterEmployeeLOA()
		{
			InitializeComponent();
		}
        public void ShowDialog(IWin32Window owner, QuaroTo.Global global, NullableInt employeeID)
        {
            // Loaded before base.ShowDialog, which blocks until the form closes.
            RefreshLeave(global, employeeID);
            // The global object is passed directly to RefreshLeave because m_oGlobal is set only
            // inside base.ShowDialog.
            base.ShowDialog(owner, global, employeeID);
        }
        /// <summary>
        /// Reloads the leave list each time the user commits a different employee, and once the
        /// people list first loads, which may pick an employee itself.
        /// </summary>
        private void ctlEmployeeID_SelectionChangeCommitted(object sender, System.EventArgs e)
        {
            // Uses m_oGlobal, which the base stores before it requeries the picker, so it is set
            // even when the first-load event fires.
            RefreshLeave(m_oGlobal, ctlEmployeeID.SelectedID);
        }
        private void RefreshLeave(QuaroTo.Global global, NullableInt employeeID)
        {
            // With no employee the grid is only disabled. Its earlier rows are not cleared.
            if (employeeID.IsNull)
            {
                // A grid that has been loaded before keeps its rows but cannot be used while no
                // employee is selected.
                ctlLeave.Enabled = false;
                return;
            }
            
            ctlLeave.Enabled = true;
            // MinValue to MaxValue loads leave for every date.
            using (SqlConnection conn = global.OpenConnection())
                ctlLeave.Requery(conn, employeeID.ID, 
                    DateTime.MinValue, DateTime.MaxValue, false, true, true);
        }

        protected override void OpenReportAfterVerifyingEmployeeSelection()
        {
            // The base has already checked the employee. The dialog stays open until a leave is
            // also chosen.
            if (ctlLeave.IsNothingSelected())
            {
                StandardMsgs.Warn(this, "Select a leave of absence and try again.", "Nothing Is Selected");
            }
            else
            {
                // The report receives the leave ID selected in the grid. The designer starts
                // SelectedUsedLeaveID at 0.
                Reports.RunSingleLOA(this, m_oGlobal, ctlLeave.SelectedUsedLeaveID);
                // Closes only after the report call returns. A warning leaves the dialog open.
                base.Close();
            }
        }

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        #region Windows Form Designer generated code
        /// <summary>
        /// Repositions the inherited controls and attaches both picker events, commit and first
        /// load, to the same reload handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.ctlLeave = new ZenlaBex.ctlLeaveEmployeeDetailRO();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(536, 232);
            this.btnClose.TabIndex = 4;
            this.btnClose.Visible = true;
            // 
            // btnPreview
            // 
            this.btnPreview.Location = new System.Drawing.Point(432, 232);
            this.btnPreview.TabIndex = 3;
            this.btnPreview.Visible = true;
            // 
            // ctlEmployeeID
            // 
            this.ctlEmployeeID.Visible = true;
            this.ctlEmployeeID.SelectionChangeCommitted += new System.EventHandler(this.ctlEmployeeID_SelectionChangeCommitted);
            this.ctlEmployeeID.RequeriedFirstTime += new System.EventHandler(this.ctlEmployeeID_SelectionChangeCommitted);
            // 
            // label3
            // 
            this.label3.Visible = true;
            // 
            // ctlLeave
            // 
            this.ctlLeave.Enabled = false;
            this.ctlLeave.Location = new System.Drawing.Point(8, 32);
            this.ctlLeave.Name = "ctlLeave";
            this.ctlLeave.SelectedUsedLeaveID = 0;
            this.ctlLeave.Size = new System.Drawing.Size(624, 192);
            this.ctlLeave.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 232);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(384, 23);
            this.label1.TabIndex = 5;
            this.label1.Text = "Select an employee and a leave of absence, and click PREVIEW.";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // frmFilterEmployeeLOA
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(642, 264);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.btnClose,
                                                                          this.btnPreview,
                                                                          this.ctlEmployeeID,
                                                                          this.label3,
                                                                          this.label1,
                                                                          this.ctlLeave});
            this.Name = "frmFilterEmployeeLOA";
            this.Text = "Single Leave of Absence";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
