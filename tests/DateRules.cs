using System;
using WelleFen;
using Xunit;

namespace InstantHR.Tests
{
    // The day-number conversion every date parameter goes through on its way to a stored procedure.
    public class DateRules
    {
        [Fact]
        public void DayNumbersCountFrom1900AndKeepTheirMarkers()
        {
            Assert.Equal(10, NullableDate.ConvertDateTimeToDaysPast1900(new DateTime(1900, 1, 11, 15, 0, 0)));
            Assert.Equal(new DateTime(1900, 1, 11), NullableDate.ConvertDayPast1900ToDateTime(10));
            Assert.Equal(int.MaxValue, NullableDate.ConvertDateTimeToDaysPast1900(DateTime.MaxValue));
            Assert.Equal(DBNull.Value, NullableDate.ConvertDateTimeToDaysPast1900(DateTime.Today, true));
            Assert.Equal(DateTime.MaxValue, NullableDate.ConvertDayPast1900ToDateTime(int.MaxValue));
        }

        // The series a recurring task or leave adds: every weekday from a Saturday, and every 29 February.
        [Fact]
        public void RecurringSeriesKeepToWeekdaysAndToTheLastDayOfFebruary()
        {
            Assert.Equal(new[] { new DateTime(2025, 3, 3), new DateTime(2025, 3, 4) },
                new PrisaTia.RecurringTaskDaily(true, false, 1, new DateTime(2025, 3, 1), new DateTime(2025, 3, 4)).GetSeries());
            Assert.Equal(new[] { new DateTime(2025, 2, 28), new DateTime(2026, 2, 28), new DateTime(2027, 2, 28), new DateTime(2028, 2, 29) },
                new PrisaTia.RecurringTaskAnnually(true, false, 29, 2, 1, 1, 1, new DateTime(2025, 1, 1), new DateTime(2028, 12, 31)).GetSeries());
        }
    }
}
