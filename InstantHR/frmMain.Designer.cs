namespace InstantHR {
   using System;
   using System.Drawing;
   using System.Windows.Forms;
   using System.ComponentModel;
   using QuaroTo;
   using ObveMex;
   using ZaldeZo;
   using ApexActivitiesCtls;
   using ApexRecruitmentCtls;
   using SelriVel;
   using PelreTia;
   using ApexCustomFieldCtls;
   using ApexNoteCtls;
   using GarriTia;
   using ApexPeopleGridCtls;
   using PrivaFen;
   using ApexHolidayCtls;
   using SolnoVio;
   using ObteMex;
   using ApexOccurrenceCtls;
   using TalriRex;
   using ZenlaBex;
   using PrisaTia;
   using GalneTec;
   using ApexCourseCtls;
   using ApexExpenseCtls;
   using ApexOrgCtls;
   using ApexInjuryCtls;
   using ApexProjectCtls;

   public partial class frmMain : System.Windows.Forms.Form, IRequeryUserField {

      /// <summary>
      /// Control order matters: the toolbar, added last, docks first across the top, then the
      /// explorer docks left with the splitter beside it.
      /// </summary>
      private void InitializeComponent() {
         this.components = new System.ComponentModel.Container();
         System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmMain));
         this.mnuMain = new System.Windows.Forms.MainMenu();
         this.mnuCompany = new System.Windows.Forms.MenuItem();
         this.mnuCompanySetup = new System.Windows.Forms.MenuItem();
         this.mnuCompanySettings = new System.Windows.Forms.MenuItem();
         this.mnuCompanyPreferences = new System.Windows.Forms.MenuItem();
         this.menuItem18 = new System.Windows.Forms.MenuItem();
         this.mnuCompanyLocations = new System.Windows.Forms.MenuItem();
         this.mnuCompanyDivisions = new System.Windows.Forms.MenuItem();
         this.mnuCompanyDepartments = new System.Windows.Forms.MenuItem();
         this.mnuCompanyFilters = new System.Windows.Forms.MenuItem();
         this.mnuCompanyShifts = new System.Windows.Forms.MenuItem();
         this.mnuHolidays3 = new System.Windows.Forms.MenuItem();
         this.menuItem110 = new System.Windows.Forms.MenuItem();
         this.mnuEquipmentList = new System.Windows.Forms.MenuItem();
         this.mnuSecurityUsers = new System.Windows.Forms.MenuItem();
         this.mnuCompanyChoices = new System.Windows.Forms.MenuItem();
         this.mnuCompanyCertifications = new System.Windows.Forms.MenuItem();
         this.mnuCompanyLicenseChoices = new System.Windows.Forms.MenuItem();
         this.mnuEmployeeReviewRatingChoices = new System.Windows.Forms.MenuItem();
         this.mnuEmployeeReviewTypes = new System.Windows.Forms.MenuItem();
         this.mnuEmployeeSuccessionStages = new System.Windows.Forms.MenuItem();
         this.mnuCompanyEmploymentStatusChoices = new System.Windows.Forms.MenuItem();
         this.mnuChecklistExit = new System.Windows.Forms.MenuItem();
         this.mnuChecklistNewHire = new System.Windows.Forms.MenuItem();
         this.mnuCompanySkills = new System.Windows.Forms.MenuItem();
         this.mnuCompanyTests = new System.Windows.Forms.MenuItem();
         this.mnuCompanyTrainings = new System.Windows.Forms.MenuItem();
         this.mnuCompanyUnions = new System.Windows.Forms.MenuItem();
         this.menuItem17 = new System.Windows.Forms.MenuItem();
         this.mnuCompanyChoicesCategories = new System.Windows.Forms.MenuItem();
         this.mnuCompanyRaces = new System.Windows.Forms.MenuItem();
         this.mnuCompanyChoicesFLSA = new System.Windows.Forms.MenuItem();
         this.mnuCompanyI9Statuses = new System.Windows.Forms.MenuItem();
         this.mnuCompanyMaritalStatuses = new System.Windows.Forms.MenuItem();
         this.mnuVisaStatusChoices = new System.Windows.Forms.MenuItem();
         this.mnuPreExportSeparator = new System.Windows.Forms.MenuItem();
         this.menuItem1 = new System.Windows.Forms.MenuItem();
         this.mnuEmployeesImport2 = new System.Windows.Forms.MenuItem();
         this.mnuBenefitsImport2 = new System.Windows.Forms.MenuItem();
         this.mnuLeaveImport2 = new System.Windows.Forms.MenuItem();
         this.mnuTimeImport2 = new System.Windows.Forms.MenuItem();
         this.mnuExport = new System.Windows.Forms.MenuItem();
         this.mnuExportSep = new System.Windows.Forms.MenuItem();
         this.mnuExportAdd = new System.Windows.Forms.MenuItem();
         this.menuItem122 = new System.Windows.Forms.MenuItem();
         this.mnuCompanyForceUpdateC = new System.Windows.Forms.MenuItem();
         this.mnuCompanyForceUpdate = new System.Windows.Forms.MenuItem();
         this.mnuExecuteSQL = new System.Windows.Forms.MenuItem();
         this.mnuFileSeparator = new System.Windows.Forms.MenuItem();
         this.mnuPurchase = new System.Windows.Forms.MenuItem();
         this.mnuLogon = new System.Windows.Forms.MenuItem();
         this.mnuBackup = new System.Windows.Forms.MenuItem();
         this.menuItem14 = new System.Windows.Forms.MenuItem();
         this.mnuOpenHRFolder2 = new System.Windows.Forms.MenuItem();
         this.mnuCopyFolder2 = new System.Windows.Forms.MenuItem();
         this.menuItem8 = new System.Windows.Forms.MenuItem();
         this.mnuExit = new System.Windows.Forms.MenuItem();
         this.mnuView = new System.Windows.Forms.MenuItem();
         this.mnuViewPeopleExplorer = new System.Windows.Forms.MenuItem();
         this.mnuQuickToolbar = new System.Windows.Forms.MenuItem();
         this.mnuTasks = new System.Windows.Forms.MenuItem();
         this.mnuListTasks = new System.Windows.Forms.MenuItem();
         this.mnuTasksAdd = new System.Windows.Forms.MenuItem();
         this.mnuTasksListStandard = new System.Windows.Forms.MenuItem();
         this.mnuTasksReassign = new System.Windows.Forms.MenuItem();
         this.mnuRemindersEnable = new System.Windows.Forms.MenuItem();
         this.menuItem77 = new System.Windows.Forms.MenuItem();
         this.mnuTaskReport2 = new System.Windows.Forms.MenuItem();
         this.mnuEmployees = new System.Windows.Forms.MenuItem();
         this.mnuEmployeesFindPerson = new System.Windows.Forms.MenuItem();
         this.mnuEmployeesAdd = new System.Windows.Forms.MenuItem();
         this.mnuSpreadsheets = new System.Windows.Forms.MenuItem();
         this.mnuSpreadsheetsSeperator = new System.Windows.Forms.MenuItem();
         this.mnuSpreadsheetsAdd = new System.Windows.Forms.MenuItem();
         this.mnuSpreadsheetsList = new System.Windows.Forms.MenuItem();
         this.menuItem278 = new System.Windows.Forms.MenuItem();
         this.mnuOpenFolder = new System.Windows.Forms.MenuItem();
         this.mnuCopyFolderToClipboard = new System.Windows.Forms.MenuItem();
         this.mnuMailMerge = new System.Windows.Forms.MenuItem();
         this.mnuMailMergeRoster = new System.Windows.Forms.MenuItem();
         this.mnuMailMergeFMLA = new System.Windows.Forms.MenuItem();
         this.menuItem25 = new System.Windows.Forms.MenuItem();
         this.mnuMailMergeNew = new System.Windows.Forms.MenuItem();
         this.mnuMailMergeExisting = new System.Windows.Forms.MenuItem();
         this.menuItem13 = new System.Windows.Forms.MenuItem();
         this.mnuEmpoyeeCustomFields = new System.Windows.Forms.MenuItem();
         this.mnuExport2 = new System.Windows.Forms.MenuItem();
         this.mnuImport = new System.Windows.Forms.MenuItem();
         this.mnuEmployeesSep5 = new System.Windows.Forms.MenuItem();
         this.mnuEmployeesRecordGroupTraining = new System.Windows.Forms.MenuItem();
         this.mnuEmployeesRecordGroupPayChange = new System.Windows.Forms.MenuItem();
         this.mnuEmployeesRecordGroupField = new System.Windows.Forms.MenuItem();
         this.mnuBenefits = new System.Windows.Forms.MenuItem();
         this.mnuBenefitsGrid = new System.Windows.Forms.MenuItem();
         this.mnuBenefitsTDRPMatrix = new System.Windows.Forms.MenuItem();
         this.mnuBenefitsFind = new System.Windows.Forms.MenuItem();
         this.mnuBenefitsCOBRA = new System.Windows.Forms.MenuItem();
         this.mnuCOBRAQEs = new System.Windows.Forms.MenuItem();
         this.mnuBenefitsSeparator = new System.Windows.Forms.MenuItem();
         this.mnuBenefitsList = new System.Windows.Forms.MenuItem();
         this.mnuBenefitsDeductions = new System.Windows.Forms.MenuItem();
         this.mnuBenefitsAddStandard = new System.Windows.Forms.MenuItem();
         this.mnuBenefitsAddTDRP = new System.Windows.Forms.MenuItem();
         this.menuItem127 = new System.Windows.Forms.MenuItem();
         this.mnuBenefitsImport = new System.Windows.Forms.MenuItem();
         this.menuItem265 = new System.Windows.Forms.MenuItem();
         this.menuItem123 = new System.Windows.Forms.MenuItem();
         this.mnuInjuriesAdd = new System.Windows.Forms.MenuItem();
         this.mnuInjuriesList = new System.Windows.Forms.MenuItem();
         this.menuItem126 = new System.Windows.Forms.MenuItem();
         this.menuItem128 = new System.Windows.Forms.MenuItem();
         this.menuItem129 = new System.Windows.Forms.MenuItem();
         this.mnuInjuriesOSHA300 = new System.Windows.Forms.MenuItem();
         this.menuItem135 = new System.Windows.Forms.MenuItem();
         this.menuItem136 = new System.Windows.Forms.MenuItem();
         this.mnuReceivables = new System.Windows.Forms.MenuItem();
         this.mnuBenefitsInvoices = new System.Windows.Forms.MenuItem();
         this.mnuInvoiceTemplates = new System.Windows.Forms.MenuItem();
         this.mnuBenefitsInvoicesOpenNumber = new System.Windows.Forms.MenuItem();
         this.mnuBenefitsInvoicesAdd = new System.Windows.Forms.MenuItem();
         this.mnuBenefitsInvoicesBatch = new System.Windows.Forms.MenuItem();
         this.menuItem99 = new System.Windows.Forms.MenuItem();
         this.mnuBenefitsPayments = new System.Windows.Forms.MenuItem();
         this.mnuPaymentsAdd = new System.Windows.Forms.MenuItem();
         this.mnuOpenStatements = new System.Windows.Forms.MenuItem();
         this.mnuPositions = new System.Windows.Forms.MenuItem();
         this.mnuPositionsList = new System.Windows.Forms.MenuItem();
         this.mnuPositionsAdd = new System.Windows.Forms.MenuItem();
         this.mnuPositionsPayTables = new System.Windows.Forms.MenuItem();
         this.mnuPositionStatusChoices = new System.Windows.Forms.MenuItem();
         this.menuItem115 = new System.Windows.Forms.MenuItem();
         this.mnuPositionsStartEvents = new System.Windows.Forms.MenuItem();
         this.mnuPositionsStopEvents = new System.Windows.Forms.MenuItem();
         this.mnuLeave = new System.Windows.Forms.MenuItem();
         this.mnuTimecardsCreditEarned = new System.Windows.Forms.MenuItem();
         this.mnuLeaveSetupWizard = new System.Windows.Forms.MenuItem();
         this.menuItem15 = new System.Windows.Forms.MenuItem();
         this.mnuLeaveSchedulePaid = new System.Windows.Forms.MenuItem();
         this.mnuLeaveFML = new System.Windows.Forms.MenuItem();
         this.mnuLeaveAdjust = new System.Windows.Forms.MenuItem();
         this.mnuOccurrenceSep = new System.Windows.Forms.MenuItem();
         this.mnuTardinessRecord = new System.Windows.Forms.MenuItem();
         this.mnuLeaveOccurrencesList = new System.Windows.Forms.MenuItem();
         this.menuItem34 = new System.Windows.Forms.MenuItem();
         this.mnuLeaveBatch = new System.Windows.Forms.MenuItem();
         this.mnuLeaveGrid = new System.Windows.Forms.MenuItem();
         this.menuItem155 = new System.Windows.Forms.MenuItem();
         this.mnuHolidays2 = new System.Windows.Forms.MenuItem();
         this.mnuLeaveReasons = new System.Windows.Forms.MenuItem();
         this.mnuFMLADenialReasons = new System.Windows.Forms.MenuItem();
         this.mnuLeaveApprovalTypes = new System.Windows.Forms.MenuItem();
         this.menuItem16 = new System.Windows.Forms.MenuItem();
         this.mnuLeaveEligibilities = new System.Windows.Forms.MenuItem();
         this.mnuRTWItems = new System.Windows.Forms.MenuItem();
         this.mnuStandardTasks = new System.Windows.Forms.MenuItem();
         this.mnuLeaveImport = new System.Windows.Forms.MenuItem();
         this.mnuLeaveSep2 = new System.Windows.Forms.MenuItem();
         this.mnuLeaveReporting = new System.Windows.Forms.MenuItem();
         this.mnuTimecards = new System.Windows.Forms.MenuItem();
         this.mnuTimecardsCreditHoliday = new System.Windows.Forms.MenuItem();
         this.mnuTimecardsEditTodaysTime = new System.Windows.Forms.MenuItem();
         this.mnuTimecardsEditYesterdaysTime = new System.Windows.Forms.MenuItem();
         this.mnuManyTimecards = new System.Windows.Forms.MenuItem();
         this.mnuTimecardsInOut = new System.Windows.Forms.MenuItem();
         this.menuItem114 = new System.Windows.Forms.MenuItem();
         this.mnuTimecardsFind = new System.Windows.Forms.MenuItem();
         this.mnuTimecardSchemas = new System.Windows.Forms.MenuItem();
         this.mnuTimecardTerminals = new System.Windows.Forms.MenuItem();
         this.mnuTimecardsTypes = new System.Windows.Forms.MenuItem();
         this.mnuInOutStatuses = new System.Windows.Forms.MenuItem();
         this.mnuTimeImport = new System.Windows.Forms.MenuItem();
         this.mnuExport3 = new System.Windows.Forms.MenuItem();
         this.menuItem97 = new System.Windows.Forms.MenuItem();
         this.mnuTimecardsHoursPerProject = new System.Windows.Forms.MenuItem();
         this.mnuPunchAnalysisReport = new System.Windows.Forms.MenuItem();
         this.mnuTimarcsTimeAuthorizationReport = new System.Windows.Forms.MenuItem();
         this.mnuTimecardDetailReport2 = new System.Windows.Forms.MenuItem();
         this.menuItem75 = new System.Windows.Forms.MenuItem();
         this.mnuTimecardHoursPerDay2 = new System.Windows.Forms.MenuItem();
         this.menuItem90 = new System.Windows.Forms.MenuItem();
         this.mnuTimecardSummaryReport2 = new System.Windows.Forms.MenuItem();
         this.mnuTraining = new System.Windows.Forms.MenuItem();
         this.mnuTrainingCourseTypes = new System.Windows.Forms.MenuItem();
         this.mnuTrainingCourses = new System.Windows.Forms.MenuItem();
         this.mnuTrainingGroup = new System.Windows.Forms.MenuItem();
         this.mnuTrainingMatrix = new System.Windows.Forms.MenuItem();
         this.mnuTrainingSep = new System.Windows.Forms.MenuItem();
         this.mnuTrainingReportsDetail = new System.Windows.Forms.MenuItem();
         this.mnuTrainingReportsMatrix = new System.Windows.Forms.MenuItem();
         this.mnuTrainingReportsUnmet = new System.Windows.Forms.MenuItem();
         this.mnuTrainingReportsSpecified = new System.Windows.Forms.MenuItem();
         this.mnuProjects = new System.Windows.Forms.MenuItem();
         this.mnuProjectsList = new System.Windows.Forms.MenuItem();
         this.mnuProjectsAdd = new System.Windows.Forms.MenuItem();
         this.mnuProjectsClasses = new System.Windows.Forms.MenuItem();
         this.mnuReports = new System.Windows.Forms.MenuItem();
         this.mnuBenefitReports = new System.Windows.Forms.MenuItem();
         this.mnu1EmployeeBenefit = new System.Windows.Forms.MenuItem();
         this.mnuReportsBenefitsPivot = new System.Windows.Forms.MenuItem();
         this.mnuReportCOBRAEnrollment = new System.Windows.Forms.MenuItem();
         this.mnuReportsBenefitsEstimate = new System.Windows.Forms.MenuItem();
         this.mnuReportsBenefitsEnrollment = new System.Windows.Forms.MenuItem();
         this.menuItem291 = new System.Windows.Forms.MenuItem();
         this.mnuReportsBenefitsSchedule = new System.Windows.Forms.MenuItem();
         this.mnuReportsBenefitsTDRPMatrix = new System.Windows.Forms.MenuItem();
         this.mnuReportsBenefitsPremiumsPerEmployee = new System.Windows.Forms.MenuItem();
         this.mnuReportsBenefitsPremiumsPerProvider = new System.Windows.Forms.MenuItem();
         this.menuItem19 = new System.Windows.Forms.MenuItem();
         this.mnuReportsBenefitsEligibility = new System.Windows.Forms.MenuItem();
         this.mnuReportBenefitsEnrolledCOBRA = new System.Windows.Forms.MenuItem();
         this.mnuReportBenefitsDeduction = new System.Windows.Forms.MenuItem();
         this.mnuReportsBenefitsWaitingList = new System.Windows.Forms.MenuItem();
         this.mnuReportsPositions = new System.Windows.Forms.MenuItem();
         this.mnuReportActualPayRanges = new System.Windows.Forms.MenuItem();
         this.mnuReportCurrentCompensation = new System.Windows.Forms.MenuItem();
         this.mnuReportCurrentComp2 = new System.Windows.Forms.MenuItem();
         this.mnuReportsCompensationEmploymentHistory = new System.Windows.Forms.MenuItem();
         this.mnuReportEmployeesFillingEachPosition = new System.Windows.Forms.MenuItem();
         this.mnuReportListOfPositions = new System.Windows.Forms.MenuItem();
         this.mnuCompensationHistoryEmployee = new System.Windows.Forms.MenuItem();
         this.mnuReportSalaryTable = new System.Windows.Forms.MenuItem();
         this.mnuReportFTEbyDepartment = new System.Windows.Forms.MenuItem();
         this.mnuReportsEmployment = new System.Windows.Forms.MenuItem();
         this.mnuTurnoverSummary = new System.Windows.Forms.MenuItem();
         this.mnuTurnoverDetailHires = new System.Windows.Forms.MenuItem();
         this.mnuTurnoverDetailSeparations = new System.Windows.Forms.MenuItem();
         this.menuItem42 = new System.Windows.Forms.MenuItem();
         this.mnuReportsEmployementEEO = new System.Windows.Forms.MenuItem();
         this.mnuReportsEmploymentEEODetail = new System.Windows.Forms.MenuItem();
         this.mnuTerminatedEmployees = new System.Windows.Forms.MenuItem();
         this.mnuSuccessionSummary = new System.Windows.Forms.MenuItem();
         this.mnuSuccessionItemization = new System.Windows.Forms.MenuItem();
         this.menuItem37 = new System.Windows.Forms.MenuItem();
         this.mnuReportCountByManager = new System.Windows.Forms.MenuItem();
         this.mnuReportCountByDepartment = new System.Windows.Forms.MenuItem();
         this.mnuReportCountByDivision = new System.Windows.Forms.MenuItem();
         this.mnuReportCountByLocation = new System.Windows.Forms.MenuItem();
         this.mnuEmployeeDetail = new System.Windows.Forms.MenuItem();
         this.mnuReportsBenefitEnrollment = new System.Windows.Forms.MenuItem();
         this.mnuReportsDetailCertifications = new System.Windows.Forms.MenuItem();
         this.mnuReportsDetailContinuingEd = new System.Windows.Forms.MenuItem();
         this.mnuEmployeeDetailEducation = new System.Windows.Forms.MenuItem();
         this.mnuEmployeeDetailCompensationHistory = new System.Windows.Forms.MenuItem();
         this.mnuReportsEmploymentEC = new System.Windows.Forms.MenuItem();
         this.mnuEquipmentCheckedOut = new System.Windows.Forms.MenuItem();
         this.menuItem324 = new System.Windows.Forms.MenuItem();
         this.mnuEmployeeDetailImmigration = new System.Windows.Forms.MenuItem();
         this.mnuReportsDetailLicensing = new System.Windows.Forms.MenuItem();
         this.mnuAttendanceHistory = new System.Windows.Forms.MenuItem();
         this.menuItem12 = new System.Windows.Forms.MenuItem();
         this.mnuReportsEmployeeNewHire = new System.Windows.Forms.MenuItem();
         this.mnuEmployeeDetailCommunication = new System.Windows.Forms.MenuItem();
         this.mnuReportsDetailReviews = new System.Windows.Forms.MenuItem();
         this.mnuEmployeeDetailSkills = new System.Windows.Forms.MenuItem();
         this.mnuEmployeeDetailSuccessionPlanning = new System.Windows.Forms.MenuItem();
         this.mnuEmployeeDetailTest = new System.Windows.Forms.MenuItem();
         this.mnuEmployeeDetailTimecardSummary = new System.Windows.Forms.MenuItem();
         this.mnuEmployeeDetailTimecardDetail = new System.Windows.Forms.MenuItem();
         this.mnuEmployeeDetailTraining = new System.Windows.Forms.MenuItem();
         this.mnuEmployeeDetailUnion = new System.Windows.Forms.MenuItem();
         this.mnuLeaveReports = new System.Windows.Forms.MenuItem();
         this.menuItem293 = new System.Windows.Forms.MenuItem();
         this.mnuLeaveCalendar = new System.Windows.Forms.MenuItem();
         this.mnuListScheduledLeave = new System.Windows.Forms.MenuItem();
         this.mnuReportLOA = new System.Windows.Forms.MenuItem();
         this.menuItem2 = new System.Windows.Forms.MenuItem();
         this.mnuReportsLeaveApproved = new System.Windows.Forms.MenuItem();
         this.mnuReportsLeaveRequests = new System.Windows.Forms.MenuItem();
         this.mnuHolidaysReports = new System.Windows.Forms.MenuItem();
         this.mnuReportsLeavePending = new System.Windows.Forms.MenuItem();
         this.mnuReportsLeaveOngoingCalendar = new System.Windows.Forms.MenuItem();
         this.mnuReportsLeaveOngoingList = new System.Windows.Forms.MenuItem();
         this.mnuLeaveReports2 = new System.Windows.Forms.MenuItem();
         this.mnuReportAccumulatedLeave = new System.Windows.Forms.MenuItem();
         this.mnuReportsLeaveConsolidated = new System.Windows.Forms.MenuItem();
         this.mnuReportLeavePayroll = new System.Windows.Forms.MenuItem();
         this.mnuLeaveSummaryEmployee = new System.Windows.Forms.MenuItem();
         this.menuItem7 = new System.Windows.Forms.MenuItem();
         this.mnuReportsLeaveAvailable = new System.Windows.Forms.MenuItem();
         this.mnuReportsLeaveForfeited = new System.Windows.Forms.MenuItem();
         this.mnuReportsLeaveIncidentsPerMonth = new System.Windows.Forms.MenuItem();
         this.mnuMostAbsent = new System.Windows.Forms.MenuItem();
         this.mnuReportsLeaveSummaryForOneType = new System.Windows.Forms.MenuItem();
         this.mnuReportsLeaveAccrual = new System.Windows.Forms.MenuItem();
         this.mnuLeaveAnnualSummaryAbsence = new System.Windows.Forms.MenuItem();
         this.mnuReportsTimecards = new System.Windows.Forms.MenuItem();
         this.mnuReportsTimePerProject = new System.Windows.Forms.MenuItem();
         this.mnuPunchAnalysis2 = new System.Windows.Forms.MenuItem();
         this.menuItem9 = new System.Windows.Forms.MenuItem();
         this.mnuReportTimeAuthorization = new System.Windows.Forms.MenuItem();
         this.mnuTimeCardDetail = new System.Windows.Forms.MenuItem();
         this.mnuTimeCardExceptions = new System.Windows.Forms.MenuItem();
         this.mnuTimecardHoursPerDay = new System.Windows.Forms.MenuItem();
         this.mnuTimecardPayroll = new System.Windows.Forms.MenuItem();
         this.mnuTimeCardSummary = new System.Windows.Forms.MenuItem();
         this.menuItem112 = new System.Windows.Forms.MenuItem();
         this.mnuReportFilters = new System.Windows.Forms.MenuItem();
         this.mnuCustomReports = new System.Windows.Forms.MenuItem();
         this.mnuTabularReport = new System.Windows.Forms.MenuItem();
         this.menuItem100 = new System.Windows.Forms.MenuItem();
         this.mnuCustomReportsAdd = new System.Windows.Forms.MenuItem();
         this.menuItem104 = new System.Windows.Forms.MenuItem();
         this.mnuReportsCustomReportsAddAP = new System.Windows.Forms.MenuItem();
         this.menuItem20 = new System.Windows.Forms.MenuItem();
         this.menuItem109 = new System.Windows.Forms.MenuItem();
         this.menuItem102 = new System.Windows.Forms.MenuItem();
         this.menuItem105 = new System.Windows.Forms.MenuItem();
         this.menuItem108 = new System.Windows.Forms.MenuItem();
         this.menuItem120 = new System.Windows.Forms.MenuItem();
         this.menuItem117 = new System.Windows.Forms.MenuItem();
         this.menuItem107 = new System.Windows.Forms.MenuItem();
         this.mnuModifiedReportsAddReview = new System.Windows.Forms.MenuItem();
         this.menuItem101 = new System.Windows.Forms.MenuItem();
         this.menuItem116 = new System.Windows.Forms.MenuItem();
         this.mnuCustomReportsDelete = new System.Windows.Forms.MenuItem();
         this.mnuCustomReportsReset = new System.Windows.Forms.MenuItem();
         this.mnuReportsSpreadsheets = new System.Windows.Forms.MenuItem();
         this.mnuReportsSpreadsheetsSeperator = new System.Windows.Forms.MenuItem();
         this.mnuReportsSpreadsheetsAdd = new System.Windows.Forms.MenuItem();
         this.mnuReportsSpreadsheetsList = new System.Windows.Forms.MenuItem();
         this.menuItem131 = new System.Windows.Forms.MenuItem();
         this.mnuReportsAudit = new System.Windows.Forms.MenuItem();
         this.mnuReportsEmployeeProfile = new System.Windows.Forms.MenuItem();
         this.mnuReportEquipmentList = new System.Windows.Forms.MenuItem();
         this.mnuImmigration = new System.Windows.Forms.MenuItem();
         this.menuItem113 = new System.Windows.Forms.MenuItem();
         this.mnuReportsBirthdays = new System.Windows.Forms.MenuItem();
         this.mnuReportsBirthdayCalendar = new System.Windows.Forms.MenuItem();
         this.mnuReportBirthdaysList = new System.Windows.Forms.MenuItem();
         this.mnuReportsExpense = new System.Windows.Forms.MenuItem();
         this.mnuReportsExpenseDetail = new System.Windows.Forms.MenuItem();
         this.mnuReportsExpenseSummary = new System.Windows.Forms.MenuItem();
         this.mnuReportsLanguages = new System.Windows.Forms.MenuItem();
         this.mnuReportsLanguagesBilingual = new System.Windows.Forms.MenuItem();
         this.mnuReportsLanguagesSpoken = new System.Windows.Forms.MenuItem();
         this.mnuReportsLicensing = new System.Windows.Forms.MenuItem();
         this.mnuReportsLicensingHistory = new System.Windows.Forms.MenuItem();
         this.mnuLicensesHeld = new System.Windows.Forms.MenuItem();
         this.mnuLicenseListEmployees = new System.Windows.Forms.MenuItem();
         this.mnuLicenseExpired = new System.Windows.Forms.MenuItem();
         this.mnuReportLostTimeAnalysis = new System.Windows.Forms.MenuItem();
         this.mnuReportsLeaveAnalysisEmployees = new System.Windows.Forms.MenuItem();
         this.mnuReportsLeaveAnalysisDepartment = new System.Windows.Forms.MenuItem();
         this.mnuReportsLeaveAnalysisDepartments = new System.Windows.Forms.MenuItem();
         this.mnuReportsLeaveAnalysisManager1 = new System.Windows.Forms.MenuItem();
         this.mnuReportsLeaveAnalysisManagers = new System.Windows.Forms.MenuItem();
         this.mnuOccurrences = new System.Windows.Forms.MenuItem();
         this.mnuReportOccurrencesDetail = new System.Windows.Forms.MenuItem();
         this.mnuReportOccurrencesSummary = new System.Windows.Forms.MenuItem();
         this.mnuOccurrencesLevels = new System.Windows.Forms.MenuItem();
         this.mnuReportsReviews = new System.Windows.Forms.MenuItem();
         this.mnuReportReviewsHistory = new System.Windows.Forms.MenuItem();
         this.mnuReportsReviewsSummary = new System.Windows.Forms.MenuItem();
         this.mnuReportsReviewCalendar = new System.Windows.Forms.MenuItem();
         this.mnuReportListReviews = new System.Windows.Forms.MenuItem();
         this.mnuReportReceivables = new System.Windows.Forms.MenuItem();
         this.mnuReportsReceivablesAdvancePay = new System.Windows.Forms.MenuItem();
         this.mnuReportsReceivablesNSF = new System.Windows.Forms.MenuItem();
         this.mnuReportsReceivablesInvoices = new System.Windows.Forms.MenuItem();
         this.mnuReportsReceivablesPayments = new System.Windows.Forms.MenuItem();
         this.menuItem4 = new System.Windows.Forms.MenuItem();
         this.mnuSeniorityAnniversaries = new System.Windows.Forms.MenuItem();
         this.mnuReportsSeniorityAnniversary = new System.Windows.Forms.MenuItem();
         this.mnuReportListAnniversaries = new System.Windows.Forms.MenuItem();
         this.mnuTasksReminders = new System.Windows.Forms.MenuItem();
         this.mnuTasksReport = new System.Windows.Forms.MenuItem();
         this.mnuTasksLog = new System.Windows.Forms.MenuItem();
         this.menuItem121 = new System.Windows.Forms.MenuItem();
         this.mnuReportsCertifications = new System.Windows.Forms.MenuItem();
         this.mnuReportsCertificationsHistory = new System.Windows.Forms.MenuItem();
         this.mnuListEmployeesExpiredCertification = new System.Windows.Forms.MenuItem();
         this.mnuCertificationsHeldByEachEmployee = new System.Windows.Forms.MenuItem();
         this.mnuListCertifiedEmployees = new System.Windows.Forms.MenuItem();
         this.mnuReportsCertificationsNo = new System.Windows.Forms.MenuItem();
         this.mnuReportContinuingEd = new System.Windows.Forms.MenuItem();
         this.mnuReportContinuingEdHistory = new System.Windows.Forms.MenuItem();
         this.mnuReportContinuingEdSummary = new System.Windows.Forms.MenuItem();
         this.mnuReportsTraining = new System.Windows.Forms.MenuItem();
         this.menuItem176 = new System.Windows.Forms.MenuItem();
         this.mnuReportsTrainingSummary = new System.Windows.Forms.MenuItem();
         this.mnuReportsTrainingSelected = new System.Windows.Forms.MenuItem();
         this.mnuReportsTrainingNot = new System.Windows.Forms.MenuItem();
         this.menuItem44 = new System.Windows.Forms.MenuItem();
         this.menuItem6 = new System.Windows.Forms.MenuItem();
         this.mnuAbout = new System.Windows.Forms.MenuItem();
         this.mnuHelpManual = new System.Windows.Forms.MenuItem();
         this.mnuEmailSupport = new System.Windows.Forms.MenuItem();
         this.mnuTodo = new System.Windows.Forms.MenuItem();
         this.menuItem55 = new System.Windows.Forms.MenuItem();
         this.menuItem210 = new System.Windows.Forms.MenuItem();
         this.menuItem177 = new System.Windows.Forms.MenuItem();
         this.menuItem228 = new System.Windows.Forms.MenuItem();
         this.menuItem227 = new System.Windows.Forms.MenuItem();
         this.menuItem230 = new System.Windows.Forms.MenuItem();
         this.menuItem222 = new System.Windows.Forms.MenuItem();
         this.menuItem226 = new System.Windows.Forms.MenuItem();
         this.menuItem356 = new System.Windows.Forms.MenuItem();
         this.menuItem285 = new System.Windows.Forms.MenuItem();
         this.menuItem329 = new System.Windows.Forms.MenuItem();
         this.menuItem217 = new System.Windows.Forms.MenuItem();
         this.menuItem159 = new System.Windows.Forms.MenuItem();
         this.menuItem218 = new System.Windows.Forms.MenuItem();
         this.menuItem169 = new System.Windows.Forms.MenuItem();
         this.menuItem157 = new System.Windows.Forms.MenuItem();
         this.menuItem313 = new System.Windows.Forms.MenuItem();
         this.menuItem199 = new System.Windows.Forms.MenuItem();
         this.menuItem289 = new System.Windows.Forms.MenuItem();
         this.menuItem314 = new System.Windows.Forms.MenuItem();
         this.menuItem307 = new System.Windows.Forms.MenuItem();
         this.menuItem295 = new System.Windows.Forms.MenuItem();
         this.menuItem302 = new System.Windows.Forms.MenuItem();
         this.menuItem299 = new System.Windows.Forms.MenuItem();
         this.menuItem24 = new System.Windows.Forms.MenuItem();
         this.menuItem288 = new System.Windows.Forms.MenuItem();
         this.menuItem189 = new System.Windows.Forms.MenuItem();
         this.menuItem247 = new System.Windows.Forms.MenuItem();
         this.menuItem233 = new System.Windows.Forms.MenuItem();
         this.menuItem264 = new System.Windows.Forms.MenuItem();
         this.menuItem266 = new System.Windows.Forms.MenuItem();
         this.menuItem241 = new System.Windows.Forms.MenuItem();
         this.menuItem48 = new System.Windows.Forms.MenuItem();
         this.menuItem38 = new System.Windows.Forms.MenuItem();
         this.menuItem352 = new System.Windows.Forms.MenuItem();
         this.menuItem33 = new System.Windows.Forms.MenuItem();
         this.menuItem46 = new System.Windows.Forms.MenuItem();
         this.menuItem5 = new System.Windows.Forms.MenuItem();
         this.menuItem53 = new System.Windows.Forms.MenuItem();
         this.menuItem59 = new System.Windows.Forms.MenuItem();
         this.menuItem60 = new System.Windows.Forms.MenuItem();
         this.menuItem81 = new System.Windows.Forms.MenuItem();
         this.menuItem68 = new System.Windows.Forms.MenuItem();
         this.menuItem80 = new System.Windows.Forms.MenuItem();
         this.menuItem96 = new System.Windows.Forms.MenuItem();
         this.menuItem168 = new System.Windows.Forms.MenuItem();
         this.menuItem106 = new System.Windows.Forms.MenuItem();
         this.menuItem111 = new System.Windows.Forms.MenuItem();
         this.menuItem204 = new System.Windows.Forms.MenuItem();
         this.menuItem221 = new System.Windows.Forms.MenuItem();
         this.menuItem250 = new System.Windows.Forms.MenuItem();
         this.menuItem262 = new System.Windows.Forms.MenuItem();
         this.menuItem263 = new System.Windows.Forms.MenuItem();
         this.menuItem103 = new System.Windows.Forms.MenuItem();
         this.menuItem137 = new System.Windows.Forms.MenuItem();
         this.menuItem245 = new System.Windows.Forms.MenuItem();
         this.menuItem138 = new System.Windows.Forms.MenuItem();
         this.menuItem165 = new System.Windows.Forms.MenuItem();
         this.menuItem61 = new System.Windows.Forms.MenuItem();
         this.menuItem62 = new System.Windows.Forms.MenuItem();
         this.menuItem63 = new System.Windows.Forms.MenuItem();
         this.menuItem69 = new System.Windows.Forms.MenuItem();
         this.menuItem70 = new System.Windows.Forms.MenuItem();
         this.menuItem41 = new System.Windows.Forms.MenuItem();
         this.menuItem39 = new System.Windows.Forms.MenuItem();
         this.menuItem71 = new System.Windows.Forms.MenuItem();
         this.menuItem23 = new System.Windows.Forms.MenuItem();
         this.menuItem26 = new System.Windows.Forms.MenuItem();
         this.menuItem36 = new System.Windows.Forms.MenuItem();
         this.menuItem72 = new System.Windows.Forms.MenuItem();
         this.menuItem74 = new System.Windows.Forms.MenuItem();
         this.menuItem76 = new System.Windows.Forms.MenuItem();
         this.menuItem86 = new System.Windows.Forms.MenuItem();
         this.menuItem87 = new System.Windows.Forms.MenuItem();
         this.menuItem89 = new System.Windows.Forms.MenuItem();
         this.menuItem91 = new System.Windows.Forms.MenuItem();
         this.menuItem154 = new System.Windows.Forms.MenuItem();
         this.menuItem332 = new System.Windows.Forms.MenuItem();
         this.menuItem333 = new System.Windows.Forms.MenuItem();
         this.menuItem334 = new System.Windows.Forms.MenuItem();
         this.menuItem50 = new System.Windows.Forms.MenuItem();
         this.menuItem175 = new System.Windows.Forms.MenuItem();
         this.menuItem185 = new System.Windows.Forms.MenuItem();
         this.menuItem192 = new System.Windows.Forms.MenuItem();
         this.menuItem140 = new System.Windows.Forms.MenuItem();
         this.menuItem194 = new System.Windows.Forms.MenuItem();
         this.menuItem52 = new System.Windows.Forms.MenuItem();
         this.menuItem10 = new System.Windows.Forms.MenuItem();
         this.menuItem29 = new System.Windows.Forms.MenuItem();
         this.menuItem28 = new System.Windows.Forms.MenuItem();
         this.menuItem166 = new System.Windows.Forms.MenuItem();
         this.menuItem65 = new System.Windows.Forms.MenuItem();
         this.menuItem119 = new System.Windows.Forms.MenuItem();
         this.mnuInjuriesFindPerson = new System.Windows.Forms.MenuItem();
         this.menuItem47 = new System.Windows.Forms.MenuItem();
         this.menuItem84 = new System.Windows.Forms.MenuItem();
         this.menuItem85 = new System.Windows.Forms.MenuItem();
         this.menuItem66 = new System.Windows.Forms.MenuItem();
         this.menuItem30 = new System.Windows.Forms.MenuItem();
         this.menuItem31 = new System.Windows.Forms.MenuItem();
         this.menuItem133 = new System.Windows.Forms.MenuItem();
         this.menuItem67 = new System.Windows.Forms.MenuItem();
         this.menuItem160 = new System.Windows.Forms.MenuItem();
         this.menuItem161 = new System.Windows.Forms.MenuItem();
         this.menuItem162 = new System.Windows.Forms.MenuItem();
         this.mnuRecruitingAddApplicant = new System.Windows.Forms.MenuItem();
         this.menuItem276 = new System.Windows.Forms.MenuItem();
         this.mnuRecruitersAdd = new System.Windows.Forms.MenuItem();
         this.menuItem167 = new System.Windows.Forms.MenuItem();
         this.mnuRecruitingFindPerson = new System.Windows.Forms.MenuItem();
         this.menuItem57 = new System.Windows.Forms.MenuItem();
         this.menuItem35 = new System.Windows.Forms.MenuItem();
         this.menuItem259 = new System.Windows.Forms.MenuItem();
         this.menuItem252 = new System.Windows.Forms.MenuItem();
         this.menuItem58 = new System.Windows.Forms.MenuItem();
         this.mnuRecruitmentPositions = new System.Windows.Forms.MenuItem();
         this.menuItem191 = new System.Windows.Forms.MenuItem();
         this.menuItem170 = new System.Windows.Forms.MenuItem();
         this.menuItem282 = new System.Windows.Forms.MenuItem();
         this.menuItem283 = new System.Windows.Forms.MenuItem();
         this.menuItem342 = new System.Windows.Forms.MenuItem();
         this.menuItem171 = new System.Windows.Forms.MenuItem();
         this.menuItem343 = new System.Windows.Forms.MenuItem();
         this.menuItem346 = new System.Windows.Forms.MenuItem();
         this.menuItem253 = new System.Windows.Forms.MenuItem();
         this.menuItem78 = new System.Windows.Forms.MenuItem();
         this.menuItem79 = new System.Windows.Forms.MenuItem();
         this.menuItem164 = new System.Windows.Forms.MenuItem();
         this.mnuRecruitmentCustomeFields = new System.Windows.Forms.MenuItem();
         this.menuItem163 = new System.Windows.Forms.MenuItem();
         this.menuItem88 = new System.Windows.Forms.MenuItem();
         this.menuItem280 = new System.Windows.Forms.MenuItem();
         this.menuItem118 = new System.Windows.Forms.MenuItem();
         this.menuItem270 = new System.Windows.Forms.MenuItem();
         this.menuItem268 = new System.Windows.Forms.MenuItem();
         this.menuItem54 = new System.Windows.Forms.MenuItem();
         this.menuItem272 = new System.Windows.Forms.MenuItem();
         this.menuItem32 = new System.Windows.Forms.MenuItem();
         this.menuItem274 = new System.Windows.Forms.MenuItem();
         this.menuItem294 = new System.Windows.Forms.MenuItem();
         this.menuItem209 = new System.Windows.Forms.MenuItem();
         this.menuItem134 = new System.Windows.Forms.MenuItem();
         this.mnuReportsRecruitmentPositions = new System.Windows.Forms.MenuItem();
         this.menuItem45 = new System.Windows.Forms.MenuItem();
         this.menuItem43 = new System.Windows.Forms.MenuItem();
         this.menuItem240 = new System.Windows.Forms.MenuItem();
         this.menuItem49 = new System.Windows.Forms.MenuItem();
         this.menuItem82 = new System.Windows.Forms.MenuItem();
         this.menuItem330 = new System.Windows.Forms.MenuItem();
         this.menuItem284 = new System.Windows.Forms.MenuItem();
         this.menuItem153 = new System.Windows.Forms.MenuItem();
         this.menuItem148 = new System.Windows.Forms.MenuItem();
         this.menuItem151 = new System.Windows.Forms.MenuItem();
         this.menuItem147 = new System.Windows.Forms.MenuItem();
         this.menuItem51 = new System.Windows.Forms.MenuItem();
         this.menuItem152 = new System.Windows.Forms.MenuItem();
         this.menuItem327 = new System.Windows.Forms.MenuItem();
         this.menuItem11 = new System.Windows.Forms.MenuItem();
         this.menuItem22 = new System.Windows.Forms.MenuItem();
         this.menuItem207 = new System.Windows.Forms.MenuItem();
         this.menuItem187 = new System.Windows.Forms.MenuItem();
         this.menuItem225 = new System.Windows.Forms.MenuItem();
         this.menuItem56 = new System.Windows.Forms.MenuItem();
         this.menuItem271 = new System.Windows.Forms.MenuItem();
         this.menuItem3 = new System.Windows.Forms.MenuItem();
         this.menuItem310 = new System.Windows.Forms.MenuItem();
         this.menuItem316 = new System.Windows.Forms.MenuItem();
         this.menuItem27 = new System.Windows.Forms.MenuItem();
         this.mnuCompanyInjuryResults = new System.Windows.Forms.MenuItem();
         this.mnuCompanyInjuryTypes = new System.Windows.Forms.MenuItem();
         this.menuItem83 = new System.Windows.Forms.MenuItem();
         this.menuItem188 = new System.Windows.Forms.MenuItem();
         this.mnuPayrollWizard = new System.Windows.Forms.MenuItem();
         this.menuItem182 = new System.Windows.Forms.MenuItem();
         this.mnuPayrollTaxes = new System.Windows.Forms.MenuItem();
         this.menuItem361 = new System.Windows.Forms.MenuItem();
         this.menuItem292 = new System.Windows.Forms.MenuItem();
         this.menuItem234 = new System.Windows.Forms.MenuItem();
         this.menuItem244 = new System.Windows.Forms.MenuItem();
         this.menuItem40 = new System.Windows.Forms.MenuItem();
         this.menuItem197 = new System.Windows.Forms.MenuItem();
         this.menuItem206 = new System.Windows.Forms.MenuItem();
         this.menuItem125 = new System.Windows.Forms.MenuItem();
         this.mnuReportsInvoices = new System.Windows.Forms.MenuItem();
         this.menuItem94 = new System.Windows.Forms.MenuItem();
         this.menuItem98 = new System.Windows.Forms.MenuItem();
         this.menuItem95 = new System.Windows.Forms.MenuItem();
         this.menuItem64 = new System.Windows.Forms.MenuItem();
         this.menuItem73 = new System.Windows.Forms.MenuItem();
         this.menuItem93 = new System.Windows.Forms.MenuItem();
         this.menuItem21 = new System.Windows.Forms.MenuItem();
         this.menuItem92 = new System.Windows.Forms.MenuItem();
         this.mnuReportsTardinessDetail = new System.Windows.Forms.MenuItem();
         this.toolBar1 = new System.Windows.Forms.ToolBar();
         this.tbExplorer = new System.Windows.Forms.ToolBarButton();
         this.tbFindPerson = new System.Windows.Forms.ToolBarButton();
         this.tbOpenPeopleTable = new System.Windows.Forms.ToolBarButton();
         this.tbAddEmployee = new System.Windows.Forms.ToolBarButton();
         this.tbOpenLeaveGrid = new System.Windows.Forms.ToolBarButton();
         this.tbEnterPaidLeave = new System.Windows.Forms.ToolBarButton();
         this.tbEnterTardiness = new System.Windows.Forms.ToolBarButton();
         this.tbOpenTasks = new System.Windows.Forms.ToolBarButton();
         this.tbEnterTimecards = new System.Windows.Forms.ToolBarButton();
         this.tbBenefits = new System.Windows.Forms.ToolBarButton();
         this.tbCopyHRFolderPath = new System.Windows.Forms.ToolBarButton();
         this.tbOpenHRFolder = new System.Windows.Forms.ToolBarButton();
         this.tbMailMerge = new System.Windows.Forms.ToolBarButton();
         this.imageList1 = new System.Windows.Forms.ImageList(this.components);
         this.splitter1 = new System.Windows.Forms.Splitter();
         this.ctlPeopleExplorer1 = new ctlPeopleExplorer();
         this.mnuRecreateFolders = new System.Windows.Forms.MenuItem();
         this.menuItem130 = new System.Windows.Forms.MenuItem();
         this.SuspendLayout();
         // 
         // mnuMain
         // 
         this.mnuMain.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuCompany, this.mnuView, this.mnuTasks, this.mnuEmployees, this.mnuBenefits, this.menuItem123,
            this.mnuReceivables, this.mnuPositions, this.mnuLeave, this.mnuTimecards, this.mnuTraining, this.mnuProjects,
            this.mnuReports, this.menuItem44, this.menuItem6, this.mnuTodo});
         // 
         // mnuCompany
         // 
         this.mnuCompany.Index = 0;
         this.mnuCompany.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuCompanySetup, this.mnuCompanySettings, this.mnuCompanyPreferences, this.menuItem18,
            this.mnuCompanyLocations, this.mnuCompanyDivisions, this.mnuCompanyDepartments, this.mnuCompanyFilters,
            this.mnuCompanyShifts, this.mnuHolidays3, this.menuItem110, this.mnuEquipmentList, this.mnuSecurityUsers,
            this.mnuCompanyChoices, this.mnuPreExportSeparator, this.menuItem1, this.mnuExport, this.menuItem122,
            this.mnuExecuteSQL, this.mnuFileSeparator, this.mnuPurchase, this.mnuLogon, this.mnuBackup, this.menuItem14,
            this.mnuOpenHRFolder2, this.mnuCopyFolder2, this.menuItem8, this.mnuExit});
         this.mnuCompany.Text = "&Company";
         this.mnuCompanySetup.Index = 0;
         this.mnuCompanySetup.Text = "&Set Up Company...";
         this.mnuCompanySetup.Click += new System.EventHandler(this.mnuCompanySetup_Click);
         this.mnuCompanySettings.Index = 1;
         this.mnuCompanySettings.Text = "Se&ttings...";
         this.mnuCompanySettings.Click += new System.EventHandler(this.mnuCompanySettings_Click);
         this.mnuCompanyPreferences.Index = 2;
         this.mnuCompanyPreferences.Text = "&User Preferences...";
         this.mnuCompanyPreferences.Click += new System.EventHandler(this.mnuCompanyPreferences_Click);
         this.menuItem18.Index = 3;
         this.menuItem18.Text = "-";
         this.mnuCompanyLocations.Index = 4;
         this.mnuCompanyLocations.Text = "&Locations...";
         this.mnuCompanyLocations.Click += new System.EventHandler(this.mnuCompanyLocations_Click);
         this.mnuCompanyDivisions.Index = 5;
         this.mnuCompanyDivisions.Text = "&Divisions...";
         this.mnuCompanyDivisions.Click += new System.EventHandler(this.mnuCompanyDivisions_Click);
         this.mnuCompanyDepartments.Index = 6;
         this.mnuCompanyDepartments.Text = "De&partments...";
         this.mnuCompanyDepartments.Click += new System.EventHandler(this.mnuCompanyDepartments_Click);
         this.mnuCompanyFilters.Index = 7;
         this.mnuCompanyFilters.Text = "&Filters...";
         this.mnuCompanyFilters.Click += new System.EventHandler(this.mnuReportFilters_Click);
         this.mnuCompanyShifts.Index = 8;
         this.mnuCompanyShifts.Text = "&Shifts...";
         this.mnuCompanyShifts.Click += new System.EventHandler(this.mnuCompanyShifts_Click);
         this.mnuHolidays3.Index = 9;
         this.mnuHolidays3.Text = "&Holidays...";
         this.mnuHolidays3.Click += new System.EventHandler(this.mnuHolidays_Click);
         this.menuItem110.Index = 10;
         this.menuItem110.Text = "-";
         this.mnuEquipmentList.Index = 11;
         this.mnuEquipmentList.Text = "&Equipment...";
         this.mnuEquipmentList.Click += new System.EventHandler(this.ListEquipment);
         this.mnuSecurityUsers.Index = 12;
         this.mnuSecurityUsers.Text = "Securit&y...";
         this.mnuSecurityUsers.Click += new System.EventHandler(this.mnuSecurityUsers_Click);
         // 
         // mnuCompanyChoices
         // 
         this.mnuCompanyChoices.Index = 13;
         this.mnuCompanyChoices.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuCompanyCertifications, this.mnuCompanyLicenseChoices, this.mnuEmployeeReviewRatingChoices,
            this.mnuEmployeeReviewTypes, this.mnuEmployeeSuccessionStages, this.mnuCompanyEmploymentStatusChoices,
            this.mnuChecklistExit, this.mnuChecklistNewHire, this.mnuCompanySkills, this.mnuCompanyTests,
            this.mnuCompanyTrainings, this.mnuCompanyUnions, this.menuItem17, this.mnuCompanyChoicesCategories,
            this.mnuCompanyRaces, this.mnuCompanyChoicesFLSA, this.mnuCompanyI9Statuses, this.mnuCompanyMaritalStatuses,
            this.mnuVisaStatusChoices});
         this.mnuCompanyChoices.Text = "C&hoices";
         this.mnuCompanyCertifications.Index = 0;
         this.mnuCompanyCertifications.Text = "&Certification Choices...";
         this.mnuCompanyCertifications.Click += new System.EventHandler(this.mnuCompanyCertifications_Click);
         this.mnuCompanyLicenseChoices.Index = 1;
         this.mnuCompanyLicenseChoices.Text = "&License Choices...";
         this.mnuCompanyLicenseChoices.Click += new System.EventHandler(this.mnuCompanyLicenseChoices_Click);
         this.mnuEmployeeReviewRatingChoices.Index = 2;
         this.mnuEmployeeReviewRatingChoices.Text = "Employee &Review Rating Choices...";
         this.mnuEmployeeReviewRatingChoices.Click += new System.EventHandler(this.mnuEmployeeReviewRatingChoices_Click);
         this.mnuEmployeeReviewTypes.Index = 3;
         this.mnuEmployeeReviewTypes.Text = "Employee Review &Types...";
         this.mnuEmployeeReviewTypes.Click += new System.EventHandler(this.mnuEmployeeReviewTypes_Click);
         this.mnuEmployeeSuccessionStages.Index = 4;
         this.mnuEmployeeSuccessionStages.Text = "Employee &Succession Stages...";
         this.mnuEmployeeSuccessionStages.Click += new System.EventHandler(this.mnuEmployeeSuccessionStages_Click);
         this.mnuCompanyEmploymentStatusChoices.Index = 5;
         this.mnuCompanyEmploymentStatusChoices.Text = "&Employment Status Choices...";
         this.mnuCompanyEmploymentStatusChoices.Click += new System.EventHandler(this.mnuCompanyEmploymentStatusChoices_Click);
         this.mnuChecklistExit.Index = 6;
         this.mnuChecklistExit.Text = "&Exit Interview Checklist...";
         this.mnuChecklistExit.Click += new System.EventHandler(this.mnuChecklistExit_Click);
         this.mnuChecklistNewHire.Index = 7;
         this.mnuChecklistNewHire.Text = "&New Hire Checklist...";
         this.mnuChecklistNewHire.Click += new System.EventHandler(this.mnuChecklistNewHire_Click);
         this.mnuCompanySkills.Index = 8;
         this.mnuCompanySkills.Text = "S&kill Choices...";
         this.mnuCompanySkills.Click += new System.EventHandler(this.mnuCompanySkills_Click);
         this.mnuCompanyTests.Index = 9;
         this.mnuCompanyTests.Text = "&Test Choices...";
         this.mnuCompanyTests.Click += new System.EventHandler(this.mnuCompanyTests_Click);
         this.mnuCompanyTrainings.Index = 10;
         this.mnuCompanyTrainings.Text = "Trai&ning Courses...";
         this.mnuCompanyTrainings.Click += new System.EventHandler(this.mnuCompanyTrainings_Click);
         this.mnuCompanyUnions.Index = 11;
         this.mnuCompanyUnions.Text = "&Unions...";
         this.mnuCompanyUnions.Click += new System.EventHandler(this.mnuCompanyUnions_Click);
         this.menuItem17.Index = 12;
         this.menuItem17.Text = "-";
         this.mnuCompanyChoicesCategories.Index = 13;
         this.mnuCompanyChoicesCategories.Text = "EEOC &Job Category Choices...";
         this.mnuCompanyChoicesCategories.Click += new System.EventHandler(this.mnuCompanyChoicesCategories_Click);
         this.mnuCompanyRaces.Index = 14;
         this.mnuCompanyRaces.Text = "EEOC Et&hnicity Choices...";
         this.mnuCompanyRaces.Click += new System.EventHandler(this.mnuCompanyRaces_Click);
         this.mnuCompanyChoicesFLSA.Index = 15;
         this.mnuCompanyChoicesFLSA.Text = "&FLSA Status Choices...";
         this.mnuCompanyChoicesFLSA.Click += new System.EventHandler(this.mnuCompanyChoicesFLSA_Click);
         this.mnuCompanyI9Statuses.Index = 16;
         this.mnuCompanyI9Statuses.Text = "Form &I-9 Status Choices...";
         this.mnuCompanyI9Statuses.Click += new System.EventHandler(this.mnuCompanyI9Statuses_Click);
         this.mnuCompanyMaritalStatuses.Index = 17;
         this.mnuCompanyMaritalStatuses.Text = "&Marital Status Choices...";
         this.mnuCompanyMaritalStatuses.Click += new System.EventHandler(this.mnuCompanyMaritalStatuses_Click);
         this.mnuVisaStatusChoices.Index = 18;
         this.mnuVisaStatusChoices.Text = "&Visa Status Choices...";
         this.mnuVisaStatusChoices.Click += new System.EventHandler(this.mnuVisaStatusChoices_Click);
         this.mnuPreExportSeparator.Index = 14;
         this.mnuPreExportSeparator.Text = "-";
         // 
         // menuItem1
         // 
         this.menuItem1.Index = 15;
         this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuEmployeesImport2, this.mnuBenefitsImport2, this.mnuLeaveImport2, this.mnuTimeImport2});
         this.menuItem1.Text = "&Import";
         this.mnuEmployeesImport2.Index = 0;
         this.mnuEmployeesImport2.Text = "Import &Employees from CSV File...";
         this.mnuEmployeesImport2.Click += new System.EventHandler(this.mnuImport_Click);
         this.mnuBenefitsImport2.Index = 1;
         this.mnuBenefitsImport2.Text = "Import Employee &Benefits from CSV File...";
         this.mnuBenefitsImport2.Click += new System.EventHandler(this.mnuBenefitsImport_Click);
         this.mnuLeaveImport2.Index = 2;
         this.mnuLeaveImport2.Text = "Import &Leave from CSV File...";
         this.mnuLeaveImport2.Click += new System.EventHandler(this.mnuLeaveImport_Click);
         this.mnuTimeImport2.Index = 3;
         this.mnuTimeImport2.Text = "Import &Time from CSV File...";
         this.mnuTimeImport2.Click += new System.EventHandler(this.mnuTimeImport_Click);
         // 
         // mnuExport
         // 
         this.mnuExport.Index = 16;
         this.mnuExport.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuExportSep, this.mnuExportAdd});
         this.mnuExport.Text = "E&xport";
         this.mnuExportSep.Index = 0;
         this.mnuExportSep.Text = "-";
         this.mnuExportAdd.Index = 1;
         this.mnuExportAdd.Text = "Customize Export Interfaces...";
         this.mnuExportAdd.Click += new System.EventHandler(this.mnuExportAdd_Click);
         // 
         // menuItem122
         // 
         this.menuItem122.Index = 17;
         this.menuItem122.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuCompanyForceUpdateC, this.mnuCompanyForceUpdate});
         this.menuItem122.Text = "&Updates";
         this.mnuCompanyForceUpdateC.Index = 0;
         this.mnuCompanyForceUpdateC.Text = "Fo&rce Client Update...";
         this.mnuCompanyForceUpdateC.Click += new System.EventHandler(this.mnuCompanyForceUpdateC_Click);
         this.mnuCompanyForceUpdate.Index = 1;
         this.mnuCompanyForceUpdate.Text = "&Force Database Update";
         this.mnuCompanyForceUpdate.Click += new System.EventHandler(this.mnuCompanyForceUpdate_Click);
         this.mnuExecuteSQL.Index = 18;
         this.mnuExecuteSQL.Text = "Execute S&QL...";
         this.mnuExecuteSQL.Click += new System.EventHandler(this.mnuExecuteSQL_Click);
         this.mnuFileSeparator.Index = 19;
         this.mnuFileSeparator.Text = "-";
         this.mnuPurchase.Index = 20;
         this.mnuPurchase.Text = "&Purchase...";
         this.mnuPurchase.Click += new System.EventHandler(this.mnuAbout_Click);
         this.mnuLogon.Index = 21;
         this.mnuLogon.Text = "Re&connect to Database...";
         this.mnuLogon.Click += new System.EventHandler(this.mnuLogon_Click);
         this.mnuBackup.Index = 22;
         this.mnuBackup.Text = "&Back Up Database...";
         this.mnuBackup.Click += new System.EventHandler(this.mnuBackup_Click);
         this.menuItem14.Index = 23;
         this.menuItem14.Text = "-";
         this.mnuOpenHRFolder2.Index = 24;
         this.mnuOpenHRFolder2.Text = "Open &HR Folder...";
         this.mnuOpenHRFolder2.Click += new System.EventHandler(this.mnuOpenFolder_Click);
         this.mnuCopyFolder2.Index = 25;
         this.mnuCopyFolder2.Text = "&Copy HR Folder Path";
         this.mnuCopyFolder2.Click += new System.EventHandler(this.mnuCopyFolderToClipboard_Click);
         this.menuItem8.Index = 26;
         this.menuItem8.Text = "-";
         this.mnuExit.Index = 27;
         this.mnuExit.Text = "&Exit";
         this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
         // 
         // mnuView
         // 
         this.mnuView.Index = 1;
         this.mnuView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuViewPeopleExplorer, this.mnuQuickToolbar});
         this.mnuView.Text = "&View";
         this.mnuViewPeopleExplorer.Index = 0;
         this.mnuViewPeopleExplorer.Text = "&People Explorer";
         this.mnuViewPeopleExplorer.Click += new System.EventHandler(this.mnuViewPeopleExplorer_Click);
         this.mnuQuickToolbar.Checked = true;
         this.mnuQuickToolbar.Index = 1;
         this.mnuQuickToolbar.Text = "&Instant Toolbar";
         this.mnuQuickToolbar.Click += new System.EventHandler(this.mnuQuickToolbar_Click);
         // 
         // mnuTasks
         // 
         this.mnuTasks.Index = 2;
         this.mnuTasks.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuListTasks, this.mnuTasksAdd, this.mnuTasksListStandard, this.mnuTasksReassign,
            this.mnuRemindersEnable, this.menuItem77, this.mnuTaskReport2});
         this.mnuTasks.Text = "&Tasks";
         this.mnuListTasks.Index = 0;
         this.mnuListTasks.Text = "&List / Edit Tasks...";
         this.mnuListTasks.Click += new System.EventHandler(this.mnuListTasks_Click);
         this.mnuTasksAdd.Index = 1;
         this.mnuTasksAdd.Text = "&Add Task...";
         this.mnuTasksAdd.Click += new System.EventHandler(this.mnuTasksAdd_Click);
         this.mnuTasksListStandard.Index = 2;
         this.mnuTasksListStandard.Text = "Standard Tasks...";
         this.mnuTasksListStandard.Click += new System.EventHandler(this.mnuTasksListStandard_Click);
         this.mnuTasksReassign.Index = 3;
         this.mnuTasksReassign.Text = "&Reassign Tasks to New Owner...";
         this.mnuTasksReassign.Click += new System.EventHandler(this.mnuTasksReassign_Click);
         this.mnuRemindersEnable.Index = 4;
         this.mnuRemindersEnable.Text = "Enable / Disable Automatic &Reminders...";
         this.mnuRemindersEnable.Click += new System.EventHandler(this.mnuRemindersEnable_Click);
         this.menuItem77.Index = 5;
         this.menuItem77.Text = "-";
         this.mnuTaskReport2.Index = 6;
         this.mnuTaskReport2.Text = "Tasks &Report...";
         this.mnuTaskReport2.Click += new System.EventHandler(this.mnuTasksReport_Click);
         // 
         // mnuEmployees
         // 
         this.mnuEmployees.Index = 3;
         this.mnuEmployees.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuEmployeesFindPerson, this.mnuEmployeesAdd, this.mnuSpreadsheets, this.menuItem278,
            this.mnuOpenFolder, this.mnuCopyFolderToClipboard, this.mnuMailMerge, this.menuItem13,
            this.mnuEmpoyeeCustomFields, this.mnuExport2, this.mnuImport, this.mnuEmployeesSep5,
            this.mnuEmployeesRecordGroupTraining, this.mnuEmployeesRecordGroupPayChange, this.mnuEmployeesRecordGroupField,
            this.menuItem130, this.mnuRecreateFolders});
         this.mnuEmployees.Text = "&Employees";
         this.mnuEmployeesFindPerson.Index = 0;
         this.mnuEmployeesFindPerson.Text = "Search for &Person...";
         this.mnuEmployeesFindPerson.Click += new System.EventHandler(this.OpenFindPersonForm);
         this.mnuEmployeesAdd.Index = 1;
         this.mnuEmployeesAdd.Text = "&Add Employee...";
         this.mnuEmployeesAdd.Click += new System.EventHandler(this.AddEmployee);
         this.mnuSpreadsheets.Index = 2;
         this.mnuSpreadsheets.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuSpreadsheetsSeperator, this.mnuSpreadsheetsAdd, this.mnuSpreadsheetsList});
         this.mnuSpreadsheets.Text = "&Spreadsheets";
         this.mnuSpreadsheetsSeperator.Index = 0;
         this.mnuSpreadsheetsSeperator.Text = "-";
         this.mnuSpreadsheetsAdd.Index = 1;
         this.mnuSpreadsheetsAdd.Text = "Add Spreadsheet...";
         this.mnuSpreadsheetsAdd.Click += new System.EventHandler(this.mnuGridAdd_Click);
         this.mnuSpreadsheetsList.Index = 2;
         this.mnuSpreadsheetsList.Text = "&List / Edit Spreadsheets...";
         this.mnuSpreadsheetsList.Click += new System.EventHandler(this.mnuGridList_Click);
         this.menuItem278.Index = 3;
         this.menuItem278.Text = "-";
         this.mnuOpenFolder.Index = 4;
         this.mnuOpenFolder.Text = "&Open HR Folder...";
         this.mnuOpenFolder.Click += new System.EventHandler(this.mnuOpenFolder_Click);
         this.mnuCopyFolderToClipboard.Index = 5;
         this.mnuCopyFolderToClipboard.Text = "&Copy HR Folder Path to Clipboard";
         this.mnuCopyFolderToClipboard.Click += new System.EventHandler(this.mnuCopyFolderToClipboard_Click);
         this.mnuMailMerge.Index = 6;
         this.mnuMailMerge.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuMailMergeRoster, this.mnuMailMergeFMLA, this.menuItem25, this.mnuMailMergeNew, this.mnuMailMergeExisting});
         this.mnuMailMerge.Text = "&Mail Merge";
         this.mnuMailMergeRoster.Index = 0;
         this.mnuMailMergeRoster.Text = "Merge Document with &Selected Employees...";
         this.mnuMailMergeRoster.Click += new System.EventHandler(this.mnuMailMergeRoster_Click);
         this.mnuMailMergeFMLA.Index = 1;
         this.mnuMailMergeFMLA.Text = "Merge Document with &Leave of Absence...";
         this.mnuMailMergeFMLA.Click += new System.EventHandler(this.mnuMailMergeFMLA_Click);
         this.menuItem25.Index = 2;
         this.menuItem25.Text = "-";
         this.mnuMailMergeNew.Index = 3;
         this.mnuMailMergeNew.Text = "Create &New Mail Merge Document...";
         this.mnuMailMergeNew.Click += new System.EventHandler(this.mnuMailMergeNew_Click);
         this.mnuMailMergeExisting.Index = 4;
         this.mnuMailMergeExisting.Text = "Create Mail Merge Document from &Existing Document...";
         this.mnuMailMergeExisting.Click += new System.EventHandler(this.mnuMailMergeExisting_Click);
         this.menuItem13.Index = 7;
         this.menuItem13.Text = "-";
         this.mnuEmpoyeeCustomFields.Index = 8;
         this.mnuEmpoyeeCustomFields.Text = "Custom Fields...";
         this.mnuEmpoyeeCustomFields.Click += new System.EventHandler(this.mnuEmpoyeeCustomFields_Click);
         this.mnuExport2.Index = 9;
         this.mnuExport2.Text = "&Export";
         this.mnuImport.Index = 10;
         this.mnuImport.Text = "&Import Employees from CSV File...";
         this.mnuImport.Click += new System.EventHandler(this.mnuImport_Click);
         this.mnuEmployeesSep5.Index = 11;
         this.mnuEmployeesSep5.Text = "-";
         this.mnuEmployeesRecordGroupTraining.Index = 12;
         this.mnuEmployeesRecordGroupTraining.Text = "Record Group &Training...";
         this.mnuEmployeesRecordGroupTraining.Click += new System.EventHandler(this.mnuEmployeesRecordGroupTraining_Click);
         this.mnuEmployeesRecordGroupPayChange.Index = 13;
         this.mnuEmployeesRecordGroupPayChange.Text = "Record Group &Pay Change...";
         this.mnuEmployeesRecordGroupPayChange.Click += new System.EventHandler(this.mnuEmployeesRecordGroupPayChange_Click);
         this.mnuEmployeesRecordGroupField.Index = 14;
         this.mnuEmployeesRecordGroupField.Text = "Change &Manager for Group...";
         this.mnuEmployeesRecordGroupField.Click += new System.EventHandler(this.mnuEmployeesRecordGroupField_Click);
         // 
         // mnuBenefits
         // 
         this.mnuBenefits.Index = 4;
         this.mnuBenefits.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuBenefitsGrid, this.mnuBenefitsTDRPMatrix, this.mnuBenefitsFind, this.mnuBenefitsCOBRA,
            this.mnuCOBRAQEs, this.mnuBenefitsSeparator, this.mnuBenefitsList, this.mnuBenefitsDeductions,
            this.mnuBenefitsAddStandard, this.mnuBenefitsAddTDRP, this.menuItem127, this.mnuBenefitsImport, this.menuItem265});
         this.mnuBenefits.Text = "&Benefits";
         this.mnuBenefitsGrid.Index = 0;
         this.mnuBenefitsGrid.Text = "&Insurance Enrollment Matrix...";
         this.mnuBenefitsGrid.Click += new System.EventHandler(this.mnuBenefitsGrid_Click);
         this.mnuBenefitsTDRPMatrix.Index = 1;
         this.mnuBenefitsTDRPMatrix.Text = "&TDRP Enrollment Matrix...";
         this.mnuBenefitsTDRPMatrix.Click += new System.EventHandler(this.menuItem93_Click);
         this.mnuBenefitsFind.Index = 2;
         this.mnuBenefitsFind.Text = "Benefit &Selections for One Employee...";
         this.mnuBenefitsFind.Click += new System.EventHandler(this.mnuBenefitsFind_Click);
         this.mnuBenefitsCOBRA.Index = 3;
         this.mnuBenefitsCOBRA.Text = "Enroll Employee in &COBRA...";
         this.mnuBenefitsCOBRA.Click += new System.EventHandler(this.mnuBenefitsCOBRA_Click);
         this.mnuCOBRAQEs.Index = 4;
         this.mnuCOBRAQEs.Text = "&COBRA Qualifying Events...";
         this.mnuCOBRAQEs.Click += new System.EventHandler(this.mnuCOBRAQEs_Click);
         this.mnuBenefitsSeparator.Index = 5;
         this.mnuBenefitsSeparator.Text = "-";
         this.mnuBenefitsList.Index = 6;
         this.mnuBenefitsList.Text = "&List / Edit Benefits...";
         this.mnuBenefitsList.Click += new System.EventHandler(this.mnuBenefitsList_Click);
         this.mnuBenefitsDeductions.Index = 7;
         this.mnuBenefitsDeductions.Text = "&List / Edit Other Payroll Deductions...";
         this.mnuBenefitsDeductions.Click += new System.EventHandler(this.mnuBenefitsDeductions_Click);
         this.mnuBenefitsAddStandard.Index = 8;
         this.mnuBenefitsAddStandard.Text = "&Add Insurance Benefit...";
         this.mnuBenefitsAddStandard.Click += new System.EventHandler(this.mnuBenefitsAddStandard_Click);
         this.mnuBenefitsAddTDRP.Index = 9;
         this.mnuBenefitsAddTDRP.Text = "A&dd Tax-Deferred Retirement Plan...";
         this.mnuBenefitsAddTDRP.Click += new System.EventHandler(this.mnuBenefitsAddTDRP_Click);
         this.menuItem127.Index = 10;
         this.menuItem127.Text = "Open &HR Folder...";
         this.menuItem127.Click += new System.EventHandler(this.mnuOpenFolder_Click);
         this.mnuBenefitsImport.Index = 11;
         this.mnuBenefitsImport.Text = "&Import Employee Benefits from CSV File...";
         this.mnuBenefitsImport.Click += new System.EventHandler(this.mnuBenefitsImport_Click);
         this.menuItem265.Index = 12;
         this.menuItem265.Text = "-";
         // 
         // menuItem123
         // 
         this.menuItem123.Index = 5;
         this.menuItem123.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuInjuriesAdd, this.mnuInjuriesList, this.menuItem126, this.menuItem128, this.menuItem129,
            this.mnuInjuriesOSHA300, this.menuItem135, this.menuItem136});
         this.menuItem123.Text = "&Injuries";
         this.menuItem123.Visible = false;
         this.mnuInjuriesAdd.Index = 0;
         this.mnuInjuriesAdd.Text = "Record Injury...";
         this.mnuInjuriesAdd.Click += new System.EventHandler(this.mnuInjuriesAdd_Click);
         this.mnuInjuriesList.Index = 1;
         this.mnuInjuriesList.Text = "&List / Edit Injuries...";
         this.mnuInjuriesList.Click += new System.EventHandler(this.mnuInjuriesList_Click);
         this.menuItem126.Index = 2;
         this.menuItem126.Text = "Injury &Types...";
         this.menuItem128.Index = 3;
         this.menuItem128.Text = "Injury &Results...";
         this.menuItem129.Index = 4;
         this.menuItem129.Text = "-";
         this.mnuInjuriesOSHA300.Index = 5;
         this.mnuInjuriesOSHA300.Text = "OSHA 300 Log...";
         this.mnuInjuriesOSHA300.Click += new System.EventHandler(this.mnuInjuriesOSHA300_Click);
         this.menuItem135.Index = 6;
         this.menuItem135.Text = "OSHA 300A Summary Report...";
         this.menuItem136.Index = 7;
         this.menuItem136.Text = "OSHA 301 Injury and Illness Report...";
         // 
         // mnuReceivables
         // 
         this.mnuReceivables.Index = 6;
         this.mnuReceivables.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuBenefitsInvoices, this.mnuInvoiceTemplates, this.mnuBenefitsInvoicesOpenNumber,
            this.mnuBenefitsInvoicesAdd, this.mnuBenefitsInvoicesBatch, this.menuItem99, this.mnuBenefitsPayments,
            this.mnuPaymentsAdd, this.mnuOpenStatements});
         this.mnuReceivables.Text = "&Receivables";
         this.mnuBenefitsInvoices.Index = 0;
         this.mnuBenefitsInvoices.Text = "&List / Edit Invoices...";
         this.mnuBenefitsInvoices.Click += new System.EventHandler(this.mnuBenefitsInvoices_Click);
         this.mnuInvoiceTemplates.Index = 1;
         this.mnuInvoiceTemplates.Text = "List / Edit Invoice Templates...";
         this.mnuInvoiceTemplates.Click += new System.EventHandler(this.mnuInvoiceTemplates_Click);
         this.mnuBenefitsInvoicesOpenNumber.Index = 2;
         this.mnuBenefitsInvoicesOpenNumber.Text = "&Open Invoice #...";
         this.mnuBenefitsInvoicesOpenNumber.Click += new System.EventHandler(this.mnuBenefitsInvoicesOpenNumber_Click);
         this.mnuBenefitsInvoicesAdd.Index = 3;
         this.mnuBenefitsInvoicesAdd.Text = "&Create Invoice...";
         this.mnuBenefitsInvoicesAdd.Click += new System.EventHandler(this.mnuBenefitsInvoicesAdd_Click);
         this.mnuBenefitsInvoicesBatch.Index = 4;
         this.mnuBenefitsInvoicesBatch.Text = "Create &Batch of Invoices...";
         this.mnuBenefitsInvoicesBatch.Click += new System.EventHandler(this.mnuBenefitsInvoicesBatch_Click);
         this.menuItem99.Index = 5;
         this.menuItem99.Text = "-";
         this.mnuBenefitsPayments.Index = 6;
         this.mnuBenefitsPayments.Text = "&List / Edit Payments...";
         this.mnuBenefitsPayments.Click += new System.EventHandler(this.mnuBenefitsPayments_Click);
         this.mnuPaymentsAdd.Index = 7;
         this.mnuPaymentsAdd.Text = "&Record Payment...";
         this.mnuPaymentsAdd.Click += new System.EventHandler(this.mnuPaymentsAdd_Click);
         this.mnuOpenStatements.Index = 8;
         this.mnuOpenStatements.Text = "&Statements...";
         this.mnuOpenStatements.Click += new System.EventHandler(this.mnuOpenStatements_Click);
         // 
         // mnuPositions
         // 
         this.mnuPositions.Index = 7;
         this.mnuPositions.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuPositionsList, this.mnuPositionsAdd, this.mnuPositionsPayTables, this.mnuPositionStatusChoices,
            this.menuItem115, this.mnuPositionsStartEvents, this.mnuPositionsStopEvents});
         this.mnuPositions.Text = "&Positions";
         this.mnuPositionsList.Index = 0;
         this.mnuPositionsList.Text = "List / Edit &Positions...";
         this.mnuPositionsList.Click += new System.EventHandler(this.mnuPositions_Click);
         this.mnuPositionsAdd.Index = 1;
         this.mnuPositionsAdd.Text = "&Add Position...";
         this.mnuPositionsAdd.Click += new System.EventHandler(this.mnuPositionsAdd_Click);
         this.mnuPositionsPayTables.Index = 2;
         this.mnuPositionsPayTables.Text = "P&ay Tables...";
         this.mnuPositionsPayTables.Click += new System.EventHandler(this.mnuPositionsPayTables_Click);
         this.mnuPositionStatusChoices.Index = 3;
         this.mnuPositionStatusChoices.Text = "&Position Status Choices...";
         this.mnuPositionStatusChoices.Click += new System.EventHandler(this.mnuPositionStatusChoices_Click);
         this.menuItem115.Index = 4;
         this.menuItem115.Text = "-";
         this.mnuPositionsStartEvents.Index = 5;
         this.mnuPositionsStartEvents.Text = "Employment Transition &Start Events...";
         this.mnuPositionsStartEvents.Click += new System.EventHandler(this.mnuPositionsStartEvents_Click);
         this.mnuPositionsStopEvents.Index = 6;
         this.mnuPositionsStopEvents.Text = "Employment Transition Sto&p Events...";
         this.mnuPositionsStopEvents.Click += new System.EventHandler(this.mnuPositionsStopEvents_Click);
         // 
         // mnuLeave
         // 
         this.mnuLeave.Index = 8;
         this.mnuLeave.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuTimecardsCreditEarned, this.mnuLeaveSetupWizard, this.menuItem15, this.mnuLeaveSchedulePaid,
            this.mnuLeaveFML, this.mnuLeaveAdjust, this.mnuOccurrenceSep, this.mnuTardinessRecord,
            this.mnuLeaveOccurrencesList, this.menuItem34, this.mnuLeaveBatch, this.mnuLeaveGrid, this.menuItem155,
            this.mnuLeaveImport, this.mnuLeaveSep2, this.mnuLeaveReporting});
         this.mnuLeave.Text = "&Leave";
         this.mnuTimecardsCreditEarned.Index = 0;
         this.mnuTimecardsCreditEarned.Text = "&Credit Hourly Earned Leave...";
         this.mnuTimecardsCreditEarned.Click += new System.EventHandler(this.mnuTimecardsCreditEarned_Click);
         this.mnuLeaveSetupWizard.Index = 1;
         this.mnuLeaveSetupWizard.Text = "&Set Up Leave...";
         this.mnuLeaveSetupWizard.Click += new System.EventHandler(this.mnuLeaveSetupWizard_Click);
         this.menuItem15.Index = 2;
         this.menuItem15.Text = "-";
         this.mnuLeaveSchedulePaid.Index = 3;
         this.mnuLeaveSchedulePaid.Text = "&Schedule Leave...";
         this.mnuLeaveSchedulePaid.Click += new System.EventHandler(this.mnuLeaveSchedulePaid_Click);
         this.mnuLeaveFML.Index = 4;
         this.mnuLeaveFML.Text = "Schedule &Family/Medical Leave...";
         this.mnuLeaveFML.Click += new System.EventHandler(this.mnuLeaveFML_Click);
         this.mnuLeaveAdjust.Index = 5;
         this.mnuLeaveAdjust.Text = "&Enter Adjustment...";
         this.mnuLeaveAdjust.Click += new System.EventHandler(this.mnuLeaveAdjust_Click);
         this.mnuOccurrenceSep.Index = 6;
         this.mnuOccurrenceSep.Text = "-";
         this.mnuTardinessRecord.Index = 7;
         this.mnuTardinessRecord.Text = "&Record Occurrence...";
         this.mnuTardinessRecord.Click += new System.EventHandler(this.mnuTardinessRecord_Click);
         this.mnuLeaveOccurrencesList.Index = 8;
         this.mnuLeaveOccurrencesList.Text = "&List Occurrences...";
         this.mnuLeaveOccurrencesList.Click += new System.EventHandler(this.mnuLeaveOccurrencesList_Click);
         this.menuItem34.Index = 9;
         this.menuItem34.Text = "-";
         this.mnuLeaveBatch.Index = 10;
         this.mnuLeaveBatch.Text = "E&nter Timecards or Leave for Many Employees...";
         this.mnuLeaveBatch.Click += new System.EventHandler(this.mnuLeaveBatch_Click);
         this.mnuLeaveGrid.Index = 11;
         this.mnuLeaveGrid.Text = "Leave &Matrix...";
         this.mnuLeaveGrid.Click += new System.EventHandler(this.mnuLeaveGrid_Click);
         this.menuItem155.Index = 12;
         this.menuItem155.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuHolidays2, this.mnuLeaveReasons, this.mnuFMLADenialReasons, this.mnuLeaveApprovalTypes,
            this.menuItem16, this.mnuLeaveEligibilities, this.mnuRTWItems, this.mnuStandardTasks});
         this.menuItem155.Text = "&Choices";
         this.mnuHolidays2.Index = 0;
         this.mnuHolidays2.Text = "&Holidays...";
         this.mnuHolidays2.Click += new System.EventHandler(this.mnuHolidays_Click);
         this.mnuLeaveReasons.Index = 1;
         this.mnuLeaveReasons.Text = "&Reasons for Leave...";
         this.mnuLeaveReasons.Click += new System.EventHandler(this.mnuLeaveReasons_Click);
         this.mnuFMLADenialReasons.Index = 2;
         this.mnuFMLADenialReasons.Text = "Reasons for &Denial...";
         this.mnuFMLADenialReasons.Click += new System.EventHandler(this.mnuFMLADenialReasons_Click);
         this.mnuLeaveApprovalTypes.Index = 3;
         this.mnuLeaveApprovalTypes.Text = "Types of Leave &Approval...";
         this.mnuLeaveApprovalTypes.Click += new System.EventHandler(this.mnuLeaveApprovalTypes_Click);
         this.menuItem16.Index = 4;
         this.menuItem16.Text = "-";
         this.mnuLeaveEligibilities.Index = 5;
         this.mnuLeaveEligibilities.Text = "&Leave Notes per Jurisdiction...";
         this.mnuLeaveEligibilities.Click += new System.EventHandler(this.mnuLeaveEligibilities_Click);
         this.mnuRTWItems.Index = 6;
         this.mnuRTWItems.Text = "RT&W Items...";
         this.mnuRTWItems.Click += new System.EventHandler(this.mnuRTWItems_Click);
         this.mnuStandardTasks.Index = 7;
         this.mnuStandardTasks.Text = "&Standard Tasks...";
         this.mnuStandardTasks.Click += new System.EventHandler(this.mnuStandardTasks_Click);
         this.mnuLeaveImport.Index = 13;
         this.mnuLeaveImport.Text = "&Import Leave from CSV File...";
         this.mnuLeaveImport.Click += new System.EventHandler(this.mnuLeaveImport_Click);
         this.mnuLeaveSep2.Index = 14;
         this.mnuLeaveSep2.Text = "-";
         this.mnuLeaveReporting.Index = 15;
         this.mnuLeaveReporting.Text = "Leave &Reports";
         // 
         // mnuTimecards
         // 
         this.mnuTimecards.Index = 9;
         this.mnuTimecards.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuTimecardsCreditHoliday, this.mnuTimecardsEditTodaysTime, this.mnuTimecardsEditYesterdaysTime,
            this.mnuManyTimecards, this.mnuTimecardsInOut, this.menuItem114, this.mnuTimecardsFind,
            this.mnuTimecardSchemas, this.mnuTimecardTerminals, this.mnuTimecardsTypes, this.mnuInOutStatuses,
            this.mnuTimeImport, this.mnuExport3, this.menuItem97, this.mnuTimecardsHoursPerProject,
            this.mnuPunchAnalysisReport, this.mnuTimarcsTimeAuthorizationReport, this.mnuTimecardDetailReport2,
            this.menuItem75, this.mnuTimecardHoursPerDay2, this.menuItem90, this.mnuTimecardSummaryReport2});
         this.mnuTimecards.Text = "&Timecards";
         this.mnuTimecardsCreditHoliday.Index = 0;
         this.mnuTimecardsCreditHoliday.Text = "&Credit Holiday...";
         this.mnuTimecardsCreditHoliday.Click += new System.EventHandler(this.mnuTimecardsCreditHoliday_Click);
         this.mnuTimecardsEditTodaysTime.Index = 1;
         this.mnuTimecardsEditTodaysTime.Text = "&Edit Today's Time...";
         this.mnuTimecardsEditTodaysTime.Click += new System.EventHandler(this.mnuTimecardsEditTodaysTime_Click);
         this.mnuTimecardsEditYesterdaysTime.Index = 2;
         this.mnuTimecardsEditYesterdaysTime.Text = "&Edit Yesterday's Time...";
         this.mnuTimecardsEditYesterdaysTime.Click += new System.EventHandler(this.mnuTimecardsEditYesterdaysTime_Click);
         this.mnuManyTimecards.Index = 3;
         this.mnuManyTimecards.Text = "&Enter Timecards or Leave for Many Employees...";
         this.mnuManyTimecards.Click += new System.EventHandler(this.mnuManyTimecards_Click);
         this.mnuTimecardsInOut.Index = 4;
         this.mnuTimecardsInOut.Text = "&In / Out Timecards for Week / Payroll...";
         this.mnuTimecardsInOut.Click += new System.EventHandler(this.mnuTimecardsInOut_Click);
         this.menuItem114.Index = 5;
         this.menuItem114.Text = "-";
         this.mnuTimecardsFind.Index = 6;
         this.mnuTimecardsFind.Text = "Enter / E&dit Timecards for One Employee...";
         this.mnuTimecardsFind.Click += new System.EventHandler(this.mnuTimecardsFind_Click);
         this.mnuTimecardSchemas.Index = 7;
         this.mnuTimecardSchemas.Text = "&Schemas...";
         this.mnuTimecardSchemas.Click += new System.EventHandler(this.mnuTimecardSchemas_Click);
         this.mnuTimecardTerminals.Index = 8;
         this.mnuTimecardTerminals.Text = "&Terminals...";
         this.mnuTimecardTerminals.Click += new System.EventHandler(this.mnuTimecardTerminals_Click);
         this.mnuTimecardsTypes.Index = 9;
         this.mnuTimecardsTypes.Text = "T&ypes of Time...";
         this.mnuTimecardsTypes.Click += new System.EventHandler(this.mnuTimecardsTypes_Click);
         this.mnuInOutStatuses.Index = 10;
         this.mnuInOutStatuses.Text = "In / Out Status Choices...";
         this.mnuInOutStatuses.Click += new System.EventHandler(this.menuItem1_Click);
         this.mnuTimeImport.Index = 11;
         this.mnuTimeImport.Text = "I&mport Time from CSV File...";
         this.mnuTimeImport.Click += new System.EventHandler(this.mnuTimeImport_Click);
         this.mnuExport3.Index = 12;
         this.mnuExport3.Text = "E&xport";
         this.menuItem97.Index = 13;
         this.menuItem97.Text = "-";
         this.mnuTimecardsHoursPerProject.Index = 14;
         this.mnuTimecardsHoursPerProject.Text = "&Hours per Project...";
         this.mnuTimecardsHoursPerProject.Click += new System.EventHandler(this.mnuReportsTimePerProject_Click);
         this.mnuPunchAnalysisReport.Index = 15;
         this.mnuPunchAnalysisReport.Text = "Punch Analysis...";
         this.mnuPunchAnalysisReport.Click += new System.EventHandler(this.mnuPunchAnalysisReport_Click);
         this.mnuTimarcsTimeAuthorizationReport.Index = 16;
         this.mnuTimarcsTimeAuthorizationReport.Text = "Time Authorization Report...";
         this.mnuTimarcsTimeAuthorizationReport.Visible = false;
         this.mnuTimarcsTimeAuthorizationReport.Click += new System.EventHandler(this.mnuReportTimeAuthorization_Click);
         this.mnuTimecardDetailReport2.Index = 17;
         this.mnuTimecardDetailReport2.Text = "Timecard &Detail for Employee Report...";
         this.mnuTimecardDetailReport2.Click += new System.EventHandler(this.mnuTimeCardDetail_Click);
         this.menuItem75.Index = 18;
         this.menuItem75.Text = "Timecard &Exceptions...";
         this.menuItem75.Click += new System.EventHandler(this.mnuTimeCardExceptions_Click);
         this.mnuTimecardHoursPerDay2.Index = 19;
         this.mnuTimecardHoursPerDay2.Text = "Timecard &Hours per Day...";
         this.mnuTimecardHoursPerDay2.Click += new System.EventHandler(this.mnuTimecardHoursPerDay_Click);
         this.menuItem90.Index = 20;
         this.menuItem90.Text = "Timecard Summary for &Payroll...";
         this.menuItem90.Click += new System.EventHandler(this.mnuTimecardPayroll_Click);
         this.mnuTimecardSummaryReport2.Index = 21;
         this.mnuTimecardSummaryReport2.Text = "Timecard Summary &Report...";
         this.mnuTimecardSummaryReport2.Click += new System.EventHandler(this.mnuTimeCardSummary_Click);
         // 
         // mnuTraining
         // 
         this.mnuTraining.Index = 10;
         this.mnuTraining.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuTrainingCourseTypes, this.mnuTrainingCourses, this.mnuTrainingGroup, this.mnuTrainingMatrix,
            this.mnuTrainingSep, this.mnuTrainingReportsDetail, this.mnuTrainingReportsMatrix,
            this.mnuTrainingReportsUnmet, this.mnuTrainingReportsSpecified});
         this.mnuTraining.Text = "Trai&ning";
         this.mnuTrainingCourseTypes.Index = 0;
         this.mnuTrainingCourseTypes.Text = "Course &Types...";
         this.mnuTrainingCourseTypes.Click += new System.EventHandler(this.mnuTrainingCourseTypes_Click);
         this.mnuTrainingCourses.Index = 1;
         this.mnuTrainingCourses.Text = "&Courses...";
         this.mnuTrainingCourses.Click += new System.EventHandler(this.mnuTrainingCourses_Click);
         this.mnuTrainingGroup.Index = 2;
         this.mnuTrainingGroup.Text = "Record Group &Training...";
         this.mnuTrainingGroup.Click += new System.EventHandler(this.mnuTrainingGroup_Click);
         this.mnuTrainingMatrix.Index = 3;
         this.mnuTrainingMatrix.Text = "Training &Matrix...";
         this.mnuTrainingMatrix.Click += new System.EventHandler(this.mnuTrainingMatrix_Click);
         this.mnuTrainingSep.Index = 4;
         this.mnuTrainingSep.Text = "-";
         this.mnuTrainingReportsDetail.Index = 5;
         this.mnuTrainingReportsDetail.Text = "&Training Detail Report...";
         this.mnuTrainingReportsDetail.Click += new System.EventHandler(this.mnuTrainingReportsDetail_Click);
         this.mnuTrainingReportsMatrix.Index = 6;
         this.mnuTrainingReportsMatrix.Text = "Training &Matrix Report...";
         this.mnuTrainingReportsMatrix.Click += new System.EventHandler(this.mnuTrainingReportsMatrix_Click);
         this.mnuTrainingReportsUnmet.Index = 7;
         this.mnuTrainingReportsUnmet.Text = "&List Employees without Required Training...";
         this.mnuTrainingReportsUnmet.Click += new System.EventHandler(this.mnuTrainingReportsUnmet_Click);
         this.mnuTrainingReportsSpecified.Index = 8;
         this.mnuTrainingReportsSpecified.Text = "List &Employees without Specified Training...";
         this.mnuTrainingReportsSpecified.Click += new System.EventHandler(this.mnuTrainingReportsSpecified_Click);
         // 
         // mnuProjects
         // 
         this.mnuProjects.Index = 11;
         this.mnuProjects.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuProjectsList, this.mnuProjectsAdd, this.mnuProjectsClasses});
         this.mnuProjects.Text = "&Projects";
         this.mnuProjectsList.Index = 0;
         this.mnuProjectsList.Text = "List / Edit &Projects...";
         this.mnuProjectsList.Click += new System.EventHandler(this.mnuProjectsList_Click);
         this.mnuProjectsAdd.Index = 1;
         this.mnuProjectsAdd.Text = "&Add Project...";
         this.mnuProjectsAdd.Click += new System.EventHandler(this.mnuProjectsAdd_Click);
         this.mnuProjectsClasses.Index = 2;
         this.mnuProjectsClasses.Text = "Project &Classes...";
         this.mnuProjectsClasses.Click += new System.EventHandler(this.mnuProjectsClasses_Click);
         // 
         // mnuReports
         // 
         this.mnuReports.Index = 12;
         this.mnuReports.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuBenefitReports, this.mnuReportsPositions, this.mnuReportsEmployment, this.mnuEmployeeDetail,
            this.mnuLeaveReports, this.mnuLeaveReports2, this.mnuReportsTimecards, this.menuItem112,
            this.mnuReportFilters, this.mnuCustomReports, this.mnuReportsSpreadsheets, this.menuItem131,
            this.mnuReportsAudit, this.mnuReportsEmployeeProfile, this.mnuReportEquipmentList, this.mnuImmigration,
            this.menuItem113, this.mnuReportsBirthdays, this.mnuReportsExpense, this.mnuReportsLanguages,
            this.mnuReportsLicensing, this.mnuReportLostTimeAnalysis, this.mnuOccurrences, this.mnuReportsReviews,
            this.mnuReportReceivables, this.mnuSeniorityAnniversaries, this.mnuTasksReminders, this.menuItem121,
            this.mnuReportsCertifications, this.mnuReportContinuingEd, this.mnuReportsTraining});
         this.mnuReports.Text = "&Reports";
         // 
         // mnuBenefitReports
         // 
         this.mnuBenefitReports.Index = 0;
         this.mnuBenefitReports.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnu1EmployeeBenefit, this.mnuReportsBenefitsPivot, this.mnuReportCOBRAEnrollment,
            this.mnuReportsBenefitsEstimate, this.mnuReportsBenefitsEnrollment, this.menuItem291,
            this.mnuReportsBenefitsSchedule, this.mnuReportsBenefitsTDRPMatrix, this.mnuReportsBenefitsPremiumsPerEmployee,
            this.mnuReportsBenefitsPremiumsPerProvider, this.menuItem19, this.mnuReportsBenefitsEligibility,
            this.mnuReportBenefitsEnrolledCOBRA, this.mnuReportBenefitsDeduction, this.mnuReportsBenefitsWaitingList});
         this.mnuBenefitReports.Text = "&Benefits";
         this.mnu1EmployeeBenefit.Index = 0;
         this.mnu1EmployeeBenefit.Text = "Be&nefit Enrollment for One Employee...";
         this.mnu1EmployeeBenefit.Click += new System.EventHandler(this.mnu1EmployeeBenefit_Click);
         this.mnuReportsBenefitsPivot.Index = 1;
         this.mnuReportsBenefitsPivot.Text = "&Benefit Enrollment Pivot Table...";
         this.mnuReportsBenefitsPivot.Click += new System.EventHandler(this.mnuReportsBenefitsPivot_Click);
         this.mnuReportCOBRAEnrollment.Index = 2;
         this.mnuReportCOBRAEnrollment.Text = "&COBRA Enrollment...";
         this.mnuReportCOBRAEnrollment.Click += new System.EventHandler(this.mnuReportCOBRAEnrollment_Click);
         this.mnuReportsBenefitsEstimate.Index = 3;
         this.mnuReportsBenefitsEstimate.Text = "&Estimate of Paid Benefit Premiums...";
         this.mnuReportsBenefitsEstimate.Click += new System.EventHandler(this.mnuReportsBenefitsEstimate_Click);
         this.mnuReportsBenefitsEnrollment.Index = 4;
         this.mnuReportsBenefitsEnrollment.Text = "&Insurance Enrollment...";
         this.mnuReportsBenefitsEnrollment.Click += new System.EventHandler(this.mnuReportsBenefitsEnrollment_Click);
         this.menuItem291.Index = 5;
         this.menuItem291.Text = "I&nsurance Enrollment Matrix...";
         this.menuItem291.Click += new System.EventHandler(this.mnuReportBenefitSelections2_Click);
         this.mnuReportsBenefitsSchedule.Index = 6;
         this.mnuReportsBenefitsSchedule.Text = "&Premium Schedule...";
         this.mnuReportsBenefitsSchedule.Click += new System.EventHandler(this.mnuReportsBenefitsSchedule_Click);
         this.mnuReportsBenefitsTDRPMatrix.Index = 7;
         this.mnuReportsBenefitsTDRPMatrix.Text = "&TDRP Enrollment Matrix...";
         this.mnuReportsBenefitsTDRPMatrix.Click += new System.EventHandler(this.menuItem94_Click);
         this.mnuReportsBenefitsPremiumsPerEmployee.Index = 8;
         this.mnuReportsBenefitsPremiumsPerEmployee.Text = "T&otal Premiums for Each Employee...";
         this.mnuReportsBenefitsPremiumsPerEmployee.Click += new System.EventHandler(this.mnuReportsBenefitsPremiumsPerEmployee_Click);
         this.mnuReportsBenefitsPremiumsPerProvider.Index = 9;
         this.mnuReportsBenefitsPremiumsPerProvider.Text = "&Total Premiums for Each Provider/Plan...";
         this.mnuReportsBenefitsPremiumsPerProvider.Click += new System.EventHandler(this.mnuReportsBenefitsPremiumsPerProvider_Click);
         this.menuItem19.Index = 10;
         this.menuItem19.Text = "-";
         this.mnuReportsBenefitsEligibility.Index = 11;
         this.mnuReportsBenefitsEligibility.Text = "&List of Employees Eligible for Benefit...";
         this.mnuReportsBenefitsEligibility.Click += new System.EventHandler(this.mnuReportsBenefitsEligibility_Click);
         this.mnuReportBenefitsEnrolledCOBRA.Index = 12;
         this.mnuReportBenefitsEnrolledCOBRA.Text = "Li&st of Employees Enrolled in COBRA Benefit...";
         this.mnuReportBenefitsEnrolledCOBRA.Click += new System.EventHandler(this.mnuReportBenefitsEnrolledCOBRA_Click);
         this.mnuReportBenefitsDeduction.Index = 13;
         this.mnuReportBenefitsDeduction.Text = "List of Employees &Scheduled for Payroll Deduction...";
         this.mnuReportBenefitsDeduction.Click += new System.EventHandler(this.mnuReportBenefitsDeduction_Click);
         this.mnuReportsBenefitsWaitingList.Index = 14;
         this.mnuReportsBenefitsWaitingList.Text = "&Waiting List...";
         this.mnuReportsBenefitsWaitingList.Click += new System.EventHandler(this.mnuReportsBenefitsWaitingList_Click);
         // 
         // mnuReportsPositions
         // 
         this.mnuReportsPositions.Index = 1;
         this.mnuReportsPositions.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuReportActualPayRanges, this.mnuReportCurrentCompensation, this.mnuReportCurrentComp2,
            this.mnuReportsCompensationEmploymentHistory, this.mnuReportEmployeesFillingEachPosition,
            this.mnuReportListOfPositions, this.mnuCompensationHistoryEmployee, this.mnuReportSalaryTable,
            this.mnuReportFTEbyDepartment});
         this.mnuReportsPositions.Text = "&Compensation";
         this.mnuReportActualPayRanges.Index = 0;
         this.mnuReportActualPayRanges.Text = "&Actual Pay Ranges for Each Position...";
         this.mnuReportActualPayRanges.Click += new System.EventHandler(this.mnuReportActualPayRanges_Click);
         this.mnuReportCurrentCompensation.Index = 1;
         this.mnuReportCurrentCompensation.Text = "&Compensation for Each Employee...";
         this.mnuReportCurrentCompensation.Click += new System.EventHandler(this.mnuReportCurrentCompensation_Click);
         this.mnuReportCurrentComp2.Index = 2;
         this.mnuReportCurrentComp2.Text = "Co&mpensation for Each Employee (Alternative)...";
         this.mnuReportCurrentComp2.Click += new System.EventHandler(this.mnuReportCurrentComp2_Click);
         this.mnuReportsCompensationEmploymentHistory.Index = 3;
         this.mnuReportsCompensationEmploymentHistory.Text = "Employment &History...";
         this.mnuReportsCompensationEmploymentHistory.Click += new System.EventHandler(this.mnuReportsCompensationEmploymentHistory_Click);
         this.mnuReportEmployeesFillingEachPosition.Index = 4;
         this.mnuReportEmployeesFillingEachPosition.Text = "&Employees Filling Each Position...";
         this.mnuReportEmployeesFillingEachPosition.Click += new System.EventHandler(this.mnuReportEmployeesFillingEachPosition_Click);
         this.mnuReportListOfPositions.Index = 5;
         this.mnuReportListOfPositions.Text = "&Positions...";
         this.mnuReportListOfPositions.Click += new System.EventHandler(this.mnuReportListOfPositions_Click);
         this.mnuCompensationHistoryEmployee.Index = 6;
         this.mnuCompensationHistoryEmployee.Text = "Position and Compensation &History for Employee...";
         this.mnuCompensationHistoryEmployee.Click += new System.EventHandler(this.mnuEmployeeDetailCompensationHistory_Click);
         this.mnuReportSalaryTable.Index = 7;
         this.mnuReportSalaryTable.Text = "&Salary Table...";
         this.mnuReportSalaryTable.Click += new System.EventHandler(this.mnuReportSalaryTable_Click);
         this.mnuReportFTEbyDepartment.Index = 8;
         this.mnuReportFTEbyDepartment.Text = "&Total FTE and Compensation for Each Department...";
         this.mnuReportFTEbyDepartment.Click += new System.EventHandler(this.mnuReportFTEbyDepartment_Click);
         // 
         // mnuReportsEmployment
         // 
         this.mnuReportsEmployment.Index = 2;
         this.mnuReportsEmployment.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuTurnoverSummary, this.mnuTurnoverDetailHires, this.mnuTurnoverDetailSeparations, this.menuItem42,
            this.mnuReportsEmployementEEO, this.mnuReportsEmploymentEEODetail, this.mnuTerminatedEmployees,
            this.mnuSuccessionSummary, this.mnuSuccessionItemization, this.menuItem37, this.mnuReportCountByManager,
            this.mnuReportCountByDepartment, this.mnuReportCountByDivision, this.mnuReportCountByLocation});
         this.mnuReportsEmployment.Text = "Em&ployment";
         this.mnuTurnoverSummary.Index = 0;
         this.mnuTurnoverSummary.Text = "&Turnover Summary...";
         this.mnuTurnoverSummary.Click += new System.EventHandler(this.mnuTurnoverSummary_Click);
         this.mnuTurnoverDetailHires.Index = 1;
         this.mnuTurnoverDetailHires.Text = "Tu&rnover Detail, Hires...";
         this.mnuTurnoverDetailHires.Click += new System.EventHandler(this.mnuTurnoverDetailHires_Click);
         this.mnuTurnoverDetailSeparations.Index = 2;
         this.mnuTurnoverDetailSeparations.Text = "Tur&nover Detail, Separations...";
         this.mnuTurnoverDetailSeparations.Click += new System.EventHandler(this.mnuTurnoverDetailSeparations_Click);
         this.menuItem42.Index = 3;
         this.menuItem42.Text = "-";
         this.mnuReportsEmployementEEO.Index = 4;
         this.mnuReportsEmployementEEO.Text = "&EEO-1...";
         this.mnuReportsEmployementEEO.Click += new System.EventHandler(this.mnuReportsEEO);
         this.mnuReportsEmploymentEEODetail.Index = 5;
         this.mnuReportsEmploymentEEODetail.Text = "EE&O Detail...";
         this.mnuReportsEmploymentEEODetail.Click += new System.EventHandler(this.mnuReportsEmploymentEEODetail_Click);
         this.mnuTerminatedEmployees.Index = 6;
         this.mnuTerminatedEmployees.Text = "&List of Terminated Employees..";
         this.mnuTerminatedEmployees.Click += new System.EventHandler(this.mnuTerminatedEmployees_Click);
         this.mnuSuccessionSummary.Index = 7;
         this.mnuSuccessionSummary.Text = "&Succession Summary...";
         this.mnuSuccessionSummary.Click += new System.EventHandler(this.mnuSuccessionSummary_Click);
         this.mnuSuccessionItemization.Index = 8;
         this.mnuSuccessionItemization.Text = "Succession Itemization...";
         this.mnuSuccessionItemization.Click += new System.EventHandler(this.mnuSuccessionItemization_Click);
         this.menuItem37.Index = 9;
         this.menuItem37.Text = "-";
         this.mnuReportCountByManager.Index = 10;
         this.mnuReportCountByManager.Text = "Count of Active Employees under Each &Manager...";
         this.mnuReportCountByManager.Click += new System.EventHandler(this.mnuReportCountByManager_Click);
         this.mnuReportCountByDepartment.Index = 11;
         this.mnuReportCountByDepartment.Text = "Count of Active Employees in Each &Department...";
         this.mnuReportCountByDepartment.Click += new System.EventHandler(this.mnuReportCountByDepartment_Click);
         this.mnuReportCountByDivision.Index = 12;
         this.mnuReportCountByDivision.Text = "Count of Active Employees in Each Di&vision...";
         this.mnuReportCountByDivision.Click += new System.EventHandler(this.mnuReportCountByDivision_Click);
         this.mnuReportCountByLocation.Index = 13;
         this.mnuReportCountByLocation.Text = "Count of Active Employees at Each &Location...";
         this.mnuReportCountByLocation.Click += new System.EventHandler(this.mnuReportCountByLocation_Click);
         // 
         // mnuEmployeeDetail
         // 
         this.mnuEmployeeDetail.Index = 3;
         this.mnuEmployeeDetail.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuReportsBenefitEnrollment, this.mnuReportsDetailCertifications, this.mnuReportsDetailContinuingEd,
            this.mnuEmployeeDetailEducation, this.mnuEmployeeDetailCompensationHistory, this.mnuReportsEmploymentEC,
            this.mnuEquipmentCheckedOut, this.menuItem324, this.mnuEmployeeDetailImmigration,
            this.mnuReportsDetailLicensing, this.mnuAttendanceHistory, this.menuItem12, this.mnuReportsEmployeeNewHire,
            this.mnuEmployeeDetailCommunication, this.mnuReportsDetailReviews, this.mnuEmployeeDetailSkills,
            this.mnuEmployeeDetailSuccessionPlanning, this.mnuEmployeeDetailTest, this.mnuEmployeeDetailTimecardSummary,
            this.mnuEmployeeDetailTimecardDetail, this.mnuEmployeeDetailTraining, this.mnuEmployeeDetailUnion});
         this.mnuEmployeeDetail.Shortcut = System.Windows.Forms.Shortcut.CtrlE;
         this.mnuEmployeeDetail.Text = "E&mployee Detail";
         this.mnuReportsBenefitEnrollment.Index = 0;
         this.mnuReportsBenefitEnrollment.Text = "&Benefit Enrollment for Employee...";
         this.mnuReportsBenefitEnrollment.Click += new System.EventHandler(this.mnu1EmployeeBenefit_Click);
         this.mnuReportsDetailCertifications.Index = 1;
         this.mnuReportsDetailCertifications.Text = "Certification History for One Employee...";
         this.mnuReportsDetailCertifications.Click += new System.EventHandler(this.mnuReportsCertificationsHistory_Click);
         this.mnuReportsDetailContinuingEd.Index = 2;
         this.mnuReportsDetailContinuingEd.Text = "Continuing Education for Employee...";
         this.mnuReportsDetailContinuingEd.Click += new System.EventHandler(this.mnuReportsDetailContinuingEd_Click);
         this.mnuEmployeeDetailEducation.Index = 3;
         this.mnuEmployeeDetailEducation.Text = "&Education for Employee...";
         this.mnuEmployeeDetailEducation.Click += new System.EventHandler(this.mnuEmployeeDetailEducationCertification_Click);
         this.mnuEmployeeDetailCompensationHistory.Index = 4;
         this.mnuEmployeeDetailCompensationHistory.Text = "E&mployment History for Employee...";
         this.mnuEmployeeDetailCompensationHistory.Click += new System.EventHandler(this.mnuEmployeeDetailCompensationHistory_Click);
         this.mnuReportsEmploymentEC.Index = 5;
         this.mnuReportsEmploymentEC.Text = "Eme&rgency Contacts...";
         this.mnuReportsEmploymentEC.Click += new System.EventHandler(this.mnuReportsEmploymentEC_Click);
         this.mnuEquipmentCheckedOut.Index = 6;
         this.mnuEquipmentCheckedOut.Text = "E&quipment Checked Out to Employee...";
         this.mnuEquipmentCheckedOut.Click += new System.EventHandler(this.mnuEquipmentCheckedOut_Click);
         this.menuItem324.Index = 7;
         this.menuItem324.Text = "E&xit Checklist for Employee...";
         this.menuItem324.Click += new System.EventHandler(this.mnReportsExitInterviewForEmployee);
         this.mnuEmployeeDetailImmigration.Index = 8;
         this.mnuEmployeeDetailImmigration.Text = "I&mmigration Status for Employee...";
         this.mnuEmployeeDetailImmigration.Click += new System.EventHandler(this.mnuEmployeeDetailImmigration_Click);
         this.mnuReportsDetailLicensing.Index = 9;
         this.mnuReportsDetailLicensing.Text = "Licensing History for One Employee...";
         this.mnuReportsDetailLicensing.Click += new System.EventHandler(this.mnuReportsLicensingHistory_Click);
         this.mnuAttendanceHistory.Index = 10;
         this.mnuAttendanceHistory.Text = "&Leave for Employee...";
         this.mnuAttendanceHistory.Click += new System.EventHandler(this.mnuAttendanceHistory_Click);
         this.menuItem12.Index = 11;
         this.menuItem12.Text = "&New Hire Checklist for One Employee...";
         this.menuItem12.Click += new System.EventHandler(this.menuItem12_Click);
         this.mnuReportsEmployeeNewHire.Index = 12;
         this.mnuReportsEmployeeNewHire.Text = "New &Hire Checklist for Many Employees...";
         this.mnuReportsEmployeeNewHire.Click += new System.EventHandler(this.mnuReportsEmployeeNewHire_Click);
         this.mnuEmployeeDetailCommunication.Index = 13;
         this.mnuEmployeeDetailCommunication.Text = "No&tes regarding Employee...";
         this.mnuEmployeeDetailCommunication.Click += new System.EventHandler(this.mnuEmployeeDetailCommunication_Click);
         this.mnuReportsDetailReviews.Index = 14;
         this.mnuReportsDetailReviews.Text = "P&erformance Review History...";
         this.mnuReportsDetailReviews.Click += new System.EventHandler(this.mnuReportReviewsHistory_Click);
         this.mnuEmployeeDetailSkills.Index = 15;
         this.mnuEmployeeDetailSkills.Text = "&Skills for Employee...";
         this.mnuEmployeeDetailSkills.Click += new System.EventHandler(this.mnuEmployeeDetailSkills_Click);
         this.mnuEmployeeDetailSuccessionPlanning.Index = 16;
         this.mnuEmployeeDetailSuccessionPlanning.Text = "S&uccession Planning for Employee...";
         this.mnuEmployeeDetailSuccessionPlanning.Click += new System.EventHandler(this.mnuEmployeeDetailSuccessionPlanning_Click);
         this.mnuEmployeeDetailTest.Index = 17;
         this.mnuEmployeeDetailTest.Text = "&Test Results for Employee...";
         this.mnuEmployeeDetailTest.Click += new System.EventHandler(this.mnuEmployeeDetailTest_Click);
         this.mnuEmployeeDetailTimecardSummary.Index = 18;
         this.mnuEmployeeDetailTimecardSummary.Text = "T&imecard Summary for Employee...";
         this.mnuEmployeeDetailTimecardSummary.Click += new System.EventHandler(this.mnuEmployeeDetailTimecardSummary_Click);
         this.mnuEmployeeDetailTimecardDetail.Index = 19;
         this.mnuEmployeeDetailTimecardDetail.Text = "Ti&mecard Detail for Employee...";
         this.mnuEmployeeDetailTimecardDetail.Click += new System.EventHandler(this.mnuEmployeeDetailTimecardDetail_Click);
         this.mnuEmployeeDetailTraining.Index = 20;
         this.mnuEmployeeDetailTraining.Text = "T&raining History for Employee...";
         this.mnuEmployeeDetailTraining.Click += new System.EventHandler(this.mnuEmployeeDetailTraining_Click);
         this.mnuEmployeeDetailUnion.Index = 21;
         this.mnuEmployeeDetailUnion.Text = "&Union Membership for Employee...";
         this.mnuEmployeeDetailUnion.Click += new System.EventHandler(this.mnuEmployeeDetailUnion_Click);
         // 
         // mnuLeaveReports
         // 
         this.mnuLeaveReports.Index = 4;
         this.mnuLeaveReports.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem293, this.mnuLeaveCalendar, this.mnuListScheduledLeave, this.mnuReportLOA, this.menuItem2,
            this.mnuReportsLeaveApproved, this.mnuReportsLeaveRequests, this.mnuHolidaysReports,
            this.mnuReportsLeavePending, this.mnuReportsLeaveOngoingCalendar, this.mnuReportsLeaveOngoingList});
         this.mnuLeaveReports.Text = "&Leave Lists and Calendars";
         this.menuItem293.Index = 0;
         this.menuItem293.Text = "&Leave Itemization and Summary for One Employee...";
         this.menuItem293.Click += new System.EventHandler(this.mnuAttendanceHistory_Click);
         this.mnuLeaveCalendar.Index = 1;
         this.mnuLeaveCalendar.Text = "Leave &Calendar...";
         this.mnuLeaveCalendar.Click += new System.EventHandler(this.mnuLeaveCalendar_Click);
         this.mnuListScheduledLeave.Index = 2;
         this.mnuListScheduledLeave.Text = "&Scheduled Leave...";
         this.mnuListScheduledLeave.Click += new System.EventHandler(this.mnuListScheduledLeave_Click);
         this.mnuReportLOA.Index = 3;
         this.mnuReportLOA.Text = "Si&ngle Leave of Absence...";
         this.mnuReportLOA.Click += new System.EventHandler(this.mnuReportLOA_Click);
         this.menuItem2.Index = 4;
         this.menuItem2.Text = "-";
         this.mnuReportsLeaveApproved.Index = 5;
         this.mnuReportsLeaveApproved.Text = "&Approved Leave Requests...";
         this.mnuReportsLeaveApproved.Click += new System.EventHandler(this.mnuReportsLeaveApproved_Click);
         this.mnuReportsLeaveRequests.Index = 6;
         this.mnuReportsLeaveRequests.Text = "&Leave Requests...";
         this.mnuReportsLeaveRequests.Click += new System.EventHandler(this.mnuReportsLeaveRequests_Click);
         this.mnuHolidaysReports.Index = 7;
         this.mnuHolidaysReports.Text = "&Holidays...";
         this.mnuHolidaysReports.Click += new System.EventHandler(this.mnuHolidaysReports_Click);
         this.mnuReportsLeavePending.Index = 8;
         this.mnuReportsLeavePending.Text = "&Pending Leave Requests...";
         this.mnuReportsLeavePending.Click += new System.EventHandler(this.mnuReportsLeavePending_Click);
         this.mnuReportsLeaveOngoingCalendar.Index = 9;
         this.mnuReportsLeaveOngoingCalendar.Text = "S&cheduled Recertifications for Ongoing Conditions, One Month Calendar...";
         this.mnuReportsLeaveOngoingCalendar.Click += new System.EventHandler(this.mnuReportsLeaveOngoingCalendar_Click);
         this.mnuReportsLeaveOngoingList.Index = 10;
         this.mnuReportsLeaveOngoingList.Text = "Scheduled &Recertifications for Ongoing Conditions, List...";
         this.mnuReportsLeaveOngoingList.Click += new System.EventHandler(this.mnuReportsLeaveOngoingList_Click);
         // 
         // mnuLeaveReports2
         // 
         this.mnuLeaveReports2.Index = 5;
         this.mnuLeaveReports2.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuReportAccumulatedLeave, this.mnuReportsLeaveConsolidated, this.mnuReportLeavePayroll,
            this.mnuLeaveSummaryEmployee, this.menuItem7, this.mnuReportsLeaveAvailable, this.mnuReportsLeaveForfeited,
            this.mnuReportsLeaveIncidentsPerMonth, this.mnuMostAbsent, this.mnuReportsLeaveSummaryForOneType,
            this.mnuReportsLeaveAccrual, this.mnuLeaveAnnualSummaryAbsence});
         this.mnuLeaveReports2.Text = "Lea&ve Summaries";
         this.mnuReportAccumulatedLeave.Index = 0;
         this.mnuReportAccumulatedLeave.Text = "&Accumulated Leave Summary...";
         this.mnuReportAccumulatedLeave.Click += new System.EventHandler(this.mnuReportAccumulatedLeave_Click);
         this.mnuReportsLeaveConsolidated.Index = 1;
         this.mnuReportsLeaveConsolidated.Text = "&Consolidated Summary for One Type of Leave...";
         this.mnuReportsLeaveConsolidated.Click += new System.EventHandler(this.mnuReportsLeaveConsolidated_Click);
         this.mnuReportLeavePayroll.Index = 2;
         this.mnuReportLeavePayroll.Text = "&Earned Leave Summary...";
         this.mnuReportLeavePayroll.Click += new System.EventHandler(this.mnuReportLeavePayroll_Click);
         this.mnuLeaveSummaryEmployee.Index = 3;
         this.mnuLeaveSummaryEmployee.Text = "&Used Leave Summary...";
         this.mnuLeaveSummaryEmployee.Click += new System.EventHandler(this.mnuLeaveSummaryEmployee_Click);
         this.menuItem7.Index = 4;
         this.menuItem7.Text = "-";
         this.mnuReportsLeaveAvailable.Index = 5;
         this.mnuReportsLeaveAvailable.Text = "A&vailable Leave Summary...";
         this.mnuReportsLeaveAvailable.Click += new System.EventHandler(this.mnuReportsLeaveAvailable_Click);
         this.mnuReportsLeaveForfeited.Index = 6;
         this.mnuReportsLeaveForfeited.Text = "&Forfeited Leave...";
         this.mnuReportsLeaveForfeited.Click += new System.EventHandler(this.mnuReportsLeaveForfeited_Click);
         this.mnuReportsLeaveIncidentsPerMonth.Index = 7;
         this.mnuReportsLeaveIncidentsPerMonth.Text = "&Incidents per Month...";
         this.mnuReportsLeaveIncidentsPerMonth.Click += new System.EventHandler(this.mnuReportsLeaveIncidentsPerMonth_Click);
         this.mnuMostAbsent.Index = 8;
         this.mnuMostAbsent.Text = "&Most Absent Employees...";
         this.mnuMostAbsent.Click += new System.EventHandler(this.mnuMostAbsent_Click);
         this.mnuReportsLeaveSummaryForOneType.Index = 9;
         this.mnuReportsLeaveSummaryForOneType.Text = "&Summary for One Type of Leave...";
         this.mnuReportsLeaveSummaryForOneType.Click += new System.EventHandler(this.mnuReportsLeaveSummaryForOneType_Click);
         this.mnuReportsLeaveAccrual.Index = 10;
         this.mnuReportsLeaveAccrual.Text = "Summary of Leave Accrual &Rates...";
         this.mnuReportsLeaveAccrual.Click += new System.EventHandler(this.mnuReportsLeaveAccrual_Click);
         this.mnuLeaveAnnualSummaryAbsence.Index = 11;
         this.mnuLeaveAnnualSummaryAbsence.Text = "Use&d Leave Table, Employee Vs Time...";
         this.mnuLeaveAnnualSummaryAbsence.Click += new System.EventHandler(this.mnuLeaveAnnualAbsenceSummary_Click);
         // 
         // mnuReportsTimecards
         // 
         this.mnuReportsTimecards.Index = 6;
         this.mnuReportsTimecards.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuReportsTimePerProject, this.mnuPunchAnalysis2, this.menuItem9, this.mnuReportTimeAuthorization,
            this.mnuTimeCardDetail, this.mnuTimeCardExceptions, this.mnuTimecardHoursPerDay, this.mnuTimecardPayroll,
            this.mnuTimeCardSummary});
         this.mnuReportsTimecards.Text = "&Timecards";
         this.mnuReportsTimePerProject.Index = 0;
         this.mnuReportsTimePerProject.Text = "Hours per Project...";
         this.mnuReportsTimePerProject.Click += new System.EventHandler(this.mnuReportsTimePerProject_Click);
         this.mnuPunchAnalysis2.Index = 1;
         this.mnuPunchAnalysis2.Text = "&Punch Analysis...";
         this.mnuPunchAnalysis2.Click += new System.EventHandler(this.mnuPunchAnalysisReport_Click);
         this.menuItem9.Index = 2;
         this.menuItem9.Text = "List of Holidays...";
         this.menuItem9.Click += new System.EventHandler(this.mnuHolidaysReports_Click);
         this.mnuReportTimeAuthorization.Index = 3;
         this.mnuReportTimeAuthorization.Text = "Time Authorization Report...";
         this.mnuReportTimeAuthorization.Visible = false;
         this.mnuReportTimeAuthorization.Click += new System.EventHandler(this.mnuReportTimeAuthorization_Click);
         this.mnuTimeCardDetail.Index = 4;
         this.mnuTimeCardDetail.Text = "Timecard &Detail for Employee...";
         this.mnuTimeCardDetail.Click += new System.EventHandler(this.mnuTimeCardDetail_Click);
         this.mnuTimeCardExceptions.Index = 5;
         this.mnuTimeCardExceptions.Text = "Timecard &Exceptions...";
         this.mnuTimeCardExceptions.Click += new System.EventHandler(this.mnuTimeCardExceptions_Click);
         this.mnuTimecardHoursPerDay.Index = 6;
         this.mnuTimecardHoursPerDay.Text = "Timecard &Hours per Day...";
         this.mnuTimecardHoursPerDay.Click += new System.EventHandler(this.mnuTimecardHoursPerDay_Click);
         this.mnuTimecardPayroll.Index = 7;
         this.mnuTimecardPayroll.Text = "Timecard Summary for &Payroll...";
         this.mnuTimecardPayroll.Click += new System.EventHandler(this.mnuTimecardPayroll_Click);
         this.mnuTimeCardSummary.Index = 8;
         this.mnuTimeCardSummary.Text = "Timecard &Summary...";
         this.mnuTimeCardSummary.Click += new System.EventHandler(this.mnuTimeCardSummary_Click);
         this.menuItem112.Index = 7;
         this.menuItem112.Text = "-";
         this.mnuReportFilters.Index = 8;
         this.mnuReportFilters.Text = "&Filters...";
         this.mnuReportFilters.Click += new System.EventHandler(this.mnuReportFilters_Click);
         // 
         // mnuCustomReports
         // 
         this.mnuCustomReports.Index = 9;
         this.mnuCustomReports.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuTabularReport, this.menuItem100, this.mnuCustomReportsAdd, this.mnuCustomReportsDelete,
            this.mnuCustomReportsReset});
         this.mnuCustomReports.Text = "&Modified Reports";
         this.mnuTabularReport.Index = 0;
         this.mnuTabularReport.Text = "&Tabular Employee Report...";
         this.mnuTabularReport.Click += new System.EventHandler(this.mnuTabularReport_Click);
         this.menuItem100.Index = 1;
         this.menuItem100.Text = "-";
         this.mnuCustomReportsAdd.Index = 2;
         this.mnuCustomReportsAdd.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem104, this.mnuReportsCustomReportsAddAP, this.menuItem20, this.menuItem109, this.menuItem102,
            this.menuItem105, this.menuItem108, this.menuItem120, this.menuItem117, this.menuItem107,
            this.mnuModifiedReportsAddReview, this.menuItem101, this.menuItem116});
         this.mnuCustomReportsAdd.Text = "&Add";
         this.menuItem104.Index = 0;
         this.menuItem104.Text = "&Accounts Receivable...";
         this.mnuReportsCustomReportsAddAP.Index = 1;
         this.mnuReportsCustomReportsAddAP.Text = "A&dvance Pay Employees...";
         this.mnuReportsCustomReportsAddAP.Click += new System.EventHandler(this.mnuReportsReceivablesAdvancePay_Click);
         this.menuItem20.Index = 2;
         this.menuItem20.Text = "&Consolidated Summary for One Type of Leave...";
         this.menuItem20.Click += new System.EventHandler(this.mnuReportsLeaveConsolidated_Click);
         this.menuItem109.Index = 3;
         this.menuItem109.Text = "&Employees with Insufficient Funds...";
         this.menuItem109.Click += new System.EventHandler(this.mnuReportsReceivablesNSF_Click);
         this.menuItem102.Index = 4;
         this.menuItem102.Text = "E&mployment History...";
         this.menuItem102.Click += new System.EventHandler(this.mnuReportsCompensationEmploymentHistory_Click);
         this.menuItem105.Index = 5;
         this.menuItem105.Text = "&Insurance Enrollment...";
         this.menuItem105.Click += new System.EventHandler(this.mnuReportsBenefitsEnrollment_Click);
         this.menuItem108.Index = 6;
         this.menuItem108.Text = "I&nvoice Summary...";
         this.menuItem108.Click += new System.EventHandler(this.mnuReportsReceivablesInvoices_Click);
         this.menuItem120.Index = 7;
         this.menuItem120.Text = "&Leaves of Absence...";
         this.menuItem120.Click += new System.EventHandler(this.mnuReportsLeaveRequests_Click);
         this.menuItem117.Index = 8;
         this.menuItem117.Text = "&Occurrence Detail...";
         this.menuItem117.Click += new System.EventHandler(this.mnuReportOccurrencesDetail_Click);
         this.menuItem107.Index = 9;
         this.menuItem107.Text = "&Payment Summary...";
         this.menuItem107.Click += new System.EventHandler(this.mnuReportsReceivablesPayments_Click);
         this.mnuModifiedReportsAddReview.Index = 10;
         this.mnuModifiedReportsAddReview.Text = "P&erformance Review History...";
         this.mnuModifiedReportsAddReview.Click += new System.EventHandler(this.mnuModifiedReportsAddReview_Click);
         this.menuItem101.Index = 11;
         this.menuItem101.Text = "&Tabular Employee Report...";
         this.menuItem101.Click += new System.EventHandler(this.mnuTabularReport_Click);
         this.menuItem116.Index = 12;
         this.menuItem116.Text = "T&imecard Exception Report...";
         this.menuItem116.Click += new System.EventHandler(this.mnuTimeCardExceptions_Click);
         this.mnuCustomReportsDelete.Index = 3;
         this.mnuCustomReportsDelete.Text = "&Delete";
         this.mnuCustomReportsDelete.Visible = false;
         this.mnuCustomReportsReset.Index = 4;
         this.mnuCustomReportsReset.Text = "&Reset";
         this.mnuCustomReportsReset.Visible = false;
         // 
         // mnuReportsSpreadsheets
         // 
         this.mnuReportsSpreadsheets.Index = 10;
         this.mnuReportsSpreadsheets.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuReportsSpreadsheetsSeperator, this.mnuReportsSpreadsheetsAdd, this.mnuReportsSpreadsheetsList});
         this.mnuReportsSpreadsheets.Text = "&Spreadsheets";
         this.mnuReportsSpreadsheetsSeperator.Index = 0;
         this.mnuReportsSpreadsheetsSeperator.Text = "-";
         this.mnuReportsSpreadsheetsAdd.Index = 1;
         this.mnuReportsSpreadsheetsAdd.Text = "&Add Spreadsheet...";
         this.mnuReportsSpreadsheetsAdd.Click += new System.EventHandler(this.mnuReportTabularAdd_Click);
         this.mnuReportsSpreadsheetsList.Index = 2;
         this.mnuReportsSpreadsheetsList.Text = "&List / Edit Spreadsheets...";
         this.mnuReportsSpreadsheetsList.Click += new System.EventHandler(this.mnuGridList_Click);
         this.menuItem131.Index = 11;
         this.menuItem131.Text = "-";
         this.mnuReportsAudit.Index = 12;
         this.mnuReportsAudit.Text = "&Audit Log...";
         this.mnuReportsAudit.Click += new System.EventHandler(this.mnuReportsAudit_Click);
         this.mnuReportsEmployeeProfile.Index = 13;
         this.mnuReportsEmployeeProfile.Text = "&Employee Profile...";
         this.mnuReportsEmployeeProfile.Click += new System.EventHandler(this.mnuReportsEmployeeProfile_Click);
         this.mnuReportEquipmentList.Index = 14;
         this.mnuReportEquipmentList.Text = "E&quipment...";
         this.mnuReportEquipmentList.Click += new System.EventHandler(this.OpenEquipmentReport);
         this.mnuImmigration.Index = 15;
         this.mnuImmigration.Text = "Immigration...";
         this.mnuImmigration.Click += new System.EventHandler(this.mnuImmigration_Click);
         this.menuItem113.Index = 16;
         this.menuItem113.Text = "-";
         // 
         // mnuReportsBirthdays
         // 
         this.mnuReportsBirthdays.Index = 17;
         this.mnuReportsBirthdays.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuReportsBirthdayCalendar, this.mnuReportBirthdaysList});
         this.mnuReportsBirthdays.Text = "&Birthdays";
         this.mnuReportsBirthdayCalendar.Index = 0;
         this.mnuReportsBirthdayCalendar.Text = "&Birthday Calendar, One Month...";
         this.mnuReportsBirthdayCalendar.Click += new System.EventHandler(this.mnuReportsBirthdayCalendar_Click);
         this.mnuReportBirthdaysList.Index = 1;
         this.mnuReportBirthdaysList.Text = "List of Birthdays...";
         this.mnuReportBirthdaysList.Click += new System.EventHandler(this.mnuReportBirthdaysList_Click);
         // 
         // mnuReportsExpense
         // 
         this.mnuReportsExpense.Index = 18;
         this.mnuReportsExpense.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuReportsExpenseDetail, this.mnuReportsExpenseSummary});
         this.mnuReportsExpense.Text = "E&xpenses and Liabilities";
         this.mnuReportsExpenseDetail.Index = 0;
         this.mnuReportsExpenseDetail.Text = "Expenses and Liabilities &Detail...";
         this.mnuReportsExpenseDetail.Click += new System.EventHandler(this.mnuReportsExpenseDetail_Click);
         this.mnuReportsExpenseSummary.Index = 1;
         this.mnuReportsExpenseSummary.Text = "Expenses and Liabilities &Summary...";
         this.mnuReportsExpenseSummary.Click += new System.EventHandler(this.mnuReportsExpenseSummary_Click);
         // 
         // mnuReportsLanguages
         // 
         this.mnuReportsLanguages.Index = 19;
         this.mnuReportsLanguages.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuReportsLanguagesBilingual, this.mnuReportsLanguagesSpoken});
         this.mnuReportsLanguages.Text = "&Languages";
         this.mnuReportsLanguagesBilingual.Index = 0;
         this.mnuReportsLanguagesBilingual.Text = "&Bilingual Employees...";
         this.mnuReportsLanguagesBilingual.Click += new System.EventHandler(this.mnuReportsLanguagesBilingual_Click);
         this.mnuReportsLanguagesSpoken.Index = 1;
         this.mnuReportsLanguagesSpoken.Text = "&List People Who Speak Selected Language...";
         this.mnuReportsLanguagesSpoken.Click += new System.EventHandler(this.mnuReportsLanguagesSpoken_Click);
         // 
         // mnuReportsLicensing
         // 
         this.mnuReportsLicensing.Index = 20;
         this.mnuReportsLicensing.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuReportsLicensingHistory, this.mnuLicensesHeld, this.mnuLicenseListEmployees, this.mnuLicenseExpired});
         this.mnuReportsLicensing.Text = "&Licensing";
         this.mnuReportsLicensingHistory.Index = 0;
         this.mnuReportsLicensingHistory.Text = "Licensing History for One Employee...";
         this.mnuReportsLicensingHistory.Click += new System.EventHandler(this.mnuReportsLicensingHistory_Click);
         this.mnuLicensesHeld.Index = 1;
         this.mnuLicensesHeld.Text = "&Licenses Held by Each Employee...";
         this.mnuLicensesHeld.Click += new System.EventHandler(this.mnuLicensesHeld_Click);
         this.mnuLicenseListEmployees.Index = 2;
         this.mnuLicenseListEmployees.Text = "Li&st People with Selected License...";
         this.mnuLicenseListEmployees.Click += new System.EventHandler(this.mnuLicenseListEmployees_Click);
         this.mnuLicenseExpired.Index = 3;
         this.mnuLicenseExpired.Text = "Li&censes Expired/Nearly Expired...";
         this.mnuLicenseExpired.Click += new System.EventHandler(this.mnuLicenseExpired_Click);
         // 
         // mnuReportLostTimeAnalysis
         // 
         this.mnuReportLostTimeAnalysis.Index = 21;
         this.mnuReportLostTimeAnalysis.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuReportsLeaveAnalysisEmployees, this.mnuReportsLeaveAnalysisDepartment,
            this.mnuReportsLeaveAnalysisDepartments, this.mnuReportsLeaveAnalysisManager1,
            this.mnuReportsLeaveAnalysisManagers});
         this.mnuReportLostTimeAnalysis.Text = "L&ost Time Analysis";
         this.mnuReportsLeaveAnalysisEmployees.Index = 0;
         this.mnuReportsLeaveAnalysisEmployees.Text = "Lo&st Time Analysis for Each Employee...";
         this.mnuReportsLeaveAnalysisEmployees.Click += new System.EventHandler(this.mnuReportsLeaveAnalysisEmployees_Click);
         this.mnuReportsLeaveAnalysisDepartment.Index = 1;
         this.mnuReportsLeaveAnalysisDepartment.Text = "Lost Time Analysis for One Department...";
         this.mnuReportsLeaveAnalysisDepartment.Click += new System.EventHandler(this.mnuReportsLeaveAnalysisDepartment_Click);
         this.mnuReportsLeaveAnalysisDepartments.Index = 2;
         this.mnuReportsLeaveAnalysisDepartments.Text = "&Lost Time Analysis for Each Department...";
         this.mnuReportsLeaveAnalysisDepartments.Click += new System.EventHandler(this.mnuReportsLeaveAnalysisDepartments_Click);
         this.mnuReportsLeaveAnalysisManager1.Index = 3;
         this.mnuReportsLeaveAnalysisManager1.Text = "Lost Time Analysis for One Manager...";
         this.mnuReportsLeaveAnalysisManager1.Click += new System.EventHandler(this.mnuReportsLeaveAnalysisManager1_Click);
         this.mnuReportsLeaveAnalysisManagers.Index = 4;
         this.mnuReportsLeaveAnalysisManagers.Text = "Los&t Time Analysis for Each Manager...";
         this.mnuReportsLeaveAnalysisManagers.Click += new System.EventHandler(this.mnuReportsLeaveAnalysisManagers_Click);
         // 
         // mnuOccurrences
         // 
         this.mnuOccurrences.Index = 22;
         this.mnuOccurrences.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuReportOccurrencesDetail, this.mnuReportOccurrencesSummary, this.mnuOccurrencesLevels});
         this.mnuOccurrences.Text = "&Occurrences";
         this.mnuReportOccurrencesDetail.Index = 0;
         this.mnuReportOccurrencesDetail.Text = "Occurrences Detail...";
         this.mnuReportOccurrencesDetail.Click += new System.EventHandler(this.mnuReportOccurrencesDetail_Click);
         this.mnuReportOccurrencesSummary.Index = 1;
         this.mnuReportOccurrencesSummary.Text = "Occurrences Summary...";
         this.mnuReportOccurrencesSummary.Click += new System.EventHandler(this.mnuReportOccurrencesSummary_Click);
         this.mnuOccurrencesLevels.Index = 2;
         this.mnuOccurrencesLevels.Text = "Occurrences Levels...";
         this.mnuOccurrencesLevels.Click += new System.EventHandler(this.mnuOccurrencesLevels_Click);
         // 
         // mnuReportsReviews
         // 
         this.mnuReportsReviews.Index = 23;
         this.mnuReportsReviews.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuReportReviewsHistory, this.mnuReportsReviewsSummary, this.mnuReportsReviewCalendar,
            this.mnuReportListReviews});
         this.mnuReportsReviews.Text = "&Performance Reviews";
         this.mnuReportReviewsHistory.Index = 0;
         this.mnuReportReviewsHistory.Text = "&Performance Review History...";
         this.mnuReportReviewsHistory.Click += new System.EventHandler(this.mnuReportReviewsHistory_Click);
         this.mnuReportsReviewsSummary.Index = 1;
         this.mnuReportsReviewsSummary.Text = "Performance Review &Summary for Each Employee...";
         this.mnuReportsReviewsSummary.Click += new System.EventHandler(this.mnuReportsReviewsSummary_Click);
         this.mnuReportsReviewCalendar.Index = 2;
         this.mnuReportsReviewCalendar.Text = "Calendar of Scheduled Performance Reviews, One Month...";
         this.mnuReportsReviewCalendar.Click += new System.EventHandler(this.mnuReportsReviewCalendar_Click);
         this.mnuReportListReviews.Index = 3;
         this.mnuReportListReviews.Text = "List of Scheduled Performance Reviews...";
         this.mnuReportListReviews.Click += new System.EventHandler(this.mnuReportListReviews_Click);
         // 
         // mnuReportReceivables
         // 
         this.mnuReportReceivables.Index = 24;
         this.mnuReportReceivables.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuReportsReceivablesAdvancePay, this.mnuReportsReceivablesNSF, this.mnuReportsReceivablesInvoices,
            this.mnuReportsReceivablesPayments, this.menuItem4});
         this.mnuReportReceivables.Text = "&Receivables";
         this.mnuReportsReceivablesAdvancePay.Index = 0;
         this.mnuReportsReceivablesAdvancePay.Text = "A&dvance Pay Employees...";
         this.mnuReportsReceivablesAdvancePay.Click += new System.EventHandler(this.mnuReportsReceivablesAdvancePay_Click);
         this.mnuReportsReceivablesNSF.Index = 1;
         this.mnuReportsReceivablesNSF.Text = "&Employees with Insufficient Funds...";
         this.mnuReportsReceivablesNSF.Click += new System.EventHandler(this.mnuReportsReceivablesNSF_Click);
         this.mnuReportsReceivablesInvoices.Index = 2;
         this.mnuReportsReceivablesInvoices.Text = "&Invoice Summary...";
         this.mnuReportsReceivablesInvoices.Click += new System.EventHandler(this.mnuReportsReceivablesInvoices_Click);
         this.mnuReportsReceivablesPayments.Index = 3;
         this.mnuReportsReceivablesPayments.Text = "&Payment Summary...";
         this.mnuReportsReceivablesPayments.Click += new System.EventHandler(this.mnuReportsReceivablesPayments_Click);
         this.menuItem4.Index = 4;
         this.menuItem4.Text = "&Statements...";
         this.menuItem4.Click += new System.EventHandler(this.mnuOpenStatements_Click);
         // 
         // mnuSeniorityAnniversaries
         // 
         this.mnuSeniorityAnniversaries.Index = 25;
         this.mnuSeniorityAnniversaries.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuReportsSeniorityAnniversary, this.mnuReportListAnniversaries});
         this.mnuSeniorityAnniversaries.Text = "&Seniority Anniversaries";
         this.mnuReportsSeniorityAnniversary.Index = 0;
         this.mnuReportsSeniorityAnniversary.Text = "Seniority Anniversary Calendar, One Month...";
         this.mnuReportsSeniorityAnniversary.Click += new System.EventHandler(this.mnuReportsSeniorityAnniversary_Click);
         this.mnuReportListAnniversaries.Index = 1;
         this.mnuReportListAnniversaries.Text = "List of Seniority Anniversaries...";
         this.mnuReportListAnniversaries.Click += new System.EventHandler(this.mnuReportListAnniversaries_Click);
         // 
         // mnuTasksReminders
         // 
         this.mnuTasksReminders.Index = 26;
         this.mnuTasksReminders.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuTasksReport, this.mnuTasksLog});
         this.mnuTasksReminders.Text = "T&asks and Reminders";
         this.mnuTasksReport.Index = 0;
         this.mnuTasksReport.Text = "&Tasks and Reminders...";
         this.mnuTasksReport.Click += new System.EventHandler(this.mnuTasksReport_Click);
         this.mnuTasksLog.Index = 1;
         this.mnuTasksLog.Text = "&Log of E-mailed Reminders...";
         this.mnuTasksLog.Click += new System.EventHandler(this.mnuTasksLog_Click);
         this.menuItem121.Index = 27;
         this.menuItem121.Text = "-";
         // 
         // mnuReportsCertifications
         // 
         this.mnuReportsCertifications.Index = 28;
         this.mnuReportsCertifications.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuReportsCertificationsHistory, this.mnuListEmployeesExpiredCertification,
            this.mnuCertificationsHeldByEachEmployee, this.mnuListCertifiedEmployees, this.mnuReportsCertificationsNo});
         this.mnuReportsCertifications.Text = "&Certifications\\Immunizations";
         this.mnuReportsCertificationsHistory.Index = 0;
         this.mnuReportsCertificationsHistory.Text = "Certification\\Immunization History for One Employee...";
         this.mnuReportsCertificationsHistory.Click += new System.EventHandler(this.mnuReportsCertificationsHistory_Click);
         this.mnuListEmployeesExpiredCertification.Index = 1;
         this.mnuListEmployeesExpiredCertification.Text = "Certifications\\Immunizations Expired\\Nearly Expired...";
         this.mnuListEmployeesExpiredCertification.Click += new System.EventHandler(this.mnuListEmployeesExpiredCertification_Click);
         this.mnuCertificationsHeldByEachEmployee.Index = 2;
         this.mnuCertificationsHeldByEachEmployee.Text = "Certifications Held by Each Employee...";
         this.mnuCertificationsHeldByEachEmployee.Click += new System.EventHandler(this.mnuCertificationsHeldByEachEmployee_Click);
         this.mnuListCertifiedEmployees.Index = 3;
         this.mnuListCertifiedEmployees.Text = "&List People with Selected Certification\\Immunization...";
         this.mnuListCertifiedEmployees.Click += new System.EventHandler(this.mnuListCertifiedEmployees_Click);
         this.mnuReportsCertificationsNo.Index = 4;
         this.mnuReportsCertificationsNo.Text = "Li&st People without Selected Certification\\Immunization...";
         this.mnuReportsCertificationsNo.Click += new System.EventHandler(this.mnuReportsCertificationsNo_Click);
         // 
         // mnuReportContinuingEd
         // 
         this.mnuReportContinuingEd.Index = 29;
         this.mnuReportContinuingEd.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuReportContinuingEdHistory, this.mnuReportContinuingEdSummary});
         this.mnuReportContinuingEd.Text = "Co&ntinuing Education";
         this.mnuReportContinuingEdHistory.Index = 0;
         this.mnuReportContinuingEdHistory.Text = "&Continuing Education History for One Employee...";
         this.mnuReportContinuingEdHistory.Click += new System.EventHandler(this.mnuReportContinuingEdHistory_Click);
         this.mnuReportContinuingEdSummary.Index = 1;
         this.mnuReportContinuingEdSummary.Text = "Continuing Education &Summary for Each Employee...";
         this.mnuReportContinuingEdSummary.Click += new System.EventHandler(this.mnuReportContinuingEdSummary_Click);
         // 
         // mnuReportsTraining
         // 
         this.mnuReportsTraining.Index = 30;
         this.mnuReportsTraining.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem176, this.mnuReportsTrainingSummary, this.mnuReportsTrainingSelected, this.mnuReportsTrainingNot});
         this.mnuReportsTraining.Text = "T&raining";
         this.menuItem176.Index = 0;
         this.menuItem176.Text = "&Training History for One Employee...";
         this.menuItem176.Click += new System.EventHandler(this.mnuEmployeeDetailTraining_Click);
         this.mnuReportsTrainingSummary.Index = 1;
         this.mnuReportsTrainingSummary.Text = "Training &Summary for Each Employee...";
         this.mnuReportsTrainingSummary.Click += new System.EventHandler(this.mnuReportsTrainingSummary_Click);
         this.mnuReportsTrainingSelected.Index = 2;
         this.mnuReportsTrainingSelected.Text = "&List People with Selected Training...";
         this.mnuReportsTrainingSelected.Click += new System.EventHandler(this.mnuReportsTrainingSelected_Click);
         this.mnuReportsTrainingNot.Index = 3;
         this.mnuReportsTrainingNot.Text = "Li&st People without Selected Training...";
         this.mnuReportsTrainingNot.Click += new System.EventHandler(this.mnuReportsTrainingNot_Click);
         // 
         // menuItem44
         // 
         this.menuItem44.Index = 13;
         this.menuItem44.MdiList = true;
         this.menuItem44.Text = "&Windows";
         // 
         // menuItem6
         // 
         this.menuItem6.Index = 14;
         this.menuItem6.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuAbout, this.mnuHelpManual, this.mnuEmailSupport});
         this.menuItem6.Text = "&Help";
         this.mnuAbout.Index = 0;
         this.mnuAbout.Text = "&About...";
         this.mnuAbout.Click += new System.EventHandler(this.mnuAbout_Click);
         this.mnuHelpManual.Index = 1;
         this.mnuHelpManual.Text = "&User's Guide...";
         this.mnuHelpManual.Click += new System.EventHandler(this.mnuHelpManual_Click);
         this.mnuEmailSupport.Index = 2;
         this.mnuEmailSupport.Text = "&E-mail Support...";
         this.mnuEmailSupport.Click += new System.EventHandler(this.mnuEmailSupport_Click);
         // 
         // mnuTodo
         // 
         this.mnuTodo.Index = 15;
         this.mnuTodo.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem55, this.menuItem154, this.menuItem28, this.menuItem160, this.menuItem88, this.menuItem209,
            this.menuItem11, this.menuItem207, this.menuItem27, this.menuItem83, this.menuItem125, this.mnuReportsInvoices});
         this.mnuTodo.Text = "Todo";
         this.mnuTodo.Visible = false;
         this.menuItem55.Index = 0;
         this.menuItem55.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem210, this.menuItem247, this.menuItem241, this.menuItem48, this.menuItem53, this.menuItem68,
            this.menuItem61, this.menuItem41, this.menuItem23});
         this.menuItem55.Text = "Reports";
         this.menuItem210.Index = 0;
         this.menuItem210.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem177, this.menuItem228, this.menuItem227, this.menuItem230, this.menuItem222, this.menuItem226,
            this.menuItem356, this.menuItem285, this.menuItem329, this.menuItem217, this.menuItem159, this.menuItem218,
            this.menuItem169, this.menuItem157, this.menuItem313, this.menuItem199, this.menuItem289, this.menuItem314,
            this.menuItem307, this.menuItem295, this.menuItem302, this.menuItem299, this.menuItem24, this.menuItem288,
            this.menuItem189});
         this.menuItem210.Text = "&Injuries, Comp and OSHA";
         this.menuItem177.Index = 0;
         this.menuItem177.Text = "OSHA 300A &Summary...";
         this.menuItem228.Index = 1;
         this.menuItem228.Text = "OSHA 300 &Log...";
         this.menuItem227.Index = 2;
         this.menuItem227.Text = "&OSHA 301 Incident...";
         this.menuItem230.Index = 3;
         this.menuItem230.Text = "-";
         this.menuItem222.Index = 4;
         this.menuItem222.Text = "&Days without Injury...";
         this.menuItem226.Index = 5;
         this.menuItem226.Text = "&Medically Unreleased Injured Workers...";
         this.menuItem356.Index = 6;
         this.menuItem356.Text = "&Released Injured Workers without RTW...";
         this.menuItem285.Index = 7;
         this.menuItem285.Text = "Re&turn to Work Assessment...";
         this.menuItem329.Index = 8;
         this.menuItem329.Text = "&Reminders regarding Comp...";
         this.menuItem217.Index = 9;
         this.menuItem217.Text = "Injury History and Related Costs for Employee...";
         this.menuItem159.Index = 10;
         this.menuItem159.Text = "-";
         this.menuItem218.Index = 11;
         this.menuItem218.Text = "&Most Injury Prone Employees...";
         this.menuItem169.Index = 12;
         this.menuItem169.Text = "Most Injury Prone Locations...";
         this.menuItem157.Index = 13;
         this.menuItem157.Text = "Most Injury Prone Positions...";
         this.menuItem313.Index = 14;
         this.menuItem313.Text = "-";
         this.menuItem199.Index = 15;
         this.menuItem199.Text = "Summary of Injuries and Related Costs for Company...";
         this.menuItem289.Index = 16;
         this.menuItem289.Text = "Summary of Injuries and Related Costs by &Employee...";
         this.menuItem314.Index = 17;
         this.menuItem314.Text = "Summary of Injuries and Related Costs by Ty&pe...";
         this.menuItem307.Index = 18;
         this.menuItem307.Text = "Summary of Injuries and Related Costs by &Result...";
         this.menuItem295.Index = 19;
         this.menuItem295.Text = "Summary of Injuries and Related Costs by Positio&n...";
         this.menuItem302.Index = 20;
         this.menuItem302.Text = "Summary of Injuries and Related Costs by M&anager...";
         this.menuItem299.Index = 21;
         this.menuItem299.Text = "Summary of Injuries and Related Costs by Dep&artment...";
         this.menuItem24.Index = 22;
         this.menuItem24.Text = "Summary of Injuries and Related Costs by S&hift...";
         this.menuItem288.Index = 23;
         this.menuItem288.Text = "Summary of Injuries and Related Costs by Lo&cation...";
         this.menuItem189.Index = 24;
         this.menuItem189.Text = "Summary of Injuries and Related Costs by Division...";
         this.menuItem247.Index = 1;
         this.menuItem247.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem233, this.menuItem264, this.menuItem266});
         this.menuItem247.Text = "Expenses";
         this.menuItem233.Index = 0;
         this.menuItem233.Text = "Transaction History / Submitted Expense History / Expense Check History...";
         this.menuItem264.Index = 1;
         this.menuItem264.Text = "Transaction Detail / Submitted Expense Detail / Expense Check Detail...";
         this.menuItem266.Index = 2;
         this.menuItem266.Text = "Transaction Summary / Submitted Expense Summary / Expense Check Summary...";
         this.menuItem241.Index = 2;
         this.menuItem241.Text = "&Permissions...";
         this.menuItem48.Index = 3;
         this.menuItem48.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem38, this.menuItem352, this.menuItem33, this.menuItem46, this.menuItem5});
         this.menuItem48.Text = "&Benefits";
         this.menuItem38.Index = 0;
         this.menuItem38.Text = "List of Scheduled Payroll Deductions, Taxes and Contributions for Active Employees...";
         this.menuItem352.Index = 1;
         this.menuItem352.Text = "List of Standard Payroll Deductions, Taxes and Contributions...";
         this.menuItem33.Index = 2;
         this.menuItem33.Text = "List of Scheduled Payroll Deductions, Taxes and Contributions for One Employee...";
         this.menuItem46.Index = 3;
         this.menuItem46.Text = "&Tasks regarding Benefits...";
         this.menuItem5.Index = 4;
         this.menuItem5.Text = "&Eligible Employees...";
         this.menuItem53.Index = 4;
         this.menuItem53.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem59, this.menuItem60, this.menuItem81});
         this.menuItem53.Text = "Leave";
         this.menuItem59.Index = 0;
         this.menuItem59.Text = "-";
         this.menuItem60.Index = 1;
         this.menuItem60.Text = "Cost of Absence for One Year, Monthly by Employee...";
         this.menuItem81.Index = 2;
         this.menuItem81.Text = "Leave Accrual &Plan Enrollment...";
         this.menuItem68.Index = 5;
         this.menuItem68.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem80, this.menuItem96, this.menuItem168, this.menuItem106, this.menuItem111, this.menuItem204,
            this.menuItem221, this.menuItem250, this.menuItem262, this.menuItem263, this.menuItem103, this.menuItem137,
            this.menuItem245, this.menuItem138, this.menuItem165});
         this.menuItem68.Text = "&Payroll";
         this.menuItem80.Index = 0;
         this.menuItem80.Text = "&Summary of Unpaid Leave for Payroll...";
         this.menuItem96.Index = 1;
         this.menuItem96.Text = "Summary of &Direct Deposits for Payroll...";
         this.menuItem168.Index = 2;
         this.menuItem168.Text = "-";
         this.menuItem106.Index = 3;
         this.menuItem106.Text = "List of Standard Payroll Deductions, Taxes and Contributions...";
         this.menuItem111.Index = 4;
         this.menuItem111.Text = "List of Scheduled Payroll Deductions, Taxes and Contributions for One Employee...";
         this.menuItem204.Index = 5;
         this.menuItem204.Text = "List of Scheduled Payroll Deductions, Taxes and Contributions for Active Employees...";
         this.menuItem221.Index = 6;
         this.menuItem221.Text = "-";
         this.menuItem250.Index = 7;
         this.menuItem250.Text = "Transaction History / Payroll History...";
         this.menuItem262.Index = 8;
         this.menuItem262.Text = "Transaction Detail / Payroll Check Preview...";
         this.menuItem263.Index = 9;
         this.menuItem263.Text = "Transaction Summary / Payroll Summary...";
         this.menuItem103.Index = 10;
         this.menuItem103.Text = "-";
         this.menuItem137.Index = 11;
         this.menuItem137.Text = "W2 Forms...";
         this.menuItem245.Index = 12;
         this.menuItem245.Text = "1099 Forms...";
         this.menuItem138.Index = 13;
         this.menuItem138.Text = "941 Quarterly Tax Form...";
         this.menuItem165.Index = 14;
         this.menuItem165.Text = "Unemployment Tax Form...";
         this.menuItem61.Index = 6;
         this.menuItem61.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem62, this.menuItem63, this.menuItem69, this.menuItem70});
         this.menuItem61.Text = "Ledger";
         this.menuItem62.Index = 0;
         this.menuItem62.Text = "Chart of Accounts...";
         this.menuItem63.Index = 1;
         this.menuItem63.Text = "Transaction History...";
         this.menuItem69.Index = 2;
         this.menuItem69.Text = "Transaction Detail...";
         this.menuItem70.Index = 3;
         this.menuItem70.Text = "Transaction Summary...";
         this.menuItem41.Index = 7;
         this.menuItem41.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem39, this.menuItem71});
         this.menuItem41.Text = "Employee Detail";
         this.menuItem39.Index = 0;
         this.menuItem39.Text = "&Injury History and Related Costs for Employee...";
         this.menuItem71.Index = 1;
         this.menuItem71.Text = "Preemployment Checklist for Employee...";
         this.menuItem23.Index = 8;
         this.menuItem23.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem26, this.menuItem36, this.menuItem72, this.menuItem74, this.menuItem76, this.menuItem86,
            this.menuItem87, this.menuItem89, this.menuItem91});
         this.menuItem23.Text = "Compensation";
         this.menuItem26.Index = 0;
         this.menuItem26.Text = "Compensation History for Position...";
         this.menuItem36.Index = 1;
         this.menuItem36.Text = "-";
         this.menuItem72.Index = 2;
         this.menuItem72.Text = "Summary of Compensation by Employee...";
         this.menuItem74.Index = 3;
         this.menuItem74.Text = "Summary of Compensation, Position Vs. Manager...";
         this.menuItem76.Index = 4;
         this.menuItem76.Text = "Summary of Compensation, Position Vs. Department...";
         this.menuItem86.Index = 5;
         this.menuItem86.Text = "Summary of Compensation, Position Vs. Location...";
         this.menuItem87.Index = 6;
         this.menuItem87.Text = "Summary of Compensation, Position Vs. Shift...";
         this.menuItem89.Index = 7;
         this.menuItem89.Text = "Summary of Compensation, Position Vs. Division...";
         this.menuItem91.Index = 8;
         this.menuItem91.Text = "Summary of Compensation, Position Vs. Time...";
         this.menuItem154.Index = 1;
         this.menuItem154.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem332, this.menuItem333, this.menuItem334, this.menuItem50, this.menuItem175, this.menuItem185,
            this.menuItem192, this.menuItem140, this.menuItem194, this.menuItem52, this.menuItem10});
         this.menuItem154.Text = "&Immigration";
         this.menuItem332.Index = 0;
         this.menuItem332.Text = "&Reminders regarding Immigration...";
         this.menuItem333.Index = 1;
         this.menuItem333.Text = "Summary of Immigration Status for All Employees..";
         this.menuItem334.Index = 2;
         this.menuItem334.Text = "-";
         this.menuItem50.Index = 3;
         this.menuItem50.Text = "Summary of Immigration Status by &Applicant...";
         this.menuItem175.Index = 4;
         this.menuItem175.Text = "Summary of Immigration Status by &Employee...";
         this.menuItem185.Index = 5;
         this.menuItem185.Text = "Summary of Immigration Status by &Manager...";
         this.menuItem192.Index = 6;
         this.menuItem192.Text = "Summary of Immigration Status by &Department...";
         this.menuItem140.Index = 7;
         this.menuItem140.Text = "Summary of Immigration Status by &Shift...";
         this.menuItem194.Index = 8;
         this.menuItem194.Text = "Summary of Immigration Status by &Location...";
         this.menuItem52.Index = 9;
         this.menuItem52.Text = "&Activity regarding Employee...";
         this.menuItem10.Index = 10;
         this.menuItem10.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem29});
         this.menuItem10.Text = "Employee Profile";
         this.menuItem29.Index = 0;
         this.menuItem29.Text = "Activity for Employee";
         this.menuItem28.Index = 2;
         this.menuItem28.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem166, this.menuItem65, this.menuItem119, this.mnuInjuriesFindPerson, this.menuItem47,
            this.menuItem84, this.menuItem85, this.menuItem66, this.menuItem30, this.menuItem31, this.menuItem133,
            this.menuItem67});
         this.menuItem28.Text = "&Injuries";
         this.menuItem166.Index = 0;
         this.menuItem166.Text = "&List Injuries...";
         this.menuItem65.Index = 1;
         this.menuItem65.Text = "&Record Injury...";
         this.menuItem119.Index = 2;
         this.menuItem119.Text = "-";
         this.mnuInjuriesFindPerson.Index = 3;
         this.mnuInjuriesFindPerson.Text = "&People Search...";
         this.mnuInjuriesFindPerson.Click += new System.EventHandler(this.OpenFindPersonForm);
         this.menuItem47.Index = 4;
         this.menuItem47.Text = "&List Physicians...";
         this.menuItem84.Index = 5;
         this.menuItem84.Text = "&Add Physician...";
         this.menuItem85.Index = 6;
         this.menuItem85.Text = "&Delete Person...";
         this.menuItem66.Index = 7;
         this.menuItem66.Text = "-";
         this.menuItem30.Index = 8;
         this.menuItem30.Text = "&Clinics...";
         this.menuItem31.Index = 9;
         this.menuItem31.Text = "OSHA Injury Types and Results...";
         this.menuItem133.Index = 10;
         this.menuItem133.Text = "-";
         this.menuItem67.Index = 11;
         this.menuItem67.Text = "[&Injury, Comp and OSHA Reports]";
         this.menuItem160.Index = 3;
         this.menuItem160.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem161, this.menuItem162, this.mnuRecruitingAddApplicant, this.menuItem276, this.mnuRecruitersAdd,
            this.menuItem167, this.mnuRecruitingFindPerson, this.menuItem57, this.menuItem35, this.menuItem259,
            this.menuItem252, this.menuItem58, this.mnuRecruitmentPositions, this.menuItem191, this.menuItem170,
            this.menuItem253, this.menuItem78, this.menuItem79, this.menuItem164, this.mnuRecruitmentCustomeFields,
            this.menuItem163});
         this.menuItem160.Text = "&Recruitment";
         this.menuItem161.Index = 0;
         this.menuItem161.Text = "&List Requisitions...";
         this.menuItem162.Index = 1;
         this.menuItem162.Text = "&Add Requisition...";
         this.mnuRecruitingAddApplicant.Index = 2;
         this.mnuRecruitingAddApplicant.Text = "";
         this.menuItem276.Index = 3;
         this.menuItem276.Text = "&Hire Applicant...";
         this.mnuRecruitersAdd.Index = 4;
         this.mnuRecruitersAdd.Text = "";
         this.menuItem167.Index = 5;
         this.menuItem167.Text = "-";
         this.mnuRecruitingFindPerson.Index = 6;
         this.mnuRecruitingFindPerson.Text = "&People Search...";
         this.mnuRecruitingFindPerson.Click += new System.EventHandler(this.OpenFindPersonForm);
         this.menuItem57.Index = 7;
         this.menuItem57.Text = "&Resume Search...";
         this.menuItem35.Index = 8;
         this.menuItem35.Text = "&Delete Person / Applicant / Recruiter...";
         this.menuItem259.Index = 9;
         this.menuItem259.Text = "&Mail Merge...";
         this.menuItem252.Index = 10;
         this.menuItem252.Text = "-";
         this.menuItem58.Index = 11;
         this.menuItem58.Text = "Position / Job Setup Wizard...";
         this.mnuRecruitmentPositions.Index = 12;
         this.mnuRecruitmentPositions.Text = "&Positions / Jobs...";
         this.mnuRecruitmentPositions.Click += new System.EventHandler(this.mnuRecruitmentPositions_Click);
         this.menuItem191.Index = 13;
         this.menuItem191.Text = "Work Hazards...";
         this.menuItem170.Index = 14;
         this.menuItem170.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem282, this.menuItem283, this.menuItem342, this.menuItem171, this.menuItem343, this.menuItem346});
         this.menuItem170.Text = "Job &Requirements";
         this.menuItem282.Index = 0;
         this.menuItem282.Text = "Education...";
         this.menuItem283.Index = 1;
         this.menuItem283.Text = "Experience...";
         this.menuItem342.Index = 2;
         this.menuItem342.Text = "Physical Requirements...";
         this.menuItem171.Index = 3;
         this.menuItem171.Text = "Skills...";
         this.menuItem343.Index = 4;
         this.menuItem343.Text = "Tests...";
         this.menuItem346.Index = 5;
         this.menuItem346.Text = "Training...";
         this.menuItem253.Index = 15;
         this.menuItem253.Text = "-";
         this.menuItem78.Index = 16;
         this.menuItem78.Text = "&Open HR Folder...";
         this.menuItem79.Index = 17;
         this.menuItem79.Text = "Cop&y HR Folder Path...";
         this.menuItem164.Index = 18;
         this.menuItem164.Text = "-";
         this.mnuRecruitmentCustomeFields.Index = 19;
         this.mnuRecruitmentCustomeFields.Text = "&Custom Fields for Applicants && Employees...";
         this.menuItem163.Index = 20;
         this.menuItem163.Text = "Recruiting &Reports";
         this.menuItem88.Index = 4;
         this.menuItem88.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem280, this.menuItem118, this.menuItem270, this.menuItem268, this.menuItem54, this.menuItem272,
            this.menuItem32, this.menuItem274, this.menuItem294});
         this.menuItem88.Text = "E&xpenses";
         this.menuItem280.Index = 0;
         this.menuItem280.Text = "Expense Setup Wizard...";
         this.menuItem118.Index = 1;
         this.menuItem118.Text = "Enter Submitted Expense Report...";
         this.menuItem270.Index = 2;
         this.menuItem270.Text = "Cut Expense Checks Wizard...";
         this.menuItem268.Index = 3;
         this.menuItem268.Text = "Cut Supplemental Expense Check to One Person...";
         this.menuItem54.Index = 4;
         this.menuItem54.Text = "-";
         this.menuItem272.Index = 5;
         this.menuItem272.Text = "Export Ledger Entries / Expense Checks...";
         this.menuItem32.Index = 6;
         this.menuItem32.Text = "Import Ledger Entries / Expense Checks...";
         this.menuItem274.Index = 7;
         this.menuItem274.Text = "-";
         this.menuItem294.Index = 8;
         this.menuItem294.Text = "[Expense Reports]";
         this.menuItem209.Index = 5;
         this.menuItem209.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem134, this.mnuReportsRecruitmentPositions, this.menuItem45, this.menuItem43, this.menuItem240,
            this.menuItem49, this.menuItem82, this.menuItem330, this.menuItem284, this.menuItem153, this.menuItem148,
            this.menuItem151, this.menuItem147, this.menuItem51, this.menuItem152, this.menuItem327});
         this.menuItem209.Text = "&Recruitment";
         this.menuItem134.Index = 0;
         this.menuItem134.Text = "&Requisitions...";
         this.mnuReportsRecruitmentPositions.Index = 1;
         this.mnuReportsRecruitmentPositions.Text = "&Positions...";
         this.mnuReportsRecruitmentPositions.Click += new System.EventHandler(this.mnuReportsRecruitmentPositions_Click);
         this.menuItem45.Index = 2;
         this.menuItem45.Text = "Position Profile...";
         this.menuItem43.Index = 3;
         this.menuItem43.Text = "Rank Qualified &People...";
         this.menuItem240.Index = 4;
         this.menuItem240.Text = "&Applicant Profile...";
         this.menuItem49.Index = 5;
         this.menuItem49.Text = "&Activity regarding Recruit...";
         this.menuItem82.Index = 6;
         this.menuItem82.Text = "&Recruitment Cost Analysis...";
         this.menuItem330.Index = 7;
         this.menuItem330.Text = "Re&minders regarding Recruiting...";
         this.menuItem284.Index = 8;
         this.menuItem284.Text = "&Incumbents...";
         this.menuItem153.Index = 9;
         this.menuItem153.Text = "-";
         this.menuItem148.Index = 10;
         this.menuItem148.Text = "Summary of Requisitions by &Manager...";
         this.menuItem151.Index = 11;
         this.menuItem151.Text = "Summary of Requisitions by Po&sition...";
         this.menuItem147.Index = 12;
         this.menuItem147.Text = "&Summary of Requisitions by Department...";
         this.menuItem51.Index = 13;
         this.menuItem51.Text = "Summary of Requisitions by &Shift...";
         this.menuItem152.Index = 14;
         this.menuItem152.Text = "Summary of Requisitions by &Location...";
         this.menuItem327.Index = 15;
         this.menuItem327.Text = "Summary of Requisitions by Division...";
         this.menuItem11.Index = 6;
         this.menuItem11.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem22});
         this.menuItem11.Text = "Employment";
         this.menuItem22.Index = 0;
         this.menuItem22.Text = "&Vet 100...";
         this.menuItem207.Index = 7;
         this.menuItem207.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem187, this.menuItem225, this.menuItem56, this.menuItem271, this.menuItem3, this.menuItem310,
            this.menuItem316});
         this.menuItem207.Text = "Led&ger";
         this.menuItem187.Index = 0;
         this.menuItem187.Text = "&Chart of Accounts...";
         this.menuItem225.Index = 1;
         this.menuItem225.Text = "&Transactions...";
         this.menuItem56.Index = 2;
         this.menuItem56.Text = "-";
         this.menuItem271.Index = 3;
         this.menuItem271.Text = "Export Ledger Entries...";
         this.menuItem3.Index = 4;
         this.menuItem3.Text = "Import Ledger Entries...";
         this.menuItem310.Index = 5;
         this.menuItem310.Text = "-";
         this.menuItem316.Index = 6;
         this.menuItem316.Text = "[Ledger Reports]";
         this.menuItem27.Index = 8;
         this.menuItem27.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuCompanyInjuryResults, this.mnuCompanyInjuryTypes});
         this.menuItem27.Text = "Company";
         this.mnuCompanyInjuryResults.Index = 0;
         this.mnuCompanyInjuryResults.Text = "OSHA Injury Result Choices...";
         this.mnuCompanyInjuryResults.Click += new System.EventHandler(this.mnuCompanyInjuryResults_Click);
         this.mnuCompanyInjuryTypes.Index = 1;
         this.mnuCompanyInjuryTypes.Text = "OSHA Injury Type Choices...";
         this.mnuCompanyInjuryTypes.Click += new System.EventHandler(this.mnuCompanyInjuryTypes_Click);
         this.menuItem83.Index = 9;
         this.menuItem83.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem188, this.mnuPayrollWizard, this.menuItem182, this.mnuPayrollTaxes, this.menuItem361,
            this.menuItem292, this.menuItem234, this.menuItem244, this.menuItem40, this.menuItem197, this.menuItem206});
         this.menuItem83.Text = "&Payroll";
         this.menuItem188.Index = 0;
         this.menuItem188.Text = "Payroll Setup Wizard...";
         this.mnuPayrollWizard.Index = 1;
         this.mnuPayrollWizard.Text = "Cut Payroll Checks...";
         this.menuItem182.Index = 2;
         this.menuItem182.Text = "Cut Supplemental Paycheck / Bonus to One Person...";
         this.mnuPayrollTaxes.Index = 3;
         this.mnuPayrollTaxes.Text = "Edit Standard Payroll Deductions, Taxes and Contributions...";
         this.menuItem361.Index = 4;
         this.menuItem361.Text = "Edit Scheduled Payroll Deductions, Taxes and Contributions for Active Employees...";
         this.menuItem292.Index = 5;
         this.menuItem292.Text = "-";
         this.menuItem234.Index = 6;
         this.menuItem234.Text = "E&xport Payroll Adjustments for Unpaid Leave...";
         this.menuItem244.Index = 7;
         this.menuItem244.Text = "Export Ledger Entries / Paychecks...";
         this.menuItem40.Index = 8;
         this.menuItem40.Text = "Import Ledger Entries / Paychecks...";
         this.menuItem197.Index = 9;
         this.menuItem197.Text = "-";
         this.menuItem206.Index = 10;
         this.menuItem206.Text = "[Payroll Reports]";
         this.menuItem125.Index = 10;
         this.menuItem125.Text = "Leave Setup &Wizard...";
         this.mnuReportsInvoices.Index = 11;
         this.mnuReportsInvoices.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem94, this.menuItem98, this.menuItem95, this.menuItem64, this.menuItem73, this.menuItem93,
            this.menuItem21, this.menuItem92});
         this.mnuReportsInvoices.Text = "Benefit &Invoices && Payments";
         this.menuItem94.Index = 0;
         this.menuItem94.Text = "Statement...";
         this.menuItem98.Index = 1;
         this.menuItem98.Text = "-";
         this.menuItem95.Index = 2;
         this.menuItem95.Text = "Invoice...";
         this.menuItem64.Index = 3;
         this.menuItem64.Text = "Invoice History for One Person...";
         this.menuItem73.Index = 4;
         this.menuItem73.Text = "Invoice History for Many People...";
         this.menuItem93.Index = 5;
         this.menuItem93.Text = "-";
         this.menuItem21.Index = 6;
         this.menuItem21.Text = "Payment History for One Person...";
         this.menuItem92.Index = 7;
         this.menuItem92.Text = "Payment History for Many People...";
         this.mnuReportsTardinessDetail.Index = -1;
         this.mnuReportsTardinessDetail.Text = "";
         // 
         // toolBar1
         // 
         this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.tbExplorer, this.tbFindPerson, this.tbOpenPeopleTable, this.tbAddEmployee, this.tbOpenLeaveGrid,
            this.tbEnterPaidLeave, this.tbEnterTardiness, this.tbOpenTasks, this.tbEnterTimecards, this.tbBenefits,
            this.tbCopyHRFolderPath, this.tbOpenHRFolder, this.tbMailMerge});
         this.toolBar1.DropDownArrows = true;
         this.toolBar1.ImageList = this.imageList1;
         this.toolBar1.Name = "toolBar1";
         this.toolBar1.ShowToolTips = true;
         this.toolBar1.Size = new System.Drawing.Size(976, 25);
         this.toolBar1.TabIndex = 1;
         this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
         this.tbExplorer.ImageIndex = 8;
         this.tbExplorer.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
         this.tbExplorer.ToolTipText = "View People Explorer";
         this.tbFindPerson.ImageIndex = 3;
         this.tbFindPerson.ToolTipText = "Find Person";
         this.tbOpenPeopleTable.ImageIndex = 9;
         this.tbOpenPeopleTable.ToolTipText = "Open People Grid";
         this.tbAddEmployee.ImageIndex = 0;
         this.tbAddEmployee.ToolTipText = "Add Employee";
         this.tbOpenLeaveGrid.ImageIndex = 4;
         this.tbOpenLeaveGrid.ToolTipText = "Open Leave Grid";
         this.tbEnterPaidLeave.ImageIndex = 12;
         this.tbEnterPaidLeave.ToolTipText = "Schedule \\ Check Available Leave";
         this.tbEnterTardiness.ImageIndex = 10;
         this.tbEnterTardiness.ToolTipText = "Record Tardiness";
         this.tbOpenTasks.ImageIndex = 7;
         this.tbOpenTasks.ToolTipText = "Open Tasks";
         this.tbEnterTimecards.ImageIndex = 2;
         this.tbEnterTimecards.ToolTipText = "Enter Timecards";
         this.tbBenefits.ImageIndex = 14;
         this.tbBenefits.ToolTipText = "Open Benefits Grid";
         this.tbCopyHRFolderPath.ImageIndex = 1;
         this.tbCopyHRFolderPath.ToolTipText = "Copy HR Folder Path to Clipboard";
         this.tbOpenHRFolder.ImageIndex = 6;
         this.tbOpenHRFolder.ToolTipText = "Open HR Folder";
         this.tbMailMerge.ImageIndex = 5;
         this.tbMailMerge.ToolTipText = "Merge Document with Selected Employees";
         // 
         // imageList1
         // 
         this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
         this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
         this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
         this.imageList1.TransparentColor = System.Drawing.Color.Red;
         // 
         // splitter1
         // 
         this.splitter1.Location = new System.Drawing.Point(240, 25);
         this.splitter1.Name = "splitter1";
         this.splitter1.Size = new System.Drawing.Size(3, 120);
         this.splitter1.TabIndex = 11;
         this.splitter1.TabStop = false;
         this.splitter1.Visible = false;
         // 
         // ctlPeopleExplorer1
         // 
         this.ctlPeopleExplorer1.Dock = System.Windows.Forms.DockStyle.Left;
         this.ctlPeopleExplorer1.Location = new System.Drawing.Point(0, 25);
         this.ctlPeopleExplorer1.Name = "ctlPeopleExplorer1";
         this.ctlPeopleExplorer1.Size = new System.Drawing.Size(240, 120);
         this.ctlPeopleExplorer1.TabIndex = 13;
         this.ctlPeopleExplorer1.View = default(WellaRia.PeopleViewEnum);
         // 
         // mnuRecreateFolders
         // 
         this.mnuRecreateFolders.Index = 16;
         this.mnuRecreateFolders.Text = "&Recreate Employee Folders";
         this.mnuRecreateFolders.Click += new System.EventHandler(this.mnuRecreateFolders_Click);
         this.menuItem130.Index = 15;
         this.menuItem130.Text = "-";
         // 
         // frmMain
         // 
         this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
         this.ClientSize = new System.Drawing.Size(976, 145);
         this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.splitter1, this.ctlPeopleExplorer1, this.toolBar1});
         this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
         this.IsMdiContainer = true;
         this.Menu = this.mnuMain;
         this.Name = "frmMain";
         this.Text = "Instant HR";
         this.Closed += new System.EventHandler(this.frmMain_Closed);
         this.ResumeLayout(false);
      }
   }
}
