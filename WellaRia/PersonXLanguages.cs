/*
 * Holds a person's language entries and writes them through the spPersonXLanguage2 stored
 * procedures. PersonXLanguage carries the editable fields and does insert and update;
 * PersonXLanguageX adds the row key so it can update itself; PersonXLanguageSelect adds display
 * columns filled from query results. PersonXLanguageSelectOrdinals caches column positions for
 * those results and is used both by PersonXLanguages.Select here and by the language filter's
 * list, while PersonXLanguages holds the static delete and single-row select.
 */
namespace WellaRia
{
	using System.Data;
	using System.Data.SqlClient; 
	
	using WelleFen;

	public class PersonXLanguage
	{
		public int LanguageID;
		public int ProficiencyID;
		public string Comment;
		
		/// <summary>
		/// itemID names the existing row to change; this instance's fields supply the new values.
		/// </summary>
		public void Update(SqlConnection openConnection, int itemID)
		{
			MyUpdate(Data.CreateSqlCommand("spPersonXLanguage2Update", openConnection), itemID);
		}

		public void Update(SqlTransaction transaction, int itemID)
		{
			MyUpdate(Data.CreateSqlCommand("spPersonXLanguage2Update", transaction), itemID);
		}
		
		protected void MyUpdate(SqlCommand command, int itemID)
		{
			SqlParameterCollection parameters = command.Parameters;

			FillParameters(parameters);
			parameters.Add("@item_id", System.Data.SqlDbType.Int).Value = itemID;

			command.ExecuteNonQuery();
		}

		public int Insert(SqlConnection openConnection, int personID)
		{
			return MyInsert(Data.CreateSqlCommand("spPersonXLanguage2Insert", openConnection), personID);
		}

		public int Insert(SqlTransaction transaction, int personID)
		{
			return MyInsert(Data.CreateSqlCommand("spPersonXLanguage2Insert", transaction), personID);
		}

		private int MyInsert(SqlCommand command, int personID)
		{
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@person_id", System.Data.SqlDbType.Int).Value = personID;
			FillParameters(parameters);
			SqlParameter itemIDParameter = parameters.Add("@item_id", System.Data.SqlDbType.Int);
			itemIDParameter.Direction = ParameterDirection.Output;
			command.ExecuteNonQuery();

			return (int)itemIDParameter.Value;
		}
		
		/// <summary>
		/// Insert and update both call this, so both send exactly these three field parameters;
		/// Comment goes as a varchar of size 50.
		/// </summary>
		private void FillParameters(SqlParameterCollection parameters)
		{
			parameters.Add("@language_id", System.Data.SqlDbType.Int).Value = LanguageID;
			parameters.Add("@proficiency_id", System.Data.SqlDbType.Int).Value = ProficiencyID;
			parameters.Add("@comment", System.Data.SqlDbType.VarChar, 50).Value = Comment;
		}
	}

	public class PersonXLanguageX : PersonXLanguage
	{
		public int ItemID;

		public void Update(SqlConnection openConnection)
		{
			MyUpdate(Data.CreateSqlCommand("spPersonXLanguage2Update", openConnection), ItemID);
		}

		public void Update(SqlTransaction transaction)
		{
			MyUpdate(Data.CreateSqlCommand("spPersonXLanguage2Update", transaction), ItemID);
		}
	}

	public class PersonXLanguageSelect : PersonXLanguageX
	{
		public int PersonID;
		public string Proficiency;
		public string Language;
		public string Person;
	}

	#region Private Objects
	/// <summary>
	/// Struct to read column ordinals from a datareader containing PersonXLanguageSelect fields
	/// </summary>
	internal class PersonXLanguageSelectOrdinals
	{
		private int m_iLanguageIDOrdinal;
		private int m_iProficiencyIDOrdinal;
		private int m_iCommentOrdinal;
		private int m_iItemIDOrdinal;
		private int m_iPersonIDOrdinal;
		private int m_iPersonOrdinal;
		private int m_iLanguageOrdinal;
		private int m_iProficiencyOrdinal;

		/// <summary>
		/// All eight columns must be present or GetOrdinal throws; the string columns are read with
		/// GetString, which fails on a database null.
		/// </summary>
		public PersonXLanguageSelectOrdinals(IDataReader reader)
		{
			m_iLanguageIDOrdinal = reader.GetOrdinal("LanguageID");
			m_iProficiencyIDOrdinal = reader.GetOrdinal("ProficiencyID");
			m_iCommentOrdinal = reader.GetOrdinal("Comment");
			m_iItemIDOrdinal = reader.GetOrdinal("ItemID");
			m_iPersonIDOrdinal = reader.GetOrdinal("PersonID");
			m_iPersonOrdinal = reader.GetOrdinal("Person");
			m_iLanguageOrdinal = reader.GetOrdinal("Language");
			m_iProficiencyOrdinal = reader.GetOrdinal("Proficiency");
		}

		public void FillObjectFromReader(PersonXLanguageSelect item, IDataReader reader)
		{
			item.LanguageID = reader.GetInt32(m_iLanguageIDOrdinal);
			item.ProficiencyID = reader.GetInt32(m_iProficiencyIDOrdinal);
			item.Comment = reader.GetString(m_iCommentOrdinal);
			item.ItemID = reader.GetInt32(m_iItemIDOrdinal);
			item.PersonID = reader.GetInt32(m_iPersonIDOrdinal);
			item.Person = reader.GetString(m_iPersonOrdinal);
			item.Language = reader.GetString(m_iLanguageOrdinal);
			item.Proficiency = reader.GetString(m_iProficiencyOrdinal);
		}
	}
	#endregion


	public class PersonXLanguages
	{
		public static void Delete(SqlConnection openConnection, int itemID)
		{
			Data.ExecuteCommand(openConnection, "spPersonXLanguage2Delete", "@item_id", itemID);
		}

		public static void Delete(SqlTransaction transaction, int itemID)
		{
			Data.ExecuteCommand(transaction, "spPersonXLanguage2Delete", "@item_id", itemID);
		}
		
		/// <summary>
		/// Maps only the first row and returns null when the procedure returns no row.
		/// </summary>
		public static PersonXLanguageSelect Select(SqlConnection openConnection, int itemID)
		{
			PersonXLanguageSelect item;

			using (System.Data.IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spPersonXLanguage2Select", "@item_id", itemID))
			{
				if (reader.Read())
				{
					item = new PersonXLanguageSelect();
					PersonXLanguageSelectOrdinals ordinals = new PersonXLanguageSelectOrdinals(reader);
					ordinals.FillObjectFromReader(item, reader);
				}
				else
					item = null;
			}
			
			return item;
		}	
	}
}
