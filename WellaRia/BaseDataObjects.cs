/*
 * Defines the shared vocabulary of the WellaRia namespace: enumerations for report fields,
 * statuses, features, permissions and options, along with custom-field, list-item and
 * report-template interfaces and two delegate types. Nothing here holds state or runs logic; these
 * types only carry values between other code. Many enums are bit masks whose members are separate
 * powers of two, combined with | and tested with &. Others are sequential codes compared for
 * equality. Several enums give one number more than one name, and unassigned members take the
 * previous value plus one, so inserting or reordering members can shift later numbers.
 */
using System;

using WelleFen;

namespace WellaRia
{
	/// <summary>
	/// Each member is a distinct power of two from 1 to 262144 (bits 0 through 18), so several
	/// fields can share one int, for example Provider | Plan | Coverage = 7. Without the Flags
	/// attribute, ToString on such a combination prints 7, not the member names.
	/// </summary>
	public enum EmployeeBenefitFieldEnum
	{
        Provider = 1,
        Plan = 2,
        Coverage = 4,
        EmployeePremium = 8,
        EmployerPremium = 16,
        IndividualPolicyNumber = 32,
        GroupPolicyNumber = 64,
        Eligible = 128,
        Notified = 256,
        Expires = 512,
        FirstEnrolled = 1024,
        LastEnrolled = 2048,
        Declined = 4096,
        Note = 8192,
        Employee = 16384,
        Benefit = 32768,
        Enrollment = 65536,
        DOB = 131072,
        Volume = 262144,
	}
    
	/// <summary>
	/// Sum is 1 and the rest count up from it, so Count is 5 and a default value of 0 names no
	/// function.
	/// </summary>
	public enum EmployeeBenefitFunctionEnum
	{
		Sum = 1,
		Average,
		Minimum,
		Maximum,
		Count
	}
    
	/// <summary>
	/// Location is 1 and the others count up, so Race is 13 and a default 0 names no axis.
	/// </summary>
	public enum EmployeeBenefitReportAxisEnum
	{
		Location = 1,
		Division,
		Department,
		Manager,
		Insurance,
		ZIP,
		GroupNumber,
		Provider,
		Plan,
		Coverage,
		Gender,
		Position,
		Race
	}
    
	/// <summary>
	/// Hire is 1 and None is 0, so a default-initialized value reads as None; listing None second
	/// does not change it.
	/// </summary>
	public enum EmployeeCompensationEventStartFlagEnum
	{
		Hire = 1,
		None = 0,
	}
    
	public enum EmployeeCompensationEventStopFlagEnum
	{
		Terminated = 1
	}
    
	/// <summary>
	/// Members are distinct powers of two but declared out of numeric order. Note is 4 and
	/// OtherCompensation 8, and AnnualizedPay (bit 22) is listed after FLSAStatus (bit 23). Bits 8
	/// through 19 are unused, and a new member needs a free bit so that combinations stay
	/// unambiguous.
	/// </summary>
	public enum EmployeeCompensationFieldEnum
	{
        Start = 1,
        Stop = 2,
        StartEvent = 64,
		StopEvent = 128,
		Position = 16,
		PositionStatus = 1048576,
		EmploymentStatus = 2097152,
		FLSAStatus = 8388608,
		AnnualizedPay = 4194304,
		HourlyPay = 32,
		OtherCompensation = 8,
		Note = 4
	}
    
    /// <summary>
    /// All is 1 | 2 | 8 = 11, so bit 4 is unassigned and All is the union of the three statuses,
    /// not a fourth status.
    /// </summary>
    [Flags()]
	public enum EmployeeCourseEventStatusEnum
    {
		Approved = 1,
		Denied = 2,
		Pending = 8,
		All = Approved | Denied | Pending,
    }

    /// <summary>
    /// None is 0, so HasFlag(None) is true for every value; test single options with &amp; instead.
    /// </summary>
    [Flags()]
	public enum EmployeeCourseFilterFlagEnum
	{
		None = 0,
		ListExtendedPersonColumnsInOtherRecordset = 1,
		ExcludeEmployeesWhoMetAllRequirements = 2,
		ExcludeEntriesThatMetRequirements = 4,
		ListCreditsInOtherRecordset = 8,
		ExcludeEmployeesWhoCompletedAllCourses = 16
	}
    
	/// <summary>
	/// SSN takes 0, so a default-initialized value selects SSN rather than meaning unset.
	/// </summary>
	public enum EmployeeIdentificationColumnEnum
	{
		SSN,
        EmployeeID,
        EmployeeNumber
    }

    /// <summary>
    /// Backed by long, so bits past 31 are available. Bits 0x800, 0x1000, 0x800000 and 0x1000000
    /// are unused. All ORs every named section and equals 0xE7FE7FF, and a section added later
    /// stays out of All unless it is added to that expression too.
    /// </summary>
    [Flags()]
    public enum EmployeeProfileReportSectionEnum : long
    {
        None = 0L,
        WorkInfo = 0x01L,
        HomeInfo = 0x02L,
        PersonalInfoAndImmigration = 0x04L,
        OrganizationalInfo = 0x08L,
        SecurityInfo = 0x10L,
        Employment = 0x20L,
        CompensationAndPayroll = 0x40L,
        Termination = 0x80L,
        ScheduleReviews = 0x100L,
        Portrait = 0x200L,
        ContinuingEducation = 0x400L,
        Certifications = 0x2000L,
        Licenses = 0x4000L,
        TestResults = 0x8000L,
        TrainingHistory = 0x10000L,
        Unions = 0x20000L,
        Skills = 0x40000L,
        SuccessionPlanning = 0x80000L,
        NewHireChecklist = 0x100000L,
        ExitChecklist = 0x200000L,
        CustomFields = 0x400000L,
        Notes = 0x2000000L,
        PerformanceReviews = 0x4000000L,
        EducationHistory = 0x8000000L,
        All = WorkInfo | HomeInfo | PersonalInfoAndImmigration | OrganizationalInfo | SecurityInfo | Employment | CompensationAndPayroll
            | Termination | ScheduleReviews | Portrait | ContinuingEducation | Certifications | Licenses | TestResults | TrainingHistory
            | Unions | Skills | SuccessionPlanning | NewHireChecklist | ExitChecklist | CustomFields | Notes | PerformanceReviews | EducationHistory
    }

	/// <summary>
	/// Default is 1, not 0, so a zero value names no member.
	/// </summary>
	public enum EmployeeProjectFlagEnum
	{
		Default = 1
	}
    
	[Flags()]
	public enum EmployeeReviewListFlagEnum
	{
		None = 0,
		Extended = 0x01
	}
    
	/// <summary>
	/// The three options are independent bits, e.g. ExcludeBlankRows | ShowColsAsNests = 5, which
	/// leaves DontAdjustStartStop clear.
	/// </summary>
	[Flags()]
	public enum EmployeeTimeDayPerRowFlagEnum
	{
		None = 0,
		ExcludeBlankRows = 0x01,
		DontAdjustStartStop = 0x02,
		ShowColsAsNests = 0x04
	}
    
	/// <summary>
	/// ApprovedWithChanges is 5, which is Approved (1) plus bit 4. A bitwise test for Approved
	/// therefore also matches it, while equality keeps the four statuses apart.
	/// </summary>
	public enum EmployeeTimeStatusEnum
	{
		Approved = 1,
		Denied = 2,
		ApprovedWithChanges = 5,
		Pending = 8
	}
    
	/// <summary>
	/// Never is 0, the value with no option set; each other member is its own bit, so FlagTimeOver
	/// | FlagTimeUnder = 0x0C sets both.
	/// </summary>
	[Flags()]
	public enum EnforceShiftLengthFlagEnum
	{
		Never = 0,
		DaysWithLeave = 0x01,
		DaysWithTime = 0x02,
		FlagTimeOver = 0x04,
		FlagTimeUnder = 0x08,
		IgnoreShiftsUnder8Hours = 0x10,
        IgnoreTimeSheets = 0x20
	}
    
	/// <summary>
	/// All is 0, so a default-initialized value is All; Available and CheckedOut are plain codes 1
	/// and 2.
	/// </summary>
	public enum EquipmentAvailabilityEnum
	{
		All = 0,
		Available = 1,
		CheckedOut = 2
	}
    
	/// <summary>
	/// Members are out of numeric order, with Make at 0x10 and Model and Number at 4 and 8, but
	/// together they take every bit from 0 through 30 exactly once. The next bit, 0x80000000, does
	/// not fit a positive int, so this int-backed enum has no room for another single-bit member.
	/// </summary>
	public enum EquipmentPropertyEnum
	{
		Manufacturer = 1,
		Issuer = 2,
		Make = 0x10,
		Model = 4,
		Number = 8,
		Year = 0x400000,
		VIN = 0x200000,
		SerialNumber = 0x20,
		SerialNumber2 = 0x800000,
		ServiceTag = 0x40,
		LastServicedDate = 0x80,
		Pin = 0x100,
		Service = 0x200,
		SIMM = 0x400,
		IMEI = 0x800,
		Accessories = 0x1000,
		CVV = 0x2000,
		NameOnCard = 0x4000,
		ServiceStart = 0x8000,
		Expiration = 0x10000,
		BillingAddress = 0x20000,
		PurchaseLimit = 0x40000,
		DailyLimit = 0x80000,
		TotalLimit = 0x100000,
		IP = 0x1000000,
		UICC = 0x2000000,
		Provider = 0x4000000,
		Role = 0x8000000,
		ComputerRelated = 0x10000000,
		Location = 0x20000000,
		UserFields = 0x40000000
	}
    
	public enum EquipmentTypeFlagEnum
	{
		Restricted = 1
	}
    
	/// <summary>
	/// None is 0 and declared last, which does not change any value because every member is
	/// explicit. The other members are bits 1 through 16 without the Flags attribute.
	/// </summary>
	public enum ExpenseAccountFlagEnum
    {
		Reimbursable = 1,
		Accumulated = 2,
		ProjectTracking = 4,
		RequiresApproval = 8,
		VisibleOnWeb = 16,
		None = 0,
    }
    
    /// <summary>
    /// All is 16, a bit of its own. Self | Subordinates | NonSubordinates | Others is 15 and does
    /// not equal All.
    /// </summary>
    [Flags()]
	public enum ExpenseApprovalEnum
    {
		Self = 1,
		Subordinates = 2,
		NonSubordinates = 4,
		Others = 8,
		All = 16,
        ApprovedUnreimbursedExpensesExist = 32,
		PendingUnreimbursedExpensesExist = 64
    }
    
	/// <summary>
	/// Defined is 1, OldTraining 2 and DefinedMask 3. So value &amp; DefinedMask keeps just those
	/// two bits and gives 0 for Undefined.
	/// </summary>
	public enum ExtendedFeatureEnum
    {
		Undefined,
		Defined,
		OldTraining,
		DefinedMask = Defined | OldTraining,
    }
    
	/// <summary>
	/// Each base feature is one bit from 0x01 to 0x20000, and the members after the comment reuse
	/// those values, so Leave, Vacation and PaidLeave are one number. Enum.Parse accepts any alias.
	/// ToString returns one of the equal names without a guaranteed choice, so a name may change on
	/// a round trip.
	/// </summary>
	[Flags()]
	public enum FeatureEnum : long
	{
		Leave = 0x01,
		Timecards = 0x02,
		Benefits = 0x04,
		PositionControl = 0x08,
		EducationTraining = 0x10,
		ReviewsCommunication = 0x20,
		SkillsUnions = 0x40,
		Succession = 0x80,
		EmergencyContacts = 0x100,
		PersonalInformation = 0x0200,
		Equipment = 0x400L,    // 0x0400L
		USFeatures = 0x800L,   // 0x0800L
		Tardiness = 0x1000L,   // 0x1000L
		Portraits =  0x02000L, // 0x2000L
		Projects =   0x04000L, // 0x4000L
		BenefitsInvoicing = 0x8000L,
		COBRA = 0x10000L,
        Expenses = 0x20000L,
		// Callers name the features after the pages and reports they unlock.
		Vacation = Leave,
		PaidLeave = Leave,
		Timecard = Timecards,
		TimeAttendance = Timecards,
		ClassicBenefit = Benefits,
		BenefitsTracking = Benefits,
		Compensation = PositionControl,
		EmployeeCompensation = PositionControl,
		Payroll = PositionControl,
		Training = EducationTraining,
		Certifications = EducationTraining,
		LicensesAndTests = EducationTraining,
		Review = ReviewsCommunication,
		ReviewTypes = ReviewsCommunication,
		Appraisal = ReviewsCommunication,
		Skill = SkillsUnions,
		Unions = SkillsUnions,
		Union = SkillsUnions,
		SuccessorStages = Succession,
		EmergencyContact = EmergencyContacts,
		Personal = PersonalInformation,
		EEO = USFeatures,
		EmployerEEOIDs = USFeatures,
		Occurrence = Tardiness,
		Photos = Portraits,
		Project = Projects,
		BenefitInvoice = BenefitsInvoicing,
		Receivables = BenefitsInvoicing,
		Expense = Expenses,
	}

    /// <summary>
    /// Long-backed single bits from 0x01 to 0x1000 with None as 0, without the Flags attribute.
    /// ProfessionalLeave is written with fewer digits but is the same 2048 its comment shows.
    /// </summary>
    public enum FeatureXtraEnum: long
    {
		None = 0x00000L,
		VacationLeave = 0x00001L,
		PTOLeave =      0x00002L,
		SickLeave =     0x00004L,
		PersonalLeave = 0x00008L,
		OtherLeave =    0x00010L,
		FederalFMLA =   0x00020L, // 32
		StateFMLA =     0x00040L, // 64
		STD =           0x00080L, // 128
		LTD =           0x00100L, // 256
		WorkComp =      0x00200L, // 512
		CompTime =      0x00400L, // 1024
        ProfessionalLeave = 0x0800L, // 2048
        AnnualLeave = 0x01000L, // 4096
    }

    public enum FieldTypeEnum
	{
		FixedPerson = 1,
		CustomPerson
    }

    /// <summary>
    /// ReturnAllAsBlank is 1 and PrependSemiColon takes 2 implicitly, so these are codes, not bits.
    /// </summary>
    public enum FilterCriteriaEmployeeDescriptionOptionEnum
	{
		None = 0,
		ReturnAllAsBlank = 1,
		PrependSemiColon
    }
    
	public enum FilterCriteriaEnum
	{
		Employees = 1,
        Leave
	}
    
	/// <summary>
	/// Is is 1 and IsNot takes 2 implicitly; from Like on, each value is the next power of two. So
	/// all thirteen are distinct bits that can be combined, e.g. Is | IsNot | Like = 7.
	/// </summary>
	public enum FilterCriterionOperationEnum
	{
		Is = 1,
		IsNot,
		Like = 4,
		NotLike = 8,
		Between = 16,
		LessThan = 32,
		LessThanOrEqualTo = 64,
		GreaterThan = 128,
		GreaterThanOrEqualTo = 256,
		IsTrue = 512,
		IsFalse = 1024,
		Includes = 2048,
		Excludes = 4096
    }
    
	/// <summary>
	/// Single bits 1 to 16, so two members can share one value, e.g. BatchID | Date = 5.
	/// </summary>
	public enum FilterFormMaskEnum
	{
		BatchID = 1,
		PersonID = 2,
		Date = 4,
		Period = 8,
        Other = 16
	}
    
	/// <summary>
	/// None is 0 and Manager 1, and the rest follow implicitly: Department 2, Division 3, Shift 4,
	/// Location 5, Reason 6.
	/// </summary>
	public enum GroupByFieldEnum
	{
		None = 0,
		Manager = 1,
		Department,
		Division,
		Shift,
		Location,
        Reason
	}
    
    // delegate for callbacks
	public delegate ReportColumnCollection GetReportColumnCollectionDelegate(System.Data.SqlClient.SqlConnection openConnection);


    /// <summary>
    /// RoleMask is a PersonRoleEnum, a Flags enum, so one field can cover several roles, e.g.
    /// Employee | Applicant = 3. CopyFieldID has only a getter, so this interface offers no way to
    /// set it.
    /// </summary>
    public interface ICustomField
	{
		string Field { get; set; }
		PersonRoleEnum RoleMask { get; set; }
		CustomFieldType TypeID { get; set; }
		CustomFieldAttributeEnum Attributes { get; set; }
		NullableInt CopyFieldID { get; }
		#region Base Method Wrapper Properties

		int PermissionAttributeID { get; set; }
		#endregion
	}
    /// <summary>
    /// Sits at the end of a chain: ICustomFieldSelect extends ICustomFieldX, which extends
    /// ICustomField. An implementer must supply Order, FieldID, LookupFieldID and every
    /// ICustomField member.
    /// </summary>
    public interface ICustomFieldSelect: ICustomFieldX
	{
		int Order { get; set; }
	}
    public interface ICustomFieldX: ICustomField
	{
		#region Base Method Wrapper Properties

		int FieldID { get; set; }
		NullableInt LookupFieldID { get; }
		#endregion
	}
    /// <summary>
    /// Flags is typed as a plain int, so an enum value assigned to it needs an explicit cast.
    /// </summary>
    public interface IEmployeeCompensationEvent : IListItem
    {
        int Order { get; set; }
        int Flags { get; set; }
        string Event { get; set; }
        int EventID { get; set; }
    }

    public enum InjuryFilterFlagEnum 
    { 
        Extended = 1,
        DoNotClearBatch
    }

	public enum InjuryFlagEnum
	{
		EmergencyRoom = 1,
		HospitalizedOvernight
	}
    /// <summary>
    /// Takes title, first, middle, last, suffix and credentials strings in that order and returns
    /// an int. Because all six are strings, swapped arguments compile without error.
    /// </summary>
    public delegate int InsertPersonDelegate(string title, string first, string middle, string last, string suffix, string credentials);
    /// <summary>
    /// Coverage, Note, Plan and Provider are 1 to 4 by implicit numbering. LastEnrolled has no
    /// value of its own, so it becomes 96, one past FirstEnrolled, and IndividualPolicayNumber
    /// becomes 10004. The values 93 to 99 equal the COBRA members of PeopleFieldEnum, so a cast
    /// between the two enums maps these members onto each other.
    /// </summary>
    public enum InsuranceBenefitFieldEnum
    {
        Coverage = 1,
        Note,
        Plan,
        Provider,
        Declined = 97,
        Eligible = 93,
        Expires = 98,
        FirstEnrolled = 95,
        LastEnrolled,
        Notified = 94,
        EligibilityAndEnrollment = 99,
        Active = 10001,
        GroupPolicyNumber = 10003,
        IndividualPolicayNumber
    }
    /// <summary>
    /// Every property has only a getter, so this view gives no way to change a template through it.
    /// </summary>
    public interface IReportTemplateListItem : IListItem
    {
        string Name { get; }
        int ReportID { get; }
        CustomReportBasisEnum BasisID { get; }
        CustomReportMenuEnum ParentMenuID { get; }
        bool Default { get; }
    }
    /// <summary>
    /// Long-backed bits from 0x01 to 0x400 without the Flags attribute; Visible is 0, the value
    /// with no bit set. For example, City | ZIP = 0x0A.
    /// </summary>
    public enum InvisibleFieldEnum : long
    {
        Address2 = 0x01L,
        City = 0x02L,
        State = 0x04L,
        ZIP = 0x08L,
        Country = 0x10L,
        FilingStatus = 0x20L,
        FITExemptions = 0x40L,
        PayrollDelay = 0x80L,
        Credentials = 0x100L,
        DriverLicenseNumber = 0x200L,
        DriverLicenseClass = 0x400L,
        Visible = 0L,
    }
    [Flags()]
	public enum InvoiceDetailColumnEnum
    {
        CreditGLAccountID = 1,
		Date = 2,
        Text = 4,
        Units = 8,
		UnitRate = 16,
		Fixed = 32,
		SplitAmount = 64,
		Visible = 128
    }
    public enum InvoiceFieldEnum
    {
        InvoiceID = 1,
        Status = 2,
        Employee = 4,
        Due = 8,
        Total = 16,
        Balance = 32
    }
    /// <summary>
    /// Pending is 1, Approved takes 2 implicitly, then Denied is 4 and Posted 8. The LOA names
    /// repeat those numbers, so one switch cannot have case labels for both a status and its alias.
    /// </summary>
    public enum LOAStatusEnum
	{
        Pending = 1,
		Approved,
		Denied = 4,
        Posted = 8,
        LOARequest = Pending,
        LOAApproved = Approved,
        LOARejected = Denied,
	}
    public enum LanguageProficiencyFlagEnum
    {
        LanguagesArePrimary = 1
    }
	/// <summary>
	/// None and Default alias Zero, and the other names alias single bits 0x01 to 0x40. So Totals |
	/// SHOW_GROUP_TOTALS = 0x08 | 0x10 = 0x18, the same as AddReportFooterWithTotals |
	/// SubtotalInGroupFooter.
	/// </summary>
	public enum LayoutColumnCollectionFlagEnum
	{
		Zero = 0,
		AllowResizeOfReport = 0x01,
		Allow2Columns = 0x02,
		PadColumnsToFitPage = 0x04,
        AddReportFooterWithTotals = 0x08,
        SubtotalInGroupFooter = 0x10,
        SubtotalInGroupHeader = 0x20,
        DontCompressColumnWidths = 0x40,
		None = Zero,
		Default = Zero,
		Totals = AddReportFooterWithTotals,
		SHOW_REPORT_TOTALS = AddReportFooterWithTotals,
		AddTotalRow = AddReportFooterWithTotals,
		IncludeSubTotal = SubtotalInGroupFooter,
		SHOW_GROUP_TOTALS = SubtotalInGroupFooter,
		DO_NOT_COMPRESS = DontCompressColumnWidths,
		PAD_WITH_WHITE_SPACE = PadColumnsToFitPage,
    }
	/// <summary>
	/// Total, Totals, ShowTotal and SHOW_COLUMN_TOTALS all equal TotalInReportFooter, 0x02.
	/// SubtotalInGroupHeader is 0x04 here but 0x20 in LayoutColumnCollectionFlagEnum, so same-named
	/// values do not carry over by a cast.
	/// </summary>
	public enum LayoutColumnFlagEnum
	{
		Zero = 0,
		WordWrapLabel = 0x01,
		TotalInReportFooter = 0x02,
		SubtotalInGroupHeader = 0x04,
		SubtotalInGroupFooter = 0x08,
		LockWidth = 0x10,
		None = Zero,
		Total = TotalInReportFooter,
		Totals = TotalInReportFooter,
		ShowTotal = TotalInReportFooter,
		SHOW_COLUMN_TOTALS = TotalInReportFooter,
		SHOW_COLUMN_CAPTION_WITH_WORD_WRAP = WordWrapLabel,
		SHOW_SUBTOTAL_FOR_GROUP_IN_GROUP_HEADER = SubtotalInGroupHeader,
		SHOW_SUBTOTAL_FOR_GROUP = SubtotalInGroupFooter,
	}
    public enum LeaveAnalysisSortBy
    {
        Name,
        LostHours,
        Incidents,
        Bradford,
        EmployeeNumber
    }
    /// <summary>
    /// HRContact is 1 and Manager takes 2 implicitly.
    /// </summary>
    public enum LeaveApprovalEmployeeEnum
    {
        CurrentUser = 0,
        HRContact = 1, // Approver2
        Manager // Approver1
    }
    /// <summary>
    /// Initials and InitialsLong are separate bits, 0x1 and 0x40, so both can be set at once.
    /// </summary>
    [Flags()]
	public enum LeaveCalendarOptionEnum
	{
		None = 0,
		Initials = 0x1,
		Type = 0x2,
		Reason = 0x4,
		Hours = 0x8,
		Covering = 0x10,
		Pending = 0x20,
		InitialsLong = 0x40,
		Seniority = 0x80,
		Weekends = 0x100,
		PrintWeek = 0x200,
        IgnoreYear = 0x400
    }
	/// <summary>
	/// Single bits without the Flags attribute; IncludePendingIfWriteAllowed (2) and
	/// IncludePendingIfReadAllowed (8) are independent.
	/// </summary>
	public enum LeaveCalendarOptionMaskEnum
	{
		None = 0,
		DeleteBatch = 1,
		IncludePendingIfWriteAllowed = 2,
		IncludeUsedAdjustments = 4,
		IncludePendingIfReadAllowed = 8,
        ExcludeLeaveTypesHiddenOnTimecard = 16
    }
    /// <summary>
    /// Each member is one bit, and together they fill bits 0 through 28 exactly once, out of order:
    /// Preapproval 0x10000 is listed between Reason 0x1000 and Manager 0x2000. The next free bit is
    /// 0x20000000.
    /// </summary>
    [Flags()]
    public enum LeaveFieldEnum
    {
        Absent = 0x01,
        ApprovalReason = 0x02,
        Authorization = 0x04,
        DenialReason = 0x08,
        Requested = 0x10,
        TypeOfLeave = 0x20,
        UsedEarned = 0x40,
        Employee = 0x80,
        AccumulatedSeconds = 0x100,
        UsedSeconds = 0x200,
        EarnedSeconds = 0x0400,
        Note = 0x0800,
        Reason = 0x1000,
        Preapproval = 0x10000,
        Manager = 0x2000,
        Location = 0x4000,
        EmployeeNumber = 0x8000,
        Department = 0x20000,
        SSN = 0x40000,
        PPE = 0x80000,
        Status = 0x100000,
        FirstDayOff = 0x200000,
        LastDayOff = 0x400000,
        FirstCertified = 0x800000,
        LastCertified = 0x1000000,
        CertificationEnds = 0x2000000,
        AuthorizationBegins = 0x4000000,
        AuthorizationEnds = 0x8000000,
        Start = 0x10000000
    }
    public enum LeaveImportContentEnum
    {
        Individual = 0,
        YearToDate,
        Rolling12Months,
        TotalUnused,
        Earned
    }
    public enum LeaveImportOptionEnum
    {
        EarnedAdjustment,
        LOA
    }
    /// <summary>
    /// Bits 0x80, 0x100 and 0x200 are unused between Used_UsedItem_Positive and
    /// ShowDaysInsteadOfHours.
    /// </summary>
    [Flags()]
	public enum LeaveListFlagEnum
	{
		PreviousPeriodTotals = 0x01,
		Earned_UsedItem_Negative = 0x02,
		Earned_ELEarned_Positive_Auto = 0x04,
		Earned_ELEarned_Positive_Manual = 0x08,
		Used_ELEarned_Negative_Limit = 0x10,
		Used_ELEarned_Negative_Manual = 0x20,
		Used_UsedItem_Positive = 0x40,
		ShowDaysInsteadOfHours = 0x400,
		AuthorizedPreceedsFirstDayOff = 0x0800,
		FirstDayOffPreceedsAuthorized = 0x1000,
		OnlyListLast = 0x2000,
		IncludeReportFields = 0x4000
    }
    /// <summary>
    /// Constantly is 0, so a default value is Constantly, and Monthly is 4.
    /// </summary>
    public enum LeavePeriodEnum
    {
        Constantly,
        Annually,
        SeniorityStart,
        SeniorityStop,
        Monthly
    }
	/// <summary>
	/// No Flags attribute. Setting all three prorate bits gives 0x07, and adding DontApplyFTE gives
	/// 0x0F.
	/// </summary>
	public enum LeaveRateFlagEnum
	{
		ProrateFirstPeriod = 0x01,
		ProrateMiddlePeriods = 0x02,
		ProrateLastPeriod = 0x04,
        DontApplyFTE = 0x08
    }
    public enum LeaveStatusOrderByEnum
    {
        Name = 0,
        StartMonthName,
        StopMonthName
    }
    [Flags()]
	public enum LeaveSummaryOptionEnum
	{
		None = 0,
		ExcludeEmployeesWithNoUsedLeave = 0x01
	}
    
	/// <summary>
	/// Sequential from Employee 0, so Day is 6 and Division 7.
	/// </summary>
	public enum LeaveSummaryReportEnum
	{
		Employee,
		Reason,
		Manager,
		Department,
		Shift,
		Location,
        Day,
        Division
	}
    
	/// <summary>
	/// Calendar is 1 and Rolling 6, so a default 0 names no year type.
	/// </summary>
	public enum LeaveSummaryYearEnum
	{
		Calendar = 1,
		Fiscal,
		Operational,
        Anniversary,
        Custom,
        Rolling
	}
    /// <summary>
    /// Single bits without the Flags attribute, with 4 unused, so EligibleForOT is 8; for example,
    /// Paid | Bank = 17.
    /// </summary>
    public enum LeaveTypeFlagEnum
    {
        Paid = 1,
        Advanced = 2,
        EligibleForOT = 8,
        Bank = 16,
        HolidayConcurrent = 32,
        SuspendPaidLeave = 64,
        CompEligible = 128,
        Occurrence = 256,
        DEFAULT_SUI = 512,
        DEFAULT_VACATION = 1024,
        UNITS_USER = 2048,
        DEFAULT_DEPEND = 4096
    }

    public enum LeaveTypeROEnum
    {
        Comp = 1
    }
    /// <summary>
    /// ALL is 1 | 2 | 4 | 8 | 16 = 31, so type &amp; ALL keeps only account-type bits.
    /// </summary>
    public enum LedgerAccountTypeEnum    
	{
		Asset = 1,
		Liability = 2,
		Equity = 4,
		Expense = 8,
		Revenue = 16,
		ALL = Asset | Liability | Equity | Expense | Revenue
    }
    
    public enum LedgerTransactionTypeEnum
    {
        Paycheck = 1,
        Check = 2,
        COBRAPayment = 4,
        Payment = 8,
        ExpenseReport = 16,
        ManualAdjustment = 32,
        AutomaticAdjustment = 64,
        PayrollDirectDeposit = 128
    }
    public enum LicenseStateEnum
    {
        Licensed = 1,
        Warning = 2,
        ChangeKey = 6,
        Trial = 8,
        ChecksumError = 2822,
        ServerIDMismatch = 262,
        EmptyKey = 518,
        TrialExpired = 782,
        Trial1Left = 1035,
        TrialLess10 = 1291,
        Trial10Plus = 1545,
        TooManyExpired = 1798,
        TooMany1Left = 2051,
        TooManyLess10 = 2307,
        TooMany = 2561,
        NonPayment = 3078
    }
	public enum ListAttributesOptionEnum
	{
		ListAllAttributes,
		ListFolderAttributes
    }
	/// <summary>
	/// WithoutPending is 0, so HasFlag(WithoutPending) is true for every value; compare the whole
	/// value to 0 instead. AllManagers | AllSuccessors = 0x0C.
	/// </summary>
	[Flags()]
	public enum ListEmployeesEvenWhenInactiveEnum
    {
		WithoutPending = 0,
		AllManagers = 0x04,
		AllSuccessors = 0x08
    }
    public enum MedicalFacilityFlagEnum
	{
        Active = 1
	}
    public enum NoteFieldEnum
    {
        Date = 1,
        Regarding = 2,
        Subject = 4,
        Class = 8,
        Note = 16
    }
    public enum NoteRegardingFormatEnum
    {
        NotesForOneEmployee,
        Normal
    }
    /// <summary>
    /// Byte-backed: the eight members after None use all eight bits from 1 to 128. FortyHrsWeekly |
    /// EightHrsDaily = 3 fits, but no further single-bit member can.
    /// </summary>
    public enum OTBasisEnum : byte
    {
        None = 0,
        FortyHrsWeekly = 1,
        EightHrsDaily = 2,
        TourOfDuty = 4,
        TenHrsDaily = 8,
        EightHrs2 = 16,
        NineHrsDaily = 32,
        FiftyFourWeekly = 64,
        EightyHrsBiweekly = 128
    }
	/// <summary>
	/// Mixes independent bits with a multi-bit field. The CustomCalendar members live in bits 2 to
	/// 5 under LeaveSummaryYear_Mask 0x3c and must be read by masking and comparing for equality,
	/// since CustomCalendar_3_Operational 0x0c is 0x04 | 0x08. For example, 0x10D &amp; 0x3c = 0x0c
	/// gives Operational, while 0x10D also carries LeaveUnitPreference_Defined and
	/// TimecardEnterEditHide. Shifting the masked field right by two gives 1 to 4, the numbers of
	/// LeaveSummaryYearEnum Calendar to Anniversary.
	/// </summary>
	public enum PFlagEnum
	{
		LeaveUnitPreference_Defined = 0x01,
		LeaveUnitPreference_Days = 0x02,
		CustomCalendar_1_Calendar = 0x04,
		CustomCalendar_2_Fiscal = 0x08,
		CustomCalendar_3_Operational = 0x0c,
		CustomCalendar_4_Anniversary = 0x10,
		LeaveSummaryYear_Mask = 0x3c,
		TimecardEnterEditHide = 0x100,
		LeaveEnterEditHide = 0x200
    }
    public enum PaymentFieldEnum
    {
        PaymentID = 1,
        Status = 2,
        Employee = 4,
        Type = 8,
        Received = 16,
        Total = 32,
        Applied = 64,
        Unapplied = 128,
        Refund = 256
    }
    /// <summary>
    /// Most members take implicit values, one more than the member before, so each explicit value
    /// restarts the count for the members after it. C# allows duplicate enum values, so a count
    /// that runs into another member's number compiles without any error.
    /// </summary>
    public enum PeopleFieldEnum
    {
        Title = 1,
        FirstName,
        MiddleName,
        LastName,
        Suffix,
        Sex,
        WorkEmail,
        WorkPhone,
        WorkPhoneExtension,
        WorkPhoneNote,
        WorkFax,
        TollFreePhone,
        MobilePhone,
        HomeOfficePhone,
        Pager,
        Note,
        WorkAddress,
        ExtendedWorkAddress = 1028,
        /// <summary>
        /// Restarts the count after ExtendedWorkAddress 1028; without it, WorkAddress2 would become
        /// 1029, the value of Superior.
        /// </summary>
        WorkAddress2 = 18,
        WorkCity,
        WorkState,
        WorkZip,
        WorkCountry,
        HomeEmail,
        HomePhone,
        HomeFax,
        HomeAddress,
        HomeAddress2,
        ExtendedHomeAddress = 1027,
        /// <summary>
        /// Restarts after ExtendedHomeAddress 1027; without it, HomeCity would become 1028 and
        /// duplicate ExtendedWorkAddress.
        /// </summary>
        HomeCity = 28,
        HomeState,
        HomeZip,
        HomeCountry,
        Race,
        SSN,
        DOB,
        DriverLicense,
        DriverLicenseExpires,
        DriverInsuranceExpires,
        /// <summary>
        /// Spouse jumps to 39, leaving 38 unused after DriverInsuranceExpires 37.
        /// </summary>
        Spouse = 39,
        Children,
        MaritalStatus,
        Smoker,
        Disabled,
        I9Status,
        RenewI9Status,
        CountryOfCitizenship,
        Visa,
        VisaExpires,
        Passport,
        PassportExpires,
        Shift,
        Manager,
        Division,
        Location,
        Department,
        CurrentPosition,
        /// <summary>
        /// 57 is unused. Terminated 60 and Account 59 are listed out of order, and EmployeeNumber
        /// 61 starts a run that ends at Salaried 72.
        /// </summary>
        SeniorityBegins = 58,
        Terminated = 60,
        Account = 59,
        EmployeeNumber = 61,
        NextPerformanceReview,
        LastPerformanceReview,
        AnnualizedPay,
        CurrentUnusedPaidLeave,
        NextScheduledLeave,
        SuccessorsNames,
        SuccessorsInitials,
        SucceedsNames,
        SucceedsInitials,
        Active,
        Salaried,
        ExtendedWorkPhone = 83,
        Credentials = 84,
        /// <summary>
        /// PayStep and DOH take 101 and 102 implicitly. HourlyPay 103, the InOut members 104 to 107
        /// and TerminationReason 108 fill the gap up to DriverLicenseClass 109.
        /// </summary>
        PayGrade = 100,
        PayStep,
        DOH,
        DriverLicenseClass = 109,
        HourlyPay = 103,
        DailyPay = 1070,
        PersonID = 1003,
        /// <summary>
        /// FLSA_Exempt and TrainingBegan take 1030 and 1031, directly below Union 1032. A member
        /// inserted between Superior and TrainingBegan would push TrainingBegan onto Union's value.
        /// </summary>
        Superior = 1029,
        FLSA_Exempt,
        TrainingBegan,
        FITExemptions = 1019,
        Union = 1032,
        JobCategory,
        EmploymentStatus,
        PositionStatus,
        BatchInvoiceCreation = 1037,
        /// <summary>
        /// AdvancePay takes 1040 implicitly, one below COBRAEnrolled 1041.
        /// </summary>
        NSF = 1039,
        AdvancePay,
        InOutLastUpdated = 107,
        InOutStatus = 104,
        InOutComment = 105,
        InOutReturning = 106,
        TerminationReason = 108,
        COBRADeclined = 97,
        COBRAEligible = 93,
        COBRAExpires = 98,
        COBRAFirstEnrolled = 95,
        COBRALastEnrolled = 96,
        COBRANotified = 94,
        COBRATrack = 90,
        COBRAEligibilityAndEnrollment = 99,
        LifeEligibilityAndEnrollment = 110,
        COBRAEnrolled = 1041,
        LeaveAccrualMultiplier = 1050,
        // Leave Accrual Override Begin
        SecondsPerDayOverride = 1051,
        SecondsPerDayOverrideFTE = 1052,
        LastLeaveAccrualPlan = 1053,
        // Leave Accrual Override End
        PIDCardNumber = 1060,
        HolidayPlan = 1062,
        IsSupervisor = 1063,
        // Other names the callers use for the same fields.
        First = FirstName,
        Middle = MiddleName,
        Last = LastName,
        FamilyName = LastName,
        Male = Sex,
        TitleID = Title,
        SuffixID = Suffix,
        BirthDate = DOB,
        Hired = SeniorityBegins,
        StartDate = DOH,
        SeniorityDate = SeniorityBegins,
        TerminationDate = Terminated,
        IsTerminated = Terminated,
        I9RenewDate = RenewI9Status,
        InsuranceExpires = DriverInsuranceExpires,
        RaceDescription = Race,
        Position = CurrentPosition,
        PositionTitle = CurrentPosition,
        PayAnnualized = AnnualizedPay,
        PayGradeCode = PayGrade,
        PayFITExemptions = FITExemptions,
        PayrollAccount = Account,
        NextReview = NextPerformanceReview,
        LastReview = LastPerformanceReview,
        Successors = SuccessorsNames,
        Successees = SucceedsNames,
        SuccesseesInitials = SucceedsInitials,
        ManagerEmpId = Manager,
        SupervisorEmpId = Superior,
        DepartmentID = Department,
        DepartmentName = Department,
        DivisionID = Division,
        DivisionId = Division,
        DivisionName = Division,
        LocationID = Location,
        LocationName = Location,
        ShiftName = Shift,
        /// <summary>
        /// Status is EmploymentStatus 1034, not Active 71.
        /// </summary>
        Status = EmploymentStatus,
        EmploymentStatusName = EmploymentStatus,
        InOutLastReturn = InOutReturning,
        COBRA = COBRATrack,
        EligibleDate = COBRAEligible,
        FirstEnrolled = COBRAFirstEnrolled,
        LastEnrolled = COBRALastEnrolled,
        EnrolledCOBRADate = COBRAEnrolled,
        DeclinedDate = COBRADeclined,
        BilledDate = BatchInvoiceCreation,
        AdvancedDate = AdvancePay,
    }
    public enum PeopleViewEnum
    {
        Employees,
        DepartmentsEmployees,
        LocationsEmployees,
        ManagersEmployee,
        EmployeesInactive,
        DivisionsEmployees,
        LeaveStatus
    }
    /// <summary>
    /// MaskPeriodOnly ORs the eleven periods into 0x7FF = 2047, so value &amp; MaskPeriodOnly drops
    /// any bit above 0x400 and keeps the period bits.
    /// </summary>
    public enum PeriodEnum
    {
        Biannually = 1,
        Annually = 2,
        Semiannually = 4,
        Bimonthly = 8,
        Monthly = 16,
        Semimonthly = 32,
        Biweekly = 64,
        Weekly = 128,
        Daily = 256,
        Hourly = 512,
        Quarterly = 1024,
        MaskPeriodOnly = Biannually | Annually | Semiannually | Bimonthly | Monthly | Semimonthly | Biweekly | Weekly | Daily | Hourly | Quarterly,
    }
    /// <summary>
    /// ThisMonth 0x400 and ThisMonthAndNextMonth 0x1000 are separate bits, not combinations of
    /// other members.
    /// </summary>
    [Flags()]
	public enum PeriodOptionEnum
	{
		Empty = 0,
		Today = 0x01,
		Tomorrow = 0x02,
		Yesterday = 0x04,
		ThisWeek = 0x08,
		NextWeek = 0x10,
		LastWeek = 0x20,
		ThisPayPeriod = 0x40,
		LastPayPeriod = 0x80,
		Last2PayPeriod = 0x100,
        NextPayPeriod = 0x200,
        ThisMonth = 0x400,
        NextMonth = 0x800,
        ThisMonthAndNextMonth = 0x1000,
        LastMonth = 0x2000,
        MinusPlusSixMonths = 0x4000,
        MinusPlusThreeMonths = 0x8000,
        MinusTwoMonths = 0x10000,
        YearToDate = 0x20000,
        ThisYear = 0x40000,
        ThisYearAndLastYear = 0x80000,
        ThisYearAndNextYear = 0x100000,
        NextYear = 0x200000,
        LastYear = 0x400000,
        AllPrevious = 0x800000,
		Everything = 0x1000000
    }
    public enum PeriodRadioEnum
	{
		All,
		StandardRange,
		Payroll,
		CustomPeriod
    }
    public enum PermissionAttributeDEnum
    {
        DeleteEmployee = 12
    }
    public enum PermissionAttributeREnum
	{
		EmployeeLeaveSchedules = 10002,
		EmployeeLeaveSummary
    }
    /// <summary>
    /// Despite the Flags attribute, many values are not single bits and some overlap.
    /// TimecardApproved 262145 is TimecardPending 262144 plus 1, so a bitwise test for
    /// TimecardPending also matches TimecardApproved. BenefitInvoices and BenefitPayments are
    /// 0x20000000 plus 1 and 2. Compare these values for equality.
    /// </summary>
    [Flags()]
	public enum PermissionAttributeRWCDEnum
	{
		CompensationHistory = 1024,
		TimecardPending = 262144,
		TimecardApproved = 262145,
		TestHistory = 2048,
		TrainingHistory = 4096,
		EmergencyContacts = 134217728,
		Succeeds = 67108864,
		SucceededBy = 524288,
		PersonUnions = 32768,
		Notes = 131072,
		EmploymentHistory = 1073741824,
		PersonEducation = 8192,
		CertificationsHistory = 65536,
		ContinuingEducation = 10000,
		Reviews = 16384,
		EmployeeLeaveDetailPending = 10001,
		TasksOwnedByEmployee = 10005,
		PersonLicenses = 10006,
		NotesOwnOld = 47,
		NotesCreatedByOthers = 48,
		InOutStatus = 50,
		EmployeeExpensesPending = 10010,
		EmployeeExpensesApproved = 10011,
        BenefitInvoices = 536870913,
        BenefitPayments = 536870914,
        PersonLanguages = 10007,
        Folders = 11 // Folders/Attributes
    }
    /// <summary>
    /// Mixes single bits (1 to 128 and several higher ones) with other values such as
    /// DelegatedManager 9 and TerminalSyncSettings 10. NewHireChecklist is ExitChecklist plus 1, so
    /// bitwise tests do not separate them.
    /// </summary>
    public enum PermissionAttributeRWEnum
	{
		Home = 1,
		Work = 2,
		Personal = 4,
		Organizational = 8,
		NextReview = 16,
		SecurityAccount = 32,
		PayStep = 64,
		Termination = 16777216,
		Skills = 2097152,
		ExitChecklist = 1048576,
		NewHireChecklist = 1048577,
		Custom = 4194304,
		EmployeeBenefits = 536870912,
        EmployeeLeaveAccrual = 128,
        DelegatedManager = 9,
        TerminalSyncSettings = 10
    }
    public enum PermissionAttributeWCDEnum
    {
        EmployeeLeaveDetailApproved = 10013,
        CrossProfileSchedule = 10014
    }
    public enum PermissionAttributeWEnum
    {
        TimecardSchema = 10008
    }
    public enum PermissionObjectCDEnum
	{
		Employees = 22,
        NotesOwnNew = 47
    }
    public enum PermissionObjectREnum
	{
		EmploymentSymmaryReports = 9,
		ReminderEmailLog = 54,
		AuditLog = 49
    }
    public enum PermissionObjectRWCDEnum
	{
		Positions = 13,
		Equipment = 25,
		PayGrades = 33,
		Terminals = 56,
    }
    public enum PermissionObjectRWEnum
    {
        AuditSettings = 67,
    }
    /// <summary>
    /// Explicit values alternate with runs of implicit ones: LeaveTypes 35 counts up to TimeSchemas
    /// 44, just below Flags 45. A member added inside that run would push TimeSchemas to 45 and
    /// silently duplicate Flags. FLSAOptions 50 runs to TerminationReasons 55, and TimeTypes 59
    /// runs to VisaStatus 66 before ProjectClasses 68.
    /// </summary>
    public enum PermissionObjectWCDEnum
	{
		Skills = 20,
		ExitChecklist = 23,
		Benefits = 24,
		Departments = 1,
		Locations = 6,
		Divisions = 2,
		Races = 17,
		TrainingCourses = 11,
		CustomFields = 14,
		Tests = 10,
		Unions = 5,
		Shifts = 21,
		JobCategories = 3,
		MaritalStatus = 16,
		Holidays = 27,
		LeavePlans = 26,
		ReviewRatings = 7,
		ReviewTypes = 8,
		SuccessorStages = 12,
		I9Status = 15,
		Certifications = 4,
		DenialReasons = 28,
		StandardTasks = 30,
		Licenses = 32,
		LeaveTypes = 35,
		PositionStatuses,
		EmploymentStatuses,
		NewHireChecklist,
		LeaveApprovalTypes,
		CalendarRemarks,
		Languages,
		Filters,
		Projects,
		TimeSchemas,
		LeaveNotes = 34,
		Flags = 45,
		NoteClasses,
		COBRAQEs,
		InOutStatuses,
		FLSAOptions = 50,
        ExpenseAccounts,
        OccurrenceTypes,
        ReportsCustom,
        EmailedRemindersLog,
		TerminationReasons,
		CompensationEvents = 57,
		TimeTypes = 59,
        InvoiceTemplates,
        InjuryTypes,
    	CourseTypes,
	    CreditTypes,
	    EquipmentTypes,
	    RTWItems,
        VisaStatus,
        ProjectClasses = 68
    }
    /// <summary>
    /// The six roles are bits 1 to 32. All is their union, 63, and Any is another name for it.
    /// </summary>
    [Flags()]
    public enum PersonRoleEnum
    {
        None = 0,
        Employee = 1, //Timecard, Leave, Expense
        Applicant = 2, //Succession: Succeeded 
        Recruiter = 4, //That owns Applicants
        Physician = 8, //Medical Facility Dependent On
        EmergencyContact = 16,
        Dependent = 32,
        All = Employee | Applicant | Recruiter | Physician | EmergencyContact | Dependent,
        Any = All,
    }
    /// <summary>
    /// General is 0 and COBRA 10 in sequence; aliases such as Info and Performance reuse those
    /// numbers.
    /// </summary>
    public enum PersonTabEnum
    {
        General,
        Compensation,
        Personal,
        PersonalContact,
        Leave,
        Timecards,
        Equipment,
        Reviews,
        Benefits,
        Other,
        COBRA,
        Info = General,
        Contact = PersonalContact,
        PersonalInfo = Personal,
        Benefit = Benefits,
        Timecard = Timecards,
        Performance = Reviews,
    }
    [Flags()]
    public enum PlaceClassEnum
    {
        MedicalFacility = 1
    }
    public enum ProductEnum
    {
        InstantHR,
        InstantLeave,
        InstantFMLA,
        InstantBenefits,
        InstantPositionControl,
        InstantEquipment,
        InstantTraining
    }
    public enum PunchBehaviorEnum
    {
        ZeroOutTime,
        ClockOutAtEndOfShift,
        DoNothing
    }
    /// <summary>
    /// Short-backed codes: In | Out = 3 names no member.
    /// </summary>
    public enum PunchResultMaskEnum : short
    {
        Ignored,
		In,
		Out
    }
    /// <summary>
    /// Ascending and descending alternate, so value &amp; 1 is 1 exactly for the Desc members.
    /// </summary>
    public enum ReminderEmailListSortEnum
    {
        Recipient,
        RecipientDesc,
        Sent,
        SentDesc
    }
    /// <summary>
    /// All is a third code, 2, not NotRecurring | Recurring.
    /// </summary>
    public enum RecurringType
    {
        NotRecurring = 0,
        Recurring,
        All
    }

	public enum ReportColumnCollectionFlagsEnum
	{
		Key = 1,
		Hide
    }
	public enum ReportColumnFieldEnum
	{
		Caption = 1,
		Column = 2,
		Example = 4,
		Group = 8,
		FieldID = 16,
		Order = 32
	}
	public enum ReportEnum
	{
		TimecardSummary = 1
	}

	public enum ReportExportFormatEnum
	{
		CSV,
		XLS,
		HTML,
		PDF,
		RTF,
		TAB,
		TXT,
        TIF
    }
    /// <summary>
    /// Standard is 0, so a default value reads as Standard. The members after the comment alias
    /// Standard and Custom.
    /// </summary>
    public enum ReportTemplateFieldTypeEnum
    {
        Standard,
        Custom,
        Bonus,
        // The names the grid and report screens use: a people field and a custom field.
        PeopleField = Standard,
        CoreEntity = Standard,
        Base = Standard,
        CustomField = Custom
    }
	/// <summary>
	/// Bits 0x02 and 0x20 are unused; NoBenefitReporting | NoLeaveReporting = 0x14.
	/// </summary>
	[Flags()]
	public enum RestrictionsEnum
	{
		OnlyLocalConnect = 0x01,
		NoBenefitReporting = 0x04,
		NoTimecardReporting = 0x08,
		NoLeaveReporting = 0x10,
		NoSavingReports = 0x40
    }
    /// <summary>
    /// None is 1 here, not 0, while Default and RequireSelection are 0, so HasFlag(Default) holds
    /// for every value. EmployeesWithManagers is Employees | Manager = 16 | 64 = 80.
    /// </summary>
    [Flags()]
    public enum SelectPersonOptionEnum
    {
        None = 1,
        All = 2,
        Unspecified = 4,
        AddEmployee = 8,
        Employees = 16,
        Applicants = 32,
        Default = 0,
        ShowNone = None,
        AllPeople = All,
        ShowAll = All,
        AllowUnspecified = Unspecified,
        Employee = Employees,
        AllEmployees = Employees,
        Manager = 64,
        AnyStatus = 128,
        Broad = 256,
        ReadsAndMe = 512,
        ShowCostCenter = 1024,
        ShowDepartment = 2048,
        NoDepartment = 4096,
        NoOutsideOrg = 8192,
        IncludeHidden = 16384,
        IncludeTerminated = 32768,
        RequireSelection = Default,
        EmployeesWithManagers = Employees | Manager,
    }
    /// <summary>
    /// Bits 1 and 2 are unused, and there is no Flags attribute; SlantIn | SlantOut = 12.
    /// </summary>
    public enum ShiftFlagEnum
    {
        SlantIn = 4,
        SlantOut = 8,
        LunchPunch = 16
    }
}
