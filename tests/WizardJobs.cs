/*
 * Changes the company name in the company settings window and checks that Apply stores it.
 * ShowDialog is static and blocks, so a timer does the work: it waits until the window is visible
 * and has been up for a few ticks, then types a new name into the first TextBox of the ctlCom
 * inside it, presses Apply and closes it. Once ShowDialog returns, the test expects the result
 * Saved and the new name both in the Global and in the database. The finally block writes the
 * earlier name back.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using QuaroTo;
using Global = QuaroTo.Global;
using WellaRia;
using Xunit;

namespace InstantHR.Tests
{
    // Company > Settings: the company settings window (030 NorneTo.frmCompany) that the main
    // window opens with its Global, against the SQL Server stand-in and db/.
    public class WizardJobs
    {
        [Fact]
        public void ACompanyNameChangedInCompanySettingsIsSavedWithApply()
        {
            // Unlike TestDatabase.NewGlobal, this Global also gets a UserSettings2.
            Global global = new Global();
            global.SetConnectionString(TestDatabase.ConnectionString, "");
            using (SqlConnection connection = global.OpenConnection())
                global.Reconnect(connection);
            global.UserSettings = new UserSettings();
            global.UserSettings2 = new UserSettings2();
            global.Syncs = new RequerySyncs(global.UserSettings);
            // The current name is kept so the finally block can restore it.
            string before = global.CompanySettings.Company;
            string name = TestDatabase.Unique("Acme");
            OpenCompanySettingsReturnEnum result;
            Exception failure = null;
            // Seen counts the ticks on which the window was visible before the test acts.
            int seen = 0;
            try
            {
                // The window is made inside the static ShowDialog, so the test acts once it is open.
                using (Timer timer = new Timer { Interval = 200 })
                {
                    timer.Tick += delegate
                    {
                        // SingleOrDefault returns null until the window exists, and throws if two
                        // are open at once.
                        Form shown = Application.OpenForms.OfType<NorneTo.frmCompany>().SingleOrDefault();
                        // The window fills its pages while it loads, so the test acts once it has been up a tick.
                        if (shown == null || !shown.Visible || seen++ < 3)
                            return;
                        // The timer is stopped before acting so the handler acts only once.
                        timer.Stop();
                        try
                        {
                            PelreTia.ctlCom company = TestDatabase.Find<PelreTia.ctlCom>(shown);
                            company.Controls.OfType<TextBox>().First().Text = name;
                            shown.Controls.OfType<Button>().Single(b => b.Text == "&Apply").PerformClick();
                        }
                        catch (Exception exception)
                        {
                            // An exception in the handler is kept and asserted only after
                            // ShowDialog returns, so the window below still gets closed.
                            failure = exception;
                        }
                        // Without this Close, ShowDialog would never return.
                        shown.Close();
                    };
                    timer.Start();
                    result = NorneTo.frmCompany.ShowDialog(null, global, CompanySettingsTabEnum.General);
                }
                Assert.Null(failure);
                Assert.Equal(OpenCompanySettingsReturnEnum.Saved, result);
                // Apply is expected to update the Global as well as the database.
                Assert.Equal(name, global.CompanySettings.Company);
                using (SqlConnection connection = TestDatabase.Open())
                    Assert.Equal(name, CompanySettings.Select(connection).Company);
            }
            finally
            {
                using (SqlConnection connection = TestDatabase.Open())
                {
                    // The current row is read back and only its Company is changed, so the other
                    // settings are written back as they are.
                    CompanySettings settings = CompanySettings.Select(connection);
                    settings.Company = before;
                    settings.Update(connection);
                }
            }
        }

    }
}
