/*
 * Shows skills in the shared grid-list control: it reads the current user's permission on skills,
 * applies it, and then passes the base the connection string, a background color and four
 * WellaRia.Skills methods for listing, deleting, updating and inserting.
 */
namespace GarriTia {
	using System.Drawing;
	using System.ComponentModel;
	using System.Data.SqlClient;
	using System.Windows.Forms;
	using PrisaTia;
	using WelleFen;
	using WellaRia;

	public class ctlSkills : PrisaTia.ctlAxGridXList {
		private System.ComponentModel.IContainer components = null;

		public ctlSkills() {
			InitializeComponent();
		}

		public void Init(string connectionString) {
			WriteCreateDeleteEnum permission;
			// The connection lives only for the permission lookup and is disposed before
			// SetPermission and base.Init run.
			using(SqlConnection connection = WelleFen.Data.OpenConnection(connectionString)) {
				permission = WellaRia.Permissions.GetPermissionOnObjectForCurrentUser(connection,PermissionObjectWCDEnum.Skills);
			}
			this.SetPermission(permission);
			// Each delegate binds one static WellaRia.Skills method.
			base.Init(connectionString,"",Color.PapayaWhip, new SqlConnectionReturnIListItemsDelegate(WellaRia.Skills.List), new SqlConnectionIntDelegate(WellaRia.Skills.Delete), new SqlTransactionIntStringDelegate(WellaRia.Skills.Update), new SqlTransactionStringReturnIntDelegate(WellaRia.Skills.Insert));
		}

		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) 
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent() {
			this.pnlHost.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlHost
			// 
			this.pnlHost.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.pnlHost.Size = new System.Drawing.Size(344, 296);
			// 
			// ctlSkills
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                      this.btnDelete,
                                                                      this.btnAdd,
                                                                      this.pnlHost});
			this.Name = "ctlSkills";
			this.pnlHost.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}
