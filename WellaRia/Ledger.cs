/*
 * Maps ledger lines between objects and stored procedures. Ledger holds one line's values and
 * appends them to a command as parameters. LedgerX adds the line's own id, and LedgerSelect also
 * adds the owning transaction id. The instance Insert and Update methods forward to static Ledgers
 * methods, which build a procedure command on an open connection or a SqlTransaction, append the
 * item's parameters plus an id, and execute it once. Reads go the other way: nested ordinal
 * classes look up column positions once per reader and copy rows into LedgerSelect objects, each
 * derived class filling its base fields first.
 */
using System.Data;
using System.Data.SqlClient;

namespace WellaRia
{
	/// <summary>
	/// Values of one ledger line as sent to the insert and update procedures; it carries no id of
	/// its own, so Insert takes the transaction id and Update takes the row id as arguments.
	/// </summary>
	public class Ledger
	{
		public int AccountID;
		public decimal Credit;
		public decimal Debit;
		public string Description;
		
		/// <summary>
		/// Appends the four value parameters shared by insert and update; the static Ledgers
		/// methods call it and then add their own id parameter. Description is declared
		/// VarChar(50), so at most 50 characters of it are sent.
		/// </summary>
		internal void FillParameters(System.Data.SqlClient.SqlParameterCollection parameters)
		{
			parameters.Add("@account_id", System.Data.SqlDbType.Int).Value = AccountID;
			parameters.Add("@credit", System.Data.SqlDbType.Money).Value = Credit;
			parameters.Add("@debit", System.Data.SqlDbType.Money).Value = Debit;
			parameters.Add("@description", System.Data.SqlDbType.VarChar, 50).Value = Description;
		}

		/// <summary>
		/// Returns the key of the new row, read from the procedure's output parameter by
		/// Ledgers.Insert.
		/// </summary>
		public int Insert(SqlConnection openConnection, int transactionID)
		{
			return Ledgers.Insert(openConnection, this, transactionID);
		}
		
		public int Insert(SqlTransaction transaction, int transactionID)
		{
			return Ledgers.Insert(transaction, this, transactionID);
		}
		
		/// <summary>
		/// itemID selects the row whose values are overwritten with this object's fields.
		/// </summary>
		public void Update(SqlConnection openConnection, int itemID)
		{
			Ledgers.Update(openConnection, this, itemID);
		}
		
		public void Update(SqlTransaction transaction, int itemID)
		{
			Ledgers.Update(transaction, this, itemID);
		}
		
	}
	
	/// <summary>
	/// Ledger plus the row's own id, so Update can be called without passing the key separately.
	/// </summary>
	public class LedgerX : Ledger
	{
		public int itemID;
		
		public void Update(SqlConnection openConnection)
		{
			Ledgers.Update(openConnection, this);
		}
		
		public void Update(SqlTransaction transaction)
		{
			Ledgers.Update(transaction, this);
		}
	}

	/// <summary>
	/// Shape returned by Select and List: the line's values, its id and the transaction it belongs
	/// to.
	/// </summary>
	public class LedgerSelect : LedgerX
	{
		public int TransactionID;
	}

	/// <summary>
	/// Business object class for Ledgers.
	/// </summary>
	public class Ledgers
	{
		/// <summary>
		/// Looks up column positions by name once per reader so that rows are then read by index;
		/// construction throws IndexOutOfRangeException if a named column is not in the result.
		/// </summary>
		private class LedgerOrdinals
		{
			public LedgerOrdinals(IDataReader reader)
			{
				m_iTransactionIDOrdinal = reader.GetOrdinal("TransactionID");
				m_iAccountIDOrdinal = reader.GetOrdinal("AccountID");
				m_iCreditOrdinal = reader.GetOrdinal("Credit");
				m_iDebitOrdianl = reader.GetOrdinal("Debit");
				m_iDescriptionOrdinal = reader.GetOrdinal("Description");
			}
			
			/// <summary>
			/// The reader must already sit on a row through Read; a NULL in any of these four
			/// columns makes its typed getter throw.
			/// </summary>
			public void FillObjectFromReader(Ledger item, IDataReader reader)
			{
				item.AccountID = reader.GetInt32(m_iAccountIDOrdinal);
				item.Credit = reader.GetDecimal(m_iCreditOrdinal);
				item.Debit = reader.GetDecimal(m_iDebitOrdianl);
				item.Description = reader.GetString(m_iDescriptionOrdinal);
			}
			
			private int m_iTransactionIDOrdinal;
			private int m_iAccountIDOrdinal;
			private int m_iCreditOrdinal;
			private int m_iDebitOrdianl;
			private int m_iDescriptionOrdinal;
		}
		
		/// <summary>
		/// Each derived ordinal class adds one column and fills the base fields first, so one
		/// LedgerSelectOrdinals fills every field of a LedgerSelect.
		/// </summary>
		private class LedgerXOrdinals : LedgerOrdinals
		{
			public LedgerXOrdinals(IDataReader reader) : base(reader)
			{
				m_iLedgerIDOrdinal = reader.GetOrdinal("itemID");
			}
			
			public void FillObjectFromReader(LedgerX itemX, IDataReader reader)
			{
				base.FillObjectFromReader(itemX, reader);
				itemX.itemID = reader.GetInt32(m_iLedgerIDOrdinal);
			}
			
			private int m_iLedgerIDOrdinal;
		}
		
		private class LedgerSelectOrdinals : LedgerXOrdinals
		{
			public LedgerSelectOrdinals(IDataReader reader) : base(reader)
			{
				m_iTransactionIDOrdinal = reader.GetOrdinal("TransactionID");
			}
			
			public void FillObjectFromReader(LedgerSelect itemSelect, IDataReader reader)
			{
				base.FillObjectFromReader(itemSelect, reader);
				itemSelect.TransactionID = reader.GetInt32(m_iTransactionIDOrdinal);
			}
			
			private int m_iTransactionIDOrdinal;
		}

		/// <summary>
		/// Uses the item's own itemID as the row key and routes to the keyed overload.
		/// </summary>
		public static void Update
			(
			SqlConnection openConnection, 
			LedgerX item
			)
		{
			Update(openConnection, item as Ledger, item.itemID);
		}

		public static void Update
			(
			SqlConnection openConnection, 
			Ledger item,
			int itemID
			)
		{
			Update(WelleFen.Data.CreateSqlCommand("spLedgerUpdate", openConnection),
				item, itemID);
		}

		public static void Update
			(
			SqlTransaction transaction, 
			LedgerX item
			)
		{
			Update(transaction, item as Ledger, item.itemID);
		}

		public static void Update
			(
			SqlTransaction transaction, 
			Ledger item,
			int itemID
			)
		{
			Update(WelleFen.Data.CreateSqlCommand("spLedgerUpdate", transaction),
				item, itemID);
		}

		private static void Update
			(
			SqlCommand command,
			Ledger item,
			int itemID
			)
		{
			System.Data.SqlClient.SqlParameterCollection parameters = command.Parameters;
			item.FillParameters(parameters);
			parameters.Add("@item_id", itemID).Value = itemID;
			command.ExecuteNonQuery();
		}

		public static int Insert
			(
			SqlConnection openConnection, 
			Ledger item,
			int transactionID
			)
		{
			return Insert(WelleFen.Data.CreateSqlCommand("spLedgerInsert", openConnection),
				item, transactionID);
		}

		public static int Insert
			(
			SqlTransaction transaction, 
			Ledger item,
			int transactionID
			)
		{
			return Insert(WelleFen.Data.CreateSqlCommand("spLedgerInsert", transaction),
				item, transactionID);
		}

		private static int Insert
			(
			SqlCommand command, 
			Ledger item,
			int transactionID
			)
		{
			System.Data.SqlClient.SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@transaction_id", System.Data.SqlDbType.Int).Value = transactionID;
			item.FillParameters(parameters);
			System.Data.SqlClient.SqlParameter id = parameters.Add("@item_id", SqlDbType.Int);
			id.Direction = System.Data.ParameterDirection.Output;
			command.ExecuteNonQuery();
			return (int)id.Value;
		}

		public static void Delete
			(
			SqlConnection openConnection, 
			int itemID
			)
		{
			WelleFen.Data.ExecuteCommand(openConnection, "spLedgerDelete", "@item_id", itemID);
		}

		public static void Delete
			(
			SqlTransaction transaction, 
			int itemID
			)
		{
			WelleFen.Data.ExecuteCommand(transaction, "spLedgerDelete", "@item_id", itemID);
		}

		/// <summary>
		/// Returns null when the procedure yields no row; only the first row is read even if more
		/// come back. The using block closes the reader on every path, including when a column
		/// lookup or getter throws.
		/// </summary>
		public static LedgerSelect Select
			(
			SqlConnection openConnection, 
			int itemID
			)
		{
			LedgerSelect item = null;
			using(IDataReader reader = WelleFen.Data.ExecuteCommandReturnReader
				(
				openConnection,
				"spLedgerSelect",
				"@item_id",
				itemID
				))
			{
				if(reader.Read())
				{
					// Column positions are resolved only once a row exists, so an empty result
					// never reaches GetOrdinal.
					item = new LedgerSelect();
					LedgerSelectOrdinals ordinals = new LedgerSelectOrdinals(reader);
					ordinals.FillObjectFromReader(item, reader);
				}
			}
			return item;
		}
		
		public static IDataReader ListAsDataReader
			(
			SqlConnection openConnection
			)
		{
			return MyListAsDataReader(openConnection, -1);
		}
		
		public static IDataReader ListAsDataReader
			(
			SqlConnection openConnection,
			int transactionID
			)
		{
			return MyListAsDataReader(openConnection, transactionID);
		}
		
		private static IDataReader MyListAsDataReader
			(
			SqlConnection openConnection,
			int transactionID
			)
		{
			return WelleFen.Data.ExecuteCommandReturnReader(openConnection, "spLedgerList", "@transaction_id", transactionID);
		}

		/// <summary>
		/// Copies every row for transactionID into objects; with no rows the result is an empty
		/// array, not null.
		/// </summary>
		public static LedgerSelect[] List
			(
			SqlConnection openConnection,
			int transactionID
			)
		{
			return MyList(openConnection, transactionID);
		}

		public static LedgerSelect[] MyList
			(
			SqlConnection openConnection,
			int transactionID
			)
		{
			System.Collections.ArrayList list = new System.Collections.ArrayList();
			using(IDataReader reader = ListAsDataReader(openConnection, transactionID))
			{
				// GetOrdinal works from the result schema before the first Read, so the positions
				// are found once and reused for every row.
				LedgerSelectOrdinals ordinals = new LedgerSelectOrdinals(reader);
				while(reader.Read())
				{
					LedgerSelect item = new LedgerSelect();
					ordinals.FillObjectFromReader(item, reader);
					list.Add(item);
				}
			}
			// ToArray(Type) builds an array of exactly LedgerSelect, so this cast cannot fail.
			return (LedgerSelect[])list.ToArray(typeof(LedgerSelect));
		}
	}
}
