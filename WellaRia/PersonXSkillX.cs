/*
 * Adds the SkillID key to a skill row, so an update can take the record's identity from the object
 * itself instead of a separate argument.
 */
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	#region ClassInfo
	public class PersonXSkillX : PersonXSkill
	{
		#region "Fields"
		public int SkillID;
		#endregion

		#region "Infrastructure"
		public void Update(SqlConnection openConnection)
		{
			PersonXSkills.Update(openConnection, this);
		}

		public void Update(SqlTransaction transaction)
		{
			PersonXSkills.Update(transaction, this);
		}

		internal new void FillParameters(SqlParameterCollection parameters)
		{
			base.FillParameters(parameters);
			parameters.Add("@skill_id", SqlDbType.Int).Value = SkillID;
		}
		#endregion
	}
	#endregion
}
