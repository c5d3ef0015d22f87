/*
 * Lists leave plans and handles adding, editing and deleting them through overrides of the base
 * detail control. Init takes a closed connection and two optional sync objects, and the plan sync
 * subscription made there is dropped in Dispose. Each change reloads or trims the list and
 * notifies the plan sync with this control; adds and saved edits also ask the leave sync to
 * requery. The public Added, Updated and Deleted flags record what happened since the last Init.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using PrisaTia;
using WelleFen;
using TorreRix;
using System.Data.SqlClient;
using WellaRia;


namespace PrivaFen
{

	public class ctlLeavePlans : ctlAxDetail, IRequery
	{
        private SqlConnection m_oConnection;
        /// <summary>
        /// Set true after a saved edit; only Init clears it again, as with Deleted and Added.
        /// </summary>
        public Boolean Updated = false;
        public Boolean Deleted = false;
        public Boolean Added = false;
        private ColumnHeader colPlan;
        private RequeryLeaveSync m_oLeaveSync;
        private ColumnHeader colDescription;
        private RequerySync m_oLeavePlanSync;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
		private System.ComponentModel.Container components = null;
		
		public ctlLeavePlans() {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
        }

        /// <summary>
        /// The connection must be closed here, since Requery and the add, edit and delete steps
        /// open and close it themselves.
        /// </summary>
        public void Init(SqlConnection closedConnection, RequeryLeaveSync leaveSync, RequerySync leavePlanSync) {
            m_oConnection = closedConnection;
            m_oLeaveSync = leaveSync;
            m_oLeavePlanSync = leavePlanSync;
            Updated = false;
            Deleted = false;
            Added = false;
            if ( m_oLeavePlanSync != null )
                m_oLeavePlanSync.Subscribe(this);
        }

		public void Requery() {
            m_oConnection.Open();
            LeavePlanX[] oLeavePlans;
            try {
                oLeavePlans = List(m_oConnection);
            } finally {
                m_oConnection.Close();
            }
            Requery(oLeavePlans);
		}

        /// <summary>
        /// For callers that already hold an open connection; it is neither opened nor closed here.
        /// </summary>
        public void Requery(SqlConnection openConnection) {
            Requery(List(openConnection));
        }

        protected virtual LeavePlanX[] List(SqlConnection openConnection) {
            return LeavePlans.List(openConnection);
        }

        private void Requery(LeavePlanX[] oLeavePlans) {
            lvItems.Items.Clear();
            ListViewItem item;
            foreach ( LeavePlanX oLeavePlan in oLeavePlans ) {
                item = lvItems.Items.Add(oLeavePlan.Plan);
                // Tag holds the plan ID as an int.
                item.Tag = oLeavePlan.PlanID;
                item.SubItems.Add(oLeavePlan.Description);
            }
            // Selects the first row only when there is one, then refreshes the buttons for the new
            // contents.
            if ( lvItems.Items.Count > 0 ) {
                lvItems.Items[0].Selected = true;
            }
            EnableDisableButtons();
        }

        protected override void AddObject() {
            NullableID newID = AddNewPlan();
            // The plan row exists once an ID comes back, so the list is reloaded and both syncs
            // are notified whether or not the details dialog is saved.
            if ( !newID.IsNull ) {
                Added = true;
                frmLeavePlan dlg = new frmLeavePlan();
                dlg.ShowDialog(this, m_oConnection, newID.ID);
                Requery();
                if ( m_oLeavePlanSync != null ) m_oLeavePlanSync.Requery(this);
                if ( m_oLeaveSync != null ) m_oLeaveSync.Requery();
            }
        }

        protected override void EditObject() {
            frmLeavePlan dlg = new frmLeavePlan();
            dlg.ShowDialog(this, m_oConnection, SelectedInt);
            // Nothing is reloaded and neither sync is notified when the dialog was not saved.
            if ( dlg.Saved ) {
                Updated = true;
                Requery();
                if ( m_oLeavePlanSync != null ) m_oLeavePlanSync.Requery(this);
                if ( m_oLeaveSync != null ) m_oLeaveSync.Requery();
            }
        }

        protected override void DeleteObject() {
            if ( StandardMsgs.ConfirmDelete(this) ) {
                m_oConnection.Open();
                try {
                    LeavePlans.Delete(m_oConnection, SelectedInt);
                } finally {
                    m_oConnection.Close();
                }
                // Removes the row locally instead of reloading; only the plan sync is notified,
                // not the leave sync.
                RemoveSelectedItemAndSelectNextItem();
                if ( m_oLeavePlanSync != null ) m_oLeavePlanSync.Requery(this);
                EnableDisableButtons();
                Deleted = true;
            }
        }

        /// <summary>
        /// Asks for a name and description and inserts the plan only if that dialog returns OK;
        /// otherwise the ID goes back as newly constructed, and AddObject checks IsNull before
        /// going on.
        /// </summary>
        private NullableID AddNewPlan() {
            NullableID id = new NullableID();
            frmLeavePlanName frmPlan = new frmLeavePlanName();
            frmPlan.ShowDialog(this);
            if ( frmPlan.DialogResult == DialogResult.OK ) {
                m_oConnection.Open();
                try {
                    LeavePlan oPlan = new LeavePlan();
                    oPlan.Plan = frmPlan.Plan;
                    oPlan.Description = frmPlan.Description;
                    id.ID = oPlan.Insert(m_oConnection);
                } finally {
                    m_oConnection.Close();
                }
            }
            return id;
        }

		protected override void Dispose( bool disposing ) {
			if( disposing )
            {
                // Drops the plan sync subscription made in Init, when a sync was given.
                if ( m_oLeavePlanSync != null )
				    m_oLeavePlanSync.Unsubscribe (this);
             
                if( components != null )
				    components.Dispose();
            }
			base.Dispose( disposing );
		}

        private void InitializeComponent()
        {
            this.colPlan = new System.Windows.Forms.ColumnHeader();
            this.colDescription = new System.Windows.Forms.ColumnHeader();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lvItems
            // 
            this.lvItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colPlan,
            this.colDescription});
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
            // ctlLeavePlans
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.panel1,
                                                                          this.btnDelete,
                                                                          this.btnEdit,
                                                                          this.btnAdd,
                                                                          this.lvItems});
            this.Name = "ctlLeavePlans";
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
	}
}
