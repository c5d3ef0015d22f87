/*
 * Base benefit record shared by the standard and TDRP kinds. The account links are held as
 * NullableID so that a missing account can be represented.
 */
using WelleFen;

namespace WellaRia
{
	public class Benefit
	{
		public NullableID EmployeeCreditAccountID;
		public NullableID EmployerCreditAccountID;
		public NullableID EmployerDebitAccountID;
		public string BenefitName;
		public string Note;
		public string GroupPolicyNumber;
		public bool Taxable;

		/// <summary>
		/// Writes only the shared columns. The subclasses declare their own FillParameters with
		/// new, so a call through a Benefit-typed reference always lands here.
		/// </summary>
		internal void FillParameters( System.Data.SqlClient.SqlParameterCollection parameters )
		{
			parameters.Add( "@benefit", System.Data.SqlDbType.NVarChar, 50 ).Value = BenefitName;
			parameters.Add( "@employee_credit_account_id", System.Data.SqlDbType.Int).Value = EmployeeCreditAccountID.Value;
			parameters.Add( "@employer_credit_account_id", System.Data.SqlDbType.Int ).Value = EmployerCreditAccountID.Value;
			parameters.Add( "@employer_debit_account_id", System.Data.SqlDbType.Int ).Value = EmployerDebitAccountID.Value;
			parameters.Add( "@note", System.Data.SqlDbType.NVarChar, 50 ).Value = Note;
			parameters.Add( "@group_policy_number", System.Data.SqlDbType.NVarChar, 50 ).Value = GroupPolicyNumber;
			parameters.Add( "@taxable", System.Data.SqlDbType.Bit  ).Value = Taxable;
		}

		public override string ToString()
		{
			return BenefitName;
		}
	}
}
