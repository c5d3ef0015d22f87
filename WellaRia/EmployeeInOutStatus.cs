/*
 * Holds a status ID, a return date-time and a comment, parses the return time from text, and
 * copies all three into SQL parameters; EmployeeInOutStatus2 adds a LastUpdated date.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia {
	public class EmployeeInOutStatus {
		internal void FillParameters(SqlParameterCollection parameters) {
			parameters.Add("@status_id", SqlDbType.Int).Value = StatusID;
			parameters.Add("@return", SqlDbType.DateTime).Value = Returning.Value;
			parameters.Add("@comment", SqlDbType.VarChar, 50).Value = Comment;
		}
		/// <summary>
		/// If the text does not parse on its own, today's short date is put in front and it is
		/// parsed again, so "14:30" becomes today at 14:30; a second failure propagates.
		/// </summary>
		public void ParseReturning(string t) {
			try {
				Returning = NullableDate.Parse2(t);
			} catch {
				Returning = NullableDate.Parse2(DateTime.Today.ToShortDateString() + " " + t);
			}
		}
		public int StatusID;
		public NullableDate Returning = NullableDate.Null;
		public string Comment;
	}
	public class EmployeeInOutStatus2 : EmployeeInOutStatus {
		public NullableDate LastUpdated = NullableDate.Null;
	}
}
