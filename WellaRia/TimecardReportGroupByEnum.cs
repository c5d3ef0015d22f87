/*
 * Timecard report grouping periods, short-backed, numbered 0 through 3 in order.
 */
namespace WellaRia
{
	public enum TimecardReportGroupByEnum : short { Day, Week, Payroll, Month };
}
