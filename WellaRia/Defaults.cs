/*
 * Keeps per-user settings in the current user's registry and defines serializable default objects
 * for report, import and filter screens. UserSettings2.Load builds an instance from registry
 * values and falls back to built-in defaults for absent ones, and Save writes the same values
 * back. The last auto-update date is stored as a whole number of days after 1 January 1900. The
 * local update folder is a plain prefix that file names are appended to, so it is either empty or
 * ends in a backslash. Most filter classes pair field defaults with an IsValid or IsInvalid check
 * on their reference fields. SelectedPeriod and its subclasses turn a chosen period option into a
 * start and stop date through GetPeriod.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using WelleFen;

namespace WellaRia
{
	public class UserSettings2
	{
		/// <summary>
		/// Either empty or a folder path ending in a backslash, because the SQL, executable and
		/// versions file names are concatenated straight onto it.
		/// </summary>
		public string 
						m_tLocalUpdateFolder;
		public bool TrySALogonOnStartUp;
		public string 
						LogonServer;
		public string 
						LogonUser;
		public string Database;
		public bool LogonSQL;

		/// <summary>
		/// m_dtAutoUpdateLast is persisted as days after m_dt1900. That 1900 date also marks an
		/// auto-update request, because it is far more than 60 days before today.
		/// </summary>
		private DateTime
			m_dtAutoUpdateLast,
			m_dt1900 = new DateTime(1900,1,1);
		/// <summary>
		/// Set only by Load, from whether the stored folder was non-empty.
		/// SetLocalUpdateFolderIfItExists does not change it, so GetNewServerVersion still returns
		/// -1 after that call unless the registry already held a folder.
		/// </summary>
		private bool
			m_fLocalUpdateFolderDefined;
		/// <summary>
		/// root must end with a separator because "Updates" is appended with none. For example,
		/// "C:\App\" gives "C:\App\Updates\". If the versions file is missing there, the folder is
		/// cleared to empty instead.
		/// </summary>
		public void SetLocalUpdateFolderIfItExists(string root)
		{
			string
				updateFolder = root + "Updates" + "\\";
			if(!File.Exists(updateFolder + UserSettings2.LatestVersionsCSV))
				m_tLocalUpdateFolder = "";
			else
				m_tLocalUpdateFolder = updateFolder;
		}
		private static string LatestVersionsCSV
		{
			get
			{
				return "versions.csv";
			}
		}
		public string LocalUpdateFolderSQL
		{
			get
			{
				// With an empty folder this yields the bare file name, which resolves against the
				// current directory.
				return m_tLocalUpdateFolder + "updatesCumulative.sql";
			}
		}
		public string LocalUpdateFolderSE
		{
			get
			{
				return m_tLocalUpdateFolder + "updateSE2.exe";
			}
		}
		public bool LocalUpdateFolderDefined
		{
			get{return m_fLocalUpdateFolderDefined;}
		}
		public bool AutoUpdate
		{
			// True once more than 60 days have passed since the stored date. For example, a date
			// 61 days ago gives true and a date 60 days ago gives false.
			get
			{
				return(DateTime.Today - m_dtAutoUpdateLast).TotalDays > 60;
			}
			// Setting true resets the date to the 1900 marker so the getter turns true. Setting
			// false stamps today only when the marker is present, so a false on an already real
			// date leaves that date and the getter's result unchanged.
			set
			{
				if(true == value)
				{
					m_dtAutoUpdateLast = m_dt1900;
				}
				else if(m_dtAutoUpdateLast == m_dt1900)
				{
					m_dtAutoUpdateLast = DateTime.Today;
				}
			}
		}
		/// <summary>
		/// Returns -1 when no folder came from the registry, the folder is empty, or the versions
		/// file is absent. Otherwise it returns the second comma-separated field of the file as an
		/// int.
		/// </summary>
		public int GetNewServerVersion()
		{
			if(!this.m_fLocalUpdateFolderDefined ||
				this.m_tLocalUpdateFolder == "")
				return -1;
			string
				latestVersionsPath = this.m_tLocalUpdateFolder + UserSettings2.LatestVersionsCSV;
			if(!File.Exists(latestVersionsPath))
			{
				return -1;
			}
			int
				serverBuildNumber;
			string s;
			using(StreamReader r = new StreamReader(latestVersionsPath))
			{
				s = r.ReadToEnd();
				// For content such as "a,152,b" this yields 152. A file with no comma throws
				// IndexOutOfRangeException, and a non-numeric second field throws FormatException.
				serverBuildNumber = int.Parse(s.Split(',')[1]);
			}
			return serverBuildNumber;
		}

		public static string DefaultServer
		{
			get
			{
				return ".\\IHR";
			}
		}
		public static string DefaultDatabase
		{
			get
			{
				return "IHR";
			}
		}

		/// <summary>
		/// Reads the values Save writes under HKCU\Software\Apex\HR; a value not there yet keeps its default.
		/// </summary>
		public static UserSettings2 Load()
		{
			UserSettings2 settings = new UserSettings2();
			// CreateSubKey opens each level or creates it, so a first run finds an empty key and
			// every value takes its default.
			RegistryKey key = Registry.CurrentUser.CreateSubKey("Software").CreateSubKey("Apex").CreateSubKey("HR");
			// The stored value is cast to int, so a value of another registry type throws
			// InvalidCastException. Any number other than 1 reads as false.
			settings.TrySALogonOnStartUp = 1 == (int)key.GetValue("TrySALogonOnStartUp", 0);
			settings.m_tLocalUpdateFolder = (string)key.GetValue("LocalUpdateFolder", "");
			settings.m_fLocalUpdateFolderDefined = settings.m_tLocalUpdateFolder != "";
			settings.LogonServer = (string)key.GetValue("LogonServer", DefaultServer);
			settings.LogonUser = (string)key.GetValue("LogonUser", "");
			// An absent value defaults to 1, so SQL logon starts enabled.
			settings.LogonSQL = 1 == (int)key.GetValue("LogonSQL", 1);
			settings.Database = (string)key.GetValue("Database", DefaultDatabase);
			// An absent value gives 0 days, which is the 1900 marker, so AutoUpdate reports true
			// on a first run.
			settings.m_dtAutoUpdateLast = settings.m_dt1900.AddDays((int)key.GetValue("AutoUpdateLast", 0));
			return settings;
		}

		public void Save()
		{
			RegistryKey
				key = Registry.CurrentUser;
			// Only UnauthorizedAccessException is converted into a FriendlyException with guidance
			// for the user. Any other registry error propagates unchanged.
			try
			{
				key = key.CreateSubKey("Software");
				key = key.CreateSubKey("Apex");
				key = key.CreateSubKey("HR");
				key.SetValue("TrySALogonOnStartUp",this.TrySALogonOnStartUp?1:0);
				key.SetValue("LocalUpdateFolder",this.m_tLocalUpdateFolder);
				key.SetValue("LogonServer",this.LogonServer);
				key.SetValue("LogonUser",this.LogonUser);
				key.SetValue("LogonSQL",this.LogonSQL?1:0);
				key.SetValue("Database",this.Database);
				// The day count is truncated to an int. Dates set by AutoUpdate are midnight
				// values, so they round-trip through Load exactly.
				key.SetValue("AutoUpdateLast",(int)(m_dtAutoUpdateLast - m_dt1900).TotalDays);
			}
			catch(UnauthorizedAccessException)
			{
				throw new FriendlyException("The system could not save your settings because your user account lacks Write permissions on the \"HKEY_CURRENT_USER\\Software\" registry key. Your administrator can resolve this issue by joining your account to the local \"Power Users\" group. Please advise your system administrator.");
			}
		}
	}

	/// <summary>
	/// Base period choice that records which radio option was picked. Subclasses override GetPeriod
	/// to supply actual dates.
	/// </summary>
	[Serializable] 
	public class SelectedPeriod
	{
		public PeriodRadioEnum SelectedRadio;
		public SelectedPeriod(PeriodRadioEnum radio)
		{
			SelectedRadio = radio;
		}
		/// <summary>
		/// The first and last day of the period; a period with no dates of its own is open at
		/// both ends (DateTime.MinValue to DateTime.MaxValue).
		/// </summary>
		public virtual void GetPeriod(out DateTime start, out DateTime stop)
		{
			start = DateTime.MinValue;
			stop = DateTime.MaxValue;
		}
	}

	[Serializable]
	public class SelectedPeriodStandard : SelectedPeriod
	{
		public PeriodOptionEnum SelectedStandardOption;
		/// <summary>
		/// Always tags the selection as StandardRange and keeps the specific option separately.
		/// </summary>
		public SelectedPeriodStandard(PeriodOptionEnum option) : base(PeriodRadioEnum.StandardRange)
		{
			SelectedStandardOption = option;
		}
		/// <summary>
		/// With no payroll dates at hand the pay-period options stay open at both ends (see
		/// Periods.GetPeriodFromOption).
		/// </summary>
		public override void GetPeriod(out DateTime start, out DateTime stop)
		{
			// The range is recomputed from the option on every call rather than stored. The call
			// passes no payroll dates and DayOfWeek.Sunday.
			PeriodOption period = Periods.GetPeriodFromOption(new DateTime[0], SelectedStandardOption, DayOfWeek.Sunday);
			start = period.Start;
			stop = period.Stop;
		}
		public static SelectedPeriodStandard CreateYTD()
		{
			return new SelectedPeriodStandard(PeriodOptionEnum.YearToDate);
		}
	}

	/// <summary>
	/// for reports grouped by weeks, days; or any combination or these such as dd-weeks hh-days
	/// </summary>
	[Serializable]
	public class GroupByPeriodSelection
	{
		public int WorkWeek;
		public int WorkWeekYear = DateTime.Today.Year;
		public int Days;
		public TimecardReportColumnRadioEnum GroupBy = TimecardReportColumnRadioEnum.Week;

		/// <summary>
		/// DayPayroll maps to Day. Every other value is cast by its number, so both enums must keep
		/// matching numeric values for those members.
		/// </summary>
		public TimecardReportColumnGroupByEnum GroupBy2
		{
			get 
			{
				if(GroupBy == TimecardReportColumnRadioEnum.DayPayroll)
					return TimecardReportColumnGroupByEnum.Day;
				return (TimecardReportColumnGroupByEnum)GroupBy;
			}
		}
		/// <summary>
		/// Stores the date as a day offset from today instead of a fixed date. A value saved as
		/// yesterday, offset -1, still reads back as the day before the current day.
		/// </summary>
		private int m_iDifference = 0;
		public DateTime Date
		{
			get{return DateTime.Today.AddDays(m_iDifference);}
			// value.Date drops the time of day, so the difference from midnight today is a whole
			// number of days.
			set{m_iDifference = (int)value.Date.Subtract(DateTime.Today).TotalDays;}
		}
	}


	[Serializable]
	public class TimeSummaryFilterSettings
	{
		/// <summary>
		/// False when either the period selection or the employee criteria has been set to null.
		/// </summary>
		public bool IsValid()
		{
			return (null != this.Selection)
				&&
				(null != this.Criteria)
				;
		}


		public bool IncludePendingTime = true;
		/// <summary>
		/// int.MaxValue sets every bit except the sign bit, so any flag below 2^31 is included by
		/// default.
		/// </summary>
		public int LeaveTypeMask = int.MaxValue;
		public int TimeTypeMask = int.MaxValue;
		public GroupByPeriodSelection Selection = new GroupByPeriodSelection();
		public FilterCriteriaEmployees Criteria = FilterCriteriaEmployees.All;
		public TimecardReportRowGroupByEnum GroupBy = TimecardReportRowGroupByEnum.Employee;
	}

	[Serializable]
	public class TimeSummaryPayrollFilterSettings
	{
		public bool IsValid()
		{
			return true;
		}

		/// <summary>
		/// Zero excludes nothing.
		/// </summary>
		public int LeaveTypeExcludeMask = 0;
		public int TimeTypeExcludeMask = 0;
	}


	[Serializable]
	public class SelectedPeriodCustom : SelectedPeriod
	{
		public DateTime Start;
		public DateTime Stop;
		/// <summary>
		/// Dates are kept as given, with no check that start precedes stop.
		/// </summary>
		public SelectedPeriodCustom(DateTime start, DateTime stop) : base(PeriodRadioEnum.CustomPeriod)
		{
			this.Start = start;
			this.Stop = stop;
		}
		public override void GetPeriod(out DateTime start, out DateTime stop)
		{
			start = this.Start;
			stop = this.Stop;
		}
	}
	[Serializable]
	public class ProfileFilter
	{
		public EmployeeProfileReportSectionEnum
			SectionMask = (EmployeeProfileReportSectionEnum)int.MaxValue;
		public DateTime
			Start = DateTime.MinValue,
			Stop = DateTime.MaxValue;
	}
	[Serializable]
	public class TimeAuthorizationFilter
	{
		public DateTime
			Start = DateTime.Today,
			Stop = DateTime.Today;
		public NullableInt
			DepartmentID = NullableInt.Null;
	}
	[Serializable]
	public class EmployeeImportSettings
	{
		public PeopleFieldCollection
			Mappings = new PeopleFieldCollection();
		public string
			ImportFilePath="";
		public bool
			Transaction = true;
		public string
			WriteFailedLinesToFilePath = "";

		public bool
			RoundThirdsOfHoursToTensOfMinutes = true,
			ImportNewEmployeesInactive = false;
		public bool
			SkipFirstRow = true;
		/// <summary>
		/// Mappings is assigned as-is, so if PeopleFieldCollection is a reference type both
		/// settings objects share one collection. The strings and bools copy by value.
		/// </summary>
		public EmployeeImportSettings Copy()
		{
			return new EmployeeImportSettings
			{
				Mappings = this.Mappings,
				ImportFilePath = ImportFilePath,
				Transaction = Transaction,
				WriteFailedLinesToFilePath = WriteFailedLinesToFilePath,
				RoundThirdsOfHoursToTensOfMinutes = RoundThirdsOfHoursToTensOfMinutes,
				ImportNewEmployeesInactive = ImportNewEmployeesInactive,
				SkipFirstRow = SkipFirstRow
			};
		}
	}

	[Serializable]
	public class BenefitPivotReportSettings
	{
		public EmployeeBenefitReportAxisEnum 
			RowGrouping = EmployeeBenefitReportAxisEnum.Department, 
			ColumnGrouping = EmployeeBenefitReportAxisEnum.Coverage;
		public EmployeeBenefitFunctionEnum 
			Function = EmployeeBenefitFunctionEnum.Sum;
		public EmployeeBenefitDataEnum 
			Data = EmployeeBenefitDataEnum.TotalPremiums;
		public FilterCriteriaEmployees
			Filter = FilterCriteriaEmployees.Active2;
	}

	[Serializable]
	public class EmailLogFilter
	{
		public string
			Recipient = "",
			Message = "";
		public ReminderEmailListSortEnum
			SortBy = ReminderEmailListSortEnum.SentDesc;
	}
	[Serializable]
	public class CheckListFilterDefaults
	{
		/// <summary>
		/// False when any of the three fields is null.
		/// </summary>
		public bool IsValid()
		{
			return 
				(null != this.Completed) 
				&&
				(null != this.SelectedPeriod)
				&&
				(null != this.Criteria)
				;
		}

		public TriState Completed = TriState.False;
		/// <summary>
		/// Defaults to the Everything standard option rather than a dated range.
		/// </summary>
		public SelectedPeriod SelectedPeriod = new SelectedPeriodStandard(PeriodOptionEnum.Everything);
		public FilterCriteriaEmployees Criteria = FilterCriteriaEmployees.Active2;
		public CheckListNewHireFieldEnum SortBy = CheckListNewHireFieldEnum.Employee;
	}
	[Serializable]
	public class StatementFilter
	{
		public StatementFlagEnum
			StatementFlags = StatementFlagEnum.IgnoreSmallStatements;
		public TriState
			StatementInvoiceBalance = TriState.True;
		public bool IsValid()
		{
			return null != StatementInvoiceBalance;
		}
	}
	[Serializable]
	public class BatchInvoicesDefaults
	{
		public bool IsValid()
		{
			// Only the filter is checked, because DueDays is a value type.
			return null != Filter;
		}
		public FilterCriteriaEmployees
			Filter = FilterCriteriaEmployees.BatchCreateInvoices();
		public int DueDays = 30;
	}
	[Serializable]
	public class CompReportFilterDefaults
	{
		public int 
			PeriodID,
			GroupByIndex;
		public int[]
			AccountIDs;
		public FilterCriteriaEmployees
			Criteria;
		public SelectedPeriod 
			SelectedPeriod;
		public bool
			ShowTotal;
		public bool IsValid()
		{
			return 
				null != AccountIDs
				&&
				null != Criteria
				&&
				null != SelectedPeriod
				;
		}

		/// <summary>
		/// Starts with an empty account array rather than null, so IsValid holds immediately. It
		/// also sets a year-to-date period and active employees.
		/// </summary>
		public CompReportFilterDefaults()
		{
			PeriodID = 1;
			GroupByIndex = 0;
			int[] accountIDs = new int[0];
			AccountIDs = accountIDs;
			Criteria = FilterCriteriaEmployees.Active2;
			SelectedPeriod = SelectedPeriodStandard.CreateYTD();
			ShowTotal = false;
		}
	}
	[Serializable]
	public class PeriodBenefitReportSettings
	{
		public int 
			Tag;
		public FilterCriteriaEmployees
			Criteria = FilterCriteriaEmployees.All;
		public SelectedPeriod 
			SelectedPeriod = new SelectedPeriodStandard(PeriodOptionEnum.LastMonth);
		public NullableInt
			BenefitID = NullableInt.Null;
		public bool IsValid()
		{
			return 
				null != this.Criteria
				&&
				null != this.SelectedPeriod
				&&
				null != this.BenefitID;
		}
	}
	[Serializable]
	public class LeaveFilterControlDefaults
	{
		/// <summary>
		/// Uses the opposite sense from the other IsValid methods and returns true for a bad state.
		/// That means a null sort field or a zero status, leave-type or leave-field mask.
		/// </summary>
		public bool IsInvalid()
		{
			return 
				null == SortField
				||
				0 == (int)StatusMask
				||
				0 == LeaveTypesMask
				||
				(LeaveFieldEnum)0 == LeaveFieldMask
				;
		}
		/// <summary>
		/// Each factory replaces the all-status mask with a single status and leaves every other
		/// field at its default.
		/// </summary>
		public static LeaveFilterControlDefaults CreateApprovedDefaults()
		{
			LeaveFilterControlDefaults defaults = new LeaveFilterControlDefaults();
			defaults.StatusMask = LOAStatusEnum.Approved;
			return defaults;
		}
		public static LeaveFilterControlDefaults CreateDeniedDefaults()
		{
			LeaveFilterControlDefaults defaults = new LeaveFilterControlDefaults();
			defaults.StatusMask = LOAStatusEnum.Denied;
			return defaults;
		}
		public static LeaveFilterControlDefaults CreatePendingDefaults()
		{
			LeaveFilterControlDefaults defaults = new LeaveFilterControlDefaults();
			defaults.StatusMask = LOAStatusEnum.Pending;
			return defaults;
		}

		public string SortField = "Start";
		public FilterCriteriaEmployees Criteria
			= FilterCriteriaEmployees.Active2;
		/// <summary>
		/// All bits set except the sign bit, so every status is included by default.
		/// </summary>
		public LOAStatusEnum StatusMask = (LOAStatusEnum)int.MaxValue;
		public int LeaveTypesMask = int.MaxValue;
		public int ApprovalTypesMask = int.MaxValue;
		public LeaveFieldEnum
			LeaveFieldMask = LeaveFieldEnum.Absent | LeaveFieldEnum.Requested | LeaveFieldEnum.TypeOfLeave | LeaveFieldEnum.UsedSeconds | LeaveFieldEnum.Status;
		public bool
			OnlyListLast = false;
	}
	[Serializable]
	public class TrainingReportSettings
	{
		public bool IsValid()
		{
			return 
				null != this.Completed
				&&
				null != this.TrainingID
				&&
				null != this.Criteria
				;
		}
		public NullableInt TrainingID = NullableInt.Null;
		public FilterCriteriaEmployees Criteria = FilterCriteriaEmployees.Active2;
		public TriState Completed = TriState.Null;
		/// <summary>
		/// MinValue and MaxValue leave both date ranges open until they are narrowed.
		/// </summary>
		public DateTime CompletedMin = DateTime.MinValue, CompletedMax = DateTime.MaxValue;
		public DateTime BeganMin = DateTime.MinValue, BeganMax = DateTime.MaxValue;
		public bool ExcludeExpired = false, IncludeExpired = false;
	}

	[Serializable]
	public class BenefitWLSettings
	{
		public bool IsValid()
		{
			return 
				null != this.BenefitID
				&&
				null != this.Criteria
				;
		}
		public NullableInt BenefitID = NullableInt.Null;
		public FilterCriteriaEmployees Criteria = FilterCriteriaEmployees.Active2;
	}
}
