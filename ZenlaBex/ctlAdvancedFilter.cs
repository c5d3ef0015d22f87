/*
 * Lets the user pick a set of employees in one of two modes: simple mode uses one organisational
 * filter, and advanced mode uses a checklist of individual employees that can be bulk-checked from
 * a second organisational filter. One of the Init overloads must run first, because it stores the
 * Global used for every later connection and loads the employee list. Inactive employees are kept
 * aside and moved in or out of the checklist by the hide-inactive box. Batch turns whichever mode
 * is active into a batch number, and the first user change raises DirtyRaised once.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using QuaroTo;
using WellaRia;
using WelleFen;
using SelriVel;
using System.Data.SqlClient;

namespace ZenlaBex {
  public class ctlAdvancedFilter : System.Windows.Forms.UserControl {
    private System.Windows.Forms.Button btnCheck;
    private System.Windows.Forms.Label label1;
    protected System.Windows.Forms.GroupBox groupAdvanced;
    private System.Windows.Forms.Button btnChkAllEmp;
    private System.Windows.Forms.Button btnChkClearAllEmp;
    private System.Windows.Forms.CheckBox chkHideInactive;
    private System.Windows.Forms.CheckedListBox clbEmployees;
    private ctlSelectOrgFilter ctlOrgAdvanced;
    private System.Windows.Forms.Panel pnlSimple;
    private ctlSelectOrgFilter ctlOrgSimple;
    private System.Windows.Forms.Label label2;
    protected internal System.Windows.Forms.Button btnSimple;
    protected internal System.Windows.Forms.Button btnAdvaned;

    /// <summary>
    /// Only MaybeRaiseDirty sets this to true, and nothing here clears it, so DirtyRaised fires
    /// again only after a caller resets it to false.
    /// </summary>
    public bool Dirty;
    public event EventHandler DirtyRaised;

    private bool m_fAdvanced = false;
    /// <summary>
    /// Holds every inactive employee from the last Init, whether or not it is currently shown, so
    /// HideShowInactive can remove or re-add exactly these items.
    /// </summary>
    private ArrayList m_oInactiveEmployees = new ArrayList();
    private Global m_oGlobal;
    public EmployeeOrgFilter GetSimpleFilter()
    {
      return ctlOrgSimple.GetEmployeeOrgFilter ();
    }
    public SelectedOrgFilter GetSimpleFilter2() {
      return ctlOrgSimple.SelectedItem;
    }
    /// <summary>
    /// In advanced mode the checked keys are copied to an int array; ArrayList.ToArray(typeof(int))
    /// throws if any key is not a boxed int.
    /// </summary>
    public int Batch(SqlConnection openConnection)
    {
      if (m_fAdvanced)
        return Batches.Prepare(openConnection, (int[])GetCheckedEmployeeIDs().ToArray(typeof(int)));
      else
        return GetSimpleFilter().Batch(openConnection);
    }

    /// <summary>
    /// Gets a multi-select list of all checked employees.
    /// </summary>
    /// <returns>An ArrayList that maintains the underlying order of the checked items.</returns>
    public System.Collections.ArrayList GetCheckedEmployeeIDs() {
      System.Collections.ArrayList rv = new System.Collections.ArrayList();
      // CheckedItems follows list order, and the list is sorted, so the IDs come back in display
      // order rather than in check order.
      foreach(EmployeeListItem oListItem in clbEmployees.CheckedItems) 
        rv.Add(oListItem.Key);
      return rv;
    }

    public bool AdvancedMode {
      get {
        return m_fAdvanced;
      }
      set {
        // Switching through this property changes the layout only; unlike the toggle buttons, it
        // raises neither Toggeled nor DirtyRaised.
        ToggleOption(value);
      } 
    }

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;

    public ctlAdvancedFilter() {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();
    }

    public void Init(Global global, OrgFilterOptionEnum selectedFilter, int selectedID) {
      Init(global, OrgFilterOptionEnum.All, selectedFilter, selectedID);
    }
    
    public void Init(Global global, OrgFilterOptionEnum optionMask, OrgFilterOptionEnum selectedFilter, int selectedID) {
      m_oGlobal = global;
      // A fresh delegate still unsubscribes the earlier one, because delegate equality compares
      // target and method.
      EventHandler c = new System.EventHandler(HideShowInactive);

      EmployeeListItem[] employees;
      using(SqlConnection conn = m_oGlobal.OpenConnection()) {
        ctlOrgSimple.Init(global, optionMask, selectedFilter, selectedID);
        ctlOrgAdvanced.Init(global, optionMask);
        employees = Employees.ListAsEmployeeListItems(conn);
      }
      // The handler is detached while the list is rebuilt, so forcing the checkbox to true does
      // not run HideShowInactive against a stale inactive list.
      this.chkHideInactive.CheckedChanged -= c;
      clbEmployees.Items.Clear();
      chkHideInactive.Checked = true;
      m_oInactiveEmployees.Clear();

      foreach ( EmployeeListItem oEmpItem in employees ) {
        if (oEmpItem.Active) {
          clbEmployees.Items.Add (oEmpItem, false);
        } else {
          m_oInactiveEmployees.Add(oEmpItem);
        }
      }
      chkHideInactive.CheckedChanged+=c;
    }

    /// <summary>
    /// Starts in advanced mode with the given employee keys pre-checked, whatever mode the control
    /// was in before.
    /// </summary>
    public void Init(Global global, ArrayList employeeIDs) {
      m_oGlobal = global;

      EventHandler c = new System.EventHandler(HideShowInactive);

      ctlOrgSimple.Init(global);
      ctlOrgAdvanced.Init(global, OrgFilterOptionEnum.Division | OrgFilterOptionEnum.Dept | OrgFilterOptionEnum.Area);

      EmployeeListItem[] employees;
      using(SqlConnection conn = m_oGlobal.OpenConnection()) {
        employees = Employees.ListAsEmployeeListItems(conn);
      };
      this.chkHideInactive.CheckedChanged -= c;
      clbEmployees.Items.Clear();
      chkHideInactive.Checked = true;
      // Unhide the inactive employees if necessary
      foreach ( EmployeeListItem oEmpItem in employees ) {
        if (!oEmpItem.Active && employeeIDs.Contains (oEmpItem.Key) ) {
          chkHideInactive.Checked = false;
          break;
        }
      }
      m_oInactiveEmployees.Clear();
      foreach ( EmployeeListItem oEmpItem in employees ) {
        // Inactive employees are recorded even when shown, so that ticking the hide box later
        // removes them.
        if (oEmpItem.Active || !chkHideInactive.Checked) {
          clbEmployees.Items.Add (oEmpItem, employeeIDs.Contains(oEmpItem.Key));
        }
        if (!oEmpItem.Active) {
          m_oInactiveEmployees.Add (oEmpItem);
        }
      }
      // The handler is reattached only after the layout switch, and ToggleOption raises no events.
      ToggleOption(true);
      chkHideInactive.CheckedChanged+=c;
    }

    protected void btnTogOpt_Click(object sender, System.EventArgs e) {
      ToggleOption( ! m_fAdvanced );
      if (Toggeled != null)
        Toggeled(this, new EventArgs());
      MaybeRaiseDirty();
    }
    public event EventHandler Toggeled;

    /// <summary>
    /// The control is resized to the visible container, which is 512×224 for the advanced group or
    /// 424×24 for the simple panel in the designer layout.
    /// </summary>
    protected void ToggleOption(bool advanced) {
      m_fAdvanced = advanced;
      if (advanced) {
        pnlSimple.Visible = false;
        groupAdvanced.Visible = true;
        this.Size = new Size(groupAdvanced.Width, groupAdvanced.Height);
      } else {
        pnlSimple.Visible = true;
        groupAdvanced.Visible = false;
        this.Size = new Size(pnlSimple.Width, pnlSimple.Height);
      }
    }

    /// <summary>
    /// Removing an item drops its check state, so inactive employees that are hidden and shown
    /// again come back unchecked; the sorted list places re-added items in order.
    /// </summary>
    private void HideShowInactive(object sender, EventArgs e) {
      foreach (EmployeeListItem oEmpItem in m_oInactiveEmployees) {
        if (chkHideInactive.Checked)
          clbEmployees.Items.Remove (oEmpItem);
        else
          clbEmployees.Items.Add(oEmpItem);
      }
    }


    #region Advanced Methods
    /// <summary>
    /// Adds checks for every listed employee whose key appears in the chosen filter's result;
    /// existing checks are never cleared, so repeated use builds up a union.
    /// </summary>
    protected void btnCheck_Click(object sender, System.EventArgs e) {
      SelectedOrgFilter of = ctlOrgAdvanced.SelectedItem;
      IListItem[] oList = null;
      using(SqlConnection conn = m_oGlobal.OpenConnection())
        oList = of.List(conn);

      for (int i=0; i < clbEmployees.Items.Count; i++) {
        EmployeeListItem oItem = (EmployeeListItem)clbEmployees.Items[i];
        foreach (IListItem item in oList) {      
          if ( oItem.Key == item.Key ) {
            // Each SetItemChecked raises ItemCheck, which marks the control dirty.
            clbEmployees.SetItemChecked (i, true);
            break;
          }
        }
      }      
    }

    protected void btnChkClearAllEmp_Click(object sender, System.EventArgs e) {
      for (int i=0; i < clbEmployees.Items.Count; i++) {      
        clbEmployees.SetItemChecked (i, false);
      }            
    }

    protected void btnChkAllEmp_Click(object sender, System.EventArgs e) {
      for (int i=0; i < clbEmployees.Items.Count; i++) {      
        clbEmployees.SetItemChecked (i, true);
      }            
    }

    /// <summary>
    /// ItemCheck fires before the new state is applied, which is enough here because only the dirty
    /// flag is touched.
    /// </summary>
    protected void clbEmployees_ItemCheck(object sender, ItemCheckEventArgs e){
      MaybeRaiseDirty(); 
    }

    #endregion
    #region Maybe Raise Dirty
    /// <summary>
    /// Adapter with the EventHandler signature, wired to ctlOrgSimple.SelectionChangeCommitted.
    /// </summary>
    private void MaybeRaiseDirty(object sender,EventArgs e) {
      MaybeRaiseDirty();
    }
    /// <summary>
    /// If the dirty flag is not flagged, flag it and raise the event
    /// </summary>
    private void MaybeRaiseDirty(){
      // The event is raised before Dirty is set, so handlers still see Dirty as false.
      if (!Dirty) {
        if (DirtyRaised != null)
          DirtyRaised (this, new EventArgs());
        Dirty = true;
      }
    }
    #endregion

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing ) {
      if( disposing ) {
        if(components != null)
          components.Dispose();
      }
      base.Dispose( disposing );
    }		

    #region Component Designer generated code
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      this.btnCheck = new System.Windows.Forms.Button();
      this.label1 = new System.Windows.Forms.Label();
      this.groupAdvanced = new System.Windows.Forms.GroupBox();
      this.btnSimple = new System.Windows.Forms.Button();
      this.ctlOrgAdvanced = new SelriVel.ctlSelectOrgFilter();
      this.btnChkAllEmp = new System.Windows.Forms.Button();
      this.btnChkClearAllEmp = new System.Windows.Forms.Button();
      this.chkHideInactive = new System.Windows.Forms.CheckBox();
      this.clbEmployees = new System.Windows.Forms.CheckedListBox();
      this.pnlSimple = new System.Windows.Forms.Panel();
      this.btnAdvaned = new System.Windows.Forms.Button();
      this.ctlOrgSimple = new SelriVel.ctlSelectOrgFilter();
      this.label2 = new System.Windows.Forms.Label();
      this.groupAdvanced.SuspendLayout();
      this.pnlSimple.SuspendLayout();
      this.SuspendLayout();
      // 
      // btnCheck
      // 
      this.btnCheck.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.btnCheck.Location = new System.Drawing.Point(8, 192);
      this.btnCheck.Name = "btnCheck";
      this.btnCheck.Size = new System.Drawing.Size(96, 24);
      this.btnCheck.TabIndex = 50;
      this.btnCheck.Text = "Check";
      this.btnCheck.Click += new System.EventHandler(this.btnCheck_Click);
      // 
      // label1
      // 
      this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.label1.Location = new System.Drawing.Point(112, 192);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(112, 21);
      this.label1.TabIndex = 60;
      this.label1.Text = "employees matching";
      this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // groupAdvanced
      // 
      this.groupAdvanced.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                this.btnSimple,
                                                                                this.ctlOrgAdvanced,
                                                                                this.btnChkAllEmp,
                                                                                this.btnChkClearAllEmp,
                                                                                this.chkHideInactive,
                                                                                this.clbEmployees,
                                                                                this.btnCheck,
                                                                                this.label1});
      this.groupAdvanced.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.groupAdvanced.Name = "groupAdvanced";
      this.groupAdvanced.Size = new System.Drawing.Size(512, 224);
      this.groupAdvanced.TabIndex = 5;
      this.groupAdvanced.TabStop = false;
      this.groupAdvanced.Text = "Include checked employees...";
      this.groupAdvanced.Visible = false;
      // 
      // btnSimple
      // 
      this.btnSimple.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.btnSimple.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.btnSimple.Location = new System.Drawing.Point(408, 192);
      this.btnSimple.Name = "btnSimple";
      this.btnSimple.Size = new System.Drawing.Size(96, 24);
      this.btnSimple.TabIndex = 80;
      this.btnSimple.Text = "Simple <<";
      this.btnSimple.Click += new System.EventHandler(this.btnTogOpt_Click);
      // 
      // ctlOrgAdvanced
      // 
      this.ctlOrgAdvanced.Location = new System.Drawing.Point(224, 192);
      this.ctlOrgAdvanced.Name = "ctlOrgAdvanced";
      this.ctlOrgAdvanced.Size = new System.Drawing.Size(176, 21);
      this.ctlOrgAdvanced.TabIndex = 70;
      // 
      // btnChkAllEmp
      // 
      this.btnChkAllEmp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.btnChkAllEmp.Location = new System.Drawing.Point(408, 80);
      this.btnChkAllEmp.Name = "btnChkAllEmp";
      this.btnChkAllEmp.Size = new System.Drawing.Size(96, 24);
      this.btnChkAllEmp.TabIndex = 40;
      this.btnChkAllEmp.Text = "Check all";
      this.btnChkAllEmp.Click += new System.EventHandler(this.btnChkAllEmp_Click);
      // 
      // btnChkClearAllEmp
      // 
      this.btnChkClearAllEmp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.btnChkClearAllEmp.Location = new System.Drawing.Point(408, 48);
      this.btnChkClearAllEmp.Name = "btnChkClearAllEmp";
      this.btnChkClearAllEmp.Size = new System.Drawing.Size(96, 24);
      this.btnChkClearAllEmp.TabIndex = 30;
      this.btnChkClearAllEmp.Text = "Clear all";
      this.btnChkClearAllEmp.Click += new System.EventHandler(this.btnChkClearAllEmp_Click);
      // 
      // chkHideInactive
      // 
      this.chkHideInactive.Checked = true;
      this.chkHideInactive.CheckState = System.Windows.Forms.CheckState.Checked;
      this.chkHideInactive.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.chkHideInactive.Location = new System.Drawing.Point(8, 24);
      this.chkHideInactive.Name = "chkHideInactive";
      this.chkHideInactive.Size = new System.Drawing.Size(168, 24);
      this.chkHideInactive.TabIndex = 10;
      this.chkHideInactive.Text = "Hide inactive employees";
      // 
      // clbEmployees
      // 
      this.clbEmployees.CheckOnClick = true;
      this.clbEmployees.Location = new System.Drawing.Point(8, 48);
      this.clbEmployees.MultiColumn = true;
      this.clbEmployees.Name = "clbEmployees";
      this.clbEmployees.Size = new System.Drawing.Size(392, 139);
      this.clbEmployees.Sorted = true;
      this.clbEmployees.TabIndex = 20;
      this.clbEmployees.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.clbEmployees_ItemCheck);
      // 
      // pnlSimple
      // 
      this.pnlSimple.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                            this.btnAdvaned,
                                                                            this.ctlOrgSimple,
                                                                            this.label2});
      this.pnlSimple.Name = "pnlSimple";
      this.pnlSimple.Size = new System.Drawing.Size(424, 24);
      this.pnlSimple.TabIndex = 15;
      // 
      // btnAdvaned
      // 
      this.btnAdvaned.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.btnAdvaned.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.btnAdvaned.Location = new System.Drawing.Point(328, 0);
      this.btnAdvaned.Name = "btnAdvaned";
      this.btnAdvaned.Size = new System.Drawing.Size(96, 24);
      this.btnAdvaned.TabIndex = 30;
      this.btnAdvaned.Text = "Advanced >>";
      this.btnAdvaned.Click += new System.EventHandler(this.btnTogOpt_Click);
      // 
      // ctlOrgSimple
      // 
      this.ctlOrgSimple.Location = new System.Drawing.Point(144, 0);
      this.ctlOrgSimple.Name = "ctlOrgSimple";
      this.ctlOrgSimple.Size = new System.Drawing.Size(176, 21);
      this.ctlOrgSimple.TabIndex = 15;
      this.ctlOrgSimple.SelectionChangeCommitted += new System.EventHandler(this.MaybeRaiseDirty);
      // 
      // label2
      // 
      this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(144, 21);
      this.label2.TabIndex = 10;
      this.label2.Text = "Include employees matching";
      this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // ctlAdvancedFilter
      // 
      this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                  this.pnlSimple,
                                                                  this.groupAdvanced});
      this.Name = "ctlAdvancedFilter";
      this.Size = new System.Drawing.Size(512, 224);
      this.groupAdvanced.ResumeLayout(false);
      this.pnlSimple.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion
  }
}
