/*
 * Holds one Windows user's personal preferences as a single serializable object graph and stores
 * it with BinaryFormatter in a file under the local application-data folder. Load tries that file
 * first, then a byte array kept as a value in the per-user registry, and finally builds fresh
 * defaults. A graph that did load is patched field by field, because deserialization runs no
 * constructor or field initializer, so fields can come back null, zero or invalid. Save writes the
 * whole object back and then removes a subkey under the same registry key. WindowSettings
 * instances, nested as fields, capture and restore each form's position, size and state.
 */
using System.Windows.Forms;
using System;
using System.Data.SqlClient;
using System.Data;
using WelleFen;
using System.IO;
using Microsoft.Win32;
using System.Runtime.Serialization.Formatters.Binary;
using System.Drawing;

namespace WellaRia
{
	/// <summary>
	/// BinaryFormatter writes every field of this class and of each object it references, so any
	/// type assigned to a field here must also be serializable, or Save fails and reports the
	/// error.
	/// </summary>
	[Serializable]
	public class UserSettings
	{
		public int HourlyLeaveCreditCapSeconds2 = int.MaxValue;
		/// <summary>
		/// Both caps start at int.MaxValue, the largest int, and Load does not reset them, so a
		/// saved zero is kept as loaded.
		/// </summary>
		public int HourlyLeaveCreditCapSeconds = int.MaxValue;
		public bool HourlyLeaveCreditIncludeHolidays;
		public bool HourlyLeaveCreditIncludePaidLeave;

		/// <summary>
		/// The two column flags are OR'ed together, so both columns start selected.
		/// </summary>
		public TimeByProjectColumnEnum TimeByProjectColumn = TimeByProjectColumnEnum.PayComponent | TimeByProjectColumnEnum.CostCenter;

		public PeriodEnum CompReportPeriodID = PeriodEnum.Annually;
		/// <summary>
		/// Casting int.MaxValue sets every bit except the sign bit, so all four CompReportFlagsEnum
		/// options, including Round, start on; AnalysisTypeMask, FilterAbsenceInformationMask,
		/// TaskFilterStatus, SeniorityMask and EmployeeCompensationVisibleColumns use the same
		/// all-bits default.
		/// </summary>
		public CompReportFlagsEnum CompReportFlags = (CompReportFlagsEnum)int.MaxValue;
		public bool ShowCoveringEmployee = true;

		public BatchIDMethodEnum BatchIDMethod = BatchIDMethodEnum.EmployeeNumber;
		public bool BatchUsedLeave;
		public int LeaveBatchImportTypeID;
		public PeopleViewEnum PeopleView = PeopleViewEnum.Employees;
		/// <summary>
		/// Object fields like this one are created by their initializers only for a new instance;
		/// Load re-creates many of them when a deserialized copy holds null.
		/// </summary>
		public ProfileFilter ProfileFilter = new ProfileFilter();
		public int LeaveTypeIDLastAdded;
		public int AnalysisTypeMask = int.MaxValue;
		public bool IncidentsChart;
		public bool AnalysisOngoing;
		public bool ShowInitialsOnCalendars;
		public bool HideBlankTimecards;
		public bool TimecardsPageBreakNot;
		public PeriodOptionEnum LeaveHistoryFilterPeriod = PeriodOptionEnum.AllPrevious;
		public int FilterTypesOfLeave;
		public System.DateTime FilterStart;
		public System.DateTime FilterStop;
		public int LeaveApprovalTypeID;
		/// <summary>
		/// NullableInt.Null marks no selection; Load resets this and the other NullableInt fields
		/// to NullableInt.Null when they deserialize as null.
		/// </summary>
		public WelleFen.NullableInt LeaveHistoryFilterTypeOfLeave = WelleFen.NullableInt.Null;
		public bool LeaveHistoryFilterShowEarned = true;
		public LeaveFieldEnum LeaveHistorySortField = LeaveFieldEnum.Absent;
		public bool LeaveHistorySortDescending;
		public PeriodOptionEnum ReminderFilterStatus;
		public LeaveAnalysisSortBy AnalysisSort;
		public AbsenceInformationEnum FilterAbsenceInformationMask = (AbsenceInformationEnum)int.MaxValue;
		public bool ToolbarVisible = true;
		public bool ShowTodos;
		public int RunsOutTypeID;
		public bool RefreshLeaveAutomaticallyNot;
		public bool ShowConfirmApplyChangeToPersonNot = true;
		public int LeaveBatchWindowSplitter;
		public int LeaveBatchWindowSplitter2;
		public bool ShowInsecureWarning = true;
		public bool ShowTipIfNoAccrual = true;
		public bool ShowTipFilterSave = true;
		public bool ShowTipIfNoEmployment = true;
		public bool ShowTipFolderClipboard = true;
		public bool DeleteEmptyUnlistedSubfolders;
		public bool ShowTipUsedLeaveAdjustment = true;
		public bool ShowTipSaveReport = true;
		public bool ShowPeopleExplorer = true;
		public bool ShowTipMailMerge = true;
		public NullableInt ShowPersonID = NullableInt.Null;
		public int TimecardSummarySort;
		public NullableInt DefaultLeaveApprovalTypeID = NullableInt.Null;
		public int PeopleGridTemplateID;
		public TaskFilterStatusEnum TaskFilterStatus = (TaskFilterStatusEnum)int.MaxValue;
		public TaskColumnEnum TaskSortField = TaskColumnEnum.Due;
		public bool TaskSortDescending;
		public LeaveApprovalEmployeeEnum DefaultLeaveApprovalEmployee = LeaveApprovalEmployeeEnum.CurrentUser;
		public NullableInt DefaultLeaveApprovalEmployeeID = NullableInt.Null;
		public bool FindPersonShowAddress;
		public bool EmploymentHistorySortDescending;
		public bool HideUnusedCourses;
		public BenefitFilter BenefitFilter = new WellaRia.BenefitFilter();

		public EmployeeOrgFilter EmployeeOrgFilter = new EmployeeOrgFilter();
		public FilterCriteriaEmployees TimecardHolidyCreditFilter = new FilterCriteriaEmployees();
		/// <summary>
		/// Starts as an empty FilterCriteriaEmployees, but Load replaces a null value, or one whose
		/// Employees is null, with FilterCriteriaEmployees.Active2 instead.
		/// </summary>
		public FilterCriteriaEmployees LeaveBulkInsertFilter = new FilterCriteriaEmployees();
		/// <summary>
		/// Stored in seconds: 144000 / 3600 = 40 hours.
		/// </summary>
		public int LeaveBulkInsertSeconds = 144000;
		public bool LeaveBatchEarned;

		public BenefitImportSettings BenefitImportSettings = new BenefitImportSettings();

		public NullableInt DefaultTimeSchemaID = NullableInt.Null;
		public TimecardSummaryFlagEnum TimecardSummaryFlags = TimecardSummaryFlagEnum.HourlyRate | TimecardSummaryFlagEnum.EarnedLeave | TimecardSummaryFlagEnum.UsedLeave | TimecardSummaryFlagEnum.TotalPaid | TimecardSummaryFlagEnum.TotalPayCalcAll;
		/// <summary>
		/// Load falls back to FilterCriteriaEmployees.Active2 when the saved filter, its Employees
		/// or its Items is null.
		/// </summary>
		public FilterCriteriaEmployees TimecardSummaryFilter = FilterCriteriaEmployees.Active2;
		public LayoutColumnCollectionFlagEnum TimecardSummaryLayoutFlags = (LayoutColumnCollectionFlagEnum)7;
		/// <summary>
		/// Declared as the base SelectedPeriod; BinaryFormatter records the concrete runtime type,
		/// so any subclass stored here must be serializable as well.
		/// </summary>
		public WellaRia.SelectedPeriod TimecardSummaryFilterPeriod = new SelectedPeriodStandard(PeriodOptionEnum.ThisPayPeriod);
		public NoteFieldEnum NoteSortField = NoteFieldEnum.Date;
		public bool NoteSortDescending = true;
		public XEmployeesReportOptionEnum XEmployeesReportOption = XEmployeesReportOptionEnum.UseFilter | XEmployeesReportOptionEnum.WhenNoLongerHaveInsuranceIncludeEarnedLeave;
		public WindowSettings PersonDegreesWindow = new WindowSettings();
		public WindowSettings PersonContinuingEdWindow = new WindowSettings();
		public WindowSettings PersonCertWindow = new WindowSettings();
		public WindowSettings PersonLicenseWindow = new WindowSettings();
		public WindowSettings PreviousEmployersWindow = new WindowSettings();
		public WindowSettings LeaveGrid = new WindowSettings();
		public WindowSettings LeaveBatch = new WindowSettings();
		public WindowSettings PeopleGrid = new WindowSettings();
		/// <summary>
		/// Starts at 900 by 700 and maximized; SizeWindow applies those bounds only once State is
		/// Normal, and SaveState overwrites them only while the form is Normal.
		/// </summary>
		public WindowSettings MainWindow = new WindowSettings(900, 700, FormWindowState.Maximized);
		public EmployeeImportSettings EmployeeImportSettings = new EmployeeImportSettings();
		public TimeAuthorizationFilter TimeAuthorizationFilter = new TimeAuthorizationFilter();
		public LeaveImportAdvancedSettings7 LeaveImportAdvancedSettings = new LeaveImportAdvancedSettings7();
		/// <summary>
		/// Empty rather than null; Load restores an empty string when a saved copy has null here or
		/// in TimeImportPath.
		/// </summary>
		public string LeaveImportPath = "";
		public TimeImportSettings3 TimeImportSettings = new TimeImportSettings3();
		public string TimeImportPath = "";
		public LeaveCalendarOptionEnum LeaveCalendarOptionMask = (LeaveCalendarOptionEnum)0;
		public bool LeaveShowDaysInsteadOfHours;
		public PersonTabEnum DefaultFindPersonGotoTab = PersonTabEnum.General;
		public EmployeeCompensationFieldEnum EmploymentHistorySortColumn = EmployeeCompensationFieldEnum.Start;
		public bool LeaveUsedReportShowAccumulated;
		public EmployeeReviewFilter EmployeeReviewFilter = new EmployeeReviewFilter();
		public BenefitPivotReportSettings BenefitPivotReportSettings = new BenefitPivotReportSettings();
		public int SeniorityMask = int.MaxValue;
		public EmailLogFilter EmailLogFilter = new EmailLogFilter();
		/// <summary>
		/// Each of these three is built by a factory method, and Load rebuilds it with the same
		/// factory when it is null or IsInvalid() reports true.
		/// </summary>
		public LeaveFilterControlDefaults LeaveReportApprovedDefaults = LeaveFilterControlDefaults.CreateApprovedDefaults();
		public LeaveFilterControlDefaults LeaveReportDeniedDefaults = LeaveFilterControlDefaults.CreateDeniedDefaults();
		public LeaveFilterControlDefaults LeaveReportPendingDefaults = LeaveFilterControlDefaults.CreatePendingDefaults();
		public CompReportFilterDefaults CompReportFilterDefaults = new CompReportFilterDefaults();
		public CheckListFilterDefaults NewHireCheckListFilterDefaults = new CheckListFilterDefaults();
		public BatchInvoicesDefaults BatchInvoicesDefaults = new BatchInvoicesDefaults();
		public TimeSummaryFilterSettings TimeSummaryFilterSettings = new TimeSummaryFilterSettings();
		public PeriodBenefitReportSettings EligiblePeriodBenefitReportSettings = new PeriodBenefitReportSettings();
		public PeriodBenefitReportSettings COBRAEnrolledPeriodBenefitReportSettings = new PeriodBenefitReportSettings();
		public TrainingReportSettings TrainingReportSettings = new TrainingReportSettings();
		public BenefitWLSettings BenefitWLSettings = new BenefitWLSettings();
		public PeriodBenefitReportSettings BenefitDeductionSettings = new PeriodBenefitReportSettings();
		public EmployeeCompensationFieldEnum EmployeeCompensationVisibleColumns = (EmployeeCompensationFieldEnum)int.MaxValue;
		public bool OccurrencesFormShowExpired = true;
		public StatementFilter StatementFilter = new StatementFilter();
		public FilterCriteriaEmployees StatementEmployeeFilter = FilterCriteriaEmployees.All;
		public NullableInt LeaveExpiredBackupTypeID = NullableInt.Null;
		public bool LeaveBlockUseMoreThanAvailable;
		public NullableInt BenefitMatrixPrintFormat = NullableInt.Null;
		public int TimeBatchFilterFieldIndex;
		public ReportEnum ShowHyperlinkTipsForReports_DisableMask;
		public TimeSummaryPayrollFilterSettings TimeSummaryPayrollFilterSettings = new TimeSummaryPayrollFilterSettings();
		public EquipmentFilter FilterEquipmentAvailability2 = new EquipmentFilter();


		#region Methods

		/// <summary>
		/// Despite the method name, the file holds BinaryFormatter output, not XML. The folder
		/// comes from LocalApplicationData, so settings are kept per Windows user and per machine,
		/// and the backslash join assumes a Windows path.
		/// </summary>
		private static string GetXMLPath()
		{
			return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) +
				@"\Apex\IHR.dat";
		}

		/// <summary>
		/// Only reports whether the settings file is present; any exception from resolving the path
		/// or probing the file becomes false. It reads no instance state.
		/// </summary>
		public bool Exists()
		{
			try
			{
				string path = UserSettings.GetXMLPath();
				return File.Exists(path);
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Writes this instance to the settings file, then deletes a registry subkey. No failure
		/// reaches the caller: a file error goes to Application.OnThreadException, and registry
		/// errors are ignored.
		/// </summary>
		public void Save()
		{
			// Declared outside the try so the error message can include it; it is still empty if
			// GetXMLPath throws.
			string path = "";
			try
			{
				path = UserSettings.GetXMLPath();
				FileInfo fileInfo = new FileInfo(path);
				// Creates the folder on the first save, since FileStream will not create missing
				// directories.
				if (!fileInfo.Directory.Exists)
				{
					fileInfo.Directory.Create();
				}
				// FileMode.Create truncates an existing file, so a successful save fully replaces
				// the previous contents.
				FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write);
				BinaryFormatter bf = new BinaryFormatter();
				bf.Serialize(fs, this);
				fs.Close();
			}
			catch (Exception e)
			{
				// Hands the error to the Windows Forms thread-exception handling instead of
				// throwing, so the caller carries on as if the save had finished; the inner
				// exception keeps the detail.
				Application.OnThreadException(new ApplicationException("Your personal settings could not be saved to " + path + ". " + e.Message, e));
			}

			try
			{
				// OpenSubKey returns null for an absent key, so the chain stops quietly;
				// DeleteSubKey with false does not throw when UserSettings is already gone, and
				// the empty catch drops any other registry error.
				RegistryKey redgeDocsKey = Registry.CurrentUser.OpenSubKey("Software");
				if (redgeDocsKey != null)
				{
					RegistryKey apexKey = redgeDocsKey.OpenSubKey("Apex");
					if (apexKey != null)
					{
						RegistryKey hrKey = apexKey.OpenSubKey("HR");
						if (hrKey != null)
						{
							hrKey.DeleteSubKey("UserSettings", false);
						}
					}
				}
			}
			catch
			{
			}


		}

		/// <summary>
		/// Always returns an instance: the file copy, else the registry copy, else new defaults.
		/// Any read or deserialize error is swallowed and treated as no data.
		/// </summary>
		public static UserSettings Load(ProductEnum product)
		{
			UserSettings userSettings = null;
			string path = UserSettings.GetXMLPath();
			if (File.Exists(path))
			{
				FileStream fileStream = null;
				try
				{
					fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
					BinaryFormatter bf = new BinaryFormatter();
					// A truncated file, one with an incompatible type layout, or one that is not a
					// UserSettings graph throws here, which leaves userSettings null so the
					// registry fallback runs.
					userSettings = (UserSettings)bf.Deserialize(fileStream);
				}
				catch
				{
				}
				finally
				{
					// Runs on both success and failure, so the file handle is released before a
					// later Save reopens the path for writing.
					if (fileStream != null) fileStream.Close();
				}
			}

			// Fallback source: a value named UserSettings under the HR key in
			// HKEY_CURRENT_USER\Software, with each missing level yielding null.
			if (userSettings == null)
			{
				RegistryKey swKey = Registry.CurrentUser.OpenSubKey("Software");
				RegistryKey companyKey = (swKey == null ? null : swKey.OpenSubKey("Apex"));
				RegistryKey product_HrKey = (companyKey == null ? null : companyKey.OpenSubKey("HR"));
				if (product_HrKey != null)
				{
					RegistryKey hrSettingsKey = product_HrKey;
					// GetValue returns null when the value does not exist, and deserialization is
					// then skipped.
					object o = hrSettingsKey.GetValue("UserSettings");
					if (o != null)
					{
						try
						{
							// If the registry value is not binary, GetValue returns another type,
							// the cast throws, and the empty catch leaves userSettings null, so
							// defaults are built.
							MemoryStream ms = new MemoryStream((byte[])o);
							BinaryFormatter bf = new BinaryFormatter();
							userSettings = (UserSettings)bf.Deserialize(ms);
							ms.Close();
						}
						catch
						{
						}
					}
				}
			}

			// Defaults for a first run or unreadable data. The tweaks below apply only on this
			// path, so a loaded copy keeps whatever it stored.
			if (userSettings == null)
			{
				userSettings = new UserSettings();

				userSettings.LeaveGrid.Visible = true;

				userSettings.ShowPersonID.ID = 1040;

				FilterCriterionPerson criterion = new FilterCriterionPerson();// Don't list salaried as hourly employees
				criterion.And = true;
				criterion.FieldID = PeopleFieldEnum.Salaried;
				criterion.Operation = FilterCriterionOperationEnum.IsFalse;
				// Replaces any Items the new filter started with by this single criterion.
				userSettings.TimecardHolidyCreditFilter.Items = new FilterCriterion[] { criterion };
			}
			else
			{
				#region Bug fixes for null objects
				// Each object field is checked and re-created, usually with the same default its
				// initializer gives; fields left out of this list keep whatever came back,
				// including null.
				if (userSettings.ProfileFilter == null) userSettings.ProfileFilter = new ProfileFilter();
				if (userSettings.EmployeeImportSettings == null) userSettings.EmployeeImportSettings = new EmployeeImportSettings();
				if (userSettings.TimeAuthorizationFilter == null) userSettings.TimeAuthorizationFilter = new TimeAuthorizationFilter();
				if (userSettings.DefaultTimeSchemaID == null) userSettings.DefaultTimeSchemaID = NullableInt.Null;
				if (userSettings.TimecardHolidyCreditFilter == null) userSettings.TimecardHolidyCreditFilter = new FilterCriteriaEmployees();
				if (userSettings.DefaultLeaveApprovalEmployeeID == null) userSettings.DefaultLeaveApprovalEmployeeID = NullableInt.Null;
				if (userSettings.ShowPersonID == null) userSettings.ShowPersonID = NullableInt.Null;
				if (userSettings.LeaveHistoryFilterTypeOfLeave == null) userSettings.LeaveHistoryFilterTypeOfLeave = NullableInt.Null;
				if (userSettings.DefaultLeaveApprovalTypeID == null) userSettings.DefaultLeaveApprovalTypeID = NullableInt.Null;
				if (userSettings.LeaveImportAdvancedSettings == null) userSettings.LeaveImportAdvancedSettings = new LeaveImportAdvancedSettings7();
				if (userSettings.LeaveImportPath == null) userSettings.LeaveImportPath = "";
				if (userSettings.TimeImportSettings == null) userSettings.TimeImportSettings = new TimeImportSettings3();
				if (userSettings.TimeImportPath == null) userSettings.TimeImportPath = "";
				// Also replaced when its inner Employees or Items is null, so a partly populated
				// filter is never used.
				if (userSettings.TimecardSummaryFilter == null || userSettings.TimecardSummaryFilter.Employees == null || userSettings.TimecardSummaryFilter.Items == null) userSettings.TimecardSummaryFilter = FilterCriteriaEmployees.Active2;
				if (userSettings.LeaveBulkInsertFilter == null || userSettings.LeaveBulkInsertFilter.Employees == null) userSettings.LeaveBulkInsertFilter = FilterCriteriaEmployees.Active2;
				if (userSettings.EmployeeReviewFilter == null) userSettings.EmployeeReviewFilter = new EmployeeReviewFilter();
				if (userSettings.BenefitPivotReportSettings == null || userSettings.BenefitPivotReportSettings.Filter == null) userSettings.BenefitPivotReportSettings = new BenefitPivotReportSettings();
				if (userSettings.EmailLogFilter == null || userSettings.EmailLogFilter.Message == null || userSettings.EmailLogFilter.Recipient == null) userSettings.EmailLogFilter = new EmailLogFilter();
				// Validity is decided by each type's own IsInvalid or IsValid; an object that
				// fails is discarded whole, losing all of that filter's saved choices.
				if (userSettings.LeaveReportApprovedDefaults == null || userSettings.LeaveReportApprovedDefaults.IsInvalid()) userSettings.LeaveReportApprovedDefaults = LeaveFilterControlDefaults.CreateApprovedDefaults();
				if (userSettings.LeaveReportDeniedDefaults == null || userSettings.LeaveReportDeniedDefaults.IsInvalid()) userSettings.LeaveReportDeniedDefaults = LeaveFilterControlDefaults.CreateDeniedDefaults();
				if (userSettings.LeaveReportPendingDefaults == null || userSettings.LeaveReportPendingDefaults.IsInvalid()) userSettings.LeaveReportPendingDefaults = LeaveFilterControlDefaults.CreatePendingDefaults();
				if (userSettings.CompReportFilterDefaults == null || !userSettings.CompReportFilterDefaults.IsValid()) userSettings.CompReportFilterDefaults = new CompReportFilterDefaults();//fix null or invalid object
				if (userSettings.NewHireCheckListFilterDefaults == null || !userSettings.NewHireCheckListFilterDefaults.IsValid()) userSettings.NewHireCheckListFilterDefaults = new CheckListFilterDefaults();//fix null or invalid object
				if (userSettings.BatchInvoicesDefaults == null || !userSettings.BatchInvoicesDefaults.IsValid()) userSettings.BatchInvoicesDefaults = new BatchInvoicesDefaults();//fix null or invalid object
				// pay holds the three total-pay calculation choices. Example: saved
				// HourlyRate|TotalPaid has TotalPaid but no bit of pay, so TotalPayCalcAll is
				// added; TotalPaid|TotalPayCalcHourly already has one and stays unchanged; flags
				// without TotalPaid are never changed.
				TimecardSummaryFlagEnum pay = TimecardSummaryFlagEnum.TotalPayCalcAll | TimecardSummaryFlagEnum.TotalPayCalcHourly | TimecardSummaryFlagEnum.TotalPayCalcNone;
				if ((userSettings.TimecardSummaryFlags & TimecardSummaryFlagEnum.TotalPaid) != 0
					&& (userSettings.TimecardSummaryFlags & pay) == 0)
				{
					userSettings.TimecardSummaryFlags |= TimecardSummaryFlagEnum.TotalPayCalcAll;//default in case deserialized data has it unset since the default value when unset also evaluates as None
				}
				if (userSettings.TimecardSummaryFilterPeriod == null) userSettings.TimecardSummaryFilterPeriod = new SelectedPeriodStandard(PeriodOptionEnum.ThisPayPeriod);
				if (userSettings.TimeSummaryFilterSettings == null || !userSettings.TimeSummaryFilterSettings.IsValid()) userSettings.TimeSummaryFilterSettings = new TimeSummaryFilterSettings();
				if (userSettings.EligiblePeriodBenefitReportSettings == null || !userSettings.EligiblePeriodBenefitReportSettings.IsValid()) userSettings.EligiblePeriodBenefitReportSettings = new PeriodBenefitReportSettings();
				if (userSettings.COBRAEnrolledPeriodBenefitReportSettings == null || !userSettings.COBRAEnrolledPeriodBenefitReportSettings.IsValid()) userSettings.COBRAEnrolledPeriodBenefitReportSettings = new PeriodBenefitReportSettings();
				if (userSettings.TrainingReportSettings == null || !userSettings.TrainingReportSettings.IsValid()) userSettings.TrainingReportSettings = new TrainingReportSettings();
				if (userSettings.BenefitWLSettings == null || !userSettings.BenefitWLSettings.IsValid()) userSettings.BenefitWLSettings = new BenefitWLSettings();
				if (userSettings.BenefitDeductionSettings == null || !userSettings.BenefitDeductionSettings.IsValid()) userSettings.BenefitDeductionSettings = new PeriodBenefitReportSettings();
				if (userSettings.EmployeeCompensationVisibleColumns == 0) userSettings.EmployeeCompensationVisibleColumns = (EmployeeCompensationFieldEnum)int.MaxValue;//deserialized old data defaults to 0
				if (userSettings.LeaveExpiredBackupTypeID == null) userSettings.LeaveExpiredBackupTypeID = NullableInt.Null;
				if (userSettings.BenefitFilter == null || !userSettings.BenefitFilter.IsValid()) userSettings.BenefitFilter = new BenefitFilter();
				if (userSettings.BenefitMatrixPrintFormat == null) userSettings.BenefitMatrixPrintFormat = NullableInt.Null;
				if (userSettings.StatementFilter == null || !userSettings.StatementFilter.IsValid()) userSettings.StatementFilter = new WellaRia.StatementFilter();
				// Reset to FilterCriteriaEmployees.All, which matches its initializer, not to the
				// Active2 used for the timecard filters.
				if (userSettings.StatementEmployeeFilter == null) userSettings.StatementEmployeeFilter = FilterCriteriaEmployees.All;
				if (userSettings.TimeSummaryPayrollFilterSettings == null || !userSettings.TimeSummaryPayrollFilterSettings.IsValid()) userSettings.TimeSummaryPayrollFilterSettings = new TimeSummaryPayrollFilterSettings();
				// LeaveBatch is the only WindowSettings field restored here; the others are used
				// as loaded.
				if (userSettings.LeaveBatch == null) userSettings.LeaveBatch = new WindowSettings();
				if (userSettings.FilterEquipmentAvailability2 == null) userSettings.FilterEquipmentAvailability2 = new EquipmentFilter();
				if (userSettings.BenefitImportSettings == null || !userSettings.BenefitImportSettings.IsValid()) userSettings.BenefitImportSettings = new BenefitImportSettings();
				#endregion
			}

			return userSettings;
		}
		#endregion


	}

	/// <summary>
	/// Window geometry for one form: SaveState copies it from the form and SizeWindow copies it
	/// back. It is serialized inside UserSettings, so its fields are part of the stored format.
	/// </summary>
	[Serializable]
	public class WindowSettings
	{
		public bool Visible;
		public bool Active;
		/// <summary>
		/// Defaults to FormWindowState.Normal, the zero value, so a new instance describes a normal
		/// window.
		/// </summary>
		public FormWindowState State;
		public int X;
		public int Y;
		public int Width;
		public int Height;


		#region Methods
		/// <summary>
		/// Always applies State first, so the bounds set next land on a normal window. Bounds are
		/// restored only for Normal with positive Width and Height, so a fresh zero-size instance
		/// leaves the form's own bounds. Maximized moves the location to 0,0, and Minimized sets
		/// the state only. Example: Normal, X 50, Y 40, 800 by 600 puts the form at 50,40 at that
		/// size.
		/// </summary>
		public void SizeWindow(Form form)
		{
			form.WindowState = this.State;
			if (this.State == FormWindowState.Normal && this.Height > 0 && this.Width > 0)
			{
				form.Location = new Point(this.X, this.Y);
				form.Width = this.Width;
				form.Height = this.Height;
			}
			else if (this.State == FormWindowState.Maximized)
			{
				form.Location = new Point(0, 0);
			}
		}

		public WindowSettings() { }

		/// <summary>
		/// Used for MainWindow's default; X and Y stay 0.
		/// </summary>
		public WindowSettings(int width, int height, FormWindowState state)
		{
			this.Width = width;
			this.Height = height;
			this.State = state;
		}

		/// <summary>
		/// Records the form's current visibility and always clears Active; a null form is recorded
		/// as hidden and inactive.
		/// </summary>
		public void Save(Form form)
		{
			bool visible = false;
			if (form != null) visible = form.Visible;
			this.Save(form, visible, false);
		}

		/// <summary>
		/// With a null form only Visible and Active are cleared; State and bounds stay from the
		/// last save, so SizeWindow can still use them later.
		/// </summary>
		public void Save(Form form, bool visible, bool active)
		{
			if (form == null)
			{
				this.Visible = false;
				this.Active = false;
				return;
			}

			this.Visible = visible;
			this.Active = active;
			this.SaveState(form);
		}

		/// <summary>
		/// Bounds are copied only in Normal state, so saving a maximized or minimized form keeps
		/// the last normal bounds, which SizeWindow reuses once State is Normal again. form must
		/// not be null.
		/// </summary>
		public void SaveState(Form form)
		{
			this.State = form.WindowState;
			if (form.WindowState == FormWindowState.Normal)
			{
				this.X = form.Location.X;
				this.Y = form.Location.Y;
				this.Height = form.Height;
				this.Width = form.Width;
			}
		}
		#endregion

	}

}
