/*
 * Reads pay step columns into EmployeePayStep. The constructor resolves each column's position by
 * name once, and FillObjectFromReader copies one row using those positions.
 * EmployeePayStepSelectOrdinals extends it with the filing status name.
 */
using System.Data;

namespace WellaRia
{
	internal class EmployeePayStepOrdinals
	{
		public EmployeePayStepOrdinals(IDataReader reader)
		{
			m_iSalariedOrdinal=reader.GetOrdinal("Salaried");
			m_iOTBasisOrdinal=reader.GetOrdinal("OT Basis");
			m_iFilingStatusIDOrdinal=reader.GetOrdinal("FilingStatusID");
			m_iFITExemptionsOrdinal=reader.GetOrdinal("FIT Exemptions");
			m_iDefaultTimeTypeIDOrdinal=reader.GetOrdinal("DefaultTimeTypeID");
			m_iDirectDepositAccountNumberOrdinal=reader.GetOrdinal(
														"Direct Deposit Account Number");
			m_iPayrollDelayOrdinal=reader.GetOrdinal("Payroll Delay");
		}
		public void FillObjectFromReader(EmployeePayStep employee,IDataReader reader)
		{
			employee.Salaried=reader.GetBoolean(m_iSalariedOrdinal);
			// OT Basis is read as a single byte and cast to OTBasisEnum. The cast accepts any
			// byte, even one that matches no enum member.
			employee.OTBasis=(OTBasisEnum)reader.GetByte(m_iOTBasisOrdinal);
			employee.FilingStatusID=reader.GetInt32(m_iFilingStatusIDOrdinal);
			employee.FITExemptions=reader.GetInt32(m_iFITExemptionsOrdinal);
			employee.DefaultTimeTypeID=reader.GetInt32(m_iDefaultTimeTypeIDOrdinal);
			employee.DirectDepositAccountNumber=reader.GetString(
																m_iDirectDepositAccountNumberOrdinal);
			employee.PayrollDelay=reader.GetInt32(m_iPayrollDelayOrdinal);
		}
		private int m_iSalariedOrdinal;
		private int m_iOTBasisOrdinal;
		private int m_iFilingStatusIDOrdinal;
		private int m_iFITExemptionsOrdinal;
		private int m_iDefaultTimeTypeIDOrdinal;
		private int m_iDirectDepositAccountNumberOrdinal;
		private int m_iPayrollDelayOrdinal;
	}
}
