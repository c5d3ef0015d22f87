/*
 * Reads organisational columns into EmployeeOrg, resolving each column's position once in the
 * constructor and reusing it for each row in FillObjectFromReader. The user field column is looked
 * up only from server version 148, and the sync ID only from 221. Otherwise the ordinal is -1, and
 * the fill method writes a default instead of reading. EmployeeOrgSelectOrdinals builds on this
 * class for the select variant.
 */
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	internal class EmployeeOrgOrdinals
	{
		private int	m_iManagerIDOrdinal;
		private int	m_iShiftIDOrdinal;
		private int	m_iDivisionIDOrdinal;
		private int m_iDepartmentIDOrdinal;
		private int	m_iActiveEmployeeOrdinal;
		private int	m_iSeniorityBeginsOrdinal;
		private int	m_iLocationIDOrdinal;
		private int m_iEmployeeNumberOrdinal;
		private int m_iUserField1Ordinal;
		private int m_iSyncIDOrdinal;

		public EmployeeOrgOrdinals(IDataReader reader,int version)
		{
			m_iManagerIDOrdinal=reader.GetOrdinal("ManagerID");
			m_iShiftIDOrdinal=reader.GetOrdinal("ShiftID");
			m_iLocationIDOrdinal=reader.GetOrdinal("LocationID");
			m_iDivisionIDOrdinal=reader.GetOrdinal("DivisionID");
			m_iDepartmentIDOrdinal=reader.GetOrdinal("DepartmentID");
			m_iActiveEmployeeOrdinal=reader.GetOrdinal("Active Employee");
			m_iSeniorityBeginsOrdinal=reader.GetOrdinal("Seniority Begins");
			m_iEmployeeNumberOrdinal=reader.GetOrdinal("Employee Number");

			// On older versions the ordinal is set to -1 explicitly, and FillObjectFromReader
			// tests for that value to skip the read.
			if(version >= 148)
			{
				m_iUserField1Ordinal=reader.GetOrdinal("OrgUserField1");
			}
			else
			{
				m_iUserField1Ordinal= -1;
			}

			if(version >= 221)
			{
				m_iSyncIDOrdinal=reader.GetOrdinal("SyncID");
			}
			else
			{
				m_iSyncIDOrdinal=-1;
			}
		}
		public void FillObjectFromReader(EmployeeOrg employee,IDataReader reader)
		{
			employee.ManagerID=NullableInt.Reader(reader,m_iManagerIDOrdinal);
			employee.ShiftID=reader.GetInt32(m_iShiftIDOrdinal);
			employee.LocationID=reader.GetInt32(m_iLocationIDOrdinal);
			employee.DivisionID=reader.GetInt32(m_iDivisionIDOrdinal);
			employee.DepartmentID=reader.GetInt32(m_iDepartmentIDOrdinal);
			employee.ActiveEmployee=reader.GetBoolean(m_iActiveEmployeeOrdinal);
			employee.SeniorityBegins=reader.GetDateTime(m_iSeniorityBeginsOrdinal);
			employee.EmployeeNumber=reader.GetString(m_iEmployeeNumberOrdinal);

			// Without the column, UserField1 becomes NullableInt.Null, matching the field's
			// initial value.
			if(m_iUserField1Ordinal >= 0)
			{
				employee.UserField1=NullableInt.Reader(reader,m_iUserField1Ordinal);
			}
			else
			{
				employee.UserField1=NullableInt.Null;
			}
			// Without the column, SyncID becomes "" rather than null. For example, on version 200
			// every row yields "".
			if(m_iSyncIDOrdinal >= 0)
			{
				employee.SyncID=reader.GetString(m_iSyncIDOrdinal);
			}
			else
			{
				employee.SyncID="";
			}
		}
	}
}
