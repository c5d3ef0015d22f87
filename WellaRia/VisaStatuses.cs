/*
 * Static wrappers that call the visa-status stored procedures through the shared Data and
 * ListItems helpers, with overloads for a bare connection or an open transaction. Every method
 * first asks Company.GetServerVersion, and when the database reports a version below 215 it does
 * nothing: inserts return 0, updates and deletes return, Select returns a placeholder item and
 * List an empty array.
 */
using WelleFen;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace WellaRia
{
	public class VisaStatuses
	{
		#region Methods

		public static int Insert(SqlConnection connection, string status)
		{
			if (Company.GetServerVersion(connection) < 215)
			{
				return 0;
			}
			else
			{
				// Returns the int that Data.ExecuteCommandReturnInt yields for "@status_id".
				return Data.ExecuteCommandReturnInt(connection, "spVisaStatusInsert", "@status", status, "@status_id");
			}
		}

		public static int Insert(SqlTransaction transaction, string status)
		{
			if (Company.GetServerVersion(transaction) < 215)
			{
				return 0;
			}
			else
			{
				return Data.ExecuteCommandReturnInt(transaction, "spVisaStatusInsert", "@status", status, "@status_id");
			}
		}

		public static void Update(SqlConnection connection, int statusID, string status)
		{
			if (Company.GetServerVersion(connection) < 215) { return; }
			Data.ExecuteCommand(connection, "spVisaStatusUpdate", "@status_id", statusID, "@status", status);
		}

		public static void Update(SqlTransaction transaction, int statusID, string status)
		{
			if (Company.GetServerVersion(transaction) < 215) { return; }
			Data.ExecuteCommand(transaction, "spVisaStatusUpdate", "@status_id", statusID, "@status", status);
		}

		public static void Delete(SqlConnection connection, int statusID)
		{
			if (Company.GetServerVersion(connection) < 215) { return; }
			Data.ExecuteCommand(connection, "spVisaStatusDelete", "@status_id", statusID);
		}

		public static ListItem Select(SqlConnection connection, int statusID)
		{
			// The placeholder carries the requested ID with empty text, so callers still receive
			// an item.
			if (Company.GetServerVersion(connection) < 215) { return new ListItem("", statusID); }
			return ListItems.Select(connection, "Status", "StatusID", "spVisaStatusList", "@status_id", statusID);
		}

		public static IListItem[] List(SqlConnection connection)
		{
			if (Company.GetServerVersion(connection) < 215) { return new ListItem[0]; }
			return ListItems.List(connection, "Status", "StatusID", "spVisaStatusList");
		}
		#endregion

	}
}
