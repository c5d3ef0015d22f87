/*
 * Stores marginal taxes, which add an employer rate and an employee rate to the employer tax
 * fields. Insert and Update write the base tax row, the employer row and the marginal row in that
 * order inside the caller's transaction, keyed by one tax ID, and Select returns one marginal tax
 * by ID or null.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace WellaRia
{
	public class TaxMarginal : TaxEmployer
	{
		public decimal EmployerRate;
		public decimal EmployeeRate;

		internal void FillParameters(SqlParameterCollection parameters)
		{
			// Both rates go out as decimal parameters with size 5.
			parameters.Add("@employer_rate", SqlDbType.Decimal, 5).Value = EmployerRate;
			parameters.Add("@employee_rate", SqlDbType.Decimal, 5).Value = EmployeeRate;
		}

		public int Insert(SqlTransaction transaction)
		{
			return TaxesMarginal.Insert(transaction, this);
		}

		public void Update(SqlTransaction transaction, int taxID)
		{
			TaxesMarginal.Update(transaction, this, taxID);
		}
	}

	public class TaxesMarginal
	{
		private class TaxMarginalOrdinals : TaxEmployerOrdinals
		{
			int m_iEmployeeRateOrdinal;
			int m_iEmployerRateOrdinal;

			public TaxMarginalOrdinals(IDataReader reader) : base(reader)
			{
				m_iEmployeeRateOrdinal = reader.GetOrdinal("Employee Rate");
				m_iEmployerRateOrdinal = reader.GetOrdinal("Employer Rate");
			}

			public void FillObjectFromReader(TaxMarginal tax, IDataReader reader)
			{
				base.FillObjectFromReader(tax, reader);
				tax.EmployeeRate = reader.GetDecimal(m_iEmployeeRateOrdinal);
				tax.EmployerRate = reader.GetDecimal(m_iEmployerRateOrdinal);
			}
		}

		public static void Update(SqlTransaction transaction, TaxMarginal tax, int taxID)
		{
			// Reuses the shared base and employer updates, so the employer row also gets
			// TaxReduction before the marginal rates are written.
			Taxes.Update(transaction, tax, taxID);
			Taxes.UpdateEmployerTax(transaction, tax, taxID);
			MyUpdate(WelleFen.Data.CreateSqlCommand("spTaxMarginalUpdate", transaction), tax, taxID);
		}

		private static void MyUpdate(SqlCommand command, TaxMarginal tax, int taxID)
		{
			SqlParameterCollection parameters = command.Parameters;

			tax.FillParameters(parameters);

			parameters.Add("@tax_id", SqlDbType.Int).Value = taxID;

			command.ExecuteNonQuery();
		}

		public static int Insert(SqlTransaction transaction, TaxMarginal tax)
		{
			// The base insert supplies the ID the other two rows need: a new ID of 15 is passed as
			// @tax_id to spTaxEmployerInsert and spTaxMarginalInsert and then returned.
			int iNewID = Taxes.Insert(transaction, tax);
			Taxes.InsertEmployerTax(transaction, tax, iNewID);
			MyInsert(WelleFen.Data.CreateSqlCommand("spTaxMarginalInsert", transaction), tax, iNewID);
			return iNewID;
		}

		private static void MyInsert(SqlCommand command, TaxMarginal tax, int taxID)
		{
			SqlParameterCollection parameters = command.Parameters;

			tax.FillParameters(parameters);

			parameters.Add("@tax_id", SqlDbType.Int).Value = taxID;

			command.ExecuteNonQuery();
		}

		public static TaxMarginal Select(SqlConnection openConnection, int taxID)
		{
			TaxMarginal returnItem;

			using (IDataReader reader = WelleFen.Data.ExecuteCommandReturnReader(openConnection, "spTaxMarginalSelect", "@tax_id", taxID))
			{
				// Indexes for both rate columns are looked up before Read, so a result without
				// them throws even if no row matches.
				TaxMarginalOrdinals ordinals = new TaxMarginalOrdinals(reader);

				if (reader.Read())
				{
					returnItem = new TaxMarginal();
					ordinals.FillObjectFromReader(returnItem, reader);
				}
				else
				{
					returnItem = null;
				}
			}

			return returnItem;
		}
	}
}
