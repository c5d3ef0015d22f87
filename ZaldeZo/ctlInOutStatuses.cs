/*
 * Shows the in/out statuses stored in the database in a list view with name, In/Out and hex color
 * columns, and lets the user add, edit, delete and reorder them. Init must supply the Global
 * before Requery or any action runs, because every database call opens its connection through it.
 * Add and edit run a modal dialog and reload only when it saved. Delete and the move handlers
 * write to the database directly. Each change sets the public Changed flag, which this class never
 * clears, so a host can check it afterwards.
 */
using System;
using System.Drawing;
using System.Data.SqlClient;
using System.ComponentModel;
using System.Windows.Forms;

using PrisaTia;
using QuaroTo;
using WellaRia;

namespace ZaldeZo
{
	/**
	 * Summary description for ctlInOutStatuses.
	 */
	public class ctlInOutStatuses : ctlAxDetail
	{
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;

        private Button btnMoveDown;
        private Button btnMoveUp;
		private MenuItem mnuMoveDown;
        private MenuItem mnuMoveUp;

		/// <summary>
		/// Stays null until Init runs. Requery, delete and the move handlers dereference it.
		/// </summary>
		private Global m_oGlobal;

		public ctlInOutStatuses() {
			InitializeComponent();
		}

		public void Init(Global global) {
			m_oGlobal = global;
		}

		/// <summary>
		/// Each list item's Tag holds the StatusID. The color is shown as six hex digits, so 255
		/// shows as 0000FF.
		/// </summary>
		public override void Requery() {
			SqlConnection cn;
			// The connection is closed in finally even when List throws. The exception then skips
			// the clear below, so the old rows stay shown.
			cn = m_oGlobal.OpenConnection();
			InOutStatus[] items;
			try{
				items = InOutStatuses.List(cn);
			}
			finally{
				cn.Close();
			}

			lvItems.Items.Clear();
	
			// Each element is cast to InOutStatusX as the loop reads it.
			foreach(InOutStatusX item in items) {
				ListViewItem lvi = lvItems.Items.Add(item.Status);
				lvi.Tag = item.StatusID;
				lvi.SubItems.Add(item.In ? "In" : "Out");
				lvi.SubItems.Add(item.Color.ToString("X6"));
			}
			EnableDisableButtons();
		}

		protected override void EnableDisableButtons() {
			// Moving needs a non-empty list and the Edit permission bit.
			btnMoveUp.Enabled = !IsEmpty && ((m_iPermission & WelleFen.ReadWriteCreateDeleteEnum.Write) != 0);
			btnMoveDown.Enabled = !IsEmpty && ((m_iPermission & WelleFen.ReadWriteCreateDeleteEnum.Write) != 0);
			base.EnableDisableButtons ();
		}

		protected override void EnableDisableMenuItems() {
			ListViewItem item = SelectedItem;
			// Menu items are hidden rather than disabled, and they need a selected item, not just
			// a non-empty list.
			mnuMoveUp.Visible = item != null && ((m_iPermission & WelleFen.ReadWriteCreateDeleteEnum.Write) != 0);
			mnuMoveDown.Visible = item != null && ((m_iPermission & WelleFen.ReadWriteCreateDeleteEnum.Write) != 0);
			base.EnableDisableMenuItems ();
		}

		public bool Changed = false;
		protected override void AddObject() {
			bool fSaved;
			using (frmInOutStatus frm = new frmInOutStatus() ) {
				frm.ShowDialogForInsert(this, m_oGlobal);
				fSaved = frm.Saved;
			}
			// Only a saved dialog marks the list changed and reloads it from the database.
			if( fSaved ) {
				Changed = true;
				Requery();
			}
		}

		protected override void EditObject() {
			bool fSaved;
			using (frmInOutStatus frm = new frmInOutStatus() ) {
				frm.ShowDialogForUpdate(this, m_oGlobal, SelectedInt);
				fSaved = frm.Saved;
			}
			if( fSaved ) {
				Changed = true;
				Requery();
			}
		}

		protected override void DeleteObject() {
			if (StandardMsgs.ConfirmDelete(this)) {
				using (SqlConnection cn = m_oGlobal.OpenConnection()) {
					// The using block disposes the connection. If Delete throws, the local removal
					// and the Changed flag are skipped.
					InOutStatuses.Delete(cn, SelectedInt);
				}
				// The item is removed locally instead of reloading the list.
				RemoveSelectedItemAndSelectNextItem();
				EnableDisableButtons ();
				Changed = true;
			}
		}

		#region Dispose

		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		Container components = null;

		private void InitializeComponent()
		{
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.btnMoveDown = new System.Windows.Forms.Button();
			this.btnMoveUp = new System.Windows.Forms.Button();
			this.mnuMoveDown = new System.Windows.Forms.MenuItem();
			this.mnuMoveUp = new System.Windows.Forms.MenuItem();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// lvItems
			// 
			this.lvItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					  this.columnHeader1,
																					  this.columnHeader2,
																					  this.columnHeader3});
			// 
			// mnuItems
			// 
			this.mnuItems.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.mnuMoveDown,
																					 this.mnuMoveUp});
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Status";
			this.columnHeader1.Width = 144;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "In/Out";
			this.columnHeader2.Width = 56;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Color Code";
			this.columnHeader3.Width = 104;
			// 
			// btnMoveDown
			// 
			this.btnMoveDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnMoveDown.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnMoveDown.Location = new System.Drawing.Point(352, 128);
			this.btnMoveDown.Name = "btnMoveDown";
			this.btnMoveDown.Size = new System.Drawing.Size(96, 23);
			this.btnMoveDown.TabIndex = 5;
			this.btnMoveDown.Text = "Move &Down";
			this.btnMoveDown.Click += new System.EventHandler(this.btnMoveDown_Click);
			// 
			// btnMoveUp
			// 
			this.btnMoveUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnMoveUp.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnMoveUp.Location = new System.Drawing.Point(352, 96);
			this.btnMoveUp.Name = "btnMoveUp";
			this.btnMoveUp.Size = new System.Drawing.Size(96, 23);
			this.btnMoveUp.TabIndex = 4;
			this.btnMoveUp.Text = "Move &Up";
			this.btnMoveUp.Click += new System.EventHandler(this.btnMoveUp_Click);
			// 
			// mnuMoveDown
			// 
			this.mnuMoveDown.Index = 3;
			this.mnuMoveDown.Text = "Move Up&...";
			this.mnuMoveDown.Click += new System.EventHandler(this.btnMoveUp_Click);
			// 
			// mnuMoveUp
			// 
			this.mnuMoveUp.Index = 4;
			this.mnuMoveUp.Text = "Move &Down...";
			this.mnuMoveUp.Click += new System.EventHandler(this.btnMoveDown_Click);
			// 
			// ctlInOutStatuses
			// 
			this.Controls.Add(this.btnMoveUp);
			this.Controls.Add(this.btnDelete);
			this.Controls.Add(this.btnEdit);
			this.Controls.Add(this.btnAdd);
			this.Controls.Add(this.lvItems);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.btnMoveDown);
			this.Name = "ctlInOutStatuses";
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion Dispose

		private void btnMoveUp_Click(object sender, System.EventArgs e) {
			SqlConnection cn = m_oGlobal.OpenConnection();
			try {
				InOutStatuses.MoveUp( cn, SelectedInt );
			}
			finally {
				cn.Close();
			}
			{
				// The target index is taken before Requery, because Requery rebuilds the list and
				// loses the selection. It is clamped at 0, so the first item stays selected.
				int i = SelectedIndex - 1;
				if (i < 0) i = 0;
				Requery();
				Changed = true;
				// The count check guards against the reload returning no rows.
				if (lvItems.Items.Count > 0) lvItems.Items[i].Selected = true;
			}
		}
		private void btnMoveDown_Click(object sender, System.EventArgs e) {
			SqlConnection cn = m_oGlobal.OpenConnection();
			try {
				InOutStatuses.MoveDown( cn, SelectedInt );
			}
			finally {
				cn.Close();
			}
			{
				// Clamped to the last index so the bottom item stays selected after the reload.
				int i = SelectedIndex + 1;
				// For example, with five items and index 4 selected, i becomes 5 and is clamped to
				// 4.
				if (i >= lvItems.Items.Count) i = lvItems.Items.Count - 1;
				Requery();
				Changed = true;
				if (i < lvItems.Items.Count) lvItems.Items[i].Selected = true;
			}
		}
	}
}
