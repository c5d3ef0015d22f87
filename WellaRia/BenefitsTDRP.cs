/*
 * Saves and loads TDRP benefits, each stored as a general benefit row plus a TDRP row sharing its
 * benefit ID; writes run both procedures on one caller-supplied transaction.
 */
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace WellaRia
{
	public class BenefitsTDRP
	{
		/// <summary>
		/// Both updates run on the same transaction, so rolling it back after a failure in either
		/// leaves neither change in place.
		/// </summary>
		public static void Update(SqlTransaction transaction, BenefitTDRP benefit, int benefitID)
		{
			Benefits.Update(transaction, benefit, benefitID);
			MyUpdate(WelleFen.Data.CreateSqlCommand("spBenefitTDRPUpdate", transaction), benefit, benefitID);
		}

		private static void MyUpdate(SqlCommand command, BenefitTDRP benefit, int benefitID)
		{
			SqlParameterCollection parameters = command.Parameters;
			benefit.FillParameters(parameters);
			parameters.Add("@benefit_id", SqlDbType.Int).Value = benefitID;

			command.ExecuteNonQuery();
		}

		public static int Insert(SqlTransaction transaction, BenefitTDRP benefit)
		{
			int benefitID = Benefits.Insert(transaction, benefit);
			MyInsert(WelleFen.Data.CreateSqlCommand("spBenefitTDRPInsert", transaction), benefit, benefitID);

			return benefitID;
		}

		private static void MyInsert(SqlCommand command, BenefitTDRP benefit, int benefitID)
		{
			SqlParameterCollection parameters = command.Parameters;
			benefit.FillParameters(parameters);
			parameters.Add("@benefit_id", SqlDbType.Int).Value = benefitID;

			command.ExecuteNonQuery();
		}

		public static BenefitTDRP Select(SqlConnection openConnection, int benefitID)
		{
			BenefitTDRP benefit;

			IDataReader reader = WelleFen.Data.ExecuteCommandReturnReader(openConnection, "spBenefitTDRPSelect", "@benefit_id", benefitID);
			try
			{
				// Ordinals are resolved before Read, so a result set missing an expected column
				// throws even when it has no rows.
				BenefitTDRPOrdinals ordinals = new BenefitTDRPOrdinals(reader);
				if (reader.Read())
				{
					benefit = new BenefitTDRP();
					ordinals.FillObjectFromReader(benefit, reader);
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

		/// <summary>
		/// Extends the general benefit column lookups with Max Employee Contribution Percent; the
		/// base fields are filled first, and a NULL in that column makes GetDecimal throw.
		/// </summary>
		private class BenefitTDRPOrdinals : BenefitOrdinals
		{
			private int m_iMaxEmployeeContributionPercentOrdinal;

			public BenefitTDRPOrdinals(IDataReader reader)
				: base(reader)
			{
				m_iMaxEmployeeContributionPercentOrdinal = reader.GetOrdinal("Max Employee Contribution Percent");
			}

			public void FillObjectFromReader(BenefitTDRP benefit, IDataReader reader)
			{
				base.FillObjectFromReader(benefit, reader);
				benefit.MaxEmployeeContributionPercent = reader.GetDecimal(m_iMaxEmployeeContributionPercentOrdinal);
			}
		}
	}
}
