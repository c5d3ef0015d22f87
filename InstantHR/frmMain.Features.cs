/*
 * Shapes the main window's menus and toolbar from the licensed feature flags, the database server
 * version and whether the user owns the database, and sends its menu clicks to dialogs and
 * reports. AdjustFeatures first sets visibility from the feature flags, then narrows or sets items
 * by server version, and finally resets the caption and attaches local benefit reports;
 * mnuAbout_Click runs it again after the About dialog reports a login. RefreshExportMenuItems
 * fills three export menus from the database and records every created item in m_oMenuExportHash,
 * which OpenExport_MenuItemClick reads back. Division menu labels follow the company settings
 * through the Requery callback. Most click handlers create a dialog in a using block, so it is
 * disposed once its modal ShowDialog returns.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Drawing.Imaging;
using System.Web;
using System.Web.Mail;
using System.Web.Services;
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters.Binary;
using System.Reflection;

using WelleFen;
using QuaroTo;
using ApexSecurity;

using ObteMex;

using WellaRia;

using TalriRex;
using PelreTia;
using ApexCustomFieldCtls;
using ObveMex;
using ZaldeZo;
using ApexExpenseCtls;
using GarriTia;
using ApexPeopleGridCtls;
using ApexOrgCtls;
using ApexRecruitmentCtls;

using ApexActivitiesCtls;
using ApexCourseCtls;
using ApexHolidayCtls;
using ApexInjuryCtls;
using PrivaFen;
using ApexNoteCtls;

using ZenlaBex;
using GalneTec;

using NorneTo;


namespace InstantHR
{
	public partial class frmMain : Form, IRequeryUserField
	{
		/// <summary>
		/// Can be called again at any time, because it first strips the export items it added
		/// before. mnuExport keeps its separator and add item, with the exports placed above them,
		/// while mnuExport2 and mnuExport3 are emptied and rebuilt completely, ending with their
		/// own copies of those two items.
		/// </summary>
		private void RefreshExportMenuItems()
		{
			ExportSelect[] oExportList;
			// The export list is read into an array, so the connection is already closed before
			// any menu is touched.
			using (SqlConnection cn = m_oGlobal.OpenConnection())
			{
				oExportList = Exports.List(cn);
			}

			// Removal is done in a second pass, so the MenuItems collection is not changed while
			// the first foreach is still walking it.
			ArrayList keepers = new ArrayList();

			foreach (MenuItem item in mnuExport.MenuItems)
			{
				// A reference comparison: every item other than the two fixed ones counts as a
				// previous export entry.
				if (item != mnuExportSep && item != mnuExportAdd)
					keepers.Add(item);
			}

			foreach (object item in keepers)
			{
				MenuItem menu = (MenuItem) item;
				mnuExport.MenuItems.Remove(menu);
			}

			m_oMenuExportHash.Clear();
			mnuExport2.MenuItems.Clear();
			mnuExport3.MenuItems.Clear();

			// Add new ExportSelects
			foreach (ExportSelect item in oExportList)
			{
				// The export's Interface value becomes the menu text. Every export shares one
				// click handler, which tells them apart only through the hash.
				MenuItem mnu = new MenuItem(item.Interface, new EventHandler(this.OpenExport_MenuItemClick));

				m_oMenuExportHash.Add(mnu, item);
				// Inserting at the separator's current index keeps the exports in list order.
				// Example: with the separator at index 0, the first export goes to 0 and pushes
				// the separator to 1, so the second export goes to 1.
				mnuExport.MenuItems.Add(mnuExportSep.Index, mnu);

				// Each clone is a separate MenuItem object, so it needs its own hash entry
				// pointing to the same ExportSelect. Cloning the previous clone gives the same
				// text as cloning the original.
				mnu = mnu.CloneMenu();
				m_oMenuExportHash.Add(mnu, item);
				mnuExport2.MenuItems.Add(mnu);

				mnu = mnu.CloneMenu();
				m_oMenuExportHash.Add(mnu, item);
				mnuExport3.MenuItems.Add(mnu);
			}

			mnuExport2.MenuItems.Add(mnuExportSep.CloneMenu());
			mnuExport2.MenuItems.Add(mnuExportAdd.CloneMenu());

			mnuExport3.MenuItems.Add(mnuExportSep.CloneMenu());
			mnuExport3.MenuItems.Add(mnuExportAdd.CloneMenu());
		}

		/// <summary>
		/// sender is the clicked MenuItem, and the lookup is by object reference. That is why a
		/// copy in any of the three menus resolves to its export.
		/// </summary>
		private void OpenExport_MenuItemClick(object sender, System.EventArgs e)
		{
			ExportSelect exportSelect = (ExportSelect) m_oMenuExportHash[sender];
			frmHugeTextBox.RunExportAndShow(this, m_oGlobal, exportSelect);
		}


		/// <summary>
		/// Shows the item on a server of at least the required version and hides it on an older one.
		/// </summary>
		private void InsureSupport(MenuItem menu, int version, int required)
		{
			menu.Visible = (version >= required);
		}


		/// <summary>
		/// Visibility is assigned in sequence, so an item listed in several groups ends with the
		/// value of the last assignment. mnuReportsEmployementEEO is in both the EEO and COBRA
		/// groups, and the COBRA call comes later, so COBRA alone decides it. custom must equal
		/// exactly 1 to show the two time authorization items. dbOwner alone controls backup, force
		/// update, purchase and the file separator.
		/// </summary>
		private void AdjustFeatures(int serverVersion, int custom, bool dbOwner)
		{
			mnuTimarcsTimeAuthorizationReport.Visible = (custom == 1);
			mnuReportTimeAuthorization.Visible = (custom == 1);

			mnuBackup.Visible = dbOwner;
			mnuCompanyForceUpdate.Visible = dbOwner;
			mnuPurchase.Visible = dbOwner;
			mnuFileSeparator.Visible = dbOwner;

			// The same menus variable is given a new array for each feature group and handed to
			// the array overload of AdjustFeature.
			MenuItem[] menus = new MenuItem[]
				{
					mnuCompanyCertifications,
					mnuEmployeeDetailTest,
					mnuCompanyTests,
					mnuCompanyLicenseChoices,
					mnuCompanyTrainings,
					mnuReportsCertifications,
					mnuReportsTraining,
					mnuReportsLicensing,
					mnuReportsDetailLicensing,
					mnuReportsDetailCertifications,
					mnuEmployeeDetailTraining,
					mnuEmployeeDetailEducation,
					mnuReportsDetailContinuingEd
				};
			AdjustFeature(menus, m_oGlobal.Features, FeatureEnum.LicensesAndTests);

			menus = new MenuItem[]
				{
					mnuCompanySkills,
					mnuCompanyUnions,
					mnuEmployeeDetailUnion,
					mnuEmployeeDetailSkills
				};
			AdjustFeature(menus, m_oGlobal.Features, FeatureEnum.Union);

			menus = new MenuItem[]
				{
					mnuBenefitReports,
					mnuReportsBenefitEnrollment,
					mnuBenefits
				};
			// Toolbar buttons go through the ToolBarButton overload with the same feature test as
			// the menu group.
			AdjustFeature(tbBenefits, m_oGlobal.Features, FeatureEnum.Benefits);
			AdjustFeature(menus, m_oGlobal.Features, FeatureEnum.Benefits);

			// These five items are set from the server version only, with no feature-flag check,
			// so 95 or higher shows them and 94 hides them.
			bool version95 = (serverVersion >= 95);
			menuItem19.Visible = version95;
			mnuReportsBenefitsEligibility.Visible = version95;
			mnuReportBenefitsEnrolledCOBRA.Visible = version95;
			mnuReportsBenefitsWaitingList.Visible = version95;
			mnuReportBenefitsDeduction.Visible = version95;

			menus = new MenuItem[]
				{
					mnuReceivables,
					mnuReportReceivables
				};
			AdjustFeature(menus, m_oGlobal.Features, FeatureEnum.Receivables);

			menus = new MenuItem[]
				{
					mnuEquipmentList,
					mnuReportEquipmentList,
					mnuEquipmentCheckedOut
				};
			AdjustFeature(menus, m_oGlobal.Features, FeatureEnum.Equipment);

			menus = new MenuItem[]
				{
					mnuLeave,
					mnuLeaveReports,
					mnuLeaveReports2,
					mnuReportLostTimeAnalysis,
					mnuAttendanceHistory
				};

			AdjustFeature(tbOpenLeaveGrid, m_oGlobal.Features, FeatureEnum.Leave);
			AdjustFeature(tbEnterPaidLeave, m_oGlobal.Features, FeatureEnum.Leave);
			AdjustFeature(menus, m_oGlobal.Features, FeatureEnum.Leave);

			menus = new MenuItem[]
				{
					mnuTardinessRecord,
					mnuOccurrenceSep,
					mnuLeaveOccurrencesList,
					mnuOccurrences
				};
			AdjustFeature(tbEnterTardiness, m_oGlobal.Features, FeatureEnum.Occurrence);
			AdjustFeature(menus, m_oGlobal.Features, FeatureEnum.Occurrence);

			menus = new MenuItem[]
				{
					mnuReportsBirthdays,
					mnuReportsEmployementEEO,
					mnuCompanyRaces,
					mnuCompanyI9Statuses,
					mnuImmigration,
					mnuEmployeeDetailImmigration
				};
			AdjustFeature(menus, m_oGlobal.Features, FeatureEnum.EEO);

			// Needs both conditions. Example: EEO licensed but serverVersion 23 gives false, while
			// 24 with EEO gives true.
			mnuReportsLanguages.Visible = serverVersion >= 24 && ((m_oGlobal.Features & FeatureEnum.EEO) != 0);

			menus = new MenuItem[]
				{
					mnuReportsPositions,
					mnuCompanyChoicesCategories,
					mnuPositions,
					mnuEmployeeDetailCompensationHistory
				};
			AdjustFeature(menus, m_oGlobal.Features, FeatureEnum.Compensation);

			menus = new MenuItem[]
				{
					mnuReportsReviews,
					mnuEmployeeReviewRatingChoices,
					mnuEmployeeReviewTypes,
					mnuReportsDetailReviews,
					mnuEmployeeDetailCommunication
				};
			AdjustFeature(menus, m_oGlobal.Features, FeatureEnum.Review);

			menus = new MenuItem[]
				{
					mnuEmployeeDetailSuccessionPlanning,
					mnuEmployeeSuccessionStages,
					mnuSuccessionSummary,
					mnuSuccessionItemization
				};
			AdjustFeature(menus, m_oGlobal.Features, FeatureEnum.Succession);

			menus = new MenuItem[]
				{
					mnuReportsTimecards,
					mnuEmployeeDetailTimecardSummary,
					mnuEmployeeDetailTimecardDetail,
					mnuTimecards
				};
			AdjustFeature(tbEnterTimecards, m_oGlobal.Features, FeatureEnum.Timecard);
			AdjustFeature(menus, m_oGlobal.Features, FeatureEnum.Timecard);

			menus = new MenuItem[]
				{
					mnuBenefitsCOBRA,
					mnuReportCOBRAEnrollment,
					mnuReportsEmployementEEO
				};

			// This call runs after the EEO group, so it overrides the EEO result for
			// mnuReportsEmployementEEO.
			AdjustFeature(menus, m_oGlobal.Features, FeatureEnum.COBRA);

			menus = new MenuItem[]
				{
					mnuProjects,
					mnuReportsTimePerProject,
					mnuTimecardsHoursPerProject
				};

			AdjustFeature(menus, m_oGlobal.Features, FeatureEnum.Project);

			menus = new MenuItem[]
				{ 
					mnuReportsExpense
				};

			AdjustFeature(menus, m_oGlobal.Features, FeatureEnum.Expense);

			// These items take their visibility from the server version. The two a feature also
			// sets are only narrowed, after the feature checks above: an item a feature has hidden
			// stays hidden, and one that is still visible is hidden when the server is older. For
			// example, mnuReportReceivables with Receivables licensed but serverVersion 110 ends
			// hidden, because 110 < 111.
			InsureSupport(mnuModifiedReportsAddReview, serverVersion, 183);
			mnuReportReceivables.Visible &= (serverVersion >= 111);
			InsureSupport(mnuReportsBenefitsEnrollment, serverVersion, 111);
			InsureSupport(mnuCustomReports, serverVersion, 111);
			InsureSupport(mnuCOBRAQEs, serverVersion, 56);
			InsureSupport(mnuInOutStatuses, serverVersion, 57);
			InsureSupport(mnuLeaveImport, serverVersion, 59);
			InsureSupport(mnuLeaveImport2, serverVersion, 59);
			InsureSupport(mnuTimeImport, serverVersion, 59);
			InsureSupport(mnuTimeImport2, serverVersion, 59);
			InsureSupport(mnuReportsLeaveSummaryForOneType, serverVersion, 75);
			InsureSupport(mnuReportsEmploymentEC, serverVersion, 75);
			// Uses the same narrowing as mnuReportReceivables, so a report hidden by the Expense
			// check stays hidden even on version 75 or later.
			mnuReportsExpense.Visible &= (serverVersion >= 75);
			InsureSupport(mnuCompanyChoicesFLSA, serverVersion, 67);
			InsureSupport(mnuReportCurrentComp2, serverVersion, 91);
			InsureSupport(mnuReportsEmploymentEEODetail, serverVersion, 91);
			InsureSupport(mnuReportsEmployeeNewHire, serverVersion, 91);
			InsureSupport(mnuTimecardTerminals, serverVersion, 95);
			InsureSupport(mnuReportsAudit, serverVersion, 96);
			InsureSupport(mnuEmployeesRecordGroupPayChange, serverVersion, 99);
			InsureSupport(mnuTimecardsTypes, serverVersion, 109);
			InsureSupport(mnuPositionsStopEvents, serverVersion, 111);
			InsureSupport(mnuPositionsStartEvents, serverVersion, 111);
			InsureSupport(mnuTimeCardExceptions, serverVersion, 128);
			InsureSupport(mnuTimecardHoursPerDay, serverVersion, 171);
			InsureSupport(mnuTimecardHoursPerDay2, serverVersion, 171);
			InsureSupport(mnuRTWItems, serverVersion, 208);
			InsureSupport(mnuVisaStatusChoices, serverVersion, 215);

			// These run last, after every visibility assignment above.
			ResetWindowCaption();
			AttachLocalBenefitReports();
		}


		/// <summary>
		/// The window title is the licensed product name, and it replaces any existing caption.
		/// </summary>
		public void ResetWindowCaption()
		{
			this.Text = m_oGlobal.License.Product;
		}


		/// <summary>
		/// reason is a flag set, and any reason that includes the LabelChanged bit qualifies.
		/// Example: LabelChanged combined with another flag still ANDs to a nonzero value and
		/// refreshes the labels. Every other field, and any Division reason without that bit, does
		/// nothing here.
		/// </summary>
		public void Requery(UserFieldEnum field, RequeryUserFieldReasonEnum reason)
		{
			if (field == UserFieldEnum.Division && (reason & RequeryUserFieldReasonEnum.LabelChanged) != RequeryUserFieldReasonEnum.None)
				this.RefreshDivisionLabels();
		}

		/// <summary>
		/// The divisions list menu uses the plural from StringUtilities.MakePlural, and the count
		/// report uses the singular label. The leading &amp; makes the next character the menu's
		/// access key.
		/// </summary>
		private void RefreshDivisionLabels()
		{
			string division = StringUtilities.MakePlural(m_oGlobal.CompanySettings.DivisionLabel);
			mnuCompanyDivisions.Text = "&" + division + "...";
			mnuReportCountByDivision.Text = "&Count of Active Employees by Each " + m_oGlobal.CompanySettings.DivisionLabel + "...";
		}

		/// <summary>
		/// Builds every project menu caption from the singular ProjectLabel setting and its
		/// MakePlural form. The &amp; sits before the character meant as the access key, for
		/// example the C of Classes.
		/// </summary>
		private void RefreshProjectLabels()
		{
			string singular = m_oGlobal.CompanySettings.ProjectLabel;
			string plural = StringUtilities.MakePlural(singular);

			mnuProjects.Text = "&" + plural;
			mnuProjectsAdd.Text = "&Add " + singular + "...";
			mnuProjectsClasses.Text = singular + " &Classes...";
			mnuProjectsList.Text = "&List / Edit " + plural + "...";
			mnuReportsTimePerProject.Text = "&Hours per " + singular + "...";
			mnuTimecardsHoursPerProject.Text = "&Hours per " + singular + "...";
		}


		/// <summary>
		/// The button is visible when any bit of feature is present in features. A feature value of
		/// 0 always hides it.
		/// </summary>
		private void AdjustFeature(ToolBarButton button, FeatureEnum features, FeatureEnum feature)
		{
			button.Visible = ((features & feature) != 0);
		}

		/// <summary>
		/// Example: features holding Leave and Union, checked for Union, ANDs to nonzero, so every
		/// item becomes visible. An empty array changes nothing.
		/// </summary>
		private void AdjustFeature(MenuItem[] items, FeatureEnum features, FeatureEnum feature)
		{
			bool visible = ((features & feature) != 0);

			foreach (MenuItem item in items)
				item.Visible = visible;
		}


		private void mnuManyTimecards_Click(object sender, System.EventArgs e)
		{
			AddTimecards(LeaveBatchFormInitEnum.Undefined);
		}

		private void mnuBenefitsList_Click(object sender, System.EventArgs e)
		{
			using (frmBenefits form = new frmBenefits())
				form.ShowDialog(this, m_oGlobal);
		}

		private void mnuBenefitsAddStandard_Click(object sender, System.EventArgs e)
		{
			using (frmBenefit form = new frmBenefit())
				form.ShowDialogForInsert(this, m_oGlobal);
		}

		private void mnuBenefitsAddTDRP_Click(object sender, System.EventArgs e)
		{
			using (frmTDRP form = new frmTDRP())
				form.ShowDialogForInsert(this, m_oGlobal);
		}

		private void mnuBenefitsGrid_Click(object sender, System.EventArgs e)
		{
			OpenBenefitsGrid();
		}
		private void OpenBenefitsGrid()
		{
			frmInsuranceMatrix.Show(this, m_oGlobal);
		}

		/// <summary>
		/// The task form opens as a modeless MDI child and is not disposed here. If InitForAdd
		/// returns false, the form is never shown and is disposed at once. OpenPerson is passed in
		/// as the IntDelegate callback, with an empty NullableInt.
		/// </summary>
		private void mnuTasksAdd_Click(object sender, System.EventArgs e)
		{
			frmTask form = new frmTask();

			if (form.InitForAdd(this, m_oGlobal, new IntDelegate(this.OpenPerson), new NullableInt()))
			{
				form.MdiParent = this;
				form.Show();
			}
			else
				form.Dispose();
		}

		private void mnuTimecardsFind_Click(object sender, System.EventArgs e)
		{
			OpenFindPersonForm(true, PersonTabEnum.Timecard);
		}

		/// <summary>
		/// The Benefits and COBRA find handlers both open person search on the Benefit tab.
		/// </summary>
		private void mnuBenefitsFind_Click(object sender, System.EventArgs e)
		{
			OpenFindPersonForm(true, PersonTabEnum.Benefit);
		}

		private void mnuBenefitsCOBRA_Click(object sender, System.EventArgs e)
		{
			OpenFindPersonForm(true, PersonTabEnum.Benefit);
		}

		private void mnuChecklistExit_Click(object sender, System.EventArgs e)
		{
			using (frmChecklistExit form = new frmChecklistExit())
				form.ShowDialog(this, m_oGlobal.ConnectionString);
		}

		private void mnuRemindersEnable_Click(object sender, System.EventArgs e)
		{
			OpenCompanySettings(CompanySettingsTabEnum.Reminder);
		}

		private void mnuCompanySetup_Click(object sender, System.EventArgs e)
		{
			OpenCompanySetupWizard();
		}

		private void mnuTurnoverSummary_Click(object sender, System.EventArgs e)
		{
			using (frmTurnoverSummaryFilter form = new frmTurnoverSummaryFilter())
				form.ShowDialog(this, m_oGlobal);
		}

		private void mnuReportsBirthdayCalendar_Click(object sender, System.EventArgs e)
		{
			using (frmFilterCalendarIYBirthday form = new frmFilterCalendarIYBirthday())
				form.ShowDialog(this, m_oGlobal);
		}

		private void mnuHolidaysReports_Click(object sender, System.EventArgs e)
		{
			using (frmFilterYear form = new frmFilterYear())
				form.ShowDialog(this, m_oGlobal);
		}

		/// <summary>
		/// The person ID from the active form may be null and is passed to the filter dialog
		/// unchanged.
		/// </summary>
		private void mnReportsExitInterviewForEmployee(object sender, System.EventArgs e)
		{
			NullableInt personID = GetPersonIDFromForm();

			using (frmFilterEmployeeSub form = new frmFilterEmployeeSub())
				form.ShowDialog(this, m_oGlobal, personID, EmployeeProfileReportSectionEnum.ExitChecklist, "Exit Checklist",
					TriState.Null);
		}

		private void mnuReportsEEO(object sender, System.EventArgs e)
		{
			using (frmCompanyEEO form = new frmCompanyEEO())
				form.ShowDialog(this, m_oGlobal);
		}

		/// <summary>
		/// The four flags select the grouping by position: the manager, department, division and
		/// location handlers each set a different single one to true, in that order.
		/// </summary>
		private void mnuReportCountByManager_Click(object sender, System.EventArgs e)
		{
			using (frmCountOfEmployeesFilter form = new frmCountOfEmployeesFilter())
				form.ShowDialog(this, m_oGlobal, true, false, false, false);
		}

		private void mnuReportCountByDepartment_Click(object sender, System.EventArgs e)
		{
			using (frmCountOfEmployeesFilter form = new frmCountOfEmployeesFilter())
				form.ShowDialog(this, m_oGlobal, false, true, false, false);
		}

		private void mnuReportCountByDivision_Click(object sender, System.EventArgs e)
		{
			using (frmCountOfEmployeesFilter form = new frmCountOfEmployeesFilter())
				form.ShowDialog(this, m_oGlobal, false, false, true, false);
		}

		private void mnuReportCountByLocation_Click(object sender, System.EventArgs e)
		{
			using (frmCountOfEmployeesFilter form = new frmCountOfEmployeesFilter())
				form.ShowDialog(this, m_oGlobal, false, false, false, true);
		}

		private void mnuReportCurrentCompensation_Click(object sender, System.EventArgs e)
		{
			using (frmFilterAdvancedCompensation form = new frmFilterAdvancedCompensation())
				form.ShowDialog(this, m_oGlobal, null);
		}

		private void mnuReportBenefitSelections2_Click(object sender, System.EventArgs e)
		{
			using (frmFilterInsuranceEnrollment form = new frmFilterInsuranceEnrollment())
				form.ShowDialog(this, m_oGlobal);
		}

		private void mnuReportCOBRAEnrollment_Click(object sender, System.EventArgs e)
		{
			Reports.RunCOBRAReport(this, m_oGlobal);
		}

		private void mnuReportListAnniversaries_Click(object sender, System.EventArgs e)
		{
			using (frmFilterAdvancedMMAnniversary form = new frmFilterAdvancedMMAnniversary())
				form.ShowDialog(this, m_oGlobal, null);
		}

		private void mnuReportBirthdaysList_Click(object sender, System.EventArgs e)
		{
			using (frmFilterAdvancedMMBday form = new frmFilterAdvancedMMBday())
				form.ShowDialog(this, m_oGlobal, null);
		}

		private void mnuReportListReviews_Click(object sender, System.EventArgs e)
		{
			using (frmFilterEmployeesPeriodReviews form = new frmFilterEmployeesPeriodReviews())
				form.ShowDialog(this, m_oGlobal, new SelectedPeriodStandard(PeriodOptionEnum.Empty));
		}

		/// <summary>
		/// The backup dialog is opened through Start and not through ShowDialog.
		/// </summary>
		private void mnuBackup_Click(object sender, System.EventArgs e)
		{
			using (frmBackup form = new frmBackup())
				form.Start(m_oGlobal, this);
		}

		private void mnuPurchase_Click(object sender, System.EventArgs e)
		{
			Browser.OpenPurchaseUrl(m_oGlobal.License.Key, m_oGlobal.License.ProductID, m_oGlobal.License.ProductID, this.Handle);
		}

		/// <summary>
		/// The version shown is the running assembly's version. When the dialog returns true, the
		/// custom value, server version and owner status are read again, and the menus are adjusted
		/// to match.
		/// </summary>
		private void mnuAbout_Click(object sender, System.EventArgs e)
		{
			AssemblyName name = Assembly.GetExecutingAssembly().GetName();
			string version = name.Version.ToString();

			bool loggedIn;

			using (frmAbout form = new frmAbout())
				loggedIn = form.ShowDialog(this, m_oGlobal, version);

			if (loggedIn)
			{
				int serverVersion, custom;
				bool dbOwner;

				using (SqlConnection cn = m_oGlobal.OpenConnection())
				{
					custom = Company.GetCustomValue(cn);
					serverVersion = Company.GetServerVersion(cn);
					dbOwner = Permissions.IsCurrentUserDBOwner(cn);
				}

				// Called after the connection is closed. AdjustFeatures itself does no database
				// work.
				AdjustFeatures(serverVersion, custom, dbOwner);
			}
		}

		/// <summary>
		/// Exposes the window's shared m_oGlobal object without any copying.
		/// </summary>
		public Global Global
		{
			get { return m_oGlobal; }
		}

		private void mnuEmailSupport_Click(object sender, System.EventArgs e)
		{
			Browser.OpenSupportUrl(this.Handle);
		}

		private void mnuHelpManual_Click(object sender, System.EventArgs e)
		{
			m_oGlobal.Help.ShowHelp(HelpTopicEnum.TOC);
		}

		private void mnuLeaveAdjust_Click(object sender, System.EventArgs e)
		{
			using (frmLeaveEarned form = new frmLeaveEarned())
				form.ShowDialogForInsert(this, m_oGlobal, new NullableInt(), new NullableInt());
		}

		private void mnuLeaveSetupWizard_Click(object sender, System.EventArgs e)
		{
			using (frmLeaveSetup form = new frmLeaveSetup())
				form.ShowDialog(this, m_oGlobal);
		}

		private void mnuTimecardPayroll_Click(object sender, System.EventArgs e)
		{
			using (frmFilterAdvancedTCSummary2 form = new frmFilterAdvancedTCSummary2())
				form.ShowDialog(this, m_oGlobal);
		}

		// mail merge

		private void mnuMailMergeRoster_Click(object sender, System.EventArgs e)
		{
			MergeDocumentWithRoster();
		}
		/// <summary>
		/// With no person on the active form, the merge uses the Active2 employee criteria.
		/// Otherwise it builds criteria for that one employee, which needs an open connection only
		/// for that step. Templates come from the company's forms folder.
		/// </summary>
		private void MergeDocumentWithRoster()
		{
			FilterCriteriaEmployees criteria;

			NullableInt personID = GetPersonIDFromForm();

			if (personID.IsNull == true)
				criteria = FilterCriteriaEmployees.Active2;
			else
			{
				using (SqlConnection cn = m_oGlobal.OpenConnection())
					criteria = FilterCriteriaEmployees.Employee(personID.ID, cn);
			}

			using (frmMailMerge form = new frmMailMerge())
				form.ShowDialog(this, m_oGlobal, m_oGlobal.CompanyFolder.RootFolderForms, m_oGlobal.ConnectionString, criteria);
		}

		private void mnuMailMergeFMLA_Click(object sender, System.EventArgs e)
		{
			using (frmMailMergeLOA form = new frmMailMergeLOA())
				form.ShowDialog(this, m_oGlobal);
		}

		/// <summary>
		/// The document is created first. The tip form is shown modelessly only while the user's
		/// ShowTipMailMerge setting is on, and it is not disposed here.
		/// </summary>
		private void mnuMailMergeNew_Click(object sender, System.EventArgs e)
		{
			MailMerge.CreateMailMergeDocument(this.Handle, m_oGlobal.ConnectionString);

			if (m_oGlobal.UserSettings.ShowTipMailMerge == true)
			{
				frmMailMergeTip form = new frmMailMergeTip();
				form.Show(m_oGlobal);
			}
		}

		private void mnuMailMergeExisting_Click(object sender, System.EventArgs e)
		{
			MailMerge.CreateMailMergeDocumentFromExisting(this.Handle, m_oGlobal.ConnectionString, m_oGlobal.CompanyFolder.RootFolderForms);

			if (m_oGlobal.UserSettings.ShowTipMailMerge == true)
			{
				frmMailMergeTip form = new frmMailMergeTip();
				form.Show(m_oGlobal);
			}
		}


		private void mnuFMLADenialReasons_Click(object sender, System.EventArgs e)
		{
			using (frmDenialReasons form = new frmDenialReasons())
				form.ShowDialog(this, m_oGlobal);
		}

		private void mnuGridList_Click(object sender, System.EventArgs e)
		{
			ListReportTemplates();
		}

		/// <summary>
		/// OpenPeopleGrid is passed as a method group, so the template dialog can open a people
		/// grid through it.
		/// </summary>
		private void ListReportTemplates()
		{
			using (frmGridTemplate form = new frmGridTemplate())
				form.ShowDialog(this, m_oGlobal, OpenPeopleGrid);
		}

		/// <summary>
		/// Changed and TemplateID are copied out while the form still exists, inside the using
		/// block. The report runs only after the dialog is disposed, and only when Changed is true.
		/// </summary>
		private void mnuReportTabularAdd_Click(object sender, System.EventArgs e)
		{
			bool trigger;
			int templateID;

			using (frmCustomReport form = new frmCustomReport())
			{
				form.ShowDialogForInsert(this, m_oGlobal, null);
				trigger = form.Changed;
				templateID = form.TemplateID;
			}

			if (trigger == true)
				Reports.RunCustomTabularReport(this, m_oGlobal, templateID);
		}

		private void mnuExit_Click(object sender, System.EventArgs e)
		{
			// Close's WM_CLOSE runs TryClosingChildren, which records the open windows and closes them.
			this.Close();
		}

		private void mnuReportRoster_Click(object sender, System.EventArgs e)
		{
			Reports.RunCustomTabularReport(this, m_oGlobal, 1);
		}

		/// <summary>
		/// This filter starts on the current pay period, while the reviews and terminated lists
		/// start with an empty period.
		/// </summary>
		private void mnuReportLeavePayroll_Click(object sender, System.EventArgs e)
		{
			using (frmFilterEmployeesPeriodLeavePayrollSummary form = new frmFilterEmployeesPeriodLeavePayrollSummary())
				form.ShowDialog(this, m_oGlobal, new SelectedPeriodStandard(PeriodOptionEnum.ThisPayPeriod));
		}

		private void mnuTasksListStandard_Click(object sender, System.EventArgs e)
		{
			using (frmStandardTasks form = new frmStandardTasks())
				form.ShowDialog(this, m_oGlobal);
		}

		private void mnuLeaveEligibilities_Click(object sender, System.EventArgs e)
		{
			using (frmLeaveNotes form = new frmLeaveNotes())
				form.ShowDialog(this, m_oGlobal);
		}

		private void mnuCompanyLicenseChoices_Click(object sender, System.EventArgs e)
		{
			using (frmLicenses form = new frmLicenses())
				form.ShowDialog(this, m_oGlobal);
		}

		private void mnuLicensesHeld_Click(object sender, System.EventArgs e)
		{
			using (frmFilterLicenseCheckActive form = new frmFilterLicenseCheckActive())
				form.ShowDialog(this, m_oGlobal);
		}

		private void mnuLicenseExpired_Click(object sender, System.EventArgs e)
		{
			Reports.RunExpiredLicensesReport(this, m_oGlobal);
		}

		private void mnuLicenseListEmployees_Click(object sender, System.EventArgs e)
		{
			using (frmFilterLicenseListEmployees form = new frmFilterLicenseListEmployees())
				form.ShowDialog(this, m_oGlobal);
		}

		private void mnuTerminatedEmployees_Click(object sender, System.EventArgs e)
		{
			using (frmFilterEmployeesTerminated form = new frmFilterEmployeesTerminated())
				form.ShowDialog(this, m_oGlobal, new SelectedPeriodStandard(PeriodOptionEnum.Empty));
		}

		private void mnuReportSalaryTable_Click(object sender, System.EventArgs e)
		{
			frmFilterSalaryTable.ShowDialog(this, m_oGlobal);
		}
	}
}
