/*
 * Static data access for schema breaks: delete by item ID, select one, and list all breaks of a
 * schema. Reader rows become TimeSchemaBreakX objects through a helper that looks up the column
 * positions once per result set.
 */
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia {
    public class TimeSchemaBreaks {
        /// <summary>
        /// Resolves the six column names once per reader, so each row is read by position. The
        /// names, including the spaces in "Break Start" and "Break Seconds", must match the result
        /// columns.
        /// </summary>
        private class TimeSchemaBreakXOrdinals {
            private int m_iStartOrdinal;
            private int m_iSecondsOrdinal;
            private int m_iBreakStartOrdinal;
            private int m_iBreakSecondsOrdinal;
            private int m_iItemIDOrdinal;
            private int m_iSchemaIDOrdinal;

            public TimeSchemaBreakXOrdinals(IDataReader reader) {
                m_iStartOrdinal = reader.GetOrdinal("Start");
                m_iSecondsOrdinal = reader.GetOrdinal("Seconds");
                m_iBreakStartOrdinal = reader.GetOrdinal("Break Start");
                m_iBreakSecondsOrdinal = reader.GetOrdinal("Break Seconds");
                m_iSchemaIDOrdinal = reader.GetOrdinal("TimeSchemaID");
                m_iItemIDOrdinal = reader.GetOrdinal("ItemID");
            }

            /// <summary>
            /// Reads all six columns as integers, so each one must hold a non-null int.
            /// </summary>
            public void FillObjectFromReader(TimeSchemaBreakX tsBreak, IDataReader reader) {
                tsBreak.ItemID = reader.GetInt32(m_iItemIDOrdinal);
                tsBreak.SchemaID = reader.GetInt32(m_iSchemaIDOrdinal);
                tsBreak.BreakSeconds = reader.GetInt32(m_iBreakSecondsOrdinal);
                tsBreak.BreakStart = reader.GetInt32(m_iBreakStartOrdinal);
                tsBreak.Start = reader.GetInt32(m_iStartOrdinal);
                tsBreak.Seconds = reader.GetInt32(m_iSecondsOrdinal);
            }
        }

        public static void Delete(SqlConnection openConnection, int itemID) {
            Data.ExecuteCommand(openConnection, "spTimeSchemaBreakDelete", "@item_id", itemID);
        }

        public static void Delete(SqlTransaction transaction, int itemID) {
            Data.ExecuteCommand(transaction, "spTimeSchemaBreakDelete", "@item_id", itemID);
        }

        /// <summary>
        /// Returns null when no break has the given item ID.
        /// </summary>
        public static TimeSchemaBreakX Select(SqlConnection openConnection, int itemID) {
            TimeSchemaBreakX tsb;
            using (IDataReader reader = Data.ExecuteCommandReturnReader(openConnection,"spTimeSchemaBreakSelect","@item_id",itemID)) {
                if (reader.Read()) {
                    TimeSchemaBreakXOrdinals ordinals = new TimeSchemaBreakXOrdinals(reader);
                    tsb = new TimeSchemaBreakX();
                    ordinals.FillObjectFromReader(tsb, reader);
                } else {
                    tsb = null;
                }
            }
            return tsb;
        }

        /// <summary>
        /// Returns an empty array without querying when Company.GetServerVersion reports less than
        /// 119. Otherwise it returns every break of the schema in the order the procedure yields
        /// them. The result is never null.
        /// </summary>
        public static TimeSchemaBreakX[] List(SqlConnection openConnection, int schemaID) {
            ArrayList list = new ArrayList();
            if (Company.GetServerVersion(openConnection)>=119) {
                using (IDataReader reader = Data.ExecuteCommandReturnReader(openConnection,"spTimeSchemaBreakList","@schema_id",schemaID)) {
                    TimeSchemaBreakXOrdinals ordinals = new TimeSchemaBreakXOrdinals(reader);
                    while (reader.Read()) {
                        TimeSchemaBreakX tsb = new TimeSchemaBreakX();
                        ordinals.FillObjectFromReader(tsb, reader);
                        list.Add(tsb);
                    }
                }
            }
            return (TimeSchemaBreakX[])list.ToArray(typeof(TimeSchemaBreakX));
        }
    }
}
