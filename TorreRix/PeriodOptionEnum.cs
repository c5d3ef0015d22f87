/*
 * Selectable date periods. Each member is one distinct bit, from 0x1 up to 0x01000000, so the 25
 * members can be combined. For example, Today | ThisWeek = 0x1 | 0x8 = 9. No member stands for
 * zero.
 */
using System;

namespace TorreRix
{
	[Flags]
	public enum PeriodOptionEnum
	{
		Today = 0x00000001,
		Tomorrow = 0x00000002,
		Yesterday = 0x00000004,
		ThisWeek = 0x00000008,
		NextWeek = 0x00000010,
		LastWeek = 0x00000020,
		ThisPayPeriod = 0x00000040,
		LastPayPeriod = 0x00000080,
		Last2PayPeriod = 0x00000100,
		NextPayPeriod = 0x00000200,
		ThisMonth = 0x00000400, 
		NextMonth = 0x00000800,
		ThisMonthAndNextMonth = 0x00001000,
		LastMonth = 0x00002000,
		MinusPlusSixMonths = 0x00004000,
		MinusPlusThreeMonths = 0x00008000,
		MinusTwoMonths = 0x00010000,
		YearToDate = 0x00020000,				
		ThisYear = 0x00040000,
		ThisYearAndLastYear = 0x00080000,
		NextYear = 0x00100000,
		MinusPlusTwoYears = 0x00200000,
		LastYear = 0x00400000,
		Last2Year = 0x00800000,
		Last3Year = 0x01000000
	};

}
