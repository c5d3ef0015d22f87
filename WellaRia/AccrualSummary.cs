using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	/// <summary>
	/// Summary for Latest/Total Accruals
	/// </summary>
	public class AccrualSummary : ListItem
	{
		/// <summary>
		/// Accrual rate in seconds
		/// </summary>
		public int RateSeconds;
		/// <summary>
		/// The payroll period
		/// </summary>
		public string Period;
		/// <summary>
		/// The payroll period ID
		/// </summary>
		public NullableInt PeriodID;
		/// <summary>
		/// Accrual rate in seconds per year ("annualized rate")
		/// </summary>
		public int AnnualizedRateSeconds;
	}
}
