/*
 * Lets the user pick an employee filter and a period for an export, then turns that choice into a
 * batch ID and a start and stop date. A caller opens it through the three-argument ShowDialog.
 * After the dialog returns OK, the caller reads BatchID, Start and Stop.
 */
using QuaroTo;
using ZenlaBex;
using WellaRia;
using System.Windows.Forms;

namespace PelreTia
{
    public class frmFilterAdvancedExportFilter : frmFilterAdvancedPeriod
    {
        private int m_iExportID;

        // Result
        public int BatchID;
        public System.DateTime Start;
        public System.DateTime Stop;

        private System.ComponentModel.Container components = null;

        public frmFilterAdvancedExportFilter()
        {
            InitializeComponent();
        }

        public void ShowDialog(IWin32Window owner, Global global, int exportID)
        {
            m_iExportID = exportID;

            // The base dialog opens with Active2 employees and today's period as the defaults.
            base.ShowDialog(owner, global, FilterCriteriaEmployees.Active2, new SelectedPeriodStandard(PeriodOptionEnum.Today));
        }

        protected override void OpenReport()
        {
            // Generate batch
            using (System.Data.SqlClient.SqlConnection oConnection = m_oGlobal.OpenConnection())
            {
                // The connection stays open only while the batch is created and is disposed right
                // after.
                BatchID = m_oCriteria.Batch(oConnection);
            }
            GetPeriod(out Start, out Stop);

            // Setting DialogResult to OK closes the modal dialog, so all three results are filled
            // in before the caller sees OK.
            DialogResult = DialogResult.OK;
        }
        #region Windows Form Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ctlPeriod.Visible = true;
			this.btnCancel.Visible = true;
            this.btnPreview.Visible = true;
            this.ctlFilter1.Visible = true;
            this.labelInclude0.Visible = true;
			// 
			// frmFilterAdvancedExportFilter
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(410, 208);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.labelInclude0,
                                                                          this.ctlFilter1,
																		  this.btnPreview,
                                                                          this.btnCancel,
																		  this.ctlPeriod});
			this.Name = "frmFilterAdvancedExportFilter";
			this.Text = "Export to CSV";
			this.ResumeLayout(false);
        }
        #endregion

    }
}
