/*
 * Shows a modal dialog for the company's settings: flags, the settings row, employer IDs, time
 * policy, the default time schema, features, folders, audit settings and user preferences. The
 * static ShowDialog checks db_owner membership, builds the form and calls MyShowDialog, which
 * loads every control and then blocks in the base ShowDialog. Edits raise control events that set
 * a dirty flag for one group and enable Apply. Apply, or a Save answer in the closing prompt,
 * calls Save. Save writes only the dirty groups in one SQL transaction, then updates the cached
 * copies in m_oGlobal and clears the flags. After the dialog closes, the caller reads Saved and
 * FeaturesChanged, which the static ShowDialog turns into its return value.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using WelleFen;
using QuaroTo;
using PrisaTia;
using WellaRia;
using ApexOrgCtls;

namespace NorneTo
{
    /// <summary>
    /// Open it through the static ShowDialog rather than the constructor. MyShowDialog is what
    /// assigns m_oGlobal, which the handlers and Save all dereference.
    /// </summary>
    public class frmCompany : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.TabPage tpFolder;
        private PelreTia.ctlSharedFolder ctlRoot;
        private System.Windows.Forms.TabPage tpCurrency;
        private PelreTia.ctlCurrency ctlCurrency1;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TabPage tpReminder;
        private PelreTia.ctlReminders ctlReminders1;
        /// <summary>
        /// Assigned in MyShowDialog. It supplies connections and the cached flags, settings,
        /// features and folder that loading reads and Save updates.
        /// </summary>
        private Global m_oGlobal;
        /// <summary>
        /// Reset at the start of MyShowDialog and set at the end of each Save that completes. Once
        /// one Apply succeeds it stays true, even if later edits are discarded on close.
        /// </summary>
        public bool Saved = false;
        private PelreTia.ctlCustom ctlCustom1;
        private System.Windows.Forms.TabPage tpFeatures;
        private PelreTia.ctlCom ctlCom1;
        private System.Windows.Forms.TabPage tpCompanyID;
        private PelreTia.ctlCompIDs ctlCompIDs1;
        private PelreTia.ctlCompanyYears ctlYears;
        private System.Windows.Forms.Button btnLocations;
        private System.Windows.Forms.LinkLabel lnkTipClass;
        private System.Windows.Forms.CheckBox chkAutoUpdate;
        private PelreTia.ctlTaskEmail ctlTaskEmail1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtProjectLabel;
        private SelriVel.ctlSelectTimeSchema ctlTimeSchemaID;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btnTimeSchemas;
        private System.Windows.Forms.Button btnTour;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private SelriVel.ctlSelectTimeType ctlOTTypeID;
        private SelriVel.ctlSelectTimeType ctlHolidayTypeID;
        private SelriVel.ctlSelectTimeType ctlWeekendTypeID;
        private System.Windows.Forms.TabPage tpGeneral;
        private ZaldeZo.ctlTimeRounding ctlRound;
        private System.Windows.Forms.TabPage tpAudits;
        private ApexSecurity.ctlAuditSettings ctlAuditSettings1;
        private PrisaTia.ctlAxNUD ctlAuditPurge;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label7;
        private ctlHoursRounding ctlInterpolate;
        private System.Windows.Forms.CheckBox chkPPE;
        private System.Windows.Forms.TabPage tpPreferences;
        private PelreTia.ctlPreferences ctlPreferences1;
        private TabControl tabControl1;
        private TabPage tpRounding;
        private TabPage tpTime;
        private ctlMissedPunchBehavior ctlPunches;
        private System.Windows.Forms.CheckBox chk24;
        private CheckBox chkExpenseKM;
        private NumericUpDown nudMiReimburse;
        private Label label8;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Builds the designer controls only. No data is loaded until MyShowDialog runs.
        /// </summary>
        public frmCompany()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }


        /// <summary>
        /// Checks db_owner membership with a short-lived connection before building the form. The
        /// result combines Saved and FeaturesChanged bits. It is 0 when permission is denied or
        /// nothing was saved.
        /// </summary>
        public static OpenCompanySettingsReturnEnum ShowDialog(IWin32Window owner, Global global, CompanySettingsTabEnum page)
        {
            bool isOwner;
            using (SqlConnection conn = global.OpenConnection())
            {
                isOwner = Permissions.IsCurrentUserDBOwner(conn);
            }
            if (isOwner)
            {
                // Bits are added with |=. For example, an Apply that also changed features gives
                // Saved | FeaturesChanged, and closing without saving gives 0.
                OpenCompanySettingsReturnEnum retVal = 0;
                using (frmCompany frm = new frmCompany())
                {
                    // Blocks until the form closes. Saved and FeaturesChanged are read afterwards,
                    // while frm is still inside the using block.
                    frm.MyShowDialog(owner, global, page);
                    if (frm.Saved)
                        retVal |= OpenCompanySettingsReturnEnum.Saved;
                    if (frm.FeaturesChanged)
                        retVal |= OpenCompanySettingsReturnEnum.FeaturesChanged;
                }
                return retVal;
            }
            PrisaTia.StandardMsgs.Inform(owner,
                "Only system administrators and members of db_owner can open company settings.", "Permission Denied");
            return 0;
        }


        /// <summary>
        /// Loads every control from m_oGlobal and the database, then shows the form modally.
        /// </summary>
        private void MyShowDialog(IWin32Window owner, Global global, CompanySettingsTabEnum page)
        {
            // Cleared so the caller sees true only if a Save completes during this showing.
            Saved = false;

            this.m_oGlobal = global;

            // Detach the handler while loading the stored value. The handler writes straight to
            // UserSettings2, so a load must not count as a user change.
            chkAutoUpdate.CheckedChanged -= new System.EventHandler(this.chkAutoUpdate_CheckedChanged);
            // This setting is applied the moment the box is toggled. It is not part of Save or the
            // transaction, and Close does not undo it.
            chkAutoUpdate.Checked = m_oGlobal.UserSettings2.AutoUpdate;
            chkAutoUpdate.CheckedChanged += new System.EventHandler(this.chkAutoUpdate_CheckedChanged);

            // The box is the inverse of the flag: it is checked when DontRoundThirdsOfHoursToTensOfMinutes is
            // clear. Save inverts it again.
            ctlInterpolate.Checked = ( (int)m_oGlobal.Flags & (int)CompanyFlagEnum.DontRoundThirdsOfHoursToTensOfMinutes ) == 0;

            // When neither bit is set, behaviorEnum stays 0 (ZeroOutTime). If both bits are set,
            // DoNothing wins because it is tested first.
            PunchBehaviorEnum behaviorEnum = 0;
            if ( ( (int)m_oGlobal.Flags & (int)CompanyFlagEnum.MissedPunchDoNothing ) != 0 )
                behaviorEnum = PunchBehaviorEnum.DoNothing;
            else if ( ( (int)m_oGlobal.Flags & (int)CompanyFlagEnum.MissedPunchEndShift ) != 0 )
                behaviorEnum = PunchBehaviorEnum.ClockOutAtEndOfShift;

            // Passes both the missed-punch behaviour and the maximum shift length. Save reads both
            // back through GetSettings.
            ctlPunches.LoadSettings(behaviorEnum, m_oGlobal.CompanySettings.MaxShiftSeconds);


            // Any other page value, including those not listed, opens the folder tab.
            switch (page)
            {
                case CompanySettingsTabEnum.Features:
                    tabControl1.SelectedTab = tpFeatures;
                    break;
                case CompanySettingsTabEnum.Currency:
                    tabControl1.SelectedTab = tpCurrency;
                    break;
                case CompanySettingsTabEnum.Reminder:
                    tabControl1.SelectedTab = tpReminder;
                    break;
                case CompanySettingsTabEnum.Rounding:
                    tabControl1.SelectedTab = tpRounding;
                    break;
                case CompanySettingsTabEnum.General:
                    tabControl1.SelectedTab = tpGeneral;
                    break;
                case CompanySettingsTabEnum.Audit:
                    tabControl1.SelectedTab = tpAudits;
                    break;
                default:
                    tabControl1.SelectedTab = tpFolder;
                    break;
            }

            // These Init calls give each selector m_oGlobal before their Requery calls inside the
            // connection block below.
            ctlTimeSchemaID.Init(m_oGlobal);
            ctlOTTypeID.Init(m_oGlobal);
            ctlHolidayTypeID.Init(m_oGlobal);
            ctlWeekendTypeID.Init(m_oGlobal);
            ctlPreferences1.Init(m_oGlobal);
            CompanyIDs ids;
            TimePolicy policy;

            // One connection serves every read during loading. It is disposed before the dialog is
            // shown, so no connection stays open while the user edits.
            using (SqlConnection conn = this.m_oGlobal.OpenConnection())
            {
                ids = CompanyIDs.Select(conn);
                ctlTaskEmail1.Init(conn);
                ctlTimeSchemaID.Requery();
                // Setting the selection in code does not set m_fDirtySchemaID. Only the
                // SelectionChangeCommitted handler sets it, and a ComboBox raises that event only
                // for user selections.
                ctlTimeSchemaID.SelectedInt = TimeSchemas.GetDefault(conn);
                ctlOTTypeID.Requery("<Disabled>");
                ctlHolidayTypeID.Requery("<Disabled>");
                ctlWeekendTypeID.Requery("<Disabled>");

                // The policy is read here but applied to the three selectors after the connection
                // closes, once their lists are filled.
                policy = TimePolicy.Select(conn);
                ctlCustom1.Init(conn);
                ctlAuditSettings1.Requery(conn);
            }
            ctlPreferences1.Requery();

            chkExpenseKM.Checked = m_oGlobal.CompanySettings.ExpenseKM;
            // The stored rate must fit the control's range, which the designer leaves at the
            // NumericUpDown default of 0 to 100. A value outside it makes the setter throw.
            nudMiReimburse.Value = m_oGlobal.CompanySettings.ExpenseMileageReimbursement;
            chk24.Checked = m_oGlobal.CompanySettings.Timecard24Limit;

            // These handlers are attached only after the stored values are loaded. Otherwise
            // loading would mark the company dirty and enable Apply.
            nudMiReimburse.ValueChanged += EnableSave;
            nudMiReimburse.TextChanged += EnableSave;
            chkExpenseKM.CheckedChanged += EnableSave;
            chk24.CheckedChanged += EnableSave;

            // These assignments do not mark the time policy dirty. Only the
            // SelectionChangeCommitted handler shared by the three combos does that.
            ctlOTTypeID.SelectedID = policy.OTTimeTypeID;
            ctlHolidayTypeID.SelectedID = policy.HolidayTimeTypeID;
            ctlWeekendTypeID.SelectedID = policy.WeekendTimeTypeID;

            // Replaces the Path set in the designer with the stored root path. Save writes
            // ctlRoot.Path back and copies it into the cached CompanyFolder.
            ctlRoot.Init( m_oGlobal.CompanyFolder.RootPath, m_oGlobal );
            ctlReminders1.Init(m_oGlobal);
            ctlCurrency1.Currency = m_oGlobal.CompanySettings.Currency;
            ctlRound.SetValues(m_oGlobal.CompanySettings.TimecardFlags, m_oGlobal.CompanySettings.TimecardRoundingSeconds);
            ctlCustom1.Features = m_oGlobal.Features;
            ctlCom1.Init( m_oGlobal);
            txtProjectLabel.Text = m_oGlobal.CompanySettings.ProjectLabel;
            txtProjectLabel.TextChanged += new EventHandler(EnableSave);
            // Save writes this bit back only inside the company-settings block. EnableSave,
            // attached to this box just below, sets the flag that runs that block.
            chkPPE.Checked = ( (int)m_oGlobal.Flags & (int)WellaRia.CompanyFlagEnum.LeavePPE ) != 0;
            chkPPE.CheckedChanged += new EventHandler(EnableSave);
            // Filled even when ShowHideEmployerIDTab later removes the tab. If m_fDirtyIDs is set,
            // Save writes these loaded values, not blanks.
            ctlCompIDs1.DUNS = ids.DUNS;
            ctlCompIDs1.EEOCompany = ids.EEOCompany;
            ctlCompIDs1.EmployerID = ids.EmployerID;
            ctlCompIDs1.NAICS = ids.NAICS;
            ctlCompIDs1.SIC = ids.SIC;

            // Replaces the designer default of 1 for every day and month. Changes raise
            // ValueChanged, which the designer routes to ctlCom1_ValueChanged.
            ctlYears.FiscalDay = m_oGlobal.CompanySettings.FiscalYearStartDay;
            ctlYears.FiscalMonth = m_oGlobal.CompanySettings.FiscalYearStartMonth;
            ctlYears.AdministrativeDay = m_oGlobal.CompanySettings.AdminYearStartDay;
            ctlYears.AdministrativeMonth = m_oGlobal.CompanySettings.AdminYearStartMonth;
            ctlYears.OperationalDay = m_oGlobal.CompanySettings.OpYearStartDay;
            ctlYears.OperationalMonth = m_oGlobal.CompanySettings.OpYearStartMonth;
            // The field is loaded here, edited by reference in btnTour_Click and written in Save's
            // company-settings block.
            this.TODOption = m_oGlobal.CompanySettings.TODOption;

            // Days are wrapped in a NullableDecimal for the control. Save reads them back with
            // .Int.
            ctlAuditPurge.Value = NullableDecimal.FromInt(m_oGlobal.CompanySettings.AuditPurgeDays);

            // Shows the Employer ID tab only when the EmployerEEOIDs feature is on.
            ShowHideEmployerIDTab();

            // Blocks until the form closes. The Load handler makes the tab control visible once
            // the window appears.
            base.ShowDialog(owner);
        }

        /// <summary>
        /// The Apply button has no DialogResult, so the form stays open after saving. An exception
        /// from Save leaves this handler uncaught.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            Save();
        }

        private void ShowHideEmployerIDTab()
        {
            // The tab is added or removed to match the feature bit. Repeated calls are harmless.
            bool bShouldShow = (m_oGlobal.Features & FeatureEnum.EmployerEEOIDs) != 0;
            bool bAlreadyShowing = tabControl1.TabPages.Contains(tpCompanyID);
            // Add appends at the end, so a re-added tab appears after Features rather than in its
            // designer position.
            if (bShouldShow && !bAlreadyShowing)
                tabControl1.TabPages.Add(tpCompanyID);
            else if (!bShouldShow && bAlreadyShowing)
                tabControl1.TabPages.Remove(tpCompanyID);
        }

        /// <summary>
        /// btnSave.Enabled is the only unsaved-changes signal passed to the prompt. Choosing Save
        /// calls Save before closing, and Cancel keeps the form open.
        /// </summary>
        private void frmCompany_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            SaveChangesResult saveChanges = PrisaTia.StandardMsgs.SaveChanges(this, btnSave.Enabled);
            switch (saveChanges)
            {
                case SaveChangesResult.Save:
                    this.Save();
                    break;
                case SaveChangesResult.Cancel:
                    e.Cancel = true;
                    break;
                // Any other answer lets the close go ahead without writing. The dirty flags are
                // discarded with the form.
                default:
                    e.Cancel = false;
                    break;
            }
        }

        /// <summary>
        /// Most controls route here, including rounding, currency, punches, interpolation, audit
        /// purge and audit settings. Any of them causes the full settings row to be rewritten.
        /// </summary>
        private void EnableSave(object sender, System.EventArgs e)
        {
            m_fDirtyCompany = true;
            this.btnSave.Enabled = true;
        }

        /// <summary>
        /// Preferences carry their own Dirty flag and are saved separately, so they do not set
        /// m_fDirtyCompany.
        /// </summary>
        private void EnableSavePreferences(object sender, EventArgs e)
        {
            this.btnSave.Enabled = true;
        }

        private void ctlCustom1_CheckedChanged(object sender, System.EventArgs e)
        {
            // Marks only the features group. Save runs the license checks and UpdateFeatures only
            // when this is set.
            m_fDirtyFeatures = true;
            this.btnSave.Enabled = true;
        }

        private void ctlCompIDs1_ValueChanged(object sender, System.EventArgs e)
        {
            // One event covers all five ID fields. Save rewrites the five together.
            m_fDirtyIDs = true;
            this.btnSave.Enabled = true;
        }

        /// <summary>
        /// The folder control tracks its own changes. CompanyFolder.Update runs on every save
        /// regardless.
        /// </summary>
        private void ctlRoot_DirtyRaised(object sender, System.EventArgs e)
        {
            btnSave.Enabled = true;
        }

        private void ctlCom1_ValueChanged(object sender, System.EventArgs e)
        {
            // Forwards to the overload with no parameters, which btnTour_Click also calls after a
            // tour-of-duty change.
            ctlCom1_ValueChanged();
        }

        private void ctlCom1_ValueChanged()
        {
            m_fDirtyCompany = true;
            btnSave.Enabled = true;
        }

        private void ctlTaskEmail1_RaisedDirty(object sender, EventArgs e)
        {
            // The task email control keeps its own Dirty flag. Save checks it directly, so no form
            // flag is needed here.
            btnSave.Enabled = true;
        }


        /// <summary>
        /// Writes only the groups marked dirty. Folder and subfolders are always written, then the
        /// in-memory copies in m_oGlobal are updated.
        /// </summary>
        private void Save()
        {
            // This stays null when company settings were not edited. The read-back after commit
            // depends on that.
            CompanySettings newCompanySettings;
            // Read once before the transaction. IsNull means no first weekday is chosen, which is
            // stored through FirstWeekDayIsNull.
            NullableInt fdow = ctlCom1.FirstDayOfWeek;

            using (SqlConnection conn = m_oGlobal.OpenConnection())
            {
                bool subfldChanged;
                // Every database write below shares this transaction, so a failure in any step
                // undoes all of them.
                SqlTransaction trans = conn.BeginTransaction();
                try {

                    // Starts from the cached flags. Each step below changes only its own bits, and
                    // the result is compared with the cache after the settings block.
                    int newFlags = (int)m_oGlobal.Flags;
                    // The interpolation bit is touched only when its control reports a change.
                    // Otherwise the flag read from m_oGlobal.Flags is kept as is.
                    if ( ctlInterpolate.Dirty )
                        newFlags = MathUtilities.SetFlag(newFlags, (int)CompanyFlagEnum.DontRoundThirdsOfHoursToTensOfMinutes, !ctlInterpolate.Checked);

                    //---- Company Settings
                    if (m_fDirtyCompany)
                    {
                        // The whole settings row is rebuilt from every control, not only the
                        // edited ones. Every field assigned here must therefore be loaded in
                        // MyShowDialog, or a save would overwrite it with the control's default.
                        newCompanySettings = new CompanySettings();
                        newCompanySettings.FirstWeekDayIsNull = fdow.IsNull;
                        if (!fdow.IsNull)
                            newCompanySettings.FirstWeekDay = (System.DayOfWeek)fdow.ID;
                        newCompanySettings.Company = ctlCom1.Company;
                        newCompanySettings.DivisionLabel = ctlCom1.DivisionLabel;
                        newCompanySettings.ProjectLabel = txtProjectLabel.Text;
                        newCompanySettings.Currency = ctlCurrency1.Currency;
                        newCompanySettings.HeadquartersID = ctlCom1.HeadquartersID;
                        newCompanySettings.PayrollPeriodID = ctlCom1.PayrollPeriodID;
                        newCompanySettings.BenefitPremiumPeriodID = ctlCom1.BenefitPremiumPeriodID;
                        // The out arguments write the rounding flags and seconds straight into the
                        // new settings object.
                        ctlRound.GetValues(out newCompanySettings.TimecardFlags, out newCompanySettings.TimecardRoundingSeconds);
                        newCompanySettings.FiscalYearStartDay = ctlYears.FiscalDay;
                        newCompanySettings.FiscalYearStartMonth = ctlYears.FiscalMonth;
                        newCompanySettings.AdminYearStartDay = ctlYears.AdministrativeDay;
                        newCompanySettings.AdminYearStartMonth = ctlYears.AdministrativeMonth;
                        newCompanySettings.OpYearStartDay = ctlYears.OperationalDay;
                        newCompanySettings.OpYearStartMonth = ctlYears.OperationalMonth;
                        newCompanySettings.TODOption = this.TODOption;
                        // Purge days come back from a NullableDecimal and are stored as an int.
                        newCompanySettings.AuditPurgeDays = ctlAuditPurge.Value.Int;
                        newCompanySettings.ExpenseKM = chkExpenseKM.Checked;
                        newCompanySettings.ExpenseMileageReimbursement = ctlAxNUD.ValueShown(nudMiReimburse);
                        newCompanySettings.Timecard24Limit = chk24.Checked;
                        // LeavePPE is updated only here, so a change to chkPPE is written only
                        // because its handler sets m_fDirtyCompany.
                        newFlags = MathUtilities.SetFlag(newFlags, (int)CompanyFlagEnum.LeavePPE, this.chkPPE.Checked);

                        PunchBehaviorEnum behaviorEnum;
                        // The out argument fills MaxShiftSeconds directly. behaviorEnum is turned
                        // into flag bits just below.
                        ctlPunches.GetSettings(out behaviorEnum, out newCompanySettings.MaxShiftSeconds);

                        // Both punch bits are cleared before at most one is set again, so the two
                        // bits never coexist. The int.MaxValue mask also clears bit 31.
                        newFlags &= int.MaxValue & ~( (int)CompanyFlagEnum.MissedPunchDoNothing |
                            (int)CompanyFlagEnum.MissedPunchEndShift);

                        // Example: the loaded flags have DoNothing and the user picks
                        // ClockOutAtEndOfShift. The mask clears DoNothing and the case sets
                        // EndShift. ZeroOutTime matches no case and leaves both bits clear, which
                        // MyShowDialog reads back as ZeroOutTime.
                        switch (behaviorEnum)
                        {
                            case PunchBehaviorEnum.DoNothing:
                                newFlags |= (int)CompanyFlagEnum.MissedPunchDoNothing;
                                break;
                            case PunchBehaviorEnum.ClockOutAtEndOfShift:
                                newFlags |= (int)CompanyFlagEnum.MissedPunchEndShift;
                                break;
                        }

                        // Writes the rebuilt row inside the shared transaction. The cached copy is
                        // updated only after commit, through CopyTo.
                        newCompanySettings.Update(trans);
                    }
                    else
                        newCompanySettings = null;

                    // Flags are written only when at least one bit differs from the value loaded
                    // into m_oGlobal.
                    if ( newFlags != (int)m_oGlobal.Flags )
                    {
                        // m_oGlobal.Flags is assigned here, before the commit further down. Other
                        // cached values are copied only after the commit.
                        Company.UpdateFlags(trans, (CompanyFlagEnum)newFlags);
                        m_oGlobal.Flags = (CompanyFlagEnum)newFlags;
                    }

                    //---- Company IDs
                    if (m_fDirtyIDs)
                    {
                        // Built fresh from the control, so all five IDs are written, not only the
                        // edited one.
                        CompanyIDs newCompanyIDs = new CompanyIDs();
                        newCompanyIDs.DUNS = ctlCompIDs1.DUNS;
                        newCompanyIDs.EEOCompany = ctlCompIDs1.EEOCompany;
                        newCompanyIDs.EmployerID = ctlCompIDs1.EmployerID;
                        newCompanyIDs.NAICS = ctlCompIDs1.NAICS;
                        newCompanyIDs.SIC = ctlCompIDs1.SIC;
                        newCompanyIDs.Update(trans);
                    }

                    //---- Time Codes for leave management
                    if (m_fDirtyTimePolicy)
                    {
                        // All three time-type IDs are written together, whichever combo changed.
                        TimePolicy newTimePolicy = new TimePolicy();
                        newTimePolicy.HolidayTimeTypeID = ctlHolidayTypeID.SelectedID;
                        newTimePolicy.OTTimeTypeID = ctlOTTypeID.SelectedID;
                        newTimePolicy.WeekendTimeTypeID = ctlWeekendTypeID.SelectedID;
                        newTimePolicy.Update(trans);
                    }

                    // Writes the default schema inside the same transaction as the other groups.
                    if (m_fDirtySchemaID)
                        TimeSchemas.SetDefault(trans, ctlTimeSchemaID.SelectedInt);

                    // The task email and audit settings controls keep their own Dirty flags and
                    // save themselves through the shared transaction.
                    if (ctlTaskEmail1.Dirty)
                        ctlTaskEmail1.Save(trans);

                    if (ctlAuditSettings1.Dirty)
                        ctlAuditSettings1.Save(trans);

                    //---- Features
                    if (m_fDirtyFeatures)
                    {
                        string extraTextForStateName;
                        ProductEnum stateProduct;
                        FeatureEnum features = ctlCustom1.Features;
                        // A trial license may have its product switched to fit the chosen
                        // features. A full license only shows a notice and then drops unlicensed
                        // features.
                        if (m_oGlobal.License.IsTrial())
                        {
                            bool retrial = Products.ShouldChangeTrial(m_oGlobal.License.ProductID, features,
                                FeatureXtraEnum.None, out extraTextForStateName, out stateProduct);
                            if (retrial)
                            {
                                // For a trial license, after the notice the product is switched to
                                // stateProduct inside the same transaction.
                                using (frmShouldUpgrade frm = new frmShouldUpgrade())
                                    frm.ShowDialog(this, this.m_oGlobal, "Recommended Product", extraTextForStateName,
                                        stateProduct, stateProduct);
                                m_oGlobal.License.SaveProductID(trans, stateProduct);
                            }
                        }
                        else
                        {
                            // For a full license the upgrade dialog is informational. The product
                            // ID is not changed in this branch.
                            bool shouldUpgrade = Products.ShouldUpgradeProduct(m_oGlobal.License.ProductID,
                                features, out extraTextForStateName, out stateProduct);
                            if (shouldUpgrade)
                            {
                                using (frmShouldUpgrade frm = new frmShouldUpgrade())
                                    frm.ShowDialog(this, this.m_oGlobal, "Upgrade Notice", extraTextForStateName,
                                        m_oGlobal.License.ProductID, stateProduct);
                            }
                            // Features the current product does not license are stripped before
                            // storing. The control is refreshed so the screen shows what was
                            // saved.
                            features = Products.RemoveUnlicensedFeatures(features, m_oGlobal.License.ProductID);
                            ctlCustom1.Features = features;
                        }

                        // In the trial branch the features are stored as selected. Only the
                        // full-license branch strips unlicensed ones first.
                        Company.UpdateFeatures(trans, features);
                    }

                    CompanyFolder.Update(trans, ctlRoot.Path);
                    // The returned value tells whether any subfolder changed. It decides after
                    // commit whether the cached subfolders are re-read.
                    subfldChanged = ctlRoot.SaveSubfolders(trans);
                    // Every write since BeginTransaction becomes durable together here.
                    trans.Commit();
                }
                catch
                {
                    // A rollback failure is swallowed so that the original exception is the one
                    // rethrown.
                    try { trans.Rollback(); }
                    catch { }
                    // A bare throw keeps the original stack. The code after the try block does not
                    // run, so every dirty flag stays set.
                    throw;
                }

                // Runs after commit. It reads the first day of week back through the connection
                // into the new settings, so CopyTo below carries the value the database now
                // reports.
                if ( newCompanySettings != null )
                    Company.GetFirstDayOfWeek(conn, ref newCompanySettings.FirstWeekDay);

                //preferences
                if ( ctlPreferences1.Dirty )
                {
                    // Preferences are saved after the commit, outside the transaction. A failure
                    // here does not undo the company changes.
                    ctlPreferences1.Save();
                }

                // Dirty markers are cleared only after a successful commit. If the save throws,
                // they stay set and the next Apply writes the same changes again.
                ctlTaskEmail1.AcceptChanges();
                m_fDirtyIDs = false;
                m_fDirtySchemaID = false;
                m_fDirtyTimePolicy = false;
                ctlAuditSettings1.Dirty = false;
                ctlPunches.Dirty = false;
                ctlInterpolate.Dirty = false;

                if (m_fDirtyCompany)
                {
                    // Compare against the old labels before CopyTo overwrites them. This order is
                    // required to detect the change.
                    bool proj = newCompanySettings.ProjectLabel != m_oGlobal.CompanySettings.ProjectLabel;
                    bool div = newCompanySettings.DivisionLabel != m_oGlobal.CompanySettings.DivisionLabel;
                    newCompanySettings.CopyTo(m_oGlobal.CompanySettings);
                    m_fDirtyCompany = false;
                    if (div)
                    {
                        // The cached label map gets the new division label before the user-field
                        // sync requeries, so the sync reads the updated text.
                        m_oGlobal.LabelHash[PeopleFieldEnum.Division] = m_oGlobal.CompanySettings.DivisionLabel;
                        m_oGlobal.Syncs.UserFieldsSync.Requery(UserFieldEnum.Division,
                            RequeryUserFieldReasonEnum.LabelChanged);
                    }
                    if (proj)
                        m_oGlobal.Syncs.ProjectLabelSync.Requery();
                }

                // Disabling Apply also tells the closing prompt that nothing is pending.
                btnSave.Enabled = false;

                // Done after the commit so the folder control stops reporting subfolder changes
                // that are now stored.
                this.ctlRoot.AcceptSubfoldersChanged();

                // Subfolders are re-read only when SaveSubfolders reported a change.
                if ( subfldChanged )
                    m_oGlobal.CompanyFolder.RequerySubfolders( conn );

                // Keeps the cached root in line with the path just written by
                // CompanyFolder.Update.
                m_oGlobal.CompanyFolder.RootPath = ctlRoot.Path;
            }

            //---- Features
            if (this.m_fDirtyFeatures)
            {
                // Copied after the connection block. FeaturesChanged is never reset in this class,
                // so it reports any features save during the dialog's life.
                m_oGlobal.Features = ctlCustom1.Features;
                m_fDirtyFeatures = false;
                FeaturesChanged = true;
            }
            // Runs after m_oGlobal.Features is updated, so the Employer ID tab matches the
            // features just saved.
            ShowHideEmployerIDTab();

            // Moving files runs last, after every database change has committed, and is not part
            // of the transaction.
            ctlRoot.AcceptChangedAndTryToMoveFiles();

            Saved = true;
        }

        private void btnLocations_Click(object sender, System.EventArgs e)
        {
            // Opens the locations editor modally. Nothing here marks this form dirty.
            using (frmLocations frm = new frmLocations())
                frm.ShowDialog(null, m_oGlobal);
        }

        private void lnkTipClass_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            // Shows the help text from ApexHelp.TipOrgClass in an information box.
            PrisaTia.StandardMsgs.Inform(this, ApexHelp.TipOrgClass, "About Secondary Org Class");
        }

        private void chkAutoUpdate_CheckedChanged(object sender, EventArgs e)
        {
            // Written straight to the user settings on each toggle, outside Save and its
            // transaction.
            m_oGlobal.UserSettings2.AutoUpdate = chkAutoUpdate.Checked;
        }

        private void btnTimeSchemas_Click(object sender, System.EventArgs e)
        {
            // Opens the time schema editor modally, owned by this form.
            using (ZaldeZo.frmTimeSchemas frm = new ZaldeZo.frmTimeSchemas())
                frm.ShowDialog(this, m_oGlobal);
        }

        #region Component Designer generated code
        /// <summary>
        /// When disposing is true, disposes the designer component container if one was created.
        /// The base call then releases the form and its child controls.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if ( disposing )
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tpGeneral = new System.Windows.Forms.TabPage();
            this.btnTour = new System.Windows.Forms.Button();
            this.lnkTipClass = new System.Windows.Forms.LinkLabel();
            this.btnLocations = new System.Windows.Forms.Button();
            this.ctlCom1 = new PelreTia.ctlCom();
            this.ctlYears = new PelreTia.ctlCompanyYears();
            this.tpFolder = new System.Windows.Forms.TabPage();
            this.ctlRoot = new PelreTia.ctlSharedFolder();
            this.tpTime = new System.Windows.Forms.TabPage();
            this.chk24 = new System.Windows.Forms.CheckBox();
            this.ctlPunches = new ctlMissedPunchBehavior();
            this.ctlInterpolate = new ctlHoursRounding();
            this.label3 = new System.Windows.Forms.Label();
            this.btnTimeSchemas = new System.Windows.Forms.Button();
            this.ctlTimeSchemaID = new SelriVel.ctlSelectTimeSchema();
            this.chkPPE = new System.Windows.Forms.CheckBox();
            this.txtProjectLabel = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.ctlOTTypeID = new SelriVel.ctlSelectTimeType();
            this.label5 = new System.Windows.Forms.Label();
            this.ctlHolidayTypeID = new SelriVel.ctlSelectTimeType();
            this.label6 = new System.Windows.Forms.Label();
            this.ctlWeekendTypeID = new SelriVel.ctlSelectTimeType();
            this.tpRounding = new System.Windows.Forms.TabPage();
            this.ctlRound = new ZaldeZo.ctlTimeRounding();
            this.tpReminder = new System.Windows.Forms.TabPage();
            this.ctlTaskEmail1 = new PelreTia.ctlTaskEmail();
            this.ctlReminders1 = new PelreTia.ctlReminders();
            this.tpPreferences = new System.Windows.Forms.TabPage();
            this.ctlPreferences1 = new PelreTia.ctlPreferences();
            this.tpCurrency = new System.Windows.Forms.TabPage();
            this.label8 = new System.Windows.Forms.Label();
            this.nudMiReimburse = new System.Windows.Forms.NumericUpDown();
            this.chkExpenseKM = new System.Windows.Forms.CheckBox();
            this.ctlCurrency1 = new PelreTia.ctlCurrency();
            this.label9 = new System.Windows.Forms.Label();
            this.tpAudits = new System.Windows.Forms.TabPage();
            this.label7 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.ctlAuditPurge = new PrisaTia.ctlAxNUD();
            this.ctlAuditSettings1 = new ApexSecurity.ctlAuditSettings();
            this.tpCompanyID = new System.Windows.Forms.TabPage();
            this.ctlCompIDs1 = new PelreTia.ctlCompIDs();
            this.tpFeatures = new System.Windows.Forms.TabPage();
            this.chkAutoUpdate = new System.Windows.Forms.CheckBox();
            this.ctlCustom1 = new PelreTia.ctlCustom();
            this.tabControl1.SuspendLayout();
            this.tpGeneral.SuspendLayout();
            this.tpFolder.SuspendLayout();
            this.tpTime.SuspendLayout();
            this.tpRounding.SuspendLayout();
            this.tpReminder.SuspendLayout();
            this.tpPreferences.SuspendLayout();
            this.tpCurrency.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudMiReimburse)).BeginInit();
            this.tpAudits.SuspendLayout();
            this.tpCompanyID.SuspendLayout();
            this.tpFeatures.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnCancel.Location = new System.Drawing.Point(784, 408);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(96, 24);
            this.btnCancel.TabIndex = 105;
            this.btnCancel.Text = "&Close";
            // 
            // btnSave
            // 
            this.btnSave.Enabled = false;
            this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnSave.Location = new System.Drawing.Point(680, 408);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(96, 24);
            this.btnSave.TabIndex = 100;
            this.btnSave.Text = "&Apply";
            this.btnSave.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tpGeneral);
            this.tabControl1.Controls.Add(this.tpFolder);
            this.tabControl1.Controls.Add(this.tpTime);
            this.tabControl1.Controls.Add(this.tpRounding);
            this.tabControl1.Controls.Add(this.tpReminder);
            this.tabControl1.Controls.Add(this.tpPreferences);
            this.tabControl1.Controls.Add(this.tpCurrency);
            this.tabControl1.Controls.Add(this.tpAudits);
            this.tabControl1.Controls.Add(this.tpCompanyID);
            this.tabControl1.Controls.Add(this.tpFeatures);
            this.tabControl1.Location = new System.Drawing.Point(8, 8);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(872, 392);
            this.tabControl1.TabIndex = 10;
            this.tabControl1.Visible = false;
            // 
            // tpGeneral
            // 
            this.tpGeneral.Controls.Add(this.btnTour);
            this.tpGeneral.Controls.Add(this.lnkTipClass);
            this.tpGeneral.Controls.Add(this.btnLocations);
            this.tpGeneral.Controls.Add(this.ctlCom1);
            this.tpGeneral.Controls.Add(this.ctlYears);
            this.tpGeneral.Location = new System.Drawing.Point(4, 22);
            this.tpGeneral.Name = "tpGeneral";
            this.tpGeneral.Size = new System.Drawing.Size(864, 366);
            this.tpGeneral.TabIndex = 7;
            this.tpGeneral.Text = "General";
            // 
            // btnTour
            // 
            this.btnTour.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnTour.Location = new System.Drawing.Point(320, 80);
            this.btnTour.Name = "btnTour";
            this.btnTour.Size = new System.Drawing.Size(96, 24);
            this.btnTour.TabIndex = 3;
            this.btnTour.Text = "&Tour of Duty...";
            this.btnTour.Click += new System.EventHandler(this.btnTour_Click);
            // 
            // lnkTipClass
            // 
            this.lnkTipClass.Location = new System.Drawing.Point(320, 56);
            this.lnkTipClass.Name = "lnkTipClass";
            this.lnkTipClass.Size = new System.Drawing.Size(120, 23);
            this.lnkTipClass.TabIndex = 2;
            this.lnkTipClass.TabStop = true;
            this.lnkTipClass.Text = "What is \"Org Class\"?";
            this.lnkTipClass.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.lnkTipClass.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkTipClass_LinkClicked);
            // 
            // btnLocations
            // 
            this.btnLocations.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnLocations.Location = new System.Drawing.Point(320, 32);
            this.btnLocations.Name = "btnLocations";
            this.btnLocations.Size = new System.Drawing.Size(96, 24);
            this.btnLocations.TabIndex = 1;
            this.btnLocations.Text = "&Locations...";
            this.btnLocations.Click += new System.EventHandler(this.btnLocations_Click);
            // 
            // ctlCom1
            // 
            this.ctlCom1.Location = new System.Drawing.Point(8, 8);
            this.ctlCom1.Name = "ctlCom1";
            this.ctlCom1.Size = new System.Drawing.Size(312, 144);
            this.ctlCom1.TabIndex = 0;
            this.ctlCom1.ValueChanged += new System.EventHandler(this.ctlCom1_ValueChanged);
            // 
            // ctlYears
            // 
            this.ctlYears.AdministrativeDay = ((byte)(1));
            this.ctlYears.AdministrativeMonth = ((byte)(1));
            this.ctlYears.FiscalDay = ((byte)(1));
            this.ctlYears.FiscalMonth = ((byte)(1));
            this.ctlYears.Location = new System.Drawing.Point(0, 208);
            this.ctlYears.Name = "ctlYears";
            this.ctlYears.OperationalDay = ((byte)(1));
            this.ctlYears.OperationalMonth = ((byte)(1));
            this.ctlYears.Size = new System.Drawing.Size(240, 72);
            this.ctlYears.TabIndex = 5;
            this.ctlYears.ValueChanged += new System.EventHandler(this.ctlCom1_ValueChanged);
            // 
            // tpFolder
            // 
            this.tpFolder.Controls.Add(this.ctlRoot);
            this.tpFolder.Location = new System.Drawing.Point(4, 22);
            this.tpFolder.Name = "tpFolder";
            this.tpFolder.Size = new System.Drawing.Size(864, 366);
            this.tpFolder.TabIndex = 2;
            this.tpFolder.Text = "Associated File System Folders";
            // 
            // ctlRoot
            // 
            this.ctlRoot.Location = new System.Drawing.Point(8, 8);
            this.ctlRoot.Name = "ctlRoot";
            this.ctlRoot.Path = "\\\\server.server.server\\shared1\\path2\\hr3";
            this.ctlRoot.Size = new System.Drawing.Size(704, 352);
            this.ctlRoot.TabIndex = 0;
            this.ctlRoot.DirtyRaised += new System.EventHandler(this.ctlRoot_DirtyRaised);
            // 
            // tpTime
            // 
            this.tpTime.Controls.Add(this.chk24);
            this.tpTime.Controls.Add(this.ctlPunches);
            this.tpTime.Controls.Add(this.ctlInterpolate);
            this.tpTime.Controls.Add(this.label3);
            this.tpTime.Controls.Add(this.btnTimeSchemas);
            this.tpTime.Controls.Add(this.ctlTimeSchemaID);
            this.tpTime.Controls.Add(this.chkPPE);
            this.tpTime.Controls.Add(this.txtProjectLabel);
            this.tpTime.Controls.Add(this.label1);
            this.tpTime.Controls.Add(this.label4);
            this.tpTime.Controls.Add(this.ctlOTTypeID);
            this.tpTime.Controls.Add(this.label5);
            this.tpTime.Controls.Add(this.ctlHolidayTypeID);
            this.tpTime.Controls.Add(this.label6);
            this.tpTime.Controls.Add(this.ctlWeekendTypeID);
            this.tpTime.Location = new System.Drawing.Point(4, 22);
            this.tpTime.Name = "tpTime";
            this.tpTime.Size = new System.Drawing.Size(864, 366);
            this.tpTime.TabIndex = 10;
            this.tpTime.Text = "Time & Projects";
            // 
            // chk24
            // 
            this.chk24.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chk24.Location = new System.Drawing.Point(240, 184);
            this.chk24.Name = "chk24";
            this.chk24.Size = new System.Drawing.Size(312, 24);
            this.chk24.TabIndex = 121;
            this.chk24.Text = "Wrap time past midnight to next day (24hr limit per day)";
            // 
            // ctlPunches
            // 
            this.ctlPunches.Location = new System.Drawing.Point(8, 216);
            this.ctlPunches.Name = "ctlPunches";
            this.ctlPunches.Size = new System.Drawing.Size(456, 136);
            this.ctlPunches.TabIndex = 130;
            this.ctlPunches.DirtyRaised += new System.EventHandler(this.EnableSave);
            // 
            // ctlInterpolate
            // 
            this.ctlInterpolate.Checked = true;
            this.ctlInterpolate.Location = new System.Drawing.Point(480, 272);
            this.ctlInterpolate.Name = "ctlInterpolate";
            this.ctlInterpolate.Size = new System.Drawing.Size(320, 80);
            this.ctlInterpolate.TabIndex = 140;
            this.ctlInterpolate.CheckedChanged += new System.EventHandler(this.EnableSave);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(120, 8);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(120, 20);
            this.label3.TabIndex = 10;
            this.label3.Text = "Default Time Schema";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnTimeSchemas
            // 
            this.btnTimeSchemas.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnTimeSchemas.Location = new System.Drawing.Point(424, 8);
            this.btnTimeSchemas.Name = "btnTimeSchemas";
            this.btnTimeSchemas.Size = new System.Drawing.Size(24, 23);
            this.btnTimeSchemas.TabIndex = 30;
            this.btnTimeSchemas.Text = "...";
            this.btnTimeSchemas.Click += new System.EventHandler(this.btnTimeSchemas_Click);
            // 
            // ctlTimeSchemaID
            // 
            this.ctlTimeSchemaID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ctlTimeSchemaID.Location = new System.Drawing.Point(240, 8);
            this.ctlTimeSchemaID.MaxDropDownItems = 8;
            this.ctlTimeSchemaID.Name = "ctlTimeSchemaID";
            this.ctlTimeSchemaID.Size = new System.Drawing.Size(176, 21);
            this.ctlTimeSchemaID.TabIndex = 20;
            this.ctlTimeSchemaID.SelectionChangeCommitted += new System.EventHandler(this.ctlTimeSchemaID_SelectionChangeCommitted);
            // 
            // chkPPE
            // 
            this.chkPPE.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkPPE.Location = new System.Drawing.Point(240, 160);
            this.chkPPE.Name = "chkPPE";
            this.chkPPE.Size = new System.Drawing.Size(304, 24);
            this.chkPPE.TabIndex = 120;
            this.chkPPE.Text = "Track PPE on all leave screens (Payroll Period Ending)";
            // 
            // txtProjectLabel
            // 
            this.txtProjectLabel.Location = new System.Drawing.Point(240, 136);
            this.txtProjectLabel.Name = "txtProjectLabel";
            this.txtProjectLabel.Size = new System.Drawing.Size(176, 20);
            this.txtProjectLabel.TabIndex = 110;
            this.txtProjectLabel.Text = "";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(168, 136);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(72, 20);
            this.label1.TabIndex = 100;
            this.label1.Text = "Project Label";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(0, 48);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(240, 21);
            this.label4.TabIndex = 40;
            this.label4.Text = "Automatically count excess OT eligible time as";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ctlOTTypeID
            // 
            this.ctlOTTypeID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ctlOTTypeID.Location = new System.Drawing.Point(240, 48);
            this.ctlOTTypeID.MaxDropDownItems = 8;
            this.ctlOTTypeID.Name = "ctlOTTypeID";
            this.ctlOTTypeID.Size = new System.Drawing.Size(178, 21);
            this.ctlOTTypeID.TabIndex = 50;
            this.ctlOTTypeID.SelectionChangeCommitted += new System.EventHandler(this.ctlOTTypeID_SelectionChangeCommitted);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(0, 72);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(240, 21);
            this.label5.TabIndex = 60;
            this.label5.Text = "Count regular time during holidays as ";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ctlHolidayTypeID
            // 
            this.ctlHolidayTypeID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ctlHolidayTypeID.Location = new System.Drawing.Point(240, 72);
            this.ctlHolidayTypeID.MaxDropDownItems = 8;
            this.ctlHolidayTypeID.Name = "ctlHolidayTypeID";
            this.ctlHolidayTypeID.Size = new System.Drawing.Size(178, 21);
            this.ctlHolidayTypeID.TabIndex = 70;
            this.ctlHolidayTypeID.SelectionChangeCommitted += new System.EventHandler(this.ctlOTTypeID_SelectionChangeCommitted);
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(0, 96);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(240, 21);
            this.label6.TabIndex = 80;
            this.label6.Text = "Automatically count time during weekends as";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ctlWeekendTypeID
            // 
            this.ctlWeekendTypeID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ctlWeekendTypeID.Location = new System.Drawing.Point(240, 96);
            this.ctlWeekendTypeID.MaxDropDownItems = 8;
            this.ctlWeekendTypeID.Name = "ctlWeekendTypeID";
            this.ctlWeekendTypeID.Size = new System.Drawing.Size(178, 21);
            this.ctlWeekendTypeID.TabIndex = 90;
            this.ctlWeekendTypeID.SelectionChangeCommitted += new System.EventHandler(this.ctlOTTypeID_SelectionChangeCommitted);
            // 
            // tpRounding
            // 
            this.tpRounding.Controls.Add(this.ctlRound);
            this.tpRounding.Location = new System.Drawing.Point(4, 22);
            this.tpRounding.Name = "tpRounding";
            this.tpRounding.Size = new System.Drawing.Size(864, 366);
            this.tpRounding.TabIndex = 4;
            this.tpRounding.Text = "Rounding";
            this.tpRounding.Visible = false;
            // 
            // ctlRound
            // 
            this.ctlRound.Location = new System.Drawing.Point(8, 8);
            this.ctlRound.Name = "ctlRound";
            this.ctlRound.Size = new System.Drawing.Size(696, 352);
            this.ctlRound.TabIndex = 0;
            this.ctlRound.ValueChanged += new System.EventHandler(this.EnableSave);
            // 
            // tpReminder
            // 
            this.tpReminder.Controls.Add(this.ctlTaskEmail1);
            this.tpReminder.Controls.Add(this.ctlReminders1);
            this.tpReminder.Location = new System.Drawing.Point(4, 22);
            this.tpReminder.Name = "tpReminder";
            this.tpReminder.Size = new System.Drawing.Size(864, 366);
            this.tpReminder.TabIndex = 3;
            this.tpReminder.Text = "Reminder Creation";
            this.tpReminder.Visible = false;
            // 
            // ctlTaskEmail1
            // 
            this.ctlTaskEmail1.Location = new System.Drawing.Point(8, 240);
            this.ctlTaskEmail1.Name = "ctlTaskEmail1";
            this.ctlTaskEmail1.Size = new System.Drawing.Size(704, 104);
            this.ctlTaskEmail1.TabIndex = 2;
            this.ctlTaskEmail1.RaisedDirty += new System.EventHandler(this.ctlTaskEmail1_RaisedDirty);
            // 
            // ctlReminders1
            // 
            this.ctlReminders1.Location = new System.Drawing.Point(8, 8);
            this.ctlReminders1.Name = "ctlReminders1";
            this.ctlReminders1.Size = new System.Drawing.Size(704, 224);
            this.ctlReminders1.TabIndex = 1;
            // 
            // tpPreferences
            // 
            this.tpPreferences.Controls.Add(this.ctlPreferences1);
            this.tpPreferences.Location = new System.Drawing.Point(4, 22);
            this.tpPreferences.Name = "tpPreferences";
            this.tpPreferences.Size = new System.Drawing.Size(864, 366);
            this.tpPreferences.TabIndex = 9;
            this.tpPreferences.Text = "User Preferences";
            // 
            // ctlPreferences1
            // 
            this.ctlPreferences1.Dirty = false;
            this.ctlPreferences1.Location = new System.Drawing.Point(8, 8);
            this.ctlPreferences1.Name = "ctlPreferences1";
            this.ctlPreferences1.Size = new System.Drawing.Size(848, 352);
            this.ctlPreferences1.TabIndex = 0;
            this.ctlPreferences1.DirtyRaised += new System.EventHandler(this.EnableSavePreferences);
            // 
            // tpCurrency
            // 
            this.tpCurrency.Controls.Add(this.label8);
            this.tpCurrency.Controls.Add(this.nudMiReimburse);
            this.tpCurrency.Controls.Add(this.chkExpenseKM);
            this.tpCurrency.Controls.Add(this.ctlCurrency1);
            this.tpCurrency.Controls.Add(this.label9);
            this.tpCurrency.Location = new System.Drawing.Point(4, 22);
            this.tpCurrency.Name = "tpCurrency";
            this.tpCurrency.Size = new System.Drawing.Size(864, 366);
            this.tpCurrency.TabIndex = 1;
            this.tpCurrency.Text = "Currency & Expenses";
            this.tpCurrency.Visible = false;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(8, 248);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(160, 20);
            this.label8.TabIndex = 21;
            this.label8.Text = "Mileage Reimbursement Rate";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // nudMiReimburse
            // 
            this.nudMiReimburse.DecimalPlaces = 4;
            this.nudMiReimburse.Location = new System.Drawing.Point(168, 248);
            this.nudMiReimburse.Name = "nudMiReimburse";
            this.nudMiReimburse.Size = new System.Drawing.Size(80, 20);
            this.nudMiReimburse.TabIndex = 22;
            this.nudMiReimburse.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // chkExpenseKM
            // 
            this.chkExpenseKM.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkExpenseKM.Location = new System.Drawing.Point(256, 248);
            this.chkExpenseKM.Name = "chkExpenseKM";
            this.chkExpenseKM.Size = new System.Drawing.Size(320, 24);
            this.chkExpenseKM.TabIndex = 25;
            this.chkExpenseKM.Text = "Track expense mileage in kilometers instead of miles";
            // 
            // ctlCurrency1
            // 
            this.ctlCurrency1.Currency = "RP";
            this.ctlCurrency1.Location = new System.Drawing.Point(8, 40);
            this.ctlCurrency1.Name = "ctlCurrency1";
            this.ctlCurrency1.Size = new System.Drawing.Size(176, 192);
            this.ctlCurrency1.TabIndex = 18;
            this.ctlCurrency1.CurrencyChanged += new System.EventHandler(this.EnableSave);
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(8, 8);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(528, 16);
            this.label9.TabIndex = 17;
            this.label9.Text = "Currency is used as a label, and it affects all windows that show monetary values" +
                ".";
            this.label9.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            // 
            // tpAudits
            // 
            this.tpAudits.Controls.Add(this.label7);
            this.tpAudits.Controls.Add(this.label2);
            this.tpAudits.Controls.Add(this.ctlAuditPurge);
            this.tpAudits.Controls.Add(this.ctlAuditSettings1);
            this.tpAudits.Location = new System.Drawing.Point(4, 22);
            this.tpAudits.Name = "tpAudits";
            this.tpAudits.Size = new System.Drawing.Size(864, 366);
            this.tpAudits.TabIndex = 8;
            this.tpAudits.Text = "Audits";
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(512, 24);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(40, 20);
            this.label7.TabIndex = 14;
            this.label7.Text = "days";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(328, 24);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(112, 20);
            this.label2.TabIndex = 10;
            this.label2.Text = "Purge audit log after";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ctlAuditPurge
            // 
            this.ctlAuditPurge.Checked = true;
            this.ctlAuditPurge.DecimalPlaces = 0;
            this.ctlAuditPurge.FreeForm = false;
            this.ctlAuditPurge.Increment = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.ctlAuditPurge.Location = new System.Drawing.Point(440, 24);
            this.ctlAuditPurge.Maximum = new decimal(new int[] {
            2147483647,
            0,
            0,
            0});
            this.ctlAuditPurge.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.ctlAuditPurge.Name = "ctlAuditPurge";
            this.ctlAuditPurge.ShowCheckBox = false;
            this.ctlAuditPurge.Size = new System.Drawing.Size(72, 20);
            this.ctlAuditPurge.TabEnable = true;
            this.ctlAuditPurge.TabIndex = 12;
            this.ctlAuditPurge.TextChanged += new System.EventHandler(this.EnableSave);
            // 
            // ctlAuditSettings1
            // 
            this.ctlAuditSettings1.AlternatingBackColor = System.Drawing.SystemColors.Window;
            this.ctlAuditSettings1.Caption = "Audit Settings";
            this.ctlAuditSettings1.ColumnHeadersVisible = true;
            this.ctlAuditSettings1.Location = new System.Drawing.Point(8, 8);
            this.ctlAuditSettings1.Name = "ctlAuditSettings1";
            this.ctlAuditSettings1.PermissionDenied = false;
            this.ctlAuditSettings1.ReadOnly = false;
            this.ctlAuditSettings1.RowHeaderWidth = 180;
            this.ctlAuditSettings1.Size = new System.Drawing.Size(304, 352);
            this.ctlAuditSettings1.TabIndex = 0;
            this.ctlAuditSettings1.DirtyRaised += new System.EventHandler(this.EnableSave);
            // 
            // tpCompanyID
            // 
            this.tpCompanyID.Controls.Add(this.ctlCompIDs1);
            this.tpCompanyID.Location = new System.Drawing.Point(4, 22);
            this.tpCompanyID.Name = "tpCompanyID";
            this.tpCompanyID.Size = new System.Drawing.Size(864, 366);
            this.tpCompanyID.TabIndex = 6;
            this.tpCompanyID.Text = "Employer Identification";
            // 
            // ctlCompIDs1
            // 
            this.ctlCompIDs1.DUNS = "";
            this.ctlCompIDs1.EEOCompany = "";
            this.ctlCompIDs1.EmployerID = "";
            this.ctlCompIDs1.Location = new System.Drawing.Point(8, 8);
            this.ctlCompIDs1.NAICS = "";
            this.ctlCompIDs1.Name = "ctlCompIDs1";
            this.ctlCompIDs1.SIC = "";
            this.ctlCompIDs1.Size = new System.Drawing.Size(312, 120);
            this.ctlCompIDs1.TabIndex = 29;
            this.ctlCompIDs1.ValueChanged += new System.EventHandler(this.ctlCompIDs1_ValueChanged);
            // 
            // tpFeatures
            // 
            this.tpFeatures.Controls.Add(this.chkAutoUpdate);
            this.tpFeatures.Controls.Add(this.ctlCustom1);
            this.tpFeatures.Location = new System.Drawing.Point(4, 22);
            this.tpFeatures.Name = "tpFeatures";
            this.tpFeatures.Size = new System.Drawing.Size(864, 366);
            this.tpFeatures.TabIndex = 5;
            this.tpFeatures.Text = "Features";
            // 
            // chkAutoUpdate
            // 
            this.chkAutoUpdate.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkAutoUpdate.Location = new System.Drawing.Point(16, 320);
            this.chkAutoUpdate.Name = "chkAutoUpdate";
            this.chkAutoUpdate.Size = new System.Drawing.Size(400, 24);
            this.chkAutoUpdate.TabIndex = 1;
            this.chkAutoUpdate.Text = "Automatically check for updates every time this software opens.";
            this.chkAutoUpdate.CheckedChanged += new System.EventHandler(this.chkAutoUpdate_CheckedChanged);
            // 
            // ctlCustom1
            // 
            this.ctlCustom1.Location = new System.Drawing.Point(8, 8);
            this.ctlCustom1.Name = "ctlCustom1";
            this.ctlCustom1.Size = new System.Drawing.Size(608, 296);
            this.ctlCustom1.TabIndex = 0;
            this.ctlCustom1.CheckedChanged += new System.EventHandler(this.ctlCustom1_CheckedChanged);
            // 
            // frmCompany
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(890, 440);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSave);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmCompany";
            this.ShowInTaskbar = false;
            this.Text = "Company Settings";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmCompany_Closing);
            this.Load += new System.EventHandler(this.frmCompany_Load);
            this.tabControl1.ResumeLayout(false);
            this.tpGeneral.ResumeLayout(false);
            this.tpFolder.ResumeLayout(false);
            this.tpTime.ResumeLayout(false);
            this.tpRounding.ResumeLayout(false);
            this.tpReminder.ResumeLayout(false);
            this.tpPreferences.ResumeLayout(false);
            this.tpCurrency.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudMiReimburse)).EndInit();
            this.tpAudits.ResumeLayout(false);
            this.tpCompanyID.ResumeLayout(false);
            this.tpFeatures.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private void btnTour_Click(object sender, System.EventArgs e)
        {
            // Uses the payroll period now shown in ctlCom1, which may not be saved yet. For
            // example, a period that maps to Semimonthly gives twiceMonthly true, and any other
            // period gives false.
            PeriodEnum payPeriodEnum = Periods.GetPeriodEnumFromPayrollPeriodID(this.ctlCom1.PayrollPeriodID);
            bool twiceMonthly = payPeriodEnum == PeriodEnum.Semimonthly;
            bool changed = frmTODOption.ShowDialog(this, m_oGlobal.ConnectionString, twiceMonthly, ref this.TODOption);
            if (changed)
            {
                this.ctlCom1_ValueChanged();
            }
        }

        /// <summary>
        /// Shared by the overtime, holiday and weekend combos. A change in any one rewrites all
        /// three IDs.
        /// </summary>
        private void ctlOTTypeID_SelectionChangeCommitted(object sender, System.EventArgs e)
        {
            m_fDirtyTimePolicy = true;
            btnSave.Enabled = true;
        }

        private void ctlTimeSchemaID_SelectionChangeCommitted(object sender, System.EventArgs e)
        {
            // Marks only the default schema. Save then calls TimeSchemas.SetDefault with the
            // selected ID.
            m_fDirtySchemaID = true;
            this.btnSave.Enabled = true;
        }
        /// <summary>
        /// Set by EnableSave and ctlCom1_ValueChanged. It gates rebuilding and rewriting the whole
        /// settings row, and the label and sync updates after commit.
        /// </summary>
        private bool m_fDirtyCompany;
        /// <summary>
        /// Set by ctlCustom1_CheckedChanged and cleared after the features are copied into
        /// m_oGlobal.
        /// </summary>
        private bool m_fDirtyFeatures;
        /// <summary>
        /// Set by ctlCompIDs1_ValueChanged and cleared after a successful commit.
        /// </summary>
        private bool m_fDirtyIDs;
        /// <summary>
        /// Read by the static ShowDialog after the form closes, to add the FeaturesChanged bit.
        /// </summary>
        public bool FeaturesChanged;
        /// <summary>
        /// Set only by ctlTimeSchemaID_SelectionChangeCommitted, so loading the default schema in
        /// code leaves it false.
        /// </summary>
        private bool m_fDirtySchemaID;
        /// <summary>
        /// Public and passed by reference to the tour-of-duty dialog. Save copies it into the
        /// settings row only when m_fDirtyCompany is set.
        /// </summary>
        public TODOptionEnum TODOption;

        /// <summary>
        /// The tab control is hidden in the designer and shown here, after MyShowDialog has filled
        /// the controls and selected the starting tab.
        /// </summary>
        private void frmCompany_Load(object sender, System.EventArgs e)
        {
            this.tabControl1.Visible = true;
        }
        /// <summary>
        /// Set by the combo handler shared by the three time-type selectors and cleared after
        /// commit.
        /// </summary>
        private bool m_fDirtyTimePolicy;
    }
}
