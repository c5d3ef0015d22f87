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
    }
}
