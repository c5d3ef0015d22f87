/*
 * Extends EmployeeOrgOrdinals to read the extra display columns of an organisational select into
 * EmployeeOrgSelect. The base constructor resolves the shared columns first. This constructor then
 * adds the name columns, the hire date from version 61 and the leave keeper columns from version
 * 190. FillObjectFromReader fills the base fields, then these, and wraps any failure in these
 * reads with a step counter.
 */
using System;
using System.Data;
using WelleFen;

namespace WellaRia
{
	internal class EmployeeOrgSelectOrdinals : EmployeeOrgOrdinals
	{
		public EmployeeOrgSelectOrdinals(IDataReader reader,int version)
						: base(reader,version)
		{
			m_iLastPositionIDOrdinal=reader.GetOrdinal("LastPositionID");
			m_iLastPositionOrdinal=reader.GetOrdinal("Last Position");
			m_iManagerOrdinal=reader.GetOrdinal("Manager");
			m_iLocationOrdinal=reader.GetOrdinal("Location");
			m_iShiftOrdinal=reader.GetOrdinal("Shift");
			m_iDivisionOrdinal=reader.GetOrdinal("Division");
			m_iDepartmentOrdinal=reader.GetOrdinal("Department");
			m_iEmploymentStatusOrdinal=reader.GetOrdinal("Employment Status");
			if(version >= 61)
			{
				m_iDOHOrdinal=reader.GetOrdinal("DOH");
			}
			if(version >= 190)
			{
				m_iLeaveKeeperOrdinal=reader.GetOrdinal("Leave Keeper");
				m_iLeaveKeeperIDOrdinal=reader.GetOrdinal("LeaveKeeperID");
				m_iLeaveKeeperEmailOrdinal=reader.GetOrdinal("Leave Keeper E-mail");
			}
		}
		public void FillObjectFromReader(EmployeeOrgSelect employee,IDataReader reader)
		{
			base.FillObjectFromReader(employee,reader);
			// l records the last step reached, so a failure message points at the column that
			// broke. For example, a bad Manager value throws with l=4.
			int	l=1;
			try
			{
				l=2;
				employee.LastPositionID=new NullableInt(reader,m_iLastPositionIDOrdinal);
				l=3;
				employee.LastPosition=reader.GetString(m_iLastPositionOrdinal);
				l=4;
				employee.Manager=reader.GetString(m_iManagerOrdinal);
				l=5;
				employee.Location=reader.GetString(m_iLocationOrdinal);
				l=6;
				employee.Shift=reader.GetString(m_iShiftOrdinal);
				l=7;
				employee.Division=reader.GetString(m_iDivisionOrdinal);
				l=8;
				employee.Department=reader.GetString(m_iDepartmentOrdinal);
				l=9;
				employee.EmploymentStatus=reader.GetString(m_iEmploymentStatusOrdinal);
				// l stays at 10 for the optional columns below, so an error there reports 10
				// whichever of them failed.
				l=10;
				if(m_iDOHOrdinal >= 0)
				{
					employee.DOH=NullableDate.Read(reader,m_iDOHOrdinal);
				}
				if(m_iLeaveKeeperOrdinal >= 0)
				{
					employee.LeaveKeeper=reader.GetString(m_iLeaveKeeperOrdinal);
				}
				if(m_iLeaveKeeperIDOrdinal >= 0)
				{
					employee.LeaveKeeperID=NullableInt.Reader(reader,m_iLeaveKeeperIDOrdinal);
				}
				if(m_iLeaveKeeperEmailOrdinal >= 0)
				{
					employee.LeaveKeeperEmail=reader.GetString(m_iLeaveKeeperEmailOrdinal);
				}
			}
			catch(Exception ex)
			{
				// The original exception is kept as the inner exception; only the message gains
				// the step number.
				throw new ApplicationException(ex.Message+". l="+l.ToString(),ex);
			}
		}

		private int m_iLastPositionIDOrdinal;
		private int	m_iLastPositionOrdinal;
		private int	m_iManagerOrdinal;
		private int m_iShiftOrdinal;
		private int m_iDivisionOrdinal;
		private int m_iLocationOrdinal;
		private int m_iDepartmentOrdinal;
		private int m_iEmploymentStatusOrdinal;
		/// <summary>
		/// A value of -1 means the column was not looked up for this server version, and the
		/// matching field keeps its initializer.
		/// </summary>
		private int m_iDOHOrdinal=-1;
		private int	m_iLeaveKeeperOrdinal=-1;
		private int	m_iLeaveKeeperIDOrdinal=-1;
		private int	m_iLeaveKeeperEmailOrdinal=-1;
	}
}
