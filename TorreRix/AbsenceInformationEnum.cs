/*
 * Absence measures valued as distinct bits so one mask can combine them.
 */
namespace TorreRix
{
	public enum AbsenceInformationEnum 
	{
		HoursOfAbsence = 1,
		CountOfOccurrences = 2,
		CostOfAbsence = 4,
	}
}
