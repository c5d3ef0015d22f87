/*
 * Wrappers for adding, changing, removing and reading termination reasons. All of them except the
 * last lookup check the server version first: below 91, inserts return -1, updates and deletes do
 * nothing, Select returns null and List returns an empty array. Connection and transaction
 * overloads call the same procedures. Insert returns the new id read back through @reason_id.
 */
namespace WellaRia
{
	using System.Data.SqlClient;
	using WelleFen;

	public class TerminationReasons
	{
		public static int Insert(SqlConnection connection, string reason)
		{
			if (Company.GetServerVersion(connection) < 91)
				return -1;

			return Data.ExecuteCommandReturnInt(connection, "spTerminationReasonInsert",
				"@reason", reason, "@reason_id");
		}

		public static int Insert(SqlTransaction transaction, string reason)
		{
			if (Company.GetServerVersion(transaction) < 91)
				return -1;

			return Data.ExecuteCommandReturnInt(transaction, "spTerminationReasonInsert",
				"@reason", reason, "@reason_id");
		}

		public static void Update(SqlConnection connection, int reasonID, string reason)
		{
			if (Company.GetServerVersion(connection) < 91)
				return;

			Data.ExecuteCommand(connection, "spTerminationReasonUpdate",
				"@reason_id", reasonID, "@reason", reason);
		}

		public static void Update(SqlTransaction transaction, int reasonID, string reason)
		{
			if (Company.GetServerVersion(transaction) < 91)
				return;

			Data.ExecuteCommand(transaction, "spTerminationReasonUpdate",
				"@reason_id", reasonID, "@reason", reason);
		}

		public static void Delete(SqlConnection connection, int reasonID)
		{
			if (Company.GetServerVersion(connection) < 91)
				return;

			Data.ExecuteCommand(connection, "spTerminationReasonDelete", "@reason_id", reasonID);
		}

		public static void Delete(SqlTransaction transaction, int reasonID)
		{
			if (Company.GetServerVersion(transaction) < 91)
				return;

			Data.ExecuteCommand(transaction, "spTerminationReasonDelete", "@reason_id", reasonID);
		}

		public static ListItem Select(SqlConnection connection, int reasonID)
		{
			if (Company.GetServerVersion(connection) < 91)
				return null;

			// Select passes TerminationReason/TerminationReasonID as column names while List
			// passes Reason/ReasonID, so each pair must match its own procedure's result.
			return ListItems.Select(connection, "TerminationReason", "TerminationReasonID", "spTerminationReasonSelect", "@reason_id", reasonID);
		}

		public static IListItem[] List(SqlConnection connection)
		{
			if (Company.GetServerVersion(connection) < 91)
				return new IListItem[0];

			return ListItems.List(connection, "Reason", "ReasonID",
				"spTerminationReasonList");
		}

		public static string GetTerminationReasonFromTerminationReasonID(SqlConnection openConnection, int reasonID)
		{
			return Data.ExecuteCommandReturnString(openConnection, "spTerminationReasonGetReasonReasonID",
					"@reason_id", reasonID, "@reason");
		}
	}
}
