using System;
using System.Data.SqlClient;
using Xunit;

// The tests share one database, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace InstantHR.Tests
{
    // The database the tests run against: the SQL Server stand-in that .ci/run starts (IHR_TEST_CONN).
    internal static class TestDatabase
    {
        internal static string ConnectionString
        {
            get
            {
                string connectionString = Environment.GetEnvironmentVariable("IHR_TEST_CONN");
                Assert.False(string.IsNullOrEmpty(connectionString), "IHR_TEST_CONN is not set");
                return connectionString;
            }
        }

        internal static SqlConnection Open()
        {
            SqlConnection connection = new SqlConnection(ConnectionString);
            connection.Open();
            return connection;
        }

        internal static string Unique(string name)
        {
            return name + " " + Guid.NewGuid().ToString("N").Substring(0, 8);
        }
    }
}
