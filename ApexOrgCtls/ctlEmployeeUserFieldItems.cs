/*
 * A grid control that lists the user-field items of one employee, lets the user add, change or
 * delete them, and writes those changes back inside one transaction. Init must run first to supply
 * the Global that opens connections. Requery then loads the combo choices and the rows for an
 * employee, and remembers that employee's ID for later inserts. Edits, combo edits and deletions
 * set a one-shot Dirty flag that raises DirtyRaised once, until Requery or AcceptChanges clears
 * it. Save deletes, then updates, then inserts; on failure it rolls back, sets
 * EncounteredErrorDuringSave and rethrows.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using WellaRia;
using WelleFen;
using PrisaTia;
using QuaroTo;

namespace ApexOrgCtls
{
    /// <summary>
    /// Summary description for ctlEmployeeUserFieldItem.
    /// </summary>
    public class ctlEmployeeUserFieldItems : ctlAxGridX
    {        
        #region Members
        public bool Changed = false;
        /// <summary>
        /// Set by the parameterless Save when anything in it throws, and reset by Requery.
        /// </summary>
        public bool EncounteredErrorDuringSave = false;
        private DataGridComboColumnStyle m_oUserFieldItemIDColumnStyle;

        /// <summary>
        /// Guards DirtyRaised so it fires only on the change from clean to dirty; Requery and
        /// AcceptChanges set it back to false.
        /// </summary>
        public bool Dirty = false;

        public event EventHandler DirtyRaised;
        private Global m_oGlobal;

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Holds the employee last passed to Requery; Save's inserts attach new rows to this ID, so
        /// Requery must come before Save.
        /// </summary>
        private NullableInt m_oEmployeeID;
        #endregion

        #region Properties
        public NullableInt EmployeeID { get { return m_oEmployeeID; } }
        #endregion

        public ctlEmployeeUserFieldItems()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            // Created here so EmployeeID is not null before the first Requery.
            m_oEmployeeID = new NullableInt();
            // Table Styles - none

            AlternatingBackColor = Color.BlanchedAlmond;

            // Columns
            Columns.Add("EItemID", typeof(int));
            // Column 0 holds the row's database key (EItemID) and column 1 the chosen item ID; the
            // row-mapping helpers and Save all read and write by these indexes.
            m_oUserFieldItemIDColumnStyle = new DataGridComboColumnStyle("Item");
            m_oUserFieldItemIDColumnStyle.NullText = "<Not Specified>";
            AddColumnAndStyle(m_oUserFieldItemIDColumnStyle, typeof(int), true);
            m_oUserFieldItemIDColumnStyle.BeganEdit +=new System.EventHandler(MaybeRaiseDirty);

            // Removing a row marks the control dirty just as an edit does.
            Table.RowDeleted +=new DataRowChangeEventHandler(MaybeRaiseDirty);
        }
        /// <summary>
        /// Runs on RowChanging: an added or changed row whose proposed item is DBNull is refused by
        /// throwing, which cancels that change; any other change marks the control dirty.
        /// </summary>
        private void ValidateRow(Object sender, DataRowChangeEventArgs e)
        {
            if (e.Action == DataRowAction.Add || e.Action == DataRowAction.Change)
            {
                if (DBNull.Value.Equals(e.Row[1, DataRowVersion.Proposed]))
                {
                    throw new FriendlyException("You must select an UserFieldItem.");
                }
            }
            MaybeRaiseDirty();
        }
        private void MaybeRaiseDirty(Object sender, DataRowChangeEventArgs e)
        {
            MaybeRaiseDirty();
        }
        private void MaybeRaiseDirty(Object sender, EventArgs e)
        {
            MaybeRaiseDirty();
        }

        /// <summary>
        /// The event is raised before the flag is set, so handlers still see Dirty as false.
        /// </summary>
        private void MaybeRaiseDirty()
        {
            if (!Dirty)
            {
                if (DirtyRaised != null) { DirtyRaised(this, new EventArgs()); }
                Dirty = true;
            }
        }

        #region Init
        /// <summary>
        /// Requery and Save both open connections through this Global, so they fail until Init has
        /// been called.
        /// </summary>
        public void Init(Global global)
        {
            m_oGlobal = global;
        }
        #endregion

        #region RequeryCombo
        private void RequeryCombo()
        {
            using (SqlConnection openConnection = m_oGlobal.OpenConnection())
            {
                RequeryCombo(openConnection);
            }
        }
        private void RequeryCombo(SqlConnection openConnection)
        {
            // populate the combo
            IListItem[] items = UserFieldItems.List(openConnection,
                                                           UserFieldEnum.Company);
            // Assumes the first column style is the item combo; its list is rebuilt with a
            // placeholder entry first, followed by every listed item.
            DataGridComboColumnStyle tableStyle = (DataGridComboColumnStyle)ColumnStyles[0];
            tableStyle.Clear();
            tableStyle.AddItem("<Unspecified>");
            foreach (IListItem item in items)
            {
                tableStyle.AddItem(item);
            }
        }
        #endregion

        #region Requery
        /// <summary>
        /// Requery
        /// </summary>
        /// <param name="EmployeeID"></param>
        public void Requery(int EmployeeID)
        {
            using (SqlConnection openConnection = m_oGlobal.OpenConnection())
            {
                Requery(openConnection, EmployeeID);
            }
        }
        /// <summary>
        /// Rows are loaded only when the permission includes Read; otherwise the table is left as
        /// it is, but the employee ID and the flags are still reset.
        /// </summary>
        public void Requery(SqlConnection openConnection, int EmployeeID)
        {
            
            if ((m_iPermission & ReadWriteCreateDeleteEnum.Read) != 0)
            {
                RequeryCombo(openConnection);
                // read the employee user fields
                EmployeeUserFieldItemSelect[] items = EmployeeUserFieldItems.List(openConnection, EmployeeID);

                // populate the data in the table
                Table.RowChanging -=new DataRowChangeEventHandler(ValidateRow);
                this.Unbind();
                foreach (EmployeeUserFieldItemSelect item in items)
                {
                    Table.Rows.Add(GetColumnValuesFromObject(item));
                }
                Bind();
                Table.RowChanging +=new DataRowChangeEventHandler(ValidateRow);
            }
            EncounteredErrorDuringSave=false;
            m_oEmployeeID.ID = EmployeeID;
            Dirty = false;
        }

        /// <summary>
        /// Builds a row in column order; an item with EItemID 7 and ItemID 3 becomes {7, 3}.
        /// </summary>
        private object[] GetColumnValuesFromObject(EmployeeUserFieldItemX item)
        {
            object[] columnValues = new object[2];
            columnValues[0] = item.EItemID;
            columnValues[1] = item.ItemID;
            return columnValues;
        }

        /// <summary>
        /// Copies only the item ID; the row's key is passed separately to Update or Insert.
        /// </summary>
        private EmployeeUserFieldItem GetObjectFromColumnValues(DataRow row)
        {
            EmployeeUserFieldItem item;
            item = new EmployeeUserFieldItem();
            item.ItemID = (int)row[1];
            return item;
        }
        #endregion

        #region Save
        /// <summary>
        /// Returns true or throws; AcceptChanges runs only after a commit, so a failed save leaves
        /// the pending row changes in place for another try.
        /// </summary>
        public bool Save()
        {
            try
            {
                using (SqlConnection conn = m_oGlobal.OpenConnection())
                {
                    SqlTransaction trans = conn.BeginTransaction();
                    try
                    {
                        Save(trans);
                        trans.Commit();
                    }
                    catch
                    {
                        // A failure during rollback is ignored so the original exception is the
                        // one rethrown.
                        try { trans.Rollback(); }
                        catch { }
                        throw;
                    }
                }
            }
            catch
            {
                EncounteredErrorDuringSave = true;
                throw;
            }
            AcceptChanges();
            return true;
        }
        /// <summary>
        /// The caller owns the transaction and must call AcceptChanges after committing, because
        /// this overload does not.
        /// </summary>
        public void Save(SqlTransaction transaction)
        {
            // Pushes any edit still open in the grid into the table so that it is saved too.
            EndCurrentEdit();

            //Save the Deleting Rows
            DataRow[] rows = 			
                Table.Select("", "",
                    DataViewRowState.Deleted);
            if (rows != null)
            {
                foreach (DataRow row in rows)
                {
                    // A deleted row has only its Original version, so the key is read from that
                    // version.
                    int id = (int)row[0, DataRowVersion.Original];
                    EmployeeUserFieldItems.Delete(transaction,id);
                }
            }

            // save updated rows
            rows = Table.Select("", "",
                    DataViewRowState.ModifiedCurrent);
            if (rows != null)
            {
                EmployeeUserFieldItem item;
                foreach (DataRow row in rows)
                {
                    item = GetObjectFromColumnValues(row);
                    item.Update(transaction, (int)row[0]);
                }
            }

            // save added rows
            rows = Table.Select("", "", DataViewRowState.Added);
            if (rows != null)
            {
                EmployeeUserFieldItem item;
                foreach (DataRow row in rows)
                {
                    item = GetObjectFromColumnValues(row);
                    int NewID = item.Insert(transaction, m_oEmployeeID.ID);
                    // The key returned by Insert is written back, so after AcceptChanges the row
                    // can be updated or deleted by that key.
                    row[0] = NewID;
                }
            }
        }
        /// <summary>
        /// Resets the table's row states through the base class and clears Dirty, so the next edit
        /// raises DirtyRaised again.
        /// </summary>
        public void AcceptChanges()
        {
            base.AcceptChanges();
            Dirty = false;
        }

        #endregion

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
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
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
            this.pnlHost.SuspendLayout();
            this.pnlReadOnly.SuspendLayout();
            this.pnlGridROContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataGrid1
            // 
            this.dataGrid1.AccessibleName = "DataGrid";
            this.dataGrid1.AccessibleRole = System.Windows.Forms.AccessibleRole.Table;
            this.dataGrid1.Size = new System.Drawing.Size(344, 280);
            // 
            // lblTitle
            // 
            this.lblTitle.Size = new System.Drawing.Size(344, 16);
            // 
            // pnlHost
            // 
            this.pnlHost.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // pnlReadOnly
            // 
            this.pnlReadOnly.Size = new System.Drawing.Size(344, 280);
            // 
            // pnlGridROContainer
            // 
            this.pnlGridROContainer.Size = new System.Drawing.Size(344, 280);
            // 
            // ctlEmployeeUserFieldItems
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.btnDelete,
                                                                          this.btnAdd,
                                                                          this.pnlHost});
            this.Name = "ctlEmployeeUserFieldItem";
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
            this.pnlHost.ResumeLayout(false);
            this.pnlReadOnly.ResumeLayout(false);
            this.pnlGridROContainer.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
