/*
 * Shows a modal editor for RTW items on the shared list-items form. ShowDialog reads the server
 * version to choose the write, create and delete mode, then gives the base form the connection
 * string and the list, delete, update and insert routines from WellaRia.RTWItems. After the dialog
 * closes, a reported change requeries the shared RTW items sync.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;

using WelleFen;
using PrisaTia;
using QuaroTo;

namespace PrivaFen
{
	public class frmRTWItems : PrisaTia.frmListItems
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		public frmRTWItems()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		
		/// <summary>
		/// Declared with new, so this runs only when called through a frmRTWItems reference, not
		/// through the base type.
		/// </summary>
		public new void ShowDialog(IWin32Window owner, Global global)
		{
			WriteCreateDeleteEnum wcde;
			int serverVersion;

			// The connection is disposed once the version is read; the base form gets only the
			// connection string.
			using (SqlConnection openConnection = global.OpenConnection())
			{
				serverVersion = WellaRia.Company.GetServerVersion(openConnection);
				// Servers below version 208 get Neither and all others get Both; for example, 207
				// gives Neither and 208 gives Both.
				if (serverVersion < 208) wcde = WriteCreateDeleteEnum.Neither;
				else wcde = WriteCreateDeleteEnum.Both;
			}

			base.ShowDialog(owner, global.ConnectionString, new WelleFen.SqlConnectionReturnIListItemsDelegate(MyList),
				new WelleFen.SqlConnectionIntDelegate(WellaRia.RTWItems.Delete),
				new WelleFen.SqlTransactionIntStringDelegate(WellaRia.RTWItems.Update),
				new WelleFen.SqlTransactionStringReturnIntDelegate(WellaRia.RTWItems.Insert),
				Color.LavenderBlush, "", wcde);

			// Runs only after the modal dialog returns, so the requery happens once and only when
			// the base form recorded a change.
			if (base.Changed) global.Syncs.RTWItemsSync.Requery();
		}

		private IListItem[] MyList(SqlConnection openConnection)
		{
			return WellaRia.RTWItems.List(openConnection);
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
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
			// frmRTWItems
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(466, 312);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnOK,
																		  this.ctlGrid});
			this.Name = "frmRTWItems";
			this.Text = "RTW Items";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
