/*
 * Holds an employee-filter choice as a grouping kind plus the key of the chosen group. It can
 * produce the matching employee list through a caller-supplied delegate, or an EmployeeOrgFilter
 * with the right ID field set. ctlComboBoxListView stores one in each selectable tree node's Tag.
 */
using System.Data.SqlClient;
using WelleFen;
using WellaRia;

namespace ZenlaBex
{ 
	public class SelectedFilter
	{
		public SelectedFilterEnum Filter;
		public int ID;

        /// <summary>
        /// Called only from List, and only for kinds other than All and Active, so those two can be
        /// built with null.
        /// </summary>
        private SqlConnectionIntDelegateReturnListItemsDelegate m_oListEmployeesDelegate;
		/// <summary>
		/// Compares kind and ID only, not the delegate; a null target throws
		/// NullReferenceException.
		/// </summary>
		public bool Equals(SelectedFilter target)
		{
			return target.Filter == Filter && target.ID == ID;
		}
		public SelectedFilter(SelectedFilterEnum filter,SqlConnectionIntDelegateReturnListItemsDelegate fnList, int id)
        { 
  			Filter = filter;
			m_oListEmployeesDelegate = fnList;
			ID = id;
		}
		/// <summary>
		/// The All and Active kinds query every employee or only active ones and ignore ID. Any
		/// other kind passes the connection and ID to the stored delegate.
		/// </summary>
		public ListItem[] List(SqlConnection openConnection)
		{
			switch (Filter)
			{
				case SelectedFilterEnum.All:
					return Employees.List(openConnection);
				case SelectedFilterEnum.Active:
					return Employees.List(openConnection, true);
				default:
					return m_oListEmployeesDelegate(openConnection,ID);
			}
		}
        public EmployeeOrgFilter GetEmployeeOrgFilter(bool showActive)
        {
            return GetEmployeeOrgFilter((object)showActive);
        }
        /// <summary>
        /// Defaults to showing active employees, going through the bool overload and then boxing.
        /// </summary>
        public EmployeeOrgFilter GetEmployeeOrgFilter()
        {
            return GetEmployeeOrgFilter(true);
        }
        /// <summary>
        /// Exactly one ID field is set for the five grouping kinds. For example, Department with ID
        /// 7 sets DepartmentID.ID to 7. All and Active leave every ID field untouched, and the
        /// Active value is always set from the argument.
        /// </summary>
        public EmployeeOrgFilter GetEmployeeOrgFilter(object showActive)
        {
            EmployeeOrgFilter filter = new EmployeeOrgFilter();
            if (Filter == SelectedFilterEnum.Department)
                filter.DepartmentID.ID = ID;
            else if (Filter == SelectedFilterEnum.Manager)
                filter.ManagerID.ID = ID;
            else if (Filter == SelectedFilterEnum.Location)
                filter.LocationID.ID = ID;
            else if (Filter == SelectedFilterEnum.Division)
                filter.DivisionID.ID = ID;
            else if (Filter == SelectedFilterEnum.Shift)
                filter.ShiftID.ID = ID;
            filter.Active.Value = showActive;
            return filter;
        }
	}
}
