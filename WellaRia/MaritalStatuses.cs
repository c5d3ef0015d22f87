/*
 * Wraps the marital status stored procedures. Insert and Update come in connection and transaction
 * forms that send identical parameters, Delete takes only a connection, and Select and List hand
 * the work to ListItems with the Status and StatusID column names.
 */
using System.Data.SqlClient;
using System.Data;
using WelleFen;

namespace WellaRia
{
    public class MaritalStatuses
    {
        public static int Insert(
            SqlConnection connection,
            string        status)
        {
            return Data.ExecuteCommandReturnInt(
                connection,
                "spMaritalStatusInsert",
                "@status", status,
                "@status_id");
        }
        /// <summary>
        /// Same insert, run inside the caller's transaction.
        /// </summary>
        public static int Insert(
            SqlTransaction transaction,
            string         status)
        {
            return Data.ExecuteCommandReturnInt(
                transaction,
                "spMaritalStatusInsert",
                "@status", status,
                "@status_id");
        }
        public static void Update(
            SqlConnection connection,
            int           statusID,
            string        status)
        {
            Data.ExecuteCommand(
                connection,
                "spMaritalStatusUpdate",
                "@status_id", statusID,
                "@status", status);
        }
        public static void Update(
            SqlTransaction transaction,
            int            statusID,
            string         status)
        {
            Data.ExecuteCommand(
                transaction,
                "spMaritalStatusUpdate",
                "@status_id", statusID,
                "@status", status);
        }
        public static void Delete(
            SqlConnection connection,
            int statusID)
        {
            Data.ExecuteCommand(
                connection,
                "spMaritalStatusDelete",
                "@status_id", statusID);
        }
        public static ListItem Select(
            SqlConnection  connection,
            int            statusID)
        {
            return ListItems.Select(
                connection,
                "Status",
                "StatusID",
                "spMaritalStatusSelect",
                "@status_id", statusID);
        }
        public static IListItem[] List( SqlConnection connection)
        {
            return ListItems.List(
            connection,
            "Status",
            "StatusID",
            "spMaritalStatusList");
        }
    }
}
