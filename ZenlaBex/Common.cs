#region Namespaces

using System;
using System.Data.SqlClient;

#endregion

namespace ZenlaBex
{
    /// <summary>
    /// The name of the first parameter states that a not yet opened connection is passed, together
    /// with the period start and stop.
    /// </summary>
    internal delegate void PeriodDelegate(SqlConnection closedConnection, DateTime start, DateTime stop);

    /// <summary>
    /// A selection of frequently used reports.
    /// </summary>
    public enum CommonReportEnum
    {
        Birthday,
        NextPerformanceReviews,
        SeniorityAnniversaries,
        CertificationExpiration,
        CertifiedEmployee,
        ExpiredCertification,
        CertificationHeldByEachEmployee,
        LeaveCalendar,
        ListOfScheduledLeave,
        Holidays
    }

    /// <summary>
    /// Kinds of employee identifier used by summary reports.
    /// </summary>
    public enum TCSummaryIDEnum
    {
        ID,
        Number,
        SSN
    }
}
