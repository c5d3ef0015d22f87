/*
 * Runs the program's start, exit, update and help paths the way a user would, and runs the LDAP
 * sync engine against a directory server. Some tests drive frmMain directly, through OpenMain and
 * menu paths found by Item. Others run Program.Main through RunProgram, with a timer that answers
 * the logon and clicks menus, or start the built executables under mono and wait for them to end.
 * The tests share state outside the code: the saved user settings, a registry value the bootstrap
 * reads, directory entries and database rows. Every test that adds rows deletes them in a finally
 * block.
 */
using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.DirectoryServices;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using WellaRia;
using Xunit;

namespace InstantHR.Tests
{
    // Start, exit, updates and help, as a user runs them: the main window's menus, Program.Main, and the
    // bootstrap and update applier from the build folder; and the LDAP sync service's engine against the
    // directory server tests/App.config names (tests/ldap/start).
    public class StartExitJobs
    {
        // bin/Debug at the root, where the three programs are built.
        static readonly string BuildFolder = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../bin/Debug"));

        /// <summary>
        /// Walks a '&gt;'-separated path such as "Company &gt; Exit" one level at a time, comparing
        /// each trimmed part with each item's text after removing &amp; markers. Single throws if a
        /// level has no match or more than one. Each step replaces menu with the matched MenuItem,
        /// which is why the final cast holds.
        /// </summary>
        internal static MenuItem Item(Menu menu, string path)
        {
            foreach (string text in path.Split('>').Select(t => t.Trim()))
                menu = menu.MenuItems.Cast<MenuItem>().Single(i => i.Text.Replace("&", "") == text);
            return (MenuItem)menu;
        }

        // The logon points at the test database, as the program's own settings point it at this machine.
        internal static UserSettings2 LogonSettings()
        {
            // The settings are saved back, so any later UserSettings2.Load, in this process or in
            // a program started afterwards, reads the test server.
            UserSettings2 settings = UserSettings2.Load();
            // Only DataSource is taken from the test connection string; the database and user are
            // set to fixed values below.
            settings.LogonServer = new SqlConnectionStringBuilder(TestDatabase.ConnectionString).DataSource;
            settings.Database = "IHR";
            settings.LogonUser = "sa";
            settings.LogonSQL = true;
            settings.TrySALogonOnStartUp = false;
            settings.Save();
            return settings;
        }

        // Program.Main, driven by a timer's ticks. A quit message can go unseen by the loop Main runs again; a
        // tick that throws OperationCanceledException (Mono raises ticks outside the window procedure) ends it.
        internal static void RunProgram(Action<Timer> tick)
        {
            // A 250 ms interval gives the program's loop time to show each form between ticks. The
            // handler receives the timer so that it can stop it once it is done.
            using (Timer timer = new Timer { Interval = 250 })
            {
                timer.Tick += delegate { tick(timer); };
                timer.Start();
                try
                {
                    // Main is private and static, so it is found and invoked through reflection.
                    // Any exception Main throws arrives wrapped in TargetInvocationException,
                    // which is why the catch tests the inner exception.
                    typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
                }
                catch (TargetInvocationException e) when (e.InnerException is OperationCanceledException)
                {
                }
                finally
                {
                    // The handler Program.Main set stays with the test run otherwise.
                    typeof(Application).GetField("ThreadException", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
                }
            }
        }

        static frmMain OpenMain()
        {
            // Messages still pending from an earlier test are handled before the new main window
            // is made.
            Application.DoEvents();
            frmMain main = new frmMain();
            // Init gets the test connection string and the saved settings before Show, so the
            // window is ready before its menus and child windows are used.
            main.Init(TestDatabase.ConnectionString, UserSettings2.Load(), false, "ihr");
            main.Show();
            return main;
        }

        // The bootstrap checks for an update once its last check is over 60 days old; today means no check.
        static void LastUpdateCheckToday()
        {
            // The value written is today's count of days from the base date in the code, stored as
            // an int. CreateSubKey opens the key or creates it, and Flush writes the value out
            // before a child process reads it.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Apex\HR"))
            {
                key.SetValue("AutoUpdateLast", (int)(DateTime.Today - new DateTime(1900, 1, 1)).TotalDays);
                key.Flush();
            }
        }

        static Process Run(string exe, string arguments)
        {
            // The program is started under mono with its path quoted, so a folder name containing
            // spaces stays one argument; the arguments are appended after it as given.
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(BuildFolder, exe) + "\" " + arguments) { UseShellExecute = false };
            // MONO_IOMAP=all makes mono resolve file paths without regard to case or backslash
            // separators.
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            Process process = Process.Start(start);
            // A program still running after 60 seconds fails the test instead of hanging the whole
            // run.
            Assert.True(process.WaitForExit(60000), exe + " did not end");
            return process;
        }

        /// <summary>
        /// Opens a person window in one main window, exits through Company &gt; Exit, and checks
        /// that a second main window reopens that person's window.
        /// </summary>
        [Fact]
        public void CompanyExitReopensTheOpenWindowsAtTheNextStart()
        {
            string last = TestDatabase.Unique("Exit");
            int employeeID;
            using (SqlConnection connection = TestDatabase.Open())
                employeeID = Employees.Insert(connection, "", "Ada", "", last, "", "");
            try
            {
                frmMain main = OpenMain();
                main.OpenPerson(employeeID);
                // The person window may appear only after later messages are handled, so messages
                // are pumped in short steps until a frmPerson with that title is among the MDI
                // children or 60 seconds pass.
                for (DateTime giveUp = DateTime.Now.AddSeconds(60); !main.MdiChildren.OfType<frmPerson>().Any(p => p.Text == "Ada " + last) && DateTime.Now < giveUp; )
                    TestDatabase.Pump(0.1);
                // Exit is clicked while the person window is open, and the pause afterwards lets
                // the exit finish before the form is disposed.
                Item(main.Menu, "Company > Exit").PerformClick();
                TestDatabase.Pump(0.3);
                main.Dispose();
                frmMain next = OpenMain();
                // The result is stored and the second window closed before the assertion, so a
                // failure does not leave the window open.
                bool reopened = next.MdiChildren.OfType<frmPerson>().Any(p => p.PersonID == employeeID);
                next.Close();
                next.Dispose();
                TestDatabase.Pump(0.3);
                Assert.True(reopened, "the person window open at Company > Exit did not reopen");
            }
            finally
            {
                using (SqlConnection connection = TestDatabase.Open())
                    Employees.Delete(connection, employeeID);
            }
        }

        /// <summary>
        /// Starts the program with the logon preset and the update check marked as done today. It
        /// then forces a client update from the menu and checks that the saved AutoUpdate flag was
        /// turned on.
        /// </summary>
        [Fact]
        public void ForceClientUpdateMakesTheBootstrapCheckAtTheNextStart()
        {
            LogonSettings();
            LastUpdateCheckToday();
            // AutoUpdate must start false, or the final assertion would prove nothing.
            Assert.False(UserSettings2.Load().AutoUpdate);
            Application.DoEvents();
            // The logon is answered, then the main window's windows are closed and the update forced.
            RunProgram(timer =>
            {
                // Each tick looks for a visible logon or main window. On a tick where neither is
                // up yet nothing happens, and the next tick tries again.
                frmLogon logon = Application.OpenForms.OfType<frmLogon>().FirstOrDefault(f => f.Visible);
                frmMain main = Application.OpenForms.OfType<frmMain>().FirstOrDefault(f => f.Visible);
                if (logon != null)
                {
                    // The logon is answered by filling its only masked text box and pressing its
                    // accept button.
                    logon.Controls.OfType<TextBox>().Single(t => t.PasswordChar == '*').Text = "ihr";
                    ((Button)logon.AcceptButton).PerformClick();
                }
                else if (main != null)
                {
                    // The timer stops before the menu click so that a later tick cannot click the
                    // menu again; the child windows are closed before the update is forced.
                    timer.Stop();
                    foreach (Form form in main.MdiChildren)
                        form.Close();
                    Item(main.Menu, "Company > Updates > Force Client Update...").PerformClick();
                }
            });
            // The flag is read back from the saved settings after Main returns, which is where the
            // bootstrap's next start would read it.
            Assert.True(UserSettings2.Load().AutoUpdate, "the bootstrap's next start would not check for an update");
        }

        /// <summary>
        /// Runs the bootstrap under mono, then looks in /proc for a process whose command line
        /// contains the InstantHRMain.exe in the same folder.
        /// </summary>
        [Fact]
        public void TheBootstrapInTheBuildFolderStartsTheProgramBesideIt()
        {
            // The check is marked as done today, so the bootstrap is not due to check for an
            // update before starting the program.
            LastUpdateCheckToday();
            string program = Path.Combine(BuildFolder, "InstantHRMain.exe");
            // Run waits for the bootstrap itself to exit, so the program it started has to be
            // found separately.
            Run("InstantHR.exe", "");
            // The program it started, found by its command line.
            int started = 0;
            // For up to 10 seconds, sleeping 200 ms between passes, every /proc entry is read.
            // cmdline holds the arguments separated by NUL characters, so splitting on '\0' and
            // matching one whole argument finds a process started as mono with the program's full
            // path.
            for (DateTime giveUp = DateTime.Now.AddSeconds(10); started == 0 && DateTime.Now < giveUp; System.Threading.Thread.Sleep(200))
                foreach (string proc in Directory.GetDirectories("/proc"))
                {
                    int pid;
                    string commandLine;
                    // An entry can vanish or be unreadable while the loop runs, so a read failure
                    // skips only that entry.
                    try { commandLine = File.ReadAllText(Path.Combine(proc, "cmdline")); }
                    catch (Exception) { continue; }
                    // TryParse skips the entries whose names are not numbers; if several processes
                    // match in one pass, the last one found wins.
                    if (int.TryParse(Path.GetFileName(proc), out pid) && commandLine.Split('\0').Contains(program))
                        started = pid;
                }
            // The started program is killed before the assertion so it does not outlive the test.
            if (started != 0)
                Process.GetProcessById(started).Kill();
            Assert.True(started != 0, "InstantHR.exe did not start " + program);
        }

        /// <summary>
        /// Runs the update applier with -x and a path that does not exist, and checks that it
        /// writes a result file naming that path.
        /// </summary>
        [Fact]
        public void TheUpdateApplierWritesItsResultForTheBootstrap()
        {
            // The result file sits in the user's application data folder. It is deleted first, so
            // only this run can make it exist.
            string results = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Sample Vendor", "010result.txt");
            File.Delete(results);
            Run("InstantHRElevated.exe", "-x /nonexistent/updateSE2.exe");
            Assert.True(File.Exists(results), "no result at " + results);
            Assert.Contains("/nonexistent/updateSE2.exe", File.ReadAllText(results));
        }

        [Fact]
        public void HelpUsersGuideHandsTheHelpFileToTheBrowserAndTheProgramGoesOn()
        {
            frmMain main = OpenMain();
            try
            {
                Item(main.Menu, "Help > User's Guide...").PerformClick();
                // m_oGlobal and m_oIE are private and are read by reflection, going from the main
                // window to its Global, to that Global's Help, and then to the browser field.
                object global = typeof(frmMain).GetField("m_oGlobal", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(main);
                object browser = typeof(QuaroTo.ApexHelp).GetField("m_oIE", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(((QuaroTo.Global)global).Help);
                // The expected location is help.htm in the Help folder under the startup path,
                // with the TableOfContents anchor. The cast throws if the field holds an object of
                // another type.
                Assert.Equal(Path.Combine(Application.StartupPath, "Help", "help.htm") + "#TableOfContents", ((SHDocVw.InternetExplorer)browser).LocationURL);
            }
            finally
            {
                // The window is closed, disposed and pumped even when an assertion fails, so it
                // does not leak into later tests.
                main.Close();
                main.Dispose();
                TestDatabase.Pump(0.3);
            }
        }
        // Two people on each side, matched by account: the directory's phone comes into the database, the
        // database's e-mail goes out to the directory.
        [Fact]
        public void TheLDAPSyncMatchesPeopleByAccountAndUpdatesBothSides()
        {
            // The test only adds database rows, so ann and bob must already exist in the
            // directory, and the directory must hold these phone numbers for them.
            string[] accounts = { "ann", "bob" }, phones = { "555-0101", "555-0102" };
            // Each e-mail is made unique, with spaces turned into dots, so a matching mail found
            // in the directory afterwards can only have come from this run.
            string[] mails = accounts.Select(a => TestDatabase.Unique(a).Replace(" ", ".") + "@example.com").ToArray();
            int[] ids = new int[2];
            using (SqlConnection connection = TestDatabase.Open())
                for (int i = 0; i < 2; i++)
                {
                    ids[i] = Employees.Insert(connection, "", accounts[i], "", TestDatabase.Unique("Synced"), "", "");
                    // After the insert, the account and the work e-mail are written in one
                    // transaction per person, so both values are committed before the sync runs.
                    using (SqlTransaction transaction = connection.BeginTransaction())
                    {
                        new EmployeeAccount { Account = accounts[i] }.Update(transaction, ids[i]);
                        People.UpdateValue(transaction, "Work Email", mails[i], ids[i]);
                        transaction.Commit();
                    }
                }
            string settings = Path.GetTempFileName();
            try
            {
                // Double quotes in the connection string are escaped as &quot; because the value
                // sits in a single-quoted XML attribute, and the query's & is written as &amp; for
                // the same reason. Account is matched with sAMAccountName, telephoneNumber flows
                // into Work Phone, and Work Email flows out to mail.
                File.WriteAllText(settings, "<config><connectionString value='" + TestDatabase.ConnectionString.Replace("\"", "&quot;") + "'/>"
                    + "<syncLDAP keyApexField='Account' keyLDAPField='sAMAccountName' LDAPQuery='(&amp;(objectCategory=person)(objectClass=user))'>"
                    + "<LDAPtoIntrinsicApexFieldMaps><fieldMap targetApexField='Work Phone' sourceLDAPField='telephoneNumber'/></LDAPtoIntrinsicApexFieldMaps>"
                    + "<intrinsicApexFieldToLDAPMaps><fieldMap sourceApexField='Work Email' targetLDAPField='mail'/></intrinsicApexFieldToLDAPMaps>"
                    + "<runTimes><runTime value='03:00'/></runTimes></syncLDAP></config>");
                QuaroTo.LDAPSyncService sync = new QuaroTo.LDAPSyncService("InstantHRLDAPSync") { UseEventLog = false };
                // GetSettings loads the file written above and must run before SyncLDAP, which is
                // called directly.
                sync.GetSettings(settings);
                sync.SyncLDAP();
                using (SqlConnection connection = TestDatabase.Open())
                    for (int i = 0; i < 2; i++)
                    {
                        // The phone is read from vwEmployeeAll by PersonID, with the ID passed as
                        // a parameter.
                        SqlCommand command = new SqlCommand("SELECT [Work Phone] FROM dbo.vwEmployeeAll WHERE PersonID=@id", connection);
                        command.Parameters.AddWithValue("@id", ids[i]);
                        Assert.Equal(phones[i], command.ExecuteScalar());
                        // The directory is searched by account from the default root entry, and
                        // the first mail value found must be the e-mail the database held.
                        SearchResult entry = new DirectorySearcher(new DirectoryEntry(), "(sAMAccountName=" + accounts[i] + ")").FindOne();
                        Assert.Equal(mails[i], entry.Properties["mail"][0]);
                    }
            }
            finally
            {
                File.Delete(settings);
                // The inserted employees are deleted even if the sync or an assertion fails.
                using (SqlConnection connection = TestDatabase.Open())
                    foreach (int id in ids)
                        Employees.Delete(connection, id);
            }
        }

        // A directory field mapped to Manager: bob's names ann's account, and ann becomes bob's manager.
        [Fact]
        public void TheLDAPSyncAssignsTheManagerTheDirectoryNames()
        {
            string[] accounts = { "ann", "bob" };
            int[] ids = new int[2];
            using (SqlConnection connection = TestDatabase.Open())
                for (int i = 0; i < 2; i++)
                {
                    ids[i] = Employees.Insert(connection, "", accounts[i], "", TestDatabase.Unique("Managed"), "", "");
                    using (SqlTransaction transaction = connection.BeginTransaction())
                    {
                        new EmployeeAccount { Account = accounts[i] }.Update(transaction, ids[i]);
                        transaction.Commit();
                    }
                }
            // bob's directory entry is changed before the sync and cleared again in the finally
            // block, so its description is set only while this test runs.
            DirectoryEntry bob = new DirectorySearcher(new DirectoryEntry(), "(sAMAccountName=bob)").FindOne().GetDirectoryEntry();
            // The description holds ann's account name, and the mapping below feeds it into
            // Manager.
            bob.Properties["description"].Value = "ann";
            bob.CommitChanges();
            string settings = Path.GetTempFileName();
            try
            {
                File.WriteAllText(settings, "<config><connectionString value='" + TestDatabase.ConnectionString.Replace("\"", "&quot;") + "'/>"
                    + "<syncLDAP keyApexField='Account' keyLDAPField='sAMAccountName' LDAPQuery='(&amp;(objectCategory=person)(objectClass=user))'>"
                    + "<LDAPtoIntrinsicApexFieldMaps><fieldMap targetApexField='Manager' sourceLDAPField='description'/></LDAPtoIntrinsicApexFieldMaps>"
                    + "<runTimes><runTime value='03:00'/></runTimes></syncLDAP></config>");
                QuaroTo.LDAPSyncService sync = new QuaroTo.LDAPSyncService("InstantHRLDAPSync") { UseEventLog = false };
                sync.GetSettings(settings);
                sync.SyncLDAP();
                using (SqlConnection connection = TestDatabase.Open())
                {
                    // ManagerID is read straight from Employee and must equal ann's EmployeeID.
                    SqlCommand command = new SqlCommand("SELECT ManagerID FROM Employee WHERE EmployeeID=@id", connection);
                    command.Parameters.AddWithValue("@id", ids[1]);
                    Assert.Equal(ids[0], command.ExecuteScalar());
                }
            }
            finally
            {
                // Clearing the property and committing the change undoes the edit to bob's entry.
                bob.Properties["description"].Clear();
                bob.CommitChanges();
                File.Delete(settings);
                using (SqlConnection connection = TestDatabase.Open())
                    foreach (int id in ids.Reverse())
                        Employees.Delete(connection, id);
            }
        }
    }
}
