/*
 * Plain data holder that pairs an employee ID with a manager key and has no logic.
 */
namespace WellaRia
{
	#region ImportDbManagerFromLDAPResult
    public class ImportDbManagerFromLDAPResult
	{
        public int EmployeeID;
        public string ManagerKey;
	}
	#endregion ImportDbManagerFromLDAPResult
}
