using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	/// <summary>
	/// Selects a set of employees enrolled in an leave plan
	/// </summary>
	public class LAPEnrollment
	{
		/// <summary>
		/// Name of the Employee
		/// </summary>
		public string Employee;
		/// <summary>
		/// Primary Key of the Employee
		/// </summary>
		public int EmployeeID;
		/// <summary>
		/// Name of the Leave Allowance Plan
		/// </summary>
		public string Enrollment;
	}
}
