/*
 * Turns a recurrence rule and a date range into the dates the rule falls on, with one
 * RecurringTask subclass per kind of rule (daily, weekly, monthly, annually), each overriding
 * GetSeries and GetDescription. The subclasses share RangeStart and RangeStop and two base
 * helpers: GetNewStartDate moves a date by whole months and sets its day, clamped to the month's
 * length, and GetNewTempDate finds the nth given weekday from a date. Where needed, a GetSeries
 * moves the start onto the first matching date, then steps forward adding date-only values until
 * it passes RangeStop. The rest of the file loads embedded button bitmaps, wraps MessageBox for
 * standard prompts and notices, and declares the weekday-flag, rule-kind, column-size and
 * requery-reason enums.
 */
using System;
using System.IO;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Resources;
using System.Reflection;
using WelleFen;

namespace PrisaTia
{
	#region RecurringTask

	/// <summary>
	/// GetSeries and GetDescription throw here, so a plain RecurringTask instance cannot produce
	/// dates or text; only the subclasses can.
	/// </summary>
	public class RecurringTask
	{
		/// <summary>
		/// Only the subclass constructors that take arguments set this; a parameterless constructor
		/// leaves it at 0, which is RecurringTaskEnum.Daily.
		/// </summary>
		public RecurringTaskEnum Type;
		/// <summary>
		/// The series loops compare only the date parts, so the time of day is ignored and
		/// RangeStop's own day is included.
		/// </summary>
		public DateTime RangeStart;
		public DateTime RangeStop;
		protected string GetRange()
		{
			return NullableDate.FormatDateRange(RangeStart, RangeStop, DateFormat.DateNext);
		}
		public RecurringTask()
		{
		}
		public RecurringTask(RecurringTaskEnum iType, DateTime iRangeStart, DateTime iRangeStop)
		{
			this.Type = iType;
			this.RangeStart = iRangeStart;
			this.RangeStop = iRangeStop;
		}
        /// <summary>
        /// Expects the dayOfWeek number of System.DayOfWeek (Sunday 0 to Saturday 6) and, for a
        /// month-relative result, the first of a month. Example: from 1 Feb 2024 with dayOfWeek 1
        /// and ordinal 5, it reaches Monday 5 Feb, then 12, 19 and 26 Feb, and keeps 26 Feb because
        /// the fifth step would land in March.
        /// </summary>
        public DateTime GetNewTempDate(DateTime tempDate, int ordinal, int dayOfWeek)
        {
            //go to day of the week
            while (((int)tempDate.DayOfWeek) != dayOfWeek)
            {
                tempDate = tempDate.AddDays(1);
            }

            //now change occurance from 1 to input
            for (int i = 1; i < ordinal; i++)
            {

                // The step to a fifth occurrence happens only if it stays in the same month, so
                // ordinal 5 gives the last such weekday of a month that has only four.
                if (i == 4)
                {
                    tempDate = (tempDate.AddDays(7).Month == tempDate.Month) ? tempDate.AddDays(7) : tempDate;
                }
                else
                {
                    tempDate = tempDate.AddDays(7);
                }
            }

            return tempDate;
        }
		/// <summary>
		/// Example: start 31 Jan 2023, day 31, one month: AddMonths gives 28 Feb, and 31 is clamped
		/// to 28. The next call from 28 Feb gives 28 Mar, then 31 Mar, so the wanted day comes back
		/// after a short month.
		/// </summary>
		public DateTime GetNewStartDate(DateTime start, int dayFromDate, int monthFromDate)
		{
			// Increment the start date so that it is the current month for recurring date calc's.
			start = start.Date.AddMonths(monthFromDate);
            //check for Feburary 31
            int daysInMonth = System.DateTime.DaysInMonth(start.Date.Year, start.Date.Month);

            if (dayFromDate > daysInMonth)
            {
                start = new DateTime(start.Year, start.Month, daysInMonth);
            }
            else
            {
                // Shifts within the month from the current day to dayFromDate.
                start = start.Date.AddDays(dayFromDate - start.Date.Day);
            }
			return start;
		}
		/// <summary>
		/// Each subclass returns its dates in ascending order, date parts only.
		/// </summary>
		virtual public DateTime[] GetSeries()
		{
			throw new ApplicationException("RecurringTask.GetSeries must be overriden");
		}
		virtual public string GetDescription()
		{
			throw new ApplicationException("RecurringTask.GetDescription must be overriden");
		}
	}

	/// <summary>
	/// EveryWeekDay is checked before EveryXDays; if neither is set, GetSeries returns an empty
	/// array.
	/// </summary>
	public class RecurringTaskDaily : RecurringTask
	{
		public bool EveryWeekDay;
		public bool EveryXDays;
		public int EveryXValueDays;
		public RecurringTaskDaily()
		{
		}
		public RecurringTaskDaily(bool iEveryWeekDay, bool iEveryXDays, int iEveryXValueDays, DateTime iRangeStart, DateTime iRangeStop)
		{
			this.Type = RecurringTaskEnum.Daily;
			this.EveryWeekDay = iEveryWeekDay;
			this.EveryXDays = iEveryXDays;
			this.EveryXValueDays = iEveryXValueDays;
			this.RangeStart = iRangeStart;
			this.RangeStop = iRangeStop;
		}
		/// <summary>
		/// Any rule without EveryWeekDay gets the every-N-days text, whether or not EveryXDays is
		/// set.
		/// </summary>
		override public string GetDescription()
		{
			if (this.EveryWeekDay)
			{
				return "Every weekday from " + base.GetRange();
			}
			else
			{
				return "Every " + this.EveryXValueDays.ToString() + " days from " + base.GetRange();
			}
		}
		override public DateTime[] GetSeries() 
		{
			ArrayList arr = new ArrayList();
			DateTime start = this.RangeStart;
			DateTime stop = this.RangeStop;
			if (this.EveryWeekDay)
			{
				// A start on Saturday or Sunday moves on to Monday.
				while (start.DayOfWeek == DayOfWeek.Saturday || start.DayOfWeek == DayOfWeek.Sunday)
				{
					start = start.AddDays(1);
				}
				while (start.Date <= stop.Date)
				{
					arr.Add(start.Date);
					// Friday jumps straight to Monday, so weekend days are never added.
					if (start.DayOfWeek == DayOfWeek.Friday)
					{
						start = start.AddDays(3);
					}
					else
					{
						start = start.AddDays(1);
					}
				}
			}
			else if (this.EveryXDays)
			{
				while (start.Date <= stop.Date)
				{
					arr.Add(start.Date);
					// Example: EveryXValueDays 3 from 1 Mar gives 1, 4, 7 Mar and so on.
					start = start.AddDays(this.EveryXValueDays);
				}
			}
			return (DateTime[])arr.ToArray(typeof(DateTime));
		}
	}

	/// <summary>
	/// Weeks run Sunday to Saturday; every day of an active week is tested against the Days mask,
	/// and whole weeks are skipped between active ones.
	/// </summary>
	public class RecurringTaskWeekly : RecurringTask
	{
		public int EveryXWeeksValue;
		/// <summary>
		/// Bitmask of DayCollectionEnum values, e.g. Monday, Wednesday and Friday together are 2 +
		/// 8 + 32 = 42.
		/// </summary>
		public int Days;
		public RecurringTaskWeekly()
		{
		}
		public RecurringTaskWeekly(int iEveryXWeeksValue, int iDays, DateTime iRangeStart, DateTime iRangeStop)
		{
			this.Type = RecurringTaskEnum.Weekly;
			this.EveryXWeeksValue = iEveryXWeeksValue;
			this.Days = iDays;
			this.RangeStart = iRangeStart;
			this.RangeStop = iRangeStop;
		}
		override public string GetDescription()
		{
			return "Weekly" + base.GetRange();
		}
		override public DateTime[] GetSeries() 
		{
			ArrayList arr = new ArrayList();
			DateTime start = this.RangeStart;
			DateTime stop = this.RangeStop;
			// Extra days to skip, nonzero only on the step from a Saturday; Sunday resets it to 0.
			int add = 0;
			int dow = 0;
			while (start.Date <= stop.Date)
			{
				switch (start.Date.DayOfWeek)
				{
					case DayOfWeek.Sunday: dow = (int)DayCollectionEnum.Sunday; add = 0; break;
					case DayOfWeek.Monday: dow = (int)DayCollectionEnum.Monday; break;
					case DayOfWeek.Tuesday: dow = (int)DayCollectionEnum.Tuesday; break;
					case DayOfWeek.Wednesday: dow = (int)DayCollectionEnum.Wednesday; break;
					case DayOfWeek.Thursday: dow = (int)DayCollectionEnum.Thursday; break;
					case DayOfWeek.Friday: dow = (int)DayCollectionEnum.Friday; break;
					// Example: EveryXWeeksValue 2, Saturday 6 Jan 2024: add is 7, so the next day
					// tested is Sunday 14 Jan and the week of 7 to 13 Jan is skipped. A value of 1
					// skips nothing.
					case DayOfWeek.Saturday: dow = (int)DayCollectionEnum.Saturday; add = (this.EveryXWeeksValue - 1) * 7; break;
				}
				// Adds the day only if its flag bit is set in Days.
				if ((Convert.ToInt32(Days) & dow) != 0)
				{
					arr.Add(start.Date);
				}
				start = start.AddDays(1 + add);
			}
			return (DateTime[])arr.ToArray(typeof(DateTime));
		}
	}

	/// <summary>
	/// Three modes, tested in order: day X every N months, two given days every month, and the nth
	/// weekday every N months; the first flag set wins, and none set gives an empty array.
	/// </summary>
	public class RecurringTaskMonthly : RecurringTask
	{
		public bool DayXOfEveryXMonths;
		public bool DayXAndXOfEveryMonth;
		public bool OrdinalDayOfEveryXMonths;
		public int DayXValueOfEveryXMonths;
		public int DayXOfEveryXValueMonths;
		public int DayXValueAndXOfEveryMonth;
		public int DayXAndXValueOfEveryMonth;
		public int OrdinalValueDayOfEveryXMonths;
		public int OrdinalDayValueOfEveryXMonths;
		public int OrdinalDayOfEveryXValueMonths;
		public RecurringTaskMonthly()
		{
		}
		public RecurringTaskMonthly(bool iDayXOfEveryXMonths, bool iDayXAndXOfEveryMonth, bool iOrdinalDayOfEveryXMonths, int iDayXValueOfEveryXMonths, int iDayXOfEveryXValueMonths, int iDayXValueAndXOfEveryMonth, int iDayXAndXValueOfEveryMonth, int iOrdinalValueDayOfEveryXMonths, int iOrdinalDayValueOfEveryXMonths, int iOrdinalDayOfEveryXValueMonths, DateTime iRangeStart, DateTime iRangeStop)
		{
			this.Type = RecurringTaskEnum.Monthly;
			this.DayXOfEveryXMonths = iDayXOfEveryXMonths;
			this.DayXAndXOfEveryMonth = iDayXAndXOfEveryMonth;
			this.OrdinalDayOfEveryXMonths = iOrdinalDayOfEveryXMonths;
			this.DayXValueOfEveryXMonths = iDayXValueOfEveryXMonths;
			this.DayXOfEveryXValueMonths = iDayXOfEveryXValueMonths;
			this.DayXValueAndXOfEveryMonth = iDayXValueAndXOfEveryMonth;
			this.DayXAndXValueOfEveryMonth = iDayXAndXValueOfEveryMonth;
			this.OrdinalValueDayOfEveryXMonths = iOrdinalValueDayOfEveryXMonths;
			this.OrdinalDayValueOfEveryXMonths = iOrdinalDayValueOfEveryXMonths;
			this.OrdinalDayOfEveryXValueMonths = iOrdinalDayOfEveryXValueMonths;
			this.RangeStart = iRangeStart;
			this.RangeStop = iRangeStop;
		}
		override public string GetDescription()
		{
			return "Monthly from " + base.GetRange();
		}
		override public DateTime[] GetSeries() 
		{
			ArrayList arr = new ArrayList();
			DateTime start = this.RangeStart;
			DateTime stop = this.RangeStop;
            DateTime dtTemp = DateTime.Now;
			if (this.DayXOfEveryXMonths)
			{
				int day = this.DayXValueOfEveryXMonths;
				int months = this.DayXOfEveryXValueMonths;
				// A day still ahead in the start month is used this month; a day already passed
				// moves N months on; a start already on that day is kept.
				if (day > start.Day)
				{
					start = GetNewStartDate(start, day, 0);
				}
				else if (day < start.Day)
				{
					start = GetNewStartDate(start, day, months);
				}
				while (start.Date <= stop.Date)
				{
					arr.Add(start.Date);
					// Example: start 20 Mar, day 15, every 2 months gives 15 May, 15 Jul, 15 Sep
					// and so on.
					start = GetNewStartDate(start, day, months);
				}
			}
			else if (this.DayXAndXOfEveryMonth)
			{
				int firstDay = this.DayXValueAndXOfEveryMonth;
				int secondDay = this.DayXAndXValueOfEveryMonth;
				DateTime firstDate = start;
				DateTime secondDate = start;
				// Both days are still ahead (or the first is today), so both dates fall in the
				// start month.
				if (firstDay >= start.Day && secondDay > start.Day)
				{
					firstDate = GetNewStartDate(start, firstDay, 0);
					secondDate = GetNewStartDate(start, secondDay, 0);
					// Two days clamped to the same month-end date, e.g. 30 and 31 in February, are
					// kept apart by moving the first back one day.
					if (firstDate.Equals(secondDate))
					{
						firstDate = firstDate.AddDays(-1);
					}
					start = firstDate;
					while (start.Date <= stop.Date)
					{
						arr.Add(start.Date);
						// The second date is reached by adding the gap between the two days to the
						// current first date.
						dtTemp = start.AddDays(secondDate.Day - firstDate.Day).Date;
						if (dtTemp.Date > stop.Date)
						{
							break;
						}
						arr.Add(dtTemp.Date);
						// Both dates are recomputed from the month after the current first date,
						// with clamping applied again.
						firstDate = GetNewStartDate(start, firstDay, 1);
						secondDate = GetNewStartDate(start, secondDay, 1);
						if (firstDate.Equals(secondDate))
						{
							firstDate = firstDate.AddDays(-1);
						}
						start = firstDate;
					}
				}
				else if (firstDay < start.Day && secondDay >= start.Day)
				{
					// Only the second day is still ahead, so the series starts on it and each pass
					// adds the next month's first day after it. Example: days 1 and 15 from 10 Mar
					// gives 15 Mar, 1 Apr, 15 Apr, 1 May and so on.
					secondDate = GetNewStartDate(start, secondDay, 0);
					start = secondDate;
					while (start.Date <= stop.Date)
					{
						arr.Add(start.Date);
						firstDate = GetNewStartDate(start, firstDay, 1);
						secondDate = GetNewStartDate(start, secondDay, 1);
						if (firstDate.Equals(secondDate))
						{
							firstDate = firstDate.AddDays(-1);
						}
						if (firstDate > stop.Date)
						{
							break;
						}
						arr.Add(firstDate.Date);
						start = secondDate;
					}
				}
				else if (firstDay <= start.Day && secondDay < start.Day)
				{
					// Both days have passed, so the series starts with both dates of the next
					// month.
					firstDate = GetNewStartDate(start, firstDay, 1);
					secondDate = GetNewStartDate(start, secondDay, 1);
					if (firstDate.Equals(secondDate))
					{
						firstDate = firstDate.AddDays(-1);
					}
					start = firstDate;
					while (start.Date <= stop.Date)
					{
						arr.Add(start.Date);
						// Stops before adding a second date beyond RangeStop, which can be reached
						// after the first date was added.
						if (secondDate.Date > stop.Date)
						{
							break;
						}
						arr.Add(secondDate.Date);
						firstDate = GetNewStartDate(start, firstDay, 1);
						secondDate = GetNewStartDate(start, secondDay, 1);
						if (firstDate.Equals(secondDate))
						{
							firstDate = firstDate.AddDays(-1);
						}
						start = firstDate;
					}
				}
			}
			else if (this.OrdinalDayOfEveryXMonths)
			{
				int ordinal = this.OrdinalValueDayOfEveryXMonths;
				int dayOfWeek = this.OrdinalDayValueOfEveryXMonths;
				int months = this.OrdinalDayOfEveryXValueMonths;
				// Day 1 of the start month, the base GetNewTempDate expects.
				dtTemp = start.Date.AddDays(1 - start.Date.Day);
				dtTemp = GetNewTempDate(dtTemp, ordinal, dayOfWeek);
				// Example: second Tuesday every month from 20 Mar 2024: March gives 12 Mar, which
				// is before the start, so the search starts from 1 Apr and gives 9 Apr.
				if (start.Date <= dtTemp.Date)
				{
					start = dtTemp;
				}
				else
				{
					start = GetNewTempDate(start.Date.AddDays(1 - start.Date.Day).AddMonths(months), ordinal, dayOfWeek);
				}
				while (start.Date <= stop.Date)
				{
					arr.Add(start.Date);
					// Moves N months on, then searches again from day 1 of that month, because the
					// weekday falls on a different date each month.
					dtTemp = start.AddMonths(months).Date;
					start = GetNewTempDate(dtTemp.AddDays(1 - dtTemp.Day), ordinal, dayOfWeek);
				}
			}
			return (DateTime[])arr.ToArray(typeof(DateTime));
		}
	}

	/// <summary>
	/// Two modes, tested in order: a fixed month and day each year, and the nth weekday of a given
	/// month each year; neither set gives an empty array.
	/// </summary>
	public class RecurringTaskAnnually : RecurringTask
	{
		public bool EveryMonthX;
		public bool EveryOrdinalDayOfEveryMonth;
		public int EveryMonthValueX;
		public int EveryMonthXValue;
		public int EveryOrdinalValueDayOfEveryMonth;
		public int EveryOrdinalDayValueOfEveryMonth;
		public int EveryOrdinalDayOfEveryMonthValue;
		public RecurringTaskAnnually()
		{
		}
		public RecurringTaskAnnually(bool iEveryMonthX, bool iEveryOrdinalDayOfEveryMonth, int iEveryMonthValueX, int iEveryMonthXValue, int iEveryOrdinalValueDayOfEveryMonth, int iEveryOrdinalDayValueOfEveryMonth, int iEveryOrdinalDayOfEveryMonthValue, DateTime iRangeStart, DateTime iRangeStop)
		{
			this.Type = RecurringTaskEnum.Annually;
			this.EveryMonthX = iEveryMonthX;
			this.EveryOrdinalDayOfEveryMonth = iEveryOrdinalDayOfEveryMonth;
			this.EveryMonthValueX = iEveryMonthValueX;
			this.EveryMonthXValue = iEveryMonthXValue;
			this.EveryOrdinalValueDayOfEveryMonth = iEveryOrdinalValueDayOfEveryMonth;
			this.EveryOrdinalDayValueOfEveryMonth = iEveryOrdinalDayValueOfEveryMonth;
			this.EveryOrdinalDayOfEveryMonthValue = iEveryOrdinalDayOfEveryMonthValue;
			this.RangeStart = iRangeStart;
			this.RangeStop = iRangeStop;
		}
		override public string GetDescription()
		{
			return "Annually from " + base.GetRange();
		}
		override public DateTime[] GetSeries()
		{
			ArrayList arr = new ArrayList();
			DateTime start = this.RangeStart;
			DateTime stop = this.RangeStop;
			if (this.EveryMonthX)
			{
				int month = this.EveryMonthXValue;
				int day = this.EveryMonthValueX;
				// Uses this year if the target month is still ahead, or if it is the current month
				// and the day is today or later; otherwise next year. A month outside 1 to 12
				// makes the DateTime constructor throw.
				if (start.Date.Month < month || (start.Date.Month == month && start.Date.Day <= day))
				{
					// A day that does not exist in that month and year, for example 29 February in
					// a non-leap year, is pinned to the last day of the month.
					start = new DateTime(start.Date.Year, month, Math.Min(day, DateTime.DaysInMonth(start.Date.Year, month)));
				}
				else
				{
					start = new DateTime(start.Date.Year + 1, month, Math.Min(day, DateTime.DaysInMonth(start.Date.Year + 1, month)));
				}
				while (start.Date <= stop.Date)
				{
					arr.Add(start.Date);
					// Advances 12 months and reapplies the wanted day with clamping, so a 29
					// February rule gives 28 Feb in 2025, 2026 and 2027 and returns to 29 Feb in
					// 2028.
					start = GetNewStartDate(start, day, 12);
				}
			}
			else if (this.EveryOrdinalDayOfEveryMonth)
			{
				int ordinal = this.EveryOrdinalValueDayOfEveryMonth;
				int dayOfWeek = this.EveryOrdinalDayValueOfEveryMonth;
				int month = this.EveryOrdinalDayOfEveryMonthValue;
				// The month alone decides the year when it differs from the start's month.
				if (start.Date.Month < month)
				{
					start = GetNewTempDate(new DateTime(start.Date.Year, month, 1), ordinal, dayOfWeek);
				}
				else if (start.Date.Month > month)
				{
					start = GetNewTempDate(new DateTime(start.Date.Year + 1, month, 1), ordinal, dayOfWeek);
				}
				else
				{
					DateTime original = start;
					start = GetNewTempDate(new DateTime(start.Date.Year, month, 1), ordinal, dayOfWeek);
					// In the target month, an occurrence already passed this year moves the series
					// to next year; a start on the occurrence day keeps it.
					if (original.Day > start.Day)
					{
						start = GetNewTempDate(new DateTime(original.Date.Year + 1, month, 1), ordinal, dayOfWeek);
					}
				}
				while (start.Date <= stop.Date)
				{
					arr.Add(start.Date);
					// Example: fourth Thursday of November from 28 Nov 2024 searches from 1 Nov
					// 2025.
					DateTime nextYear = start.AddYears(1).Date;
					start = GetNewTempDate(nextYear.AddDays(1 - nextYear.Day), ordinal, dayOfWeek);
				}
			}
			return (DateTime[])arr.ToArray(typeof(DateTime));
		}
	}

	#endregion

	#region StandardImages

	/// <summary>
	/// Exposes bitmaps embedded in the assembly; each property read loads a new Image.
	/// </summary>
	public class StandardImages
	{
		public static Image OpenButtonUp
		{
			get
			{
				return GetImage("Images.OpenUpButton.bmp");
			}
		}
		public static Image OpenButtonDn
		{
			get
			{
				return GetImage("Images.OpenDnButton.bmp");
			}
		}
		/// <summary>
		/// Resource names are prefixed with the PrisaTia namespace, so the path must match the
		/// embedded name, e.g. Images.OpenUpButton.bmp; a name with no resource makes
		/// GetManifestResourceStream return null.
		/// </summary>
		private static Image GetImage(string path)
		{
			Assembly assembly = Assembly.GetExecutingAssembly();
			Stream stream = assembly.GetManifestResourceStream("PrisaTia." + path);
			return Image.FromStream(stream);
		}
		public StandardImages()
		{
		}
	}

	#endregion

	#region StandardMsgs

	/// <summary>
	/// Static wrappers around MessageBox that fix the buttons, icon and, in some overloads, the
	/// caption or text; the Yes/No ones return true only for Yes.
	/// </summary>
	public class StandardMsgs
	{
		public static bool ConfirmDelete(IWin32Window owner, string item)
		{
			string message = "Are you sure that you want to delete";
			// A non-empty item gets a leading space, so the prompt ends with "delete report?" or
			// simply "delete?"; a null item throws at item.Length.
			if (item.Length > 0)
			{
				item = " " + item;
			}
			DialogResult result = MessageBox.Show(owner, message + item + "?", "Confirm Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			return result == DialogResult.Yes;
		}
		public static bool Confirm(IWin32Window owner, string caption, string message)
		{
			DialogResult result = MessageBox.Show(owner, message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			return result == DialogResult.Yes;
		}
		public static bool ConfirmDelete(IWin32Window owner)
		{
			return ConfirmDelete(owner, "");
		}
		public static void SelectOne(IWin32Window owner, string item)
		{
			MessageBox.Show(owner, "Please select one " + item + ".", "Nothing Selected", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}
		public static void NothingMatched(IWin32Window owner)
		{
			MessageBox.Show(owner, "Try different Criteria.", "Nothing Matched", MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}
		public static void Inform(IWin32Window owner, string message, string caption)
		{
			MessageBox.Show(owner, message, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}
		public static void Inform(string message, string caption)
		{
			MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}
		public static void Warn(IWin32Window owner, string message, string caption)
		{
			MessageBox.Show(owner, message, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}
		public static void Warn(string message, string caption)
		{
			MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}
		public static void Warn(string message)
		{
			MessageBox.Show(message, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}
		public static void Err(IWin32Window owner, string message, string caption)
		{
			MessageBox.Show(owner, message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
		public static void Err(string message, string caption)
		{
			MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
		public static void Err(string message)
		{
			MessageBox.Show(message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
		public static SaveChangesResult SaveChanges(IWin32Window owner, bool dirty)
		{
			return SaveChanges(owner, dirty, "Do you want to save your changes?");
		}
		public static SaveChangesResult SaveChanges(IWin32Window owner, bool dirty, string message)
		{
			return SaveChanges(owner, dirty, message, "Save Changes?");
		}
		/// <summary>
		/// A clean state returns DontSave without showing a dialog. Otherwise Yes gives Save,
		/// Cancel gives Cancel, and No keeps DontSave.
		/// </summary>
		public static SaveChangesResult SaveChanges(IWin32Window owner, bool dirty, string message, string caption)
		{
			SaveChangesResult result = SaveChangesResult.DontSave;
			if (dirty)
			{
				DialogResult answer = MessageBox.Show(owner, message, caption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
				if (answer == DialogResult.Cancel)
				{
					result = SaveChangesResult.Cancel;
				}
				else if (answer == DialogResult.Yes)
				{
					result = SaveChangesResult.Save;
				}
			}
			return result;
		}
		public static DialogResult Ask(IWin32Window owner, string message, string caption)
		{
			return MessageBox.Show(owner, message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
		}
		public static DialogResult Ask(string message, string caption)
		{
			// A null owner shows the box without a parent window, like the overloads that take no
			// owner.
			return MessageBox.Show(null, message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
		}
		public StandardMsgs()
		{
		}
	}

	#endregion

	#region Enums

	/// <summary>
	/// Several names share one value, so they compare equal and cannot appear as separate cases in
	/// one switch.
	/// </summary>
	public enum DataGridColumnStyleSizeEnum : int
	{
		Default = 0,
		Short = 1,
		Medium = 2,
		Long = 3,
		TextLength = 4,
		Standard = Default,
		Normal = Default,
		Tiny = Short,
		Small = Short,
		StandardSmallScaled = Short,
		FromTitle = Long,
		FromLongestText = TextLength,
	}

	/// <summary>
	/// Powers of two, so days combine with bitwise OR into the mask RecurringTaskWeekly.Days tests.
	/// </summary>
	public enum DayCollectionEnum : int
	{
		Sunday = 1,
		Monday = 2,
		Tuesday = 4,
		Wednesday = 8,
		Thursday = 16,
		Friday = 32,
		Saturday = 64,
	}

	/// <summary>
	/// Matches the subclass a rule was built as, set by each subclass constructor that takes
	/// arguments.
	/// </summary>
	public enum RecurringTaskEnum : int
	{
		Daily = 0,
		Weekly = 1,
		Monthly = 2,
		Annually = 3,
	}

	/// <summary>
	/// Powers of two, so reasons can be combined as flags; the later names are aliases of the first
	/// three values.
	/// </summary>
	public enum RequeryReasonEnum : int
	{
		Inserted = 1,
		Updated = 2,
		Deleted = 4,
		// A reordered list is requeried whole.
		Move = 8,
		Add = Inserted,
		Insert = Inserted,
		ExternalInsert = Inserted,
		Edit = Updated,
		Update = Updated,
		Modify = Updated,
		Amended = Updated,
		ExternalUpdate = Updated,
		Delete = Deleted,
	}

	#endregion
}
