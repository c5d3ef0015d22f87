using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DataDynamics.ActiveReports;
using TorvaTor;
using Xunit;

namespace InstantHR.Tests
{
    // Every report class takes its sections and controls from its embedded layout by name and position.
    public class ReportLayouts
    {
        [Fact]
        public void EveryReportFindsItsLayoutAndRunsOnNoRows()
        {
            List<string> failures = new List<string>();
            IEnumerable<Type> reports = typeof(rptAuditLog).Assembly.GetTypes()
                .Where(t => t.Namespace == "TorvaTor" && typeof(ActiveReport).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null);
            foreach (Type type in reports)
            {
                try
                {
                    ActiveReport report = (ActiveReport)Activator.CreateInstance(type);
                    DataTable empty = new DataTable();
                    if (report is rptLOA_Days)
                    {
                        empty.Columns.Add("TypeID", typeof(int));
                        empty.Columns.Add("Seconds", typeof(int));
                        ((rptLOA_Days)report).Init(empty, new Hashtable(), false);
                    }
                    else
                        report.DataSource = empty;
                    report.Run();
                    if (report.Document.Pages.Count == 0) failures.Add(type.Name + ": no page");
                }
                catch (Exception e)
                {
                    failures.Add(type.Name + ": " + e.GetBaseException().Message);
                }
            }
            Assert.Empty(failures);
        }
    }
}
