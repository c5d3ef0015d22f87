/*
 * Converts between dates and integer day counts from a fixed 1900-01-01 epoch, and between
 * seconds, decimal hours and hour text. It also formats date ranges as culture-aware readable
 * text. Overload chains each funnel into a single worker: FormatDateRange into the NullableDate
 * version, and ConvertSecondsToHoursText into the four-argument version. Extreme values act as
 * sentinels in both directions. Int32.MinValue and Int32.MaxValue day counts stand for
 * DateTime.MinValue and DateTime.MaxValue, and Int32.MaxValue seconds stands for "maximum". The
 * reader helpers return a value together with an isNull flag instead of throwing on DBNull.
 */
using System;
using System.Data;
using System.Data.SqlTypes;
using System.Globalization;

namespace WelleFen
{
	public partial class DateUtilities
	{
        public const long ksecMinute = 60;
        public const long ksecHour = 60 * ksecMinute;
        /// <summary>
        /// 12 * 3600 = 43200 seconds.
        /// </summary>
        public const long ksec12Hours = 12 * ksecHour;

        public static string GetStartMonthShortDateFromLocalCulture()
        {
            // Longer day runs are replaced first so each run collapses to a single "1". For
            // example, "dd.MM.yyyy" becomes "1.MM.yyyy", which formats any date as the first of
            // its month.
            return CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern.Replace("dddd", "1").Replace("ddd", "1").Replace("dd", "1").Replace("d", "1");

        }

        public static string FormatDateRange(DateTime start, DateTime stop, DateFormat format)
        {
            // Both plain DateTimes are wrapped as NullableDate, so only the NullableDate overload
            // holds the formatting rules.
            return FormatDateRange(new NullableDate(start), new NullableDate(stop), format);
        }

        public static string FormatDateRange(DateTime start, NullableDate stop, DateFormat format)
        {
            return FormatDateRange(new NullableDate(start), stop, format);
        }

        public static bool DoesMonthPreceedDay()
        {
            DateTimeFormatInfo dtfi = CultureInfo.CurrentCulture.DateTimeFormat;
            string ss = dtfi.ShortDatePattern;
            // Compares the first positions of "M" and "d" in the short-date pattern. "M/d/yyyy"
            // gives 0 < 2, so true; "dd/MM/yyyy" gives 3 < 0, so false.
            return ss.IndexOf("M") < ss.IndexOf("d");
        }

        public static string GetShortDateYYFormatString()
        {
            DateTimeFormatInfo dtfi = CultureInfo.CurrentCulture.DateTimeFormat;
            string ss = dtfi.ShortDatePattern;
            // Shortens the year token only, so "M/d/yyyy" becomes "M/d/yy".
            return ss.Replace("yyyy", "yy").Replace("YYYY", "YY");
        }

        public static string GetMonthDayFormatString(MonthDayFormatEnum format)
        {
            string ret;
            // The same enum value yields a month-first or a day-first pattern depending on the
            // current culture. Unlisted enum values throw in both branches.
            if (DoesMonthPreceedDay())
            {
                switch (format)
                {
                    case MonthDayFormatEnum.MMminusdd:
                        ret = "MM-dd";
                        break;
                    case MonthDayFormatEnum.Mminusd:
                        ret = "M-d";
                        break;
                    case MonthDayFormatEnum.MMMd:
                        ret = "MMM d";
                        break;
                    case MonthDayFormatEnum.MMdd:
                        ret = "MM dd";
                        break;
                    case MonthDayFormatEnum.MMMMd:
                        ret = "MMMM d";
                        break;
                    case MonthDayFormatEnum.MMslashdd:
                        ret = "MM/dd";
                        break;
                    case MonthDayFormatEnum.Mslashd:
                        ret = "M/d";
                        break;
                    default:
                        throw new ApplicationException("Invalid format enum: " + format.ToString());
                }
            }
            else
            {
                switch (format)
                {
                    case MonthDayFormatEnum.MMminusdd:
                        ret = "dd-MM";
                        break;
                    case MonthDayFormatEnum.Mminusd:
                        ret = "d-M";
                        break;
                    case MonthDayFormatEnum.MMMd:
                        ret = "d MMM";
                        break;
                    case MonthDayFormatEnum.MMdd:
                        ret = "ddMM";
                        break;
                    case MonthDayFormatEnum.MMMMd:
                        ret = "d MMMM";
                        break;
                    case MonthDayFormatEnum.MMslashdd:
                        ret = "dd/MM";
                        break;
                    case MonthDayFormatEnum.Mslashd:
                        ret = "d/M";
                        break;
                    default:
                        throw new ApplicationException("Invalid format enum: " + format.ToString());
                }
            }
            return ret;
        }

        public static String FormatDateRange(NullableDate start, NullableDate stop, DateFormat format)
        {
            string ret = "";
            bool doesMonthFirst = DoesMonthPreceedDay();
            // This compares the full DateTime, time included. It is computed before the null
            // checks but is only used once both ends are present.
            bool match = start.Date == stop.Date;
            string shortDateString;

            if (start.IsNull && stop.IsNull)
            {
                ret = "To Be Determined";
            }
            else
            {
                if (stop.IsNull)
                {
                    // A range with only a start prints just that date, with no "to" or "from"
                    // wording.
                    ret = (format == DateFormat.MSSQL ? start.Date.ToString("yyyy-MM-dd") : start.Date.ToShortDateString());
                }
                else if (start.IsNull)
                {
                    ret = "until " + (format == DateFormat.MSSQL ? stop.Date.ToString("yyyy-MM-dd") : stop.Date.ToShortDateString());
                }
                else // both non-null
                {
                    // True when both ends fall in the same calendar year. Despite the name, it
                    // does not test for overlap.
                    bool overlappingYears = start.Date.Year == stop.Date.Year;
                    if (format == DateFormat.MSSQL)
                    {
                        shortDateString = start.Date.ToString("yyyy-MM-dd");
                        if (!match)
                        {
                            ret = " to ";
                            // In the MSSQL form, the stop date's year is dropped only for
                            // month-first cultures within one year, giving "yyyy-MM-dd to MM-dd".
                            if (doesMonthFirst && overlappingYears == true)
                            {
                                ret += stop.Date.ToString("MM-dd");
                            }
                            else
                            {
                                ret += stop.Date.ToString("yyyy-MM-dd");
                            }
                        }
                        ret = shortDateString + ret;
                    }
                    else
                    {
                        // DateTime.MinValue to DateTime.MaxValue is the unbounded range and prints
                        // as "All".
                        if (start.Date == DateTime.MinValue && stop.Date == DateTime.MaxValue)
                        {
                            ret = "All";
                        }
                        else
                        {
                            bool isMonthStart1 = start.Date.Day == 1;
                            // The MaxValue case is tested first because AddDays(1) on
                            // DateTime.MaxValue throws. Any other date is a month end when the
                            // next day is day 1.
                            bool isMonthEnd = stop.Date.Date == DateTime.MaxValue.Date || stop.Date.AddDays(1).Day == 1;
                            bool isMonthSingleMonth = overlappingYears && start.Date.Month == stop.Date.Month;
                            // Adjacent months in one year, such as February to March. It does not
                            // match December to January.
                            bool isMonth = overlappingYears && stop.Date.Month - start.Date.Month == 1;
                            bool isFullYear1 = isMonthStart1 && start.Date.Month == 1;
                            bool isFullYear2 = isMonthEnd && stop.Date.Month == 12;
                            bool isFullYearlap = stop.Date.Year - start.Date.Year == 1;
                            shortDateString = start.Date.ToShortDateString();

                            // Checks run from widest to narrowest. A whole year also starts on day
                            // 1 and ends at a month end, so the year tests must come before the
                            // month tests. January 1 to December 31 of one year prints just the
                            // year number; across two consecutive years it prints "year and year",
                            // and across more it prints "year to year".
                            if (isFullYear1 && isFullYear2 && overlappingYears == true)
                            {
                                ret = start.Date.Year.ToString();
                            }
                            else if (isFullYear1 && isFullYear2 && isFullYearlap == true)
                            {
                                ret = start.Date.Year.ToString() + " and " + (stop.Date.Year).ToString();
                            }
                            else if (isFullYear1 && isFullYear2)
                            {
                                ret = start.Date.Year.ToString() + " to " + (stop.Date.Year).ToString();
                            }
                            else if (isMonthStart1 && isMonthEnd && isMonthSingleMonth == true)
                            {
                                // A whole single month prints as "MMM yyyy" of the stop date.
                                ret = stop.Date.ToString("MMM yyyy");
                            }
                            else if (isMonthStart1 && isMonthEnd && isMonth == true)
                            {
                                // Two whole adjacent months print as "Feb and Mar yyyy", with the
                                // year shown once.
                                ret = start.Date.ToString("MMM") + " and " + stop.Date.ToString("MMM yyyy");
                            }
                            else if (isMonthStart1 && isMonthEnd && overlappingYears == true)
                            {
                                ret = start.Date.ToString("MMM") + " to " + stop.Date.ToString("MMM yyyy");
                            }
                            else if (isMonthStart1 && isMonthEnd)
                            {
                                ret = start.Date.ToString("MMM yyyy") + " to " + stop.Date.ToString("MMM yyyy");
                            }
                            else if (match)
                            {
                                // This is reached only when the range is not whole months, so an
                                // identical start and stop print once as a short date.
                                ret = shortDateString;
                            }

                            else if (isMonthEnd && overlappingYears == true)
                            {
                                // Within one year, a stop at a month end shortens to month and day
                                // in culture order, such as "M/d". Other stops print the full
                                // short date.
                                ret = shortDateString + " to " + stop.Date.ToString(DateUtilities.GetMonthDayFormatString(MonthDayFormatEnum.Mslashd));
                            }
                            else
                            {
                                ret = shortDateString + " to " + stop.Date.ToShortDateString();
                            }
                        }
                    }
                }
            }
            return ret;

        }

        public static decimal MaxHours
        {
            get
            {
                // Int32.MaxValue / 3600 as a decimal, the most hours an int second count can hold.
                // ConvertHoursToSeconds uses it to keep its int cast in range.
                return (decimal)System.Int32.MaxValue / (decimal)3600;
            }
        }
        private static string MaxHoursText
        {
            get
            {
                // The text shown when seconds equals the Int32.MaxValue sentinel.
                return "596523.23";
            }
        }

        public static string ConvertSecondsToHoursText(int seconds)
        {
            return ConvertSecondsToHoursText(seconds, MaxHoursText);
        }
        public static decimal ConvertSecondsToHours(int seconds)
        {
            // Exact decimal division, so 5400 gives 1.5.
            return (decimal)seconds / 3600M;
        }

        public static string ConvertSecondsToHoursText(int seconds, HoursFormat format)
        {
            return ConvertSecondsToHoursText(seconds, MaxHoursText, format);
        }

        public static string ConvertSecondsToHoursText(int seconds, string maxText)
        {
            // Passing 0 matches no named HoursFormat, so the worker takes its default paths. Zero
            // prints as "0.00" and no " hrs" suffix is added.
            return ConvertSecondsToHoursText(seconds, maxText, 0);
        }
        public static void GetLastWeek(out DateTime start, out DateTime next)
        {
            // DayOfWeek counts from Sunday = 0, so on a Wednesday (3) this steps back 3 days to
            // the last Sunday. On a Sunday it stays on today.
            next = DateTime.Today;
            next = next.AddDays(-((int)next.DayOfWeek)); // prev sun 
            // start is the Sunday one week before next.
            start = next.AddDays(-7);
        }

        public static string ConvertSecondsToHoursText(int seconds, string maxText, HoursFormat format)
        {
            // AppendHrs is tested as a bit flag, while the zero switch below compares the whole
            // value. SingleDigit0 | AppendHrs (3 | 8 = 11) therefore matches no case and yields
            // "0.00 hrs".
            bool appendHRS = (format & HoursFormat.AppendHrs) != 0;
            string hours;
            string appendix = appendHRS ? " hrs" : "";
            if (seconds == System.Int32.MaxValue)
            {
                // The sentinel prints maxText alone, never with the suffix.
                hours = maxText;
            }
            else if (seconds == 0)
            {
                switch (format)
                {
                    case HoursFormat.SingleDigit0:
                        hours = "0" + appendix;
                        break;
                    case HoursFormat.Blank0:
                        hours = "" + appendix;
                        break;
                    case HoursFormat.SpaceFor0:
                        // The space and &nbsp; forms never get the suffix, so an empty cell keeps
                        // its spacing in text or HTML.
                        hours = " ";
                        break;
                    case HoursFormat.NBSPFor0:
                        hours = "&nbsp;";
                        break;
                    default:
                        hours = "0.00" + appendix;
                        break;
                }
            }
            else if (appendHRS && seconds == 3600)
            {
                // Singular unit for exactly one hour. All other values use " hrs".
                hours = "1.00 hr";
            }
            else 
            {
                double secondsD = ((double)seconds) / 3600;

                // Two decimals in the current culture, so 5400 gives "1.50" and -1800 gives
                // "-0.50".
                hours = secondsD.ToString("0.00") + appendix;
            }
            return hours;
        }

        public static int ConvertHoursTextToSeconds(string hours)
        {
            decimal decHours;
            try
            {
                // NumberStyles.Float with a null provider parses using the current culture.
                decHours = System.Decimal.Parse(hours, System.Globalization.NumberStyles.Float, null);
            }
            catch (System.FormatException)
            {
                // Unparsable text maps to the Int32.MaxValue sentinel. Only FormatException is
                // caught, so other parse exceptions propagate.
                return System.Int32.MaxValue;
            }
            return ConvertHoursToSeconds(decHours);
        }

        public static SqlDateTime Bound(DateTime v)
        {
            // Clamping to the SqlDateTime range means DateTime.MinValue becomes
            // SqlDateTime.MinValue instead of failing the SqlDateTime constructor.
            return new SqlDateTime(Bound(SqlDateTime.MinValue.Value, v, SqlDateTime.MaxValue.Value));
        }

        public static DateTime Bound(DateTime min, DateTime v, DateTime max)
        {
            // Returns min when v is below it, max when above, and v otherwise.
            return v < min ? min : v > max ? max : v;

        }

        public static int ConvertHoursToSeconds(decimal hours)
        {
            // Values at or above MaxHours return the sentinel before any int conversion can
            // overflow.
            if (hours >= MaxHours)
            {
                return System.Int32.MaxValue;
            }
            int iHour = System.Decimal.ToInt32(hours);
            // The hundredths digit after rounding. Decimal.Round uses round-half-to-even, so 1.665
            // gives 166 and therefore 66. For negative hours the remainder is negative, so no
            // snapping happens.
            int hundreds = (int)System.Decimal.Round((hours * (decimal)100)) % 100;
            // Two-decimal thirds are snapped to five decimals so they land on whole minutes. For
            // example, 1.33 becomes 1.33333, and 1.33333 * 3600 = 4799.99 rounds to 4800, where
            // 1.33 alone would give 4788.
            if (hundreds == 16 || hundreds == 17)
            {
                hours = iHour + 0.16667M;
            }
            else if (hundreds == 33)
            {
                hours = iHour + 0.33333M;
            }
            else if (hundreds == 66 || hundreds == 67)
            {
                hours = iHour + 0.66667M;
            }
            // Checked again because snapping can raise the value, such as .66 becoming .66667.
            if (hours >= MaxHours)
            {
                return System.Int32.MaxValue;
            }
            else
            {
                int seconds = (int)(System.Decimal.Round(((decimal)hours) * (decimal)3600));
                return seconds;
            }
        }

        public static NullableDate ConvertDaysPast1900ToNullableDate(IDataReader reader, int ordinal)
        {
            NullableDate ret=new NullableDate();
            DateTime startDate;
            bool isStartNull;
            // On DBNull the result carries DateTime.MinValue with IsNull set.
            DateUtilities.ConvertDaysPast1900ToDateTime(reader, ordinal, out startDate, out isStartNull);
            ret.Date=startDate;
            ret.IsNull=isStartNull;
            return ret;
        }

        public static void ConvertDaysPast1900ToDateTime(IDataReader reader, int ordinal, out DateTime d, out bool isNull)
        {
            isNull = reader.IsDBNull(ordinal);
            // GetInt32 is read only when the column is not null. A null column leaves d at
            // DateTime.MinValue.
            d = isNull ? DateTime.MinValue : ConvertDaysPast1900ToDateTime(reader.GetInt32(ordinal));
        }

        public static DateTime ConvertDaysPast1900ToDateTime(IDataReader reader, int ordinal)
        {
            return ConvertDaysPast1900ToDateTime(reader.GetInt32(ordinal));
        }

        public static int ConvertDateTimeToDaysPast1900(DateTime d)
        {
            int i;
            if (DateTime.MinValue.Equals(d))
            {
                // DateTime.MinValue and DateTime.MaxValue become the int sentinels that
                // ConvertDaysPast1900ToDateTime(int) maps back.
                i = int.MinValue;
            }
            else if (DateTime.MaxValue.Equals(d))
            {
                i = System.Int32.MaxValue;
            }
            else
            {
                DateTime minValue = new DateTime(1900, 1, 1);
                long ticks = d.Ticks - minValue.Ticks;
                TimeSpan timeSince1900 = new TimeSpan(ticks);
                // Days truncates toward zero and drops the time of day. A date 3 days and 6 hours
                // after the epoch gives 3.
                i = timeSince1900.Days;
            }
            return i;
        }

        public static object ConvertDateTimeToDaysPast1900(DateTime d, bool isNull)
        {
            if (isNull)
            {
                return System.DBNull.Value;
            }
            else
            {
                // Unlike the int overload, MinValue and MaxValue are not mapped to sentinels here;
                // the raw day count is returned.
                DateTime minValue = new DateTime(1900, 1, 1);
                long ticks = d.Ticks - minValue.Ticks;
                TimeSpan timeSince1900 = new TimeSpan(ticks);
                return timeSince1900.Days;
            }
        }

        public static void ConvertObjectToInt(IDataReader reader, int ordinal, out int i, out bool isNull)
        {
            isNull = reader.IsDBNull(ordinal);
            // A null column reads as 0, with isNull telling it apart from a stored zero.
            i = isNull ? 0 : reader.GetInt32(ordinal);
        }

        public static DateTime ConvertDaysPast1900ToDateTime(int d)
        {
            DateTime date;
            if (d == System.Int32.MinValue)
            {
                date = DateTime.MinValue;
            }
            else if (d == System.Int32.MaxValue)
            {
                date = DateTime.MaxValue;
            }
            else
            {
                DateTime minValue = new DateTime(1900, 1, 1);

                // Day 0 is the epoch itself, and negative counts give dates before 1900.
                date = minValue.AddDays(d);
            }
            return date;
        }


        public static void GetDateMinusPlusMonths(int months, out DateTime start, out DateTime stop)
        {
            // The same number of months is used on both sides of today.
            GetDateMinusPlusMonths(months, months, out start, out stop);
        }

        public static void GetDateMinusPlusMonths(int monthsBack, int monthsAhead, out DateTime start, out DateTime stop)
        {
            // AddMonths clamps to the last valid day, so the 31st minus one month in a 30-day
            // month gives the 30th.
            start = DateTime.Today.AddMonths(-monthsBack);
            stop = DateTime.Today.AddMonths(monthsAhead);
        }
    }
}
