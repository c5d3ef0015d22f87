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
	/// Edits the language choices.
	/// </summary>
	public class frmLanguages : frmListItems
	{
		private System.ComponentModel.IContainer components = null;

		public frmLanguages()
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
				permission = Permissions.GetPermissionOnObjectForCurrentUser(connection, PermissionObjectWCDEnum.Languages);
			}
			ctlGrid.SetPermission(permission);

			base.ShowDialog(owner, global.ConnectionString,
				new SqlConnectionReturnIListItemsDelegate(Languages.List),
				new SqlConnectionIntDelegate(Languages.Delete),
				new SqlTransactionIntStringDelegate(Languages.Update),
				new SqlTransactionStringReturnIntDelegate(Languages.Insert),
				Color.Honeydew);

			if (Changed)
				global.Syncs.LanguagesSync.Requery();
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
			// frmLanguages
			// 
			this.Name = "frmLanguages";
			this.Text = "Language Choices";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
