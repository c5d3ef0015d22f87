using System.Drawing;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace GarriTia {
	using WellaRia;
	using WelleFen;

	/// <summary>
	/// Summary description for ctlTrainings.
	/// </summary>
	public class ctlTrainings : PrisaTia.ctlAxGridXList {
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ctlTrainings() {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

		}

		/// <summary>
		/// For Trainings, the permission is looked up and set before base.Init wires the Trainings
		/// list, delete, update and insert calls.
		/// </summary>
		public void Init(string connectionString) {
			WriteCreateDeleteEnum permission;
			using(SqlConnection connection = WelleFen.Data.OpenConnection(connectionString)) {
				permission = WellaRia.Permissions.GetPermissionOnObjectForCurrentUser(connection,PermissionObjectWCDEnum.TrainingCourses);
			}
			this.SetPermission(permission);
			// The connection used for the permission lookup is closed by now, so the base grid
			// gets only the connection string, the empty string and the Linen colour.
			base.Init(connectionString,"",Color.Linen, new SqlConnectionReturnIListItemsDelegate(WellaRia.Trainings.List), new SqlConnectionIntDelegate(WellaRia.Trainings.Delete), new SqlTransactionIntStringDelegate(WellaRia.Trainings.Update), new SqlTransactionStringReturnIntDelegate(WellaRia.Trainings.Insert));
		}


		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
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
			this.pnlHost.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlHost
			// 
			this.pnlHost.Size = new System.Drawing.Size(344, 296);
			// 
			// ctlTrainings
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                      this.btnDelete,
                                                                      this.btnAdd,
                                                                      this.pnlHost});
			this.Name = "ctlTrainings";
			this.pnlHost.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
