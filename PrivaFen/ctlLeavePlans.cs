/*
 * A list control loads leave plans from the database and shows each plan's name and cleaned
 * description. It lets the user add, copy, edit and delete plans through dialogs. Init must supply
 * the global object first, because every database call and the sync subscription go through it.
 * The first fill of the list subscribes the control to the leave sync. After that,
 * LeavePlanChanged notifications reload the list, and Dispose unsubscribes. Add and Copy first
 * insert a new plan row, then open the plan dialog on the new ID.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using QuaroTo;
using WellaRia;
using WelleFen;
using PrisaTia;

namespace PrivaFen
{
	public class ctlLeavePlans : PrisaTia.ctlAxDetail, QuaroTo.IRequeryLeave2
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private QuaroTo.Global m_oGlobal;
		private System.Windows.Forms.ColumnHeader colPlan;
		private System.Windows.Forms.Button btnCopy;
		private System.Windows.Forms.MenuItem mnuCopy;
		private System.Windows.Forms.ColumnHeader colDescription;
		/// <summary>
		/// Set once the control has subscribed, so later reloads don't subscribe again. Dispose
		/// checks it so that it unsubscribes only when a subscription exists.
		/// </summary>
		private bool m_fSubscribed = false;

        public ctlLeavePlans()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

        /// <summary>
        /// Must run before any requery or button action; otherwise m_oGlobal is null and those
        /// calls throw a NullReferenceException.
        /// </summary>
        public void Init(Global global)
        {
            m_oGlobal = global;
        }

        public void Requery(RequeryLeaveReasonEnum reasonMask)
        {
            // This is a bitmask test: the list reloads only when the LeavePlanChanged flag is
            // among the reasons, and any other flags are ignored.
            if ((reasonMask & RequeryLeaveReasonEnum.LeavePlanChanged) != 0)
                this.Requery();
        }

        public override void Requery()
        {
            LeavePlanX[] oLeavePlans;

            // The connection is closed before the list is filled, so it isn't held open during UI
            // work.
            using (SqlConnection openConnection = m_oGlobal.OpenConnection())
                oLeavePlans = this.List(openConnection);

            this.Requery(oLeavePlans);
        }

        public void Requery(SqlConnection openConnection)
        {
            this.Requery(this.List(openConnection));
        }

        /// <summary>
        /// Virtual, so a derived control can supply a different set of plans; the default defers to
        /// LeavePlans.List.
        /// </summary>
        protected virtual LeavePlanX[] List(SqlConnection openConnection)
        {
            return LeavePlans.List(openConnection);
        }

		public void Requery(LeavePlanX[] oLeavePlans)
		{
			// The list must be filled on the UI thread; a call from another thread throws rather
			// than marshalling.
			if (this.lvItems.InvokeRequired)
				throw new System.ApplicationException("Invoke required.");
			
			this.lvItems.Items.Clear();
			
			foreach(LeavePlanX oLeavePlan in oLeavePlans)
			{
				ListViewItem item = this.lvItems.Items.Add(oLeavePlan.Plan);
				// The row's Tag keeps the plan ID alongside the displayed name.
				item.Tag = oLeavePlan.PlanID;
				item.SubItems.Add(StringUtilities.CleanNote(oLeavePlan.Description));
			}
			
			// Selecting the first row gives edit and delete a target; an empty list leaves nothing
			// selected.
			if (this.lvItems.Items.Count > 0)
				this.lvItems.Items[0].Selected = true;

			base.EnableDisableButtons();

            // Subscription waits for the first fill, so a control that never loads is never
            // registered with the sync.
            if (!this.m_fSubscribed)
            {
                this.m_oGlobal.Syncs.LeaveSync2.Subscribe(this);
                this.m_fSubscribed = true;
            }
		}

        private void btnCopy_Click(object sender, System.EventArgs e)
        {
            NullableInt planID;

            if (this.lvItems.SelectedItems.Count == 0)
            {
                StandardMsgs.Inform(this, "No plan is selected. Select a plan and try again.", "Nothing Selected");
                return;
            }

            // CopyPlan returns a null ID when the name dialog is cancelled, and then the plan
            // dialog is skipped.
            planID = this.CopyPlan(this.SelectedInt);

            if (!planID.IsNull)
            {
                using (frmLeavePlan dlg = new frmLeavePlan())
                {
                    dlg.ShowDialog(this, this.m_oGlobal, planID.ID, true);
                }
            }
        }

        protected override void AddObject()
        {
            NullableInt planID;

            planID = this.AddNewPlan();

            if (!planID.IsNull)
            {
                using (frmLeavePlan dlg = new frmLeavePlan())
                {
                    dlg.ShowDialog(this, this.m_oGlobal, planID.ID, true);
                }
            }
        }

        protected override void EditObject()
        {
            using (frmLeavePlan dlg = new frmLeavePlan())
            {
                dlg.ShowDialog(this, this.m_oGlobal, this.SelectedInt, false);
            }
        }

        protected override void DeleteObject()
        {
            if (StandardMsgs.ConfirmDelete(this))
            {
                using (SqlConnection cn = this.m_oGlobal.OpenConnection())
                {
                    LeavePlans.Delete(cn, this.SelectedInt);
                }

                // No direct reload happens here; the list depends on this LeavePlanChanged
                // notification to refresh.
                this.m_oGlobal.Syncs.LeaveSync2.Requery(RequeryLeaveReasonEnum.LeavePlanChanged);
                base.EnableDisableButtons();
            }
        }

        /// <summary>
        /// Reads the source plan on one connection, which is closed while the name dialog is open,
        /// then inserts on a second connection. For example, a plan named "Standard" is offered as
        /// "Standard (Copy)" with the same description and FTE. If the source was deleted, a
        /// FriendlyException is thrown.
        /// </summary>
        private NullableInt CopyPlan(int planID)
        {
            NullableInt newPlanID = new NullableInt();
            LeavePlan plan;

            using(SqlConnection cn = this.m_oGlobal.OpenConnection())
            {
                plan = LeavePlans.Select(cn, planID);
            }
            
            if (plan == null)
                throw new FriendlyException("The leave plan cannot be copied because it was deleted.");

            using (frmLeavePlanName dlg = new frmLeavePlanName())
            {
                dlg.Plan = plan.Plan + " (Copy)";
                dlg.Description = plan.Description;
                dlg.FTE = plan.FTE;
                dlg.ShowDialog(this);

                if (dlg.DialogResult == DialogResult.OK)
                {
                    using(SqlConnection cn = this.m_oGlobal.OpenConnection())
                    {
                        plan = new LeavePlan();
                        plan.Plan = dlg.Plan;
                        plan.Description = StringUtilities.CleanNote(dlg.Description);
                        plan.FTE = dlg.FTE;
                        newPlanID.ID = plan.Insert(cn);
                        // Rates can only be copied after the insert, since that is when the new
                        // plan's ID exists.
                        LeaveRates.CopyRatesFromPlan(cn, planID, newPlanID.ID);
                    }
                }
            }

            return newPlanID;
        }

        protected override void EnableDisableButtons()
        {
            // Copy is enabled whenever the list has rows, while the Copy menu item's visibility
            // follows the current selection.
            this.btnCopy.Enabled = ! this.IsEmpty;

            base.EnableDisableButtons();
        }

		protected override void EnableDisableMenuItems()
		{
			ListViewItem item;
			
			item = base.SelectedItem;

			this.mnuCopy.Visible = (item != null);
			
			base.EnableDisableMenuItems();
		}

        /// <summary>
        /// Same flow as CopyPlan but with blank dialog fields and no rates copied; returns a null
        /// ID on cancel.
        /// </summary>
        private NullableInt AddNewPlan()
        {
            NullableInt newPlanID = new NullableInt();

            using (frmLeavePlanName dlg = new frmLeavePlanName())
            {
                dlg.ShowDialog(this);

                if (dlg.DialogResult == DialogResult.OK)
                {
                    using (SqlConnection cn = m_oGlobal.OpenConnection())
                    {
                        LeavePlan plan = new LeavePlan();
                        plan.Plan = dlg.Plan;
                        plan.Description = StringUtilities.CleanNote(dlg.Description);
                        plan.FTE = dlg.FTE;
                        newPlanID.ID = plan.Insert(cn);
                    }
                }
            }

            return newPlanID;
        }

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
                // Unsubscribes only if Init ran and a subscription was made.
                if (this.m_oGlobal != null && this.m_fSubscribed)
                    this.m_oGlobal.Syncs.LeaveSync2.Unsubscribe(this);
	
				if (components != null) 
				{
					components.Dispose();
				}
			}

			base.Dispose( disposing );
		}
	
        #region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.colPlan = new System.Windows.Forms.ColumnHeader();
            this.colDescription = new System.Windows.Forms.ColumnHeader();
            this.btnCopy = new System.Windows.Forms.Button();
            this.mnuCopy = new System.Windows.Forms.MenuItem();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lvItems
            // 
            this.lvItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colPlan,
            this.colDescription});
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(352, 96);
            // 
            // btnEdit
            // 
            this.btnEdit.Location = new System.Drawing.Point(352, 64);
            // 
            // mnuItems
            // 
            this.mnuItems.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuCopy});
            // 
            // mnuDelete
            // 
            this.mnuDelete.Index = 3;
            // 
            // panel1
            // 
            this.panel1.TabIndex = 10;
            // 
            // colPlan
            // 
            this.colPlan.Text = "Plan";
            this.colPlan.Width = 180;
            // 
            // colDescription
            // 
            this.colDescription.Text = "Description";
            this.colDescription.Width = 720;
            // 
            // btnCopy
            // 
            this.btnCopy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCopy.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnCopy.Location = new System.Drawing.Point(352, 32);
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.Size = new System.Drawing.Size(96, 24);
            this.btnCopy.TabIndex = 4;
            this.btnCopy.Text = "&Copy...";
            this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
            // 
            // mnuCopy
            // 
            this.mnuCopy.Index = 2;
            this.mnuCopy.Text = "&Copy...";
            this.mnuCopy.Click += new System.EventHandler(this.btnCopy_Click);
            // 
            // ctlLeavePlans
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.btnDelete,
            this.btnEdit,
            this.btnAdd,
            this.btnCopy,
            this.panel1,
            this.lvItems});
            this.Name = "ctlLeavePlans";
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
        #endregion
    }
}
