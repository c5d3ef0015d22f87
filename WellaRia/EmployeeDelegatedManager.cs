/*
 * Holds an employee's delegated manager ID and writes it through the
 * spEmployeeUpdateDelegatedManager procedure, over either a transaction or an open connection.
 * Both Update overloads fetch the server version first and pass the prepared command to MyUpdate,
 * which binds the parameters and runs it.
 */
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	public class EmployeeDelegatedManager
	{

		public NullableInt		DelegatedManagerID=NullableInt.Null;

		internal void FillParameters(SqlParameterCollection parameters)
		{
			parameters.Add("@delegated_manager_id",SqlDbType.Int).Value=DelegatedManagerID.Value;
		}
		public void Update(SqlTransaction transaction,int employeeID)
		{
			int serverVersion=Company.GetServerVersion(transaction);
			MyUpdate(Data.CreateSqlCommand("spEmployeeUpdateDelegatedManager",transaction),serverVersion,
																employeeID);
		}
		public void Update(SqlConnection openConnection,int employeeID)
		{
			int serverVersion=Company.GetServerVersion(openConnection);
			MyUpdate(Data.CreateSqlCommand("spEmployeeUpdateDelegatedManager",openConnection),serverVersion,
																employeeID);
		}
		private void MyUpdate(SqlCommand command,int version,int employeeID)
		{
			// On servers below version 116 the method returns before any parameter is bound, so
			// the command is never executed.
			if(version < 116)
				return;
			SqlParameterCollection parameters=command.Parameters;
			parameters.Add("@employee_id",SqlDbType.Int).Value=employeeID;
			FillParameters(parameters);
			command.ExecuteNonQuery();
		}
	}
}
