/*
 * Collects optional organisational criteria for selecting employees and hands them to
 * Batches.Prepare, which returns an int for the prepared batch; two factories build filters for a
 * single employee or a department.
 */
using System;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia {
	[Serializable]
	public class EmployeeOrgFilter {
		/// <summary>
		/// All nine criteria are passed at once; fields left at new NullableInt() or new TriState()
		/// go through in their default state.
		/// </summary>
		public int Batch(SqlConnection openConnection) {
			return Batches.Prepare(openConnection, ManagerID, NoManager, EmployeeID, DepartmentID, DivisionID, ShiftID, LocationID, EmploymentStatusID, Active);
		}
		/// <summary>
		/// Only EmployeeID is set; every other criterion keeps its default.
		/// </summary>
		public static EmployeeOrgFilter Employee(int employeeID) {
			EmployeeOrgFilter filter = new EmployeeOrgFilter();
			filter.EmployeeID.ID = employeeID;
			return filter;
		}
		public static EmployeeOrgFilter Department(int departmentID) {
			EmployeeOrgFilter filter = new EmployeeOrgFilter();
			filter.DepartmentID.ID = departmentID;
			return filter;
		}
		public NullableInt ManagerID = new NullableInt();
		public NullableInt ShiftID = new NullableInt();
		public NullableInt LocationID = new NullableInt();
		public NullableInt DepartmentID = new NullableInt();
		public NullableInt EmployeeID = new NullableInt();
		public bool NoManager;
		public NullableInt DivisionID = new NullableInt();
		public NullableInt EmploymentStatusID = new NullableInt();
		public TriState Active = new TriState();
	}
}
