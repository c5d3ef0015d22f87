/*
 * One break entry of a time schema: five integers linked to a schema by SchemaID. It is saved
 * through spTimeSchemaBreakInsert and spTimeSchemaBreakUpdate on a connection or inside a
 * transaction. Insert returns the new item ID, and Update needs that ID passed in.
 */
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia {
    public class TimeSchemaBreak {
        public int Start;
        public int Seconds;
        public int BreakStart;
        public int BreakSeconds;
        public int SchemaID;

        public TimeSchemaBreak() {
        }

        public void Update(SqlTransaction transaction, int itemID) {
            SqlCommand command = Data.CreateSqlCommand("spTimeSchemaBreakUpdate", transaction);
            MyUpdate(command, itemID);
        }

        public void Update(SqlConnection openConnection, int itemID) {
            SqlCommand command = Data.CreateSqlCommand("spTimeSchemaBreakUpdate", openConnection);
            MyUpdate(command, itemID);
        }

        protected void MyUpdate(SqlCommand command, int itemID) {
            SqlParameterCollection parameters = command.Parameters;
            FillParameters(parameters);
            parameters.Add("@item_id", SqlDbType.Int).Value = itemID;
            command.ExecuteNonQuery();
        }

        public int Insert(SqlTransaction transaction) {
            SqlCommand command = Data.CreateSqlCommand("spTimeSchemaBreakInsert", transaction);
            return MyInsert(command);
        }

        public int Insert(SqlConnection openConnection) {
            SqlCommand command = Data.CreateSqlCommand("spTimeSchemaBreakInsert", openConnection);
            return MyInsert(command);
        }

        private int MyInsert(SqlCommand command) {
            SqlParameterCollection parameters = command.Parameters;
            FillParameters(parameters);
            SqlParameter itemID = parameters.Add("@item_id", SqlDbType.Int);
            itemID.Direction = ParameterDirection.Output;
            command.ExecuteNonQuery();
            return (int)itemID.Value;
        }

        /// <summary>
        /// Insert and update send the same five values.
        /// </summary>
        private void FillParameters(SqlParameterCollection parameters) {
            parameters.Add("@start", SqlDbType.Int).Value = Start;
            parameters.Add("@seconds", SqlDbType.Int).Value = Seconds;
            parameters.Add("@break_start", SqlDbType.Int).Value = BreakStart;
            parameters.Add("@break_seconds", SqlDbType.Int).Value = BreakSeconds;
            parameters.Add("@schema_id", SqlDbType.Int).Value = SchemaID;
        }
    }
}
