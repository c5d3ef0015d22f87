/*
 * Shows every timecard schema in the inherited list view, with "Yes" in the second column for the
 * one whose ID matches the default schema ID. Init subscribes to the time schema sync and applies
 * the user's permission; every sync notification reloads the whole list, and Dispose unsubscribes
 * the same delegate. Delete goes through the base class's DeleteSelectedObject with test, delete
 * and list callbacks, then announces the deletion through the sync.
 */
using System.Collections;
using System.Data.SqlClient;
using System.Windows.Forms;
using PrisaTia;
using WellaRia;
using WelleFen;

namespace ZaldeZo
{
	/// <summary>
	/// The list of timecard schemas, the default one marked. Add and Edit open frmTimeSchema;
	/// Delete moves the schema's employees to another schema. Any change reaches the other
	/// lists through the time schema sync.
	/// </summary>
	public class ctlTimeSchemas : PrisaTia.ctlAxDetail
	{
		private QuaroTo.Global m_oGlobal;
		/// <summary>
		/// Kept so that Dispose can unsubscribe the exact delegate Init subscribed; it stays null
		/// if Init never ran, which the Dispose check relies on.
		/// </summary>
		private QuaroTo.RequerySyncDelegate m_fnRequery;
		/// <summary>
		/// Maps SchemaID to the TimeSchemaX last loaded, so DeleteObject can find the selected
		/// schema from its ID; it is rebuilt on every Requery.
		/// </summary>
		private Hashtable m_oSchemas = new Hashtable();
		private System.Windows.Forms.ColumnHeader colSchema;
		private System.Windows.Forms.ColumnHeader colDefault;
		private System.ComponentModel.Container components = null;

		public ctlTimeSchemas()
		{
			InitializeComponent();
		}

		public void Init(QuaroTo.Global global)
		{
			m_oGlobal = global;
			m_fnRequery = new QuaroTo.RequerySyncDelegate(MySyncRequery);
			m_oGlobal.Syncs.TimeSchemaSync.Subscribe(false, m_fnRequery);
			using (SqlConnection openConnection = m_oGlobal.OpenConnection())
				SetPermission(Permissions.GetPermissionOnObjectForCurrentUser(openConnection, PermissionObjectWCDEnum.TimeSchemas));
		}

		private void MySyncRequery(object source, RequeryReasonEnum reason, IListItem item)
		{
			Requery();
		}

		public override void Requery()
		{
			TimeSchemaX[] schemas;
			int defaultID;
			using (SqlConnection openConnection = m_oGlobal.OpenConnection())
			{
				schemas = TimeSchemas.List(openConnection);
				defaultID = TimeSchemas.GetDefault(openConnection);
			}
			// The selected ID is read before the list is cleared so the same schema can be
			// selected again. If that schema is gone, the first row is selected instead, and an
			// empty list leaves nothing selected.
			int selected = SelectedInt;
			lvItems.Items.Clear();
			m_oSchemas.Clear();
			foreach (TimeSchemaX schema in schemas)
			{
				ListViewItem item = lvItems.Items.Add(schema.Schema);
				item.Tag = schema.SchemaID;
				item.SubItems.Add(schema.SchemaID == defaultID ? "Yes" : "");
				m_oSchemas[schema.SchemaID] = schema;
				item.Selected = (schema.SchemaID == selected);
			}
			if (lvItems.SelectedItems.Count == 0 && lvItems.Items.Count > 0)
				lvItems.Items[0].Selected = true;
			EnableDisableButtons();
		}

		protected override void AddObject()
		{
			frmTimeSchema.ShowDialogForInsert(this, m_oGlobal);
		}

		protected override void EditObject()
		{
			using (frmTimeSchema frm = new frmTimeSchema())
				frm.ShowDialogForUpdate(this, m_oGlobal, SelectedInt);
		}

		protected override void DeleteObject()
		{
			TimeSchemaX schema = (TimeSchemaX)m_oSchemas[SelectedInt];
			if (DeleteSelectedObject("timecard schema", schema, m_oGlobal.ConnectionString,
				new SqlConnectionIntReturnStringDelegate(TimeSchemas.DeleteTest),
				new SqlConnectionIntNullableIntDelegate(TimeSchemas.Delete),
				new SqlConnectionReturnIListItemsDelegate(MyList), null))
			{
				m_oSchemas.Remove(schema.SchemaID);
				// Announcing the deletion through the sync makes every subscriber reload its
				// schema list.
				m_oGlobal.Syncs.TimeSchemaSync.Requery(this, RequeryReasonEnum.Deleted, schema);
			}
		}

		private IListItem[] MyList(SqlConnection openConnection)
		{
			return TimeSchemas.List(openConnection);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (m_fnRequery != null)
					m_oGlobal.Syncs.TimeSchemaSync.Unsubscribe(m_fnRequery);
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
			this.colSchema = new System.Windows.Forms.ColumnHeader();
			this.colDefault = new System.Windows.Forms.ColumnHeader();
			// 
			// lvItems
			// 
			this.lvItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					  this.colSchema,
																					  this.colDefault});
			// 
			// colSchema
			// 
			this.colSchema.Text = "Schema";
			this.colSchema.Width = 240;
			// 
			// colDefault
			// 
			this.colDefault.Text = "Default";
			this.colDefault.Width = 64;
			// 
			// ctlTimeSchemas
			// 
			this.Name = "ctlTimeSchemas";
			this.Size = new System.Drawing.Size(448, 264);
		}
		#endregion
	}
}
