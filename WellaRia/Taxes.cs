/*
 * Reads and writes tax rows through stored procedures. List runs spTaxList and turns each row into
 * a TaxSelect, casting the TypeID column to TaxTypeEnum. Insert writes the base tax row and
 * returns its new ID from an output parameter, and the employer and update helpers take that ID as
 * @tax_id. The tax-type classes in other files call these internal methods first and then write
 * their own rows in the same transaction.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;

namespace WellaRia
{
	public class Taxes
	{
		/// <summary>
		/// Adds the TypeID column index to the inherited ordinals, looked up once per reader so
		/// each row is read by index rather than by name.
		/// </summary>
		private class TaxSelectOrdinals : TaxOrdinals
		{
			int m_iTypeOrdinal;

			public TaxSelectOrdinals(IDataReader reader) : base(reader)
			{
				m_iTypeOrdinal = reader.GetOrdinal("TypeID");
			}

			public void FillObjectFromReader(TaxSelect item, IDataReader reader)
			{
				base.FillObjectFromReader(item, reader);
				// The cast does not check the value, so a TypeID with no matching enum member is
				// kept as is.
				item.Type = (TaxTypeEnum)reader.GetInt32(m_iTypeOrdinal);
			}
		}

		/// <summary>
		/// The open reader goes to the caller, who must close or dispose it.
		/// </summary>
		public static IDataReader ListAsDataReader(SqlConnection openConnection)
		{
			return WelleFen.Data.ExecuteCommandReturnReader(openConnection, "spTaxList");
		}

		public static TaxSelect[] List(SqlConnection openConnection)
		{
			ArrayList arrList = new ArrayList();

			using (IDataReader reader = ListAsDataReader(openConnection))
			{
				// Ordinals are resolved once before the loop; an empty result gives an empty
				// array.
				TaxSelectOrdinals ordinals = new TaxSelectOrdinals(reader);

				while (reader.Read())
				{
					TaxSelect item = new TaxSelect();
					ordinals.FillObjectFromReader(item, reader);
					arrList.Add(item);
				}
			}

			return (TaxSelect[])arrList.ToArray(typeof(TaxSelect));
		}

		internal static int Insert(SqlTransaction transaction, Tax tax)
		{
			return MyInsert(WelleFen.Data.CreateSqlCommand("spTaxInsert", transaction), tax);
		}

		private static int MyInsert(SqlCommand command, Tax tax)
		{
			SqlParameterCollection parameters = command.Parameters;

			parameters.Add("@tax", SqlDbType.VarChar, 50).Value = tax.TaxName;
			parameters.Add("@annual_maximum", SqlDbType.Money).Value = tax.AnnualMaximum.Value;
			parameters.Add("@lifetime_maximum", SqlDbType.Money).Value = tax.LifetimeMaximum.Value;
			parameters.Add("@employee_credit_account_id", SqlDbType.Int).Value = tax.EmployeeCreditAccountID;

			// spTaxInsert must assign this output parameter, since the (int) cast after execution
			// fails on a DBNull value.
			SqlParameter pTaxID = parameters.Add("@tax_id", SqlDbType.Int);
			pTaxID.Direction = ParameterDirection.Output;

			command.ExecuteNonQuery();

			return (int)pTaxID.Value;
		}

		internal static void InsertEmployerTax(SqlTransaction transaction, TaxEmployer tax, int taxID)
		{
			MyInsert(WelleFen.Data.CreateSqlCommand("spTaxEmployerInsert", transaction), tax, taxID);
		}

		private static void MyInsert(SqlCommand command, TaxEmployer tax, int taxID)
		{
			SqlParameterCollection parameters = command.Parameters;

			parameters.Add("@tax_id", SqlDbType.Int).Value = taxID;
			parameters.Add("@employer_debit_account_id", SqlDbType.Int).Value = tax.EmployerDebitAccountID;
			parameters.Add("@employer_credit_account_id", SqlDbType.Int).Value = tax.EmployerCreditAccountID;

			command.ExecuteNonQuery();
		}

		internal static void Update(SqlTransaction transaction, Tax tax, int taxID)
		{
			MyUpdate(WelleFen.Data.CreateSqlCommand("spTaxUpdate", transaction), tax, taxID);
		}

		private static void MyUpdate(SqlCommand command, Tax tax, int taxID)
		{
			SqlParameterCollection parameters = command.Parameters;

			// Field values come from Tax.FillParameters; @tax_id only picks the row to change.
			tax.FillParameters(parameters);

			parameters.Add("@tax_id", SqlDbType.Int).Value = taxID;

			command.ExecuteNonQuery();
		}

		internal static void UpdateEmployerTax(SqlTransaction transaction, TaxEmployer tax, int taxID)
		{
			MyUpdate(WelleFen.Data.CreateSqlCommand("spTaxEmployerUpdate", transaction), tax, taxID);
		}

		private static void MyUpdate(SqlCommand command, TaxEmployer tax, int taxID)
		{
			SqlParameterCollection parameters = command.Parameters;

			parameters.Add("@tax_id", SqlDbType.Int).Value = taxID;
			parameters.Add("@employer_debit_account_id", SqlDbType.Int).Value = tax.EmployerDebitAccountID;
			parameters.Add("@employer_credit_account_id", SqlDbType.Int).Value = tax.EmployerCreditAccountID;
			// Besides the two account IDs, the employer update also sends TaxReduction as a bit.
			parameters.Add("@tax_reduction", SqlDbType.Bit).Value = tax.TaxReduction;

			command.ExecuteNonQuery();
		}

		public static void Delete(SqlTransaction transaction, int taxID)
		{
			WelleFen.Data.ExecuteCommand(transaction, "spTaxDelete", "@tax_id", taxID);
		}

		public static void Delete(SqlConnection connection, int taxID)
		{
			WelleFen.Data.ExecuteCommand(connection, "spTaxDelete", "@tax_id", taxID);
		}
	}
}
