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
	/// Edits the visa status choices.
	/// </summary>
	public class frmVisaStatuses : frmListItems
	{
		private System.ComponentModel.IContainer components = null;

		public frmVisaStatuses()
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
				permission = Permissions.GetPermissionOnObjectForCurrentUser(connection, PermissionObjectWCDEnum.VisaStatus);
			}
			ctlGrid.SetPermission(permission);

			base.ShowDialog(owner, global.ConnectionString,
				new SqlConnectionReturnIListItemsDelegate(VisaStatuses.List),
				new SqlConnectionIntDelegate(VisaStatuses.Delete),
				new SqlTransactionIntStringDelegate(VisaStatuses.Update),
				new SqlTransactionStringReturnIntDelegate(VisaStatuses.Insert),
				Color.AliceBlue);

			if (Changed)
				global.Syncs.VisaStatusesSync.Requery();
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
			// frmVisaStatuses
			// 
			this.Name = "frmVisaStatuses";
			this.Text = "Visa Status Choices";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
