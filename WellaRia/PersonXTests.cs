/*
 * Runs the person-test stored procedures for insert, update, delete, single select and list.
 * Insert and update overloads build a command on a connection or a transaction and meet in one
 * private method that binds the row and adds the item key. Reads resolve column ordinals once. A
 * chain of ordinal classes then fills each PersonXTestSelect, each level calling its base before
 * setting its own fields.
 */
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	/// <summary>
	/// PersonXTests is a static class that manipulates the test_person table in the database.
	/// </summary>
	public class PersonXTests
	{
		#region "Types"
		/// <summary>
		/// Caches column positions by name so that rows are read by index. GetOrdinal throws if a
		/// column is missing.
		/// </summary>
		private class PersonXTestOrdinals
		{
			private int m_iTestIDOrdinal;
			private int m_iTakenOrdinal;
			private int m_iScoreOrdinal;

			public PersonXTestOrdinals(IDataReader reader)
			{
				m_iTestIDOrdinal = reader.GetOrdinal("TestID");
				m_iTakenOrdinal = reader.GetOrdinal("Taken");
				m_iScoreOrdinal = reader.GetOrdinal("Score");
			}

			/// <summary>
			/// GetInt32, GetDateTime and GetString reject DBNull, so TestID, Taken and Score must
			/// have a value in every row.
			/// </summary>
			public void FillObjectFromReader(PersonXTest item, IDataReader reader)
			{
				item.TestID = reader.GetInt32(m_iTestIDOrdinal);
				item.Taken = reader.GetDateTime(m_iTakenOrdinal);
				item.Score = reader.GetString(m_iScoreOrdinal);
			}
		}

		private class PersonXTestXOrdinals : PersonXTestOrdinals
		{
			private int m_iItemIDOrdinal;

			public PersonXTestXOrdinals(IDataReader reader) : base(reader)
			{
				m_iItemIDOrdinal = reader.GetOrdinal("ItemID");
			}

			/// <summary>
			/// This does not override the base method because the argument type differs. It calls
			/// base explicitly so the inherited fields are filled first.
			/// </summary>
			public void FillObjectFromReader(PersonXTestX itemX, IDataReader reader)
			{
				base.FillObjectFromReader(itemX, reader);
				itemX.ItemID = reader.GetInt32(m_iItemIDOrdinal);
			}
		}

		private class PersonXTestSelectOrdinals : PersonXTestXOrdinals
		{
			private int m_iPersonIDOrdinal;
			private int m_iPersonListAsOrdinal;
			private int m_iTestOrdinal;

			public PersonXTestSelectOrdinals(IDataReader reader) : base(reader)
			{
				m_iPersonIDOrdinal = reader.GetOrdinal("PersonID");
				// The person display text comes from the column named "Person".
				m_iPersonListAsOrdinal = reader.GetOrdinal("Person");
				m_iTestOrdinal = reader.GetOrdinal("Test");
			}

			public void FillObjectFromReader(PersonXTestSelect itemSelect, IDataReader reader)
			{
				base.FillObjectFromReader(itemSelect, reader);
				itemSelect.PersonID = reader.GetInt32(m_iPersonIDOrdinal);
				itemSelect.PersonListAs = reader.GetString(m_iPersonListAsOrdinal);
				itemSelect.Test = reader.GetString(m_iTestOrdinal);
			}
		}
		#endregion

		#region "Update"
		public static void Update(SqlConnection openConnection, PersonXTestX item)
		{
			Update(openConnection, item, item.ItemID);
		}

		public static void Update(SqlConnection openConnection, PersonXTest item, int itemID)
		{
			Update(Data.CreateSqlCommand("spPersonXTestUpdate", openConnection), item, itemID);
		}

		public static void Update(SqlTransaction transaction, PersonXTestX item)
		{
			Update(transaction, item, item.ItemID);
		}

		public static void Update(SqlTransaction transaction, PersonXTest item, int itemID)
		{
			Update(Data.CreateSqlCommand("spPersonXTestUpdate", transaction), item, itemID);
		}

		private static void Update(SqlCommand command, PersonXTest item, int itemID)
		{
			SqlParameterCollection parameters = command.Parameters;
			item.FillParameters(parameters);
			parameters.Add("@item_id", SqlDbType.Int).Value = itemID;
			command.ExecuteNonQuery();
		}
		#endregion

		#region "Insert"
		public static int Insert(SqlConnection openConnection, PersonXTest item, int personID)
		{
			return Insert(Data.CreateSqlCommand("spPersonXTestInsert", openConnection), item, personID);
		}

		public static int Insert(SqlTransaction transaction, PersonXTest item, int personID)
		{
			return Insert(Data.CreateSqlCommand("spPersonXTestInsert", transaction), item, personID);
		}

		private static int Insert(SqlCommand command, PersonXTest item, int personID)
		{
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@person_id", SqlDbType.Int).Value = personID;
			item.FillParameters(parameters);
			SqlParameter itemIDParam = parameters.Add("@item_id", SqlDbType.Int);
			itemIDParam.Direction = ParameterDirection.Output;
			command.ExecuteNonQuery();
			return (int)itemIDParam.Value;
		}
		#endregion

		#region "Delete"
		public static void Delete(SqlConnection openConnection, int itemID)
		{
			Data.ExecuteCommand(openConnection, "spPersonXTestDelete", "@item_id", itemID);
		}

		public static void Delete(SqlTransaction transaction, int itemID)
		{
			Data.ExecuteCommand(transaction, "spPersonXTestDelete", "@item_id", itemID);
		}
		#endregion

		#region "Select"
		/// <summary>
		/// Returns null when the procedure yields no row. Ordinals are resolved only once a row
		/// exists, and any rows after the first are ignored.
		/// </summary>
		public static PersonXTestSelect Select(SqlConnection openConnection, int itemID)
		{
			PersonXTestSelect item;
			using (IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spPersonXTestSelect", "@item_id", itemID))
			{
				if (reader.Read())
				{
					item = new PersonXTestSelect();
					PersonXTestSelectOrdinals itemOrdinals = new PersonXTestSelectOrdinals(reader);
					itemOrdinals.FillObjectFromReader(item, reader);
				}
				else
					item = null;
			}
			return item;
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
			return Data.ExecuteCommandReturnReader(openConnection, "spPersonXTestList", "@person_id", personID.ID);
		}

		public static PersonXTestSelect[] List(SqlConnection openConnection)
		{
			return MyList(openConnection, new NullableInt());
		}

		public static PersonXTestSelect[] List(SqlConnection openConnection, int personID)
		{
			return MyList(openConnection, new NullableInt(personID));
		}

		private static PersonXTestSelect[] MyList(SqlConnection openConnection, NullableInt personID)
		{
		 	// Returning inside the using block still disposes the reader, but only after ToArray
		 	// has copied every row. An empty result gives an empty array.
		 	using (var reader = MyListAsDataReader(openConnection, personID))
			{
				var arrayList = new ArrayList();
				PersonXTestSelectOrdinals itemOrdinals = new PersonXTestSelectOrdinals(reader);
				while (reader.Read())
				{
					var item = new PersonXTestSelect();
					itemOrdinals.FillObjectFromReader(item, reader);
					arrayList.Add(item);
				}
				return (PersonXTestSelect[])arrayList.ToArray(typeof(PersonXTestSelect));
			}
		}
		#endregion
	}
}
