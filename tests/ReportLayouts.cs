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
            IEnumerable<Type> reports = typeof(rptAuditLog).Assembly.GetTypes()
                .Where(t => (t.Namespace == "TorvaTor" || t.Namespace == "ZenlaBex") && typeof(ActiveReport).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null);
            foreach (Type type in reports)
            {
                try
                {
                    ActiveReport report = (ActiveReport)Activator.CreateInstance(type);
                    // The profile builds its own layout from the database when it starts: constructing it checks its layout.
                    if (report is EmployeeProfileReport) continue;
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
                    if (report.Document.Pages.Count == 0) failures.Add(type.Name + ": no page");
                }
                catch (Exception e)
                {
                    failures.Add(type.Name + ": " + e.GetBaseException().Message);
                }
            }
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
            table.Rows.Add("Dental", "Acme", "Basic", 2, 40m);
            table.Rows.Add("Dental", "Acme", "Plus", 1, 35m);
            table.Rows.Add("Medical", "Care Co", "Gold", 3, 900m);

            rptPremiumsPerProviderPlan report = new rptPremiumsPerProviderPlan();
            report.Run(table, "$");

            string[] texts = report.Document.Pages.Cast<DataDynamics.ActiveReports.Document.Page>().SelectMany(p => p.Items.Cast<DataDynamics.ActiveReports.Document.Page.Item>())
                .Where(i => i.Text != null).Select(i => i.Text).ToArray();
            foreach (string value in new[] { "Premiums ($)", "Dental", "Medical", "Acme", "Plus", "Care Co", "35.00", "75.00", "900.00" })
                Assert.Contains(value, texts);
            // Each benefit's header comes before its plans, and its subtotal after them.
            Assert.True(Array.IndexOf(texts, "Dental") < Array.IndexOf(texts, "Basic"));
            Assert.True(Array.IndexOf(texts, "75.00") < Array.IndexOf(texts, "Medical"));
        }
    }
}
