/*
 * Edits the list of coverages for one benefit, each with a name and employee and employer premiums
 * shown in a given currency. Init builds the columns at run time and hooks row deletion and cell
 * edits to the dirty flag. Requery(int) fetches the benefit's coverages and marks the grid clean.
 * Saving is split in two steps. Save(SqlTransaction, int) writes deletions, updates and inserts
 * within a transaction the caller owns and records the new keys of inserted rows. AcceptChanges,
 * called after commit, writes those keys into the rows and marks the grid clean.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;

using PrisaTia;
using WelleFen;
using WellaRia;

namespace CalviNo
{
    /// <summary>
    /// Summary description for ctlCoverage.
    /// </summary>
    public class ctlCoverage : ctlAxGridX
    {
        public event System.EventHandler DirtyRaised;
        public bool Chnaged;
        public bool Dirty;
        public bool EncounteredErrorDuringSave;
        /// <summary>
        /// Null until Requery(int) loads a benefit; after that it holds that benefit's ID.
        /// </summary>
        public NullableID BenefitID
        {
            get
            {
                return m_oBenefitID;
            }
        }

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Maps each key returned by an insert to its grid row between Save and AcceptChanges.
        /// </summary>
        private Hashtable m_oKeysForNewlySavedRows = new Hashtable();
        private NullableID m_oBenefitID = new NullableID();
        private SqlConnection m_oConnection;

        public ctlCoverage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Column headers embed the currency, so a currency of EUR gives the header Employee
        /// Premium (EUR).
        /// </summary>
        public void Init(SqlConnection closedConnection, string currency)
        {
            m_oConnection = closedConnection;

            AlternatingBackColor = System.Drawing.Color.LavenderBlush;
            EventHandler handler = new EventHandler(MaybeRaiseDirty);
            // Remove the row-deleted handler before clearing and rebuilding the datagrid styles.
            Table.RowDeleted -= new DataRowChangeEventHandler(this.MaybeRaiseDirty);
            // Removing the subscription before Clear and adding it back at the end keeps repeated
            // Init calls from adding a second RowDeleted handler.
            base.Clear();

            // Create a text box style on a column of our own naming, initialized
            // to the empty string, wired in to our dirty indicator.
            Columns.Add("CoverageID", System.Type.GetType("System.Int32"));

            DataGridTextBoxColumnStyle oCoverageNameStyle = new DataGridTextBoxColumnStyle("Coverage");
            AddColumnAndStyle(oCoverageNameStyle, System.Type.GetType("System.String"), false, "");
            oCoverageNameStyle.BeganEdit += handler;

            DataGridNUDColumnStyle oEmployeePremiumStyle = new DataGridNUDColumnStyle("Employee Premium (" + currency + ")");
            // Premiums are edited to two decimal places and start at 0 on new rows.
            oEmployeePremiumStyle.DecimalPlaces = 2;
            AddColumnAndStyle(oEmployeePremiumStyle, System.Type.GetType("System.Decimal"), false, 0);
            oEmployeePremiumStyle.BeganEdit += handler;

            DataGridNUDColumnStyle oEmployerPremiumStyle = new DataGridNUDColumnStyle("Employer Premium (" + currency + ")");
            oEmployerPremiumStyle.DecimalPlaces = 2;
            AddColumnAndStyle(oEmployerPremiumStyle, System.Type.GetType("System.Decimal"), false, 0);
            oEmployerPremiumStyle.BeganEdit += handler;

            Table.RowDeleted += new DataRowChangeEventHandler(this.MaybeRaiseDirty);
        }

        #region Raising the DirtyRaised event control code

        private void MaybeRaiseDirty(Object sender, DataRowChangeEventArgs e)
        {
            MaybeRaiseDirty();
        }

        private void MaybeRaiseDirty(Object sender, System.EventArgs e)
        {
            MaybeRaiseDirty();
        }

        private void MaybeRaiseDirty()
        {
            if (!Dirty)
            {
                if (DirtyRaised != null)
                    DirtyRaised(this, new EventArgs());
                Dirty = true;
            }
        }

        #endregion

        /// <summary>
        /// The connection stays open only for the fetch. Each returned item must be a CoverageX, or
        /// the foreach cast throws.
        /// </summary>
        public void Requery(int benefitID)
        {
            m_oConnection.Open();
            CoverageSelect[] items;
            try
            {
                items = Coverages.List(m_oConnection, benefitID);
            }
            finally
            {
                m_oConnection.Close();
            }

            Unbind();
            foreach (CoverageX item in items)
            {
                Table.Rows.Add(GetColumnValuesFromObject(item));
            }
            Bind();
            m_oBenefitID.IsNull = false;
            m_oBenefitID.ID = benefitID;
            EncounteredErrorDuringSave = false;
            Dirty = false;
        }

        /// <summary>
        /// Rebinds the current table without fetching and resets the error and dirty flags.
        /// </summary>
        public void Requery()
        {
            Unbind();
            Bind();
            EncounteredErrorDuringSave = false;
            Dirty = false;
        }

        private object[] GetColumnValuesFromObject(CoverageX item)
        {
            // Column types must bind to the types in the data grid style columns added above.
            object[] oColumnValues = new object[4];
            // Column 0 holds the database key; new rows have none until AcceptChanges writes it
            // in.
            oColumnValues[0] = item.coverageID;
            oColumnValues[1] = item.CoverageName;
            oColumnValues[2] = item.EmployeePremium;
            oColumnValues[3] = item.EmployerPremium;
            return oColumnValues;
        }

        /// <summary>
        /// Builds an object without its key; Save passes the key or the benefit ID alongside it.
        /// </summary>
        private Coverage GetObjectFromColumnValues(DataRow row)
        {
            Coverage item = new CoverageX();
            item.CoverageName = (string)row[1];
            item.EmployeePremium = (decimal)row[2];
            item.EmployerPremium = (decimal)row[3];
            return item;
        }

        public void Save(SqlTransaction transaction, int benefitID)
        {
            EndCurrentEdit();

            // Works in this order: deletions, then updates, then inserts. A deleted row's current
            // values can't be read, so its key comes from the original version.
            DataRow[] drDeletions = Table.Select("", "", DataViewRowState.Deleted);
            if (drDeletions != null)
            {
                foreach (DataRow row in drDeletions)
                {
                    int iKeyValue = (int)row[0, DataRowVersion.Original];
                    Coverages.Delete(transaction, iKeyValue);
                }
            }

            DataRow[] drUpdates = Table.Select("", "", DataViewRowState.ModifiedCurrent);
            if (drUpdates != null)
            {
                foreach (DataRow row in drUpdates)
                {
                    Coverage oUpdate = GetObjectFromColumnValues(row);
                    oUpdate.Update(transaction, (int)row[0]);
                }
            }

            // Cleared before inserting so that only this save's new keys reach AcceptChanges.
            m_oKeysForNewlySavedRows.Clear();

            DataRow[] drInsertions = Table.Select("", "", DataViewRowState.Added);
            if (drInsertions != null)
            {
                foreach (DataRow row in drInsertions)
                {
                    Coverage oNewInsertion = GetObjectFromColumnValues(row);
                    // Insert returns the new key, for example 42, which is kept with its row until
                    // commit.
                    int iKey = oNewInsertion.Insert(transaction, benefitID);
                    m_oKeysForNewlySavedRows.Add(iKey, row);
                }
            }
        }

        /// <summary>
        /// Keys are written before base.AcceptChanges so they become part of the accepted values;
        /// written afterwards, they would leave the rows modified and the next Save would treat
        /// them as updates. Calling this only after commit keeps keys of rolled-back inserts out of
        /// the grid.
        /// </summary>
        public void AcceptChanges()
        {
            foreach (int iKey in m_oKeysForNewlySavedRows.Keys)
            {
                DataRow row = (DataRow)m_oKeysForNewlySavedRows[iKey];
                row[0] = iKey;
            }
            m_oKeysForNewlySavedRows.Clear();

            base.AcceptChanges();
            Dirty = false;
        }

        #region Component Designer generated code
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion

    }
}
