/*
 * Edits the list of leave approval types in a grid where each row holds a type ID, a name, the
 * text of its approved leave types and the matching integer mask. Init supplies the Global that
 * every database call uses, and Requery loads the rows and hooks change tracking. Edits set Dirty
 * once while raising DirtyRaised. The Delete key removes stored rows from the database at once,
 * whereas Save writes deletions, modifications and additions in one transaction; calling
 * AcceptChanges clears Dirty.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;

namespace PrivaFen {
  public class ctlLeaveApprovalTypes : PrisaTia.ctlAxGridX {
    /// <summary>
    /// Dirty tracks unsaved edits for the UI; Changed records that the database was written, and
    /// this class sets it but never clears it.
    /// </summary>
    public bool Dirty = false;
    private System.ComponentModel.Container components = null;
    private Global m_oGlobal;

    public bool Changed = false;

    private DataColumn m_oTypeIDColumn;
    private DataColumn m_oTypeColumn;
    private DataColumn m_oTypesColumn;
    private DataColumn m_oTypeIDsColumn;
    private DataGridButtonColumnStyle m_oTypesStyle;

    public ctlLeaveApprovalTypes() {
      components = null;

      // This call is required by the Windows.Forms Designer.
      InitializeComponent();

      m_oTypeIDColumn   = Columns.Add("TypeID", typeof(object));

      EventHandler eh = new EventHandler(MaybeRaiseDirty);

      DataGridTextBoxColumnStyle column = new DataGridTextBoxColumnStyle("Type");
      column.Alignment = System.Windows.Forms.HorizontalAlignment.Left;
      column.BeganEdit += eh;
      m_oTypeColumn     = AddColumnAndStyle(column, typeof(string),false,"");

      m_oTypesStyle     = new DataGridButtonColumnStyle("Approved Types of Leave");
      // Integer arithmetic widens the button column by 40 percent, so a width of 100 becomes 140.
      m_oTypesStyle.Width = m_oTypesStyle.Width * 7 / 5;
      m_oTypesStyle.DataRowDelegate += new DataRowDelegate(ChangeTypes);
      m_oTypesColumn    = AddColumnAndStyle(m_oTypesStyle, typeof(string),false,"All");
      // The mask column rejects nulls, so a new row starts with int.MaxValue here and All in the
      // Types column until the dialog changes them.
      m_oTypeIDsColumn  = Columns.Add("TypeIDs", typeof(int));
      m_oTypeIDsColumn.AllowDBNull  = false;
      m_oTypeIDsColumn.DefaultValue = int.MaxValue;

      InterceptDeleteKey += new VoidDelegate(DeleteType);
    }

    private void DeleteType() {
      bool delete = true;
      DataRow row = this.CurrentRow;
      if (row == null) return;

      // A row already stored is deleted from the database right away on its own connection,
      // outside any Save transaction; a row added since loading is only removed from the table.
      if (row.RowState != DataRowState.Added) {
        using (SqlConnection cn = m_oGlobal.OpenConnection()) {
          LeaveApprovalTypes.Delete(cn, (int)row[0]);
          Changed = true;
          row.AcceptChanges();
        }
      }

      if (delete) {
        row.Delete();
      }
    }

    private void ChangeTypes(DataRow row) {
      using (frmLeaveTypesSelected types = new frmLeaveTypesSelected()) {
        int left;
        int top;
        m_oTypesStyle.GetButtonCorner(out left, out top);
        types.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
        types.Left = left;
        types.Top  = top;

        // The dialog opens at the button's corner and starts from the row's current mask.
        types.ShowDialog(this, m_oGlobal, (int)row[m_oTypeIDsColumn]);
        if (types.Changed) {
          int mask = types.GetTypeMask();
          string s = types.GetTypes();

          row[m_oTypeIDsColumn] = mask;
          // The chosen mask and text also become the column defaults, so the next new row starts
          // with the last selection.
          m_oTypeIDsColumn.DefaultValue = mask;
          row[m_oTypesColumn] = s;
          m_oTypesColumn.DefaultValue = s;
          MaybeRaiseDirty();
        }
      }
    }

    public event EventHandler DirtyRaised;

    private void MaybeRaiseDirty(object sender, DataRowChangeEventArgs e) {
      MaybeRaiseDirty();
    }
    private void MaybeRaiseDirty(object sender, EventArgs e) {
      MaybeRaiseDirty();
    }

    private void MaybeRaiseDirty() {
      // DirtyRaised fires only on the first change after Dirty was cleared, and Dirty is set even
      // when nothing is subscribed.
      if (!Dirty) {
        if (DirtyRaised != null) {
          DirtyRaised(this, new EventArgs());
        }
        Dirty = true;
      }
    }

    public void Init(Global global) {
      m_oGlobal = global;
      Dirty = false;
    }

    public void HookRowChangedHandler() {
      DataRowChangeEventHandler verifyUser = new DataRowChangeEventHandler(MaybeRaiseDirty);

      Table.RowChanged += verifyUser;
      Table.RowDeleted += verifyUser;
    }

    private void UnhookRowChangedHandler() {
      // A new delegate for the same target and method compares equal, so this removes the one
      // added by HookRowChangedHandler.
      DataRowChangeEventHandler verifyUser = new DataRowChangeEventHandler(MaybeRaiseDirty);

      Table.RowChanged -= verifyUser;
      Table.RowDeleted -= verifyUser;
    }

    public void Requery() {
      LeaveApprovalTypeSelect[] types;

      using (SqlConnection cn = m_oGlobal.OpenConnection()) {
        types = LeaveApprovalTypes.List(cn);
      }

      // Unhooking while rows are loaded keeps the load itself from raising DirtyRaised.
      UnhookRowChangedHandler();

      Unbind();

      foreach (LeaveApprovalTypeSelect type in types) {
        Rows.Add(new object[] {
              type.TypeID, type.Type, type.LeaveTypes, type.LeaveTypeMask
            }
          );
      }

      Bind();

      HookRowChangedHandler();
    }

    public void Save() {
      // Commits any cell still being edited so that it shows up in the row states read below.
      EndCurrentEdit();

      using (SqlConnection cn = m_oGlobal.OpenConnection()) {
        SqlTransaction tr = cn.BeginTransaction();

        try {
          DataRow[] rows;
          int id;

          // Deletions go first and read the ID from the Original version, because a deleted row's
          // current values cannot be read.
          rows = Table.Select("", "", DataViewRowState.Deleted);
          if (rows != null) {
            Changed = true;
            foreach (DataRow row in rows) {
              id = (int)row[0, DataRowVersion.Original];
              LeaveApprovalTypes.Delete(tr, id);
            }
          }
          
          rows = Table.Select("", "", DataViewRowState.ModifiedCurrent);
          if (rows != null) {
            Changed = true;
            foreach (DataRow row in rows) {
              LeaveApprovalType item = GetObjectFromColumnValues(row);
              item.Update(tr, (int)row[0]);
            }
          }

          rows = Table.Select("", "", DataViewRowState.Added);
          if (rows != null) {
            Changed = true;
            foreach (DataRow row in rows) {
              LeaveApprovalType item = GetObjectFromColumnValues(row);

              // The ID generated by the insert is written back into column 0 of the new row.
              row[0] = item.Insert(tr);
            }
          }

          tr.Commit();
        }
        catch {
          // Row states are not accepted here, so after a failure the same changes can be saved
          // again.
          try { tr.Rollback(); } catch { }
          throw;
        }
      }
    }

    public override void AcceptChanges() {
      base.AcceptChanges ();
      Dirty = false;
    }

    private LeaveApprovalType GetObjectFromColumnValues(DataRow row) {
      LeaveApprovalType item = new LeaveApprovalType();

      item.Type           = (string)row[m_oTypeColumn];
      // The type ID is not copied; Update and Insert receive it separately.
      item.LeaveTypeMask  = (int)row[m_oTypeIDsColumn];

      return item;
    }

    protected override void Dispose(bool disposing) {
      if (disposing) {
        if (components != null) {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      this.SuspendLayout();

      // 
      // DataGrid
      //
      btnDelete.Location = new Point(352, 32);
      btnDelete.Text = "Delete";
      btnAdd.Location = new Point(352, 0);
      this.DataGrid.AlternatingBackColor = System.Drawing.Color.Honeydew;
      this.DataGrid.RowHeadersVisible = false;
      // 
      // ctlLeaveApprovalTypes
      // 
      this.Caption = "";
      this.Name = "ctlLeaveApprovalTypes";
      this.ResumeLayout(false);
    }
    #endregion
  }
}
