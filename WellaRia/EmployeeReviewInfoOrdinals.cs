/*
 * Looks up the next-review column once per reader, then converts each row's stored day count into
 * the employee's nullable next-review date through DateUtilities.
 */
using System.Data;
using System.Data.SqlClient;

using WelleFen;

namespace WellaRia
{
	internal class EmployeeReviewInfoOrdinals
	{
		private int m_iNextPerformanceReviewOrdinal;

		public EmployeeReviewInfoOrdinals(IDataReader reader)
		{
			m_iNextPerformanceReviewOrdinal = reader.GetOrdinal("Next Performance Review Day past 1900");
		}

		public void FillObjectFromReader(EmployeeReviewInfo employee, IDataReader reader)
		{
			employee.NextPerformanceReview = DateUtilities.ConvertDaysPast1900ToNullableDate(reader, m_iNextPerformanceReviewOrdinal);
		}
	}
}
