/*
 * Holds an employee's leave accrual multiplier and override seconds and writes them through a
 * stored procedure, on a connection or within a transaction. Both Update overloads check the
 * server version first and skip the write entirely below 120.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia {
	public class LeaveAccrualOverride {
		/// <summary>
		/// Treats the multiplier as default within 0.01 of 1, so 1.005 with no override counts as
		/// default while 1.02 does not.
		/// </summary>
		public bool IsDefault() {
			return SecondsOverride == 0 && LeaveAccrualMultiplier >= 0.99m && LeaveAccrualMultiplier <= 1.01m;
		}
		public void Update(SqlConnection openConnection, int employeeID) {
			// On servers older than 120 the call returns without writing and without an error.
			if(Company.GetServerVersion(openConnection) < 120) {
				return;
			}
			MyUpdate(Data.CreateSqlCommand("dbo.spEmployeeUpdateLeaveAccrualMultiplier", openConnection), employeeID);
		}
		public void Update(SqlTransaction transaction, int employeeID) {
			if(Company.GetServerVersion(transaction) < 120) {
				return;
			}
			MyUpdate(Data.CreateSqlCommand("dbo.spEmployeeUpdateLeaveAccrualMultiplier", transaction), employeeID);
		}
		private void MyUpdate(SqlCommand command, int employeeID) {
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@employee_id", SqlDbType.Int).Value = employeeID;
			MyFillParameters(parameters);
			command.ExecuteNonQuery();
		}
		private void MyFillParameters(SqlParameterCollection parameters) {
			SqlParameter multiplierParameter = parameters.Add("@leave_accrual_multiplier", SqlDbType.Decimal, 5);
			// Precision 9 with scale 4 allows up to five integer digits and four decimals, for
			// example 12345.6789.
			multiplierParameter.Precision = 9;
			multiplierParameter.Scale = 4;
			multiplierParameter.Value = LeaveAccrualMultiplier;
			parameters.Add("@override", SqlDbType.Int).Value = SecondsOverride;
		}
		public int SecondsOverride = 0;
		public decimal LeaveAccrualMultiplier = 1m;
	}
}
