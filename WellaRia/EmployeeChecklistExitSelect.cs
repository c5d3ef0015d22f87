/*
 * Adds the employee's name to an exit-checklist row returned by the list.
 */
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	public class EmployeeChecklistExitSelect : EmployeeChecklistExitX
	{
		//----------------------------------------------------------------
		// Data members
		//----------------------------------------------------------------
		public string EmployeeName;
	}
}
