/*
 * Reads and writes expense accounts through stored procedures. ExpenseAccount carries the account
 * name, note and flag bits. Its connection and transaction overloads of Insert and Update both
 * funnel into private helpers that share FillParameters. ExpenseAccountX adds the database key for
 * list binding and updates by that key, while the static ExpenseAccounts class deletes, selects
 * and lists, turning reader rows into objects through a private ordinals class.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Collections;
using WelleFen;

namespace WellaRia
{
    public class ExpenseAccount
    {
        /// <summary>
        /// Empty-string defaults mean a new account sends empty text, not null, for both string
        /// parameters.
        /// </summary>
        public string Account = "";
        public string Note = "";
        public ExpenseAccountFlagEnum Flags = ExpenseAccountFlagEnum.None;

        /// <summary>
        /// Each of these read-only properties tests one flag bit, so changing them means editing
        /// Flags.
        /// </summary>
        public bool Reimbursable
        {
            get { return ((Flags & ExpenseAccountFlagEnum.Reimbursable) != 0); }
        }

        public bool Accumulated
        {
            get { return ((Flags & ExpenseAccountFlagEnum.Accumulated) != 0); }
        }

        public bool ProjectTracking
        {
            get { return ((Flags & ExpenseAccountFlagEnum.ProjectTracking) != 0); }
        }

        public bool RequiresApproval
        {
            get { return ((Flags & ExpenseAccountFlagEnum.RequiresApproval) != 0); }
        }

        public override string ToString()
        {
            return Account;
        }

        /// <summary>
        /// Protected and shared by insert and update; the account is sent as varchar(50) and the
        /// note as varchar(1000).
        /// </summary>
        protected void FillParameters(SqlParameterCollection parameters)
        {
            parameters.Add("@account", SqlDbType.VarChar, 50).Value = Account;
            parameters.Add("@note", SqlDbType.VarChar, 1000).Value = Note;
            parameters.Add("@flags", SqlDbType.Int).Value = (int)Flags;
        }

        public int Insert(SqlConnection openConnection)
        {
            SqlCommand insert = Data.CreateSqlCommand("spExpenseAccountInsert", openConnection);
            return this.MyInsert(insert);
        }

        public int Insert(SqlTransaction transaction)
        {
            SqlCommand insert = Data.CreateSqlCommand("spExpenseAccountInsert", transaction);
            return this.MyInsert(insert);
        }

        private int MyInsert(SqlCommand command)
        {
            SqlParameterCollection parameters = command.Parameters;

            FillParameters(parameters);
            SqlParameter parameter = parameters.Add("@account_id", SqlDbType.Int);
            parameter.Direction = ParameterDirection.Output;

            command.ExecuteNonQuery();

            return (int)parameter.Value;
        }

        public void Update(SqlConnection openConnection, int accountID)
        {
            SqlCommand update = Data.CreateSqlCommand("spExpenseAccountUpdate", openConnection);
            this.MyUpdate(update, accountID);
        }

        public void Update(SqlTransaction transaction, int accountID)
        {
            SqlCommand update = Data.CreateSqlCommand("spExpenseAccountUpdate", transaction);
            this.MyUpdate(update, accountID);
        }

        /// <summary>
        /// The key is added after the shared inputs and names the row to change.
        /// </summary>
        private void MyUpdate(SqlCommand command, int accountID)
        {
            SqlParameterCollection parameters = command.Parameters;

            FillParameters(parameters);
            parameters.Add("@account_id", SqlDbType.Int).Value = accountID;

            command.ExecuteNonQuery();
        }

    }

    public class ExpenseAccountX : ExpenseAccount, IListItem
    {
        public int AccountID;

        /// <summary>
        /// Both overloads pass this object's AccountID to the base Update overloads.
        /// </summary>
        public void Update(SqlConnection openConnection)
        { Update(openConnection, AccountID); }

        public void Update(SqlTransaction transaction)
        { Update(transaction, AccountID); }


        #region IListItem Members

        /// <summary>
        /// Key exposes AccountID; Text reads and writes Account, so editing the list text renames
        /// the account in memory only.
        /// </summary>
        int IListItem.Key
        {
            get { return AccountID; }
        }

        string IListItem.Text
        {
            get { return Account; }
            set { this.Account = value; }
        }
        #endregion
    }

    public class ExpenseAccounts
    {
        public static void Delete(SqlConnection openConnection, int accountID)
        {
            Data.ExecuteCommand(openConnection, "spExpenseAccountDelete", "@account_id", accountID);
        }

        /// <summary>
        /// The transaction overload lets the delete roll back together with other work in the same
        /// transaction.
        /// </summary>
        public static void Delete(SqlTransaction transaction, int accountID)
        {
            Data.ExecuteCommand(transaction, "spExpenseAccountDelete", "@account_id", accountID);
        }

        public static ExpenseAccountX Select(SqlConnection openConnection, int accountID)
        {
            // This reader is disposed here once MySelect returns, so it does not stay open on the
            // connection after the call.
            using (IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spExpenseAccountSelect", "@account_id", accountID))
            {
                return MySelect(reader);
            }
        }

        /// <summary>
        /// Column positions are looked up once per reader; GetOrdinal throws if a named column is
        /// missing.
        /// </summary>
        private class ExpenseAccountXOrdinals
        {
            private int m_iAccountOrdinal;
            private int m_iNoteOrdinal;
            private int m_iFlagsOrdinal;
            private int m_iAccountIDOrdinal;

            public ExpenseAccountXOrdinals(IDataReader reader)
            {
                m_iAccountOrdinal = reader.GetOrdinal("Account");
                m_iNoteOrdinal = reader.GetOrdinal("Note");
                m_iFlagsOrdinal = reader.GetOrdinal("Flags");
                m_iAccountIDOrdinal = reader.GetOrdinal("AccountID");
            }

            public void FillObjectFromReader(ExpenseAccountX account, IDataReader reader)
            {
                // GetString throws on DBNull, so Account and Note must come back non-null.
                account.Account = reader.GetString(m_iAccountOrdinal);
                account.Note = reader.GetString(m_iNoteOrdinal);
                account.Flags = (ExpenseAccountFlagEnum)reader.GetInt32(m_iFlagsOrdinal);
                account.AccountID = reader.GetInt32(m_iAccountIDOrdinal);
            }
        }

        /// <summary>
        /// Reads only the first row. The ordinals are built after a successful Read, so an empty
        /// result returns null without any column lookups.
        /// </summary>
        private static ExpenseAccountX MySelect(IDataReader reader)
        {
            if (reader.Read())
            {
                ExpenseAccountX result = new ExpenseAccountX();

                ExpenseAccountXOrdinals ordinals = new ExpenseAccountXOrdinals(reader);
                ordinals.FillObjectFromReader(result, reader);

                return result;
            }
            return null;
        }

        public static ExpenseAccountX[] List(SqlConnection openConnection)
        {
            ArrayList items = new ArrayList();
            // The reader is disposed before the array is built; rows keep the order the procedure
            // returns.
            using (IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spExpenseAccountList"))
            {
                ExpenseAccountXOrdinals ordinals = new ExpenseAccountXOrdinals(reader);
                while (reader.Read())
                {
                    ExpenseAccountX account = new ExpenseAccountX();
                    ordinals.FillObjectFromReader(account, reader);

                    items.Add(account);
                }
            }

            return (ExpenseAccountX[])items.ToArray(typeof(ExpenseAccountX));
        }
    }
}
