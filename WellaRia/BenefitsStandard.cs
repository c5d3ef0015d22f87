/*
 * Data access for standard benefits, which span the shared benefit row and a standard-specific row
 * keyed by the same ID. Insert and Update first call Benefits for the shared row, then run the
 * standard procedure on the same transaction. Both writes therefore commit or roll back together
 * with that transaction. Select reads both parts through one procedure and a nested mapper.
 */
using WelleFen;

namespace WellaRia
{
	public class BenefitsStandard
	{
		private class BenefitStandardOrdinals : BenefitOrdinals
		{
			int m_iPremiumPeriodIDOrdinal;
			int m_iCobraHealthOrdinal;
			int m_iCobraDentalOrdinal;

			public BenefitStandardOrdinals( System.Data.IDataReader reader ) : base( reader )
			{
				m_iPremiumPeriodIDOrdinal = reader.GetOrdinal( "PremiumPeriodID" );
				m_iCobraHealthOrdinal = reader.GetOrdinal( "COBRA Health" );
				m_iCobraDentalOrdinal = reader.GetOrdinal( "COBRA Dental" );
			}

			public void FillObjectFromReader( BenefitStandard benefit, System.Data.IDataReader reader )
			{
				base.FillObjectFromReader( benefit, reader );
				benefit.PremiumPeriodID = reader.GetInt32( this.m_iPremiumPeriodIDOrdinal );
				benefit.CobraHealth = reader.GetBoolean( this.m_iCobraHealthOrdinal );
				benefit.CobraDental = reader.GetBoolean( this.m_iCobraDentalOrdinal );
			}
		}

		public static void Update( System.Data.SqlClient.SqlTransaction transaction, BenefitStandard benefit, int benefitID )
		{
			Benefits.Update( transaction, benefit, benefitID );
			MyUpdate( WelleFen.Data.CreateSqlCommand( "spBenefitStandardUpdate", transaction ), benefit, benefitID );
		}

		private static void MyUpdate( System.Data.SqlClient.SqlCommand command, BenefitStandard benefit, int benefitID )
		{
			System.Data.SqlClient.SqlParameterCollection parameters = command.Parameters;
			// The parameter is typed BenefitStandard, so this binds to the hiding method and adds
			// only the standard columns.
			benefit.FillParameters( parameters );
			parameters.Add( "@benefit_id", System.Data.SqlDbType.Int ).Value = benefitID;
			command.ExecuteNonQuery();
		}

		public static int Insert( System.Data.SqlClient.SqlTransaction transaction, BenefitStandard benefit )
		{
			// The shared row must exist first, because its generated ID keys the standard row.
			int benefitID = Benefits.Insert( transaction, benefit );
			MyInsert( WelleFen.Data.CreateSqlCommand( "spBenefitStandardInsert", transaction ), benefit, benefitID );
			return benefitID;
		}

		private static void MyInsert( System.Data.SqlClient.SqlCommand command, BenefitStandard benefit, int benefitID )
		{
			System.Data.SqlClient.SqlParameterCollection parameters = command.Parameters;
			benefit.FillParameters( parameters );
			parameters.Add( "@benefit_id", System.Data.SqlDbType.Int ).Value = benefitID;
			command.ExecuteNonQuery();
		}

		/// <summary>
		/// Returns null when no row is found, and the reader is closed in finally either way.
		/// </summary>
		public static BenefitStandard Select( System.Data.SqlClient.SqlConnection openConnection, int benefitID )
		{
			BenefitStandard benefit;
			System.Data.IDataReader reader = Data.ExecuteCommandReturnReader( openConnection, "spBenefitStandardSelect", "@benefit_id", benefitID );
			try
			{
				// Ordinals are resolved before Read, which works because GetOrdinal uses the
				// result schema.
				BenefitStandardOrdinals ordinals = new BenefitStandardOrdinals( reader );
				if ( reader.Read() )
				{
					benefit = new BenefitStandard();
					ordinals.FillObjectFromReader( benefit, reader );
				}
				else
				{
					benefit = null;
				}
			}
			finally
			{
				reader.Close();
			}
			return benefit;
		}
	}
}
