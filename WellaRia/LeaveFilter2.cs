/*
 * Gathers the criteria for a leave query and writes them as parameters to a SqlCommand. The
 * criteria are bit masks for status, leave type and approval, two tri-state flags, and several
 * date ranges. The static members build common presets from a new instance, so every call returns
 * a separate object that the caller may change. FillParameters sends every field and converts each
 * date to a day count. It includes the @days switch only for server versions above 65.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using WelleFen;
namespace WellaRia
{
	public class LeaveFilter2
	{
		#region Construction
		#region Defaults
		/// <summary>
		/// By default every mask is zero and every date range spans DateTime.MinValue to
		/// DateTime.MaxValue. The presets set or-masks to int.MaxValue (0x7FFFFFFF) to set every
		/// non-sign bit.
		/// </summary>
		public LOAStatusEnum StatusOrMask = 0;
		public int TypesOfLeaveOrMask = 0;
		public int TypesOfLeaveAndMask = 0;
		public int TypesOfApprovalOrMask = 0;
		public int TypesOfApprovalAndMask = 0;
		public TriState Earned = new TriState();
		public TriState AuthorizedPreceedsFirstDayOff = new TriState();
		public DateTime Start = DateTime.MinValue;
		public DateTime Stop = DateTime.MaxValue;
		public DateTime CreatedStart = DateTime.MinValue;
		public DateTime CreatedStop = DateTime.MaxValue;
		public DateTime RequestedStart = DateTime.MinValue;
		public DateTime RequestedStop = DateTime.MaxValue;
		public bool ShowDaysInsteadOfHrs = false;
		#endregion
		/// <summary>
		/// Builds a new filter on each access, so changing the returned object never affects
		/// another caller.
		/// </summary>
		public static LeaveFilter2 Everything
		{
			get
			{
				LeaveFilter2 filter = new LeaveFilter2();
				// Casting int.MaxValue sets every LOAStatusEnum flag bit below the sign bit.
				filter.StatusOrMask = (LOAStatusEnum)int.MaxValue;
				filter.TypesOfLeaveOrMask = int.MaxValue;
				filter.TypesOfApprovalOrMask = int.MaxValue;
				return filter;
			}
		}
		public static LeaveFilter2 EverythingBetween(DateTime start, DateTime stop)
		{
			LeaveFilter2 filter = LeaveFilter2.Everything;
			filter.Start = start;
			filter.Stop = stop;
			return filter;
		}
		/// <summary>
		/// The status always includes Pending and Approved, and Denied is OR-ed in only when
		/// showDenied is true. Earned is adjusted separately from showEarned.
		/// </summary>
		public static LeaveFilter2 LeaveBetween(DateTime start, DateTime stop, bool showEarned, bool showDenied, bool showDaysInsteadOfHrs)
		{
			LeaveFilter2 filter = new LeaveFilter2();
			filter.Start = start;
			filter.Stop = stop;
			filter.StatusOrMask = LOAStatusEnum.Pending|LOAStatusEnum.Approved;
			filter.TypesOfLeaveOrMask = int.MaxValue;
			filter.TypesOfApprovalOrMask = int.MaxValue;
			filter.Earned.LowerIfFalse(showEarned);
			filter.ShowDaysInsteadOfHrs = showDaysInsteadOfHrs;

			filter.StatusOrMask = LOAStatusEnum.Pending|LOAStatusEnum.Approved;
			if(showDenied) filter.StatusOrMask |= LOAStatusEnum.Denied;
			return filter;
		}
		/// <summary>
		/// Unlike the overload above, the caller chooses the leave-type mask, and one flag controls
		/// both the Earned adjustment and whether Denied is added.
		/// </summary>
		public static LeaveFilter2 LeaveBetween(DateTime start, DateTime stop, int typesOfLeaveOrMask, bool showEarnedAndDeclined, bool showDaysInsteadOfHrs)
		{
			LeaveFilter2 filter = new LeaveFilter2();
			filter.TypesOfLeaveOrMask = typesOfLeaveOrMask;
			filter.TypesOfApprovalOrMask = int.MaxValue;
			filter.ShowDaysInsteadOfHrs = showDaysInsteadOfHrs;
			filter.Start = start;
			filter.Stop = stop;
			filter.StatusOrMask = LOAStatusEnum.Pending|LOAStatusEnum.Approved;
			filter.Earned.LowerIfFalse(showEarnedAndDeclined);
			if(showEarnedAndDeclined)
				filter.StatusOrMask |= LOAStatusEnum.Denied;
			return filter;
		}
		/// <summary>
		/// Uses the given status mask exactly, with all leave and approval types, and lowers
		/// Earned.
		/// </summary>
		public static LeaveFilter2 GetUsedLeave(LOAStatusEnum status)
		{
			LeaveFilter2 filter = new LeaveFilter2();
			filter.StatusOrMask = status;
			filter.TypesOfLeaveOrMask = int.MaxValue;
			filter.TypesOfApprovalOrMask = int.MaxValue;
			filter.Earned.Lower();
			return filter;
		}
		#endregion
		
		public void FillParameters(int serverVersion, SqlParameterCollection parameters)
		{
			parameters.Add("@earned", SqlDbType.Bit).Value = Earned.Value;
			parameters.Add("@authorized_preceeds_first_day_off", SqlDbType.Bit).Value = AuthorizedPreceedsFirstDayOff.Value;
			parameters.Add("@type_or_mask", SqlDbType.Int).Value = TypesOfLeaveOrMask;
			parameters.Add("@type_and_mask", SqlDbType.Int).Value = TypesOfLeaveAndMask;
			parameters.Add("@approval_or_mask", SqlDbType.Int).Value = TypesOfApprovalOrMask;
			parameters.Add("@approval_and_mask", SqlDbType.Int).Value = TypesOfApprovalAndMask;
			parameters.Add("@status_or_mask", SqlDbType.Int).Value = (int)StatusOrMask;
			parameters.Add("@created_start", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(CreatedStart);
			parameters.Add("@created_stop", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(CreatedStop);
			parameters.Add("@requested_start", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(RequestedStart);
			parameters.Add("@requested_stop", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(RequestedStop);
			parameters.Add("@start_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(Start);
			parameters.Add("@stop_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(Stop);
			if(serverVersion>65)
				parameters.Add("@days", SqlDbType.Bit).Value = ShowDaysInsteadOfHrs;
		}
	}
}
