/*
 * Adds an employee ID to the COBRA record, so the record fills its own @employee_id and saves
 * through EmployeeCOBRAs without a separate ID.
 */
using System.Data;
using System.Data.SqlClient;

namespace WellaRia
{
	public class EmployeeCOBRAX : EmployeeCOBRA
	{
		internal void FillParameters(int serverVersion,SqlParameterCollection parameters)
		{
			base.FillParameters(serverVersion,parameters);
			parameters.Add("@employee_id",SqlDbType.Int).Value = EmployeeID;
		}

		#region Update

		public void Update(SqlConnection openConnection)
		{
			EmployeeCOBRAs.Update(openConnection,this);
		}

		public void Update(SqlTransaction transaction)
		{
			EmployeeCOBRAs.Update(transaction,this);
		}

		#endregion
		//--------------------------------------------------------------------
		// Data members
		//--------------------------------------------------------------------
		public int	EmployeeID;
	}
}
