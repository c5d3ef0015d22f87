/*
 * Builds a licence report from one of two queries and shows it in a report viewer. Callers open
 * the dialog through ShowDialog(owner, global), which stores the Global that the Preview handler
 * later uses to open a connection. On Preview, chkListDetail picks the detail or the summary
 * query, and chkHideExpired filters both. The rows are copied into a DataTable before the
 * connection closes. A table with rows produces a report and closes the dialog; an empty one
 * leaves the report null, shows a message and keeps the dialog open.
 */
using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;
using DataDynamics.ActiveReports;
using CheckBox = System.Windows.Forms.CheckBox;
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
namespace ZenlaBex
{
	/// <summary>
	/// Licence report with two layouts chosen by chkListDetail. Both honour the exclude-expired
	/// checkbox.
	/// </summary>
	public class frmFilterLicenseCheckActive : Form
	{
		private Button btnCancel;
		private Button btnPreview;
		private CheckBox chkHideExpired;
		private CheckBox chkListDetail;
		private Global m_oGlobal;
		private Container components = null;
		public frmFilterLicenseCheckActive()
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
		/// <summary>
		/// This hides Form.ShowDialog. Use it so that m_oGlobal is set, because Preview opens a
		/// connection through it.
		/// </summary>
		public void ShowDialog(IWin32Window owner, Global global)
		{
			this.m_oGlobal = global;
			// base.ShowDialog blocks until the dialog closes, so m_oGlobal has to be assigned
			// before it.
			base.ShowDialog(owner);
		}
		private void btnPreview_Click(object sender, EventArgs e)
		{
			// Stays null when the chosen query returns no rows. The single empty check below
			// relies on that.
			ActiveReport activeReport = null;
			DataTable dataTable;
			if (this.chkListDetail.Checked)
			{
				using (SqlConnection sqlConnection = this.m_oGlobal.OpenConnection())
				{
					using (IDataReader dataReader = PersonXLicenses.ListDetailAsDataReader(sqlConnection, this.chkHideExpired.Checked))
					{
						// The reader is fully copied into a table, so the reader and connection
						// can be disposed before the report runs.
						dataTable = Data.ConvertDataReaderToDataTable(dataReader);
					}
				}
				Application.DoEvents();
				if (dataTable.Rows.Count > 0)
				{
					LicenseExpiredReport licenseExpiredReport = new LicenseExpiredReport();
					// The detail layout reuses the report that lists people holding a licence.
					licenseExpiredReport.Run(dataTable, "List As", "Licenses");
					activeReport = licenseExpiredReport;
				}
			}
			else
			{
				using (SqlConnection sqlConnection = this.m_oGlobal.OpenConnection())
				{
					using (IDataReader dataReader = PersonXLicenses.ListSummaryAsDataReader(sqlConnection, this.chkHideExpired.Checked))
					{
						dataTable = Data.ConvertDataReaderToDataTable(dataReader);
					}
				}
				Application.DoEvents();
				if (dataTable.Rows.Count > 0)
				{
					LicenseEmployeesReport licenseEmployeesReport = new LicenseEmployeesReport();
					licenseEmployeesReport.Run(dataTable, "Licenses");
					activeReport = licenseEmployeesReport;
				}
			}
			Application.DoEvents();
			if (activeReport == null)
			{
				StandardMsgs.Inform(this, "No licenses", "Empty Report");
				return;
			}
			// The parent is taken from Owner before the dialog closes. The viewer is then shown
			// against it.
			Form parentForm = WindowUtilities.GetMDIParent(base.Owner);
			frmReportViewer frmReportViewer = new frmReportViewer();
			base.Close();
			frmReportViewer.Show(parentForm, this.m_oGlobal, activeReport);
		}
		/// <summary>
		/// Preview is the only button with a Click handler; Cancel closes the modal dialog through
		/// its DialogResult.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnCancel = new Button();
			this.btnPreview = new Button();
			this.chkHideExpired = new CheckBox();
			this.chkListDetail = new CheckBox();
			base.SuspendLayout();
			this.btnCancel.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.FlatStyle = FlatStyle.System;
			this.btnCancel.Location = new Point(176, 56);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(96, 24);
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "Cancel";
			this.btnPreview.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
			this.btnPreview.FlatStyle = FlatStyle.System;
			this.btnPreview.Location = new Point(72, 56);
			this.btnPreview.Name = "btnPreview";
			this.btnPreview.Size = new Size(96, 24);
			this.btnPreview.TabIndex = 3;
			this.btnPreview.Text = "&Preview...";
			this.btnPreview.Click += new EventHandler(this.btnPreview_Click);
			this.chkHideExpired.FlatStyle = FlatStyle.System;
			this.chkHideExpired.Location = new Point(16, 8);
			this.chkHideExpired.Name = "chkHideExpired";
			this.chkHideExpired.Size = new Size(184, 16);
			this.chkHideExpired.TabIndex = 0;
			this.chkHideExpired.Text = "Exclude expired licenses";
			this.chkListDetail.FlatStyle = FlatStyle.System;
			this.chkListDetail.Location = new Point(16, 32);
			this.chkListDetail.Name = "chkListDetail";
			this.chkListDetail.Size = new Size(256, 16);
			this.chkListDetail.TabIndex = 1;
			this.chkListDetail.Text = "List completed, renewed, and expiration dates";
			base.AutoScaleBaseSize = new Size(5, 13);
			base.ClientSize = new Size(282, 87);
			base.Controls.AddRange(new Control[]
			{
				this.chkListDetail,
				this.chkHideExpired,
				this.btnCancel,
				this.btnPreview
			});
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "frmFilterLicenseCheckActive";
			base.ShowInTaskbar = false;
			this.Text = "Licenses Held By Each Employee";
			base.ResumeLayout(false);
		}
	}
}
