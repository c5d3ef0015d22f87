/*
 * Opens the marital status list editor. It reads the current user's write, create and delete
 * rights on marital statuses, then passes those rights to the shared list-item dialog together
 * with the list, delete, update and insert calls, a background color and a caption; that dialog
 * does the showing and editing.
 */
using System.Drawing;
using System.Windows.Forms;
using PrisaTia;
using WelleFen;
using WellaRia;

namespace ApexRecruitmentCtls
{
	/// <summary>
	/// Marital status choices; grid, OK button and editing come from frmListItems.
	/// </summary>
	public class frmMaritalStatuses : PrisaTia.frmListItems
	{
		private System.ComponentModel.IContainer components = null;

		public frmMaritalStatuses()
		{
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, QuaroTo.Global global)
		{
			WriteCreateDeleteEnum iWCD;
			// This connection serves only the permission check and is closed before the dialog
			// opens, which gets the connection string instead.
			using (System.Data.SqlClient.SqlConnection cnWCD = global.OpenConnection())
			{
				iWCD = Permissions.GetPermissionOnObjectForCurrentUser(cnWCD, PermissionObjectWCDEnum.MaritalStatus);
			}
			base.ShowDialog(owner, global.ConnectionString,
				new SqlConnectionReturnIListItemsDelegate(MaritalStatuses.List),
				new SqlConnectionIntDelegate(MaritalStatuses.Delete),
				new SqlTransactionIntStringDelegate(MaritalStatuses.Update),
				new SqlTransactionStringReturnIntDelegate(MaritalStatuses.Insert),
				Color.LavenderBlush, "Marital Status", iWCD);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// frmMaritalStatuses
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(472, 312);
			this.Name = "frmMaritalStatuses";
			this.Text = "Marital Status Choices";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
