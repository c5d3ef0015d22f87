/*
 * Shows the leave limits of one plan in a list and lets the user edit a limit or remove it, by
 * button, context menu or double-click. Init must supply the connection before the first Requery,
 * and Requery(planID) sets the plan that every later load, edit and removal uses. Each database
 * call opens the shared connection and closes it in a finally block, so the connection must be
 * closed whenever one of these methods starts. After a changed edit or a removal the list is
 * reloaded, with the selection kept at the same row position.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PrisaTia;
using WelleFen;
using TorreRix;
using System.Data.SqlClient;
using WellaRia;


namespace PrivaFen {

    public class ctlLeaveLimits : UserControl {
        private Label label1;
        private ListView listView1;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private SqlConnection m_oConnection;
        private System.Windows.Forms.Button btnEdit;
        private System.Windows.Forms.Button btnRemoveLimit;
        private ContextMenu contextMenu1;
        private MenuItem menuItem1;
        private MenuItem menuItem2;
		private System.ComponentModel.Container components = null;
        /// <summary>
        /// Plan whose limits are listed; set only by Requery(int) and passed both to the edit
        /// dialog and to Unlimit.
        /// </summary>
        private int m_iPlanID;

		public ctlLeaveLimits() {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
            // Popup fires just before the menu appears, so both items are hidden when no row is
            // selected at that moment.
            this.contextMenu1.Popup += new System.EventHandler(this.EnableDisableMenuItems);
        }

        public void Init ( SqlConnection connection ) {
            m_oConnection = connection;
        }

        public void Requery(int planID) {
            m_iPlanID = planID;
            Requery();
        }

        public void Requery() {
            m_oConnection.Open();
            LeaveLimitSelect[] oLimits;
            try {
                oLimits = LeaveLimits.List(m_oConnection, m_iPlanID);
            } finally {
                m_oConnection.Close();
            }

            // Remembers the selected row position, defaulting to the first row, so it can be
            // restored after the list is rebuilt.
            int iSelectedIndex = 0;
            if (listView1.SelectedIndices.Count > 0)
                iSelectedIndex = listView1.SelectedIndices[0];

            listView1.SuspendLayout();
            try {
                listView1.Items.Clear();
                ListViewItem item;
                foreach (LeaveLimitSelect oLimit in oLimits) {
                    item = listView1.Items.Add(oLimit.Type.ToString());
                    item.Tag = oLimit.TypeID;
                    item.SubItems.Add(oLimit.Description);
                    // The counter drops once per added row, so only the row at the old position is
                    // selected: an old index of 2 selects the third row, and if the new list is
                    // shorter than that, no row is selected.
                    if (iSelectedIndex == 0) {
                        item.Selected = true;
                    }
                    iSelectedIndex--;
                }
                EnableDisableMenuItems();
            } finally {
                listView1.ResumeLayout();
            }
        }
		protected override void Dispose( bool disposing ) {
			if( disposing && (components != null) ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		
		private void InitializeComponent() {
			label1 = new System.Windows.Forms.Label();
			listView1 = new System.Windows.Forms.ListView();
			columnHeader1 = new System.Windows.Forms.ColumnHeader();
			columnHeader2 = new System.Windows.Forms.ColumnHeader();
            contextMenu1 = new System.Windows.Forms.ContextMenu();
            menuItem1 = new System.Windows.Forms.MenuItem();
            menuItem2 = new System.Windows.Forms.MenuItem();
            this.btnEdit = new System.Windows.Forms.Button();
            this.btnRemoveLimit = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(488, 16);
			this.label1.TabIndex = 3;
			this.label1.Text = "Limits on Accumulated Unused Leave";
			// 
			// listView1
			// 
			this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						this.columnHeader1,
																						this.columnHeader2});
			this.listView1.ContextMenu = contextMenu1;
            this.listView1.FullRowSelect = true;
			this.listView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.listView1.HideSelection = false;
			this.listView1.Location = new System.Drawing.Point(0, 16);
			this.listView1.MultiSelect = false;
			this.listView1.Name = "listView1";
			this.listView1.Size = new System.Drawing.Size(488, 112);
			this.listView1.TabIndex = 2;
			this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.DoubleClick += new System.EventHandler(this.listView1_DoubleClick);
            this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Type of Leave";
			this.columnHeader1.Width = 180;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Limit";
			this.columnHeader2.Width = 280;
			// 
			// contextMenu1
			// 
			contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					menuItem1, menuItem2});
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.Text = "&Edit...";
            this.menuItem1.Click += new System.EventHandler(this.EditRow);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 1;
			this.menuItem2.Text = "&Remove Limit";
            this.menuItem2.Click += new System.EventHandler(this.RemoveLimitOnRow);
			// 
			// btnEdit
			// 
            this.btnEdit.Location = new System.Drawing.Point(496, 16);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(96, 24);
            this.btnEdit.TabIndex = 4;
			this.btnEdit.Text = "&Edit...";
            this.btnEdit.Click += new System.EventHandler(this.EditRow);
			// 
			// btnRemoveLimit
			// 
            this.btnRemoveLimit.Location = new System.Drawing.Point(496, 48);
            this.btnRemoveLimit.Name = "btnRemoveLimit";
            this.btnRemoveLimit.Size = new System.Drawing.Size(96, 24);
            this.btnRemoveLimit.TabIndex = 5;
			this.btnRemoveLimit.Text = "&Remove Limit";
            this.btnRemoveLimit.Click += new System.EventHandler(this.RemoveLimitOnRow);
			// 
			// ctlLeaveLimits
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.btnRemoveLimit,
                                                                          this.btnEdit,
                                                                          this.label1,
                                                                          this.listView1});
            this.Name = "ctlLeaveLimits";
            this.Size = new System.Drawing.Size(592, 128);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Shared by the Edit button and the Edit menu item; unlike the double-click handler, it
        /// shows a message when no row is selected.
        /// </summary>
        private void EditRow(object sender, EventArgs e) {
            if ( listView1.SelectedItems.Count == 0 ) {
                StandardMsgs.Inform(this, "Nothing is selected to edit. Select something and try again.", "Nothing Selected");
            } else {
                EditRow(SelectedTypeID);
            }
        }

        private void listView1_DoubleClick(object sender, EventArgs e) {
            if ( listView1.SelectedItems.Count > 0 ) {
                EditRow(SelectedTypeID);
            }
        }

        /// <summary>
        /// The list is reloaded only if the dialog reports a change, and the dialog is disposed
        /// either way.
        /// </summary>
        private void EditRow(int typeID) {
            frmLeaveLimit dlg = new frmLeaveLimit();
            dlg.ShowDialog(this, m_oConnection, m_iPlanID, typeID);
            if ( dlg.Changed ) {
                Requery();
            }
            dlg.Dispose();
        }

        public Boolean IsEmpty {
            get{return listView1.Items.Count == 0;}
        }

        /// <summary>
        /// Shared by the Remove Limit button and menu item, with the same no-selection message as
        /// editing.
        /// </summary>
        private void RemoveLimitOnRow(object sender, EventArgs e) {
            if ( listView1.SelectedItems.Count == 0 ) {
                StandardMsgs.Inform(this, "Nothing is selected. Select something and try again.", "Nothing Selected");
            } else {
                RemoveLimitOnRow(SelectedTypeID);
            }
        }

        /// <summary>
        /// Tag holds the type ID stored by Requery; every caller checks that a row is selected
        /// first, as SelectedItems[0] needs one.
        /// </summary>
        private int SelectedTypeID {
            get{return (int)(listView1.SelectedItems[0].Tag);}
        }
    
        /// <summary>
        /// After the limit is removed, the reload shows the new state and keeps the selection at
        /// the same row position.
        /// </summary>
        private void RemoveLimitOnRow(int typeID) {
            m_oConnection.Open();
            try {
                LeaveLimits.Unlimit(m_oConnection, m_iPlanID, typeID);
            } finally {
                m_oConnection.Close();
            }
            Requery();
        }

        /// <summary>
        /// Enables both buttons from whether the list has any rows, whereas the
        /// SelectedIndexChanged handler goes by whether a row is selected.
        /// </summary>
        protected virtual void EnableDisableButtons() {
            btnEdit.Enabled = !this.IsEmpty;
            btnRemoveLimit.Enabled = !this.IsEmpty;
        }

        private void EnableDisableMenuItems(object sender, EventArgs e) {
            EnableDisableMenuItems();
        }

        private void listView1_SelectedIndexChanged(object sender, EventArgs e) {
            if (listView1.SelectedItems.Count == 0) {
                btnEdit.Enabled = false;
                btnRemoveLimit.Enabled = false;
            } else {
                btnEdit.Enabled = true;
                btnRemoveLimit.Enabled = true;
            }
        }

        /// <summary>
        /// Hides the items rather than disabling them, so the menu shows no items when nothing is
        /// selected.
        /// </summary>
        protected virtual void EnableDisableMenuItems()
        {
            bool enabled = (listView1.SelectedItems.Count > 0);
            menuItem1.Visible = enabled;
            menuItem2.Visible = enabled;
        }
    }
}
