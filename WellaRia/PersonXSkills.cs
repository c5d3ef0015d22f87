/*
 * Runs the person-skill stored procedures. Every Update or Insert overload builds a command on a
 * connection or a transaction and ends in one private method, which binds the row through
 * FillParameters, adds @skill_id and executes. Listing either returns the raw reader or turns each
 * row into a PersonXSkillSelect. Column positions are resolved once, and a chain of ordinal
 * classes fills the object, each level calling its base before setting its own fields.
 */
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	/// <summary>
	/// Adds the display text that the list procedure returns in its "Person Name" column.
	/// </summary>
	public class PersonXSkillSelect : PersonXSkillX
	{
		public string PersonListAs;
	}


	/// <summary>
	/// PersonXSkills is a static class that manipulates the person_skill table in the database.
	/// </summary>
	/// <remarks>
	/// Currently you can only update, insert and list skills through this class
	/// </remarks>
	public class PersonXSkills
	{
		#region "Update"
		public static void Update(SqlConnection openConnection, PersonXSkillX skill)
		{
			Update(openConnection, skill, skill.SkillID);
		}

		public static void Update(SqlConnection openConnection, PersonXSkill skill, int skillID)
		{
			Update(Data.CreateSqlCommand("spPersonXSkillUpdate", openConnection), skill, skillID);
		}

		public static void Update(SqlTransaction transaction, PersonXSkillX skill)
		{
			Update(transaction, skill, skill.SkillID);
		}

		public static void Update(SqlTransaction transaction, PersonXSkill skill, int skillID)
		{
			Update(Data.CreateSqlCommand("spPersonXSkillUpdate", transaction), skill, skillID);
		}

		private static void Update(SqlCommand command, PersonXSkill skill, int skillID)
		{
			SqlParameterCollection parameters = command.Parameters;
			skill.FillParameters(parameters);
			parameters.Add("@skill_id", SqlDbType.Int).Value = skillID;
			command.ExecuteNonQuery();
		}
		#endregion

		#region "Insert"
		public static int Insert(SqlConnection openConnection, PersonXSkill skill)
		{
			return Insert(Data.CreateSqlCommand("spPersonXSkillInsert", openConnection), skill);
		}

		public static int Insert(SqlTransaction transaction, PersonXSkill skill)
		{
			return Insert(Data.CreateSqlCommand("spPersonXSkillInsert", transaction), skill);
		}

		private static int Insert(SqlCommand command, PersonXSkill skill)
		{
			SqlParameterCollection parameters = command.Parameters;
			skill.FillParameters(parameters);
			SqlParameter skillIDParam = parameters.Add("@skill_id", SqlDbType.Int);
			skillIDParam.Direction = ParameterDirection.Output;
			command.ExecuteNonQuery();
			return (int)skillIDParam.Value;
		}
		#endregion

		#region "List"
		public static IDataReader ListAsDataReader(SqlConnection openConnection)
		{
			return MyListAsDataReader(openConnection, new NullableInt());
		}

		public static IDataReader ListAsDataReader(SqlConnection openConnection, int personID)
		{
			return MyListAsDataReader(openConnection, new NullableInt(personID));
		}

		private static IDataReader MyListAsDataReader(SqlConnection openConnection, NullableInt personID)
		{
			return Data.ExecuteCommandReturnReader(openConnection, "spPersonXSkillList", "@person_id", personID.ID);
		}

		/// <summary>
		/// Caches column positions by name so that each row is read by index. GetOrdinal throws if
		/// the result set lacks a column.
		/// </summary>
		private class PersonXSkillOrdinals
		{
			private int m_iPersonIDOrdinal;
			private int m_iLevelOrdinal;
			private int m_iSkillOrdinal;

			public PersonXSkillOrdinals(IDataReader reader)
			{
				m_iPersonIDOrdinal = reader.GetOrdinal("PersonID");
				m_iLevelOrdinal = reader.GetOrdinal("Level");
				m_iSkillOrdinal = reader.GetOrdinal("Skill");
			}

			public void FillObjectFromReader(PersonXSkill skill, IDataReader reader)
			{
				// Level and Skill use typed getters that reject DBNull, so those columns need a
				// value in every row.
				skill.PersonID = new NullableInt(reader, m_iPersonIDOrdinal);
				skill.Level = reader.GetInt32(m_iLevelOrdinal);
				skill.Skill = reader.GetString(m_iSkillOrdinal);
			}
		}

		private class PersonXSkillXOrdinals : PersonXSkillOrdinals
		{
			private int m_iSkillIDOrdinal;

			public PersonXSkillXOrdinals(IDataReader reader) : base(reader)
			{
				m_iSkillIDOrdinal = reader.GetOrdinal("SkillID");
			}

			public void FillObjectFromReader(PersonXSkillX skillX, IDataReader reader)
			{
				base.FillObjectFromReader(skillX, reader);
				skillX.SkillID = reader.GetInt32(m_iSkillIDOrdinal);
			}
		}

		private class PersonXSkillSelectOrdinals : PersonXSkillXOrdinals
		{
			private int m_iPersonListAsOrdinal;

			public PersonXSkillSelectOrdinals(IDataReader reader) : base(reader)
			{
				// The list procedure names this column "Person Name", unlike the "Person" column
				// the test list uses.
				m_iPersonListAsOrdinal = reader.GetOrdinal("Person Name");
			}

			public void FillObjectFromReader(PersonXSkillSelect skillSelect, IDataReader reader)
			{
				base.FillObjectFromReader(skillSelect, reader);
				skillSelect.PersonListAs = reader.GetString(m_iPersonListAsOrdinal);
			}
		}

		public static PersonXSkillSelect[] List(SqlConnection openConnection)
		{
			return MyList(openConnection, new NullableInt());
		}

		public static PersonXSkillSelect[] List(SqlConnection openConnection, int personID)
		{
			return MyList(openConnection, new NullableInt(personID));
		}

		// note like all of our List methods 'inline reader' or using statement, accomplishes the same task as the try-finally
		private static PersonXSkillSelect[] MyList(SqlConnection openConnection, NullableInt personID)
		{
			ArrayList arrayList = new ArrayList();
			// The using block disposes the reader even if filling a row throws. Ordinals are
			// resolved before the first Read because they come from the result schema, not from a
			// row.
			using (IDataReader reader = MyListAsDataReader(openConnection, personID))
			{
				var skillOrdinals = new PersonXSkillSelectOrdinals(reader);
				while (reader.Read())
				{
					PersonXSkillSelect skill = new PersonXSkillSelect();
					skillOrdinals.FillObjectFromReader(skill, reader);
					arrayList.Add(skill);
				}
			}
			// An empty result gives an empty array, never null.
			return (PersonXSkillSelect[])arrayList.ToArray(typeof(PersonXSkillSelect));
		}
		#endregion
	}
}
