/*
 * Wraps the filing status stored procedures: insert, update and delete each call a named procedure
 * through the Data helpers with the status text and ID. Select and List pass the Status and
 * StatusID column names to ListItems, which maps the rows onto list items. Insert and Update come
 * in connection and transaction forms, while Delete takes only a connection.
 */
using System.Data.SqlClient;

using WelleFen;

namespace WellaRia {
	/// <summary>
	/// FilingStatuses BO
	/// </summary>
	public class FilingStatuses {
		public static int Insert(SqlConnection connection, string status) {
			return Data.ExecuteCommandReturnInt(connection, "spFilingStatusInsert", 
				"@status", status, "@status_id");
		}
			
		public static int Insert(SqlTransaction transaction, string status) {
			return Data.ExecuteCommandReturnInt(transaction, "spFilingStatusInsert", 
				"@status", status, "@status_id");
		}

		public static void Update(SqlConnection connection, int statusID, string status) {
			Data.ExecuteCommand(connection, "spFilingStatusUpdate", 
				"@status_id", statusID, "@status", status);
		}

		public static void Update(SqlTransaction transaction, int statusID, string status) {
			Data.ExecuteCommand(transaction, "spFilingStatusUpdate", 
				"@status_id", statusID, "@status", status);
		}

		public static void Delete(SqlConnection connection, int statusID) {
			Data.ExecuteCommand(connection, "spFilingStatusDelete", 
				"@status_id", statusID);
		}

		/// <summary>
		/// Maps the Status and StatusID columns onto a list item.
		/// </summary>
		public static ListItem Select(SqlConnection connection, int statusID) {
			return ListItems.Select(connection, "Status", "StatusID", "spFilingStatusSelect", "@status_id", statusID);
		}

		/// <summary>
		/// Reads the same Status and StatusID column pair as Select.
		/// </summary>
		public static IListItem[] List(SqlConnection connection) {
			return ListItems.List(connection, "Status", "StatusID", "spFilingStatusList");
		}

	}
}
