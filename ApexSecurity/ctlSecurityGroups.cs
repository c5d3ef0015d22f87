/*
 * Lists database principals and server logins in one list view, and lets the user add, edit,
 * delete, grant or revoke database access for them and change SQL passwords. Init must supply the
 * shared Global before anything else, because every connection comes from it. Requery fetches two
 * arrays from WellaRia.Permissions: principals with database access and logins without. It fills
 * one row per entry and stores the fetched object in the row's Tag. Selection and popup handlers
 * turn that Tag into a PermissionOperationEnum mask that enables the buttons and shows the menu
 * items. Each action reads the selected Tag, calls a Permissions method or opens a dialog, then
 * requeries so the list shows the change.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using System.Data.SqlClient;

using QuaroTo;
using WellaRia;
using PrisaTia;
using WelleFen;


namespace ApexSecurity

{
	public class ctlSecurityGroups : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Each row's Tag holds either an SQLUserDBX (principal with database access) or an SQLUser
		/// (login without access). GetOperationMaskFromSelectedItem throws on any other Tag type.
		/// </summary>
		protected System.Windows.Forms.ListView lvItems;
		private System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.MenuItem mnuGrantDB;
		private System.Windows.Forms.MenuItem mnuRevokeDB;
		private System.Windows.Forms.MenuItem mnuAddSQLUser;
		private System.Windows.Forms.MenuItem mnuAddRole;
        private System.Windows.Forms.MenuItem mnuAddWindows;
		protected System.Windows.Forms.Button btnGrant;
		protected System.Windows.Forms.Button btnRevoke;
		/// <summary>
		/// Shown only when the selected row allows at least one operation, so it separates the
		/// per-row items from the add items that follow it.
		/// </summary>
		private System.Windows.Forms.MenuItem mnuSeperator;
		protected System.Windows.Forms.Button btnAdd;
		protected System.Windows.Forms.Button btnPassword;
		private System.Windows.Forms.MenuItem mnuPassword;
		protected System.Windows.Forms.Button btnDelete;
		private System.Windows.Forms.MenuItem mnuDelete;
		private System.Windows.Forms.ColumnHeader colRole;
		private System.Windows.Forms.ColumnHeader colPermissions;
		private System.Windows.Forms.ColumnHeader colMembers;
        private System.Windows.Forms.ColumnHeader colType;
		protected System.Windows.Forms.Button btnHelp;
		private System.Windows.Forms.MenuItem mnuEdit;
        protected System.Windows.Forms.Button btnEdit;
        private LinkLabel linkLabel1;
        private LinkLabel linkLabel2;
        private LinkLabel linkLabel3;

		/// <summary>
		/// Designer container; Dispose releases it only when it is non-null.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ctlSecurityGroups()
		{
			InitializeComponent();

            // Subscribed after InitializeComponent because contextMenu1 is created there;
            // subscribing earlier would dereference null.
            this.contextMenu1.Popup += new EventHandler(contextMenu1_Popup);
        }

        /// <summary>
        /// Set by Init. Connections, the help service and the connection string for the script
        /// links all come from it, so Init must run before Requery or any handler fires.
        /// </summary>
        private QuaroTo.Global m_oGlobal;
        public void Init(QuaroTo.Global global)
        {
            m_oGlobal = global;
        }

        public void Requery()
        {
            // This overload owns its connection and disposes it after the refresh. Use it after
            // dialogs that did their own database work.
            using (SqlConnection openConnection = m_oGlobal.OpenConnection())
            {
                Requery(openConnection);
            }
        }

        /// <summary>
        /// Reuses the caller's open connection without closing it, so an action and its refresh
        /// share one connection.
        /// </summary>
        public void Requery(SqlConnection openConnection)
        {
            SQLUserDBX[] nowWithDBAccess = WellaRia.Permissions.ListUsersWithDBAccess(openConnection, false);
            SQLUser[] noWithDBAccess = WellaRia.Permissions.ListUsersWithoutDBAccess(openConnection);

            Requery(nowWithDBAccess, noWithDBAccess);
        }

        private void Requery(SQLUserDBX[] dbUsers, SQLUser[] masterUsers)
        {
            // Remembers the selected position, or 0 when nothing is selected, so the same position
            // is reselected after the rows are rebuilt.
            int iListIndex = lvItems.SelectedItems.Count > 0 ? lvItems.SelectedIndices[0] : 0;

            lvItems.Items.Clear();

            ListViewItem item;
            // Rows with database access come first, then logins without it. The column order
            // matches the designer columns: name, type, summary, members.
            foreach (SQLUserDBX user in dbUsers)
            {
                item = lvItems.Items.Add(user.Name);
                item.Tag = user;
                item.SubItems.Add(user.ObjectName);
                item.SubItems.Add(StringUtilities.CleanNote(user.Permissions, 100));
                item.SubItems.Add(user.Members);
            }

            foreach (SQLUser user in masterUsers)
            {
                item = lvItems.Items.Add(user.NameMaster);
                item.Tag = user;
                item.SubItems.Add(user.ObjectName);
                // A login without database access has no permissions or members to show, so the
                // summary gets fixed text and the members column stays empty.
                item.SubItems.Add(user.IsSA ? "Built-in SQL Server system admin" : "Database Access Revoked");
                item.SubItems.Add("");
            }

            // Clamps the remembered position when the list shrank. For example, with index 5
            // selected and only 3 rows left, row 2 is selected.
            if (iListIndex >= lvItems.Items.Count)
            {
                iListIndex = lvItems.Items.Count - 1;
            }

            // An empty list gives Count - 1 = -1, so nothing is selected.
            if (iListIndex >= 0)
            {
                lvItems.Items[iListIndex].Selected = true;
            }
        }

        /// <summary>
        /// Builds the allowed operations for a principal with database access. For example, a plain
        /// SQL user (not owner, guest, public or role) gets EditProperties, EditPermissions,
        /// ChangePermissions, DeleteAccount, RevokeDatabaseAccess, ChangePassword and
        /// EditMembership. A non-public role gets EditProperties, EditPermissions,
        /// ChangePermissions, DeleteAccount and EditMembers.
        /// </summary>
        private PermissionOperationEnum GetOperationMask(SQLUserDBX user)
        {
            // Add default operations, always performable on db x
            PermissionOperationEnum mask = PermissionOperationEnum.EditProperties
                                                | PermissionOperationEnum.EditPermissions;


            if (!user.IsDBOwner)
            {
                mask |= PermissionOperationEnum.ChangePermissions;
            }
            // Owner, guest and public rows can never be deleted from here.
            if (!user.IsDBOwner && !user.IsGuest && !user.IsPublic)
            {
                mask |= PermissionOperationEnum.DeleteAccount;
            }

            // EditMembers applies only to roles and EditMembership only to non-roles, so no row
            // gets both.
            if (user.IsSQLRole && !user.IsPublic)
            {
                mask |= PermissionOperationEnum.EditMembers;
            }

            // Every non-role principal can have its access revoked, including owner and guest
            // rows.
            if (!user.IsSQLRole)
            {
                mask |= PermissionOperationEnum.RevokeDatabaseAccess;
            }

            if (user.IsSQLUser && !user.IsGuest)
            {
                mask |= PermissionOperationEnum.ChangePassword;
            }
            if (!user.IsSQLRole && !user.IsPublic && !user.IsGuest && !user.IsDBOwner)
            {
                mask |= PermissionOperationEnum.EditMembership;
            }

            return mask;
        }

        /// <summary>
        /// Builds the allowed operations for a login without database access. The mask starts at
        /// zero. For example, an IsSA SQL login ends with only ChangePassword, and an ordinary
        /// Windows login gets GrantDatabaseAccess and DeleteAccount.
        /// </summary>
        private PermissionOperationEnum GetOperationMask(SQLUser user)
        {
            PermissionOperationEnum mask = new PermissionOperationEnum();

            // Add results that apply to no db scenario based on attributes
            if (!user.IsSA)
            {
                // Plain assignment is enough because mask is still zero at this point.
                mask = PermissionOperationEnum.GrantDatabaseAccess;
            }

            if (!user.IsGuest && !user.IsSA)
            {
                mask |= PermissionOperationEnum.DeleteAccount;
            }

            if (user.IsSQLUser && !user.IsGuest)
            {
                mask |= PermissionOperationEnum.ChangePassword;
            }

            return mask;
        }

        /// <summary>
        /// Returns the first selected row or null. The designer sets MultiSelect to false, so at
        /// most one row is ever selected.
        /// </summary>
        public ListViewItem SelectedItem
        {
            get
            {
                ListViewItem item;

                if (lvItems.SelectedItems.Count > 0)
                    item = lvItems.SelectedItems[0];
                else
                    item = null;

                return item;
            }
        }

        /// <summary>
        /// Recomputed on every selection change. With nothing selected the mask is Zero and all
        /// five buttons are disabled. Add and Help are never touched here.
        /// </summary>
        private void lvItems_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            PermissionOperationEnum mask = GetOperationMaskFromSelectedItem();
            // Enabled for every SQLUserDBX row, because its mask always includes EditPermissions.
            // Never enabled for SQLUser rows, whose mask has none of these bits.
            this.btnEdit.Enabled = (mask & (PermissionOperationEnum.EditPermissions
                                                 | PermissionOperationEnum.EditMembers
                                                 | PermissionOperationEnum.EditMembership)) != 0; // n&m > 0
            this.btnPassword.Enabled = (mask & PermissionOperationEnum.ChangePassword) != 0;
            this.btnGrant.Enabled = (mask & PermissionOperationEnum.GrantDatabaseAccess) != 0;
            this.btnRevoke.Enabled = (mask & PermissionOperationEnum.RevokeDatabaseAccess) != 0;
            this.btnDelete.Enabled = (mask & PermissionOperationEnum.DeleteAccount) > 0;
        }

        /// <summary>
        /// Recomputed each time the menu opens, so the items follow the current selection. The
        /// three add items are never hidden.
        /// </summary>
        private void contextMenu1_Popup(object sender, System.EventArgs e)
        {
            PermissionOperationEnum mask = GetOperationMaskFromSelectedItem();
            mnuEdit.Visible = (mask & (PermissionOperationEnum.EditPermissions
                                           | PermissionOperationEnum.EditMembers
                                           | PermissionOperationEnum.EditMembership)) != 0; // n&m > 0
            mnuPassword.Visible = (mask & PermissionOperationEnum.ChangePassword) > 0;
            mnuGrantDB.Visible = (mask & PermissionOperationEnum.GrantDatabaseAccess) > 0;
            mnuRevokeDB.Visible = (mask & PermissionOperationEnum.RevokeDatabaseAccess) > 0;
            mnuDelete.Visible = (mask & PermissionOperationEnum.DeleteAccount) > 0;
            mnuSeperator.Visible = mask != PermissionOperationEnum.Zero;
        }

        /// <summary>
        /// Returns Zero when nothing is selected. The two overloads of GetOperationMask are chosen
        /// by the Tag's runtime type.
        /// </summary>
        private PermissionOperationEnum GetOperationMaskFromSelectedItem()
        {
            PermissionOperationEnum mask = PermissionOperationEnum.Zero;

            var selectedItem = this.SelectedItem;

            if (selectedItem != null)
            {
                var tag = selectedItem.Tag;

                if (tag is SQLUserDBX)
                {
                    mask = GetOperationMask((SQLUserDBX)tag);
                }
                else if (tag is SQLUser)
                {
                    mask = GetOperationMask((SQLUser)tag);
                }
                else
                {
                    throw new ApplicationException("Invalid list item tag.");
                }
            }

            return mask;
        }

        /// <summary>
        /// Chooses the drop call by the row's kind. SQLUserDB rows pass both the database name and
        /// the master name. Any other Tag is treated as an SQLUser and passes an empty database
        /// name with NameMaster. The list is refreshed on the same connection afterwards.
        /// </summary>
        private void DeleteAccountHandler(object sender, System.EventArgs e)
        {
            var item = this.SelectedItem;

            if (item != null)
            {
                var tag = item.Tag;

                using (SqlConnection openConnection = m_oGlobal.OpenConnection())
                {
                    // Checked in order: a role first, then a SQL user. Anything that is neither is
                    // dropped as a Windows account.
                    if (tag is SQLUserDB)
                    {
                        var user = (SQLUserDB) item.Tag;

                        if (user.IsSQLRole)
                        {
                            WellaRia.Permissions.DropSQLRole(openConnection, user.Name);
                        }
                        else if (user.IsSQLUser)
                        {
                            WellaRia.Permissions.DropSQLUser(openConnection, user.Name, user.NameMaster);
                        }
                        else
                        {
                            WellaRia.Permissions.DropWindowsAccount(openConnection, user.Name, user.NameMaster);
                        }
                    }
                    else
                    {
                        var iUser = (SQLUser) item.Tag;

                        if (iUser.IsSQLUser)
                        {
                            WellaRia.Permissions.DropSQLUser(openConnection, "", iUser.NameMaster);
                        }
                        else
                        {
                            WellaRia.Permissions.DropWindowsAccount(openConnection, "", iUser.NameMaster);
                        }
                    }

                    Requery(openConnection);
                }
            }
        }

        /// <summary>
        /// Wired to double-click, btnEdit and mnuEdit. Only SQLUserDBX rows open a dialog; rows
        /// without database access do nothing here.
        /// </summary>
        private void EditPermissionsHandler(object sender, System.EventArgs e)
        {
            ListViewItem item = this.SelectedItem;

            if (item != null)
            {
                if (item.Tag is SQLUserDBX)
                {
                    var user = (SQLUserDBX)item.Tag;

                    if (user.IsSQLRole)
                    {
                        using (frmRole frmRole = new frmRole())
                        {
                            frmRole.ShowDialog(this, m_oGlobal, user.UID, user.Name);
                            // A membership change can affect other rows, so the whole list is
                            // reloaded. Otherwise only this row's summary (subitem 2) and members
                            // (subitem 3) are patched, using the same CleanNote call as Requery.
                            if (frmRole.UpdatedMembership)
                                Requery();
                            else
                            {
                                if (frmRole.UpdatedNote || frmRole.Added)
                                    item.SubItems[2].Text = StringUtilities.CleanNote(frmRole.Note, 100);
                                if (frmRole.UpdatedMembers)
                                    item.SubItems[3].Text = frmRole.Members;
                            }
                        }
                    }
                    else
                    {
                        using (frmUser frmUser = new frmUser())
                        {
                            frmUser.ShowDialog(this, m_oGlobal, user.UID, user.Name);
                            // Adding a user or changing memberships reloads the list. A note-only
                            // change just rewrites this row's summary cell.
                            if (frmUser.UpdatedMembership || frmUser.Added)
                                Requery();
                            else if (frmUser.UpdatedNote)
                                item.SubItems[2].Text = StringUtilities.CleanNote(frmUser.Note, 100);
                        }
                    }
                }
            }
        }

        private void GrantAccessHandler(object sender, System.EventArgs e)
        {
            GrantDBAccess();
        }

        /// <summary>
        /// Acts only on SQLUser Tags, using the master name. GetOperationMask sets
        /// GrantDatabaseAccess only for SQLUser, so the button and menu item are offered only for
        /// rows without access. After the refresh, the login appears among the rows with access.
        /// </summary>
        public void GrantDBAccess()
        {
            ListViewItem item = this.SelectedItem;

            if (item != null)
            {
                if (item.Tag is SQLUser)
                {
                    var user = (SQLUser)item.Tag;

                    using (SqlConnection openConnection = m_oGlobal.OpenConnection())
                    {
                        WellaRia.Permissions.GrantDBAccess(openConnection, user.NameMaster);
                        Requery(openConnection);
                    }
                }
            }
        }

        private void RevokeAccessHandler(object sender, System.EventArgs e)
        {
            RevokeDBAccess();
        }

        /// <summary>
        /// Uses the database-level Name, unlike GrantDBAccess, which uses NameMaster.
        /// </summary>
        public void RevokeDBAccess()
        {
            ListViewItem item = this.SelectedItem;

            if (item != null)
            {
                if (item.Tag is SQLUserDB)
                {
                    var user = (SQLUserDB)item.Tag;

                    using (SqlConnection openConnection = m_oGlobal.OpenConnection())
                    {
                        WellaRia.Permissions.RevokeDBAccess(openConnection, user.Name);
                        Requery(openConnection);
                    }
                }
            }
        }

        private void ChangePasswordHandler(object sender, System.EventArgs e)
        {
            ChangePassword();
        }

        /// <summary>
        /// Uses the database-level Name when the Tag is an SQLUserDB, otherwise the master name.
        /// Acts only when IsSQLUser is true and the dialog returns OK.
        /// </summary>
        public void ChangePassword()
        {
            ListViewItem item = this.SelectedItem;

            if (item != null)
            {
                var user = (SQLUser)item.Tag;

                string name = user is SQLUserDB ? ((SQLUserDB)user).Name : user.NameMaster;

                if (user.IsSQLUser)
                {
                    using (frmPassword frmPassword = new frmPassword())
                    {
                        frmPassword.ShowDialog(this, name);
                        if (frmPassword.DialogResult == DialogResult.OK)
                        {
                            string sPassword = frmPassword.Value;
                            using (SqlConnection openConnection = m_oGlobal.OpenConnection())
                            {
                                WellaRia.Permissions.ChangeSQLUserPassword(openConnection, name, sPassword);
                                // The connection string is read after the password change. If its
                                // SQL user is the account just changed, the new password is
                                // written back through SetConnectionString so later OpenConnection
                                // calls use it.
                                string cs = openConnection.ConnectionString;

                                if (Data.IsCurrentSQLUser(cs, name))
                                {
                                    m_oGlobal.SetConnectionString(cs, sPassword);
                                }
                            }
                        }
                    }
                }
            }
        }

        private void mnuAddRole_Click(object sender, System.EventArgs e)
        {
            AddRole();
        }

        private void mnuAddSQLUser_Click(object sender, System.EventArgs e)
        {
            AddSQLUser();
        }

        private void mnuAddWindows_Click(object sender, System.EventArgs e)
        {
            AddWindowsAccount();
        }

        /// <summary>
        /// Releases the designer components before the base control disposes.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Opens the dialog over the MDI parent window and reloads only when the dialog reports
        /// Updated. AddWindowsAccount and AddSQLUser follow the same pattern.
        /// </summary>
        protected void AddRole()
        {
            using (frmRole frmRole = new frmRole())
            {
                frmRole.ShowDialog(WindowUtilities.GetMDIParent(this), m_oGlobal);
                if (frmRole.Updated)
                    Requery();
            }
        }

        protected void AddWindowsAccount()
        {
            using (frmUser frmUser = new frmUser())
            {
                frmUser.ShowDialogForNewWindowsUser(WindowUtilities.GetMDIParent(this), m_oGlobal);
                if (frmUser.Updated)
                    Requery();
            }
        }

        protected void AddSQLUser()
        {
            using (frmUser frmUser = new frmUser())
            {
                frmUser.ShowDialogForNewSQLUser(WindowUtilities.GetMDIParent(this), m_oGlobal);
                if (frmUser.Updated)
                    Requery();
            }
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lvItems = new System.Windows.Forms.ListView();
            this.colRole = new System.Windows.Forms.ColumnHeader();
            this.colType = new System.Windows.Forms.ColumnHeader();
            this.colPermissions = new System.Windows.Forms.ColumnHeader();
            this.colMembers = new System.Windows.Forms.ColumnHeader();
            this.contextMenu1 = new System.Windows.Forms.ContextMenu();
            this.mnuEdit = new System.Windows.Forms.MenuItem();
            this.mnuPassword = new System.Windows.Forms.MenuItem();
            this.mnuDelete = new System.Windows.Forms.MenuItem();
            this.mnuGrantDB = new System.Windows.Forms.MenuItem();
            this.mnuRevokeDB = new System.Windows.Forms.MenuItem();
            this.mnuSeperator = new System.Windows.Forms.MenuItem();
            this.mnuAddWindows = new System.Windows.Forms.MenuItem();
            this.mnuAddSQLUser = new System.Windows.Forms.MenuItem();
            this.mnuAddRole = new System.Windows.Forms.MenuItem();
            this.btnEdit = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnGrant = new System.Windows.Forms.Button();
            this.btnRevoke = new System.Windows.Forms.Button();
            this.btnPassword = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnHelp = new System.Windows.Forms.Button();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.linkLabel2 = new System.Windows.Forms.LinkLabel();
            this.linkLabel3 = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // lvItems
            // 
            this.lvItems.Anchor = (System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            this.lvItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                                                                                      this.colRole,
                                                                                      this.colType,
                                                                                      this.colPermissions,
                                                                                      this.colMembers});
            this.lvItems.ContextMenu = this.contextMenu1;
            this.lvItems.FullRowSelect = true;
            this.lvItems.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvItems.HideSelection = false;
            this.lvItems.MultiSelect = false;
            this.lvItems.Name = "lvItems";
            this.lvItems.Size = new System.Drawing.Size(872, 368);
            this.lvItems.TabIndex = 0;
            this.lvItems.View = System.Windows.Forms.View.Details;
            this.lvItems.DoubleClick += new System.EventHandler(this.EditPermissionsHandler);
            this.lvItems.SelectedIndexChanged += new System.EventHandler(this.lvItems_SelectedIndexChanged);
            // 
            // colRole
            // 
            this.colRole.Text = "User\\Group\\Role";
            this.colRole.Width = 180;
            // 
            // colType
            // 
            this.colType.Text = "Type";
            this.colType.Width = 120;
            // 
            // colPermissions
            // 
            this.colPermissions.Text = "Summary";
            this.colPermissions.Width = 300;
            // 
            // colMembers
            // 
            this.colMembers.Text = "Members";
            this.colMembers.Width = 240;
            // 
            // contextMenu1
            // 
            this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                         this.mnuEdit,
                                                                                         this.mnuPassword,
                                                                                         this.mnuDelete,
                                                                                         this.mnuGrantDB,
                                                                                         this.mnuRevokeDB,
                                                                                         this.mnuSeperator,
                                                                                         this.mnuAddWindows,
                                                                                         this.mnuAddSQLUser,
                                                                                         this.mnuAddRole});
            // 
            // mnuEdit
            // 
            this.mnuEdit.Index = 0;
            this.mnuEdit.Text = "&Edit...";
            this.mnuEdit.Click += new System.EventHandler(this.EditPermissionsHandler);
            // 
            // mnuPassword
            // 
            this.mnuPassword.Index = 1;
            this.mnuPassword.Text = "Change &Password...";
            this.mnuPassword.Click += new System.EventHandler(this.ChangePasswordHandler);
            // 
            // mnuDelete
            // 
            this.mnuDelete.Index = 2;
            this.mnuDelete.Text = "&Delete Account";
            this.mnuDelete.Click += new System.EventHandler(this.DeleteAccountHandler);
            // 
            // mnuGrantDB
            // 
            this.mnuGrantDB.Index = 3;
            this.mnuGrantDB.Text = "&Grant Access";
            this.mnuGrantDB.Click += new System.EventHandler(this.GrantAccessHandler);
            // 
            // mnuRevokeDB
            // 
            this.mnuRevokeDB.Index = 4;
            this.mnuRevokeDB.Text = "&Revoke Access";
            this.mnuRevokeDB.Click += new System.EventHandler(this.RevokeAccessHandler);
            // 
            // mnuSeperator
            // 
            this.mnuSeperator.Index = 5;
            this.mnuSeperator.Text = "-";
            // 
            // mnuAddWindows
            // 
            this.mnuAddWindows.Index = 6;
            this.mnuAddWindows.Text = "Add Existing &Windows Account...";
            this.mnuAddWindows.Click += new System.EventHandler(this.mnuAddWindows_Click);
            // 
            // mnuAddSQLUser
            // 
            this.mnuAddSQLUser.Index = 7;
			this.mnuAddSQLUser.Text = "Create SQL &User...";
            this.mnuAddSQLUser.Click += new System.EventHandler(this.mnuAddSQLUser_Click);
            // 
            // mnuAddRole
            // 
            this.mnuAddRole.Index = 8;
			this.mnuAddRole.Text = "&Create SQL Role...";
            this.mnuAddRole.Click += new System.EventHandler(this.mnuAddRole_Click);
            // 
            // btnEdit
            // 
			this.btnEdit.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.btnEdit.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnEdit.Location = new System.Drawing.Point(880, 32);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(112, 24);
            this.btnEdit.TabIndex = 3;
			this.btnEdit.Text = "&Edit...";
            this.btnEdit.Click += new System.EventHandler(this.EditPermissionsHandler);
            // 
            // btnAdd
            // 
            this.btnAdd.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.btnAdd.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnAdd.Location = new System.Drawing.Point(880, 0);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(112, 24);
            this.btnAdd.TabIndex = 1;
            this.btnAdd.Text = "&Add...";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnGrant
            // 
            this.btnGrant.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.btnGrant.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnGrant.Location = new System.Drawing.Point(880, 128);
            this.btnGrant.Name = "btnGrant";
            this.btnGrant.Size = new System.Drawing.Size(112, 24);
            this.btnGrant.TabIndex = 7;
            this.btnGrant.Text = "&Grant Access";
            this.btnGrant.Click += new System.EventHandler(this.GrantAccessHandler);
            // 
            // btnRevoke
            // 
            this.btnRevoke.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.btnRevoke.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnRevoke.Location = new System.Drawing.Point(880, 160);
            this.btnRevoke.Name = "btnRevoke";
            this.btnRevoke.Size = new System.Drawing.Size(112, 24);
            this.btnRevoke.TabIndex = 8;
            this.btnRevoke.Text = "&Revoke Access";
            this.btnRevoke.Click += new System.EventHandler(this.RevokeAccessHandler);
            // 
            // btnPassword
            // 
            this.btnPassword.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.btnPassword.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnPassword.Location = new System.Drawing.Point(880, 64);
            this.btnPassword.Name = "btnPassword";
            this.btnPassword.Size = new System.Drawing.Size(112, 24);
            this.btnPassword.TabIndex = 5;
            this.btnPassword.Text = "&Password...";
            this.btnPassword.Click += new System.EventHandler(this.ChangePasswordHandler);
            // 
            // btnDelete
            // 
            this.btnDelete.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.btnDelete.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnDelete.Location = new System.Drawing.Point(880, 96);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(112, 24);
            this.btnDelete.TabIndex = 6;
            this.btnDelete.Text = "&Delete";
            this.btnDelete.Click += new System.EventHandler(this.DeleteAccountHandler);
            // 
            // btnHelp
            // 
            this.btnHelp.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.btnHelp.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnHelp.Location = new System.Drawing.Point(880, 192);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(112, 24);
            this.btnHelp.TabIndex = 9;
            this.btnHelp.Text = "&Help...";
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // linkLabel1
            // 
            this.linkLabel1.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.linkLabel1.Location = new System.Drawing.Point(880, 232);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(100, 16);
            this.linkLabel1.TabIndex = 10;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "Fix SQL orphans...";
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // linkLabel2
            // 
            this.linkLabel2.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.linkLabel2.Location = new System.Drawing.Point(880, 256);
            this.linkLabel2.Name = "linkLabel2";
            this.linkLabel2.Size = new System.Drawing.Size(100, 32);
            this.linkLabel2.TabIndex = 11;
            this.linkLabel2.TabStop = true;
            this.linkLabel2.Text = "Create SQL logins for all employees...";
            this.linkLabel2.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel2_LinkClicked);
            // 
            // linkLabel3
            // 
            this.linkLabel3.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.linkLabel3.Location = new System.Drawing.Point(880, 296);
            this.linkLabel3.Name = "linkLabel3";
            this.linkLabel3.Size = new System.Drawing.Size(100, 32);
            this.linkLabel3.TabIndex = 12;
            this.linkLabel3.TabStop = true;
            this.linkLabel3.Text = "Assign Windows users to all emps...";
            this.linkLabel3.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel3_LinkClicked);
            // 
            // ctlSecurityGroups
            // 
            this.Controls.Add(this.linkLabel3);
            this.Controls.Add(this.linkLabel2);
            this.Controls.Add(this.linkLabel1);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnPassword);
            this.Controls.Add(this.btnRevoke);
            this.Controls.Add(this.btnGrant);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnEdit);
            this.Controls.Add(this.lvItems);
            this.Name = "ctlSecurityGroups";
            this.Size = new System.Drawing.Size(992, 368);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Checks sysadmin rights on a short-lived connection that is closed before the modal
        /// chooser opens. Only AddSQLUser is gated by that check.
        /// </summary>
        private void btnAdd_Click(object sender, System.EventArgs e)
		{
            // All users can create windows accounts in db, but only sysadmins can
            //   add sqlusers. To enforce this, we must get the permissions of the
            //   current connection.
            bool bIsSysAdmin;
            SqlConnection openConnection;
            using (openConnection = m_oGlobal.OpenConnection())
            {
                bIsSysAdmin = WellaRia.Permissions.IsCurrentUserSysAdmin(openConnection);
            }
            PermissionOperationEnum operation;
            using (frmAddUserRoleGroup frmAdd = new frmAddUserRoleGroup())
			{
                frmAdd.ShowDialog(this);
                operation = frmAdd.Operation;
            }
			// Any other Operation value, such as one from a dismissed dialog, matches no case and
			// does nothing.
			switch (operation)
			{
                case PermissionOperationEnum.AddRole:
					AddRole();
					return;
                case PermissionOperationEnum.AddSQLUser:
                    if (!bIsSysAdmin)
                    {
                        PrisaTia.StandardMsgs.Err(this, "Your administrator must join you to the sysadmin server role before you can create new SQL logins.", "Insufficient Permissions");
                        return;
                    }
                    AddSQLUser();
					return;
                case PermissionOperationEnum.AddWindowsAccount:
					AddWindowsAccount();
					return;
			}
        }

        /// <summary>
        /// Opens the security topic through the help service held by the shared Global.
        /// </summary>
        private void btnHelp_Click(object sender, System.EventArgs e)
        {
            m_oGlobal.Help.ShowHelp(QuaroTo.HelpTopicEnum.SecurityMain);
        }

        /// <summary>
        /// Opens a script in frmSQL against the stored connection string, not an open connection.
        /// linkLabel2 and linkLabel3 work the same way with their own scripts.
        /// </summary>
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            frmSQL.Show(WindowUtilities.GetMDIParent(this), m_oGlobal.ConnectionString, TALLETRAUtilities.ScriptToFixOrphans);
        }
        private void linkLabel2_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            frmSQL.Show(WindowUtilities.GetMDIParent(this), m_oGlobal.ConnectionString, TALLETRAUtilities.ScriptToCreateSQLUsers);
        }

        private void linkLabel3_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            frmSQL.Show(WindowUtilities.GetMDIParent(this), m_oGlobal.ConnectionString, TALLETRAUtilities.ScriptToAssignWindowsUsers);
        }

	}
}
