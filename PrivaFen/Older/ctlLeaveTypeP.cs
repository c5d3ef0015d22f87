/*
 * Lists leave types in a list view and lets the user add, edit and delete them through dialog
 * forms, requerying after each add or edit that returns OK. Init only stores a closed connection.
 * Requery opens it just long enough to call the virtual List, closes it, and then fills the list
 * through the virtual AddItem, so subclasses can change which types load and which columns show.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using PrisaTia;
using WelleFen;
using WellaRia;
using System.Data.SqlClient;

namespace PrivaFen {
	public class ctlLeaveTypeP : ctlAxDetail {
		#region Designer-generated code
		protected System.Windows.Forms.ColumnHeader colType;
		#endregion

		/// <summary>
		/// Holds the connection information
		/// </summary>
		public System.Data.SqlClient.SqlConnection m_oConnection;

		private System.ComponentModel.Container components = null;

		public ctlLeaveTypeP() {
			//
			// Required for Windows.Forms Class Composition Designer support
			//
			InitializeComponent();
		} //constructor

        /// <summary>
        /// Must be called before Requery or any add, edit or delete, since they all use this stored
        /// connection.
        /// </summary>
        public void Init(SqlConnection closedConnection)
        {
            m_oConnection = closedConnection;
        }

        protected virtual LeaveTypeX[] List(SqlConnection openConnection)
        {
            // Passes true to LeaveTypes.List; subclasses may override this to load a different
            // set.
            return LeaveTypes.List(openConnection, true);
        } //func

        public void Requery()
        {
            m_oConnection.Open();
            LeaveTypeX[] aoLeaveTypes;
            try
            {
                aoLeaveTypes = List(m_oConnection);
            }
            finally { m_oConnection.Close(); }

            Requery(aoLeaveTypes);
        } //func

        #region Requery - Core
        private void Requery(LeaveTypeX[] oLeaveTypes)
        {
            // The list is cleared and refilled in full, then the first item is selected when any
            // exist, and the buttons are updated to match.
            lvItems.Items.Clear();

            foreach (LeaveTypeX ol in oLeaveTypes)
            {
                AddItem(ol);
            }

            if (lvItems.Items.Count > 0)
            {
                lvItems.Items[0].Selected = true;
            }
            EnableDisableButtons();
        } //func
        #endregion

		#region AddItem - Read Only & Read Write
		protected virtual void AddItem(LeaveTypeX item) {
			ListViewItem oItem = lvItems.Items.Add(item.Type);
			// The type id is kept in Tag, paired with the displayed name.
			oItem.Tag = item.TypeID;
		} //func
		#endregion

		#region AddObject - Read Only & Read Write
		protected override void AddObject() {
			frmLeaveTypeInsert oForm = new frmLeaveTypeInsert();
			oForm.ShowDialog(this, this.m_oConnection, true);
			if (oForm.DialogResult == DialogResult.OK) {
				this.Requery();
			} //if
		} //func
		#endregion

		#region EditObject - Read Only & Read Write
		protected override void EditObject() {
			frmLeaveTypeUpdate oForm = new frmLeaveTypeUpdate();
			oForm.ShowDialog(this, this.m_oConnection, this.SelectedInt);
			if (oForm.DialogResult == DialogResult.OK) {
				this.Requery();
			} //if
		} //func
		#endregion

		#region DeleteObject - Read Write
		/// <summary>
		/// Check to ensure client wants to really delete the leave type
		/// because it's an irreversible process. Next row selected or
		/// else the previous one or else none.
		/// </summary>
		protected override void DeleteObject() {
			// Only a type that DeleteCheck reports as unused is deleted directly; a used type is
			// handed to frmLeaveTypeDelete, whose Deleted result decides whether the item is
			// removed.
			if (StandardMsgs.ConfirmDelete(this)) {
				int iTypeID = this.SelectedInt;
				bool fUsed;
				bool fDeleted = false;
				this.m_oConnection.Open();
				try {
					fUsed = LeaveTypes.DeleteCheck(this.m_oConnection, iTypeID);
					if (!fUsed) {
						LeaveTypes.Delete(this.m_oConnection, iTypeID, new NullableID());
						fDeleted = true;
					} //if
				}
				finally { this.m_oConnection.Close(); } //try
				// The connection is closed before the form opens, since the form is given the same
				// connection.
				if (fUsed) {
					frmLeaveTypeDelete oForm = new frmLeaveTypeDelete();
					oForm.ShowDialog(this, this.m_oConnection, iTypeID);
					fDeleted = oForm.Deleted;
				}
				if (fDeleted) {
					this.RemoveSelectedItemAndSelectNextItem();
					this.EnableDisableButtons();
				} //if
			} //if
		} //func
		#endregion
		
		#region Dispose - Required by designer
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		} //func
		#endregion

		#region Designer-generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.colType = new System.Windows.Forms.ColumnHeader();
            this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// lvItems
			// 
			this.lvItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					  this.colType});
			this.lvItems.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			// 
			// colType
			// 
			this.colType.Text = "Type";
			this.colType.Width = 240;
			// 
			// ctlLeaveTypeP
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.btnDelete,
                                                                          this.btnEdit,
                                                                          this.btnAdd,
                                                                          this.lvItems,
                                                                          this.panel1});
			this.Name = "ctlLeaveTypeP";
            this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
