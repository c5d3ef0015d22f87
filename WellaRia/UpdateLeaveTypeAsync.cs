/*
 * Runs a leave type update and the per-employee recalculation that follows it inside one
 * transaction, while another thread polls progress and may ask to cancel. Save does the work, and
 * Total, GetCurrent, Cancel and Exception are the shared state, each read or written under
 * lock(this). Errors from Save are caught and stored in Exception for the polling side to pick up
 * instead of being thrown.
 */
namespace WellaRia
{
    using System;
    using System.Data.SqlClient;
    using WelleFen;

	public class UpdateLeaveTypeAsync : IAsyncProgress
	{
        private string m_tConnectionString;
        public LeaveTypeX Type;

        public UpdateLeaveTypeAsync(string connectionString, LeaveTypeX type)
        {
            Type = type;
            m_tConnectionString = connectionString;
        }

        public void Save()
        {
            try
            {
                using(SqlConnection connection = 
                          Data.OpenConnection(m_tConnectionString))
                {
                    bool fCancel = false;
                    SqlTransaction transaction = connection.BeginTransaction();
                    try
                    {
                        // Affected employees are listed before the type is updated, inside the
                        // same transaction, and Total is set from their count before the loop
                        // starts.
                        IListItem[] employees = LeaveTypes.ListAffectedEmployees(transaction, 
                            Type.TypeID);
                        Total = employees.Length;
                        Type.Update(transaction);
                        foreach(IListItem employee in employees)
                        {
                            lock(this)
                            {
                                m_tCurrentText = employee.Text;
                                // Progress is bumped before Recalc, so GetCurrent reports the
                                // employee being worked on. Example: with 3 employees, cancelling
                                // during the second recalc leaves progress at 2 and rolls
                                // everything back, the type update included.
                                m_iProgress++;
                            }
                            EmployeeLeaves.Recalc(transaction, employee.Key, Type.TypeID);
                            // Cancel is checked only after each Recalc completes, so the current
                            // employee finishes before the loop stops.
                            if (Cancel)
                            {
                                fCancel = true;
                                break;
                            }
                        }
                        if (fCancel)
                            transaction.Rollback();
                        else
                            transaction.Commit();
                    }
                    catch
                    {
                        // On an error, a rollback is attempted, its own failure is ignored, and
                        // the original exception is rethrown to the outer catch. Once fCancel is
                        // set, an exception from the cancel rollback is not rethrown.
                        if (!fCancel)
                        {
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
                }
            }
            catch (Exception e)
            {
                Exception = e;
            }
        }

		private string m_tCurrentText = "";
		private int m_iProgress = 0;
		private int m_iTotal = 0;
		private Exception m_oException = null;
		private bool m_fCancel = false;

		public Exception Exception
		{
			get
			{
				lock(this)
				{
					return m_oException;
				}
			}
			set
			{
				lock(this)
				{
					m_oException = value;
				}
			}
		}

		public void GetCurrent(out string text, out int progress)
		{
			lock(this)
			{
				progress = m_iProgress;
				text = m_tCurrentText;
			}
		}

		public int Total
		{
			get
			{
				lock(this)
				{
					return m_iTotal;
				}
			}
			set
			{
				lock(this)
				{
					m_iTotal = value;
				}
			}
		}

		public bool Cancel
		{
			get
			{
				lock(this)
				{
					return m_fCancel;
				}
			}
			set
			{
				lock(this)
				{
					m_fCancel = value;
				}
			}
		}
	}
}
