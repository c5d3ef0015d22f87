/*
 * Benefit carrying a maximum employee contribution percent; Insert and Update delegate to
 * BenefitsTDRP within the caller's transaction.
 */
using WelleFen;
using System;

namespace WellaRia
{
	public class BenefitTDRP : Benefit
	{
		public decimal MaxEmployeeContributionPercent;

		/// <summary>
		/// Adds only the percent, because new hides the base method that adds the shared columns.
		/// </summary>
		internal new void FillParameters( System.Data.SqlClient.SqlParameterCollection parameters )
		{
			parameters.Add( "@max_employee_contribution_percent", System.Data.SqlDbType.Decimal, 5 ).Value = MaxEmployeeContributionPercent;
		}

		public int Insert( System.Data.SqlClient.SqlTransaction transaction )
		{
			return BenefitsTDRP.Insert( transaction, this );
		}

		public void Update( System.Data.SqlClient.SqlTransaction transaction, int benefitID )
		{
			BenefitsTDRP.Update( transaction, this, benefitID );
		}
	}
}
