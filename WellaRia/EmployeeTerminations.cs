/*
 * Holds termination details, writes them as stored procedure parameters that depend on the server
 * version, and saves through Employees.Update; EmployeeTerminationSelect adds display names for
 * the reason and the exit interviewer.
 */
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia {
	public class EmployeeTermination2 {
		internal void FillParameters(SqlParameterCollection parameters, int serverVersion) {
			parameters.Add("@reason", SqlDbType.Text).Value = Reason;
			parameters.Add("@rehire", SqlDbType.Bit).Value = Rehire;
			// Dates are sent as day counts from ToDaysPast1900, not as DateTime values.
			parameters.Add("@terminated", SqlDbType.Int).Value = Terminated.ToDaysPast1900();
			// From version 91 the reason ID is sent; from 213 both exit-interview values are
			// added, so a version-90 server receives only the first three parameters.
			if(serverVersion >= 91) {
				parameters.Add("@reason_id", SqlDbType.Int).Value = TerminationReasonID.Value;
			}
			if(serverVersion >= 213) {
				parameters.Add("@exit_interview_by_employee_id", SqlDbType.Int).Value = ExitInterviewByEmployeeID.Value;
			}
			if(serverVersion >= 213) {
				parameters.Add("@exit_interview_day", SqlDbType.Int).Value = ExitInterview.ToDaysPast1900();
			}
		}
		public void Update(SqlTransaction transaction, int employeeID) {
			Employees.Update(transaction, this, employeeID);
		}
		public NullableInt TerminationReasonID = NullableInt.Null;
		public NullableInt ExitInterviewByEmployeeID = NullableInt.Null;
		public NullableDate ExitInterview = NullableDate.Null;
		public string Reason;
		public bool Rehire;
		public NullableDate Terminated;
	}

	public class EmployeeTerminationSelect : EmployeeTermination2 {
		public string TerminationReason = "";
		public string ExitInterviewByEmployee = "";
	}
}
