/*
 * Holds one person-training row and saves it through the static PersonXTrainings methods, which
 * bind its fields via FillParameters. Completed and Expires start as NullableDate.Null and
 * Comments starts as an empty string, so a new row has defined values for all three before
 * anything is assigned.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	#region ClassInfo
	/// <summary>
	/// PersonXTraining is a simple class that represents a row from the table person_training
	/// </summary>
	public class PersonXTraining
	{
		#region "Fields"
		public int TrainingID;
		public NullableDate Completed = NullableDate.Null;
		public DateTime Began;
		public NullableDate Expires = NullableDate.Null;
		public decimal Hours;
		public string Comments = "";
		#endregion

		#region "Infrastructure"
		/// <summary>
		/// Dates are sent as integer day counts. The version gates the newer parameters: at 152 or
		/// above, expires, hours and comments are bound too. At 151, for example, only training,
		/// began and completed go out, and whatever Expires, Hours and Comments hold is not sent.
		/// </summary>
		internal void FillParameters(int version, SqlParameterCollection parameters)
		{
			parameters.Add("@training_id", SqlDbType.Int).Value = TrainingID;
			parameters.Add("@began_day_past_1900", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(Began);
			parameters.Add("@completed_day_past_1900", SqlDbType.Int).Value = Completed.ToDaysPast1900();
			if (version >= 152)
			{
				parameters.Add("@expires_day_past_1900", SqlDbType.Int).Value = Expires.ToDaysPast1900();
				parameters.Add("@hours", SqlDbType.Decimal).Value = Hours;
				parameters.Add("@comments", SqlDbType.NVarChar, 50).Value = Comments;
			}
		}

		#region "Insert"
		public int Insert(SqlConnection openConnection, int personID)
		{
			return PersonXTrainings.Insert(openConnection, this, personID);
		}

		public int Insert(SqlTransaction transaction, int personID)
		{
			return PersonXTrainings.Insert(transaction, this, personID);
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
			PersonXTrainings.Update(openConnection, this, itemID);
		}

		/// <summary>
		/// Update the database with the current values of the fields in the passed in parameter.
		/// </summary>
		/// <param name="transaction">The database transaction</param>
		/// <param name="itemID">The current itemID of the record</param>
		public void Update(SqlTransaction transaction, int itemID)
		{
			PersonXTrainings.Update(transaction, this, itemID);
		}
		#endregion
		#endregion
	}
	#endregion
}
