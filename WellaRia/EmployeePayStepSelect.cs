/*
 * Adds the pay text and filing status name that a select returns.
 */
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	public class EmployeePayStepSelect : EmployeePayStep
	{
		public string 		Pay="";
		public string 		FilingStatus;
	}
}
