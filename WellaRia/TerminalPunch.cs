/*
 * Records one terminal punch through spTerminalPunch. The parameters depend on the server version:
 * in/out mode from 109, work code and a text employee number from 116, and before 116 an integer
 * badge parsed from EmployeeNumber.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using WelleFen;

namespace WellaRia{
	public class TerminalPunch
	{
		public string 			EmployeeNumber="";
		public int   		   	VerifyMode;
		public DateTime			Time=DateTime.MinValue;
		public int			InOutMode;
		public int			WorkCode;

		public void	Save(SqlConnection openConnection, int terminalID)
		{
			MySave(Data.CreateSqlCommand("spTerminalPunch", openConnection), Company.GetServerVersion(openConnection), terminalID);
		}

		public void	Save(SqlTransaction transaction, int terminalID)
		{
			MySave(Data.CreateSqlCommand("spTerminalPunch", transaction), Company.GetServerVersion(transaction), terminalID);
		}
		
		private void	MySave(SqlCommand command, int v, int terminalID)
		{
			SqlParameterCollection	parameters=command.Parameters;

		        parameters.Add("@terminal_id", SqlDbType.Int).Value=terminalID;
		        // Time must be set before saving, because its DateTime.MinValue default lies
		        // outside the range of the SQL datetime type.
		        parameters.Add("@stamp", SqlDbType.DateTime).Value=Time;

		        if (v>=109)
			        parameters.Add("@in_out_mode", SqlDbType.Int).Value=InOutMode;

		        if (v>=116)
		        {
			       	parameters.Add("@work_code", SqlDbType.Int).Value=WorkCode;
			        parameters.Add("@employee_number", SqlDbType.VarChar, 50).Value=EmployeeNumber;
		        }
		        else
		        {
				// On versions before 116, for example, "0042" is sent as badge 42, and "A12"
				// raises the upgrade message.
				int		n;
				try
				{
					n=int.Parse(EmployeeNumber);
				}
				catch
				{
					throw new ApplicationException("Upgrade your database. With this version of the database, the employee number/enrollment number in terminal must be an integer, "+EmployeeNumber);
				}
		        	parameters.Add("@badge", SqlDbType.Int).Value=n;	
		        }

			command.ExecuteNonQuery();
		}
	}
}
