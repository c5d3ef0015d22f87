/*
 * Shows tests in the same grid-list control that the skills and trainings lists use. Init first
 * reads the current user's permission on tests over a connection that is closed at once, applies
 * it, and then hands the base the connection string, a MistyRose background and WellaRia.Tests
 * list, delete, update and insert methods.
 */
using System.Drawing;
using System.ComponentModel;
using System.Data.SqlClient;

namespace GarriTia {
	using WellaRia;
	using WelleFen;
	/// <summary>
	/// Summary description for ctlTests.
	/// </summary>
	public class ctlTests : PrisaTia.ctlAxGridXList {
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public ctlTests() {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

		}

		public void Init(string connectionString) {
			WriteCreateDeleteEnum permission;
			using(SqlConnection connection = WelleFen.Data.OpenConnection(connectionString)) {
				// The permission looked up is the tests object.
				permission = WellaRia.Permissions.GetPermissionOnObjectForCurrentUser(connection,PermissionObjectWCDEnum.Tests);
			}
			this.SetPermission(permission);
			// The empty string and the color go to the base unchanged, while the four delegates
			// send all data work to WellaRia.Tests.
			base.Init(connectionString,"",Color.MistyRose, new SqlConnectionReturnIListItemsDelegate(WellaRia.Tests.List), new SqlConnectionIntDelegate(WellaRia.Tests.Delete), new SqlTransactionIntStringDelegate(WellaRia.Tests.Update), new SqlTransactionStringReturnIntDelegate(WellaRia.Tests.Insert));
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			// The components container is disposed only on an explicit dispose, never from a
			// finalizer.
			if( disposing ) {
				if (components != null) 
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
			this.pnlHost.SuspendLayout();
			this.pnlReadOnly.SuspendLayout();
			this.pnlGridROContainer.SuspendLayout();
			this.SuspendLayout();
			// 
			// dataGrid1
			// 
			this.dataGrid1.AccessibleName = "DataGrid";
			this.dataGrid1.AccessibleRole = System.Windows.Forms.AccessibleRole.Table;
			this.dataGrid1.Size = new System.Drawing.Size(344, 280);
			// 
			// lblTitle
			// 
			this.lblTitle.Size = new System.Drawing.Size(344, 16);
			// 
			// pnlReadOnly
			// 
			this.pnlReadOnly.Size = new System.Drawing.Size(344, 280);
			// 
			// pnlGridROContainer
			// 
			this.pnlGridROContainer.Size = new System.Drawing.Size(344, 280);
			// 
			// ctlTests
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                      this.btnDelete,
                                                                      this.btnAdd,
                                                                      this.pnlHost});
			this.Name = "ctlTests";
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
			this.pnlHost.ResumeLayout(false);
			this.pnlReadOnly.ResumeLayout(false);
			this.pnlGridROContainer.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
