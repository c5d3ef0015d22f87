/*
 * Carries a leave note, recertify date, ongoing flag and holiday plan ID, writes them as
 * parameters according to the database version, and saves through Employees.Update.
 */
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia {
	public class EmployeeLeaveInfo {
		internal void FillParameters(int version, SqlParameterCollection parameters) {
			parameters.Add("@note", SqlDbType.Text).Value = Note;
			parameters.Add("@recertify", SqlDbType.Int).Value = Recertify.ToDaysPast1900();
			parameters.Add("@ongoing", SqlDbType.Bit).Value = Ongoing;
			// Databases below version 158 get only the first three parameters; from 158 on,
			// HolidayPlanID is sent as well.
			if(version >= 158) {
				parameters.Add("@holiday_plan_id", SqlDbType.Int).Value = HolidayPlanID;
			}
		}
		public void Update(SqlTransaction transaction, int employeeID) {
			Employees.Update(transaction, this, employeeID);
		}
		public bool Ongoing;
		public NullableDate Recertify;
		public string Note;
		public int HolidayPlanID;
	}
}
