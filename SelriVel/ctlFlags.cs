/*
 * A grid that edits the flags matching one FlagFilter, with a hidden FlagID column and a visible
 * Flag text column. Init must run first, because it stores the global and filter that every later
 * call uses, and it loads the rows. The Delete key deletes saved rows from the database at once,
 * while rows not yet saved are only removed locally. Save sends modified rows, then added rows, in
 * one transaction. After commit it writes each new ID returned by Insert into its row. Changed
 * records that the database was altered.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using WelleFen;
using PrisaTia;
using WellaRia;

namespace SelriVel
{
	/// <summary>
	/// Grid of the flags of one flag type (and field): edit a name, add a row, or delete a row
	/// with the Delete key (at once, in the database). Save writes edits and new rows in one
	/// transaction; a failed save is reported, sets EncounteredErrorDuringSave and returns false.
	/// </summary>
	public class ctlFlags : ctlAxGridX
	{
		public bool Changed;
		public bool EncounteredErrorDuringSave;

		private QuaroTo.Global m_oGlobal;
		private FlagFilter m_oFilter;
		private DataColumn m_oFlagIDColumn;
		private DataColumn m_oFlagColumn;
		/// <summary>
		/// Maps each ID returned by Insert to its added row, so the ID can be stored once the
		/// commit succeeds; it is cleared at the start of every Save.
		/// </summary>
		private Hashtable m_oKeysForNewlySavedRows = new Hashtable();

		public ctlFlags()
		{
			m_oFlagIDColumn = Columns.Add("FlagID", typeof(int));
			DataGridTextBoxColumnStyle style = new DataGridTextBoxColumnStyle("Flag");
			style.SetLongWidth();
			m_oFlagColumn = AddColumnAndStyle(style, typeof(string), false, "");
			// Flag names are capped at 50 characters.
			m_oFlagColumn.MaxLength = 50;
			InterceptDeleteKey = new VoidDelegate(InterceptDeleteKeyHandler);
		}

		public void Init(QuaroTo.Global global, FlagFilter filter)
		{
			m_oGlobal = global;
			m_oFilter = filter;
			EncounteredErrorDuringSave = false;
			FlagSelect[] flags;
			using (SqlConnection connection = m_oGlobal.OpenConnection())
				flags = WellaRia.Flags.List(connection, filter);
			// The grid is unbound while rows are added and rebound afterwards.
			Unbind();
			foreach (FlagSelect flag in flags)
				Table.Rows.Add(new object[] {flag.ItemID, flag.Text});
			Bind();
			Changed = false;
		}

		private void InterceptDeleteKeyHandler()
		{
			DataRow row = CurrentRow;
			if (row == null) return;
			// A row added since the last save has no database record, so it is only removed from
			// the grid.
			if (row.RowState != DataRowState.Added)
			{
				try
				{
					using (SqlConnection connection = m_oGlobal.OpenConnection())
						WellaRia.Flags.Delete(connection, (int)row[m_oFlagIDColumn]);
				}
				catch (Exception err)
				{
					StandardMsgs.Err(this, TALLETRAUtilities.GetErrorMessage(err), "Delete Failed");
					// Returning here keeps the row in the grid when the database delete fails.
					return;
				}
				Changed = true;
				// The record is already gone from the database, so pending edits are accepted and
				// the Delete below only marks the row locally.
				row.AcceptChanges();
			}
			row.Delete();
		}

		public bool Save()
		{
			// Ends the cell edit in progress so its value counts among the changes.
			EndCurrentEdit();
			m_oKeysForNewlySavedRows.Clear();
			try
			{
				using (SqlConnection connection = m_oGlobal.OpenConnection())
				{
					SqlTransaction transaction = connection.BeginTransaction();
					try
					{
						foreach (DataRow row in GetChanges(DataViewRowState.ModifiedCurrent))
							WellaRia.Flags.Update(transaction, NewFlag(row), (int)row[m_oFlagIDColumn]);
						foreach (DataRow row in GetChanges(DataViewRowState.Added))
							m_oKeysForNewlySavedRows.Add(WellaRia.Flags.Insert(transaction, m_oFilter.TypeID, m_oFilter.FieldID, NewFlag(row)), row);
						transaction.Commit();
					}
					catch
					{
						// A failure during rollback is swallowed so that the original error is the
						// one rethrown.
						try { transaction.Rollback(); } catch {}
						throw;
					}
				}
			}
			catch (Exception err)
			{
				// No change is accepted on failure, so the edits stay pending and a later Save
				// tries them again.
				EncounteredErrorDuringSave = true;
				StandardMsgs.Err(this, TALLETRAUtilities.GetErrorMessage(err), "Save Failed");
				return false;
			}
			// Modified rows can still be counted here because AcceptChanges has not run yet.
			if (m_oKeysForNewlySavedRows.Count > 0 || GetChanges(DataViewRowState.ModifiedCurrent).Length > 0)
				Changed = true;
			foreach (int key in m_oKeysForNewlySavedRows.Keys)
				((DataRow)m_oKeysForNewlySavedRows[key])[m_oFlagIDColumn] = key;
			AcceptChanges();
			EncounteredErrorDuringSave = false;
			return true;
		}

		private Flag NewFlag(DataRow row)
		{
			Flag flag = new Flag();
			flag.Text = (string)row[m_oFlagColumn];
			return flag;
		}
	}
}
