/*
 * Holds date-range and reconciliation criteria for listing employee leave with its status, and
 * runs them through the spEmployeeLeaveListWithStatus stored procedure. Each static preset builds
 * a new filter, so a caller can change one without affecting another. List sends each bound as a
 * day count since 1900 and hands the resulting reader, with the server version, to
 * UsedLeaves.List.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	public class LeaveStatusFilter
	{
		/// <summary>
		/// The MinValue and MaxValue defaults leave each bound open, so an untouched filter puts no
		/// limit on start or stop dates.
		/// </summary>
		public DateTime	StartMin = DateTime.MinValue;
		public DateTime	StartMax = DateTime.MaxValue;
		public DateTime	StopMin = DateTime.MinValue;
		public DateTime	StopMax = DateTime.MaxValue;
		public bool		Unreconciled = false;

		public static LeaveStatusFilter NotReconciled
		{
			get
			{
				LeaveStatusFilter filter = new LeaveStatusFilter();
				filter.Unreconciled = true;
				// Only leave stopping today or later is included, together with the unreconciled
				// flag.
				filter.StopMin = DateTime.Today;
				return filter;
			}
		}

		public static LeaveStatusFilter Departing
		{
			get
			{
				LeaveStatusFilter filter = new LeaveStatusFilter();
				filter.StartMin = NullableDate.LastMonthStart;
				return filter;
			}
		}

		public static LeaveStatusFilter Returning
		{
			get
			{
				LeaveStatusFilter filter = new LeaveStatusFilter();
				filter.StopMin = NullableDate.LastMonthStart;
				return filter;
			}
		}

		public UsedLeaveSelect[] List(SqlConnection openConnection, LeaveStatusOrderByEnum orderBy)
		{
			int serverVersion = Company.GetServerVersion(openConnection);
			// Servers below version 68 get an empty array, and the procedure is never called.
			if (serverVersion < 68)
				return new UsedLeaveSelect[0];

			SqlCommand command = Data.CreateSqlCommand("spEmployeeLeaveListWithStatus", openConnection);
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@start_min", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(StartMin);
			parameters.Add("@start_max", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(StartMax);
			parameters.Add("@stop_min", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(StopMin);
			parameters.Add("@stop_max", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(StopMax);
			parameters.Add("@unreconciled", SqlDbType.Bit).Value = Unreconciled;
			parameters.Add("@order_by", SqlDbType.Int).Value = (int) orderBy;
			return UsedLeaves.List(command.ExecuteReader(), serverVersion);
		}

	}
}
