/*
 * Reads, counts, inserts, clears and copies leave accrual rates for a plan and leave type through
 * stored procedures, and turns result rows into LeaveRate objects. List and Insert first ask
 * Company.GetServerVersion, then read or send the flag, ineligibility and limit columns only when
 * the version reaches the matching threshold. A private ordinals class resolves column positions
 * once per result set and then fills one LeaveRate per row. Insert and Clear run inside a caller's
 * transaction, while the reads and the plan copy use an open connection.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using WelleFen;

namespace WellaRia
{
	/// <summary>
	/// One rate row; any field whose column the server version does not return keeps its default,
	/// so Flags and IneligibleMonths stay zero.
	/// </summary>
	public class LeaveRate
	{
		public int StartMonth;
		public int StopMonth;
		public int Seconds;
		public int PeriodID;
		public int TypeID;
		public int IneligibleMonths;
		public LeaveRateFlagEnum Flags;
		public LeavePeriodEnum LimitPeriod;
		public int LimitMonth;
		public int LimitDay;
		/// <summary>
		/// Stays int.MaxValue whenever the server version is below 223 and no limit column is read.
		/// </summary>
		public int LimitMaxSeconds = int.MaxValue;
	}

	public class LeaveRates
	{
		public static string GetPeriodForPlanIDTypeID(SqlConnection openConnection,
			int planID, int typeID)
		{
			return Data.ExecuteCommandReturnString(openConnection, "spLeaveRateGetPeriod",
				"@plan_id", planID, "@type_id", typeID, "@period");
		}

		public static int Count(SqlConnection openConnection)
		{
			// This overload sends DBNull.Value for @type_id instead of a type number, which is why
			// myCount takes an object that can carry either.
			return myCount(openConnection, DBNull.Value);
		}

		public static int Count(SqlConnection openConnection, int typeID)
		{
			return myCount(openConnection, typeID);
		}

		private static int myCount(SqlConnection openConnection, object typeID)
		{
			return Data.ExecuteCommandIntReturnInt(openConnection, "spLeaveRateCount",
				"@type_id", typeID, "@count");
		}

		public static LeaveRate[] List(SqlConnection openConnection, int planID, int typeID)
		{
			// Fetched before the reader opens because the ordinals object needs it to decide which
			// columns to look up.
			int serverVersion = Company.GetServerVersion(openConnection);
			ArrayList arrayList = new ArrayList();
			IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spLeaveRateList",
				"@plan_id", planID, "@type_id", typeID);
			try
			{
				// Column positions are resolved once, before the first Read, and reused for every
				// row.
				LeaveRateOrdinals ordinals = new LeaveRateOrdinals(reader, serverVersion);
				while (reader.Read())
				{
					LeaveRate rate = new LeaveRate();
					ordinals.FillObjectFromReader(rate, reader);
					arrayList.Add(rate);
				}
			}
			finally
			{
				// Runs even when reading or filling throws, so the reader is not left open on the
				// connection.
				reader.Close();
			}
			return (LeaveRate[])arrayList.ToArray(typeof(LeaveRate));
		}

		private class LeaveRateOrdinals
		{
			private int m_iStartMonthOrdinal;
			private int m_iStopMonthOrdinal;
			private int m_iSecondsOrdinal;
			private int m_iPeriodIDOrdinal;
			private int m_iTypeIDOrdinal;
			private int m_iFlagsOrdinal;
			private int m_iIneligibleMonthsOrdinal;
			private int m_iLimitPeriodOrdinal;
			private int m_iLimitMonthOrdinal;
			private int m_iLimitDayOrdinal;
			private int m_iLimitMaxSecondsOrdinal;

			/// <summary>
			/// Columns added at versions 150 and 223 are looked up only when the version reaches
			/// them, and otherwise get ordinal -1, which FillObjectFromReader treats as absent; at
			/// version 200, Flags and Ineligible Months are read and the four limit columns are
			/// skipped.
			/// </summary>
			public LeaveRateOrdinals(IDataReader reader, int version)
			{
				m_iStartMonthOrdinal = reader.GetOrdinal("Start Month");
				m_iStopMonthOrdinal = reader.GetOrdinal("Stop Month");
				m_iSecondsOrdinal = reader.GetOrdinal("Seconds");
				m_iPeriodIDOrdinal = reader.GetOrdinal("PeriodID");
				m_iTypeIDOrdinal = reader.GetOrdinal("TypeID");
				if (version >= 150)
				{
					m_iFlagsOrdinal = reader.GetOrdinal("Flags");
					m_iIneligibleMonthsOrdinal = reader.GetOrdinal("Ineligible Months");
				}
				else
				{
					m_iFlagsOrdinal = -1;
					m_iIneligibleMonthsOrdinal = -1;
				}
				if (version >= 223)
				{
					m_iLimitPeriodOrdinal = reader.GetOrdinal("LimitPeriodID");
					m_iLimitMonthOrdinal = reader.GetOrdinal("Limit Month");
					m_iLimitDayOrdinal = reader.GetOrdinal("Limit Day");
					m_iLimitMaxSecondsOrdinal = reader.GetOrdinal("Limit Max Seconds");
				}
				else
				{
					m_iLimitPeriodOrdinal = -1;
					m_iLimitMonthOrdinal = -1;
					m_iLimitDayOrdinal = -1;
					m_iLimitMaxSecondsOrdinal = -1;
				}
			}

			/// <summary>
			/// A -1 ordinal skips its assignment, so the LeaveRate keeps that field's default
			/// instead of reading a column that is not in the result set.
			/// </summary>
			public void FillObjectFromReader(LeaveRate item, IDataReader reader)
			{
				item.Seconds = reader.GetInt32(m_iSecondsOrdinal);
				item.StartMonth = reader.GetInt32(m_iStartMonthOrdinal);
				item.StopMonth = reader.GetInt32(m_iStopMonthOrdinal);
				item.PeriodID = reader.GetInt32(m_iPeriodIDOrdinal);
				item.TypeID = reader.GetInt32(m_iTypeIDOrdinal);
				if (m_iFlagsOrdinal >= 0)
				{
					item.Flags = (LeaveRateFlagEnum)reader.GetInt32(m_iFlagsOrdinal);
				}
				if (m_iIneligibleMonthsOrdinal >= 0)
				{
					item.IneligibleMonths = reader.GetInt32(m_iIneligibleMonthsOrdinal);
				}
				if (m_iLimitPeriodOrdinal >= 0)
				{
					item.LimitPeriod = (LeavePeriodEnum)reader.GetInt32(m_iLimitPeriodOrdinal);
				}
				if (m_iLimitMonthOrdinal >= 0)
				{
					item.LimitMonth = reader.GetInt32(m_iLimitMonthOrdinal);
				}
				if (m_iLimitDayOrdinal >= 0)
				{
					item.LimitDay = reader.GetInt32(m_iLimitDayOrdinal);
				}
				if (m_iLimitMaxSecondsOrdinal >= 0)
				{
					item.LimitMaxSeconds = reader.GetInt32(m_iLimitMaxSecondsOrdinal);
				}
			}
		}

		public static void Clear(SqlTransaction transaction, int planID, int typeID)
		{
			Data.ExecuteCommand(transaction, "spLeaveRateClear", "@plan_id", planID, "@type_id", typeID);
		}

		public static int Insert(SqlTransaction transaction,
			int planID, int typeID,
			int startMonth, int stopMonth,
			int seconds, int periodID,
			int ineligibleMonths,
			LeaveRateFlagEnum flags,
			LeavePeriodEnum limitPeriodID, int limitMonth, int limitDay, int limitMaxSeconds)
		{
			int serverVersion = Company.GetServerVersion(transaction);
			SqlCommand command = Data.CreateSqlCommand("spLeaveRateInsert", transaction);
			SqlParameterCollection parms = command.Parameters;
			parms.Add("@plan_id", SqlDbType.Int).Value = planID;
			parms.Add("@type_id", SqlDbType.Int).Value = typeID;
			parms.Add("@start_month", SqlDbType.Int).Value = startMonth;
			parms.Add("@stop_month", SqlDbType.Int).Value = stopMonth;
			parms.Add("@seconds", SqlDbType.Int).Value = seconds;
			parms.Add("@period_id", SqlDbType.Int).Value = periodID;
			if (serverVersion >= 150)
				parms.Add("@flags", SqlDbType.Int).Value = (int)flags;
			if (serverVersion >= 150)
				parms.Add("@ineligible_months", SqlDbType.Int).Value = ineligibleMonths;
			if (serverVersion >= 223)
			{
				parms.Add("@limit_period_id", SqlDbType.Int).Value = (int)limitPeriodID;
				parms.Add("@limit_month", SqlDbType.Int).Value = limitMonth;
				parms.Add("@limit_day", SqlDbType.Int).Value = limitDay;
				parms.Add("@limit_max_seconds", SqlDbType.Int).Value = limitMaxSeconds;
			}
			SqlParameter parmRateID = parms.Add("@rate_id", SqlDbType.Int);
			parmRateID.Direction = ParameterDirection.Output;
			command.ExecuteNonQuery();
			return (int)parmRateID.Value;
		}
		public static int GetMaxStartMonth(SqlConnection openConnection, int planID)
		{
			return Data.ExecuteCommandReturnInt(openConnection, "spLeaveRateGetMaxStartMonth", "@plan_id", planID, "@month");
		}
		public static bool RequiresMonthView(SqlConnection openConnection, int planID)
		{
			return Data.ExecuteCommandReturnBool(openConnection, "spLeaveRateRequiresMonthView", "@plan_id", planID, "@requires");
		}

		/// <summary>
		/// Returns false without touching the database when the version is below 090, which is
		/// decimal 90 because C# has no octal literals; otherwise it returns true once
		/// ExecuteNonQuery completes.
		/// </summary>
		public static bool CopyRatesFromPlan(SqlConnection openConnection, int sourcePlanID, int targetPlanID)
		{
			if (Company.GetServerVersion(openConnection) < 090)
				return false;
			SqlCommand command = Data.CreateSqlCommand("spLeaveRateCopy", openConnection);
			SqlParameterCollection parms = command.Parameters;
			parms.Add("@source_plan_id", SqlDbType.Int).Value = sourcePlanID;
			parms.Add("@target_plan_id", SqlDbType.Int).Value = targetPlanID;
			command.ExecuteNonQuery();
			return true;
		}
	}
}
