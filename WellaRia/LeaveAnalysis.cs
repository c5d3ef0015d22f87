using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	/// <summary>
	/// Row of Leave Analysis (basis of HR Report #6
	/// </summary>
	public class LeaveAnalysisRow
	{
		/// <summary>
		/// The row ID (EmployeeID for the LeaveAnalysisForEmployee report).
		/// </summary>
		public int RowID;
		/// <summary>
		/// The name of the row (CatName for HR Report #6 or the employee name for the
		/// LeaveAnalysisForEmployee report
		/// </summary>
		public string Name;
		/// <summary>
		/// The number of incidents
		/// </summary>
		public int Incidents;
		/// <summary>
		/// The number of hours
		/// </summary>
		public decimal LostHoursPerWeek;
		/// <summary>
		/// The percent of work time
		/// </summary>
		public decimal PercentWorkingTimeLost;
		/// <summary>
		/// The average hours per incident
		/// </summary>
		public decimal AvgHoursPerIncident;
		/// <summary>
		/// Bradford factor
		/// </summary>
		public decimal BradfordFactor;

		/// <summary>
		/// The constructor is internal, so rows can only be created inside this assembly.
		/// LeaveAnalysisRowForEmployee adds no members and differs only in its type, which is how
		/// the report it belongs to is identified.
		/// </summary>
		internal LeaveAnalysisRow()
		{
			//no op
		}
	}
	
	/// <summary>
	/// Row of LeaveAnalysisForEmployee report.
	/// </summary>
	public class LeaveAnalysisRowForEmployee : LeaveAnalysisRow
	{
	}
}
