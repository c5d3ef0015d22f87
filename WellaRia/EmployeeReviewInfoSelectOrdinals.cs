/*
 * Resolves the next and last performance review column positions once in the constructor. For each
 * row it then reads both dates through NullableDate.Read into an EmployeeReviewInfoSelect.
 */
using System.Data;
using WelleFen;

namespace WellaRia
{
	internal class EmployeeReviewInfoSelectOrdinals
	{
		public EmployeeReviewInfoSelectOrdinals(IDataReader reader)
		{
			m_iNextPerformanceReviewOrdinal=
				reader.GetOrdinal("Next Performance Review");
			m_iLastPerformanceReviewOrdinal=
				reader.GetOrdinal("Last Performance Review");
		}
		public void FillObjectFromReader(EmployeeReviewInfoSelect employee,
																	IDataReader reader)
		{
			employee.NextPerformanceReview=
				NullableDate.Read(reader,m_iNextPerformanceReviewOrdinal);
			employee.LastPerformanceReview=
				NullableDate.Read(reader,m_iLastPerformanceReviewOrdinal);
		}
		private int m_iNextPerformanceReviewOrdinal;
		private int m_iLastPerformanceReviewOrdinal;
	}
}
