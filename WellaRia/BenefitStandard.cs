/*
 * Standard benefit with a premium period and COBRA flags. Insert and Update delegate to
 * BenefitsStandard, which writes the shared row first and then this row.
 */
using WelleFen;

namespace WellaRia
{
	public class BenefitStandard : Benefit
	{
		public int PremiumPeriodID;
		public bool CobraHealth;
		public bool CobraDental;

		/// <summary>
		/// Adds only the three standard columns; the shared ones come from the hidden base method.
		/// </summary>
		internal new void FillParameters( System.Data.SqlClient.SqlParameterCollection parameters )
		{
			parameters.Add( "@premium_period_id", System.Data.SqlDbType.Int ).Value = PremiumPeriodID;
			parameters.Add( "@cobra_health", System.Data.SqlDbType.Bit ).Value = CobraHealth;
			parameters.Add( "@cobra_dental", System.Data.SqlDbType.Bit ).Value = CobraDental;
		}

		public int Insert( System.Data.SqlClient.SqlTransaction transaction )
		{
			return BenefitsStandard.Insert( transaction, this );
		}

		public void Update( System.Data.SqlClient.SqlTransaction transaction, int benefitID )
		{
			BenefitsStandard.Update( transaction, this, benefitID );
		}
	}
}
