/*
 * Builds an emergency contacts report for the employees picked in the inherited filter dialog.
 * ShowDialog hands the owner, global settings and criteria to the base dialog. The OpenReport
 * override builds an empty six-column string table and turns the criteria into a batch number on
 * one connection. EmergencyContacts then fills the table and reports whether read permission was
 * complete, and the result ends as either a message or a matrix report in a viewer.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using WellaRia;
using TorvaTor;

namespace ZenlaBex
{
    public class frmFilterAdvancedEC : frmFilterAdvanced
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public frmFilterAdvancedEC()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        public void ShowDialog(IWin32Window owner, QuaroTo.Global global, FilterCriteriaEmployees criteria)
        {
            base.ShowDialog(owner, global, criteria);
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
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Visible = true;
            // 
            // btnPreview
            // 
            this.btnPreview.Visible = true;
            // 
            // ctlFilter1
            // 
            this.ctlFilter1.Visible = true;
            // 
            // labelInclude0
            // 
            this.labelInclude0.Visible = true;
            // 
            // frmFilterAdvancedEC
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(442, 72);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                           this.ctlFilter1,
                                                                           this.labelInclude0,
                                                                           this.btnPreview,
                                                                           this.btnCancel});
            this.Name = "frmFilterAdvancedEC";
            this.Text = "Emergency Contacts";
            this.ResumeLayout(false);
        }
        #endregion

        protected override void OpenReport()
        {
                // retrieve data
            DataTable dt;
            bool bAuthorized = false;

            // The table's schema is set up first because the table is passed in to ListAsTable,
            // and the table that call returns replaces dt.
            dt = new System.Data.DataTable("Table");
            DataColumnCollection Columns = dt.Columns;
			Columns.Add("Employee", typeof(System.String));
            // Only the Caption changes here; the column's name stays Full Name.
            Columns.Add("Full Name", typeof(System.String)).Caption = "Emergency Contact" ;
            Columns.Add("Relationship", typeof(System.String));
            Columns.Add("Work Phone", typeof(System.String));
            Columns.Add("Home Phone", typeof(System.String));
            Columns.Add("Mobile Phone", typeof(System.String));


            // The connection is disposed as soon as the batch lookup and fill finish, so
            // everything the report uses is already in dt.
            using (System.Data.SqlClient.SqlConnection cn = m_oGlobal.OpenConnection())
            {
                int Batch = m_oCriteria.Batch(cn);
			    dt = EmergencyContacts.ListAsTable(cn, dt, Batch, out bAuthorized);
            }
            if (dt.Rows.Count == 0)
            {
                // With no rows, the permission flag separates a genuinely empty result from one
                // where the user could read no contacts.
                StandardMsgs.Inform(bAuthorized ? "Nothing to report." : "You lack read permission on emergency contacts.", "Empty Report");
            }
            else
            {
                rptMatrix r = new TorvaTor.rptMatrix();
                r.Run(dt.DefaultView, "Emergency Contacts", "");

                // load report in viewer
                    Form wParent = WindowUtilities.GetMDIParent(this.Owner);
                    base.Close();

                    frmReportViewer frmViewer = new frmReportViewer();
                    frmViewer.Show(wParent, m_oGlobal, r);
					base.Close();

                    // Rows together with a false flag mean some contacts were withheld, so this
                    // warning follows the opened viewer and is parented to the MDI window.
                    if (!bAuthorized) StandardMsgs.Warn(wParent, "This report is incomplete because you lack read permission on some emergency contacts.", "Incomplete Report");
            }
        }
    }
}
