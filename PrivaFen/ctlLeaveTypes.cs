/*
 * Shows the leave types as a list with one row per type and several descriptive columns, and edits
 * them through dialogs and database calls. Add, edit, state-leave insert, reorder and delete each
 * change the data first and then update the list, by reloading it or by removing the deleted row.
 * Every database call opens its own connection from m_oGlobal, so Init must run before any requery
 * or handler. After add, edit, delete or a state-leave insert, the Changed flag is set and
 * TypesChanged is raised so a host can react; moves do neither.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using WellaRia;

namespace PrivaFen
{
    public class ctlLeaveTypes : PrisaTia.ctlAxDetail
	{
        #region Dcls

        private ColumnHeader colType;
        private ColumnHeader colAdvanced;
        public QuaroTo.Global m_oGlobal;
        private Button btnMoveUp;
        private Button btnMoveDn;
        private MenuItem mnuUp;
        private MenuItem mnuDown;
        private Button btnAddStateFamilyLeave;
        private MenuItem mnuAdd2;
        private ColumnHeader colOT;
        private ColumnHeader colSkipHolidays;
        private ColumnHeader colBank;
        private ColumnHeader colAbbreviation;

        #endregion
        /// <summary>
        /// Set by RaiseTypesChanged and reset only by Init, so a host can ask afterwards whether
        /// any type was added, edited or deleted.
        /// </summary>
        public bool Changed = false;
        public event EventHandler TypesChanged;
        private Container components = null;

        #region Public Methods/Properties

        public ctlLeaveTypes()
		{
			InitializeComponent();
		}

        private void RaiseTypesChanged()
        {
            Changed = true;
            if (TypesChanged != null)
            {
                TypesChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Stores the global object that supplies connections and the connection string, and clears
        /// Changed; call this before any Requery.
        /// </summary>
        public void Init(QuaroTo.Global global)
        {
            m_oGlobal = global;
            Changed = false;
        }

        /// <summary>
        /// This property can only be set. Hiding the state-leave button moves the buttons below it
        /// up so no gap is left. When hidden, btnEdit takes the hidden button's own Top (32 in the
        /// designer). When shown, btnEdit goes 8 pixels below it: 32 + 40 + 8 = 80. Move Up, Move
        /// Down and Delete then follow, each 8 pixels below the one above, all aligned to the same
        /// Left.
        /// </summary>
        [ReadOnly(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool AddStateFMLAVisible
        {
            set
            {
                btnAddStateFamilyLeave.Visible = value;
                mnuAdd2.Visible = value;
                if (value)
                {
                    btnEdit.Top = btnAddStateFamilyLeave.Bottom + 8;
                }
                else
                {
                    btnEdit.Top = btnAddStateFamilyLeave.Top;
                }
                btnMoveUp.Top = btnEdit.Bottom + 8;
                btnMoveDn.Top = btnMoveUp.Bottom + 8;
                btnDelete.Top = btnMoveDn.Bottom + 8;
                foreach (Control oButton in new Control[] { btnEdit, btnMoveUp, btnMoveDn, btnDelete })
                {
                    oButton.Left = btnAddStateFamilyLeave.Left;
                }
            }
        }
        #endregion

        #region Public Subsz
        #region SetPermission

        /// <summary>
        /// Only the Create bit controls the state-leave button and its menu item, in the same way
        /// as the other add actions handled by the base call.
        /// </summary>
        public override void SetPermission(WelleFen.ReadWriteCreateDeleteEnum permission)
        {
            base.SetPermission(permission);
            bool bCreate = (permission & WelleFen.ReadWriteCreateDeleteEnum.Create) != 0;
            btnAddStateFamilyLeave.Enabled = bCreate;
            mnuAdd2.Enabled = bCreate;
        }
        #endregion
        #region Requery ctlLeaveTypes

        public override void Requery()
        {
            using (SqlConnection openConnection = m_oGlobal.OpenConnection())
            {
                LeaveTypeSelect[] colLeaveTypes = List(openConnection);
                Requery(colLeaveTypes);
            }
        }

        public void Requery(SqlConnection openConnection)
        {
            LeaveTypeSelect[] colLeaveTypes = List(openConnection);
            Requery(colLeaveTypes);
        }

        /// <summary>
        /// The old selected index is read before the list is cleared and is clamped afterwards. For
        /// example, index 5 with only 4 rows reloaded selects row 3. If the list comes back empty,
        /// the index becomes -1 and nothing is selected.
        /// </summary>
        private void Requery(LeaveTypeSelect[] oLeaveTypes)
        {
            int iSelectedIndex = SelectedIndex;
            lvItems.Items.Clear();
            foreach (LeaveTypeX oLeaveType in oLeaveTypes)
            {
                AddItem(oLeaveType);
            }
            if (iSelectedIndex >= lvItems.Items.Count)
            {
                iSelectedIndex = lvItems.Items.Count - 1;
            }
            if (iSelectedIndex >= 0)
            {
                lvItems.Items[iSelectedIndex].Selected = true;
            }
            EnableDisableButtons();
        }

        protected LeaveTypeSelect[] List(SqlConnection openConnection)
        {
            return LeaveTypes.List(openConnection);
        }

        /// <summary>
        /// The sub-items must be added in the same order as the columns in InitializeComponent:
        /// Type, Abbr, Description, Overtime, Skip Holidays, Bank. The row's Tag holds the type ID.
        /// </summary>
        protected void AddItem(LeaveTypeX item)
        {
            string sType = item.Type;
            ListViewItem oItem = lvItems.Items.Add(sType);
            oItem.Tag = item.TypeID;
            oItem.SubItems.Add(item.Abbreviation);
            // The name is lowercased so the two built-in types match whatever their case, such as
            // "Paid Leave". Their Description stays blank even if they carry the Paid flag.
            sType = sType.ToLower();
            string sAdvanced;
            if (sType == "paid leave" || sType == "unpaid leave")
            {
                sAdvanced = "";
            }
            else if ((item.Flags & LeaveTypeFlagEnum.Advanced) > 0)
            {
                sAdvanced = "Advanced";
            }
            else if ((item.Flags & LeaveTypeFlagEnum.Paid) > 0)
            {
                sAdvanced = "Paid";
            }
            else
            {
                sAdvanced = "Unpaid";
            }
            oItem.SubItems.Add(sAdvanced);

            string sOvertime;
            // Advanced types show a blank Overtime cell whatever their EligibleForOT flag is.
            if ((item.Flags & LeaveTypeFlagEnum.Advanced) > 0)
            {
                sOvertime = "";
            }
            else if ((item.Flags & LeaveTypeFlagEnum.EligibleForOT) > 0)
            {
                sOvertime = "Eligible";
            }
            else
            {
                sOvertime = "Ineligible";
            }
            oItem.SubItems.Add(sOvertime);
            // The Skip Holidays column shows the opposite of HolidayConcurrent: a type that runs
            // concurrently with holidays shows "No".
            oItem.SubItems.Add(item.HolidayConcurrent ? "No" : "Yes");
            oItem.SubItems.Add(item.Bank ? "Yes" : "No");
        }

        protected override void AddObject()
        {
            using (frmLeaveType oLeaveType = new frmLeaveType())
            {
                oLeaveType.ShowDialogForInsert(this, m_oGlobal);
                if (oLeaveType.DialogResult == DialogResult.OK)
                {
                    RaiseTypesChanged();
                    Requery();
                }
            }
        }

        protected override void EditObject()
        {
            using (frmLeaveType oLeaveType = new frmLeaveType())
            {
                oLeaveType.ShowDialogForUpdate(this, m_oGlobal, SelectedInt);
                if (oLeaveType.DialogResult == DialogResult.OK)
                {
                    Requery();
                    RaiseTypesChanged();
                }
            }
        }
        #endregion
        #region DeleteObject

        /// <summary>
        /// DeleteCheck decides the path. If no confirmation is needed, the type is deleted at once
        /// with an empty NullableInt. Otherwise the connection is closed first and
        /// frmLeaveTypeDelete handles the deletion on its own, reporting through Deleted. On
        /// success, only the selected row is removed from the list and nothing is reloaded.
        /// </summary>
        protected override void DeleteObject()
        {
            if (PrisaTia.StandardMsgs.ConfirmDelete(this))
            {
                int typeID = SelectedInt;
                bool bNeedConfirmation;
                bool bDeleted = false;
                using (SqlConnection oConnection = m_oGlobal.OpenConnection())
                {
                    bNeedConfirmation = LeaveTypes.DeleteCheck(oConnection, typeID);
                    if (!bNeedConfirmation)
                    {
                        LeaveTypes.Delete(oConnection, typeID, new WelleFen.NullableInt());
                        bDeleted = true;
                    }
                }
                if (bNeedConfirmation)
                {
                    using (frmLeaveTypeDelete oDelete = new frmLeaveTypeDelete())
                    {
                        oDelete.ShowDialog(this, m_oGlobal.ConnectionString, typeID);
                        bDeleted = oDelete.Deleted;
                    }
                }
                if (bDeleted)
                {
                    RemoveSelectedItemAndSelectNextItem();
                    EnableDisableButtons();
                    RaiseTypesChanged();
                }
            }
        }
        #endregion
        #region MoveUp/DnLeaveType

        /// <summary>
        /// The new position is selected before the reload because Requery(LeaveTypeSelect[])
        /// restores the selected index it finds on entry. For example, moving row 3 up selects row
        /// 2, which after the reload holds the moved type. Row 0 stays at 0. The same connection is
        /// used for the move and the reload.
        /// </summary>
        private void btnMoveUp_Click(object sender, EventArgs e)
        {
            using (SqlConnection oConnection = m_oGlobal.OpenConnection())
            {
                LeaveTypes.MoveUp(oConnection, SelectedInt);
                int iIndex = SelectedIndex - 1;
                if (iIndex < 0)
                {
                    iIndex = 0;
                }
                lvItems.Items[iIndex].Selected = true;
                Requery(oConnection);
            }
        }

        /// <summary>
        /// This mirrors the Move Up handler: the index is raised by one and clamped to the last
        /// row. The mnuDown menu item shares this handler.
        /// </summary>
        private void btnMoveDown_Click(object sender, EventArgs e)
        {
            using (SqlConnection oConnection = m_oGlobal.OpenConnection())
            {
                LeaveTypes.MoveDown(oConnection, SelectedInt);
                int iIndex = SelectedIndex + 1;
                if (iIndex >= lvItems.Items.Count)
                {
                    iIndex = lvItems.Items.Count - 1;
                }
                lvItems.Items[iIndex].Selected = true;
                Requery(oConnection);
            }
        }
        #endregion
        #region Enable/Disable

        /// <summary>
        /// The move buttons depend only on whether the list is empty, not on whether a row is
        /// selected.
        /// </summary>
        protected override void EnableDisableButtons()
        {
            base.EnableDisableButtons();
            btnMoveUp.Enabled = !IsEmpty;
            btnMoveDn.Enabled = !IsEmpty;
        }

        /// <summary>
        /// Unlike the buttons, the move menu items are hidden rather than disabled when no row is
        /// selected.
        /// </summary>
        protected override void EnableDisableMenuItems()
        {
            base.EnableDisableMenuItems();
            ListViewItem item = SelectedItem;
            mnuUp.Visible = item != null;
            mnuDown.Visible = item != null;
        }

        /// <summary>
        /// The state is chosen in frmSelectStateFML. The insert runs on a short-lived connection
        /// that is closed before the list is reloaded with Requery(), which opens its own.
        /// </summary>
        private void btnAddStateFamilyLeave_Click(object sender, EventArgs e)
        {
            using (frmSelectStateFML oAddState = new frmSelectStateFML())
            {
                oAddState.ShowDialog(this, m_oGlobal.ConnectionString);
                if (oAddState.DialogResult == DialogResult.OK)
                {
                    using (SqlConnection openConnection = m_oGlobal.OpenConnection())
                    {
                        LeaveTypes.InsertStateFML(openConnection, oAddState.StateID);
                    }
                    RaiseTypesChanged();
                    Requery();
                }
            }
        }
        #endregion
        #endregion

        #region InitializeComponent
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

		/// <summary>
		/// Each of the two move actions and the state-leave action is wired to both a button and a
		/// menu item with a shared handler. The menu Index values 2 to 5 fix where the added items
		/// sit in mnuItems.
		/// </summary>
		private void InitializeComponent()
		{
            this.colAdvanced = new System.Windows.Forms.ColumnHeader();
            this.colType = new System.Windows.Forms.ColumnHeader();
            this.btnMoveUp = new System.Windows.Forms.Button();
            this.btnMoveDn = new System.Windows.Forms.Button();
            this.mnuUp = new System.Windows.Forms.MenuItem();
            this.mnuDown = new System.Windows.Forms.MenuItem();
            this.btnAddStateFamilyLeave = new System.Windows.Forms.Button();
            this.mnuAdd2 = new System.Windows.Forms.MenuItem();
            this.colOT = new System.Windows.Forms.ColumnHeader();
            this.colSkipHolidays = new System.Windows.Forms.ColumnHeader();
            this.colBank = new System.Windows.Forms.ColumnHeader();
            this.colAbbreviation = new System.Windows.Forms.ColumnHeader();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lvItems
            // 
            this.lvItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colType,
            this.colAbbreviation,
            this.colAdvanced,
            this.colOT,
            this.colSkipHolidays,
            this.colBank});
            this.lvItems.Size = new System.Drawing.Size(536, 296);
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(544, 176);
            this.btnDelete.TabIndex = 10;
            // 
            // btnEdit
            // 
            this.btnEdit.Location = new System.Drawing.Point(544, 80);
            this.btnEdit.TabIndex = 6;
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(544, 0);
            // 
            // mnuItems
            // 
            this.mnuItems.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuAdd2,
            this.mnuUp,
            this.mnuDown});
            // 
            // mnuDelete
            // 
            this.mnuDelete.Index = 5;
            // 
            // panel1
            // 
            this.panel1.Size = new System.Drawing.Size(536, 296);
            // 
            // colAdvanced
            // 
            this.colAdvanced.Text = "Description";
            this.colAdvanced.Width = 80;
            // 
            // colType
            // 
            this.colType.Text = "Type of Leave";
            this.colType.Width = 240;
            // 
            // btnMoveUp
            // 
            this.btnMoveUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnMoveUp.Enabled = false;
            this.btnMoveUp.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnMoveUp.Location = new System.Drawing.Point(544, 112);
            this.btnMoveUp.Name = "btnMoveUp";
            this.btnMoveUp.Size = new System.Drawing.Size(96, 24);
            this.btnMoveUp.TabIndex = 7;
            this.btnMoveUp.Text = "Move &Up";
            this.btnMoveUp.Click += new System.EventHandler(this.btnMoveUp_Click);
            // 
            // btnMoveDn
            // 
            this.btnMoveDn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnMoveDn.Enabled = false;
            this.btnMoveDn.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnMoveDn.Location = new System.Drawing.Point(544, 144);
            this.btnMoveDn.Name = "btnMoveDn";
            this.btnMoveDn.Size = new System.Drawing.Size(96, 24);
            this.btnMoveDn.TabIndex = 8;
            this.btnMoveDn.Text = "Move &Down";
            this.btnMoveDn.Click += new System.EventHandler(this.btnMoveDown_Click);
            // 
            // mnuUp
            // 
            this.mnuUp.Index = 3;
            this.mnuUp.Text = "Move &Up";
            this.mnuUp.Click += new System.EventHandler(this.btnMoveUp_Click);
            // 
            // mnuDown
            // 
            this.mnuDown.Index = 4;
            this.mnuDown.Text = "Move &Down";
            this.mnuDown.Click += new System.EventHandler(this.btnMoveDown_Click);
            // 
            // btnAddStateFamilyLeave
            // 
            this.btnAddStateFamilyLeave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAddStateFamilyLeave.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnAddStateFamilyLeave.Location = new System.Drawing.Point(544, 32);
            this.btnAddStateFamilyLeave.Name = "btnAddStateFamilyLeave";
            this.btnAddStateFamilyLeave.Size = new System.Drawing.Size(96, 40);
            this.btnAddStateFamilyLeave.TabIndex = 4;
            this.btnAddStateFamilyLeave.Text = "Add State Family Leave...";
            this.btnAddStateFamilyLeave.Click += new System.EventHandler(this.btnAddStateFamilyLeave_Click);
            // 
            // mnuAdd2
            // 
            this.mnuAdd2.Index = 2;
            this.mnuAdd2.Text = "A&dd State Family Leave...";
            this.mnuAdd2.Click += new System.EventHandler(this.btnAddStateFamilyLeave_Click);
            // 
            // colOT
            // 
            this.colOT.Text = "Overtime";
            // 
            // colSkipHolidays
            // 
            this.colSkipHolidays.Text = "Skip Holidays";
            this.colSkipHolidays.Width = 90;
            // 
            // colBank
            // 
            this.colBank.Text = "Bank";
            // 
            // colAbbreviation
            // 
            this.colAbbreviation.Text = "Abbr";
            // 
            // ctlLeaveTypes
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.btnAddStateFamilyLeave,
            this.btnMoveDn,
            this.btnMoveUp,
            this.btnDelete,
            this.btnEdit,
            this.btnAdd,
            this.lvItems,
            this.panel1});
            this.Name = "ctlLeaveTypes";
            this.Size = new System.Drawing.Size(640, 296);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
