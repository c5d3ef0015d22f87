/*
 * Loads one leave plan into a dialog, lets the user edit it, and saves it on a worker thread. When
 * the dialog closes, leave screens are requeried if a save happened or the plan is new. Every edit
 * to the name, description, FTE or rates enables btnSave, and that enabled state is the form's
 * only dirty flag, which Closing reads to offer a save. Save validates, fills an
 * UpdateLeavePlanAsync, runs it on a thread, and hands the thread to frmBusy2 if it outlasts the
 * wait.
 */
using System;
using System.Data.SqlClient;
using System.Threading;
using System.Windows.Forms;
using PrisaTia;
using QuaroTo;
using WellaRia;
using WelleFen;

namespace PrivaFen
{
	/// <summary>
	/// Edits one leave plan: its name, description and FTE, its accrual rates by seniority
	/// (ctlLeaveSeniorityVsX) and its limits (ctlLeaveLimits, which save through their own dialog).
	/// </summary>
	public class frmLeavePlan : System.Windows.Forms.Form
	{
		public bool Saved = false;
		private QuaroTo.Global m_oGlobal;
		private int m_iPlanID;
		/// <summary>
		/// Holds the FTE as last loaded or saved. Save compares against it to tell the rates
		/// whether FTE changed.
		/// </summary>
		private decimal m_dFTE;
		private bool m_fNew;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtPlan;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtDescription;
		private PrivaFen.ctlLeavePlanFTE ctlFTE;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tpRates;
		private System.Windows.Forms.TabPage tpLimits;
		private PrivaFen.ctlLeaveSeniorityVsX ctlRates;
		private PrivaFen.ctlLeaveLimits ctlLimits;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnClose;
		private System.ComponentModel.Container components = null;

		public frmLeavePlan()
		{
			InitializeComponent();
		}

		/// <summary>
		/// isNew marks a plan that the caller has just inserted: the plan lists are told of it when
		/// the dialog closes, saved or not.
		/// </summary>
		public void ShowDialog(IWin32Window owner, QuaroTo.Global global, int planID, bool isNew)
		{
			m_oGlobal = global;
			m_iPlanID = planID;
			m_fNew = isNew;
			LeavePlanX plan;
			using (SqlConnection openConnection = global.OpenConnection())
				plan = LeavePlans.Select(openConnection, planID);
			// A null result is treated as a deleted plan and stops the dialog from opening.
			if (plan == null)
				throw new FriendlyException("The leave plan cannot be opened because it was deleted.");
			txtPlan.Text = plan.Plan;
			txtDescription.Text = plan.Description;
			ctlFTE.FTE = m_dFTE = plan.FTE;
			Text = "Leave Plan - " + plan.Plan;
			ctlRates.Init(global);
			ctlRates.Requery(planID);
			ctlLimits.Init(global);
			ctlLimits.Requery(planID);
			// Filling the boxes and FTE above fires HandleDirty, so the button is disabled again
			// once loading is done.
			btnSave.Enabled = false;
			base.ShowDialog(owner);
			if (Saved || m_fNew)
				global.Syncs.LeaveSync2.Requery(RequeryLeaveReasonEnum.LeavePlanChanged | RequeryLeaveReasonEnum.OtherPeriodsEarnedChange);
		}

		private void HandleDirty(object sender, System.EventArgs e)
		{
			btnSave.Enabled = true;
		}

		private bool Save()
		{
			if (txtPlan.Text.Trim().Length == 0)
			{
				StandardMsgs.Inform(this, "Enter a name for the leave plan.", "Name Required");
				return false;
			}
			// The plan, its rates and the credits of everyone on it are saved together on a thread,
			// with frmBusy2 shown if that takes more than 750 ms.
			UpdateLeavePlanAsync async = new UpdateLeavePlanAsync(m_oGlobal.ConnectionString, new SqlTransactionDelegate(ctlRates.Save));
			LeavePlanX plan = async.Plan;
			plan.PlanID = m_iPlanID;
			plan.Plan = txtPlan.Text.Trim();
			plan.Description = StringUtilities.CleanNote(txtDescription.Text);
			plan.FTE = ctlFTE.FTE;
			// Passes true when FTE differs from the loaded or last saved value, for example 1.0
			// loaded and 0.8 now.
			async.TypeIDs = ctlRates.GetTypeIDs(plan.FTE != m_dFTE);
			Thread thread = new Thread(new ThreadStart(async.Save));
			thread.Start();
			thread.Join(TimeSpan.FromMilliseconds(750));
			// If the thread has not stopped within 750 ms, frmBusy2 takes it and the async object
			// along with the progress text.
			if (thread.ThreadState != ThreadState.Stopped)
			{
				using (frmBusy2 busy = new frmBusy2())
					busy.ShowDialog(this, async, thread, "Recalculating leave...", "Recalculating leave for ");
			}
			// An error on the worker thread is raised again here on the UI thread, wrapped in an
			// ApplicationException.
			if (async.Exception != null)
				throw new ApplicationException(async.Exception.Message, async.Exception);
			// After a cancel nothing is marked saved and btnSave stays enabled.
			if (async.Cancel)
				return false;
			ctlRates.AcceptChanges();
			// Later saves compare against the FTE just written.
			m_dFTE = plan.FTE;
			Saved = true;
			btnSave.Enabled = false;
			return true;
		}

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			Save();
		}

		/// <summary>
		/// Unsaved changes are offered for saving; Cancel keeps the form open.
		/// </summary>
		private void frmLeavePlan_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// A disabled btnSave means nothing is unsaved, so the form closes without asking.
			if (!btnSave.Enabled)
				return;
			SaveChangesResult result = StandardMsgs.SaveChanges(this, true);
			// A failed or cancelled save cancels the close.
			if (result == SaveChangesResult.Save)
				e.Cancel = !Save();
			else if (result == SaveChangesResult.Cancel)
				e.Cancel = true;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.txtPlan = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.txtDescription = new System.Windows.Forms.TextBox();
			this.ctlFTE = new PrivaFen.ctlLeavePlanFTE();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tpRates = new System.Windows.Forms.TabPage();
			this.tpLimits = new System.Windows.Forms.TabPage();
			this.ctlRates = new PrivaFen.ctlLeaveSeniorityVsX();
			this.ctlLimits = new PrivaFen.ctlLeaveLimits();
			this.btnSave = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.tabControl1.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(72, 16);
			this.label1.Text = "&Plan";
			// 
			// txtPlan
			// 
			this.txtPlan.Location = new System.Drawing.Point(88, 8);
			this.txtPlan.MaxLength = 50;
			this.txtPlan.Name = "txtPlan";
			this.txtPlan.Size = new System.Drawing.Size(280, 20);
			this.txtPlan.TabIndex = 0;
			this.txtPlan.TextChanged += new System.EventHandler(this.HandleDirty);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 40);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(72, 16);
			this.label2.Text = "&Description";
			// 
			// txtDescription
			// 
			this.txtDescription.Location = new System.Drawing.Point(88, 36);
			this.txtDescription.MaxLength = 4000;
			this.txtDescription.Name = "txtDescription";
			this.txtDescription.Size = new System.Drawing.Size(504, 20);
			this.txtDescription.TabIndex = 1;
			this.txtDescription.TextChanged += new System.EventHandler(this.HandleDirty);
			// 
			// ctlFTE
			// 
			this.ctlFTE.Location = new System.Drawing.Point(376, 6);
			this.ctlFTE.Name = "ctlFTE";
			this.ctlFTE.Size = new System.Drawing.Size(216, 24);
			this.ctlFTE.TabIndex = 2;
			this.ctlFTE.ValueChanged += new System.EventHandler(this.HandleDirty);
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.tpRates,
																					  this.tpLimits});
			this.tabControl1.Location = new System.Drawing.Point(8, 64);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(584, 424);
			this.tabControl1.TabIndex = 3;
			// 
			// tpRates
			// 
			this.tpRates.Controls.AddRange(new System.Windows.Forms.Control[] {
																				  this.ctlRates});
			this.tpRates.Name = "tpRates";
			this.tpRates.Text = "Accrual Rates";
			// 
			// tpLimits
			// 
			this.tpLimits.Controls.AddRange(new System.Windows.Forms.Control[] {
																				   this.ctlLimits});
			this.tpLimits.Name = "tpLimits";
			this.tpLimits.Text = "Limits and Carryover";
			// 
			// ctlRates
			// 
			this.ctlRates.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlRates.Name = "ctlRates";
			this.ctlRates.TabIndex = 0;
			this.ctlRates.DirtyRaised += new System.EventHandler(this.HandleDirty);
			// 
			// ctlLimits
			// 
			this.ctlLimits.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlLimits.Name = "ctlLimits";
			this.ctlLimits.TabIndex = 0;
			// 
			// btnSave
			// 
			this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnSave.Location = new System.Drawing.Point(392, 496);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(96, 24);
			this.btnSave.TabIndex = 4;
			this.btnSave.Text = "&Save";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnClose.Location = new System.Drawing.Point(496, 496);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(96, 24);
			this.btnClose.TabIndex = 5;
			this.btnClose.Text = "&Close";
			// 
			// frmLeavePlan
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(600, 528);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnClose,
																		  this.btnSave,
																		  this.tabControl1,
																		  this.ctlFTE,
																		  this.txtDescription,
																		  this.label2,
																		  this.txtPlan,
																		  this.label1});
			this.MinimizeBox = false;
			this.Name = "frmLeavePlan";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Leave Plan";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmLeavePlan_Closing);
			this.tabControl1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
