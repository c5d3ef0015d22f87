/*
 * Wraps the flag stored procedures (spFlagInsert, spFlagUpdate, spFlagDelete, spFlagList) behind
 * plain data classes. Flag carries only the text, FlagX adds the row id and exposes both through
 * IListItem, and FlagSelect adds the type, flag id and field id that a list query returns. The
 * instance methods on Flag and FlagX hand off to the static Flags methods. Each of those has a
 * connection and a transaction overload that builds the command and passes it to a private helper,
 * which fills the parameters and executes it. For reads, FlagFilter supplies the type and field
 * parameters, and List maps each row into a FlagSelect through column positions looked up once per
 * reader.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using WelleFen;
namespace WellaRia
{
	public class FlagFilter
	{
		public FlagTypeEnum TypeID;
		public NullableInt FieldID = NullableInt.Null;
		/// <summary>
		/// Compares the type first, then the field ids. A null argument throws
		/// NullReferenceException. This is an overload, not an override of Object.Equals, so
		/// collections and code that call Object.Equals do not use it.
		/// </summary>
		public bool Equals(FlagFilter filter)
		{
			if(TypeID != filter.TypeID) return false;
			return filter.FieldID.Equals(FieldID);
		}
		/// <summary>
		/// Supplies the two inputs that spFlagList needs. Type is sent as TinyInt, which matches
		/// the byte-backed FlagTypeEnum.
		/// </summary>
		internal void FillParameters(SqlParameterCollection parameters)
		{
			parameters.Add("@type_id",SqlDbType.TinyInt).Value = TypeID;
			parameters.Add("@field_id",SqlDbType.Int).Value = FieldID.Value;
		}
	}
	public class Flag
	{
		public string Text;

		internal void FillParameters(SqlParameterCollection parameters)
		{
			parameters.Add("@flag",SqlDbType.VarChar,50).Value = Text;
		}
		public void Update(SqlConnection openConnection, int itemID)
		{
			Flags.Update(openConnection,this,itemID);
		}
		public void Update(SqlTransaction transaction, int itemID)
		{
			Flags.Update(transaction,this,itemID);
		}
		/// <summary>
		/// Returns the id generated by the procedure. Flag has no id field, so the caller must keep
		/// the returned value to update or delete the row later.
		/// </summary>
		public int Insert(SqlConnection openConnection, FlagTypeEnum typeID, NullableInt fieldID)
		{
			return Flags.Insert(openConnection,typeID,fieldID,this);
		}
		public int Insert(SqlTransaction transaction, FlagTypeEnum typeID, NullableInt fieldID, int itemID)
		{
			return Flags.Insert(transaction,typeID,fieldID,this);
		}
	}
	/// <summary>
	/// Key maps to ItemID and IListItem.Text maps to the inherited Text, so setting the list text
	/// changes the text that Update writes.
	/// </summary>
	public class FlagX : Flag, IListItem
	{
		public int ItemID;

		int IListItem.Key{get{return ItemID;}}
		string IListItem.Text
		{
			get{return Text;}
			set{Text = value;}
		}

		public void Update(SqlConnection openConnection)
		{
			Flags.Update(openConnection,this,ItemID);
		}

		public void Update(SqlTransaction transaction)
		{
			Flags.Update(transaction,this,ItemID);
		}
	}
	/// <summary>
	/// Holds the full row shape read back by Flags.List. FlagID and ItemID are separate columns in
	/// that result.
	/// </summary>
	public class FlagSelect : FlagX
	{
		public FlagTypeEnum TypeID;
		public int FlagID;
		public NullableInt FieldID;
	}

	public class Flags
	{
		public static void Update(SqlConnection openConnection, FlagX flag)
		{
			MyUpdate(Data.CreateSqlCommand("spFlagUpdate",openConnection),flag,flag.ItemID);
		}

		public static void Update(SqlTransaction transaction, FlagX flag)
		{
			MyUpdate(Data.CreateSqlCommand("spFlagUpdate",transaction),flag,flag.ItemID);
		}

		public static void Update(SqlConnection openConnection, Flag flag, int itemID)
		{
			MyUpdate(Data.CreateSqlCommand("spFlagUpdate",openConnection),flag,itemID);
		}

		public static void Update(SqlTransaction transaction, Flag flag, int itemID)
		{
			MyUpdate(Data.CreateSqlCommand("spFlagUpdate",transaction),flag,itemID);
		}

		private static void MyUpdate(SqlCommand command, Flag flag, int itemID)
		{
			SqlParameterCollection parameters = command.Parameters;
			flag.FillParameters(parameters);
			parameters.Add("@flag_id",SqlDbType.Int).Value = itemID;
			command.ExecuteNonQuery();
		}

		public static int Insert(SqlConnection openConnection, FlagTypeEnum typeID, NullableInt fieldID, Flag flag)
		{
			return MyInsert(Data.CreateSqlCommand("spFlagInsert",openConnection),typeID,fieldID,flag);
		}

		public static int Insert(SqlTransaction transaction, FlagTypeEnum typeID, NullableInt fieldID, Flag flag)
		{
			return MyInsert(Data.CreateSqlCommand("spFlagInsert",transaction),typeID,fieldID,flag);
		}

		private static int MyInsert(SqlCommand command, FlagTypeEnum typeID, NullableInt fieldID, Flag flag)
		{
			SqlParameterCollection parameters = command.Parameters;
			flag.FillParameters(parameters);
			parameters.Add("@type_id",SqlDbType.Int).Value = typeID;
			parameters.Add("@field_id",SqlDbType.Int).Value = fieldID.Value;
			SqlParameter output = parameters.Add("@flag_id",SqlDbType.Int);
			output.Direction = ParameterDirection.Output;
			command.ExecuteNonQuery();
			return (int)output.Value;
		}

		public static void Delete(SqlConnection openConnection, int itemID)
		{
			Data.ExecuteCommand(openConnection,"spFlagDelete","@flag_id",itemID);
		}

		public static void Delete(SqlTransaction transaction, int itemID)
		{
			Data.ExecuteCommand(transaction,"spFlagDelete","@flag_id",itemID);
		}

		/// <summary>
		/// Returns an open reader that the caller must close. The connection has to stay open and
		/// unused by other commands until the reader is closed.
		/// </summary>
		public static IDataReader ListAsReader(SqlConnection openConnection, FlagFilter filter)
		{
			SqlCommand command = Data.CreateSqlCommand("spFlagList",openConnection);
			filter.FillParameters(command.Parameters);
			return command.ExecuteReader();
		}

		/// <summary>
		/// The finally block closes the reader even when mapping a row throws. A query with no rows
		/// yields an empty array, not null.
		/// </summary>
		public static FlagSelect[] List(SqlConnection openConnection, FlagFilter filter)
		{
			IDataReader reader = ListAsReader(openConnection,filter);
			System.Collections.ArrayList flags = new System.Collections.ArrayList();
			try
			{
				// GetOrdinal throws if any of the five columns is missing from the result.
				FlagSelectOrdinals ordinals = new FlagSelectOrdinals(reader);
				while(reader.Read())
				{
					FlagSelect flag = new FlagSelect();
					ordinals.FillObjectFromReader(flag,reader);
					flags.Add(flag);
				}
			}
			finally
			{
				reader.Close();
			}
			return (FlagSelect[])flags.ToArray(typeof(FlagSelect));
		}

		private class FlagSelectOrdinals
		{
			private int m_iItemIDOrdinal;
			private int m_iTypeIDOrdinal;
			private int m_iFieldIDOrdinal;
			private int m_iFlagOrdinal;
			private int m_iFlagIDOrdinal;

			public FlagSelectOrdinals(IDataReader reader)
			{
				m_iItemIDOrdinal = reader.GetOrdinal("ItemID");
				m_iTypeIDOrdinal = reader.GetOrdinal("TypeID");
				m_iFieldIDOrdinal = reader.GetOrdinal("FieldID");
				m_iFlagOrdinal = reader.GetOrdinal("Flag");
				m_iFlagIDOrdinal = reader.GetOrdinal("FlagID");
			}

			public void FillObjectFromReader(FlagSelect flag, IDataReader reader)
			{
				flag.ItemID = reader.GetInt32(m_iItemIDOrdinal);
				// GetByte needs a tinyint column, and any byte value is accepted even if it
				// matches no FlagTypeEnum member.
				flag.TypeID = (FlagTypeEnum)reader.GetByte(m_iTypeIDOrdinal);
				flag.FieldID = NullableInt.Reader(reader,m_iFieldIDOrdinal);
				flag.Text = reader.GetString(m_iFlagOrdinal);
				flag.FlagID = reader.GetInt32(m_iFlagIDOrdinal);
			}
		}
	}
	/// <summary>
	/// The values are byte-backed and are stored as tinyint on both the read and list-filter paths.
	/// </summary>
	public enum FlagTypeEnum : byte
	{
		Invoices=1,
		Payments=2,
		People=3
	}
}
