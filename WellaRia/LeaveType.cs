/*
 * Models leave types and writes them back. LeaveType holds the name, abbreviation, flag bits and
 * carryover settings and saves them through spLeaveTypeUpdate; LeaveTypeX adds the id and
 * list-item access, and the Select and Summary subclasses add read-only flags and balance figures.
 * LeaveTypeSelectOrdinals fills a LeaveTypeSelect from a result row. The update and the reader
 * both send or read carryover values only from server version 224, so older servers leave those
 * fields at their initial values.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using WelleFen;

namespace WellaRia
{
	[Serializable]
	public class LeaveType
	{
		public string Type;
		public string Abbreviation;
		public LeaveTypeFlagEnum Flags;
		/// <summary>
		/// These initial values stay whenever no carryover columns are read: multiplier 1, limit
		/// int.MaxValue, zero offset days and a null target type.
		/// </summary>
		public decimal CarryoverMultiplier = 1;
		public int CarryoverLimitSeconds = int.MaxValue;
		public int CarryoverOffsetDays = 0;
		public NullableInt CarryoverTargetLeaveTypeID = NullableInt.Null;

		// Implement strongly-typed bitset access...

		public bool Paid				{ get { return (Flags & LeaveTypeFlagEnum.Paid) != 0; } }
		public bool Advanced			{ get { return (Flags & LeaveTypeFlagEnum.Advanced) != 0; } }
		public bool HolidayConcurrent	{ get { return (Flags & LeaveTypeFlagEnum.HolidayConcurrent) != 0; } }
		public bool Bank				{ get { return (Flags & LeaveTypeFlagEnum.Bank) != 0; } }
		public bool CompEligible		{ get { return (Flags & LeaveTypeFlagEnum.CompEligible) != 0; } }

		public override string ToString()
		{
			return this.Type;
		}

		/// <summary>
		/// The two overloads differ only in how the command is created; each reads the version
		/// first and passes it to MyUpdate.
		/// </summary>
		public void Update(SqlConnection openConnection, int typeID)
		{
			int serverVersion = Company.GetServerVersion(openConnection);
			MyUpdate(Data.CreateSqlCommand("spLeaveTypeUpdate", openConnection), typeID, serverVersion);
		}

		public void Update(SqlTransaction transaction, int typeID)
		{
			int serverVersion = Company.GetServerVersion(transaction);
			MyUpdate(Data.CreateSqlCommand("spLeaveTypeUpdate", transaction), typeID, serverVersion);
		}

		/// <summary>
		/// Each flag bit is sent as its own boolean parameter, and later parameters appear only
		/// once the version reaches their threshold; 041 is decimal 41, since C# has no octal
		/// literals.
		/// </summary>
		private void MyUpdate(SqlCommand command, int typeID, int serverVersion)
		{
			SqlParameterCollection parms = command.Parameters;
			parms.Add("@type_id", SqlDbType.Int).Value = typeID;
			parms.Add("@abbreviation", SqlDbType.NVarChar, 4).Value = this.Abbreviation;
			parms.Add("@type", SqlDbType.NVarChar).Value = this.Type;
			parms.Add("@paid", SqlDbType.Int).Value = ((this.Flags & LeaveTypeFlagEnum.Paid) != 0);
			parms.Add("@ot_eligible", SqlDbType.Int).Value = ((this.Flags & LeaveTypeFlagEnum.EligibleForOT) != 0);
			if (serverVersion >= 041)
				parms.Add("@bank", SqlDbType.Int).Value = ((this.Flags & LeaveTypeFlagEnum.Bank) != 0);
			if (serverVersion >= 103)
				parms.Add("@holiday_concurrent", SqlDbType.Bit).Value = ((this.Flags & LeaveTypeFlagEnum.HolidayConcurrent) != 0);
			if (serverVersion >= 224)
			{
				parms.Add("@suspend_accrual", SqlDbType.Bit).Value = ((this.Flags & LeaveTypeFlagEnum.SuspendPaidLeave) != 0);
				parms.Add("@comp_eligible", SqlDbType.Bit).Value = ((this.Flags & LeaveTypeFlagEnum.CompEligible) != 0);
				parms.Add("@carryover_limit_seconds", SqlDbType.Int).Value = CarryoverLimitSeconds;
				parms.Add("@carryover_offset_days", SqlDbType.Int).Value = CarryoverOffsetDays;
				parms.Add("@carryover_target_leave_type_id", SqlDbType.Int).Value = this.CarryoverTargetLeaveTypeID.Value;
				SqlParameter parm = parms.Add("@carryover_multiplier", SqlDbType.Decimal);
				parm.Precision = 9;
				parm.Scale = 8;
				// Decimal(9,8) holds at most 9.99999999 in magnitude, so 10 or more is clamped to
				// 9.99999999 and -10 or less to -9.99999999; a multiplier of 12.5 is sent as
				// 9.99999999, while 1.5 passes through unchanged.
				if (this.CarryoverMultiplier <= -10)
					parm.Value = -999999999 / 100000000.0M;
				else if (this.CarryoverMultiplier >= 10)
					parm.Value = 999999999 / 100000000.0M;
				else
					parm.Value = this.CarryoverMultiplier;
			}
			command.ExecuteNonQuery();
		}

		public int Insert(SqlConnection openConnection)
		{
			// Only the name, abbreviation and flags are passed, with NullableInt.Null for both
			// remaining arguments, so this call writes none of the carryover settings.
			return LeaveTypes.Insert(openConnection, this.Type, this.Abbreviation, this.Flags, WelleFen.NullableInt.Null, WelleFen.NullableInt.Null);
		}
	}

	[Serializable]
	public class LeaveTypeX : LeaveType, IListItem
	{
		public int TypeID;
		public bool IsAllSelected()
		{
			return TypeID == int.MaxValue;
		}

		/// <summary>
		/// The explicit IListItem members expose TypeID as the key and the Type field as editable
		/// text.
		/// </summary>
		int IListItem.Key { get { return TypeID; } }
		string IListItem.Text
		{
			get { return Type; }
			set { Type = value; }
		}

		/// <summary>
		/// Both overloads reuse the base Update with this object's own TypeID.
		/// </summary>
		public void Update(SqlTransaction transaction)
		{
			this.Update(transaction, this.TypeID);
		}

		public void Update(SqlConnection openConnection)
		{
			this.Update(openConnection, this.TypeID);
		}
	}

	[Serializable]
	public class LeaveTypeSelect : LeaveTypeX
	{
		/// <summary>
		/// Filled only from servers at version 198 or later; otherwise it stays zero and Comp is
		/// false.
		/// </summary>
		public LeaveTypeROEnum FlagsRO;
		public bool Comp { get { return ((this.FlagsRO & LeaveTypeROEnum.Comp) > 0); } }
	}

	public class LeaveTypeSelectSummary : LeaveTypeSelect
	{
		public int AccumulatedAsOfToday;
		public int Scheduled;
		public int Available;
		public int AnnualizedRate;
		public int Rate;
		public string Period;
		public WelleFen.NullableInt PeriodID;
		public int UsedLastCalendarYear;
		public int UsedThisCalendarYear;
		public int UsedRolling;
		public int UsedCalendarYTD;
		public int EarnedThisYear;
		public int EarnedYTD;
		public int AccumulatedAsOfLastYear;
	}

	/// <summary>
	/// Adds decimal fields beside the inherited integer figures; nothing here converts between
	/// them.
	/// </summary>
	public class LeaveTypeSelectSummaryX : LeaveTypeSelectSummary
	{
		public decimal AnnualizedUnits;
		public decimal AccumulatedAsOfTodayUnits;
		public decimal AvailableUnits;
		public decimal UsedLastYearUnits;
		public decimal UsedThisYearUnits;
		public decimal UsedRollingYearUnits;
		public decimal ScheduledUnits;
		public decimal UsedYTDUnits;
		public decimal EarnedThisYearUnits;
		public decimal EarnedYTDUnits;
		public decimal AccumulatedLastYearUnits;
		public decimal RateUnits;
	}

	internal class LeaveTypeSelectOrdinals
	{
		private int m_iAbbreviationOrdinal;
		private int m_iTypeIDOrdinal;
		private int m_iTypeOrdinal;
		private int m_iFlagsOrdinal;
		/// <summary>
		/// The optional ordinals start at -1, so FillObjectFromReader skips them unless the
		/// constructor finds the server version high enough.
		/// </summary>
		private int m_iFlagsROOrdinal = -1;
		private int m_iCarryoverMultiplierOrdinal = -1;
		private int m_iCarryoverOffsetDaysOrdinal = -1;
		private int m_iCarryoverLimitSecondsOrdinal = -1;
		private int m_iCarryoverTargetLeaveTypeIDOrdinal = -1;

		/// <summary>
		/// Four columns are required every time; FlagsRO is added from version 198 and the four
		/// carryover columns from 224, the same threshold MyUpdate uses when writing them.
		/// </summary>
		public LeaveTypeSelectOrdinals(IDataReader reader, int v)
		{
			m_iAbbreviationOrdinal = reader.GetOrdinal("Abbreviation");
			m_iTypeIDOrdinal = reader.GetOrdinal("TypeID");
			m_iTypeOrdinal = reader.GetOrdinal("Type");
			m_iFlagsOrdinal = reader.GetOrdinal("Flags");
			if (v >= 198)
				m_iFlagsROOrdinal = reader.GetOrdinal("FlagsRO");
			if (v >= 224)
			{
				m_iCarryoverMultiplierOrdinal = reader.GetOrdinal("Carryover Multiplier");
				m_iCarryoverOffsetDaysOrdinal = reader.GetOrdinal("Carryover Offset Days");
				m_iCarryoverLimitSecondsOrdinal = reader.GetOrdinal("Carryover Limit Seconds");
				m_iCarryoverTargetLeaveTypeIDOrdinal = reader.GetOrdinal("CarryoverTargetLeaveTypeID");
			}
		}

		public void FillObjectFromReader(LeaveTypeSelect type, IDataReader reader)
		{
			type.Abbreviation = reader.GetString(this.m_iAbbreviationOrdinal);
			type.TypeID = reader.GetInt32(this.m_iTypeIDOrdinal);
			type.Type = reader.GetString(this.m_iTypeOrdinal);
			type.Flags = (LeaveTypeFlagEnum)reader.GetInt32(this.m_iFlagsOrdinal);
			if (this.m_iFlagsROOrdinal >= 0)
				type.FlagsRO = (LeaveTypeROEnum)reader.GetInt32(this.m_iFlagsROOrdinal);
			if (this.m_iCarryoverMultiplierOrdinal >= 0)
				type.CarryoverMultiplier = reader.GetDecimal(this.m_iCarryoverMultiplierOrdinal);
			if (this.m_iCarryoverOffsetDaysOrdinal >= 0)
				type.CarryoverOffsetDays = reader.GetInt32(this.m_iCarryoverOffsetDaysOrdinal);
			if (this.m_iCarryoverLimitSecondsOrdinal >= 0)
				type.CarryoverLimitSeconds = reader.GetInt32(this.m_iCarryoverLimitSecondsOrdinal);
			if (this.m_iCarryoverTargetLeaveTypeIDOrdinal >= 0)
				type.CarryoverTargetLeaveTypeID.Read(reader, this.m_iCarryoverTargetLeaveTypeIDOrdinal);
		}
	}
}
