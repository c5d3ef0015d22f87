/*
 * Enumerations shared across the program: some are plain code lists, others are bit sets whose
 * powers of two are combined with | and tested with &. Several declare aliases that share one
 * numeric value, and only some carry [Flags], which mainly changes how ToString prints combined
 * values.
 */
using System;

namespace WellaRia
{
	/// <summary>
	/// Bit values without [Flags]; UserSettings sets this mask to int.MaxValue, which covers all
	/// three bits (0x7).
	/// </summary>
	public enum AbsenceInformationEnum
	{
		HoursOfAbsence = 0x1,
		CountOfOccurrences = 0x2,
		CostOfAbsence = 0x4,
	}

	/// <summary>
	/// ReadWrite is 3 and All is 15; Grant (16) lies outside All and must be added separately, and
	/// Prohibit is another name for 0.
	/// </summary>
	public enum AttributeValueEnum
	{
		None = 0,
		Read = (1 << 0),
		Write = (1 << 1),
		Create = (1 << 2),
		Delete = (1 << 3),
		Grant = (1 << 4),
		ReadWrite = Read | Write,
		All = Read | Write | Create | Delete,
		Prohibit = None,
	}

	public enum AutoLeaveApproveEnum
	{
		Never = 0,
		Always = 1,
		IfNoManager = 2,
	}

	/// <summary>
	/// UserSettings.BatchIDMethod defaults to EmployeeNumber (2), not to the zero member SSN.
	/// </summary>
	public enum BatchIDMethodEnum
	{
		SSN = 0,
		EmployeeID = 1,
		EmployeeNumber = 2,
	}

	public enum BatchSubordinatesForCurrentUserOptionEnum
	{
		Zero = 0x0,
		IncludeUser = 0x1,
		IncludeCoworkers = 0x2,
		ExcludeIndirect = 0x4,
		IncludeDelegatedSubordinates = 0x8,
	}

	/// <summary>
	/// Numbering starts at 1, so an unset value of 0 matches no member.
	/// </summary>
	public enum BenefitEnrollmentEnum
	{
		Notified = 1,
		Eligible = 2,
		Enrolled = 3,
		Expired = 4,
		Declined = 5,
	}

	public enum CheckListNewHireFieldEnum
	{
		Employee = 1,
		Item = 2,
		DateCompleted = 4
	}

	public enum ClockInOutEnum
	{
		In = 1,
		Out = 2,
	}

	/// <summary>
	/// CommonPermission
	/// </summary>
	public enum CommonPermissionEnum
	{
		IsDBOwner = 0x1,
		CanAddEmployee = 0x2,
		CanDeleteEmployee = 0x4,
		HasSubordinates = 0x8,
		HasIndirectSubordinates = 0x10,
		CanApproveTime = 0x20,
		CanApproveLeave = 0x40,
		IdentifiedUser = 0x80,
		HasDirectSubordinates = 0x100,
		HasEffectiveSubordinates = 0x200,
		CanApproveExpenses = 0x400,
		HasManager = 0x800,
		CanAddApprovedLeaveForSelf = 0x1000,
		CanOnlySeeLeaveForSelf = 0x2000,
		/// <summary>
		/// 0x8 | 0x10 | 0x100 | 0x200 = 0x318; (flags &amp; HasAnyKindOfSubordinates) != 0 is true
		/// when any one of the four bits is set, while comparing for equality requires all four.
		/// </summary>
		HasAnyKindOfSubordinates = HasSubordinates | HasIndirectSubordinates | HasDirectSubordinates | HasEffectiveSubordinates,
		IsSysAdmin = 0x4000,
		CanEditEmployee = 0x8000,
		None = 0,
	}

	/// <summary>
	/// UserSettings.CompReportFlags starts at int.MaxValue, which includes all four named bits
	/// (0xF) plus unnamed ones.
	/// </summary>
	[Flags]
	public enum CompReportFlagsEnum
	{
		None = 0,
		IncludeEmployerPremiums = 0x1,
		IncludeRecurringBonusesAndAdjustments = 0x2,
		IncludeOneTimeBonusesAndAdjustments = 0x4,
		Round = 0x8
	}

	public enum CompanyFlagEnum
	{
		ShowWizardOnStartup = 0x1,
		Annualize = 0x4,
		OnReportsRoundPayToDollar = 0x8,
		IncludeSignatureLinesOnTimecard = 0x10,
		OneEntryPerLine = 0x2,
		OneDayPerLineStandard = 0x20,
		/// <summary>
		/// Combines 0x2 and 0x20 into 0x22, so a test for it with &amp; must check that both bits
		/// are present.
		/// </summary>
		OneDayPerLineHMM = OneEntryPerLine | OneDayPerLineStandard,
		DontRoundThirdsOfHoursToTensOfMinutes = 0x40,
		LeavePPE = 0x80,
		/// <summary>
		/// If user selects the wrong shift when punching a missed punch,
		/// the clock will go into negative hours. The combination of shift 
		/// not being punched and this flag being checked, will cause the software 
		/// to not round the missed punches to that shift and instead will extend the 
		/// actual punches.
		/// </summary>
		MissedPunchEndShift = 0x200,
		MissedPunchDoNothing = 0x400,
		/// <summary>
		/// 0x200 | 0x400 = 0x600; AND the company flags with it to read the missed-punch choice as
		/// one value.
		/// </summary>
		MissedPunchMask = MissedPunchEndShift | MissedPunchDoNothing,
		DontBreakTimeIntoDaysWhenRounding = 0x1000,
		ShowLeaveSummariesInDays = 0x2000,
		/// <summary>
		/// Aliases that share the values of ShowWizardOnStartup and
		/// IncludeSignatureLinesOnTimecard, so a switch with case labels for both names of one
		/// value does not compile.
		/// </summary>
		ShowWizOnStartup = ShowWizardOnStartup,
		TimecardSignatures = IncludeSignatureLinesOnTimecard,
	}

	/// <summary>
	/// CourseCellStatus
	/// </summary>
	public enum CourseCellStatusEnum
	{
		Normal = 0,
		Warning = 1,
		Error = 2,
	}

	[Flags]
	public enum CourseCreditFilterEnum
	{
		None = 0x0,
	}

	public enum CourseCreditFlagEnum
	{
		None = 0x0,
	}

	[Flags]
	public enum CourseFilterFlagEnum
	{
		None = 0x0,
		DontClearBatch = 0x1,
		SortByEmployee = 0x2,
	}

	public enum CustomFieldAttributeEnum
	{
		/// <summary>
		/// Nullable is 256, just above IndexMask (255), so it can be OR'ed with a low-byte control
		/// kind: Nullable | ComboDepartment = 260, and 260 &amp; IndexMask gives back 4.
		/// </summary>
		Nullable = 256,
		Radio = 1,
		Checkboxes = Radio << 1,
		ComboCustom = 3,
		ComboDepartment = 4,
		ComboDivision = 5,
		ComboLocation = 6,
		ComboEmployee = 7,
		/// <summary>
		/// Textarea and LongDate equal Radio (1) and Time equals Checkboxes (2), so these cannot be
		/// told apart by number, and Enum.ToString may return any name that shares a value.
		/// </summary>
		Textarea = Radio,
		LongDate = Radio,
		Time = Checkboxes,
		/// <summary>
		/// The low bits hold the control kind above (or, for decimals, the fixed places); 0
		/// (IndexCustom) is the plain control of the field's type.
		/// </summary>
		IndexMask = 255,
		IndexCustom = 0,
		// The names the custom field screens and filters use for the same values.
		AttributeMask = IndexMask,
		CustomFieldControlMask = IndexMask,
		Optional = Nullable,
		UnspecifiedAllowed = Nullable,
		RadioButtonGroup = Radio,
		Select_RadioButtons = Radio,
		Comment_YesNo = Radio,
		CheckBoxGroup = Checkboxes,
		Select_Checkboxes = Checkboxes,
		Comment_MultipleChoice = Checkboxes,
		SelectboxCustomSpecify = ComboCustom,
		Select_DropDown_MultipleOpt = ComboCustom,
		Comment_Text = ComboCustom,
		SelectboxDepartment = ComboDepartment,
		Department = ComboDepartment,
		Lookup_Departments = ComboDepartment,
		SelectboxDivision = ComboDivision,
		Division = ComboDivision,
		Lookup_Divisions = ComboDivision,
		SelectboxLocation = ComboLocation,
		Location = ComboLocation,
		Lookup_Locations = ComboLocation,
		SelectboxEmployee = ComboEmployee,
		Employee = ComboEmployee,
		Lookup_Employees = ComboEmployee,
		TextArea = Textarea,
		Text_MultiLine = Textarea,
		IsLong = Textarea,
		IndexIsLong = Textarea,
		LongDateFormat = LongDate,
		DateTime_ShowLongDate = LongDate,
		ShowTimeAndDate = Time,
		DateTime_UseTime = Time,
	}

	public enum CustomFieldType
	{
		Integer = 1,
		Decimal = 2,
		Checkbox = 3,
		/// <summary>
		/// Boolean is an alias of Checkbox (3).
		/// </summary>
		Boolean = Checkbox,
		Date = 5,
		Text = 167,
	}

	/// <summary>
	/// The underlying type is ushort, so every value must stay within 0 to 65535.
	/// </summary>
	public enum CustomReportBasisEnum : ushort
	{
		TabularEmployeeReport = 1,
		EmploymentHistory = 2,
		AccountsReceivable = 3,
		PaymentSummary = 4,
		InsuranceEnrollment = 5,
		EmploymentHistoryForEmployee = 6,
		InvoiceSummary = 7,
		EmployeesWithInsufficientFunds = 8,
		AdvancePayEmployees = 9,
		ConsolidatedSummaryForOneTypeOfLeave = 10,
		ContinuingEducationDetail = 11,
		TimecardExceptions = 12,
		OccurrenceDetail = 13,
		PunchAnalysis = 14,
		LeavesOfAbsence = 15,
		TrainingSummary = 16,
		ContinuingEducationSummary = 17,
		TrainingDetail = 18,
		PerformanceReviewHistory = 19,
	}

	public enum CustomReportFlagEnum
	{
		Default = 0x1
	}

	public enum CustomReportMenuEnum : int
	{
		Benefits = 0x0,
		Certifications = 0x1,
		Compensation = 0x2,
		Modified = 0x3,
		Employment = 0x4,
		EmploymentDetail = 0x5,
		ExpensesAndLiabilities = 0x6,
		Languages = 0x7,
		Licensing = 0x8,
		LeaveListsAndCalendars = 0x9,
		LeaveSummaries = 0xA,
		LostTimeAnalysis = 0xB,
		Occurrences = 0xC,
		PerformanceReviews = 0xD,
		Receivables = 0xE,
		SeniorityAnniversaries = 0xF,
		TasksAndReminders = 0x10,
		Training = 0x11,
		ContinuingEducation = 0x12,
		TimeCards = 0x13,
	}

	/// <summary>
	/// DeleteObjectEnum
	/// </summary>
	public enum DeleteObjectEnum
	{
		Location = 1,
		Shift = 2,
		Department = 3,
		Division = 4,
		Position = 5,
		TimeSchema = 6,
		PositionStatus = 7,
		HolidayPlan = 8,
		CourseType = 9,
		CreditType = 10,
	}

	public enum ECPivotOptionEnum
	{
		None = 0,
		HideRowIfEmpty = 1,
		RemovePositionsIfSame = 2,
	}

	/// <summary>
	/// EmployeeAbsenceAttributes
	/// </summary>
	public enum EmployeeAbsenceAttributes
	{
		/// <summary>
		/// Powers of two used as bits, listed out of order: AdjustmentNotLOA is 4096 and CompTime
		/// is 16384, and no member has 8192.
		/// </summary>
		Leave = 1,
		Tardiness = 2,
		Calculated = 4,
		EarnedLeave = 8,
		UsedLeave = 16,
		InitialBalance = 32,
		AdjustmentNotLOA = 4096,
		LimitAdjustment = 64,
		CalculatedCredit = 128,
		Excused = 256,
		Pending = 512,
		Approved = 1024,
		Denied = 2048,
		CompTime = 16384,
	}


	public enum EmployeeBenefitDataEnum
	{
		EmployeePremiums = 1,
		EmployerPremiums = 2,
		/// <summary>
		/// 3, the union of both premium bits.
		/// </summary>
		TotalPremiums = EmployeePremiums | EmployerPremiums,
	}
}
