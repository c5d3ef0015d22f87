/*
 * Reads and writes position status records through stored procedures, each public method passing
 * its arguments straight to a Data helper or, for deletes, to a shared private routine. Most
 * operations come in pairs that take either an open connection or a transaction, so callers can
 * group several changes in one transaction. Delete and the first-status lookup ask Company for the
 * server version first and change what they send or return by it.
 */
using System.Data.SqlClient;
using System.Data;
using WelleFen;

namespace WellaRia
{
	public class PositionStatuses
	{
		public static int Insert(SqlConnection openConnection, string status)
			// insert the Status & return the newly added statusID
		{
			return(Data.ExecuteCommandReturnInt(openConnection, "spPositionStatusInsert", "@status", status, "@status_id"));
		}

		public static int Insert(SqlTransaction transaction, string status)
			// insert the Position Status & return the newly added statusID
		{
			return(Data.ExecuteCommandReturnInt(transaction, "spPositionStatusInsert", "@status", status, "@status_id"));
		}

		public static void Update(SqlConnection openConnection, int statusID, string status)
		{
			Data.ExecuteCommand(openConnection, "spPositionStatusUpdate", "@status_id", statusID, "@status", status);
		}

		public static string DeleteTest(SqlConnection openConnection, int statusID)
		{
			// Returns whatever text TALLETRAUtilities.DeleteTest produces for this status; nothing
			// is deleted here, that is left to Delete.
			return (TALLETRAUtilities.DeleteTest(openConnection, DeleteObjectEnum.PositionStatus, statusID));
		}

		public static void Update(SqlTransaction transaction, int statusID, string status)
		{
			Data.ExecuteCommand(transaction, "spPositionStatusUpdate", "@status_id", statusID, "@status", status);
		}

		public static void Delete(SqlConnection openConnection, int locationID,
		                          NullableInt assignOrphansToSchemaID)
		{
			// The server version is read on the same connection before the command runs, so
			// MyDelete can decide which parameters to send.
			MyDelete(Data.CreateSqlCommand("spPositionStatusDelete", openConnection),
				Company.GetServerVersion(openConnection), locationID, assignOrphansToSchemaID);
		}

		public static void Delete(SqlTransaction transaction, int locationID,
		                          NullableInt assignOrphansToSchemaID)
		{
			MyDelete(Data.CreateSqlCommand("spPositionStatusDelete", transaction),
				Company.GetServerVersion(transaction), locationID, assignOrphansToSchemaID);
		}

		private static void MyDelete(SqlCommand command, int version, int locationID,
			NullableInt assignOrphansToStatusID)
		{
			SqlParameterCollection parameters;

			parameters = command.Parameters;
			parameters.Add("@status_id", SqlDbType.Int).Value = locationID;
			// Servers at version 145 or lower get only @status_id; from 146 up the orphan
			// reassignment ID is also sent, so on older servers assignOrphansToStatusID is
			// ignored.
			if (version > 145)
				parameters.Add("@assign_orphans_to_status_id", SqlDbType.Int).Value =
					assignOrphansToStatusID.Value;
			command.ExecuteNonQuery();
		}

		public static ListItem Select(SqlConnection openConnection, int statusID)
		{
			return(ListItems.Select(openConnection, "Status", "StatusID",
				"spPositionStatusSelect", "@status_id", statusID));
		}

		public static IListItem[] List(SqlConnection openConnection)
		{
			return(ListItems.List(openConnection, "Status", "StatusID", "spPositionStatusList"));
		}

		public static string GetStatusFromStatusID(SqlConnection openConnection, int StatusID)
		{
			return(Data.ExecuteCommandReturnString(openConnection, "spPositionStatusGetStatusFromStatusID", "@status_id", StatusID, "@status"));													   
		}

		public static NullableInt GetFirstStatusIDv25(SqlConnection openConnection)
		{
			int version;

			version = Company.GetServerVersion(openConnection);
			// Below server version 25 no query is made and NullableInt.Null is returned, so
			// callers must handle a missing first status.
			if (version < 25)
				return(NullableInt.Null);
			return(Data.ExecuteCommandReturnNullableInt(openConnection, "spPositionStatusGetFirst", "@status_id"));				 
		}

		public static NullableInt GetFirstStatusIDv25(SqlTransaction trans)
		{
			int version;

			version = Company.GetServerVersion(trans);
			if (version < 25)
				return(NullableInt.Null);
			return(Data.ExecuteCommandReturnNullableInt(trans, "spPositionStatusGetFirst", "@status_id"));				 
		}
	}
}
