/*
 * Builds and wires the main window of the program. The constructor copies shared menu items into
 * other submenus; a WinForms MenuItem can have only one parent, so each copy is made with
 * CloneMenu. Init must run before the form is used: it reads settings from the database into the
 * shared m_oGlobal object, sets m_oGlobal's delegates to this form's methods, creates the two menu
 * managers, and then refreshes labels, views and menus. RefreshOnReconnect relies on those
 * managers, so calling it before Init reaches it would dereference null fields. Dispose
 * unsubscribes from user field updates and deletes temporary document files.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Data.SqlClient;


using ApexActivitiesCtls;
using WelleFen;
using WellaRia;
using ObveMex;
using ApexExpenseCtls;
using ApexNoteCtls;
using TalriRex;
using PelreTia;
using QuaroTo;
using ObteMex;
using ApexInjuryCtls;
using PrivaFen;
using ApexOccurrenceCtls;
using ApexOrgCtls;
using GarriTia;
using ApexPeopleGridCtls;
using ApexProjectCtls;
using SelriVel;
using SolnoVio;
using NorneTo;
using ZenlaBex;
using ApexCourseCtls;
using ApexHolidayCtls;

namespace InstantHR
{
	public partial class frmMain : Form, IRequeryUserField
	{
        private Hashtable m_oMenuExportHash = new Hashtable();
        /// <summary>
        /// One people grid form is created with this form and set up in Init; that same instance is
        /// handed to the people explorer.
        /// </summary>
        private frmPeopleGrid m_oPeopleGridForm = new frmPeopleGrid();
        /// <summary>
        /// Shared state for the session: connection, settings, syncs and callbacks. It is passed to
        /// the grid, explorer, menu managers and the find dialog.
        /// </summary>
        private QuaroTo.Global m_oGlobal = new QuaroTo.Global();

		public frmMain()
		{
			InitializeComponent();
            // Inserting at mnuLeaveReporting's index places the mail merge copy just above that
            // item, which moves down one slot.
            mnuLeave.MenuItems.Add(mnuLeaveReporting.Index, mnuMailMerge.CloneMenu());
            mnuBenefits.MenuItems.Add(mnuBenefitsSeparator.Index, mnuMailMerge.CloneMenu());
            MenuItem oNewMenuItem;
            oNewMenuItem = mnuLeaveReports.CloneMenu();
            mnuLeaveReporting.MenuItems.Add(oNewMenuItem);
            oNewMenuItem = mnuLeaveReports2.CloneMenu();
            mnuLeaveReporting.MenuItems.Add(oNewMenuItem);
            oNewMenuItem = mnuReportLostTimeAnalysis.CloneMenu();
            mnuLeaveReporting.MenuItems.Add(oNewMenuItem);
            AttachLocalBenefitReports();
            oNewMenuItem = mnuReportsPositions.CloneMenu();
            oNewMenuItem.Text = "Position Control &Reports"; 
            mnuPositions.MenuItems.Add(oNewMenuItem);
            // The window handle is not known yet here, so the help handle is set once the handle
            // is created.
            this.HandleCreated += new EventHandler(frmMain_HandleCreated);
		}
        private MenuItem m_oLocalBenefitReports = null;

        private void frmMain_HandleCreated(object sender, EventArgs e)
        {
            // Either this handler or Init may run first, so each creates the help object only if
            // it is still missing.
            if (m_oGlobal.Help == null)
            {
                m_oGlobal.Help = new ApexHelp();
            }
            m_oGlobal.Help.HMain = base.Handle;
        }

		/// <summary>
		/// Every value the setup needs from the database is read inside the using block, and the
		/// connection is closed before any UI work starts.
		/// </summary>
		public void Init(string connectionString, UserSettings2 settings2,
            bool sspi, string password)
		{
			m_oGlobal.SetConnectionString(connectionString,"");
			int nServerVersion;
			int nCustomValue;
            bool bDBOwner;
            using(SqlConnection oConnection = Data.OpenConnection(connectionString))
			{
                m_oGlobal.Reconnect(oConnection);

                /* Force initial cache load for divisions */
				m_oGlobal.LabelHash = WellaRia.People.GetMapsOfFieldIDsToLabels(oConnection,
					m_oGlobal.CompanySettings.DivisionLabel);

                m_oGlobal.PeopleGridFields = WellaRia.People.ListReportableFields(oConnection);
			
			    nServerVersion = WellaRia.Company.GetServerVersion(oConnection);
			    nCustomValue = WellaRia.Company.GetCustomValue(oConnection);
                bDBOwner = WellaRia.Permissions.IsCurrentUserDBOwner(oConnection);
			}
	
			/*
			 * Enable/disable features as appropriate for the user.
			 */

		    AdjustFeatures(nServerVersion, nCustomValue, bDBOwner);

            if (m_oGlobal.Help == null)
            {
                m_oGlobal.Help = new ApexHelp();
            }

            // Each delegate exposes an action of this form through m_oGlobal, so other components
            // can open leave, people, time or settings without a reference to frmMain.
            m_oGlobal.FnOpenLeave = new IntDelegate(OpenLeave);
			m_oGlobal.FnOpenPerson = new IntPersonTabDelegate(OpenPerson);
			m_oGlobal.FnAddEmployee = new BoolReturnNullableIntDelegate(AddEmployee);
			m_oGlobal.UserSettings2 = settings2;

			// Loaded by the licence's product ID, which has to come after Reconnect has filled in
			// m_oGlobal. The requery syncs created next are built from this result.
			m_oGlobal.UserSettings = WellaRia.UserSettings.Load(
                m_oGlobal.License.ProductID);

            m_oGlobal.Syncs = new RequerySyncs(m_oGlobal.UserSettings);
            m_oGlobal.FnMailMerge = new VoidDelegate(MergeDocumentWithRoster);
            m_oGlobal.FnOpenCompanySettings =
                new OpenCompanySettingsDelegate(OpenCompanySettings);
            m_oGlobal.FnOpenTimeForEmployee =
                new OpenTimeForEmployeeDelegate(OpenTimeForEmployee);
            m_oGlobal.FnGetPersonIDFromForm =
                new VoidReturnNullableIntDelegate(GetPersonIDFromForm);
            m_oGlobal.FnOpenPeopleGrid = new IntReturnBoolDelegate(OpenPeopleGrid);
          
            m_oPeopleGridForm.Init(this, m_oGlobal,
                new IntPersonTabDelegate(OpenPerson));

            m_oGlobal.Syncs.ProjectLabelSync.Subscribe(new VoidDelegate(
                RefreshProjectLabels));

            // Subscribes the form itself through IRequeryUserField; Dispose removes this
            // subscription.
            m_oGlobal.Syncs.UserFieldsSync.Subscribe(this);
      
            m_oSpreadsheetsMenuManager = new SpreadsheetsMenuManager(
                m_oGlobal, this,
                mnuSpreadsheets, mnuSpreadsheetsAdd, mnuSpreadsheetsList, mnuSpreadsheetsSeperator,
                mnuReportsSpreadsheets, mnuReportsSpreadsheetsAdd, mnuReportsSpreadsheetsList, mnuReportsSpreadsheetsSeperator);

            // Maps each custom report category to the menu item that holds that category's custom
            // reports, for the custom reports manager.
            Hashtable oHash = new Hashtable();
            oHash[CustomReportMenuEnum.Benefits] = mnuBenefitReports;
            oHash[CustomReportMenuEnum.Certifications] = mnuReportsCertifications;
            oHash[CustomReportMenuEnum.EmploymentDetail] = mnuEmployeeDetail;
            oHash[CustomReportMenuEnum.ContinuingEducation] = mnuReportContinuingEd;
            oHash[CustomReportMenuEnum.Employment] = mnuReportsEmployment;
            oHash[CustomReportMenuEnum.Compensation] = mnuReportsPositions;
            oHash[CustomReportMenuEnum.LeaveListsAndCalendars] = mnuLeaveReports;
            oHash[CustomReportMenuEnum.LeaveSummaries] = mnuLeaveReports2;
            oHash[CustomReportMenuEnum.Licensing] = mnuReportsLicensing;
            oHash[CustomReportMenuEnum.LostTimeAnalysis] = mnuReportLostTimeAnalysis;
            oHash[CustomReportMenuEnum.Occurrences] = mnuOccurrences;
            oHash[CustomReportMenuEnum.PerformanceReviews] = mnuReportsReviews;
            oHash[CustomReportMenuEnum.Receivables] = mnuReportReceivables;
            oHash[CustomReportMenuEnum.SeniorityAnniversaries] = mnuSeniorityAnniversaries;
            oHash[CustomReportMenuEnum.TasksAndReminders] = mnuTasksReminders;
            oHash[CustomReportMenuEnum.Training] = mnuReportsTraining;
            oHash[CustomReportMenuEnum.TimeCards] = mnuReportsTimecards;

            m_oCustomReportsMenuManager = new CustomReportsMenuManager(
                m_oGlobal, this,
                mnuCustomReports, mnuCustomReportsDelete, mnuCustomReportsReset, mnuCustomReports, oHash);

			/* Create division labels */
			RefreshDivisionLabels();

			/* Create project labels */
			RefreshProjectLabels();

			// The saved view is set before the explorer is initialised.
			ctlPeopleExplorer1.View = m_oGlobal.UserSettings.PeopleView;
            ctlPeopleExplorer1.Init(m_oGlobal,new IntPersonTabDelegate(OpenPerson),
                new VoidDelegate(HideEmployeesExplorer), m_oPeopleGridForm);

            /* Display people view */
            ViewEmployeesExplorer(m_oGlobal.UserSettings.ShowPeopleExplorer);
            SetToolBarVisible(m_oGlobal.UserSettings.ToolbarVisible);

            /* Import/export menu item */
            RefreshOnReconnect();

            /* Enable/disable certain features */
            AdjustFeatures(nServerVersion, nCustomValue, bDBOwner);
		}

        /// <summary>
        /// Reloads every menu that depends on company settings or stored reports. The two managers
        /// used here exist only after Init has created them.
        /// </summary>
        private void RefreshOnReconnect()
        {
            RefreshExtendedFeatures();
            RefreshExportMenuItems();
            m_oCustomReportsMenuManager.RefreshAllCustomReportMenuItems();
            m_oSpreadsheetsMenuManager.RefreshSpreadsheetMenuItems();
        }

        private void RefreshExtendedFeatures()
        {
            // When the new training feature is on, the Training menu is shown and its items below
            // mnuTrainingSep are copied into the training reports menu. For example, with the
            // separator at index 3 and six items, items 4 and 5 are copied. Clearing first stops
            // repeated refreshes from adding duplicate copies.
            if (m_oGlobal.CompanySettings.ExtendedFeatureNewTraining)
            {
                mnuTraining.Visible = true;
                mnuReportsTraining.MenuItems.Clear();
                for (int i = mnuTrainingSep.Index + 1; i < mnuTraining.MenuItems.Count; i++)
                {
                    mnuReportsTraining.MenuItems.Add(mnuTraining.MenuItems[i].CloneMenu());
                }
            }
            else
            {
                mnuTraining.Visible = false;
            }
        }

        /// <summary>
        /// Keeps exactly one "Benefit Reports" copy under mnuBenefits. Any copy from an earlier
        /// call is removed before a new one is added, and its reference is stored so the next call
        /// can remove it.
        /// </summary>
        private void AttachLocalBenefitReports()
        {
            if (m_oLocalBenefitReports != null)
            {
                mnuBenefits.MenuItems.Remove(m_oLocalBenefitReports);
            }
            MenuItem oCopy = mnuBenefitReports.CloneMenu();
            oCopy.Text = "Benefit &Reports";
            int nIndex = mnuBenefits.MenuItems.Add(oCopy);
            // Add returns the new item's position, and that position is used to store the item
            // just added.
            m_oLocalBenefitReports = mnuBenefits.MenuItems[nIndex];
        }

		/// <summary>
		/// Event handler form: opens the search dialog on the General tab without forcing the
		/// default tab.
		/// </summary>
		public void OpenFindPersonForm(object sender, EventArgs e)
		{
			OpenFindPersonForm(false,PersonTabEnum.General);
		}

        public void OpenFindPersonForm(bool forceDefaultTab, PersonTabEnum tab)
		{
			// The using block disposes the modal dialog as soon as ShowDialog returns.
			using(frmPersonFind form = new frmPersonFind())
			{
				form.ShowDialog(this, m_oGlobal,
                    forceDefaultTab, tab);
			}
		}

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The menu managers are only released here, not disposed.
                m_oSpreadsheetsMenuManager = null;
                m_oCustomReportsMenuManager = null;
                if (m_oGlobal != null)
                {
                    m_oGlobal.Syncs.UserFieldsSync.Unsubscribe(this);
                }

                /* Remove temp files created for creating or displaying documents */
                WindowUtilities.PurgeTempFiles("*.*");

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        private AsynOpenPerson m_oAsyncOpenPerson = new AsynOpenPerson();
	}
}
