using System;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using WellaRia;
using Xunit;

namespace InstantHR.Tests
{
    // Job 1: the program starts, logs on through frmLogon and opens the main window with the people explorer.
    public class StartJobs
    {
        static bool Lists(TreeNodeCollection nodes, string text)
        {
            foreach (TreeNode node in nodes)
                if (node.Text.Contains(text) || Lists(node.Nodes, text)) return true;
            return false;
        }

        [Fact]
        public void TheProgramLogsOnAndItsPeopleExplorerListsTheEmployees()
        {
            UserSettings2 settings = StartExitJobs.LogonSettings();
            string last = TestDatabase.Unique("Starter");
            int employeeID;
            using (SqlConnection connection = TestDatabase.Open())
                employeeID = Employees.Insert(connection, "", "Sam", "", last, "", "");
            bool listed = false;
            try
            {
                // As Program.Main: the logon (answered here by a timer), then the main window's Init.
                // A main window an earlier test closed has called Application.Exit; its quit message
                // is taken off the queue here, or it would end the logon's modal loop.
                Application.DoEvents();
                frmMain main = new frmMain();
                using (frmLogon logon = new frmLogon())
                using (Timer timer = new Timer { Interval = 250 })
                {
                    timer.Tick += delegate
                    {
                        if (!logon.Visible)
                            return;
                        timer.Stop();
                        logon.Controls.OfType<TextBox>().Single(t => t.PasswordChar == '*').Text = "ihr";
                        ((Button)logon.AcceptButton).PerformClick();
                    };
                    // A quit message that reaches the queue after the DoEvents above ends the first modal
                    // loop before the logon is answered; the logon is then shown again.
                    bool loggedOn = false;
                    for (int attempt = 0; attempt < 2 && !loggedOn; attempt++)
                    {
                        timer.Start();
                        loggedOn = logon.ShowDialog(settings);
                    }
                    Assert.True(loggedOn, "the logon closed with " + logon.DialogResult);
                    main.Init(logon.ConnectionString, settings, logon.SSPI, logon.Password);
                }
                main.Show();
                TreeView explorer = TestDatabase.Find<TreeView>(TestDatabase.Find<ctlPeopleExplorer>(main));
                for (DateTime giveUp = DateTime.Now.AddSeconds(60); !listed && DateTime.Now < giveUp; System.Threading.Thread.Sleep(100))
                {
                    Application.DoEvents();
                    listed = Lists(explorer.Nodes, last);
                }
                main.Close();
                main.Dispose();
                Application.DoEvents();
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
