/*
 * Wraps the employment status stored procedures in static methods, each passing named parameters
 * to WelleFen.Data helpers. List and GetFullTimeV25 first read the server version with
 * Company.GetServerVersion and change their call to match it. List sends @exclude_unused only from
 * version 20 onward. GetFullTimeV25 returns NullableInt.Null below version 25 without calling the
 * database.
 */
namespace WellaRia
{
	using System.Data;
	using System.Data.SqlClient;
	using WelleFen;

	public class EmploymentStatuses
	{
		public static int Insert(SqlConnection openConnection, string status)
		{
			return WelleFen.Data.ExecuteCommandReturnInt(openConnection, "spEmploymentStatusInsert",
				"@status", status,
				"@status_id");
		}

		public static int Insert(SqlTransaction transaction, string status)
		{
			return WelleFen.Data.ExecuteCommandReturnInt(transaction, "spEmploymentStatusInsert",
				"@status", status,
				"@status_id");
		}

		public static void Update(SqlConnection openConnection, int statusID, string status)
		{
			WelleFen.Data.ExecuteCommand(openConnection, "spEmploymentStatusUpdate",
				"@status_id", statusID,
				"@status", status);
		}

		public static void Update(SqlTransaction transaction, int statusID, string status)
		{
			WelleFen.Data.ExecuteCommand(transaction, "spEmploymentStatusUpdate",
				"@status_id", statusID,
				"@status", status);
		}

		public static void Delete(SqlConnection openConnection, int statusID)
		{
			WelleFen.Data.ExecuteCommand(openConnection, "spEmploymentStatusDelete",
				"@status_id", statusID);
		}

		/// <summary>
		/// Returns a ListItem whose text comes from the Status column and whose key comes from the
		/// StatusID column.
		/// </summary>
		public static ListItem Select(SqlConnection openConnection, int statusID)
		{
			return (ListItems.Select(openConnection, "Status", "StatusID",
				"spEmploymentStatuseselect", "@status_id", statusID));
		}

		public static IListItem[] List(SqlConnection openConnection)
		{
			return List(openConnection, false);
		}
		
		/// <summary>
		/// On a server below version 20 the flag is not sent at all; for example, on version 19 a
		/// true excludeUnused has no effect on the call.
		/// </summary>
		public static IListItem[] List(SqlConnection openConnection, bool excludeUnused)
		{
			int version = WellaRia.Company.GetServerVersion(openConnection);

			SqlCommand command = Data.CreateSqlCommand("spEmploymentStatusList", openConnection);
			if( version >= 20 )
			{
				command.Parameters.Add("@exclude_unused", SqlDbType.Bit).Value = excludeUnused;
			}
			
			return (WelleFen.ListItems.List(command, "Status", "StatusID"));
		}

		public static string GetStatusFromStatusID(SqlConnection openConnection, int StatusID)
		{
			return(WelleFen.Data.ExecuteCommandReturnString(openConnection, "spEmploymentStatusGetStatusFromStatusID",
				"@status_id", StatusID,
				"@status"));
		}
		
		public static NullableInt GetFullTimeV25(SqlConnection openConnection)
		{
			int version = WellaRia.Company.GetServerVersion(openConnection);
			if (version < 25)
				return NullableInt.Null;

			return WelleFen.Data.ExecuteCommandReturnNullableInt(openConnection, "spEmploymentStatusGetFullTime",
				"@status_id");
		}
		
		/// <summary>
		/// Same as the connection overload, but it reads the server version and runs the procedure
		/// through the given transaction.
		/// </summary>
		public static NullableInt GetFullTimeV25(SqlTransaction trans)
		{
			int version = WellaRia.Company.GetServerVersion(trans);
			if (version < 25)
				return NullableInt.Null;

			return WelleFen.Data.ExecuteCommandReturnNullableInt(trans, "spEmploymentStatusGetFullTime",
				"@status_id");
		}
	}
}
