using System;
using System.Data.SqlClient;
using WelleFen;
using WellaRia;

namespace SelriVel
{
	/// <summary>
	/// One choice of ctlSelectOrgFilter: all employees, active employees, or the employees of one
	/// manager, department, division, location or shift (Filter names the kind, ID the item).
	/// </summary>
	public class SelectedOrgFilter
	{
		public OrgFilterOptionEnum Filter;
		public int ID;
		public string Text;

		public SelectedOrgFilter(OrgFilterOptionEnum filter, int id, string text)
		{
			Filter = filter;
			ID = id;
			Text = text;
		}

		public override string ToString()
		{
			return Text;
		}

		/// <summary>
		/// The employees this choice stands for; for an organisation item, active ones only.
		/// </summary>
		public IListItem[] List(SqlConnection openConnection)
		{
			TriState active = TriState.True;
			switch (Filter)
			{
				case OrgFilterOptionEnum.Managers: return Employees.ListInManager(openConnection, ID, active);
				case OrgFilterOptionEnum.Departments: return Employees.ListInDepartment(openConnection, ID, active);
				case OrgFilterOptionEnum.Divisions: return Employees.ListInDivision(openConnection, ID, active);
				case OrgFilterOptionEnum.Locations: return Employees.ListAtLocation(openConnection, ID, active);
				case OrgFilterOptionEnum.Shifts: return Employees.ListInShift(openConnection, ID, active);
				case OrgFilterOptionEnum.Active: return Employees.List(openConnection, active);
				default: return Employees.List(openConnection);
			}
		}

		public EmployeeOrgFilter GetEmployeeOrgFilter()
		{
			EmployeeOrgFilter filter = new EmployeeOrgFilter();
			switch (Filter)
			{
				case OrgFilterOptionEnum.Managers: filter.ManagerID.ID = ID; break;
				case OrgFilterOptionEnum.Departments: filter.DepartmentID.ID = ID; break;
				case OrgFilterOptionEnum.Divisions: filter.DivisionID.ID = ID; break;
				case OrgFilterOptionEnum.Locations: filter.LocationID.ID = ID; break;
				case OrgFilterOptionEnum.Shifts: filter.ShiftID.ID = ID; break;
			}
			if (Filter != OrgFilterOptionEnum.All)
				filter.Active.Raise();
			return filter;
		}
	}
}
