/*
 * Runs SqlClient calls against the database that TestDatabase.Open connects to and checks what the
 * program relies on. That means a procedure returning both a row set and an output parameter, a
 * rollback undoing an insert, and the error numbers raised for a missing procedure and a refused
 * login. Each test opens its own connection and leaves no rows or procedures behind.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Xunit;

namespace InstantHR.Tests
{
    // The SQL Server stand-in (stubs/SqlServer) as System.Data.SqlClient meets it: a procedure's rows and
    // output together, a transaction rolled back, and the error numbers the program's code checks.
    public class DatabaseStandIn
    {
        [Fact]
        public void AProcedureGivesItsRowsAndThenItsOutputParameter()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                new SqlCommand("CREATE OR REPLACE PROCEDURE spTestSubfolderCount(IN p_name VARCHAR(50), OUT p_count INT) BEGIN "
                    + "SELECT p_name AS Subfolder, CAST(7 AS INT) AS SubfolderID; SELECT COUNT(*) INTO p_count FROM Subfolder WHERE Subfolder = p_name; END",
                    connection).ExecuteNonQuery();
                SqlCommand command = new SqlCommand("dbo.spTestSubfolderCount", connection) { CommandType = CommandType.StoredProcedure };
                command.Parameters.Add("@name", SqlDbType.VarChar, 50).Value = "Résumés";
                SqlParameter count = command.Parameters.Add("@count", SqlDbType.Int);
                count.Direction = ParameterDirection.Output;
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    Assert.True(reader.Read());
                    Assert.Equal("Résumés", reader.GetString(reader.GetOrdinal("Subfolder")));
                    Assert.Equal(7, reader.GetInt32(reader.GetOrdinal("SubfolderID")));
                    Assert.False(reader.Read());
                }
                // The output value is read only after the reader is disposed, because SqlClient
                // fills output parameters once the results are closed. No Subfolder row has that
                // name, so the count is 0.
                Assert.Equal(0, (int)count.Value);
                new SqlCommand("DROP PROCEDURE spTestSubfolderCount", connection).ExecuteNonQuery();
            }
        }

        [Fact]
        public void ARolledBackTransactionLeavesNothingBehind()
        {
            // Eight hex characters from a new Guid keep this name apart from the names used by
            // other runs.
            string name = "Rolled back " + Guid.NewGuid().ToString("N").Substring(0, 8);
            using (SqlConnection connection = TestDatabase.Open())
            {
                SqlTransaction transaction = connection.BeginTransaction();
                SqlCommand insert = new SqlCommand("INSERT INTO [Subfolder] ([Subfolder]) VALUES (@name)", connection, transaction);
                insert.Parameters.Add("@name", SqlDbType.VarChar, 50).Value = name;
                Assert.Equal(1, insert.ExecuteNonQuery());
                transaction.Rollback();
                // This command runs after the rollback and outside the transaction, so it sees
                // only committed rows. Convert.ToInt64 accepts whichever integer type COUNT(*)
                // comes back as.
                SqlCommand count = new SqlCommand("SELECT COUNT(*) FROM dbo.Subfolder WHERE Subfolder = @name", connection);
                count.Parameters.Add("@name", SqlDbType.VarChar, 50).Value = name;
                Assert.Equal(0L, Convert.ToInt64(count.ExecuteScalar()));
            }
        }

        [Fact]
        public void AnUnknownProcedureAndAWrongPasswordFailWithSqlServersNumbers()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                SqlCommand command = new SqlCommand("spNoSuchProcedure", connection) { CommandType = CommandType.StoredProcedure };
                // 2812 is the number SQL Server gives for an unknown procedure, and 18456 is the
                // number for a failed login.
                Assert.Equal(2812, Assert.Throws<SqlException>(() => command.ExecuteNonQuery()).Number);
            }
            // The failing login copies the IHR_TEST_CONN connection string and appends a character
            // to its password. Pooling is off so that Open makes a fresh login rather than drawing
            // a connection from a pool.
            SqlConnectionStringBuilder wrong = new SqlConnectionStringBuilder(Environment.GetEnvironmentVariable("IHR_TEST_CONN"));
            wrong.Password += "x";
            wrong.Pooling = false;
            using (SqlConnection connection = new SqlConnection(wrong.ConnectionString))
                Assert.Equal(18456, Assert.Throws<SqlException>(() => connection.Open()).Number);
        }
    }
}
