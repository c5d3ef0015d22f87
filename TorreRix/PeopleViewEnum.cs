/*
 * People list views numbered from zero; UserSettings saves the choice as int.
 */
namespace TorreRix
{
	public enum PeopleViewEnum : int
	{
		Employees,
		DepartmentsEmployees,
		LocationsEmployees,
		ManagersEmployee,
		EmployeesInactive,
	}
}
