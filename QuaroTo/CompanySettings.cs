/*
 * Declares the page choices, combinable result flags and delegate type for opening company
 * settings on one page.
 */
using System;

namespace QuaroTo
{
	/// <summary>
	/// These are bit flags, so Saved | FeaturesChanged combines to 3.
	/// </summary>
	[Flags()]
	public enum OpenCompanySettingsReturnEnum
	{
		Saved = 1,
		FeaturesChanged = 2
	}

	public enum CompanySettingsTabEnum
	{
		General,
		Features,
		Folders,
		Currency,
		ReminderCreation,
		TimecardRounding,
		AuditSettings,
		// Callers name some pages after what they hold.
		Company = General,
		Reminder = ReminderCreation,
		Tasks = ReminderCreation,
		Rounding = TimecardRounding,
		Audit = AuditSettings,
		CustomForm = Features,
	}

	public delegate OpenCompanySettingsReturnEnum OpenCompanySettingsDelegate(CompanySettingsTabEnum page);
}
