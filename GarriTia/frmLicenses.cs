using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;

namespace GarriTia
{
	/// <summary>
	/// Edits the licence choices.
	/// </summary>
	public class frmLicenses : frmListItems
	{
		private System.ComponentModel.IContainer components = null;

		public frmLicenses()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The user's rights on the list are set on the grid before it opens. Other screens that
		/// list these choices reload only when something was written.
		/// </summary>
		public void ShowDialog(IWin32Window owner, Global global)
		{
			WriteCreateDeleteEnum permission;
			using (SqlConnection connection = global.OpenConnection())
			{
				permission = Permissions.GetPermissionOnObjectForCurrentUser(connection, PermissionObjectWCDEnum.Licenses);
			}
			ctlGrid.SetPermission(permission);

			base.ShowDialog(owner, global.ConnectionString,
				new SqlConnectionReturnIListItemsDelegate(Licenses.ListAsListItem),
				new SqlConnectionIntDelegate(Licenses.Delete),
				new SqlTransactionIntStringDelegate(Licenses.Update),
				new SqlTransactionStringReturnIntDelegate(Licenses.Insert),
				Color.Honeydew);

			if (Changed)
				global.Syncs.LicenseSync.Requery();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// frmLicenses
			// 
			this.Name = "frmLicenses";
			this.Text = "License Choices";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
