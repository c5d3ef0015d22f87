/*
 * Choices for the dimension by which an FMLA summary is grouped.
 */
namespace WellaRia
{
	public enum FMLASummaryGroupByEnum
	{
		Employee,
		QualifyingEvent,
		Manager,
        Position,
		Department,
        Shift,
		Location,
        Division
	}
}
