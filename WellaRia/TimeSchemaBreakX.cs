/*
 * Adds the stored ItemID to a schema break, so the break can update its own row without the caller
 * passing the ID.
 */
using System.Data.SqlClient;

namespace WellaRia {
    public class TimeSchemaBreakX : TimeSchemaBreak {
        public int ItemID;

        public TimeSchemaBreakX() {
        }

        /// <summary>
        /// Builds the same update command as the base overloads, using ItemID as the row to change.
        /// </summary>
        public void Update(SqlTransaction transaction) {
            MyUpdate(WelleFen.Data.CreateSqlCommand("spTimeSchemaBreakUpdate",transaction),ItemID);
        }

        public void Update(SqlConnection openConnection) {
            MyUpdate(WelleFen.Data.CreateSqlCommand("spTimeSchemaBreakUpdate",openConnection),ItemID);
        }
    }
}
