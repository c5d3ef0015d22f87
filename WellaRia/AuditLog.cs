/*
 * Runs the audit trail query with filters for user, event, date range, person and object, and
 * hands back the whole result as a DataTable.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace WellaRia
{
	public class AuditLog
	{
		public static DataTable ListAsTable(SqlConnection openConnection, int eventMask, string user, string eventLike, DateTime dtStart, DateTime dtStop, 
			WelleFen.NullableInt employeeID, WelleFen.NullableInt employeeBatchID, WelleFen.NullableInt objectID, WelleFen.NullableInt objectBatchID)
		{
			SqlCommand	cmd		= WelleFen.Data.CreateSqlCommand("spAuditTrailList", openConnection);
			SqlParameterCollection	parameters = cmd.Parameters;
			parameters.Add("@user", SqlDbType.NVarChar, 128).Value = user;
			parameters.Add("@regarding_person_id", SqlDbType.Int).Value = employeeID.Value;
			parameters.Add("@person_batch_id", SqlDbType.Int).Value = employeeBatchID.Value;
			parameters.Add("@object_id", SqlDbType.Int).Value	= objectID.Value;
			parameters.Add("@object_batch_id", SqlDbType.Int).Value = objectBatchID.Value;
			parameters.Add("@event_mask", SqlDbType.Int).Value = eventMask;
			parameters.Add("@event", SqlDbType.VarChar, 50).Value = eventLike;
			// Start and stop dates go to the procedure as whole day counts produced by
			// ConvertDateTimeToDaysPast1900, not as date values.
			parameters.Add("@start_day", SqlDbType.Int).Value	= WelleFen.NullableDate.ConvertDateTimeToDaysPast1900(dtStart);
			parameters.Add("@stop_day", SqlDbType.Int).Value	= WelleFen.NullableDate.ConvertDateTimeToDaysPast1900(dtStop);
			// The reader is copied fully into a DataTable and then disposed by the using block, so
			// no open reader is left on the connection when the method returns.
			using (IDataReader reader = cmd.ExecuteReader())
			{
				return WelleFen.Data.ConvertDataReaderToDataTable(reader);
			}
		}
	}
}
