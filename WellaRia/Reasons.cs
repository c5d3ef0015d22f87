/*
 * Stores and reads reason records through stored procedures, with each write offered over either
 * an open connection or a transaction. Every public Insert or Update overload builds its command
 * and hands it to a shared private helper, so parameter names and types are set in one place.
 * Reads run a procedure, resolve column positions once with an ordinals object, then copy each row
 * into a ReasonX. Insert returns the new key from an output parameter, while updates and deletes
 * return nothing.
 */
using System.Data.SqlClient;
using System.Collections;
using System.Data;
using WelleFen;

namespace WellaRia
{
    public class Reasons
    {
        /// <summary>
        /// The two Insert overloads differ only in whether the command runs on a bare connection or
        /// inside the caller's transaction; the caller owns that connection or transaction.
        /// </summary>
        public static int Insert(SqlConnection openConnection, Reason reason)
        {
            SqlCommand command = Data.CreateSqlCommand("spReasonInsert", openConnection);
            return MyInsert(command, reason);
        }

        public static int Insert(SqlTransaction transaction, Reason reason)
        {
            SqlCommand command = Data.CreateSqlCommand("spReasonInsert", transaction);
            return MyInsert(command, reason);
        }
        private static int MyInsert(SqlCommand command,
                    Reason reason)
        {
            SqlParameterCollection parameters = command.Parameters;
            parameters.Add("@reason", SqlDbType.NVarChar, 50).Value = reason.Text;
            parameters.Add("@fmla", SqlDbType.Bit).Value = reason.FMLA;
            SqlParameter reasonIDParameter;
            reasonIDParameter =
              parameters.Add("@reason_id", SqlDbType.Int);
            reasonIDParameter.Direction = ParameterDirection.Output;
            command.ExecuteNonQuery();

            return (int)reasonIDParameter.Value;
        }

        public static void Update(SqlConnection openConnection,
                            Reason reason, int reasonID)
        {
            SqlCommand command = Data.CreateSqlCommand("spReasonUpdate", openConnection);
            MyUpdate(command, reason, reasonID);
        }

        public static void Update(SqlTransaction transaction,
                            Reason reason, int reasonID)
        {
            SqlCommand command = Data.CreateSqlCommand("spReasonUpdate", transaction);
            MyUpdate(command, reason, reasonID);
        }

        /// <summary>
        /// These overloads take the key from the ReasonX itself; passing it to MyUpdate compiles
        /// because ReasonX is a Reason.
        /// </summary>
        public static void Update(SqlConnection openConnection,
                            ReasonX reason)
        {
            SqlCommand command = Data.CreateSqlCommand("spReasonUpdate", openConnection);
            MyUpdate(command, reason, reason.ReasonID);
        }

        public static void Update(SqlTransaction transaction,
                            ReasonX reason)
        {
            SqlCommand command = Data.CreateSqlCommand("spReasonUpdate", transaction);
            MyUpdate(command, reason, reason.ReasonID);
        }

        private static void MyUpdate(SqlCommand command,
                    Reason reason, int reasonID)
        {
            SqlParameterCollection parameters = command.Parameters;
            parameters.Add("@reason", SqlDbType.NVarChar, 50).Value = reason.Text;
            parameters.Add("@fmla", SqlDbType.Bit).Value = reason.FMLA;
            parameters.Add("@reason_id", SqlDbType.Int).Value = reasonID;
            command.ExecuteNonQuery();
        }

        public static void Delete(SqlConnection openConnection, int reasonID)
        {
            WelleFen.Data.ExecuteCommand(openConnection, "spReasonDelete",
                    "@reason_id", reasonID);
        }
        public static void Delete(SqlTransaction transaction, int reasonID)
        {
            WelleFen.Data.ExecuteCommand(transaction, "spReasonDelete",
                    "@reason_id", reasonID);
        }

        /// <summary>
        /// Reads at most the first row and returns null when the procedure yields none. The using
        /// block closes the reader on every path, including the early return.
        /// </summary>
        private static ReasonX Select(SqlConnection openConnection, int reasonID)
        {
            using (IDataReader reader = WelleFen.Data.ExecuteCommandReturnReader(openConnection,
                "spReasonSelect", "@reason_id", reasonID))
            {
                ReasonXOrdinals ord = new ReasonXOrdinals(reader);
                if (reader.Read())
                {
                    ReasonX reasonBO = new ReasonX();
                    ord.FillObjectFromReader(reasonBO, reader);
                    return reasonBO;
                }
                else
                    return null;
            }
        }

        /// <summary>
        /// Collects rows in an ArrayList and converts them to a typed array; when there are no rows
        /// the result is an empty array, not null.
        /// </summary>
        public static ReasonX[] List(SqlConnection openConnection)
        {
            ArrayList arrayList = new ArrayList();

            using (IDataReader reader =
                Data.ExecuteCommandReturnReader(openConnection, "spReasonList"))
            {
                ReasonXOrdinals ord = new ReasonXOrdinals(reader);
                while (reader.Read())
                {
                    ReasonX reasonBO = new ReasonX();
                    ord.FillObjectFromReader(reasonBO, reader);
                    arrayList.Add(reasonBO);
                }
            }
            return (ReasonX[])arrayList.ToArray(typeof(ReasonX));
        }
        /// <summary>
        /// Caches column positions once per reader, so each row is read by index instead of by
        /// name. GetOrdinal fails at construction if a column is missing, before any row is read.
        /// </summary>
        internal class ReasonOrdinals
        {
            private int m_iTextOrdinal;
            private int m_iFMLAOrdinal;
            public ReasonOrdinals(IDataReader reader)
            {
                m_iTextOrdinal = reader.GetOrdinal("Reason");
                m_iFMLAOrdinal = reader.GetOrdinal("FMLA");
            }
            /// <summary>
            /// GetString and GetBoolean do not accept NULL values, so the Reason and FMLA columns
            /// must be non-null for every row.
            /// </summary>
            public void FillObjectFromReader(Reason reason, IDataReader reader)
            {
                reason.Text = reader.GetString(m_iTextOrdinal);
                reason.FMLA = reader.GetBoolean(m_iFMLAOrdinal);
            }
        }
        internal class ReasonXOrdinals : ReasonOrdinals
        {
            private int m_iReasonIDOrdinal;
            public ReasonXOrdinals(IDataReader reader)
                : base(reader)
            {
                m_iReasonIDOrdinal = reader.GetOrdinal("ReasonID");
            }
            /// <summary>
            /// This overload takes a ReasonX, so calls with a ReasonX argument pick it over the
            /// base one; it fills the shared fields first and then ReasonID.
            /// </summary>
            public void FillObjectFromReader(ReasonX reason, IDataReader reader)
            {
                base.FillObjectFromReader(reason, reader);
                reason.ReasonID = reader.GetInt32(m_iReasonIDOrdinal);
            }
        }
    }
}
