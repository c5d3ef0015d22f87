/*
 * Gathers the earliest effective date for each employee and leave type pair, then Recalc calls
 * EmployeeLeaves.Recalc once per pair inside the given transaction.
 */
using System;
using System.Collections;
using System.Data.SqlClient;

namespace WellaRia
{
	public class LeaveRecalc
	{
		private Hashtable m_oStartHashedByEmployeeIDTypeID = new Hashtable();

		public void SetMinimumDateForEmployeeType(EmployeeLeaveEarned leave)
		{
			SetMinimumDateForEmployeeType(leave.EmployeeID, leave.TypeID, leave.Effective);
		}

		/// <summary>
		/// Keeps only the earliest date: setting employee 5, type 2 to March 1, then January 15,
		/// then April 1 leaves January 15 stored. A new pair compares against DateTime.MaxValue, so
		/// its first date is stored.
		/// </summary>
		public void SetMinimumDateForEmployeeType(int employeeID, int typeID, DateTime effective)
		{
			Hashtable typeIDHash;
			if (m_oStartHashedByEmployeeIDTypeID.Contains(employeeID))
				typeIDHash = (Hashtable)m_oStartHashedByEmployeeIDTypeID[employeeID];
			else
			{
				typeIDHash = new Hashtable();
				m_oStartHashedByEmployeeIDTypeID[employeeID] = typeIDHash;
			}
			DateTime effectiveCurrent = DateTime.MaxValue;
			if (typeIDHash.Contains(typeID))
				effectiveCurrent = (DateTime)typeIDHash[typeID];
			if (effective < effectiveCurrent)
				typeIDHash[typeID] = effective;
		}

		/// <summary>
		/// The gathered dates are not cleared, so a second call repeats every recalculation; pairs
		/// run in Hashtable enumeration order, which is not fixed.
		/// </summary>
		public void Recalc(SqlTransaction transaction)
		{
			foreach (int employeeID in m_oStartHashedByEmployeeIDTypeID.Keys)
			{
				Hashtable typeIDHash = (Hashtable)m_oStartHashedByEmployeeIDTypeID[employeeID];
				foreach (int typeID in typeIDHash.Keys)
				{
					DateTime effective = (DateTime)typeIDHash[typeID];
					EmployeeLeaves.Recalc(transaction, employeeID, typeID, effective);
				}
			}
		}
	}
}
