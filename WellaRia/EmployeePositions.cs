/*
 * Reads and writes employee position records through stored procedures, using either an open
 * connection or a transaction. Each public connection/transaction pair only decides how the
 * SqlCommand is created, then hands it to one private worker, so both paths send the same
 * parameters. Reads go through three layered ordinal classes that look up column positions once
 * per reader and then copy each row into an EmployeePositionSelect. GetLastOpenPosition chains two
 * calls: a procedure returns an id, then Select loads that row.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;

using WelleFen;

namespace WellaRia
{
	/// <summary>
	/// Row shape returned by the select and list procedures: the base position fields plus
	/// employee, job and pay range data. Each IsNull flag tells a database null apart from a real 0
	/// in the matching amount.
	/// </summary>
	public class EmployeePositionSelect : EmployeePositionX
	{
		public int EmployeeID;
		public string PayRangePeriod;
		public decimal PayRangeMinimum;
		public bool PayRangeMinimumIsNull;
		public decimal PayRangeMaximum;
		public bool PayRangeMaximumIsNull;
		public string JobTitle;
		public string PayGrade;
	}
	public class EmployeePositions
	{
		public static void Update(SqlConnection openConnection, EmployeePositionX item)
		{
			Update(openConnection, item, item.ItemID);
		}
		public static void Update(SqlConnection openConnection, EmployeePosition item, int itemID)
		{
			Update(Data.CreateSqlCommand("spEmployeePositionUpdate", openConnection), item, itemID);
		}
		public static void Update(SqlTransaction transaction, EmployeePositionX item)
		{
			Update(transaction, item, item.ItemID);
		}
		public static void Update(SqlTransaction transaction, EmployeePosition item, int itemID)
		{
			Update(Data.CreateSqlCommand("spEmployeePositionUpdate", transaction), item, itemID);
		}
		private static void Update(SqlCommand command, EmployeePosition item, int itemID)
		{
			SqlParameterCollection parameters = command.Parameters;
			item.FillParameters(parameters);
			parameters.Add("@item_id", SqlDbType.Int).Value = itemID;
			command.ExecuteNonQuery();
		}
		public static int Insert(SqlConnection openConnection, EmployeePosition item, int employeeID)
		{
			return Insert(Data.CreateSqlCommand("spEmployeePositionInsert", openConnection), item, employeeID);
		}
		public static int Insert(SqlTransaction transaction, EmployeePosition item, int employeeID)
		{
			return Insert(Data.CreateSqlCommand("spEmployeePositionInsert", transaction), item, employeeID);
		}
		private static int Insert(SqlCommand command, EmployeePosition item, int employeeID)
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
			Data.ExecuteCommand(openConnection, "spEmployeePositionDelete", "@item_id", itemID);
		}
		public static void Delete(SqlTransaction transaction, int itemID)
		{
			Data.ExecuteCommand(transaction, "spEmployeePositionDelete", "@item_id", itemID);
		}
		/// <summary>
		/// Returns null when the procedure yields no row. Otherwise only the first row is read, and
		/// the finally block closes the reader even if filling the object throws.
		/// </summary>
		public static EmployeePositionSelect Select(SqlConnection openConnection, int itemID)
		{
			EmployeePositionSelect itemSelect;
			IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spEmployeePositionSelect", "@item_id", itemID);
			try
			{
				if (reader.Read())
				{
					itemSelect = new EmployeePositionSelect();
					EmployeePositionSelectOrdinals ordinals = new EmployeePositionSelectOrdinals(reader);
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
			// Passes -1 in place of an employee id; what that value selects is left to
			// spEmployeePositionList.
			return MyListAsDataReader(openConnection, -1, startDate, stopDate);
		}
		public static IDataReader ListAsDataReader(SqlConnection openConnection, int employeeID, DateTime startDate, DateTime stopDate)
		{
			return MyListAsDataReader(openConnection, employeeID, startDate, stopDate);
		}
		/// <summary>
		/// The reader is returned still open, so the caller must close it.
		/// </summary>
		private static IDataReader MyListAsDataReader(SqlConnection openConnection, int employeeID, DateTime startDate, DateTime stopDate)
		{
			return Data.ExecuteCommandReturnReader(openConnection, "spEmployeePositionList", "@employee_id", employeeID, "@start_date", startDate, "@stop_date", stopDate);
		} 
		public static EmployeePositionSelect[] List(SqlConnection openConnection)
		{
			return MyList(openConnection, -1);
		}
		public static EmployeePositionSelect[] List(SqlConnection openConnection, int employeeID)
		{
			return MyList(openConnection, employeeID);
		}
		/// <summary>
		/// DateTime.MinValue and DateTime.MaxValue keep the dates from narrowing the list. Rows
		/// pass through an ArrayList into a typed array, which is empty when no rows come back.
		/// </summary>
		private static EmployeePositionSelect[] MyList(SqlConnection openConnection, int employeeID)
		{
			IDataReader reader = MyListAsDataReader(openConnection, employeeID, DateTime.MinValue, DateTime.MaxValue);
			ArrayList a = new ArrayList();
			try
			{
				// GetOrdinal works from the result schema, so positions can be resolved before the
				// first Read and reused for every row.
				EmployeePositionSelectOrdinals ordinals = new EmployeePositionSelectOrdinals(reader);
				while(reader.Read())
				{
					EmployeePositionSelect itemSelect = new EmployeePositionSelect();
					ordinals.FillObjectFromReader(itemSelect, reader);
					a.Add(itemSelect);
				}
			}
			finally
			{
				reader.Close();
			}
			return (EmployeePositionSelect[])a.ToArray(typeof(EmployeePositionSelect)); 
		}

		public static EmployeePositionSelect GetLastOpenPosition(SqlConnection openConnection, int employeeID)
		{
			// A null id from the @item_id output means there is no open position, so null is
			// returned without a second round trip to Select.
			NullableID positionID = Data.ExecuteCommandReturnNullableID(openConnection, "spEmployeePositionGetLastOpen", "@employee_id", employeeID, "@item_id");
			return positionID.IsNull ? null : Select(openConnection, positionID.ID);
		}

		/// <summary>
		/// Caches column positions so each row is read by index instead of by name; the X and
		/// Select subclasses add their own columns on top.
		/// </summary>
		private class EmployeePositionOrdinals
		{
			private int m_iPositionIDOrdinal;
			private int m_iStartPast1900Ordinal;
			private int m_iStopPast1900Ordinal;

			public EmployeePositionOrdinals(IDataReader reader)
			{
				m_iPositionIDOrdinal = reader.GetOrdinal("PositionID");
				m_iStartPast1900Ordinal = reader.GetOrdinal("Start");
				m_iStopPast1900Ordinal = reader.GetOrdinal("Stop");
			}

			public void FillObjectFromReader(EmployeePosition item, IDataReader reader)
			{
				item.PositionID = reader.GetInt32(m_iPositionIDOrdinal);
				item.Start = reader.GetDateTime(m_iStartPast1900Ordinal);
				item.Stop = new NullableDate(reader, m_iStopPast1900Ordinal);
			}
		}
		private class EmployeePositionXOrdinals : EmployeePositionOrdinals
		{
			private int m_iItemIDOrdinal;

			public EmployeePositionXOrdinals(IDataReader reader):
				base(reader)
			{
				m_iItemIDOrdinal = reader.GetOrdinal("ItemID");
			}

			/// <summary>
			/// This overloads the base method rather than overriding it, so it is chosen by the
			/// argument's type. It fills the base fields first, then ItemID.
			/// </summary>
			public void FillObjectFromReader(EmployeePositionX itemX, IDataReader reader)
			{
				base.FillObjectFromReader(itemX, reader);
				itemX.ItemID = reader.GetInt32(m_iItemIDOrdinal);
			}
		}
		private class EmployeePositionSelectOrdinals : EmployeePositionXOrdinals
		{
			private int m_iEmployeeIDOrdinal;
			private int m_iPayRangePeriodOrdinal;
			private int m_iPayRangeMinimumOrdinal;
			private int m_iPayRangeMaximumOrdinal;
			private int m_iJobTitleOrdinal;
			private int m_iPayGradeOrdinal;

			/// <summary>
			/// Column names containing spaces must match the procedure's result set exactly; a
			/// missing name makes GetOrdinal throw here, before any field is filled.
			/// </summary>
			public EmployeePositionSelectOrdinals(IDataReader reader):
				base(reader)
			{
				m_iEmployeeIDOrdinal = reader.GetOrdinal("EmployeeID");
				m_iPayRangePeriodOrdinal = reader.GetOrdinal("Pay Range Period");
				m_iPayRangeMinimumOrdinal = reader.GetOrdinal("Pay Range Minimum");
				m_iPayRangeMaximumOrdinal = reader.GetOrdinal("Pay Range Maximum");
				m_iJobTitleOrdinal = reader.GetOrdinal("Job Title");
				m_iPayGradeOrdinal = reader.GetOrdinal("Pay Grade");
			}

			public void FillObjectFromReader(EmployeePositionSelect itemSelect, IDataReader reader)
			{
				base.FillObjectFromReader(itemSelect, reader);
				itemSelect.EmployeeID = reader.GetInt32(m_iEmployeeIDOrdinal);
				itemSelect.PayRangePeriod = reader.GetString(m_iPayRangePeriodOrdinal);
				itemSelect.JobTitle = reader.GetString(m_iJobTitleOrdinal);
				itemSelect.PayGrade = reader.GetString(m_iPayGradeOrdinal);
				// A null pay minimum, for example, leaves PayRangeMinimumIsNull true and
				// PayRangeMinimum at 0M, so callers test the flag before using the amount.
				itemSelect.PayRangeMinimumIsNull = reader.IsDBNull(m_iPayRangeMinimumOrdinal);
				itemSelect.PayRangeMinimum = itemSelect.PayRangeMinimumIsNull ? 0M : reader.GetDecimal(m_iPayRangeMinimumOrdinal);
				itemSelect.PayRangeMaximumIsNull = reader.IsDBNull(m_iPayRangeMaximumOrdinal);
				itemSelect.PayRangeMaximum = itemSelect.PayRangeMaximumIsNull ? 0M : reader.GetDecimal(m_iPayRangeMaximumOrdinal); 
			}
		}
	}
}
