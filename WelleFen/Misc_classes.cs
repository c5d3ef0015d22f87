/*
 * Small serializable holders pairing two strings, an int with a date or a date with a string, plus
 * event args carrying an array of date-string pairs.
 */
using System;
using System.Data.SqlClient;

namespace WelleFen
{
	[Serializable()]
	public class StringString
    {
		public string X;
		public string Y;

		public StringString()
		{
		}

        public StringString(string x, string y)
        {
            X = x;
            Y = y;
        }
	}


	[Serializable()]
	public class IntDate
	{
		public int Int;
		public DateTime Date;
		public IntDate()
		{}
	}

    [Serializable()]
	public class DateString
	{
		/// <summary>
		/// These defaults keep a fresh DateString from holding a null string; its date starts at
		/// DateTime.MinValue.
		/// </summary>
		public DateTime Date = DateTime.MinValue;
		public string String = "";
		public DateString() {}
        public DateString(DateTime d, string s)
        {
            Date = d;
            String = s;
        }
	}
    public class DateStringArrayEventArgs : System.EventArgs
    {
        public DateString[] DateStringArray;
        public DateStringArrayEventArgs() {}
    }
}
