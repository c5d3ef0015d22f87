/*
 * Shows a grid with one row per employee and one column per leave type, each cell holding the
 * initial balance object itself, and writes changed cells back to the database. Init subscribes to
 * leave sync notifications and Dispose unsubscribes. Requery(filter) stores the filter, and the
 * parameterless Requery loads balances and types for the filter's batch and hands them to the
 * overload that builds the table. Save walks every cell and inserts, updates or deletes the dirty
 * balances in one transaction.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using WellaRia;
using WelleFen;
using QuaroTo;

namespace PrivaFen {

// Grid used to edit the initial balances of each leave type for employees.
// It subscribes to leave requery notifications.

  public class ctlInitialBalances : PrisaTia.ctlAxGrid, IRequeryLeave2 {
    private Global m_oGlobal;
    private FilterCriteriaEmployees m_oFilter;

    public ctlInitialBalances() {
      InitializeComponent();

      // Column 0 holds the employee name, so names serve as the row headers.
      RowHeaderColumnIndex = 0;
      RowHeadersVisible = true;
    }

    public void Init(Global global) {
      m_oGlobal = global;
      m_oGlobal.Syncs.LeaveSync2.Subscribe(this);
    }

    public void Requery(FilterCriteriaEmployees orgFilter) {
      m_oFilter = orgFilter;
      Requery();
    }

    public void Requery(RequeryLeaveReasonEnum reasonMask) {
      RequeryLeaveReasonEnum mask = (
        RequeryLeaveReasonEnum.NewPerson |
        RequeryLeaveReasonEnum.PersonUnarchived |
        RequeryLeaveReasonEnum.TypesChanged
        );

      // Only new people, unarchived people or changed leave types reshape the grid; pending edits
      // are saved first so the rebuild does not lose them.
      if ((reasonMask & mask) != 0) {
        this.Save();
        Requery();
      }
    }
    
    public void Requery() {
      // Nothing is loaded until a filter has been supplied.
      if (m_oFilter != null) {
        EmployeeLeaveInitialBalance[] items;
        LeaveTypeSelect[] types;

        using (SqlConnection cn = m_oGlobal.OpenConnection()) {
          int batch = m_oFilter.Batch(cn);
          items = EmployeeLeaves.ListInitialBalances(cn, batch);
          types = LeaveTypes.List(cn);
        }

        Requery(items, types, m_oFilter);
      }
    }

    public void Requery(EmployeeLeaveInitialBalance[] items, LeaveTypeSelect[] types, FilterCriteriaEmployees orgFilter) {
      m_oFilter = orgFilter;

      this.Clear();

      DataGridInitalBalanceColumnStyle style;
      System.Data.DataTable table = new System.Data.DataTable("Table");
      DataRow row;
      table.Columns.Add("Employee");
      Graphics graphics = this.CreateGraphics();

      try {
        int width;

        foreach (LeaveTypeX leaveType in types) {
          table.Columns.Add(leaveType.TypeID.ToString(), typeof(EmployeeLeaveInitialBalance));

          // Leave type columns are as wide as their measured header text scaled by the horizontal
          // DPI ratio; the row header width below starts at 180 and grows to the widest employee
          // name, without scaling.
          width = (int)(graphics.MeasureString(((LeaveType)leaveType).Type, Font).Width * WelleFen.WindowUtilities.GetDPIRatioX());
          style = new DataGridInitalBalanceColumnStyle(m_oGlobal, leaveType.TypeID.ToString(), ((LeaveType)leaveType).Type, width);
          ColumnStyles.Add(style);
          style.BeganEdit += new EventHandler(this.HandleBeganEdit);
        }

        int i;
        int count;
        int max;
        i = 0;
        count = types.Length;
        max = 180;
        row = null;

        // Items are read in order as consecutive groups, one group per employee with one balance
        // per leave type in the same order as types. With three types and six items, i runs
        // 0,1,2,0,1,2, so items 0 to 2 fill the first row and 3 to 5 the second. A row is added
        // only when its last cell is set, so a trailing incomplete group is left out.
        foreach (EmployeeLeaveInitialBalance balance in items) {

          // first row of a leave balance

          if (i == 0) {
            row = table.NewRow();
            row[0] = balance.Employee;

            width = (int)(graphics.MeasureString(balance.Employee, Font).Width);
            if (width > max) {
              max = width;
            }
          }

          row[i+1] = balance;

          // last row of a leave balance
          if (i == count - 1) {
            table.Rows.Add(row);
          }

          i = (i + 1) % count;
        }

        RowHeaderWidth = max;
      }
      finally {
        graphics.Dispose();
      }

      // Accepting the built rows leaves them Unchanged, so edits are tracked only by each
      // balance's Dirty flag, not by row state.
      table.AcceptChanges();

      table.DefaultView.AllowDelete = false;
      table.DefaultView.AllowNew    = false;
      table.DefaultView.ApplyDefaultSort = false;

      this.Table = table;
      this.Bind();
    }

    private void HandleBeganEdit(object sender, EventArgs e) {
      if (BeganEdit != null) {
        BeganEdit(this, new EventArgs());
      }
    }

    public event EventHandler BeganEdit;

    public bool Save() {
      bool saved = false;
      int i;
      EmployeeLeaveInitialBalance balance;
      ArrayList written = new ArrayList();
      ArrayList inserted = new ArrayList();

      using (SqlConnection cn = m_oGlobal.OpenConnection()) {
        SqlTransaction tr = cn.BeginTransaction();

        try {
          foreach (DataRow row in this.Table.Rows) {
            // Column 0 is the employee name, so balances start at column 1.
            for (i = 1; i < this.Table.Columns.Count; i++) {

              balance = (EmployeeLeaveInitialBalance)row[i];

              if (balance.Dirty) {
                
                // A new balance with zero credit writes nothing yet still counts as saved and is
                // cleared after commit; a stored balance edited to zero is deleted rather than
                // updated.
                if (balance.LeaveID.IsNull) {

                  if (balance.Item.CreditSeconds != 0) {
                    balance.LeaveID.ID = balance.Item.Insert(tr, true);
                    inserted.Add(balance.LeaveID);
                  }
                }
                else {
                  if (balance.Item.CreditSeconds == 0) {
                    EmployeeLeaves.DeleteLeaveEarned(tr, true, balance.LeaveID.ID);
                  }
                  else {
                    balance.Item.Update(tr, true, balance.LeaveID.ID);
                  }
                }

                // Dirty is cleared only once the whole transaction commits; a rollback takes the
                // new IDs back.
                written.Add(balance);
                saved = true;
              }
            }
          }

          tr.Commit();
          foreach (EmployeeLeaveInitialBalance done in written) {
            done.Dirty = false;
          }
        }
        catch {
          // On failure every Dirty flag stays set and inserted balances lose their new IDs, so a
          // later Save inserts them again; the error is then rethrown.
          try { tr.Rollback(); } catch { }
          foreach (NullableInt id in inserted) {
            id.IsNull = true;
          }
          throw;
        }
      }

      return saved;
    }

    protected override void Dispose(bool disposing) {
      if (disposing) {

        if (m_oGlobal != null) {
          m_oGlobal.Syncs.LeaveSync2.Unsubscribe(this);
        }

        if (components != null) {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    private System.ComponentModel.Container components = null;

    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      this.SuspendLayout();
      // 
      // ctlInitialBalances
      // 
      this.Name = "ctlInitialBalances";
      this.Size = new System.Drawing.Size(392, 304);
      this.ResumeLayout(false);

    }
    #endregion
  }
}
