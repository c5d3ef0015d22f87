/*
 * Stores and reads an employee's status history through stored procedures. EmployeeStatus writes
 * its own parameters. Its instance Insert and Update methods forward to the static
 * EmployeeStatuses class, where each connection or transaction overload builds a command and
 * passes it to one private worker. Reads layer three ordinal classes that resolve columns once and
 * fill one EmployeeStatusSelect per row. The list procedures take the employee filter as a
 * NullableID, which is empty when no employee is given.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;

using WelleFen;

namespace WellaRia
{
	/// <summary>
	/// Holds the status fields shared by insert, update and read. It does not store the row key, so
	/// callers pass the key separately or use EmployeeStatusX.
	/// </summary>
	public class EmployeeStatus
	{
		public int StatusID;
		public DateTime DayPast1900;

		internal void FillParameters(SqlParameterCollection parameters)
		{
			parameters.Add("@status_id", SqlDbType.Int).Value = StatusID;
			// The date goes out as an int day count from DateUtilities, not as a SQL date value.
			parameters.Add("@day_past_1900", SqlDbType.Int).Value = DateUtilities.ConvertDateTimeToDaysPast1900(DayPast1900);
		}

		public int Insert(SqlConnection openConnection, int employeeID)
		{
			return EmployeeStatuses.Insert(openConnection, this, employeeID);
		}

		public int Insert(SqlTransaction transaction, int employeeID)
		{
			return EmployeeStatuses.Insert(transaction, this, employeeID);
		}

		public void Update(SqlConnection openConnection, int itemID)
		{
			EmployeeStatuses.Update(openConnection, this, itemID);
		}

		public void Update(SqlTransaction transaction, int itemID)
		{
			EmployeeStatuses.Update(transaction, this, itemID);
		}
	}
	/// <summary>
	/// Carries the row key, so Update needs no separate id.
	/// </summary>
	public class EmployeeStatusX : EmployeeStatus
	{
		public int ItemID;

		public void Update(SqlConnection openConnection)
		{
			EmployeeStatuses.Update(openConnection, this);
		}

		public void Update(SqlTransaction transaction)
		{
			EmployeeStatuses.Update(transaction, this);
		}
	}
	/// <summary>
	/// Adds the columns the select and list procedures return beyond the stored fields: the owning
	/// employee, the status text and a Terminated flag.
	/// </summary>
	public class EmployeeStatusSelect : EmployeeStatusX
	{
		public int EmployeeID;
		public string Status;
		public bool Terminated;
	}
	public class EmployeeStatuses
	{
		public static void Update(SqlConnection openConnection, EmployeeStatusX item)
		{
			Update(openConnection, item, item.ItemID);
		}
		public static void Update(SqlConnection openConnection, EmployeeStatus item, int itemID)
		{
			Update(Data.CreateSqlCommand("spEmployeeStatusUpdate", openConnection), item, itemID);
		}
		public static void Update(SqlTransaction transaction, EmployeeStatusX item)
		{
			Update(transaction, item, item.ItemID);
		}
		public static void Update(SqlTransaction transaction, EmployeeStatus item, int itemID)
		{
			Update(Data.CreateSqlCommand("spEmployeeStatusUpdate", transaction), item, itemID);
		}
		private static void Update(SqlCommand command, EmployeeStatus item, int itemID)
		{
			SqlParameterCollection parameters = command.Parameters;
			item.FillParameters(parameters);
			parameters.Add("@item_id", SqlDbType.Int).Value = itemID;
			command.ExecuteNonQuery();
		}
		public static int Insert(SqlConnection openConnection, EmployeeStatus item, int employeeID)
		{
			return Insert(Data.CreateSqlCommand("spEmployeeStatusInsert", openConnection), item, employeeID);
		}
		public static int Insert(SqlTransaction transaction, EmployeeStatus item, int employeeID)
		{
			return Insert(Data.CreateSqlCommand("spEmployeeStatusInsert", transaction), item, employeeID);
		}
		private static int Insert(SqlCommand command, EmployeeStatus item, int employeeID)
		{
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@employee_id", SqlDbType.Int).Value = employeeID;
			item.FillParameters(parameters);
			SqlParameter itemIDParameter = parameters.Add("@item_id", SqlDbType.Int);
			itemIDParameter.Direction = ParameterDirection.Output;
			command.ExecuteNonQuery();
			return (int)itemIDParameter.Value;
		}
		public static void Delete(SqlConnection openConnection, int itemID)
		{
			Data.ExecuteCommand(openConnection, "spEmployeeStatusDelete", "@item_id", itemID);
		}
		public static void Delete(SqlTransaction transaction, int itemID)
		{
			Data.ExecuteCommand(transaction, "spEmployeeStatusDelete", "@item_id", itemID);
		}
		/// <summary>
		/// Returns null when no row comes back. Only the first row is read, and the finally block
		/// closes the reader even if filling fails.
		/// </summary>
		public static EmployeeStatusSelect Select(SqlConnection openConnection, int itemID)
		{
			EmployeeStatusSelect itemSelect;
			IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spEmployeeStatusSelect", "@item_id", itemID);
			try
			{
				if (reader.Read())
				{
					itemSelect = new EmployeeStatusSelect();
					EmployeeStatusSelectOrdinals ordinals = new EmployeeStatusSelectOrdinals(reader);
					ordinals.FillObjectFromReader(itemSelect, reader);
				}
				else
					itemSelect = null;
			}
			finally
			{
				reader.Close();
			}
			return itemSelect;
		}

		public static IDataReader ListAsDataReader(SqlConnection openConnection, DateTime startDate, DateTime stopDate)
		{
			// An empty NullableID means no employee was given; only its ID value reaches the
			// procedure.
			return MyListAsDataReader(openConnection, new NullableID(), startDate, stopDate);
		}
		public static IDataReader ListAsDataReader(SqlConnection openConnection, int employeeID, DateTime startDate, DateTime stopDate)
		{
			return MyListAsDataReader(openConnection, new NullableID(employeeID), startDate, stopDate);
		}
		/// <summary>
		/// Returns the reader still open; the caller must close it.
		/// </summary>
		private static IDataReader MyListAsDataReader(SqlConnection openConnection, NullableID employeeID, DateTime startDate, DateTime stopDate)
		{
			return Data.ExecuteCommandReturnReader(openConnection, "spEmployeeStatusList", "@employee_id", employeeID.ID, "@start_date", startDate, "@stop_date", stopDate);
		} 
		public static EmployeeStatusSelect[] List(SqlConnection openConnection)
		{
			return MyList(openConnection, new NullableID());
		}
		public static EmployeeStatusSelect[] List(SqlConnection openConnection, int employeeID)
		{
			return MyList(openConnection, new NullableID(employeeID));
		}
		/// <summary>
		/// The widest DateTime range keeps the dates from limiting the list. An empty result gives
		/// an empty array.
		/// </summary>
		private static EmployeeStatusSelect[] MyList(SqlConnection openConnection, NullableID employeeID)
		{
			IDataReader reader = MyListAsDataReader(openConnection, employeeID, DateTime.MinValue, DateTime.MaxValue);
			ArrayList a = new ArrayList();
			try
			{
				EmployeeStatusSelectOrdinals ordinals = new EmployeeStatusSelectOrdinals(reader);
				while(reader.Read())
				{
					EmployeeStatusSelect itemSelect = new EmployeeStatusSelect();
					ordinals.FillObjectFromReader(itemSelect, reader);
					a.Add(itemSelect);
				}
			}
			finally
			{
				reader.Close();
			}
			return (EmployeeStatusSelect[])a.ToArray(typeof(EmployeeStatusSelect)); 
		}
		
		private class EmployeeStatusOrdinals
		{
			private int m_iStatusIDOrdinal;
			private int m_iDayPast1900Ordinal;

			public EmployeeStatusOrdinals(IDataReader reader)
			{
				m_iStatusIDOrdinal = reader.GetOrdinal("StatusID");
				// The date is written as a day count but read back from the Date column as a
				// DateTime, so the insert, update and select procedures must agree on these two
				// forms.
				m_iDayPast1900Ordinal = reader.GetOrdinal("Date");
			}

			public void FillObjectFromReader(EmployeeStatus item, IDataReader reader)
			{
				item.StatusID = reader.GetInt32(m_iStatusIDOrdinal);
				item.DayPast1900 = reader.GetDateTime(m_iDayPast1900Ordinal);
			}
		}
		private class EmployeeStatusXOrdinals : EmployeeStatusOrdinals
		{
			private int m_iItemIDOrdinal;

			public EmployeeStatusXOrdinals(IDataReader reader):
				base(reader)
			{
				m_iItemIDOrdinal = reader.GetOrdinal("ItemID");
			}

			/// <summary>
			/// Each level fills its parent's fields first, then its own; these are overloads, not
			/// overrides.
			/// </summary>
			public void FillObjectFromReader(EmployeeStatusX itemX, IDataReader reader)
			{
				base.FillObjectFromReader(itemX, reader);
				itemX.ItemID = reader.GetInt32(m_iItemIDOrdinal);
			}
		}
		private class EmployeeStatusSelectOrdinals : EmployeeStatusXOrdinals
		{
			private int m_iEmployeeIDOrdinal;
			private int m_iStatusOrdinal;
			private int m_iTerminatedOrdinal;

			public EmployeeStatusSelectOrdinals(IDataReader reader):
				base(reader)
			{
				m_iEmployeeIDOrdinal = reader.GetOrdinal("EmployeeID");
				m_iStatusOrdinal = reader.GetOrdinal("Status");
				m_iTerminatedOrdinal = reader.GetOrdinal("Terminated");
			}

			/// <summary>
			/// Status and Terminated are read with GetString and GetBoolean, with no null check.
			/// </summary>
			public void FillObjectFromReader(EmployeeStatusSelect itemSelect, IDataReader reader)
			{
				base.FillObjectFromReader(itemSelect, reader);
				itemSelect.EmployeeID = reader.GetInt32(m_iEmployeeIDOrdinal);
				itemSelect.Status = reader.GetString(m_iStatusOrdinal);
				itemSelect.Terminated = reader.GetBoolean(m_iTerminatedOrdinal);
			}
		}
	}
}
