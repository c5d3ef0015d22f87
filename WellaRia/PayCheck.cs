using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	/// <summary>
	/// This object should contain all the data that a PayCheck entry needs to make an Insert or an Update.
	/// </summary>
	public class PayCheck
	{
		/// <summary>
		/// This is one ledger line: an account with a credit amount and a debit amount.
		/// </summary>
		public int AccountID;
		public decimal Credit;
		public decimal Debit;
		public string Description;

		/// <summary>
		/// Shared by Update and by the transaction Insert, so both stored procedures get the same
		/// four parameters.
		/// </summary>
		internal void FillParameters(SqlParameterCollection parameters)
		{
			parameters.Add("@account_id", SqlDbType.VarChar, 50).Value = AccountID;
			parameters.Add("@credit", SqlDbType.Money).Value = Credit;
			parameters.Add("@debit", SqlDbType.Money).Value = Debit;
			parameters.Add("@description", SqlDbType.VarChar, 50).Value = Description;
		}

		public int Insert(SqlConnection openConnection, int transactionID) 
		{
			return PayChecks.Insert(openConnection, this, transactionID);
		}
		public int Insert(SqlTransaction transaction, int transactionID) 
		{
			return PayChecks.Insert(transaction, this, transactionID);
		}
		public void Update(SqlConnection openConnection, int itemID) 
		{
			PayChecks.Update(openConnection, this, itemID);
		}
		public void Update(SqlTransaction transaction, int itemID) 
		{
			PayChecks.Update(transaction, this, itemID);
		}
	}

	/// <summary>
	/// Carries its own itemID, so it can be updated without passing the key separately.
	/// </summary>
	public class PayCheckX : PayCheck
	{
		public int itemID;

		public void Update(SqlConnection openConnection) 
		{
			PayChecks.Update(openConnection, this);
		}
		public void Update(SqlTransaction transaction) 
		{
			PayChecks.Update(transaction, this);
		}

	}

	/// <summary>
	/// This is the shape returned by Select and List. It adds the transaction that owns the line.
	/// </summary>
	public class PayCheckSelect : PayCheckX
	{
		public int TransactionID;
	}

	public class PayChecks
	{
		/// <summary>
		/// Each ordinals class adds one column and calls its base first. The derived
		/// FillObjectFromReader hides the base method rather than overriding it, so which fields
		/// get filled depends on the declared type of the ordinals variable.
		/// </summary>
		public class PayCheckOrdinals 
		{
			public PayCheckOrdinals(IDataReader reader) 
			{
				m_iAccountIDOrdinal = reader.GetOrdinal("AccountID");
				m_iCreditOrdinal = reader.GetOrdinal("Credit");
				m_iDebitOrdinal = reader.GetOrdinal("Debit");
				m_iDescriptionOrdinal = reader.GetOrdinal("Description");
			}

			public void FillObjectFromReader(PayCheck item, IDataReader reader) 
			{
				item.AccountID = reader.GetInt32(m_iAccountIDOrdinal);
				item.Credit = reader.GetDecimal(m_iCreditOrdinal);
				item.Debit = reader.GetDecimal(m_iDebitOrdinal);
				item.Description = reader.GetString(m_iDescriptionOrdinal);
			}

			private int m_iAccountIDOrdinal;
			private int m_iCreditOrdinal;
			private int m_iDebitOrdinal;
			private int m_iDescriptionOrdinal;

		}

		public class PayCheckXOrdinals : PayCheckOrdinals
		{

			public PayCheckXOrdinals(IDataReader reader) : base(reader) 
			{
				m_iItemIDOrdinal = reader.GetOrdinal("ItemID");
			}

			public void FillObjectFromReader(PayCheckX item, IDataReader reader) 
			{
				// The four shared fields are filled before the key, which is why the base call
				// must stay first.
				base.FillObjectFromReader(item, reader);
				item.itemID = reader.GetInt32(m_iItemIDOrdinal);
			}

			private int m_iItemIDOrdinal;

		}

		public class PayCheckSelectOrdinals : PayCheckXOrdinals
		{

			public PayCheckSelectOrdinals(IDataReader reader) : base(reader) 
			{
				m_iTransactionIDOrdinal = reader.GetOrdinal("TransactionID");
			}

			public void FillObjectFromReader(PayCheckSelect item, IDataReader reader) 
			{
				base.FillObjectFromReader(item, reader);
				item.TransactionID = reader.GetInt32(m_iTransactionIDOrdinal);
			}

			private int m_iTransactionIDOrdinal;

		}

		/// <summary>
		/// This overload of Update is useful when you need to make multiple updates to the same item ID, because it is not necessary 
		/// to create a new UserPayCheckItem just to update the itemID.
		/// </summary>
		/// <param name="openConnection"></param>
		/// <param name="item"></param>
		public static void Update(SqlConnection openConnection, PayCheckX item) 
		{
			Update(openConnection, (PayCheck)item, item.itemID);
		}

		/// <summary>
		/// This overload allows us to update a specific Item 
		/// </summary>
		/// <param name="openConnection"></param>
		/// <param name="item"></param>
		/// <param name="itemID"></param>
		public static void Update(SqlConnection openConnection, PayCheck item, int itemID) 
		{
			SqlCommand updateCommand = Data.CreateSqlCommand("spPayCheckUpdate", openConnection);
			Update(updateCommand, item, itemID);
		}

		/// <summary>
		/// This overload of Update is useful when you need to make multiple updates to the same item ID, because it is not necessary 
		/// to create a new UserPayCheckItem just to update the itemID.
		/// </summary>
		/// <param name="transaction"></param>
		/// <param name="item"></param>
		public static void Update(SqlTransaction transaction, PayCheckX item) 
		{
			Update(transaction, (PayCheck)item, item.itemID);
		}

		/// <summary>
		/// This overload allows us to update a specific Item 
		/// </summary>
		/// <param name="transaction"></param>
		/// <param name="item"></param>
		/// <param name="itemID"></param>
		public static void Update(SqlTransaction transaction, PayCheck item, int itemID) 
		{
			SqlCommand updateCommand = Data.CreateSqlCommand("spPayCheckUpdate", transaction);
			Update(updateCommand, item, itemID);
		}

		private static void Update(SqlCommand command, PayCheck item, int itemID) 
		{
			SqlParameterCollection parameters = command.Parameters;
			item.FillParameters(parameters);
			// Parameters are matched by name, so @item_id can follow the fields in any order.
			parameters.Add("@item_id", itemID).Value = itemID;
			command.ExecuteNonQuery();
		}

		/// <summary>
		/// This overload creates the debit and credit entries from an employee's pay check.  
		/// </summary>
		/// <param name="openConnection"></param>
		/// <param name="batchID"></param>
		/// <param name="employeeID"></param>
		/// <param name="grossPay"></param>
		/// <param name="accountID"></param>
		/// <param name="cashAccountID"></param>
		public static void Insert(SqlConnection openConnection, int batchID, int employeeID, decimal grossPay, int accountID, int cashAccountID) 
		{
			SqlCommand insertCommand = Data.CreateSqlCommand("spEmployeePayCheckInsert", openConnection);
			Insert(insertCommand, batchID, employeeID, grossPay, accountID, cashAccountID);
		}

		/// <summary>
		/// This adds a whole paycheck for an employee in a batch. Gross pay is sent as Money, along
		/// with the pay account and the cash account. Nothing is returned, so callers do not get
		/// the IDs of the created entries.
		/// </summary>
		private static void Insert(SqlCommand command, int batchID, int employeeID, decimal grossPay, int accountID, int cashAccountID) 
		{
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@batch_id", SqlDbType.Int).Value = batchID;
			parameters.Add("@employee_id", SqlDbType.Int).Value = employeeID;
			parameters.Add("@gross_pay", SqlDbType.Money).Value = grossPay;
			parameters.Add("@account_id", SqlDbType.Int).Value = accountID;
			parameters.Add("@cash_account_id", SqlDbType.Int).Value = cashAccountID;
			command.ExecuteNonQuery();
		}

		/// <summary>
		/// This overload inserts debit and credit entries from an employee's pay check into a transaction.
		/// </summary>
		/// <param name="openConnection"></param>
		/// <param name="item"></param>
		/// <param name="transactionID"></param>
		public static int Insert(SqlConnection openConnection, PayCheck item, int transactionID) 
		{
			SqlCommand insertCommand = Data.CreateSqlCommand("spEmployeePayCheckTransactionInsert", openConnection);
			return Insert(insertCommand, item, transactionID);
		}
		public static int Insert(SqlTransaction transaction, PayCheck item, int transactionID) 
		{
			SqlCommand insertCommand = Data.CreateSqlCommand("spEmployeePayCheckTransactionInsert", transaction);
			return Insert(insertCommand, item, transactionID);
		}

		private static int Insert(SqlCommand command, PayCheck item, int transactionID) 
		{
			SqlParameterCollection parameters = command.Parameters;
			item.FillParameters(parameters);
			parameters.Add("@transaction_id", SqlDbType.Int).Value = transactionID;
			SqlParameter itemIDParameter = parameters.Add("@item_id", SqlDbType.Int);
			itemIDParameter.Direction = ParameterDirection.Output;

			command.ExecuteNonQuery();
			return (int)itemIDParameter.Value;
		}

		public static void Delete(SqlConnection openConnection, int itemID) 
		{
			Data.ExecuteCommand(openConnection, "spPayCheckDelete", "@item_id", itemID);
		}
		
		public static void Delete(SqlTransaction transaction, int itemID) 
		{
			Data.ExecuteCommand(transaction, "spPayCheckDelete", "@item_id", itemID);
		}

		public static PayCheckSelect Select(SqlConnection openConnection, int itemID) 
		{
			using (IDataReader reader = Data.ExecuteCommandReturnReader(
				openConnection, "spPayCheckSelect", "@item_id", itemID)) 
			{
				// Ordinals are resolved before Read here, so a missing column throws even when no
				// row matches. Otherwise a missing row returns null.
				PayCheckSelectOrdinals ordinals=new PayCheckSelectOrdinals(reader);
				if (reader.Read()) 
				{
					PayCheckSelect item = new PayCheckSelect();
					ordinals.FillObjectFromReader(item, reader);
					return item;
				}
				else 
				{
					return null;
				}
			}
		}
		/// <summary>
		/// The caller owns the returned reader and must dispose it. Until then the connection stays
		/// busy with it.
		/// </summary>
		public static IDataReader ListAsDataReader(SqlConnection openConnection, int transactionID) 
		{
			return MyListAsDataReader(openConnection, transactionID);
		}

		private static IDataReader MyListAsDataReader(SqlConnection openConnection, int transactionID) 
		{
			return Data.ExecuteCommandReturnReader(openConnection, "spEmployeePayCheckList", "@transaction_id", transactionID);
		}


		public static PayCheckSelect[] List(SqlConnection openConnection, int transactionID) 
		{
			return MyList(openConnection, transactionID);
		}

		/// <summary>
		/// Reads every line of the transaction into an array. No matching rows gives an empty
		/// array.
		/// </summary>
		public static PayCheckSelect[] MyList(SqlConnection openConnection, int transactionID) 
		{
			System.Collections.ArrayList list = new System.Collections.ArrayList();
			using (IDataReader reader = ListAsDataReader(openConnection, transactionID)) 
			{
				PayCheckSelectOrdinals ordinals=new PayCheckSelectOrdinals(reader);
				while (reader.Read()) 
				{
					PayCheckSelect item = new PayCheckSelect();
					ordinals.FillObjectFromReader(item, reader);
					list.Add(item);
				}
			}
			return (PayCheckSelect[])list.ToArray(typeof(PayCheckSelect));
		}
	}
}
