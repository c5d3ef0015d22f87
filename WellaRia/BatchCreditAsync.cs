/*
 * Credits the same leave amount to every person in a stored batch within one database transaction,
 * while other code polls progress. The constructor only captures the settings, and Save does all
 * the work: it reads the batch rows, inserts one leave record per row by reusing a single
 * EmployeeLeaveEarned, and recalculates that employee's leave. Progress text, total, cancel flag
 * and error all share lock(this), so GetCurrent and the properties can be read while Save runs.
 * Save does not rethrow failures; it stores them in Exception for the caller to inspect.
 */
using System;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	/// <summary>
	/// Summary description for BatchCreditAsync.
	/// </summary>
	public class BatchCreditAsync : IAsyncProgress
	{
		private int m_iBatchID;
		private string m_tNote;
		private int m_iCredit;
		private DateTime m_dtEffective;
		private int m_iTypeID;
		private string m_tConnectionString;
		private bool m_fCancel;

		public BatchCreditAsync(string connectionString, int batchID, DateTime effective, int credit, int typeID, string note)
		{
			m_tConnectionString = connectionString;
			m_iBatchID = batchID;
			m_dtEffective = effective;
			m_iCredit = credit;
			m_iTypeID = typeID;
			m_tNote = note;
		}

		private string m_tCurrentText = "";
		private int m_iProgress = 0;
		private int m_iTotal = 0;
		private Exception m_oException = null;

		public void GetCurrent(out string text, out int progress)
		{
			lock (this)
			{
				progress = m_iProgress;
				text = m_tCurrentText;
			}
		}

		public int Total
		{
			get {lock (this){return m_iTotal;}}
			set {lock (this) {m_iTotal = value;}}
		}

		public Exception Exception
		{
			get {lock (this){return m_oException;}}
			set {lock (this) {m_oException = value;}}
		}

		public bool Cancel
		{
			get {lock (this){return m_fCancel;}}
			set {lock (this) {m_fCancel = value;}}
		}

		public void Save()
		{
			try
			{
				using (SqlConnection conn = Data.OpenConnection(m_tConnectionString))
				{
					IntInt[] rows = Batches.ListAsIntInt(conn, m_iBatchID, false/*alphabetize*/);
					bool done = false;
					// The batch rows are read before the transaction starts, so only the inserts
					// and recalculations are inside it.
					SqlTransaction transaction = conn.BeginTransaction();
					try
					{
						Total = rows.Length;
						string total = rows.Length.ToString();
						EmployeeLeaveEarned leave = new EmployeeLeaveEarned();
						leave.CreditSeconds = m_iCredit;
						leave.Effective = m_dtEffective;
						leave.Note = m_tNote;
						leave.TypeID = m_iTypeID;
						foreach (IntInt row in rows)
						{
							lock (this)
							{
								m_iProgress++;
								m_tCurrentText = "Crediting " + m_iProgress.ToString() + " of " + total;
							}
							leave.EmployeeID = row.X;
							leave.Insert(transaction, false/*commit*/);
							EmployeeLeaves.Recalc(transaction, row.X, m_dtEffective);
							// Cancel is checked after a row is fully processed, and that row is
							// then rolled back with all the others. Cancelling during the first of
							// 3 rows still leaves none credited.
							done = Cancel;
							if (done) break;
						}
						if (done) transaction.Rollback();
						else transaction.Commit();
					}
					catch
					{
						// Rollback failures are ignored so that the original exception is the one
						// rethrown.
						if (!done)
						{
							try {transaction.Rollback();} catch {}
							throw;
						}
					}
				}
			}
			catch (Exception exception)
			{
				Exception = exception;
			}
		}
	}
}
