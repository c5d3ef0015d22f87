/*
 * Lists the people who hold one certification picked from a selector, with expired certifications
 * excluded by default. ShowDialog stores the Global object and fills the selector through a
 * connection that is closed before the form appears. Preview reads the matching people into a
 * DataTable. An empty result shows a message and leaves the dialog open; otherwise the report is
 * titled with the selected certification's text, this dialog closes and the viewer opens under the
 * owner's MDI parent.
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
    using SelriVel;

    public class frmFilterCertificationListEmployees : Form
    {
        private SelriVel.ctlSelectCertification ctlCertifications;
        private Button btnPreviewReport;
        private Label label2;
        private Button btnCancel;
        private QuaroTo.Global m_oGlobal;
        private CheckBox chkExcludeExpired;
        private System.ComponentModel.Container components = null;

        public frmFilterCertificationListEmployees()
        {
            this.InitializeComponent();
        }

        private void btnPreviewReport_Click(object sender, EventArgs e)
        {
            DataTable table;
            using (SqlConnection connection = this.m_oGlobal.OpenConnection())
            {
                // The selector's SelectedInt and the checkbox state filter the query, and the
                // reader is read fully into a DataTable before the reader and connection are
                // disposed.
                using (IDataReader reader = Certifications.ListPeopleWithCertification(connection, this.ctlCertifications.SelectedInt, this.chkExcludeExpired.Checked))
                {
                    table = Data.ConvertDataReaderToDataTable(reader);
                }
            }
            Application.DoEvents();
            if (table.Rows.Count == 0)
            {
                StandardMsgs.Inform(this, "No employees matched your criteria.", "Empty Report");
            }
            else
            {
                CertificationExpiredReport report = new CertificationExpiredReport();
                report.Run(table, "List As", "Employees with " + this.ctlCertifications.SelectedText);
                frmReportViewer viewer = new frmReportViewer();
                Form mDIParent = WindowUtilities.GetMDIParent(base.Owner);
                base.Close();
                viewer.Show(mDIParent, this.m_oGlobal, report);
            }
        }

        private void InitializeComponent()
        {
            this.ctlCertifications = new ctlSelectCertification();
            this.btnPreviewReport = new Button();
            this.btnCancel = new Button();
            this.label2 = new Label();
            this.chkExcludeExpired = new CheckBox();
            base.SuspendLayout();
            this.ctlCertifications.DropDownStyle = ComboBoxStyle.DropDownList;
            this.ctlCertifications.Location = new Point(120, 8);
            this.ctlCertifications.Name = "ctlCertifications";
            this.ctlCertifications.SelectedIndex = -1;
            this.ctlCertifications.SelectedInt = 0;
            this.ctlCertifications.Size = new Size(200, 0x15);
            this.ctlCertifications.TabIndex = 1;
            this.btnPreviewReport.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnPreviewReport.FlatStyle = FlatStyle.Flat;
            this.btnPreviewReport.Location = new Point(120, 0x48);
            this.btnPreviewReport.Name = "btnPreviewReport";
            this.btnPreviewReport.Size = new Size(0x60, 0x18);
            this.btnPreviewReport.TabIndex = 3;
            this.btnPreviewReport.Text = "&Preview...";
            this.btnPreviewReport.Click += new EventHandler(this.btnPreviewReport_Click);
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.FlatStyle = FlatStyle.Flat;
            this.btnCancel.Location = new Point(0xe0, 0x48);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(0x60, 0x18);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.label2.Location = new Point(8, 8);
            this.label2.Name = "label2";
            this.label2.Size = new Size(0x68, 0x15);
            this.label2.TabIndex = 0;
            this.label2.Text = "Type of certification";
            this.label2.TextAlign = ContentAlignment.MiddleLeft;
            this.chkExcludeExpired.Checked = true;
            this.chkExcludeExpired.CheckState = CheckState.Checked;
            this.chkExcludeExpired.FlatStyle = FlatStyle.Flat;
            this.chkExcludeExpired.Location = new Point(8, 40);
            this.chkExcludeExpired.Name = "chkExcludeExpired";
            this.chkExcludeExpired.Size = new Size(0x130, 0x18);
            this.chkExcludeExpired.TabIndex = 2;
            this.chkExcludeExpired.Text = "Exclude expired certifications";
            this.AutoScaleBaseSize = new Size(5, 13);
            base.ClientSize = new Size(330, 0x67);
            Control[] controls = new Control[] { this.chkExcludeExpired, this.ctlCertifications, this.label2, this.btnCancel, this.btnPreviewReport };
            base.Controls.AddRange(controls);
            base.FormBorderStyle = FormBorderStyle.FixedSingle;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "frmFilterCertificationListEmployees";
            base.ShowInTaskbar = false;
            this.Text = "List People with Selected Certification";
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

        /// <summary>
        /// Use this instead of the inherited ShowDialog, because without it m_oGlobal stays null
        /// and the selector is never filled.
        /// </summary>
        public void ShowDialog(IWin32Window owner, Global global)
        {
            this.m_oGlobal = global;
            using (SqlConnection connection = this.m_oGlobal.OpenConnection())
            {
                this.ctlCertifications.Requery(connection);
            }
            base.ShowDialog(owner);
        }
    }
}
