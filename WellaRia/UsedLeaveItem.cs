/*
 * Models used leave entries, each with a date, a number of seconds, a type, an advanced type mask
 * and a PPE date, in three classes that add an item key and then a leave ID and status.
 * UsedLeaveItems maps them to and from stored procedures. It gates procedures and parameters on
 * the version from Company.GetServerVersion, and reads rows through nested ordinal classes that
 * find column positions once per reader and then fill one object per row. Connection and
 * transaction overloads share private My helpers, so both forms send the same parameters.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using WelleFen;

namespace WellaRia
{
	/// <summary>
	/// A used leave item.
	/// </summary>
	public class UsedLeaveItem
	{
		public DateTime Date;
		public int Seconds;
		public int TypeID;
		public int AdvancedTypeMask;
		public NullableDate PPE = NullableDate.Null;

		/// <summary>
		/// OR-ing gives items with the same TypeID and mask the same hash. Different pairs can also
		/// meet: TypeID 3 with mask 0 and TypeID 1 with mask 2 both give 3.
		/// </summary>
		public int GetHashForTypes()
		{
			// Determine an hash code based upon the types without regarding amount.
			// This is used when grouping leaves by type when the used items have differing
			// amounts or months.
			return AdvancedTypeMask | TypeID;
		}

		/// <summary>
		/// Writes into an existing target and returns it, so the call can be chained. PPE is handed
		/// to NullableDate.CopyTo with target.PPE as the destination.
		/// </summary>
		public UsedLeaveItem CopyTo(UsedLeaveItem target)
		{
			target.Date = this.Date;
			target.Seconds = this.Seconds;
			target.TypeID = this.TypeID;
			target.AdvancedTypeMask = this.AdvancedTypeMask;
			this.PPE.CopyTo(target.PPE);
			return target;
		}

		public void Update(SqlTransaction transaction, int itemID)
		{
			UsedLeaveItems.Update(transaction, this, itemID);
		}

		public int Insert(SqlTransaction transaction, int leaveID)
		{
			return UsedLeaveItems.Insert(transaction, this, leaveID);
		}

		internal void FillParameters(SqlParameterCollection parameters, int serverVersion)
		{
			parameters.Add("@day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(this.Date);
			parameters.Add("@seconds", System.Data.SqlDbType.Int).Value = this.Seconds;
			parameters.Add("@type_id", SqlDbType.Int).Value = this.TypeID;
			parameters.Add("@advanced_type_mask", SqlDbType.Int).Value = this.AdvancedTypeMask;
			if (serverVersion >= 106)
				parameters.Add("@ppe", SqlDbType.Int).Value = this.PPE.ToDaysPast1900();
		}

	}

	/// <summary>
	/// A used leave item with key.
	/// </summary>
	public class UsedLeaveItemX : UsedLeaveItem
	{
		public int ItemID;

		/// <summary>
		/// Overloads rather than overrides the base CopyTo, so ItemID is copied only when both
		/// receiver and target are typed as UsedLeaveItemX. Through a UsedLeaveItem reference the
		/// base copy runs and ItemID stays unchanged.
		/// </summary>
		public void CopyTo(UsedLeaveItemX target)
		{
			base.CopyTo(target);
			target.ItemID = this.ItemID;
		}

		/// <summary>
		/// The row key comes from this item's own ItemID.
		/// </summary>
		public void Update(SqlTransaction transaction)
		{
			UsedLeaveItems.Update(transaction, this);
		}

	}

	/// <summary>
	/// A used leave item with leave ID, status, and key.
	/// </summary>
	public class UsedLeaveItemSelect : UsedLeaveItemX
	{
		/// <summary>
		/// Starts as Null and is filled from the LeaveID column by the select ordinals.
		/// </summary>
		public NullableInt	LeaveID = NullableInt.Null;
		public LOAStatusEnum Status;

		/// <summary>
		/// Chains down through the UsedLeaveItemX and UsedLeaveItem copies before adding LeaveID
		/// and Status.
		/// </summary>
		public void CopyTo(UsedLeaveItemSelect target)
		{
			base.CopyTo(target);
			this.LeaveID.CopyTo(target.LeaveID);
			target.Status = this.Status;
		}

	}

	/// <summary>
	/// This class lists and updates data rows in the UsedLeaveItems table in the database.
	/// </summary>
	public class UsedLeaveItems
	{

		/// <summary>
		/// Asks for all available balance with no cap: the date limit is MaxValue and the seconds
		/// limit is int.MaxValue.
		/// </summary>
		public static UsedLeaveItem[] ProjectLeaveAllAvailable(SqlConnection openConnection, int employeeID, int typeBatchID, DateTime start, int secondsPerDay, int defaultTypeID, out bool authorized)
		{
			int serverVersion = Company.GetServerVersion(openConnection);
			SqlCommand command = Data.CreateSqlCommand("dbo.spLeaveProjectIntoFuture2", openConnection);
			return MyProjectLeave(command, serverVersion, employeeID, typeBatchID, start, secondsPerDay, defaultTypeID, true, DateTime.MaxValue, int.MaxValue, out authorized);
		}

		/// <summary>
		/// The projection overloads differ only in using a connection or a transaction and in which
		/// cap they set. The unused cap is passed as its maximum, so it never limits the result.
		/// </summary>
		public static UsedLeaveItem[] ProjectLeaveMaxUsedSeconds(SqlConnection openConnection, int employeeID, int typeBatchID, DateTime start, int secondsPerDay, int defaultTypeID, bool dontUseMoreThanAvailable, int maxUsedSeconds, out bool authorized)
		{
			int serverVersion = Company.GetServerVersion(openConnection);
			SqlCommand command = Data.CreateSqlCommand("dbo.spLeaveProjectIntoFuture2", openConnection);
			return MyProjectLeave(command, serverVersion, employeeID, typeBatchID, start, secondsPerDay, defaultTypeID, dontUseMoreThanAvailable, DateTime.MaxValue, maxUsedSeconds, out authorized);
		}

		public static UsedLeaveItem[] ProjectLeaveMaxUsedSeconds(SqlTransaction transaction, int employeeID, int typeBatchID, DateTime start, int secondsPerDay, int defaultTypeID, bool dontUseMoreThanAvailable, int maxUsedSeconds, out bool authorized)
		{
			int serverVersion = Company.GetServerVersion(transaction);
			SqlCommand command = Data.CreateSqlCommand("dbo.spLeaveProjectIntoFuture2", transaction);
			return MyProjectLeave(command, serverVersion, employeeID, typeBatchID, start, secondsPerDay, defaultTypeID, dontUseMoreThanAvailable, DateTime.MaxValue, maxUsedSeconds, out authorized);
		}

		public static UsedLeaveItem[] ProjectLeaveMaxDate(SqlTransaction transaction, int employeeID, int typeBatchID, DateTime start, int secondsPerDay, int defaultTypeID, bool dontUseMoreThanAvailable, DateTime maxDate, out bool authorized)
		{
			int serverVersion = Company.GetServerVersion(transaction);
			SqlCommand command = Data.CreateSqlCommand("dbo.spLeaveProjectIntoFuture2", transaction);
			return MyProjectLeave(command, serverVersion, employeeID, typeBatchID, start, secondsPerDay, defaultTypeID, dontUseMoreThanAvailable, maxDate, int.MaxValue, out authorized);
		}

		public static UsedLeaveItem[] ProjectLeaveMaxDate(SqlConnection openConnection, int employeeID, int typeBatchID, DateTime start, int secondsPerDay, int defaultTypeID, bool dontUseMoreThanAvailable, DateTime maxDate, out bool authorized)
		{
			int serverVersion = Company.GetServerVersion(openConnection);
			SqlCommand command = Data.CreateSqlCommand("dbo.spLeaveProjectIntoFuture2", openConnection);
			return MyProjectLeave(command, serverVersion, employeeID, typeBatchID, start, secondsPerDay, defaultTypeID, dontUseMoreThanAvailable, maxDate, int.MaxValue, out authorized);
		}

		private static UsedLeaveItem[] MyProjectLeave(SqlCommand command, int serverVersion, int employeeID, int typeBatchID, DateTime start, int secondsPerDay, int defaultTypeID, bool allAvailable, DateTime maxDate, int maxUsedSeconds, out bool authorized)
		{
			if (serverVersion < 103)
			{
				authorized = true;
				return new UsedLeaveItem[0];
			}

			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@employee_id", SqlDbType.Int).Value = employeeID;
			parameters.Add("@type_batch_id", SqlDbType.Int).Value = typeBatchID;
			// Dates go to the procedure as day counts since 1900, the same form in which rows come
			// back in the "Day past 1900" column.
			parameters.Add("@start_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(start);
			parameters.Add("@seconds_per_day", SqlDbType.Int).Value = secondsPerDay;
			parameters.Add("@default_type_id", SqlDbType.Int).Value = defaultTypeID;
			parameters.Add("@all_available", SqlDbType.Bit).Value = allAvailable;
			parameters.Add("@max_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(maxDate);
			parameters.Add("@max_used_seconds", SqlDbType.Int).Value = maxUsedSeconds;
			SqlParameter authorizedParameter = parameters.Add("@authorized", SqlDbType.Bit);
			authorizedParameter.Direction = ParameterDirection.Output;

			ArrayList list = new ArrayList();
			// Uses the deadlock-retrying execute, unlike the listing methods below, which call
			// ExecuteReader directly.
			using (IDataReader reader = Data.ExecuteReaderRetryDeadlock(command))
			{
				UsedLeaveItemOrdinals ordinals = new UsedLeaveItemOrdinals(reader, serverVersion);
				while (reader.Read())
				{
					UsedLeaveItem item = new UsedLeaveItem();
					ordinals.FillObjectFromReader(item, reader);
					list.Add(item);
				}
			}

			// A missing or DBNull output counts as authorized.
			if (authorizedParameter.Value == null || DBNull.Value.Equals(authorizedParameter.Value))
				authorized = true;
			else
				authorized = (bool) authorizedParameter.Value;

			return (UsedLeaveItem[])list.ToArray(typeof(UsedLeaveItem));
		}

		public static UsedLeaveItemX[] List(SqlConnection openConnection, int leaveID, DateTime start, DateTime stop)
		{
			int iVersion = Company.GetServerVersion(openConnection);
			using (IDataReader reader = UsedLeaveItems.ListAsReader(openConnection, leaveID, start, stop, false))
				return MyList(reader, iVersion);
		}

		public static UsedLeaveItemX[] List(SqlTransaction transaction, int leaveID, DateTime start, DateTime stop)
		{
			int iVersion = Company.GetServerVersion(transaction);
			using (IDataReader reader = UsedLeaveItems.ListAsReader(transaction, leaveID, start, stop, false))
				return MyList(reader, iVersion);
		}

		public static UsedLeaveItemSelect[] List(SqlConnection openConnection, int employeeID, DateTime start, DateTime stop, LOAStatusEnum statusMask)
		{
			int iVersion = Company.GetServerVersion(openConnection);
			if (iVersion < 98)
				return new UsedLeaveItemSelect[0];

			SqlCommand command = Data.CreateSqlCommand("spEmployeeLeaveUsedItemList2", openConnection);
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@employee_id", SqlDbType.Int).Value = employeeID;
			parameters.Add("@status_mask", SqlDbType.Int).Value = (int) statusMask;
			parameters.Add("@start_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(start);
			parameters.Add("@stop_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(stop);
			using (IDataReader reader = command.ExecuteReader())
			{
				ArrayList list = new ArrayList();
				UsedLeaveItemSelectOrdinals ordinals = new UsedLeaveItemSelectOrdinals(reader, iVersion);
				while (reader.Read())
				{
					UsedLeaveItemSelect item = new UsedLeaveItemSelect();
					ordinals.FillObjectFromReader(item, reader);
					list.Add(item);
				}

				return (UsedLeaveItemSelect[]) list.ToArray(typeof(UsedLeaveItemSelect));
			}

		}

		/// <summary>
		/// The caller owns and disposes the reader; this helper only reads it to the end.
		/// </summary>
		private static UsedLeaveItemX[] MyList(IDataReader reader, int serverVersion)
		{
			ArrayList list = new ArrayList();
			UsedLeaveItemXOrdinals ordinals = new UsedLeaveItemXOrdinals(reader, serverVersion);
			while (reader.Read())
			{
				UsedLeaveItemX item = new UsedLeaveItemX();
				ordinals.FillObjectFromReader(item, reader);
				list.Add(item);
			}
			return (UsedLeaveItemX[]) list.ToArray(typeof(UsedLeaveItemX));
		}

		/// <summary>
		/// The reader is disposed once it has been converted to a table.
		/// </summary>
		public static DataTable ListAsTable(SqlConnection openConnection, int leaveID, DateTime start, DateTime stop, bool includeAccumulated)
		{
			using (IDataReader reader = ListAsReader(openConnection, leaveID, start, stop, includeAccumulated))
				return Data.ConvertDataReaderToDataTable(reader);
		}

		/// <summary>
		/// The returned reader is left open, and the caller must dispose it.
		/// </summary>
		public static IDataReader ListAsReader(SqlConnection openConnection, int leaveID, DateTime start, DateTime stop, bool includeAccumulated)
		{
			SqlCommand command = Data.CreateSqlCommand("spEmployeeLeaveUsedItemList", openConnection);
			return MyListAsReader(command, Company.GetServerVersion(openConnection), leaveID, start, stop, includeAccumulated);
		}

		public static IDataReader ListAsReader(SqlTransaction transaction, int leaveID, DateTime start, DateTime stop, bool includeAccumulated)
		{
			SqlCommand command = Data.CreateSqlCommand("spEmployeeLeaveUsedItemList", transaction);
			return MyListAsReader(command, Company.GetServerVersion(transaction), leaveID, start, stop, includeAccumulated);
		}

		private static IDataReader MyListAsReader(SqlCommand command, int version, int leaveID, DateTime start, DateTime stop, bool includeAccumulated)
		{
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@leave_id", SqlDbType.Int).Value = leaveID;
			if (version >= 227)
			{
				if (start > DateTime.MinValue || stop < DateTime.MaxValue)
				{
					parameters.Add("@start_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(start);
					parameters.Add("@stop_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(stop);
				}
			}
			if (version >= 230)
			{
				if (includeAccumulated)
					parameters.Add("@flags", SqlDbType.Int).Value = 1;
			}
			return command.ExecuteReader();
		}

		public static UsedLeaveItem Select(SqlConnection openConnection, int itemID)
		{
			int iVersion = Company.GetServerVersion(openConnection);
			using (IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spEmployeeLeaveUsedItemSelect", "@item_id", itemID))
				return MySelect(reader, iVersion);
		}

		public static UsedLeaveItem Select(SqlTransaction transaction, int itemID)
		{
			int iVersion = Company.GetServerVersion(transaction);
			using (IDataReader reader = Data.ExecuteCommandReturnReader(transaction, "spEmployeeLeaveUsedItemSelect", "@item_id", itemID))
				return MySelect(reader, iVersion);
		}

		/// <summary>
		/// Only the first row is read. When the procedure returns no rows the result is null, so
		/// callers must check for it.
		/// </summary>
		private static UsedLeaveItem MySelect(IDataReader reader, int serverVersion)
		{
			UsedLeaveItem item;
			UsedLeaveItemOrdinals ordinals = new UsedLeaveItemOrdinals(reader, serverVersion);
			if (reader.Read())
			{
				item = new UsedLeaveItem();
				ordinals.FillObjectFromReader(item, reader);
			}
			else
				item = null;
			return item;
		}

		public static void Update(SqlTransaction transaction, UsedLeaveItemX item)
		{
			Update(transaction, item, item.ItemID);
		}

		/// <summary>
		/// Lets a plain UsedLeaveItem be written to an existing row whose key is supplied
		/// separately.
		/// </summary>
		public static void Update(SqlTransaction transaction, UsedLeaveItem item, int itemID)
		{
			MyUpdate(Data.CreateSqlCommand("spEmployeeLeaveUsedItemUpdate", transaction), Company.GetServerVersion(transaction), item, itemID);
		}

		private static void MyUpdate(SqlCommand command, int serverVersion, UsedLeaveItem item, int itemID)
		{
			SqlParameterCollection parameters = command.Parameters;
			item.FillParameters(parameters, serverVersion);
			parameters.Add("@item_id", SqlDbType.Int).Value = itemID;
			Data.ExecuteNonQueryRetryDeadlock(command);
		}

		public static int Insert(SqlTransaction transaction, UsedLeaveItem item, int leaveID)
		{
			return MyInsert(Data.CreateSqlCommand("spEmployeeLeaveUsedItemInsert", transaction), Company.GetServerVersion(transaction), item, leaveID);
		}

		private static int MyInsert(SqlCommand command, int serverVersion, UsedLeaveItem item, int leaveID)
		{
			SqlParameterCollection p = command.Parameters;
			item.FillParameters(p, serverVersion);
			p.Add("@leave_id", SqlDbType.Int).Value = leaveID;
			SqlParameter itemIDParameter = p.Add("@item_id", SqlDbType.Int);
			itemIDParameter.Direction = ParameterDirection.Output;
			Data.ExecuteNonQueryRetryDeadlock(command);
			return (int) itemIDParameter.Value;
		}

		public static void Delete(SqlTransaction transaction, int itemID)
		{
			Data.ExecuteCommand(transaction, "spEmployeeLeaveUsedItemDelete", "@item_id", itemID);
		}

		/// <summary>
		/// Removes every used item under the given leave ID, where Delete removes a single item by
		/// its key.
		/// </summary>
		public static void DeleteAll(SqlTransaction transaction, int leaveID)
		{
			Data.ExecuteCommand(transaction, "spEmployeeLeaveUsedItemDeleteAll", "@leave_id", leaveID);
		}

		/// <summary>
		/// Looks up column positions once per reader, with -1 marking a column that is absent.
		/// FillObjectFromReader then reads by position for each row.
		/// </summary>
		private class UsedLeaveItemOrdinals
		{
			private int m_iDayOrdinal;
			private int m_iSecondsOrdinal;
			private int m_iTypeIDOrdinal;
			private int m_iAdvancedTypeMaskOrdinal;
			private int m_iDateOrdinal;
			private int m_iPPEOrdinal = -1;

			public UsedLeaveItemOrdinals(IDataReader reader, int serverVersion)
			{
				// Accepts either an integer "Day past 1900" column or a "Date" datetime column.
				// GetOrdinal throws when a name is missing, and that is what selects the fallback;
				// if neither column exists, the exception from the Date lookup propagates.
				try
				{
					m_iDayOrdinal = reader.GetOrdinal("Day past 1900");
					m_iDateOrdinal = -1;
				}
				catch
				{
					m_iDayOrdinal = -1;
					m_iDateOrdinal = reader.GetOrdinal("Date");
				}
				m_iSecondsOrdinal = reader.GetOrdinal("Seconds");
				m_iTypeIDOrdinal = reader.GetOrdinal("TypeID");
				m_iAdvancedTypeMaskOrdinal = reader.GetOrdinal("Advanced Type Mask");
				// PPE is looked for only from version 106 and stays -1 when the column is absent,
				// so item.PPE then keeps its Null default.
				if (serverVersion >= 106)
				{
					try
					{
						m_iPPEOrdinal = reader.GetOrdinal("PPE");
					}
					catch
					{
						m_iPPEOrdinal = -1;
					}
				}

			}

			public void FillObjectFromReader(UsedLeaveItem item, IDataReader reader)
			{
				item.Seconds = reader.GetInt32(m_iSecondsOrdinal);
				// The day-count column takes precedence, and only one of the two date ordinals is
				// ever set.
				if (m_iDayOrdinal > -1)
					item.Date = NullableDate.ConvertDayPast1900ToDateTime(reader.GetInt32(m_iDayOrdinal));
				else if (m_iDateOrdinal > -1)
					item.Date = reader.GetDateTime(m_iDateOrdinal);
				item.TypeID = reader.GetInt32(m_iTypeIDOrdinal);
				item.AdvancedTypeMask = reader.GetInt32(m_iAdvancedTypeMaskOrdinal);
				if (m_iPPEOrdinal >= 0)
					item.PPE = NullableDate.Read(reader, m_iPPEOrdinal);
			}

		}

		/// <summary>
		/// Each subclass adds its own column and fills the base fields first. These
		/// FillObjectFromReader methods overload rather than override, so the extra fields are set
		/// only when the call uses the more derived item type.
		/// </summary>
		private class UsedLeaveItemXOrdinals : UsedLeaveItemOrdinals
		{
			private int m_iItemIDOrdinal;
			public UsedLeaveItemXOrdinals(IDataReader reader, int serverVersion) : 
				base(reader, serverVersion)
			{
				m_iItemIDOrdinal = reader.GetOrdinal("ItemID");
			}

			public void FillObjectFromReader(UsedLeaveItemX item, IDataReader reader)
			{
				base.FillObjectFromReader(item, reader);
				item.ItemID = reader.GetInt32(m_iItemIDOrdinal);
			}

		}

		private class UsedLeaveItemSelectOrdinals : UsedLeaveItemXOrdinals
		{
			private int m_iLeaveIDOrdinal;
			private int m_iStatusOrdinal;
			public UsedLeaveItemSelectOrdinals(IDataReader reader, int serverVersion) : 
				base(reader, serverVersion)
			{
				m_iLeaveIDOrdinal = reader.GetOrdinal("LeaveID");
				m_iStatusOrdinal = reader.GetOrdinal("Status");
			}

			public void FillObjectFromReader(UsedLeaveItemSelect item, IDataReader reader)
			{
				base.FillObjectFromReader(item, reader);
				item.LeaveID = NullableInt.Reader(reader, m_iLeaveIDOrdinal);
				// The Status integer is cast straight to LOAStatusEnum, with no check on its
				// range.
				item.Status = (LOAStatusEnum) reader.GetInt32(m_iStatusOrdinal);
			}

		}

	}

}
