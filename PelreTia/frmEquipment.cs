/*
 * Hosts ctlEquipment in a modal dialog for adding, copying, updating, checking out or checking in
 * one equipment record. Each ShowDialog entry point opens connections to read permissions and
 * lookup data, fills the control through Requery, and then shows itself. Save reads the edited
 * record back from the control and writes it in one transaction. It inserts when m_oEquipmentID is
 * null and updates otherwise, then reconciles accessories and requeries the shared equipment sync.
 * The Save button's enabled state is the form's dirty flag, and the Closing handler relies on it
 * to decide whether to offer a save.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;

using WelleFen;
using PrisaTia;
using QuaroTo;
using WellaRia;

namespace PelreTia
{
	public class frmEquipment : System.Windows.Forms.Form
	{
		private ctlEquipment ctlEquipment1;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Button btnSave;
		private Global m_oGlobal = null;
		/// <summary>
		/// Set only on the insert path of Save: true when the inserted record has a checked-out
		/// date.
		/// </summary>
		public bool LastAddedWasCheckedOut = false;
		/// <summary>
		/// Reset by the show methods and set true only after a Save commits and completes.
		/// </summary>
		public bool Updated = false;
		private System.Windows.Forms.Panel panel1;
		/// <summary>
		/// Null makes Save insert; otherwise it holds the record Save updates. After each commit it
		/// takes the saved id, so a second Save from the same dialog updates rather than inserting
		/// again.
		/// </summary>
		private NullableInt m_oEquipmentID = NullableInt.Null;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmEquipment()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.ctlEquipment1 = new ctlEquipment();
			this.btnClose = new System.Windows.Forms.Button();
			this.btnSave = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// ctlEquipment1
			// 
			this.ctlEquipment1.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlEquipment1.DockPadding.All = 8;
			this.ctlEquipment1.Name = "ctlEquipment1";
			this.ctlEquipment1.Size = new System.Drawing.Size(682, 464);
			this.ctlEquipment1.TabIndex = 0;
			this.ctlEquipment1.DirtyRaised += new System.EventHandler(this.ctlEquipment1_DirtyRaised);
			this.ctlEquipment1.PreferredHeightChanged += new System.EventHandler(this.ctlEquipment1_PreferredHeightChanged);
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnClose.Location = new System.Drawing.Point(472, 0);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(96, 24);
			this.btnClose.TabIndex = 4;
			this.btnClose.Text = "Cancel";
			// 
			// btnSave
			// 
			this.btnSave.Enabled = false;
			this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnSave.Location = new System.Drawing.Point(576, 0);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(96, 24);
			this.btnSave.TabIndex = 3;
			this.btnSave.Text = "Save";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// panel1
			// 
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
			this.btnClose,
			this.btnSave});
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 528);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(682, 32);
			this.panel1.TabIndex = 5;
			// 
			// frmEquipment
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(682, 560);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
			this.panel1,
			this.ctlEquipment1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmEquipment";
			this.ShowInTaskbar = false;
			this.Text = "Equipment";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmEquipment_Closing);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

    /// <summary>
    /// The permission check runs after all lookups, and a user without the create bit is warned and
    /// the dialog is never shown. A null typeID is replaced by the first type ID.
    /// </summary>
    public void ShowDialogForInsert(IWin32Window owner, Global global, NullableInt typeID)
    {
      EquipmentPropertyEnum columnMask;
      EquipmentTypeAccessoryX[] accessories;
      string[] issuers;
      EquipmentPropertyEnum[] serverColumns;
      ReadWriteCreateDeleteEnum permissions;

      m_oGlobal = global;
      m_oEquipmentID.IsNull = true;
      this.Updated = false;

      // Empty defaults so Requery still receives arrays when the type check below skips the
      // lookups.
      accessories = new EquipmentTypeAccessoryX[]{};
      issuers = new string[]{};
      using (SqlConnection oConn = global.OpenConnection())
      {
        serverColumns = Equipments.ListEquipmentFields(Company.GetServerVersion(oConn));
        permissions 
          = Permissions.GetPermissionOnObjectForCurrentUser(
          oConn,PermissionObjectRWCDEnum.Equipment);
        this.ctlEquipment1.Init(global);
        if(typeID.IsNull) {
          typeID.ID = EquipmentTypes.GetFirstTypeID(oConn);
        }
        columnMask = EquipmentTypes.GetColumnMaskFromTypeID(oConn, typeID.ID);
        if(!typeID.IsNull) {
          accessories 
            = EquipmentTypeAccessories.List(oConn,typeID.ID);
          issuers = Equipments.ListDistinctIssuers(oConn, typeID.ID);
        }
      }
      if((permissions & ReadWriteCreateDeleteEnum._Create) == 0) {
        StandardMsgs.Warn(this,"Cannot add equipment.","Permission Denied");
        return;
      }
      Equipment equip = new Equipment();
      equip.TypeID = typeID.ID;
      // A new record starts with no selected accessories.
      this.ctlEquipment1.Requery(equip,columnMask,accessories,new int[]{},issuers,serverColumns);
      this.Text = "Add Equipment";
      this.ctlEquipment1.EnableDisablePurchaseFields();
      this.ShowDialog();
    }

    public void ShowDialogForCopy(IWin32Window owner, Global global, int equipmentID)
    {
      MyShowDialogForUpdateOrCopy(owner,global,equipmentID,NullableInt.Null,false,true);
    }

		public void ShowDialogForUpdate(IWin32Window owner, Global global, int equipmentID,int employeeID)
		{
      MyShowDialogForUpdateOrCopy(owner,global,equipmentID,new NullableInt(employeeID),false,false);
		}

		public void ShowDialogForUpdate(IWin32Window owner, Global global, int equipmentID)
		{
      MyShowDialogForUpdateOrCopy(owner,global,equipmentID,NullableInt.Null,false,false);
		}

		public void ShowDialogForUpdate(IWin32Window owner, Global global, int equipmentID, bool checkIn)
		{
      MyShowDialogForUpdateOrCopy(owner,global,equipmentID,NullableInt.Null,checkIn,false);
		}

    /// <summary>
    /// For a copy the id is cleared, so Save inserts a new record built from the loaded one;
    /// otherwise Save updates equipmentID.
    /// </summary>
    private void MyShowDialogForUpdateOrCopy(IWin32Window owner, Global global, 
      int equipmentID, NullableInt employeeID, bool checkIn, bool isCopy)
    {
      EquipmentPropertyEnum[] serverColumns;
      EquipmentSelect equip;
      EquipmentTypeAccessoryX[] availableAccessories;
      EquipmentAccessorySelect[] accessories;
      string[] issuers;

      m_oGlobal = global;
      if(isCopy) {
        m_oEquipmentID.IsNull = true;
      } else {
        m_oEquipmentID.ID = equipmentID;
      }

      ReadWriteCreateDeleteEnum permissions = ReadWriteCreateDeleteEnum._None;

      using (SqlConnection oConn = global.OpenConnection())
      {
        permissions 
          = Permissions.GetPermissionOnObjectForCurrentUser(
          oConn,PermissionObjectRWCDEnum.Equipment);
      }
      // Only a user with no rights at all is stopped; the write bit (create bit for a copy)
      // decides whether the control is editable.
      if(permissions == ReadWriteCreateDeleteEnum._None) {
        StandardMsgs.Warn(this,"Cannot view equipment.","Permission Denied");
        return;
      }

      this.ctlEquipment1.Init(global);
      using (SqlConnection oConn = global.OpenConnection())
      {
        serverColumns = Equipments.ListEquipmentFields(Company.GetServerVersion(oConn));
				equip = Equipments.Select(oConn, equipmentID);
				availableAccessories 
					= EquipmentTypeAccessories.List(oConn,equip.TypeID);
				accessories = EquipmentAccessories.List(oConn,equipmentID);
				issuers = Equipments.ListDistinctIssuers(oConn, equip.TypeID);
			}

        // A copy needs the create bit and an update needs the write bit, so a copy by a user
        // holding only Write opens read-only.
        this.ctlEquipment1.Enabled = ((permissions & (isCopy ? ReadWriteCreateDeleteEnum._Create : ReadWriteCreateDeleteEnum.Write)) !=0);
				// Check-in clears the employee and both dates and enables Save, so closing offers
				// to save even without further edits.
				if(checkIn) {
					equip.EmployeeID = NullableInt.Null;
					equip.CheckedOutDate = new NullableDate();
					equip.DueDate = new NullableDate();
					this.btnSave.Enabled = true;
				} else {
					// With an employee given, the record is checked out to them dated today, with
					// no due date.
					if(!employeeID.IsNull) {
						equip.EmployeeID = employeeID;
						equip.CheckedOutDate = new NullableDate(DateTime.Today);
						equip.DueDate = new NullableDate();
						this.btnSave.Enabled = true;
					}
				}
				// Requery takes the currently stored accessories as a plain int array of IDs.
				ArrayList accessoryIds = new ArrayList();
				foreach(EquipmentAccessoryX accessory in accessories) {
					accessoryIds.Add(accessory.AccessoryID);
				}
				this.ctlEquipment1.Requery(equip, equip.ColumnMask, availableAccessories, (int[])accessoryIds.ToArray(typeof(int)), issuers, serverColumns);
				this.Text = equip.Description;
			this.Updated = false;
			this.ShowDialog();
		}
		private void Save()
		{
			int id;

			IListItem[] deletedAccessories;
			int[] selAccessoryIDs;
			Equipment equip;

			// Returns the edited record plus the accessory items removed in the control and the
			// IDs still selected.
			equip = this.ctlEquipment1.GetEquipment(out deletedAccessories, out selAccessoryIDs);

			using (SqlConnection oConn = m_oGlobal.OpenConnection())
			{
				using (SqlTransaction oTrans = oConn.BeginTransaction())
				{
					try {
						if(m_oEquipmentID.IsNull) {
							id = equip.Insert(oTrans);
							this.LastAddedWasCheckedOut = !equip.CheckedOutDate.IsNull;
						} else {
							id = m_oEquipmentID.ID;
							equip.Update(oTrans, id);
						}
						// Accessory rows are rewritten and recalculated only when something was
						// removed. Otherwise the stored accessories are left untouched.
						if(deletedAccessories.Length > 0) {
							// The sort makes BinarySearch valid. A removed item whose key is still
							// selected is not deleted.
							ArrayList selIDs = new ArrayList(selAccessoryIDs);
							selIDs.Sort();
							foreach(IListItem item in deletedAccessories) {
								if(selIDs.BinarySearch(item.Key) <0) {
									EquipmentAccessories.Delete(oTrans, id, item.Key);
								}
							}
							foreach(int accessoryID in selAccessoryIDs) {
								EquipmentAccessory newAccessory;

								newAccessory = new EquipmentAccessory();
								newAccessory.EquipmentID = id;
								newAccessory.AccessoryID = accessoryID;
								newAccessory.Insert(oTrans);
							}
							Equipments.Recalc(oTrans, id);
						}
						oTrans.Commit();
						// The id is kept only after commit, so a failed insert leaves the dialog
						// in insert mode.
						m_oEquipmentID.ID = id;
					} catch {
						// A failing rollback is ignored so the original exception is rethrown.
						// Updated and the sync requery are then skipped.
						try {
							oTrans.Rollback();
						} catch{
						}
						throw;
					}
				}
			}
			this.Updated = true;
			// Refreshes the shared equipment sync after the commit.
			m_oGlobal.Syncs.EquipmentSync.Requery();
		}

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			this.Save();
      // Disabling Save first means the Closing handler, triggered by setting DialogResult, passes
      // false to SaveChanges. The save just done is not treated as pending changes.
      this.btnSave.Enabled = false;
			this.DialogResult = DialogResult.OK;
		}

		private void ctlEquipment1_DirtyRaised(object sender, System.EventArgs e)
		{
			this.btnSave.Enabled = true;
		}

		private void frmEquipment_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Save writes before the form closes. Cancel keeps the form open.
			SaveChangesResult res = StandardMsgs.SaveChanges(this, this.btnSave.Enabled);
			if(res == SaveChangesResult.Save) {
				this.Save();
			} else if (res == SaveChangesResult.Cancel) {
				e.Cancel = true;
			}
		}

		private void ctlEquipment1_PreferredHeightChanged(object sender, System.EventArgs e)
		{
			// The extra 16 matches the control's 8-pixel padding at top and bottom. For example, a
			// preferred height of 448 gives 464, and the client height becomes 464 plus the
			// 32-pixel button panel, or 496.
			this.ctlEquipment1.Height = (this.ctlEquipment1.PreferredHeight + 16);
			this.ClientSize = new Size(this.ClientSize.Width, this.ctlEquipment1.Height + this.panel1.Height);
		}
	}
}
