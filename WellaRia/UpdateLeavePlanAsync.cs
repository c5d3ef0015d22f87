/*
 * Saves a leave plan and recalculates the balances of every affected employee inside one
 * transaction. Progress, total, cancel flag and error are kept in fields read and written under
 * lock(this), so another thread can poll or cancel while Save runs. Save lists the affected
 * employees, updates the plan, calls the supplied rate-saving delegate, then recalculates each
 * employee for each ID in TypeIDs. It commits only if not cancelled, and stores any exception
 * instead of throwing it.
 */
using System;
using WelleFen;
using System.Data.SqlClient;

namespace WellaRia
{
	public class UpdateLeavePlanAsync : IAsyncProgress
	{

		public LeavePlanX Plan = new LeavePlanX();

		private string	m_tConnectionString;

		private SqlTransactionDelegate m_fnSaveRates;
		/// <summary>
		/// Must be set before Save whenever any employee is affected, because the inner loop
		/// enumerates it for each employee.
		/// </summary>
		public int[] TypeIDs;
			// the IDs of the leave types and leave batches affected by saving this leave plan

		private Exception m_oException = null;
		public Exception Exception
		{
			get { lock (this) return m_oException; }
			set { lock (this) m_oException = value; }
		}

		private string m_tCurrentText = "";
		private int m_iProgress = 0;
		/// <summary>
		/// Reads the text and count under one lock so the caller never sees the name of one
		/// employee paired with the count of another.
		/// </summary>
		public void GetCurrent(out string	text, out int progress)
		{
			lock (this)
			{
				progress = m_iProgress;
				text = m_tCurrentText;
			}
		}
		private int m_iTotal = 0;
		public int Total
		{
			get { lock (this) return m_iTotal; }
			set { lock (this) m_iTotal = value; }
		}

		private bool m_fCancel = false;
		public bool Cancel
		{
			get { lock (this) return m_fCancel; }
			set { lock (this) m_fCancel = value; }
		}

		public UpdateLeavePlanAsync(string connectionString, SqlTransactionDelegate fnSaveRates)
		{
			m_tConnectionString = connectionString;
			m_fnSaveRates = fnSaveRates;
		}

		public void Save()
		{
			try
			{
				using (SqlConnection oConnection = Data.OpenConnection(m_tConnectionString))
				{
					bool fCancel = false;
					SqlTransaction transaction = oConnection.BeginTransaction();

					try
					{
						IListItem[] employeeItems = LeavePlans.ListAffectedEmployees(transaction, this.Plan.PlanID);
						// Total is set before any work starts, so a poller can show progress
						// against employeeItems.Length.
						Total = employeeItems.Length;

						Plan.Update(transaction);
						m_fnSaveRates(transaction);

						foreach (IListItem item in employeeItems)
						{
							lock (this)
							{
								m_tCurrentText = item.Text;
								m_iProgress++;
							}

							foreach (int iTypeID in TypeIDs)
							{
								// Cancel is checked before each type's recalculation. A cancel
								// breaks this loop, then the employee loop, and the rollback below
								// also discards the plan update and the saved rates.
								fCancel = Cancel;
								if (fCancel)
									break;

								// This will update the balance in EmployeeLeaves and its ErrorCheckValue property but will not commit those changes

								EmployeeLeaves.Recalc(transaction, item.Key, iTypeID);
							}

							if (fCancel)
								break;
						}

						if (fCancel)
							transaction.Rollback();
						else
							transaction.Commit();
					}
					catch
					{
						if (!fCancel)
						{
							// Errors from Rollback itself are ignored, so the original exception
							// is the one rethrown to the outer catch.
							try
							{
								transaction.Rollback();
							}
							catch {}
							throw;
						}

					}

				}
			}
			catch (Exception oException)
			{
				// Any failure, including opening the connection, ends up here, so after Save
				// returns the caller has to check Exception to learn whether it worked.
				Exception = oException;
			}

		}

	}
}
