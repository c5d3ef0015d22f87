/*
 * Stores graduated taxes, which add a federal exemption rate to the base tax fields. Unlike fixed
 * and marginal taxes, no employer row is written: Insert writes the base tax row, takes its new ID
 * and writes the graduated row with it, and Update touches the same two rows in the same order.
 * Select returns the matching graduated tax or null.
 */
using System.Data;
using System.Data.SqlClient;

namespace WellaRia
{
	public class TaxGraduated : Tax
	{
		public decimal FederalExemptionRate;

		internal void FillParameters(SqlParameterCollection parameters)
		{
			// The rate is sent with the money type.
			parameters.Add("@federal_exemption_rate", SqlDbType.Money).Value = FederalExemptionRate;
		}

		public int Insert(SqlTransaction transaction)
		{
			return TaxesGraduated.Insert(transaction, this);
		}

		public void Update(SqlTransaction transaction, int taxID)
		{
			TaxesGraduated.Update(transaction, this, taxID);
		}
	}

	public class TaxesGraduated
	{
		private class TaxGraduatedOrdinals : TaxOrdinals
		{
			int m_iFederalExemptionRateOrdinal;

			public TaxGraduatedOrdinals(IDataReader reader) : base(reader)
			{
				m_iFederalExemptionRateOrdinal = reader.GetOrdinal("Federal Exemption Rate");
			}

			public void FillObjectFromReader(TaxGraduated tax, IDataReader reader)
			{
				base.FillObjectFromReader(tax, reader);
				tax.FederalExemptionRate = reader.GetDecimal(m_iFederalExemptionRateOrdinal);
			}
		}

		public static void Update(SqlTransaction transaction, TaxGraduated tax, int taxID)
		{
			Taxes.Update(transaction, tax, taxID);
			MyUpdate(WelleFen.Data.CreateSqlCommand("spTaxGraduatedUpdate", transaction), tax, taxID);
		}

		private static void MyUpdate(SqlCommand command, TaxGraduated tax, int taxID)
		{
			SqlParameterCollection parameters = command.Parameters;

			tax.FillParameters(parameters);

			parameters.Add("@tax_id", SqlDbType.Int).Value = taxID;

			command.ExecuteNonQuery();
		}

		public static int Insert(SqlTransaction transaction, TaxGraduated tax)
		{
			// Base row first, because its output ID keys the graduated row: a base ID of 7 becomes
			// @tax_id 7 for spTaxGraduatedInsert and is returned.
			int iNewID = Taxes.Insert(transaction, tax);
			MyInsert(WelleFen.Data.CreateSqlCommand("spTaxGraduatedInsert", transaction), tax, iNewID);
			return iNewID;
		}

		private static void MyInsert(SqlCommand command, TaxGraduated tax, int taxID)
		{
			SqlParameterCollection parameters = command.Parameters;

			tax.FillParameters(parameters);

			parameters.Add("@tax_id", SqlDbType.Int).Value = taxID;

			command.ExecuteNonQuery();
		}

		public static TaxGraduated Select(SqlConnection openConnection, int taxID)
		{
			TaxGraduated returnItem;

			IDataReader reader = WelleFen.Data.ExecuteCommandReturnReader(openConnection, "spTaxGraduatedSelect", "@tax_id", taxID);
			try
			{
				// Ordinals are resolved before Read, so a missing column fails even for an unknown
				// ID.
				TaxGraduatedOrdinals ordinals = new TaxGraduatedOrdinals(reader);

				if (reader.Read())
				{
					returnItem = new TaxGraduated();
					ordinals.FillObjectFromReader(returnItem, reader);
				}
				else
				{
					returnItem = null;
				}
			}
			finally
			{
				// The finally block closes the reader on both paths, including when a column
				// lookup or read throws.
				reader.Close();
			}

			return returnItem;
		}
	}
}
