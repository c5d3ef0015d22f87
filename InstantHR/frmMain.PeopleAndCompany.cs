/*
 * Menu, toolbar and startup handlers of the main MDI window, for the people and company areas.
 * Most handlers show a modal maintenance or report-filter dialog owned by this window and pass it
 * the shared m_oGlobal; a few open modeless child windows and first check whether one is already
 * open. Opening a person goes through OpenPerson, which locks the person's row in the people grid.
 * MyOpenPerson then stores the person and tab in m_oAsyncOpenPerson, and MyOpenPerson2 reads them
 * to focus an existing person window or create a staggered new one. Show restores child windows
 * from user settings, and TryClosingChildren writes those settings back through
 * RememberOpenWindows before closing the children. Database reads open a short-lived connection
 * from m_oGlobal and close it before any dialog is shown.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.Web;
using System.Web.Services;
using System.Data.SqlClient;
using System.Security.Principal;
using System.Xml.Xsl;

using QuaroTo;
using WelleFen;
using PrisaTia;
using ApexSecurity;
using WellaRia;
using GarriTia;
using ObveMex;
using ApexCustomFieldCtls;
using ZaldeZo;
using ApexInjuryCtls;
using ObteMex;
using ApexExpenseCtls;
using SolnoVio;
using SelriVel;
using ApexHolidayCtls;
using ApexOrgCtls;
using ApexOccurrenceCtls;
using ApexRecruitmentCtls;
using ApexProjectCtls;
using ApexActivitiesCtls;
using ApexNoteCtls;
using PelreTia;
using NorneTo;
using TalriRex;
using ZenlaBex;
using ApexPeopleGridCtls;
using ApexCourseCtls;

namespace InstantHR
{
	public partial class frmMain: System.Windows.Forms.Form, QuaroTo.IRequeryUserField
	{
        #region Leave Types menu
        /// <summary>
        /// Shows the leave types dialog modally over this window; the using block disposes it once
        /// the dialog returns.
        /// </summary>
        private void mnuLeaveTypes_Click(object sender, System.EventArgs e)
        {
            using (PrivaFen.frmLeaveTypes frm = new PrivaFen.frmLeaveTypes())
            {
                frm.ShowDialog(this, m_oGlobal);
                frm.Dispose();
            }
        }

        /// <summary>
        /// Shows the leave plans dialog modally, like the leave types handler above.
        /// </summary>
        private void mnuLeavePlans_Click(object sender, System.EventArgs e)
        {
            using (PrivaFen.frmLeavePlans frm = new PrivaFen.frmLeavePlans())
            {
                frm.ShowDialog(this, this.m_oGlobal);
            }
        }
        #endregion
        #region Add Employee menu
        /// <summary>
        /// Event-handler entry point that always opens the new person's window after a save; the
        /// returned ID is discarded.
        /// </summary>
        private void AddEmployee(object sender, System.EventArgs e)
        {
            this.AddEmployee(true);
        }

        /// <summary>
        /// Returns the new employee's ID, or a null NullableInt when the user lacks create
        /// permission or closes the add dialog without saving. The connection for the permission
        /// check is closed before the dialog opens, so no connection is held while the user types.
        /// </summary>
        private NullableInt AddEmployee(bool openPerson)
        {
            CreateDeleteEnum eCreateDeletePermission;
            using (SqlConnection db = this.m_oGlobal.OpenConnection())
            {
                eCreateDeletePermission = WellaRia.Permissions.GetPermissionOnObjectForCurrentUser(db, PermissionObjectCDEnum.Employees);
            }

            NullableInt iID = new NullableInt();
            // CreateDeleteEnum is used as bit flags: the CanCreate bit alone decides, whatever
            // other bits are set.
            if ((eCreateDeletePermission & CreateDeleteEnum.CanCreate) == 0)
            {
                PrisaTia.StandardMsgs.Warn(this, "You lack create employee permission.", "Permission Denied");
            }
            else
            {
                // Declared outside the using block so the display name read from the dialog
                // survives the dialog's disposal.
                string sListAs = "";
                using (PelreTia.frmEmployeAdd frm = new PelreTia.frmEmployeAdd())
                {
                    frm.ShowDialog(this, m_oGlobal);
                    if (frm.Saved)
                    {
                        sListAs = frm.GetListAs();
                        iID.ID = frm.EmployeeID.ID;
                        iID.IsNull = false;
                    }
                }

                // iID is non-null only when the dialog reported Saved, so a cancelled add neither
                // opens a window nor requeries lists.
                if (!iID.IsNull)
                {
                    if (openPerson)
                    {
                        OpenPerson(iID.ID, PersonTabEnum.Info);
                    }
                    // Tells people lists that a person was added, passing the display name and new
                    // ID as a list item; this runs after the person window is opened when
                    // openPerson is true.
                    m_oGlobal.Syncs.PeopleSync.Requery(null, RequeryPeopleReasonEnum.Added, new WelleFen.ListItem(sListAs, iID.ID));
                }
            }
            return iID;
        }

        /// <summary>
        /// Inserts an employee straight from name parts and returns the ID from Employees.Insert;
        /// unlike AddEmployee it shows no dialog and does not requery people lists.
        /// </summary>
        private int InsertEmployee(string title, string first, string middle, string last, string suffix, string credentials)
        {
            int iEmployeeID;
            using (SqlConnection db = this.m_oGlobal.OpenConnection())
            {
                iEmployeeID = WellaRia.Employees.Insert(db, title, first, middle, last, suffix, credentials);
            }
            return iEmployeeID;
        }
        /// <summary>
        /// Public entry that opens a person on the Info tab through the same row-locking path.
        /// </summary>
        public void OpenPerson(int personID)
        {
            OpenPerson(personID, PersonTabEnum.Info);
        }

        /// <summary>
        /// The person's row must be locked in the people grid before a person window opens. If
        /// locking fails, the user is asked to save the grid; Yes saves and retries once, and any
        /// other answer leaves the person unopened.
        /// </summary>
        private void OpenPerson(int personID, PersonTabEnum tab)
        {
            WelleFen.Debug.AssertIfNull(m_oPeopleGridForm, "m_oPeopleGridForm");

            if (m_oPeopleGridForm.LockRowInGrid(personID))
            {
                MyOpenPerson(personID, tab);
            }
            else
            {
                DialogResult eReply = StandardMsgs.Ask(this, "You cannot open this person until you save your changes to the people grid. Do you want to save those changes now?", "Changes Not Saved");
                if (eReply == DialogResult.Yes)
                {
                    m_oPeopleGridForm.Save();

                    if (m_oPeopleGridForm.LockRowInGrid(personID))
                    {
                        MyOpenPerson(personID, tab);
                    }
                    else
                    {
                        // A second lock failure right after a save is treated as unexpected and
                        // raised as an exception rather than silently ignored.
                        throw new System.ApplicationException("Could not lock row after save.");
                    }
                }
            }
        }

        /// <summary>
        /// Same lock-then-open path, but lands on the Timecards tab.
        /// </summary>
        private void OpenPersonTimecards(int personID)
        {
            OpenPerson(personID, WellaRia.PersonTabEnum.Timecards);
        }

        /// <summary>
        /// MyOpenPerson2 takes no person or tab parameters, so Tab and PersonID must be set on
        /// m_oAsyncOpenPerson before it is called. The termination check then runs on whichever
        /// window it returns, new or reused.
        /// </summary>
        private void MyOpenPerson(int personID, PersonTabEnum tab)
        {
            WelleFen.Debug.AssertIfNull(m_oAsyncOpenPerson, "m_oAsyncOpenPerson");

            m_oAsyncOpenPerson.Tab = tab;
            m_oAsyncOpenPerson.PersonID = personID;

            frmPerson oForm2 = (frmPerson)this.MyOpenPerson2(null);
            WelleFen.Debug.AssertIfNull(oForm2, "oForm2");

            oForm2.MaybeShowTerminationWindow();
        }

        /// <summary>
        /// Ignores args and works only from m_oAsyncOpenPerson. It scans every MDI child once, both
        /// to find an open window for the person and to find the lowest staggered person window,
        /// and returns the reused or new frmPerson.
        /// </summary>
        public object MyOpenPerson2(object args)
        {
            WelleFen.Debug.AssertIfNull(m_oAsyncOpenPerson, "m_oAsyncOpenPerson");
            WelleFen.Debug.AssertIfNull(ctlPeopleExplorer1, "ctlPeopleExplorer1");
            
            // Try to find existing person window that was opened on this
            // person.
            frmPerson oPersonForm = null;

            // New windows are placed 24 pixels below the lowest qualifying person window. Starting
            // at -24 means a first window with nothing to stagger from gets top 0 (-24 + 24).
            const int iStagger = 24;
            int iLargestTop = 0 - iStagger;
            // Only person windows in Normal state with Top below 300 count for staggering.
            // Example: windows at tops 0 and 24 put the next at 48; one at 288 puts the next at
            // 312, and since 312 is not below 300, later windows keep landing at 312.
            foreach (Form oForm in MdiChildren)
            {
                frmPerson oPersonForm2 = oForm as frmPerson;
                if (oPersonForm2 != null)
                {
                    // Keep track of lowest person window for stagger
                    if (
                        iLargestTop < oPersonForm2.Top && 
                        oPersonForm2.Top < 300 && 
                        oPersonForm2.WindowState == FormWindowState.Normal)
                    {
                        iLargestTop = oPersonForm2.Top;
                    }


                    // Remember this person window in "oPersonForm".
                    // If window was already opened, it will be
                    // focused. Otherwise, oPersonForm will be null.
                    if (oPersonForm == null && oPersonForm2.PersonID == m_oAsyncOpenPerson.PersonID)
                    {
                        // The null check keeps the first matching window, so a second window on
                        // the same person is neither focused nor switched.
                        oPersonForm = oPersonForm2;

                        // Found! Move it to the front.
                        oPersonForm.BringToFront();
                        oPersonForm.Focus();

                        // An already open window is switched to the requested tab rather than
                        // reopened.
                        oPersonForm.GotoTab(m_oAsyncOpenPerson.Tab);

                        // In case person form was hidden for termination form to see behind.
                        oPersonForm.Visible = true;
                    }
                }
            }

            // If person window wasn't already opened, then open a new one.
            if (oPersonForm == null)
            {
                // The new window receives the people explorer, the people grid, OpenPerson as its
                // IntPersonTabDelegate callback and the staggered top position.
                oPersonForm = new frmPerson();
                oPersonForm.Show(
                    m_oGlobal,
                    m_oAsyncOpenPerson.PersonID,
                    this,
                    this.ctlPeopleExplorer1,
                    m_oPeopleGridForm,
                    m_oAsyncOpenPerson.Tab,
                    new IntPersonTabDelegate(OpenPerson),
                    iLargestTop + iStagger);
            }

            WelleFen.Debug.AssertIfNull(oPersonForm, "oPersonForm");


            // Tell caller (who needs to know if window was even opened)

            return oPersonForm;
        }

        #endregion
        #region Toggle or show / hide employee explorer
        /// <summary>
        /// Flips the explorer's visibility from the current menu check state.
        /// </summary>
        private void mnuViewPeopleExplorer_Click(object sender, System.EventArgs e)
        {
            ToggleEmployeesExplorer();
        }

        private void ToggleEmployeesExplorer()
        {
            ViewEmployeesExplorer(!this.mnuViewPeopleExplorer.Checked);
        }


        private void HideEmployeesExplorer()
        {
            ViewEmployeesExplorer(false);
        }


        /// <summary>
        /// Keeps the toolbar button, the menu check, the explorer and its splitter in step. The
        /// layout is resumed in finally, so a failing Requery does not leave layout suspended.
        /// </summary>
        private void ViewEmployeesExplorer(bool visible)
        {
            SuspendLayout();
            try
            {
                this.tbExplorer.Pushed = visible;
                this.mnuViewPeopleExplorer.Checked = visible;

                // A dirty explorer is requeried only when it is being shown, so a hidden explorer
                // defers its refresh until it becomes visible.
                if (visible && this.ctlPeopleExplorer1.Dirty)
                {
                    this.ctlPeopleExplorer1.Requery();
                }
                // Reads the menu check that was just set, so this equals visible.
                this.ctlPeopleExplorer1.Visible = this.mnuViewPeopleExplorer.Checked;
                this.splitter1.Visible = visible;
                if (this.splitter1.Visible)
                {
                    // Raising the splitter in z-order matters because WinForms docking places
                    // controls by z-order.
                    this.splitter1.BringToFront();
                }
            }
            finally
            {
                ResumeLayout();
            }
        }


        #endregion
        #region Company menu selections
        private void mnuCompanyChoicesCategories_Click(object sender, System.EventArgs e)
        {
            // Like most company handlers below, shows a modal maintenance dialog owned by this
            // window with m_oGlobal and disposes it when it closes.
            using (ApexRecruitmentCtls.frmJobCategories frm = new ApexRecruitmentCtls.frmJobCategories())
            {
                frm.ShowDialog(this, m_oGlobal);
            }
        }

        private void mnuReportsRecruitmentPositions_Click(object sender, System.EventArgs e)
        {

        }
        private void mnuCompanyUnions_Click(object sender, System.EventArgs e)
        {
            using (GarriTia.frmUnions frm = new GarriTia.frmUnions())
            {
                frm.ShowDialog(this, m_oGlobal);
            }
        }

        private void mnuCompanyTrainings_Click(object sender, System.EventArgs e)
        {
            using (GarriTia.frmTrainings frm = new GarriTia.frmTrainings())
            {
                frm.ShowDialog(this, m_oGlobal);
            }
        }

        private void mnuCompanyCertifications_Click(object sender, System.EventArgs e)
        {
            using (GarriTia.frmCertifications frm = new GarriTia.frmCertifications())
            {
                frm.ShowDialog(this, m_oGlobal);
            }
        }

        private void mnuEmployeeReviewRatingChoices_Click(object sender, System.EventArgs e)
        {
            using (ObveMex.frmEmployeeReviewRatings frm = new ObveMex.frmEmployeeReviewRatings())
            {
                frm.ShowDialog(this, m_oGlobal);
            }
        }


        private void mnuEmployeeReviewTypes_Click(object sender, System.EventArgs e)
        {
            using (ObveMex.frmEmployeeReviewTypes frm = new ObveMex.frmEmployeeReviewTypes())
            {
                frm.ShowDialog(this, m_oGlobal);
            }
        }


        private void mnuCompanyTests_Click(object sender, System.EventArgs e)
        {
            using (GarriTia.frmTests frm = new GarriTia.frmTests())
            {
                frm.ShowDialog(this, m_oGlobal);
            }
        }


        private void mnuCompanySkills_Click(object sender, System.EventArgs e)
        {
            using (GarriTia.frmSkills frm = new GarriTia.frmSkills())
            {
                frm.ShowDialog(this, m_oGlobal);
            }
        }

        private void mnuEmployeeSuccessionStages_Click(object sender, System.EventArgs e)
        {
            using (ObveMex.frmEmployeeSuccessorStages frm = new ObveMex.frmEmployeeSuccessorStages())
            {
                frm.ShowDialog(this, m_oGlobal);
            }
        }

        private void mnuRecruitmentPositions_Click(object sender, System.EventArgs e)
        {
            // A null result from SetFocusToFormIfAlreadyOpen is taken to mean no positions window
            // is open, so at most one is opened from here; otherwise the existing one is focused.
            if (WelleFen.WindowUtilities.SetFocusToFormIfAlreadyOpen(this, typeof(ApexRecruitmentCtls.frmPositions)) == null)
            {
                ApexRecruitmentCtls.frmPositions.Show(this, this.m_oGlobal);
            }
        }

        private void mnuCompanyDivisions_Click(object sender, System.EventArgs e)
        {
            using (ApexOrgCtls.frmDivisions frm = new ApexOrgCtls.frmDivisions())
            {
                frm.ShowDialog(this, m_oGlobal);
            }
        }


        private void mnuCompanyI9Statuses_Click(object sender, System.EventArgs e)
        {
            using (ApexRecruitmentCtls.frmI9Statuses frm = new ApexRecruitmentCtls.frmI9Statuses())
            {
                frm.ShowDialog(this, m_oGlobal);
            }
        }


        private void mnuCompanyMaritalStatuses_Click(object sender, System.EventArgs e)
        {
            using (ApexRecruitmentCtls.frmMaritalStatuses frm = new ApexRecruitmentCtls.frmMaritalStatuses())
            {
                frm.ShowDialog(this, m_oGlobal);
            }
        }


        private void mnuCompanyRaces_Click(object sender, System.EventArgs e)
        {
            using (ApexRecruitmentCtls.frmRaces frm = new ApexRecruitmentCtls.frmRaces())
            {
                frm.ShowDialog(this, m_oGlobal);
            }
        }


        private void mnuCompanyInjuryTypes_Click(object sender, System.EventArgs e)
        {
            using (ApexRecruitmentCtls.frmInjuryTypes frm = new ApexRecruitmentCtls.frmInjuryTypes())
            {
                frm.ShowDialog(this, m_oGlobal);
            }
        }

        private void mnuCompanyInjuryResults_Click(object sender, System.EventArgs e)
        {
            using (PelreTia.frmInjuryResults frm = new PelreTia.frmInjuryResults())
            {
                frm.ShowDialog(this, m_oGlobal);
            }
        }

        private void mnuCompanyDepartments_Click(object sender, System.EventArgs e)
        {
            using (ApexOrgCtls.frmDepartments frm = new ApexOrgCtls.frmDepartments())
            {
                frm.ShowDialog(this, m_oGlobal);
            }
        }


        private void mnuCompanyLocations_Click(object sender, System.EventArgs e)
        {
            // Same single-instance check as positions, but the locations window is created and
            // shown modelessly through its instance Show.
            if (WelleFen.WindowUtilities.SetFocusToFormIfAlreadyOpen(this, typeof(ApexOrgCtls.frmLocations)) == null)
            {
                ApexOrgCtls.frmLocations frm = new ApexOrgCtls.frmLocations();
                frm.Show(this, m_oGlobal);
            }
        }


        private void mnuCompanyShifts_Click(object sender, System.EventArgs e)
        {
            // Shows the shifts window directly, with no already-open check in this handler.
            ApexOrgCtls.frmShifts.Show(this, m_oGlobal);
        }


        private void mnuSecurityUsers_Click(object sender, System.EventArgs e)
        {
            // Single-instance check for the security groups window, opened modelessly.
            if (WelleFen.WindowUtilities.SetFocusToFormIfAlreadyOpen(this, typeof(ApexSecurity.frmSecurityGroups)) == null)
            {
                ApexSecurity.frmSecurityGroups.Show(this, m_oGlobal);
            }
        }


        /// <summary>
        /// Reconnecting is refused while any child window is open. After a successful logon dialog
        /// it reconnects, then reads the server version, the company custom value and DB-owner
        /// status on that same connection before refreshing.
        /// </summary>
        private void mnuLogon_Click(object sender, System.EventArgs e)
        {
            if (IsChildOpen())
            {
                PrisaTia.StandardMsgs.Inform("You cannot reconnect until you close all the open windows.", "Close Open Windows");
                return;
            }

            int serverVersion;
            int flags;

            using (frmLogon frm = new frmLogon())
            {

                if (frm.ShowDialog(this, m_oGlobal))
                {
                    bool isDBO;
                    using (SqlConnection db = this.m_oGlobal.OpenConnection())
                    {
                        m_oGlobal.Reconnect(db);
                        serverVersion = WellaRia.Company.GetServerVersion(db);

                        flags = Company.GetCustomValue(db);
                        isDBO = Permissions.IsCurrentUserDBOwner(db);
                    }
                    // Cached people state from the earlier connection is discarded before features
                    // are adjusted and the explorer is requeried.
                    m_oPeopleGridForm.Reset();
                    m_oGlobal.Syncs.PeopleSync.Clear();
                    RefreshOnReconnect();
                    AdjustFeatures(serverVersion, flags, isDBO);
                    // A hidden explorer is not requeried here.
                    if (this.ctlPeopleExplorer1.Visible)
                    {
                        this.ctlPeopleExplorer1.Requery();
                    }
                }
            }
        }
        #endregion
        /// <summary>
        /// Pre-selects the person from the active window, or none, and opens the profile report
        /// filter with all sections.
        /// </summary>
        private void mnuReportsEmployeeProfile_Click(object sender, System.EventArgs e)
        {
            NullableInt iPersonID = GetPersonIDFromForm();
            using (ZenlaBex.frmFilterEmployeeProfile frm = new ZenlaBex.frmFilterEmployeeProfile())
            {
                frm.ShowDialog(this,
                    this,
                    m_oGlobal,
                    true,
                    EmployeeProfileReportSectionEnum.All,
                    iPersonID);
            }
        }

        /// <summary>
        /// Continuing education report, filtered through AskEmployee.
        /// </summary>
        private void mnuReportsDetailContinuingEd_Click(object sender, System.EventArgs e)
        {
            AskEmployee(EmployeeProfileReportSectionEnum.ContinuingEducation, "Education");
        }
        /// <summary>
        /// Opens the equipment list window modelessly, with no single-instance check here.
        /// </summary>
        private void ListEquipment(object sender, System.EventArgs e)
        {
            PelreTia.frmEquipments.Show(this, m_oGlobal);
        }

        private void OpenEquipmentReport(object sender, System.EventArgs e)
        {
            // The saved equipment availability filter from user settings seeds the report filter
            // dialog.
            using (PelreTia.frmEquipmentFilterForm frm = new PelreTia.frmEquipmentFilterForm())
            {
                frm.ShowDialog(this, m_oGlobal, m_oGlobal.UserSettings.FilterEquipmentAvailability2);
            }
        }
        private void mnuEquipmentAdd_Click(object sender, System.EventArgs e)
        {
            // Opens the equipment editor for insert with no preset ID.
            using (PelreTia.frmEquipment frm = new PelreTia.frmEquipment())
            {
                frm.ShowDialogForInsert(this, m_oGlobal, NullableInt.Null);
            }
        }
        #region Company settings
        /// <summary>
        /// Opens company settings on the Company tab.
        /// </summary>
        private void mnuCompanySettings_Click(object sender, System.EventArgs e)
        {
            OpenCompanySettings();
        }

        private void OpenCompanySettings()
        {
            OpenCompanySettings(CompanySettingsTabEnum.Company);
        }


        /// <summary>
        /// Opens a leave batch window for one employee over the given start-to-stop range.
        /// </summary>
        private void OpenTimeForEmployee(int employeeID, System.DateTime start, System.DateTime stop)
        {
            ZaldeZo.frmLeaveBatch.Show( this, this.m_oGlobal, employeeID,start,stop);
        }


        /// <summary>
        /// Returns the settings dialog's result flags to the caller. Features are reloaded only
        /// when both Saved and FeaturesChanged are set; a save without feature changes, or a
        /// cancel, skips the reload.
        /// </summary>
        private OpenCompanySettingsReturnEnum OpenCompanySettings(CompanySettingsTabEnum tab)
        {
            OpenCompanySettingsReturnEnum eReturn = 
                NorneTo.frmCompany.ShowDialog(this, m_oGlobal, tab);

            if ((OpenCompanySettingsReturnEnum.Saved & eReturn) != 0 &&
                ((OpenCompanySettingsReturnEnum.FeaturesChanged & eReturn) != 0))
            {
                int iServerVersion;
                int iFlagValue;
                bool bIsDBO;
                using (SqlConnection db = this.m_oGlobal.OpenConnection())
                {
                    // Version, custom flag value and DB-owner status are read together, then the
                    // connection closes before AdjustFeatures runs.
                    iServerVersion = WellaRia.Company.GetServerVersion(db);
                    iFlagValue = WellaRia.Company.GetCustomValue(db);
                    bIsDBO = WellaRia.Permissions.IsCurrentUserDBOwner(db);
                }
                AdjustFeatures(iServerVersion, iFlagValue, bIsDBO);
                
                bool bAnyPersonsVisible = false;
                // Stops at the first person window; one is enough to warn that open people keep
                // their old feature layout.
                foreach (Form oForm in this.MdiChildren)
                {
                    if (oForm is frmPerson)
                    {
                        bAnyPersonsVisible = true;
                        break;
                    }
                }

                if (bAnyPersonsVisible)
                {
                    StandardMsgs.Inform(this, "Features will not be shown or hidden for currently open people. Close and reopen the people to see the changes.", "Settings Saved");
                }
            }

            return eReturn;
        }
        #endregion
        #region Timeperiod timecard summary menu
        private void mnuTimeCardSummary_Click(object sender, System.EventArgs e)
        {
            // Shows the time period timecard summary filter dialog.
            using (ZenlaBex.frmFilterTimeSummary frm = new ZenlaBex.frmFilterTimeSummary())
            {
                frm.ShowDialog(this, m_oGlobal);
            }
        }
        #endregion
        #region Closing the main window
        /// <summary>
        /// Returns true only when every child window closed. Settings are saved first, while the
        /// children still exist, because RememberOpenWindows reads them from MdiChildren.
        /// </summary>
        private bool TryClosingChildren()
        {
            RememberOpenWindows();

            // MdiChildren returns an array, so closing forms inside the loop does not change what
            // is iterated.
            foreach (Form oForm in this.MdiChildren)
            {
                oForm.Close();
            }

            bool bCouldCloseAll = true;
            // A child still visible after Close is taken as one that cancelled its own closing.
            foreach (Form oForm in this.MdiChildren)
            {
                if (oForm.Visible)
                {
                    bCouldCloseAll = false;
                    break;
                }
            }

            // Company flags are written back only after every child closed and only when m_oGlobal
            // exists.
            if (bCouldCloseAll && this.m_oGlobal != null)
            {
                using (SqlConnection db = this.m_oGlobal.OpenConnection())
                {
                    WellaRia.Company.UpdateFlags(db, this.m_oGlobal.Flags);
                }
            }

            return bCouldCloseAll;
        }


        /// <summary>
        /// Captures explorer, toolbar, main window and child window state into user settings so the
        /// next Show can restore them. A FriendlyException is routed to the application's thread
        /// exception handler, so the close can still go ahead; settings after the failing step are
        /// not saved.
        /// </summary>
        private void RememberOpenWindows()
        {
            try
            {
                m_oGlobal.UserSettings.ShowPeopleExplorer = this.mnuViewPeopleExplorer.Checked;
                m_oGlobal.UserSettings.ToolbarVisible = this.toolBar1.Visible;

                if (this.mnuViewPeopleExplorer.Checked)
                {
                    // The explorer's view is stored only while the explorer is shown, so a hidden
                    // explorer keeps the earlier stored view.
                    m_oGlobal.UserSettings.PeopleView = this.ctlPeopleExplorer1.View;
                }

                m_oGlobal.UserSettings.MainWindow.Save(this);

                bool bLookForTodos = false;
                // Starts null. Each person window overwrites it, so the last person window in
                // MdiChildren order is the one recorded for reopening.
                NullableInt iPersonID = new NullableInt();
                ZaldeZo.frmLeaveMonster oFormMonster = null;
                frmLeaveBatch oFormBatch = null;
                foreach (Form oForm in this.MdiChildren)
                {
                    if (oForm is ApexActivitiesCtls.frmTasks)
                    {
                        bLookForTodos = true;
                    }

                    if (oForm is frmPerson)
                    {
                        iPersonID.ID = ((frmPerson)oForm).PersonID;
                    }

                    if (oForm is ZaldeZo.frmLeaveMonster)
                    {
                        oFormMonster = (ZaldeZo.frmLeaveMonster)oForm;
                    }

                    // A leave batch window counts only when ShowingInOut is set; other leave batch
                    // windows are not remembered.
                    if (oForm is ZaldeZo.frmLeaveBatch && ((ZaldeZo.frmLeaveBatch)oForm).ShowingInOut)
                    {
                        oFormBatch = (frmLeaveBatch)oForm;
                    }
                }

                m_oGlobal.UserSettings.ShowTodos = bLookForTodos;

                
                m_oGlobal.UserSettings.PeopleGrid.Save(m_oPeopleGridForm);
                // With no template on the grid, the previously stored template ID is left as it
                // was.
                if (!m_oPeopleGridForm.TemplateID.IsNull)
                {
                    m_oGlobal.UserSettings.PeopleGridTemplateID = m_oPeopleGridForm.TemplateID.ID;
                }

                // Null is passed when no leave window of that type was found.
                m_oGlobal.UserSettings.LeaveGrid.Save(oFormMonster);

                m_oGlobal.UserSettings.LeaveBatch.Save(oFormBatch);
                
                m_oGlobal.UserSettings.ShowPersonID = iPersonID;

                m_oGlobal.UserSettings.Save();

                // Save to user settings their last database update directory
                // in case they roam from one terminal to another.
                m_oGlobal.UserSettings2.SetLocalUpdateFolderIfItExists(m_oGlobal.CompanyFolder.RootPath);

                m_oGlobal.UserSettings2.Save();
            }
            catch (WelleFen.FriendlyException ex)
            {
                System.Windows.Forms.Application.OnThreadException(ex);
            }
        }
        #endregion
        #region Leave Scheduling menu
        /// <summary>
        /// Menu route to recording used paid leave.
        /// </summary>
        private void mnuLeaveSchedulePaid_Click(object sender, System.EventArgs e)
        {
            AddUsedPaidLeave();
        }

        /// <summary>
        /// Opens a modeless used-leave window for insert, preset to the person of the active window
        /// if any. The final false is what distinguishes this from the FML handler, which passes
        /// true.
        /// </summary>
        private void AddUsedPaidLeave()
        {
            frmLeaveUsed frm = new frmLeaveUsed();
            frm.ShowForInsert(this, m_oGlobal, GetPersonIDFromForm(), false);
        }

        private void mnuLeaveFML_Click(object sender, System.EventArgs e)
        {
            // Same as paid leave, but passes true for the final flag.
            frmLeaveUsed frm = new frmLeaveUsed();
            frm.ShowForInsert(this, m_oGlobal, GetPersonIDFromForm(), true);
        }
        #endregion
        #region Record tardy menu

        /// <summary>
        /// Menu route to recording a tardy.
        /// </summary>
        private void mnuTardinessRecord_Click(object sender, System.EventArgs e)
        {
            AddTardy();
        }

        private void AddTardy()
        {
            // Opens the occurrence dialog for insert with both IDs left null.
            using (ApexOccurrenceCtls.frmOccurrence frm = new ApexOccurrenceCtls.frmOccurrence())
            {
                frm.ShowDialogForInsert(this, m_oGlobal, NullableInt.Null, NullableInt.Null);
            }
        }
        #endregion
        #region License
        /// <summary>
        /// Read-only pass-through to the license held by m_oGlobal.
        /// </summary>
        public WellaRia.License License
        {
            get { return this.m_oGlobal.License; }
        }
        #endregion

        /// <summary>
        /// Focuses an open used-leave window already showing this leave ID, else opens one for
        /// update; the first match wins.
        /// </summary>
        private void OpenLeave(int leaveID)
        {
            bool bShowForm = true;
            foreach (Form oForm in this.MdiChildren)
            {
                frmLeaveUsed oLeaveForm = oForm as frmLeaveUsed;
                if (oLeaveForm != null && oLeaveForm.LeaveID.Equals(leaveID))
                {
                    bShowForm = false;
                    oLeaveForm.BringToFront();
                    break;
                }
            }

            if (bShowForm)
            {
                frmLeaveUsed frm = new frmLeaveUsed();
                frm.ShowForUpdate(this, m_oGlobal, leaveID);
            }
        }

        /// <summary>
        /// Hides Form.Show, so only calls made through a frmMain reference run this restore logic.
        /// The base window is shown before child windows open. When no user settings exist yet,
        /// every optional window below is opened.
        /// </summary>
        public new void Show()
        {
            base.Show();

            // Checked before SizeWindow or any other settings use, so the first-run state is seen
            // as it was at startup.
            bool bIsNewUISettings = !m_oGlobal.UserSettings.Exists();

            m_oGlobal.UserSettings.MainWindow.SizeWindow(this);
            
            bool appIsDBO;
            using (SqlConnection db = this.m_oGlobal.OpenConnection())
            {
                int iVersion = Company.GetServerVersion(db);
                appIsDBO = Permissions.IsCurrentUserDBOwner(db);
            }

            // The show-wizard company flag with a DBO logon opens the company setup wizard before
            // the other windows.
            if (appIsDBO && (m_oGlobal.Flags & CompanyFlagEnum.ShowWizardOnStartup) != 0)
            {
                OpenCompanySetupWizard();
            }
            
            if (bIsNewUISettings || m_oGlobal.UserSettings.PeopleGrid.Visible)
            {
                this.OpenPeopleGrid(m_oGlobal.UserSettings.PeopleGridTemplateID);
                m_oGlobal.UserSettings.PeopleGrid.SizeWindow(m_oPeopleGridForm);
            }

            // Without first-run settings, the leave batch window reopens only if it was visible
            // and the license is one of the two listed product IDs; on first run it opens whatever
            // the product.
            if (bIsNewUISettings || (m_oGlobal.UserSettings.LeaveBatch.Visible &&
                (m_oGlobal.License.ProductID == WellaRia.ProductEnum.InstantHR ||
                m_oGlobal.License.ProductID == WellaRia.ProductEnum.InstantLeave)))
            {
                ZaldeZo.frmLeaveBatch frm = ZaldeZo.frmLeaveBatch.ShowInOut(this, m_oGlobal);
                m_oGlobal.UserSettings.LeaveBatch.SizeWindow(frm);
            }

            if (bIsNewUISettings || !m_oGlobal.UserSettings.ShowPersonID.IsNull)
            {
                bool personExists = false;
                using (SqlConnection db = this.m_oGlobal.OpenConnection())
                {
                    personExists = WellaRia.People.DoesPersonExist(db, m_oGlobal.UserSettings.ShowPersonID.ID);
                }
                // The saved person is reopened only if still present in the database, so a deleted
                // person is skipped rather than failing the lock path.
                if (personExists)
                {
                    OpenPerson(m_oGlobal.UserSettings.ShowPersonID.ID);
                }
            }

            if (bIsNewUISettings || m_oGlobal.UserSettings.LeaveGrid.Visible)
            {
                // The leave grid receives OpenPersonLeave, so people opened from it land on the
                // Leave tab.
                ZaldeZo.frmLeaveMonster frm = ZaldeZo.frmLeaveMonster.Show(this, m_oGlobal, new IntDelegate(OpenPersonLeave));
                m_oGlobal.UserSettings.LeaveGrid.SizeWindow(frm);
            }

            if (bIsNewUISettings || m_oGlobal.UserSettings.ShowTodos)
            {
                ListTasks();
            }
        }

        /// <summary>
        /// Opens a person on the Leave tab through the row-locking path.
        /// </summary>
        public void OpenPersonLeave(int personID)
        {
            OpenPerson(personID, PersonTabEnum.Leave);
        }

        /// <summary>
        /// Returns the person selected in the people grid when the grid is active, the window's
        /// person when a person window is active, and null otherwise, such as when a leave window
        /// is active.
        /// </summary>
        private NullableInt GetPersonIDFromForm()
        {
            NullableInt iPersonID = new NullableInt();

            Form oActiveForm = this.ActiveMdiChild;
            if (oActiveForm == this.m_oPeopleGridForm)
            {
                m_oPeopleGridForm.PersonID.CopyTo(iPersonID);
            }
            else if (oActiveForm != null && oActiveForm is frmPerson)
            {
                iPersonID.ID = ((frmPerson)oActiveForm).PersonID;
            }

            return iPersonID;
        }

        /// <summary>
        /// Takes the period from the active leave grid or person window, falling back to the user's
        /// saved leave history period.
        /// </summary>
        private WellaRia.PeriodOptionEnum GetPeriodOptionFromForm()
        {
            WellaRia.PeriodOptionEnum ePeriod;

            Form oActiveForm = this.ActiveMdiChild;
            if (oActiveForm is ZaldeZo.frmLeaveMonster)
            {
                ZaldeZo.frmLeaveMonster oLeaveMonster = (ZaldeZo.frmLeaveMonster)oActiveForm;
                ePeriod = oLeaveMonster.LeaveFilterPeriod.Option;
            }
            else if (oActiveForm != null && oActiveForm is frmPerson)
            {
                ePeriod = ((frmPerson)oActiveForm).LeaveFilterPeriod.Option;
            }
            else
            {
                ePeriod = m_oGlobal.UserSettings.LeaveHistoryFilterPeriod;
            }

            return ePeriod;
        }


        /// <summary>
        /// Performance reviews on a server version of 183 or higher use the review history filter
        /// seeded with the default saved settings. Every other section, and older servers, use the
        /// generic employee filter with the caption given.
        /// </summary>
        private void AskEmployee(EmployeeProfileReportSectionEnum sectionMask, string caption)
        {
            NullableInt iPersonID = GetPersonIDFromForm();
            if (sectionMask == EmployeeProfileReportSectionEnum.PerformanceReviews && m_oGlobal.GetServerVersion() >= 183)
            {
                // Get or create ReviewHistoryReportSettings record. 
                ReviewHistoryReportSettings oReviewHistorySettings;
                using (SqlConnection db = m_oGlobal.OpenConnection())
                {
                    // The default settings are loaded, and the connection closed, before the
                    // filter dialog opens.
                    oReviewHistorySettings = ReviewHistoryReportSettings.SelectDefault(db);
                }
                using (frmFilter_CRAE_ReviewHistory frm = new frmFilter_CRAE_ReviewHistory())
                {
                    frm.ShowDialog(this, m_oGlobal, oReviewHistorySettings, iPersonID);
                }
            }
            else
            {
                using (frmFilterEmployeeSub frm = new frmFilterEmployeeSub())
                {
                    frm.ShowDialog(this, m_oGlobal, iPersonID, sectionMask, caption, TriState.True);
                }
            }
        }

        /// <summary>
        /// Same as AskEmployee's generic path, but the filter dialog also asks for a period.
        /// </summary>
        private void AskEmployeeDate(EmployeeProfileReportSectionEnum sectionMask, string caption)
        {
            NullableInt iPersonID = GetPersonIDFromForm();
            
            using (frmFilterEmployeeSubPeriod frm = new frmFilterEmployeeSubPeriod())
            {
                frm.ShowDialog(this, m_oGlobal, iPersonID, sectionMask, caption, TriState.True);
            }
        }

        private void mnuEmployeeDetailCommunication_Click(object sender, System.EventArgs e)
        {
            AskEmployeeDate(EmployeeProfileReportSectionEnum.Notes, "Notes");
        }

        private void mnuEmployeeDetailCompensationHistory_Click(object sender, System.EventArgs e)
        {
            // With no person selected, a null ID is passed to SelectDefaultForEmployee.
            NullableInt iPersonID = GetPersonIDFromForm();

            // Get or create EmployeeCompensationReportSettings record. 
            EmployeeCompensationReportSettings oCompensationSettings;
            using (SqlConnection db = m_oGlobal.OpenConnection())
            {
                oCompensationSettings = EmployeeCompensationReportSettings.SelectDefaultForEmployee(db, iPersonID);
            }
            using (frmFilter_CRAE_EmployeeCompensation frm = new frmFilter_CRAE_EmployeeCompensation())
            {
                frm.ShowDialog(this, m_oGlobal, oCompensationSettings, false);
            }
        }
        private void mnuEmployeeDetailEducationCertification_Click(object sender, System.EventArgs e)
        {
            AskEmployee(EmployeeProfileReportSectionEnum.Certifications, "Education");
        }

        private void mnuEmployeeDetailImmigration_Click(object sender, System.EventArgs e)
        {
            AskEmployee(EmployeeProfileReportSectionEnum.PersonalInfoAndImmigration, "Immigration");
        }

        private void mnuEmployeeDetailSkills_Click(object sender, System.EventArgs e)
        {
            AskEmployee(EmployeeProfileReportSectionEnum.Skills, "Skills");
        }

        private void mnuEmployeeDetailSuccessionPlanning_Click(object sender, System.EventArgs e)
        {
            AskEmployee(EmployeeProfileReportSectionEnum.SuccessionPlanning, "Succession Planning");
        }

        private void mnuEmployeeDetailTest_Click(object sender, System.EventArgs e)
        {
            AskEmployee(EmployeeProfileReportSectionEnum.TestResults, "Tests");
        }

        private void mnuEmployeeDetailTimecardSummary_Click(object sender, System.EventArgs e)
        {
            // Opens the same timecard summary filter as the Timeperiod menu item.
            using (ZenlaBex.frmFilterTimeSummary frm = new ZenlaBex.frmFilterTimeSummary())
            {
                frm.ShowDialog(this, m_oGlobal);
            }
        }
    }
}
