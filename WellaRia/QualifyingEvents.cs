/*
 * Static wrappers that run the qualifying-event stored procedures through the shared Data and
 * ListItems helpers, treating each event as one text value keyed by an integer ID. Insert returns
 * the key that the helper reads from @event_id. Select and List map the "Event" and "eventID"
 * columns into list items.
 */
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	/// <summary>
	/// Summary description for QualifyingEvents.
	/// </summary>
	public class QualifyingEvents
	{
		#region Inserting
		#region Insert overloads
		static public int Insert(SqlConnection connection, string qevent)
		{
			return Data.ExecuteCommandReturnInt(connection, "spQualifyingEventInsert","@event",
				qevent, "@event_id");
		}
		static public int Insert(SqlTransaction transaction, string qevent)
		{
			return Data.ExecuteCommandReturnInt(transaction,"spQualifyingEventInsert","@event",qevent, 
				"@event_id");
		}
		#endregion
		#endregion

		#region Updating
		#region Update overloads
		static public void Update(SqlConnection connection, int eventID, string qevent)
		{
			Data.ExecuteCommand(connection,"spQualifyingEventUpdate", "@event_id", eventID, "@event", 
				qevent);
		}
		static public void Update(SqlTransaction transaction, int eventID, string qevent)
		{
			Data.ExecuteCommand(transaction,"spQualifyingEventUpdate", "@event_id", eventID, "@event",
				qevent);
		}
		#endregion
		#endregion

		#region Deleting
		/// <summary>
		/// Delete has only a connection overload, so it cannot run inside a caller's transaction.
		/// </summary>
		static public void Delete(SqlConnection connection, int eventID)
		{
			Data.ExecuteCommand(connection, "spQualifyingEventDelete", "@event_id", eventID);
		}
		#endregion

		#region Selecting
		static public ListItem Select(SqlConnection connection, int eventID)
		{
			return ListItems.Select(connection, "Event", "eventID", "spQualifyingEventSelect",
				"@event_id", eventID);
		}
		#endregion

		#region Enumerating selections
		static public IListItem[] List(SqlConnection connection)
		{
			return ListItems.List(connection, "Event", "eventID", "spQualifyingEventList");
		}
		#endregion

	}
}
