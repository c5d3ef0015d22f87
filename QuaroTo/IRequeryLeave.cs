using System;

namespace QuaroTo
{
	/// <summary>
	/// Each reason is its own bit; for example a plan and type change together arrive as 2 | 8 =
	/// 10.
	/// </summary>
	[Flags()]
	public enum RequeryLeaveReasonEnum
	{
		/// <summary>
		/// fires for the LeaveEntry being worked on
		/// </summary>
		LeaveEntryChanged = 1,
		/// <summary>
		/// fires for the LeavePlan being worked on
		/// </summary>
		LeavePlanChanged = 2,
		/// <summary>
		/// fires for the Person's LeavePlan being worked on
		/// </summary>
		EmployeeLeavePlanChanged = 4,
		TypesChanged = 8,
		ApprovalTypesChanged = 16,
		/// <summary>
		/// a leave entry's dates, or its periods or their earned amounts, changed or were deleted
		/// </summary>
		Date = 32,
		OtherPeriodsDelete = 64,
		OtherPeriodsEarnedChange = 128,
		OtherPeriodsEdit = 256,
		/// <summary>
		/// an earned-leave adjustment was added or changed
		/// </summary>
		LeaveAdjustment = OtherPeriodsEarnedChange,
		NewPerson = 512,
		PersonUnarchived = 1024,
		/// <summary>
		/// every reason at once
		/// </summary>
		EverythingChanged = ~0
	}

	/// <summary>
	/// Implementers should test each bit of the mask and requery only the matching lists.
	/// </summary>
	public interface IRequeryLeave2
	{
		/// <summary>
		/// requering leave2 requery, should requery only the types in the mask
		/// </summary>
		/// <param name="reasonMask">mask from which items have changed</param>
		void Requery(RequeryLeaveReasonEnum reasonMask);
	}

}
