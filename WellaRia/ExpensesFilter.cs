/*
 * Defines expense records and the filter used to list them. ExpenseFilter turns its criteria into
 * parameters for spEmployeeExpenseList, runs it, and returns either ExpenseSelect objects or rows
 * in a DataTable, along with the procedure's @authorized output. Expense carries one expense's
 * values and fills insert and update parameters. Its Insert and Update overloads hand the command
 * to Expenses.OurInsert and Expenses.OurUpdate. ExpenseX and ExpenseSelect add the item key and
 * the extra listed columns. Some parameters are sent only from certain server versions on, read
 * through the same connection or transaction.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
    /// <summary>
    /// Plain holder; Empty starts true with no name, type or image bytes.
    /// </summary>
    public class Attachment
    {
        public bool Empty = true;
        public string Name = "";
        public string MIMEType = "";
        public byte[] Image = null;
    }

    public class ExpenseLiteSummary
    {
        public string Month;
        public decimal Pending;
        public decimal ApprovedUnreimbursed;
        public decimal Reimbursed;
        public decimal Approved;
    }

    /// <summary>
    /// Defaults span the widest values each field allows: minimum to maximum dates, Null tri-states
    /// and ids, and every status mask bit below the sign bit.
    /// </summary>
    public class ExpenseFilter
    {
        public FilterCriteriaEmployees Employees = FilterCriteriaEmployees.All;
        public DateTime DateMin = DateTime.MinValue;
        public DateTime DateMax = DateTime.MaxValue;
        public TriState Credit = TriState.Null;
        public TriState Reimbursed = TriState.Null;
        public DateTime ReimbursedMin = DateTime.MinValue;
        public DateTime ReimbursedMax = DateTime.MaxValue;
        public NullableInt AccountID = NullableInt.Null;
        public EmployeeTimeStatusEnum StatusMask = (EmployeeTimeStatusEnum)int.MaxValue;
        public NullableInt ProjectID = NullableInt.Null;
        public bool ProjectIDIsNull = false;
        public TriState Reimbursable = TriState.Null;
        public bool Extended = true;

        private void FillParameters(SqlConnection openConnection, int version, SqlParameterCollection parameters)
        {
            parameters.Add("@project_id", SqlDbType.Int).Value = this.ProjectID.Value;
			parameters.Add("@project_null", SqlDbType.Bit).Value = this.ProjectIDIsNull;
            parameters.Add("@batch_id", SqlDbType.Int).Value = Employees.Batch(openConnection);
            parameters.Add("@day_min", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(DateMin);
            parameters.Add("@day_max", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(DateMax);
            parameters.Add("@credit", SqlDbType.Bit).Value = Credit.Value;
            parameters.Add("@reimbursed", SqlDbType.Bit).Value = Reimbursed.Value;
            parameters.Add("@reimbursed_min", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(ReimbursedMin);
            parameters.Add("@reimbursed_max", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(ReimbursedMax);
            parameters.Add("@account_id", SqlDbType.Int).Value = this.AccountID.Value;
            parameters.Add("@status_mask", SqlDbType.Int).Value = (int)StatusMask;
			parameters.Add("@reimbursable", SqlDbType.Bit).Value = Reimbursable.Value;

            // @extended is added only from version 153 on, since SQL Server rejects a parameter
            // the procedure does not declare.
            if (version >= 153)
            {
                parameters.Add("@extended", SqlDbType.Bit).Value = Extended;
            }
        }

        public ExpenseSelect[] List(SqlConnection openConnection, out bool authorized)
        {
            SqlParameter authorizedParm;
            SqlCommand command = this.MyCreateListCommand(openConnection, out authorizedParm);
            ArrayList items = new ArrayList();

            // The ordinals receive the version and Extended, so the columns they look up match the
            // parameters sent.
            int version = Company.GetServerVersion(openConnection);

            using (IDataReader reader = command.ExecuteReader())
            {
                ExpenseSelectOrdinals ordinals = new ExpenseSelectOrdinals(this.Extended, version, reader);
                while (reader.Read())
                {
                    ExpenseSelect item = new ExpenseSelect();
                    ordinals.FillObjectFromReader(item, reader);
                    items.Add(item);
                }
            }

            // Read only after the reader is disposed, because SqlClient fills output parameters
            // once the reader closes. The bool cast throws if the procedure leaves the value null.
            authorized = (bool)authorizedParm.Value;

            return (ExpenseSelect[])items.ToArray(typeof(ExpenseSelect));
        }

        /// <summary>
        /// With a null table, a new one is built from the reader's schema; otherwise rows are
        /// appended to the caller's table. The same table is returned either way.
        /// </summary>
        public DataTable ListAsTable(SqlConnection openConnection, DataTable table, out bool authorized)
        {
            SqlParameter authorizedParm;
            SqlCommand command = this.MyCreateListCommand(openConnection, out authorizedParm);

            using (IDataReader reader = command.ExecuteReader())
            {
                if (table == null)
                {
                    table = Data.TransposeSchemaTable(reader);
                }
                Data.ForceDataReaderIntoDataTable(reader, table);
            }

            authorized = (bool)authorizedParm.Value;

            return table;
        }

        /// <summary>
        /// Shared by both list methods. It reads the server version itself to choose the
        /// parameters, and returns the output parameter so the caller can read it after the reader
        /// closes.
        /// </summary>
        private SqlCommand MyCreateListCommand(SqlConnection openConnection, out SqlParameter authorizedParm)
        {
            SqlCommand command = Data.CreateSqlCommand("spEmployeeExpenseList", openConnection);
            SqlParameterCollection parameters = command.Parameters;

            FillParameters(openConnection, Company.GetServerVersion(openConnection), parameters);

            authorizedParm = parameters.Add("@authorized", SqlDbType.Bit);
            authorizedParm.Direction = ParameterDirection.Output;

            return command;
        }
    }

    /// <summary>
    /// Defaults: status Pending, with ProjectID and Reimbursed Null, so a new expense has no
    /// project and no reimbursement day.
    /// </summary>
    public class ExpensePartial
    {
        public DateTime Date;
        public decimal Amount;
        public int AccountID;
        public NullableInt ProjectID = NullableInt.Null;
        public NullableDate Reimbursed = NullableDate.Null;
        public string EmployeeComment = "";
        public string ManagerComment = "";
        public EmployeeTimeStatusEnum StatusID = EmployeeTimeStatusEnum.Pending;
        public string ReimbursedCheck = "";
        public decimal Miles = 0;
    }

    public class Expense : ExpensePartial
    {
        public int EmployeeID;

        /// <summary>
        /// Internal, so other classes in the assembly can call it. The date goes as a day count,
        /// and Reimbursed goes through ToDaysPast1900.
        /// </summary>
        internal void FillParameters(int version, SqlParameterCollection parameters)
        {
            parameters.Add("@project_id", SqlDbType.Int).Value = this.ProjectID.Value;
            parameters.Add("@employee_id", SqlDbType.Int).Value = this.EmployeeID;
            parameters.Add("@day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(Date);
            parameters.Add("@amount", SqlDbType.Money).Value = Amount;
            parameters.Add("@reimbursed", SqlDbType.Int).Value = Reimbursed.ToDaysPast1900();
            parameters.Add("@employee_comment", SqlDbType.VarChar, 400).Value = this.EmployeeComment;
            parameters.Add("@manager_comment", SqlDbType.VarChar, 400).Value = this.ManagerComment;
            parameters.Add("@status_id", SqlDbType.Int).Value = (int)StatusID;
            parameters.Add("@account_id", SqlDbType.Int).Value = this.AccountID;

            // Check number and miles are sent only from version 154 on.
            if (version >= 154)
            {
                parameters.Add("@reimbursed_check", SqlDbType.VarChar, 50).Value = this.ReimbursedCheck;
                // Precision 9 and scale 2 allow values up to 9,999,999.99.
                SqlParameter param = parameters.Add("@miles", SqlDbType.Decimal, 5);
                param.Scale = 2;
                param.Precision = 9;
                param.Value = this.Miles;
            }
        }

        /// <summary>
        /// tempAttachmentID is passed unchanged to Expenses.OurInsert, whose int result is
        /// returned.
        /// </summary>
        public int Insert(SqlConnection openConnection, NullableInt tempAttachmentID)
        {
            SqlCommand command = Data.CreateSqlCommand("spEmployeeExpenseInsert", openConnection);
            return Expenses.OurInsert(Company.GetServerVersion(openConnection), command, this, tempAttachmentID);
        }

        public int Insert(SqlTransaction transaction, NullableInt tempAttachmentID)
        {
            SqlCommand command = Data.CreateSqlCommand("spEmployeeExpenseInsert", transaction);
            return Expenses.OurInsert(Company.GetServerVersion(transaction), command, this, tempAttachmentID);
        }

        /// <summary>
        /// itemID names the row to update; ExpenseX supplies its own ItemID instead.
        /// </summary>
        public void Update(SqlConnection openConnection, int itemID)
        {
            SqlCommand command = Data.CreateSqlCommand("spEmployeeExpenseUpdate", openConnection);
            Expenses.OurUpdate(Company.GetServerVersion(openConnection), command, this, itemID);
        }

        public void Update(SqlTransaction transaction, int itemID)
        {
            SqlCommand command = Data.CreateSqlCommand("spEmployeeExpenseUpdate", transaction);
            Expenses.OurUpdate(Company.GetServerVersion(transaction), command, this, itemID);
        }
    }

    public class ExpenseX : Expense
    {
        public int ItemID;

        /// <summary>
        /// Both overloads update using this object's ItemID.
        /// </summary>
        public void Update(SqlConnection openConnection)
        {
            SqlCommand command = Data.CreateSqlCommand("spEmployeeExpenseUpdate", openConnection);
            Expenses.OurUpdate(Company.GetServerVersion(openConnection), command, this, ItemID);
        }

        public void Update(SqlTransaction transaction)
        {
            SqlCommand command = Data.CreateSqlCommand("spEmployeeExpenseUpdate", transaction);
            Expenses.OurUpdate(Company.GetServerVersion(transaction), command, this, ItemID);
        }
    }

    /// <summary>
    /// The row type produced by ExpenseFilter.List. The -1 sums and all-bits permission masks are
    /// only its starting values before a reader row is copied in.
    /// </summary>
    public class ExpenseSelect : ExpenseX
    {
        public bool HasAttachment;
        public string Project;
        public string Employee;
        public string AttachmentName = "";
        public decimal Sum = -1;
        public decimal Unreimbursed = -1;
        public ReadWriteCreateDeleteEnum Permissions = (ReadWriteCreateDeleteEnum)int.MaxValue;
        public WriteCreateDeleteEnum PermissionsApproved = (WriteCreateDeleteEnum)int.MaxValue;
        public ReadWriteCreateDeleteEnum PendingPermissions = (ReadWriteCreateDeleteEnum)int.MaxValue;
    }
}
