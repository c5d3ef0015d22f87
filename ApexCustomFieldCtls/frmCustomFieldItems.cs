/*
 * Shows a dialog for viewing and editing the list items of one custom field. ShowDialog checks the
 * current user's rights on custom fields, stores the field ID, and passes the base list form
 * callbacks to list, delete, update and insert items. The list and insert callbacks read the
 * stored field ID, so it must be set before the base dialog runs.
 */
namespace ApexCustomFieldCtls
{
	using System.Drawing ;
	using System.Data.SqlClient ;
	using WelleFen ;
	using PrisaTia ;
	using QuaroTo ;
	using SelriVel ;
	using WellaRia ;

	//===============================================================
	public class frmCustomFieldItems : frmListItems
	//===============================================================
	{
		/// <summary>
		/// Set by ShowDialog and read by MyList and MyInsert to scope items to one field.
		/// </summary>
		private int m_iFieldID;
		private System.ComponentModel.Container components = null;

		//---------------------------------------------------------------
		public frmCustomFieldItems(): base()
		//---------------------------------------------------------------
		{
			InitializeComponent();
		}

		//---------------------------------------------------------------
		public void ShowDialog(System.Windows.Forms.IWin32Window owner, Global global, int fieldID)
		//---------------------------------------------------------------
		{
			WriteCreateDeleteEnum wcd ;
			// This connection serves only the permission check and is disposed before the dialog
			// opens. The base form gets just the connection string.
			using (SqlConnection cn = global.OpenConnection())
				wcd = Permissions.GetPermissionOnObjectForCurrentUser(cn, PermissionObjectWCDEnum.CustomFields) ;
			// Set before base.ShowDialog because the callbacks run while that dialog is open.
			m_iFieldID = fieldID ;
			// Read is always ORed in, so a user without write, create or delete rights can still
			// view the items. The cast reuses wcd's bit values as ReadWriteCreateDeleteEnum flags.
			base.ShowDialog(owner, global.ConnectionString
				, new SqlConnectionReturnIListItemsDelegate(MyList)
				, new SqlConnectionIntDelegate(CustomFieldItems.Delete)
				, new SqlTransactionIntStringDelegate(MyUpdate)
				, new SqlTransactionStringReturnIntDelegate(MyInsert) 
				, Color.LightGoldenrodYellow
				, "CustomFieldItems"
                , ReadWriteCreateDeleteEnum.Read | (ReadWriteCreateDeleteEnum)wcd) ;
		}

		//---------------------------------------------------------------
		private IListItem[] MyList(SqlConnection openConnection)
		//---------------------------------------------------------------
		{
			return CustomFieldItems.List(openConnection, m_iFieldID);
		}

		//---------------------------------------------------------------
		private int MyInsert(SqlTransaction transaction, string text)
		//---------------------------------------------------------------
		{
			CustomFieldItem cfi = new CustomFieldItem();
			cfi.Text = text ;
			// Returns the int from Insert to the base form.
			return cfi.Insert(transaction, m_iFieldID) ;
		}

		//---------------------------------------------------------------
		private void MyUpdate(SqlTransaction transaction, int itemID, string text)
		//---------------------------------------------------------------
		{
			// Updates need only the item ID and text, not the field ID.
			CustomFieldItemX cfi = new CustomFieldItemX();
			cfi.ItemID = itemID ;
			cfi.Text = text ;
			cfi.Update(transaction) ;
		}

		//---------------------------------------------------------------
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		//---------------------------------------------------------------
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			// Runs whether or not disposing is true.
			base.Dispose( disposing );
		}

		//---------------------------------------------------------------
		private void InitializeComponent()
		//---------------------------------------------------------------
		{
			this.SuspendLayout();
			// 
			// btnOK
			// 
			btnOK.Visible = true;

			ctlGrid.Caption = "" ;
			ctlGrid.Visible = true;

			// 
			// frmCustomFieldItems
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(468, 313);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				btnOK,
				ctlGrid});
			this.Name = "frmCustomFieldItems";
			this.Text = "List Items";
			this.ResumeLayout(false);

		}

	}
}
