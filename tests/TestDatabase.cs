using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using QuaroTo;
using WellaRia;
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

        // A Global as the main window's Init leaves it: connected, with user settings and syncs.
        internal static Global NewGlobal()
        {
            Global global = new Global();
            global.SetConnectionString(ConnectionString, "");
            using (SqlConnection connection = global.OpenConnection())
                global.Reconnect(connection);
            global.UserSettings = new UserSettings();
            global.Syncs = new RequerySyncs(global.UserSettings);
            return global;
        }

        // The first control of type T anywhere inside parent.
        internal static T Find<T>(Control parent) where T : Control
        {
            foreach (Control control in parent.Controls)
            {
                T found = control as T ?? Find<T>(control);
                if (found != null)
                    return found;
            }
            return null;
        }

        internal static string Unique(string name)
        {
            return name + " " + Guid.NewGuid().ToString("N").Substring(0, 8);
        }
    }
}
