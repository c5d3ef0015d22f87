using System.Windows.Forms;
using System.Data.SqlClient;
using PrisaTia;
using WelleFen;
using WellaRia;

namespace PelreTia
{
	/// <summary>
	/// Summary description for ctlDivisions.
	/// </summary>
	public class ctlDivisions : PrisaTia.ctlAxGridXList
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ctlDivisions()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

    /// <summary>
    /// Requires a closed connection; an open one makes Open throw.
    /// </summary>
    public void Init(SqlConnection closedConnection)
    {
      ReadWriteCreateDeleteEnum permission;
      // Opened and closed here only to read the permission; base.Init gets it closed again.
      SqlConnection connection = closedConnection;
      connection.Open();
      try
      {
        permission = Permissions.GetPermissionOnObjectForCurrentUser(connection, PermissionObjectEnum.Division);
      }
      finally
      {
        connection.Close();
      }
      // Permission is applied before base.Init so the first load already honours it.
      SetPermission(permission);
      // delegates are only for insert/update/delete so any of them can be null, except list which is always set
      base.Init(closedConnection,
        "",
        "",
        System.Drawing.Color.PapayaWhip,
        new SqlConnectionReturnListItemsDelegate(Divisions.List),
        new SqlConnectionIntDelegate(Divisions.Delete),
        new SqlTransactionIntStringDelegate(Divisions.Update),
        new SqlTransactionStringReturnIntDelegate(Divisions.Insert));
    }

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
			this.SuspendLayout();
			// 
			// ctlDivisions
			// 
			this.Name = "ctlDivisions";
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
