/*
 * Lists the people who hold a chosen type of license, with expired licenses left out by default.
 * ShowDialog stores the global context and fills the license drop-down before showing the form.
 * The Preview handler queries people for the selected license ID and the exclude-expired flag, and
 * copies the reader into a table before the connection closes. An empty table shows a message;
 * otherwise the report runs, the dialog closes and the viewer opens.
 */
using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;
using SelriVel;
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
namespace ZenlaBex
{
	public class frmFilterLicenseListEmployees : Form
	{
		private ctlSelectLicense ctlLicenses;
		private Button btnPreviewReport;
		private Label label2;
		private Button btnCancel;
		private CheckBox chkExcludeExpired;
		/// <summary>
		/// This field is set only in the ShowDialog overload and is used by the Preview handler, so
		/// the form must be opened through that overload.
		/// </summary>
		private Global m_oGlobal;
		private Container components = null;
		public frmFilterLicenseListEmployees()
		{
			this.InitializeComponent();
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			this.ctlLicenses = new ctlSelectLicense();
			this.btnPreviewReport = new Button();
			this.btnCancel = new Button();
			this.label2 = new Label();
			this.chkExcludeExpired = new CheckBox();
			base.SuspendLayout();
			this.ctlLicenses.DropDownStyle = ComboBoxStyle.DropDownList;
			this.ctlLicenses.Location = new Point(120, 8);
			this.ctlLicenses.Name = "ctlLicenses";
			this.ctlLicenses.Size = new Size(200, 21);
			this.ctlLicenses.TabIndex = 1;
			this.btnPreviewReport.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
			this.btnPreviewReport.FlatStyle = FlatStyle.System;
			this.btnPreviewReport.Location = new Point(120, 72);
			this.btnPreviewReport.Name = "btnPreviewReport";
			this.btnPreviewReport.Size = new Size(96, 24);
			this.btnPreviewReport.TabIndex = 10;
			this.btnPreviewReport.Text = "&Preview...";
			this.btnPreviewReport.Click += new EventHandler(this.btnPreviewReport_Click);
			this.btnCancel.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.FlatStyle = FlatStyle.System;
			this.btnCancel.Location = new Point(224, 72);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(96, 24);
			this.btnCancel.TabIndex = 11;
			this.btnCancel.Text = "Cancel";
			this.label2.Location = new Point(8, 8);
			this.label2.Name = "label2";
			this.label2.Size = new Size(104, 21);
			this.label2.TabIndex = 0;
			this.label2.Text = "Type of License";
			this.label2.TextAlign = ContentAlignment.MiddleRight;
			this.chkExcludeExpired.Checked = true;
			this.chkExcludeExpired.CheckState = CheckState.Checked;
			this.chkExcludeExpired.FlatStyle = FlatStyle.System;
			this.chkExcludeExpired.Location = new Point(8, 40);
			this.chkExcludeExpired.Name = "chkExcludeExpired";
			this.chkExcludeExpired.Size = new Size(304, 24);
			this.chkExcludeExpired.TabIndex = 4;
			this.chkExcludeExpired.Text = "Exclude expired licenses";
			base.AutoScaleBaseSize = new Size(5, 13);
			base.ClientSize = new Size(330, 103);
			base.Controls.AddRange(new Control[]
			{
				this.chkExcludeExpired,
				this.ctlLicenses,
				this.label2,
				this.btnCancel,
				this.btnPreviewReport
			});
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "frmFilterLicenseListEmployees";
			base.ShowInTaskbar = false;
			this.Text = "List People with Selected License";
			base.ResumeLayout(false);
		}
		public void ShowDialog(IWin32Window owner, Global global)
		{
			this.m_oGlobal = global;
			using (SqlConnection sqlConnection = this.m_oGlobal.OpenConnection())
			{
				// The connection is used only to fill the license list and is closed before the
				// form shows.
				this.ctlLicenses.Requery(sqlConnection);
			}
			base.ShowDialog(owner);
		}
		private void btnPreviewReport_Click(object sender, EventArgs e)
		{
			DataTable dataTable;
			using (SqlConnection sqlConnection = this.m_oGlobal.OpenConnection())
			{
				// SelectedInt is the chosen license ID, and the checkbox decides whether expired
				// licenses are filtered out.
				using (IDataReader dataReader = Licenses.ListPeopleWithLicense(sqlConnection, this.ctlLicenses.SelectedInt, this.chkExcludeExpired.Checked))
				{
					dataTable = Data.ConvertDataReaderToDataTable(dataReader);
				}
			}
			Application.DoEvents();
			if (dataTable.Rows.Count == 0)
			{
				StandardMsgs.Inform(this, "No employees matched your criteria.", "Empty Report");
				return;
			}
			LicenseExpiredReport licenseExpiredReport = new LicenseExpiredReport();
			// The report title is built from the visible text of the selected license.
			licenseExpiredReport.Run(dataTable, "List As", "Employees with " + this.ctlLicenses.SelectedText);
			Form parentForm = WindowUtilities.GetMDIParent(base.Owner);
			frmReportViewer frmReportViewer = new frmReportViewer();
			base.Close();
			frmReportViewer.Show(parentForm, this.m_oGlobal, licenseExpiredReport);
		}
	}
}
