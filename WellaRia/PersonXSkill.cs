/*
 * Holds one person-skill row in public fields and saves it. Insert and Update hand the object to
 * the static PersonXSkills methods, which create the stored-procedure command, call back into
 * FillParameters to bind the fields, add the key and execute. Each operation has two overloads,
 * one for an open connection and one for a transaction, and they otherwise behave the same.
 */
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	#region ClassInfo
	/// <summary>
	/// PersonXSkill is a simple class that represents a row from the person_skill table
	/// </summary>
	public class PersonXSkill
	{
		#region "Fields"
		public NullableInt PersonID;
		public int Level;
		public string Skill;
		#endregion

		#region "Infrastructure"
		internal void FillParameters(SqlParameterCollection parameters)
		{
			parameters.Add("@person_id", SqlDbType.Int).Value = PersonID.Value;
			parameters.Add("@level", SqlDbType.Int).Value = Level;
			parameters.Add("@skill", SqlDbType.NVarChar, 50).Value = Skill;
		}

		#region "Insert"
		/// <summary>
		/// Returns the new skill ID that the insert procedure reports through its output parameter.
		/// </summary>
		public int Insert(SqlConnection openConnection)
		{
			return PersonXSkills.Insert(openConnection, this);
		}

		public int Insert(SqlTransaction transaction)
		{
			return PersonXSkills.Insert(transaction, this);
		}
		#endregion

		#region "Update"
		/// <summary>
		/// Update the database with the current values of the fields in the passed in parameter.
		/// </summary>
		/// <param name="openConnection">The database connection</param>
		/// <param name="skillID">The current skillID of the record</param>
		public void Update(SqlConnection openConnection, int skillID)
		{
			PersonXSkills.Update(openConnection, this, skillID);
		}

		/// <summary>
		/// Update the database with the current values of the fields in the passed in parameter.
		/// </summary>
		/// <param name="transaction">The database transaction</param>
		/// <param name="skillID">The current skillID of the record</param>
		public void Update(SqlTransaction transaction, int skillID)
		{
			PersonXSkills.Update(transaction, this, skillID);
		}
		#endregion
		#endregion
	}
	#endregion
}
