/*
 * Base for compensation event types. It holds an event name and an integer flag word, and gives
 * derived classes insert and update helpers that run whatever stored-procedure command they pass
 * in. EmployeeCompensationEventOrdinals maps the Flags, Event, Order and EventID columns onto any
 * IEmployeeCompensationEvent.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace WellaRia
{	public class EmployeeCompensationEvent
	{	internal int m_iFlags = 1;
		public string Event = "Unavailable";
		public override string ToString()
		{	return Event;
		}
		protected int MyInsert(SqlCommand command)
		{	SqlParameterCollection parameters;
			parameters = command.Parameters;
			FillParameters(parameters);
			SqlParameter parameter;
			parameter = parameters.Add("@event_id", System.Data.SqlDbType.Int);
			parameter.Direction = ParameterDirection.Output;
			command.ExecuteNonQuery();
			return (int)parameter.Value;
		}

		protected void MyUpdate(SqlCommand command, int eventID)
		{	SqlParameterCollection parameters;
			parameters = command.Parameters;
			FillParameters(parameters);
			parameters.Add("@event_id", System.Data.SqlDbType.Int).Value = eventID;
			command.ExecuteNonQuery();
		}

		protected void FillParameters(SqlParameterCollection parameters)
		{	parameters.Add("@event", System.Data.SqlDbType.VarChar, 50).Value = Event;
			parameters.Add("@flags", System.Data.SqlDbType.Int).Value = m_iFlags;
		}
	}

	internal class EmployeeCompensationEventOrdinals
	{	private int m_iFlagsOrdinal;
		private int m_iEventIDOrdinal;
		private int m_iOrderOrdinal;
		private int m_iEventOrdinal;
		public EmployeeCompensationEventOrdinals(System.Data.IDataReader reader)
		{	m_iFlagsOrdinal = reader.GetOrdinal("Flags");
			m_iEventOrdinal = reader.GetOrdinal("Event");
			m_iOrderOrdinal = reader.GetOrdinal("Order");
			m_iEventIDOrdinal = reader.GetOrdinal("EventID");
		}
		/// <summary>
		/// Fills through the interface, so any event type implementing it can be mapped.
		/// </summary>
		public void FillObjectFromReader(IEmployeeCompensationEvent item, System.Data.IDataReader reader)
		{	item.Flags = reader.GetInt32(m_iFlagsOrdinal);
			item.Event = reader.GetString(m_iEventOrdinal);
			item.Order = reader.GetInt32(m_iOrderOrdinal);
			item.EventID = reader.GetInt32(m_iEventIDOrdinal);
		}
	}
}
