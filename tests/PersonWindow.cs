/*
 * Checks that opening an employee from the main window gives a person window that has loaded that
 * employee. The test inserts an employee with a unique last name and starts a main window against
 * the test database. It asks the main window to open the person, then pumps window messages for up
 * to a minute until a frmPerson MDI child shows the name in both its title and one of its
 * controls. The employee row is deleted in finally, whether the check passed or threw.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using WellaRia;
using Xunit;

namespace InstantHR.Tests
{
    // The person window (036 frmPerson with its designer part), opened the way the main window
    // opens a person from the people explorer.
    public class PersonWindow
    {
        /// <summary>
        /// Searches the control tree depth first and returns true at the first descendant whose
        /// text matches exactly; parent's own text is never compared, and a control without
        /// children gives false.
        /// </summary>
        static bool Shows(Control parent, string text)
        {
            foreach (Control child in parent.Controls)
                if (child.Text == text || Shows(child, text)) return true;
            return false;
        }

        [Fact]
        public void OpeningAnEmployeeLoadsThePersonWindowWithTheirName()
        {
            // The window is only counted as loaded when both its title and one of its controls
            // carry this last name.
            string last = TestDatabase.Unique("Opened");
            int employeeID;
            using (SqlConnection connection = TestDatabase.Open())
                employeeID = Employees.Insert(connection, "", "Robin", "", last, "", "");
            frmPerson person = null;
            bool named = false;
            // Sets a 60-second deadline; the loop below ends earlier as soon as named turns true.
            DateTime giveUp = DateTime.Now.AddSeconds(60);
            try
            {
                frmMain main = new frmMain();
                main.Init(TestDatabase.ConnectionString, UserSettings2.Load(), false, "ihr");
                main.Show();
                main.OpenPerson(employeeID);
                // Each pass runs pending messages with DoEvents so the main window can go on
                // loading the person, then sleeps 100 ms, so at most about 600 passes fit before
                // giveUp.
                for (; !named && DateTime.Now < giveUp; System.Threading.Thread.Sleep(100))
                {
                    Application.DoEvents();
                    person = main.MdiChildren.OfType<frmPerson>().FirstOrDefault();
                    // The window is loaded once its title is the person's name.
                    named = person != null && person.Text == "Robin " + last && Shows(person, last);
                }
                // The windows are closed and disposed before the assertion, so a failed check
                // still closes them; the last DoEvents lets the close messages run.
                if (person != null) person.Close();
                main.Close();
                main.Dispose();
                Application.DoEvents();
                Assert.True(named, "the person window did not show the employee's name");
            }
            finally
            {
                using (SqlConnection connection = TestDatabase.Open())
                    Employees.Delete(connection, employeeID);
            }
        }
    }
}
