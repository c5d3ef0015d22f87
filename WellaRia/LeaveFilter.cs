/*
 * Builds the criteria for listing employee leave entries and sends them to a stored procedure.
 * Static factories start from a new filter and set the status, leave-type and approval masks plus
 * list flags for common views; callers may then change public fields. ListAsDataReader reads the
 * server version once, picks the procedure name by it, and passes that same version to
 * FillParameters so the parameter set matches the chosen procedure. Below version 106 the flags
 * are reduced to single bit parameters; from 106 on they are sent whole, with more date-range
 * parameters added at higher versions.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	/// <summary>
	/// This is a list filter for Leaves
	/// </summary>
	public class LeaveFilter
	{
		/// <summary>
		/// Date bounds default to the extreme DateTime values. FillParameters sends every pair as a
		/// day count, but sends the PPE, first-authorized and authorized pairs only to newer
		/// servers.
		/// </summary>
		public DateTime Start = DateTime.MinValue;
		public DateTime Stop = DateTime.MaxValue;
		public DateTime CreatedStart = DateTime.MinValue;
		public DateTime CreatedStop = DateTime.MaxValue;
		public DateTime RequestedStart = DateTime.MinValue;
		public DateTime RequestedStop = DateTime.MaxValue;
		public DateTime PPEStart = DateTime.MinValue;
		public DateTime PPEStop = DateTime.MaxValue;
		public int AllUsedAfterLeaveID = int.MaxValue;
		public DateTime FirstAuthorizedStart = DateTime.MinValue;
		public DateTime FirstAuthorizedStop = DateTime.MaxValue;
		public DateTime AuthorizedStart = DateTime.MinValue;
		public DateTime AuthorizedStop = DateTime.MaxValue;
		/// <summary>
		/// FillParameters takes the days setting from Flags, so changing this field alone does not
		/// change the parameters sent.
		/// </summary>
		public bool ShowDaysInsteadOfHrs = false;



		public LOAStatusEnum StatusOrMask;
		public int TypesOfLeaveOrMask;

		/// <summary>
		/// This is both an OrMask and an AndMask ( All of or mask are required
		/// and none can be present that are not set in the or masks )
		/// </summary>
		
		public int TypesOfLeaveAndMask;

		/// <summary>
		/// In the factories, int.MaxValue sets every bit but the sign bit. The matching AndMask
		/// stays zero unless a caller sets it.
		/// </summary>
		public int TypesOfApprovalOrMask;

		/// <summary>
		/// This is both an OrMask and an AndMask ( All of or mask are required
		/// and none can be present that are not set in the or masks )
		/// </summary>
		public int TypesOfApprovalAndMask;

		
		public LeaveListFlagEnum Flags;

		/// <summary>
		/// Each get builds a new filter, so callers such as EverythingBetween can change the result
		/// without affecting anyone else. It sets all non-sign bits in the status, leave-type and
		/// approval masks and turns on all seven listed entry flags.
		/// </summary>
		public static LeaveFilter Everything
		{		
			get
			{
				LeaveFilter filter = new LeaveFilter();
				filter.StatusOrMask = (LOAStatusEnum)int.MaxValue;
				filter.TypesOfLeaveOrMask = int.MaxValue;
				filter.TypesOfApprovalOrMask = int.MaxValue;
				filter.Flags = LeaveListFlagEnum.PreviousPeriodTotals
					| LeaveListFlagEnum.Earned_UsedItem_Negative
					| LeaveListFlagEnum.Earned_ELEarned_Positive_Auto 
					| LeaveListFlagEnum.Earned_ELEarned_Positive_Manual 
					| LeaveListFlagEnum.Used_ELEarned_Negative_Limit 
					| LeaveListFlagEnum.Used_ELEarned_Negative_Manual
					| LeaveListFlagEnum.Used_UsedItem_Positive;

				return filter;
			}
		}

		/// <summary>
		/// Leaves every date bound except Start and Stop at its open default.
		/// </summary>
		public static LeaveFilter EverythingBetween(DateTime start, DateTime stop)
		{
			LeaveFilter filter = Everything;
			filter.Start = start;
			filter.Stop = stop;
			return filter;
		}

		/// <summary>
		/// Starts from approved and posted entries of every leave and approval type and always
		/// includes the two used-item flags. Each bool then adds its flags; for example, showDenied
		/// true gives a status mask of Approved, Posted and Denied.
		/// </summary>
		public static LeaveFilter LeaveBetween(DateTime start, DateTime stop, bool showPreviousTotals, bool showEarnedAutoAndPositiveManual, bool showEarnedNegativeManual, bool showDenied, bool showDaysInsteadOfHrs)
		{
			LeaveFilter filter = new LeaveFilter();
			filter.Start = start;
			filter.Stop = stop;
			filter.StatusOrMask = LOAStatusEnum.Approved|LOAStatusEnum.Posted;
			filter.TypesOfLeaveOrMask = int.MaxValue;
			filter.TypesOfApprovalOrMask = int.MaxValue;
			filter.ShowDaysInsteadOfHrs = showDaysInsteadOfHrs;
			filter.Flags =  LeaveListFlagEnum.Earned_UsedItem_Negative | LeaveListFlagEnum.Used_UsedItem_Positive;
			if (showEarnedNegativeManual)
				filter.Flags |= LeaveListFlagEnum.Used_ELEarned_Negative_Manual;
			if (showEarnedAutoAndPositiveManual)
				filter.Flags |= LeaveListFlagEnum.Earned_ELEarned_Positive_Auto | LeaveListFlagEnum.Earned_ELEarned_Positive_Manual | LeaveListFlagEnum.Used_ELEarned_Negative_Limit;
			if (showPreviousTotals)
				filter.Flags |= LeaveListFlagEnum.PreviousPeriodTotals;
			if (showDaysInsteadOfHrs)
				filter.Flags |= LeaveListFlagEnum.ShowDaysInsteadOfHours;

			filter.StatusOrMask = LOAStatusEnum.Approved|LOAStatusEnum.Posted;
			if (showDenied)
				filter.StatusOrMask |= LOAStatusEnum.Denied;
			return filter;
		}

		/// <summary>
		/// Same steps as the overload above, except that leave types come from typesOfLeaveOrMask
		/// instead of all bits.
		/// </summary>
		public static LeaveFilter LeaveBetween(DateTime start, DateTime stop, bool showPreviousTotals, bool showEarnedAutoAndPositiveManual, bool showEarnedNegativeManual, bool showDenied, bool showDaysInsteadOfHrs, int typesOfLeaveOrMask)
		{
			LeaveFilter filter = new LeaveFilter();
			filter.Start = start;
			filter.Stop = stop;
			filter.StatusOrMask = LOAStatusEnum.Approved|LOAStatusEnum.Posted;
			filter.TypesOfLeaveOrMask = typesOfLeaveOrMask;
			filter.TypesOfApprovalOrMask = int.MaxValue;
			filter.ShowDaysInsteadOfHrs = showDaysInsteadOfHrs;
			filter.Flags =  LeaveListFlagEnum.Earned_UsedItem_Negative | LeaveListFlagEnum.Used_UsedItem_Positive;
			if (showEarnedNegativeManual)
				filter.Flags |= LeaveListFlagEnum.Used_ELEarned_Negative_Manual;
			if (showEarnedAutoAndPositiveManual)
				filter.Flags |= LeaveListFlagEnum.Earned_ELEarned_Positive_Auto | LeaveListFlagEnum.Earned_ELEarned_Positive_Manual | LeaveListFlagEnum.Used_ELEarned_Negative_Limit;
			if (showPreviousTotals)
				filter.Flags |= LeaveListFlagEnum.PreviousPeriodTotals;
			if (showDaysInsteadOfHrs)
				filter.Flags |= LeaveListFlagEnum.ShowDaysInsteadOfHours;

			filter.StatusOrMask = LOAStatusEnum.Approved|LOAStatusEnum.Posted;
			if (showDenied)
				filter.StatusOrMask |= LOAStatusEnum.Denied;
			return filter;
		}
		/// <summary>
		/// Keeps every status and type but only the two manual earned-leave flags, with no date
		/// limits.
		/// </summary>
		public static LeaveFilter GetELEarnedManual()
		{
			LeaveFilter filter = new LeaveFilter();
			filter.TypesOfLeaveOrMask = int.MaxValue;
			filter.TypesOfApprovalOrMask = int.MaxValue;
			filter.StatusOrMask = (LOAStatusEnum)int.MaxValue;
			filter.Flags = LeaveListFlagEnum.Earned_ELEarned_Positive_Manual | LeaveListFlagEnum.Used_ELEarned_Negative_Manual;
			return filter;
		}
		/// <summary>
		/// Includes every status. includeELEarnedEntries adds only the negative manual earned-leave
		/// flag.
		/// </summary>
		public static LeaveFilter GetUsedLeave(bool includeELEarnedEntries)
		{
			LeaveFilter filter = new LeaveFilter();
			filter.TypesOfLeaveOrMask = int.MaxValue;
			filter.TypesOfApprovalOrMask = int.MaxValue;
			filter.StatusOrMask = (LOAStatusEnum)int.MaxValue;
			filter.Flags = LeaveListFlagEnum.Earned_UsedItem_Negative
				| LeaveListFlagEnum.Used_UsedItem_Positive;
			if (includeELEarnedEntries)
				filter.Flags |= LeaveListFlagEnum.Used_ELEarned_Negative_Manual;
			
			return filter;
		}
		/// <summary>
		/// As above, but the status mask is taken directly from status.
		/// </summary>
		public static LeaveFilter GetUsedLeave(bool includeELEarnedEntries, LOAStatusEnum status)
		{
			LeaveFilter filter = new LeaveFilter();
			filter.TypesOfLeaveOrMask = int.MaxValue;
			filter.TypesOfApprovalOrMask = int.MaxValue;
			filter.Flags = LeaveListFlagEnum.Earned_UsedItem_Negative
				| LeaveListFlagEnum.Used_UsedItem_Positive;
			if (includeELEarnedEntries)
				filter.Flags |= LeaveListFlagEnum.Used_ELEarned_Negative_Manual;
			filter.StatusOrMask = status;
			
			return filter;
		}
		/// <summary>
		/// This will use spEmployeeLeaveList or spEmployeeLeaveList2 based on the filter
		/// parameters
		/// </summary>
		/// <param name="openConnection">an open connection to use</param>
		/// <param name="authorizedParam">the authorized output param of the stored procedure.
		/// To get information from this, you have to read the reader first.</param>
		/// <returns>an open data reader</returns>
		public IDataReader ListAsDataReader(SqlConnection openConnection, int batchID, out SqlParameter authorizedParam)
		{
			// This one version value decides both the procedure name and, through FillParameters,
			// which parameters are added, so both must see the same number.
			int serverVersion = Company.GetServerVersion(openConnection);
			string spName;
			if (serverVersion >= 106)
				spName = "spEmployeeLeaveList2";
			else
				spName = "spEmployeeLeaveList";

			// The batch ID goes in before the filter parameters, and the @authorized output
			// parameter after them.
			SqlCommand command = Data.CreateSqlCommand(spName, openConnection);
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@batch_id", SqlDbType.Int).Value = batchID;
			FillParameters(serverVersion, parameters);
			authorizedParam = parameters.Add("@authorized", SqlDbType.Bit);
			authorizedParam.Direction = ParameterDirection.Output;

			// Returns the reader from Data.ExecuteReaderRetryDeadlock unconsumed; the caller must
			// read and close it.
			return Data.ExecuteReaderRetryDeadlock(command);
		}
		/// <summary>
		/// Adds the mask and date parameters that every version takes, then the version-specific
		/// ones. Dates pass through NullableDate.ConvertDateTimeToDaysPast1900 and are sent as
		/// ints.
		/// </summary>
		private void FillParameters(int serverVersion, SqlParameterCollection parameters)
		{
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

			if (serverVersion < 106)
			{
				// Both start as TriState.Null. Only the flag combinations listed below change
				// them, so any other combination sends both at their initial value.
				TriState earned = TriState.Null;
				TriState adjustment = TriState.Null;
				// Masks Flags with 126 and needs an exact match. For example, a masked value of 12
				// raises both earned and adjustment, while 10 matches no case.
				switch ((int)Flags & 126)
				{
					case 2:
						adjustment.Lower();
						earned.Raise();
						break;
					case 12:
						earned.Raise();
						adjustment.Raise();
						break;
					case 14:
						earned.Raise();
						break;
					case 48:
						earned.Lower();
						adjustment.Raise();
						break;
					case 60:
						adjustment.Raise();
						break;
					case 64:
						adjustment.Lower();
						earned.Lower();
						break;
					case 66:
						adjustment.Lower();
						break;
					case 98:
						earned.Lower();
						break;
				}
				// Each parameter is added only above its own version threshold. For example,
				// version 94 gets @days and @adjustment but not @flags.
				if (serverVersion > 65)
					parameters.Add("@days", SqlDbType.Bit).Value = (Flags & LeaveListFlagEnum.ShowDaysInsteadOfHours) != 0;
				if (serverVersion > 93)
					parameters.Add("@adjustment", SqlDbType.Bit).Value = adjustment.Value;
				if (serverVersion >= 110)
					parameters.Add("@flags", SqlDbType.Int).Value = (Flags & LeaveListFlagEnum.PreviousPeriodTotals) != 0;
				// AuthorizedPreceedsFirstDayOff wins when both ordering flags are set; with
				// neither set, the value stays at its initial Null state.
				TriState authorizedPrecedsFirstDayOff = TriState.Null;
				if ((Flags & LeaveListFlagEnum.AuthorizedPreceedsFirstDayOff) != 0)
					authorizedPrecedsFirstDayOff.Raise();
				else if ((Flags & LeaveListFlagEnum.FirstDayOffPreceedsAuthorized) != 0)
					authorizedPrecedsFirstDayOff.Lower();
				parameters.Add("@authorized_preceeds_first_day_off", SqlDbType.Bit).Value = authorizedPrecedsFirstDayOff.Value;
				parameters.Add("@earned", SqlDbType.Bit).Value = earned.Value;
			}
			else
			{
				// From version 106 the whole flag set goes as one int, together with the PPE range
				// and leave ID. The first-authorized range is added at 128 and the authorized
				// range at 136.
				parameters.Add("@flags", SqlDbType.Int).Value = Flags;
				parameters.Add("@ppe_start", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(PPEStart);
				parameters.Add("@ppe_stop", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(PPEStop);
				parameters.Add("@all_used_after_leave_id", SqlDbType.Int).Value = AllUsedAfterLeaveID;
				if (serverVersion >= 128)
				{
					parameters.Add("@first_authorized_start", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(FirstAuthorizedStart);
					parameters.Add("@first_authorized_stop", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(FirstAuthorizedStop);
				}
				if (serverVersion >= 136)
				{
					parameters.Add("@authorized_start", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(AuthorizedStart);
					parameters.Add("@authorized_stop", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(AuthorizedStop);	
				}
			}
		}
	}
}
