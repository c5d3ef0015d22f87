/*
 * Enumerations of option bits, column choices and numeric codes, with no methods or state of their
 * own. Enums whose values are powers of two are meant to be combined with | and tested with &,
 * even where they lack FlagsAttribute. Enums with consecutive values hold one choice each. Several
 * enums give one value more than one name, and a few define masks that pick out a group of bits.
 */
namespace WellaRia {
  public enum ShiftUpdateFlagEnum {
    DoNotRegenerateSchedule = 1,
    DoNotPushLunchPunch = 2,
  }
  public enum StandardTaskDueEnum {
    LeaveRequested = 0,
    FirstDayOff = 1,
    FirstDayBack = 2,
  }
  public enum StandardTaskOwnerEnum {
    CurrentUser = 0,
    DepartingEmployee = 1,
    DepartingEmployeeManager = 2,
    SeeOwnerEmployeeID = 3,
  }
  public enum StatementFlagEnum {
    IgnoreSmallStatements = 1,
    IgnoreSingleInvoicesLessThan30 = 2,
  }
  public enum StatusEnum {
    Active = 1,
  }
  public enum SubfolderOptionEnum {
    WebShare = 1,
    /// <summary>
    /// All has the same value as WebShare (1), so the two compare equal, and Enum.ToString on 1 is
    /// not guaranteed to return one particular name.
    /// </summary>
    All = WebShare,
  }
  public enum TODOptionEnum {
    FirstPeriod = 0,
    SecondPeriod = 1,
  }
  [System.FlagsAttribute()]
  public enum TaskColumnEnum {
    /// <summary>
    /// Default is 0, so HasFlag(Default) is true for every value. Test for "no columns chosen" with
    /// == Default instead.
    /// </summary>
    Default = 0,
    Due = 1,
    Regarding = 2,
    Text = 4,
    Completed = 8,
    Creator = 16,
    Created = 32,
    Owner = 64,
    EmployeeNumber = 128,
    Priority = 256,
  }
  public enum TaskFilterStatusEnum {
    IncompleteDueToday = 0,
    IncompleteDueThisWeek = 1,
    IncompleteDue30Days = 2,
    IncompleteAll = 3,
    Complete30Days = 4,
    CompleteRollingYear = 5,
    CompleteAll = 6,
    /// <summary>
    /// These are single choices from 0 to 7, not bits. All is a code of its own and should not be
    /// combined with the others.
    /// </summary>
    All = 7,
  }
  public enum TaxTypeEnum {
    Fixed = 0,
    Marginal = 1,
    Graduated = 2,
  }
  public enum TerminalFlagEnum {
    Master = 1,
    FingerprintsDisabled = 2,
    UseV10Algorithm = 4,
  }
  public enum TerminalUserSyncFlag2Enum {
    Admin = 1,
  }
  public enum TerminalUserSyncFlagEnum {
    SynchUser = 1,
    EnableUserOnEnrolledTerminals = 2,
    EnrollUserOnAllTerminals = 4,
    RemoveUserFromAllTerminals = 8,
    RemoveUserFromAllTerminalsWhenInactivated = 16,
    EnrollUserOnAllTerminalsWhenReactivated = 32,
  }
  /// <summary>
  /// This enum is not marked as flags, so ToString on a combination such as 1 | 8 prints the number
  /// 9 rather than the names.
  /// </summary>
  public enum TerminalUserSyncStateMaskEnum {
    PushDbEmployeeNameToEnrolledTerminals = 1,
    PushDbCardNumberToEnrolledTerminals = 2,
    PushDbPasswordPrivilegeEnabledToEnrolledTerminals = 4,
    PushDbFingerprintsToEnrolledTerminals = 8,
    DropUserFromTerminal = 16,
    DbTerminalEnrollmentMaskChanged = 32,
    PullMasterTerminalFingerprintsToDb = 64,
    PullMasterTerminalCardNumberToDb = 128,
    UserExistsOnTerminal = 256,
    PullMasterTerminalPasswordToDb = 512,
  }
  public enum TerminalVerbosityEnum {
    Punches = 1,
    NewFingerprint = 16,
    TimeUpdate = 32,
  }
  [System.FlagsAttribute()]
  public enum TerminateActionEnum {
    Compensation = 1,
    Inactivate = 8,
    Leave = 16,
    ReassignManager = 32,
    ReassignTasks = 64,
  }
  public enum TestLeaveOverlapFlagsEnum {
    Day = 1,
    Type = 2,
    Shift = 4,
    /// <summary>
    /// All is 1 | 2 | 4 = 7, so it tests Day, Type and Shift together.
    /// </summary>
    All = 7,
  }
  public enum TimeByProjectColumnEnum {
    None = 0,
    Billing = 1,
    Pay = 2,
    Detail = 4,
    PayComponent = 8,
    CostCenter = 16,
  }
  [System.FlagsAttribute()]
  public enum TimeTotalBatchOptionEnum {
    /// <summary>
    /// ExcludePendingTime uses bit 0. The time format and column exclusions start at bit 8 (256),
    /// so the two groups never overlap.
    /// </summary>
    ExcludePendingTime = 1,
    TimeFormatShortTime = 256,
    ExcludeColumnActualIn = 512,
    ExcludeColumnActualOut = 1024,
    ExcludeColumnHrs = 2048,
    ExcludeColumnBreak = 4096,
  }
  public enum TimeTotalOptionEnum {
    HourlyRate = 16,
    TotalPaid = 1024,
    Total = 2048,
    TotalPayCalcAll = 65536,
    TotalPayCalcHourly = 131072,
    TotalPayCalcNone = 262144,
    DoNotRemove0Columns = 67108864,
    /// <summary>
    /// The mask is 65536 | 131072 | 262144 = 458752. Applying &amp; with it keeps only the pay
    /// calculation choice and drops the column bits.
    /// </summary>
    TotalPayCalcTimeTypeMask = TotalPayCalcAll | TotalPayCalcHourly | TotalPayCalcNone,
  }
  public enum TimeTypeFlagEnum {
    Regular = 1,
    OT = 2,
    OTEligible = 4,
    OTDisable = 8,
    Holiday = 16,
    DisableNonExemptLeaveCredit = 32,
    Unpaid = 64,
  }
  [System.FlagsAttribute()]
  public enum TimecardColumnEnum {
    /// <summary>
    /// Declaration order is not value order. The aliases below share their target's number; for
    /// example, Hours and DateHours are both 1, and TimeType and Type are both 16.
    /// </summary>
    Employee = 1024,
    DateHours = 1,
    ManagerApproval = 2,
    EmployeeComments = 4,
    Projects = 8,
    Tasks = 512,
    Type = 16,
    BillingRate = 32,
    PayRate = 64,
    OdometerStartStop = 128,
    Mileage = 256,
    FixedBilling = 2048,
    FixedPay = 4096,
    ProjectClasses = 8192,
    Source = 16384,
    PPE = 32768,
    GMTHours = 65536,
    None = 0,
    Hours = DateHours,
    Odometer = OdometerStartStop,
    UseOdometer = OdometerStartStop,
    UseMileage = Mileage,
    Project = Projects,
    ProjectClass = ProjectClasses,
    EmployeeComment = EmployeeComments,
    FixedPayRate = FixedPay,
    FixedBillingRate = FixedBilling,
    TimeType = Type,
    GMT = GMTHours,
  }
  public enum TimecardFormatEnum {
    OneEntryPerLine = 2,
    OneDayPerLineStandard = 32,
    /// <summary>
    /// 34 equals 32 | 2, so a test of the 32 bit alone matches both one-day-per-line formats.
    /// </summary>
    OneDayPerLineHMM = 34,
  }
  /// <summary>
  /// These enums are backed by short, so converting them to or from int needs an explicit cast.
  /// </summary>
  public enum TimecardReportColumnGroupByEnum : short {
    Day = 0,
    Week = 1,
    Payroll = 2,
    Month = 3,
  }
  public enum TimecardReportColumnRadioEnum : short {
    DayWeek = 0,
    Week = 1,
    Payroll = 2,
    Month = 3,
    DayPayroll = 4,
  }
  public enum TimecardReportRowGroupByEnum : short {
    Employee = 0,
    Location = 1,
    Division = 2,
    Department = 3,
    Manager = 4,
    Position = 12,
  }
  public enum TimecardRoundingEnum {
    /// <summary>
    /// In-rounding uses the values 4, 8 and 12 in bits 2 and 3, and out-rounding uses 16 to 80 in
    /// bits 4 to 6. For example, InUp | OutDown = 8 | 48 = 56. Then 56 &amp; InMask (12) gives 8,
    /// which is InUp, and 56 &amp; OutMask (112) gives 48, which is OutDown.
    /// </summary>
    RoundPunchesInsteadOfReports = 1,
    TimeInNearest = 4,
    TimeInUp = 8,
    TimeInDown = 12,
    TimeOutNone = 16,
    TimeOutUp = 32,
    TimeOutDown = 48,
    TimeOutNearest = 64,
    TimeOutNearestDay = 80,
    LogOriginalPunchInEmployeeComment = 256,
    /// <summary>
    /// All is 255, which covers bits 0 to 7 but not LogOriginalPunchInEmployeeComment (256).
    /// </summary>
    All = 255,
    Undefined = 0,
    RoundClock = RoundPunchesInsteadOfReports,
    InNearest = TimeInNearest,
    InUp = TimeInUp,
    InDown = TimeInDown,
    InMask = TimeInNearest | TimeInUp,
    OutCurrent = TimeOutNone,
    OutUp = TimeOutUp,
    OutDown = TimeOutDown,
    OutNearest = TimeOutNearest,
    OutNearestDay = TimeOutNearestDay,
    OutMask = TimeOutNone | TimeOutUp | TimeOutNearest,
    None = Undefined,
  }
  [System.FlagsAttribute()]
  public enum TimecardSummaryFlagEnum {
    SSN = 1,
    EmployeeNumber = 2,
    EmployeeID = 4,
    Position = 8,
    /// <summary>
    /// HourlyRate, TotalPaid, Total and the three TotalPayCalc values use the same numbers as in
    /// TimeTotalOptionEnum. Casting between the two enums keeps those bits, and
    /// TotalPayCalcTimeTypeMask selects them here too.
    /// </summary>
    HourlyRate = 16,
    EarnedLeave = 32,
    UsedLeave = 64,
    Employee = 128,
    Department = 256,
    Salaried = 512,
    TotalPaid = 1024,
    Total = 2048,
    TotalTime = 4096,
    LastApproved = 8192,
    LastSubmitted = 16384,
    TotalPayCalcAll = 65536,
    TotalPayCalcHourly = 131072,
    TotalPayCalcNone = 262144,
    ExcludePendingTime = 524288,
    ExcludePendingPaidLeave = 1048576,
    PayrollDelay = 2097152,
    None = 0,
    Paid = TotalPaid,
    ID = EmployeeID,
  }
  public enum UsedLeaveFlagEnum {
    SetPendingDeleteLeave = 1,
  }
  [System.FlagsAttribute()]
  public enum UsedLeaveReportFlagEnum {
    /// <summary>
    /// Zero and None are both 0, so either name means no option is set.
    /// </summary>
    Zero = 0,
    Days = 1,
    Accumulated = 2,
    None = Zero,
    DisplayTimeInDays = Days,
    DisplayAccumulatedBalance = Accumulated,
  }
  [System.FlagsAttribute()]
  public enum UserFieldEnum {
    Division = 1,
    EEO4Fn = 2,
    Company = 4,
  }
  [System.FlagsAttribute()]
  public enum ValidateLunchEnum {
    ExcludeFLSAExempt = 1,
  }
  public enum XEmployeesReportOptionEnum {
    /// <summary>
    /// The options are powers of two and can be combined with |, even though the enum carries no
    /// FlagsAttribute.
    /// </summary>
    None = 0,
    GroupByRehire = 1,
    GroupByReasonID = 2,
    UseFilter = 4,
    WhenNoLongerHaveInsuranceIncludeEarnedLeave = 8,
  }
  /// <summary>
  /// The classes of leave and time columns that the time reports total. The numbers are the
  /// class IDs the procedures return and take (@pending_leave_class_id).
  /// </summary>
  public enum LeaveClassEnum {
    Paid = 1,
    Unpaid = 2,
    Earned = 3,
    TakePaid = 4,
    Pending = 5,
  }

  /// <summary>
  /// The @flags bits of the time filter procedures: what to leave out, and whether to apply
  /// the payroll delay.
  /// </summary>
  public enum EmployeeTimeFilterFlags {
    /// <summary>
    /// These are separate bits. For example, NoPending | PayrollDelay = 9.
    /// </summary>
    NoPending = 1,
    NoPendingLeave = 2,
    NoPayRate = 4,
    PayrollDelay = 8,
  }

  /// <summary>
  /// The bits of Course.Flags.
  /// </summary>
  public enum CourseFlagEnum {
    Active = 1,
  }
}
