/*
 * Adds the EmployeeID, Employee and EmployeeFullName values that a select fills.
 */
using System.Web;

namespace WellaRia
{	public class EmployeeCommunicationSelect : EmployeeCommunicationX
	{	public int					EmployeeID;
		public string				Employee;
		public string				EmployeeFullName;
		public EmployeeCommunicationSelect()
		{
		}
	}
}
