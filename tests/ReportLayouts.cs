/*
 * Smoke-tests and layout-tests the ActiveReports report classes. One test creates every
 * parameterless report type in the TorvaTor and ZenlaBex namespaces, gives it an empty table
 * through the entry point that type needs, and checks that it renders a page. The other tests run
 * single reports over small in-memory tables and inspect the rendered page items' text and bounds.
 * Empty builds the column-only tables, and TextItems flattens every page into its non-empty text
 * items so tests can assert on captions, order and position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DataDynamics.ActiveReports;
using TorvaTor;
using WellaRia;
using ZenlaBex;
using Xunit;

namespace InstantHR.Tests
{
    // Every report class takes its sections and controls from its embedded layout by name and position.
    public class ReportLayouts
    {
        /// <summary>
        /// Builds a zero-row table with the named columns, typing TypeID, Seconds and LeaveID as
        /// int and every other column as object; passing a name twice makes Columns.Add throw a
        /// DuplicateNameException.
        /// </summary>
        static DataTable Empty(params string[] columns)
        {
            DataTable table = new DataTable();
            foreach (string column in columns) table.Columns.Add(column, column == "TypeID" || column == "Seconds" || column == "LeaveID" ? typeof(int) : typeof(object));
            return table;
        }

        [Fact]
        public void EveryReportFindsItsLayoutAndRunsOnNoRows()
        {
            List<string> failures = new List<string>();
            // Report types are found by reflection in the assembly that holds rptAuditLog. They
            // are limited to the two namespaces, to ActiveReport subclasses and to types with a
            // public parameterless constructor, which Activator.CreateInstance below requires.
            IEnumerable<Type> reports = typeof(rptAuditLog).Assembly.GetTypes()
                .Where(t => (t.Namespace == "TorvaTor" || t.Namespace == "ZenlaBex") && typeof(ActiveReport).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null);
            foreach (Type type in reports)
            {
                // Each report runs inside its own try, so one failure is recorded under its type
                // name and the loop goes on; the test fails once at the end with the full list.
                try
                {
                    ActiveReport report = (ActiveReport)Activator.CreateInstance(type);
                    // The profile builds its own layout from the database when it starts: constructing it checks its layout.
                    if (report is EmployeeProfileReport) continue;
                    // Reports that need their own setup get Init or Run overloads with empty
                    // tables carrying the columns they read; rptLOA is started by its own Run
                    // overload, which is why the parameterless Run below is not called on it.
                    if (report is rptLOA_Days)
                        ((rptLOA_Days)report).Init(Empty("TypeID", "Seconds"), new Hashtable(), false);
                    else if (report is rpLeaveForEmployee_Detail)
                        ((rpLeaveForEmployee_Detail)report).Init(null, new Hashtable(), Empty("LeaveID", "Attributes", "Start", "Stop", "Used Period Days", "Earned Units", "Expected Return", "Note"),
                            234, "Leave", "", "Total", "Used", DateTime.Today, DateTime.Today, false);
                    else if (report is rptLOA)
                        ((rptLOA)report).Run(new UsedLeaveSelect(), Empty("TypeID", "Seconds"), "", new LeaveTypeSelect[0]);
                    else
                        report.DataSource = new DataTable();
                    if (!(report is rptLOA)) report.Run();
                    // A report that runs without throwing but renders nothing on no rows still
                    // counts as a failure.
                    if (report.Document.Pages.Count == 0) failures.Add(type.Name + ": no page");
                }
                catch (Exception e)
                {
                    // GetBaseException unwraps the TargetInvocationException that
                    // Activator.CreateInstance raises when a constructor throws, so the recorded
                    // message names the real cause.
                    failures.Add(type.Name + ": " + e.GetBaseException().Message);
                }
            }
            // Asserting on the collected list reports every broken report in one failure instead
            // of stopping at the first.
            Assert.Empty(failures);
        }

        [Fact]
        public void PremiumsPerProviderPlanHeadsEachBenefitAndSubtotalsIt()
        {
            // The columns spBenefitListPremiumsPerProviderPlan returns, as Benefits > Premiums per Provider runs the report.
            DataTable table = new DataTable();
            table.Columns.Add("Benefit");
            table.Columns.Add("Provider");
            table.Columns.Add("Plan");
            table.Columns.Add("Employees", typeof(int));
            table.Columns.Add("Total Premium", typeof(decimal));
            // Two Dental plans under one provider and one Medical plan give a group with two
            // detail rows and a group with one; the Dental subtotal is 40 + 35 = 75.
            table.Rows.Add("Dental", "Acme", "Basic", 2, 40m);
            table.Rows.Add("Dental", "Acme", "Plus", 1, 35m);
            table.Rows.Add("Medical", "Care Co", "Gold", 3, 900m);

            rptPremiumsPerProviderPlan report = new rptPremiumsPerProviderPlan();
            // The second argument is the currency symbol, which must appear in the premium heading
            // checked below as "Premiums ($)".
            report.Run(table, "$");

            // Collects the text of every item across all pages in document order; the IndexOf
            // checks below treat array position as print order.
            string[] texts = report.Document.Pages.Cast<DataDynamics.ActiveReports.Document.Page>().SelectMany(p => p.Items.Cast<DataDynamics.ActiveReports.Document.Page.Item>())
                .Where(i => i.Text != null).Select(i => i.Text).ToArray();
            // Amounts print with two decimals: the Plus premium 35 shows as "35.00" and the Dental
            // subtotal 40 + 35 as "75.00".
            foreach (string value in new[] { "Premiums ($)", "Dental", "Medical", "Acme", "Plus", "Care Co", "35.00", "75.00", "900.00" })
                Assert.Contains(value, texts);
            // Each benefit's header comes before its plans, and its subtotal after them.
            Assert.True(Array.IndexOf(texts, "Dental") < Array.IndexOf(texts, "Basic"));
            // IndexOf finds the first occurrence of the Medical heading, so the Dental subtotal
            // must print before the Medical group starts.
            Assert.True(Array.IndexOf(texts, "75.00") < Array.IndexOf(texts, "Medical"));
        }

        /// <summary>
        /// Flattens all pages into their items with non-empty text, keeping page order and then
        /// item order within each page.
        /// </summary>
        static DataDynamics.ActiveReports.Document.Page.Item[] TextItems(ActiveReport report)
        {
            return report.Document.Pages.SelectMany(p => p.Items).Where(i => !string.IsNullOrEmpty(i.Text)).ToArray();
        }

        [Fact]
        public void FormerEmployeesHeadersCaptionTheirGroupsWhileKeepingTheRehireValue()
        {
            // The rehire header writes its caption over the bound flag; the reason header still reads the flag.
            DataTable table = new DataTable();
            table.Columns.Add("Rehire", typeof(bool));
            table.Columns.Add("ReasonID", typeof(int));
            table.Columns.Add("Reason");
            table.Columns.Add("Employee");
            table.Rows.Add(true, 1, "Resigned", "Ann");
            table.Rows.Add(false, 2, "Laid off", "Bo");
            table.Rows.Add(false, 2, "Laid off", "Cy");

            rptXEmployeesReport report = new rptXEmployeesReport();
            // Both group flags are combined: the first-level caption names the rehire choice and
            // the second-level caption adds the reason. Each caption carries its row count, 1 for
            // the single rehire row and 2 for the two rows that share ReasonID 2.
            report.Run(table, "Former Employees", XEmployeesReportOptionEnum.GroupByRehire | XEmployeesReportOptionEnum.GroupByReasonID);

            string[] texts = TextItems(report).Select(i => i.Text).ToArray();
            foreach (string caption in new[] { "Would Rehire (1)", "Would Rehire, Resigned (1)", "Would Not Rehire (2)", "Would Not Rehire, Laid off (2)" })
                Assert.Contains(caption, texts);
        }

        [Fact]
        public void MostAbsentRanksEachRowCountingItself()
        {
            DataTable table = new DataTable();
            table.Columns.Add("Employee");
            table.Columns.Add("Hours", typeof(decimal));
            table.Columns.Add("Incidents", typeof(int));
            // The expected ranks 1 and 2 follow the order of the rows in the table, the first row
            // ranking 1 by counting itself.
            table.Rows.Add("Ann", 40m, 5);
            table.Rows.Add("Bo", 16m, 2);

            rptMostAbsent report = new rptMostAbsent();
            report.Run(table);

            // The rank is the leftmost text on each employee's line.
            DataDynamics.ActiveReports.Document.Page.Item[] items = TextItems(report);
            // Each employee's line is found by the item with exactly that name. Every item whose
            // top lies within 0.01 of it counts as the same line, and the leftmost item's text is
            // the rank; Single throws if a name prints more than once.
            string[] ranks = new[] { "Ann", "Bo" }.Select(name => items.Single(i => i.Text == name))
                .Select(row => items.Where(i => Math.Abs(i.Bounds.Top - row.Bounds.Top) < 0.01f).OrderBy(i => i.Bounds.Left).First().Text).ToArray();
            Assert.Equal(new[] { "1", "2" }, ranks);
        }

        [Fact]
        public void BirthdayCalendarPrintsAWeekAcrossThePage()
        {
            // March 2026 starts on a Sunday: the 1st and 2nd share a row, the 8th starts the next one under the 1st.
            DataTable table = new DataTable();
            table.Columns.Add("Month", typeof(int));
            table.Columns.Add("Day", typeof(int));
            table.Columns.Add("Person");
            table.Rows.Add(3, 1, "Ann");
            table.Rows.Add(3, 2, "Bo");
            table.Rows.Add(3, 8, "Cy");

            rptCalendar report = new rptCalendar();
            report.RunBirthday(table, 3, 2026, false, "Birthdays");

            DataDynamics.ActiveReports.Document.Page.Item[] items = TextItems(report);
            System.Drawing.RectangleF ann = items.Single(i => i.Text.Trim() == "Ann").Bounds, bo = items.Single(i => i.Text.Trim() == "Bo").Bounds,
                cy = items.Single(i => i.Text.Trim() == "Cy").Bounds;
            Assert.Equal(ann.Top, bo.Top);
            // Seven day columns share the print width, so neighbouring days sit PrintWidth / 7
            // apart, compared to three decimal places.
            Assert.Equal(report.PrintWidth / 7, bo.Left - ann.Left, 3);
            Assert.Equal(ann.Left, cy.Left);
            // A week row is 1 layout unit tall, so the day seven days later prints exactly 1 lower
            // and in the same column.
            Assert.Equal(1f, cy.Top - ann.Top, 3);
            // Only three days have entries, and the whole month must still fit on one page.
            Assert.Single(report.Document.Pages);
        }
    }
}
