/*
 * Models holidays that either recur every year (no Year) or fall in a single year, saves them
 * through stored procedures, and finds which holiday covers a given date. Holiday packs month, day
 * and optional year into an integer Key. HolidayCollection files each added holiday under that key
 * in one of two sorted lists and binary-searches them in its DateTime indexer. Holidays runs the
 * insert, update, delete, select and list procedures, reading the server version first so that
 * plan and length parameters and columns are used only on versions that have them.
 * HolidaySelectOrdinals resolves column positions once per reader and then fills one object per
 * row.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
    /// <summary>
    /// Flat name-and-date pair returned by ListSummary, one per summary row.
    /// </summary>
    public class Holiday2
    {
        public string Holiday;
        public DateTime Date;
    }
    public class Holiday
    {
        public string HolidayText;
        public int Month;
        public int Day;
        /// <summary>
        /// Null for a holiday that recurs every year, set for one that falls only in that year;
        /// this decides which Date overload may be called and which sorted list of
        /// HolidayCollection holds the holiday.
        /// </summary>
        public NullableInt Year;
        /// <summary>
        /// Number of days the holiday covers from its start; the HolidayCollection indexer treats a
        /// date as inside when fewer than Length days have passed since the start.
        /// </summary>
        public int Length = 1;

        /// <summary>
        /// Sort key that orders holidays by date; both sorted lists in HolidayCollection are keyed
        /// by it.
        /// </summary>
        public int Key
        {
            get
            {
                return KeyFrom(Month, Day, Year);
            }
        }

        /// <summary>
        /// Returns the fixed date of a one-year holiday; recurring ones throw here and need
        /// Date(int year), which in turn throws for one-year holidays, so callers must choose by
        /// Year.IsNull.
        /// </summary>
        public DateTime Date()
        {
            if (Year.IsNull) throw new ApplicationException("Date() cannot be called on a recurring holiday");
            return new DateTime(Year.ID, Month, Day);
        }

        public DateTime Date(int year)
        {
            if (!Year.IsNull) throw new ApplicationException("Date(year) cannot be called on a non-recurring holiday");
            // A recurring holiday on February 29 throws here for a non-leap year, because DateTime
            // rejects that day.
            return new DateTime(year, Month, Day);
        }

        /// <summary>
        /// Packs the date into one int: day stays below 32 and month below 13, so a larger key
        /// always means a later date. For month 3, day 5 a recurring key is 3*32+5 = 101; with year
        /// Y it becomes Y*416 + 101. Recurring keys leave out the year, so they are only compared
        /// with each other.
        /// </summary>
        static public int KeyFrom(int month, int day, NullableInt year)
        {
            if (year.IsNull) return month * 32 + day;
            return year.ID * 13 * 32 + month * 32 + day;
        }
        internal void FillParameters(int version, SqlParameterCollection parameters)
        {
            parameters.Add("@holiday", SqlDbType.VarChar, 50).Value = HolidayText;
            parameters.Add("@month", SqlDbType.Int).Value = Month;
            parameters.Add("@day", SqlDbType.Int).Value = Day;
            parameters.Add("@year", SqlDbType.Int).Value = Year.Value;
            if (version >= 161) parameters.Add("@length", SqlDbType.Int).Value = Length;
        }
        /// <summary>
        /// Both Insert overloads and both Update overloads pass to Holidays, which reads the server
        /// version and runs the stored procedure; Insert returns the new holiday ID.
        /// </summary>
        public int Insert(SqlConnection openConnection, int planID)
        {
            return Holidays.Insert(openConnection, this, planID);
        }
        public int Insert(SqlTransaction transaction, int planID)
        {
            return Holidays.Insert(transaction, this, planID);
        }
        public void Update(SqlConnection openConnection, int holidayID)
        {
            Holidays.Update(openConnection, this, holidayID);
        }
        public void Update(SqlTransaction transaction, int holidayID)
        {
            Holidays.Update(transaction, this, holidayID);
        }
    }
    /// <summary>
    /// Keeps added holidays in the CollectionBase list and also in two SortedLists keyed by Key, so
    /// date lookups can binary-search recurring and one-year holidays separately.
    /// </summary>
    public class HolidayCollection : System.Collections.CollectionBase
    {
        SortedList m_oRecurringHolidaysSortedByMonthDay = new SortedList();
        SortedList m_oNonRecurringHolidaysSortedByDate = new SortedList();

        /// <summary>
        /// Clears the cached Recurring and Nonrecurring arrays so they are rebuilt on the next
        /// read. A second holiday with the same Key replaces the first in its sorted list, but both
        /// stay in the base list, so lookups and the arrays see only the later one.
        /// </summary>
        internal void Add(HolidayX holiday)
        {
            m_oRecurringHolidays = null;
            m_oNonRecurringHolidays = null;
            if (holiday.Year.IsNull)
                m_oRecurringHolidaysSortedByMonthDay[holiday.Key] = holiday;
            else
                m_oNonRecurringHolidaysSortedByDate[holiday.Key] = holiday;
            this.List.Add(holiday);
        }

        /// <summary>
        /// Binary search over the values of a list sorted by Key. It returns the index of an exact
        /// key match, else of the largest key below the target, else -1 (empty list, or every key
        /// larger). Keys 101, 200, 300 with target 250: mid 1 gives 200, so retval becomes 1 and lo
        /// 2; mid 2 gives 300, so hi becomes 1 and the loop ends, returning 1.
        /// </summary>
        private int GetIndexOfLargestValueNotExceeding(SortedList sortedList, int month, int day, NullableInt year)
        {
            int iKeyToFind = Holiday.KeyFrom(month, day, year);
            int retval = -1;
            int lo = 0;
            int hi = sortedList.Count - 1;
            int mid = hi / 2;

            while (hi >= lo)
            {
                // Reads the key from the stored holiday; Add stored each value under this same
                // Key, so it matches the list key.
                Holiday Compare = (Holiday)sortedList.GetByIndex(mid);
                int iKeyToCompare = Compare.Key;

                if (iKeyToCompare < iKeyToFind)
                { // Compare is less than right item.
                    retval = mid;
                    lo = mid + 1;
                }
                else if (iKeyToCompare == iKeyToFind)
                {   // Found match.
                    return mid;
                }
                else
                {
                    hi = mid - 1;
                }
                mid = ((hi - lo) / 2) + lo;
            }

            return retval;
        }
        /// <summary>
        /// Returns the holiday covering dt, or null. One-year holidays are checked first and take
        /// precedence over recurring ones; in each list only the latest holiday starting on or
        /// before dt is tested.
        /// </summary>
        public Holiday this[DateTime dt]
        {
            get
            {
                Holiday holiday;
                int i = GetIndexOfLargestValueNotExceeding(m_oNonRecurringHolidaysSortedByDate, dt.Month, dt.Day, NullableInt.Int(dt.Year));
                if (i >= 0)
                {
                    holiday = (Holiday)m_oNonRecurringHolidaysSortedByDate.GetByIndex(i);
                    // Covered when fewer than Length days have passed since the start; with Length
                    // 1 only the start day itself matches, at any time of day.
                    if ((dt - holiday.Date()).TotalDays < holiday.Length) return holiday;
                }
                i = GetIndexOfLargestValueNotExceeding(m_oRecurringHolidaysSortedByMonthDay, dt.Month, dt.Day, NullableInt.Null);
                int iYear;
                // No recurring holiday starts on or before dt in its year, so the last one of the
                // year is taken and placed in the previous year, letting a holiday that runs past
                // year end be found. A Dec 31 holiday of Length 2 checked on Jan 1: no key up to
                // 33, the Dec 31 entry of the year before is used, 1 day has elapsed, 1 < 2, so it
                // is returned.
                if (i < 0)
                {
                    i = m_oRecurringHolidaysSortedByMonthDay.Count - 1;
                    iYear = dt.Year - 1;
                }
                else
                    iYear = dt.Year;
                // Still negative only when the collection holds no recurring holidays at all.
                if (i >= 0)
                {
                    holiday = (Holiday)m_oRecurringHolidaysSortedByMonthDay.GetByIndex(i);
                    if ((dt - holiday.Date(iYear)).TotalDays < holiday.Length) return holiday;
                }
                return null;
            }
        }

        HolidayX[] m_oRecurringHolidays = null;
        /// <summary>
        /// Recurring holidays in month-and-day order, because SortedList.Values follows key order;
        /// the array is cached and shared by callers until the next Add resets it.
        /// </summary>
        public HolidayX[] Recurring
        {
            get
            {
                if (m_oRecurringHolidays == null)
                {
                    m_oRecurringHolidays = new HolidayX[m_oRecurringHolidaysSortedByMonthDay.Count];
                    m_oRecurringHolidaysSortedByMonthDay.Values.CopyTo(m_oRecurringHolidays, 0);
                }
                return m_oRecurringHolidays;
            }
        }

        HolidayX[] m_oNonRecurringHolidays = null;
        /// <summary>
        /// One-year holidays in date order, cached the same way as Recurring.
        /// </summary>
        public HolidayX[] Nonrecurring
        {
            get
            {
                if (m_oNonRecurringHolidays == null)
                {
                    m_oNonRecurringHolidays = new HolidayX[m_oNonRecurringHolidaysSortedByDate.Count];
                    m_oNonRecurringHolidaysSortedByDate.Values.CopyTo(m_oNonRecurringHolidays, 0);
                }
                return m_oNonRecurringHolidays;
            }
        }
    }
    /// <summary>
    /// A holiday that carries its database ID, so Update can target its own row.
    /// </summary>
    public class HolidayX : Holiday
    {
        public int HolidayID;
        public void Update(SqlConnection openConnection)
        {
            Holidays.Update(openConnection, this);
        }
        public void Update(SqlTransaction transaction)
        {
            Holidays.Update(transaction, this);
        }
        /// <summary>
        /// Hides rather than overrides the base method, so it runs only when called through a
        /// HolidayX-typed reference; calls through a Holiday reference, as in Holidays, get the
        /// base version.
        /// </summary>
        internal new void FillParameters(int serverVersion, SqlParameterCollection parameters)
        {
            base.FillParameters(serverVersion, parameters);
            parameters.Add("@holiday_id", SqlDbType.Int).Value = HolidayID;
        }
    }
    /// <summary>
    /// Row shape read back by the select and list procedures, adding the owning plan ID (-1 when
    /// the server has no plans).
    /// </summary>
    public class HolidaySelect : HolidayX
    {
        public int PlanID;
    }
    public partial class Holidays
    {
        /// <summary>
        /// Each public operation comes in a connection form and a transaction form, which differ
        /// only in how the command is created and how the server version is read.
        /// </summary>
        static public void Delete(SqlConnection openConnection, int holidayID)
        {
            Data.ExecuteCommand(
                openConnection, "spHolidayDelete",
                "@holiday_id", holidayID);
        }
        static public void Delete(SqlTransaction transaction, int holidayID)
        {
            Data.ExecuteCommand(
                transaction, "spHolidayDelete",
                "@holiday_id", holidayID);
        }

        /// <summary>
        /// The HolidayX overloads update the row named by the holiday's own HolidayID.
        /// </summary>
        static public void Update(SqlConnection openConnection, HolidayX holiday)
        {
            Update(openConnection, holiday, holiday.HolidayID);
        }
        static public void Update(SqlConnection openConnection, Holiday holiday, int holidayID)
        {
            Update(
                Data.CreateSqlCommand("spHolidayUpdate", openConnection),
                Company.GetServerVersion(openConnection),
                holiday, holidayID);
        }
        static public void Update(SqlTransaction transaction, HolidayX holiday)
        {
            Update(transaction, holiday, holiday.HolidayID);
        }
        static public void Update(SqlTransaction transaction, Holiday holiday, int holidayID)
        {
            Update(
                Data.CreateSqlCommand("spHolidayUpdate", transaction),
                Company.GetServerVersion(transaction),
                holiday, holidayID);
        }
        static private void Update(SqlCommand command, int version, Holiday holiday, int holidayID)
        {
            SqlParameterCollection parameters = command.Parameters;
            holiday.FillParameters(version, parameters);

            parameters.Add("@holiday_id", SqlDbType.Int).Value = holidayID;
            command.ExecuteNonQuery();
        }
        static public int Insert(SqlConnection openConnection, Holiday holiday, int planID)
        {
            return Insert(
                Data.CreateSqlCommand("spHolidayInsert", openConnection),
                Company.GetServerVersion(openConnection),
                holiday, planID);
        }
        static public int Insert(SqlTransaction transaction, Holiday holiday, int planID)
        {
            return Insert(
                Data.CreateSqlCommand("spHolidayInsert", transaction),
                Company.GetServerVersion(transaction),
                holiday, planID);
        }
        static private int Insert(SqlCommand command, int version, Holiday holiday, int planID)
        {
            SqlParameterCollection parameters = command.Parameters;
            holiday.FillParameters(version, parameters);
            if (version >= 158)
                parameters.Add("@plan_id", SqlDbType.Int).Value = planID;

            SqlParameter id = parameters.Add("@holiday_id", SqlDbType.Int);
            id.Direction = ParameterDirection.Output;

            command.ExecuteNonQuery();
            return (int)id.Value;
        }

        /// <summary>
        /// Returns the first matching row as a HolidaySelect, or null when there is none; the
        /// reader is closed even if filling throws.
        /// </summary>
        static public HolidaySelect Select(SqlConnection openConnection, int holidayID)
        {
            HolidaySelect retval;
            int version = Company.GetServerVersion(openConnection);
            IDataReader reader = Data.ExecuteCommandReturnReader(
                openConnection,
                "spHolidaySelect",
                "@holiday_id", holidayID);
            try
            {
                if (reader.Read())
                {
                    retval = new HolidaySelect();
                    (new HolidaySelectOrdinals(version, reader)).FillObjectFromReader(retval, reader);
                }
                else
                {
                    retval = null;
                }
            }
            finally
            {
                reader.Close();
            }
            return retval;
        }

        private partial class HolidaySelectOrdinals
        {
            int m_iHolidayTextOrdinal;
            int m_iMonthOrdinal;
            int m_iDayOrdinal;
            int m_iYearOrdinal;
            int m_iHolidayIDOrdinal;
            int m_iPlanIDOrdinal;
            int m_iLengthOrdinal;
            /// <summary>
            /// Resolves each column position once, so every row is read by index. HolidayID may be
            /// absent and then becomes -1. PlanID is required from server version 158 and skipped
            /// below it. Length is looked up only from version 161 and stays -1 if the column is
            /// missing. A -1 ordinal makes FillObjectFromReader use a default.
            /// </summary>
            public HolidaySelectOrdinals(int version, IDataReader reader)
            {
                m_iHolidayTextOrdinal = reader.GetOrdinal("Holiday");
                m_iMonthOrdinal = reader.GetOrdinal("Month");
                m_iDayOrdinal = reader.GetOrdinal("Day");
                m_iYearOrdinal = reader.GetOrdinal("Year");
                try
                {
                    m_iHolidayIDOrdinal = reader.GetOrdinal("HolidayID");
                }
                catch
                {
                    m_iHolidayIDOrdinal = -1;
                }
                if (version >= 158)
                    m_iPlanIDOrdinal = reader.GetOrdinal("PlanID");
                else
                    m_iPlanIDOrdinal = -1;
                m_iLengthOrdinal = -1;
                try
                {
                    if (version >= 161)
                        m_iLengthOrdinal = reader.GetOrdinal("Length");
                }
                catch
                {
                }
            }
            /// <summary>
            /// Month and Day are read with GetByte, so those columns must come back as bytes;
            /// absent columns give HolidayID -1, PlanID -1 and Length 1.
            /// </summary>
            public void FillObjectFromReader(HolidaySelect holiday, IDataReader reader)
            {
                holiday.HolidayText = reader.GetString(m_iHolidayTextOrdinal);
                holiday.Month = reader.GetByte(m_iMonthOrdinal);
                holiday.Day = reader.GetByte(m_iDayOrdinal);
                holiday.Year = new NullableInt(reader, m_iYearOrdinal);
                if (m_iHolidayIDOrdinal >= 0)
                    holiday.HolidayID = reader.GetInt32(m_iHolidayIDOrdinal);
                else
                    holiday.HolidayID = -1;
                if (m_iPlanIDOrdinal < 0)
                    holiday.PlanID = -1;
                else
                    holiday.PlanID = reader.GetInt32(m_iPlanIDOrdinal);
                if (m_iLengthOrdinal < 0)
                    holiday.Length = 1;
                else
                    holiday.Length = reader.GetInt32(m_iLengthOrdinal);
            }
        }

        /// <summary>
        /// Returns an open reader that the caller must dispose; the plan filter is sent only on
        /// servers that have plans.
        /// </summary>
        static private IDataReader ListAsDataReader(SqlConnection openConnection, int planID)
        {
            SqlCommand command = Data.CreateSqlCommand("spHolidayList", openConnection);
            if (Company.GetServerVersion(openConnection) >= 158)
                command.Parameters.Add("@plan_id", SqlDbType.Int).Value = planID;
            return command.ExecuteReader();
        }

        /// <summary>
        /// At server version 158 or below this falls back to the full list of plan 1; newer servers
        /// run spHolidayListForEmployee with the employee ID.
        /// </summary>
        static public HolidayCollection ListForEmployee(SqlConnection openConnection, int employeeID)
        {
            int version = Company.GetServerVersion(openConnection);
            if (version <= 158) return List(openConnection, 1);
            HolidayCollection retval = new HolidayCollection();
            SqlCommand command = Data.CreateSqlCommand("spHolidayListForEmployee", openConnection);
            command.Parameters.Add("@employee_id", SqlDbType.Int).Value = employeeID;
            using (IDataReader reader = command.ExecuteReader())
            {
                HolidaySelectOrdinals ordinals = new HolidaySelectOrdinals(version, reader);

                while (reader.Read())
                {
                    HolidaySelect holiday = new HolidaySelect();
                    ordinals.FillObjectFromReader(holiday, reader);
                    retval.Add(holiday);
                }
            }
            return retval;
        }
        /// <summary>
        /// Each row is added through HolidayCollection.Add, so the DateTime indexer works on the
        /// result.
        /// </summary>
        static public HolidayCollection List(SqlConnection openConnection, int planID)
        {
            HolidayCollection retval = new HolidayCollection();
            int version = Company.GetServerVersion(openConnection);
            using (IDataReader reader = ListAsDataReader(openConnection, planID))
            {
                HolidaySelectOrdinals ordinals = new HolidaySelectOrdinals(version, reader);

                while (reader.Read())
                {
                    HolidaySelect holiday = new HolidaySelect();
                    ordinals.FillObjectFromReader(holiday, reader);
                    retval.Add(holiday);
                }
            }
            return retval;
        }
        /// <summary>
        /// Runs spHolidayGetLast with today's date, passed through NullableDate.BoundForSQLServer,
        /// and returns its smalldatetime output wrapped as a NullableDate.
        /// </summary>
        static public NullableDate GetLastHoliday(SqlConnection openConnection)
        {
            SqlCommand command = Data.CreateSqlCommand("spHolidayGetLast", openConnection);
            SqlParameterCollection parameters = command.Parameters;
            parameters.Add("@date", SqlDbType.SmallDateTime).Value = NullableDate.BoundForSQLServer(DateTime.Today);
            SqlParameter holiday = parameters.Add("@holiday", SqlDbType.SmallDateTime);
            holiday.Direction = ParameterDirection.Output;

            command.ExecuteNonQuery();
            return new NullableDate(holiday.Value);
        }

        /// <summary>
        /// Returns an open reader for the year's summary, which the caller must close.
        /// </summary>
        static public IDataReader ListSummaryAsReader(SqlConnection openConnection, int planID, int year)
        {
            SqlCommand command = Data.CreateSqlCommand("spHolidaySummary", openConnection);
            SqlParameterCollection parameters = command.Parameters;
            parameters.Add("@year", SqlDbType.Int).Value = year;
            if (Company.GetServerVersion(openConnection) >= 158)
                parameters.Add("@plan_id", SqlDbType.Int).Value = planID;
            return command.ExecuteReader();
        }
        /// <summary>
        /// Reads the summary rows into Holiday2 items through the shared ordinals helper, closes
        /// the reader in finally, and returns the items as an array in reader order.
        /// </summary>
        static public Holiday2[] ListSummary(SqlConnection openConnection, int planID, int year)
        {
            ArrayList retval = new ArrayList();
            int version = Company.GetServerVersion(openConnection);

            IDataReader reader = ListSummaryAsReader(openConnection, planID, year);
            try
            {
                HolidaySelectOrdinals ordinals = new HolidaySelectOrdinals(version, reader);
                while (reader.Read())
                {
                    Holiday2 holiday = new Holiday2();
                    ordinals.FillObjectFromReader(holiday, reader);
                    retval.Add(holiday);
                }
            }
            finally
            {
                reader.Close();
            }

            return (Holiday2[])retval.ToArray(typeof(Holiday2));
        }
    }
}
