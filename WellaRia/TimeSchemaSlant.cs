/*
 * Stores a time-schema slant row through stored procedures. The row holds start and stop seconds,
 * slant seconds, a clock in/out mask and a schema ID. Each public Insert or Update overload builds
 * a command on either an open connection or a transaction. A private helper then adds the shared
 * field parameters through FillParameters, attaches the slant key and executes the command. Insert
 * returns the new key from an output parameter, and TimeSchemaSlantX keeps that key so it can
 * update itself.
 */
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	// Time Schema Slant
	
	public class TimeSchemaSlant
	{
        public int StartSeconds = 0;
		public int StopSeconds = 0;
		public int SlantSeconds = 0;
		public ClockInOutEnum ClockInOut;
        public int SchemaID = 0;

		public void Update(SqlTransaction transaction, int slantID)
		{
			MyUpdate(Data.CreateSqlCommand("spTimeSchemaSlantUpdate", transaction), slantID);
		}

		public void Update(SqlConnection openConnection, int slantID)
		{
			MyUpdate(Data.CreateSqlCommand("spTimeSchemaSlantUpdate", openConnection), slantID);
		}
        /// <summary>
        /// Shared by both Update overloads here and by TimeSchemaSlantX; the key is passed in
        /// because the base class has no key field of its own.
        /// </summary>
        protected void MyUpdate(SqlCommand command, int slantID)
        {
            SqlParameterCollection parameters = command.Parameters;
            FillParameters(parameters);
            parameters.Add("@slant_id", SqlDbType.Int).Value = slantID;
            command.ExecuteNonQuery();
        }

        public int Insert(SqlTransaction transaction)
        {
            return MyInsert(Data.CreateSqlCommand("spTimeSchemaSlantInsert", transaction));
        }

        public int Insert(SqlConnection openConnection)
        {
            return MyInsert(Data.CreateSqlCommand("spTimeSchemaSlantInsert", openConnection));
        }

        private int MyInsert(SqlCommand command)
        {
            SqlParameterCollection parameters = command.Parameters;
            FillParameters(parameters);

            // The key is declared as an output so the procedure can return the generated ID; it is
            // read only after ExecuteNonQuery, and the cast to int needs the procedure to have set
            // it.
            SqlParameter p = parameters.Add("@slant_id", SqlDbType.Int);
            p.Direction = ParameterDirection.Output;
            command.ExecuteNonQuery();
            return (int)p.Value;
        }
        private void FillParameters(SqlParameterCollection parameters)
        {
            parameters.Add("@in_out_mask", SqlDbType.Int).Value = (int)this.ClockInOut;
            parameters.Add("@slant_to", SqlDbType.Int).Value = this.SlantSeconds;
            parameters.Add("@range_start", SqlDbType.Int).Value = this.StartSeconds;
            parameters.Add("@range_stop", SqlDbType.Int).Value = this.StopSeconds;
            parameters.Add("@schema_id", SqlDbType.Int).Value = this.SchemaID;
        }
	}

	// Time Schema Slant for Variables

	public class TimeSchemaSlantX : TimeSchemaSlant
	{
		public int SlantID = 0;

		public void Update(SqlTransaction transaction)
		{
			MyUpdate(Data.CreateSqlCommand("spTimeSchemaSlantUpdate", transaction), this.SlantID);
		}

        public void Update(SqlConnection openConnection)
        {
            MyUpdate(Data.CreateSqlCommand("spTimeSchemaSlantUpdate", openConnection), this.SlantID);
        }
        
    }
}
