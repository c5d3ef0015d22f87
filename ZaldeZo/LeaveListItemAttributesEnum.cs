using WellaRia;

namespace ZaldeZo
{
	/// <summary>
	/// The bits of LeaveListItem.Attributes that the leave lists test, under the names the lists
	/// use. The first four are EmployeeAbsenceAttributes bits; the others are the bits above
	/// them that the leave list procedures set.
	/// </summary>
	internal sealed class LeaveListItemAttributesEnum
	{
		private LeaveListItemAttributesEnum() { }
		/// <summary>Worked out by the accrual calculation, so it cannot be edited.</summary>
		public const EmployeeAbsenceAttributes CalculatedAdjustment = EmployeeAbsenceAttributes.Calculated;
		/// <summary>A manual adjustment of a balance, edited through the earned leave form.</summary>
		public const EmployeeAbsenceAttributes Adjustment = EmployeeAbsenceAttributes.AdjustmentNotLOA;
		/// <summary>Leave that is not yet approved.</summary>
		public const EmployeeAbsenceAttributes Pending = EmployeeAbsenceAttributes.Pending;
		/// <summary>A scheduled leave (used leave), opened and deleted as a leave, not as earned leave.</summary>
		public const EmployeeAbsenceAttributes UsedByFamilyOrMedical = EmployeeAbsenceAttributes.UsedLeave;
		/// <summary>Shown for information only, such as a balance carried into the period.</summary>
		public const EmployeeAbsenceAttributes Informational = (EmployeeAbsenceAttributes)65536;
		/// <summary>An entry the accrual calculation could not process.</summary>
		public const EmployeeAbsenceAttributes CannotProcess = (EmployeeAbsenceAttributes)131072;
	}
}
