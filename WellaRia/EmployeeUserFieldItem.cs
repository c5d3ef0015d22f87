/*
 * Reads and writes the records that assign user field items to employees, through stored
 * procedures. The item classes hold the values and pass Insert and Update to the static
 * EmployeeUserFieldItems. That class creates a command with Data.CreateSqlCommand, lets the item
 * add @item_id through FillParameters, adds its own key parameter and runs the command. Insert,
 * Update and Delete each have a connection overload and a transaction overload, and both lead to
 * one shared path. Listing runs the list procedure, finds each column's position once per reader
 * and then fills one EmployeeUserFieldItemSelect for each row.
 */
namespace WellaRia
{
	using System.Collections;
	using System.Data;
	using System.Data.SqlClient;
	using WelleFen;

	public class EmployeeUserFieldItem
	{
		public int ItemID;

		internal void FillParameters(SqlParameterCollection parameters)
		{
			parameters.Add("@item_id", System.Data.SqlDbType.Int).Value = ItemID;
		}

		public int Insert(SqlConnection openConnection, int employeeID)
		{
			return (EmployeeUserFieldItems.Insert(openConnection, this, employeeID));
		}

		public int Insert(SqlTransaction transaction, int employeeID)
		{
			return (EmployeeUserFieldItems.Insert(transaction, this, employeeID));
		}


		public void Update(SqlConnection openConnection, int itemID)
		{
			EmployeeUserFieldItems.Update(openConnection, this, itemID);
		}

		public void Update(SqlTransaction transaction, int itemID)
		{
			EmployeeUserFieldItems.Update(transaction, this, itemID);
		}
	}

	public class EmployeeUserFieldItemX:EmployeeUserFieldItem
	{
		public int EItemID;

		public void Update(SqlConnection openConnection)
		{
			EmployeeUserFieldItems.Update(openConnection, this);
		}

		public void Update(SqlTransaction transaction)
		{
			EmployeeUserFieldItems.Update(transaction, this);
		}
	}

	/// <summary>
	/// Adds display values that only List fills, from the "EmployeeID", "List As" and "Item"
	/// columns.
	/// </summary>
	public class EmployeeUserFieldItemSelect:EmployeeUserFieldItemX
	{
		public int EmployeeID;
		public string PersonListAs;
		public string UserFieldItem;
	}

	public class EmployeeUserFieldItems
	{
		/// <summary>
		/// Uses the item's own EItemID as the key, so the caller does not pass it separately.
		/// </summary>
		public static void Update(SqlConnection openConnection, EmployeeUserFieldItemX item)
		{
			Update(openConnection, item, item.EItemID);
		}

		public static void Update(SqlConnection openConnection, EmployeeUserFieldItem item, int itemID)
		{
			Update(Data.CreateSqlCommand("spEmployeeUserFieldItemUpdate", openConnection), item, itemID);
		}

		public static void Update(SqlTransaction transaction, EmployeeUserFieldItemX item)
		{
			Update(transaction, item, item.EItemID);
		}

		public static void Update(SqlTransaction transaction, EmployeeUserFieldItem item, int eitemID)
		{
			Update(Data.CreateSqlCommand("spEmployeeUserFieldItemUpdate", transaction), item, eitemID);
		}

		private static void Update(SqlCommand command, EmployeeUserFieldItem item, int eitemID)
		{
			SqlParameterCollection parameters = command.Parameters;

			item.FillParameters(parameters);

			parameters.Add("@eitem_id", System.Data.SqlDbType.Int).Value = eitemID;

			command.ExecuteNonQuery();
		}

		public static int Insert(SqlConnection openConnection, EmployeeUserFieldItem item,
			int employeeID)
		{
			return (Insert(Data.CreateSqlCommand("spEmployeeUserFieldItemInsert", openConnection), item, employeeID));
		}

		public static int Insert(SqlTransaction transaction, EmployeeUserFieldItem item,
			int employeeID)
		{
			return (Insert(Data.CreateSqlCommand("spEmployeeUserFieldItemInsert", transaction), item, employeeID));
		}

		private static int Insert(SqlCommand command, EmployeeUserFieldItem item,
			int employeeID)
		{
			SqlParameterCollection	parameters = command.Parameters;

			parameters.Add("@employee_id", System.Data.SqlDbType.Int).Value = employeeID;
			item.FillParameters(parameters);

			// This parameter gets the ID of the new item.
			SqlParameter	itemIDParam = parameters.Add("@eitem_id", System.Data.SqlDbType.Int);
			itemIDParam.Direction = ParameterDirection.Output;

			// Perform the operation.
			command.ExecuteNonQuery();

			// Return the result.
			return ((int)itemIDParam.Value);
		}


		public static void Delete(SqlConnection openConnection, int eitemID)
		{
			WelleFen.Data.ExecuteCommand(openConnection, "spEmployeeUserFieldItemDelete",
				"@eitem_id", eitemID);
		}

		public static void Delete(SqlTransaction transaction, int eitemID)
		{
			WelleFen.Data.ExecuteCommand(transaction, "spEmployeeUserFieldItemDelete",
				"@eitem_id", eitemID);
		}

		/// <summary>
		/// Returns an open reader that the caller must dispose; the employee ID is wrapped in
		/// NullableInt and sent as its ID.
		/// </summary>
		public static IDataReader ListAsDataReader(SqlConnection openConnection, int employeeID)
		{
			return (MyListAsDataReader(openConnection, new NullableInt(employeeID)));
		}

		private static IDataReader MyListAsDataReader(SqlConnection openConnection, NullableInt employeeID)
		{
			return (WelleFen.Data.ExecuteCommandReturnReader(openConnection, "spEmployeeUserFieldItemList",
				"@employee_id", employeeID.ID));
		}

		public static EmployeeUserFieldItemSelect[] List(SqlConnection openConnection, int employeeID)
		{
			return (MyList(openConnection, new NullableInt(employeeID)));
		}

		/// <summary>
		/// Collects the rows in an ArrayList and then copies them into a typed array, so a result
		/// with no rows gives an empty array; the using block closes the reader before the method
		/// returns.
		/// </summary>
		private static EmployeeUserFieldItemSelect[] MyList(SqlConnection openConnection, NullableInt employeeID)
		{
			ArrayList list = new ArrayList();

			using (IDataReader reader = MyListAsDataReader(openConnection, employeeID))
			{
				EmployeeUserFieldItemSelectOrdinals cols =
					new EmployeeUserFieldItemSelectOrdinals(reader);

				while (reader.Read())
				{
					EmployeeUserFieldItemSelect item =
						new EmployeeUserFieldItemSelect();

					cols.FillObjectFromReader(item, reader);

					list.Add(item);
				}
			}

			return (EmployeeUserFieldItemSelect[])list.ToArray(typeof(EmployeeUserFieldItemSelect));
		}

		/// <summary>
		/// Simple class to get the indexes for the columns returned #by the select statement.
		/// </summary>
		private class EmployeeUserFieldItemSelectOrdinals
		{
			/// <summary>
			/// Column positions are looked up once when the helper is built and then reused for
			/// every row.
			/// </summary>
			private int m_iEItemIDOrdinal;
			private int m_iItemIDOrdinal;
			private int m_iEmployeeIDOrdinal;
			private int m_iPersonListAsOrdinal;
			private int m_iUserFieldItemOrdinal;

			/// <summary>
			/// GetOrdinal throws if a column name is not in the result, so a missing column fails
			/// before any row is read.
			/// </summary>
			public EmployeeUserFieldItemSelectOrdinals(IDataReader reader)
			{
				m_iEItemIDOrdinal = reader.GetOrdinal("EItemID");
				m_iItemIDOrdinal = reader.GetOrdinal("ItemID");
				m_iEmployeeIDOrdinal = reader.GetOrdinal("EmployeeID");
				m_iPersonListAsOrdinal = reader.GetOrdinal("List As");
				m_iUserFieldItemOrdinal = reader.GetOrdinal("Item");	
			}

			/// <summary>
			/// GetInt32 and GetString throw on a database NULL, so a NULL in any of these five
			/// columns stops the whole list.
			/// </summary>
			public void FillObjectFromReader(EmployeeUserFieldItemSelect item, IDataReader reader)
			{
				item.EmployeeID			= reader.GetInt32(m_iEmployeeIDOrdinal);
				item.PersonListAs		= reader.GetString(m_iPersonListAsOrdinal);
				item.UserFieldItem		= reader.GetString(m_iUserFieldItemOrdinal);
				item.ItemID				= reader.GetInt32(m_iItemIDOrdinal);
				item.EItemID			= reader.GetInt32(m_iEItemIDOrdinal);
			}
		}
	}
}
