/*
 * One day's row on an hourly timecard: the date, ten time cells, totals by hour category and a
 * five-slot hours array.
 */
namespace WellaRia
{
	using System;

	public class TimecardHourlyRow
	{
		public DateTime Date = DateTime.MinValue;
		public TimecardHourlyCell[] Cells;
		public decimal OTHrs;
		public decimal HolidayHrs;
		public decimal PaidLeaveHrs;
		public decimal UnpaidLeaveHrs;
		public decimal NonOTHrs;
		public decimal TotalPaidHrs;
		public decimal PendingPaidLeaveHrs;
		public decimal PendingTimeHrs;
		public decimal X2Hrs;
		public decimal[] Hours;

		public TimecardHourlyRow()
		{
			// All ten cells are created up front, so indexes 0 to 9 are never null after
			// construction.
			this.Cells = new TimecardHourlyCell[10];

			this.Cells[0] = new TimecardHourlyCell();
			this.Cells[1] = new TimecardHourlyCell();
			this.Cells[2] = new TimecardHourlyCell();
			this.Cells[3] = new TimecardHourlyCell();
			this.Cells[4] = new TimecardHourlyCell();
			this.Cells[5] = new TimecardHourlyCell();
			this.Cells[6] = new TimecardHourlyCell();
			this.Cells[7] = new TimecardHourlyCell();
			this.Cells[8] = new TimecardHourlyCell();
			this.Cells[9] = new TimecardHourlyCell();

			// Five decimal slots, all zero at construction.
			this.Hours = new decimal[5] {0, 0, 0, 0, 0};
		}
	}
}
