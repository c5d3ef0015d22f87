/*
 * Grid-list control for editing the items of one custom field. Each Init method first reads the
 * current user's permission on custom fields and applies it. It then hands the base grid callbacks
 * for listing, deleting, updating and inserting items. InitForInsert supplies an empty list.
 * InitForUpdate stores the field ID first, so that listing and inserting act on that field. Update
 * and insert callbacks receive a transaction; list and delete callbacks receive an open
 * connection.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;

using WellaRia;
using PrisaTia;
using WelleFen;
using QuaroTo;

namespace ApexCustomFieldCtls
{
	public class ctlCustomFieldItems : PrisaTia.ctlAxGridXList
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// The field whose items are edited. It is set only by InitForUpdate and is read by MyList
		/// and MyInsert.
		/// </summary>
		public NullableInt FieldID = NullableInt.Null;

		public ctlCustomFieldItems()
		{
			InitializeComponent();
		}

		public void InitForInsert(Global global)
		{
			WriteCreateDeleteEnum iPermission;
			// The connection serves only the permission lookup and is closed before Init runs.
			using (SqlConnection openConnection = global.OpenConnection())
				iPermission = Permissions.GetPermissionOnObjectForCurrentUser (openConnection, PermissionObjectWCDEnum.CustomFields);
			SetPermission (iPermission);

			Init(global.ConnectionString, "", 
				System.Drawing.Color.LightGoldenrodYellow,
				new SqlConnectionReturnIListItemsDelegate (this.Clear),
				new SqlConnectionIntDelegate (CustomFieldItems.Delete),
				new SqlTransactionIntStringDelegate (MyUpdate),
				new SqlTransactionStringReturnIntDelegate (MyInsert));
		}

		public void InitForUpdate(Global global, int fieldID)
		{
			// Set before Init, so the list callback already has the field ID whenever the grid
			// calls it.
			this.FieldID.ID = fieldID;

			WriteCreateDeleteEnum iPermission;
			using (SqlConnection openConnection = global.OpenConnection())
				iPermission = Permissions.GetPermissionOnObjectForCurrentUser (openConnection, PermissionObjectWCDEnum.CustomFields);
			SetPermission (iPermission);

			Init(global.ConnectionString, "", 
				System.Drawing.Color.LightGoldenrodYellow,
				new SqlConnectionReturnIListItemsDelegate (this.MyList),
				new SqlConnectionIntDelegate (CustomFieldItems.Delete),
				new SqlTransactionIntStringDelegate (MyUpdate),
				new SqlTransactionStringReturnIntDelegate (MyInsert));
		}

		/// <summary>
		/// Returns a zero-length array, so the grid starts with no rows; the connection is not
		/// used.
		/// </summary>
		IListItem [] Clear(SqlConnection openConnection)
		{
			IListItem [] result = new IListItem [0];
			return result;
		}

		IListItem [] MyList(SqlConnection openConnection)
		{
			return CustomFieldItems.List(openConnection, this.FieldID.ID);
		}

		int MyInsert(SqlTransaction transaction, string text)
		{
			CustomFieldItem item = new CustomFieldItem();
			item.Text = text;
			// The int that Insert returns is handed back to the grid, and the new item is tied to
			// FieldID.
			return item.Insert(transaction, this.FieldID.ID);
		}

		void MyUpdate(SqlTransaction transaction, int itemID, string text)
		{
			// Only ItemID and Text are set; FieldID plays no part in an update.
			CustomFieldItemX item = new CustomFieldItemX();
			item.ItemID = itemID;
			item.Text = text;
			item.Update(transaction);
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

		private void InitializeComponent()
		{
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
			// ctlCustomFieldItems
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {this.btnDelete,
																		  this.btnAdd,
																		  this.pnlHost});
			this.Name = "ctlCustomFieldItems";
			this.pnlHost.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
