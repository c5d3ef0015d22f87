/*
 * Stores, reads and deletes employee levies, each an account ID, an amount and a taxable flag,
 * through the spEmployeeLevy stored procedures. EmployeeLevy and EmployeeLevyX forward their
 * Insert and Update calls to the static EmployeeLevys methods. Those methods build a command on a
 * connection or transaction and let the levy add its own parameters through FillParameters. Reads
 * go the other way: Select and List open a reader and fill EmployeeLevySelect objects through a
 * chain of ordinals classes, each adding the columns of one level of the class hierarchy. Each
 * object class extends the previous one with the fields a query returns: first ItemID, then the
 * employee details.
 */
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using System.Globalization;
using WelleFen;

namespace WellaRia
{
	public class EmployeeLevy
	{
		public int AccountID;
		public decimal Amount;
		public bool Taxable;

		internal void FillParameters(SqlParameterCollection parameters)
		{
			parameters.Add("@account_id", SqlDbType.Int).Value = AccountID;
			// The amount is sent as text in the invariant culture, so the decimal separator is
			// always a period: 1234.5m becomes "1234.5" even where the current culture writes
			// "1234,5".
			parameters.Add("@amount", SqlDbType.VarChar, 50).Value = Amount.ToString(CultureInfo.InvariantCulture);
			parameters.Add("@taxable", SqlDbType.Bit).Value = Taxable;
		}

		public int Insert(SqlConnection openConnection, int employeeID)
		{
			return EmployeeLevys.Insert(openConnection, this, employeeID);
		}

		public int Insert(SqlTransaction transaction, int employeeID)
		{
			return EmployeeLevys.Insert(transaction, this, employeeID);
		}

		public void Update(SqlConnection openConnection, int itemID)
		{
			EmployeeLevys.Update(openConnection, this, itemID);
		}

		public void Update(SqlTransaction transaction, int itemID)
		{
			EmployeeLevys.Update(transaction, this, itemID);
		}	

	} // EmployeeLevy
	public class EmployeeLevyX : EmployeeLevy
	{
		public int ItemID;

		public void Update(SqlConnection openConnection)
		{
			EmployeeLevys.Update(openConnection, this);
		}

		public void Update(SqlTransaction transaction)
		{
			EmployeeLevys.Update(transaction, this);
		}
	} // EmployeeLevy
	/// <summary>
	/// The fullest read shape, adding the owning employee and the value read from the Person Name
	/// column; every Select and List result is of this type.
	/// </summary>
	public class EmployeeLevySelect : EmployeeLevyX
	{
		public int EmployeeID;
		public string PersonLisAs;
	} // EmployeeLevy
	
	public class EmployeeLevys
	{
		public static void Update(SqlConnection openConnection, EmployeeLevyX item)
		{
			// The cast selects the overload that takes an explicit item ID, which then receives
			// the item's own ItemID.
			Update(openConnection, (EmployeeLevy)item, item.ItemID);
		}

		public static void Update(SqlConnection openConnection, EmployeeLevy item, int itemID)
		{
			EmployeeLevys.Update(Data.CreateSqlCommand("spEmployeeLevyUpdate", openConnection), item, itemID);
		}

		public static void Update(SqlTransaction transaction, EmployeeLevyX item)
		{
			Update(transaction, (EmployeeLevy)item, item.ItemID);
		}

		public static void Update(SqlTransaction transaction, EmployeeLevy item, int itemID)
		{
			Update(Data.CreateSqlCommand("spEmployeeLevyUpdate", transaction), item, itemID);
		}

		private static void Update(SqlCommand command, EmployeeLevy item, int itemID)
		{
			SqlParameterCollection parameters = command.Parameters;
			item.FillParameters(parameters);
			parameters.Add("@item_id", SqlDbType.Int).Value = itemID;
			command.ExecuteNonQuery();
		}

		public static int Insert(SqlConnection openConnection, EmployeeLevy item, int employeeID)
		{
			return Insert(Data.CreateSqlCommand("spEmployeeLevyInsert", openConnection), item, employeeID);
		}
		
		public static int Insert(SqlTransaction transaction, EmployeeLevy item, int employeeID)
		{
			return Insert(Data.CreateSqlCommand("spEmployeeLevyInsert", transaction), item, employeeID);
		}
		
		private static int Insert(SqlCommand command, EmployeeLevy item, int employeeID)
		{
			SqlParameterCollection parameters = command.Parameters;
			// @employee_id is added only on insert; the update path sends no employee ID.
			parameters.Add("@employee_id", SqlDbType.Int).Value = employeeID;
			item.FillParameters(parameters);
			// The procedure must set this output to the new row's ID, since casting a database
			// NULL to int throws.
			SqlParameter pItemID = parameters.Add("@item_id", SqlDbType.Int);
			pItemID.Direction = ParameterDirection.Output;
			command.ExecuteNonQuery();
			return (int)pItemID.Value;
		}

		public static void Delete(SqlConnection openConnection, int itemID)
		{
			Data.ExecuteCommand(openConnection, "spEmployeeLevyDelete", "@item_id", itemID);
		}
		
		public static void Delete(SqlTransaction transaction, int itemID)
		{
			Data.ExecuteCommand(transaction, "spEmployeeLevyDelete", "@item_id", itemID);
		}
		
		public static EmployeeLevySelect Select(SqlConnection openConnection, int itemID)
		{
			EmployeeLevySelect item;
			
			IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spEmployeeLevySelect", "@item_id", itemID);
			try
			{
				EmployeeLevySelectOrdinals ordinals = new EmployeeLevySelectOrdinals(reader);
				// Returns null when no row matches the item ID; if more rows come back, only the
				// first is read.
				if (reader.Read())
				{
					item = new EmployeeLevySelect();
					ordinals.FillObjectFromReader(item, reader);
				}
				else
				{
					item = null;
				}
			}
			finally
			{
				reader.Close();
			}
			return item;
		}
		
		public static IDataReader ListAsDataReader(SqlConnection openConnection)
		{
			// Passes a NullableInt built with no argument as @employee_id, where the other
			// overload wraps the given employee ID.
			return MyListAsDataReader(openConnection, new NullableInt());
		}

		public static IDataReader ListAsDataReader(SqlConnection openConnection, int employeeID)
		{
			return MyListAsDataReader(openConnection, new NullableInt(employeeID));
		}

		private static IDataReader MyListAsDataReader(SqlConnection openConnection, NullableInt employeeID)
		{
			return Data.ExecuteCommandReturnReader(openConnection, "spEmployeeLevyList", "@employee_id", employeeID);
		}

		public static EmployeeLevySelect[] List(SqlConnection openConnection)
		{
			return MyList(openConnection, new NullableInt());
		}

		public static EmployeeLevySelect[] List(SqlConnection openConnection, int employeeID)
		{
			return MyList(openConnection, new NullableInt(employeeID));
		}

		/// <summary>
		/// Ordinals are resolved once from the reader, then each row becomes a new
		/// EmployeeLevySelect in an ArrayList. That list is copied into a typed array once the
		/// reader has been closed.
		/// </summary>
		public static EmployeeLevySelect[] MyList(SqlConnection openConnection, NullableInt employeeID)
		{
			ArrayList list = new ArrayList();
			IDataReader reader = MyListAsDataReader(openConnection, employeeID);
			try
			{
				EmployeeLevySelectOrdinals ordinals = new EmployeeLevySelectOrdinals(reader);
				while (reader.Read())
				{
					EmployeeLevySelect item = new EmployeeLevySelect();
					ordinals.FillObjectFromReader(item, reader);
					list.Add(item);
				}
			}
			finally
			{
				reader.Close();
			}
			return (EmployeeLevySelect[])list.ToArray(typeof(EmployeeLevySelect));
		}

		private class EmployeeLevyOrdinals
		{
			private int m_iAccountIDOrdinal;
			private int m_iAmountOrdinal;
			private int m_iTaxableOrdinal;

			public EmployeeLevyOrdinals(IDataReader reader)
			{
				// AccountID is read from the CreditAccountID column, not from a column named
				// AccountID.
				this.m_iAccountIDOrdinal = reader.GetOrdinal("CreditAccountID");
				this.m_iAmountOrdinal = reader.GetOrdinal("Amount");
				this.m_iTaxableOrdinal = reader.GetOrdinal("Taxable");
			}

			/// <summary>
			/// GetInt32, GetDecimal and GetBoolean throw on a database NULL, so these columns must
			/// hold values.
			/// </summary>
			public void FillObjectFromReader(EmployeeLevy item, IDataReader reader)
			{
				item.AccountID = reader.GetInt32(this.m_iAccountIDOrdinal);
				item.Amount = reader.GetDecimal(this.m_iAmountOrdinal);
				item.Taxable = reader.GetBoolean(this.m_iTaxableOrdinal);
			}
		} // EmployeeLevyOrdinals


		private class EmployeeLevyXOrdinals : EmployeeLevyOrdinals
		{
			private int m_iItemIDOrdinal;

			public EmployeeLevyXOrdinals(IDataReader reader) : base(reader)
			{
				this.m_iItemIDOrdinal = reader.GetOrdinal("ItemID");
			}

			/// <summary>
			/// This hides rather than overrides the base method; calling base first fills
			/// AccountID, Amount and Taxable before ItemID is added.
			/// </summary>
			public void FillObjectFromReader(EmployeeLevyX item, IDataReader reader)
			{
				base.FillObjectFromReader(item, reader);
				item.ItemID = reader.GetInt32(this.m_iItemIDOrdinal);
			}
		} // EmployeeLevyXOrdinals


		private class EmployeeLevySelectOrdinals : EmployeeLevyXOrdinals
		{
			private int m_iEmployeeIDOrdinal;
			private int m_iPersonListAsOrdinal;

			public EmployeeLevySelectOrdinals(IDataReader reader) : base(reader)
			{
				this.m_iEmployeeIDOrdinal = reader.GetOrdinal("EmployeeID");
				this.m_iPersonListAsOrdinal = reader.GetOrdinal("Person Name");
			}

			/// <summary>
			/// Through the chain, one call fills all six fields: the three levy fields, then
			/// ItemID, then EmployeeID and PersonLisAs.
			/// </summary>
			public void FillObjectFromReader(EmployeeLevySelect item, IDataReader reader)
			{
				base.FillObjectFromReader(item, reader);
				item.EmployeeID = reader.GetInt32(this.m_iEmployeeIDOrdinal);
				item.PersonLisAs = reader.GetString(this.m_iPersonListAsOrdinal);
			}
		} // EmployeeLevySelectOrdinals

	} // EmployeeLevys
} // WellaRia
