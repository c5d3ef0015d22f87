/*
 * Stores compensation adjustments, each a name with an optional period, through stored procedures.
 * The item classes form a chain: the base holds the editable values and fills the shared
 * parameters, the X class adds the database ID, and the Select class adds the period's display
 * text. The static CompensationAdjustments class builds the commands. Its private ordinals classes
 * mirror the same chain, so each level reads its own columns after the level below. The instance
 * Insert and Update methods forward to it.
 */
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	public class CompensationAdjustment
	{
		public string Adjustment;
		public NullableInt PeriodID;

		internal void FillParameters( System.Data.SqlClient.SqlParameterCollection parameters )
		{
			parameters.Add( "@adjustment", SqlDbType.VarChar, 50 ).Value = Adjustment;
			parameters.Add( "@period_id", SqlDbType.Int ).Value = PeriodID.Value;
		}
		public int Insert( SqlConnection connection )
		{
			return CompensationAdjustments.Insert( connection, this );
		}
		public int Insert( SqlTransaction transaction )
		{
			return CompensationAdjustments.Insert( transaction, this );
		}
		/// <summary>
		/// Takes the ID as an argument because the base class does not hold one.
		/// </summary>
		public void Update( SqlConnection connection, int adjustmentID )
		{
			CompensationAdjustments.Update( connection, this, adjustmentID );
		}
		public void Update( SqlTransaction transaction, int adjustmentID )
		{
			CompensationAdjustments.Update( transaction, this, adjustmentID );
		}
	}

	public class CompensationAdjustmentX : CompensationAdjustment
	{
		public int AdjustmentID;
		/// <summary>
		/// Uses the stored AdjustmentID, so that field has to be set before updating.
		/// </summary>
		public void Update( SqlConnection connection )
		{
			CompensationAdjustments.Update( connection, this, AdjustmentID );
		}
		public void Update( SqlTransaction transaction )
		{
			CompensationAdjustments.Update( transaction, this, AdjustmentID );
		}
	}


	public class CompensationAdjustmentSelect : CompensationAdjustmentX
	{
		public string Period;
	}

	public class CompensationAdjustments
	{
		/*
		 * CREATE
		 */

		public static int Insert( SqlConnection connection, CompensationAdjustment item )
		{
			return MyInsert( Data.CreateSqlCommand( "spCompensationAdjustmentInsert", connection
				), item );
		}
		public static int Insert( SqlTransaction transaction, CompensationAdjustment item )
		{
			return MyInsert( Data.CreateSqlCommand( "spCompensationAdjustmentInsert", transaction
				), item );
		}

		private static int MyInsert( SqlCommand command, CompensationAdjustment item )
		{
			SqlParameterCollection parameters = command.Parameters;
			item.FillParameters( parameters );
			SqlParameter adjustmentIDParameter = parameters.Add( "@adjustment_id", SqlDbType.Int );
			adjustmentIDParameter.Direction = ParameterDirection.Output;
			command.ExecuteNonQuery();
			return (int)adjustmentIDParameter.Value;
		}


		/*
		 * DataReader Reader
		 * 
		 */
		private class CompensationAdjustmentOrdinals
		{
			int m_iAdjustmentOrdinal;
			int m_iPeriodIDOrdinal;
			/// <summary>
			/// Looks up both columns once per reader so the per-row fill can use indexes instead of
			/// names.
			/// </summary>
			public CompensationAdjustmentOrdinals( IDataReader reader )
			{
				m_iAdjustmentOrdinal = reader.GetOrdinal("Adjustment");
				m_iPeriodIDOrdinal = reader.GetOrdinal("PeriodID");
			}

			public void FillObjectFromReader( CompensationAdjustment item,
				System.Data.IDataReader reader )
			{
				item.Adjustment = reader.GetString( m_iAdjustmentOrdinal );
				// Built from the reader and the ordinal, leaving null handling to NullableInt.
				item.PeriodID = new NullableInt( reader, m_iPeriodIDOrdinal );
			}

		}

		/*
		 * Update
		 * 
		 */
		public static void Update( SqlConnection connection, CompensationAdjustment item,
			int adjustmentID )
		{
			MyUpdate( Data.CreateSqlCommand( "spCompensationAdjustmentUpdate", connection), item, adjustmentID );
		}

		public static void Update( SqlTransaction transaction, CompensationAdjustment item, int adjustmentID )
		{
			MyUpdate( Data.CreateSqlCommand( "spCompensationAdjustmentUpdate", transaction), item, adjustmentID );
		}

		public static void Update( SqlConnection connection, CompensationAdjustmentX item)
		{
			MyUpdate( Data.CreateSqlCommand( "spCompensationAdjustmentUpdate", connection), item, item.AdjustmentID );
		}

		public static void Update( SqlTransaction transaction, CompensationAdjustmentX item )
		{
			MyUpdate( Data.CreateSqlCommand( "spCompensationAdjustmentUpdate", transaction), item, item.AdjustmentID );
		}

		/// <summary>
		/// Fills the item's parameters first and then the ID, the same order MyInsert uses, though
		/// here the ID is an input.
		/// </summary>
		private static void MyUpdate( SqlCommand command, CompensationAdjustment item, int adjustmentID )
		{
			SqlParameterCollection parameters = command.Parameters;
			item.FillParameters( parameters );
			parameters.Add( "@adjustment_id", SqlDbType.Int ).Value = adjustmentID;
			command.ExecuteNonQuery();
		}

		/*
		 * DELETE
		 */

		public static void Delete( SqlConnection connection, int adjustmentID )
		{
			// Runs the delete procedure with the ID as its only parameter.
			Data.ExecuteCommand( connection, "spCompensationAdjustmentDelete", "@adjustment_id", adjustmentID );
		}


		public static void Delete( SqlTransaction transaction, int adjustmentID )
		{
			Data.ExecuteCommand( transaction, "spCompensationAdjustmentDelete", "@adjustment_id", adjustmentID );
		}


		private class CompensationAdjustmentXOrdinals : CompensationAdjustmentOrdinals
		{
			int m_iAdjustmentIDOrdinal;
			public CompensationAdjustmentXOrdinals( IDataReader reader )
				: base( reader )
			{
				m_iAdjustmentIDOrdinal = reader.GetOrdinal("AdjustmentID");
			}
			/// <summary>
			/// Hides the base fill rather than overriding it. It runs the base fill and then reads
			/// the ID, so the chain works only when called through the most derived ordinals type,
			/// as List does.
			/// </summary>
			public void FillObjectFromReader( CompensationAdjustmentX item,
				System.Data.IDataReader reader )
			{
				base.FillObjectFromReader( item, reader );
				item.AdjustmentID = reader.GetInt32( m_iAdjustmentIDOrdinal );

			}

		}
		private class CompensationAdjustmentSelectOrdinals : CompensationAdjustmentXOrdinals
		{
			int m_iPeriodOrdinal;
			public CompensationAdjustmentSelectOrdinals( IDataReader reader )
				: base( reader )
			{
				m_iPeriodOrdinal= reader.GetOrdinal("Period");
			}
			public void FillObjectFromReader( CompensationAdjustmentSelect item,
				System.Data.IDataReader reader )
			{
				base.FillObjectFromReader( item, reader );
				item.Period= reader.GetString( m_iPeriodOrdinal );

			}

		}

		/*
		 * Public routines to retrieve lists
		 * 
		 */
		static public System.Data.IDataReader ListAsReader( SqlConnection openConnection, TriState listOneTimeAdjustments  )
		{
			// Returns an open reader over the list, which the caller owns and must close, as List
			// does in its finally block.
			SqlCommand command = Data.CreateSqlCommand( "spCompensationAdjustmentList", openConnection );
			SqlParameterCollection parameters = command.Parameters;
			// The TriState's Value is sent as the @one_time bit filter.
			parameters.Add( "@one_time", SqlDbType.Bit ).Value = listOneTimeAdjustments.Value;
			return command.ExecuteReader();
		}
		static public CompensationAdjustmentSelect[] List( SqlConnection openConnection, TriState listOneTimeAdjustments )
		{
			// Collects every row into an ArrayList, then converts it to a typed array; an empty
			// result gives an empty array.
			ArrayList serviceAdjustmentSelects = new ArrayList();
			IDataReader reader = ListAsReader( openConnection, listOneTimeAdjustments );
			try
			{
				CompensationAdjustmentSelectOrdinals ordinals = new CompensationAdjustmentSelectOrdinals( reader );
				while( reader.Read() )
				{
					CompensationAdjustmentSelect SVCSelect = new CompensationAdjustmentSelect();
					ordinals.FillObjectFromReader( SVCSelect, reader );
					serviceAdjustmentSelects.Add( SVCSelect );
				}
			}
			finally
			{
				// Closes the reader even if a row fails to fill, so the connection is not left
				// with an open reader.
				reader.Close();
			}
			return (CompensationAdjustmentSelect[])serviceAdjustmentSelects.ToArray( typeof(CompensationAdjustmentSelect) );
		}

	}
}
