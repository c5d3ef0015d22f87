/*
 * Modal dialog around ctlCustomReports: ShowDialog initialises the control with the global context
 * and report, sets its permission from the current user's rights on custom reports, reloads its
 * list, then blocks until the user clicks Close or the control raises Saved.
 */
using System;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using WellaRia;
using QuaroTo;

namespace ZenlaBex
{
	/// <summary>
	/// Saves a custom report's settings: lists the saved reports of its kind, where the user saves
	/// over one or as a new one. The dialog closes once a save is made.
	/// </summary>
	public class frmCustomReportsSave : System.Windows.Forms.Form
	{
		private GalneTec.ctlCustomReports ctlReports;
		private System.Windows.Forms.Button btnClose;

		public frmCustomReportsSave()
		{
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, Global global, ReportTemplate4 report)
		{
			ctlReports.Init(global, report);
			// The connection is opened only for the permission lookup and is disposed before the
			// dialog is shown.
			using (SqlConnection connection = global.OpenConnection())
			{
				ctlReports.SetPermission(Permissions.GetPermissionOnObjectForCurrentUser(connection, PermissionObjectWCDEnum.ReportsCustom));
			}
			ctlReports.Requery();
			base.ShowDialog(owner);
		}

		/// <summary>
		/// Any save ends the dialog; no DialogResult is set here.
		/// </summary>
		private void ctlReports_Saved(object sender, System.EventArgs e)
		{
			this.Close();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.ctlReports = new GalneTec.ctlCustomReports();
			this.btnClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// ctlReports
			// 
			this.ctlReports.Location = new System.Drawing.Point(8, 8);
			this.ctlReports.Name = "ctlReports";
			this.ctlReports.Size = new System.Drawing.Size(424, 224);
			this.ctlReports.TabIndex = 0;
			this.ctlReports.Saved += new System.EventHandler(this.ctlReports_Saved);
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnClose.Location = new System.Drawing.Point(336, 240);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(96, 24);
			this.btnClose.TabIndex = 1;
			this.btnClose.Text = "Close";
			// 
			// frmCustomReportsSave
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(440, 272);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.ctlReports,
																		  this.btnClose});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmCustomReportsSave";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Save Report Settings";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
