/*
 * Edits one employee's status history in a grid whose rows hold item ID, status and effective
 * date, and writes the changes back in one transaction. Init supplies a closed connection. Requery
 * opens it to load the status choices and rows, rebuilds the grid with validation detached, and
 * clears Dirty. The first edit raises DirtyRaised. Status choices and deletions keep the
 * Terminated flag in step with whether any row has a terminating status, signalled through
 * TerminatedChanged. Save deletes, updates and inserts rows, and writes the new keys into inserted
 * rows only after the commit.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using WellaRia;

namespace ObveMex
{
	public class ctlStatusHistory : ctlAxGridX
	{
	   public event EventHandler TerminatedChanged;  //raised whenever the value of the Terminated property may have changed --even if it didn't actually change.
	   public bool Changed = false;
	   public event EventHandler DirtyRaised;  //raised exactly once whenever the history transitions from non-dirty to dirty.
	   public bool Dirty = false;
	   /// <summary>
	   /// Stays null until Requery by ID sets it; inserts use its ID as the owning employee.
	   /// </summary>
	   private WelleFen.NullableID m_oEmployeeID = new WelleFen.NullableID();
	   public WelleFen.NullableID EmployeeID { get {return m_oEmployeeID;} }
	   private SqlConnection m_oConnection = null;
	   private bool m_fTerminated = false;
	   public bool EncounteredErrorDuringSave = false;
	   private PrisaTia.DataGridComboColumnStyle m_oStatusIDColumnStyle;
	   /// <summary>
	   /// Maps each ID returned by an insert to the row it came from; Save(transaction) fills it
	   /// and AcceptChanges drains it.
	   /// </summary>
	   private Hashtable m_oKeysForNewlySavedRows = new Hashtable();

        private System.ComponentModel.Container components = null;

		public ctlStatusHistory()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			AlternatingBackColor = System.Drawing.Color.BlanchedAlmond;

			// Columns are added in the order ItemID, Status, Effective, so the rest of the class
			// reads them by index 0, 1 and 2.
			Columns.Add("ItemID", typeof(int));
			this.m_oStatusIDColumnStyle = new PrisaTia.DataGridComboColumnStyle("Status");
			this.m_oStatusIDColumnStyle.NullText = "<Not Specified>";
			this.AddColumnAndStyle(this.m_oStatusIDColumnStyle, typeof(int), true);
			this.m_oStatusIDColumnStyle.SelectionChangeCommitted += new System.EventHandler(this.StatusSelectionChangeCommitted);
			this.m_oStatusIDColumnStyle.BeganEdit += new System.EventHandler(this.MaybeRaiseDirty);
			DataGridDateTimeColumnStyle oDateColumnStyle = new DataGridDateTimeColumnStyle("Effective");
			this.AddColumnAndStyle(oDateColumnStyle, typeof(DateTime), false, DateTime.Today);
			oDateColumnStyle.BeganEdit += new System.EventHandler(this.MaybeRaiseDirty);
			// Deleting a row also marks the history dirty.
			this.Table.RowDeleted += new System.Data.DataRowChangeEventHandler(this.MaybeRaiseDirty);
		}
		private void MaybeRaiseDirty(object sender, System.Data.DataRowChangeEventArgs e)
		{
			MaybeRaiseDirty();
		}
		private void MaybeRaiseDirty(object sender, EventArgs e)
		{
			MaybeRaiseDirty();
		}
		/// <summary>
		/// The event fires before Dirty is set and only while Dirty is false, so repeated edits
		/// raise it once until Requery or AcceptChanges clears the flag.
		/// </summary>
		private void MaybeRaiseDirty()
		{
			if (!this.Dirty)
			{
				if (this.DirtyRaised != null)
					this.DirtyRaised(this, new EventArgs());
				this.Dirty = true;
			}
		}
		private void StatusSelectionChangeCommitted(object sender, System.EventArgs e)
		{
			System.Windows.Forms.ComboBox oComboBox = (System.Windows.Forms.ComboBox)sender;
			object oItem = oComboBox.SelectedItem;
			bool fSelectionTerminated;
			// The "<Not Specified>" entry is a plain string, not a StatusListItem, so choosing it
			// counts as not terminated.
			if (oItem is StatusListItem)
			{
				// Get the Terminated value
				StatusListItem oStatusListItem = (StatusListItem)oComboBox.SelectedItem;
				fSelectionTerminated = oStatusListItem.Terminated;
			}
			else
				fSelectionTerminated = false;

			// A rise sets the flag at once, but a fall needs a scan because another row may still
			// hold a terminating status.
			if (this.m_fTerminated)
			{
				// If terminated is falling, check it
				if (!fSelectionTerminated)
 					CheckIfTerminatedFell();
			}
			else
			{
				// If terminated is rising, raise the flag
				if (fSelectionTerminated)
				{
					this.m_fTerminated = true;
					if (this.TerminatedChanged != null)
						this.TerminatedChanged(this, new EventArgs());
				}
			}
		}
		private void CheckIfTerminatedFell()
		{
			// Skips the row being edited, because its stored status is the one the new selection
			// is replacing.
			CheckIfTerminatedFell(this.CurrentRow);
		}
		/// <summary>
		/// Scans every non-deleted row except skippedRow; passing null, as ValidateRow does after a
		/// delete, checks them all.
		/// </summary>
		private void CheckIfTerminatedFell(DataRow skippedRow)
		{
			// Look through the history, checking for terminated
			bool fFoundTerminated = false;
			foreach (DataRow oRow in this.Rows)
			{
				if (oRow != skippedRow && oRow.RowState != DataRowState.Deleted)
				{
					// Column 1 holds the status ID, which is looked up in the combo style's hash
					// to learn whether that status terminates.
					if ( ((StatusListItem)(this.m_oStatusIDColumnStyle.Hash[(int)(oRow[1])])).Terminated == true )
					{
						fFoundTerminated = true;
						break;
					}
				}
			}

			// If not found, then lower the flag
			if (!fFoundTerminated)
			{
				// The event fires only when no terminating row is found; if the flag stays set,
				// nothing is raised.
				this.m_fTerminated = false;
				if (this.TerminatedChanged != null)
					this.TerminatedChanged(this, new EventArgs());
			}
		}

		private void ValidateRow(object sender, System.Data.DataRowChangeEventArgs e)
		{
			if (e.Action == DataRowAction.Add || e.Action == DataRowAction.Change)
			{
				// Throwing from RowChanging rejects the change, so every added or changed row must
				// carry a status.
				if ((System.DBNull.Value).Equals(e.Row[1, DataRowVersion.Proposed]))
					throw new FriendlyException("You must select a status.");
			}

			// A deleted row may have been the only terminated one, so the flag is rechecked after the delete.
			if (m_fTerminated && e.Action == DataRowAction.Delete)
				CheckIfTerminatedFell(null);
		}
		public void Init(SqlConnection closedConnection)
		{
			this.m_oConnection = closedConnection;
		}
		public void Requery()
		{
			// Uses whatever employee ID the last Requery stored.
			Requery(this.m_oEmployeeID.ID);
		}
		public void Requery(int employeeID)
		{
			// SqlConnection.Open throws if the connection is already open, so Init must have
			// supplied a closed one.
			this.m_oConnection.Open();
			EmployeeStatusSelect[] oEmployeeStatuses;
			try
			{
				ListItem[] oStatuses;
				PrisaTia.DataGridComboColumnStyle oColumnStyle = (PrisaTia.DataGridComboColumnStyle)this.ColumnStyles[0];
				oEmployeeStatuses = EmployeeStatuses.List(this.m_oConnection, employeeID);
				oStatuses = Statuses.ListAsListItems(this.m_oConnection);

				// The combo list is rebuilt on each call, with the "<Not Specified>" entry first
				// and the loaded statuses after it.
				oColumnStyle.Clear();
				oColumnStyle.AddItem("<Not Specified>");
				foreach (ListItem oStatus in oStatuses)
					oColumnStyle.AddItem(oStatus);
			}
			finally
			{
				this.m_oConnection.Close();
			}
			// The flag is rebuilt from the loaded rows and ends true if any loaded item is
			// terminated.
			this.m_fTerminated = false;

			// Populate the grid
			this.Table.RowChanging -= new DataRowChangeEventHandler(this.ValidateRow);
			// Validation is detached while rows are loaded and reattached afterwards; removing the
			// handler first keeps repeated Requery calls from subscribing it twice.
			this.Table.RowDeleted -= new DataRowChangeEventHandler(this.ValidateRow);
			this.Unbind();
			foreach (EmployeeStatusSelect oItem in oEmployeeStatuses)
			{
				if (oItem.Terminated)
					this.m_fTerminated = true;
				this.Table.Rows.Add(this.GetColumnValuesFromObject(oItem));
			}
			this.Bind();
			this.Table.RowChanging += new DataRowChangeEventHandler(this.ValidateRow);
			this.Table.RowDeleted += new DataRowChangeEventHandler(this.ValidateRow);
			this.EncounteredErrorDuringSave = false;

			// Save the employee id
			this.m_oEmployeeID.IsNull = false;
			this.m_oEmployeeID.ID = employeeID;

			//freshly loaded data is not dirty.
			Dirty = false;
		}
		public bool Terminated { get { return (this.m_fTerminated); } }
		/// <summary>
		/// Returns values in column order; for example, item ID 7, status 3 and a date give {7, 3,
		/// date}.
		/// </summary>
		private object[] GetColumnValuesFromObject(EmployeeStatusX item)
		{
			object[] oValues = new Object[3];

			oValues[0] = item.ItemID;
			oValues[1] = item.StatusID;

			oValues[2] = item.DayPast1900;

			return (oValues);
		}
		/// <summary>
		/// ItemID is not copied; Update receives it separately and Insert returns a new one.
		/// </summary>
		private WellaRia.EmployeeStatus GetObjectFromColumnValues(DataRow row)
		{
			WellaRia.EmployeeStatus oItem = new WellaRia.EmployeeStatusX();
			oItem.StatusID = (int)row[1];
			oItem.DayPast1900 = (DateTime)row[2];

			return (oItem);
		}

		public bool Save()
		{
			bool fSaved = false;
			this.m_oConnection.Open();
			try
			{
				// Any failure inside Save rolls back, and rollback errors are swallowed so the
				// original exception is the one rethrown.
				System.Data.SqlClient.SqlTransaction oTransaction = this.m_oConnection.BeginTransaction();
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
					catch {}
					throw;
				}
				oTransaction.Commit();
				// Keys are written into new rows only after the commit, so a failed save leaves
				// those rows still marked Added.
				AcceptChanges();
				fSaved = true;
			}
			catch
			{
				// Set for failures after the connection opens; the exception is still passed on.
				this.EncounteredErrorDuringSave = true;
				throw;
			}
			finally
			{
				this.m_oConnection.Close();
			}
			return (fSaved);
		}
		/// <summary>
		/// Callers that use their own transaction must commit it and then call AcceptChanges
		/// themselves, because this overload leaves row states untouched.
		/// </summary>
		public void Save(System.Data.SqlClient.SqlTransaction transaction)
		{
			// Ends the grid's pending edit so the value being typed becomes part of the saved
			// changes.
			this.EndCurrentEdit();

			// Delete first, then update, then insert
			DataRow[] oDeletedRows = this.Table.Select("", "", System.Data.DataViewRowState.Deleted);
			if (oDeletedRows != null)
			{
				foreach (DataRow oDeletedRow in oDeletedRows)
				{
					// Employee Status
					int iItemID = (int)oDeletedRow[0, DataRowVersion.Original];
					WellaRia.EmployeeStatuses.Delete(transaction, iItemID);
				}
			}

			DataRow[] oModifiedRows = this.Table.Select("", "", System.Data.DataViewRowState.ModifiedCurrent);
			if (oModifiedRows != null)
			{
				foreach (DataRow oModifiedRow in oModifiedRows)
				{
					// Employee Status
					WellaRia.EmployeeStatus oItem = GetObjectFromColumnValues(oModifiedRow);
					oItem.Update(transaction, (int)oModifiedRow[0]);
				}
			}

			//insert rows
			m_oKeysForNewlySavedRows.Clear();

			// The key table was cleared just above, so it holds only rows inserted by this save.
			DataRow[] oInsertedRows = this.Table.Select("", "", System.Data.DataViewRowState.Added);
			if (oInsertedRows != null)
			{
				foreach (DataRow oInsertedRow in oInsertedRows)
				{
					// Employee Status
					WellaRia.EmployeeStatus oItem = GetObjectFromColumnValues(oInsertedRow);
					int iNewItemID = oItem.Insert(transaction, this.m_oEmployeeID.ID);

					//store the new keys away so we can accept the changes after everyting has committed.
					m_oKeysForNewlySavedRows.Add(iNewItemID, oInsertedRow);
				}
			}
		}
		public new void AcceptChanges()
		{
			System.Data.DataRow r;
			//iterate across each of the newly insert rows and set the key field before
			//commiting the rows.
			foreach(int iItemID in m_oKeysForNewlySavedRows.Keys)
			{
				r = (System.Data.DataRow)m_oKeysForNewlySavedRows[iItemID];
				// Writing the key before base.AcceptChanges leaves each accepted row carrying its
				// database ID, which later updates and deletes read from column 0.
				r[0] = iItemID;
			}

			m_oKeysForNewlySavedRows.Clear();
			base.AcceptChanges();
			Dirty=false;
		}


	 
		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#endregion

		private void InitializeComponent()
		{
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
			this.SuspendLayout();
			// 
			// ctlStatusHistory
			// 
			this.Name = "ctlStatusHistory";
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
			this.ResumeLayout(false);

		}
	}
}
