/*
 * A named time schema with a column mask, saved through spTimeSchemaInsert and spTimeSchemaUpdate
 * on a connection or inside a transaction. The schema ID is not held here. Insert returns it, and
 * Update takes it as an argument, which TimeSchemaX supplies from its SchemaID.
 */
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia {
    public class TimeSchema {
        public string Schema;
        public TimecardColumnEnum ColumnMask;

        public void CopyTo(TimeSchema target) {
            target.Schema = Schema;
            target.ColumnMask = ColumnMask;
        }

        public override string ToString() {
            return Schema;
        }

        protected void FillParameters(SqlParameterCollection parameters) {
            parameters.Add("@schema", SqlDbType.NVarChar, 50).Value = Schema;
            parameters.Add("@column_mask", SqlDbType.Int).Value = (int)ColumnMask;
        }

        public int Insert(SqlConnection openConnection) {
            SqlCommand command = Data.CreateSqlCommand("spTimeSchemaInsert", openConnection);
            return MyInsert(command);
        }

        public int Insert(SqlTransaction transaction) {
            SqlCommand command = Data.CreateSqlCommand("spTimeSchemaInsert", transaction);
            return MyInsert(command);
        }

        private int MyInsert(SqlCommand command) {
            SqlParameterCollection parameters = command.Parameters;
            FillParameters(parameters);
            SqlParameter SchemaID = parameters.Add("@schema_id", SqlDbType.Int);
            SchemaID.Direction = ParameterDirection.Output;
            command.ExecuteNonQuery();
            return (int)SchemaID.Value;
        }

        public void Update(SqlConnection openConnection, int schemaID) {
            SqlCommand command = Data.CreateSqlCommand("spTimeSchemaUpdate", openConnection);
            MyUpdate(command, schemaID);
        }

        public void Update(SqlTransaction transaction, int schemaID) {
            SqlCommand command = Data.CreateSqlCommand("spTimeSchemaUpdate", transaction);
            MyUpdate(command, schemaID);
        }

        private void MyUpdate(SqlCommand command, int schemaID) {
            SqlParameterCollection parameters = command.Parameters;
            FillParameters(parameters);
            parameters.Add("@schema_id", SqlDbType.Int).Value = schemaID;
            command.ExecuteNonQuery();
        }
    }
}
