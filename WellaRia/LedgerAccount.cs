/*
 * Ledger account records whose instance methods forward to the static LedgerAccounts methods,
 * passing the object itself. LedgerAccount holds the editable fields and writes them out as SQL
 * parameters through FillParameters. LedgerAccountX adds AccountID so its Update needs no separate
 * ID, and LedgerAccountSelect adds the type and list text.
 */
namespace WellaRia
{
    using System.Data;
    using System.Data.SqlClient;
    using WelleFen;

    public class LedgerAccount
    {
		public int Number;
		public NullableInt ParentAccountID;
		public string Account;
		public bool BankAccount;

        /// <summary>
        /// Adds four typed parameters, with ParentAccountID contributing its Value; being internal,
        /// it can be called only from code in this assembly.
        /// </summary>
        internal void FillParameters(SqlParameterCollection parameters)
        {
			parameters.Add("@parent_account_id", SqlDbType.Int).Value =
				ParentAccountID.Value;
            parameters.Add("@account", SqlDbType.VarChar, 50).Value = Account;
			parameters.Add("@number", SqlDbType.Int).Value = Number;
			parameters.Add("@bank_account", SqlDbType.Bit).Value = BankAccount;
        }

		public int Insert(SqlConnection openConnection, LedgerAccountTypeEnum type)
        {
            return LedgerAccounts.Insert(openConnection, this, type);
        }

		public int Insert(SqlTransaction transaction, LedgerAccountTypeEnum type)
        {
            return LedgerAccounts.Insert(transaction, this, type);
        }

        public void Update(SqlConnection openConnection, int accountID)
        {
            LedgerAccounts.Update(openConnection, this, accountID);
        }

        public void Update(SqlTransaction transaction, int accountID)
        {
            LedgerAccounts.Update(transaction, this, accountID);
        }
    }

    public class LedgerAccountX : LedgerAccount
    {
		public int AccountID;

        public void Update(SqlConnection openConnection)
        {
            LedgerAccounts.Update(openConnection, this);
        }

        public void Update(SqlTransaction transaction)
        {
            LedgerAccounts.Update(transaction, this);
        }
    }

    public class LedgerAccountSelect : LedgerAccountX
    {
        public LedgerAccountTypeEnum Type;
		public string ListAs;
    }
}
