/*
 * Data access for the shared benefit table. List runs the list procedure and maps every row into a
 * BenefitSelect through a nested ordinal mapper. Insert and Update are internal and run inside a
 * transaction so that the kind-specific classes can pair them with their own rows. Parameters come
 * only from the shared FillParameters, because the Benefit-typed argument binds to the base method
 * even when a subclass instance is passed.
 */
using WelleFen;

namespace WellaRia
{
	public class Benefits
	{
		private class BenefitSelectOrdinals : BenefitOrdinals
		{
			int m_iTDRPOrdinal;
			int m_iBenefitIDOrdinal;

			public BenefitSelectOrdinals( System.Data.IDataReader reader ) : base( reader )
			{
				m_iTDRPOrdinal = reader.GetOrdinal( "TDRP" );
				m_iBenefitIDOrdinal = reader.GetOrdinal( "BenefitID" );
			}

			public void FillObjectFromReader( BenefitSelect item, System.Data.IDataReader reader )
			{
				base.FillObjectFromReader( item, reader );
				item.TDRP = reader.GetBoolean( this.m_iTDRPOrdinal );
				item.BenefitID = reader.GetInt32( this.m_iBenefitIDOrdinal );
			}
		}

		/// <summary>
		/// The caller owns the returned reader and must close it; List does so in finally.
		/// </summary>
		public static System.Data.IDataReader ListAsDataReader( System.Data.SqlClient.SqlConnection openConnection )
		{
			return WelleFen.Data.ExecuteCommandReturnReader( openConnection, "spBenefitList" );
		}

		public static BenefitSelect[] List( System.Data.SqlClient.SqlConnection openConnection )
		{
			System.Collections.ArrayList arrayList = new System.Collections.ArrayList();

			System.Data.IDataReader reader = ListAsDataReader( openConnection );

			try
			{
				// Ordinals are resolved once before the loop and reused for each row.
				BenefitSelectOrdinals ordinals = new BenefitSelectOrdinals( reader );
				while ( reader.Read() )
				{
					BenefitSelect item = new BenefitSelect();
					ordinals.FillObjectFromReader( item, reader );
					arrayList.Add( item );
				}
			}
			finally
			{
				reader.Close();
			}

			// ToArray with the element type yields a BenefitSelect array, and the cast converts
			// the returned Array. An empty result gives an empty array.
			return (WellaRia.BenefitSelect[]) arrayList.ToArray( typeof( WellaRia.BenefitSelect ) );
		}

		internal static int Insert( System.Data.SqlClient.SqlTransaction transaction, Benefit benefit )
		{
			return MyInsert( WelleFen.Data.CreateSqlCommand( "spBenefitInsert", transaction ), benefit );
		}

		private static int MyInsert( System.Data.SqlClient.SqlCommand command, Benefit benefit )
		{
			System.Data.SqlClient.SqlParameterCollection parameters = command.Parameters;
			benefit.FillParameters( parameters );
			// The procedure sets this output to the new ID; unboxing it throws if it is left
			// DBNull.
			System.Data.SqlClient.SqlParameter newIDParameter = parameters.Add( "@benefit_id", System.Data.SqlDbType.Int );
			newIDParameter.Direction = System.Data.ParameterDirection.Output;
			command.ExecuteNonQuery();
			return (int) newIDParameter.Value;
		}

		internal static void Update( System.Data.SqlClient.SqlTransaction transaction, Benefit benefit, int benefitID )
		{
			MyUpdate( WelleFen.Data.CreateSqlCommand( "spBenefitUpdate", transaction ), benefit, benefitID );
		}
		
		private static void MyUpdate( System.Data.SqlClient.SqlCommand command, Benefit benefit, int benefitID )
		{
			System.Data.SqlClient.SqlParameterCollection parameters = command.Parameters;
			benefit.FillParameters( parameters );
			parameters.Add( "@benefit_id", System.Data.SqlDbType.Int ).Value = benefitID;
			command.ExecuteNonQuery();
		}

		/// <summary>
		/// The two Delete overloads differ only in whether the command joins a transaction or runs
		/// directly on a connection.
		/// </summary>
		public static void Delete( System.Data.SqlClient.SqlTransaction transaction, int benefitID )
		{
			Data.ExecuteCommand( transaction, "spBenefitDelete", "@benefit_id", benefitID );
		}

		public static void Delete( System.Data.SqlClient.SqlConnection connection, int benefitID )
		{
			Data.ExecuteCommand( connection, "spBenefitDelete", "@benefit_id", benefitID );
		}

	}
}
