/*
 * Data access for employee expense records through SQL Server stored procedures. Each public
 * method creates a stored-procedure command on an open connection or transaction and adds
 * parameters, passing dates as integers from NullableDate.ConvertDateTimeToDaysPast1900. It then
 * executes the command, reads a single row through an ordinals helper, or copies the result set
 * into a DataTable. Many methods first call Company.GetServerVersion and skip or narrow the work
 * below a version threshold. The summary methods report an authorized flag from an output
 * parameter that is read only after the reader closes. OurInsert and OurUpdate take a command
 * prepared by the caller and only append parameters to it.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using WelleFen;

namespace WellaRia
{
    /// <summary>
    /// Totals for one employee and account as returned by Summarize; Account stays an empty string
    /// when the server version is below 124.
    /// </summary>
    public class ExpenseSummary
    {
        public int EmployeeID;
        public string Employee = "";
        public string Account = "";
        public decimal Sum;
        public decimal Unreimbursed;
    }

    public class Expenses
    {
        /// <summary>
        /// Resolves the summary result set's column positions once, then fills ExpenseSummary
        /// objects by index. The account column is looked up only from server version 124 onward,
        /// and its initial -1 marks it as absent.
        /// </summary>
        private class ExpenseSummaryOrdinals
        {
            private int m_iEmployeeIDOrdinal;
            private int m_iEmployeeOrdinal;
            private int m_iSumOrdinal;
            private int m_iUnreimbursedOrdinal;
            private int m_iAccountOrdinal = -1;

            public ExpenseSummaryOrdinals(IDataReader reader, int version)
            {
                m_iEmployeeIDOrdinal = reader.GetOrdinal("EmployeeID");
                m_iEmployeeOrdinal = reader.GetOrdinal("Employee");
                m_iSumOrdinal = reader.GetOrdinal("Sum");
                m_iUnreimbursedOrdinal = reader.GetOrdinal("Unreimbursed");
                if (version >= 124)
                    m_iAccountOrdinal = reader.GetOrdinal("Account");
            }

            /// <summary>
            /// Reads the current row, so the reader must already be positioned by Read; Account
            /// keeps its empty default when its ordinal is -1.
            /// </summary>
            public void FillObjectFromReader(ExpenseSummary item, IDataReader reader)
            {
                item.Employee = reader.GetString(m_iEmployeeOrdinal);
                item.EmployeeID = reader.GetInt32(m_iEmployeeIDOrdinal);
                item.Sum = reader.GetDecimal(m_iSumOrdinal);
                item.Unreimbursed = reader.GetDecimal(m_iUnreimbursedOrdinal);
                if (m_iAccountOrdinal >= 0)
                    item.Account = reader.GetString(m_iAccountOrdinal);
            }
        }

        /// <summary>
        /// On servers below version 170 this returns without running the procedure. Otherwise it
        /// sends the approve flag, the reimbursement and stop dates as day numbers, and the first
        /// check number to the batch procedure in a single call.
        /// </summary>
        public static void BatchReimburse(SqlConnection openConnection, bool approve, DateTime reimbursementDate,
            DateTime stop, string firstCheck)
        {
            if (Company.GetServerVersion(openConnection) < 170)
                return;
            SqlCommand command = Data.CreateSqlCommand("spEmployeeExpenseBatchReimburse", openConnection);
            SqlParameterCollection parameters = command.Parameters;
            parameters.Add("@approve", SqlDbType.Bit).Value = approve;
            parameters.Add("@day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(reimbursementDate);
            parameters.Add("@stop_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(stop);
            parameters.Add("@first_check", SqlDbType.NVarChar, 50).Value = firstCheck;
            command.ExecuteNonQuery();
        }
        /// <summary>
        /// Appends parameters to a command the caller created, so the caller chooses the procedure,
        /// connection and transaction. The item id comes back through an output parameter that is
        /// registered before the item's own parameters. The attachment id is added only when the
        /// server is at version 154 or higher and tempAttachmentID is non-null and holds a value;
        /// otherwise that parameter is left out entirely.
        /// </summary>
        internal static int OurInsert(int version, SqlCommand command, Expense item, NullableInt tempAttachmentID)
        {
            SqlParameterCollection parameters = command.Parameters;

            SqlParameter itemIDParameter = parameters.Add("@item_id", SqlDbType.Int);
            itemIDParameter.Direction = ParameterDirection.Output;

            item.FillParameters(version, parameters);

            if (version >= 154 && tempAttachmentID != null && !tempAttachmentID.IsNull)
                parameters.Add("@attachment_id", SqlDbType.Int).Value = tempAttachmentID.Value;

            command.ExecuteNonQuery();

            // The output value is set only by ExecuteNonQuery, so it is read afterwards; the int
            // cast throws if the procedure leaves it null.
            return (int)itemIDParameter.Value;
        }
        /// <summary>
        /// Follows the same pattern as OurInsert, except that the item id is an input naming the
        /// row to change and no attachment parameter is added.
        /// </summary>
        internal static void OurUpdate(int version, SqlCommand command, Expense item, int itemID)
        {
            SqlParameterCollection parameters = command.Parameters;

            parameters.Add("@item_id", SqlDbType.Int).Value = itemID;

            item.FillParameters(version, parameters);

            command.ExecuteNonQuery();
        }
        /// <summary>
        /// The two overloads run the same delete procedure, one directly on a connection and one
        /// inside the caller's transaction.
        /// </summary>
        public static void Delete(SqlConnection openConnection, int itemID)
        {
            Data.ExecuteCommand(openConnection, "spEmployeeExpenseDelete", "@item_id", itemID);
        }
        public static void Delete(SqlTransaction transaction, int itemID)
        {
            Data.ExecuteCommand(transaction, "spEmployeeExpenseDelete", "@item_id", itemID);
        }

        /// <summary>
        /// When table is null, a new table is built from the reader's schema; otherwise rows are
        /// added to the caller's table, so repeated calls can gather results into one table. Unlike
        /// the other summary methods, this one runs without a server version check.
        /// </summary>
        public static DataTable SummarizeAsTable(SqlConnection openConnection, DataTable table, int batchID, 
            NullableInt accountID, DateTime start, DateTime stop, out bool authorized) {
            SqlCommand command = Data.CreateSqlCommand("spEmployeeExpenseSummarize", openConnection);

            SqlParameterCollection parameters = command.Parameters;
            parameters.Add("@batch_id", SqlDbType.Int).Value = batchID;
            parameters.Add("@account_id", SqlDbType.Int).Value = accountID.Value;
            parameters.Add("@start", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(start);
            parameters.Add("@stop", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(stop);

            SqlParameter authorizedParameter = parameters.Add("@authorized", SqlDbType.Bit);
            authorizedParameter.Direction = ParameterDirection.Output;

            using(IDataReader reader = command.ExecuteReader()) {
                if(table == null)
                    table = Data.TransposeSchemaTable(reader);
                Data.ForceDataReaderIntoDataTable(reader, table);
            }
            // Read after the using block, because SqlClient fills output parameters only once the
            // reader has been closed.
            authorized = (bool)authorizedParameter.Value;
            return table;
        }

        public static ExpenseApprovalEnum CanUserApproveSomeoneElsesExpenses(SqlConnection openConnection)
        {
            if (Company.GetServerVersion(openConnection) < 161)
                return ExpenseApprovalEnum.Self | ExpenseApprovalEnum.Subordinates | ExpenseApprovalEnum.NonSubordinates
                    | ExpenseApprovalEnum.Others | ExpenseApprovalEnum.All;
            return (ExpenseApprovalEnum)Data.ExecuteCommandReturnInt(openConnection, "spExpenseCanUserApproveExpenses", "@result_mask");
        }
        /// <summary>
        /// Returns the first row from the summary procedure, or null when it returns no rows; any
        /// further rows are ignored.
        /// </summary>
        public static ExpenseSummary Summarize(SqlConnection openConnection, int employeeID, int accountID, DateTime asof)
        {

            int version = Company.GetServerVersion(openConnection);

            SqlCommand command = Data.CreateSqlCommand("spEmployeeExpenseSummarize3", openConnection);

            SqlParameterCollection parameters = command.Parameters;
            parameters.Add("@employee_id", SqlDbType.Int).Value = employeeID;
            parameters.Add("@account_id", SqlDbType.Int).Value = accountID;
            parameters.Add("@day", SqlDbType.Int).Value =
                NullableDate.ConvertDateTimeToDaysPast1900(asof);

            using(IDataReader reader = command.ExecuteReader())
            {

                // Ordinals are taken from the schema before the first Read, which a data reader
                // allows. The version decides whether an Account column must be present.
                ExpenseSummaryOrdinals ordinals = new ExpenseSummaryOrdinals(reader, version);

                if (reader.Read())
                {
                    ExpenseSummary item = new ExpenseSummary();
                    ordinals.FillObjectFromReader(item, reader);
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Fetches one expense by item id using the extended column shape, so the procedure must
        /// also return Sum and Unreimbursed; returns null when no row matches.
        /// </summary>
        public static ExpenseSelect Select(SqlConnection openConnection, int itemID)
        {

            int version = Company.GetServerVersion(openConnection);

            using(IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spEmployeeExpenseSelect",
                "@item_id", itemID))
            {
                ExpenseSelectOrdinals ordinals = new ExpenseSelectOrdinals(true, version, reader);
                if (reader.Read())
                {
                    ExpenseSelect item = new ExpenseSelect();
                    ordinals.FillObjectFromReader(item, reader);
                    return item;
                }
            }
            return null;
        }
        /// <summary>
        /// The summary methods from here on share one flow. The command and its parameters are
        /// always built, but below the version threshold (154 here) the command is never executed,
        /// and the caller gets an empty DataTable with authorized false. Otherwise the whole result
        /// set is copied into a new table, and authorized is taken from the output parameter once
        /// the reader has closed.
        /// </summary>
        public static DataTable SummarizeEmployeesByProjectAsTable(SqlConnection openConnection, int batchID, DateTime start,
            DateTime stop, out bool authorized)
        {
            SqlCommand command = Data.CreateSqlCommand("dbo.spEmployeeExpenseSummarizeByProject2", openConnection);

            SqlParameterCollection parameters = command.Parameters;
            parameters.Add("@batch_id", SqlDbType.Int).Value = batchID;
            parameters.Add("@start", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(start);
            parameters.Add("@stop", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(stop);

            SqlParameter authorizedParameter = parameters.Add("@authorized", SqlDbType.Bit);
            authorizedParameter.Direction = ParameterDirection.Output;

            DataTable result;
            if (Company.GetServerVersion(openConnection) < 154)
            {
                authorized = false;
                result = new DataTable();
            }
            else
            {
                using (IDataReader reader = command.ExecuteReader())
                {
                    result = Data.ConvertDataReaderToDataTable(reader);
                }
                authorized = (bool)authorizedParameter.Value;
            }
            return result;
        }

        /// <summary>
        /// Same flow as SummarizeEmployeesByProjectAsTable, but filtered to one project instead of
        /// a batch; projectID.Value is sent as the id.
        /// </summary>
        public static DataTable SummarizeEmployeesForProjectAsTable(SqlConnection openConnection, NullableInt projectID, DateTime start,
            DateTime stop, out bool authorized)
        {
            SqlCommand command = Data.CreateSqlCommand("dbo.spEmployeeExpenseSummarizeForProject", openConnection);

            SqlParameterCollection parameters = command.Parameters;
            parameters.Add("@project_id", SqlDbType.Int).Value = projectID.Value;
            parameters.Add("@start", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(start);
            parameters.Add("@stop", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(stop);

            SqlParameter authorizedParameter = parameters.Add("@authorized", SqlDbType.Bit);
            authorizedParameter.Direction = ParameterDirection.Output;

            DataTable result;
            if (Company.GetServerVersion(openConnection) < 154)
            {
                authorized = false;
                result = new DataTable();
            }
            else
            {
                using (IDataReader reader = command.ExecuteReader())
                {
                    result = Data.ConvertDataReaderToDataTable(reader);
                }
                authorized = (bool)authorizedParameter.Value;
            }
            return result;
        }

        /// <summary>
        /// Same flow grouped by check for a batch and a start and stop range, with threshold 154.
        /// </summary>
        public static DataTable SummarizeEmployeesByCheckAsTable(SqlConnection openConnection, int batchID, DateTime start,
            DateTime stop, out bool authorized)
        {
            SqlCommand command = Data.CreateSqlCommand("dbo.spEmployeeExpenseSummarizeByCheck2", openConnection);

            SqlParameterCollection parameters = command.Parameters;
            parameters.Add("@batch_id", SqlDbType.Int).Value = batchID;
            parameters.Add("@start", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(start);
            parameters.Add("@stop", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(stop);

            SqlParameter authorizedParameter = parameters.Add("@authorized", SqlDbType.Bit);
            authorizedParameter.Direction = ParameterDirection.Output;

            DataTable result;
            if (Company.GetServerVersion(openConnection) < 154)
            {
                authorized = false;
                result = new DataTable();
            }
            else
            {
                using (IDataReader reader = command.ExecuteReader())
                {
                    result = Data.ConvertDataReaderToDataTable(reader);
                }
                authorized = (bool)authorizedParameter.Value;
            }
            return result;
        }

        /// <summary>
        /// Same flow with threshold 162 and no date range; only the batch id is sent.
        /// </summary>
        public static DataTable SummarizeApprovedUnreimbursed(SqlConnection openConnection, int batchID, out bool authorized)
        {
            SqlCommand command = Data.CreateSqlCommand("dbo.spEmployeeExpenseSummarizeApprovedUnreimbursed", openConnection);

            SqlParameterCollection parameters = command.Parameters;
            parameters.Add("@batch_id", SqlDbType.Int).Value = batchID;

            SqlParameter authorizedParameter = parameters.Add("@authorized", SqlDbType.Bit);
            authorizedParameter.Direction = ParameterDirection.Output;

            DataTable result;
            if (Company.GetServerVersion(openConnection) < 162)
            {
                authorized = false;
                result = new DataTable();
            }
            else
            {
                using (IDataReader reader = command.ExecuteReader())
                {
                    result = Data.ConvertDataReaderToDataTable(reader);
                }
                authorized = (bool)authorizedParameter.Value;
            }
            return result;
        }

        /// <summary>
        /// Threshold 162; sends the batch id and a stop day only, with no start date.
        /// </summary>
        public static DataTable SummarizeAllUnreimbursed(SqlConnection openConnection, int batchID, DateTime stop, out bool authorized)
        {
            SqlCommand command = Data.CreateSqlCommand("dbo.spEmployeeExpenseSummarizeAllUnreimbursed", openConnection);

            SqlParameterCollection parameters = command.Parameters;
            parameters.Add("@batch_id", SqlDbType.Int).Value = batchID;
            parameters.Add("@stop_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(stop);

            SqlParameter authorizedParameter = parameters.Add("@authorized", SqlDbType.Bit);
            authorizedParameter.Direction = ParameterDirection.Output;

            DataTable result;
            if (Company.GetServerVersion(openConnection) < 162)
            {
                authorized = false;
                result = new DataTable();
            }
            else
            {
                using (IDataReader reader = command.ExecuteReader())
                {
                    result = Data.ConvertDataReaderToDataTable(reader);
                }
                authorized = (bool)authorizedParameter.Value;
            }
            return result;
        }

        /// <summary>
        /// Same flow grouped by status for a batch and a start and stop range, with threshold 154.
        /// </summary>
        public static DataTable SummarizeEmployeesByStatusAsTable(SqlConnection openConnection, int batchID, DateTime start,
            DateTime stop, out bool authorized)
        {
            SqlCommand command = Data.CreateSqlCommand("dbo.spEmployeeExpenseSummarizeByStatus2", openConnection);

            SqlParameterCollection parameters = command.Parameters;
            parameters.Add("@batch_id", SqlDbType.Int).Value = batchID;
            parameters.Add("@start", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(start);
            parameters.Add("@stop", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(stop);

            SqlParameter authorizedParameter = parameters.Add("@authorized", SqlDbType.Bit);
            authorizedParameter.Direction = ParameterDirection.Output;

            DataTable result;
            if (Company.GetServerVersion(openConnection) < 154)
            {
                authorized = false;
                result = new DataTable();
            }
            else
            {
                using (IDataReader reader = command.ExecuteReader())
                {
                    result = Data.ConvertDataReaderToDataTable(reader);
                }
                authorized = (bool)authorizedParameter.Value;
            }
            return result;
        }

        /// <summary>
        /// Per-employee counterpart of the by-check summary, selecting by employee id instead of
        /// batch id; threshold 154.
        /// </summary>
        public static DataTable SummarizeByCheckAsTable(SqlConnection openConnection, int employeeID, DateTime start,
            DateTime stop, out bool authorized)
        {

            SqlCommand command = Data.CreateSqlCommand("spEmployeeExpenseSummarizeByCheck", openConnection);

            SqlParameterCollection parameters = command.Parameters;
            parameters.Add("@employee_id", SqlDbType.Int).Value = employeeID;
            parameters.Add("@start", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(start);
            parameters.Add("@stop", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(stop);

            SqlParameter authorizedParameter = parameters.Add("@authorized", SqlDbType.Bit);
            authorizedParameter.Direction = ParameterDirection.Output;

            DataTable result;
            if (Company.GetServerVersion(openConnection) < 154)
            {
                authorized = false;
                result = new DataTable();
            }
            else
            {
                using (IDataReader reader = command.ExecuteReader())
                {
                    result = Data.ConvertDataReaderToDataTable(reader);
                }
                authorized = (bool)authorizedParameter.Value;
            }
            return result;
        }

        /// <summary>
        /// Per-employee summary by project as of one day. After loading, three month columns are
        /// given captions built from asOf.
        /// </summary>
        public static DataTable SummarizeByProjectAsTable(SqlConnection openConnection, int employeeID, DateTime asOf,
            out bool authorized)
        {

            SqlCommand command = Data.CreateSqlCommand("spEmployeeExpenseSummarizeByProject", openConnection);

            SqlParameterCollection parameters = command.Parameters;
            parameters.Add("@employee_id", SqlDbType.Int).Value = employeeID;
            parameters.Add("@asof", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(asOf);

            SqlParameter authorizedParameter = parameters.Add("@authorized", SqlDbType.Bit);
            authorizedParameter.Direction = ParameterDirection.Output;

            DataTable table;
            if (Company.GetServerVersion(openConnection) < 154)
            {
                authorized = false;
                table = new DataTable();
            }
            else
            {
                using (IDataReader reader = command.ExecuteReader())
                {
                    table = Data.ConvertDataReaderToDataTable(reader);
                }
                // Captions label M_0, M_1 and M_2 with the abbreviated month names, in the current
                // culture, of asOf and the two months before it. For example, an asOf in January
                // gives Jan($), Dec($) and Nov($) in English, because AddMonths crosses the year
                // boundary. The result must contain all three columns, or the indexer returns null
                // and setting Caption throws.
                table.Columns["M_0"].Caption = asOf.ToString("MMM") + "($)";
                table.Columns["M_1"].Caption = asOf.AddMonths(-1).ToString("MMM") + "($)";
                table.Columns["M_2"].Caption = asOf.AddMonths(-2).ToString("MMM") + "($)";
                authorized = (bool)authorizedParameter.Value;
            }
            return table;
        }

        /// <summary>
        /// Clearing reuses the update procedure, passing a null attachment and empty name and type
        /// strings.
        /// </summary>
        public static void DeleteAttachment(SqlConnection openConnection, int expenseID)
        {
            UpdateAttachment(openConnection, expenseID, null, "", "");
        }

        /// <summary>
        /// A null byte array is sent as DBNull.Value because a parameter whose Value is null is not
        /// passed as a database null. Name and type are limited to 50 characters.
        /// </summary>
        public static void UpdateAttachment(SqlConnection openConnection, int expenseID, byte[] attachment, string name,
            string mimeType)
        {
            SqlCommand command = Data.CreateSqlCommand("spEmployeeExpenseAttachmentUpdate", openConnection);

            SqlParameterCollection parameters = command.Parameters;
            parameters.Add("@expense_id", SqlDbType.Int).Value = expenseID;
            if (attachment == null)
                parameters.Add("@attachment", SqlDbType.Image).Value = System.DBNull.Value;
            else
                parameters.Add("@attachment", SqlDbType.Image).Value = attachment;
            parameters.Add("@name", SqlDbType.NVarChar, 50).Value = name;
            parameters.Add("@type", SqlDbType.NVarChar, 50).Value = mimeType;
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Always returns an Attachment object, never null, even when no row comes back. Ordinals
        /// are resolved before reading, so all three columns must be present in the result set.
        /// </summary>
        public static Attachment SelectAttachment(SqlConnection openConnection, int expenseID)
        {
            SqlCommand command = Data.CreateSqlCommand("spEmployeeExpenseAttachmentSelect", openConnection);
            SqlParameterCollection parameters = command.Parameters;
            parameters.Add("@expense_id", SqlDbType.Int).Value = expenseID;
            Attachment result = new Attachment();
            int _Attachment = -1, _AttachmentNameOrdinal = -1, _AttachmentMIMETypeOrdinal = -1;
            using (IDataReader reader = command.ExecuteReader())
            {
                _Attachment = reader.GetOrdinal("Attachment");
                _AttachmentNameOrdinal = reader.GetOrdinal("Attachment Name");
                _AttachmentMIMETypeOrdinal = reader.GetOrdinal("Attachment MIME Type");

                if (reader.Read())
                {
                    // GetValue yields DBNull for a null column, and the as cast turns that into
                    // null. A missing image therefore leaves Empty, Name and MIMEType at their
                    // defaults, and name and type are read only when image bytes exist.
                    result.Image = reader.GetValue(_Attachment) as byte[];
                    if (result.Image != null)
                    {
                        result.Empty = false;
                        result.Name = reader.GetString(_AttachmentNameOrdinal);
                        result.MIMEType = reader.GetString(_AttachmentMIMETypeOrdinal);
                    }
                } 
            }
            return result;
        }

        /// <summary>
        /// Per-employee summary by status as of one day, with threshold 154, following the same
        /// flow as the other table summaries.
        /// </summary>
        public static DataTable SummarizeByStatusAsTable(SqlConnection openConnection, int employeeID, DateTime asOf,
            out bool authorized)
        {

            SqlCommand command = Data.CreateSqlCommand("spEmployeeExpenseSummarize4", openConnection);

            SqlParameterCollection parameters = command.Parameters;
            parameters.Add("@employee_id", SqlDbType.Int).Value = employeeID;
            parameters.Add("@asof", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(asOf);

            SqlParameter authorizedParameter = parameters.Add("@authorized", SqlDbType.Bit);
            authorizedParameter.Direction = ParameterDirection.Output;

            DataTable table;
            if (Company.GetServerVersion(openConnection) < 154)
            {
                authorized = false;
                table = new DataTable();
            }
            else
            {
                using (IDataReader reader = command.ExecuteReader())
                {
                    table = Data.ConvertDataReaderToDataTable(reader);
                }
                authorized = (bool)authorizedParameter.Value;
            }
            return table;
        }
    }
}
