/*
 * Adds the ItemID key to a test row, so Update reads the record's identity from the object.
 */
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	#region ClassInfo
	public class PersonXTestX : PersonXTest
	{
		#region "Fields"
		public int ItemID;
		#endregion

		#region "Infrastructure"
		public void Update(SqlConnection openConnection)
		{
			PersonXTests.Update(openConnection, this);
		}

		public void Update(SqlTransaction transaction)
		{
			PersonXTests.Update(transaction, this);
		}
		#endregion
	}
	#endregion
}
