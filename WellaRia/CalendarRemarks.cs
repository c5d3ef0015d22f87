/*
 * Stores and reads calendar remarks through stored procedures. The public Update, Insert and
 * Delete overloads take either an open connection or a transaction, have Data build the command,
 * and pass it to private helpers that add the remark's own parameters through FillParameters and
 * then the remark id. Select and List open a reader, look up the column positions once with
 * CalendarRemarkXOrdinals, copy each row into a new CalendarRemarkX and close the reader in a
 * finally block. List gets its reader from ListAsDataReader, which turns the date range into day
 * counts first.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using WelleFen;

namespace WellaRia
{
	// ******************************************************************************
	// Summary:
	// This class is used to manage CalendarRemarks data.
	// ******************************************************************************
	public class CalendarRemarks
	{
        public static void Update(SqlConnection openConnection, CalendarRemarkX item)
        {
            // Uses the id stored in the object as the explicit remark id, so both update forms run
            // through the same helper.
            Update(openConnection, (CalendarRemark)item, item.RemarkID);
        }

        public static void Update(SqlConnection openConnection, CalendarRemark item, int remarkID) {
            Update(Data.CreateSqlCommand(
                "spCalendarRemarkUpdate", openConnection), item, remarkID );
        }

        public static void Update(SqlTransaction transaction, CalendarRemarkX item)
        {
            Update(transaction, (CalendarRemark)item, item.RemarkID);
        }

        public static void Update(SqlTransaction transaction, CalendarRemark item, int remarkID) {
            Update(Data.CreateSqlCommand(
                "spCalendarRemarkUpdate", transaction), item, remarkID );
        }

        private static void Update(SqlCommand command, CalendarRemark item, int remarkID) {
            SqlParameterCollection parameters = command.Parameters;
            item.FillParameters(parameters);
            parameters.Add("@remark_id", remarkID).Value = remarkID;
            command.ExecuteNonQuery();
        }

        public static int Insert(SqlConnection openConnection, CalendarRemark item) {
            return Insert(Data.CreateSqlCommand(
                "spCalendarRemarkInsert", openConnection),  item );
        }

        public static int Insert(SqlTransaction transaction, CalendarRemark item) {
            return Insert(Data.CreateSqlCommand(
                "spCalendarRemarkInsert", transaction), item );
        }

        private static int Insert(SqlCommand command, CalendarRemark item) {
            SqlParameterCollection parameters = command.Parameters;
            item.FillParameters(parameters);
            SqlParameter remarkIDParam
                = parameters.Add("@remark_id", SqlDbType.Int);
            remarkIDParam.Direction = ParameterDirection.Output;
            command.ExecuteNonQuery();
            return (int)remarkIDParam.Value;
        }

        public static void Delete(SqlConnection openConnection, int remarkID) {
            Data.ExecuteCommand(openConnection,
                "spCalendarRemarkDelete", "@remark_id", remarkID );
        }

        public static void Delete(SqlTransaction transaction, int remarkID) {
            Data.ExecuteCommand(transaction,
                "spCalendarRemarkDelete", "@remark_id", remarkID );
        }

        /// <summary>
        /// Select calendar remark by id
        /// </summary>
        /// <param name="openConnection">open database connection</param>
        /// <param name="remarkID">remark id</param>
        /// <returns>calendar remark item</returns>
        public static CalendarRemarkX Select( SqlConnection openConnection, int remarkID ) {
            IDataReader reader = Data.ExecuteCommandReturnReader(openConnection,
                "spCalendarRemarkSelect", "@remark_id", remarkID );
            try {
                // Column positions come from the result schema, so they can be looked up before
                // Read, even when no row comes back.
                CalendarRemarkXOrdinals ordinals
                    = new CalendarRemarkXOrdinals( reader );
                CalendarRemarkX item;
                // Only the first row is read; if there is none, the method returns null instead of
                // throwing.
                if ( reader.Read() ) {
                    item = new CalendarRemarkX();
                    ordinals.FillObjectFromReader( item, reader );
                } else {
                    item = null;
                }
                return item;
            } finally {
                // Runs after the return value is set, so the reader is closed on the normal path
                // and when an error occurs.
                reader.Close();
            }
        }

        //*********************************************************************
        //
        // ListAsDataReader Function
        //
        // This function will return an IDataReader containing the results
        // of a calendar remark list for a date range
        //
        //*********************************************************************
        public static IDataReader ListAsDataReader(
            SqlConnection openConnection,
            DateTime start, DateTime stop) {

            SqlCommand command = Data.CreateSqlCommand(
                "spCalendarRemarkList", openConnection );
            SqlParameterCollection parameters = command.Parameters;

            // Both bounds go to the procedure as integer day counts from NullableDate, not as SQL
            // dates, so the procedure must compare them in the same units.
            parameters.Add("@start", SqlDbType.Int).Value
                = NullableDate.ConvertDateTimeToDaysPast1900(start);

            parameters.Add("@stop", SqlDbType.Int).Value
                = NullableDate.ConvertDateTimeToDaysPast1900(stop);
                
            // The caller must close this reader; List does it in its finally block.
            return command.ExecuteReader();
        }

        //*********************************************************************
        //
        // List Function
        //
        // This function will return an array containing the results of a 
        // calendar remark
        //
        //*********************************************************************
        public static CalendarRemarkX[] List( SqlConnection openConnection,
            DateTime start, DateTime stop )
        {
            ArrayList list = new ArrayList();
            IDataReader reader = ListAsDataReader( openConnection, start, stop );
            try {
                CalendarRemarkXOrdinals ordinals
                    = new CalendarRemarkXOrdinals( reader );
                // Each row becomes a new object, so with no rows in the range the result is an
                // empty array, not null.
                while(reader.Read()) {
                    CalendarRemarkX item = new CalendarRemarkX();
                    ordinals.FillObjectFromReader( item, reader );
                    list.Add(item);
                }
            } finally {
                reader.Close();
            }
            return (CalendarRemarkX[])list.ToArray(typeof(CalendarRemarkX));
        }

        /// <summary>
        /// Stores each column's index once so rows are read by position and not by name; GetOrdinal
        /// throws if the procedure's result has no column with that name.
        /// </summary>
        class CalendarRemarkOrdinals {
            int m_iDateOrdinal;
            int m_iRemarkOrdinal;

            public CalendarRemarkOrdinals( IDataReader reader ) {
                m_iDateOrdinal = reader.GetOrdinal("Date");
                m_iRemarkOrdinal = reader.GetOrdinal("Remark");
            }

            public void FillObjectFromReader( CalendarRemark item, IDataReader reader ) {
                // GetDateTime and GetString throw on NULL, so Date and Remark must be non-null in
                // every row returned.
                item.Date = reader.GetDateTime(m_iDateOrdinal);
                item.Remark = reader.GetString( m_iRemarkOrdinal );
            }
        }

        class CalendarRemarkXOrdinals : CalendarRemarkOrdinals {
            int m_iRemarkIDOrdinal ;

            public CalendarRemarkXOrdinals( IDataReader reader )
                : base( reader ) {
                m_iRemarkIDOrdinal = reader.GetOrdinal( "RemarkID" );
            }

            /// <summary>
            /// Takes the derived type, so calls with a CalendarRemarkX come here; it fills Date and
            /// Remark through the base method, then adds RemarkID.
            /// </summary>
            public void FillObjectFromReader( CalendarRemarkX item, IDataReader reader ) {
                base.FillObjectFromReader( item, reader );
                item.RemarkID = reader.GetInt32( m_iRemarkIDOrdinal );
            }
        }

	}
}
