using System;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using DataDynamics.ActiveReports.Document;
using QuaroTo;
using Global = QuaroTo.Global;
using WellaRia;
using WelleFen;
using Xunit;

namespace InstantHR.Tests
{
    // Report filter dialogs the main window opens, run through their own Preview against the stand-in and db/.
    public class ReportFilters
    {
        [Fact]
        public void TheOccurrencesSummaryShowsEachEmployeesBalanceInTheMainWindow()
        {
            using (SqlConnection connection = TestDatabase.Open())
            using (Form main = new Form { IsMdiContainer = true })
            {
                string last = TestDatabase.Unique("Tardy");
                int typeID = new OccurrenceType { Type = TestDatabase.Unique("Late"), Abbreviation = "L" }.Insert(connection);
                int employee = Employees.Insert(connection, "", "Lou", "", last, "", "");
                int occurrenceID = new Occurrence { EmployeeID = employee, TypeID = typeID, Date = DateTime.Today, Expires = NullableDate.Null, Weight = 1.5M, Note = "" }.Insert(connection);
                try
                {
                    // As Reports > Occurrences > Summary opens it.
                    using (ZenlaBex.frmFilterAdvancedOccurrences form = new ZenlaBex.frmFilterAdvancedOccurrences())
                    {
                        form.Shown += delegate
                        {
                            TestDatabase.Find<SelriVel.ctlSelectOccurrenceType>(form).SelectedInt = typeID;
                            form.Controls.OfType<Button>().Single(b => b.Text == "Preview...").PerformClick();
                        };
                        form.ShowDialog(main, TestDatabase.NewGlobal(), FilterCriteriaEmployees.Active2);
                    }
                    Form viewer = main.MdiChildren.Single();
                    string[] texts = TestDatabase.Find<DataDynamics.ActiveReports.Viewer.Viewer>(viewer).Document.Pages.Cast<Page>()
                        .SelectMany(p => p.Items.Cast<Page.Item>()).Where(i => i.Text != null).Select(i => i.Text).ToArray();
                    Assert.Contains("Occurrences Summary", texts);
                    Assert.Contains(texts, t => t.Contains(last));
                    Assert.Contains("1.50", texts);
                }
                finally
                {
                    Occurrences.Delete(connection, occurrenceID);
                    Employees.Delete(connection, employee);
                    OccurrenceTypes.Delete(connection, typeID);
                }
            }
        }

        // Reports > Timecards > Timecard Summary, "Group by day for one week, starting" a past day, picked at some time of
        // that day as the date box holds it: the week starts on that day.
        [Fact]
        public void TheTimecardSummarysWeekOfDaysStartsOnThePickedDay()
        {
            using (ZenlaBex.ctlGroupByPeriod group = new ZenlaBex.ctlGroupByPeriod())
            {
                group.Controls.Find("rdoDay", true).OfType<RadioButton>().Single().Checked = true;
                group.Controls.Find("dtpDay", true).OfType<DateTimePicker>().Single().Value = DateTime.Today.AddDays(-9).AddHours(10);
                Assert.Equal(DateTime.Today.AddDays(-9), group.GetSelection().Date);
            }
        }
    }
}
