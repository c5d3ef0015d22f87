/*
 * Caches the column positions of a leave-type summary result set once, then copies each row's
 * values into LeaveTypeSelectSummary or LeaveTypeSelectSummaryX objects. The constructor must run
 * against the reader before any fill, because the fill methods read only the ordinals it stored.
 * Columns that need server version 123 keep -1 below that version and are filled as 0. The twelve
 * decimal "Hrs" columns are looked up together, and Extended records whether all of them resolved.
 * The X fill runs the integer fill first and adds the decimal units only when Extended is true.
 */
namespace WellaRia
{
    using System.Data;
    using WelleFen;

    internal class LeaveTypeSelectSummaryOrdinals : LeaveTypeSelectOrdinals
    {
        /// <summary>
        /// Ordinals without an initializer are always assigned by the constructor, because
        /// GetOrdinal throws rather than returning -1 when a column is missing.
        /// </summary>
        private int m_iAccumulatedOrdinal;
        private int m_iScheduledOrdinal;
        private int m_iRateOrdinal;
        private int m_iPeriodOrdinal;
        private int m_iAnnualizedRateOrdinal;
        private int m_iAvailableOrdinal;
        private int m_iPeriodIDOrdinal;
        private int m_iUsedLastYearOrdinal;
        private int m_iUsedThisYearOrdinal;
        private int m_iUsedRollingOrdinal;
        /// <summary>
        /// -1 marks a column that the server version does not supply; FillObjectFromReader checks
        /// for a negative value and stores 0 instead of reading.
        /// </summary>
        private int m_iUsedYTDOrdinal = -1;
        private int m_iEarnedThisYearOrdinal = -1;
        private int m_iEarnedYTDOrdinal = -1;
        private int m_iAccumulatedLastYearOrdinal = -1;
        /// <summary>
        /// True only when all twelve Hrs ordinals below resolved; after a failure, ordinals set
        /// before the failing column keep their real positions while the rest stay -1.
        /// </summary>
        private bool m_fExtended;
        private int m_iAnnualizedHrsOrdinal = -1;
        private int m_iAccumulatedHrsOrdinal = -1;
        private int m_iAvailableHrsOrdinal = -1;
        private int m_iUsedLastYearHrsOrdinal = -1;
        private int m_iUsedThisYearHrsOrdinal = -1;
        private int m_iUsedRollingYearHrsOrdinal = -1;
        private int m_iScheduledHrsOrdinal = -1;
        private int m_iUsedYTDHrsOrdinal = -1;
        private int m_iEarnedThisYearHrsOrdinal = -1;
        private int m_iEarnedYTDHrsOrdinal = -1;
        private int m_iAccumulatedLastYearHrsOrdinal = -1;
        private int m_iRateHrsOrdinal = -1;

        /// <summary>
        /// When false, the LeaveTypeSelectSummaryX overload of FillObjectFromReader leaves every
        /// ...Units member untouched.
        /// </summary>
        public bool Extended { get { return m_fExtended; } }

        /// <summary>
        /// The base constructor resolves its own columns first. The ten summary columns below are
        /// looked up at every version, so a result set missing any of them throws here.
        /// </summary>
        public LeaveTypeSelectSummaryOrdinals(IDataReader reader, int version)
            : base(reader, version)
        {
            m_iScheduledOrdinal = reader.GetOrdinal("Scheduled");
            m_iAccumulatedOrdinal = reader.GetOrdinal("Accumulated");
            m_iRateOrdinal = reader.GetOrdinal("Rate");
            m_iPeriodOrdinal = reader.GetOrdinal("Period");
            m_iAnnualizedRateOrdinal = reader.GetOrdinal("Annualized Rate");
            m_iAvailableOrdinal = reader.GetOrdinal("Available");
            m_iPeriodIDOrdinal = reader.GetOrdinal("PeriodID");
            m_iUsedLastYearOrdinal = reader.GetOrdinal("Used Last Year");
            m_iUsedThisYearOrdinal = reader.GetOrdinal("Used This Year");
            m_iUsedRollingOrdinal = reader.GetOrdinal("Used Rolling Year");

            // Example: version 122 skips this block, so these four ordinals stay -1 and the
            // summary reports 0 for Used YTD, Earned YTD, Earned This Year and Accumulated Last
            // Year; version 123 or later must supply all four columns.
            if (version >= 123)
            {
                m_iUsedYTDOrdinal = reader.GetOrdinal("Used YTD");
                m_iEarnedYTDOrdinal = reader.GetOrdinal("Earned YTD");
                m_iEarnedThisYearOrdinal = reader.GetOrdinal("Earned This Year");
                m_iAccumulatedLastYearOrdinal = reader.GetOrdinal("Accumulated Last Year");
            }

            //  This doesn't really work right -- it could throw exceptions
            //  for another reason that they don't exist
            try
            {
                // Example: if "Used YTD Hrs" is absent, the seven Hrs ordinals assigned before it
                // keep their positions, the remaining five stay -1, and m_fExtended is never set
                // true.
                m_iAnnualizedHrsOrdinal = reader.GetOrdinal("Annualized Hrs");
                m_iAccumulatedHrsOrdinal = reader.GetOrdinal("Accumulated Hrs");
                m_iAvailableHrsOrdinal = reader.GetOrdinal("Available Hrs");
                m_iUsedLastYearHrsOrdinal = reader.GetOrdinal("Used Last Year Hrs");
                m_iUsedThisYearHrsOrdinal = reader.GetOrdinal("Used This Year Hrs");
                m_iUsedRollingYearHrsOrdinal = reader.GetOrdinal("Used Rolling Year Hrs");
                m_iScheduledHrsOrdinal = reader.GetOrdinal("Scheduled Hrs");
                m_iUsedYTDHrsOrdinal = reader.GetOrdinal("Used YTD Hrs");
                m_iEarnedThisYearHrsOrdinal = reader.GetOrdinal("Earned This Year Hrs");
                m_iEarnedYTDHrsOrdinal = reader.GetOrdinal("Earned YTD Hrs");
                m_iAccumulatedLastYearHrsOrdinal = reader.GetOrdinal("Accumulated Last Year Hrs");
                m_iRateHrsOrdinal = reader.GetOrdinal("Rate Hrs");
                m_fExtended = true;
            }
            catch
            {
                m_fExtended = false;
            }
        }

        /// <summary>
        /// Reads the row the reader is positioned on, so the caller must already have called Read.
        /// The reader's columns must match the reader given to the constructor, because positions
        /// are not looked up again.
        /// </summary>
        public void FillObjectFromReader(LeaveTypeSelectSummary type, IDataReader reader)
        {
            base.FillObjectFromReader(type, reader);
            type.Scheduled = reader.GetInt32(m_iScheduledOrdinal);
            type.AccumulatedAsOfToday = reader.GetInt32(m_iAccumulatedOrdinal);
            type.Rate = reader.GetInt32(m_iRateOrdinal);
            type.Period = reader.GetString(m_iPeriodOrdinal);
            type.AnnualizedRate = reader.GetInt32(m_iAnnualizedRateOrdinal);
            type.Available = reader.GetInt32(m_iAvailableOrdinal);
            type.PeriodID = new NullableInt(reader, m_iPeriodIDOrdinal);
            type.UsedLastCalendarYear = reader.GetInt32(m_iUsedLastYearOrdinal);
            type.UsedThisCalendarYear = reader.GetInt32(m_iUsedThisYearOrdinal);
            type.UsedRolling = reader.GetInt32(m_iUsedRollingOrdinal);

            // These four checks use separate ordinals, but the version test in the constructor
            // sets all four together or leaves all four at -1.
            if (m_iUsedYTDOrdinal < 0)
                type.UsedCalendarYTD = 0;
            else
                type.UsedCalendarYTD = reader.GetInt32(m_iUsedYTDOrdinal);

            if (m_iEarnedYTDOrdinal < 0)
                type.EarnedYTD = 0;
            else
                type.EarnedYTD = reader.GetInt32(m_iEarnedYTDOrdinal);

            if (m_iEarnedThisYearOrdinal < 0)
                type.EarnedThisYear = 0;
            else
                type.EarnedThisYear = reader.GetInt32(m_iEarnedThisYearOrdinal);

            if (m_iAccumulatedLastYearOrdinal < 0)
                type.AccumulatedAsOfLastYear = 0;
            else
                type.AccumulatedAsOfLastYear = reader.GetInt32(m_iAccumulatedLastYearOrdinal);
        }

        /// <summary>
        /// Fills the integer members through the other overload, then adds the decimal unit
        /// members.
        /// </summary>
        public void FillObjectFromReader(LeaveTypeSelectSummaryX type, IDataReader reader)
        {
            // The cast makes overload resolution pick the LeaveTypeSelectSummary overload; passing
            // type uncast would resolve to this same method and recurse.
            this.FillObjectFromReader((LeaveTypeSelectSummary)type, reader);

            // Without the flag, the ...Units members keep whatever values the object already had.
            if (m_fExtended)
            {
                type.AnnualizedUnits = reader.GetDecimal(m_iAnnualizedHrsOrdinal);
                type.AccumulatedAsOfTodayUnits = reader.GetDecimal(m_iAccumulatedHrsOrdinal);
                type.AvailableUnits = reader.GetDecimal(m_iAvailableHrsOrdinal);
                type.UsedLastYearUnits = reader.GetDecimal(m_iUsedLastYearHrsOrdinal);
                type.UsedThisYearUnits = reader.GetDecimal(m_iUsedThisYearHrsOrdinal);
                type.UsedRollingYearUnits = reader.GetDecimal(m_iUsedRollingYearHrsOrdinal);
                type.ScheduledUnits = reader.GetDecimal(m_iScheduledHrsOrdinal);
                type.UsedYTDUnits = reader.GetDecimal(m_iUsedYTDHrsOrdinal);
                type.EarnedThisYearUnits = reader.GetDecimal(m_iEarnedThisYearHrsOrdinal);
                type.EarnedYTDUnits = reader.GetDecimal(m_iEarnedYTDHrsOrdinal);
                type.AccumulatedLastYearUnits = reader.GetDecimal(m_iAccumulatedLastYearHrsOrdinal);
                type.RateUnits = reader.GetDecimal(m_iRateHrsOrdinal);
            }
        }
    }
}
