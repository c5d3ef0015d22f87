/*
 * Applicant plus display text for period, stage, recruiter and requisition.
 */
namespace WellaRia
{
	public class ApplicantSelect : Applicant
	{
		public string PayRangePeriod;
		public string Stage;
		public string Recruiter;
		public string Requisition;
	}
}
