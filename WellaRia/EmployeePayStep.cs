/*
 * Holds an employee's pay and tax settings, copies them into stored procedure parameters and saves
 * them through Employees.Update.
 */
using System.Data;
using System.Data.SqlClient;

namespace WellaRia {
	public class EmployeePayStep {
		internal void FillParameters(SqlParameterCollection parameters) {
			parameters.Add("@salaried", SqlDbType.Bit).Value = Salaried;
			// OTBasis is cast to byte to match the TinyInt parameter, so its values need to lie
			// between 0 and 255.
			parameters.Add("@ot_basis", SqlDbType.TinyInt).Value = (byte) OTBasis;
			parameters.Add("@direct_deposit_account_number", SqlDbType.VarChar, 50).Value = DirectDepositAccountNumber;
			parameters.Add("@filing_status_id", SqlDbType.Int).Value = FilingStatusID;
			parameters.Add("@fit_exemptions", SqlDbType.Int).Value = FITExemptions;
			parameters.Add("@default_time_type_id", SqlDbType.Int).Value = DefaultTimeTypeID;
			parameters.Add("@payroll_delay", SqlDbType.Int).Value = PayrollDelay;
		}
		/// <summary>
		/// Delegates to the Employees.Update overload for this type inside the caller's
		/// transaction.
		/// </summary>
		public void Update(SqlTransaction transaction, int employeeID) {
			Employees.Update(transaction, this, employeeID);
		}
		public bool Salaried;
		public OTBasisEnum OTBasis;
		/// <summary>
		/// Starts as an empty string rather than null.
		/// </summary>
		public string DirectDepositAccountNumber = "";
		public int FilingStatusID;
		public int FITExemptions;
		public int DefaultTimeTypeID;
		public int PayrollDelay;
	}
}
