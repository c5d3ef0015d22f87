using System;

namespace QuaroTo
{
	/// <summary>
	/// Bit flags; a grade and rate change together give 2 | 8 = 10.
	/// </summary>
	[Flags()]
	public enum RequeryPayReasonEnum
	{
		/// <summary>
		/// requery pay types
		/// </summary>
		TableChanged = 1,
		GradeChanged = 2,
		StepChanged = 4,
		RateChanged = 8
	}

	/// <summary>
	/// Bit flags; several changes can be combined in one mask, for example 1 | 16 = 17.
	/// </summary>
	[Flags()]
	public enum RequeryPositionReasonEnum
	{
		/// <summary>
		/// requery position changed
		/// </summary>
		PositionChanged = 1,
		PositionStatusChanged = 2,
        EmploymentStatusChanged = 4,
		EmployeePositionChanged = 8,
		FLSAStatusChanged = 16,
		PayGrade = 32
	}

	public interface IRequeryPay
	{
		/// <summary>
		/// requering pay requery, should requery only the types in the mask
		/// </summary>
		/// <param name="reasonMask"></param>
		void Requery(RequeryPayReasonEnum reasonMask);
	}

	public interface IRequeryPosition
	{
		/// <summary>
		/// requering positions requery, should requery only lists that need it
		/// </summary>
		/// <param name="reasonMask"></param>
		void Requery(RequeryPositionReasonEnum reasonMask);
	}
}
