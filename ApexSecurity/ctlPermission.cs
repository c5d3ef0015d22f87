/*
 * Edits the allow and deny permissions of a user or role in one grid backed by a single DataTable.
 * Init loads the feature rows under scope -1 and each scope's attribute rows under that scope's
 * key. The scope list filters the grid's view to one scope. The first edit raises DirtyRaised.
 * Save writes only the modified rows, inside the caller's transaction, and setting Dirty to false
 * accepts the changes so they are not written again.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using WellaRia;

namespace ApexSecurity
{
	/// <summary>
	/// The allow and deny permissions of one database user or role: the program's features, and
	/// the person attributes of each scope (chosen in the list above the grid). Edits are kept
	/// until Save writes the changed rows; clearing Dirty takes them as saved.
	/// </summary>
	public class ctlPermission : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// ScopeID value of the feature rows; a row with any other ScopeID belongs to the scope
		/// with that key.
		/// </summary>
		private const int OBJECTS_SCOPE = -1;

		private System.Windows.Forms.Label lblScope;
		private System.Windows.Forms.ComboBox cboScope;
		private System.Windows.Forms.DataGrid dataGrid1;
		private System.Windows.Forms.DataGridTableStyle tableStyle;
		private System.Windows.Forms.DataGridTextBoxColumn colObject;
		private DataGridPermissionColumnStyle colAllow;
		private DataGridPermissionColumnStyle colDeny;
		private System.ComponentModel.Container components = null;
		private DataTable m_oTable;
		private int m_iUID;
		private bool m_fDirty;

		public event EventHandler DirtyRaised;

		public ctlPermission()
		{
			InitializeComponent();
		}

		public bool Dirty
		{
			get { return m_fDirty; }
			set
			{
				m_fDirty = value;
				// AcceptChanges makes modified and added rows Unchanged, and Save only picks up
				// modified rows. Clearing Dirty before the caller's transaction commits therefore
				// leaves the edits out of the next Save.
				if (!value)
					m_oTable.AcceptChanges();
			}
		}

		/// <summary>
		/// Reads every scope's permissions for the user at once, so switching scopes keeps edits.
		/// </summary>
		public void Init(QuaroTo.Global global, int uid, string userText)
		{
			m_iUID = uid;
			// The handler is removed while the table is refilled, so loading raises no dirty
			// event; it is added back at the end.
			m_oTable.RowChanged -= new DataRowChangeEventHandler(Table_RowChanged);
			m_oTable.Rows.Clear();
			cboScope.Items.Clear();
			using (SqlConnection openConnection = global.OpenConnection())
			{
				cboScope.Items.Add(new ListItem("Program Features", OBJECTS_SCOPE));
				AddRows(OBJECTS_SCOPE, Permissions.ListPermissions(openConnection, uid));
				foreach (IListItem scope in Permissions.ListScopes(openConnection))
				{
					cboScope.Items.Add(scope);
					AddRows(scope.Key, Permissions.ListPermissions(openConnection, uid, scope.Key));
				}
			}
			// Without this the loaded rows would stay Added, and later edits to them would never
			// appear as ModifiedCurrent in Save.
			Dirty = false;
			m_oTable.RowChanged += new DataRowChangeEventHandler(Table_RowChanged);
			// Clearing the items reset the selection, so setting index 0 always fires the filter
			// and shows the feature rows first.
			cboScope.SelectedIndex = 0;
		}

		private void AddRows(int scopeID, PermissionRow[] rows)
		{
			// Each row holds the scope, the object ID, the name and two PermissionListItem cells;
			// only the second has Deny set.
			foreach (PermissionRow row in rows)
				m_oTable.Rows.Add(new object[] { scopeID, row.ObjectID, row.ObjectName,
					Item(row.AllowMask, row.PermissionPossibleMask, false), Item(row.DenyMask, row.PermissionPossibleMask, true) });
		}

		private static PermissionListItem Item(ReadWriteCreateDeleteEnum mask, ReadWriteCreateDeleteEnum possible, bool deny)
		{
			PermissionListItem item = new PermissionListItem();
			item.PermissionMask = mask;
			item.PermissionPossibleMask = possible;
			item.Deny = deny;
			return item;
		}

		/// <summary>
		/// Writes the changed rows: a feature's permission on its stored procedures, or an
		/// attribute's permission within its scope.
		/// </summary>
		public void Save(SqlTransaction transaction)
		{
			// ModifiedCurrent picks the rows edited since the last AcceptChanges, across all
			// scopes and not only the one shown.
			foreach (DataRow row in m_oTable.Select("", "", DataViewRowState.ModifiedCurrent))
			{
				int scopeID = (int)row["ScopeID"];
				int objectID = (int)row["ObjectID"];
				ReadWriteCreateDeleteEnum allow = ((PermissionListItem)row["Allow"]).PermissionMask;
				ReadWriteCreateDeleteEnum deny = ((PermissionListItem)row["Deny"]).PermissionMask;
				if (scopeID == OBJECTS_SCOPE)
					Permissions.SetPermissionsOnObjectForUser(transaction, objectID, m_iUID, allow, deny);
				else
					Permissions.UpdatePermissionForUserScopeOnAttribute(transaction, scopeID, objectID, m_iUID, allow, deny);
			}
		}

		private void Table_RowChanged(object sender, DataRowChangeEventArgs e)
		{
			bool wasDirty = m_fDirty;
			m_fDirty = true;
			if (!wasDirty && DirtyRaised != null)
				DirtyRaised(this, EventArgs.Empty);
		}

		private void cboScope_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Example: the feature entry's key is -1, which gives the filter "ScopeID = -1". A
			// selection that is not an IListItem leaves the filter unchanged.
			IListItem scope = cboScope.SelectedItem as IListItem;
			if (scope != null)
				m_oTable.DefaultView.RowFilter = "ScopeID = " + scope.Key;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.lblScope = new System.Windows.Forms.Label();
			this.cboScope = new System.Windows.Forms.ComboBox();
			this.dataGrid1 = new System.Windows.Forms.DataGrid();
			this.tableStyle = new System.Windows.Forms.DataGridTableStyle();
			this.colObject = new System.Windows.Forms.DataGridTextBoxColumn();
			this.colAllow = new DataGridPermissionColumnStyle("Allow", "Allow", System.Windows.Forms.HorizontalAlignment.Left, 90);
			this.colDeny = new DataGridPermissionColumnStyle("Deny", "Deny", System.Windows.Forms.HorizontalAlignment.Left, 90);
			this.m_oTable = new DataTable("Permissions");
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
			this.SuspendLayout();
			this.m_oTable.Columns.Add("ScopeID", typeof(int));
			this.m_oTable.Columns.Add("ObjectID", typeof(int));
			this.m_oTable.Columns.Add("Object", typeof(string));
			this.m_oTable.Columns.Add("Allow", typeof(object));
			this.m_oTable.Columns.Add("Deny", typeof(object));
			// 
			// lblScope
			// 
			this.lblScope.Location = new System.Drawing.Point(0, 0);
			this.lblScope.Name = "lblScope";
			this.lblScope.Size = new System.Drawing.Size(80, 21);
			this.lblScope.Text = "Permissions on";
			this.lblScope.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cboScope
			// 
			this.cboScope.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboScope.Location = new System.Drawing.Point(80, 0);
			this.cboScope.Name = "cboScope";
			this.cboScope.Size = new System.Drawing.Size(304, 21);
			this.cboScope.TabIndex = 0;
			this.cboScope.SelectedIndexChanged += new System.EventHandler(this.cboScope_SelectedIndexChanged);
			// 
			// colObject
			// 
			this.colObject.HeaderText = "Permission";
			this.colObject.MappingName = "Object";
			this.colObject.ReadOnly = true;
			this.colObject.Width = 180;
			// 
			// tableStyle
			// 
			this.tableStyle.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
				this.colObject, this.colAllow, this.colDeny});
			this.tableStyle.MappingName = "Permissions";
			this.tableStyle.RowHeadersVisible = false;
			// 
			// dataGrid1
			// 
			this.dataGrid1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.dataGrid1.CaptionVisible = false;
			this.dataGrid1.DataSource = this.m_oTable;
			this.dataGrid1.Location = new System.Drawing.Point(0, 28);
			this.dataGrid1.Name = "dataGrid1";
			this.dataGrid1.Size = new System.Drawing.Size(384, 380);
			this.dataGrid1.TabIndex = 1;
			this.dataGrid1.TableStyles.Add(this.tableStyle);
			// 
			// ctlPermission
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.lblScope, this.cboScope, this.dataGrid1});
			this.Name = "ctlPermission";
			this.Size = new System.Drawing.Size(384, 408);
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
