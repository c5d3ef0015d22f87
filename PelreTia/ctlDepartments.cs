namespace PelreTia
{
  using System.ComponentModel;
  using System.Collections;
  using System.Windows.Forms;
  using System.Drawing;
  using System.Data;
  using System.Data.SqlClient;
  using PrisaTia;
	using WelleFen;
	using WellaRia;
  using TorreRix;


  /// <summary>
	/// Summary description for ctlDepartments.
	/// </summary>
  public class ctlDepartments : ctlAxGridX
	{
    public bool Changed = false;
    public bool EncounteredErrorDuringSave = false;
    private SqlConnection m_oConnection;
    private Hashtable m_oKeysForNewlySavedRows = new Hashtable();
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ctlDepartments()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
      AlternatingBackColor = Color.Honeydew;
      Columns.Add("Department ID", typeof(int));
      DataColumn dc;
      DataGridTextBoxColumnStyle style = new DataGridTextBoxColumnStyle("Department");
      style.SetLongWidth();
      dc = AddColumnAndStyle(style, typeof(string));
      // Department text is limited to 50 characters.
      dc.MaxLength = 50;
    }
    
    /// <summary>
    /// Permission is read before loading so the grid's add, edit and delete rights apply to the
    /// first display.
    /// </summary>
    public void Init(SqlConnection closedConnection)
    {
      m_oConnection = closedConnection;
      EncounteredErrorDuringSave = false;
      // open connection
      m_oConnection.Open();
      ReadWriteCreateDeleteEnum permission;
      try
      {
        permission = Permissions.GetPermissionOnObjectForCurrentUser(m_oConnection, PermissionObjectEnum.Department);
      }
      finally
      {
        m_oConnection.Close();
      }
      this.SetPermission(permission);
      Requery();
    }

    public void Requery()
    {
      // open connection
      m_oConnection.Open();
      DepartmentX[] items;
      try
      {
        items = Departments.List(m_oConnection);
        // get in case later it's referenced. this version does not do a requery. it uses the cache.
        Employees.List(m_oConnection, ListEmployeesEvenWhenInactiveEnum.No);
      }
      finally
      {
        m_oConnection.Close();
      }
      // Rows are loaded while unbound so the grid does not redraw for each added row.
      Unbind();
      foreach(DepartmentX item in items)
      {
        Table.Rows.Add(GetColumnValuesFromObject(item));
      }
      Bind();
      // A requery discards local edits, so the change flag is cleared.
      Changed = false;
    }

    private object[] GetColumnValuesFromObject(DepartmentX item)
    {
      object[] objs = new object[2];
      objs[0] = item.DepartmentID;
      objs[1] = ((Department) item).DepartmentText;
      return objs;
    }

    private Department GetObjectFromColumnValues(DataRow row)
    {
      Department item = new DepartmentX();
      // 0 is department id. not used in update.
      item.DepartmentText = (string) row[1];
      // A fresh object has no nurse or coordinator ID, so both are set to empty IDs before Update
      // or Insert.
      item.NurseEmployeeID = new NullableID(); // unused, but must ensure new object is clean
      item.HRCoordinatorEmployeeID = new NullableID(); // unused, but must ensure new object is clean
      return item;
    }

    public bool Save()
    {
      bool success = false;
      // open connection and transaction and save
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
            try { transaction.Rollback(); } catch { }
            throw;
          }
          transaction.Commit();
          // Changes are accepted only after a successful commit, so a failure keeps the rows
          // pending for retry.
          AcceptChanges();
          success = true;
        }
        catch
        {
          // Marked before rethrowing so callers can tell a failed save from one never attempted.
          EncounteredErrorDuringSave = true;
          throw;
        }
      }
      finally
      {
        m_oConnection.Close();
      }
      return success;
    }

    public void Save(SqlTransaction transaction)
    {
      // Pending cell edits are committed first, or the last typed value would be missed by
      // GetChanges.
      EndCurrentEdit();
      DataRow[] deletedRows = GetChanges(DataViewRowState.Deleted);
      int iDepartmentID;
      if (deletedRows.Length > 0)
      {
        Changed = true;
        foreach (DataRow deletedRow in deletedRows)
        {
          // A deleted row only keeps its ID in the Original version; the current version cannot be
          // read.
          iDepartmentID = (int) deletedRow[0, DataRowVersion.Original];
          Departments.Delete(transaction, iDepartmentID);
        }
      }
      DataRow[] modifiedRows = GetChanges(DataViewRowState.ModifiedCurrent);
      Department oDepartment;
      if (modifiedRows.Length > 0)
      {
        Changed = true;
        foreach(DataRow modifiedRow in modifiedRows)
        {
          oDepartment = GetObjectFromColumnValues(modifiedRow);
          // Column 0 supplies the key for the update; only the text in column 1 is written.
          oDepartment.Update(transaction,(int) modifiedRow[0]);
        }
      }
      // The key map is rebuilt on every save, so a rolled-back attempt leaves no stale rows
      // behind.
      m_oKeysForNewlySavedRows.Clear();
      DataRow[] newRows = GetChanges(DataViewRowState.Added);
      int iDepartmentIDForNewItem;
      if (newRows.Length > 0)
      {
        Changed = true;
        foreach(DataRow newRow in newRows)
        {
          oDepartment = GetObjectFromColumnValues(newRow);
          iDepartmentIDForNewItem = oDepartment.Insert(transaction);
          // The new ID is keyed to its row so AcceptChanges can write it into column 0 after the
          // commit.
          m_oKeysForNewlySavedRows.Add(iDepartmentIDForNewItem,newRow);
        }
      }
    }

    public void AcceptChanges()
    {
      // set ID for rows that do not have it yet, with what was just saved.
      // if AcceptChanges is called then without this code, a new editable row in the grid can be created again
      DataRow newSavedRow;
      foreach (int departmentID in m_oKeysForNewlySavedRows.Keys)
      {
        newSavedRow = (DataRow) m_oKeysForNewlySavedRows[departmentID];
        // Before acceptance, new rows still lack their database ID in column 0.
        newSavedRow[0] = departmentID;
      }
      m_oKeysForNewlySavedRows.Clear();
      // then call AcceptChanges to make sure a new editable row is not created again
      base.AcceptChanges();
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
			// ctlDepartments
			// 
			this.Controls.AddRange(new Control[] {this.dataGrid1,
                                             this.btnDelete,
                                             this.btnAdd,
                                             this.lblTitle});
			this.Name = "ctlDepartments";
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
