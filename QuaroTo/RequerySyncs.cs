/*
 * Holds one sync object for each kind of list data the program requeries, from people, positions
 * and leave through notes, invoices and injuries, and hands them out through read-only properties.
 * All but the leave sync are created as field initializers, which run before the constructor body.
 * The leave sync is built in the constructor from the passed UserSettings. No member reassigns a
 * field, so each property returns the same object for the life of the holder, and every caller
 * that reads one property shares that one instance.
 */
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using WellaRia;

namespace QuaroTo
{
	/// <summary>
	/// Several sync classes are used side by side: plain RequerySync for most lists, RequerySync2
	/// and RequerySync3 for some, and dedicated types for leave, positions, user fields, pay,
	/// people, expenses and occurrences.
	/// </summary>
	public class RequerySyncs
	{
		/// <summary>
		/// The only field without an initializer; it stays null until the constructor body assigns
		/// it, so no field initializer may rely on it.
		/// </summary>
		private RequeryLeaveSync2 m_oLeaveSync2;
		private RequerySync m_oVisaStatusesSync = new RequerySync();
		private RequerySync m_oTardySync = new RequerySync();
		private RequerySync m_oEquipmentSync = new RequerySync();
		/// <summary>
		/// Exposed as PositionsSync2 rather than under a name matching the field.
		/// </summary>
		private RequeryPositionSync m_oPositionsSync = new RequeryPositionSync();
		private RequerySync m_oStagesSync = new RequerySync();
		private RequerySync m_oLocationsSync = new RequerySync();
		private RequerySync m_oDepartmentsSync = new RequerySync();
		private RequeryUserFieldSync m_oUserFieldsSync = new RequeryUserFieldSync();
		private RequerySync m_oShiftsSync = new RequerySync();
		private RequerySync m_oSkillSync = new RequerySync();
		private RequerySync m_oUnionSync = new RequerySync();
		private RequerySync m_oTrainingSync = new RequerySync();
		private RequerySync m_oTestSync = new RequerySync();
		private RequerySync m_oCertificationSync = new RequerySync();
		private RequerySync m_oLicenseSync = new RequerySync();
		private RequerySync m_oTasksSync = new RequerySync();
		private RequerySync m_oStandardTasksSync = new RequerySync();
		/// <summary>
		/// Exposed as BenefitsSync2.
		/// </summary>
		private RequerySync m_oBenefitsSync = new RequerySync();
		private RequerySync m_oTDRPsSync = new RequerySync();
		private RequerySync m_oProjectLabelSync = new RequerySync();
		private RequerySync m_oPayGradeSync = new RequerySync();
		private RequerySync m_oCompensationAdjustmentsSync = new RequerySync();
		private RequerySync m_oLanguagesSync = new RequerySync();
		private RequerySync m_oRTWItemsSync = new RequerySync();
		/// <summary>
		/// RequerySync3 instances are grouped here for time schemas, projects, leave notes, time
		/// types and templates; CustomReports further down is the only other one.
		/// </summary>
		private RequerySync3 m_oTimeSchemaSync = new RequerySync3();
		private RequerySync3 m_oProjectSync = new RequerySync3();
		private RequerySync3 m_oLeaveNoteSync = new RequerySync3();
		private RequerySync3 m_oTimeTypeSync = new RequerySync3();
		private RequerySync3 m_oTemplateSync = new RequerySync3();
		private RequerySync m_oHolidayPlanSync = new RequerySync();
		/// <summary>
		/// The only RequerySync2 instance, returned by FlagSync.
		/// </summary>
		private RequerySync2 m_oFlagSync = new RequerySync2();
		private RequeryPaySync m_oPaySync = new RequeryPaySync();
		private RequeryPeopleSync m_oPeopleSync = new RequeryPeopleSync();
		private RequerySync m_oInvoicesSync = new RequerySync();
		private RequerySync m_oPaymentsSync = new RequerySync();
		private RequerySync m_oTerminationReasonSync = new RequerySync();
		private RequerySync m_oNoteClassSync = new RequerySync();
		private RequerySync m_oNoteSync = new RequerySync();
		private RequerySync m_oCOBRAQESync = new RequerySync();
		/// <summary>
		/// Exposed under the plural name InOutStatusSyncs, though it holds a single RequerySync.
		/// </summary>
		private RequerySync m_oInOutStatusSyncs = new RequerySync();
		private RequerySync m_oCustomFieldsSync = new RequerySync();
		/// <summary>
		/// Spreadsheets and CustomReports keep their field names in their properties, without a
		/// Sync suffix.
		/// </summary>
		private RequerySync m_oSpreadsheets = new RequerySync();
		private RequerySync3 m_oCustomReports = new RequerySync3();
		private RequeryExpenseSync m_oExpenseSync = new RequeryExpenseSync();
		private RequeryOccurrenceSync m_oOccurrenceSync = new RequeryOccurrenceSync();
		private RequerySync m_oDeductionsSync = new RequerySync();
		/// <summary>
		/// Stop and start events get separate instances, so each has its own object rather than
		/// sharing one.
		/// </summary>
		private RequerySync m_oCompensationEventsStopSync = new RequerySync();
		private RequerySync m_oCompensationEventsStartSync = new RequerySync();
		private RequerySync m_oCoursesSync = new RequerySync();
		private RequerySync m_oEquipmentTypeSync = new RequerySync();
		private RequerySync m_oInjurySync = new RequerySync();

		/// <summary>
		/// This is the only constructor, so every holder needs UserSettings; the value is handed
		/// straight to the leave sync and not kept here.
		/// </summary>
		public RequerySyncs(UserSettings settings)
		{
			// Runs after all field initializers, so by the time the constructor returns every
			// field is set.
			m_oLeaveSync2 = new RequeryLeaveSync2(settings);
		}
		/// <summary>
		/// Each property below is get-only and returns its field unchanged; property order does not
		/// follow field order.
		/// </summary>
		public RequerySync CompensationAdjustmentsSync
		{
			get { return m_oCompensationAdjustmentsSync; }
		}
		/// <summary>
		/// Returns the instance the constructor created from UserSettings.
		/// </summary>
		public RequeryLeaveSync2 LeaveSync2
		{
			get { return m_oLeaveSync2; }
		}
		public RequeryPositionSync PositionsSync2
		{
			get { return m_oPositionsSync; }
		}
		public RequerySync InjurySync
		{
			get { return m_oInjurySync; }
		}
		public RequerySync EquipmentSync
		{
			get { return m_oEquipmentSync; }
		}
		public RequerySync TDRPsSync
		{
			get { return m_oTDRPsSync; }
		}
		public RequerySync TardySync
		{
			get { return m_oTardySync; }
		}
		public RequerySync StagesSync
		{
			get { return m_oStagesSync; }
		}
		public RequerySync BenefitsSync2
		{
			get { return m_oBenefitsSync; }
		}
		/// <summary>
		/// Typed RequeryPeopleSync, so callers get that class's members rather than those of a
		/// plain RequerySync.
		/// </summary>
		public RequeryPeopleSync PeopleSync
		{
			get { return m_oPeopleSync; }
		}
		public RequerySync LocationsSync
		{
			get { return m_oLocationsSync; }
		}
		public RequerySync DepartmentsSync
		{
			get { return m_oDepartmentsSync; }
		}
		public RequeryUserFieldSync UserFieldsSync
		{
			get { return m_oUserFieldsSync; }
		}
		public RequerySync ShiftsSync
		{
			get { return m_oShiftsSync; }
		}
		public RequerySync SkillSync
		{
			get { return m_oSkillSync; }
		}
		public RequerySync UnionSync
		{
			get { return m_oUnionSync; }
		}
		public RequerySync TrainingSync
		{
			get { return m_oTrainingSync; }
		}
		public RequerySync TestSync
		{
			get { return m_oTestSync; }
		}
		public RequerySync CertificationSync
		{
			get { return m_oCertificationSync; }
		}
		public RequerySync LicenseSync
		{
			get { return m_oLicenseSync; }
		}
		public RequerySync TasksSync
		{
			get { return m_oTasksSync; }
		}
		public RequerySync StandardTasksSync
		{
			get { return m_oStandardTasksSync; }
		}
		public RequerySync PayGradeSync
		{
			get { return m_oPayGradeSync; }
		}
		public RequerySync LanguagesSync
		{
			get { return m_oLanguagesSync; }
		}
		public RequerySync RTWItemsSync
		{
			get { return m_oRTWItemsSync; }
		}
		/// <summary>
		/// PaySync and PayGradeSync are distinct objects of different types; code holding one does
		/// not hold the other.
		/// </summary>
		public RequeryPaySync PaySync
		{
			get { return m_oPaySync; }
		}
		public RequerySync3 TimeSchemaSync
		{
			get { return m_oTimeSchemaSync; }
		}
		public RequerySync3 ProjectSync
		{
			get { return m_oProjectSync; }
		}
		public RequerySync3 LeaveNoteSync
		{
			get { return m_oLeaveNoteSync; }
		}
		public RequerySync ProjectLabelSync
		{
			get { return m_oProjectLabelSync; }
		}
		public RequerySync3 TimeTypeSync
		{
			get { return m_oTimeTypeSync; }
		}
		public RequerySync3 TemplateSync
		{
			get { return m_oTemplateSync; }
		}
		public RequerySync InvoicesSync
		{
			get { return m_oInvoicesSync; }
		}
		public RequerySync PaymentsSync
		{
			get { return m_oPaymentsSync; }
		}
		public RequerySync2 FlagSync
		{
			get { return m_oFlagSync; }
		}
		public RequerySync NoteClassSync
		{
			get { return m_oNoteClassSync; }
		}
		public RequerySync NoteSync
		{
			get { return m_oNoteSync; }
		}
		public RequerySync CustomFieldsSync
		{
			get { return m_oCustomFieldsSync; }
		}
		public RequerySync COBRAQESync
		{
			get { return m_oCOBRAQESync; }
		}
		public RequerySync Spreadsheets
		{
			get { return m_oSpreadsheets; }
		}
		public RequerySync3 CustomReports
		{
			get { return m_oCustomReports; }
		}
		public RequerySync InOutStatusSyncs
		{
			get { return m_oInOutStatusSyncs; }
		}
		public RequeryExpenseSync ExpenseSync
		{
			get { return m_oExpenseSync; }
		}
		public RequeryOccurrenceSync OccurrenceSync
		{
			get { return m_oOccurrenceSync; }
		}
		public RequerySync TerminationReasonSync
		{
			get { return m_oTerminationReasonSync; }
		}
		public RequerySync DeductionsSync
		{
			get { return m_oDeductionsSync; }
		}
		/// <summary>
		/// Returns the stop-events instance; the start-events sync is a separate object below.
		/// </summary>
		public RequerySync CompensationEventsStopSync
		{
			get { return m_oCompensationEventsStopSync; }
		}
		public RequerySync CompensationEventsStartSync
		{
			get { return m_oCompensationEventsStartSync; }
		}
		public RequerySync HolidayPlanSync
		{
			get { return m_oHolidayPlanSync; }
		}
		public RequerySync EquipmentTypeSync
		{
			get { return m_oEquipmentTypeSync; }
		}
		public RequerySync CoursesSync
		{
			get { return m_oCoursesSync; }
		}
		/// <summary>
		/// VisaStatusesSync has no special type; it is a plain RequerySync like most of the lists.
		/// </summary>
		public RequerySync VisaStatusesSync
		{
			get { return m_oVisaStatusesSync; }
		}

	}
}
