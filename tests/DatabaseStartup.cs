using System;
using System.Data.SqlClient;
using WellaRia;
using Xunit;

namespace InstantHR.Tests
{
    // What the main window reads when it opens, through the program's own classes, on the database
    // scripts/db-start loads (db/00 start-up schema) behind the SQL Server stand-in.
    public class DatabaseStartup
    {
        [Fact]
        public void CompanySettingsOfAFreshDatabaseAreReadAtTheNewestServerVersion()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                Assert.Equal(234, Company.GetServerVersion(connection));
                CompanySettings settings = CompanySettings.Select(connection);
                Assert.Equal("USD", settings.Currency);
                Assert.Equal(1, settings.HeadquartersID);
                Assert.Equal(0, settings.AuditPurgeDays);
                Assert.Equal(86400, settings.MaxShiftSeconds);
                Assert.Equal(0m, settings.ExpenseMileageReimbursement);
                // No first week day stored: Sunday, and the NULL is kept for the next save.
                Assert.True(settings.FirstWeekDayIsNull);
                Assert.Equal(DayOfWeek.Sunday, settings.FirstWeekDay);
            }
        }

        [Fact]
        public void ReconnectLoadsTheCompanyAndAFreshDatabaseHoldsNoLicenceKey()
        {
            QuaroTo.Global global = new QuaroTo.Global();
            using (SqlConnection connection = TestDatabase.Open())
                global.Reconnect(connection);
            Assert.Equal("USD", global.CompanySettings.Currency);
            Assert.Equal("", global.CompanyFolder.RootPath);
            Assert.Equal(0L, global.License.Key);
        }
    }
}
