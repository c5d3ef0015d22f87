/*
 * Extends the in/out status record with the employee, status display and contact fields read from
 * a select.
 */
namespace WellaRia
{
	public class EmployeeInOutStatusSelect : EmployeeInOutStatus2
	{
		public string	Employee;
		public int		EmployeeID;
		public int		Color;
		public string	Status;
		public bool		In;
		public string	ExtendedWorkPhone="";
		public string	MobilePhone="";
		public string	Source="";
		public string	WorkPhone="";
		public string	Extension="";
	}
}
