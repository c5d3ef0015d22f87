/*
 * Extends EmployeeOrg with the display names, hire date, last position and leave keeper details
 * that a select returns alongside the IDs.
 */
using WelleFen;

namespace WellaRia
{
	public class EmployeeOrgSelect : EmployeeOrg
	{
		public NullableDate		DOH=NullableDate.Null;
		public string			Shift;
		public string			Division;
		public string			Department;
		public string			Manager;
		public string			Location;
		public string			LastPosition;
		public NullableInt		LastPositionID;
		public string			EmploymentStatus;
		public string			LeaveKeeper="";
		public NullableInt		LeaveKeeperID=NullableInt.Null;
		public string			LeaveKeeperEmail="";
	}
}
