/*
 * Adds employee and enrollment text to an EmployeeCOBRAX record.
 */
using System.Data.SqlClient;

namespace WellaRia
{
	public class EmployeeCOBRASelect : EmployeeCOBRAX
	{
		//--------------------------------------------------------------------
		// Data members
		//--------------------------------------------------------------------
		public	string	Employee;
		public	string	Enrollment;

	}
}
