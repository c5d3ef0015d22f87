/*
 * Holds an employee's termination reason and rehire flag. It writes them as @reason and @rehire
 * parameters and reads them back from the Reason for Termination and Rehire columns. Saving goes
 * through Employees.Update inside a transaction.
 */
using System.Data;
using System.Data.SqlClient;

using WelleFen;

namespace WellaRia
{
	public class EmployeeTermination
	{
		public string Reason;
		public bool Rehire;

		internal void FillParameters(SqlParameterCollection parameters)
		{
			parameters.Add("@reason", SqlDbType.VarChar, 4000).Value = Reason;
			parameters.Add("@rehire", SqlDbType.Bit).Value = Rehire;
		}

		/// <summary>
		/// Only a transaction overload exists, so every save runs inside the caller's transaction.
		/// </summary>
		public void Update(SqlTransaction transaction, int employeeID)
		{
			Employees.Update(transaction, this, employeeID);
		}
	}
	internal class EmployeeTerminationOrdinals
	{
		private int m_iReasonOrdinal;
		private int m_iRehireOrdinal;

		public EmployeeTerminationOrdinals(IDataReader reader)
		{
			m_iReasonOrdinal = reader.GetOrdinal("Reason for Termination");
			m_iRehireOrdinal = reader.GetOrdinal("Rehire");
		}

		public void FillObjectFromReader(EmployeeTermination item, IDataReader reader)
		{
			item.Reason = reader.GetString(m_iReasonOrdinal);
			item.Rehire = reader.GetBoolean(m_iRehireOrdinal);
		}
	}
}
