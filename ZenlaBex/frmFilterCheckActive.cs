/*
 * Previews the certifications people hold, either as a detail list or as a summary, chosen by a
 * checkbox, with an option to exclude expired certifications. ShowDialog stores the closed
 * connection and shows the form modally. The Preview click opens the connection only for the
 * chosen query and closes it in a finally block. A report is built only when rows come back, so a
 * null report means an empty result: the user is told and the dialog stays open. Otherwise the
 * dialog closes and the viewer opens under the owner's MDI parent.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using DataDynamics.ActiveReports;
using WelleFen;
using PrisaTia;
using WellaRia;
using SelriVel;

namespace ZenlaBex
{
	/// <summary>
	/// Summary description for frmFilterCheckActive.
	/// </summary>
	public class frmFilterCheckActive : System.Windows.Forms.Form
	{
        #region fields and constructors
        private System.Windows.Forms.CheckBox chkHideExpired;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnPreview;
        private System.Windows.Forms.CheckBox chkListDetail;

		/// <summary>
		/// Required designer variable.
		/// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Supplied closed by ShowDialog and opened only inside btnPreview_Click.
        /// </summary>
        private SqlConnection m_oConnection;

		public frmFilterCheckActive()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
        #endregion

        /// <summary>
        /// The connection must be stored before the modal ShowDialog call, because the Preview
        /// handler reads it while the form is shown.
        /// </summary>
        public void ShowDialog(IWin32Window owner, SqlConnection connection)
        {
            m_oConnection = connection;
            this.ShowDialog(owner);
        }


        private void btnPreview_Click(object sender, System.EventArgs e)
        {
            DataTable oEmployees;
            // Starts null and is set only when a query returns rows. The null test below is the
            // one empty-result check for both branches.
            ActiveReport oReport = null;

            // The detail branch lists completed, renewed and expiration dates, and the summary
            // branch lists certifications per person. Both pass the hide-expired checkbox straight
            // to the query.
            if (this.chkListDetail.Checked)
            {
                m_oConnection.Open();
                try
                {
                    IDataReader oReader = PersonXCertifications.ListDetailAsDataReader(
                        m_oConnection, this.chkHideExpired.Checked);
                    // Copied into a DataTable so the rows stay usable after the connection closes.
                    oEmployees = Data.ConvertDataReaderToDataTable(oReader);
                }
                finally
                {
                    // Runs even if the query throws, and the exception then reaches the caller.
                    m_oConnection.Close();
                }

                if (oEmployees.Rows.Count > 0)
                {
                    CertificationExpiredReport oExpReport = new CertificationExpiredReport();
                    oExpReport.Run(oEmployees, "Person", "Certifications");
                    oReport = oExpReport;
                }
            }
            else
            {
                m_oConnection.Open();
                try
                {
                    IDataReader oReader = PersonXCertifications.ListSummaryAsDataReader(
                        m_oConnection, this.chkHideExpired.Checked);
                    oEmployees = Data.ConvertDataReaderToDataTable(oReader);
                }
                finally
                {
                    m_oConnection.Close();
                }
                // With zero rows no report is built, and oReport stays null.
                if (oEmployees.Rows.Count > 0)
                {
                    CertificationEmployeesReport oSummReport = new CertificationEmployeesReport();
                    oSummReport.Run(oEmployees, "Certifications");
                    oReport = oSummReport;
                }
            }

            // Neither branch returned rows, so the user is told and the dialog stays open.
            if (oReport == null)
            {
                StandardMsgs.Inform(this, "No certifications", "Empty Report");
                return;
            }

            // The MDI parent is taken from Owner before Close. The viewer is shown under it rather
            // than under this closing dialog.
            Form oOwner = WindowUtilities.GetMDIParent((Form) Owner);
            frmReportViewer oViewer = new frmReportViewer();
            this.Close();
            oViewer.Show(oOwner, oReport);
        }


        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnPreview = new System.Windows.Forms.Button();
            this.chkHideExpired = new System.Windows.Forms.CheckBox();
            this.chkListDetail = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(76, 56);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(96, 24);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            // 
            // btnPreview
            // 
            this.btnPreview.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.btnPreview.Location = new System.Drawing.Point(180, 56);
            this.btnPreview.Name = "btnPreview";
            this.btnPreview.Size = new System.Drawing.Size(96, 24);
            this.btnPreview.TabIndex = 3;
            this.btnPreview.Text = "&Preview...";
            this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
            // 
            // chkHideExpired
            // 
            this.chkHideExpired.Location = new System.Drawing.Point(16, 8);
            this.chkHideExpired.Name = "chkHideExpired";
            this.chkHideExpired.Size = new System.Drawing.Size(184, 16);
            this.chkHideExpired.TabIndex = 0;
            this.chkHideExpired.Text = "Exclude expired certifications";
            // 
            // chkListDetail
            // 
            this.chkListDetail.Location = new System.Drawing.Point(16, 32);
            this.chkListDetail.Name = "chkListDetail";
            this.chkListDetail.Size = new System.Drawing.Size(256, 16);
            this.chkListDetail.TabIndex = 1;
            this.chkListDetail.Text = "List completed, renewed, and expiration dates";
            // 
            // frmFilterCheckActive
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(282, 87);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.chkListDetail,
                                                                          this.chkHideExpired,
                                                                          this.btnCancel,
                                                                          this.btnPreview});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmFilterCheckActive";
            this.ShowInTaskbar = false;
            this.Text = "Certifications Held By Each Employee";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
