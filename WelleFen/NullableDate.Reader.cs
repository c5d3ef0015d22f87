using System;
using System.Data;

namespace WelleFen {
    public partial class NullableDate {
        /// <summary>
        /// Reads a column that holds a day number past 1900 (the form dates are stored in), null
        /// when the column is NULL. Like NullableInt and NullableID's reader constructors.
        /// </summary>
        public NullableDate(IDataReader reader, int ordinal) {
            DateTime d;
            DateUtilities.ConvertDaysPast1900ToDateTime(reader, ordinal, out d, out IsNull);
            D = IsNull ? DateTime.MinValue : d;
        }

        /// <summary>
        /// FormatDateRange in the short date form.
        /// </summary>
        public static string FormatDateRange(System.DateTime start, System.DateTime stop) {
            return FormatDateRange(start, stop, DateFormat.Short);
        }
    }
}
