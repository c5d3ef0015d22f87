/*
 * Enumerates the help topics the program can ask for: many person-record tabs, plus leave,
 * security, benefit, task and setup topics.
 */
namespace QuaroTo
{
	/// <summary>
	/// No member sets a value, so numbering runs from 0 in declaration order, and adding one
	/// mid-list renumbers all later members.
	/// </summary>
	public enum HelpTopicEnum
	{
		PayGrades,
		LeaveAvailable,
		LeaveUsedVsEarned,
		LeaveAnalysis,
		Tardiness,
		LeaveUsedSummary,
		LeavePlanEmployee,
		TDRPGrid,
		PersonCareer,
		PersonEmergencyContacts,
		EmployeeBenefit,
		PersonBenefits,
		PersonReviews,
		PersonEducation,
		PersonCommunication,
		PersonTests,
		PersonCertifications,
		PersonLicensing,
		PersonSkills,
		PersonUnions,
		PersonTraining,
		PersonExperience,
		PersonEquipment,
		PersonChecklist,
		PersonContact,
		PersonOther,
		PersonSecurity,
		PersonLeave,
		PersonGeneral,
		Positions,
		HireWizard,
		EmployeeTDRP,
		SecurityMain,
		SecurityMembership,
		SecurityPermissions,
		SecuritySQLUser,
		SecurityWindowsAccount,
		Succession,
		Benefits,
		LeaveTypes,
		LeaveSetup,
		BenefitStandard,
		TDRP,
		BenefitGrid,
		MailMerge,
		TasksTask,
		TasksList,
		ReminderType,
		ReminderTypeList,
		TOC,
		StandardTasks,
		EmployeeCompensation,
		LeaveNew
	}
}
