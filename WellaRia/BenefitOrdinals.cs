/*
 * Caches the positions of the shared benefit columns and copies the current row into a Benefit;
 * subclasses extend it for their extra columns.
 */
using WelleFen;

namespace WellaRia
{
	internal class BenefitOrdinals
	{
		int m_iEmployeeCreditAccountIDOrdinal;
		int m_iEmployerCreditAccountIDOrdinal;
		int m_iEmployerDebitAccountIDOrdinal;
		int m_iBenefitNameOrdinal;
		int m_iNoteOrdinal;
		int m_iGroupPolicyNumberOrdinal;
		int m_iTaxableOrdinal;

		public BenefitOrdinals( System.Data.IDataReader reader )
		{
			// The result-set column names differ from the field names: the premium account columns
			// feed the three account IDs.
			m_iEmployeeCreditAccountIDOrdinal = reader.GetOrdinal( "EmployeePremiumCreditAccountID" );
			m_iEmployerCreditAccountIDOrdinal = reader.GetOrdinal( "EmployerPremiumCreditAccountID" );
			m_iEmployerDebitAccountIDOrdinal = reader.GetOrdinal( "EmployerPremiumDebitAccountID" );
			m_iBenefitNameOrdinal = reader.GetOrdinal( "Benefit" );
			m_iNoteOrdinal = reader.GetOrdinal( "Note" );
			m_iGroupPolicyNumberOrdinal = reader.GetOrdinal( "Group Policy Number" );
			m_iTaxableOrdinal = reader.GetOrdinal( "Taxable" );
		}

		public void FillObjectFromReader( Benefit item, System.Data.IDataReader reader )
		{
			// NullableID builds the account IDs from the reader and ordinal. The remaining columns
			// use typed getters, which throw if the value is null.
			item.EmployeeCreditAccountID = new NullableID( reader, this.m_iEmployeeCreditAccountIDOrdinal );
			item.EmployerCreditAccountID = new NullableID( reader, this.m_iEmployerCreditAccountIDOrdinal );
			item.EmployerDebitAccountID = new NullableID( reader, this.m_iEmployerDebitAccountIDOrdinal );
			item.BenefitName = reader.GetString( this.m_iBenefitNameOrdinal );
			item.Note = reader.GetString( this.m_iNoteOrdinal );
			item.GroupPolicyNumber = reader.GetString( this.m_iGroupPolicyNumberOrdinal );
			item.Taxable = reader.GetBoolean( this.m_iTaxableOrdinal );
		}
	}
}
