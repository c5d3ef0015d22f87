/*
 * Wraps the in/out status stored procedures so callers can insert, update, delete, select, reorder
 * and list status rows over either an open connection or a transaction. Every public entry point
 * builds or runs a command through the Data helpers, and the private MyUpdate, MyInsert and
 * MySelect hold the shared parameter and reader logic so the connection and transaction overloads
 * stay identical. Reads go through InOutStatusSelectOrdinals, which resolves column positions once
 * per reader and then copies each row into an InOutStatusSelect. Readers opened here are closed in
 * finally blocks, except ListAsReader, whose reader the caller must close.
 */
using System.Collections;
using System.Data;
using System.Data.SqlClient;

using WelleFen;

namespace WellaRia
{
    //----------------------------------------------------------------
    //			InOutStatuses
    //----------------------------------------------------------------
    public class InOutStatuses
    {
        /// <summary>
        /// The overloads taking InOutStatusX read the key from status.StatusID, while the
        /// InOutStatus overloads need the key passed in; the transaction forms build the command
        /// from the transaction so the update joins it.
        /// </summary>
        public static void Update(SqlConnection openConnection, InOutStatusX status)
        {
            MyUpdate(Data.CreateSqlCommand("spInOutStatusUpdate", openConnection), status, status.StatusID);
        }

        public static void Update(SqlTransaction transaction, InOutStatusX status)
        {
            MyUpdate(Data.CreateSqlCommand("spInOutStatusUpdate", transaction), status, status.StatusID);
        }

        public static void Update(SqlConnection openConnection, InOutStatus status, int statusID)
        {
            MyUpdate(Data.CreateSqlCommand("spInOutStatusUpdate", openConnection), status, statusID);
        }

        public static void Update(SqlTransaction transaction, InOutStatus status, int statusID)
        {
            MyUpdate(Data.CreateSqlCommand("spInOutStatusUpdate", transaction), status, statusID);
        }

        /// <summary>
        /// Lets the status object add its own column parameters first, then appends the key, so
        /// both the update and the insert paths share one FillParameters call.
        /// </summary>
        private static void MyUpdate(SqlCommand command, InOutStatus status, int statusID)
        {
            SqlParameterCollection parameters = command.Parameters;
            status.FillParameters(parameters);
            parameters.Add("@status_id", SqlDbType.Int).Value = statusID;

            command.ExecuteNonQuery();
        }

        public static int Insert(SqlConnection openConnection, InOutStatus status)
        {
            return MyInsert(Data.CreateSqlCommand("spInOutStatusInsert", openConnection), status);
        }

        public static int Insert(SqlTransaction transaction, InOutStatus status)
        {
            return MyInsert(Data.CreateSqlCommand("spInOutStatusInsert", transaction), status);
        }

        private static int MyInsert(SqlCommand command, InOutStatus status)
        {
            SqlParameterCollection parameters = command.Parameters;
            status.FillParameters(parameters);
            SqlParameter outputIdParam = parameters.Add("@status_id", SqlDbType.Int);
            outputIdParam.Direction = ParameterDirection.Output;

            command.ExecuteNonQuery();

            // The output value is only populated after ExecuteNonQuery returns; the unboxing cast
            // expects the procedure to have set it, and a DBNull there would throw
            // InvalidCastException.
            return (int)outputIdParam.Value;
        }

        public static void Delete(SqlConnection openConnection, int statusID)
        {
            Data.ExecuteCommand(openConnection, "spInOutStatusDelete", "@status_id", statusID);
        }

        public static void Delete(SqlTransaction transaction, int statusID)
        {
            Data.ExecuteCommand(transaction, "spInOutStatusDelete", "@status_id", statusID);
        }

        public static InOutStatusSelect Select(SqlConnection openConnection, int statusID)
        {
            return MySelect(Data.ExecuteCommandReturnReader(openConnection, "spInOutStatusSelect", "@status_id", statusID));
        }

        public static InOutStatusSelect Select(SqlTransaction transaction, int statusID)
        {
            return MySelect(Data.ExecuteCommandReturnReader(transaction, "spInOutStatusSelect", "@status_id", statusID));
        }

        /// <summary>
        /// Reads at most one row: no row gives null, and a row is copied into a new
        /// InOutStatusSelect; the reader is closed in every case, including when a column read
        /// throws.
        /// </summary>
        private static InOutStatusSelect MySelect(IDataReader reader)
        {
            try
            {
                if (reader.Read())
                {
                    InOutStatusSelect result = new InOutStatusSelect();
                    InOutStatusSelectOrdinals ordinals = new InOutStatusSelectOrdinals(reader);
                    ordinals.FillObjectFromReader(result, reader);
                    return result;
                }

                return null;
            }
            finally
            {
                reader.Close();
            }
        }

        public static NullableInt GetFirst(SqlConnection openConnection, bool inStatus)
        {
            SqlCommand command = Data.CreateSqlCommand("spInOutStatusGetFirst", openConnection);
            command.Parameters.Add("@in", SqlDbType.Bit).Value = inStatus;
            SqlParameter outputIdParam = command.Parameters.Add("@status_id", SqlDbType.Int);
            outputIdParam.Direction = ParameterDirection.Output;

            command.ExecuteNonQuery();

            // The raw output value, which may be DBNull when the procedure finds nothing, is
            // passed straight to NullableInt.
            return new NullableInt(outputIdParam.Value);
        }

        /// <summary>
        /// Reordering is done entirely by the stored procedure; only the key of the row to move is
        /// sent.
        /// </summary>
        public static void MoveDown(SqlConnection openConnection, int statusID)
        {
            Data.ExecuteCommand(openConnection, "spInOutStatusMoveDown", "@status_id", statusID);
        }

        public static void MoveUp(SqlConnection openConnection, int statusID)
        {
            Data.ExecuteCommand(openConnection, "spInOutStatusMoveUp", "@status_id", statusID);
        }

        /// <summary>
        /// Returns an open reader on the caller's connection; the caller owns it and must close it,
        /// or the connection stays busy with it.
        /// </summary>
        public static IDataReader ListAsReader(SqlConnection openConnection)
        {
            SqlCommand listCommand = Data.CreateSqlCommand("spInOutStatusList", openConnection);

            return listCommand.ExecuteReader();
        }

        /// <summary>
        /// Column ordinals are resolved once before the loop and reused for every row; an empty
        /// result gives an empty array, not null.
        /// </summary>
        public static InOutStatusX[] List(SqlConnection openConnection)
        {
            IDataReader reader = ListAsReader(openConnection);
            ArrayList items = new ArrayList();
            try
            {
                InOutStatusSelectOrdinals ordinals = new InOutStatusSelectOrdinals(reader);

                while (reader.Read())
                {
                    InOutStatusSelect status = new InOutStatusSelect();
                    ordinals.FillObjectFromReader(status, reader);
                    items.Add(status);
                }
            }
            finally
            {
                reader.Close();
            }

            // The list holds InOutStatusSelect objects, so the array is typed to match before
            // being returned as the declared element type.
            return (InOutStatusSelect[])items.ToArray(typeof(InOutStatusSelect));
        }

        /// <summary>
        /// Caches GetOrdinal lookups by column name so each row is read by position; a missing
        /// column makes the constructor throw before any row is read.
        /// </summary>
        private class InOutStatusSelectOrdinals
        {
            private int m_iStatusOrdinal;
            private int m_iInOrdinal;
            private int m_iColorOrdinal;
            private int m_iOrderOrdinal;
            private int m_iStatusIDOrdinal;

            public InOutStatusSelectOrdinals(IDataReader reader)
            {
                m_iStatusOrdinal = reader.GetOrdinal("Status");
                m_iInOrdinal = reader.GetOrdinal("In");
                m_iColorOrdinal = reader.GetOrdinal("Color");
                m_iOrderOrdinal = reader.GetOrdinal("Order");
                m_iStatusIDOrdinal = reader.GetOrdinal("StatusID");
            }

            public void FillObjectFromReader(InOutStatusSelect status, IDataReader reader)
            {
                status.Status = reader.GetString(m_iStatusOrdinal);
                status.In = reader.GetBoolean(m_iInOrdinal);
                status.Color = reader.GetInt32(m_iColorOrdinal);
                status.StatusID = reader.GetInt32(m_iStatusIDOrdinal);
                status.Order = reader.GetInt32(m_iOrderOrdinal);
            }
        }
    }
}
