/*
 * Holds one person-test row and saves it through the static PersonXTests methods, which bind its
 * fields via FillParameters. The row carries no person field, so Insert takes the person ID as an
 * argument and passes it on.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	#region ClassInfo
	/// <summary>
	/// PersonXTest is a simple class that represents a row from the table person_test
	/// </summary>
	public class PersonXTest
	{
		#region "Fields"
		public int TestID;
		public DateTime Taken;
		public string Score;
		#endregion

		#region "Infrastructure"
		internal void FillParameters(SqlParameterCollection parameters)
		{
			parameters.Add("@test_id", SqlDbType.Int).Value = TestID;
			// Taken is sent as an integer day count produced by
			// NullableDate.ConvertDateTimeToDaysPast1900, not as a datetime. The list and select
			// results return it as a datetime column.
			parameters.Add("@taken", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(Taken);
			parameters.Add("@score", SqlDbType.NVarChar, 50).Value = Score;
		}

		#region "Insert"
		/// <summary>
		/// Returns the new item ID that the insert procedure reports.
		/// </summary>
		public int Insert(SqlConnection openConnection, int personID)
		{
			return PersonXTests.Insert(openConnection, this, personID);
		}

		public int Insert(SqlTransaction transaction, int personID)
		{
			return PersonXTests.Insert(transaction, this, personID);
		}
		#endregion

		#region "Update"
		/// <summary>
		/// Update the database with the current values of the fields in the passed in parameter.
		/// </summary>
		/// <param name="openConnection">The database connection</param>
		/// <param name="itemID">The current itemID of the record</param>
		public void Update(SqlConnection openConnection, int itemID)
		{
			PersonXTests.Update(openConnection, this, itemID);
		}

		/// <summary>
		/// Update the database with the current values of the fields in the passed in parameter.
		/// </summary>
		/// <param name="transaction">The database transaction</param>
		/// <param name="itemID">The current itemID of the record</param>
		public void Update(SqlTransaction transaction, int itemID)
		{
			PersonXTests.Update(transaction, this, itemID);
		}
		#endregion
		#endregion
	}
	#endregion
}
