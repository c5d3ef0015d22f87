/*
 * Extends pay step reading with the Filing Status column. The base fill runs first, then the
 * filing status name is copied.
 */
using System.Data;

namespace WellaRia
{
	internal class EmployeePayStepSelectOrdinals : EmployeePayStepOrdinals
	{
		public EmployeePayStepSelectOrdinals(IDataReader reader) : base(reader)
		{
			m_iFilingStatusOrdinal=reader.GetOrdinal("Filing Status");
		}
		public void FillObjectFromReader(EmployeePayStepSelect employee,IDataReader reader)
		{
			base.FillObjectFromReader(employee,reader);
			employee.FilingStatus=reader.GetString(m_iFilingStatusOrdinal);
		}
		private int m_iFilingStatusOrdinal;
	}
}
