/*
 * Adds the last performance review date returned by a select.
 */
using WelleFen;

namespace WellaRia
{
	public class EmployeeReviewInfoSelect : EmployeeReviewInfo
	{
		public NullableDate LastPerformanceReview;
	}
}
