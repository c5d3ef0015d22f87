/*
 * Adds person and training display fields, which are filled only from the filtered list results.
 */
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	#region ClassInfo
	public class PersonXTrainingSelect : PersonXTrainingX
	{
		#region "Fields"
		public int PersonID;
		public string PersonListAs;
		public string Training;
		#endregion
	}
	#endregion
}
