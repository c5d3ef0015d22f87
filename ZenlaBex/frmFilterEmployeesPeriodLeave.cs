/*
 * Lists leave calendar entries in a chosen period for the filtered employees, with an option to
 * show the initials of covering employees. ShowDialog loads that option from the user settings
 * before the period dialog opens. OpenReport reads the period and fetches the entries on one
 * connection into a DataTable, then stops with a message if there are none. Otherwise it saves the
 * option back to the settings, runs the leave history report and shows it in a viewer under the
 * MDI parent.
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
using System.Data.SqlClient;

namespace ZenlaBex
{
    public class frmFilterEmployeesPeriodLeave : frmFilterEmployeesPeriod
    {
        private System.Windows.Forms.CheckBox chkCovering;

        public frmFilterEmployeesPeriodLeave()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        public void ShowDialog(IWin32Window owner, Global global, SelectedPeriod selectedPeriod)
        {
            // The checkbox is set before the base call, which sets up the period control and opens
            // the dialog.
            this.chkCovering.Checked = global.UserSettings.ShowCoveringEmployee;
            base.ShowDialog(owner, global, selectedPeriod);
        }

        protected override void OpenReport()
        {
            DataTable dt;
            DateTime dateStart;
            DateTime dateStop;

            // The range comes from the inherited period control and is passed to the query
            // unchanged.
            this.GetPeriod(out dateStart, out dateStop);

            using (SqlConnection cn = m_oGlobal.OpenConnection())
            {
                int iBatch = this.FilterCriteriaEmployees.Batch (cn);
                using (IDataReader dr = EmployeeLeaves.ListCalendarEntriesAsReader (cn, 
                          iBatch, dateStart, dateStop,
                          LeaveCalendarOptionMaskEnum.IncludePendingIfReadAllowed,
                          int.MaxValue))
                {
                    // The table must be filled inside this block, because leaving it disposes the
                    // reader and then the connection.
                    dt = Data.ConvertDataReaderToDataTable (dr);
                }
            }
            Application.DoEvents();

            // The early return comes before the settings update, so an empty result does not save
            // the covering option.
            if (dt.Rows.Count == 0) 
            {
                StandardMsgs.Inform (this,"No leave matched your criteria.", "Empty Report");
                return;
            }

            //Update the user settings with the following preferences      
            m_oGlobal.UserSettings.ShowCoveringEmployee = chkCovering.Checked;

            // create the report
            var rpt = new rptLeaveHistory ();
            // The same checkbox value that was just saved also controls the report layout.
            rpt.Run (dt, chkCovering.Checked);

            // construct and open a new form to show the report
            var frm = new frmReportViewer ();
            // The parent is looked up before Close, and the viewer is shown under it rather than
            // under this closing dialog.
            var m_Parent = WindowUtilities.GetMDIParent (this.Owner);
            Close ();
            frm.Show (m_Parent, m_oGlobal, rpt);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.chkCovering = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // ctlPeriod
            // 
            this.ctlPeriod.Visible = true;
            // 
            // label1
            // 
            this.label1.Visible = true;
            // 
            // btnClose
            // 
            this.btnClose.Visible = true;
            // 
            // btnPreview
            // 
            this.btnPreview.Visible = true;
            // 
            // chkCovering
            // 
            this.chkCovering.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkCovering.Location = new System.Drawing.Point(8, 176);
            this.chkCovering.Name = "chkCovering";
            this.chkCovering.Size = new System.Drawing.Size(192, 24);
            this.chkCovering.TabIndex = 21;
            this.chkCovering.Text = "List initials of covering employees";
            // 
            // frmFilterEmployeesPeriodLeave
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(408, 208);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.label1,
                                                                          this.btnClose,
                                                                          this.btnPreview,
                                                                          this.ctlPeriod,
                                                                          this.chkCovering});
            this.Name = "frmFilterEmployeesPeriodLeave";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
