/*
 * Runs the statement procedure for a batch and returns its open reader, or returns null when the
 * server version is below 117.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	public class Statements
	{
		public static IDataReader ListAsReader
			(SqlConnection openConnection
			,int batchID, DateTime dueAsOf
			,StatementFilter filter
			)
		{
			IDataReader result;
			int serverVersion = Company.GetServerVersion(openConnection);
			if (serverVersion >= 117)
			{
				SqlCommand command = Data.CreateSqlCommand("spStatement", openConnection);
				command.Parameters.Add("@batch_id", batchID);
				// The due date is sent as a day count from 1900 rather than as a DateTime.
				command.Parameters.Add("@due_as_of", NullableDate.ConvertDateTimeToDaysPast1900(dueAsOf));
				command.Parameters.Add("@balance", filter.StatementInvoiceBalance.Value);
				command.Parameters.Add("@flags", (int)filter.StatementFlags);
				// The reader stays open on the connection and belongs to the caller, who must
				// close it.
				result = command.ExecuteReader();
			}
			else
			{
				result = null;
			}
			return result;
		}
	}
}
