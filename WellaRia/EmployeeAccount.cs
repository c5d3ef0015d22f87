/*
 * Holds an employee's account name, binds it as the @account NVarChar(50) parameter, and saves it
 * through Employees.Update.
 */
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	public class EmployeeAccount
	{
		public string	Account;

		internal void FillParameters(SqlParameterCollection parameters)
		{
			parameters.Add("@account",SqlDbType.NVarChar,50).Value=Account;
		}
		public void Update(SqlTransaction transaction,int employeeID)
		{
			Employees.Update(transaction,this,employeeID);
		}
	}
}
