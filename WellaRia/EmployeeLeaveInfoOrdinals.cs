/*
 * Copies the leave note, recertify date, ongoing flag and holiday plan ID from a reader into
 * EmployeeLeaveInfo, using column positions resolved once in the constructor.
 */
using System.Data;
using WelleFen;

namespace WellaRia
{
	internal class EmployeeLeaveInfoOrdinals
	{
		public EmployeeLeaveInfoOrdinals(int version,IDataReader reader)
		{
			m_iNoteOrdinal=reader.GetOrdinal("Leave Note");
			m_iRecertifyOrdinal=reader.GetOrdinal("Recertify Condition");
			m_iOngoingOrdinal=reader.GetOrdinal("Ongoing Condition");
			if(version < 158)
			{
				m_iHolidayPlanIDOrdinal= -1;
			}
			else
			{
				m_iHolidayPlanIDOrdinal=reader.GetOrdinal("HolidayPlanID");
			}
		}
		public void FillObjectFromReader(EmployeeLeaveInfo employee,IDataReader reader)
		{
			employee.Note=reader.GetString(m_iNoteOrdinal);
			employee.Recertify=NullableDate.Read(reader,m_iRecertifyOrdinal);
			employee.Ongoing=reader.GetBoolean(m_iOngoingOrdinal);
			// An ordinal of -1 marks a server below version 158; no column is read and the plan ID
			// is set to 1.
			if(m_iHolidayPlanIDOrdinal== -1)
			{
				employee.HolidayPlanID=1;
			}
			else
			{
				employee.HolidayPlanID=reader.GetInt32(m_iHolidayPlanIDOrdinal);
			}
		}
		private int m_iNoteOrdinal;
		private int m_iRecertifyOrdinal;
		private int m_iOngoingOrdinal;
		private int m_iHolidayPlanIDOrdinal;
	}
}
