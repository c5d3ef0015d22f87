/*
 * Lets the user choose a detailed or summary certification report, optionally excluding expired
 * certifications, and opens the result in a report viewer. The public ShowDialog overload stores
 * the shared Global object, which the Preview handler later uses to open a SQL connection. Preview
 * reads the rows into a DataTable and builds one of two ActiveReports reports if any rows came
 * back. It then closes this dialog and shows the viewer under the owner's MDI parent; with no rows
 * it only shows a message and the dialog stays open.
 */
namespace ZenlaBex
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Drawing;
    using System.Windows.Forms;
    using WelleFen;
    using PrisaTia;
    using WellaRia;
    using QuaroTo;

    public class frmFilterCertificationCheckActive : Form
    {
        private Button btnCancel;
        private Button btnPreview;
        private CheckBox chkHideExpired;
        private CheckBox chkListDetail;
        private QuaroTo.Global m_oGlobal;
        private System.ComponentModel.Container components = null;

        public frmFilterCertificationCheckActive()
        {
            this.InitializeComponent();
        }

        private void btnPreview_Click(object sender, EventArgs e)
        {
            DataTable table;
            DataDynamics.ActiveReports.ActiveReport vReport = null;
            // Each branch reads the whole reader into a DataTable inside the using blocks, so the
            // reader and connection are disposed before the report runs on the in-memory table.
            if (this.chkListDetail.Checked)
            {
                using (SqlConnection connection = this.m_oGlobal.OpenConnection())
                {
                    using (IDataReader reader = PersonXCertifications.ListDetailAsDataReader(connection, this.chkHideExpired.Checked))
                    {
                        table = Data.ConvertDataReaderToDataTable(reader);
                    }
                }
                Application.DoEvents();
                // vReport stays null when the query returned no rows, and the check below uses
                // that to choose between the message and the viewer.
                if (table.Rows.Count > 0)
                {
                    CertificationExpiredReport report2 = new CertificationExpiredReport();
                    report2.Run(table, "List As", "Certifications");
                    vReport = report2;
                }
            }
            else
            {
                using (SqlConnection connection2 = this.m_oGlobal.OpenConnection())
                {
                    using (IDataReader reader2 = PersonXCertifications.ListSummaryAsDataReader(connection2, this.chkHideExpired.Checked))
                    {
                        table = Data.ConvertDataReaderToDataTable(reader2);
                    }
                }
                Application.DoEvents();
                if (table.Rows.Count > 0)
                {
                    rptCertificationEmployees employees = new rptCertificationEmployees();
                    employees.Run(table, "Certifications");
                    vReport = employees;
                }
            }
            Application.DoEvents();
            if (vReport == null)
            {
                StandardMsgs.Inform(this, "No certifications", "Empty Report");
            }
            else
            {
                frmReportViewer viewer = new frmReportViewer();
                // The MDI parent is looked up from Owner before Close, and the viewer is shown
                // under it rather than under this dialog.
                Form mDIParent = WindowUtilities.GetMDIParent(base.Owner);
                base.Close();
                viewer.Show(mDIParent, this.m_oGlobal, vReport);
            }
        }

        /// <summary>
        /// Use this instead of the inherited ShowDialog, because it sets m_oGlobal, which
        /// btnPreview_Click needs to open its connection.
        /// </summary>
        public void ShowDialog(IWin32Window owner, Global global)
        {
            this.m_oGlobal = global;
            base.ShowDialog(owner);
        }

        private void InitializeComponent()
        {
            this.btnCancel = new Button();
            this.btnPreview = new Button();
            this.chkHideExpired = new CheckBox();
            this.chkListDetail = new CheckBox();
            base.SuspendLayout();
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.FlatStyle = FlatStyle.Flat;
            this.btnCancel.Location = new Point(0xb0, 0x38);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(0x60, 0x18);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnPreview.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnPreview.FlatStyle = FlatStyle.Flat;
            this.btnPreview.Location = new Point(0x48, 0x38);
            this.btnPreview.Name = "btnPreview";
            this.btnPreview.Size = new Size(0x60, 0x18);
            this.btnPreview.TabIndex = 2;
            this.btnPreview.Text = "&Preview...";
            this.btnPreview.Click += new EventHandler(this.btnPreview_Click);
            this.chkHideExpired.FlatStyle = FlatStyle.Flat;
            this.chkHideExpired.Location = new Point(0x10, 8);
            this.chkHideExpired.Name = "chkHideExpired";
            this.chkHideExpired.Size = new Size(0xb8, 0x10);
            this.chkHideExpired.TabIndex = 0;
            this.chkHideExpired.Text = "Exclude expired certifications";
            this.chkListDetail.FlatStyle = FlatStyle.Flat;
            this.chkListDetail.Location = new Point(0x10, 0x20);
            this.chkListDetail.Name = "chkListDetail";
            this.chkListDetail.Size = new Size(0x100, 0x10);
            this.chkListDetail.TabIndex = 1;
            this.chkListDetail.Text = "List completed, renewed, and expiration dates";
            this.AutoScaleBaseSize = new Size(5, 13);
            base.ClientSize = new Size(0x11a, 0x57);
            Control[] controls = new Control[] { this.chkListDetail, this.chkHideExpired, this.btnCancel, this.btnPreview };
            base.Controls.AddRange(controls);
            base.FormBorderStyle = FormBorderStyle.FixedSingle;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "frmFilterCertificationCheckActive";
            base.ShowInTaskbar = false;
            this.Text = "Certifications Held By Each Employee";
            base.ResumeLayout(false);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
