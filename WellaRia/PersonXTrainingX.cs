/*
 * Adds the ItemID key to a training row, so Update takes the record's identity from the object.
 */
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	#region ClassInfo
	public class PersonXTrainingX : PersonXTraining
	{
		#region "Fields"
		public int ItemID;
		#endregion

		#region "Infrastructure"
		public void Update(SqlConnection openConnection)
		{
			PersonXTrainings.Update(openConnection, this);
		}

		public void Update(SqlTransaction transaction)
		{
			PersonXTrainings.Update(transaction, this);
		}
		#endregion
	}
	#endregion
}
