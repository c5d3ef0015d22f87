/*
 * Shows every employee's enrollment in one benefit as an editable grid, with a row per employee
 * holding eligibility, notification, enrollment and declined dates, a comment and the employee's
 * contribution percentage. Init supplies a closed connection and the open-person callback.
 * Requery(int, bool) stores the benefit and active filter, opens the connection, loads the rows
 * and marks the grid clean. Cell edits raise DirtyRaised once for each clean period. Save opens
 * the connection, writes modified rows inside one transaction and accepts the grid's changes only
 * after commit. Rows whose employee lacks write permission are reverted and a warning is shown
 * instead.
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
    /// Summary description for ctlBenefitTDRPView.
    /// </summary>
    public class ctlBenefitTDRPView : ctlAxGrid
    {
        /// <summary>
        /// Raised when the grid goes from clean to dirty; it fires again only after Requery or
        /// AcceptChanges clears Dirty.
        /// </summary>
        public event System.EventHandler DirtyRaised;
        /// <summary>
        /// True while the grid holds unsaved edits; MaybeRaiseDirty sets it, and Requery and
        /// AcceptChanges clear it.
        /// </summary>
        public bool Dirty;

        private Hashtable m_oKeysForNewlySavedRows = new Hashtable();
        private System.ComponentModel.Container components = null;

        private SqlConnection m_oConnection;
        /// <summary>
        /// Benefit whose rows are shown, set by Requery(int, bool); GetObjectFromColumnValues also
        /// copies it into each object built for saving.
        /// </summary>
        private int m_iBenefitID;
        /// <summary>
        /// Active filter, passed to the listing as a TriState on every reload.
        /// </summary>
        private bool m_fActive;

        /// <summary>
        /// Kept so that Init can attach the open-person callback after construction.
        /// </summary>
        private DataGridButtonColumnStyle2 m_oOpenStyle;

        public ctlBenefitTDRPView()
        {
            // This class definition is similar to several ctlEmployeeBenefit*() member definitions.
            // They all define a custom editable DataGrid.
            InitializeComponent();

            // Column order here fixes the indexes used by both conversion methods: Employee 0,
            // EmployeeBenefitID 1, EmployeeID 2, the five dates 3 to 7, Comments 8, contribution 9
            // and Write Permission 10.
            Columns.Add("Employee", System.Type.GetType("System.String"));
            Columns.Add("EmployeeBenefitID", System.Type.GetType("System.Object"));

            // Button column bound to EmployeeID; its click handler is the callback given to Init.
            m_oOpenStyle = new DataGridButtonColumnStyle2("EmployeeID", StandardImages.OpenButtonUp, StandardImages.OpenButtonDn);
            AddColumnAndStyle(m_oOpenStyle, System.Type.GetType("System.Int32"), false);

            // Date columns hold Object so that a cell can be DBNull, which shows as empty text
            // with a check box to set it; new cells start as DBNull, and starting an edit marks
            // the grid dirty.
            DataGridDateTimeColumnStyle oEligibleStyle = new DataGridDateTimeColumnStyle("Eligible");
            oEligibleStyle.ShowCheckBox = true;
            oEligibleStyle.NullText = "";
            oEligibleStyle.BeganEdit += new EventHandler(this.MaybeRaiseDirty);
            AddColumnAndStyle(oEligibleStyle, System.Type.GetType("System.Object"), true, System.DBNull.Value);
            DataGridDateTimeColumnStyle oNotifiedStyle = new DataGridDateTimeColumnStyle("Notified");
            oNotifiedStyle.ShowCheckBox = true;
            oNotifiedStyle.NullText = "";
            oNotifiedStyle.BeganEdit += new EventHandler(this.MaybeRaiseDirty);
            AddColumnAndStyle(oNotifiedStyle, System.Type.GetType("System.Object"), true, System.DBNull.Value);
            DataGridDateTimeColumnStyle oFirstEnrolledStyle = new DataGridDateTimeColumnStyle("First Enrolled");
            oFirstEnrolledStyle.ShowCheckBox = true;
            oFirstEnrolledStyle.NullText = "";
            oFirstEnrolledStyle.BeganEdit += new EventHandler(this.MaybeRaiseDirty);
            AddColumnAndStyle(oFirstEnrolledStyle, System.Type.GetType("System.Object"), true, System.DBNull.Value);
            DataGridDateTimeColumnStyle oLastEnrolledStyle = new DataGridDateTimeColumnStyle("Last Enrolled");
            oLastEnrolledStyle.ShowCheckBox = true;
            oLastEnrolledStyle.NullText = "";
            oLastEnrolledStyle.BeganEdit += new EventHandler(this.MaybeRaiseDirty);
            AddColumnAndStyle(oLastEnrolledStyle, System.Type.GetType("System.Object"), true, System.DBNull.Value);
            DataGridDateTimeColumnStyle oDeclinedStyle = new DataGridDateTimeColumnStyle("Declined");
            oDeclinedStyle.ShowCheckBox = true;
            oDeclinedStyle.NullText = "";
            oDeclinedStyle.BeganEdit += new EventHandler(this.MaybeRaiseDirty);
            AddColumnAndStyle(oDeclinedStyle, System.Type.GetType("System.Object"), true, System.DBNull.Value);

            DataGridTextBoxColumnStyle oCommentStyle = new DataGridTextBoxColumnStyle("Comments");
            DataColumn oCommentColumn = AddColumnAndStyle(oCommentStyle, System.Type.GetType("System.String"), false, "");
            // Limits comments in the table to 50 characters.
            oCommentColumn.MaxLength = 50;
            oCommentStyle.BeganEdit += new EventHandler(this.MaybeRaiseDirty);

            DataGridNUDColumnStyle oEmployeeContributionStyle = new DataGridNUDColumnStyle("Employee Contribution (%)");
            // Contribution is shown as a percentage and starts at 0 on new rows.
            DataColumn oEmployeeContributionColumn = AddColumnAndStyle(oEmployeeContributionStyle, System.Type.GetType("System.Decimal"), false, 0);
            oEmployeeContributionStyle.BeganEdit += new EventHandler(this.MaybeRaiseDirty);

            // Added without a column style of its own; Save reads it to decide whether a row may
            // be written.
            Columns.Add("Write Permission", System.Type.GetType("System.Boolean"));

            // Column 0, the employee name, serves as the row header, 160 pixels wide.
            RowHeaderColumnIndex = 0;
            RowHeaderWidth = 160;
        }

        /// <summary>
        /// The connection is stored closed; Requery(int, bool) and Save open it and close it again
        /// in finally blocks.
        /// </summary>
        public void Init(SqlConnection closedConnection, WelleFen.IntDelegate fnOpenPerson)
        {
            m_oOpenStyle.OnClick = fnOpenPerson;
            m_oConnection = closedConnection;

            AlternatingBackColor = System.Drawing.Color.Honeydew;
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
        /// Only the first change after a clean state notifies listeners, so a burst of edits yields
        /// one DirtyRaised; the flag is set even when nobody is subscribed.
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
        /// Stores the benefit and filter before loading, because the open-connection overload and
        /// GetObjectFromColumnValues read them from these fields. The connection is closed even if
        /// the listing throws.
        /// </summary>
        public void Requery(int benefitID, bool checkBoxChecked)
        {

            m_iBenefitID = benefitID;
            m_fActive = checkBoxChecked;

            m_oConnection.Open();
            try
            {
                Requery(m_oConnection);
            }
            finally
            {
                m_oConnection.Close();
            }
        }

        /// <summary>
        /// The caller must pass an open connection and must already have set the benefit and filter
        /// through the other overload. Rows are added while the grid is unbound and then bound
        /// again, and the loaded result counts as clean.
        /// </summary>
        public void Requery(SqlConnection openConnection)
        {

            EmployeeBenefitTDRPSelect[] items = EmployeeBenefitsTDRP.ListForBenefit(openConnection, m_iBenefitID, new WelleFen.TriState(m_fActive));

            Unbind();
            foreach (EmployeeBenefitTDRPSelect item in items)
            {
                Table.Rows.Add(GetColumnValuesFromObject(item));
            }
            Bind();
            Dirty = false;
        }

        /// <summary>
        /// Values are placed in the constructor's column order, so a contribution fraction of 0.05
        /// from the database becomes 5 in column 9.
        /// </summary>
        private object[] GetColumnValuesFromObject(EmployeeBenefitTDRPSelect benefit)
        {
            // Column types must bind to the types in the data grid style columns added above.
            object[] oColumnValues = new object[11];
            oColumnValues[0] = benefit.EmployeeName;
            
            oColumnValues[1] = benefit.EmployeeBenefitID;
            oColumnValues[2] = benefit.EmployeeID;
            oColumnValues[3] = benefit.EligibleDaypast1900.Value;
            oColumnValues[4] = benefit.NotifiedDatpast1900.Value;
            oColumnValues[5] = benefit.FirstEnrolledDaypast1900.Value;
            oColumnValues[6] = benefit.LastEnrolledDaypast1900.Value;
            oColumnValues[7] = benefit.DeclinedDaypast1900.Value;
            oColumnValues[8] = benefit.Comment;
            oColumnValues[9] = benefit.EmployeeContribution * 100; // the db holds a fraction, the grid shows a percentage.
            oColumnValues[10] = benefit.WritePermission;
     

            return oColumnValues;
        }

        /// <summary>
        /// Reverses GetColumnValuesFromObject for one grid row. The benefit ID comes from the
        /// field, not the row, and column 1 is not read. Comment uses ToString, so a DBNull cell
        /// becomes an empty string. Column 9 is divided by 100, turning 5 into 0.05. The int,
        /// decimal and bool casts throw if those cells hold DBNull.
        /// </summary>
        private EmployeeBenefitTDRPSelect GetObjectFromColumnValues(DataRow row)
        {
            EmployeeBenefitTDRPSelect item = new EmployeeBenefitTDRPSelect();

            item.EmployeeName = (string) row[0];
            
            item.BenefitID = m_iBenefitID;
            item.EmployeeID = (int) row[2];
            item.EligibleDaypast1900 = new NullableDate(row[3]);
            item.NotifiedDatpast1900 = new NullableDate(row[4]);
            item.FirstEnrolledDaypast1900 = new NullableDate(row[5]);
            item.LastEnrolledDaypast1900 = new NullableDate(row[6]);
            item.DeclinedDaypast1900 = new NullableDate(row[7]);
            item.Comment = row[8].ToString();
            item.EmployeeContribution = (decimal) row[9] / 100; // the db holds a fraction, the grid shows a percentage.
            item.WritePermission = (bool) row[10];

            return item;
        }

        /// <summary>
        /// Returns true only after commit; any failure, including one from Save(SqlTransaction),
        /// reaches the caller as an exception.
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
                    // A failed rollback is swallowed so that the original exception is the one
                    // rethrown.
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
                // Changes are accepted only after commit, so a failed save leaves the edits
                // pending in the grid.
                AcceptChanges();
                fSaveSucceeded = true;
            }
            catch
            {
                throw;
            }
            finally
            {
                m_oConnection.Close();
            }
            return fSaveSucceeded;
        }

        /// <summary>
        /// Marks every row unchanged and clears Dirty, so the next edit raises DirtyRaised again.
        /// </summary>
        public override void AcceptChanges()
        {
            base.AcceptChanges();
            Dirty = false;
        }

        /// <summary>
        /// Writes only rows whose current values were modified; added and deleted rows are not
        /// written here. The caller owns the transaction and must call AcceptChanges after
        /// committing it.
        /// </summary>
        public void Save(SqlTransaction transaction)
        {
            // Commits an edit still open in a cell so that its row counts as modified in the
            // select below.
            EndCurrentEdit();

            DataRow[] drUpdates = Table.Select("", "", DataViewRowState.ModifiedCurrent);
            if (drUpdates != null)
            {
                foreach (DataRow row in drUpdates)
                {
                    EmployeeBenefitTDRPSelect oUpdate = GetObjectFromColumnValues(row);
                    // A row without write permission is reverted to its original values and the
                    // user is warned, instead of failing the whole save; the other rows are still
                    // written.
                    if (oUpdate.WritePermission)
                    {
                       ((EmployeeBenefitTDRP)oUpdate).Update(transaction, oUpdate.EmployeeID);
                    }
                    else
                    {
                        row.RejectChanges();
                        StandardMsgs.Warn(this, "You lack write permission on " + oUpdate.EmployeeName + "'s benefits.", "Permission Denied");
                    }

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
            components = new System.ComponentModel.Container();
        }
        #endregion

    }
}
