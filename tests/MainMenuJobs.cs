/*
 * Tests drive the desktop application through its main window and check which windows each menu
 * item or button brings up. Opens is the core: it clicks a control while a WinForms timer watches
 * Application.OpenForms. Dialogs the click shows as modal windows are recorded and dismissed by
 * posting a DialogResult, or first run through their Preview button. Modeless windows still open
 * once the click returns are recorded and closed afterwards. Check and the person-window test feed
 * Opens pairs of a control and an expected window name, collect every mismatch, and assert once at
 * the end. Test rows are inserted over SqlConnections before the main window opens and deleted in
 * finally blocks after it closes.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using WellaRia;
using WelleFen;
using Xunit;

namespace InstantHR.Tests
{
    // Each job's window opens from the main window's menus. The main window is opened as Program.Main
    // opens it; a click runs the menu item's own handler, and a timer closes every window the click
    // shows (answering No to questions such as "Save changes?") and records what it was.
    public class MainMenuJobs
    {
        /// <summary>
        /// Returns the form's full type name, which is the form the expected names in the tests are
        /// written in. For the message box form it returns its text instead, read by reflection
        /// from the private msgbox_text field, falling back to the caption when that field is not
        /// found, so Check can search the text for "lack read permission".
        /// </summary>
        static string Describe(Form form)
        {
            if (form.GetType().Name != "MessageBoxForm")
                return form.GetType().FullName;
            FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            return "message box \"" + (text == null ? form.Text : text.GetValue(form)) + "\"";
        }

        /// <summary>
        /// Walks the menu tree one level per '&gt;'-separated segment, comparing each item's text
        /// with '&amp;' mnemonics removed. For example, "Company &gt; Settings..." matches the
        /// "&amp;Settings..." child of "&amp;Company". Single throws when a segment matches no item
        /// or more than one, so a renamed or duplicated menu item fails the test here rather than
        /// clicking the wrong item.
        /// </summary>
        static MenuItem Item(Menu menu, string path)
        {
            foreach (string text in path.Split('>').Select(t => t.Trim()))
                menu = menu.MenuItems.Cast<MenuItem>().Single(i => i.Text.Replace("&", "") == text);
            // Split always yields at least one segment, so the loop has replaced the starting Menu
            // with a MenuItem before this cast.
            return (MenuItem)menu;
        }

        /// <summary>
        /// Depth-first search for the first Button whose text, with mnemonics removed, starts with
        /// "Preview". Returns null when there is none, and Opens then dismisses the dialog instead
        /// of running it.
        /// </summary>
        static Button Preview(Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                // Any control that is not such a button is searched recursively, so a Preview
                // button inside a panel or group box is still found. A control with no children
                // yields null and the search moves on to its sibling.
                Button found = control is Button && control.Text.Replace("&", "").StartsWith("Preview") ? (Button)control : Preview(control);
                if (found != null)
                    return found;
            }
            return null;
        }

        // The windows a click opened, modal or not, and what it threw. With preview,
        // a dialog's Preview... button is clicked once it is enabled, and the dialog is left to act.
        internal static List<string> Opens(Action click, bool preview)
        {
            // Windows already open before the click, such as the main window and anything it
            // shows, are never recorded or closed by this method.
            HashSet<Form> before = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            // Entries appear in the order they happen: window names, message box texts and "threw
            // ..." lines, which callers treat as faults.
            List<string> seen = new List<string>();
            // A dismissed dialog can stay open and visible for a few ticks while it closes, so
            // this set makes sure its DialogResult is posted once.
            HashSet<Form> answered = new HashSet<Form>();
            // For each dialog whose Preview was clicked, this counts the ticks since that click.
            Dictionary<Form, int> previewed = new Dictionary<Form, int>();
            // A WinForms timer ticks on the UI thread, including inside the message loop a modal
            // ShowDialog runs. That is how the tick reaches dialogs while click() is still
            // blocked.
            using (Timer timer = new Timer { Interval = 100 })
            {
                // The answer is posted rather than given in the tick, so a question that closing
                // asks is answered by a later tick.
                timer.Tick += delegate
                {
                    // The list is copied because dismissing forms changes Application.OpenForms
                    // while it is being enumerated.
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                    {
                        // A busy message closes itself when its work is done.
                        if (before.Contains(form) || !form.Modal || !form.Visible || form.GetType().Name.StartsWith("frmBusyMessage"))
                            continue;
                        // Outside preview mode the button is always null, so every new modal
                        // dialog is dismissed on the first tick that finds it visible.
                        Button button = preview ? Preview(form) : null;
                        int ticks = 0;
                        // On the first sighting of a dialog with a Preview button, the code waits
                        // until the button is enabled. It then records the dialog once and starts
                        // its tick count at 0.
                        if (button != null && !previewed.TryGetValue(form, out ticks))
                        {
                            if (!button.Enabled)
                                continue;
                            seen.Add(Describe(form));
                            previewed[form] = 0;
                            // The click is posted so it runs from the message loop after this tick
                            // returns, where later ticks can still reach any dialog it shows. An
                            // exception from it is recorded as a "threw" entry.
                            form.BeginInvoke((MethodInvoker)delegate
                            {
                                try { button.PerformClick(); }
                                catch (Exception e) { seen.Add("threw " + e.GetType().Name + ": " + e.Message); }
                            });
                            continue;
                        }
                        // The count rises by one on each later tick. From 1 to 19 the dialog is
                        // left alone; on the tick that stores 20, about 2 seconds after the click,
                        // it falls through to be dismissed. The count keeps rising on ticks after
                        // that, but the answered set stops a second dismissal.
                        if (button != null && (previewed[form] = ticks + 1) < 20)
                            continue;
                        if (!answered.Add(form))
                            continue;
                        // A previewed dialog was already recorded when its button was clicked, so
                        // it is only recorded here when it had no Preview button.
                        if (button == null)
                            seen.Add(Describe(form));
                        form.BeginInvoke((MethodInvoker)delegate
                        {
                            // Setting DialogResult on a modal form closes it and returns from its
                            // ShowDialog. Every dialog other than a message box gets Cancel, so it
                            // closes without acting.
                            form.DialogResult = form.GetType().Name == "MessageBoxForm" ? DialogResult.No : DialogResult.Cancel;
                        });
                    }
                };
                // The timer must be running before the click, because the click can block inside a
                // dialog's ShowDialog until a tick dismisses it.
                timer.Start();
                try
                {
                    // Only exceptions that reach this frame are caught here. Those from posted
                    // clicks are caught inside the tick's delegates.
                    click();
                }
                catch (Exception e)
                {
                    seen.Add("threw " + e.GetType().Name + ": " + e.Message);
                }
                // This gives queued messages time to run after the click returns: 2 seconds in
                // preview mode, matching the 20-tick wait, or half a second otherwise.
                TestDatabase.Pump(preview ? 2 : 0.5);
                // Modeless windows the click opened, such as MDI children and the report viewer,
                // are still open at this point. Modal ones are skipped because the timer dismisses
                // them.
                foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                {
                    if (before.Contains(form) || form.Modal)
                        continue;
                    seen.Add(Describe(form));
                    form.Close();
                    // The timer is stopped only after this loop, so a question that closing a
                    // window asks is still answered during this pause. The window is disposed only
                    // after that.
                    TestDatabase.Pump(0.3);
                    form.Dispose();
                }
                timer.Stop();
            }
            return seen;
        }

        // The main window as Program.Main opens it, with the windows it restores closed.
        static frmMain OpenMain()
        {
            // The main window is built with the test database's connection string and the stored
            // user settings, then shown.
            frmMain main = new frmMain();
            main.Init(TestDatabase.ConnectionString, UserSettings2.Load(), false, "ihr");
            main.Show();
            // Windows the main window reopens on showing are closed, so each test starts from the
            // main window alone.
            foreach (Form form in main.MdiChildren)
                form.Close();
            // The pause lets those closes finish before the first click.
            TestDatabase.Pump(0.3);
            return main;
        }

        /// <summary>
        /// The plain form of Check, with no Preview click.
        /// </summary>
        static void Check(params string[] pathsAndWindows)
        {
            Check(false, pathsAndWindows);
        }

        // Clicks each menu item and checks that the window given beside it opened and nothing threw.
        static void Check(bool preview, params string[] pathsAndWindows)
        {
            // The arguments alternate between a menu path and the full name of the window expected
            // from it, so an odd count throws on the last path's missing partner. Faults are
            // gathered rather than asserted one by one, so every item is tried and all failures
            // are reported together.
            frmMain main = OpenMain();
            List<string> faults = new List<string>();
            try
            {
                for (int i = 0; i < pathsAndWindows.Length; i += 2)
                {
                    // Each path is looked up afresh in the live menu. Item throws if it is absent,
                    // and the finally block still closes the main window.
                    MenuItem item = Item(main.Menu, pathsAndWindows[i]);
                    List<string> seen = Opens(item.PerformClick, preview);
                    // The tests log on as the database owner, who may read everything.
                    if (!seen.Contains(pathsAndWindows[i + 1]) || seen.Any(s => s.StartsWith("threw") || s.Contains("lack read permission")))
                        faults.Add(pathsAndWindows[i] + " opened " + (seen.Count == 0 ? "nothing" : string.Join(", ", seen)));
                }
            }
            finally
            {
                // Closing, disposing and pausing in this order means the next test's OpenMain
                // starts with no leftover forms.
                main.Close();
                main.Dispose();
                TestDatabase.Pump(0.3);
            }
            // The message lists one line per failing path with what it did open, for example
            // "Company > Filters... opened nothing".
            Assert.True(faults.Count == 0, string.Join("\n", faults));
        }

        [Fact]
        public void CompanySetupAndOrganisationWindowsOpen()
        {
            // Two paths here expect NorneTo.frmCompany, because the reminders item under Tasks
            // opens the same settings window as Company > Settings....
            Check(
                "Company > Set Up Company...", "NorneTo.frmCWizard",
                "Company > Settings...", "NorneTo.frmCompany",
                "Tasks > Enable / Disable Automatic Reminders...", "NorneTo.frmCompany",
                "Company > User Preferences...", "PelreTia.frmPreferences",
                "Company > Locations...", "ApexOrgCtls.frmLocations",
                "Company > Divisions...", "ApexOrgCtls.frmDivisions",
                "Company > Departments...", "ApexOrgCtls.frmDepartments",
                "Company > Shifts...", "ApexOrgCtls.frmShifts",
                "Company > Holidays...", "ApexHolidayCtls.frmHolidays",
                "Company > Equipment...", "PelreTia.frmEquipments",
                "Company > Export > Customize Export Interfaces...", "PelreTia.frmExports",
                "Company > Back Up Database...", "PelreTia.frmBackup",
                "Employees > Add Employee...", "PelreTia.frmEmployeAdd",
                "Employees > Custom Fields...", "ApexCustomFieldCtls.frmCustomFields",
                "Employees > Spreadsheets > List / Edit Spreadsheets...", "PelreTia.frmGridTemplate");
        }

        // The person window's General tab opens the employee's history and background dialogs.
        [Fact]
        public void ThePersonWindowsButtonsOpenTheirDialogs()
        {
            // The unique last name lets the loop below recognise this employee's person window by
            // its title.
            string last = TestDatabase.Unique("Buttons");
            int employeeID;
            using (SqlConnection connection = TestDatabase.Open())
                employeeID = Employees.Insert(connection, "", "Kim", "", last, "", "");
            frmMain main = OpenMain();
            List<string> faults = new List<string>();
            try
            {
                // The loop pumps messages in 0.1-second steps for up to 60 seconds, until an MDI
                // child frmPerson titled "Kim " plus the last name exists. If it never appears,
                // person is null or another window, and the Find below fails.
                main.OpenPerson(employeeID);
                frmPerson person = null;
                for (DateTime giveUp = DateTime.Now.AddSeconds(60); (person == null || person.Text != "Kim " + last) && DateTime.Now < giveUp; TestDatabase.Pump(0.1))
                    person = main.MdiChildren.OfType<frmPerson>().FirstOrDefault();
                // The array holds pairs of a control name on the person window and the full name
                // of the dialog that control should open.
                string[] buttonsAndDialogs = {
                    "btnDegrees", "InstantHR.frmEducation", "btnEducationContinuing", "InstantHR.frmEducationContinuing",
                    "btnCertifications", "GarriTia.frmPersonCertifications", "btnTraining", "GarriTia.frmPersonTrainings",
                    "btnTestResults", "GarriTia.frmPersonTests", "btnLicensing", "GarriTia.frmPersonLicenses",
                    "btnPreviousEmployers", "InstantHR.frmPreviousEmployers", "btnEmergencyContacts", "ObveMex.frmEmergencyContacts",
                    "btnSkills", "GarriTia.frmPersonSkills", "btnUnions", "GarriTia.frmPersonUnions",
                    "btnLanguages", "GarriTia.frmPersonXLanguages", "btnSuccession", "ObveMex.frmSuccession",
                    "btnTardiness", "ApexOccurrenceCtls.frmOccurrences", "btnExitChecklist", "ObveMex.frmExitChecklists",
                    "btnTerminationInfo", "ObveMex.frmTerminated" };
                for (int i = 0; i < buttonsAndDialogs.Length; i += 2)
                {
                    // Searching all children finds buttons on any tab page. Single fails when a
                    // name is missing or appears twice.
                    Button button = (Button)person.Controls.Find(buttonsAndDialogs[i], true).Single();
                    List<string> seen = Opens(button.PerformClick, false);
                    // Unlike Check, this test does not look for a read-permission message.
                    if (!seen.Contains(buttonsAndDialogs[i + 1]) || seen.Any(s => s.StartsWith("threw")))
                        faults.Add(buttonsAndDialogs[i] + " opened " + (seen.Count == 0 ? "nothing" : string.Join(", ", seen)));
                }
                // The person window is closed before the main window, while the main window is
                // still open.
                person.Close();
            }
            finally
            {
                main.Close();
                main.Dispose();
                TestDatabase.Pump(0.3);
                // The employee is deleted only after the main window is closed, so no open window
                // still shows that row.
                using (SqlConnection connection = TestDatabase.Open())
                    Employees.Delete(connection, employeeID);
            }
            Assert.True(faults.Count == 0, string.Join("\n", faults));
        }

        // Help > About > Log On... to a newer server shows again what the older server's version hid.
        [Fact]
        public void LoggingOnAgainFromAboutShowsWhatAnOlderServerHid()
        {
            StartExitJobs.LogonSettings();
            frmMain main = OpenMain();
            try
            {
                // The menus as Init leaves them on a server of version 50, older than COBRA Qualifying Events' 56.
                typeof(frmMain).GetMethod("AdjustFeatures", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] { 50, 0, true });
                // The item is looked up once, and the same MenuItem object is checked before and
                // after logging on again.
                MenuItem cobra = Item(main.Menu, "Benefits > COBRA Qualifying Events...");
                // This confirms the precondition: the older server version has hidden the item.
                Assert.False(cobra.Visible);
                // Each tick does one step. When the logon window is visible, it fills the only
                // masked text box and posts the dialog's accept button. Otherwise, while About is
                // visible, it posts About's Log On... button. Logon is tested first because About
                // stays visible beneath it.
                using (Timer timer = new Timer { Interval = 250 })
                {
                    timer.Tick += delegate
                    {
                        Form logon = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f is frmLogon && f.Visible);
                        Form about = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f is frmAbout && f.Visible);
                        if (logon != null)
                        {
                            logon.Controls.OfType<TextBox>().Single(t => t.PasswordChar == '*').Text = "ihr";
                            logon.BeginInvoke((MethodInvoker)((Button)logon.AcceptButton).PerformClick);
                        }
                        else if (about != null)
                            about.BeginInvoke((MethodInvoker)about.Controls.OfType<Button>().Single(b => b.Text == "&Log On...").PerformClick);
                    };
                    timer.Start();
                    // The timer has to be running before this click, since its ticks are what move
                    // the About and logon windows along.
                    Item(main.Menu, "Help > About...").PerformClick();
                    timer.Stop();
                }
                // After logging on again, the menus are adjusted to the newer server, and the item
                // must be visible.
                Assert.True(cobra.Visible, "COBRA Qualifying Events stays hidden after logging on to a version 234 server");
            }
            finally
            {
                main.Close();
                main.Dispose();
                TestDatabase.Pump(0.3);
            }
        }

        [Fact]
        public void FiltersWindowOpens()
        {
            // The filters window gets a test of its own, with its own main window.
            Check("Company > Filters...", "SelriVel.frmFilters");
        }

        [Fact]
        public void EmployeeChoiceGroupAndSecurityWindowsOpen()
        {
            Check(
                "Employees > Search for Person...", "InstantHR.frmPersonFind",
                "Employees > Record Group Training...", "GarriTia.frmGroupTraining",
                "Employees > Record Group Pay Change...", "GarriTia.frmGroupRaise",
                "Employees > Change Manager for Group...", "GarriTia.frmGroupManager",
                "Company > Choices > Certification Choices...", "GarriTia.frmCertifications",
                "Company > Choices > License Choices...", "GarriTia.frmLicenses",
                "Company > Choices > Skill Choices...", "GarriTia.frmSkills",
                "Company > Choices > Test Choices...", "GarriTia.frmTests",
                "Company > Choices > Training Courses...", "GarriTia.frmTrainings",
                "Company > Choices > Unions...", "GarriTia.frmUnions",
                "Company > Choices > Visa Status Choices...", "GarriTia.frmVisaStatuses",
                "Company > Choices > Employee Review Rating Choices...", "ObveMex.frmEmployeeReviewRatings",
                "Company > Choices > Employee Review Types...", "ObveMex.frmEmployeeReviewTypes",
                "Company > Choices > Employee Succession Stages...", "ObveMex.frmEmployeeSuccessorStages",
                "Company > Choices > Employment Status Choices...", "ObveMex.frmEmploymentStatuses",
                "Company > Choices > New Hire Checklist...", "ObveMex.frmChecklistNewHire",
                "Positions > Employment Transition Start Events...", "ObveMex.frmEmployeeCompensationEventStarts",
                "Positions > Employment Transition Stop Events...", "ObveMex.frmEmployeeCompensationEventStops",
                "Company > Security...", "ApexSecurity.frmSecurityGroups",
                "Company > Execute SQL...", "ApexSecurity.frmSQL");
        }

        [Fact]
        public void LeaveAndTimecardWindowsOpen()
        {
            Check(
                "Leave > Set Up Leave...", "PrivaFen.frmLeaveSetup",
                "Leave > Schedule Leave...", "ZaldeZo.frmLeaveUsed",
                "Leave > Enter Adjustment...", "PrivaFen.frmLeaveEarned",
                "Leave > Credit Hourly Earned Leave...", "ZaldeZo.frmLeaveBulkInsert",
                "Leave > Enter Timecards or Leave for Many Employees...", "ZaldeZo.frmLeaveBatch",
                "Leave > Leave Matrix...", "ZaldeZo.frmLeaveMonster",
                "Leave > Choices > Reasons for Leave...", "PrivaFen.frmReasons",
                "Leave > Choices > Reasons for Denial...", "PrivaFen.frmDenialReasons",
                "Leave > Choices > Types of Leave Approval...", "PrivaFen.frmLeaveApprovalTypes",
                "Leave > Choices > Leave Notes per Jurisdiction...", "PrivaFen.frmLeaveNotes",
                "Leave > Choices > RTW Items...", "PrivaFen.frmRTWItems",
                "Leave > Import Leave from CSV File...", "PrivaFen.frmLeaveImport",
                "Timecards > Credit Holiday...", "ZaldeZo.frmTimeBulkInsert",
                "Timecards > In / Out Timecards for Week / Payroll...", "ZaldeZo.frmLeaveBatch",
                "Timecards > Schemas...", "ZaldeZo.frmTimeSchemas",
                "Timecards > Types of Time...", "PrivaFen.frmTimeTypes",
                "Timecards > In / Out Status Choices...", "ZaldeZo.frmInOutStatuses",
                "Timecards > Import Time from CSV File...", "ZaldeZo.frmTimeImport");
        }

        [Fact]
        public void BenefitAndReceivableWindowsOpen()
        {
            Check(
                "Benefits > Insurance Enrollment Matrix...", "TalriRex.frmInsuranceMatrix",
                "Benefits > TDRP Enrollment Matrix...", "TalriRex.frmTDRPEnrollment",
                "Benefits > COBRA Qualifying Events...", "TalriRex.frmCOBRAQEs",
                "Benefits > List / Edit Benefits...", "TalriRex.frmBenefits",
                "Benefits > List / Edit Other Payroll Deductions...", "TalriRex.frmDeductions",
                "Benefits > Add Insurance Benefit...", "TalriRex.frmBenefit",
                "Benefits > Add Tax-Deferred Retirement Plan...", "TalriRex.frmTDRP",
                "Benefits > Import Employee Benefits from CSV File...", "TalriRex.frmBenefitImport",
                "Receivables > List / Edit Invoices...", "ObteMex.frmInvoices",
                "Receivables > List / Edit Invoice Templates...", "ObteMex.frmInvoiceTemplates",
                "Receivables > Open Invoice #...", "ObteMex.frmInvoiceNumber",
                "Receivables > Create Invoice...", "ObteMex.frmInvoice",
                "Receivables > Create Batch of Invoices...", "ObteMex.frmInvoicesBatch",
                "Receivables > List / Edit Payments...", "ObteMex.frmPayments",
                "Receivables > Record Payment...", "ObteMex.frmPayment",
                "Reports > Expenses and Liabilities > Expenses and Liabilities Detail...", "ZenlaBex.frmFilterEmployeePeriodExpenses");
        }

        // One report of each family: its filter form opens from the Reports menu.
        [Fact]
        public void ReportFilterWindowsOpen()
        {
            Check(
                "Reports > Modified Reports > Tabular Employee Report...", "ZenlaBex.frmFilter_CRA_Tabular",
                "Reports > Spreadsheets > Add Spreadsheet...", "GalneTec.frmCustomReport",
                "Reports > Benefits > Benefit Enrollment for One Employee...", "ZenlaBex.frmFilterEmployeeBenefitEnrollment",
                "Reports > Compensation > Actual Pay Ranges for Each Position...", "ZenlaBex.frmFilterPositionsPayRanges",
                "Reports > Employment > Turnover Summary...", "ZenlaBex.frmTurnoverSummaryFilter",
                "Reports > Employee Profile...", "ZenlaBex.frmFilterEmployeeProfile",
                "Reports > Leave Lists and Calendars > Leave Itemization and Summary for One Employee...", "ZenlaBex.frmFilterAdvancedLeaveForOne",
                "Reports > Leave Summaries > Accumulated Leave Summary...", "ZenlaBex.frmFilterEmployeesAccumulatedLeaveSummary",
                "Reports > Lost Time Analysis > Lost Time Analysis for Each Employee...", "ZenlaBex.frmFilterAdvancedAnalyzeLeaveEmployees",
                "Reports > Occurrences > Occurrences Detail...", "ZenlaBex.frmFilter_CRAE_OccurrenceD",
                "Reports > Timecards > Hours per Project...", "ZenlaBex.frmFilterAdvancedPeriodTimeByProject",
                "Reports > Performance Reviews > Performance Review History...", "ZenlaBex.frmFilter_CRAE_ReviewHistory",
                "Reports > Receivables > Advance Pay Employees...", "ZenlaBex.frmFilter_CRA_AdvancePay",
                "Reports > Licensing > Licensing History for One Employee...", "ZenlaBex.frmFilterEmployeeSub",
                "Reports > Training > Training History for One Employee...", "ZenlaBex.frmFilterAdvancedTrainingV95",
                "Reports > Birthdays > Birthday Calendar, One Month...", "ZenlaBex.frmFilterCalendarIYBirthday",
                "Reports > Tasks and Reminders > Tasks and Reminders...", "ZenlaBex.frmTaskFilter",
                "Reports > Audit Log...", "ZenlaBex.frmFilterAdvancedPeriodAuditLog");
        }

        // One report of each family runs from its menu through its filter dialog's Preview... into the
        // report viewer, over an employee with leave taken last month and an invoice, and one hired a year ago
        // with a task due. Benefit and expense reports run with their data in ReportLayouts.
        [Fact]
        public void AReportOfEachFamilyPreviewsInTheViewer()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                // The leave type is inserted first because the leave item refers to its ID. It is
                // deleted last, after the leave that uses it.
                int typeID = new LeaveType { Type = TestDatabase.Unique("Preview"), Abbreviation = "PV", Flags = LeaveTypeFlagEnum.Paid }.Insert(connection);
                int employeeID = Employees.Insert(connection, "", "Pat", "", TestDatabase.Unique("Previewed"), "", "");
                UsedLeave leave = new UsedLeave { DepartingEmployeeID = employeeID, Status = LOAStatusEnum.Approved, Requested = DateTime.Today };
                // The leave and its single item share one transaction, so they are committed
                // together.
                SqlTransaction transaction = connection.BeginTransaction();
                int leaveID = leave.Insert(transaction);
                // 4 * 3600 is 14,400 seconds, four hours of leave dated one month back, so it
                // falls in last month.
                new UsedLeaveItem { Date = DateTime.Today.AddMonths(-1), Seconds = 4 * 3600, TypeID = typeID }.Insert(transaction, leaveID);
                transaction.Commit();
                int veteranID = Employees.Insert(connection, "", "Val", "", TestDatabase.Unique("Veteran"), "", "");
                // Reusing the variable inside using disposes the second transaction. The first one
                // was committed and is left to the connection.
                using (transaction = connection.BeginTransaction())
                {
                    // A hire date one year ago gives the seniority and turnover reports a row to
                    // show.
                    Employees.Hire(transaction, veteranID, DateTime.Today.AddYears(-1));
                    transaction.Commit();
                }
                // The task is owned by the veteran and regards the first employee. Its occurrence
                // is due today, so the task report has something current.
                int taskID = new Task { OwnerID = veteranID, RegardingID = NullableInt.Int(employeeID), Text = "Return the badge" }.Insert(connection);
                new TaskOccurrence { Due = DateTime.Today }.Insert(connection, taskID);
                // The invoice uses the first template listed, so this throws when the database has
                // no invoice templates.
                int invoiceID = new Invoice { EmployeeID = employeeID, TemplateID = InvoiceTemplates.List(connection)[0].TemplateID, Due = DateTime.Today }.Insert(connection);
                new InvoiceDetail { Text = "Premium", Units = 1, UnitRate = 25, Order = 0 }.Insert(connection, invoiceID);
                const string viewer = "ZenlaBex.frmReportViewer";
                try
                {
                    // Preview mode runs each report's filter dialog into the viewer, and every
                    // path expects the same viewer window.
                    Check(true,
                        "Reports > Modified Reports > Tabular Employee Report...", viewer,
                        "Reports > Compensation > Salary Table...", viewer,
                        "Reports > Employment > Turnover Summary...", viewer,
                        "Reports > Employment > Turnover Detail, Hires...", viewer,
                        "Reports > Employee Profile...", viewer,
                        "Reports > Leave Lists and Calendars > Scheduled Leave...", viewer,
                        "Reports > Leave Summaries > Used Leave Summary...", viewer,
                        "Reports > Lost Time Analysis > Lost Time Analysis for Each Employee...", viewer,
                        "Reports > Timecards > Timecard Summary...", viewer,
                        "Reports > Performance Reviews > Performance Review Summary for Each Employee...", viewer,
                        "Reports > Receivables > Statements...", viewer,
                        "Reports > Certifications\\Immunizations > List People without Selected Certification\\Immunization...", viewer,
                        "Reports > Training > List People without Selected Training...", viewer,
                        "Reports > Seniority Anniversaries > Seniority Anniversary Calendar, One Month...", viewer,
                        "Reports > Tasks and Reminders > Tasks and Reminders...", viewer);
                }
                finally
                {
                    // Rows are deleted before the rows they refer to: the invoice and task before
                    // the employees, and the leave before its employee and leave type.
                    Invoices.Delete(connection, invoiceID);
                    Tasks.Delete(connection, taskID);
                    Employees.Delete(connection, veteranID);
                    UsedLeaves.Delete(connection, leaveID);
                    Employees.Delete(connection, employeeID);
                    LeaveTypes.Delete(connection, typeID, NullableInt.Null);
                }
            }
        }

        // A report copy saved under the Compensation menu is listed under Reports > Compensation, and
        // Employment History for Employee... stays an item that runs.
        [Fact]
        public void AReportCopySavedUnderCompensationIsListedThere()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                // The copy is saved before OpenMain, so the menus the main window builds can
                // include it.
                ReportTemplate4 copy = new ReportTemplate4 { Name = TestDatabase.Unique("Pay Copy"), BasisID = CustomReportBasisEnum.PaymentSummary,
                    ParentMenuID = CustomReportMenuEnum.Compensation };
                int copyID = copy.Insert(connection);
                frmMain main = OpenMain();
                try
                {
                    // Item already fails the test when the copy's entry is absent or appears
                    // twice, so reaching this assertion means it was found.
                    Assert.NotNull(Item(main.Menu, "Reports > Compensation > " + copy.Name + "..."));
                    // No sub-items means the entry is a leaf item that runs when clicked, not a
                    // submenu.
                    Assert.Equal(0, Item(main.Menu, "Reports > Employee Detail > Employment History for Employee...").MenuItems.Count);
                }
                finally
                {
                    main.Close();
                    main.Dispose();
                    TestDatabase.Pump(0.3);
                    // The template is deleted only after the main window is closed and its
                    // messages are pumped.
                    ReportTemplates3.Delete(connection, copyID);
                }
            }
        }

        [Fact]
        public void TaskCoursePositionProjectTerminalInjuryAndOccurrenceWindowsOpen()
        {
            // Leave > List Occurrences... expects the same occurrences window that the person
            // window's tardiness button opens.
            Check(
                "Tasks > List / Edit Tasks...", "ApexActivitiesCtls.frmTasks",
                "Tasks > Standard Tasks...", "ApexActivitiesCtls.frmStandardTasks",
                "Tasks > Reassign Tasks to New Owner...", "ApexActivitiesCtls.frmTaskReassign",
                "Training > Course Types...", "ApexCourseCtls.frmCourseTypes",
                "Training > Courses...", "ApexCourseCtls.frmCourses",
                "Training > Record Group Training...", "ApexCourseCtls.frmGroupTraining2",
                "Training > Training Matrix...", "ApexCourseCtls.frmCourseMatrix",
                "Projects > List / Edit Projects...", "ApexProjectCtls.frmProjects",
                "Projects > Add Project...", "ApexProjectCtls.frmProject",
                "Projects > Project Classes...", "ApexProjectCtls.frmProjectClasses",
                "Positions > List / Edit Positions...", "ApexRecruitmentCtls.frmPositions",
                "Positions > Add Position...", "ApexRecruitmentCtls.frmPosition",
                "Positions > Pay Tables...", "ApexRecruitmentCtls.frmPayTables",
                "Positions > Position Status Choices...", "ApexRecruitmentCtls.frmPositionStatuses",
                "Company > Choices > EEOC Job Category Choices...", "ApexRecruitmentCtls.frmJobCategories",
                "Company > Choices > EEOC Ethnicity Choices...", "ApexRecruitmentCtls.frmRaces",
                "Company > Choices > FLSA Status Choices...", "ApexRecruitmentCtls.frmFLSAStatuses",
                "Company > Choices > Form I-9 Status Choices...", "ApexRecruitmentCtls.frmI9Statuses",
                "Company > Choices > Marital Status Choices...", "ApexRecruitmentCtls.frmMaritalStatuses",
                "Timecards > Terminals...", "SolnoVio.frmTerminals",
                "Injuries > Record Injury...", "ApexInjuryCtls.frmInjury",
                "Injuries > List / Edit Injuries...", "ApexInjuryCtls.frmInjuries",
                "Leave > Record Occurrence...", "ApexOccurrenceCtls.frmOccurrence",
                "Leave > List Occurrences...", "ApexOccurrenceCtls.frmOccurrences");
        }
    }
}
