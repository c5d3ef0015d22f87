using System;
using WelleFen;

namespace WellaRia
{
	public partial class Periods
	{
		/// <summary>
		/// The dates of a standard period, counted from today. Both ends are days of the period
		/// (Stop is its last day); an open end is DateTime.MinValue or DateTime.MaxValue. Weeks
		/// begin on firstWeekDay. Pay periods come from payrollStartingDates, the sorted start
		/// days of consecutive pay periods around today; without them the pay-period options are
		/// open at both ends.
		/// </summary>
		public static PeriodOption GetPeriodFromOption(DateTime[] payrollStartingDates, PeriodOptionEnum option, DayOfWeek firstWeekDay)
		{
			DateTime today = DateTime.Today;
			DateTime week = today.AddDays(-(((int) today.DayOfWeek - (int) firstWeekDay + 7) % 7));
			DateTime month = new DateTime(today.Year, today.Month, 1);
			DateTime year = new DateTime(today.Year, 1, 1);
			DateTime start = DateTime.MinValue, stop = DateTime.MaxValue;

			switch (option)
			{
				case PeriodOptionEnum.Today: start = stop = today; break;
				case PeriodOptionEnum.Tomorrow: start = stop = today.AddDays(1); break;
				case PeriodOptionEnum.Yesterday: start = stop = today.AddDays(-1); break;
				case PeriodOptionEnum.ThisWeek: start = week; stop = week.AddDays(6); break;
				case PeriodOptionEnum.NextWeek: start = week.AddDays(7); stop = week.AddDays(13); break;
				case PeriodOptionEnum.LastWeek: start = week.AddDays(-7); stop = week.AddDays(-1); break;
				case PeriodOptionEnum.ThisPayPeriod: GetPayPeriods(payrollStartingDates, 0, 0, ref start, ref stop); break;
				case PeriodOptionEnum.LastPayPeriod: GetPayPeriods(payrollStartingDates, -1, -1, ref start, ref stop); break;
				case PeriodOptionEnum.Last2PayPeriod: GetPayPeriods(payrollStartingDates, -2, -1, ref start, ref stop); break;
				case PeriodOptionEnum.NextPayPeriod: GetPayPeriods(payrollStartingDates, 1, 1, ref start, ref stop); break;
				case PeriodOptionEnum.ThisMonth: start = month; stop = month.AddMonths(1).AddDays(-1); break;
				case PeriodOptionEnum.NextMonth: start = month.AddMonths(1); stop = month.AddMonths(2).AddDays(-1); break;
				case PeriodOptionEnum.ThisMonthAndNextMonth: start = month; stop = month.AddMonths(2).AddDays(-1); break;
				case PeriodOptionEnum.LastMonth: start = month.AddMonths(-1); stop = month.AddDays(-1); break;
				case PeriodOptionEnum.MinusPlusSixMonths: DateUtilities.GetDateMinusPlusMonths(6, out start, out stop); break;
				case PeriodOptionEnum.MinusPlusThreeMonths: DateUtilities.GetDateMinusPlusMonths(3, out start, out stop); break;
				case PeriodOptionEnum.MinusTwoMonths: DateUtilities.GetDateMinusPlusMonths(2, 0, out start, out stop); break;
				case PeriodOptionEnum.YearToDate: start = year; stop = today; break;
				case PeriodOptionEnum.ThisYear: start = year; stop = year.AddYears(1).AddDays(-1); break;
				case PeriodOptionEnum.ThisYearAndLastYear: start = year.AddYears(-1); stop = year.AddYears(1).AddDays(-1); break;
				case PeriodOptionEnum.ThisYearAndNextYear: start = year; stop = year.AddYears(2).AddDays(-1); break;
				case PeriodOptionEnum.NextYear: start = year.AddYears(1); stop = year.AddYears(2).AddDays(-1); break;
				case PeriodOptionEnum.LastYear: start = year.AddYears(-1); stop = year.AddDays(-1); break;
				case PeriodOptionEnum.AllPrevious: stop = today; break;
			}

			PeriodOption period = new PeriodOption();
			period.Option = option;
			period.Start = start;
			period.Stop = stop;
			period.Text = StringUtilities.FormatObjectName(option.ToString());
			return period;
		}

		/// <summary>
		/// From the pay period firstOffset periods away from the current one to the end of the
		/// one lastOffset away. A pay period ends the day before the next one starts; past the
		/// last known start the length of the last known period is assumed.
		/// </summary>
		private static void GetPayPeriods(DateTime[] starts, int firstOffset, int lastOffset, ref DateTime start, ref DateTime stop)
		{
			if (starts == null || starts.Length == 0)
				return;
			DateTime today = DateTime.Today;
			int current = 0;
			for (int i = 0; i < starts.Length; i++)
			{
				if (starts[i] <= today)
					current = i;
			}
			start = GetPayPeriodStart(starts, current + firstOffset);
			stop = GetPayPeriodStart(starts, current + lastOffset + 1).AddDays(-1);
		}

		private static DateTime GetPayPeriodStart(DateTime[] starts, int index)
		{
			int last = starts.Length - 1;
			if (index >= 0 && index <= last)
				return starts[index];
			TimeSpan length = last > 0 ? starts[last] - starts[last - 1] : TimeSpan.FromDays(7);
			if (index < 0)
				return starts[0].AddDays(length.TotalDays * index);
			return starts[last].AddDays(length.TotalDays * (index - last));
		}
	}
}
