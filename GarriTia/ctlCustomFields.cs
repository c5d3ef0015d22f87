namespace GarriTia
{
	using System.Collections;
	using System.Data;
	using System.Data.SqlClient;
	using System.Drawing;
	using System.Windows.Forms;
	using WellaRia;
	using PrisaTia;

	public class ctlCustomFields : PrisaTia.ctlAxGridX
	{
		/// <summary>
		/// Set only when Save fails, and cleared again by Init.
		/// </summary>
		public bool EncounteredErrorDuringSave = false;
		#region VARIABLE DECLARATIONS
    
		private System.ComponentModel.Container components = null;
		private SqlConnection m_oConnection;
		public bool Changed = false;
		// This collection tracks the rows for records that get
		// inserted into the database.  The collection is keyed by
		// the new primary key, and contains the datarow -- typed
		// as a general object.

		private Hashtable m_oKeysForNewlySavedRows = new Hashtable();
		#endregion

		public ctlCustomFields()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			this.AlternatingBackColor = Color.Honeydew;

			this.Columns.Add("Field ID",typeof(int));

      PrisaTia.DataGridTextBoxColumnStyle tsCondition = new PrisaTia.DataGridTextBoxColumnStyle("Field");
      AddColumnAndStyle(tsCondition,typeof(string),false,"");

      DataGridBoolColumn d = new DataGridBoolColumn();
      d.HeaderText = "Text Area";
      d.MappingName = "Text Area";
      d.AllowNull = false;
      // New rows default to being a text area, and the check box does not allow a null state.
      this.Columns.Add("Text Area",typeof(bool)).DefaultValue = true;
      d.Width = 64;

      this.ColumnStyles.Add(d);

		}

    /// <summary>
    /// The connection is kept closed. Each operation opens and closes it itself.
    /// </summary>
    public void Init(SqlConnection closedConnection)
    {
      m_oConnection = closedConnection;
      EncounteredErrorDuringSave = false;
      this.Requery();
    }

    public void Requery(int employeeID)
    {
      m_oConnection.Open();
      try
      {
    CustomFieldX[] customFields = CustomFields.List(m_oConnection);
    Unbind();
    foreach (CustomFieldX item in customFields)
    {
      Table.Rows.Add(GetColumnValuesFromObject(item));
    }
    Bind();
      }
      finally
      {
    m_oConnection.Close();
      }
    }

    public void Requery()
    {
      m_oConnection.Open();
      CustomFieldX[] customFields = CustomFields.List(m_oConnection);
      Unbind();
      foreach (CustomFieldX item in customFields)
      {
    Table.Rows.Add(GetColumnValuesFromObject(item));
      }
      Bind();
      m_oConnection.Close();
    }

    private object[] GetColumnValuesFromObject(CustomFieldX item)
    {
      // The value order must match the column order added in the constructor: Field ID, Field,
      // Text Area.
      object[] ret = new object[3];
      ret[0]=item.FieldID;
      ret[1]=item.Field;
      ret[2]=item.Textarea;
      return ret;
    }

    private CustomField GetObjectFromColumnValues(DataRow row)
    {
      CustomField ret = new CustomFieldX();
      ret.Field=(string)row[1];
      ret.Textarea=(bool)row[2];
      // Every field saved from this grid applies to all person roles.
      ret.RoleMask=PersonRoleEnum.Any;
      return ret;

    }


    /// <summary>
    /// Returns true on commit. On any failure the error flag is set and the exception propagates,
    /// and the connection is always closed.
    /// </summary>
    public bool Save()
    {
      bool succeeded = false;
      m_oConnection.Open();
      try
      {
    try
    {
      SqlTransaction transaction = m_oConnection.BeginTransaction();
      try
      {
        Save(transaction);
      }
      catch
      {
        try
        {
          // A failing Rollback is swallowed so that the original save exception is the one
          // rethrown.
          transaction.Rollback();
        }
        catch {}
        throw;
      }
      // AcceptChanges runs only after Commit, so new keys reach the grid only once the transaction
      // has succeeded. After a rollback the rows stay Added and are inserted again on the next
      // save.
      transaction.Commit();
      AcceptChanges();
      succeeded = true;
    }
    catch
    {
      EncounteredErrorDuringSave = true;
      throw;
    }
      }
      finally
      {
    m_oConnection.Close();
      }
      return succeeded;
    }

    /// <summary>
    /// The order is deletes, then updates, then inserts. Only inserts produce keys, which are held
    /// until AcceptChanges.
    /// </summary>
    public void Save(SqlTransaction transaction)
    {
      // This commits any cell still being edited, so GetChanges below includes it.
      EndCurrentEdit();
      // first, do any deletes...
      DataTable deletedRecords = Table.GetChanges(DataRowState.Deleted);
      int ID;

      if (deletedRecords!=null)
      {
    foreach(DataRow deletedRow in deletedRecords.Rows) 
    {
      // Deleted rows no longer expose current values, so the key must be read from the Original
      // version or the read throws.
      ID = (int)deletedRow["Field ID", DataRowVersion.Original];
      Changed=true;
      CustomFields.Delete(transaction, ID);
    }
      }
      // then any updates...

      DataTable updatedRecords = Table.GetChanges(DataRowState.Modified);
      CustomField item;

      if (updatedRecords!=null)
      {
    foreach(DataRow updatedRow in updatedRecords.Rows) 
    {
      item = GetObjectFromColumnValues(updatedRow);
      Changed=true;
      // Use an update-by-key so as not to mix up the key changes with the other edits.
      item.Update(transaction, (int) updatedRow["Field ID"]);
    }
      }
      
      // Clear the management collection before starting the save - just in
      // case this control is being used in some re-entrant manner.

      m_oKeysForNewlySavedRows.Clear();

      // finally, do any new records - because this creates new 
      // key data, we need to stuff that data back into the datarow
      // via AcceptChanges - that's why this code is structured the way it is.

      updatedRecords = Table.GetChanges(DataRowState.Added);
      int newKey;

      if (updatedRecords!=null)
      {
    foreach(DataRow updatedRow in Table.Select(null, null, DataViewRowState.Added)) 
    {
      item = GetObjectFromColumnValues(updatedRow);
      newKey = item.Insert(transaction);
      Changed=true;
      // We keep track of our to-be-accepted rows by their new primary key...

      m_oKeysForNewlySavedRows.Add(newKey,updatedRow);
    }
      }
    }

    public void AcceptChanges()
    {
      foreach (object keyObject in m_oKeysForNewlySavedRows.Keys)
      {
    DataRow row = (DataRow) m_oKeysForNewlySavedRows[keyObject];
    // We want to set the primarykey value equal to the new primary key
    // value, and then we're going to accept all changes.

    row[0]=((int) keyObject);
      }
      m_oKeysForNewlySavedRows.Clear();

      base.AcceptChanges();
    }

		#region Code generated by the Windows Form Designer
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

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
			this.SuspendLayout();
			// 
			// ctlCustomFields
			// 
			this.Name = "ctlCustomFields";
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
