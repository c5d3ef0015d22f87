/*
 * Turnover grouping bit values; composites combine singles, e.g. YearMonthLocation 7 = 1|2|4.
 */
namespace TorvaTor
{
	/// Summary description for TurnoverDetailGroupByEnum.
	public enum TurnoverDetailGroupByEnum
	{
		Year = 1,
		Month = 2,
		YearMonth = 3,
		Location = 4,
		YearMonthLocation = 7,
		Age = 8,
		LastPostion = 16,
		MonthsOfService = 32
	}
}
