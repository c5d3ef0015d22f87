using System;
using System.Data;
using System.Linq;
using DataDynamics.ActiveReports.Document;
using ZenlaBex;
using Xunit;

namespace InstantHR.Tests
{
    // ZenlaBex reports that lay themselves out from their rows, run the way their filter dialogs run them.
    public class ReportZenlaBex
    {
        static string[] Texts(DataDynamics.ActiveReports.ActiveReport report)
        {
            return report.Document.Pages.Cast<Page>().SelectMany(p => p.Items.Cast<Page.Item>())
                .Where(i => i.Text != null).Select(i => i.Text).ToArray();
        }

        [Fact]
        public void AReportGivenOnlyItsRowsListsEveryColumn()
        {
            DataTable table = new DataTable();
            table.Columns.Add("Position");
            table.Columns.Add("Minimum", typeof(decimal));
            table.Rows.Add("Clerk", 21000m);
            table.Rows.Add("Nurse", 48000.5m);

            // As Positions > Pay Ranges runs it: DataSource, then Run.
            PayRangesReport report = new PayRangesReport();
            report.DataSource = table;
            report.Run();

            string[] texts = Texts(report);
            foreach (string value in new[] { "Pay Ranges", "Position", "Minimum", "Clerk", "Nurse", "48000.50" })
                Assert.Contains(value, texts);
        }

        // The positions list's footer counts the document's own pages: "Page 1 of 2".
        [Fact]
        public void ThePositionsFooterGivesTheDocumentsPageCount()
        {
            DataTable table = new DataTable();
            table.Columns.Add("Job Title");
            for (int i = 0; i < 60; i++) table.Rows.Add("Clerk");

            PositionReport report = new PositionReport();
            report.Run(table.CreateDataReader());

            Assert.Equal(2, report.Document.Pages.Count);
            string[] first = report.Document.Pages[0].Items.Cast<Page.Item>().Select(i => i.Text).ToArray();
            Assert.Contains("Page 1 of ", first);
            Assert.Contains("2", first);
        }

        [Fact]
        public void LostTimeByDepartmentHeadsEachGroupAndSubtotalsIt()
        {
            DataTable table = new DataTable();
            table.Columns.Add("Department");
            table.Columns.Add("Employee");
            table.Columns.Add("Lost Hours", typeof(decimal));
            table.Rows.Add("Sales", "Ann", 4m);
            table.Rows.Add("Admin", "Bo", 2m);
            table.Rows.Add("Sales", "Cy", 6m);

            rptLeaveAnalysis report = new rptLeaveAnalysis();
            report.Run(table, "All Leave", "Department", "Department");

            // The rows come by department, and each department's hours are subtotalled under it.
            string[] texts = Texts(report);
            Assert.True(Array.IndexOf(texts, "Bo") < Array.IndexOf(texts, "Ann"));
            Assert.Contains("10.00", texts);
            Assert.Equal(2, texts.Count(t => t == "2.00"));

            // A department that runs over more than one page is subtotalled over all of them.
            table.Rows.Clear();
            table.Rows.Add("Admin", "Bo", 2m);
            for (int i = 0; i < 90; i++)
                table.Rows.Add("Sales", "Ann " + i, 1m);
            report = new rptLeaveAnalysis();
            report.Run(table, "All Leave", "Department", "Department");
            Assert.True(report.Document.Pages.Count > 1);
            Assert.Contains("90.00", Texts(report));
        }

        // A leave of absence's day whose advanced type mask names a second type prints both types: "V,S".
        [Fact]
        public void ALeaveOfAbsenceDayPrintsTheTypesItsMaskAdds()
        {
            DataTable detail = new DataTable();
            detail.Columns.Add("TypeID", typeof(int));
            detail.Columns.Add("Seconds", typeof(int));
            detail.Columns.Add("Advanced Type Mask", typeof(int));
            detail.Rows.Add(1, 27000, 4);
            WellaRia.LeaveTypeSelect[] types = { new WellaRia.LeaveTypeSelect { TypeID = 1, Type = "Vacation", Abbreviation = "V" },
                new WellaRia.LeaveTypeSelect { TypeID = 4, Type = "Sick", Abbreviation = "S" } };

            rptLOA report = new rptLOA();
            report.Run(new WellaRia.UsedLeaveSelect(), detail, "Vacation,Sick", types);

            Assert.Contains("V,S", Texts(report));
        }
    }
}
