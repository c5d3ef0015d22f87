/*
 * Provides static data access for dbo.FLSAStatus by running stored procedures through the shared
 * Data helper, with each operation offered for an open connection and for a transaction. The
 * Insert and Update overloads build the command and then call MyInsert or MyUpdate, which let the
 * FLSAStatus object add its own column parameters before the key is added. Reads go through the
 * private FLSAStatusXOrdinals class, which looks up column positions once per reader and then
 * copies each row into a new FLSAStatusX. Every reader opened here is closed in a finally block,
 * so the connection is free again even when mapping a row throws.
 */
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using WelleFen;

#pragma warning disable 1591
namespace WellaRia
{
	///<summary>
	///<para>This object provides static methods for accessing data in the dbo.FLSAStatus table.</para>
	///</summary>
	/// 
	///<seealso cref="WellaRia.FLSAStatus"></seealso>.
	///<seealso cref="WellaRia.FLSAStatusX"></seealso>.
	public class FLSAStatuses
	{
		///<summary>Gets the NullableInt FLSAID for the first FLSA Status in the passed in exempt category. Requires database version of 66 or better.</summary>
		public static NullableInt GetFirstFLSAStatusID(SqlConnection openConnection,TriState exempt)
		{
			int serverVersion = Company.GetServerVersion(openConnection);
			// A database reporting a version below 66 gets NullableInt.Null and spFLSAGetFirst is
			// never run, so callers must treat Null as "no ID available" rather than expect an
			// error.
			if(serverVersion<66) return NullableInt.Null;
			return Data.ExecuteCommandReturnNullableInt(openConnection,"spFLSAGetFirst","@exempt",exempt,"@flsa_id");
		}

		///<summary>Gets the NullableInt FLSAID for the first FLSA Status in the passed in exempt category. Requires database version of 66 or better.</summary>
		public static NullableInt GetFirstFLSAStatusID(SqlTransaction trans, TriState exempt)
		{
			int serverVersion = Company.GetServerVersion(trans);
			// Same version gate as the connection overload, with the version read through the
			// transaction.
			if(serverVersion<66) return NullableInt.Null;
			return Data.ExecuteCommandReturnNullableInt(trans,"spFLSAGetFirst","@exempt",exempt,"@flsa_id");
		}
		
		/// <summary>Insert an FLSAStatus record.</summary>
		/// <param name="openConnection">A valid open connection to a database with a current version of the tables.</param>
		/// <param name="flsa">The FLSAStatus information to insert.</param>
		/// <returns>The flsaID of the newly inserted record.</returns>
		public static int Insert(SqlConnection openConnection,FLSAStatus flsa)
		{
			return MyInsert(Data.CreateSqlCommand("spFLSAInsert",openConnection),flsa);
		}

		/// <summary>Inserts an FLSAStatus record.</summary>
		/// <param name="transaction">A valid SqlTransaction to a database with a current version of the tables.</param>
		/// <param name="flsa">The FLSAStatus information to insert.</param>
		/// <returns>The flsaID of the newly inserted record.</returns>
		public static int Insert(SqlTransaction transaction,FLSAStatus flsa)
		{
			return MyInsert(Data.CreateSqlCommand("spFLSAInsert",transaction),flsa);
		}

		private static int MyInsert(SqlCommand command, FLSAStatus flsa)
		{
			// Get the Command's parameters
			SqlParameterCollection parameters = command.Parameters;

			// Fill Parameters
			flsa.FillParameters(parameters);

			// Output the new flsaid
			SqlParameter sqlFLSAID = parameters.Add("@flsa_id",SqlDbType.Int);
			// Marked as output, so no value is sent in and the new key is read back after
			// execution.
			sqlFLSAID.Direction = ParameterDirection.Output;

			// Execute
			command.ExecuteNonQuery();

			// Return the new flsaID
			return (int)sqlFLSAID.Value;
		}	

		/// <summary>Updates an FLSAStatus record.</summary>
		/// <param name="openConnection">A valid open connection to a database with a current version of the tables.</param>
		/// <param name="flsa">The FLSAStatusX information to update.</param>
		/// <remarks>The method uses the FLSAID data member of the FLSAStatusX class as the flsaID parameter.</remarks>
		public static void Update(SqlConnection openConnection,FLSAStatusX flsa)
		{
			// The key is taken from flsa.FLSAID. An FLSAStatusX created with new and never loaded
			// has FLSAID 0, and that 0 is passed on unchanged.
			MyUpdate(Data.CreateSqlCommand("spFLSAUpdate",openConnection),flsa,flsa.FLSAID);
		}

		/// <summary>Updates an FLSAStatus record.</summary>
		/// <param name="transaction">A valid SqlTransaction to a database with a current version of the tables.</param>
		/// <param name="flsa">The FLSAStatusX information to update.</param>
		/// <remarks>The method uses the FLSAID data member of the FLSAStatusX class as the flsaID parameter.</remarks>
		public static void Update(SqlTransaction transaction,FLSAStatusX flsa)
		{
			MyUpdate(Data.CreateSqlCommand("spFLSAUpdate",transaction),flsa,flsa.FLSAID);
		}

		/// <summary>Updates an FLSAStatus record.</summary>
		/// <param name="openConnection">A valid open connection to a database with a current version of the tables.</param>
		/// <param name="flsa">The FLSAStatus information to update.</param>
		/// <param name="flsaID">The flsaID parameter is explictly used as the key for which record to update.</param>
		public static void Update(SqlConnection openConnection,FLSAStatus flsa,int flsaID)
		{
			// The flsaID supplied by the caller decides the row. An FLSAStatusX passed here is
			// updated by this argument, not by its own FLSAID.
			MyUpdate(Data.CreateSqlCommand("spFLSAUpdate",openConnection),flsa,flsaID);
		}

		/// <summary>Updates an FLSAStatus record.</summary>
		/// <param name="transaction">A valid SqlTransaction to a database with a current version of the tables.</param>
		/// <param name="flsa">The FLSAStatus information to update.</param>
		/// <param name="flsaID">The flsaID parameter is explictly used as the key for which record to update.</param>
		public static void Update(SqlTransaction transaction,FLSAStatus flsa,int flsaID)
		{
			MyUpdate(Data.CreateSqlCommand("spFLSAUpdate",transaction),flsa,flsaID);
		}

		private static void MyUpdate(SqlCommand command, FLSAStatus flsa, int flsaID)
		{
			// Get the command's parameters
			SqlParameterCollection parameters = command.Parameters;		
			
			// Fill the parameters
			flsa.FillParameters(parameters);

			// Add the flsaid parameter
			parameters.Add("@flsa_id",SqlDbType.Int).Value=flsaID;

			command.ExecuteNonQuery();
		}
		
		/// <summary>Selects an FLSAStatusX record.</summary>
		/// <param name="openConnection">A valid open connection to a database with a current version of the tables.</param>
		/// <param name="flsaID">The flsaID parameter is explictly used as the key for which record to select.</param>
		public static FLSAStatusX Select(SqlConnection openConnection,int flsaID)
		{
			// Uses spFLSAX to fetch one row by key. The method returns null when no row comes back
			// and reads only the first row if several arrive.
			SqlCommand myCommand = Data.CreateSqlCommand("spFLSAX",openConnection);
			myCommand.Parameters.Add("@flsa_id",SqlDbType.Int).Value = flsaID;
			IDataReader reader = myCommand.ExecuteReader();
			FLSAStatusX FLSAStatusX;
			try
			{
				if(reader.Read())
				{
					FLSAStatusX = new FLSAStatusX();
					// Column positions are looked up only after Read succeeds, since this method
					// reads a single row.
					FLSAStatusXOrdinals ordinals = new FLSAStatusXOrdinals(reader);
					ordinals.FillObjectFromReader(FLSAStatusX,reader);
				}
				else
				{
					FLSAStatusX = null;
				}
			}
			finally
			{
				// Closing in finally frees the connection for the next command even when mapping
				// the row throws.
				reader.Close();
			}
			return FLSAStatusX;
		}

		/// <summary>Returns a list of FLSAStatuses in ascending Order order.</summary>
		/// <param name="openConnection">A valid open connection to a database with a current version of the tables.</param>
		/// <param name="exempt">A value indicating which types to include exempt, non-exempt or both</param>
		public static FLSAStatusX[] List(SqlConnection openConnection, TriState exempt)
		{
			// The reader comes from ListAsReader, so both methods use the same procedure and the
			// same row order.
			IDataReader reader = ListAsReader(openConnection,exempt);
			ArrayList list = new ArrayList();
			// Column positions are resolved once for the whole result set and reused for every
			// row.
			FLSAStatusXOrdinals ordinals = new FLSAStatusXOrdinals(reader);
			try
			{
				while(reader.Read())
				{
					FLSAStatusX employer = new FLSAStatusX();
					ordinals.FillObjectFromReader(employer,reader);
					list.Add(employer);
				}
			}
			finally
			{
				reader.Close();
			}
			// The untyped ArrayList is turned into a typed array. An empty result gives a
			// zero-length array, never null.
			return (FLSAStatusX[])list.ToArray(typeof(FLSAStatusX));
		}

		/// <summary>Returns a list of FLSAStatuses in ascending Order order.</summary>
		/// <param name="openConnection">A valid open connection to a database with a current version of the tables.</param>
		/// <param name="exempt">A value indicating which types to include exempt, non-exempt or both</param>
		public static IDataReader ListAsReader(SqlConnection openConnection, TriState exempt)
		{
			// The caller owns the returned reader and must close it. List does this in its finally
			// block.
			return Data.ExecuteCommandReturnReader(openConnection,"spFLSAList",
				"@exempt",exempt);
		}

		/// <summary>Deletes an FLSAStatus.</summary>
		/// <param name="openConnection">A valid open connection to a database with a current version of the tables.</param>
		/// <param name="flsaID">The flsaID parameter is explictly used as the key for which record to delete.</param>
		public static void Delete(SqlConnection openConnection,int flsaID)
		{
			Data.ExecuteCommand(openConnection,"spFLSADelete",
								"@flsa_id",flsaID);
		}
		
		/// <summary>Deletes an FLSAStatus.</summary>
		/// <param name="transaction">A valid SqlTransaction to a database with a current version of the tables.</param>
		/// <param name="flsaID">The flsaID parameter is explictly used as the key for which record to delete.</param>
		public static void Delete(SqlTransaction transaction,int flsaID)
		{
			Data.ExecuteCommand(transaction,"spFLSADelete",
								"@flsa_id",flsaID);
		}						
		
		// Internal Class to find ordinal positions within a reader
		private class FLSAStatusXOrdinals
		{
			// Private data
			private int m_iExemptOrdinal,m_iStatusOrdinal,m_iOrderOrdinal,m_iFLSAIDOrdinal;

			/// <summary>
			/// GetOrdinal throws if any of these four columns is missing from the result set. Every
			/// procedure read through this class must therefore return FLSAID, Exempt, Status and
			/// Order.
			/// </summary>
			public FLSAStatusXOrdinals(IDataReader reader)
			{
				m_iFLSAIDOrdinal = reader.GetOrdinal("FLSAID");
				m_iExemptOrdinal = reader.GetOrdinal("Exempt");
				m_iStatusOrdinal = reader.GetOrdinal("Status");
				m_iOrderOrdinal = reader.GetOrdinal("Order");
			}

			public void FillObjectFromReader(FLSAStatusX item,IDataReader reader)
			{
				// Now fill the FLSA status
				item.FLSAID = reader.GetInt32(m_iFLSAIDOrdinal);
				// The typed getters do not accept a database NULL, so all four columns must hold a
				// value in every row that is read.
				item.Status = reader.GetString(m_iStatusOrdinal);
				item.Exempt = reader.GetBoolean(m_iExemptOrdinal);
				item.Order = reader.GetInt32(m_iOrderOrdinal);
			}
		}
	}
}
#pragma warning restore 1591
