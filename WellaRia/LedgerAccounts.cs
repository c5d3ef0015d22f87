/*
 * Reads and writes ledger accounts through stored procedures, using LedgerAccount for values and
 * LedgerAccountX and LedgerAccountSelect for rows that carry ids. Writes pass through private
 * Update and Insert methods that take a ready command, let the item append its own parameters, add
 * the account id and execute it once. Reads run a list or select procedure, resolve column
 * positions once through a chain of ordinal classes that each fill base fields first, and copy
 * rows into LedgerAccountSelect objects. The account type is read back as a single enum, but on
 * insert it is sent as five bit flags.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace WellaRia
{
	/// <summary>
	/// Business object class for LedgerAccounts.
	/// </summary>
	public class LedgerAccounts
	{
		/// <summary>
		/// Column positions are found by name once per reader; construction throws
		/// IndexOutOfRangeException if any column is missing from the result.
		/// </summary>
		private class LedgerAccountOrdinals
		{
			public LedgerAccountOrdinals(IDataReader reader)
			{
				m_iNumberOrdinal = reader.GetOrdinal("Number");
				m_iParentAccountIDOrdinal = reader.GetOrdinal("ParentAccountID");
				m_iAccountOrdinal = reader.GetOrdinal("Account");
				// Column names are matched exactly as written, including the space in this one and
				// in "List As" below.
				m_iBankAccountOrdinal = reader.GetOrdinal("Bank Account");
			}
			
			/// <summary>
			/// The reader must sit on a row; a NULL in Number, Account or Bank Account makes its
			/// typed getter throw.
			/// </summary>
			public void FillObjectFromReader(LedgerAccount item, IDataReader reader)
			{
				item.Number = reader.GetInt32(m_iNumberOrdinal);
				item.ParentAccountID = new WelleFen.NullableInt(reader, m_iParentAccountIDOrdinal);
				item.Account = reader.GetString(m_iAccountOrdinal);
				item.BankAccount = reader.GetBoolean(m_iBankAccountOrdinal);
			}
			
			private int m_iNumberOrdinal;
			private int m_iParentAccountIDOrdinal;
			private int m_iAccountOrdinal;
			private int m_iBankAccountOrdinal;
		}
		
		private class LedgerAccountXOrdinals : LedgerAccountOrdinals
		{
			public LedgerAccountXOrdinals(IDataReader reader) : base(reader)
			{
				m_iAccountIDOrdinal = reader.GetOrdinal("AccountID");
			}
			
			public void FillObjectFromReader(LedgerAccountX item, IDataReader reader)
			{
				base.FillObjectFromReader(item, reader);
				item.AccountID = reader.GetInt32(m_iAccountIDOrdinal);
			}
			
			private int m_iAccountIDOrdinal;
		}
		
		/// <summary>
		/// The most derived ordinal class; filling through it sets the base, id and select fields
		/// in that order.
		/// </summary>
		private class LedgerAccountSelectOrdinals : LedgerAccountXOrdinals
		{
			public LedgerAccountSelectOrdinals(IDataReader reader) : base(reader)
			{
				m_iTypeOrdinal = reader.GetOrdinal("Type");
				m_iListAsOrdinal = reader.GetOrdinal("List As");
			}
			
			public void FillObjectFromReader(LedgerAccountSelect item, IDataReader reader)
			{
				base.FillObjectFromReader(item, reader);
				// The int is cast with no range check, so a number that matches no member still
				// becomes a LedgerAccountTypeEnum value without a name.
				item.Type = (LedgerAccountTypeEnum)reader.GetInt32(m_iTypeOrdinal);
				item.ListAs = reader.GetString(m_iListAsOrdinal);
			}
			
			private int m_iTypeOrdinal;
			private int m_iListAsOrdinal;
		}

		/// <summary>
		/// Takes the row key from the item's AccountID and routes to the keyed overload.
		/// </summary>
		public static void Update
			(
			SqlConnection openConnection, 
			LedgerAccountX item
			)
		{
			Update(openConnection, item as LedgerAccount, item.AccountID);
		}

		public static void Update
			(
			SqlConnection openConnection, 
			LedgerAccount item,
			int accountID
			)
		{
			Update(WelleFen.Data.CreateSqlCommand("spLedgerAccountUpdate", openConnection),
				item, accountID);
		}

		public static void Update
			(
			SqlTransaction transaction, 
			LedgerAccountX item
			)
		{
			Update(transaction, item as LedgerAccount, item.AccountID);
		}

		public static void Update
			(
			SqlTransaction transaction, 
			LedgerAccount item,
			int accountID
			)
		{
			Update(WelleFen.Data.CreateSqlCommand("spLedgerAccountUpdate", transaction),
				item, accountID);
		}

		private static void Update
			(
			SqlCommand command,
			LedgerAccount item,
			int accountID
			)
		{
			System.Data.SqlClient.SqlParameterCollection parameters = command.Parameters;
			item.FillParameters(parameters);
			parameters.Add("@account_id", System.Data.SqlDbType.Int).Value = accountID;
			command.ExecuteNonQuery();
		}

		public static int Insert
			(
			SqlConnection openConnection, 
			LedgerAccount item,
			LedgerAccountTypeEnum type
			)
		{
			return LedgerAccounts.Insert
				(
				WelleFen.Data.CreateSqlCommand("spLedgerAccountInsert", openConnection),
				item, type
				);
		}

		public static int Insert
			(
			SqlTransaction transaction, 
			LedgerAccount item,
			LedgerAccountTypeEnum type
			)
		{
			return LedgerAccounts.Insert
				(
				WelleFen.Data.CreateSqlCommand("spLedgerAccountInsert", transaction),
				item, type
				);
		}

		private static int Insert
			(
			SqlCommand command, 
			LedgerAccount item,
			LedgerAccountTypeEnum type
			)
		{
			System.Data.SqlClient.SqlParameterCollection parameters = command.Parameters;
			item.FillParameters(parameters);
			parameters.Add("@asset", SqlDbType.Bit).Value = type == LedgerAccountTypeEnum.Asset;
			parameters.Add("@liability", SqlDbType.Bit).Value = type == LedgerAccountTypeEnum.Liability;
			parameters.Add("@equity", SqlDbType.Bit).Value = type == LedgerAccountTypeEnum.Equity;
			parameters.Add("@expense", SqlDbType.Bit).Value = type == LedgerAccountTypeEnum.Expense;
			parameters.Add("@revenue", SqlDbType.Bit).Value = type == LedgerAccountTypeEnum.Revenue;
			System.Data.SqlClient.SqlParameter id = parameters.Add("@account_id", SqlDbType.Int);
			id.Direction = System.Data.ParameterDirection.Output;
			command.ExecuteNonQuery();
			return (int)id.Value;
		}

		public static void Delete
			(
			SqlConnection openConnection, 
			int AccountID
			)
		{
			WelleFen.Data.ExecuteCommand(openConnection, "spLedgerAccountDelete", "@account_id", AccountID);
		}

		public static void Delete
			(
			SqlTransaction transaction, 
			int AccountID
			)
		{
			WelleFen.Data.ExecuteCommand(transaction, "spLedgerAccountDelete", "@account_id", AccountID);
		}

		/// <summary>
		/// Returns null when no account row comes back.
		/// </summary>
		public static LedgerAccountSelect Select
			(
			SqlConnection openConnection, 
			int AccountID
			)
		{
			LedgerAccountSelect item = null;
			using(IDataReader reader = WelleFen.Data.ExecuteCommandReturnReader
				(
				openConnection,
				"spLedgerAccountSelect",
				"@account_id",
				AccountID
				))
			{
				// Ordinals are built before Read, so a missing column throws even when the id
				// matches no account.
				LedgerAccountSelectOrdinals ordinals = new LedgerAccountSelectOrdinals(reader);
				if(reader.Read())
				{
					item = new LedgerAccountSelect();
					ordinals.FillObjectFromReader(item, reader);
				}
			}
			return item;
		}
		
		/// <summary>
		/// The enum is sent as its int value. These private reader methods feed MyList, which
		/// closes the reader.
		/// </summary>
		private static IDataReader ListAsDataReader
			(
			SqlConnection openConnection,
			LedgerAccountTypeEnum accountType
			)
		{
			return WelleFen.Data.ExecuteCommandReturnReader(openConnection, "spLedgerAccountList", "@type", (int)accountType);
		}

		private static IDataReader ListRootAccountsAsDataReader
			(
			SqlConnection openConnection,
			LedgerAccountTypeEnum accountType
			)
		{
			return WelleFen.Data.ExecuteCommandReturnReader(openConnection, "spLedgerAccountListRoot", "@type", (int)accountType);
		}

		/// <summary>
		/// Public, so it returns an open reader; the caller owns it and must close it.
		/// </summary>
		public static IDataReader ListAsDataReader
			(
			SqlConnection openConnection,
			int ParentAccountID
			)
		{
			return WelleFen.Data.ExecuteCommandReturnReader(openConnection, "spLedgerAccountListForParent", "@parent_account_id", ParentAccountID);
		}

		public static LedgerAccountSelect[] List
			(
			SqlConnection openConnection,
			int ParentAccountID
			)
		{
			// The int argument here binds to the ParentAccountID reader overload rather than the
			// enum one.
			return MyList(ListAsDataReader(openConnection, ParentAccountID));
		}

		public static LedgerAccountSelect[] ListRootAccounts
			(
			SqlConnection openConnection,
			LedgerAccountTypeEnum accountType
			)
		{
			return MyList(ListRootAccountsAsDataReader(openConnection, accountType));
		}

		public static LedgerAccountSelect[] List
			(
			SqlConnection openConnection,
			LedgerAccountTypeEnum accountType
			)
		{
			return MyList(ListAsDataReader(openConnection, accountType));
		}

		/// <summary>
		/// Takes ownership of the reader and closes it in finally even if reading throws, so
		/// callers pass a fresh reader and must not use it again. With no rows the result is an
		/// empty array, not null.
		/// </summary>
		private static LedgerAccountSelect[] MyList
			(
			IDataReader reader
			)
		{
			System.Collections.ArrayList list = new System.Collections.ArrayList();
			try
			{
				LedgerAccountSelectOrdinals ordinals = new LedgerAccountSelectOrdinals(reader);
				while(reader.Read())
				{
					LedgerAccountSelect item = new LedgerAccountSelect();
					ordinals.FillObjectFromReader(item, reader);
					list.Add(item);
				}
			}
			finally
			{
				reader.Close();
			}
			return (LedgerAccountSelect[])list.ToArray(typeof(LedgerAccountSelect));
		}
    }
}
