using System;
using System.Data;
using WelleFen;

namespace WellaRia
{
    public partial class Holidays
    {
        private partial class HolidaySelectOrdinals
        {
            /// <summary>
            /// A summary row is one holiday of the year asked for, so its Year column is set and
            /// gives the date together with Month and Day.
            /// </summary>
            public void FillObjectFromReader(Holiday2 holiday, IDataReader reader)
            {
                holiday.Holiday = reader.GetString(m_iHolidayTextOrdinal);
                holiday.Date = new DateTime(reader.GetInt32(m_iYearOrdinal), reader.GetByte(m_iMonthOrdinal), reader.GetByte(m_iDayOrdinal));
            }
        }
    }
}
