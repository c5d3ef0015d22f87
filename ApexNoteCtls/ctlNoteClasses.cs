/*
 * Shows the note class list in the shared grid-list control, wired to the permission check and the
 * list, delete, update and insert calls for note classes.
 */
using WellaRia;
using QuaroTo;
using PrisaTia;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace ApexNoteCtls
{
	/// <summary>
	/// Summary description for ctlNoteClasses.
	/// </summary>
	public class ctlNoteClasses : ctlAxGridXList
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;



		public ctlNoteClasses()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

        /// <summary>
        /// Opens a short-lived connection only to read the current user's permission on note
        /// classes, and applies it before the base Init runs. The base Init then gets the data
        /// calls as delegates that it will call later.
        /// </summary>
        public void Init(string connectionString)
		{ 
			WelleFen.WriteCreateDeleteEnum permission;
            // The using statement closes the connection as soon as the permission is read, so no
            // connection stays open while the grid is in use.
            using (SqlConnection oConnection = WelleFen.Data.OpenConnection(connectionString))
                permission = WellaRia.Permissions.GetPermissionOnObjectForCurrentUser(
					oConnection, 
					WellaRia.PermissionObjectWCDEnum.NoteClasses);
			SetPermission(permission);

			Init(
				connectionString,
				"",
				System.Drawing.Color.PapayaWhip,
                new WelleFen.SqlConnectionReturnIListItemsDelegate(WellaRia.NoteClasses.List),
                new WelleFen.SqlConnectionIntDelegate(WellaRia.NoteClasses.Delete),
                new WelleFen.SqlTransactionIntStringDelegate(WellaRia.NoteClasses.Update),
                new WelleFen.SqlTransactionStringReturnIntDelegate(WellaRia.NoteClasses.Insert));
		}
		
		
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
					components.Dispose();
			}
			base.Dispose(disposing);

		}



		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.pnlHost.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlHost
			// 
			this.pnlHost.Anchor = ((System.Windows.Forms.AnchorStyles) ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.pnlHost.Size = new System.Drawing.Size(344, 296);
			// 
			// ctlNoteClasses
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnDelete,
																		  this.btnAdd,
																		  this.pnlHost});
			this.Name = "ctlNoteClasses";
			this.pnlHost.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion


	}
}
