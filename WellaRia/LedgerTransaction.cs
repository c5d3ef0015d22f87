/*
 * Stores ledger transaction headers through stored procedures. LedgerTransaction holds one
 * header's values and appends them as command parameters, and LedgerTransactionX adds the row id
 * filled on reads. Instance Insert and Update forward to static LedgerTransactions methods, which
 * build a procedure command on an open connection or a SqlTransaction, append the item's
 * parameters and an id parameter, and execute it once. List reads the transactions for a batch id
 * through ordinal helpers into LedgerTransactionX objects.
 */
using System.Data;
using System.Data.SqlClient;

namespace WellaRia
{
	/// <summary>
	/// Values of one transaction header without its id; Update therefore takes the key as an
	/// argument.
	/// </summary>
	public class LedgerTransaction
	{
		public WelleFen.NullableInt BatchID;
		public WelleFen.NullableInt PersonID;
		public string Transaction;
		public int TypeID;
		public string Number;
		
		/// <summary>
		/// Appends the five value parameters; the static Insert and Update call it before adding
		/// their own id parameter. Transaction and Number are declared VarChar(50), so at most 50
		/// characters of each are sent.
		/// </summary>
		internal void FillParameters(SqlParameterCollection parameters)
		{
			parameters.Add("@batch_id", System.Data.SqlDbType.Int).Value = this.BatchID.Value;
			parameters.Add("@person_id", System.Data.SqlDbType.Int).Value = PersonID.ID;
			parameters.Add("@transaction", System.Data.SqlDbType.VarChar, 50).Value = this.Transaction;
			parameters.Add("@type_id", System.Data.SqlDbType.Int).Value = this.TypeID;
			parameters.Add("@number", System.Data.SqlDbType.VarChar, 50).Value = this.Number;
		}

		/// <summary>
		/// Returns the new key that the procedure writes to its output parameter.
		/// </summary>
		public int Insert(SqlConnection openConnection)
		{
			return LedgerTransactions.Insert(openConnection, this);
		}
		
		public int Insert(SqlTransaction transaction)
		{
			return LedgerTransactions.Insert(transaction, this);
		}
		
		public void Update(SqlConnection openConnection, int transactionID)
		{
			LedgerTransactions.Update(openConnection, this, transactionID);
		}
		
		public void Update(SqlTransaction transaction, int transactionID)
		{
			LedgerTransactions.Update(transaction, this, transactionID);
		}
	}
	
	/// <summary>
	/// Header values plus the row id, which List fills and the transaction overload of Update uses
	/// as the key.
	/// </summary>
	public class LedgerTransactionX : LedgerTransaction
	{
		public int TransactionID;
	}

	/// <summary>
	/// Business object class for LedgerTransactions.
	/// </summary>
	public class LedgerTransactions
	{
		/// <summary>
		/// Looks up column positions by name once per reader; construction throws
		/// IndexOutOfRangeException if a named column is absent.
		/// </summary>
		private class LedgerTransactionOrdinals
		{
			public LedgerTransactionOrdinals(IDataReader reader)
			{
				m_iBatchIDOrdinal = reader.GetOrdinal("BatchID");
				m_iPersonIDOrdinal = reader.GetOrdinal("PersonID");
				m_iTransactionOrdinal = reader.GetOrdinal("Transaction");
				m_iTypeIDOrdinal = reader.GetOrdinal("TypeID");
				m_iNumberOrdinal = reader.GetOrdinal("Number");
			}
			
			/// <summary>
			/// The reader must sit on a row; a NULL in Transaction, TypeID or Number makes its
			/// typed getter throw.
			/// </summary>
			public void FillObjectFromReader(LedgerTransaction item, IDataReader reader)
			{
				item.BatchID = new WelleFen.NullableInt(reader, m_iBatchIDOrdinal);
				item.PersonID = new WelleFen.NullableInt(reader, m_iPersonIDOrdinal);
				item.Transaction = reader.GetString(m_iTransactionOrdinal);
				item.TypeID = reader.GetInt32(m_iTypeIDOrdinal);
				item.Number = reader.GetString(m_iNumberOrdinal);
			}
			
			private int m_iBatchIDOrdinal;
			private int m_iPersonIDOrdinal;
			private int m_iTransactionOrdinal;
			private int m_iTypeIDOrdinal;
			private int m_iNumberOrdinal;
		}
		
		/// <summary>
		/// Fills the base fields first and then TransactionID, so one instance fills a whole
		/// LedgerTransactionX.
		/// </summary>
		private class LedgerTransactionXOrdinals : LedgerTransactionOrdinals
		{
			public LedgerTransactionXOrdinals(IDataReader reader) : base(reader)
			{
				m_iTransactionIDOrdinal = reader.GetOrdinal("TransactionID");
			}
			
			public void FillObjectFromReader(LedgerTransactionX item, IDataReader reader)
			{
				base.FillObjectFromReader(item, reader);
				item.TransactionID = reader.GetInt32(m_iTransactionIDOrdinal);
			}
			
			private int m_iTransactionIDOrdinal;
		}

		public static void Update
			(
			SqlConnection openConnection, 
			LedgerTransaction item,
			int transactionID
			)
		{
			Update(WelleFen.Data.CreateSqlCommand("spLedgerTransactionUpdate", openConnection),
				item, transactionID);
		}

		/// <summary>
		/// Uses the item's own TransactionID as the key and routes to the keyed overload.
		/// </summary>
		public static void Update
			(
			SqlTransaction transaction, 
			LedgerTransactionX item
			)
		{
			Update(transaction, item as LedgerTransaction, item.TransactionID);
		}

		public static void Update
			(
			SqlTransaction transaction, 
			LedgerTransaction item,
			int transactionID
			)
		{
			Update(WelleFen.Data.CreateSqlCommand("spLedgerTransactionUpdate", transaction),
				item, transactionID);
		}

		/// <summary>
		/// Shared tail of the update overloads: item values, then the key parameter, then one
		/// execution whose affected-row count is not read.
		/// </summary>
		private static void Update
			(
			SqlCommand command,
			LedgerTransaction item,
			int transactionID
			)
		{
			System.Data.SqlClient.SqlParameterCollection parameters = command.Parameters;
			item.FillParameters(parameters);
			parameters.Add("@account_id", System.Data.SqlDbType.Int).Value = transactionID;
			command.ExecuteNonQuery();
		}

		public static int Insert
			(
			SqlConnection openConnection, 
			LedgerTransaction item
			)
		{
			return LedgerTransactions.Insert
				(
				WelleFen.Data.CreateSqlCommand("spLedgerTransactionInsert", openConnection),
				item
				);
		}

		public static int Insert
			(
			SqlTransaction transaction, 
			LedgerTransaction item
			)
		{
			return LedgerTransactions.Insert
				(
				WelleFen.Data.CreateSqlCommand("spLedgerTransactionInsert", transaction),
				item
				);
		}

		public static int Insert
			(
			SqlCommand command, 
			LedgerTransaction item
			)
		{
			System.Data.SqlClient.SqlParameterCollection parameters = command.Parameters;
			item.FillParameters(parameters);
			System.Data.SqlClient.SqlParameter id = parameters.Add("@transaction_id", SqlDbType.Int);
			id.Direction = System.Data.ParameterDirection.Output;
			command.ExecuteNonQuery();
			return (int)id.Value;
		}

		/// <summary>
		/// The caller owns the returned open reader and must close it.
		/// </summary>
		public static IDataReader ListAsDataReader
			(
			SqlConnection openConnection,
			int batchID
			)
		{
			return MyListAsDataReader(openConnection, batchID);
		}
		
		private static IDataReader MyListAsDataReader
			(
			SqlConnection openConnection,
			int batchID
			)
		{
			return WelleFen.Data.ExecuteCommandReturnReader(openConnection, "spLedgerTransactionList", "@batch_id", batchID);
		}

		public static LedgerTransactionX[] List
			(
			SqlConnection openConnection,
			int batchID
			)
		{
			return MyList(openConnection, batchID);
		}

		/// <summary>
		/// The using block closes the reader even if a row fails to read. Ordinals are resolved
		/// once from the schema and reused for every row, and with no rows the result is an empty
		/// array.
		/// </summary>
		private static LedgerTransactionX[] MyList
			(
			SqlConnection openConnection,
			int batchID
			)
		{
			System.Collections.ArrayList list = new System.Collections.ArrayList();
			using(IDataReader reader = MyListAsDataReader(openConnection, batchID))
			{
				LedgerTransactionXOrdinals ordinals = new LedgerTransactionXOrdinals(reader);
				while(reader.Read())
				{
					LedgerTransactionX item = new LedgerTransactionX();
					ordinals.FillObjectFromReader(item, reader);
					list.Add(item);
				}
			}
			return (LedgerTransactionX[])list.ToArray(typeof(LedgerTransactionX));
		}
	}
}
