/*
 * Looks up the Type, Paid and Accrued column positions of a leave-type result once, then copies
 * each row into a LeaveType, with Paid mapped onto a flag bit.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	internal class LeaveTypeOrdinals
	{
		private int m_iTypeOrdinal;
		private int m_iPaidOrdinal;
		private int m_iAccruedOrdinal;

		public LeaveTypeOrdinals(IDataReader reader)
		{
			m_iTypeOrdinal=reader.GetOrdinal("Type");
			m_iPaidOrdinal=reader.GetOrdinal("Paid");
			m_iAccruedOrdinal=reader.GetOrdinal("Accrued");
		}

		public void FillObjectFromReader(LeaveType type, IDataReader reader)
		{
			type.Type=reader.GetString(m_iTypeOrdinal);
			// The flag is only ever set with |=, never cleared. A LeaveType that already has Paid
			// keeps it even when the column is false.
			if (reader.GetBoolean(m_iPaidOrdinal)) type.Flags|=LeaveTypeFlagEnum.Paid;
			type.Accrued=reader.GetBoolean(m_iAccruedOrdinal);
		}
	}
}
