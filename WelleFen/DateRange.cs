using System;

namespace WelleFen
{
	public class DateRange
	{
        public DateTime Start;
        public DateTime Stop;

        public DateRange(DateTime start, DateTime stop)
        {
            this.Start = start;
            this.Stop = stop;
        }

        public DateRange()
        {
            this.Start = DateTime.MinValue;
            this.Stop = DateTime.MaxValue;
        }

        /// <summary>
        ///    Construct this instance from a simple "MM/dd/yyyy hh:mm:ss tt-MM/dd/yyyy hh:mm:ss tt" string representation of the range.
        ///    No format checking is done, so catch parser exceptions yourself.
        /// </summary>
        /// <param name="t"></param>
        public DateRange(string t)
        {
            // Splits on every '-', so only the first two pieces are used; a date text that itself
            // holds a dash would shift the pieces and fail to parse.
            string[] arr = t.Split('-');
            Start = DateTime.Parse(arr[0]);
            Stop = DateTime.Parse(arr[1]);
        }

        /// <summary>
        /// Both ends are inclusive, so a reference equal to Start or Stop is included.
        /// </summary>
        public bool Includes(DateTime reference)
        {
            return reference >= Start && reference <= Stop;
        }

        public bool Excludes(DateTime reference)
        {
            return reference < Start || reference > Stop;
        }

        public override string ToString()
        {
            // Writes dates only, so the time of day is dropped and the result cannot round-trip
            // through the string constructor with times kept.
            return Start.ToString("yyyy/MM/dd-") + Stop.ToString("yyyy/MM/dd");
        }


        public TimeSpan Length
        {
            get
            {
                return Stop.Subtract(Start);
            }
        }

        public bool IsWeek
        {
            get
            {
                
                double x = this.Length.TotalDays;
                // Allows about a quarter hour either side of seven days (0.01 day is 14.4
                // minutes), so ranges off by rounding still count as a week.
                return x > 6.99 && x < 7.01;
            }
        }

	}
}
