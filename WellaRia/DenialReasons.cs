/*
 * Stores denial reasons as plain text rows keyed by ID, using a stored procedure for each
 * operation. Insert and Update accept either an open connection or a transaction, and Insert
 * returns the new ID read back from the @denial_reason_id parameter. Select and List delegate to
 * the shared ListItems helper, which maps the Reason and DenialReasonID columns onto list items.
 */
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	public class DenialReasons
	{
		public static int Insert(SqlConnection openConnection, string reason)
		{
            return Data.ExecuteCommandReturnInt(openConnection, "spDenialReasonInsert", "@reason", reason, "@denial_reason_id");
		}
		public static int Insert(SqlTransaction transaction, string reason)
		{
            return Data.ExecuteCommandReturnInt(transaction, "spDenialReasonInsert", "@reason", reason, "@denial_reason_id");
        }
		public static void Update(SqlConnection openConnection, int DenialReasonID, string reason)
		{
			Data.ExecuteCommand(openConnection, "spDenialReasonUpdate", "@denial_reason_id", DenialReasonID, "@reason", reason);
		}
		public static void Update(SqlTransaction transaction, int DenialReasonID, string reason)
		{
			Data.ExecuteCommand(transaction, "spDenialReasonUpdate", "@denial_reason_id", DenialReasonID, "@reason", reason);
		}
		public static void Delete(SqlConnection openConnection, int DenialReasonID)
		{
			Data.ExecuteCommand(openConnection, "spDenialReasonDelete", "@denial_reason_id", DenialReasonID);
		}
		public static WelleFen.ListItem Select(SqlConnection openConnection, int DenialReasonID)
		{
			return ListItems.Select(openConnection, "Reason", "DenialReasonID", "spDenialReasonSelect", "@denial_reason_id", DenialReasonID);
		}
		/// <summary>
		/// Returns IListItem elements, the same interface that DeductionX and DepartmentX implement
		/// with Key and Text.
		/// </summary>
		public static WelleFen.IListItem[] List(SqlConnection openConnection)
		{
			return WelleFen.ListItems.List(openConnection, "Reason", "DenialReasonID", "spDenialReasonList");
		}
	}
}
