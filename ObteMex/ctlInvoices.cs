/*
 * Shows a checkable, sortable list of the invoices that match an InvoiceFilter and runs actions on
 * the checked or selected rows. Init must run first: it stores the Global object and connection
 * string and makes this control the list's sorter. Requery runs MyAsyncRequery.Work on a new
 * thread behind a busy dialog and then rebuilds the rows from its result. The first Requery also
 * subscribes to the invoices sync, so later changes reload the list while it holds fewer than 269
 * rows. Sorting, printing, statements and deletion read each row's Tag as an int invoice ID, then
 * look up the InvoiceSelect in m_oObjectsHashedByID or pass the ID on.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;
using ZenlaBex;

namespace ObteMex {
  /// <summary>
  /// Summary description for ctlInvoices.
  /// </summary>
  public class ctlInvoices
    : ctlAxDetail, IComparer 
  {
    #region class MyAsyncRequery

    /// <summary>
    /// Holds the inputs and results of one background query. Work runs on a worker thread while the
    /// UI thread sets the filter and reads results, so Work and each property lock on the instance.
    /// </summary>
    private class MyAsyncRequery {
      public void Work() {
        InvoiceFilter oFilter;
        string tConnectionString;

        // Results of the previous run are cleared and Canceled is raised before anything else, so
        // a run that stops early reports Canceled and never exposes stale invoices. The connection
        // string and filter are copied so that a Filter set mid-run does not change this query.
        lock (this) {
          m_oInvoices = null;
          m_oException = null;
          m_fCanceled = true;

          tConnectionString = m_tConnectionString;
          oFilter = m_oFilter;
        }

        try {

          InvoiceSelect[] aoInvoices;
          // A connection is opened for this run only and closed once the list has been read.
          using (SqlConnection oConnection = Data.OpenConnection(tConnectionString)) {
            aoInvoices = oFilter.List(oConnection);
          }

          lock (this) {
            m_oInvoices = aoInvoices;
          }

        } catch (Exception oException) {
          // The error is kept rather than thrown, because nothing on this thread handles it;
          // Requery rethrows it on the UI thread.
          lock (this) {
            m_oException = oException;
          }
        }

        // Reached after success and after a caught error alike, so Canceled stays true only when
        // Work did not run to this point.
        lock (this) {
          m_fCanceled = false;
        }
      }

      public InvoiceSelect[] Invoices {
        get {
          lock (this) {
            return m_oInvoices;
          }
        }
      }

      public bool Canceled {
        get {
          lock (this) {
            return m_fCanceled;
          }
        }
      }

      public Exception Exception {
        get {
          lock (this) {
            return m_oException;
          }
        }
      }

      public InvoiceFilter Filter {
        get {
          lock (this) {
            return m_oFilter;
          }
        }
        set {
          lock (this) {
            m_oFilter = value;
          }
        }
      }

      public string ConnectionString {
        set {
          lock (this) {
            m_tConnectionString = value;
          }
        }
      }

      private string m_tConnectionString;
      private InvoiceSelect[] m_oInvoices;
      /// <summary>
      /// Starts true, so a query that has never run counts as canceled.
      /// </summary>
      private bool m_fCanceled = true;
      public Exception m_oException = null;
      public InvoiceFilter m_oFilter = new InvoiceFilter();
    }

    #endregion

    #region Data

    #region Protected data

    #endregion

    #region Private data

    /// <summary>
    /// Set in Init; supplies connections, the syncs and the way to open a person.
    /// </summary>
    private Global m_oGlobal;

    private ColumnHeader colInvoiceID;
    private ColumnHeader colStatus;
    private ColumnHeader colDue;
    private ColumnHeader colTotal;
    private ColumnHeader colBalance;
    private Button btnCheckAll;
      private ColumnHeader colEmployee;
    private Button btnUncheckAll;
    private Button btnOpen;
    private Button btnInvoiceNo;
    private System.Windows.Forms.Button btnStatements;
    private System.Windows.Forms.Button btnPrintChecked;
    private System.Windows.Forms.Button btnPrintInvoices;
    private System.ComponentModel.Container components = null;

    /// <summary>
    /// Holds the current sort column and direction; Compare hands it the two InvoiceSelect objects
    /// to order.
    /// </summary>
    private InvoiceSelectComparer m_oComparer = new InvoiceSelectComparer();

    private MyAsyncRequery m_oAsyncRequery = new MyAsyncRequery();

    /// <summary>
    /// Callback given to the invoices sync. It stays null until the first Requery subscribes it,
    /// and Dispose checks it to decide whether to unsubscribe.
    /// </summary>
    private VoidDelegate m_fnRequery = null;

    #endregion

    #endregion

    #region Constructors and destructor
    
    public ctlInvoices() {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();
    }

    #endregion

    #region Public properties

    /// <summary>
    /// Set by the first Requery, so the sync subscription is made only once.
    /// </summary>
    public bool Requeried = false;

    /// <summary>
    /// The filter used by the background query; it is hidden from the designer and set through Init
    /// or Requery(filter).
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [ReadOnly(true)]
    public InvoiceFilter Filter {
      get {
        return m_oAsyncRequery.Filter;
      }
    }

    #endregion

    #region Private event handlers

    /// <summary>
    /// Clicking the column already sorted flips the direction, and clicking any other column sorts
    /// ascending. For example, clicking Total, Total, Due sorts Total ascending, then Total
    /// descending, then Due ascending.
    /// </summary>
    private void lvItems_ColumnClick(object sender, ColumnClickEventArgs e) {
      ColumnHeader oColumn = lvItems.Columns[e.Column];
      InvoiceFieldEnum eColumn = ConvertColumnObjectToColumnNumber(oColumn);

      if (eColumn == m_oComparer.SortColumn) {
        m_oComparer.Descending = !m_oComparer.Descending;
      } else {
        m_oComparer.Descending = false;
      }

      m_oComparer.SortColumn = eColumn;
      lvItems.Sort();
    }

    /// <summary>
    /// Any header not matched below, colInvoiceID included, maps to InvoiceID.
    /// </summary>
    private InvoiceFieldEnum ConvertColumnObjectToColumnNumber(ColumnHeader column) {
      if (column == colStatus) {
        return InvoiceFieldEnum.Status;
      }
      if (column == colEmployee) {
        return InvoiceFieldEnum.Employee;
      }
      if (column == colDue) {
        return InvoiceFieldEnum.Due;
      }
      if (column == colTotal) {
        return InvoiceFieldEnum.Total;
      }
      if (column == colBalance) {
        return InvoiceFieldEnum.Balance;
      }
      return InvoiceFieldEnum.InvoiceID;
    }

    #endregion

    #region Overridden protected methods

    /// <summary>
    /// Sorter set in Init: it reads each item's Tag as an invoice ID and compares the cached
    /// InvoiceSelect objects. Items that are not ListViewItems, or whose Tag is not an int, compare
    /// as equal.
    /// </summary>
    public int Compare(object a, object b) {
      ListViewItem oItemA = a as ListViewItem;
      ListViewItem oItemB = b as ListViewItem;
      if (oItemA == null || oItemB == null) {
        return 0;
      }

      if (!(oItemA.Tag is int)) {
        return 0;
      }

      if (!(oItemB.Tag is int)) {
        return 0;
      }

      int nInvoiceIDA = (int)oItemA.Tag;
      int nInvoiceIDB = (int)oItemB.Tag;

      return m_oComparer.Compare(m_oObjectsHashedByID[nInvoiceIDA], m_oObjectsHashedByID[nInvoiceIDB]);
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Must run before Requery, which reads m_oGlobal.
    /// </summary>
    public void Init(Global global, InvoiceFilter filter) {
      m_oGlobal = global;

      m_oAsyncRequery.ConnectionString = m_oGlobal.ConnectionString;
      m_oAsyncRequery.Filter = filter;

      lvItems.ListViewItemSorter = this;
    }

    /// <summary>
    /// Replaces the filter and reloads the list under it.
    /// </summary>
    public void Requery(InvoiceFilter filter) {
      m_oAsyncRequery.Filter = filter;
      Requery();
    }

    #endregion

    #region Overridden protected methods

    #endregion

    #region Private mehods

    // Handels the ListView ItemChecked event to handle buttons being enabled/disabled based on check boxes.
    private void lvItems_ItemCheck(object sender, ItemCheckEventArgs e) {
      EnableDisableBasedOnCheck(e);
    }

    /// <summary>
    /// ItemCheck is raised before the check state changes, so CheckedItems still has the old count.
    /// Only the 0-to-1 and 1-to-0 cases change whether anything is checked, so only those are
    /// adjusted. Example: nothing checked and row 3 being checked gives c = 1, which enables the
    /// buttons. A null argument uses the count as it stands.
    /// </summary>
    private void EnableDisableBasedOnCheck(ItemCheckEventArgs e) {
      int c = lvItems.CheckedItems.Count;

      if (e != null) {
        if (c == 0 && e.NewValue == CheckState.Checked) {
          c++;
        } else if (c == 1 && lvItems.CheckedItems[0].Index == e.Index && e.NewValue == CheckState.Unchecked) {
          c--;
        }
      }
      foreach (Button btnOp in new Button[] { btnUncheckAll, btnPrintChecked, btnStatements, btnPrintInvoices, btnDelete }) {
        btnOp.Enabled = c > 0;
      }
    }

    /// <summary>
    /// Sync callback: the list reloads only while it shows fewer than 269 rows; a longer list is
    /// left as it is.
    /// </summary>
    private void RequeryIfNotTooLong() {
      if (lvItems.Items.Count < 269) {
        Requery();
      }
    }

    #endregion

    #region IDataList Members

    public override void Requery() {
      Debug.AssertIfNull(m_oAsyncRequery, "m_oAsyncRequery");
      Debug.AssertIfNull(m_oAsyncRequery.Filter, "m_oAsyncRequery.Filter");

      // First call only: subscribes to the invoices sync.
      if (!Requeried) {
        Requeried = true;
        m_fnRequery = new VoidDelegate(RequeryIfNotTooLong);
        m_oGlobal.Syncs.InvoicesSync.Subscribe(m_fnRequery);
      }

      // The Employee column is shown only when the filter has no employee. It is put back at index
      // 1, just after the invoice ID.
      if (m_oAsyncRequery.Filter.EmployeeID.IsNull) {
        if (colEmployee.ListView == null) {
          lvItems.Columns.Insert(1, colEmployee);
        }
      } else if (colEmployee.ListView != null) {
        lvItems.Columns.Remove(colEmployee);
      }

      // The query runs on its own thread while the busy dialog is shown modally with that thread.
      Thread oThread = new Thread(new ThreadStart(m_oAsyncRequery.Work));
      oThread.Start();

      using (frmBusyMessageCancel frmBusy = new frmBusyMessageCancel()) {
        frmBusy.ShowDialog(this, oThread, "Retrieving invoices...", TimeSpan.MaxValue, true);
      }

      // Work leaves Canceled true unless it ran to the end; the list then stays as it was.
      if (m_oAsyncRequery.Canceled) {
        return;
      }

      // A query error is rethrown here on the UI thread, with the original error as the inner
      // exception.
      if (m_oAsyncRequery.Exception != null) {
        throw new ApplicationException(m_oAsyncRequery.Exception.Message, m_oAsyncRequery.Exception);
      }

      // The check handler is detached while the rows are rebuilt and attached again afterwards.
      lvItems.ItemCheck -= new ItemCheckEventHandler(lvItems_ItemCheck);
      RefreshList();
      lvItems.ItemCheck += new ItemCheckEventHandler(lvItems_ItemCheck);
    }

    /// <summary>
    /// Fills the list from the last completed query, one row an invoice keyed by its ID, with the
    /// values in the order the columns stand now (the employee column comes and goes).
    /// </summary>
    private void RefreshList() {
      // Invoices is set by now, because Requery returns or throws before this point when Work did
      // not finish or failed.
      InvoiceSelect[] aoInvoices = m_oAsyncRequery.Invoices;
      string tDateFormat = NullableDate.GetShortDateYYFormatString();
      BeginRefreshingList(aoInvoices.Length);
      try {
        foreach (InvoiceSelect oInvoice in aoInvoices) {
          // This Canceled is the control's inherited property, not the query's; it stops the fill
          // part-way.
          if (Canceled) {
            break;
          }
          // Values are built in the current column order, so they line up whether or not the
          // Employee column is shown. Any column not matched below gets the balance.
          ArrayList aoValues = new ArrayList(lvItems.Columns.Count);
          foreach (ColumnHeader oColumn in lvItems.Columns) {
            if (oColumn == colInvoiceID) aoValues.Add(oInvoice.InvoiceID.ToString());
            else if (oColumn == colStatus) aoValues.Add(oInvoice.Status);
            else if (oColumn == colEmployee) aoValues.Add(oInvoice.Employee);
            else if (oColumn == colDue) aoValues.Add(oInvoice.Due.ToString(tDateFormat));
            else if (oColumn == colTotal) aoValues.Add(oInvoice.Total.ToString("0.00"));
            else aoValues.Add(oInvoice.Balance.ToString("0.00"));
          }
          AddItem(oInvoice, aoValues, oInvoice.InvoiceID);
        }
      } finally {
        EndRefreshingList();
      }
    }

    /// <summary>
    /// The base rules apply first, then the check-based buttons follow the current count. Open and
    /// Check All need at least one row.
    /// </summary>
    protected override void EnableDisableButtons() {
      base.EnableDisableButtons();
      EnableDisableBasedOnCheck(null);

      bool fItems = lvItems.Items.Count > 0;
      btnOpen.Enabled = fItems;
      btnCheckAll.Enabled = lvItems.Items.Count > 0;
    }

    /// <summary>
    /// Makes a batch of the distinct employees of the checked invoices, opens the statement dialog
    /// on it, then deletes the batch. Example: checked invoices of employees 4, 4 and 9 give the
    /// batch [4, 9].
    /// </summary>
    private void btnStatement_Click(object sender, System.EventArgs e) {
      if (!VerifySomethingIsChecked()) {
        return;
      }

      ArrayList anEmployeeIDs = new ArrayList();
      foreach (ListViewItem oItem in lvItems.CheckedItems) {
        InvoiceSelect oInvoice = (InvoiceSelect)m_oObjectsHashedByID[(int)oItem.Tag];
        if (!anEmployeeIDs.Contains(oInvoice.EmployeeID)) {
          anEmployeeIDs.Add(oInvoice.EmployeeID);
        }
      }

      int nBatchID;
      using (SqlConnection oConnection = m_oGlobal.OpenConnection()) {
        nBatchID = Batches.Prepare(oConnection, (int[])anEmployeeIDs.ToArray(typeof(int)));
      }

      using (frmStatementFilter frmFilter = new frmStatementFilter()) {
        frmFilter.ShowDialog(this, m_oGlobal, nBatchID);
      }

      using (SqlConnection oConnection = m_oGlobal.OpenConnection()) {
        Batches.Delete(oConnection, nBatchID);
      }
    }

    /// <summary>
    /// Returns null when nothing is selected; otherwise it returns the cached invoice for the
    /// selected ID.
    /// </summary>
    public InvoiceSelect GetSelectedInvoice() {
      if (SelectedObject == null) {
        return null;
      }
      return (InvoiceSelect)m_oObjectsHashedByID[SelectedInt];
    }

    #endregion

    #region Dispose

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing) {
        // This control hooks up a method to sync object "InvoicesSync",
        // but is not in control of getting rid of that sync object.  Therefore this
        // control must make sure the subscription is removed when it is disposed.
        if (m_fnRequery != null) {
          m_oGlobal.Syncs.InvoicesSync.Unsubscribe(m_fnRequery);
        }

        if (components != null) 
          components.Dispose();
      }

      base.Dispose(disposing);
    }

    #endregion
    
    #region Designer Generated Code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      this.colInvoiceID = new System.Windows.Forms.ColumnHeader();
      this.colStatus = new System.Windows.Forms.ColumnHeader();
      this.colDue = new System.Windows.Forms.ColumnHeader();
      this.colTotal = new System.Windows.Forms.ColumnHeader();
      this.colBalance = new System.Windows.Forms.ColumnHeader();
      this.colEmployee = new System.Windows.Forms.ColumnHeader();
      this.btnStatements = new System.Windows.Forms.Button();
      this.btnPrintChecked = new System.Windows.Forms.Button();
      this.btnCheckAll = new System.Windows.Forms.Button();
      this.btnUncheckAll = new System.Windows.Forms.Button();
      this.btnPrintInvoices = new System.Windows.Forms.Button();
      this.btnOpen = new System.Windows.Forms.Button();
      this.btnInvoiceNo = new System.Windows.Forms.Button();
      this.panel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // btnDelete
      // 
      this.btnDelete.Location = new System.Drawing.Point(576, 304);
      this.btnDelete.TabIndex = 230;
      this.btnDelete.Text = "&Delete Checked";
      // 
      // btnEdit
      // 
      this.btnEdit.Location = new System.Drawing.Point(576, 32);
      this.btnEdit.TabIndex = 20;
      // 
      // btnAdd
      // 
      this.btnAdd.Location = new System.Drawing.Point(576, 0);
      this.btnAdd.TabIndex = 10;
      this.btnAdd.Text = "&Create...";
      // 
      // mnuAdd
      // 
      this.mnuAdd.Text = "&Create...";
      // 
      // lvItems
      // 
      this.lvItems.CheckBoxes = true;
      this.lvItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                       this.colInvoiceID, this.colStatus, this.colEmployee, this.colDue,
                       this.colTotal, this.colBalance});
      this.lvItems.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Clickable;
      this.lvItems.Size = new System.Drawing.Size(568, 408);
      this.lvItems.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvItems_ColumnClick);
      this.lvItems.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.lvItems_ItemCheck);
      // 
      // panel1
      // 
      this.panel1.Size = new System.Drawing.Size(568, 408);
      // 
      // colInvoiceID
      // 
      this.colInvoiceID.Text = "InvoiceID";
      this.colInvoiceID.Width = 64;
      // 
      // colStatus
      // 
      this.colStatus.Text = "Status";
      this.colStatus.Width = 120;
      // 
      // colDue
      // 
      this.colDue.Text = "Due";
      this.colDue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      // 
      // colTotal
      // 
      this.colTotal.Text = "Total";
      this.colTotal.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      // 
      // colBalance
      // 
      this.colBalance.Text = "Balance";
      this.colBalance.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      this.colBalance.Width = 90;
      // 
      // colEmployee
      // 
      this.colEmployee.Text = "Employee";
      this.colEmployee.Width = 120;
      // 
      // btnStatements
      // 
      this.btnStatements.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnStatements.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.btnStatements.Location = new System.Drawing.Point(576, 272);
      this.btnStatements.Name = "btnStatements";
      this.btnStatements.Size = new System.Drawing.Size(96, 24);
      this.btnStatements.TabIndex = 214;
      this.btnStatements.Text = "Chkd Statemnts...";
      this.btnStatements.Click += new System.EventHandler(this.btnStatement_Click);

      // 
      // btnPrintChecked
      // 
      this.btnPrintChecked.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnPrintChecked.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.btnPrintChecked.Location = new System.Drawing.Point(576, 208);
      this.btnPrintChecked.Name = "btnPrintChecked";
      this.btnPrintChecked.Size = new System.Drawing.Size(96, 24);
      this.btnPrintChecked.TabIndex = 210;
      this.btnPrintChecked.Text = "Print Checked...";
      this.btnPrintChecked.Click += new System.EventHandler(this.btnInvoice_Click);
      // 
      // btnCheckAll
      // 
      this.btnCheckAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnCheckAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.btnCheckAll.Location = new System.Drawing.Point(576, 144);
      this.btnCheckAll.Name = "btnCheckAll";
      this.btnCheckAll.Size = new System.Drawing.Size(96, 24);
      this.btnCheckAll.TabIndex = 200;
      this.btnCheckAll.Text = "Check All";
      this.btnCheckAll.Click += new System.EventHandler(this.btnCheckAll_Click);
      // 
      // btnUncheckAll
      // 
      this.btnUncheckAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnUncheckAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.btnUncheckAll.Location = new System.Drawing.Point(576, 176);
      this.btnUncheckAll.Name = "btnUncheckAll";
      this.btnUncheckAll.Size = new System.Drawing.Size(96, 24);
      this.btnUncheckAll.TabIndex = 205;
      this.btnUncheckAll.Text = "Uncheck All";
      this.btnUncheckAll.Click += new System.EventHandler(this.btnUncheckAll_Click);
      // 
      // btnPrintInvoices
      // 
      this.btnPrintInvoices.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnPrintInvoices.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.btnPrintInvoices.Location = new System.Drawing.Point(576, 240);
      this.btnPrintInvoices.Name = "btnPrintInvoices";
      this.btnPrintInvoices.Size = new System.Drawing.Size(96, 24);
      this.btnPrintInvoices.TabIndex = 212;
      this.btnPrintInvoices.Text = "Chkd Invoices...";
      this.btnPrintInvoices.Click += new System.EventHandler(this.btnSummary_Click);
      // 
      // btnOpen
      // 
      this.btnOpen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnOpen.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.btnOpen.Location = new System.Drawing.Point(576, 64);
      this.btnOpen.Name = "btnOpen";
      this.btnOpen.Size = new System.Drawing.Size(96, 24);
      this.btnOpen.TabIndex = 151;
      this.btnOpen.Text = "Open Employee...";
      this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
      // 
      // btnInvoiceNo
      // 
      this.btnInvoiceNo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnInvoiceNo.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.btnInvoiceNo.Location = new System.Drawing.Point(576, 96);
      this.btnInvoiceNo.Name = "btnInvoiceNo";
      this.btnInvoiceNo.Size = new System.Drawing.Size(96, 24);
      this.btnInvoiceNo.TabIndex = 152;
      this.btnInvoiceNo.Text = "Open Inv #...";
      this.btnInvoiceNo.Click += new System.EventHandler(this.btnInvoiceNo_Click);
      // 
      // ctlInvoices
      // 
      this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                  this.btnInvoiceNo,
                                                                  this.btnOpen,
                                                                  this.btnPrintInvoices,
                                                                  this.btnUncheckAll,
                                                                  this.btnCheckAll,
                                                                  this.btnPrintChecked,
                                                                  this.btnDelete,
                                                                  this.btnEdit,
                                                                  this.btnAdd,
                                                                  this.lvItems,
                                                                  this.panel1,
                                                                  this.btnStatements});
      this.Name = "ctlInvoices";
      this.Size = new System.Drawing.Size(672, 408);
      this.panel1.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    #endregion

    #region protected methods

    /// <summary>
    /// Tells the user and returns false when no row is selected.
    /// </summary>
    protected override bool VerifySomethingIsSelected() {
      if (lvItems.SelectedItems.Count == 0) {
        StandardMsgs.Inform(this, "No invoice is selected. Select an invoice and try again.", "No Invoice Selected");
        return false;
      }
      return true;
    }

    /// <summary>
    /// Tells the user and returns false when no row is checked.
    /// </summary>
    protected bool VerifySomethingIsChecked() {
      if (lvItems.CheckedItems.Count == 0) {
        StandardMsgs.Inform(this, "No invoice is checked. Check the box next to an invoice and try again.", "No Invoice Checked");
        return false;
      }
      return true;
    }

    #endregion

    #region abstract methods

    /// <summary>
    /// The filter's employee ID goes to the new-invoice form; it is a null value when the filter
    /// has no employee.
    /// </summary>
    protected override void AddObject() {
      frmInvoice.ShowForInsert(WindowUtilities.GetMDIParent(this), m_oGlobal, m_oAsyncRequery.Filter.EmployeeID);
    }

    #endregion

    protected override void EditObject() {
      frmInvoice.ShowForUpdate(WindowUtilities.GetMDIParent(this), m_oGlobal, SelectedInt);
    }

    /// <summary>
    /// Refuses while any checked invoice is open in an invoice window of the MDI parent, naming
    /// those invoices comma-separated, for example "12,15". Without an MDI parent that check is
    /// skipped. After confirmation, every checked invoice is deleted in one transaction.
    /// </summary>
    protected override void DeleteObject() {
      Form oParent = WindowUtilities.GetMDIParent(this);
      if (oParent != null) {
        ArrayList anOpenInvoiceIDs = new ArrayList();
        foreach (Form oChild in oParent.MdiChildren) {
          frmInvoice frmInvoice = oChild as frmInvoice;
          if (frmInvoice != null) {
            NullableInt iInvoiceID = frmInvoice.InvoiceID;
            if (!iInvoiceID.IsNull) {
              anOpenInvoiceIDs.Add(iInvoiceID.ID);
            }
          }
        }

        string tInvoices = "";
        foreach (ListViewItem oItem in lvItems.CheckedItems) {
          int nInvoice = (int)oItem.Tag;
          if (anOpenInvoiceIDs.Contains(nInvoice)) {
            if (tInvoices.Length > 0) {
              tInvoices += ",";
            }
            tInvoices += nInvoice.ToString();
          }
        }

        if (tInvoices.Length > 0) {
          StandardMsgs.Inform(this, "Cannot delete invoice(s) while they are open. Close invoice(s) " + tInvoices + " and try again.", "Delete Canceled");
          return;
        }
      }

      if (StandardMsgs.ConfirmDelete(this, "checked invoices")) {
        using (SqlConnection oConnection = m_oGlobal.OpenConnection()) {
          SqlTransaction oTransaction = oConnection.BeginTransaction();
          try {
            foreach (ListViewItem oItem in lvItems.CheckedItems) {
              Invoices.Delete(oTransaction, (int)oItem.Tag);
            }

            oTransaction.Commit();
          } catch {
            try {
              oTransaction.Rollback();
            } catch {
            }

            throw;
          }
        }

        // Reached only after a commit.
        Requery();
      }
    }

    private void btnInvoiceNo_Click(object sender, System.EventArgs e) {
      using (frmInvoiceNumber frm = new frmInvoiceNumber()) {
        frm.ShowDialog(this, m_oGlobal);
      }
    }

    /// <summary>
    /// Puts the IDs of the checked invoices into a batch and runs the invoice report on that batch.
    /// </summary>
    private void btnInvoice_Click(object sender, System.EventArgs e) {
      if (!VerifySomethingIsChecked()) {
        return;
      }

      int nBatchID;

      int[] anInvoices = new int[lvItems.CheckedItems.Count];
      int n = 0;
      foreach (ListViewItem oItem in lvItems.CheckedItems) {
        anInvoices[n++] = (int)oItem.Tag;
      }

      using (SqlConnection oConnection = m_oGlobal.OpenConnection()) {
        nBatchID = Batches.Prepare(oConnection, anInvoices);
      }

      Reports.RunInvoices(this, m_oGlobal, nBatchID);
    }

    private void btnCheckAll_Click(object sender, System.EventArgs e) {
      CheckAll(true);
    }

    private void btnUncheckAll_Click(object sender, System.EventArgs e) {
      CheckAll(false);
    }

    /// <summary>
    /// Setting Checked raises ItemCheck for each row. The final call with null then uses the
    /// settled count.
    /// </summary>
    private void CheckAll(bool val) {
      foreach (ListViewItem oItem in lvItems.Items) {
        oItem.Checked = val;
      }
      EnableDisableBasedOnCheck(null);
    }

    /// <summary>
    /// With nothing checked, an empty list is reported and the method stops. Above 269 rows, the
    /// user is asked to check rows by hand. Otherwise the user may choose to check all. The IDs of
    /// the checked rows then go to the list report.
    /// </summary>
    private void btnSummary_Click(object sender, System.EventArgs e) {
      int c = lvItems.CheckedItems.Count;
      if (c == 0) {
        if (lvItems.Items.Count == 0) {
          StandardMsgs.Inform(this, "There are no invoices to print. Select a different filter.", "Empty");
          return;
        } else if (lvItems.Items.Count > 269) {
          StandardMsgs.Inform(this, "Check the invoices that you want to summarize and try again.", "No Checked Invoices");
          return;
        }
        if (StandardMsgs.Ask(this, "Would you like to check all of the invoices?", "No Invoices Checked") == DialogResult.No) {
          return;
        }
        CheckAll(true);
        c = lvItems.CheckedItems.Count;
      }
      int[] anInvoices = new int[lvItems.CheckedItems.Count];
      int n = 0;
      foreach (ListViewItem oItem in lvItems.CheckedItems) {
        anInvoices[n++] = (int)oItem.Tag;
      }
      Reports.RunInvoicesList(WindowUtilities.GetMDIParent(this), m_oGlobal, anInvoices);

    }

    /// <summary>
    /// Opens the employee of the selected invoice on the Benefits tab.
    /// </summary>
    private void btnOpen_Click(object sender, System.EventArgs e) {
      InvoiceSelect oInvoice = GetSelectedInvoice();
      if (oInvoice == null) {
        StandardMsgs.Inform(this, "Select an invoice and try again.", "No Invoice Selected");
        return;
      }

      m_oGlobal.FnOpenPerson(oInvoice.EmployeeID, PersonTabEnum.Benefits);
    }
  }
}
