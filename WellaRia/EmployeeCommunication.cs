/*
 * Holds one communication's date, note and subject and turns them into stored-procedure
 * parameters. Insert and Update pass this instance to EmployeeCommunications.
 */
using System;
using WelleFen;
using System.Data.SqlClient;

namespace WellaRia
{	public class EmployeeCommunication
	{	public DateTime			DayPast1900;
		public string						Note;
		public string						Subject;

		/// <summary>
		/// The date is sent as an integer day count. Note and Subject go as VarChar with sizes 4000
		/// and 50.
		/// </summary>
		internal void FillParameters(SqlParameterCollection parameters)
		{	parameters.Add("@day_past_1900", System.Data.SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(DayPast1900);
			parameters.Add("@note", System.Data.SqlDbType.VarChar, 4000).Value = Note;
			parameters.Add("@subject", System.Data.SqlDbType.VarChar, 50).Value = Subject;
		}

		/// <summary>
		/// Returns the ID that the insert procedure hands back.
		/// </summary>
		public int Insert(SqlConnection openConnection, int employeeID)
		{	return EmployeeCommunications.Insert(openConnection, this, employeeID);
		}

		public int Insert(SqlTransaction transaction, int employeeID)
		{	return EmployeeCommunications.Insert(transaction, this, employeeID);
		}
		public void Update(SqlConnection openConnection, int communicationID)
		{	EmployeeCommunications.Update(openConnection, this, communicationID);
		}

		public void Update(SqlTransaction transaction, int communicationID)
		{	EmployeeCommunications.Update(transaction, this, communicationID);
		}
	}
}
