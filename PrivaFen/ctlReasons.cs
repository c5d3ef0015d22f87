/*
 * Edits a table of reasons in a grid and saves the changes to the database in a single
 * transaction. Init stores the connection string, and it must be called before Requery or Save.
 * Requery loads the rows through Reasons.List. The first edit or row deletion raises DirtyRaised
 * once. Save deletes, then updates, then inserts the rows based on their DataRow states, and
 * commits. AcceptChanges then writes the keys that the inserts returned into the new rows. The
 * Hashtable of new keys carries state from Save to AcceptChanges.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;

namespace PrivaFen
{
    public class ctlReasons : ctlAxGridX
    {
        /// <summary>
        /// Set to true on the first cell edit or row deletion, and cleared by Requery and
        /// AcceptChanges, so DirtyRaised fires only on the change from false to true.
        /// </summary>
        public bool Dirty = false;
        /// <summary>
        /// Set by Save(transaction) while it processes the row selections, and never reset in this
        /// class.
        /// </summary>
        public bool Changed = false;
        private string m_tConnectionString;
        /// <summary>
        /// Set when saving throws, and not cleared anywhere in this class.
        /// </summary>
        public bool EncounteredErrorDuringSave = false;
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Maps each key returned by an insert to its added DataRow. Save fills it and
        /// AcceptChanges empties it, so keys reach the rows only after the commit.
        /// </summary>
        private Hashtable m_oKeysForNewlySavedRows = new Hashtable();
        public event EventHandler DirtyRaised;

        public ctlReasons()
        {
            //This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // Added first so that it is column 0, which Save reads as the database key. Unlike the
            // two columns below, it gets no column style.
            Columns.Add("ReasonID", typeof(int));

            
            // One delegate instance is shared by both column styles so that any cell edit leads to
            // the same dirty check.
            EventHandler fnMaybeRaiseDirty = new EventHandler(MaybeRaiseDirty);
            PrisaTia.DataGridTextBoxColumnStyle cs1 = new PrisaTia.DataGridTextBoxColumnStyle("Reason");
            cs1.Width = 224;
            // The reason text becomes column 1, with a default of "". The bool column below
            // becomes column 2, with a default of false. GetObjectFromColumnValues casts by these
            // indexes.
            AddColumnAndStyle(cs1, typeof(string), false, "");
            cs1.BeganEdit += fnMaybeRaiseDirty;
            DataGridCheckBoxColumnStyle cs = new DataGridCheckBoxColumnStyle("FMLA");
            AddColumnAndStyle(cs, typeof(bool), false, false);
            cs.BeganEdit += fnMaybeRaiseDirty;
            // Deleting a row marks the grid dirty even when no cell was edited.
            Table.RowDeleted += new DataRowChangeEventHandler(MaybeRaiseDirty);
        }

        private void MaybeRaiseDirty(object sender, DataRowChangeEventArgs e)
        {
            MaybeRaiseDirty();
        }

        private void MaybeRaiseDirty(object sender, EventArgs e)
        {
            MaybeRaiseDirty();
        }

        /// <summary>
        /// The event fires before Dirty is set, so handlers still see Dirty as false while they
        /// run.
        /// </summary>
        private void MaybeRaiseDirty()
        {
            if (!Dirty)
            {
                if (DirtyRaised != null)
                {
                    DirtyRaised(this, new EventArgs());
                }
                Dirty = true;
            }
        }

        public void Init(string connectionString)
        {
            m_tConnectionString = connectionString;
        }

        /// <summary>
        /// Requeries the items managed by this control.
        /// </summary>
        public void Requery()
        {
            using (SqlConnection conn = Data.OpenConnection(m_tConnectionString))
            {
                Requery(conn);
            }
        }

        /// <summary>
        /// Requeries the items managed by this control using an existing, open
        /// connection to the database.
        /// </summary>
        /// <param name="openConnection"></param>
        public void Requery(SqlConnection openConnection)
        {
            // Reads the list before the grid is unbound, so a failing query leaves the current
            // binding in place.
            ReasonX[] list = Reasons.List(openConnection);
            Unbind();

            foreach (ReasonX item in list)
            {
                Table.Rows.Add(GetColumnValuesFromObject(item));
            }
            Bind();
            // Freshly loaded rows count as the clean starting point.
            Dirty = false;
        }

        private object[] GetColumnValuesFromObject(ReasonX item)
        {
            // The order must match the columns: ReasonID, reason text, FMLA.
            object[] result = new object[3];
            result[0] = item.ReasonID;
            result[1] = item.Text;
            result[2] = item.FMLA;
            return result;
        }

        /// <summary>
        /// ReasonID is not copied. Update takes the key as a separate argument, and Insert returns
        /// a new key.
        /// </summary>
        private Reason GetObjectFromColumnValues(DataRow row)
        {
            Reason item = new Reason();
            item.Text = (string)row[1];
            item.FMLA = (bool)row[2];
            return item;
        }

        public void Save()
        {
            using (SqlConnection conn = Data.OpenConnection(m_tConnectionString))
            {
                // If anything in the try block throws, the transaction is rolled back. Any error
                // from the rollback is swallowed, so the original exception is rethrown.
                // AcceptChanges runs only after a successful commit, so on failure the row states
                // stay as they were and a later Save tries them again.
                SqlTransaction transaction = conn.BeginTransaction();
                try
                {
                    Save(transaction);
                    transaction.Commit();
                }
                catch
                {
                    this.EncounteredErrorDuringSave = true;
                    try
                    {
                        transaction.Rollback();
                    }
                    catch
                    {
                    }
                    throw;
                }
            }
            AcceptChanges();
        }

        private void Save(SqlTransaction transaction)
        {
            // Ends any edit still in progress so that its values are part of the row states
            // selected below.
            EndCurrentEdit();

            DataRow[] rows = Table.Select(null, null, DataViewRowState.Deleted);
            int key;

            if (rows != null)
            {
                Changed = true;
                foreach (DataRow row in rows)
                {
                    // The current values of a deleted row cannot be read, so the key comes from
                    // the Original version.
                    key = (int)row[0, DataRowVersion.Original];
                    Reasons.Delete(transaction, key);
                }
            }

            // Added rows are not in the ModifiedCurrent state, so they are inserted below instead
            // of updated here.
            rows = Table.Select(null, null, DataViewRowState.ModifiedCurrent);
            Reason item;
            if (rows != null)
            {
                Changed = true;
                foreach (DataRow row in rows)
                {
                    item = GetObjectFromColumnValues(row);
                    item.Update(transaction, (int)row[0]);
                }
            }
            // Cleared first so that keys from an earlier save that rolled back do not carry over.
            m_oKeysForNewlySavedRows.Clear();
            rows = Table.Select(null, null, DataViewRowState.Added);
            Reason newItem;
            int newKey;
            if (rows != null)
            {
                Changed = true;
                foreach (DataRow row in rows)
                {
                    newItem = GetObjectFromColumnValues(row);
                    newKey = newItem.Insert(transaction);
                    m_oKeysForNewlySavedRows.Add(newKey, row);
                }
            }

        }

        /// <summary>
        /// Hides the base method. For example, if an insert returned 57, that row's column 0
        /// becomes 57 before base.AcceptChanges marks every row Unchanged.
        /// </summary>
        public new void AcceptChanges()
        {
            DataRow row;
            foreach (int key in m_oKeysForNewlySavedRows.Keys)
            {
                row = (DataRow)m_oKeysForNewlySavedRows[key];
                row[0] = key;
            }
            Dirty = false;
            m_oKeysForNewlySavedRows.Clear();
            base.AcceptChanges();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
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
            this.pnlHost.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlHost
            // 
            this.pnlHost.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlHost.Size = new System.Drawing.Size(344, 296);
            // 
            // ctlReasons
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.btnDelete,
                                                                          this.btnAdd,
                                                                          this.pnlHost});
            this.Name = "ctlReasons";
            this.pnlHost.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
