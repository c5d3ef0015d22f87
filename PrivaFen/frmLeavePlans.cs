/*
 * Shows the leave plans in a dialog and afterwards reports what changed. ShowDialog first records
 * the plan IDs, then loads ctlPlans with the user's permission. A PlanSync stays subscribed to the
 * leave sync only while the dialog is open. After the dialog closes, a fresh list of plans is
 * compared with the recorded IDs.
 */
using System.Collections;
using System.Data.SqlClient;
using System.Windows.Forms;
using QuaroTo;
using WellaRia;

namespace PrivaFen
{
	/// <summary>
	/// Leave (accrual) plans: hosts ctlLeavePlans with the user's permission on leave plans, and tells the caller whether plans were added, changed or deleted.
	/// </summary>
	public class frmLeavePlans : System.Windows.Forms.Form
	{
		private PrivaFen.ctlLeavePlans ctlPlans;
		private System.Windows.Forms.Button btnOK;
		private System.ComponentModel.Container components = null;

		public frmLeavePlans()
		{
			InitializeComponent();
		}

		public bool Added = false;
		public bool Updated = false;
		public bool Deleted = false;

		/// <summary>
		/// Plan edits reach every list through the leave sync; this form listens to it while open
		/// for Updated, and compares the plan IDs before and after for Added and Deleted.
		/// </summary>
		public void ShowDialog(IWin32Window owner, QuaroTo.Global global)
		{
			// Holds the plan IDs that exist before the dialog opens, keyed by PlanID; only the
			// keys are read later.
			Hashtable before = new Hashtable();
			ctlPlans.Init(global);
			using (SqlConnection openConnection = global.OpenConnection())
			{
				ctlPlans.SetPermission(Permissions.GetPermissionOnObjectForCurrentUser(openConnection, PermissionObjectWCDEnum.LeavePlans));
				foreach (LeavePlanX plan in LeavePlans.List(openConnection))
					before[plan.PlanID] = plan;
				ctlPlans.Requery(openConnection);
			}
			PlanSync sync = new PlanSync();
			global.Syncs.LeaveSync2.Subscribe(sync);
			try
			{
				base.ShowDialog(owner);
			}
			finally
			{
				// Kept in finally so the subscriber is removed even if showing the dialog throws.
				global.Syncs.LeaveSync2.Unsubscribe(sync);
			}
			int count = 0;
			using (SqlConnection openConnection = global.OpenConnection())
			{
				foreach (LeavePlanX plan in LeavePlans.List(openConnection))
				{
					if (before.Contains(plan.PlanID))
						count++;
					else
						Added = true;
				}
			}
			// Each plan still present adds one to count, so fewer matches than recorded IDs means
			// a plan was deleted. For example, with 5 plans before and afterwards 4 of them plus 1
			// new one, Added and Deleted are both true.
			Deleted = count < before.Count;
			Updated = sync.Changed;
		}

		private class PlanSync : IRequeryLeave2
		{
			public bool Changed = false;
			public void Requery(RequeryLeaveReasonEnum reasonMask)
			{
				if ((reasonMask & RequeryLeaveReasonEnum.LeavePlanChanged) != 0)
					Changed = true;
			}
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
			this.ctlPlans = new PrivaFen.ctlLeavePlans();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// ctlPlans
			// 
			this.ctlPlans.Location = new System.Drawing.Point(8, 8);
			this.ctlPlans.Name = "ctlPlans";
			this.ctlPlans.Size = new System.Drawing.Size(520, 328);
			this.ctlPlans.TabIndex = 0;
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(432, 344);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "&OK";
			// 
			// frmLeavePlans
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnOK;
			this.ClientSize = new System.Drawing.Size(536, 376);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnOK,
																		  this.ctlPlans});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmLeavePlans";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Leave Plans";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
