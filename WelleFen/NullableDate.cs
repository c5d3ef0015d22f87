/*
 * Wraps a DateTime with a null flag so a date can stand for a database column or form field that
 * may be empty, and adds static helpers for dates and durations. Instances convert from database
 * readers, strings, boxed objects and whole-day counts from 1 Jan 1900, and convert back to
 * DBNull-aware values for parameters. The two fields D and IsNull are the whole state; many
 * members write D through the Date setter, which also clears the null flag. Many static helpers
 * read CultureInfo.CurrentCulture.DateTimeFormat on each call, so formatting and parsing results
 * depend on the calling thread's culture. Durations are handled as int seconds, with int.MaxValue
 * reserved to mean "too large to show".
 */
using System;
using System.Data;
using System.Text.RegularExpressions;
using System.Data.SqlClient;
using System.Runtime.Serialization;

namespace WelleFen {
    [Serializable]
    public partial class NullableDate: IApexBaseType, ISerializable {
        /// <summary>
        /// Holds the date value. It is meaningful only while IsNull is false; the null-producing
        /// constructors and Read store DateTime.MinValue here.
        /// </summary>
        protected DateTime D;
        /// <summary>
        /// Public flag that marks the value as empty; the explicit interface property below returns
        /// this field.
        /// </summary>
        public bool IsNull;
        /// <summary>
        /// Equals int.MaxValue seconds expressed in hours: 2147483647 / 3600 = 596523.2352..., the
        /// largest duration an int second count can hold.
        /// </summary>
        public static decimal MaxHours {
            get {
                return 596523.23527777777777777777778M;
            }
        }
        /// <summary>
        /// MaxHours cut to two decimals, the text shown when a seconds value equals int.MaxValue,
        /// to match the "0.00" format used for other durations.
        /// </summary>
        static string MaxHoursText {
            get {
                return "596523.23";
            }
        }
        bool IApexBaseType.IsNull {
            get {
                return IsNull;
            }
        }
        /// <summary>
        /// Writes the two fields under the keys "D" and "IsNull"; the serialization constructor
        /// below must read the same keys. Derived classes that add state should override this and
        /// call it.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context) {
            info.AddValue("D", D);
            info.AddValue("IsNull", IsNull);
        }
        /// <summary>
        /// Rebuilds an instance from the values written by GetObjectData; a missing key makes the
        /// SerializationInfo getters throw.
        /// </summary>
        protected NullableDate(SerializationInfo info, StreamingContext context) {
            D = info.GetDateTime("D");
            IsNull = info.GetBoolean("IsNull");
        }
        /// <summary>
        /// Steps back to the first of the current month, then one more month: today 15 Mar 2024
        /// gives 1 Feb 2024. AddMonths throws only when the result would fall before year 1, and
        /// that case returns DateTime.MinValue instead.
        /// </summary>
        public static DateTime LastMonthStart {
            get {
                DateTime dt = DateTime.Today;
                dt = new DateTime(dt.Year, dt.Month, 1);
                try {
                    return dt.AddMonths(-1);
                } catch {
                    return DateTime.MinValue;
                }
            }
        }
        /// <summary>
        /// Returns the last day of the previous month at midnight.
        /// </summary>
        public static DateTime LastMonthStop {
            // Goes to the first of the current month and subtracts a day. For example, today 15
            // Mar 2024 gives 29 Feb 2024, so leap years need no special handling.
            get {
                DateTime dt = DateTime.Today;
                dt = new DateTime(dt.Year, dt.Month, 1);
                try {
                    return dt.AddDays(-1);
                } catch {
                    return DateTime.MinValue;
                }
            }
        }
        /// <summary>
        /// Starts from a fresh null instance so the copy shares nothing with this one, then lets
        /// the virtual CopyTo fill it.
        /// </summary>
        public NullableDate Clone() {
            NullableDate t = NullableDate.Null;
            this.CopyTo(t);
            return t;
        }
        /// <summary>
        /// Returns the value to use as a database parameter: DBNull.Value when isNull is true,
        /// otherwise the boxed date.
        /// </summary>
        public static object GetValue(bool isNull, DateTime regardingDate) {
            if (isNull) {
                return DBNull.Value;
            }
            return regardingDate;
        }
        /// <summary>
        /// A new non-null instance at midnight of the current local date on each call.
        /// </summary>
        public static NullableDate Today {
            get {
                return new NullableDate(false, DateTime.Today);
            }
        }
        /// <summary>
        /// The Date setter forces IsNull to false, so IsNull must be copied after it. In the other
        /// order, a null source would produce a non-null target.
        /// </summary>
        public virtual void CopyTo(NullableDate target) {
            target.Date = this.D;
            target.IsNull = this.IsNull;
        }
        /// <summary>
        /// A null instance sorts before every date and returns -1. Only the argument's time of day
        /// is dropped: D = 5 May 10:00 compared with 5 May 08:00 compares against 5 May 00:00 and
        /// returns 1.
        /// </summary>
        public int CompareTo(DateTime d) {
            if (this.IsNull) {
                return -1;
            }
            return this.D.CompareTo(d.Date);
        }
        /// <summary>
        /// Two nulls compare equal, and a null sorts before any date. Otherwise the full DateTime
        /// values, time included, are compared.
        /// </summary>
        public int CompareTo(NullableDate d) {
            if (this.IsNull && d.IsNull) {
                return 0;
            }
            if (d.IsNull) {
                return 1;
            }
            if (this.IsNull) {
                return -1;
            }
            return this.D.CompareTo(d.Date);
        }
        /// <summary>
        /// Returns a new instance on each call, so callers such as Clone and Parse2 can change it
        /// without affecting other callers.
        /// </summary>
        public static NullableDate Null {
            get {
                return new NullableDate();
            }
        }
        public static NullableDate Date2(DateTime val) {
            return new NullableDate(val);
        }
        /// <summary>
        /// Returns the stored date, or the caller's fallback when null, so the caller chooses what
        /// an empty value means.
        /// </summary>
        public DateTime ToDateTime(DateTime nullValue) {
            if (!this.IsNull) {
                return this.D;
            }
            return nullValue;
        }
        /// <summary>
        /// Accepts loosely typed input, for example from a grid or a data row. The type tests run
        /// in order, and a type that matches none of them throws. A string reaches this overload
        /// only when its static type is object; here a string that cannot be parsed becomes null
        /// instead of throwing.
        /// </summary>
        public NullableDate(object p_oValue) {
            if (p_oValue == null) {
                IsNull = true;
                return;
            }
            // DBNull from a data source is treated like a null reference.
            if (DBNull.Value.Equals(p_oValue)) {
                IsNull = true;
                return;
            }
            if (p_oValue is String) {
                try {
                    D = DateTime.Parse(p_oValue.ToString());
                    IsNull = false;
                } catch {
                    IsNull = true;
                }
                return;
            }
            else if (p_oValue is NullableDate) {
                NullableDate nd = (NullableDate) p_oValue;
                D = nd.Date;
                IsNull = nd.IsNull;
            }
            else if (p_oValue is DateTime) {
                IsNull = false;
                D = (DateTime) p_oValue;
                return;
            }
            else if (p_oValue is int) {
                IsNull = false;
                D = ConvertDayPast1900ToDateTime((int) p_oValue);
                return;
            }
            else if (p_oValue is NullableInt) {
                NullableInt ni = (NullableInt) p_oValue;
                IsNull = ni.IsNull;
                if (!ni.IsNull) {
                    D = ConvertDayPast1900ToDateTime(ni.ID);
                }
                return;
            }
            else {
                throw new ApplicationException(p_oValue.GetType().ToString() + " not supported.");
            }
        }
        /// <summary>
        /// A null or empty string gives a null instance holding MinValue. Any other text goes to
        /// DateTime.Parse under the current culture. A parse failure, including whitespace-only
        /// text, is rethrown as an ApplicationException whose message ends with the input.
        /// </summary>
        public NullableDate(string p_tValue) {
            try {
                IsNull = (p_tValue == null);
                if (! IsNull) {
                    IsNull = p_tValue.Length == 0;
                }
                D = IsNull ? DateTime.MinValue : DateTime.Parse(p_tValue);
            } catch (Exception e) {
                if (p_tValue == null) {
                    p_tValue = "null";
                }
                throw new ApplicationException(e.Message + " (" + p_tValue + ")");
            }
        }
        /// <summary>
        /// Stores the date even when the flag says null, so ToDateTime and the Date getter on such
        /// an instance still return p_iDate.
        /// </summary>
        public NullableDate(bool p_fIsNull,DateTime p_iDate) {
            IsNull = p_fIsNull;
            D = p_iDate;
        }
        public NullableDate(DateTime p_iDate) {
            IsNull = false;
            D = p_iDate;
        }
        /// <summary>
        /// The canonical null: flag set and D at DateTime.MinValue.
        /// </summary>
        public NullableDate() {
            IsNull = true;
            D = DateTime.MinValue;
        }
        /// <summary>
        /// Reads one column from a data reader. IsDBNull is tested first because GetDateTime throws
        /// on a DBNull column.
        /// </summary>
        public static NullableDate Read(IDataReader reader, int ordinal) {
            NullableDate retVal = new NullableDate();
            retVal.IsNull = reader.IsDBNull(ordinal);
            if (retVal.IsNull) {
                retVal.D = DateTime.MinValue;
            } else {
                try {
                    retVal.D = reader.GetDateTime(ordinal);
                } catch (System.InvalidCastException e) {
                    // Adds the column name and raw value to the exception's Source so a failed
                    // cast can be traced to its column, then rethrows.
                    e.Source += " ([" + reader.GetName(ordinal) + "]=" + reader.GetValue(ordinal).ToString() + ")";
                    throw e;
                }
            }
            return retVal;
        }
        public bool IsNotNull{
            get {
                return !IsNull;
            }
        }
        /// <summary>
        /// The getter returns D even for a null instance (usually MinValue). The setter always
        /// marks the instance non-null.
        /// </summary>
        public DateTime Date {
            get {
                return D;
            }
            set {
                IsNull = false;
                D = value;
            }
        }
        /// <summary>
        /// A null instance never equals a DateTime; otherwise the match must be exact, time of day
        /// included.
        /// </summary>
        public bool Equals(DateTime p_iDate) {
            return !IsNull && p_iDate.Equals(D);
        }
        /// <summary>
        /// Two nulls are equal whatever their stored D values; a null never equals a non-null.
        /// </summary>
        public bool Equals(NullableDate t) {
            if (IsNull) {
                return t.IsNull;
            }
            if (t.IsNull) {
                return false;
            }
            return Date == t.Date;
        }
        /// <summary>
        /// Database-parameter form: DBNull.Value for null, otherwise the boxed date.
        /// </summary>
        public object Value {
            get {
                if (IsNull) {
                    return DBNull.Value;
                }
                return D;
            }
        }
        /// <summary>
        /// Form-control form that uses a plain null reference instead of DBNull. The setter casts
        /// any non-null value to DateTime, so other types throw InvalidCastException. Setting null
        /// leaves D unchanged.
        /// </summary>
        public object DTPValue {
            get {
                if (IsNull) {
                    return null;
                }
                return D;
            }
            set {
                IsNull = (value == null);
                if (! IsNull) {
                    D = (DateTime) value;
                }
            }
        }
        public string ToShortDateString(string nullText) {
            if (!IsNull) {
                return D.ToShortDateString();
            }
            return nullText;
        }
        /// <summary>
        /// Formats with the culture's short date pattern after a four-digit year is reduced to two:
        /// "M/d/yyyy" becomes "M/d/yy".
        /// </summary>
        public string ToShortDateYYString(string nullText) {
            if (IsNull) {
                return nullText;
            }
            string retVal;
            {
                string org;
                org = GetShortDateYYFormatString();
                retVal = D.ToString(org);
            }
            return retVal;
        }
        public string ToString(string nullText, string dateFormat) {
            if (!IsNull) {
                return D.ToString(dateFormat);
            }
            return nullText;
        }
        public override string ToString() {
            if (!IsNull) {
                return D.ToString();
            }
            return "null";
        }
        /// <summary>
        /// Returns either DBNull.Value or a boxed int day count, ready for a database parameter.
        /// </summary>
        public object ToDaysPast1900() {
            return NullableDate.ConvertDateTimeToDaysPast1900(D, IsNull);
        }
        /// <summary>
        /// Replaces every day token with the literal "1", longest first, so "dd" becomes one "1"
        /// and not "11". For example, "M/d/yyyy" becomes "M/1/yyyy", and formatting any date with
        /// it shows the first of that month.
        /// </summary>
        public static string GetStartMonthShortDateFromLocalCulture() {
            return System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern.
                Replace("dddd", "1").
                Replace("ddd", "1").
                Replace("dd", "1").
                Replace("d", "1");
        }
        /// <summary>
        /// Treats a start whose year is 1900 or earlier, and a stop equal to DateTime.MaxValue, as
        /// open ends. These become null NullableDates before the shared formatter runs with the
        /// culture's short date pattern.
        /// </summary>
        public static string FormatDateRange(System.DateTime start, System.DateTime stop, DateFormat format) {
            NullableDate NStart = new NullableDate();
            NullableDate NStop = new NullableDate();

            if (start.Year > 1900) {
                NStart.Date = start;
            }

            if (stop != DateTime.MaxValue) {
                NStop.Date = stop;
            }

            string shortDateFormatString = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;

            return MyFormatDateRange(NStart, NStop, format, shortDateFormatString);
        }

        /// <summary>
        /// Same open-end rules as the overload above, but the caller's formatString serves as the
        /// short date pattern, with Short style.
        /// </summary>
        public static string FormatDateRange(System.DateTime start, System.DateTime stop, string formatString) {
            NullableDate NStart = new NullableDate();
            NullableDate NStop = new NullableDate();

            if (start.Year > 1900) {
                NStart.Date = start;
            }

            if (stop != DateTime.MaxValue) {
                NStop.Date = stop;
            }
            
            return MyFormatDateRange(NStart, NStop, DateFormat.Short, formatString);
        }

        public static string FormatDateRange(System.DateTime start, NullableDate stop, DateFormat format) {
            return FormatDateRange(new NullableDate(start), stop, format);
        }

        public static string FormatDateRange(System.DateTime start, NullableDate stop, string formatString) {
            return FormatDateRange(new NullableDate(start), stop, formatString);
        }

        /// <summary>
        /// Compares the first positions of 'M' and 'd', case-sensitive. For "dd.MM.yyyy", M is at 3
        /// and d is at 0, so the result is false. A missing letter yields -1, so a pattern with 'd'
        /// but no 'M' counts as month first.
        /// </summary>
        public static bool DoesMonthPreceedDay(string dateFormat) {
            return dateFormat.IndexOf("M") < dateFormat.IndexOf("d");
        }

		/// <summary>
		/// Only exact four-letter year runs are shortened; a pattern that already uses "yy" comes
		/// back unchanged.
		/// </summary>
		public static string GetShortDateYYFormatString() {
			System.Globalization.DateTimeFormatInfo dtformatinfo =  System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat;
            string org = dtformatinfo.ShortDatePattern;
            return org.Replace("yyyy", "yy").Replace("YYYY", "YY");
        }

        public static string GetMonthDayFormatString(MonthDayFormatEnum format) {
            string localizedSDF;
            localizedSDF = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
            return GetMonthDayFormatString(format, localizedSDF);
        }

        /// <summary>
        /// Returns the month/day pattern of the chosen style, with month and day ordered as in
        /// dateFormat. For example, MMslashdd gives "MM/dd" for "M/d/yyyy" and "dd/MM" for
        /// "dd.MM.yyyy". An enum value not listed here throws.
        /// </summary>
        public static string GetMonthDayFormatString(MonthDayFormatEnum format, string dateFormat) {
            switch (format) {
                case MonthDayFormatEnum.MMminusdd:
                    if (DoesMonthPreceedDay(dateFormat))  {
                        return "MM-dd";
                    } else {
                        return "dd-MM";
                    }
                case MonthDayFormatEnum.Mminusd:
                    if (DoesMonthPreceedDay(dateFormat))  {
                        return "M-d";
                    } else {
                        return "d-M";
                    }
                case MonthDayFormatEnum.MMMd:
                    if (DoesMonthPreceedDay(dateFormat))  {
                        return "MMM d";
                    } else {
                        return "d MMM";
                    }
                case MonthDayFormatEnum.MMdd:
                    if (DoesMonthPreceedDay(dateFormat))  {
                        return "MM dd";
                    } else {
                        return "ddMM";
                    }
                case MonthDayFormatEnum.MMMMd:
                    if (DoesMonthPreceedDay(dateFormat))  {
                        return "MMMM d";
                    } else {
                        return "d MMMM";
                    }
                case MonthDayFormatEnum.MMslashdd:
                    if (DoesMonthPreceedDay(dateFormat))  {
                        return "MM/dd";
                    } else {
                        return "dd/MM";
                    }
                case MonthDayFormatEnum.Mslashd:
                    if (DoesMonthPreceedDay(dateFormat))  {
                        return "M/d";
                    } else {
                        return "d/M";
                    }
                default:
                    throw new ApplicationException("Invalid format enum: " + format.ToString());
            }
        }
		
		public static string FormatDateRange(NullableDate start, NullableDate stop, DateFormat format) {
			string shortDateFormatString = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
            return MyFormatDateRange(start, stop, format, shortDateFormatString);
        }
		/// <summary>
		/// formatString is used as the short date pattern.
		/// </summary>
		public static string FormatDateRange(NullableDate start, NullableDate stop, string formatString) {
            return MyFormatDateRange(start, stop, DateFormat.Short, formatString);
        }

		/// <summary>
		/// Builds the display text for a date range. Null ends are handled first, then the SQL
		/// style, then a chain of calendar tests where the first match wins. endsTheSame compares
		/// the full DateTime values, time included, and reads Date before the null checks, so for
		/// null ends it compares the stored D values.
		/// </summary>
		private static string MyFormatDateRange(NullableDate start, NullableDate stop, DateFormat format, string shortDateFormatString) {
  			bool MpreceedsD = DoesMonthPreceedDay(shortDateFormatString);
			bool endsTheSame = start.Date == stop.Date;
			string retVal;
			// With both ends open, the SQL style gets a placeholder phrase and every other style
			// gets an empty string.
			if (start.IsNull && stop.IsNull) {
				if (format == DateFormat.SQL) {
					retVal = "To Be Determined";
				} else {
					retVal = "";
				}
			} else if (stop.IsNull) {
				if (format == DateFormat.SQL) {
					retVal = start.Date.ToString("yyyy-MM-dd");
				} else {
					retVal = start.Date.ToString(shortDateFormatString);
				}
			} else if (start.IsNull) {
				if (format == DateFormat.SQL) {
					retVal = "until " + stop.Date.ToString("yyyy-MM-dd");
				} else {
					retVal = "until " + stop.Date.ToString(shortDateFormatString);
				}
			} else {
				bool isSameYear = start.Date.Year == stop.Date.Year;
                string sttext;
				string extext = "";
				// SQL style always uses ISO yyyy-MM-dd and omits the stop when it equals the
				// start.
				if (format == DateFormat.SQL) {
					sttext = start.Date.ToString("yyyy-MM-dd");
					if (! endsTheSame) {
						extext = " to " + stop.Date.ToString("yyyy-MM-dd");
					}
					retVal = sttext + extext;
				} else {
                    // The full DateTime range reads as "All".
                    if (start.Date == DateTime.MinValue
                        && stop.Date == DateTime.MaxValue) {
                        retVal = "All";
                    } else {
                        bool isFirstDayOfMonth = (start.Date.Day == 1);
                        bool isLastDayOfMonth;
                        try {
                            // The stop is a month end when the next day is the 1st; the time of
                            // day does not matter. AddDays throws for 31 Dec 9999, so that case
                            // counts as not a month end.
                            isLastDayOfMonth = (stop.Date.AddDays(1).Day == 1);
                        } catch { // handle cases where year is already 9999
                            isLastDayOfMonth = false;
                        }
                        
                        bool isSameMonthAndYear = isSameYear && start.Date.Month == stop.Date.Month;
                        // Tests only the difference of month numbers, not the years.
                        bool isOneMonthApart = stop.Date.Month - start.Date.Month == 1;
                        bool isFirstMonthOfYear;
                        // A start counts as the first month of the year only when it is 1 January,
                        // and a stop counts as the last only when it is 31 December.
                        if (isFirstDayOfMonth) {
                            isFirstMonthOfYear = start.Date.Month == 1;
                        } else {
                            isFirstMonthOfYear = false;
                        }
                        bool isLastMonthOfYear;
                        if (isLastDayOfMonth) {
                            isLastMonthOfYear = stop.Date.Month == 12;
                        } else {
                            isLastMonthOfYear = false;
                        }
                        bool isOneYearApart = stop.Date.Year - start.Date.Year == 1;

                        string laStart = start.Date.ToString(shortDateFormatString);
                          
                        // Whole years: 1 Jan 2024 to 31 Dec 2024 gives "2024"; 1 Jan 2023 to 31
                        // Dec 2024 gives "2023 and 2024"; longer spans give "2020 to 2024".
                        if (isFirstMonthOfYear && isLastMonthOfYear && isSameYear) {
                            retVal = "" + start.Date.Year;
                        } else if (isFirstMonthOfYear && isLastMonthOfYear && isOneYearApart) {
                            retVal = "" + start.Date.Year + " and " + stop.Date.Year;
                        } else if (isFirstMonthOfYear && isLastMonthOfYear ) {
                            retVal = start.Date.Year + " to " + stop.Date.Year;
                        } else if (isFirstDayOfMonth && isLastDayOfMonth && isSameMonthAndYear) {
                            retVal = stop.Date.ToString("MMM yyyy");
                        } else if (isFirstDayOfMonth && isLastDayOfMonth && isOneMonthApart) {
                            retVal = start.Date.ToString("MMM") + " and " + stop.Date.ToString("MMM yyyy");
                        } else if (isFirstDayOfMonth && isLastDayOfMonth && isSameYear) {
                            retVal = start.Date.ToString("MMM") + " to " + stop.Date.ToString("MMM yyyy");
                        } else if (isFirstDayOfMonth && isLastDayOfMonth) {
                            retVal = start.Date.ToString("MMM yyyy") + " to " + stop.Date.ToString("MMM yyyy");
	                    } else if (endsTheSame) {
							retVal = laStart;
                        } else if (isLastDayOfMonth && isSameYear) {
                            retVal = laStart + " to " + stop.Date.ToString(GetMonthDayFormatString(MonthDayFormatEnum.Mslashd, shortDateFormatString));
	                    } else if (isSameYear) {
                            string shortDateStrippedOfYear;
                            // Removes every 'y', then strips '/', '-' and '\\' from both ends.
                            // "M/d/yyyy" becomes "M/d", and "yyyy-MM-dd" becomes "MM-dd". Other
                            // separators stay, so "dd.MM.yyyy" leaves "dd.MM." with its trailing
                            // dot.
                            shortDateStrippedOfYear = shortDateFormatString.Replace("y", "").Trim();
	                        while (shortDateStrippedOfYear.Length > 0) {
                                if (shortDateStrippedOfYear[0] == '/'
                                    || shortDateStrippedOfYear[0] == '-'
                                    || shortDateStrippedOfYear[0] == '\\') {
                                    shortDateStrippedOfYear = shortDateStrippedOfYear.Substring(1, shortDateStrippedOfYear.Length - 1);
                                } else {
                                    break;
                                }
	                        }
	                        while (shortDateStrippedOfYear.EndsWith("/")
	                               || shortDateStrippedOfYear.EndsWith("-")
	                               || shortDateStrippedOfYear.EndsWith("\\")) {
	                            shortDateStrippedOfYear = shortDateStrippedOfYear.Substring(0, shortDateStrippedOfYear.Length - 1);
	                        }
							retVal = laStart + " to " + stop.Date.ToString(shortDateStrippedOfYear.Trim());
	                    } else {
							// Different years: both ends use the full short date pattern.
							retVal = laStart + " to " + stop.Date.ToString(shortDateFormatString);
	                    }
                    }
                }
			}
			return retVal;
		}
        
        /// <summary>
        /// Converts hours to seconds before formatting. decimal.ToInt32 truncates toward zero and
        /// throws OverflowException outside the int range, so 1.5 hours becomes 5400 seconds and
        /// shows "1.50".
        /// </summary>
        public static string FormatHours(decimal hours, HoursDaysFormat format) {
            return MyConvertSecondsToUnitsText(decimal.ToInt32(hours * 3600), 3600, "hr", "hrs", MaxHoursText, format);
        }

        public static decimal ConvertSecondsToHours(int seconds) {
            return ((decimal)seconds/3600);
        }

        /// <summary>
        /// The default style shows zero as "0.00" and adds no label.
        /// </summary>
        public static string ConvertSecondsToHoursText(int seconds) {
            return MyConvertSecondsToUnitsText(seconds, 3600, "hr", "hrs", MaxHoursText, HoursDaysFormat.Blank0CountPunc);
        }

        public static string ConvertSecondsToHoursText(int seconds, HoursDaysFormat format) {
            return MyConvertSecondsToUnitsText(seconds, 3600, "hr", "hrs", MaxHoursText, format);
        }

        /// <summary>
        /// 3600 seconds per unit uses hour labels; any other unit size uses day labels. With an
        /// 8-hour day (28800), 57600 seconds shows "2.00 days" when AppendLabel is set.
        /// </summary>
        public static string ConvertSecondsToHoursOrDaysText(int seconds, int secondsPerUnit, HoursDaysFormat format) {
            if (secondsPerUnit == 3600) {
                return MyConvertSecondsToUnitsText(seconds, 3600, "hr", "hrs", MaxHoursText, format);
            }
            return MyConvertSecondsToUnitsText(seconds, secondsPerUnit, "day", "days", MaxHoursText, format);
        }

        public static decimal ConvertSecondsToUnits(int seconds, int secondsPerUnit) {
            return ((decimal)seconds/secondsPerUnit);
        }
        
        /// <summary>
        /// AppendLabel is tested as a bit flag, but the zero case switches on the whole format
        /// value. Only a value equal to a listed member picks that zero text; any other value gets
        /// "0.00" plus the label. A value of exactly one unit with the label uses the singular,
        /// "1.00 hr".
        /// </summary>
        static string MyConvertSecondsToUnitsText(int seconds, int secondsPerUnit, string unit, string units, string maxText, HoursDaysFormat format) {
            string retVal;
            bool appendLabel = (format & HoursDaysFormat.AppendLabel) != 0;
            string plural = appendLabel ? " " + units : "";
            // int.MaxValue is the "too large" marker, and ConvertHoursTextToSeconds also returns
            // it for unparsable text. With empty maxText, the value is floored, not rounded, to
            // two decimals.
            if (seconds == int.MaxValue) {
                if (maxText == "") {
                    retVal = (decimal.Floor(100 * (decimal)seconds/secondsPerUnit) / 100).ToString("0.00") + plural;
                } else {
                    retVal = maxText + plural;
                }
            } else if (seconds == 0) {
                switch (format) {
                    case HoursDaysFormat.SingleDigit0: retVal = "0"+plural; break;
                    case HoursDaysFormat.Blank0: retVal = plural; break;
                    case HoursDaysFormat.SpaceFor0: retVal = " "; break;
                    case HoursDaysFormat.NBSPFor0: retVal = "&nbsp;"; break;
                    case HoursDaysFormat.None0: retVal = "None"; break;
                    case HoursDaysFormat.Blank0CountPunc:
                    default:
                        retVal = "0.00"+plural; break;
                }
            } else if (appendLabel && seconds == secondsPerUnit) {
                retVal = "1.00 " + unit;
            } else {
                // Any other count is divided and rounded to two decimals in the current culture:
                // 5400 / 3600 = 1.5 shows "1.50".
                decimal days = (decimal)seconds/secondsPerUnit;
                retVal = days.ToString("0.00") + plural;
            }
            return retVal;
        }
        
        /// <summary>
        /// Gives the week that contains reference. For example, Wed 10 Jan 2024 with Sunday first
        /// gives Sun 7 Jan 00:00; with Thursday first, the jump lands on Thu 11 Jan, which is after
        /// the reference, so the start becomes Thu 4 Jan.
        /// </summary>
        public static void GetWeekStartStop(System.DateTime reference, System.DayOfWeek firstDayOfWeek, out System.DateTime start, out System.DateTime stop) {
            start = reference;
            // Moves back or forward to the firstDayOfWeek of the same week, at midnight. If that
            // lands after the reference, it goes back one week.
            start = start.AddDays((int)firstDayOfWeek-(int)start.DayOfWeek).Date;
            if (start > reference) {
                start = start.AddDays(-7);
            }
            // Ends 3 ms before the next week starts, at 23:59:59.997, the last time of that day a
            // SQL Server datetime can hold.
            stop = start.AddDays(7).AddMilliseconds(-3);
        }
        
        /// <summary>
        /// Parses with NumberStyles.Float and the current culture. Only a FormatException becomes
        /// int.MaxValue; null or overflowing text still throws.
        /// </summary>
        public static int ConvertHoursTextToSeconds(string hours, bool roundThirds) {
            decimal orig;
            try {
                orig = decimal.Parse(hours, System.Globalization.NumberStyles.Float, null);
            } catch(FormatException) {
                return int.MaxValue;
            }
            int p;
            // Turns off third-rounding when more than two digits follow the first '.'. For
            // example, "1.333" (5 - 1 = 4 > 3) disables it, while "1.33" keeps it.
            if (roundThirds) {
                p = hours.IndexOf(".");
                if (p >= 0 && hours.Length - p > 3) {
                    roundThirds = false;
                }
            }                
            return ConvertHoursToSeconds(orig, roundThirds);
        }

        public static int ConvertHoursToSeconds(decimal hours, bool roundThirds) {
            return MathUtilities.Multiply(hours, 3600, roundThirds);
        }
        
        /// <summary>
        /// Blank, all-zero or zero-and-slash text gives 1 Jan 1900. Exactly eight digits are read
        /// as yyyyMMdd, so "20240315" gives 15 Mar 2024. Everything else goes to DateTime.Parse
        /// under the current culture.
        /// </summary>
        public static DateTime Parse(string t) {
            t = t.Trim();
            DateTime dt;
            if (IsEmptyOrAll0s(t)) {
                dt = new DateTime(1900, 1, 1);
            }
            else {
                bool slash = (t.Length == 8);
                // The loop checks all eight characters: each increment tests t[i] before moving
                // on, and the loop stops at the first non-digit with slash false.
                for (int i=0; i<8 && slash; slash = Char.IsDigit(t[i]), i++) {}
                if (slash) {
                    dt = new DateTime( 
                        int.Parse(t.Substring(0,4)),
                        int.Parse(t.Substring(4,2)),
                        int.Parse(t.Substring(6,2))
                        );
                } else {
                    dt = DateTime.Parse(t);
                }
            }
            return dt;
        }
        
        /// <summary>
        /// Returns true for an empty string, because the loop has nothing to reject.
        /// </summary>
        static bool IsEmptyOrAll0s(string t) {
            foreach(char c in t.ToCharArray()) {
                if (c != '0' && c != '/') {
                    return false;
                }
            }
            return true;
        }
        
        /// <summary>
        /// Same rules as Parse(string), but blank or all-zero text yields a null NullableDate
        /// instead of 1 Jan 1900. Here the length check runs before the loop, so indexing t[i] is
        /// always in range.
        /// </summary>
        public static NullableDate Parse2(string t) {
            t = t.Trim();
            NullableDate retVal = NullableDate.Null;
            if (! IsEmptyOrAll0s(t)) {
                bool slash = false;
                if (t.Length == 8) {
                    slash = true;
                    for (int i=0; i<8 && slash; slash = Char.IsDigit(t[i]), i++) {}
                }
                if (slash) {
                    retVal.Date = new DateTime(
                        int.Parse(t.Substring(0,4)),
                        int.Parse(t.Substring(4,2)),
                        int.Parse(t.Substring(6,2))
                        );
                } else {
                    retVal.Date = DateTime.Parse(t);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Reads the culture's short patterns. A lowercase 'h' means a 12-hour clock, which picks
        /// the first AM/PM token found, checked in the order "tt", "t", "TT", "T", with "tt" as the
        /// default. Otherwise "H" is returned with no designator.
        /// </summary>
        public static void CheckCulture(out bool MpreceedsD, out string hOrH, out string ttOrTTorNothing) {
			System.Globalization.DateTimeFormatInfo dfi;
            string ShortDateFormatString;
            string ShortTimeFormatString;
			dfi = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat;
			ShortDateFormatString = dfi.ShortDatePattern;
			ShortTimeFormatString = dfi.ShortTimePattern;
            
            MpreceedsD = ShortDateFormatString.IndexOf("M") < ShortDateFormatString.IndexOf("d");

            if (ShortTimeFormatString.IndexOf("h") >= 0) {
			    hOrH = "h";
                if (ShortTimeFormatString.IndexOf("tt") >= 0) {
                    ttOrTTorNothing = "tt";
                } else if (ShortTimeFormatString.IndexOf("t") >= 0) {
                    ttOrTTorNothing = "t";
                } else if (ShortTimeFormatString.IndexOf("TT") >= 0) {
                    ttOrTTorNothing = "TT";
                } else if (ShortTimeFormatString.IndexOf("T") >= 0) {
                    ttOrTTorNothing = "T";
                } else {
                    ttOrTTorNothing = "tt";
                }
            } else {
			    hOrH = "H";
			    ttOrTTorNothing = "";
            }
        }
        
        /// <summary>
        /// Parses quick-entry text as an optional date followed by a required hour. Missing date
        /// parts come from dt. The input is lowercased, so "PM" matches, and "blank", "none" and
        /// "null" give a null instance. Only MpreceedsD from CheckCulture affects the result.
        /// </summary>
        public static NullableDate Parse(string t, DateTime dt, int guessPM) {
            t = t.Trim().ToLower();
            if (t.Length == 0 || t == "blank" || t == "none" || t == "null") {
                return NullableDate.Null;
            }
            
            bool MpreceedsD;
            int month;
            int day;
            int year;
            int hour;
            int minute;
            int second;
            string hOrH;
            CheckCulture(out MpreceedsD, out hOrH, out hOrH);
            
            Regex r;
            // Date forms, each except the ISO one followed by at least one space: M/D[/Y];
            // yyyy[-]MM[-]dd; six digits; two or three digits (Mdd); four digits (MMdd). Without a
            // trailing space, four digits such as "1230" are read as the time 12:30.
            string dateMatchString1 = @"(?<d1MslashDslashY>(?<d1M>[0-9]{1,2})[/](?<d1D>[0-9]{1,2})([/](?<d1Y>[0-9]{1,4})){0,1}[ ]+)";
            string dateMatchString2 = @"(?<d2YYYYMMDD>(?<d2Y>[0-9]{4})[-]{0,1}(?<d2M>[0-9]{2})[-]{0,1}(?<d2D>[0-9]{2})[ ]*)";
            string dateMatchString3 = @"((?<d3MMddyy>[0-9]{6})[ ]+)|((?<d4Mdd>[0-9]{2,3})[ ]+)|((?<d5MMdd>[0-9]{4})[ ]+)";
            string dateMatchString = @"(" + dateMatchString1 + "|" + dateMatchString2 + "|" + dateMatchString3 + "){0,1}";
            // The hour takes one or two digits, the first of which may be 0 to 2. Optional minutes
            // and seconds may have colons, and an optional a/p may be followed by m. "930p" reads
            // as 9, 30 and p.
            string timeMatchString = @"(?<hour>[012]{0,1}[0-9])([:]{0,1}(?<minute>[0-5][0-9])){0,1}([:]{0,1}(?<second>[0-5][0-9])){0,1}[ ]*((?<ap>p|a)[m]{0,1}){0,1}";
            string dtMatchString = "^" + dateMatchString + timeMatchString + "$";
            
            month = dt.Month;
            day = dt.Day;
            year = dt.Year;
            r = new Regex(dtMatchString);
            string m = null;
            Match match = r.Match(t);
            try {
                if (match.Success) {
                    if (match.Groups["d1MslashDslashY"].Success == true) {
                        if (MpreceedsD) {
                            month = int.Parse(match.Groups["d1M"].Value);
                            day = int.Parse(match.Groups["d1D"].Value);
                        } else {
                            day = int.Parse(match.Groups["d1M"].Value);
                            month = int.Parse(match.Groups["d1D"].Value);
                        }
                        if (match.Groups["d1Y"].Success) {
                            year = int.Parse(match.Groups["d1Y"].Value);
                        } else if (month > 10 && dt.Month == 1) {
                            year--;
                        }
                    } else if (match.Groups["d2YYYYMMDD"].Success) {
                        month = int.Parse(match.Groups["d2M"].Value);
                        day = int.Parse(match.Groups["d2D"].Value);
                        year = int.Parse(match.Groups["d2Y"].Value);
                    } else if (match.Groups["d3MMddyy"].Success == true) {
                        m = match.Groups["d3MMddyy"].Value;
                        if (MpreceedsD) {
                            month = int.Parse(m.Substring(0,2));
                            day = int.Parse(m.Substring(2,2));
                        } else {
                            day = int.Parse(m.Substring(0,2));
                            month = int.Parse(m.Substring(2,2));
                        }
                        year = int.Parse(m.Substring(4,2));
                    } else if (match.Groups["d4Mdd"].Success) {
                        m = match.Groups["d4Mdd"].Value;
                        if (MpreceedsD) {
                            month = int.Parse(m.Substring(0,1));
                            day = int.Parse(m.Substring(1));
                        } else {
                            day = int.Parse(m.Substring(0,1));
                            month = int.Parse(m.Substring(1));
                        }
                    } else if (match.Groups["d5MMdd"].Success) {
                        m = match.Groups["d5MMdd"].Value;
                        if (MpreceedsD) {
                            month = int.Parse(m.Substring(0,2));
                            day = int.Parse(m.Substring(2));
                        } else {
                            day = int.Parse(m.Substring(0,2));
                            month = int.Parse(m.Substring(2));
                        }
                    }
                    string shourdate = match.Groups["hour"].Value;
                    hour = int.Parse(shourdate);
                    if (match.Groups["minute"].Success) {
                        minute = int.Parse(match.Groups["minute"].Value);
                    } else {
                        minute = 0;
                    }
                    if (match.Groups["second"].Success) {
                        second = int.Parse(match.Groups["second"].Value);
                    } else {
                        second = 0;
                    }
                    if (match.Groups["ap"].Success) {
                        if (match.Groups["ap"].Value == "p" && hour != 12) {
                            hour += 12;
                        } else if (match.Groups["ap"].Value == "a" && hour == 12) {
                            hour = 0;
                        }
                    } else if (hour < guessPM && shourdate.Length >= 0 && shourdate[0] != '0') {
                        hour += 12;
                    }
                    bool addTomorrow;
                    // Hours past 23 roll into the next day: "23p" gives 23 + 12 = 35, which
                    // becomes 11:00 on the following day.
                    if (hour > 23) {
                        addTomorrow = true;
                        hour -= 24;
                    } else {
                        addTomorrow = false;
                    }
                    try {
                        dt = new DateTime(year, month, day, hour, minute, second);
                    } catch {
                        throw new FormatException("Date\\time is invalid, " + t + ". Year=" + year + " Month=" + month + " Day=" + day + " Hour=" + hour + " Minute=" + minute + " Seconds=" + second + ".");
                    }
                    if (addTomorrow) {
                        dt = dt.AddDays(1);
                    }
                } else {
                    throw new FormatException("Date\\time is invalid, " + t + ".");
                }
            } catch {
                throw new FormatException("Date\\time is invalid, " + t + ".");
            }
            return NullableDate.Date2(dt);
        }
        
        /// <summary>
        /// Clamps to the SqlDateTime range, 1 Jan 1753 through 31 Dec 9999 23:59:59.997.
        /// </summary>
        public static DateTime BoundForSQLServer(DateTime v) {
            return Bound(System.Data.SqlTypes.SqlDateTime.MinValue.Value, v, System.Data.SqlTypes.SqlDateTime.MaxValue.Value);
        }
        
        /// <summary>
        /// Clamps v into the range from min to max.
        /// </summary>
        public static DateTime Bound(DateTime min, DateTime v, DateTime max) {
            if (v < min) {
                return min;
            }
            if (v > max) {
                return max;
            }
            return v;
        }
        
        /// <summary>
        /// Day 0 is 1 Jan 1900, and 31 gives 1 Feb 1900. A count too large or too small for
        /// DateTime saturates to MaxValue or MinValue, so int.MaxValue and int.MinValue come back
        /// as the same sentinels the reverse conversion produces.
        /// </summary>
        public static DateTime ConvertDayPast1900ToDateTime(int d) {
            DateTime retVal;
            if (d > 0) {
                try {
                    retVal = new DateTime(1900, 1, 1).AddDays(d);
                } catch {
                    retVal = DateTime.MaxValue;
                }
            } else {
                try {
                    retVal = new DateTime(1900, 1, 1).AddDays(d);
                } catch {
                    retVal = DateTime.MinValue;
                }
            }
            return retVal;
        }
        
        /// <summary>
        /// MinValue and MaxValue map to Int32.MinValue and Int32.MaxValue. Other dates are clamped
        /// to the SqlDateTime range, and TimeSpan.Days truncates toward zero: 1 Feb 1900 18:00
        /// gives 31, and 31 Dec 1899 12:00 gives 0.
        /// </summary>
        public static int ConvertDateTimeToDaysPast1900(DateTime d) {
            int retVal;
            if (DateTime.MinValue.Equals(d) || DateTime.MinValue.Equals(d)) {
                retVal = System.Int32.MinValue;
            } else if (DateTime.MaxValue.Equals(d) || DateTime.MaxValue.Equals(d)) {
                retVal = System.Int32.MaxValue;
            } else {
            	if (d < System.Data.SqlTypes.SqlDateTime.MinValue.Value) {
            		d = System.Data.SqlTypes.SqlDateTime.MinValue.Value;
            	} else if (d > System.Data.SqlTypes.SqlDateTime.MaxValue.Value) {
            		d = System.Data.SqlTypes.SqlDateTime.MaxValue.Value;
            	}
            	
                DateTime date1900 = new DateTime(1900, 1, 1);
                long lngDateDiff = d.Ticks - date1900.Ticks;
                System.TimeSpan tSpan = new TimeSpan(lngDateDiff);
                retVal = tSpan.Days;
            }
            return retVal;
        }
        
        public static object ConvertDateTimeToDaysPast1900(DateTime d, bool isNull) {
            if (isNull) {
                return DBNull.Value;
            }
            return ConvertDateTimeToDaysPast1900(d);
        }
        
        public static void GetDateMinusPlusMonths(int months, out DateTime start, out DateTime stop) {
            GetDateMinusPlusMonths(months, months, out start, out stop);
        }

        /// <summary>
        /// Counts from today at midnight, and AddMonths clamps to month end: on 31 May 2023, three
        /// months back gives 28 Feb 2023. A negative argument reverses the direction.
        /// </summary>
        public static void GetDateMinusPlusMonths(int monthsBack, int monthsAhead, out DateTime start, out DateTime stop) {
            start = DateTime.Today.AddMonths(-monthsBack);
            stop = DateTime.Today.AddMonths(monthsAhead);
        }
    }
}
