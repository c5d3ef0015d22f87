/*
 * Lists the employees filling each position, for the employees chosen in the inherited filter.
 * OpenReport turns the filter into a batch number on one open connection and reads the matching
 * rows into a DataTable. It then releases the reader and the connection before any report work
 * starts. An empty table gives a message and leaves the dialog open. Otherwise the report is run,
 * this dialog is closed and the result is shown in a viewer under the MDI parent.
 */
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;
using GalneTec;
using SelriVel;

namespace ZenlaBex
{
    public class frmFilterEmployeesFillingPositions : frmFilterEmployees
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public frmFilterEmployeesFillingPositions()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Adds nothing to the base dialog; no settings need preloading for this report.
        /// </summary>
        public void ShowDialog(IWin32Window owner, Global global)
        {
            base.ShowDialog(owner, global);
        }

        protected override void OpenReport()
        {
            DataTable dt;

            using (SqlConnection cn = m_oGlobal.OpenConnection())
            {
                // construct and open a DataReader
                int iBatch = this.FilterCriteriaEmployees.Batch(cn);
                // The batch number from the filter is the only employee criterion the listing
                // query receives, and both calls use the same connection.
                using (IDataReader dr = Positions.ListFillingEmployeesAsReader(cn, iBatch)) 
                {
                    // The table must be filled inside this block, because leaving it disposes the
                    // reader and then the connection.
                    dt = Data.ConvertDataReaderToDataTable(dr);
                }
            }
            // Lets pending window messages run after the query, so the form can repaint before the
            // report is built.
            Application.DoEvents();

            // With no rows the method returns early and the dialog stays open, so the user can
            // change the filter and try again.
            if (dt.Rows.Count == 0)
            {
                StandardMsgs.Inform(this,"Nothing to report.", "Empty Report");
                return;
            }

            // create the report
            var report = new EmployeesFillingPositionsReport();
            report.DataSource = dt;
            report.Run();

            // construct and open a new form to show the report
            var frm = new frmReportViewer();
            // The parent is looked up before Close, while Owner is still available, and the viewer
            // is then shown under that parent instead of under this closing dialog.
            var m_Parent = WindowUtilities.GetMDIParent(this.Owner);
            Close();
            frm.Show(m_Parent, this.m_oGlobal, report);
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
            this.SuspendLayout();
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
            // frmFilterEmployeesFillingPositions
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(410, 71);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.label1,
            this.btnClose,
            this.btnPreview});
            this.Name = "frmFilterEmployeesFillingPositions";
            this.Text = "Employees Filling Each Position Report";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
