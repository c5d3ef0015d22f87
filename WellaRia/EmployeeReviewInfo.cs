/*
 * Holds the next performance review date, binds it as an integer @next_performance_review
 * parameter via ToDaysPast1900, and saves it through Employees.Update.
 */
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	public class EmployeeReviewInfo
	{
		public NullableDate NextPerformanceReview;
		internal void FillParameters(SqlParameterCollection parameters)
		{
			parameters.Add("@next_performance_review",SqlDbType.Int).Value=
				NextPerformanceReview.ToDaysPast1900();
		}
		public void Update(SqlTransaction transaction,int employeeID)
		{
			Employees.Update(transaction,this,employeeID);
		}
	}
}
