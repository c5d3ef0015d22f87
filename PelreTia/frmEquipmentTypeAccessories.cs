/*
 * Shows a dialog listing the accessories of one equipment type and lets the user edit them through
 * the base list form. ShowDialog stores the type ID, reads the current user's permission on
 * equipment types, then passes the list, delete, update and insert callbacks to the base form. The
 * list, update and insert callbacks read the stored type ID, so it must be set before the base
 * dialog opens. Afterwards it reports how many rows remain.
 */
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;
using PrisaTia;
using WelleFen;
using QuaroTo;
using SelriVel;
using ZenlaBex;
using TorvaTor;
using WellaRia;

namespace PelreTia
{
    public class frmEquipmentTypeAccessories : PrisaTia.frmListItems 
	{
		/// <summary>
		/// Set on each ShowDialog call and read by the callbacks.
		/// </summary>
		private int m_iTypeID;

		private System.ComponentModel.IContainer components = null;

		public frmEquipmentTypeAccessories()
		{
			InitializeComponent();
		}

		public int ShowDialog(IWin32Window owner, Global global, int typeID)
		{
			m_iTypeID = typeID;
			WriteCreateDeleteEnum permissions;
			// The connection serves only the permission lookup and is disposed before the dialog
			// opens.
			using (SqlConnection openConnection = global.OpenConnection())
			{
				permissions = Permissions.GetPermissionOnObjectForCurrentUser(openConnection, PermissionObjectWCDEnum.EquipmentTypes);
			}
			base.ShowDialog(owner, global.ConnectionString, MyList, EquipmentTypeAccessories.Delete, MyUpdate, MyInsert, Color.LavenderBlush, "", permissions);
			// CurrentRows excludes rows marked deleted, so the count matches visible accessories.
			return this.ctlGrid.Table.Select("", "", DataViewRowState.CurrentRows).Length;
		}

		// delegates 
		private IListItem[] MyList(SqlConnection openConnection)
		{
			return EquipmentTypeAccessories.List(openConnection, m_iTypeID);
		}

		private void MyUpdate(SqlTransaction transaction, int accessoryID, string accessory)
		{
			EquipmentTypeAccessoryX eTypeAccessoryX = new EquipmentTypeAccessoryX();
			eTypeAccessoryX.Accessory = accessory;
			eTypeAccessoryX.AccessoryID = accessoryID;
			eTypeAccessoryX.TypeID = m_iTypeID;

			eTypeAccessoryX.Update(transaction);
		}

		private int MyInsert(SqlTransaction transaction, string accessory)
		{
			EquipmentTypeAccessory eTypeAccessory = new EquipmentTypeAccessory();
			eTypeAccessory.TypeID = m_iTypeID;
			eTypeAccessory.Accessory = accessory;
			// Insert's return value goes back to the base form as the new item's result.
			return eTypeAccessory.Insert(transaction);
		}

		#region Component Designer generated code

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
			this.SuspendLayout();
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(368, 280);
			this.btnOK.Visible = true;
			// 
			// ctlGrid
			// 
			this.ctlGrid.Caption = "";
			this.ctlGrid.Size = new System.Drawing.Size(456, 296);
			this.ctlGrid.Visible = true;
			// 
			// frmEquipmentTypeAccessories
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(474, 311);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.btnOK,
                                                                          this.ctlGrid});
			this.Name = "frmEquipmentTypeAccessories";
			this.Text = "Accessories";
			this.ResumeLayout(false);
		}
		#endregion

    }
	#endregion
}
