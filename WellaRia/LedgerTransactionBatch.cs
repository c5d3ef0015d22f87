/*
 * Stores transaction batches, each carrying a parent batch id and a name, through stored
 * procedures. LedgerTransactionBatch holds those values and appends them as parameters, and
 * LedgerTransactionBatchX adds the batch's own id. Static LedgerTransactionBatches methods build a
 * procedure command on an open connection or a SqlTransaction, append the item's parameters and
 * @batch_id, and execute it once. Select and List copy rows into LedgerTransactionBatchX objects
 * through ordinal helpers that fill base fields first, and List sends its id as the parent batch
 * id.
 */
using System.Data;
using System.Data.SqlClient;

namespace WellaRia
{
	public class LedgerTransactionBatch
	{
		public WelleFen.NullableInt ParentBatchID;
		public string Batch;
		
		internal void FillParameters(SqlParameterCollection parameters)
		{
			parameters.Add("@parent_batch_id", System.Data.SqlDbType.Int).Value = ParentBatchID.Value;
			parameters.Add("@batch", System.Data.SqlDbType.VarChar, 50).Value = this.Batch;
		}

		public void Update(SqlConnection openConnection, int batchID)
		{
			LedgerTransactionBatches.Update(openConnection, this, batchID);
		}
		
		public void Update(SqlTransaction transaction, int batchID)
		{
			LedgerTransactionBatches.Update(transaction, this, batchID);
		}
		
		public int Insert(SqlConnection openConnection)
		{
			return LedgerTransactionBatches.Insert(openConnection, this);
		}
		
		public int Insert(SqlTransaction transaction)
		{
			return LedgerTransactionBatches.Insert(transaction, this);
		}
	}
	
	/// <summary>
	/// Batch values plus the batch's own id, returned by Select and List.
	/// </summary>
	public class LedgerTransactionBatchX : LedgerTransactionBatch
	{
		public int BatchID;

		internal new void FillParameters(SqlParameterCollection parameters)
		{
			base.FillParameters(parameters);
			parameters.Add("@batch_id", System.Data.SqlDbType.Int).Value = BatchID;
		}
	}

	/// <summary>
	/// Business object class for LedgerTransactionBatches.
	/// </summary>
	public class LedgerTransactionBatches
	{
		/// <summary>
		/// Looks up column positions by name once per reader; construction throws
		/// IndexOutOfRangeException if a column is missing, and a NULL Batch makes GetString throw.
		/// </summary>
		public class LedgerTransactionBatchOrdinals
		{
			public LedgerTransactionBatchOrdinals(IDataReader reader)
			{
				m_iParentBatchIDOrdinal = reader.GetOrdinal("ParentBatchID");
				m_iBatchOrdinal = reader.GetOrdinal("Batch");
			}
			
			public void FillObjectFromReader(LedgerTransactionBatch item, IDataReader reader)
			{
				item.ParentBatchID = new WelleFen.NullableInt(reader, m_iParentBatchIDOrdinal);
				item.Batch = reader.GetString(m_iBatchOrdinal);
			}
			
			private int m_iParentBatchIDOrdinal;
			private int m_iBatchOrdinal;
		}

		/// <summary>
		/// Fills the base fields first and then BatchID, so one instance fills a whole
		/// LedgerTransactionBatchX.
		/// </summary>
		public class LedgerTransactionBatchXOrdinals : LedgerTransactionBatchOrdinals
		{
			public LedgerTransactionBatchXOrdinals(IDataReader reader) : base(reader)
			{
				m_iBatchIDOrdinal = reader.GetOrdinal("BatchID");
			}
			
			public void FillObjectFromReader(LedgerTransactionBatchX item, IDataReader reader)
			{
				base.FillObjectFromReader(item, reader);
				item.BatchID = reader.GetInt32(m_iBatchIDOrdinal);
			}
			
			private int m_iBatchIDOrdinal;
		}

		public static void Update
			(
			SqlConnection openConnection, 
			LedgerTransactionBatch item,
			int batchID
			)
		{
			Update(WelleFen.Data.CreateSqlCommand("spLedgerTransactionBatchUpdate", openConnection),
				item, batchID);
		}

		/// <summary>
		/// Uses the item's own BatchID as the key and routes to the keyed overload.
		/// </summary>
		public static void Update
			(
			SqlTransaction transaction, 
			LedgerTransactionBatchX item
			)
		{
			Update(transaction, item as LedgerTransactionBatch, item.BatchID);
		}

		public static void Update
			(
			SqlTransaction transaction, 
			LedgerTransactionBatch item,
			int batchID
			)
		{
			Update(WelleFen.Data.CreateSqlCommand("spLedgerTransactionBatchUpdate", transaction),
				item, batchID);
		}

		private static void Update
			(
			SqlCommand command,
			LedgerTransactionBatch item,
			int batchID
			)
		{
			System.Data.SqlClient.SqlParameterCollection parameters = command.Parameters;
			item.FillParameters(parameters);
			parameters.Add("@batch_id", System.Data.SqlDbType.Int).Value = batchID;
			command.ExecuteNonQuery();
		}

		public static int Insert
			(
			SqlConnection openConnection, 
			LedgerTransactionBatch item
			)
		{
			return LedgerTransactionBatches.Insert
				(
				WelleFen.Data.CreateSqlCommand("spLedgerTransactionBatchInsert", openConnection),
				item
				);
		}

		public static int Insert
			(
			SqlTransaction transaction, 
			LedgerTransactionBatch item
			)
		{
			return LedgerTransactionBatches.Insert
				(
				WelleFen.Data.CreateSqlCommand("spLedgerTransactionBatchInsert", transaction),
				item
				);
		}

		public static int Insert
			(
			SqlCommand command, 
			LedgerTransactionBatch item
			)
		{
			System.Data.SqlClient.SqlParameterCollection parameters = command.Parameters;
			item.FillParameters(parameters);
			System.Data.SqlClient.SqlParameter id = parameters.Add("@batch_id", SqlDbType.Int);
			id.Direction = System.Data.ParameterDirection.Output;
			command.ExecuteNonQuery();
			return (int)id.Value;
		}

		/// <summary>
		/// Returns null when no row comes back; only the first row is read.
		/// </summary>
		public static LedgerTransactionBatchX Select
			(
			SqlConnection openConnection, 
			int batchID
			)
		{
			LedgerTransactionBatchX item = null;
			IDataReader reader = WelleFen.Data.ExecuteCommandReturnReader
				(
				openConnection,
				"spLedgerTransactionBatchSelect",
				"@batch_id",
				batchID
				);
		
			// The try/finally closes the reader whether or not reading throws, giving the same
			// guarantee as a using block.
			try
			{
				if(reader.Read())
				{
					item = new LedgerTransactionBatchX();
					// Ordinals are built only after a row is found, so an empty result never calls
					// GetOrdinal.
					LedgerTransactionBatchXOrdinals ordinals = new LedgerTransactionBatchXOrdinals(reader);
					ordinals.FillObjectFromReader(item, reader);
				}
			}
			finally
			{
				reader.Close();
			}
			return item;
		}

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
			return WelleFen.Data.ExecuteCommandReturnReader(openConnection, "spLedgerTransactionBatchList", "@parent_batch_id", batchID);
		}

		public static LedgerTransactionBatchX[] List
			(
			SqlConnection openConnection,
			int batchID
			)
		{
			return MyList(openConnection, batchID);
		}

		/// <summary>
		/// The using block closes the reader on every path; ordinals are resolved once and reused
		/// for every row, and with no rows the result is an empty array.
		/// </summary>
		private static LedgerTransactionBatchX[] MyList
			(
			SqlConnection openConnection,
			int batchID
			)
		{
			System.Collections.ArrayList list = new System.Collections.ArrayList();
			using(IDataReader reader = MyListAsDataReader(openConnection, batchID))
			{
				LedgerTransactionBatchXOrdinals ordinals = new LedgerTransactionBatchXOrdinals(reader);
				while(reader.Read())
				{
					LedgerTransactionBatchX item = new LedgerTransactionBatchX();
					ordinals.FillObjectFromReader(item, reader);
					list.Add(item);
				}
			}
			return (LedgerTransactionBatchX[])list.ToArray(typeof(LedgerTransactionBatchX));
		}
	}
}
