/*
 * Static data access for time schemas: list all, select one or the default, read and set the
 * default, validate an ID, test a delete, and delete. Each reader from
 * Data.ExecuteCommandReturnReader is handed to MyList or MySelect, which map its rows through the
 * ordinals helper and close the reader in finally.
 */
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia {
    public class TimeSchemas {
        /// <summary>
        /// Resolves the three column names once per reader, so each row is read by position.
        /// </summary>
        private class TimeSchemaXOrdinals {
            private int m_iColumnMaskOrdinal;
            private int m_iSchemaOrdinal;
            private int m_iSchemaIDOrdinal;
            public TimeSchemaXOrdinals(IDataReader reader) {
                m_iColumnMaskOrdinal = reader.GetOrdinal("Column Mask");
                m_iSchemaOrdinal = reader.GetOrdinal("Schema");
                m_iSchemaIDOrdinal = reader.GetOrdinal("TimeSchemaID");
            }
            public void FillObjectFromReader(TimeSchemaX item, IDataReader reader) {
                // The int is cast straight to TimecardColumnEnum, so combined or undefined values
                // are kept as they are.
                item.ColumnMask = (TimecardColumnEnum)reader.GetInt32(m_iColumnMaskOrdinal);
                item.Schema = reader.GetString(m_iSchemaOrdinal);
                item.SchemaID = reader.GetInt32(m_iSchemaIDOrdinal);
            }
        }
        public static TimeSchemaX[] List(SqlConnection openConnection) {
            return MyList(Data.ExecuteCommandReturnReader(openConnection,"spTimeSchemaList"));
        }

        /// <summary>
        /// Takes over the reader and closes it even when mapping a row throws. It returns an empty
        /// array, not null, when there are no rows.
        /// </summary>
        private static TimeSchemaX[] MyList(IDataReader reader) {
            ArrayList list = new ArrayList();
            try {
                TimeSchemaXOrdinals ordinals = new TimeSchemaXOrdinals(reader);
                while (reader.Read()) {
                    TimeSchemaX item = new TimeSchemaX();
                    ordinals.FillObjectFromReader(item,reader);
                    list.Add(item);
                }
            } finally {
                reader.Close();
            }
            return (TimeSchemaX[])list.ToArray(typeof(TimeSchemaX));
        }

        /// <summary>
        /// Select and SelectDefault share MySelect, so both return null when the procedure yields
        /// no row.
        /// </summary>
        public static TimeSchemaX Select(SqlConnection openConnection, int schemaID) {
            return MySelect(
                Data.ExecuteCommandReturnReader(openConnection,"spTimeSchemaSelect","@schema_id",schemaID));
        }

        public static TimeSchemaX SelectDefault(SqlConnection openConnection) {
            return MySelect(
                Data.ExecuteCommandReturnReader(openConnection,"spTimeSchemaSelectDefault"));
        }

        public static int GetDefault(SqlConnection openConnection) {
            return Data.ExecuteCommandReturnInt(openConnection,"spTimeSchemaGetDefault","@schema_id");
        }

        public static void SetDefault(SqlConnection openConnection, int schemaID) {
            Data.ExecuteCommand(openConnection,"spTimeSchemaSetDefault","@schema_id",schemaID);
        }

        public static void SetDefault(SqlTransaction transaction, int schemaID) {
            Data.ExecuteCommand(transaction,"spTimeSchemaSetDefault","@schema_id",schemaID);
        }

        public static int ValidateSchemaID(SqlConnection openConnection, int schemaID) {
            SqlCommand command = Data.CreateSqlCommand("spTimeSchemaValidateSchemaID",openConnection);
            SqlParameter output = command.Parameters.Add("@schema_id",SqlDbType.Int);
            output.Direction = ParameterDirection.InputOutput;
            output.Value = schemaID;
            command.ExecuteNonQuery();
            return (int)output.Value;
        }

        /// <summary>
        /// Maps only the first row and returns null when there is none. The reader is closed in
        /// every case.
        /// </summary>
        private static TimeSchemaX MySelect(IDataReader reader) {
            TimeSchemaX schema;
            try {
                if (reader.Read()) {
                    schema = new TimeSchemaX();
                    TimeSchemaXOrdinals ordinals = new TimeSchemaXOrdinals(reader);
                    ordinals.FillObjectFromReader(schema,reader);
                } else {
                    schema = null;
                }
            } finally {
                reader.Close();
            }
            return schema;
        }
        
        /// <summary>
        /// Conducts a delete test on a Schema
        /// </summary>
        /// <param name="openConnection"></param>
        /// <param name="schemaID"></param>
        /// <returns>Returns null if passes test, message if not</returns>
        public static string DeleteTest(SqlConnection openConnection, int schemaID) {
            // Delegates to the shared delete test, identifying the object type as
            // DeleteObjectEnum.TimeSchema.
            return TALLETRAUtilities.DeleteTest(openConnection,DeleteObjectEnum.TimeSchema,schemaID);		
        }

        public static void Delete(SqlConnection openConnection, int locationID, NullableInt assignOrphansToSchemaID) {
            MyDelete(Data.CreateSqlCommand("spTimeSchemaDelete",openConnection),Company.GetServerVersion(openConnection),
                locationID,assignOrphansToSchemaID);
        }

        public static void Delete(SqlTransaction transaction, int locationID, NullableInt assignOrphansToSchemaID) {
            MyDelete(Data.CreateSqlCommand("spTimeSchemaDelete",transaction),Company.GetServerVersion(transaction),
                locationID,assignOrphansToSchemaID);
        }

        private static void MyDelete(SqlCommand command, int version, int locationID, NullableInt assignOrphansToSchemaID) {
            SqlParameterCollection parameters = command.Parameters;
            parameters.Add("@schema_id",SqlDbType.Int). Value = locationID;
            // The orphan reassignment target is sent only when the version is above 145. At 145 or
            // below, assignOrphansToSchemaID is ignored.
            if (version>145) parameters.Add("@assign_orphans_to_schema_id",SqlDbType.Int). Value = assignOrphansToSchemaID.Value;
            command.ExecuteNonQuery();
        }
    }
}
