/*
 * Shows project classes as an editable list grid. Init reads the current user's permission on
 * project classes over a short-lived connection and applies it with SetPermission. It then gives
 * the base grid the connection string, a background color, and delegates that list, delete, update
 * and insert project classes.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;

namespace ApexProjectCtls
{
	public class ctlProjectClasses : PrisaTia.ctlAxGridXList
	{
		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.pnlHost.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlHost
			// 
			this.pnlHost.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.pnlHost.Size = new System.Drawing.Size(344, 296);
			// 
			// ctlProjectClasses
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																																	this.btnDelete,
																																	this.btnAdd,
																																	this.pnlHost});
			this.Name = "ctlProjectClasses";
			this.pnlHost.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		//*******************************************************************************
		// Temporay component implementation
		private System.ComponentModel.IContainer components = null;


		public ctlProjectClasses()
		{
			InitializeComponent();
		}

		public void Init(Global global)
		{
			WriteCreateDeleteEnum enumPermission;

			using (SqlConnection oConnection = global.OpenConnection())
			{
				enumPermission = Permissions.GetPermissionOnObjectForCurrentUser(
																																					 oConnection,
																																					 PermissionObjectWCDEnum.ProjectClasses);
			}

			// The permission is applied before the base grid is initialized with its data
			// delegates.
			base.SetPermission(enumPermission);

			// The delete delegate takes a connection, while update and insert take a transaction,
			// as their delegate types show.
			base.Init(
				global.ConnectionString,
				"",
				Color.LightGoldenrodYellow,
				new SqlConnectionReturnIListItemsDelegate(ProjectClasses.List),
				new SqlConnectionIntDelegate(ProjectClasses.Delete),
				new SqlTransactionIntStringDelegate(ProjectClasses.Update),
				new SqlTransactionStringReturnIntDelegate(ProjectClasses.Insert));
		}


		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
