/*
 * Holds one benefit premium row with its text fields and the employee and employer amounts.
 * FillParams maps these onto stored-procedure parameters. The insert and update methods delegate
 * to BenefitPremiums, with connection or transaction overloads. Push runs its own procedure and
 * reports how many rows it affected. BenefitPremiumX adds the row's PremiumID, so an update needs
 * no separate ID argument.
 */
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	/// <summary>
	/// Summary description for BenefitPremium.
	/// </summary>
	public class BenefitPremium
	{
		public string Provider;
		public string Plan;
		public string Coverage;
		public string HomeZIP;

		public decimal EmployeePremium;
		public decimal EmployerPremium;

		/// <summary>
		/// Every text field is sent as NVarChar(50) and both amounts as Money. Longer strings are
		/// left for the server to handle.
		/// </summary>
		public void FillParams(SqlParameterCollection parameters)
		{
			parameters.Add("@provider", SqlDbType.NVarChar, 50).Value = Provider;
			parameters.Add("@plan", SqlDbType.NVarChar, 50).Value = Plan;
			parameters.Add("@coverage", SqlDbType.NVarChar, 50).Value = Coverage;
			parameters.Add("@home_zip", SqlDbType.NVarChar, 50).Value = HomeZIP;

			parameters.Add("@employee_premium", SqlDbType.Money).Value = EmployeePremium;
			parameters.Add("@employer_premium", SqlDbType.Money).Value = EmployerPremium;
		}

		public int Insert(SqlConnection openConnection, int benefitID)
		{
			return WellaRia.BenefitPremiums.Insert(openConnection, this, benefitID);
		}

		public int Insert(SqlTransaction transaction, int benefitID)
		{
			return WellaRia.BenefitPremiums.Insert(transaction, this, benefitID);
		}

		public void Update(SqlConnection openConnection, int premiumID)
		{
			WellaRia.BenefitPremiums.Update(openConnection, this, premiumID);
		}

		public void Update(SqlTransaction transaction, int premiumID)
		{
			WellaRia.BenefitPremiums.Update(transaction, this, premiumID);
		}

		public int Push(SqlTransaction transaction, int benefitID)
		{
			SqlCommand command = Data.CreateSqlCommand("spBenefitPremiumPush", transaction);
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@benefit_id", SqlDbType.Int).Value = benefitID;
			SqlParameter paramAffected = parameters.Add("@affected", SqlDbType.Int);
			paramAffected.Direction = ParameterDirection.Output;
			this.FillParams(parameters);
			command.ExecuteNonQuery();
			return (int)paramAffected.Value;
		}
	}

	/// <summary>
	/// The variant that carries its own PremiumID, as produced by BenefitPremiums.List.
	/// </summary>
	public class BenefitPremiumX : BenefitPremium
	{
		public int PremiumID;

		public void Update(SqlConnection openConnection)
		{
			WellaRia.BenefitPremiums.Update(openConnection, this);
		}

		public void Update(SqlTransaction transaction)
		{
			WellaRia.BenefitPremiums.Update(transaction, this);
		}
	}
}
