using System.Data.SqlClient;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;

namespace ObveMex
{
	/// <summary>
	/// Summary description for frmTerminationReasons.
	/// </summary>
	public class frmTerminationReasons : frmListItems
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public frmTerminationReasons()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Shows the reasons list as a modal dialog. The current user's permission on termination
		/// reasons is looked up before the grid appears, so the grid's add, edit and delete rights
		/// are set before the user can act.
		/// </summary>
		public void ShowDialog(IWin32Window owner, Global global)
		{
			WriteCreateDeleteEnum write;

			// The connection is used only for the permission lookup and is disposed before the
			// dialog opens.
			using (SqlConnection sqlConnection = global.OpenConnection()) {
				write = Permissions.GetPermissionOnObjectForCurrentUser(sqlConnection, PermissionObjectWCDEnum.TerminationReasons);
			}
			ctlGrid.SetPermission(write);

			base.ShowDialog(owner, global.ConnectionString, new SqlConnectionReturnIListItemsDelegate(TerminationReasons.List),
				new SqlConnectionIntDelegate(TerminationReasons.Delete),
				new SqlTransactionIntStringDelegate(TerminationReasons.Update),
				new SqlTransactionStringReturnIntDelegate(TerminationReasons.Insert),
				Color.LavenderBlush);

			// Runs only after the dialog closes. The shared cached list is queried again only when
			// something was changed, so other screens pick up the edits without a reload on every
			// close.
			if (Changed)
				global.Syncs.TerminationReasonSync.Requery();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region system generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// btnOK
			// 
			this.btnOK.Visible = true;
			// 
			// ctlGrid
			// 
			this.ctlGrid.Caption = "";
			this.ctlGrid.Visible = true;
			// 
			// frmTerminationReasons
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(466, 312);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnOK,
																		  this.ctlGrid});
			this.Name = "frmTerminationReasons";
			this.Text = "Termination Reasons";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
