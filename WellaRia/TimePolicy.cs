/*
 * Holds the three nullable time type IDs of the time policy. It loads them with
 * spConstantSelectTimePolicy and saves them with spConstantUpdateTimePolicy, on an open connection
 * or inside a transaction.
 */
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia {
    public class TimePolicy {
        public NullableInt OTTimeTypeID = NullableInt.Null;
        public NullableInt WeekendTimeTypeID = NullableInt.Null;
        public NullableInt HolidayTimeTypeID = NullableInt.Null;

        /// <summary>
        /// The two Update overloads differ only in how the command is created. MyUpdate adds the
        /// three parameters and runs the command.
        /// </summary>
        public void Update(SqlTransaction transaction) {
            SqlCommand command = Data.CreateSqlCommand("spConstantUpdateTimePolicy",transaction);
            MyUpdate(command);
        }

        public void Update(SqlConnection openConnection) {
            SqlCommand command = Data.CreateSqlCommand("spConstantUpdateTimePolicy",openConnection);
            MyUpdate(command);
        }

        private void MyUpdate(SqlCommand command) {
            SqlParameterCollection parameters = command.Parameters;
            // Each NullableInt is sent through its Value property.
            parameters.Add("@ot_time_type_id",SqlDbType.Int). Value = OTTimeTypeID.Value;
            parameters.Add("@weekend_time_type_id",SqlDbType.Int). Value = WeekendTimeTypeID.Value;
            parameters.Add("@holiday_time_type_id",SqlDbType.Int). Value = HolidayTimeTypeID.Value;
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Reads only the first row of the result, and returns null when the procedure returns no
        /// row at all.
        /// </summary>
        public static TimePolicy Select(SqlConnection openConnection) {
            TimePolicy policy;
            using (IDataReader reader = Data.ExecuteCommandReturnReader(openConnection,"spConstantSelectTimePolicy")) {
                if (reader.Read()) {
                    policy = new TimePolicy();
                    // Ordinals are looked up by column name, so the column order of the result
                    // does not matter.
                    int iOTTimeTypeIDOrdinal = reader.GetOrdinal("OTTimeTypeID");
                    int iWeekendTimeTypeIDOrdinal = reader.GetOrdinal("WeekendTimeTypeID");
                    int iHolidayTimeTypeIDOrdinal = reader.GetOrdinal("HolidayTimeTypeID");
                    policy.OTTimeTypeID = NullableInt.Reader(reader,iOTTimeTypeIDOrdinal);
                    policy.WeekendTimeTypeID = NullableInt.Reader(reader,iWeekendTimeTypeIDOrdinal);
                    policy.HolidayTimeTypeID = NullableInt.Reader(reader,iHolidayTimeTypeIDOrdinal);
                } else {
                    policy = null;
                }
            }
            return policy;
        }
    }
}
