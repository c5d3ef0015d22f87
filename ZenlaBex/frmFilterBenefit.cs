/*
 * Lets the user pick a benefit and previews that benefit's enrollment list in a report viewer.
 * ShowDialog stores the closed connection and the currency, primes the benefit selector with that
 * connection, and then shows the form modally. The Preview button does the rest. Its handler opens
 * the connection only to read the enrollment rows and closes it in a finally block. The benefit's
 * TDRP flag picks both the query and the report class. An empty list shows a notice and keeps the
 * dialog open. Otherwise the dialog closes and the viewer opens under the owner's MDI parent.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using DataDynamics.ActiveReports;
using WelleFen;
using PrisaTia;
using WellaRia;
using TorreRix;
using SelriVel;

namespace ZenlaBex
{
	/// <summary>
	/// Summary description for frmFilterBenefit.
	/// </summary>
	public class frmFilterBenefit : System.Windows.Forms.Form
	{
        #region fields and constructors
        private System.Windows.Forms.Label label1;
        private SelriVel.ctlSelectBenefit ctlSelectBenefit1;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnPreview;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
        /// <summary>
        /// Currency used only by the standard enrollment report; the TDRP report is run without it.
        /// </summary>
        private string m_tCurrency;
        /// <summary>
        /// Stays closed between uses. btnPreview_Click opens and closes it around its query.
        /// </summary>
        private SqlConnection m_oConnection;

		public frmFilterBenefit()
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
			if ( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
        }
        #endregion
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.ctlSelectBenefit1 = new SelriVel.ctlSelectBenefit();
            this.label1 = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnPreview = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // ctlSelectBenefit1
            // 
            this.ctlSelectBenefit1.Location = new System.Drawing.Point(152, 8);
            this.ctlSelectBenefit1.Name = "ctlSelectBenefit1";
            this.ctlSelectBenefit1.Size = new System.Drawing.Size(200, 21);
            this.ctlSelectBenefit1.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(144, 21);
            this.label1.TabIndex = 0;
            this.label1.Text = "Show enrollment for benefit";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(256, 40);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(96, 24);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "&Cancel";
            // 
            // btnPreview
            // 
            this.btnPreview.Location = new System.Drawing.Point(152, 40);
            this.btnPreview.Name = "btnPreview";
            this.btnPreview.Size = new System.Drawing.Size(96, 24);
            this.btnPreview.TabIndex = 2;
            this.btnPreview.Text = "&Preview...";
            this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
            // 
            // frmFilterBenefit
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(362, 71);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.btnCancel,
                                                                          this.btnPreview,
                                                                          this.label1,
                                                                          this.ctlSelectBenefit1});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmFilterBenefit";
            this.ShowInTaskbar = false;
            this.Text = "Filter List of Participants";
            this.ResumeLayout(false);

		}
        #endregion

        /// <summary>
        /// Both fields must be set before the modal call because btnPreview_Click reads them. Init
        /// and Requery run first so the selector is filled when the dialog appears.
        /// </summary>
        public void ShowDialog(IWin32Window owner, SqlConnection closedConnection, string currency)
        {
            m_oConnection = closedConnection;
            m_tCurrency = currency;

            ctlSelectBenefit1.Init(closedConnection);
            ctlSelectBenefit1.Requery();

            this.ShowDialog(owner);
        }

        private void btnPreview_Click(object sender, System.EventArgs e)
        {
            // The selected benefit decides both the data source and the report class below.
            BenefitSelect oBenefit = ctlSelectBenefit1.SelectedBenefit;

            // run the query
            m_oConnection.Open();
            DataTable oEmployees;
            IDataReader oReader;
            // Both branches pass the benefit ID and a TriState of true. The reader is copied into
            // a DataTable so the rows stay usable after the connection closes.
            try
            {
                if (oBenefit.TDRP)
                {
                    oReader = EmployeeBenefitsTDRP.ListForBenefitAsDataReader(m_oConnection,
                        oBenefit.BenefitID, new TriState(true));
                }
                else
                {
                    oReader = EmployeeBenefitsStandard.ListForBenefitAsDataReader(m_oConnection,
                        oBenefit.BenefitID, new TriState(true));
                }
                oEmployees = Data.ConvertDataReaderToDataTable(oReader);
            }
            finally
            {
                // Closes even when a query throws, and the exception then reaches the caller.
                m_oConnection.Close();
            }

            // With no enrollment rows, the user is told and the method returns without closing, so
            // another benefit can be picked.
            if (oEmployees.Rows.Count == 0)
            {
                StandardMsgs.Inform(this, "No employee benefits", "Empty Report");
                return;
            }
            // get the report
            ActiveReport oReport;
            // This is the same TDRP test as the query, so each report class gets the rows from its
            // matching query.
            if (oBenefit.TDRP)
            {
                BenefitEnrollmentForTDRP oTDRP = new BenefitEnrollmentForTDRP();
                oTDRP.Run(oEmployees, oBenefit.BenefitName);
                oReport = oTDRP;
            }
            else
            {
                BenefitEnrollmentForBenefit oStd = new BenefitEnrollmentForBenefit();
                oStd.Run(oEmployees, m_tCurrency, oBenefit.BenefitName);
                oReport = oStd;
            }

            // open the report viewer
            frmReportViewer oViewer = new frmReportViewer();
            // The MDI parent is looked up through Owner before Close, and the viewer is shown
            // under it.
            Form oParent = WindowUtilities.GetMDIParent((Form) Owner);
            this.Close();
            oViewer.Show(oParent, oReport);
        }


    }
}
