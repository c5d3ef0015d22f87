/*
 * Adds person and test display fields, which are filled only from select and list results.
 */
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	#region ClassInfo
	public class PersonXTestSelect : PersonXTestX
	{
		#region "Fields"
		public int PersonID;
		public string PersonListAs;
		public string Test;
		#endregion
	}
	#endregion
}
