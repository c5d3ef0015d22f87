/*
 * Adds the employee's name to a new-hire checklist row returned by the list.
 */
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	public class EmployeeChecklistNewHireSelect : EmployeeChecklistNewHireX
	{
		//----------------------------------------------------------------
		// Data members
		//----------------------------------------------------------------
		public string EmployeeName;
	}
}
