/*
 * Stores fixed-amount taxes, which add an employer amount and an employee amount to the employer
 * tax fields. Insert and Update each write three rows in order inside one transaction: the base
 * tax row, the employer row, then the fixed row, all keyed by the same tax ID. Select reads one
 * fixed tax back by ID or returns null.
 */
using System.Data;
using System.Data.SqlClient;

namespace WellaRia
{
	public class TaxFixed : TaxEmployer
	{
		public decimal EmployerAmount;
		public decimal EmployeeAmount;

		internal void FillParameters(SqlParameterCollection parameters)
		{
			parameters.Add("@employer_amount", SqlDbType.Money).Value = EmployerAmount;
			parameters.Add("@employee_amount", SqlDbType.Money).Value = EmployeeAmount;
		}

		public int Insert(SqlTransaction transaction)
		{
			return TaxesFixed.Insert(transaction, this);
		}

		public void Update(SqlTransaction transaction, int taxID)
		{
			TaxesFixed.Update(transaction, this, taxID);
		}
	}

	public class TaxesFixed
	{
		/// <summary>
		/// Adds the two amount column indexes to the inherited employer-tax ordinals; both column
		/// names contain a space.
		/// </summary>
		private class TaxFixedOrdinals : TaxEmployerOrdinals
		{
			int m_iEmployeeAmountOrdinal;
			int m_iEmployerAmountOrdinal;

			public TaxFixedOrdinals(IDataReader reader) : base(reader)
			{
				m_iEmployeeAmountOrdinal = reader.GetOrdinal("Employee Amount");
				m_iEmployerAmountOrdinal = reader.GetOrdinal("Employer Amount");
			}

			public void FillObjectFromReader(TaxFixed tax, IDataReader reader)
			{
				base.FillObjectFromReader(tax, reader);
				tax.EmployeeAmount = reader.GetDecimal(m_iEmployeeAmountOrdinal);
				tax.EmployerAmount = reader.GetDecimal(m_iEmployerAmountOrdinal);
			}
		}

		public static void Update(SqlTransaction transaction, TaxFixed tax, int taxID)
		{
			Taxes.Update(transaction, tax, taxID);
			Taxes.UpdateEmployerTax(transaction, tax, taxID);
			MyUpdate(WelleFen.Data.CreateSqlCommand("spTaxFixedUpdate", transaction), tax, taxID);
		}

		private static void MyUpdate(SqlCommand command, TaxFixed tax, int taxID)
		{
			SqlParameterCollection parameters = command.Parameters;

			// Because tax is typed TaxFixed here, this call binds to TaxFixed.FillParameters and
			// adds the two amounts.
			tax.FillParameters(parameters);

			parameters.Add("@tax_id", SqlDbType.Int).Value = taxID;

			command.ExecuteNonQuery();
		}

		public static int Insert(SqlTransaction transaction, TaxFixed tax)
		{
			// The base insert runs first because its output ID keys the other two rows: if
			// spTaxInsert returns 42, both later procedures get @tax_id 42 and 42 is returned.
			int iNewID = Taxes.Insert(transaction, tax);
			Taxes.InsertEmployerTax(transaction, tax, iNewID);
			MyInsert(WelleFen.Data.CreateSqlCommand("spTaxFixedInsert", transaction), tax, iNewID);
			return iNewID;
		}

		private static void MyInsert(SqlCommand command, TaxFixed tax, int taxID)
		{
			SqlParameterCollection parameters = command.Parameters;

			tax.FillParameters(parameters);

			parameters.Add("@tax_id", SqlDbType.Int).Value = taxID;

			command.ExecuteNonQuery();
		}

		public static TaxFixed Select(SqlConnection openConnection, int taxID)
		{
			TaxFixed returnItem;

			using (IDataReader reader = WelleFen.Data.ExecuteCommandReturnReader(openConnection, "spTaxFixedSelect", "@tax_id", taxID))
			{
				// Column indexes are resolved before Read, so a missing column throws even when no
				// row matches.
				TaxFixedOrdinals ordinals = new TaxFixedOrdinals(reader);

				if (reader.Read())
				{
					returnItem = new TaxFixed();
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
