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
	/// Edits the certification choices.
	/// </summary>
	public class frmCertifications : frmListItems
	{
		private System.ComponentModel.IContainer components = null;

		public frmCertifications()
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
				permission = Permissions.GetPermissionOnObjectForCurrentUser(connection, PermissionObjectWCDEnum.Certifications);
			}
			ctlGrid.SetPermission(permission);

			base.ShowDialog(owner, global.ConnectionString,
				new SqlConnectionReturnIListItemsDelegate(Certifications.ListAsListItem),
				new SqlConnectionIntDelegate(Certifications.Delete),
				new SqlTransactionIntStringDelegate(Certifications.Update),
				new SqlTransactionStringReturnIntDelegate(Certifications.Insert),
				Color.Honeydew);

			if (Changed)
				global.Syncs.CertificationSync.Requery();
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
			// frmCertifications
			// 
			this.Name = "frmCertifications";
			this.Text = "Certification Choices";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
