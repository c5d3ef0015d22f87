/*
 * Edits one employee's standard benefits in a grid with a row per benefit, holding the policy
 * number, chosen coverage, comment and five dates. Requery(int) opens the stored connection, lists
 * the employee's benefits, loads each benefit's coverages into the coverage combo column and adds
 * the rows. Rows can then be edited but can't be added or removed from the grid. Save opens the
 * connection, writes rows inside one transaction, commits and accepts the changes. Changed records
 * that something was written and EncounteredErrorDuringSave that a save failed, while DirtyRaised
 * fires when the grid first holds unsaved edits.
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
    /// Summary description for ctlEmployeeBenefitStandard.
    /// </summary>
    public class ctlEmployeeBenefitStandard : ctlAxGrid
    {
        /// <summary>
        /// Raised once on each transition from clean to dirty.
        /// </summary>
        public event System.EventHandler DirtyRaised;
        public int SelectedIndex;
        /// <summary>
        /// True while edits are unsaved; MaybeRaiseDirty sets it and Requery clears it.
        /// </summary>
        public bool Dirty;
        /// <summary>
        /// Set when Save writes a row and cleared by Requery, so callers can tell whether the last
        /// save wrote anything.
        /// </summary>
        public bool Changed;
        /// <summary>
        /// Null until the first load; Requery() and the save path use its ID.
        /// </summary>
        public NullableID EmployeeID
        {
            get
            {
                return m_oEmployeeID;
            }
        }

        public SqlConnection m_oConnection;
        /// <summary>
        /// Set when Save() fails and cleared by Requery.
        /// </summary>
        public bool EncounteredErrorDuringSave;
        private NullableID m_oEmployeeID = new NullableID();
        private Hashtable m_oKeysForNewlySavedRows = new Hashtable();
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Kept so that Requery can refill the coverage lists for each benefit.
        /// </summary>
        private DataGridComboXColumnStyle m_oCoverageStyle;

        public ctlEmployeeBenefitStandard()
        {
            InitializeComponent();

            AlternatingBackColor = System.Drawing.Color.LemonChiffon;

            // Create our expected columns for fetching data.
            Columns.Add("Benefit", System.Type.GetType("System.String"));
            // Column order fixes the indexes used when converting rows: Benefit 0, BenefitID 1,
            // policy number 2, coverage 3, comment 4 and dates 5 to 9.
            Columns.Add("BenefitID", System.Type.GetType("System.Int32"));

            EventHandler oDirtyHandler = new EventHandler(MaybeRaiseDirty);

            // Create a text box style on a column of our own naming, initialized
            // to the empty string, wired in to our dirty indicator.
            DataGridTextBoxColumnStyle oIndividualPolicyNumberStyle = new DataGridTextBoxColumnStyle("Individual Policy Number");
            AddColumnAndStyle(oIndividualPolicyNumberStyle, System.Type.GetType("System.String"), false);
            oIndividualPolicyNumberStyle.BeganEdit += oDirtyHandler;

            m_oCoverageStyle = new DataGridComboXColumnStyle("Coverage");
            // Coverage cells hold a ComboXCell that pairs the row's benefit ID with the chosen
            // coverage ID.
            AddColumnAndStyle(m_oCoverageStyle, typeof(PrisaTia.ComboXCell), false);
            m_oCoverageStyle.BeganEdit += oDirtyHandler;

            DataGridTextBoxColumnStyle oCommentStyle = new DataGridTextBoxColumnStyle("Comment");
            AddColumnAndStyle(oCommentStyle, System.Type.GetType("System.String"), false);
            oCommentStyle.BeganEdit += oDirtyHandler;

            // Date columns hold Object so that a cell can be DBNull, which shows as empty text
            // with a check box to set it; new cells default to DBNull.
            DataGridDateTimeColumnStyle oEligibleStyle = new DataGridDateTimeColumnStyle("Eligible");
            oEligibleStyle.ShowCheckBox = true;
            oEligibleStyle.NullText = "";
            oEligibleStyle.BeganEdit += oDirtyHandler;
            AddColumnAndStyle(oEligibleStyle, System.Type.GetType("System.Object"), true, System.DBNull.Value);
            DataGridDateTimeColumnStyle oNotifiedStyle = new DataGridDateTimeColumnStyle("Notified");
            oNotifiedStyle.ShowCheckBox = true;
            oNotifiedStyle.NullText = "";
            oNotifiedStyle.BeganEdit += oDirtyHandler;
            AddColumnAndStyle(oNotifiedStyle, System.Type.GetType("System.Object"), true, System.DBNull.Value);
            DataGridDateTimeColumnStyle oFirstEnrolledStyle = new DataGridDateTimeColumnStyle("First Enrolled");
            oFirstEnrolledStyle.ShowCheckBox = true;
            oFirstEnrolledStyle.NullText = "";
            oFirstEnrolledStyle.BeganEdit += oDirtyHandler;
            AddColumnAndStyle(oFirstEnrolledStyle, System.Type.GetType("System.Object"), true, System.DBNull.Value);
            DataGridDateTimeColumnStyle oLastEnrolledStyle = new DataGridDateTimeColumnStyle("Last Enrolled");
            oLastEnrolledStyle.ShowCheckBox = true;
            oLastEnrolledStyle.NullText = "";
            oLastEnrolledStyle.BeganEdit += oDirtyHandler;
            AddColumnAndStyle(oLastEnrolledStyle, System.Type.GetType("System.Object"), true, System.DBNull.Value);
            DataGridDateTimeColumnStyle oDeclinedStyle = new DataGridDateTimeColumnStyle("Declined");
            oDeclinedStyle.ShowCheckBox = true;
            oDeclinedStyle.NullText = "";
            oDeclinedStyle.BeganEdit += oDirtyHandler;
            AddColumnAndStyle(oDeclinedStyle, System.Type.GetType("System.Object"), true, System.DBNull.Value);

            // The benefit name in column 0 serves as a row header 160 pixels wide.
            RowHeaderColumnIndex = 0;
            RowHeaderWidth = 160;
        }

        /// <summary>
        /// The connection is stored closed; Requery(int) and Save open it and close it again.
        /// </summary>
        public void Init(SqlConnection closedConnection)
        {
            m_oConnection = closedConnection;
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

        /// <summary>
        /// Only the first change after a clean state notifies listeners; the flag is set even when
        /// there are no subscribers.
        /// </summary>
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
        /// Reloads the employee loaded last, so it needs an earlier Requery(int).
        /// </summary>
        public void Requery()
        {
            Requery(m_oEmployeeID.ID);
        }

        public void Requery(int employeeID)
        {
            m_oConnection.Open();
            try
            {
                Requery(m_oConnection, employeeID);
            }
            finally
            {
                m_oConnection.Close();
            }
        }

        /// <summary>
        /// The coverage lists are cleared and rebuilt along with the rows, using one coverage query
        /// per benefit. Each list is registered under the benefit's ID, the same ID the row's
        /// ComboXCell carries. AllowNew and AllowDelete are turned off before rebinding, so the
        /// grid only edits existing rows.
        /// </summary>
        public void Requery(SqlConnection openConnection, int employeeID)
        {
            EmployeeID.IsNull = false;
            EmployeeID.ID = employeeID;

            EmployeeBenefitStandardSelect[] items = EmployeeBenefitsStandard.List(m_oConnection, employeeID);

            Unbind();
            m_oCoverageStyle.Clear();
            foreach (EmployeeBenefitStandardSelect item in items)
            {
                int benefitID = item.BenefitID;
                
                WelleFen.ListItem[] coverages = WellaRia.Coverages.ListAsItems(m_oConnection, benefitID);
                m_oCoverageStyle.AddItems(benefitID, coverages);

                Table.Rows.Add(GetColumnValuesFromObject(item));
            }
            AllowNew = false;
            AllowDelete = false;
            Bind();
            EncounteredErrorDuringSave = false;
            m_oEmployeeID.IsNull = false;
            m_oEmployeeID.ID = employeeID;
            Dirty = false;
            Changed = false;
        }

        private object[] GetColumnValuesFromObject(EmployeeBenefitStandardSelect item)
        {
            // Column types must bind to the types in the data grid style columns added above.
            object[] oColumnValues = new object[10];
            oColumnValues[0] = item.Benefit;
            oColumnValues[1] = item.BenefitID;
            oColumnValues[2] = item.IndividualPolicyNumber;
            // ComboXCell takes the benefit ID and the coverage ID; the coverage ID comes back as
            // the cell's Key when saving.
            oColumnValues[3] = new PrisaTia.ComboXCell(item.BenefitID, item.CoverageID.ID);
            oColumnValues[4] = item.Comment;
            oColumnValues[5] = item.EligibleDaypast1900.Value;
            oColumnValues[6] = item.NotifiedDatpast1900.Value;
            oColumnValues[7] = item.FirstEnrolledDaypast1900.Value;
            oColumnValues[8] = item.LastEnrolledDaypast1900.Value;
            oColumnValues[9] = item.DeclinedDaypast1900.Value;

            return oColumnValues;
        }

        /// <summary>
        /// Reverses GetColumnValuesFromObject: the employee comes from the loaded ID and the
        /// coverage from the ComboXCell key. The string casts throw if the policy number or comment
        /// hold DBNull.
        /// </summary>
        private EmployeeBenefitStandard GetObjectFromColumnValues(DataRow row)
        {
            EmployeeBenefitStandardSelect item = new EmployeeBenefitStandardSelect();
            item.EmployeeID = m_oEmployeeID.ID;
            item.BenefitID = (int)row[1];
            item.IndividualPolicyNumber = (string)row[2];
            item.CoverageID = new NullableID(((ComboXCell)row[3]).Key);
            item.Comment = (string)row[4];
            item.EligibleDaypast1900 = new NullableDate(row[5]);
            item.NotifiedDatpast1900 = new NullableDate(row[6]);
            item.FirstEnrolledDaypast1900 = new NullableDate(row[7]);
            item.LastEnrolledDaypast1900 = new NullableDate(row[8]);
            item.DeclinedDaypast1900 = new NullableDate(row[9]);

            return item;
        }

        /// <summary>
        /// Returns true only after commit. A failure sets EncounteredErrorDuringSave and reaches
        /// the caller as an exception, and a failed rollback is swallowed so that the original
        /// exception is rethrown.
        /// </summary>
        public bool Save()
        {

            bool fSaveSucceeded = false;

            m_oConnection.Open();
            try
            {
                SqlTransaction oTransaction = m_oConnection.BeginTransaction();
                try
                {
                    Save(oTransaction);
                }
                catch
                {
                    try
                    {
                        oTransaction.Rollback();
                    }
                    catch
                    {
                    }
                    throw;
                }
                oTransaction.Commit();
                // Changes are accepted only after commit, so a failed save keeps the edits
                // pending.
                AcceptChanges();
                fSaveSucceeded = true;
            }
            catch
            {
                EncounteredErrorDuringSave = true;
                throw;
            }
            finally
            {
                m_oConnection.Close();
            }
            return fSaveSucceeded;
        }

        /// <summary>
        /// The caller owns the transaction and must accept changes after committing it. Each row
        /// written sets Changed.
        /// </summary>
        public void Save(SqlTransaction transaction)
        {
            // Commits an edit still open in a cell so that its row is picked up by the selects
            // below.
            EndCurrentEdit();

            DataRow[] drDeletions = Table.Select("", "", DataViewRowState.Deleted);
            if (drDeletions != null)
            {
                foreach (DataRow row in drDeletions)
                {
                    EmployeeBenefitStandard oDeletion = GetObjectFromColumnValues(row);
                    oDeletion.Update(transaction, (int) row[1]);
                    Changed = true;
                }
            }

            DataRow[] drUpdates = Table.Select("", "", DataViewRowState.ModifiedCurrent);
            if (drUpdates != null)
            {
                foreach (DataRow row in drUpdates)
                {
                    EmployeeBenefitStandard oUpdate = GetObjectFromColumnValues(row);
                    // Each modified row is written keyed by the employee, and its benefit ID
                    // travels inside the object.
                    oUpdate.Update(transaction, m_oEmployeeID.ID);
                    Changed = true;
                }
            }

            m_oKeysForNewlySavedRows.Clear();

            DataRow[] drInsertions = Table.Select("", "", DataViewRowState.Added);
            if (drInsertions != null)
            {
                foreach (DataRow row in drInsertions)
                {
                    EmployeeBenefitStandard oNewInsertion = GetObjectFromColumnValues(row);
                    oNewInsertion.Update(transaction, m_oEmployeeID.ID);
                    Changed = true;
                }
            }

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
