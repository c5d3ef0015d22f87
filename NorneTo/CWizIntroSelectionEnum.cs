namespace NorneTo
{
	/// <summary>
	/// The choice made on the wizard's first page: set up a new company, try the program with the
	/// sample company, or close. LeaveWizard and Settings are the older intro page's other choices.
	/// </summary>
	public enum CWizIntroSelectionEnum
	{
		NewCompany,
		Trial,
		Cancel,
		LeaveWizard,
		Settings
	}
}
