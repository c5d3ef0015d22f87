/*
 * Declares an injury record type that so far has only an empty constructor.
 */
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia{
	public class EmployeeInjury{
		public EmployeeInjury(){}
	}
}
