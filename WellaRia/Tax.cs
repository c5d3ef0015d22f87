/*
 * Holds tax definitions and moves them between objects and SQL. Tax binds its name, limits and
 * employee credit account as procedure parameters. TaxOrdinals fills Tax objects from reader rows
 * by column positions looked up once per reader, and TaxEmployerOrdinals extends it to add the
 * employer accounts and reduction flag for TaxEmployer.
 */
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	public class Tax
	{
		public int TaxID;
		public int EmployeeCreditAccountID;
		public string TaxName;
		public NullableDecimal AnnualMaximum;
		public NullableDecimal LifetimeMaximum;

		/// <summary>
		/// Binds four of the five fields; TaxID is not among them, so any procedure needing it must
		/// get it from the caller. The name goes as Char(50) and arrives space-padded.
		/// </summary>
		internal void FillParameters(SqlParameterCollection parameters)
		{
			parameters.Add("@tax", SqlDbType.Char, 50).Value = TaxName;
			parameters.Add("@annual_maximum", SqlDbType.Money).Value = AnnualMaximum.Value;
			parameters.Add("@lifetime_maximum", SqlDbType.Money).Value = LifetimeMaximum.Value;
			parameters.Add("@employee_credit_account_id", SqlDbType.Int).Value = EmployeeCreditAccountID;
		}
	}

	public class TaxEmployer : Tax
	{
		public int EmployerCreditAccountID;
		public int EmployerDebitAccountID;
		public bool TaxReduction;
	}

	public class TaxSelect : Tax
	{
		public TaxTypeEnum Type;
	}

	/// <summary>
	/// Resolves column positions once, so a caller builds one per reader and reuses it for every
	/// row.
	/// </summary>
	internal class TaxOrdinals
	{
		private int m_iTaxIDOrdinal;
		private int m_iAnnualMaximumOrdinal;
		private int m_iLifetimeMaximumOrdinal;
		private int m_iTaxOrdinal;
		/// <summary>
		/// Holds the ordinal of the EmployeeCreditAccountID column, like the other fields.
		/// </summary>
		private int m_iEmployeeCreditAccountID;

		public TaxOrdinals(IDataReader reader)
		{
			m_iTaxIDOrdinal = reader.GetOrdinal("TaxID");
			m_iAnnualMaximumOrdinal = reader.GetOrdinal("Annual Maximum");
			m_iLifetimeMaximumOrdinal = reader.GetOrdinal("Lifetime Maximum");
			m_iTaxOrdinal = reader.GetOrdinal("Tax");
			m_iEmployeeCreditAccountID = reader.GetOrdinal("EmployeeCreditAccountID");
		}

		public void FillObjectFromReader(Tax item, IDataReader reader)
		{
			item.TaxID = reader.GetInt32(m_iTaxIDOrdinal);
			// The two maximums go through NullableDecimal; TaxID, Tax and EmployeeCreditAccountID
			// use typed getters, which throw on DBNull.
			item.AnnualMaximum = new NullableDecimal(reader, m_iAnnualMaximumOrdinal);
			item.LifetimeMaximum = new NullableDecimal(reader, m_iLifetimeMaximumOrdinal);
			item.TaxName = reader.GetString(m_iTaxOrdinal);
			item.EmployeeCreditAccountID = reader.GetInt32(m_iEmployeeCreditAccountID);
		}
	}

	internal class TaxEmployerOrdinals : TaxOrdinals
	{
		private int m_iEmployerCreditAccountIDOrdinal;
		private int m_iEmployerDebitAccountIDOrdinal;
		private int m_iTaxReductionOrdinal;

		public TaxEmployerOrdinals(IDataReader reader)
			: base(reader)
		{
			m_iEmployerCreditAccountIDOrdinal = reader.GetOrdinal("EmployerCreditAccountID");
			m_iEmployerDebitAccountIDOrdinal = reader.GetOrdinal("EmployerDebitAccountID");
			m_iTaxReductionOrdinal = reader.GetOrdinal("TaxReduction");
		}

		/// <summary>
		/// Fills the base Tax columns first, then the employer credit and debit account IDs and the
		/// TaxReduction flag.
		/// </summary>
		public void FillObjectFromReader(TaxEmployer tax, IDataReader reader)
		{
			base.FillObjectFromReader(tax, reader);
			tax.EmployerCreditAccountID = reader.GetInt32(m_iEmployerCreditAccountIDOrdinal);
			tax.EmployerDebitAccountID = reader.GetInt32(m_iEmployerDebitAccountIDOrdinal);
			tax.TaxReduction = reader.GetBoolean(m_iTaxReductionOrdinal);
		}
	}
}
