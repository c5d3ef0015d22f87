/*
 * Maps the delegated and effective manager columns of a result set to
 * EmployeeDelegatedManagerSelect fields. The constructor looks up each column position once and
 * gates the e-mail column on server version. FillObjectFromReader then copies each row's values
 * using those positions.
 */
using System.Data;
using WelleFen;

namespace WellaRia
{
  internal class EmployeeDelegatedManagerSelectOrdinals
  {
	public EmployeeDelegatedManagerSelectOrdinals(IDataReader reader,int version)
  	{
      m_iDelegatedManagerIDOrdinal=reader.GetOrdinal("DelegatedManagerID");
      m_iEffectiveManagerIDOrdinal=reader.GetOrdinal("EffectiveManagerID");
      m_iDelegatedManagerOrdinal=reader.GetOrdinal("Delegated Manager");
      m_iEffectiveManagerOrdinal=reader.GetOrdinal("Effective Manager");
      // The e-mail column is looked up only from server version 119; below that its ordinal stays
      // -1.
      if(version >= 119)
      {
      	m_iEffectiveManagerWorkEmailAddressOrdinal=reader.GetOrdinal(
														"Effective Manager Work E-mail");
      }
  	}
  	public void FillObjectFromReader(EmployeeDelegatedManagerSelect employee,
																IDataReader reader)
  	{
  		Debug.AssertIfNull(employee,"employee");
  		Debug.AssertIfNull(reader,"reader");

  		employee.DelegatedManagerID=NullableInt.Reader(reader,m_iDelegatedManagerIDOrdinal);
  		employee.EffectiveManagerID=NullableInt.Reader(reader,m_iEffectiveManagerIDOrdinal);
  		employee.DelegatedManager=reader.GetString(m_iDelegatedManagerOrdinal);
  		employee.EffectiveManager=reader.GetString(m_iEffectiveManagerOrdinal);
  		// The read is skipped when the column was not looked up or holds NULL. In that case the
  		// field keeps its prior value, which is "" on a new object.
  		if(m_iEffectiveManagerWorkEmailAddressOrdinal >= 0 && 
						!reader.IsDBNull(m_iEffectiveManagerWorkEmailAddressOrdinal))
  		{
  			employee.EffectiveManagerWorkEmailAddress=
  							reader.GetString(m_iEffectiveManagerWorkEmailAddressOrdinal);
  		}
  	}

    private int	m_iDelegatedManagerIDOrdinal;
    private int	m_iEffectiveManagerIDOrdinal;
    private int	m_iDelegatedManagerOrdinal;
    private int	m_iEffectiveManagerOrdinal;
    private int	m_iEffectiveManagerWorkEmailAddressOrdinal=-1;
  }
}
