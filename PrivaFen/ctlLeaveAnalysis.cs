/*
 * Presents a read-only grid of leave statistics per employee. The employee ID column is an open
 * button that calls the delegate passed to Init, and the employee name is the row header. Both
 * Requery overloads end in the parameterless Requery; the one taking a filter first stores it with
 * the ongoing setting. MyAsyncRequery holds its own copy of the global, filter, sort and ongoing
 * setting, and its Work method runs the database query and records either the rows and
 * authorization flag or the exception for the caller to read.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;

namespace PrivaFen {

// To add to the report feature, a column must be added to the DataTable.
// The MyAsyncRequery class must added code to set the column correctly.

// Returns a table containing:
//   EmployeeID
//   Employee
//   Incidents
//   Percent Working Time Lost
//   Lost Hours per Week
//   Avg Hours per Incident
//   Bradford Factor

  public partial class ctlLeaveAnalysis : PrisaTia.ctlAxGrid, IRequeryLeave2 {
    public TriState Ongoing {
      get { return m_oOngoing; }
    }

    private System.ComponentModel.Container components = null;
    private Global m_oGlobal;
    private DataGridButtonColumnStyle2 m_oButtonStyle;
    private FilterCriteriaEmployees m_oFilter = null;
    private TriState m_oOngoing = new TriState();
    private LeaveAnalysisSortBy m_iSort = LeaveAnalysisSortBy.EmployeeNumber;
    private bool m_fSubscribed = false;

    public ctlLeaveAnalysis() {
      InitializeComponent();
      
      AllowNew    = false;
      AllowDelete = false;

      // The analysis columns are all created as strings, so the values shown are stored as text.
      Columns.Add("EmployeeID", typeof(int));
      Columns.Add("Employee", typeof(string));
      DataGridTextRO style;

      Graphics graphics = CreateGraphics();

      // The button column maps to EmployeeID; its click handler is assigned in Init, so Init must
      // run before a button is clicked.
      m_oButtonStyle = new DataGridButtonColumnStyle2("EmployeeID", StandardImages.OpenButtonUp, StandardImages.OpenButtonDn);
      ColumnStyles.Add(m_oButtonStyle);

      style = new DataGridTextRO();
      style.ReadOnly       = true;
      style.RedNegatives   = false;
      style.HeaderText     = "Incidents";
      style.MappingName    = "Incidents";
      style.Alignment      = System.Windows.Forms.HorizontalAlignment.Right;
      // Each column is just wide enough for its measured header text plus 4 pixels, and negative
      // values are not drawn in red.
      style.Width          = graphics.MeasureString(style.HeaderText, DataGrid.Font).ToSize().Width + 4;
      AddColumnAndStyle(style, typeof(string));

      style = new DataGridTextRO();
      style.ReadOnly       = true;
      style.RedNegatives   = false;
      style.HeaderText     = "% Working Time Lost";
      style.MappingName    = "Percent Working Time Lost";
      style.Alignment      = System.Windows.Forms.HorizontalAlignment.Right;
      style.Width          = graphics.MeasureString(style.HeaderText, DataGrid.Font).ToSize().Width + 4;
      AddColumnAndStyle(style, typeof(string));

      style = new DataGridTextRO();
      style.ReadOnly       = true;
      style.RedNegatives   = false;
      style.HeaderText     = "Lost Hours per Week";
      style.MappingName    = "Lost Hours per Week";
      style.Alignment      = System.Windows.Forms.HorizontalAlignment.Right;
      style.Width          = graphics.MeasureString(style.HeaderText, DataGrid.Font).ToSize().Width + 4;
      AddColumnAndStyle(style, typeof(string));

      style = new DataGridTextRO();
      style.ReadOnly       = true;
      style.RedNegatives   = false;
      style.HeaderText     = "Avg Hours per Incident";
      style.MappingName    = "Avg Hours per Incident";
      style.Alignment      = System.Windows.Forms.HorizontalAlignment.Right;
      style.Width          = graphics.MeasureString(style.HeaderText, DataGrid.Font).ToSize().Width + 4;
      AddColumnAndStyle(style, typeof(string));

      style = new DataGridTextRO();
      style.ReadOnly       = true;
      style.RedNegatives   = false;
      style.HeaderText     = "Bradford Factor";
      style.MappingName    = "Bradford Factor";
      style.Alignment      = System.Windows.Forms.HorizontalAlignment.Right;
      style.Width          = graphics.MeasureString(style.HeaderText, DataGrid.Font).ToSize().Width + 4;
      AddColumnAndStyle(style, typeof(string));

      graphics.Dispose();

      // Index 1 is the Employee column, so names act as row headers at a fixed 120 pixels.
      RowHeaderColumnIndex = 1;
      RowHeaderWidth  = 120;
    }

    public void Init(Global global, IntDelegate fnOpenPersonLeave) {
      m_oGlobal = global;
      m_oButtonStyle.OnClick = fnOpenPersonLeave;
    }

    public LeaveAnalysisSortBy SortBy {
      get { return m_iSort; }
    }

    /// <summary>
    /// The reason mask is ignored: any leave notification triggers a full requery.
    /// </summary>
    public void Requery(RequeryLeaveReasonEnum reasonMask) {
      Requery();
    }

    public void Requery(FilterCriteriaEmployees filter, TriState ongoing) {
      m_oFilter = filter;
      m_oOngoing = ongoing;
      Requery();
    }

    protected override void Dispose(bool disposing) {
      if (disposing) {

        // Unsubscribing happens only when the subscription flag is set.
        if (m_oGlobal != null && m_fSubscribed) {
          m_oGlobal.Syncs.LeaveSync2.Unsubscribe(this);
        }

        if (this.components != null) {
          this.components.Dispose();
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
      // ctlLeaveAnalysis
      // 
      this.Caption = "Leave Analysis";
      this.Name = "ctlLeaveAnalysis";
      this.ResumeLayout(false);
    }
    #endregion

    private class MyAsyncRequery {
      private FilterCriteriaEmployees m_oFilter;
      private LeaveAnalysisSortBy m_iSort;
      private Global m_oGlobal;
      private TriState m_oOngoing;

      public LeaveAnalysisRowForEmployee[] Result;
      public Exception Exception = null;
      public bool Authorized;

      /// <summary>
      /// Copying the settings into the instance lets Work run from them without reading the
      /// control's fields.
      /// </summary>
      public MyAsyncRequery(Global global, FilterCriteriaEmployees filter, LeaveAnalysisSortBy sort, TriState ongoing) {
        m_oGlobal = global;
        m_oFilter = filter;
        m_iSort = sort;
        m_oOngoing = ongoing;
      }

      public void Work() {
        // Exceptions are captured instead of thrown, so a caller checks Exception before trusting
        // Result or Authorized; if opening the connection or resolving the batch fails, Result
        // stays null.
        try {
          using (SqlConnection cn = m_oGlobal.OpenConnection()) {

            int batch = m_oFilter.Batch(cn);
            // The filter's batch is resolved on the same connection that runs the analysis.
            Result = EmployeeLeaves.AnalyzeGroupByEmployee(cn, m_iSort, m_oOngoing, int.MaxValue, batch, false, out Authorized);
          }
        }
        catch (Exception e) {
          Exception = e;
        }
      }
    }
  }
}
