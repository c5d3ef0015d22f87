/*
 * Runs the stored procedures for benefit premiums. The public Insert and Update overloads differ
 * only in whether the command is bound to an open connection or a transaction. Each then hands the
 * command to MyInsert or MyUpdate, which fills it through BenefitPremium.FillParams and executes
 * it. List reads the rows into BenefitPremiumX objects, and the nested ordinals class resolves
 * each column position once per result set.
 */
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using WelleFen;

namespace WellaRia
{
	/// <summary>
	/// Summary description for BenefitPremiums.
	/// </summary>
	public class BenefitPremiums
	{
		public BenefitPremiums()
		{
		}

		public static int Insert(SqlConnection openConnection, BenefitPremium benefitPremium, int benefitID)
		{
			return MyInsert(Data.CreateSqlCommand("spBenefitPremiumInsert", openConnection), benefitPremium, benefitID);
		}
		
		public static int Insert(SqlTransaction transaction, BenefitPremium benefitPremium, int benefitID)
		{
			return MyInsert(Data.CreateSqlCommand("spBenefitPremiumInsert", transaction), benefitPremium, benefitID);
		}
		
		private static int MyInsert(SqlCommand command, BenefitPremium benefitPremium, int benefitID)
		{
			SqlParameterCollection parameters = command.Parameters;
			benefitPremium.FillParams(parameters);
			parameters.Add("@benefit_id", SqlDbType.Int).Value = benefitID;
			SqlParameter paramPremiumID =  parameters.Add("@premium_id", SqlDbType.Int);
			paramPremiumID.Direction = ParameterDirection.Output;
			command.ExecuteNonQuery();
			// The cast assumes the procedure always sets @premium_id. The value returned is the
			// new row's ID.
			return (int)paramPremiumID.Value;
		}

		/// <summary>
		/// The ID is taken from the object itself, so it must already hold the row's PremiumID, for
		/// example from List.
		/// </summary>
		public static void Update(SqlConnection openConnection, BenefitPremiumX benefitPremium)
		{
			MyUpdate(Data.CreateSqlCommand("spBenefitPremiumUpdate", openConnection), benefitPremium, benefitPremium.PremiumID);
		}
		
		public static void Update(SqlTransaction transaction, BenefitPremiumX benefitPremium)
		{
			MyUpdate(Data.CreateSqlCommand("spBenefitPremiumUpdate", transaction), benefitPremium, benefitPremium.PremiumID);
		}
		
		public static void Update(SqlConnection openConnection, BenefitPremium benefitPremium, int premiumID)
		{
			MyUpdate(Data.CreateSqlCommand("spBenefitPremiumUpdate", openConnection), benefitPremium, premiumID);
		}
		
		public static void Update(SqlTransaction transaction, BenefitPremium benefitPremium, int premiumID)
		{
			MyUpdate(Data.CreateSqlCommand("spBenefitPremiumUpdate", transaction), benefitPremium, premiumID);
		}
		
		private static void MyUpdate(SqlCommand command, WellaRia.BenefitPremium benefitPremium, int premiumID)
		{
			SqlParameterCollection parameters = command.Parameters;
			benefitPremium.FillParams(parameters);
			parameters.Add("@premium_id", SqlDbType.Int).Value = premiumID;
			command.ExecuteNonQuery();
		}

		public static void Delete(SqlConnection openConnection, int premiumID)
		{
			Data.ExecuteCommand(openConnection, "spBenefitPremiumDelete", "@premium_id", premiumID);
		}

		public static void Delete(SqlTransaction transaction, int premiumID)
		{
			Data.ExecuteCommand(transaction, "spBenefitPremiumDelete", "@premium_id", premiumID);
		}
		
		public static WellaRia.BenefitPremiumX[] List(SqlConnection openConnection, int benefitID)
		{
			SqlCommand command = Data.CreateSqlCommand("spBenefitPremiumList", openConnection);
			command.Parameters.Add("@benefit_id", SqlDbType.Int).Value = benefitID;
			// MyList takes over the reader and closes it once the rows are read.
			return MyList(command.ExecuteReader());
		}

		private static WellaRia.BenefitPremiumX[] MyList(IDataReader reader)
		{
			ArrayList list = new ArrayList();
			try
			{
				// Column positions are looked up by name once per result set, before the first
				// Read, and then reused for every row.
				BenefitPremiumXOrdinals ordinals = new BenefitPremiumXOrdinals(reader);
				while (reader.Read())
				{
					BenefitPremiumX item = new BenefitPremiumX();
					ordinals.FillObjectFromReader(item, reader);
					list.Add(item);
				}
			}
			finally
			{
				reader.Close();
			}
			return (BenefitPremiumX[])list.ToArray(typeof(BenefitPremiumX));
		}

		/// <summary>
		/// Caches the position of each named column. A missing column name makes the constructor
		/// throw before any row is read.
		/// </summary>
		private class BenefitPremiumXOrdinals
		{
			private int m_iProviderOrdinal;
			private int m_iPlanOrdinal;
			private int m_iCoverageOrdinal;
			private int m_iHomeZIPOrdinal;
			private int m_iEmployeePremiumOrdinal;
			private int m_iEmployerPremiumOrdinal;
			private int m_iPremiumIDOrdinal;

			public BenefitPremiumXOrdinals(IDataReader reader)
			{
				m_iProviderOrdinal = reader.GetOrdinal("Provider");
				m_iPlanOrdinal = reader.GetOrdinal("Plan");
				m_iCoverageOrdinal = reader.GetOrdinal("Coverage");
				m_iHomeZIPOrdinal = reader.GetOrdinal("Home ZIP");
				m_iEmployeePremiumOrdinal = reader.GetOrdinal("Employee Premium");
				m_iEmployerPremiumOrdinal = reader.GetOrdinal("Employer Premium");
				m_iPremiumIDOrdinal = reader.GetOrdinal("PremiumID");
			}

			/// <summary>
			/// Reads each column with a typed getter, so a NULL in any column throws rather than
			/// yielding a null or zero.
			/// </summary>
			public void FillObjectFromReader(BenefitPremiumX item, IDataReader reader)
			{
				item.Provider = reader.GetString(m_iProviderOrdinal);
				item.Plan = reader.GetString(m_iPlanOrdinal);
				item.Coverage = reader.GetString(m_iCoverageOrdinal);
				item.HomeZIP = reader.GetString(m_iHomeZIPOrdinal);
				item.EmployeePremium = reader.GetDecimal(m_iEmployeePremiumOrdinal);
				item.EmployerPremium = reader.GetDecimal(m_iEmployerPremiumOrdinal);
				item.PremiumID = reader.GetInt32(m_iPremiumIDOrdinal);
			}
		}
	}
}
