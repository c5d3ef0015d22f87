/*
 * Settings classes for several employee reports: timecard exceptions, occurrences, leaves of
 * absence, continuing education detail and summary, training summary, training detail and review
 * history. Most follow one pattern. Reset calls the base reset, then sets columns, sort, basis,
 * name and filter, and appends its own options to the inherited Settings list. IsValid checks
 * those slots for count, null and type before the base check, and typed properties cast the slots.
 * Static Select and SelectDefault load a ReportTemplate4 through ReportTemplates3 and wrap it.
 * GetReportColumnCollection lists the columns, often chosen by server version.
 * EmployeeCourseReportSettings keeps its options in keyed hashes instead.
 */
using System;

namespace WellaRia
{
	/// <summary>
	/// Timecard exceptions settings with a single option of its own, an int mask at Settings index
	/// 2 that is read through ExceptionMaskFilter.
	/// </summary>
	[Serializable()]
	public class TExceptionsReportSettings : ReportTemplate4EmployeesPeriod
	{
		public TExceptionsReportSettings() : base()
			{
			}

		public TExceptionsReportSettings(ReportTemplate4 basis) : base(basis)
			{
			}
			
		public override CustomReportMenuEnum GetDefaultParentMenuID()
			{
			return CustomReportMenuEnum.TimeCards;
			}
			
		public override void Reset()
			{
			base.Reset ();
			// Period and filter are assigned after base.Reset, so these defaults replace whatever
			// the base reset put there.
			this.Period = new SelectedPeriodStandard(PeriodOptionEnum.LastPayPeriod);
			this.Filter = FilterCriteriaEmployees.All;

			this.SelectedColumns = new string[] {"Person List As", "Date", "Actual In", "Actual Out", "PPE", "Hours", "Project", "Type", "Pay Rate", "Exceptions"};
			
			this.BasisID = CustomReportBasisEnum.TimecardExceptions;
			// Name is built from BasisID, so BasisID has to be assigned on the line before.
			this.Name = WelleFen.StringUtilities.FormatObjectName(BasisID.ToString());
			
			// Lands at index 2 only if base.Reset leaves two entries; IsValid and
			// ExceptionMaskFilter both read that index.
			this.Settings.Add(7200); // 2
			this.SortColumns = new string[] {"Person List As", "Actual In"};
			}

		public override bool IsValid()
			{
			// Count > 2 ensures index 2 exists before it is read; a non-int value there makes the
			// whole template invalid.
			bool valid = this.Settings.Count > 2 &&
				this.Settings[2] != null && this.Settings[2] is int;
			
			valid = valid && base.IsValid();
			
			return valid;
			}

		// variable property setters

		public int ExceptionMaskFilter
			{
			get
				{
				// Unboxes index 2; a non-int slot makes the cast throw, so callers should rely on
				// IsValid having passed first.
				return (int) this.Settings[2];
				}
			set
				{
				this.Settings[2] = value;
				}
			}

		/// <summary>
		/// Loads the stored template by ID through ReportTemplates3 and builds this type from it
		/// with the basis constructor; new hides the inherited static Select of the same name.
		/// </summary>
		public static new TExceptionsReportSettings Select(System.Data.SqlClient.SqlConnection openConnection, int templateID)
			{
			ReportTemplate4 basic = ReportTemplates3.Select(openConnection, templateID);

			TExceptionsReportSettings settings = new TExceptionsReportSettings(basic);

			return settings;
			}

		public static new TExceptionsReportSettings SelectDefault(System.Data.SqlClient.SqlConnection openConnection)
			{
			// Loads the default template for the TimecardExceptions basis, which is the same basis
			// that Reset assigns.
			ReportTemplate4 basic = ReportTemplates3.SelectDefault(openConnection, CustomReportBasisEnum.TimecardExceptions);

			TExceptionsReportSettings settings = new TExceptionsReportSettings(basic);

			return settings;
			}

		public override ReportColumnCollection GetReportColumnCollection(System.Data.SqlClient.SqlConnection openConnection)
			{
			ReportColumnCollection colls = new ReportColumnCollection();

			// Always queries the server for its columns, with no server version check.
			colls.Requery(openConnection, "spEmployeeTimeExceptionsListReportColumns");

			return colls;
			}

		}

	/// <summary>
	/// Occurrence settings with two options of their own: a nullable type ID at index 2 and an
	/// include-expired flag at index 3.
	/// </summary>
	[Serializable()]
	public class OccurrencesReportSettings : ReportTemplate4EmployeesPeriod
		{
		public OccurrencesReportSettings() : base()
			{
			}

		public OccurrencesReportSettings(ReportTemplate4 basis) : base(basis)
			{
			}

		public override CustomReportMenuEnum GetDefaultParentMenuID()
			{
			return CustomReportMenuEnum.Occurrences;
			}

		public override void Reset()
			{
			base.Reset ();

			// set the defaults
			this.SelectedColumns = new string[] {"Person List As", "Type", "Date", "Weight", "Balance", "Balance3", "Expires", "Balance2"};
			this.BasisID = CustomReportBasisEnum.OccurrenceDetail;
			this.Name = WelleFen.StringUtilities.FormatObjectName(BasisID.ToString());

			// The default type ID is NullableInt.Null, so the slot holds a NullableInt rather than
			// an int, and IsValid checks for exactly that type.
			this.Settings.Add(WelleFen.NullableInt.Null); // 2
			this.Settings.Add(false); // 3

			this.SortColumns = new string[] {"Person List As", "Type", "Date"};
			}

		public override bool IsValid()
			{
			// Count > 3 guarantees indices 2 and 3 exist; the null test is redundant with is,
			// which already returns false for null.
			bool valid = this.Settings.Count > 3 &&
				this.Settings[2] != null && this.Settings[2] is WelleFen.NullableInt &&
				this.Settings[3] != null && this.Settings[3] is bool;

			valid = valid && base.IsValid();

			return valid;
			}

		public WelleFen.NullableInt TypeID
			{
			get
				{
				// Casts the stored NullableInt; a slot of any other type makes this throw.
				return (WelleFen.NullableInt) this.Settings[2];
				}
			set
				{
				this.Settings[2] = value;
				}
			}

		public bool IncludeExpired
			{
			get
				{
				return (bool) this.Settings[3];
				}
			set
				{
				this.Settings[3] = value;
				}
			}

		public static new OccurrencesReportSettings Select(System.Data.SqlClient.SqlConnection openConnection, int templateID)
			{
			ReportTemplate4 basic = ReportTemplates3.Select(openConnection, templateID);

			OccurrencesReportSettings settings = new OccurrencesReportSettings(basic);

			return settings;
			}

		public static new OccurrencesReportSettings SelectDefault(System.Data.SqlClient.SqlConnection openConnection)
			{
			ReportTemplate4 basic = ReportTemplates3.SelectDefault(openConnection, CustomReportBasisEnum.OccurrenceDetail);

			OccurrencesReportSettings settings = new OccurrencesReportSettings(basic);

			return settings;
			}

		public override ReportColumnCollection GetReportColumnCollection(System.Data.SqlClient.SqlConnection openConnection)
			{
			ReportColumnCollection colls = new ReportColumnCollection();

			// Always queries the server for its columns, with no version check.
			colls.Requery(openConnection, "spOccurrenceListReportColumns");

			return colls;
			}
		}

	/// <summary>
	/// Leave settings built on ReportTemplate4Employees rather than the Period variant. They keep
	/// nine options at Settings indices 1 to 9: five SelectedPeriod ranges, two int masks, a
	/// last-only flag and a status mask.
	/// </summary>
	[Serializable()]
	public class LeavesOfAbsenceReportSettings : ReportTemplate4Employees
		{
		public LeavesOfAbsenceReportSettings() : base()
			{
			}

		public LeavesOfAbsenceReportSettings(ReportTemplate4 basis) : base(basis)
			{
			}

		public override CustomReportMenuEnum GetDefaultParentMenuID()
			{
			return CustomReportMenuEnum.LeaveListsAndCalendars;
			}

		public override bool IsValid()
			{
			// Count > 9 ensures index 9 exists; each of the nine slots must be non-null and of the
			// type its property casts to, or the template is invalid.
			bool valid = this.Settings.Count > 9 &&
				this.Settings[1] != null && this.Settings[1] is SelectedPeriod &&
				this.Settings[2] != null && this.Settings[2] is SelectedPeriod &&
				this.Settings[3] != null && this.Settings[3] is SelectedPeriod &&
				this.Settings[4] != null && this.Settings[4] is SelectedPeriod &&
				this.Settings[5] != null && this.Settings[5] is SelectedPeriod &&
				this.Settings[6] != null && this.Settings[6] is int &&
				this.Settings[7] != null && this.Settings[7] is int &&
				this.Settings[8] != null && this.Settings[8] is bool &&
				this.Settings[9] != null && this.Settings[9] is LOAStatusEnum;

			valid = valid && base.IsValid();

			return valid;
			}

		// variable property setters

		public SelectedPeriod Absent
			{
			get
				{
				return (SelectedPeriod) this.Settings[1];
				}
			set
				{
				this.Settings[1] = value;
				}
			}

		// variable property setters

		public SelectedPeriod AuthorizedDuring
			{
			get
				{
				return (SelectedPeriod) this.Settings[2];
				}
			set
				{
				this.Settings[2] = value;
				}
			}
			
		// variable property setters

		public SelectedPeriod AuthorizedStart
			{
			get
				{
				return (SelectedPeriod) this.Settings[3];
				}
			set
				{
				this.Settings[3] = value;
				}
			}
			
		// variable property setters

		public SelectedPeriod Created
			{
			get
				{
				return (SelectedPeriod) this.Settings[4];
				}
			set
				{
				this.Settings[4] = value;
				}
			}
			
		// variable property setters

		public SelectedPeriod Requested
			{
			get
				{
				return (SelectedPeriod) this.Settings[5];
				}
			set
				{
				this.Settings[5] = value;
				}
			}
			
		// variable property setters

		public int TypeMask
			{
			get
				{
				return (int) this.Settings[6];
				}
			set
				{
				this.Settings[6] = value;
				}
			}
		/// <summary>
		/// Read by GetLeaveFilter only when StatusMask includes Approved.
		/// </summary>
		public int ApprovalTypeMask
		{
			get
			{
				return (int)this.Settings[7];
			}
			set
			{
				this.Settings[7] = value;
			}
		}
			
		// variable property setters

		public bool OnlyListLast
			{
			get
				{
				return (bool) this.Settings[8];
				}
			set
				{
				this.Settings[8] = value;
				}
			}
			
		// variable property setters

		public LOAStatusEnum StatusMask
			{
			get
				{
				return (LOAStatusEnum) this.Settings[9];
				}
			set
				{
				this.Settings[9] = value;
				}
			}

		/// <summary>
		/// Builds a LeaveFilter from the stored options. It starts from
		/// LeaveFilter.GetUsedLeave(true), adds the OnlyListLast flag when set, and rebuilds
		/// StatusOrMask from zero by copying each of Approved, Denied and Pending that StatusMask
		/// contains, so any other bits in StatusMask are dropped. It then copies the type mask and
		/// resolves the five periods into start and stop pairs.
		/// </summary>
		public WellaRia.LeaveFilter GetLeaveFilter()
			{
			LeaveFilter filter = LeaveFilter.GetUsedLeave(true);
			
			if (this.OnlyListLast == true)
				{
				filter.Flags |= LeaveListFlagEnum.OnlyListLast;
				}
			// Cleared first so the result holds only this template's status bits and none that
			// GetUsedLeave may have set.
			filter.StatusOrMask = 0;
			if ((this.StatusMask & LOAStatusEnum.Approved) != 0)
				{
				filter.StatusOrMask |= LOAStatusEnum.Approved;
                // The approval-type mask is applied only when Approved is selected; otherwise
                // TypesOfApprovalOrMask keeps the value GetUsedLeave gave it. Example: StatusMask
                // Denied|Pending leaves it untouched and gives StatusOrMask Denied|Pending.
                filter.TypesOfApprovalOrMask = this.ApprovalTypeMask;
				}
			if ((this.StatusMask & LOAStatusEnum.Denied) != 0)
				{
				filter.StatusOrMask |= LOAStatusEnum.Denied;
				}
			if ((this.StatusMask & LOAStatusEnum.Pending) != 0)
				{
				filter.StatusOrMask |= LOAStatusEnum.Pending;
				}

			filter.TypesOfLeaveOrMask = this.TypeMask;
			
			// Each stored period fills a start and stop pair through out parameters. Absent fills
			// the plain Start and Stop, AuthorizedStart fills the FirstAuthorized pair and
			// AuthorizedDuring fills the Authorized pair.
			this.Created.GetPeriod(out filter.CreatedStart, out filter.CreatedStop);
			this.Absent.GetPeriod (out filter.Start, out filter.Stop);
			this.Requested.GetPeriod(out filter.RequestedStart, out filter.RequestedStop);
			this.AuthorizedStart.GetPeriod(out filter.FirstAuthorizedStart, out filter.FirstAuthorizedStop);
			this.AuthorizedDuring.GetPeriod(out filter.AuthorizedStart, out filter.AuthorizedStop);
			
			return filter;
			}

		public override void Reset()
			{
			base.Reset ();

			// set the defaults			
			this.SelectedColumns = DefaultColumns;
						
			this.BasisID = CustomReportBasisEnum.LeavesOfAbsence;
			this.Filter = FilterCriteriaEmployees.Active2;

			this.Name = WelleFen.StringUtilities.FormatObjectName(BasisID.ToString());
			
			// The nine Adds must land at indices 1 to 9, which holds only if base.Reset leaves
			// exactly one entry; all five periods default to Everything.
			this.Settings.Add(new SelectedPeriodStandard(PeriodOptionEnum.Everything)); // 1

			this.Settings.Add(new SelectedPeriodStandard(PeriodOptionEnum.Everything)); // 2
	
			this.Settings.Add(new SelectedPeriodStandard(PeriodOptionEnum.Everything)); // 3

			this.Settings.Add(new SelectedPeriodStandard(PeriodOptionEnum.Everything)); // 4

			this.Settings.Add(new SelectedPeriodStandard(PeriodOptionEnum.Everything)); // 5
			
			// int.MaxValue sets every bit except the sign bit, so both masks start with all 31
			// lower flags selected.
			this.Settings.Add(int.MaxValue); // 6

			this.Settings.Add(int.MaxValue); // 7

			this.Settings.Add(false); // 8

			// Only Approved is selected by default, so GetLeaveFilter initially yields
			// StatusOrMask Approved and applies ApprovalTypeMask.
			this.Settings.Add(LOAStatusEnum.Approved); // 9
						
			this.SortColumns = new string[] {"Employee"};
			}

		public static new LeavesOfAbsenceReportSettings Select(System.Data.SqlClient.SqlConnection openConnection, int templateID)
			{
			ReportTemplate4 basic = ReportTemplates3.Select(openConnection, templateID);

			LeavesOfAbsenceReportSettings settings = new LeavesOfAbsenceReportSettings(basic);

			return settings;
			}

		public static new LeavesOfAbsenceReportSettings SelectDefault(System.Data.SqlClient.SqlConnection openConnection)
			{
			ReportTemplate4 basic = ReportTemplates3.SelectDefault(openConnection, CustomReportBasisEnum.LeavesOfAbsence);

			LeavesOfAbsenceReportSettings settings = new LeavesOfAbsenceReportSettings(basic);

			return settings;
			}

		/// <summary>
		/// Public, static and not readonly; Reset uses it as the initial column selection.
		/// </summary>
		public static string[] DefaultColumns = new string[] {"Employee", "Period", "Types", "Status Text", "Used Hrs", "Used Days"};

		public override ReportColumnCollection GetReportColumnCollection(System.Data.SqlClient.SqlConnection openConnection)
			{
			ReportColumnCollection colls = new ReportColumnCollection();

			// From server version 136 the columns come from a stored procedure; older servers get
			// the fixed list built below.
			if (WellaRia.Company.GetServerVersion(openConnection) >= 136)
			{
				colls.Requery(openConnection, "spEmployeeLeaveList2Columns");
			}
			else
			{
				// The third argument groups each column under Employment, Personal or Leave; the
				// first two arguments match for every column except Status Text, whose second
				// argument is Note.
				colls.Add("Employee", "Employee", "Employment", "Doe,John");
				colls.Add("Employee Number", "Employee Number", "Employment", "A1245");
				colls.Add("SSN", "SSN", "Personal", "123-45-6789");
				colls.Add("Manager", "Manager", "Employment", "Jones,John");
				colls.Add("Department", "Department", "Employment", "");
				colls.Add("Location", "Location", "Employment", "");

				colls.Add("Requested", "Requested", "Leave", "Feb 3,2000");
				colls.Add("Period", "Period", "Leave", "Feb 3,2000 to Mar 4,2000");
				colls.Add("Types", "Types", "Leave", "PTO,FMLA");
				colls.Add("Reason", "Reason", "Leave", "");
				colls.Add("Used Hrs", "Used Hrs", "Leave", "120.00");
				colls.Add("Preapproved Employee", "Preapproved Employee", "Leave", "");
				colls.Add("Preapproved Date", "Preapproved Date", "Leave", "Apr 5,2000");
				colls.Add("Status Text", "Note", "Leave", "Approved by SF for Intermittent");
			}
			
			return colls;
			}

		}

	/// <summary>
	/// Continuing education detail settings with one option of their own, an exclude-expired flag
	/// at index 2 that defaults to false.
	/// </summary>
	[Serializable()]
	public class ContinuingEdDetailReportSettings : ReportTemplate4EmployeesPeriod
		{
		public ContinuingEdDetailReportSettings() : base()
			{
			}

		public ContinuingEdDetailReportSettings(ReportTemplate4 basis) : base(basis)
			{
			}

		public override CustomReportMenuEnum GetDefaultParentMenuID()
			{
			return CustomReportMenuEnum.ContinuingEducation;
			}

		public override void Reset()
			{
			base.Reset ();
			this.SortColumns = new string[] {"Person"};
			this.SelectedColumns = new string[] {"Person", "Course", "Credits", "Completed", "Expires", "Comment"};
			this.BasisID = CustomReportBasisEnum.ContinuingEducationDetail;
			this.Name = WelleFen.StringUtilities.FormatObjectName(BasisID.ToString());
			this.Filter = FilterCriteriaEmployees.Active2;
			// defaults
			this.Period = new SelectedPeriodStandard(PeriodOptionEnum.Everything);

			this.Settings.Add(false); // 2
			}

		public override bool IsValid()
			{
			// Count > 2 ensures index 2 exists before its type is checked.
			bool valid = this.Settings.Count > 2 &&
				this.Settings[2] != null && this.Settings[2] is bool;
			valid = valid && base.IsValid();
			
			return valid;
			}

		public bool ExcludeExpired
			{
			get {return (bool) this.Settings[2];}
			set {this.Settings[2] = value;}
			}

		public static new ContinuingEdDetailReportSettings Select(System.Data.SqlClient.SqlConnection openConnection, int templateID)
			{
			ReportTemplate4 basic = ReportTemplates3.Select(openConnection, templateID);

			ContinuingEdDetailReportSettings settings = new ContinuingEdDetailReportSettings(basic);

			return settings;
			}

		public static new ContinuingEdDetailReportSettings SelectDefault(System.Data.SqlClient.SqlConnection openConnection)
			{
			ReportTemplate4 basic = ReportTemplates3.SelectDefault(openConnection, CustomReportBasisEnum.ContinuingEducationDetail);

			ContinuingEdDetailReportSettings settings = new ContinuingEdDetailReportSettings(basic);

			return settings;
			}

		public override ReportColumnCollection GetReportColumnCollection(System.Data.SqlClient.SqlConnection openConnection)
			{
			int serverVersion = WellaRia.Company.GetServerVersion(openConnection);
			ReportColumnCollection cols = new ReportColumnCollection();
			
			// Below server version 152 the column collection is returned empty.
			if (serverVersion >= 152)
			{
				cols.Requery(openConnection, "spPersonXEducationContinuingReportColumns");
			}
			
			return cols;
			}
		}

	/// <summary>
	/// Continuing education summary settings with a decimal credit range at indices 2 and 3.
	/// </summary>
	[Serializable()]
	public class ContinuingEdReportSettings : ReportTemplate4EmployeesPeriod
		{
		public ContinuingEdReportSettings() : base()
			{
			}

		public ContinuingEdReportSettings(ReportTemplate4 basis) : base(basis)
			{
			}

		public override CustomReportMenuEnum GetDefaultParentMenuID()
			{
			return CustomReportMenuEnum.ContinuingEducation;
			}

		public override void Reset()
			{
			base.Reset ();
			this.SortColumns = new string[] {"Person"};
			this.SelectedColumns = new string[] {"Person", "Credits", "Courses"};
			this.BasisID = CustomReportBasisEnum.ContinuingEducationSummary;
			this.Name = WelleFen.StringUtilities.FormatObjectName(BasisID.ToString());
			this.Filter = FilterCriteriaEmployees.Active2;
			// defaults
			this.Period = new SelectedPeriodStandard(PeriodOptionEnum.Everything);

			// The default bounds are -99999.9999 and 99999.9999; a false flag is also appended at
			// index 4.
			this.Settings.Add(-99999.9999m); // 2
			this.Settings.Add(99999.9999m); // 3
			this.Settings.Add(false); // 4
			}

		public override bool IsValid()
			{
			// The slots must hold decimals exactly: a boxed int, such as 5 stored without the m
			// suffix, fails the is decimal test and makes the template invalid.
			bool valid = this.Settings.Count > 3 &&
				this.Settings[2] != null && this.Settings[2] is decimal &&
				this.Settings[3] != null && this.Settings[3] is decimal;

			valid = valid && base.IsValid();

			return valid;
			}

		public decimal CreditsMin
			{
			get
				{
				// Unboxing requires a decimal; any other numeric type stored here makes the cast
				// throw.
				return (decimal) this.Settings[2];
				}
			set
				{
				this.Settings[2] = value;
				}
			}
			
		public decimal CreditsMax
			{
			get
				{
				return (decimal) this.Settings[3];
				}
			set
				{
				this.Settings[3] = value;
				}
			}

		public static new ContinuingEdReportSettings Select(System.Data.SqlClient.SqlConnection openConnection, int templateID)
			{
			ReportTemplate4 basic = ReportTemplates3.Select(openConnection, templateID);

			ContinuingEdReportSettings settings = new ContinuingEdReportSettings(basic);

			return settings;
			}

		public static new ContinuingEdReportSettings SelectDefault(System.Data.SqlClient.SqlConnection openConnection)
			{
			ReportTemplate4 basic = ReportTemplates3.SelectDefault(openConnection, CustomReportBasisEnum.ContinuingEducationSummary);

			ContinuingEdReportSettings settings = new ContinuingEdReportSettings(basic);

			return settings;
			}

		public override ReportColumnCollection GetReportColumnCollection(System.Data.SqlClient.SqlConnection openConnection)
			{
			int serverVersion = WellaRia.Company.GetServerVersion(openConnection);
			ReportColumnCollection cols = new ReportColumnCollection();
			
			// Below server version 152 the collection is returned empty.
			if (serverVersion >= 152)
			{
				cols.Requery(openConnection, "spPersonXContinuingEdSummaryReportColumns");
			}
			
			return cols;
			}
		}

	/// <summary>
	/// Training summary settings whose options sit at indices 2 to 5: a decimal hour range, then
	/// exclude-incomplete and exclude-expired flags, both defaulting to true.
	/// </summary>
	[Serializable()]
	public class TrainingSummaryReportSettings : ReportTemplate4EmployeesPeriod
		{
		public TrainingSummaryReportSettings() : base()
			{
			}

		public TrainingSummaryReportSettings(ReportTemplate4 basis) : base(basis)
			{
			}

		public override CustomReportMenuEnum GetDefaultParentMenuID()
			{
			return CustomReportMenuEnum.Training;
			}

		public override void Reset()
			{
			base.Reset ();
			this.SortColumns = new string[] {"Person"};
			this.SelectedColumns = new string[] {"Person", "Hours", "Courses"};
			this.BasisID = CustomReportBasisEnum.TrainingSummary;
			this.Name = WelleFen.StringUtilities.FormatObjectName(BasisID.ToString());
			this.Filter = FilterCriteriaEmployees.Active2;
			// defaults
			this.Period = new SelectedPeriodStandard(PeriodOptionEnum.Everything);

			this.Settings.Add(-99999.9999m); // 2
			this.Settings.Add(99999.9999m); // 3
			this.Settings.Add(true); // 4
			this.Settings.Add(true); // 5
			}

		public override bool IsValid()
			{
			// Count > 5 ensures index 5 exists; the two bounds must be decimals and the two flags
			// bools.
			bool valid = this.Settings.Count > 5 &&
				this.Settings[2] != null && this.Settings[2] is decimal &&
				this.Settings[3] != null && this.Settings[3] is decimal &&
				this.Settings[4] != null && this.Settings[4] is bool &&
				this.Settings[5] != null && this.Settings[5] is bool;

			valid = valid && base.IsValid();

			return valid;
			}

		public decimal HoursMin
			{
			get
				{
				return (decimal) this.Settings[2];
				}
			set
				{
				this.Settings[2] = value;
				}
			}
			
		public decimal HoursMax
			{
			get
				{
				return (decimal) this.Settings[3];
				}
			set
				{
				this.Settings[3] = value;
				}
			}
			

		public bool ExcludeIncomplete
			{
			get {return (bool) this.Settings[4];}
			set {this.Settings[4] = value;}
			}

		public bool ExcludeExpired
			{
			get {return (bool) this.Settings[5];}
			set {this.Settings[5] = value;}
			}
			
		public static new TrainingSummaryReportSettings Select(System.Data.SqlClient.SqlConnection openConnection, int templateID)
			{
			ReportTemplate4 basic = ReportTemplates3.Select(openConnection, templateID);

			TrainingSummaryReportSettings settings = new TrainingSummaryReportSettings(basic);

			return settings;
			}

		public static new TrainingSummaryReportSettings SelectDefault(System.Data.SqlClient.SqlConnection openConnection)
			{
			ReportTemplate4 basic = ReportTemplates3.SelectDefault(openConnection, CustomReportBasisEnum.TrainingSummary);

			TrainingSummaryReportSettings settings = new TrainingSummaryReportSettings(basic);

			return settings;
			}

		public override ReportColumnCollection GetReportColumnCollection(System.Data.SqlClient.SqlConnection openConnection)
			{
			int serverVersion = WellaRia.Company.GetServerVersion(openConnection);
			ReportColumnCollection cols = new ReportColumnCollection();
			
			// From server version 152 the server lists the columns; older servers get only Person
			// and Courses, added here.
			if (serverVersion >= 152)
			{
				cols.Requery(openConnection, "spPersonXTrainingSummaryReportColumns");
			}
			else
			{
				cols.Add("Person", "Person", "Training", "Doe, John");
				cols.Add("Courses", "Courses", "Training", "");
			}
			
			return cols;
			}
		}

	/// <summary>
	/// Training detail settings that keep their options by key instead of by position: Courses and
	/// AllCourses in SettingsHash, and ExpiresAsOf in TempSettingsHash.
	/// </summary>
	[Serializable()]
	public class EmployeeCourseReportSettings : ReportTemplate4EmployeesPeriod
		{
		public EmployeeCourseReportSettings() : base()
			{
			}

		public EmployeeCourseReportSettings(ReportTemplate4 basis) : base(basis)
			{
			}

		public override CustomReportMenuEnum GetDefaultParentMenuID()
			{
			return CustomReportMenuEnum.Training;
			}

		public override void Reset()
			{
			base.Reset ();
			// Sorts by last position first, then employee, then course.
			this.SortColumns = new string[] {"Last Position", "Employee", "Course"};
			this.SelectedColumns = new string[] {"Employee", "Last Position", "Course", "Required", "Last Completed", "Expires", "__Credits_*"};
			this.BasisID = CustomReportBasisEnum.TrainingDetail;
			this.Name = WelleFen.StringUtilities.FormatObjectName(BasisID.ToString());
			this.Filter = FilterCriteriaEmployees.Active2;
			// defaults
			this.Period = new SelectedPeriodStandard(PeriodOptionEnum.Everything);
			// ExpiresAsOf defaults to the date on which Reset runs; Courses starts as an empty
			// array with AllCourses true.
			this.ExpiresAsOf = DateTime.Today;
			int[] temp = new int[0];
			this.Courses = temp;
			this.AllCourses = true;
			}

		public override bool IsValid()
			{
			// Each key must be present and hold the type its property casts to; &= evaluates every
			// check, and base.IsValid runs only if all of them pass.
			bool valid = this.SettingsHash["Courses"] != null && this.SettingsHash["Courses"] is int[];
			valid &= this.SettingsHash["AllCourses"] != null && this.SettingsHash["AllCourses"] is bool;
			valid &= this.TempSettingsHash["ExpiresAsOf"] != null && this.TempSettingsHash["ExpiresAsOf"] is DateTime;

			valid = valid && base.IsValid();

			return valid;
			}

		public DateTime ExpiresAsOf
			{
			get
				{
				// Reads from TempSettingsHash, unlike the other two options; a missing key gives
				// null, and unboxing null to DateTime throws.
				return (DateTime) this.TempSettingsHash["ExpiresAsOf"];
				}
			set
				{
				this.TempSettingsHash["ExpiresAsOf"] = value;
				}	
			}

		public bool AllCourses
			{
			get
				{
				return (bool) this.SettingsHash["AllCourses"];
				}
			set
				{
				this.SettingsHash["AllCourses"] = value;
				}	
			}
			
		public int[] Courses
			{
			get
				{
				return (int[]) this.SettingsHash["Courses"];
				}
			set
				{
				this.SettingsHash["Courses"] = value;
				}	
			}
			
		public static new EmployeeCourseReportSettings Select(System.Data.SqlClient.SqlConnection openConnection, int templateID)
			{
			ReportTemplate4 basic = ReportTemplates3.Select(openConnection, templateID);

			EmployeeCourseReportSettings settings = new EmployeeCourseReportSettings(basic);

			return settings;
			}

		public static new EmployeeCourseReportSettings SelectDefault(System.Data.SqlClient.SqlConnection openConnection)
			{
			ReportTemplate4 basic = ReportTemplates3.SelectDefault(openConnection, CustomReportBasisEnum.TrainingDetail);

			EmployeeCourseReportSettings settings = new EmployeeCourseReportSettings(basic);

			return settings;
			}

		public override ReportColumnCollection GetReportColumnCollection(System.Data.SqlClient.SqlConnection openConnection)
			{
			ReportColumnCollection colls = new ReportColumnCollection();

			colls.Requery(openConnection, "spEmployeeCourseReportColumns");

			return colls;
			}
		}

	/// <summary>
	/// Review history settings add no options of their own and do not override IsValid, so the base
	/// check alone decides validity; the default period is year to date.
	/// </summary>
	[Serializable()]
	public class ReviewHistoryReportSettings : ReportTemplate4EmployeesPeriod
		{
		public ReviewHistoryReportSettings() : base()
			{
			}

		public ReviewHistoryReportSettings(ReportTemplate4 basis) : base(basis)
			{
			}

		public override CustomReportMenuEnum GetDefaultParentMenuID()
			{
			return CustomReportMenuEnum.PerformanceReviews;
			}

		public override void Reset()
			{
			base.Reset ();
			this.SortColumns = new string[] {"Employee", "Date"};
			this.SelectedColumns = new string[] {"Employee", "Date", "Type", "Rating", "Changed Salary", "Reviewed", "Comment"};
			this.BasisID = CustomReportBasisEnum.PerformanceReviewHistory;
			this.Name = WelleFen.StringUtilities.FormatObjectName(BasisID.ToString());
			this.Filter = FilterCriteriaEmployees.Active2;
			// defaults
			this.Period = new SelectedPeriodStandard(PeriodOptionEnum.YearToDate);
			}

		/// <summary>
		/// Loads the stored template by ID and wraps it in this type, hiding the inherited static
		/// Select.
		/// </summary>
		public new static ReviewHistoryReportSettings Select(System.Data.SqlClient.SqlConnection openConnection, int templateID)
			{
			ReportTemplate4 basic = ReportTemplates3.Select(openConnection, templateID);

			ReviewHistoryReportSettings settings = new ReviewHistoryReportSettings(basic);

			return settings;
			}

		public new static ReviewHistoryReportSettings SelectDefault(System.Data.SqlClient.SqlConnection openConnection)
			{
			ReportTemplate4 basic = ReportTemplates3.SelectDefault(openConnection, CustomReportBasisEnum.PerformanceReviewHistory);

			ReviewHistoryReportSettings settings = new ReviewHistoryReportSettings(basic);

			return settings;
			}

		public override ReportColumnCollection GetReportColumnCollection(System.Data.SqlClient.SqlConnection openConnection)
			{
			int serverVersion = WellaRia.Company.GetServerVersion(openConnection);
			ReportColumnCollection cols = new ReportColumnCollection();
			
			// Server version 183 or above uses the review-specific column procedure; older servers
			// use a general tabular one instead.
			if (serverVersion >= 183)
			{
				cols.Requery(openConnection, "spEmployeeReviewListReportColumns");
			}
			else
			{
				cols.Requery(openConnection, "spTabularListReportColumns");
			}
			
			return cols;
			}
		}
	}
