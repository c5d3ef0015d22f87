/*
 * A start event exposes the base integer flags as EmployeeCompensationEventStartFlagEnum. It
 * routes insert and update to its own start-event stored procedures through the base helpers.
 */
using System;
using WelleFen;
using System.Data.SqlClient;

namespace WellaRia
{	public class EmployeeCompensationEventStart : EmployeeCompensationEvent
	{	public EmployeeCompensationEventStartFlagEnum Flags
		{	get{return (EmployeeCompensationEventStartFlagEnum)m_iFlags;}
			// The setter stores the enum's numeric value as is, so combined or undefined values
			// pass through unchanged.
			set{m_iFlags = (int)value;}
		}

		/// <summary>
		/// Returns the new event ID read from the output parameter.
		/// </summary>
		public int Insert(SqlConnection openConnection)
		{	return MyInsert(Data.CreateSqlCommand("spEmployeeCompensationEventStartInsert", openConnection));
		}

		public int Insert(SqlTransaction transaction)
		{	return MyInsert(Data.CreateSqlCommand("spEmployeeCompensationEventStartInsert", transaction));
		}
		
		public void Update(SqlConnection openConnection, int eventID)
		{	MyUpdate(Data.CreateSqlCommand("spEmployeeCompensationEventStartUpdate", openConnection), eventID);
		}

		public void Update(SqlTransaction transaction, int eventID)
		{	MyUpdate(Data.CreateSqlCommand("spEmployeeCompensationEventStartUpdate", transaction), eventID);
		}
	}
}
