/*
 * Edits how much unused leave of one type may build up under one plan, and which leave type, if
 * any, takes the carryover. ShowDialog reads the carryover pair, the saved limit and the server
 * version on one connection and fills in defaults when no limit is saved. MyShowDialog then loads
 * the limit control and opens the form. Edits to the limit and to the carryover target set
 * separate dirty flags and enable Save. Save runs the update on a worker thread, waits briefly,
 * shows a busy dialog while that work continues, and reports success through ChangedLimit and
 * ChangedCarryover.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using WelleFen;
using WellaRia;
using QuaroTo;
using PrisaTia;

namespace PrivaFen
{
	public class frmLeaveLimit : System.Windows.Forms.Form
	{
		protected System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label label2;
    protected System.Windows.Forms.Button btnClose;
    protected System.Windows.Forms.Button btnSave;
    private int m_iTypeID;
    private int m_iPlanID;
    private ctlLeaveLimit ctlLeaveLimit1;
    private System.Windows.Forms.Panel pnlCarryover;
    private SelriVel.ctlSelectLeaveType ctlTargetTypeID;
    private QuaroTo.Global m_oGlobal;
    private bool m_fDirtyLimit;
    private bool m_fDirtyCarryover;
    public bool ChangedLimit;
    public bool ChangedCarryover;
    private System.ComponentModel.Container components = null;
    /// <summary>
    /// The carryover target as loaded. Save compares the picker against it to tell whether the
    /// target really changed. It stays null unless this type is the carryover source.
    /// </summary>
    NullableInt m_oLastTargetTypeID = NullableInt.Null;

		public frmLeaveLimit()
		{
			InitializeComponent();
		}

    /// <summary>
    /// Keeps the target picker in step each time the limit control switches between limited and
    /// unlimited.
    /// </summary>
    void ctlLeaveLimit1_UnlimitedChanged(object sender, System.EventArgs e)
    {
      ctlTargetTypeID.Enabled = ctlLeaveLimit1.IsLimited();
    }

    public void CarryoverChanged(object sender, System.EventArgs e)
    {
      // The user changed the Carryover account.
      m_fDirtyCarryover = true;
      btnSave.Enabled = true;
    }

    public void LimitChanged(object sender, System.EventArgs e)
    {
      // The user changed the limit.
      m_fDirtyLimit = true;
      btnSave.Enabled = true;
    }

    public void ShowDialog(System.Windows.Forms.IWin32Window owner, QuaroTo.Global global, int planID, int typeID)
    {
      m_iPlanID = planID;
      m_iTypeID = typeID;
      m_oGlobal = global;
      NullableInt targetTypeID;
      NullableInt sourceTypeID;
      LeaveLimitSelect lim;
      int nVersion;
      using (SqlConnection cn = global.OpenConnection())
      {
        Company.GetCarryover(cn, out sourceTypeID, out targetTypeID);
        lim = LeaveLimits.Select(cn, planID, typeID);
        // Read here so that servers at 224 or above can hide the carryover panel below.
        nVersion = Company.GetServerVersion(cn);

        // Setup the form.
        string sTypeName;
        if (lim == null)
          sTypeName = LeaveTypes.GetNameFromTypeID(cn, typeID);
        else
          sTypeName = lim.Type;
        this.Text = "Unused " + sTypeName;
        ctlTargetTypeID.Requery(cn, typeID, SelriVel.SelectLeaveTypeOptionEnum.CarryoverShowUsedLeaveAccounts);
      }

      // 22.4's model of carryover uses an input not affected by plans.
      if (nVersion >= 224)
      {
        pnlCarryover.Visible = false;
        // With the designer sizes, the limit control at (8,8) sized 232x264 gives Right 240 and
        // Bottom 272. The client becomes 248 by 272+16+24 = 312. The buttons are anchored
        // bottom-right, so they move with the new edge.
        this.ClientSize = new Size(ctlLeaveLimit1.Right + 8, ctlLeaveLimit1.Bottom + 16 + btnSave.Height);
      }
      // Use either the settings they have or the defaults.
      if (lim == null)
      {
        // With no saved limit, the default is unlimited, with the date period set to 31 December.
        lim = new LeaveLimitSelect();
        lim.Description = "Unlimited";
        lim.MaxSeconds = new NullableInt();
        lim.PeriodID = LeavePeriodEnum.Annually;
        lim.Day = 31;
        lim.Month = 12;
        lim.PlanID = planID;
        lim.TypeID = typeID;
      }
      else if (sourceTypeID.Equals(typeID))
      {
        // The box shows the current target only when this type is the carryover source. Otherwise
        // the last target stays null.
        ctlTargetTypeID.TypeID = targetTypeID.ID;
        m_oLastTargetTypeID.ID = targetTypeID.ID;
      }
      MyShowDialog(owner, lim);
    }

    private void MyShowDialog(System.Windows.Forms.IWin32Window owner, LeaveLimitSelect limit)
		{
      // A null maximum becomes int.MaxValue, so the default row opens as unlimited.
      ctlLeaveLimit1.Init(limit.PeriodID, limit.Month, limit.Day, limit.MaxSeconds.ToInt32(int.MaxValue));
      // A carryover target can be picked only while a limit is set.
      ctlTargetTypeID.Enabled = ctlLeaveLimit1.IsLimited();
      ShowDialog(owner);
    }

    /// <summary>
    /// A successful save disables Save, so the Close that follows passes the unsaved-changes prompt
    /// without asking again.
    /// </summary>
    private void btnSave_Click(object sender, System.EventArgs e)
    {
      if (Save())
        Close();
    }

    bool Save()
    {
      bool fRet = false;

      // If they aren't changing the carryover account we don't have to ask them.
      if (m_fDirtyCarryover && m_oLastTargetTypeID.Equals(ctlTargetTypeID.SelectedID))
        m_fDirtyCarryover = false;

      // Nothing is left to write, for example when the user picks a target and then picks the
      // original back. This counts as success without touching the database.
      if (!m_fDirtyCarryover && !m_fDirtyLimit)
        fRet = true;
      else if (ctlLeaveLimit1.IsMonthDayValid())
      {
        LeaveLimit lim = new LeaveLimit();
        lim.TypeID = m_iTypeID;
        lim.PlanID = m_iPlanID;
        int iMonth, iDay, iSeconds;
        ctlLeaveLimit1.GetSettings(out lim.PeriodID, out iMonth, out iDay, out iSeconds);
        // The limit control reports "no limit" as int.MaxValue, matching the conversion in
        // MyShowDialog, so that value is stored as a null maximum.
        lim.MaxSeconds = iSeconds == int.MaxValue ? NullableInt.Null : NullableInt.Int(iSeconds);
        lim.Month = (byte)iMonth;
        lim.Day = (byte)iDay;
        // The worker gets a connection string rather than an open connection. It also gets each
        // dirty flag with its data, plus the old and new targets.
        UpdateLimitAsync wrap = new UpdateLimitAsync(
          m_oGlobal.ConnectionString,
          m_fDirtyLimit, lim,
          m_fDirtyCarryover, m_oLastTargetTypeID, ctlTargetTypeID.SelectedID);
        Thread oThread = new Thread(new ThreadStart(wrap.Save));
        oThread.Start();
        // Wait up to 750 ms so a quick save finishes silently; the busy dialog appears only if the
        // worker thread is still running.
        oThread.Join(TimeSpan.FromMilliseconds(750));
        if (oThread.ThreadState != ThreadState.Stopped)
        {
          using (frmBusy2 dlg = new frmBusy2())
            dlg.ShowDialog(this, wrap, oThread, "Recalculating leave...", "Recalculating leave for ");
        }
        // An exception caught by the worker is rethrown here on the UI thread, with the original
        // as inner exception. The dirty flags stay set.
        Exception oX = wrap.Exception;
        if (oX != null)
          throw new System.ApplicationException(oX.Message, oX);

        // If the recalculation is cancelled, Save stays enabled, so closing still asks about
        // unsaved changes.
        if (!wrap.Cancel)
        {
          fRet = true;
          btnSave.Enabled = false;
        }
      }

      // The dirty flags are cleared only after a successful save, so a failed attempt can be
      // retried.
      if (fRet)
      {
        if (m_fDirtyLimit)
        {
          // These public flags stay set after later saves, so the caller can read them once the
          // dialog closes.
          ChangedLimit = true;
          m_fDirtyLimit = false;
        }

        if (m_fDirtyCarryover)
        {
          ChangedCarryover = true;
          m_fDirtyCarryover = false;
        }
      }
      return fRet;
    }

    /// <summary>
    /// The Close button's Cancel DialogResult also ends up here, so every way of closing passes
    /// through this prompt.
    /// </summary>
    void frmLeaveLimit_Closing(object sender, CancelEventArgs e)
    {
      // The enabled Save button is the only unsaved-changes flag the prompt sees.
      SaveChangesResult eChange = StandardMsgs.SaveChanges(this, btnSave.Enabled);
      switch (eChange)
      {
        case SaveChangesResult.Cancel:
          e.Cancel = true;
          break;
        case SaveChangesResult.Save:
          // The form stays open when the save fails or is cancelled.
          e.Cancel = !Save();
          break;
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
        components.Dispose();
      base.Dispose(disposing);
    }

		#region Windows Form Designer generated code
		/// <summary>
		/// DirtyRaised feeds LimitChanged, and the picker's SelectionChangeCommitted feeds
		/// CarryoverChanged. Save and the picker both start disabled until there is an edit or a
		/// limit.
		/// </summary>
		private void InitializeComponent()
		{
      this.label1 = new System.Windows.Forms.Label();
      this.label2 = new System.Windows.Forms.Label();
      this.btnClose = new System.Windows.Forms.Button();
      this.btnSave = new System.Windows.Forms.Button();
      this.ctlTargetTypeID = new SelriVel.ctlSelectLeaveType();
      this.ctlLeaveLimit1 = new ctlLeaveLimit();
      this.pnlCarryover = new System.Windows.Forms.Panel();
      this.pnlCarryover.SuspendLayout();
      this.SuspendLayout();
      // 
      // label1
      // 
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(112, 21);
      this.label1.TabIndex = 14;
      this.label1.Text = "Carryover Account *";
      this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // label2
      // 
      this.label2.Location = new System.Drawing.Point(0, 32);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(272, 80);
      this.label2.TabIndex = 16;
      this.label2.Text = "* The carryover account is useful for turning forfeited sick leave into unused vacation. You can only specify one carryover account, and the carryover affects every leave accrual plan.";
      // 
      // btnClose
      // 
      this.btnClose.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
      this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.btnClose.Location = new System.Drawing.Point(424, 248);
      this.btnClose.Name = "btnClose";
      this.btnClose.Size = new System.Drawing.Size(96, 24);
      this.btnClose.TabIndex = 18;
      this.btnClose.Text = "&Close";
      // 
      // btnSave
      // 
      this.btnSave.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
      this.btnSave.Enabled = false;
      this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.btnSave.Location = new System.Drawing.Point(320, 248);
      this.btnSave.Name = "btnSave";
      this.btnSave.Size = new System.Drawing.Size(96, 24);
      this.btnSave.TabIndex = 17;
      this.btnSave.Text = "&Save";
      this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
      // 
      // ctlTargetTypeID
      // 
      this.ctlTargetTypeID.Enabled = false;
      this.ctlTargetTypeID.Location = new System.Drawing.Point(112, 0);
      this.ctlTargetTypeID.Name = "ctlTargetTypeID";
      this.ctlTargetTypeID.Size = new System.Drawing.Size(160, 21);
      this.ctlTargetTypeID.TabIndex = 15;
      this.ctlTargetTypeID.SelectionChangeCommitted += new System.EventHandler(this.CarryoverChanged);
      // 
      // ctlLeaveLimit1
      // 
      this.ctlLeaveLimit1.Location = new System.Drawing.Point(8, 8);
      this.ctlLeaveLimit1.Name = "ctlLeaveLimit1";
      this.ctlLeaveLimit1.Size = new System.Drawing.Size(232, 264);
      this.ctlLeaveLimit1.TabIndex = 19;
      this.ctlLeaveLimit1.DirtyRaised += new System.EventHandler(this.LimitChanged);
      this.ctlLeaveLimit1.UnlimitedChanged += new System.EventHandler(this.ctlLeaveLimit1_UnlimitedChanged);
      // 
      // pnlCarryover
      // 
      this.pnlCarryover.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                              this.ctlTargetTypeID,
                                                                              this.label1,
                                                                              this.label2});
      this.pnlCarryover.Location = new System.Drawing.Point(248, 8);
      this.pnlCarryover.Name = "pnlCarryover";
      this.pnlCarryover.Size = new System.Drawing.Size(272, 176);
      this.pnlCarryover.TabIndex = 20;
      // 
      // frmLeaveLimit
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.ClientSize = new System.Drawing.Size(530, 280);
      this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                  this.pnlCarryover,
                                                                  this.ctlLeaveLimit1,
                                                                  this.btnClose,
                                                                  this.btnSave});
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "frmLeaveLimit";
      this.ShowInTaskbar = false;
      this.Text = "Limit Accumulation of Unused Leave";
      this.Closing += new System.ComponentModel.CancelEventHandler(this.frmLeaveLimit_Closing);
      this.pnlCarryover.ResumeLayout(false);
      this.ResumeLayout(false);

		}
		#endregion

	}
}
