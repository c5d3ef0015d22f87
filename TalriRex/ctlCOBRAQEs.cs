/*
 * Shows COBRAQE records in an editable grid of four columns and writes the user's changes back to
 * the database. Init must run first: it stores the Global used to open every connection, applies
 * the current user's permission and loads the rows through Requery. Save opens a transaction,
 * updates modified rows and inserts added rows through Save(transaction). Only after a commit does
 * AcceptChanges copy each new database key into its row. Deleting a row that is already stored
 * goes to the database at once rather than waiting for Save.
 */
using System;
using System.Collections;

using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Data.SqlClient;

using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using QuaroTo;
using WellaRia;


namespace TalriRex
{
	/// <summary>
	/// UserControl for the Apex COBRAQE grid
    /// </summary>
    public class ctlCOBRAQEs
        : ctlAxGridX
    {
        /// <summary>
        /// Set true when a delete or save reaches the database, and reset to false by Requery.
        /// </summary>
        public bool Changed;
        /// <summary>
        /// Set when Save fails; Init clears it.
        /// </summary>
        public bool EncounteredErrorDuringSave;

        /// <summary>
        /// Null until Init; every database call opens its connection through it, so none may run
        /// before Init.
        /// </summary>
        private Global m_oGlobal = null;

        private System.Data.DataColumn	m_oEventColumn;
        private System.Data.DataColumn	m_oEventIDColumn;
        private System.Data.DataColumn	m_oTerminationColumn;
        private System.Data.DataColumn	m_oMonthsColumn;

		private System.ComponentModel.Container components = null;
        /// <summary>
        /// Maps each key returned by an insert to its grid row; filled by Save(transaction) and
        /// emptied by AcceptChanges once the keys are written into the rows.
        /// </summary>
        private Hashtable m_oKeysForNewlySavedRows = new Hashtable();
        //______________________________________________________________________

        public ctlCOBRAQEs()
        {
            InitializeComponent();
            AlternatingBackColor = Color.Honeydew;
            // Unlike the other three columns, EventID is added without a column style; it carries
            // each row's database key.
            m_oEventIDColumn = Columns.Add("EventID", typeof(int));

            DataGridTextBoxColumnStyle oEventColumnStyle = new DataGridTextBoxColumnStyle("Event");
            oEventColumnStyle.SetLongWidth();
            m_oEventColumn = AddColumnAndStyle(oEventColumnStyle, typeof(string), false, "");
            // Event text is limited to 50 characters.
            m_oEventColumn.MaxLength = 50;

            DataGridNUDColumnStyle oMonthsColumnStyle = new DataGridNUDColumnStyle("Months of Coverage");
            oMonthsColumnStyle.DecimalPlaces = 0;
            m_oMonthsColumn = AddColumnAndStyle(oMonthsColumnStyle, typeof(int), false, 18);

            DataGridCheckBoxColumnStyle oTerminationColumnStyle = new DataGridCheckBoxColumnStyle("Termination");
            m_oTerminationColumn = AddColumnAndStyle(oTerminationColumnStyle, typeof(bool), false, false);

            InterceptDeleteKey = new WelleFen.VoidDelegate(InterceptDeleteKeyHandler);
        }

        //_________________________________________________

        public void InterceptDeleteKeyHandler()
        {
            DataRow currentRow = CurrentRow;
            if (currentRow == null) return;
            // A row not yet saved exists only in the grid, so deleting it locally is enough;
            // Delete on an Added row removes it from the table.
            if (currentRow.RowState == DataRowState.Added)
            {
                currentRow.Delete();
            }
            else
            {
                try
                {
                    using (SqlConnection connection = m_oGlobal.OpenConnection())
                    {
                        // Column 0 is read as the row's EventID key.
                        COBRAQEs.Delete(connection, (int)currentRow[0]);
                    }
                    Changed = true;
                    // The database row is gone, so pending edits are accepted first; Delete then
                    // leaves the row in the Deleted state, which neither of Save's ModifiedCurrent
                    // and Added queries picks up.
                    currentRow.AcceptChanges();
                    currentRow.Delete();
                }
                catch (Exception err)
                {
                    // On failure the row stays in the grid with its pending edits.
                    StandardMsgs.Err(this, (TALLETRAUtilities.GetErrorMessage(err)), "Delete Failed");
                }
            }
        }

        //_________________________________________________

        public void Init(Global global)
        {
            m_oGlobal = global;
            EncounteredErrorDuringSave = false;

            WriteCreateDeleteEnum permission;
            using (SqlConnection connection = m_oGlobal.OpenConnection())
            {
                permission = Permissions.GetPermissionOnObjectForCurrentUser
                    (connection, PermissionObjectWCDEnum.COBRAQEs);
            }
            SetPermission(permission);

            Requery();
        }

        //____________________________________________

        public void Requery()
        {
            COBRAQEX[] rows;

            using (SqlConnection connection = m_oGlobal.OpenConnection())
            {
                rows = COBRAQEs.List(connection);
            }

            Unbind();
            foreach (COBRAQEX item in rows)
            {
                Table.Rows.Add(GetColumnValuesFromObject(item));
            }
            Bind();

            Changed = false;
        }

        //_________________________________________________________

        private object[] GetColumnValuesFromObject(COBRAQEX item)
        {
            // The order must match the order of the columns added in the constructor: EventID,
            // Event, Months of Coverage, Termination.
            object[] values = new object[4];
            values[0] = item.EventID;
            values[1] = item.Event;
            values[2] = item.MonthsCoverage;
            values[3] = item.Termination;
            return values;
        }

        //_________________________________________________________

        private COBRAQE GetObjectFromColumnValues(DataRow row)
        {
            // EventID is not copied; Update receives it separately and Insert returns a new one.
            COBRAQE item = new COBRAQEX();
            item.Event = (string)row[m_oEventColumn];
            item.MonthsCoverage = (int)row[m_oMonthsColumn];
            item.Termination = (bool)row[m_oTerminationColumn];
            return item;
        }

        //_________________________________________________________

		public bool Save()
		{
			bool bOk = false;

			using (SqlConnection connection = m_oGlobal.OpenConnection())
			{
				try
				{
					SqlTransaction transaction = connection.BeginTransaction();
					try
					{
						Save(transaction);
						transaction.Commit();
					}
					catch
					{
						// A failing rollback is ignored so that the original exception is the one
						// rethrown.
						try {transaction.Rollback();} catch {}
						throw;
					}
				}
				catch
				{
					this.EncounteredErrorDuringSave = true;
					throw;
				}
			}

			// Runs only after a commit, so new keys are written into rows only once their inserts
			// are stored.
			AcceptChanges();
			// Reached only when nothing was thrown, so the method either returns true or throws.
			bOk = true;

			return bOk;
		}

        //______________________________________________

        public void Save(SqlTransaction transaction)
        {
            // Without this, a cell still being edited would be missing from GetChanges.
            EndCurrentEdit(); // To ensure that current edit is saved

            string sEvent;

            // Save edited rows...
            DataRow[] rows = GetChanges(DataViewRowState.ModifiedCurrent);
            if (rows.Length > 0)
            {
                Changed = true;
                foreach (DataRow row in rows)
                {
                    COBRAQE	item = GetObjectFromColumnValues(row);
                    sEvent = item.Event;
                    try
                    {
                        item.Update(transaction, (int)row[m_oEventIDColumn]);
                    }
                    catch (SqlException err)
                    {
                        // A SqlException for a row with a non-empty Event is wrapped so its
                        // message names the row: Event "Divorce" gives "Divorce." with the SQL
                        // error as inner exception; an empty or null Event rethrows the original.
                        if (sEvent == null || sEvent.Length == 0)
                            throw;
                        else
                            throw new ApplicationException(sEvent + ".", err);
                    }
                }
            }

            // Save new rows...
            m_oKeysForNewlySavedRows.Clear();
            // The key map was cleared just before this, so keys left by an earlier failed save are
            // dropped.
            rows = GetChanges(DataViewRowState.Added);
            if (rows.Length > 0)
            {
                Changed = true;
                foreach (DataRow row in rows)
                {
                    COBRAQE item = GetObjectFromColumnValues(row);
                    sEvent = item.Event;
                    int key;
                    try
                    {
                        key = item.Insert(transaction);
                    }
                    catch (SqlException err)
                    {
                        if (sEvent == null || sEvent.Length == 0)
                            throw;
                        else
                            throw new ApplicationException(sEvent + ".", err);
                    }
                    // The row gets no key yet; AcceptChanges writes it after the commit, so after
                    // a rollback no row holds a key that was never stored.
                    m_oKeysForNewlySavedRows.Add(key, row);
                }
            }
        }

        //_____________________________________

        public void AcceptChanges()
        {
            DataRow row;
            // For example, an insert that returned 42 sets that row's EventID to 42 before the
            // base AcceptChanges runs.
            foreach (int key in m_oKeysForNewlySavedRows.Keys)
            {
                row = (DataRow)m_oKeysForNewlySavedRows[key];
                row[m_oEventIDColumn] = key;
            }
            m_oKeysForNewlySavedRows.Clear();

            base.AcceptChanges();
        }

        //_____________________________________________________________________
        protected override void Dispose( bool disposing )
		{
			// Managed components are released only when disposing is true.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// ctlCOBRAQEs
			//
			this.Name = "ctlCOBRAQEs";
			this.ResumeLayout(false);

		}
		#endregion
	}

}
