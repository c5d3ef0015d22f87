/*
 * Maps occurrence types between objects and SQL Server stored procedures. OccurrenceType holds the
 * editable fields and turns them into procedure parameters for insert and update, each offered on
 * an open connection or inside a transaction. OccurrenceTypeX adds the database key and exposes
 * the record to list controls through IListItem. OccurrenceTypes holds the static select, delete
 * and list calls, which build OccurrenceTypeX objects from reader rows. Insert and update share
 * one parameter-filling step and differ only in whether @type_id comes back from the procedure or
 * goes in as the target key.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{

	/// <summary>
	/// This object should contain all the data that a Occurrence Type needs to make an Insert or an Update.
	/// </summary>
	public class OccurrenceType
	{
		public string Type;
		public string Abbreviation;

		public override string ToString() 
		{
			return Type;
		}


		protected void MyFillParameters(SqlParameterCollection parameters)
		{
			parameters.Add("@type", SqlDbType.VarChar, 50).Value = Type;
			parameters.Add("@abbreviation", SqlDbType.VarChar, 5).Value = Abbreviation;
		}

		/// <summary>
		/// Inserts a Occurrence Type into the database
		/// </summary>
		public int Insert(SqlConnection openConnection) 
		{
			SqlCommand insertCommand = Data.CreateSqlCommand("spOccurrenceTypeInsert", openConnection);
			return MyInsert(insertCommand);
		}
		public int Insert(SqlTransaction transaction) 
		{
			SqlCommand insertCommand = Data.CreateSqlCommand("spOccurrenceTypeInsert", transaction);
			return MyInsert(insertCommand);
		}
		private int MyInsert(SqlCommand command) 
		{

			SqlParameterCollection parameters = command.Parameters;
			MyFillParameters(parameters);
			SqlParameter typeIDParameter = parameters.Add("@type_id", SqlDbType.Int);
			typeIDParameter.Direction = ParameterDirection.Output;

			command.ExecuteNonQuery();
			return (int)typeIDParameter.Value;
		}

		/// <summary>
		/// Updates a Occurrence Type to new values.
		/// </summary>
		/// <param name="openConnection"></param>
		/// <param name="typeID"></param>
		public void Update(SqlConnection openConnection, int typeID) 
		{
			SqlCommand updateCommand = Data.CreateSqlCommand("spOccurrenceTypeUpdate", openConnection);
			MyUpdate(updateCommand, typeID);
		}
		public void Update(SqlTransaction transaction, int typeID) 
		{
			SqlCommand updateCommand = Data.CreateSqlCommand("spOccurrenceTypeUpdate", transaction);
			MyUpdate(updateCommand, typeID);
		}
		private void MyUpdate(SqlCommand command, int typeID) 
		{
			SqlParameterCollection parameters = command.Parameters;
			MyFillParameters(parameters);
			parameters.Add("@type_id", SqlDbType.Int).Value = typeID;
			command.ExecuteNonQuery();
		}
	}

	public class OccurrenceTypeX : OccurrenceType, IListItem
	{
		public int TypeID;

		/// <summary>
		/// These are explicit implementations, so Key and Text are reachable only through an
		/// IListItem reference. Setting Text renames Type in memory only, until Update is called.
		/// </summary>
		int IListItem.Key
		{
			get
			{
				return TypeID;
			}
		}

		string IListItem.Text
		{
			get
			{
				return Type;
			}
			set
			{
				Type = value;
			}
		}


		public void Update(SqlConnection openConnection)
		{
			Update(openConnection, TypeID);
		}

		public void Update(SqlTransaction transaction)
		{
			Update(transaction, TypeID);
		}

	}

	public class OccurrenceTypes
	{
		/// <summary>
		/// Looks up column positions by name once per reader, so each row is then read by index.
		/// GetOrdinal fails when a column is missing, and the typed getters expect non-null values.
		/// </summary>
		class OccurrenceTypeXOrdinals
		{
			public OccurrenceTypeXOrdinals(IDataReader reader) 
			{
				m_iTypeOrdinal = reader.GetOrdinal("Type");
				m_iTypeIDOrdinal = reader.GetOrdinal("TypeID");
				m_iAbbreviationOrdinal = reader.GetOrdinal("Abbreviation");
			}

			public void FillObjectFromReader(OccurrenceTypeX type, IDataReader reader) 
			{
				type.Type = reader.GetString(m_iTypeOrdinal);
				type.TypeID = reader.GetInt32(m_iTypeIDOrdinal);
				type.Abbreviation = reader.GetString(m_iAbbreviationOrdinal);
			}

			private int m_iTypeOrdinal;
			private int m_iTypeIDOrdinal;
			private int m_iAbbreviationOrdinal;
		}

		/// <summary>
		/// Returns a Occurrence Type object for the passed type.
		/// </summary>
		/// <param name="openConnection"></param>
		/// <param name="typeID"></param>
		/// <returns></returns>
		public static OccurrenceTypeX Select(SqlConnection openConnection, int typeID) 
		{
			using (IDataReader reader = Data.ExecuteCommandReturnReader(
				openConnection, "spOccurrenceTypeSelect", "@type_id", typeID)) 
			{
				// Ordinals are resolved only after a row is found; when no row matches, the method
				// returns null rather than throwing.
				if (reader.Read()) 
				{
					OccurrenceTypeX type = new OccurrenceTypeX();
					OccurrenceTypeXOrdinals ordinals=new OccurrenceTypeXOrdinals(reader);
					ordinals.FillObjectFromReader(type, reader);
					return type;
				}
				else 
				{
					return null;
				}
			}
		}


		public static string GetTypeFromTypeID(SqlConnection openConnection, int typeID)
		{
			return Data.ExecuteCommandReturnString(openConnection, "spOccurrenceTypeGetTypeFromTypeID", "@type_id", typeID, "@type");
		}

		public static void Delete(SqlConnection openConnection, int typeID) 
		{
			Data.ExecuteCommand(openConnection, "spOccurrenceTypeDelete", "@type_id", typeID);
		}

		public static void Delete(SqlTransaction transaction, int typeID) 
		{
			Data.ExecuteCommand(transaction, "spOccurrenceTypeDelete", "@type_id", typeID);
		}

		public static OccurrenceTypeX[] List(SqlConnection openConnection) 
		{
			System.Collections.ArrayList list = new System.Collections.ArrayList();
			using (IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spOccurrenceTypeList")) 
			{
				// Built once before the loop and reused for every row; an empty result yields an
				// empty array, never null.
				OccurrenceTypeXOrdinals ordinals=new OccurrenceTypeXOrdinals(reader);
				while (reader.Read()) 
				{
					OccurrenceTypeX type = new OccurrenceTypeX();
					ordinals.FillObjectFromReader(type, reader);
					list.Add(type);
				}
			}
			return (OccurrenceTypeX[])list.ToArray(typeof(OccurrenceTypeX));
		}

	}
}
