using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;

using WelleFen;
using PrisaTia;
using QuaroTo;
using WellaRia;

namespace PrivaFen
{
	/// <summary>
	/// Reasons for denying leave, edited as a list with the user's permission on denial reasons.
	/// </summary>
	public class frmDenialReasons : PrisaTia.frmListItems
	{
		private System.ComponentModel.Container components = null;

		public frmDenialReasons()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Hides the base ShowDialog, so it runs only when called through a frmDenialReasons
		/// reference. Callers read the base Changed flag afterwards.
		/// </summary>
		public new void ShowDialog(IWin32Window owner, QuaroTo.Global global)
		{
			WriteCreateDeleteEnum wcde;
			using (SqlConnection openConnection = global.OpenConnection())
				wcde = Permissions.GetPermissionOnObjectForCurrentUser(openConnection, PermissionObjectWCDEnum.DenialReasons);

			base.ShowDialog(owner, global.ConnectionString, new WelleFen.SqlConnectionReturnIListItemsDelegate(DenialReasons.List),
				new WelleFen.SqlConnectionIntDelegate(DenialReasons.Delete),
				new WelleFen.SqlTransactionIntStringDelegate(DenialReasons.Update),
				new WelleFen.SqlTransactionStringReturnIntDelegate(DenialReasons.Insert),
				Color.MistyRose, "", wcde);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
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
			this.ctlGrid.Visible = true;
			// 
			// frmDenialReasons
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(466, 312);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnOK,
																		  this.ctlGrid});
			this.Name = "frmDenialReasons";
			this.Text = "Reasons for Denial";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
