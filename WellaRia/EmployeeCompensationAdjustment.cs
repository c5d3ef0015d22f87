/*
 * Carries one adjustment's minimum, maximum and ID, binds them as SQL parameters, and passes
 * saving to EmployeeCompensationAdjustments over an open connection or a transaction.
 */
using System.Data.SqlClient;

namespace WellaRia
{	public class EmployeeCompensationAdjustment
	{	public decimal Minimum;
		public decimal Maximum;
		public int AdjustmentID;
		internal void FillParameters(SqlParameterCollection parameters)
		{	parameters.Add("@min", System.Data.SqlDbType.Decimal).Value = Minimum;
			parameters.Add("@max", System.Data.SqlDbType.Decimal).Value = Maximum;
			parameters.Add("@adjustment_id", System.Data.SqlDbType.Int).Value = AdjustmentID;
		}

		public void Update(SqlConnection openConnection, int compensationID)
		{	EmployeeCompensationAdjustments.Update(openConnection, this, compensationID);
		}

		/// <summary>
		/// Use this overload when the update must commit or roll back with other work in the
		/// transaction.
		/// </summary>
		public void Update(SqlTransaction transaction, int compensationID)
		{	EmployeeCompensationAdjustments.Update(transaction, this, compensationID);
		}
	}
}
