/*
 * Hosts an editable list of employment statuses that the base list class loads and saves through
 * the EmploymentStatuses list, delete, update and insert methods. Init must run before the list is
 * used: it reads the current user's permission on employment statuses, applies it, then passes the
 * connection string, a row color and those four methods to the base initializer.
 */
using System.ComponentModel;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;

namespace ObveMex
{
	//--------------------------------------------------------------------------------
	public class ctlEmploymentStatuses : ctlAxGridXList
	{
		private System.ComponentModel.IContainer components = null;

		//--------------------------------------------------------------------------------
		public ctlEmploymentStatuses()
		{
			InitializeComponent();
		}

		//--------------------------------------------------------------------------------
		public void Init(Global global)
		{
			WriteCreateDeleteEnum iPermission;
			using (SqlConnection connection = global.OpenConnection())
			{
				iPermission = Permissions.GetPermissionOnObjectForCurrentUser(connection, PermissionObjectWCDEnum.EmploymentStatuses);
			}
			// The current user's permission is applied before the list is initialized. The
			// connection is closed before Init opens its own from the connection string.
			SetPermission(iPermission);

			// The base list receives methods rather than data, so it can call List to reload and
			// Delete, Update and Insert to write edits back.
			Init(global.ConnectionString, "", Color.BlanchedAlmond, new SqlConnectionReturnIListItemsDelegate(EmploymentStatuses.List), new SqlConnectionIntDelegate(EmploymentStatuses.Delete), new SqlTransactionIntStringDelegate(EmploymentStatuses.Update), new SqlTransactionStringReturnIntDelegate(EmploymentStatuses.Insert));
		}

		//--------------------------------------------------------------------------------
		protected override void Dispose(bool disposing)
		{
			// InitializeComponent here never creates components, so the null check is what keeps
			// this call from failing.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		//--------------------------------------------------------------------------------
		private void InitializeComponent()
		{
			this.pnlHost.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlHost
			// 
			this.pnlHost.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.pnlHost.Size = new System.Drawing.Size(344, 296);
			// 
			// ctlEmploymentStatuses
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																																	btnDelete,
																																	btnAdd,
																																	this.pnlHost});
			this.Name = "ctlEmploymentStatuses";
			this.pnlHost.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
