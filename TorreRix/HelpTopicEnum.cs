/*
 * Help topics. ApexHelp parses each element name of its embedded topic list into these members by
 * exact name, so a renamed member no longer matches its element.
 */
namespace TorreRix
{
	public enum HelpTopicEnum
	{
		PersonCareer, 
		PersonEmergencyContacts, 
		PersonBenefits, 
		PersonReviews, 
		PersonEducation, 
		PersonCommunication, 
		PersonTests,
		PersonExperience,
		PersonEquipment,
		PersonChecklist, 
		PersonContact, 
		PersonOther ,
		PersonSecurity,
		PersonLeave,
		PersonGeneral,
		HireWizard, 
		SecurityMain, 
		SecurityMembership,
		SecurityPermissions,
		SecuritySQLUser, 
		SecurityWindowsAccount,
		Benefits, 
		BenefitStandard, 
		BenefitTDRP, 
		BenefitGrid,
		MailMerge,
		TasksTask,
		TasksList,
		ReminderType,
		ReminderTypeList,
		PromotionWizard,
		TOC
	}
}
