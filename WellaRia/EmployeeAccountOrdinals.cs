/*
 * Resolves the Account column's position once per reader, then copies that column into an
 * EmployeeAccount for each row read.
 */
using System.Data;

namespace WellaRia
{
  internal class EmployeeAccountOrdinals
  {
  	public EmployeeAccountOrdinals(IDataReader reader)
  	{
      m_iAccountOrdinal=reader.GetOrdinal("Account");
  	}
  	public void FillObjectFromReader(EmployeeAccount employee,IDataReader reader)
  	{
  		employee.Account=reader.GetString(m_iAccountOrdinal);
  	}

    private int m_iAccountOrdinal;
  }
}
