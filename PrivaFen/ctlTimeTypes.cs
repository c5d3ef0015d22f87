/*
 * Lists time types with their attributes and lets the user add, edit, delete and reorder them.
 * After a database change, each action broadcasts a requery through the shared TimeTypeSync. This
 * control also subscribes to it, so its own changes come back through MySyncRequery. A Delete
 * message removes the matching list row, and any other message reloads the whole list. Init must
 * run before Requery, and Dispose unsubscribes.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using WellaRia;
using WelleFen;
using PrisaTia;
using QuaroTo;

namespace PrivaFen
{
    public class ctlTimeTypes : ctlAxDetail
    {
        public Global m_oGlobal;
        /// <summary>
        /// In this class it is only written by Init, which resets it to false.
        /// </summary>
        public bool Changed = false;
        private System.Windows.Forms.ColumnHeader colType;
        private System.Windows.Forms.Button btnMoveUp;
        private System.Windows.Forms.Button btnMoveDn;
        private System.Windows.Forms.MenuItem mnuUp;
        private System.Windows.Forms.MenuItem mnuDown;
        private System.Windows.Forms.ColumnHeader colAbbreviation;
        private System.Windows.Forms.ColumnHeader colAttributes;
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Kept so that Dispose can unsubscribe the same delegate instance that Init subscribed.
        /// </summary>
        private RequerySyncDelegate m_fnRequery;

        public ctlTimeTypes()
        {
            InitializeComponent();
        }

        public void Init(Global global)
        {
            Debug.AssertIfNull(global, "global");
            m_oGlobal = global;
            m_fnRequery = new RequerySyncDelegate(MySyncRequery);
            m_oGlobal.Syncs.TimeTypeSync.Subscribe(true, m_fnRequery);
            Changed = false;
        }
        /// <summary>
        /// A Delete message removes the row only if this list holds that key. Every other reason
        /// reloads everything from the database.
        /// </summary>
        private void MySyncRequery(object source, RequeryReasonEnum reason, IListItem item)
        {
            switch (reason)
            {
                case RequeryReasonEnum.Delete:
                    if (m_oItemsHashedByID.Contains(item.Key))
                    {
                        lvItems.Items.Remove((ListViewItem)m_oItemsHashedByID[item.Key]);
                    }
                    break; 
                default:
                    Requery();
                    break;
            }
        }

        public override void Requery()
        {
            TimeTypeSelect[] items;
            // The connection is closed before the list is built. Only the fetched array is used
            // after that.
            using (SqlConnection conn = m_oGlobal.OpenConnection())
            {
                items = TimeTypes.List(conn);
            }
            // Tells the base class how many items to expect. The finally block makes sure
            // EndRefreshingList runs even when the loop is cancelled or throws.
            BeginRefreshingList(items.Length);
            try
            {
                ArrayList data;
                string attributes;
                foreach (TimeTypeSelect item in items)
                {
                    // On cancel, the remaining items are not added.
                    if (this.Canceled)
                    {
                        break;
                    }
                    data = new ArrayList(20);
                    data.Add(item.Type);
                    data.Add(item.Abbreviation);
                    // Joins the set flags with commas. For example, Regular and Holiday give
                    // "Regular,Holiday", and no flags give "".
                    attributes = "";
                    if (item.Regular)
                    {
                        attributes += (attributes == "" ? "" : ",") + "Regular";
                    }
                    if (item.OT)
                    {
                        attributes += (attributes == "" ? "" : ",") + "OT";
                    }
                    if (item.OTEligible)
                    {
                        attributes += (attributes == "" ? "" : ",") + "OT Eligible";
                    }
                    if (item.OTDisable)
                    {
                        attributes += (attributes == "" ? "" : ",") + "OT Disabled";
                    }
                    if (item.Holiday)
                    {
                        attributes += (attributes == "" ? "" : ",") + "Holiday";
                    }
                    if (item.DisableNonExemptLeaveCredit)
                    {
                        attributes += (attributes == "" ? "" : ",") + "Disable Non-Exempt Leave Credit";
                    }

                    data.Add(attributes);
                    data.Add(item.OT ? "Yes" : "");

                    // TypeID is the key that SelectedInt later uses to find the object again.
                    AddItem(item, data, item.TypeID);
                }
            }
            finally
            {
                EndRefreshingList();
            }
        }

        protected override void AddObject()
        {
            frmTimeType.ShowDialogForInsert(this, m_oGlobal);
        }

        protected override void EditObject()
        {
            // The edit dialog is disposed once it closes.
            using (frmTimeType frm = new frmTimeType())
            {
                frm.ShowDialogForUpdate(this, m_oGlobal, SelectedInt);
            }
        }

        protected override void DeleteObject()
        {
            TimeTypeX item = SelectedType;
            if (item == null)
            {
                return;
            }
            // Deletes only after the user confirms. The Delete broadcast then removes the row here
            // and in any other subscriber.
            if (StandardMsgs.ConfirmDelete(this))
            {
                using (SqlConnection conn = m_oGlobal.OpenConnection())
                {
                    TimeTypes.Delete(conn, item.TypeID);
                }
                m_oGlobal.Syncs.TimeTypeSync.Requery(this, RequeryReasonEnum.Delete, item);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), ReadOnly(true)]
        public TimeTypeX SelectedType
        {
            get
            {
                if (SelectedItem == null)
                {
                    return null;
                }
                else
                {
                    // Looks up the object stored by AddItem under the selected TypeID.
                    return (TimeTypeX)m_oObjectsHashedByID[SelectedInt];
                }
            }
        }

        private void btnMoveUp_Click(object sender, System.EventArgs e)
        {
            TimeTypeX item = SelectedType;
            if (item == null)
            {
                return;
            }
            using (SqlConnection conn = m_oGlobal.OpenConnection())
            {
                TimeTypes.MoveUp(conn, item.TypeID);

                // Moves the selection to where the item now sits. The index is clamped at the top,
                // so row 0 stays at 0.
                int index = this.SelectedIndex - 1;
                if (index < 0)
                {
                    index = 0;
                }
                lvItems.Items[index].Selected = true;
            }
            // A Move message takes the default branch, so every subscriber, including this
            // control, reloads its list.
            m_oGlobal.Syncs.TimeTypeSync.Requery(this, RequeryReasonEnum.Move, item);
        }

        private void btnMoveDown_Click(object sender, System.EventArgs e)
        {
            TimeTypeX item = SelectedType;
            if (item == null)
            {
                return;
            }
            using (SqlConnection conn = m_oGlobal.OpenConnection())
            {
                TimeTypes.MoveDown(conn, item.TypeID);

                int index = this.SelectedIndex + 1;
                // Clamped at the bottom. In a list of 5, row 4 stays at 4.
                if (index >= lvItems.Items.Count)
                {
                    index = lvItems.Items.Count - 1;
                }
                lvItems.Items[index].Selected = true;
            }
            m_oGlobal.Syncs.TimeTypeSync.Requery(this, RequeryReasonEnum.Move, item);
        }

        protected override void EnableDisableButtons()
        {
            base.EnableDisableButtons();
            // Based only on whether the list is empty. The click handlers return early when
            // nothing is selected.
            btnMoveUp.Enabled = !IsEmpty;
            btnMoveDn.Enabled = !IsEmpty;
        }

        protected override void EnableDisableMenuItems()
        {
            base.EnableDisableMenuItems();
            ListViewItem item = SelectedItem;
            // The move entries show only while a row is selected.
            this.mnuUp.Visible = item != null;
            this.mnuDown.Visible = item != null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unsubscribes only if Init ran, since both fields are set there.
                if (m_oGlobal != null && m_fnRequery != null)
                {
                    m_oGlobal.Syncs.TimeTypeSync.Unsubscribe(m_fnRequery);
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.colType = new System.Windows.Forms.ColumnHeader();
            this.btnMoveUp = new System.Windows.Forms.Button();
            this.btnMoveDn = new System.Windows.Forms.Button();
            this.mnuUp = new System.Windows.Forms.MenuItem();
            this.mnuDown = new System.Windows.Forms.MenuItem();
            this.colAbbreviation = new System.Windows.Forms.ColumnHeader();
            this.colAttributes = new System.Windows.Forms.ColumnHeader();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(544, 128);
            this.btnDelete.TabIndex = 10;
            // 
            // _btnEdit
            // 
            this.btnEdit.Location = new System.Drawing.Point(544, 32);
            this.btnEdit.TabIndex = 6;
            // 
            // _btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(544, 0);
            // 
            // mnuItems
            // 
            this.mnuItems.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuUp,
            this.mnuDown});
            this.mnuDelete.Index = 4;
            // 
            // _lvItems
            // 
            this.lvItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colType,
            this.colAbbreviation,
            this.colAttributes});
            this.lvItems.Size = new System.Drawing.Size(536, 296);
            // 
            // panel1
            // 
            this.panel1.Size = new System.Drawing.Size(536, 296);
            // 
            // colType
            // 
            this.colType.Text = "Type of Time";
            this.colType.Width = 240;
            // 
            // btnMoveUp
            // 
            this.btnMoveUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnMoveUp.Enabled = false;
            this.btnMoveUp.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnMoveUp.Location = new System.Drawing.Point(544, 64);
            this.btnMoveUp.Name = "btnMoveUp";
            this.btnMoveUp.Size = new System.Drawing.Size(96, 24);
            this.btnMoveUp.TabIndex = 7;
            this.btnMoveUp.Text = "Move &Up";
            this.btnMoveUp.Click += new System.EventHandler(this.btnMoveUp_Click);
            // 
            // btnMoveDn
            // 
            this.btnMoveDn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnMoveDn.Enabled = false;
            this.btnMoveDn.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnMoveDn.Location = new System.Drawing.Point(544, 96);
            this.btnMoveDn.Name = "btnMoveDn";
            this.btnMoveDn.Size = new System.Drawing.Size(96, 24);
            this.btnMoveDn.TabIndex = 8;
            this.btnMoveDn.Text = "Move &Down";
            this.btnMoveDn.Click += new System.EventHandler(this.btnMoveDown_Click);
            // 
            // mnuUp
            // 
            this.mnuUp.Index = 2;
            this.mnuUp.Text = "Move &Up";
            this.mnuUp.Click += new System.EventHandler(this.btnMoveUp_Click);
            // 
            // mnuDown
            // 
            this.mnuDown.Index = 3;
            this.mnuDown.Text = "Move &Down";
            this.mnuDown.Click += new System.EventHandler(this.btnMoveDown_Click);
            // 
            // colAbbreviation
            // 
            this.colAbbreviation.Text = "Abbreviation";
            this.colAbbreviation.Width = 90;
            // 
            // colAttributes
            // 
            this.colAttributes.Text = "Attributes";
            this.colAttributes.Width = 240;
            // 
            // ctlTimeTypes
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.btnMoveDn,
            this.btnMoveUp,
            this.btnDelete,
            this.btnEdit,
            this.btnAdd,
            this.lvItems,
            this.panel1});
            this.Name = "ctlTimeTypes";
            this.Size = new System.Drawing.Size(640, 296);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
