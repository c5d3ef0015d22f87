/*
 * Wraps the stored procedures for I-9 statuses, each with a Natural flag, and two immigration
 * reports. Insert returns the new ID from @status_id; update, delete, select and list pass
 * straight to the shared data helpers, in connection and transaction forms.
 * ImmigrationSummaryTable turns a stream of per-location, per-status counts into a table with one
 * row per location.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
    public class I9Statuses
    {
        static public int Insert(SqlConnection connection, string status, bool natural)
        {
            return Data.ExecuteCommandReturnInt(
                connection, "spI9StatusInsert",
                "@status", status,
                "@natural", natural,
                "@status_id");
        }
        static public int Insert(SqlTransaction transaction, string status, bool natural)
        {
            return Data.ExecuteCommandReturnInt(
                transaction, "spI9StatusInsert",
                "@status", status,
                "@natural", natural,
                "@status_id");
        }
        static public void Update(SqlConnection connection, int statusID, string status, bool natural)
        {
            Data.ExecuteCommand(
                connection, "spI9StatusUpdate",
                "@status_id", statusID,
                "@status", status,
                "@natural", natural);
        }
        static public void Update(SqlTransaction transaction, int statusID, string status, bool natural)
        {
            Data.ExecuteCommand(
                transaction, "spI9StatusUpdate",
                "@status_id", statusID,
                "@status", status,
                "@natural", natural);
        }
        static public void Delete(SqlConnection connection, int statusID)
        {
            Data.ExecuteCommand(
                connection, "spI9StatusDelete",
                "@status_id", statusID);
        }
        static public void Delete(SqlTransaction transaction, int statusID)
        {
            Data.ExecuteCommand(
                transaction, "spI9StatusDelete",
                "@status_id", statusID);
        }
        static public BoolListItem Select(SqlConnection connection, int statusID)
        {
            return BoolListItems.Select(connection, "Status", "StatusID", "Natural", "spI9StatusSelect",
                "@status_id", statusID);
        }
        static public BoolListItem[] List(SqlConnection connection)
        {
            return BoolListItems.List(connection, "Status", "StatusID", "Natural", "spI9StatusList");
        }

        static public IDataReader ListVisaPassportAsDataReader(SqlConnection openConnection, int option)
        {
            return Data.ExecuteCommandIntReturnReader(
                openConnection, "spImmigrationVisaPassportExpires",
                "@option", option);
        }

        /// <summary>
        /// Pivots rows of LocationID, Location, Status and Count, which must arrive grouped by
        /// LocationID. Status columns are created from the first location's rows, and later rows
        /// are filled by position, so every location must list the same statuses in the same order.
        /// Rows (L1,A,3),(L1,B,4),(L2,A,5),(L2,B,6) give columns A, B, Location and rows [3,4,L1]
        /// and [5,6,L2].
        /// </summary>
        static public DataTable ImmigrationSummaryTable(SqlConnection openConnection)
        {
            IDataReader reader = Data.ExecuteCommandReturnReader(
                openConnection, "spImmigrationSummary");

            DataTable retval = new DataTable();
            bool bFirst = true;
            bool bFirstColumn = true;
            int iCurrentLocationID = 0;
            int iLocationIDForRow = 0;
            System.Collections.ArrayList oDataRow = new System.Collections.ArrayList();

            int iLocationIDOrdinal = 0;
            int iCountOrdinal = 0;
            int iLocationOrdinal = 0;
            int iStatusOrdinal = 0;

            string strLocation = "";

            while (reader.Read())
            {
                if (bFirst)
                {
                    iLocationIDOrdinal = reader.GetOrdinal("LocationID");
                    iCountOrdinal = reader.GetOrdinal("Count");
                    iLocationOrdinal = reader.GetOrdinal("Location");
                    iStatusOrdinal = reader.GetOrdinal("Status");
                    iCurrentLocationID = reader.GetInt32(iLocationIDOrdinal);
                    iLocationIDForRow = reader.GetInt32(iLocationIDOrdinal);
                    bFirst = false;
                }
                else
                    iCurrentLocationID = reader.GetInt32(iLocationIDOrdinal);
                // A new LocationID closes the previous row. The Location column is added at the
                // first close, which puts it after the status columns and matches the name
                // appended at the end of each row.
                if (iCurrentLocationID != iLocationIDForRow)
                {
                    iLocationIDForRow = iCurrentLocationID;
                    if (bFirstColumn)
                        retval.Columns.Add("Location", System.Type.GetType("System.String"));
                    oDataRow.Add(strLocation);
                    bFirstColumn = false;
                    retval.Rows.Add(oDataRow.ToArray());
                    oDataRow.Clear();
                }
                // The first row of a group supplies the location name for the row being built.
                if (oDataRow.Count == 0)
                    strLocation = reader.GetString(iLocationOrdinal);
                if (bFirstColumn)
                    retval.Columns.Add(reader.GetString(iStatusOrdinal), System.Type.GetType("System.Int32"));
                oDataRow.Add(reader.GetInt32(iCountOrdinal));
            }

            // Writes out the last group. With only one location the Location column was never
            // created, so that row holds counts alone; no rows at all gives an empty table with no
            // columns.
            if (!bFirst)
            {
                if (retval.Columns.Contains("Location"))
                    oDataRow.Add(strLocation);
                retval.Rows.Add(oDataRow.ToArray());
            }
            reader.Close();
            return retval;
        }
    }
}
