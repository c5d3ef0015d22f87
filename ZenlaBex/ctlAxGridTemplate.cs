/*
 * Lists saved report templates inside a ctlAxDetail list view and adds preview and grid actions to
 * the base add, edit and delete buttons. Init must run first: it stores the Global used for every
 * connection, stores the grid-opening callback, and sets the base permission from the current
 * user's rights on custom reports. Requery rebuilds the list from the database while keeping the
 * selected position. Add and edit open frmCustomReport and reload only when the dialog reports a
 * change. Preview and grid actions close the host form through its DialogResult when they report
 * success.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;
using ZenlaBex;
using GalneTec;

using System.Data.SqlClient;

namespace ZenlaBex {
  public class ctlAxGridTemplate : ctlAxDetail {
    #region Member Variables

    private Global m_oGlobal;
    private System.Windows.Forms.ColumnHeader oSavedTemplate;
    private System.Windows.Forms.Button btnPreview;
    private System.Windows.Forms.Button btnGrid;
    private System.Windows.Forms.MenuItem mnuPreview;
    private System.Windows.Forms.MenuItem mnuGrid;
    private IntReturnBoolDelegate m_fnOpenGrid;
    public bool Deleted;
    private System.ComponentModel.IContainer components = null;

		#endregion

		#region Constructor, Dispose
		
		public ctlAxGridTemplate () {
      // This call is required by the Windows.Forms Designer
			InitializeComponent();
      
      // Headers are hidden, so the column caption set in InitializeComponent is not shown.
      lvItems.HeaderStyle = ColumnHeaderStyle.None;
		}

    /// <summary>
    /// fnOpenGrid receives the selected template key and returns true when the grid opened, which
    /// causes the parent form to be closed.
    /// </summary>
    public void Init(Global global, IntReturnBoolDelegate fnOpenGrid) {
      m_oGlobal = global;
      this.m_fnOpenGrid = fnOpenGrid;
      using(SqlConnection conn = m_oGlobal.OpenConnection()) {
        this.SetPermission (Permissions.GetPermissionOnObjectForCurrentUser(conn, PermissionObjectWCDEnum.ReportsCustom));
      }
    }

    protected override void Dispose( bool disposing ) {
      if( disposing ) {
        if(components != null)
          components.Dispose();
      }
      base.Dispose( disposing );
    }
    #endregion

    #region Abstract Implementations
    public override void Requery () {
      IListItem[] octlAxGridTemplates;

      using(SqlConnection oConn = m_oGlobal.OpenConnection()) {
        octlAxGridTemplates = ReportTemplates2.List(oConn); 
      }
      Requery (octlAxGridTemplates);
    }

    /// <summary>
    /// The previous selected index is reapplied to the rebuilt list; with no prior selection (-1),
    /// the first item is selected.
    /// </summary>
    private void Requery(IListItem[] octlAxGridTemplates) {
      this.SuspendLayout();
      int nIndex = base.SelectedIndex;
      lvItems.Items.Clear();

      ListViewItem oItem;
      foreach(IListItem oul in octlAxGridTemplates) {
        // The template text fills both the item and its first subitem, and the item's Tag holds
        // the template key.
        oItem = lvItems.Items.Add(oul.Text);
        oItem.Tag = oul.Key;
        oItem.SubItems.Add(oul.Text);
      }
      base.SelectedIndex = (nIndex < 0) ?  0 : nIndex;
      EnableDisableButtons ();
      this.ResumeLayout();
    }

    /// <summary>
    /// Refreshes Edit, Delete and Preview on any click through the usual enabling rules.
    /// </summary>
    private void HandleClick(object sender, System.EventArgs e) {
      EnableDisableButtons ();
    }

    /// <summary>
    /// A new template is created through the dialog with a null third argument, and the list is
    /// reloaded only if the dialog changed something.
    /// </summary>
    protected override void AddObject () {
      using(frmCustomReport frmChooseFields = new frmCustomReport()) {
        frmChooseFields.ShowDialogForInsert(this,  m_oGlobal, null);
        if ( frmChooseFields.Changed)
         Requery();
      }
    }

    private void btnGrid_Click(object sender, System.EventArgs e) {
      if (lvItems.SelectedItems.Count == 0) {
        StandardMsgs.Inform(this, "Nothing is selected. Select something and try again.", "Nothing Selected");
        return;
      }
      // The callback receives the selected template key; the host is closed only when the callback
      // returns true.
      if (m_fnOpenGrid(SelectedInt)) 
        HideParentForm();
    }
    /// <summary>
    /// Closing requires the control to sit directly on a Form; any other parent, such as a panel,
    /// throws.
    /// </summary>
    private void HideParentForm()
    {
      // Closing works only when the direct parent is a Form; any other parent, such as a panel,
      // throws.
      Form f = this.Parent as Form;
      if (f == null) throw new ApplicationException ("ctlAxGridTemplate must be contained by a form.");
      // Closed by its DialogResult: hiding the modal list instead (Mono) leaves its owner disabled.
      f.DialogResult = DialogResult.OK;
    }

    protected override void EditObject () {
      using(frmCustomReport frm = new frmCustomReport()) {
        frm.ShowDialogForUpdate(this, m_oGlobal, SelectedInt, false);
        if (frm.Changed) 
          Requery();
      }
    }

    protected override void EnableDisableMenuItems ()
    {
      // The grid and report menu items are hidden rather than disabled when nothing is selected.
      mnuGrid.Visible       = ( this.SelectedItem != null );      
      mnuPreview.Visible    = ( this.SelectedItem != null );      
      base.EnableDisableMenuItems ();
    }
    

    protected override void DeleteObject ()
    {
      if(StandardMsgs.ConfirmDelete(this)) { 
        using(SqlConnection conn = m_oGlobal.OpenConnection()) {
          // The row is deleted in the database first, then removed from the list locally instead
          // of through a full requery.
          ReportTemplates2.Delete(conn, base.SelectedInt);
        }
        base.RemoveSelectedItemAndSelectNextItem();
        EnableDisableButtons();
        // Callers can read this flag to learn that at least one template was removed.
        Deleted = true;
      }
    }

    protected override void EnableDisableButtons ()
    {
      base.EnableDisableButtons ();
      // These buttons follow only whether the list has items, not whether one is selected, so the
      // click handlers check the selection themselves.
      btnPreview.Enabled = ! base.IsEmpty;
      btnGrid.Enabled    = ! base.IsEmpty;
    }
    #endregion
    /// <summary>
    /// Used by both the Preview button and the Report menu item; the parent form is closed only
    /// when the report run returns true.
    /// </summary>
    private void PreviewObject(object sender, System.EventArgs e) {
      if (lvItems.SelectedItems.Count == 0) {
        StandardMsgs.Inform(this, "Nothing is selected. Select something and try again.", "Nothing Selected");
        return;        
      }
      // The report runs against the MDI parent window, and the host form closes only when the run
      // returns true.
      if(Reports.RunCustomTabularReport(WindowUtilities.GetMDIParent(this), m_oGlobal, base.SelectedInt))
        HideParentForm ();
    }

    #region WinForm Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      this.oSavedTemplate = new System.Windows.Forms.ColumnHeader();
      this.btnPreview = new System.Windows.Forms.Button();
      this.mnuPreview = new System.Windows.Forms.MenuItem();
      this.btnGrid = new System.Windows.Forms.Button();
      this.mnuGrid = new System.Windows.Forms.MenuItem();
      this.panel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // lvItems
      // 
      this.lvItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                                                                               this.oSavedTemplate});
      this.lvItems.Click += new System.EventHandler(this.HandleClick);
      // 
      // btnDelete
      // 
      this.btnDelete.Location = new System.Drawing.Point(352, 128);
      // 
      // mnuItems
      // 
      this.mnuItems.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                              this.mnuPreview,
                                                                              this.mnuGrid});
      this.mnuDelete.Index = 4;
      // 
      // oSavedTemplate
      // 
      this.oSavedTemplate.Text = "Custom View Templates";
      this.oSavedTemplate.Width = 320;
      // 
      // btnPreview
      // 
      this.btnPreview.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
      this.btnPreview.Enabled = false;
      this.btnPreview.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.btnPreview.Location = new System.Drawing.Point(352, 64);
      this.btnPreview.Name = "btnPreview";
      this.btnPreview.Size = new System.Drawing.Size(96, 24);
      this.btnPreview.TabIndex = 4;
      this.btnPreview.Text = "&Preview...";
      this.btnPreview.Click += new System.EventHandler(this.PreviewObject);
      // 
      // mnuPreview
      // 
      this.mnuPreview.Index = 2;
      this.mnuPreview.Text = "&Report...";
      this.mnuPreview.Click += new System.EventHandler(this.PreviewObject);
      // 
      // btnGrid
      // 
      this.btnGrid.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
      this.btnGrid.Enabled = false;
      this.btnGrid.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.btnGrid.Location = new System.Drawing.Point(352, 96);
      this.btnGrid.Name = "btnGrid";
      this.btnGrid.Size = new System.Drawing.Size(96, 24);
      this.btnGrid.TabIndex = 5;
      this.btnGrid.Text = "&Show Grid...";
      this.btnGrid.Click += new System.EventHandler(this.btnGrid_Click);
      // 
      // mnuGrid
      // 
      this.mnuGrid.Index = 3;
      this.mnuGrid.Text = "&Show Grid...";
      this.mnuGrid.Click += new System.EventHandler(this.btnGrid_Click);
      // 
      // ctlAxGridTemplate
      // 
      this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                   this.btnGrid,
                                                                   this.panel1,
                                                                   this.btnDelete,
                                                                   this.btnEdit,
                                                                   this.btnAdd,
                                                                   this.lvItems,
                                                                   this.btnPreview});
      this.Name = "ctlAxGridTemplate";
      this.panel1.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion
  }}
