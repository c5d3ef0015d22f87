using System;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using WellaRia;
using Xunit;

namespace InstantHR.Tests
{
    // Job 1: the program starts, logs on through frmLogon and opens the main window with the people explorer.
    public class StartJobs
    {
        static T Find<T>(Control parent) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                if (child is T) return (T)child;
                T inner = Find<T>(child);
                if (inner != null) return inner;
            }
            return null;
        }

        static bool Lists(TreeNodeCollection nodes, string text)
        {
            foreach (TreeNode node in nodes)
                if (node.Text.Contains(text) || Lists(node.Nodes, text)) return true;
            return false;
        }

        [Fact]
        public void TheProgramLogsOnAndItsPeopleExplorerListsTheEmployees()
        {
            UserSettings2 settings = UserSettings2.Load();
            settings.LogonServer = "localhost,1433";
            settings.Database = "IHR";
            settings.LogonUser = "sa";
            settings.LogonSQL = true;
            settings.TrySALogonOnStartUp = false;
            settings.Save();
            string last = TestDatabase.Unique("Starter");
            int employeeID;
            using (SqlConnection connection = TestDatabase.Open())
                employeeID = Employees.Insert(connection, "", "Sam", "", last, "", "");
            bool listed = false, loggedOn = false;
            Exception error = null;
            DateTime giveUp = DateTime.Now.AddSeconds(60);
            try
            {
                using (Timer timer = new Timer { Interval = 250 })
                {
                    timer.Tick += delegate
                    {
                        try
                        {
                            frmLogon logon = Application.OpenForms.OfType<frmLogon>().FirstOrDefault();
                            if (logon != null && !loggedOn)
                            {
                                loggedOn = true;
                                logon.Controls.OfType<TextBox>().Single(t => t.PasswordChar == '*').Text = "ihr";
                                ((Button)logon.AcceptButton).PerformClick();
                                return;
                            }
                            frmMain main = Application.OpenForms.OfType<frmMain>().FirstOrDefault();
                            if (main != null)
                                listed = Lists(Find<TreeView>(Find<ctlPeopleExplorer>(main)).Nodes, last);
                        }
                        catch (Exception e)
                        {
                            error = e;
                        }
                        if (listed || error != null || DateTime.Now > giveUp)
                        {
                            timer.Stop();
                            foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                                form.Close();
                            if (DateTime.Now > giveUp)
                                Application.Exit();
                        }
                    };
                    timer.Start();
                    typeof(Program).GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
                }
                Assert.Null(error);
                Assert.True(loggedOn);
                Assert.True(listed, "the people explorer did not list the new employee");
            }
            finally
            {
                using (SqlConnection connection = TestDatabase.Open())
                    Employees.Delete(connection, employeeID);
            }
        }
    }
}
