/*
 * Builds each listed form or control once and checks that none throws while it is made; two more
 * checks compare image indexes with their image lists. Each entry is a lambda, so construction
 * happens inside the try, one screen at a time. Errors are collected rather than thrown, so a
 * single run reports every failing screen. All walks a control tree recursively, so nested
 * toolbars and tree views are found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using WellaRia;
using Xunit;

namespace InstantHR.Tests
{
    // Forms and controls read icons, image lists, help topics and button bitmaps embedded in the program;
    // a missing one throws when the screen is made.
    public class InteropResources
    {
        /// <summary>
        /// Fails once, at the end, listing every screen whose creation threw, each with the root
        /// message of its exception.
        /// </summary>
        [Fact]
        public void FormsAndControlsFindTheirEmbeddedResources()
        {
            // Each key names the screen in the failure text. Each value builds the screen and
            // returns it, or returns a plain value or null. The accrual entry also goes through
            // Init with a bare Global and a Requery with empty arrays, so code past construction
            // runs as well.
            var makers = new Dictionary<string, Func<object>>
            {
                { "frmTasks", () => new ApexActivitiesCtls.frmTasks() },
                { "frmBenefitCalc", () => new TalriRex.frmBenefitCalc() },
                { "frmGridTemplate", () => new PelreTia.frmGridTemplate() },
                { "frmExports", () => new PelreTia.frmExports() },
                { "frmCustomField", () => new ApexCustomFieldCtls.frmCustomField() },
                { "frmFire", () => new ObveMex.frmFire() },
                { "frmEmergencyContacts", () => new ObveMex.frmEmergencyContacts() },
                { "frmLeaveBatch", () => new ZaldeZo.frmLeaveBatch() },
                { "frmLeaveMonster", () => new ZaldeZo.frmLeaveMonster() },
                { "frmTimeImport", () => new ZaldeZo.frmTimeImport() },
                { "frmTimeSchemas", () => new ZaldeZo.frmTimeSchemas() },
                { "frmTimeSchema", () => new ZaldeZo.frmTimeSchema() },
                { "frmLeaveBulkInsert", () => new ZaldeZo.frmLeaveBulkInsert() },
                { "frmLeaveImport", () => new PrivaFen.frmLeaveImport() },
                { "frmProject", () => new ApexProjectCtls.frmProject() },
                { "frmFilterSalaryTable", () => new ZenlaBex.frmFilterSalaryTable() },
                { "frmFilterEmailLog", () => new ZenlaBex.frmFilterEmailLog() },
                { "frmReportViewer", () => new ZenlaBex.frmReportViewer() },
                { "frmFilterPeriod", () => new ZenlaBex.frmFilterPeriod() },
                { "frmFilterLeaveMask", () => new ZenlaBex.frmFilterLeaveMask() },
                { "frmFilterLeaveIncidentCount", () => new ZenlaBex.frmFilterLeaveIncidentCount() },
                { "ctlReportColumnsAvailable", () => new SelriVel.ctlReportColumnsAvailable() },
                { "frmTerminalEmployee", () => new SolnoVio.frmTerminalEmployee() },
                { "frmTerminal", () => new SolnoVio.frmTerminal() },
                { "frmCWizard", () => new NorneTo.frmCWizard() },
                { "frmNote", () => new ApexNoteCtls.frmNote() },
                { "frmInvoice", () => new ObteMex.frmInvoice() },
                // The main window is only disposed after Init, so it is made and left to the collector.
                { "frmMain", () => { new frmMain(); return null; } },
                { "frmPeopleGrid", () => new frmPeopleGrid() },
                { "ctlPeopleExplorer", () => new ctlPeopleExplorer() },
                { "help topics", () => new QuaroTo.ApexHelp() },
                { "check box column", () => new PrisaTia.DataGridCheckBoxColumnStyle("Exempt") },
                { "open buttons", () => PrisaTia.StandardImages.OpenButtonUp.Width + PrisaTia.StandardImages.OpenButtonDn.Width },
                { "accrual buttons", () => { var c = new PrivaFen.ctlAccrual(); var g = new QuaroTo.Global { UserSettings = new UserSettings() }; g.Syncs = new QuaroTo.RequerySyncs(g.UserSettings); c.Init(g); c.Requery(new LeaveTypeSelect[0], new AccrualSummary[0][], new LAPEnrollment[0]); return c; } },
            };
            var failed = new List<string>();
            foreach (var maker in makers)
            {
                // With as IDisposable and ?., disposable results are disposed, while null and
                // non-disposable results, such as the summed button widths, are skipped.
                // GetBaseException takes the innermost exception, so a wrapped failure reports its
                // root message.
                try { (maker.Value() as IDisposable)?.Dispose(); }
                catch (Exception e) { failed.Add(maker.Key + ": " + e.GetBaseException().Message); }
            }
            // Assert.Empty prints the whole list on failure, one entry per screen.
            Assert.Empty(failed);
        }

        [Fact]
        public void MainToolbarAndPeopleTreeHaveAnImageForEachIndex()
        {
            frmMain main = new frmMain();
            // Single requires exactly one ToolBar anywhere in the main window's control tree.
            ToolBar bar = All(main).OfType<ToolBar>().Single();
            // Each button's index must be below the image count, and the button's text is the
            // failure message. An index of -1, which means no image, also passes.
            Assert.All(bar.Buttons.Cast<ToolBarButton>(), b => Assert.True(b.ImageIndex < bar.ImageList.Images.Count, b.Text));
            using (ctlPeopleExplorer explorer = new ctlPeopleExplorer())
            {
                // ClosedFolder, OpenFolder, ClosedPeopleFolder, OpenPeopleFolder, Person
                Assert.Equal(5, All(explorer).OfType<TreeView>().Single().ImageList.Images.Count);
            }
        }

        /// <summary>
        /// Depth-first, with each control yielded before its own children. The query is lazy, so
        /// the tree is walked only as the caller enumerates it.
        /// </summary>
        private static IEnumerable<Control> All(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }
    }
}
