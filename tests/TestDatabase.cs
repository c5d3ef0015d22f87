using System;
using System.Data.SqlClient;
using System.Reflection;
using System.Windows.Forms;
using QuaroTo;
using WellaRia;
using Xunit;

// The tests share one database, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: InstantHR.Tests.TakeQuitMessage]

namespace InstantHR.Tests
{
    // Closing a main window calls Application.Exit (frmMain.AfterClose). Mono keeps the quit messages queued
    // until a message loop takes them, and the next test's first dialog would end on one at once; before each
    // test short loops of their own take them, until one lasts until its timer closes it.
    [AttributeUsage(AttributeTargets.Assembly)]
    internal sealed class TakeQuitMessageAttribute : Xunit.Sdk.BeforeAfterTestAttribute
    {
        public override void Before(MethodInfo methodUnderTest)
        {
            bool timedOut = false;
            for (int loops = 0; !timedOut && loops < 10; loops++)
                using (Form loop = new Form { ShowInTaskbar = false })
                using (Timer timer = new Timer { Interval = 50 })
                {
                    timer.Tick += delegate
                    {
                        timedOut = true;
                        loop.Close();
                    };
                    timer.Start();
                    loop.ShowDialog();
                }
        }
    }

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

        // Lets the forms run for a while, as the message loop would.
        internal static void Pump(double seconds)
        {
            for (DateTime until = DateTime.Now.AddSeconds(seconds); DateTime.Now < until; System.Threading.Thread.Sleep(20))
                Application.DoEvents();
        }

        internal static string Unique(string name)
        {
            return name + " " + Guid.NewGuid().ToString("N").Substring(0, 8);
        }
    }
}
