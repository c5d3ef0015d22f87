/*
 * Collects an accrual start date, an optional leave plan and initial leave credits for a new hire,
 * but writes nothing until Commit is called with the caller's transaction. Init must run first on
 * an open connection; it also subscribes the form to leave plan change notices so that the plan
 * list is requeried, and Dispose unsubscribes it. OK stores the entered values in public fields
 * and accepts the grid edits; any other close rolls the grid back. The form is hidden instead of
 * closed, so it can be shown again with the values it already holds.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;

using PrisaTia;
using WelleFen;
using ZenlaBex;
using WellaRia;
using PrivaFen;
using QuaroTo;
using SelriVel;

namespace ObveMex
{
  public class frmHireLeave : System.Windows.Forms.Form, IRequeryLeave2
  {
    private SelriVel.ctlSelectLeavePlan ctlPlan;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.Label label3;
    private PrisaTia.ctlAxDateTimePicker dtpAccrue;
    private System.Windows.Forms.Button btnPlans;
    /// <summary>
    /// Null means no plan is chosen.
    /// </summary>
    public WelleFen.NullableInt PlanID = new WelleFen.NullableInt();
    /// <summary>
    /// Becomes true on the first OK and stays true; the owner commits only when it is true.
    /// </summary>
    public bool Saved = false;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.Button btnOK;
    private System.Windows.Forms.Label lblInstructions;
    public System.DateTime StartDate;
    private PrivaFen.ctlLeaveInitial ctlLeave;
    
    private Global m_oGlobal;
    private System.ComponentModel.Container components = null;

    public frmHireLeave()
    {
      InitializeComponent();
    }
    public void Init(SqlConnection openConnection, Global global, string fullName)
    {
      Debug.AssertIfNull(global, "global");
      Debug.AssertIfNull(fullName, "fullName");
      
      m_oGlobal = global;
      m_oGlobal.Syncs.LeaveSync2.Subscribe(this);
	    ctlPlan.Init(global);
	    ctlPlan.Requery(openConnection, "<None>");
	    
	    ctlLeave.InitWithOpenConnection(openConnection, global);

	    Text = "Paid Leave Accrual for " + fullName;
    }
    public void ShowDialog(IWin32Window owner, System.DateTime startDate)
    {
      // Before the first OK the start date follows the hire date passed in; after that the saved
      // date is restored.
      if (!Saved)
        StartDate = startDate;  
      dtpAccrue.Value = new NullableDate(StartDate);
      ctlPlan.SelectedID = PlanID;
	    UpdateInstructions();
	  	this.ShowDialog(owner);  
	  }
	  private void UpdateInstructions()
	  {
	    lblInstructions.Text = "Depending on the leave accrual plan (LAP), the system may " + 
	      "credit the employee an initial balance. If you want to credit extra paid leave (in " + 
	      "addition to the LAP) then enter the credits below. For each nonzero entry, the " + 
	      "system will create a credit dated " + dtpAccrue.Value.ToShortDateString("") + ".";
	  }
	  private void btnOK_Click(object sender, System.EventArgs e)
	  {
	    StartDate = dtpAccrue.Value.Date;
	    PlanID = ctlPlan.SelectedID;
	    // Must come before Close, because the Closing handler rejects every edit that has not been
	    // accepted.
	    ctlLeave.AcceptChanges();
	    Saved = true;
	    Close();
	  }
	  /// <summary>
	  /// A dialog is only hidden when it closes, so the form and its data are kept for reuse;
	  /// hiding a dialog instead (Mono) leaves its owner disabled. Edits not accepted by OK are
	  /// rolled back, so Cancel discards them.
	  /// </summary>
	  private void frmHireLeave_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
	    ctlLeave.RejectChanges();
	    if (!Modal)
	    {
	      e.Cancel = true;
	      Hide();
	    }
	  }
	  public void Commit(SqlTransaction transaction, int employeeID)
	  {
	    // A chosen plan is inserted starting on StartDate with no stop date.
	    if (!PlanID.IsNull)
	    {
	      EmployeeLeavePlan plan = new EmployeeLeavePlan();
	      plan.PlanID = PlanID.ID;
	      plan.Start = StartDate;
	      plan.Stop = new NullableDate();
	      plan.Insert(transaction, employeeID);
	    }
	      
	    // One credit object is reused for every row; only the amount and type change.
	    EmployeeLeaveEarned credit = new EmployeeLeaveEarned();
	    credit.EmployeeID = employeeID;
	    credit.Note = "Initial Credit";
	    credit.Effective = StartDate;

	    foreach (DataRow dr in ctlLeave.Rows)
	    {
	      // Column 2 holds the credit in seconds and column 0 its leave type. For example, rows of
	      // 0 and 28800 seconds give one credit of 28800 seconds, dated StartDate; zero and
	      // negative amounts are skipped.
	      credit.CreditSeconds = (int)dr[2];
	      if (credit.CreditSeconds > 0)
	      {
	        credit.TypeID = (int)dr[0];
	        credit.Insert(transaction, true);
	      }
	    }
	  }
    /// <summary>
    /// Keeps the date in the instructions matched to the picker.
    /// </summary>
    private void dtpAccrue_ValueChanged(object sender, System.EventArgs e)
    {
      UpdateInstructions();
    }

	  private void btnPlans_Click(object sender, System.EventArgs e)
	  {
	    using (frmLeavePlans leavePlans = new frmLeavePlans())
	      leavePlans.ShowDialog(this, m_oGlobal);
	  }
    public void Requery(RequeryLeaveReasonEnum reasonMask)
    {
      // Only the LeavePlanChanged bit triggers a requery; other reasons are ignored.
      if ((RequeryLeaveReasonEnum.LeavePlanChanged & reasonMask) != 0) RequeryPlans();
    }
    private void RequeryPlans()
    {
	    // Keeps the "<None>" entry, as Init does, so that no plan can still be chosen.
	    ctlPlan.Requery("<None>");
    }
    #region Other methods

    /// <summary>Clean up any resources being used.</summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if (m_oGlobal != null)
          m_oGlobal.Syncs.LeaveSync2.Unsubscribe(this);

        if(components != null)
          components.Dispose();
      }
      base.Dispose( disposing );
    }
    #region Windows Form Designer generated code
    /// <summary>Required method for Designer support - do not modify the contents of this method with the code editor.</summary>
    private void InitializeComponent()
    {
        this.ctlPlan = new SelriVel.ctlSelectLeavePlan();
        this.label4 = new System.Windows.Forms.Label();
        this.label3 = new System.Windows.Forms.Label();
        this.dtpAccrue = new PrisaTia.ctlAxDateTimePicker();
        this.btnPlans = new System.Windows.Forms.Button();
        this.lblInstructions = new System.Windows.Forms.Label();
        this.label2 = new System.Windows.Forms.Label();
        this.btnCancel = new System.Windows.Forms.Button();
        this.btnOK = new System.Windows.Forms.Button();
        this.ctlLeave = new PrivaFen.ctlLeaveInitial();
        this.SuspendLayout();
        // 
        // ctlPlan
        // 
        this.ctlPlan.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.ctlPlan.Location = new System.Drawing.Point(184, 32);
        this.ctlPlan.Name = "ctlPlan";
        this.ctlPlan.Size = new System.Drawing.Size(178, 21);
        this.ctlPlan.TabIndex = 24;
        // 
        // label4
        // 
        this.label4.Location = new System.Drawing.Point(48, 32);
        this.label4.Name = "label4";
        this.label4.Size = new System.Drawing.Size(136, 21);
        this.label4.TabIndex = 23;
        this.label4.Text = "Paid Leave Accrual Plan";
        this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // label3
        // 
        this.label3.Location = new System.Drawing.Point(8, 8);
        this.label3.Name = "label3";
        this.label3.Size = new System.Drawing.Size(176, 20);
        this.label3.TabIndex = 22;
        this.label3.Text = "Do Not Accrue Paid Leave Before";
        this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // dtpAccrue
        // 
        this.dtpAccrue.Checked = true;
        this.dtpAccrue.Date = new System.DateTime(2004, 7, 19, 15, 56, 21, 94);
        this.dtpAccrue.Location = new System.Drawing.Point(184, 8);
        this.dtpAccrue.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
        this.dtpAccrue.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
        this.dtpAccrue.Name = "dtpAccrue";
        this.dtpAccrue.ShowCheckbox = false;
        this.dtpAccrue.Size = new System.Drawing.Size(104, 20);
        this.dtpAccrue.TabIndex = 21;
        this.dtpAccrue.ValueChanged += new System.EventHandler(this.dtpAccrue_ValueChanged);
        // 
        // btnPlans
        // 
        this.btnPlans.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.btnPlans.Location = new System.Drawing.Point(368, 32);
        this.btnPlans.Name = "btnPlans";
        this.btnPlans.Size = new System.Drawing.Size(96, 24);
        this.btnPlans.TabIndex = 25;
        this.btnPlans.Text = "&Plans...";
        this.btnPlans.Click += new System.EventHandler(this.btnPlans_Click);
        // 
        // lblInstructions
        // 
        this.lblInstructions.Location = new System.Drawing.Point(8, 88);
        this.lblInstructions.Name = "lblInstructions";
        this.lblInstructions.Size = new System.Drawing.Size(456, 48);
        this.lblInstructions.TabIndex = 26;
        this.lblInstructions.Text = "Depending on the leave accrual plan (LAP), the system may credit the employee an" +
    " initial balance. If you want to credit extra paid leave (in addition to the LAP" +
    ") then enter the credits below. For each nonzero entry, the system will create a" +
    " credit and date it";
        // 
        // label2
        // 
        this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
        this.label2.Location = new System.Drawing.Point(8, 72);
        this.label2.Name = "label2";
        this.label2.Size = new System.Drawing.Size(192, 16);
        this.label2.TabIndex = 27;
        this.label2.Text = "Initial Credits for Paid Leave";
        // 
        // btnCancel
        // 
        this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.btnCancel.Location = new System.Drawing.Point(368, 296);
        this.btnCancel.Name = "btnCancel";
        this.btnCancel.Size = new System.Drawing.Size(96, 24);
        this.btnCancel.TabIndex = 29;
        this.btnCancel.Text = "Ca&ncel";
        // 
        // btnOK
        // 
        this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.btnOK.Location = new System.Drawing.Point(368, 264);
        this.btnOK.Name = "btnOK";
        this.btnOK.Size = new System.Drawing.Size(96, 24);
        this.btnOK.TabIndex = 28;
        this.btnOK.Text = "&OK";
        this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
        // 
        // ctlLeave
        // 
        this.ctlLeave.AllowDelete = false;
        this.ctlLeave.AllowNew = false;
        this.ctlLeave.AllowSorting = true;
        this.ctlLeave.AlternatingBackColor = System.Drawing.SystemColors.Window;
        this.ctlLeave.Caption = "Initial Credit for Paid Leave";
        this.ctlLeave.ColumnHeadersVisible = true;
        this.ctlLeave.Location = new System.Drawing.Point(8, 144);
        this.ctlLeave.Name = "ctlLeave";
        this.ctlLeave.PermissionDenied = false;
        this.ctlLeave.ReadOnly = false;
        this.ctlLeave.RowHeaderBase = -1;
        this.ctlLeave.RowHeaderColumnIndex = 1;
        this.ctlLeave.RowHeaderRightAlign = false;
        this.ctlLeave.RowHeadersVisible = true;
        this.ctlLeave.RowHeaderWidth = 160;
        this.ctlLeave.Size = new System.Drawing.Size(352, 176);
        this.ctlLeave.TabIndex = 30;
        // 
        // frmHireLeave
        // 
        this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
        this.ClientSize = new System.Drawing.Size(472, 327);
        this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                      this.ctlLeave,
                                                                      this.btnCancel,
                                                                      this.btnOK,
                                                                      this.label2,
                                                                      this.lblInstructions,
                                                                      this.btnPlans,
                                                                      this.ctlPlan,
                                                                      this.label4,
                                                                      this.label3,
                                                                      this.dtpAccrue});
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "frmHireLeave";
        this.ShowInTaskbar = false;
        this.Text = "frmHireLeave";
        this.Closing += new System.ComponentModel.CancelEventHandler(this.frmHireLeave_Closing);
        this.ResumeLayout(false);

    }
    #endregion
    #endregion
  }
}
