/*
 * Maps the columns of a last-compensation result set onto EmployeeLastCompensationRO, with a
 * version number choosing which columns are read. The constructor looks up each column's ordinal
 * once. FillObjectFromReader then copies the found columns of the current row into an item.
 */
namespace WellaRia
{
    using System.Data;

    public class EmployeeLastCompensationROOrdinals
    {
        /// <summary>
        /// -1 marks a column that the given version does not supply; FillObjectFromReader skips
        /// these, so the item keeps its default value.
        /// </summary>
        int m_iHourlyCompensationOrdinal = -1;
        int m_iAnnualizedCompensationOrdinal = -1;
        int m_iPayStepOrdinal = -1;
        int m_iPayGradeOrdinal = -1;
        int m_iJobTitleOrdinal = -1;
        int m_iEmploymentStatusOrdinal = -1;
        int m_iPositionStatusOrdinal = -1;

        /// <summary>
        /// Columns are added in three steps: version 61 adds five, 62 adds Hourly Pay and 84 adds
        /// Position Status. For example, version 70 reads hourly pay but leaves the Position Status
        /// ordinal at -1, so PositionStatus stays empty. Below 61 nothing is looked up.
        /// </summary>
        public EmployeeLastCompensationROOrdinals(IDataReader reader, int version)
        {
            if ( version >= 61 )
            {
                m_iAnnualizedCompensationOrdinal = reader.GetOrdinal("Annualized Pay");
                m_iPayStepOrdinal = reader.GetOrdinal("Pay Step");
                m_iPayGradeOrdinal = reader.GetOrdinal("Pay Grade");
                m_iJobTitleOrdinal = reader.GetOrdinal("Job Title");
                m_iEmploymentStatusOrdinal = reader.GetOrdinal("Employment Status");
            }

            if ( version >= 62 )
                m_iHourlyCompensationOrdinal = reader.GetOrdinal("Hourly Pay");

            if ( version >= 84 )
                m_iPositionStatusOrdinal = reader.GetOrdinal("Position Status");
        }

        /// <summary>
        /// Call this after reader.Read() has moved to a row; the reader's GetDecimal and GetString
        /// are used with no null check.
        /// </summary>
        public void FillObjectFromReader(EmployeeLastCompensationRO item, IDataReader reader)
        {
            if ( m_iAnnualizedCompensationOrdinal >= 0 )
                item.AnnualizedCompensation = reader.GetDecimal(m_iAnnualizedCompensationOrdinal);
            if ( m_iPayStepOrdinal >= 0 )
                item.PayStep = reader.GetString(m_iPayStepOrdinal);
            if ( m_iPayGradeOrdinal >= 0 )
                item.PayGrade = reader.GetString(m_iPayGradeOrdinal);
            if ( m_iJobTitleOrdinal >= 0 )
                item.JobTitle = reader.GetString(m_iJobTitleOrdinal);
            if ( m_iEmploymentStatusOrdinal >= 0 )
                item.EmploymentStatus = reader.GetString(m_iEmploymentStatusOrdinal);
            if ( m_iHourlyCompensationOrdinal >= 0 )
                item.HourlyCompensation = reader.GetDecimal(m_iHourlyCompensationOrdinal);
            if ( m_iPositionStatusOrdinal >= 0 )
                item.PositionStatus = reader.GetString(m_iPositionStatusOrdinal);
        }
    }
}
