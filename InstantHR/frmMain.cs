/*
 * Declares the controls and state fields of the InstantHR main window, the partial frmMain whose
 * menu and exit handlers sit in the training-and-exit part. Nothing in this part creates, parents
 * or wires these fields, so each reference stays null until it is assigned, and ForceUpdate starts
 * false. The handlers read a few of these fields directly. The preferences handler copies
 * mnuViewPeopleExplorer.Checked and toolBar1.Visible into the user settings before its dialog
 * opens, and the forced-update handler sets ForceUpdate before calling Close. The using directives
 * inside the namespace let the class name types such as ctlPeopleExplorer and the two menu
 * managers without a namespace prefix.
 */
namespace InstantHR
{
	using System.Data.SqlClient;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Web.Services.Protocols;
	using System.Windows.Forms.VisualStyles;
	using System.Security.Principal;
	using QuaroTo;
	using WelleFen;
	using PrisaTia;
	using ApexOccurrenceCtls;
	using ApexOrgCtls;
	using ApexRecruitmentCtls;
	using PrivaFen;
	using ObveMex;
	using ApexCourseCtls;
	using ApexSecurity;
	using WellaRia;
	using NorneTo;
	using TalriRex;
	using PelreTia;
	using GarriTia;
	using ApexPeopleGridCtls;
	using ApexCustomFieldCtls;
	using ZaldeZo;
	using SelriVel;
	using ZenlaBex;
	using SolnoVio;
	using ApexActivitiesCtls;
	using ApexNoteCtls;
	using ApexHolidayCtls;
	using GalneTec;
	using ObteMex;
	using ApexInjuryCtls;
	using ApexExpenseCtls;
	using ApexProjectCtls;


	/// <summary>
	///Main window for InstantHR
	/// </summary>
	public partial class frmMain : System.Windows.Forms.Form, IRequeryUserField
	{
		/// <summary>
		/// This is the root of the menu tree, and it shows on the form only once it is assigned to
		/// the form's Menu property. The class is partial, so every field here is shared by all
		/// parts of frmMain, and renaming one means renaming its uses in every part.
		/// </summary>
		private System.Windows.Forms.MainMenu mnuMain;
		/// <summary>
		/// Where an item appears depends on the order it is added to its parent, which
		/// MenuItem.Index reports. The order of these declarations and the number in a menuItemN
		/// name have no effect on that.
		/// </summary>
		private System.Windows.Forms.MenuItem menuItem6;
		/// <summary>
		/// A numbered menuItemN field tells nothing by its name. What each one is comes only from
		/// the Text, parent and Click wiring it is given where it is set up, so look there before
		/// you reuse, rename or delete one.
		/// </summary>
		private System.Windows.Forms.MenuItem menuItem14;
		/// <summary>
		/// ToolBarButton has no Click event of its own. The toolbar raises one ButtonClick event
		/// carrying the pressed button, so all the tb buttons below are handled through that single
		/// event.
		/// </summary>
		private System.Windows.Forms.ToolBar toolBar1;
		/// <summary>
		/// Toolbar clicks reach code as one ButtonClick event, so a handler tells this button from
		/// the others by comparing the event's Button with this field. The field must hold the same
		/// object that was added to toolBar1.Buttons, or the comparison never matches.
		/// </summary>
		private System.Windows.Forms.ToolBarButton tbAddEmployee;
		/// <summary>
		/// Setting Visible to false on a toolbar button keeps it in the Buttons collection. Code
		/// that finds buttons by position still counts it, while a comparison against this field
		/// works whether the button is shown or not.
		/// </summary>
		private System.Windows.Forms.ToolBarButton tbOpenTasks;
		/// <summary>
		/// Toolbar buttons choose their picture by ImageIndex into the ToolBar's ImageList. If this
		/// is that list, inserting or removing an image shifts the picture of every button whose
		/// index follows it.
		/// </summary>
		private System.Windows.Forms.ImageList imageList1;
		/// <summary>
		/// A toolbar button and a menu item for the same command are separate objects, each with
		/// its own Enabled and Visible. Turning one off leaves the other usable until it is turned
		/// off as well.
		/// </summary>
		private System.Windows.Forms.ToolBarButton tbFindPerson;
		/// <summary>
		/// If a plain numbered item has a single hyphen as its Text, MainMenu draws it as a
		/// separator line. An unnamed item like this may be there only for layout and not be a
		/// command at all.
		/// </summary>
		private System.Windows.Forms.MenuItem menuItem28;
		private System.Windows.Forms.MenuItem menuItem65;
		private System.Windows.Forms.MenuItem menuItem66;
		private System.Windows.Forms.MenuItem menuItem67;
		private System.Windows.Forms.MenuItem menuItem77;
		private System.Windows.Forms.MenuItem menuItem119;
		private System.Windows.Forms.MenuItem menuItem133;
		/// <summary>
		/// Any clipboard copy done for this button has to run on the UI thread. The Clipboard class
		/// needs a single-threaded apartment and throws ThreadStateException on other threads.
		/// </summary>
		private System.Windows.Forms.ToolBarButton tbCopyHRFolderPath;
		private System.Windows.Forms.MenuItem menuItem160;
		private System.Windows.Forms.MenuItem menuItem161;
		private System.Windows.Forms.MenuItem menuItem162;
		private System.Windows.Forms.MenuItem menuItem163;
		private System.Windows.Forms.MenuItem menuItem164;
		private System.Windows.Forms.MenuItem menuItem210;
		private System.Windows.Forms.MenuItem menuItem218;
		private System.Windows.Forms.MenuItem menuItem222;
		private System.Windows.Forms.MenuItem menuItem209;
		private System.Windows.Forms.MenuItem menuItem226;
		private System.Windows.Forms.MenuItem menuItem227;
		private System.Windows.Forms.MenuItem menuItem177;
		private System.Windows.Forms.MenuItem menuItem228;
		private System.Windows.Forms.MenuItem menuItem230;
		private System.Windows.Forms.MenuItem menuItem288;
		private System.Windows.Forms.MenuItem menuItem289;
		private System.Windows.Forms.MenuItem menuItem295;
		private System.Windows.Forms.MenuItem menuItem299;
		private System.Windows.Forms.MenuItem menuItem302;
		private System.Windows.Forms.MenuItem menuItem307;
		private System.Windows.Forms.MenuItem menuItem313;
		private System.Windows.Forms.MenuItem menuItem314;
		private System.Windows.Forms.MenuItem menuItem356;
		private System.Windows.Forms.MenuItem menuItem134;
		private System.Windows.Forms.MenuItem menuItem147;
		private System.Windows.Forms.MenuItem menuItem148;
		private System.Windows.Forms.MenuItem menuItem151;
		private System.Windows.Forms.MenuItem menuItem152;
		private System.Windows.Forms.MenuItem menuItem153;
		private System.Windows.Forms.MenuItem menuItem154;
		private System.Windows.Forms.MenuItem menuItem175;
		private System.Windows.Forms.MenuItem menuItem185;
		private System.Windows.Forms.MenuItem menuItem192;
		private System.Windows.Forms.MenuItem menuItem194;
		private System.Windows.Forms.MenuItem menuItem217;
		private System.Windows.Forms.MenuItem menuItem240;
		private System.Windows.Forms.MenuItem menuItem241;
		private System.Windows.Forms.MenuItem menuItem78;
		private System.Windows.Forms.MenuItem menuItem79;
		private System.Windows.Forms.MenuItem menuItem166;
		private System.Windows.Forms.MenuItem menuItem167;
		private System.Windows.Forms.MenuItem menuItem24;
		private System.Windows.Forms.MenuItem menuItem50;
		private System.Windows.Forms.MenuItem menuItem51;
		private System.Windows.Forms.MenuItem menuItem52;
		private System.Windows.Forms.MenuItem menuItem49;
		private System.Windows.Forms.MenuItem menuItem140;
		private System.Windows.Forms.MenuItem menuItem252;
		private System.Windows.Forms.MenuItem menuItem253;
		private System.Windows.Forms.MenuItem menuItem259;
		private System.Windows.Forms.ToolBarButton tbMailMerge;
		private System.Windows.Forms.ToolBarButton tbEnterTardiness;
		private System.Windows.Forms.ToolBarButton tbOpenHRFolder;
		private System.Windows.Forms.MenuItem menuItem265;
		private System.Windows.Forms.MenuItem menuItem276;
		private System.Windows.Forms.MenuItem menuItem278;
		private System.Windows.Forms.MenuItem menuItem284;
		private System.Windows.Forms.MenuItem menuItem285;
		private System.Windows.Forms.MenuItem menuItem291;
		private System.Windows.Forms.MenuItem menuItem293;
		private System.Windows.Forms.MenuItem menuItem324;
		private System.Windows.Forms.MenuItem menuItem327;
		private System.Windows.Forms.MenuItem menuItem189;
		private System.Windows.Forms.MenuItem menuItem199;
		private System.Windows.Forms.MenuItem menuItem329;
		private System.Windows.Forms.MenuItem menuItem330;
		private System.Windows.Forms.MenuItem menuItem332;
		private System.Windows.Forms.MenuItem menuItem333;
		private System.Windows.Forms.MenuItem menuItem334;
		private System.Windows.Forms.MenuItem menuItem170;
		private System.Windows.Forms.MenuItem menuItem282;
		private System.Windows.Forms.MenuItem menuItem283;
		private System.Windows.Forms.MenuItem menuItem171;
		private System.Windows.Forms.MenuItem menuItem343;
		private System.Windows.Forms.MenuItem menuItem346;
		private System.Windows.Forms.MenuItem menuItem342;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;


		private System.Windows.Forms.MenuItem mnuEmployeesAdd;
		private System.Windows.Forms.MenuItem mnuRecruitingAddApplicant;
		private System.Windows.Forms.MenuItem menuItem35;
		/// <summary>
		/// A Splitter resizes the control docked on the same edge just before it in the parent's
		/// Controls order. Changing the Dock edge or the add order of the people explorer and this
		/// splitter changes which control the user drags.
		/// </summary>
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.MenuItem mnuRecruitersAdd;
		/// <summary>
		/// Its Checked state stands for whether the people explorer is shown.
		/// mnuCompanyPreferences_Click copies it into UserSettings.ShowPeopleExplorer before
		/// opening preferences, then calls ViewEmployeesExplorer with what the dialog left. A
		/// MenuItem does not flip Checked by itself when clicked, so whatever shows or hides the
		/// explorer has to keep this flag in step, or the preferences dialog starts from a stale
		/// value.
		/// </summary>
		private System.Windows.Forms.MenuItem mnuViewPeopleExplorer;
		/// <summary>
		/// mnuEmployeesFindPerson, mnuRecruitingFindPerson and mnuInjuriesFindPerson are three
		/// separate objects. If one handler is wired to all three, its sender argument is the way
		/// to tell which menu the click came from.
		/// </summary>
		private System.Windows.Forms.MenuItem mnuEmployeesFindPerson;
		private System.Windows.Forms.MenuItem mnuRecruitingFindPerson;
		private System.Windows.Forms.MenuItem menuItem30;
		private System.Windows.Forms.MenuItem mnuInjuriesFindPerson;
		private System.Windows.Forms.MenuItem menuItem47;
		private System.Windows.Forms.MenuItem menuItem84;
		private System.Windows.Forms.MenuItem menuItem85;
		private System.Windows.Forms.MenuItem menuItem31;
		private System.Windows.Forms.MenuItem menuItem125;
		private System.Windows.Forms.MenuItem menuItem127;
		private System.Windows.Forms.MenuItem menuItem43;
		private System.Windows.Forms.MenuItem menuItem57;
		private System.Windows.Forms.MenuItem menuItem58;
		private System.Windows.Forms.MenuItem menuItem82;
		private System.Windows.Forms.MenuItem menuItem131;
		private System.Windows.Forms.MenuItem menuItem157;
		private System.Windows.Forms.MenuItem menuItem159;
		private System.Windows.Forms.MenuItem menuItem169;
		private System.Windows.Forms.MenuItem menuItem97;
		private System.Windows.Forms.MenuItem mnuCompanyChoicesCategories;
		private System.Windows.Forms.MenuItem mnuReportsRecruitmentPositions;
		private System.Windows.Forms.MenuItem mnuCompanyUnions;
		private System.Windows.Forms.MenuItem mnuCompanyTrainings;
		private System.Windows.Forms.MenuItem mnuCompanyCertifications;
		private System.Windows.Forms.MenuItem mnuCompanySkills;
		private System.Windows.Forms.MenuItem mnuEmployeeReviewRatingChoices;
		private System.Windows.Forms.MenuItem mnuEmployeeReviewTypes;
		private System.Windows.Forms.MenuItem mnuCompanyChoices;
		private System.Windows.Forms.MenuItem mnuEmployees;
		private System.Windows.Forms.MenuItem mnuCompanyTests;
		private System.Windows.Forms.MenuItem mnuEmployeeSuccessionStages;
		private System.Windows.Forms.MenuItem mnuRecruitmentPositions;
		private System.Windows.Forms.MenuItem menuItem45;
		private System.Windows.Forms.MenuItem mnuRecruitmentCustomeFields;
		private System.Windows.Forms.MenuItem mnuCompanyDivisions;
		private System.Windows.Forms.MenuItem mnuCompanyI9Statuses;
		private System.Windows.Forms.MenuItem mnuCompanyMaritalStatuses;
		private System.Windows.Forms.MenuItem mnuCompanyRaces;
		private System.Windows.Forms.MenuItem mnuCompanyInjuryTypes;
		private System.Windows.Forms.MenuItem mnuCompanyInjuryResults;
		private System.Windows.Forms.MenuItem mnuCompanyDepartments;
		private System.Windows.Forms.MenuItem mnuCompanyLocations;
		private System.Windows.Forms.MenuItem mnuCompanyShifts;
		private System.Windows.Forms.MenuItem mnuSecurityUsers;
		private System.Windows.Forms.MenuItem mnuLogon;
		private System.Windows.Forms.MenuItem mnuReportsEmployeeProfile;
		private System.Windows.Forms.MenuItem mnuEquipmentList;
		private System.Windows.Forms.MenuItem menuItem68;
		private System.Windows.Forms.MenuItem menuItem80;
		private System.Windows.Forms.MenuItem menuItem83;
		private System.Windows.Forms.MenuItem menuItem88;
		private System.Windows.Forms.MenuItem menuItem96;
		private System.Windows.Forms.MenuItem menuItem106;
		private System.Windows.Forms.MenuItem menuItem111;
		private System.Windows.Forms.MenuItem menuItem137;
		private System.Windows.Forms.MenuItem menuItem138;
		private System.Windows.Forms.MenuItem menuItem165;
		private System.Windows.Forms.MenuItem menuItem188;
		private System.Windows.Forms.MenuItem menuItem206;
		private System.Windows.Forms.MenuItem menuItem221;
		private System.Windows.Forms.MenuItem menuItem245;
		private System.Windows.Forms.MenuItem menuItem247;
		private System.Windows.Forms.MenuItem menuItem250;
		private System.Windows.Forms.MenuItem menuItem262;
		private System.Windows.Forms.MenuItem menuItem263;
		private System.Windows.Forms.MenuItem menuItem103;
		private System.Windows.Forms.MenuItem menuItem204;
		private System.Windows.Forms.MenuItem menuItem207;
		private System.Windows.Forms.MenuItem menuItem187;
		private System.Windows.Forms.MenuItem menuItem225;
		private System.Windows.Forms.MenuItem menuItem233;
		private System.Windows.Forms.MenuItem menuItem264;
		private System.Windows.Forms.MenuItem menuItem266;
		private System.Windows.Forms.MenuItem menuItem168;
		private System.Windows.Forms.MenuItem menuItem182;
		private System.Windows.Forms.MenuItem menuItem197;
		private System.Windows.Forms.MenuItem menuItem244;
		private System.Windows.Forms.MenuItem menuItem271;
		private System.Windows.Forms.MenuItem menuItem280;
		private System.Windows.Forms.MenuItem menuItem310;
		private System.Windows.Forms.MenuItem menuItem316;
		private System.Windows.Forms.MenuItem menuItem118;
		private System.Windows.Forms.MenuItem menuItem268;
		private System.Windows.Forms.MenuItem menuItem270;
		private System.Windows.Forms.MenuItem menuItem272;
		private System.Windows.Forms.MenuItem menuItem274;
		private System.Windows.Forms.MenuItem menuItem294;
		private System.Windows.Forms.MenuItem menuItem352;
		private System.Windows.Forms.MenuItem menuItem361;
		private System.Windows.Forms.MenuItem menuItem191;
		private System.Windows.Forms.MenuItem menuItem234;
		private System.Windows.Forms.MenuItem menuItem292;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItem32;
		private System.Windows.Forms.MenuItem menuItem40;
		private System.Windows.Forms.MenuItem menuItem54;
		private System.Windows.Forms.MenuItem menuItem56;
		private System.Windows.Forms.MenuItem menuItem44;
		private System.Windows.Forms.MenuItem mnuCompanySettings;
		private System.Windows.Forms.MenuItem mnuTimeCardDetail;
		private System.Windows.Forms.MenuItem mnuTimeCardSummary;
		private System.Windows.Forms.MenuItem mnuPayrollTaxes;
		private System.Windows.Forms.MenuItem mnuLeaveSchedulePaid;
		private System.Windows.Forms.MenuItem mnuTardinessRecord;
		private System.Windows.Forms.ToolBarButton tbEnterPaidLeave;
		private System.Windows.Forms.ToolBarButton tbOpenPeopleTable;
		private System.Windows.Forms.ToolBarButton tbEnterTimecards;
		private System.Windows.Forms.MenuItem menuItem55;
		private System.Windows.Forms.MenuItem mnuEmployeeDetailCommunication;
		private System.Windows.Forms.MenuItem mnuEmployeeDetailCompensationHistory;
		private System.Windows.Forms.MenuItem mnuEmployeeDetailImmigration;
		private System.Windows.Forms.MenuItem mnuEmployeeDetailSkills;
		private System.Windows.Forms.MenuItem mnuEmployeeDetailSuccessionPlanning;
		private System.Windows.Forms.MenuItem mnuEmployeeDetailTest;
		private System.Windows.Forms.MenuItem mnuEmployeeDetailTimecardSummary;
		private System.Windows.Forms.MenuItem mnuEmployeeDetailTimecardDetail;
		private System.Windows.Forms.MenuItem mnuEmployeeDetailTraining;
		private System.Windows.Forms.MenuItem mnuEmployeeDetailUnion;
		private System.Windows.Forms.MenuItem mnuLeaveGrid;
		private System.Windows.Forms.MenuItem menuItem34;
		private System.Windows.Forms.ToolBarButton tbOpenLeaveGrid;
		private System.Windows.Forms.MenuItem mnuEquipmentCheckedOut;
		private System.Windows.Forms.MenuItem mnuLeaveCalendar;
		private System.Windows.Forms.MenuItem mnuLeaveAnnualSummaryAbsence;
		private System.Windows.Forms.MenuItem mnuListScheduledLeave;
		private System.Windows.Forms.ToolBarButton tbExplorer;
		/// <summary>
		/// The toolbar state that the preferences handler saves comes from toolBar1.Visible, not
		/// from this item's Checked. If this item also shows that state, the two have to be updated
		/// together.
		/// </summary>
		private System.Windows.Forms.MenuItem mnuQuickToolbar;
		private System.Windows.Forms.MenuItem mnuMostAbsent;
		private System.Windows.Forms.MenuItem mnuListTasks;
		private System.Windows.Forms.MenuItem mnuTasksReport;
		private System.Windows.Forms.MenuItem menuItem11;
		private System.Windows.Forms.MenuItem menuItem22;
		private System.Windows.Forms.MenuItem mnuLeaveSummaryEmployee;
		private System.Windows.Forms.MenuItem mnuOpenFolder;
		private System.Windows.Forms.MenuItem mnuCopyFolderToClipboard;
		private System.Windows.Forms.MenuItem mnu1EmployeeBenefit;
		private System.Windows.Forms.MenuItem mnuCompensationHistoryEmployee;
		private System.Windows.Forms.MenuItem mnuSuccessionSummary;
		private System.Windows.Forms.MenuItem mnuTurnoverSummary;
		private System.Windows.Forms.MenuItem mnuMailMerge;
		private System.Windows.Forms.MenuItem mnuListCertifiedEmployees;
		private System.Windows.Forms.MenuItem mnuListEmployeesExpiredCertification;
		private System.Windows.Forms.MenuItem mnuCertificationsHeldByEachEmployee;
		private System.Windows.Forms.MenuItem mnuSuccessionItemization;
		private System.Windows.Forms.MenuItem mnuAttendanceHistory;
		private System.Windows.Forms.MenuItem mnuImmigration;
		/// <summary>
		/// A MenuItem has a single Parent menu, so a command shown under two menus needs two
		/// MenuItem objects. Each one needs its own Click wiring and its own Enabled and Visible
		/// settings.
		/// </summary>
		private System.Windows.Forms.MenuItem mnuHolidays2;
		private System.Windows.Forms.MenuItem mnuOpenHRFolder2;
		private System.Windows.Forms.MenuItem mnuCopyFolder2;
		private System.Windows.Forms.MenuItem mnuExport;
		private System.Windows.Forms.MenuItem mnuExportSep;
		private System.Windows.Forms.MenuItem mnuExportAdd;
		private System.Windows.Forms.MenuItem mnuHolidays3;
		private System.Windows.Forms.MenuItem mnuManyTimecards;
		private System.Windows.Forms.MenuItem mnuBenefitsList;
		private System.Windows.Forms.MenuItem mnuBenefitsAddStandard;
		private System.Windows.Forms.MenuItem mnuBenefitsAddTDRP;
		private System.Windows.Forms.MenuItem mnuPayrollWizard;
		private System.Windows.Forms.MenuItem mnuEmployeeDetail;
		private System.Windows.Forms.MenuItem mnuBenefitsGrid;
		private System.Windows.Forms.MenuItem menuItem37;
		private System.Windows.Forms.ToolBarButton tbBenefits;
		private System.Windows.Forms.MenuItem mnuTasksAdd;
		private System.Windows.Forms.MenuItem mnuImport;
		private System.Windows.Forms.MenuItem mnuTimecardsFind;
		private System.Windows.Forms.MenuItem mnuBenefitsFind;
		private System.Windows.Forms.MenuItem mnuBenefitsCOBRA;
		private System.Windows.Forms.MenuItem mnuChecklistExit;
		private System.Windows.Forms.MenuItem menuItem27;
		/// <summary>
		/// If this item shows an on or off state through Checked, its handler has to set Checked
		/// itself, because clicking a MenuItem leaves that property unchanged.
		/// </summary>
		private System.Windows.Forms.MenuItem mnuRemindersEnable;
		private System.Windows.Forms.MenuItem mnuTaskReport2;
		private System.Windows.Forms.MenuItem mnuTimecardDetailReport2;
		private System.Windows.Forms.MenuItem mnuTimecardSummaryReport2;
		private System.Windows.Forms.MenuItem menuItem33;
		private System.Windows.Forms.MenuItem menuItem38;
		private System.Windows.Forms.MenuItem menuItem46;
		private System.Windows.Forms.MenuItem menuItem48;
		private System.Windows.Forms.MenuItem menuItem53;
		private System.Windows.Forms.MenuItem menuItem59;
		private System.Windows.Forms.MenuItem menuItem60;
		private System.Windows.Forms.MenuItem menuItem61;
		private System.Windows.Forms.MenuItem menuItem62;
		private System.Windows.Forms.MenuItem menuItem63;
		private System.Windows.Forms.MenuItem menuItem69;
		private System.Windows.Forms.MenuItem menuItem70;
		private System.Windows.Forms.MenuItem mnuCompanySetup;
		private System.Windows.Forms.MenuItem mnuHolidaysReports;
		private System.Windows.Forms.MenuItem mnuLeaveReports;
		private System.Windows.Forms.MenuItem mnuLeave;
		private System.Windows.Forms.MenuItem mnuBenefits;
		private System.Windows.Forms.MenuItem mnuBenefitReports;
		private System.Windows.Forms.MenuItem mnuReports;
		private System.Windows.Forms.MenuItem mnuReportsReviewCalendar;
		private System.Windows.Forms.MenuItem mnuReportsSeniorityAnniversary;
		private System.Windows.Forms.MenuItem mnuReportsBirthdayCalendar;
		private System.Windows.Forms.MenuItem menuItem10;
		private System.Windows.Forms.MenuItem menuItem29;
		/// <summary>
		/// This field is not the same as mnuReportsBenefitsEnrollment, whose name differs by one
		/// letter. The handler mnuReportsBenefitsEnrollment_Click, which loads
		/// BenefitReportSettings, is named for the other field, so check which one a change is
		/// meant for.
		/// </summary>
		private System.Windows.Forms.MenuItem mnuReportsBenefitEnrollment;
		private System.Windows.Forms.MenuItem menuItem41;
		private System.Windows.Forms.MenuItem menuItem39;
		private System.Windows.Forms.MenuItem menuItem71;
		private System.Windows.Forms.MenuItem mnuReportCountByManager;
		private System.Windows.Forms.MenuItem mnuReportCountByDepartment;
		private System.Windows.Forms.MenuItem mnuReportCountByDivision;
		private System.Windows.Forms.MenuItem mnuReportCountByLocation;
		private System.Windows.Forms.MenuItem menuItem23;
		private System.Windows.Forms.MenuItem menuItem26;
		private System.Windows.Forms.MenuItem menuItem36;
		private System.Windows.Forms.MenuItem menuItem72;
		private System.Windows.Forms.MenuItem menuItem74;
		private System.Windows.Forms.MenuItem menuItem76;
		private System.Windows.Forms.MenuItem menuItem86;
		private System.Windows.Forms.MenuItem menuItem87;
		private System.Windows.Forms.MenuItem menuItem89;
		private System.Windows.Forms.MenuItem menuItem91;
		private System.Windows.Forms.MenuItem mnuReportCurrentCompensation;
		private System.Windows.Forms.MenuItem mnuReportCOBRAEnrollment;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItem81;
		private System.Windows.Forms.MenuItem mnuReportListAnniversaries;
		private System.Windows.Forms.MenuItem mnuReportBirthdaysList;
		private System.Windows.Forms.MenuItem mnuReportListReviews;
		private System.Windows.Forms.MenuItem mnuBackup;
		private System.Windows.Forms.MenuItem mnuPurchase;
		private System.Windows.Forms.MenuItem mnuAbout;
		private System.Windows.Forms.MenuItem mnuEmailSupport;
		private System.Windows.Forms.MenuItem mnuHelpManual;
		private System.Windows.Forms.MenuItem mnuLeaveAdjust;
		private System.Windows.Forms.MenuItem mnuLeaveSetupWizard;
		private System.Windows.Forms.MenuItem mnuPreExportSeparator;
		private System.Windows.Forms.MenuItem mnuExport3;
		private System.Windows.Forms.MenuItem mnuExport2;
		private System.Windows.Forms.MenuItem menuItem13;
		private System.Windows.Forms.MenuItem mnuTimecardPayroll;
		private System.Windows.Forms.MenuItem menuItem25;
		private System.Windows.Forms.MenuItem mnuMailMergeRoster;
		private System.Windows.Forms.MenuItem mnuMailMergeFMLA;
		private System.Windows.Forms.MenuItem mnuMailMergeNew;
		private System.Windows.Forms.MenuItem mnuBenefitsSeparator;
		private System.Windows.Forms.MenuItem mnuFileSeparator;
		private System.Windows.Forms.MenuItem mnuFMLADenialReasons;
		private System.Windows.Forms.MenuItem mnuTodo;
		private System.Windows.Forms.MenuItem mnuCompany;
		private System.Windows.Forms.MenuItem mnuView;
		private System.Windows.Forms.MenuItem mnuTasks;
		private System.Windows.Forms.MenuItem mnuTimecards;
		/// <summary>
		/// Form.Close sends WM_CLOSE. If this item closes the form, that close passes through the
		/// overridden WndProc like any other: open children are asked to close first, and if one
		/// refuses, the main window stays up.
		/// </summary>
		private System.Windows.Forms.MenuItem mnuExit;
		private System.Windows.Forms.MenuItem mnuReportLeavePayroll;
		private System.Windows.Forms.MenuItem mnuTasksListStandard;
		private System.Windows.Forms.MenuItem mnuLeaveEligibilities;
		private System.Windows.Forms.MenuItem mnuCompanyLicenseChoices;
		private System.Windows.Forms.MenuItem mnuLicensesHeld;
		private System.Windows.Forms.MenuItem mnuLicenseListEmployees;
		private System.Windows.Forms.MenuItem mnuLicenseExpired;
		private System.Windows.Forms.MenuItem menuItem90;
		private System.Windows.Forms.MenuItem mnuTerminatedEmployees;
		private System.Windows.Forms.MenuItem mnuReportSalaryTable;
		private System.Windows.Forms.MenuItem mnuReportFTEbyDepartment;
		private System.Windows.Forms.MenuItem mnuReportListOfPositions;
		private System.Windows.Forms.MenuItem mnuReportEmployeesFillingEachPosition;
		private System.Windows.Forms.MenuItem mnuReportActualPayRanges;
		private System.Windows.Forms.MenuItem mnuReportsTardinessDetail;
		private System.Windows.Forms.MenuItem mnuReportsBenefitsPremiumsPerEmployee;
		private System.Windows.Forms.MenuItem mnuReportsBenefitsPremiumsPerProvider;
		private System.Windows.Forms.MenuItem menuItem8;
		private System.Windows.Forms.MenuItem menuItem110;
		private System.Windows.Forms.MenuItem mnuReportsLeaveAvailable;
		private System.Windows.Forms.MenuItem mnuReportsLeaveAccrual;
		private System.Windows.Forms.MenuItem menuItem155;
		private System.Windows.Forms.MenuItem menuItem176;
		private System.Windows.Forms.MenuItem mnuReportsLicensingHistory;
		private System.Windows.Forms.MenuItem mnuReportsCertificationsHistory;
		private System.Windows.Forms.MenuItem mnuReportReviewsHistory;
		private System.Windows.Forms.MenuItem mnuReportsReviewsSummary;
		/// <summary>
		/// The handler named for this item reads TrainingSummaryReportSettings.SelectDefault on a
		/// connection that is disposed before frmFilter_CRAE_TrainingSummary opens, and passes
		/// those settings to the dialog.
		/// </summary>
		private System.Windows.Forms.MenuItem mnuReportsTrainingSummary;
		private System.Windows.Forms.MenuItem mnuReportsTrainingSelected;
		private System.Windows.Forms.MenuItem mnuReportsCertifications;
		private System.Windows.Forms.MenuItem mnuReportsTraining;
		private System.Windows.Forms.MenuItem mnuReportsLicensing;
		private System.Windows.Forms.MenuItem mnuReportsDetailLicensing;
		private System.Windows.Forms.MenuItem mnuReportsDetailCertifications;
		private System.Windows.Forms.MenuItem mnuEmployeeDetailEducation;
		private System.Windows.Forms.MenuItem mnuReportsDetailContinuingEd;
		private System.Windows.Forms.MenuItem mnuReportsBirthdays;
		private System.Windows.Forms.MenuItem mnuReportsPositions;
		private System.Windows.Forms.MenuItem mnuReportsDetailReviews;
		private System.Windows.Forms.MenuItem mnuReportsReviews;
		private System.Windows.Forms.MenuItem mnuReportsTimecards;
		private System.Windows.Forms.MenuItem menuItem9;
		private System.Windows.Forms.MenuItem mnuReportsEmployementEEO;
		private System.Windows.Forms.MenuItem mnuChecklistNewHire;
		private System.Windows.Forms.MenuItem menuItem12;
		private System.Windows.Forms.MenuItem mnuPositionStatusChoices;
		private System.Windows.Forms.MenuItem mnuPositionsList;
		private System.Windows.Forms.MenuItem mnuPositions;
		private System.Windows.Forms.MenuItem mnuPositionsAdd;
		private System.Windows.Forms.MenuItem mnuCompanyEmploymentStatusChoices;
		private System.Windows.Forms.MenuItem mnuLeaveApprovalTypes;
		private System.Windows.Forms.MenuItem mnuLeaveReports2;
		private System.Windows.Forms.MenuItem mnuReportsLeavePending;
		private System.Windows.Forms.MenuItem mnuReportsLeaveAnalysisEmployees;
		private System.Windows.Forms.MenuItem mnuReportsLeaveAnalysisDepartment;
		private System.Windows.Forms.MenuItem mnuReportsLeaveAnalysisDepartments;
		private System.Windows.Forms.MenuItem mnuReportsLeaveAnalysisManager1;
		private System.Windows.Forms.MenuItem mnuReportsLeaveAnalysisManagers;
		private System.Windows.Forms.MenuItem mnuBenefitsTDRPMatrix;
		private System.Windows.Forms.MenuItem mnuReportsBenefitsTDRPMatrix;
		private System.Windows.Forms.MenuItem mnuLeaveSep2;
		private System.Windows.Forms.MenuItem mnuLeaveReporting;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem mnuReportsLeaveOngoingCalendar;
		private System.Windows.Forms.MenuItem mnuReportsLeaveOngoingList;
		private System.Windows.Forms.MenuItem mnuStandardTasks;
		private System.Windows.Forms.MenuItem menuItem16;
		private System.Windows.Forms.MenuItem mnuExecuteSQL;
		private System.Windows.Forms.MenuItem mnuLeaveBatch;
		private System.Windows.Forms.MenuItem mnuLeaveReasons;
		private System.Windows.Forms.MenuItem mnuReportAccumulatedLeave;
		private System.Windows.Forms.MenuItem mnuReportLOA;
		private System.Windows.Forms.MenuItem mnuReportsTrainingNot;
		private System.Windows.Forms.MenuItem mnuReportsLeaveForfeited;
		private System.Windows.Forms.MenuItem mnuReportsLanguages;
		private System.Windows.Forms.MenuItem mnuReportsLanguagesBilingual;
		private System.Windows.Forms.MenuItem mnuReportsLanguagesSpoken;
		private System.Windows.Forms.MenuItem mnuReportsLeaveApproved;
		private System.Windows.Forms.MenuItem mnuPositionsPayTables;
		private System.Windows.Forms.MenuItem mnuReportsBenefitsSchedule;
		/// <summary>
		/// Its handler reads CLeaveReportSettings defaults and opens
		/// frmFilter_CRA_ConsolidatedLeave with them. If SelectDefault throws, the exception leaves
		/// the handler before the dialog is created, because nothing in the handler catches it. The
		/// other settings-based reports behave the same way.
		/// </summary>
		private System.Windows.Forms.MenuItem mnuReportsLeaveConsolidated;
		private System.Windows.Forms.MenuItem mnuReportFilters;
		private System.Windows.Forms.MenuItem mnuCompanyFilters;
		private System.Windows.Forms.MenuItem mnuEmployeesRecordGroupTraining;
		private System.Windows.Forms.MenuItem mnuReportsLeaveIncidentsPerMonth;
		private System.Windows.Forms.MenuItem mnuTimecardSchemas;
		private System.Windows.Forms.MenuItem mnuProjects;
		private System.Windows.Forms.MenuItem mnuProjectsList;
		private System.Windows.Forms.MenuItem mnuProjectsAdd;
		private System.Windows.Forms.MenuItem mnuProjectsClasses;
		private System.Windows.Forms.MenuItem mnuBenefitsImport;
		private System.Windows.Forms.MenuItem mnuReportTimeAuthorization;
		private System.Windows.Forms.MenuItem mnuTimarcsTimeAuthorizationReport;
		private System.Windows.Forms.MenuItem mnuCOBRAQEs;
		private System.Windows.Forms.MenuItem mnuInOutStatuses;
		private System.Windows.Forms.MenuItem mnuLeaveImport;
		private System.Windows.Forms.MenuItem mnuTimeImport;
		/// <summary>
		/// The single-parent rule above applies here too. If this item repeats a command from
		/// another menu, changes to one copy's handler or state do not reach the other.
		/// </summary>
		private System.Windows.Forms.MenuItem mnuEmployeesImport2;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem mnuLeaveImport2;
		private System.Windows.Forms.MenuItem mnuTimeImport2;
		private System.Windows.Forms.MenuItem mnuBenefitsImport2;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.MenuItem mnuCompanyChoicesFLSA;
		private System.Windows.Forms.MenuItem menuItem17;
		private System.Windows.Forms.MenuItem mnuLeaveFML;
		private System.Windows.Forms.MenuItem menuItem15;
		private System.Windows.Forms.MenuItem menuItem18;
		private System.Windows.Forms.MenuItem mnuReportsTimePerProject;
		private System.Windows.Forms.MenuItem mnuTimecardsHoursPerProject;
		private System.Windows.Forms.MenuItem mnuReportOccurrencesSummary;
		private System.Windows.Forms.MenuItem mnuReportOccurrencesDetail;
		private System.Windows.Forms.MenuItem mnuOccurrenceSep;
		private System.Windows.Forms.MenuItem mnuLeaveOccurrencesList;
		private System.Windows.Forms.MenuItem mnuReportsLeaveSummaryForOneType;
		private System.Windows.Forms.MenuItem mnuReportsEmploymentEC;
		private System.Windows.Forms.MenuItem mnuReportsExpense;
		private System.Windows.Forms.MenuItem mnuReportsExpenseDetail;
		private System.Windows.Forms.MenuItem mnuReportsExpenseSummary;
		private System.Windows.Forms.MenuItem mnuEmpoyeeCustomFields;
		private System.Windows.Forms.MenuItem mnuReportsCertificationsNo;
		private System.Windows.Forms.MenuItem mnuReportsBenefitsPivot;
		private System.Windows.Forms.MenuItem mnuTasksReminders;
		private System.Windows.Forms.MenuItem mnuTasksLog;
		private System.Windows.Forms.MenuItem mnuReportEquipmentList;
#region ctlPeopleExplorer Members
		/// <summary>
		/// This is the people explorer that sits beside splitter1. Its Dock edge has to match the
		/// splitter's for the splitter to resize it.
		/// </summary>
		private ctlPeopleExplorer ctlPeopleExplorer1;
#endregion
		private System.Windows.Forms.MenuItem menuItem42;
		private System.Windows.Forms.MenuItem mnuTurnoverDetailHires;
		private System.Windows.Forms.MenuItem mnuTurnoverDetailSeparations;
		private System.Windows.Forms.MenuItem mnuBenefitsInvoices;
		private System.Windows.Forms.MenuItem mnuBenefitsPayments;
		private System.Windows.Forms.MenuItem mnuReportCurrentComp2;
		private System.Windows.Forms.MenuItem mnuReportsEmploymentEEODetail;
		private System.Windows.Forms.MenuItem mnuReportsEmployeeNewHire;
		/// <summary>
		/// This item and mnuCompanyForceUpdateC are separate MenuItem objects. The forced-update
		/// handler is named for the C item, and a name alone attaches nothing, so this item does
		/// only what is wired to its own Click event.
		/// </summary>
		private System.Windows.Forms.MenuItem mnuCompanyForceUpdate;
		/// <summary>
		/// Its handler opens frmInvoice through ShowForInsert with GetPersonIDFromForm as the
		/// starting person. Which person that is depends on the form that is active when the item
		/// is clicked.
		/// </summary>
		private System.Windows.Forms.MenuItem mnuBenefitsInvoicesAdd;
		/// <summary>
		/// Its handler opens frmInvoicesBatch modally with the main form as owner. The main window
		/// stays blocked until the batch dialog closes, and the using block then disposes it.
		/// </summary>
		private System.Windows.Forms.MenuItem mnuBenefitsInvoicesBatch;
		private System.Windows.Forms.MenuItem menuItem21;
		private System.Windows.Forms.MenuItem menuItem64;
		private System.Windows.Forms.MenuItem menuItem73;
		private System.Windows.Forms.MenuItem menuItem92;
		private System.Windows.Forms.MenuItem menuItem93;
		private System.Windows.Forms.MenuItem menuItem94;
		private System.Windows.Forms.MenuItem menuItem95;
		private System.Windows.Forms.MenuItem menuItem98;
		private System.Windows.Forms.MenuItem mnuReportsInvoices;
		private System.Windows.Forms.MenuItem menuItem19;
		/// <summary>
		/// This item and the three benefit report items after it each open a different ZenlaBex
		/// filter form modally. Each form gets only the owner and the global object, with no stored
		/// settings and no starting person.
		/// </summary>
		private System.Windows.Forms.MenuItem mnuReportsBenefitsEligibility;
		private System.Windows.Forms.MenuItem mnuReportBenefitsEnrolledCOBRA;
		private System.Windows.Forms.MenuItem mnuReportsBenefitsWaitingList;
		private System.Windows.Forms.MenuItem mnuReportBenefitsDeduction;
		/// <summary>
		/// Its handler calls the static SolnoVio.frmTerminals.ShowDialog, so the main form creates
		/// and disposes no instance itself and leaves the terminals window's lifetime to that
		/// class.
		/// </summary>
		private System.Windows.Forms.MenuItem mnuTimecardTerminals;
		/// <summary>
		/// Its handler hands GetPersonIDFromForm to the audit log filter, so the report's starting
		/// person follows whichever form is active.
		/// </summary>
		private System.Windows.Forms.MenuItem mnuReportsAudit;
		/// <summary>
		/// Opens GarriTia.frmGroupRaise modally with only the owner and the global object. No
		/// person or selection from the main window reaches it.
		/// </summary>
		private System.Windows.Forms.MenuItem mnuEmployeesRecordGroupPayChange;
		private System.Windows.Forms.MenuItem mnuEmployeesSep5;
		/// <summary>
		/// Opens GarriTia.frmGroupManager the same way as the pay change item: modal, owned by the
		/// main form, and disposed by its using block once it returns.
		/// </summary>
		private System.Windows.Forms.MenuItem mnuEmployeesRecordGroupField;
		private System.Windows.Forms.MenuItem mnuBenefitsInvoicesOpenNumber;
		/// <summary>
		/// The payment form's starting person comes from GetPersonIDFromForm, the same source the
		/// invoice and audit items use, so all three follow the active window.
		/// </summary>
		private System.Windows.Forms.MenuItem mnuPaymentsAdd;
		private System.Windows.Forms.MenuItem mnuOpenStatements;
		private System.Windows.Forms.MenuItem mnuReceivables;
		private System.Windows.Forms.MenuItem menuItem99;
		/// <summary>
		/// Opens ApexActivitiesCtls.frmTaskReassign modally. The main window stays blocked until
		/// reassigning is done and the form is disposed.
		/// </summary>
		private System.Windows.Forms.MenuItem mnuTasksReassign;
		private System.Windows.Forms.MenuItem mnuBenefitsDeductions;
		/// <summary>
		/// The trailing true that its handler passes picks a four-argument ShowDialog overload of
		/// frmFilter_CRAE_EmployeeCompensation. Removing it calls a different overload if one
		/// exists, and otherwise the code does not compile.
		/// </summary>
		private System.Windows.Forms.MenuItem mnuReportsCompensationEmploymentHistory;
		private System.Windows.Forms.MenuItem mnuTimecardsTypes;
		private System.Windows.Forms.MenuItem mnuCustomReports;
		/// <summary>
		/// Its handler reads TabularReportSettings.SelectDefault on a short-lived connection, then
		/// opens frmFilter_CRA_Tabular with those settings after the connection is already
		/// disposed.
		/// </summary>
		private System.Windows.Forms.MenuItem mnuTabularReport;
		private System.Windows.Forms.MenuItem menuItem100;
		private System.Windows.Forms.MenuItem mnuCustomReportsAdd;
		private System.Windows.Forms.MenuItem mnuCustomReportsDelete;
		private System.Windows.Forms.MenuItem menuItem101;
		private System.Windows.Forms.MenuItem menuItem102;
		private System.Windows.Forms.MenuItem mnuReportReceivables;
		private System.Windows.Forms.MenuItem menuItem104;
		private System.Windows.Forms.MenuItem menuItem105;
		private System.Windows.Forms.MenuItem mnuReportsBenefitsEnrollment;
		/// <summary>
		/// The payments, invoices, NSF and advance pay reports follow one shape: defaults of their
		/// own settings type from SelectDefault, a disposed connection, then a modal filter given
		/// those settings. A new receivables report can copy any of these four handlers and change
		/// the two type names.
		/// </summary>
		private System.Windows.Forms.MenuItem mnuReportsReceivablesPayments;
		private System.Windows.Forms.MenuItem menuItem107;
		private System.Windows.Forms.MenuItem mnuReportsReceivablesInvoices;
		private System.Windows.Forms.MenuItem menuItem108;
		private System.Windows.Forms.MenuItem menuItem109;
		private System.Windows.Forms.MenuItem mnuReportsReceivablesNSF;
		private System.Windows.Forms.MenuItem mnuReportsReceivablesAdvancePay;
		private System.Windows.Forms.MenuItem mnuReportsCustomReportsAddAP;
		private System.Windows.Forms.MenuItem menuItem112;
		private System.Windows.Forms.MenuItem menuItem113;
		private System.Windows.Forms.MenuItem menuItem20;
		/// <summary>
		/// The start and stop event items open two different ObveMex forms,
		/// frmEmployeeCompensationEventStarts and frmEmployeeCompensationEventStops. Each one is
		/// modal and gets only the global object.
		/// </summary>
		private System.Windows.Forms.MenuItem mnuPositionsStartEvents;
		private System.Windows.Forms.MenuItem menuItem115;
		private System.Windows.Forms.MenuItem mnuPositionsStopEvents;
		private System.Windows.Forms.MenuItem mnuCustomReportsReset;
		private System.Windows.Forms.MenuItem mnuReportsEmployment;
		private System.Windows.Forms.MenuItem mnuReportLostTimeAnalysis;
		private System.Windows.Forms.MenuItem mnuOccurrences;
		private System.Windows.Forms.MenuItem mnuSeniorityAnniversaries;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem mnuInvoiceTemplates;
		/// <summary>
		/// Its handler writes the explorer and toolbar state into UserSettings before showing
		/// frmPreferences and applies both settings again afterwards. If the dialog leaves those
		/// two settings untouched, applying them again leaves the window as it was.
		/// </summary>
		private System.Windows.Forms.MenuItem mnuCompanyPreferences;
		private System.Windows.Forms.MenuItem mnuReportContinuingEd;
		/// <summary>
		/// Among the training reports, its handler gives its filter the person from
		/// GetPersonIDFromForm. The two summary reports open with settings alone.
		/// </summary>
		private System.Windows.Forms.MenuItem mnuReportContinuingEdHistory;
		/// <summary>
		/// mnuTimecardsCreditHoliday_Click passes LeaveBatchFormInitEnum.Holiday to AddTimecards.
		/// The edit-today, edit-yesterday and credit-earned items pass Current, ModifiedTime and
		/// Earned to the same method, so a further batch mode needs a new enum value and a new
		/// item, not a new form.
		/// </summary>
		private System.Windows.Forms.MenuItem mnuTimecardsCreditHoliday;
		private System.Windows.Forms.MenuItem menuItem114;
		private System.Windows.Forms.MenuItem mnuTimecardsEditTodaysTime;
		/// <summary>
		/// Its handler passes ModifiedTime, not a mode named after a day. Which day this item edits
		/// therefore depends on how AddTimecards and the batch form handle ModifiedTime.
		/// </summary>
		private System.Windows.Forms.MenuItem mnuTimecardsEditYesterdaysTime;
		/// <summary>
		/// Its handler pairs TExceptionsReportSettings with frmFilter_CRAE_TExceptions. Each report
		/// handler keeps its own settings type and filter form matched in the same way.
		/// </summary>
		private System.Windows.Forms.MenuItem mnuTimeCardExceptions;
		private System.Windows.Forms.MenuItem menuItem75;
		private System.Windows.Forms.MenuItem menuItem116;
		private System.Windows.Forms.MenuItem menuItem117;
		private System.Windows.Forms.MenuItem mnuPunchAnalysisReport;
		/// <summary>
		/// mnuPunchAnalysis2 is a second MenuItem beside mnuPunchAnalysisReport. The handler
		/// mnuPunchAnalysisReport_Click is named for the first, so the second acts only through
		/// what is wired to its own Click.
		/// </summary>
		private System.Windows.Forms.MenuItem mnuPunchAnalysis2;
		/// <summary>
		/// Its handler uses LeavesOfAbsenceReportSettings with frmFilter_CRA_LeavesOfAbsence, so
		/// the leave requests item opens the leaves of absence filter.
		/// </summary>
		private System.Windows.Forms.MenuItem mnuReportsLeaveRequests;
		private System.Windows.Forms.MenuItem menuItem120;
		private System.Windows.Forms.MenuItem mnuSpreadsheets;
		private System.Windows.Forms.MenuItem mnuSpreadsheetsSeperator;
		private System.Windows.Forms.MenuItem mnuSpreadsheetsAdd;
		private System.Windows.Forms.MenuItem mnuSpreadsheetsList;
#region SpreadsheetsMenuManager Members
		/// <summary>
		/// The region groups this manager with the four Reports spreadsheet items declared after
		/// it. Regions have no effect on compilation, so moving a field in or out of one changes
		/// nothing at run time.
		/// </summary>
		private SpreadsheetsMenuManager m_oSpreadsheetsMenuManager;
		private System.Windows.Forms.MenuItem mnuReportsSpreadsheetsSeperator;
		private System.Windows.Forms.MenuItem mnuReportsSpreadsheets;
		private System.Windows.Forms.MenuItem mnuReportsSpreadsheetsAdd;
		private System.Windows.Forms.MenuItem mnuReportsSpreadsheetsList;
#endregion
		/// <summary>
		/// Its handler calls frmLeaveBatch.ShowInOut directly. Whatever AddTimecards does before
		/// opening the batch form is not done for in/out entry.
		/// </summary>
		private System.Windows.Forms.MenuItem mnuTimecardsInOut;
		private System.Windows.Forms.MenuItem menuItem121;
		/// <summary>
		/// Its handler first calls Company.InsureServerVersionThrowError on the open connection. If
		/// that throws, the exception leaves the handler with the connection disposed and before
		/// the summary filter is created.
		/// </summary>
		private System.Windows.Forms.MenuItem mnuReportContinuingEdSummary;
		private System.Windows.Forms.MenuItem mnuTraining;
		/// <summary>
		/// Its handler calls the static frmCourseMatrix.Show, not ShowDialog. The handler returns
		/// at once, and the matrix window runs beside the main form with no using block to dispose
		/// it.
		/// </summary>
		private System.Windows.Forms.MenuItem mnuTrainingMatrix;
		/// <summary>
		/// Courses open in the same non-modal way through frmCourses.Show. mnuTrainingCourseTypes,
		/// by contrast, uses ShowDialog inside a using block and blocks the main window until it
		/// closes.
		/// </summary>
		private System.Windows.Forms.MenuItem mnuTrainingCourses;
		private System.Windows.Forms.MenuItem mnuTrainingCourseTypes;
		/// <summary>
		/// The matrix, unmet and specified course reports all open preset to
		/// FilterCriteriaEmployees.Active2, a SelectedPeriodStandard for ThisPayPeriod and
		/// NullableInt.Null. Each handler builds its own SelectedPeriodStandard, so changing one
		/// preset leaves the other two as they were.
		/// </summary>
		private System.Windows.Forms.MenuItem mnuTrainingReportsMatrix;
		private System.Windows.Forms.MenuItem mnuTrainingReportsUnmet;
		/// <summary>
		/// Its handler fetches EmployeeCourseReportSettings defaults and then opens
		/// frmFilter_CRAE_ECourses. The other course reports take fixed presets instead of stored
		/// settings.
		/// </summary>
		private System.Windows.Forms.MenuItem mnuTrainingReportsDetail;
		private System.Windows.Forms.MenuItem mnuTrainingSep;
		private System.Windows.Forms.MenuItem mnuTrainingReportsSpecified;
		/// <summary>
		/// The handler mnuCompanyForceUpdateC_Click refuses while IsChildOpen reports a child, and
		/// otherwise sets ForceUpdate and calls Close. Because Form.Close sends WM_CLOSE, the
		/// overridden WndProc still runs TryClosingChildren and then AfterClose, which ends with
		/// Application.Exit.
		/// </summary>
		private System.Windows.Forms.MenuItem mnuCompanyForceUpdateC;
		private System.Windows.Forms.MenuItem menuItem122;
		/// <summary>
		/// Its handler opens frmFilterAdvancedTCSummary3 modally. mnuTimecardHoursPerDay2 is
		/// another object, and it reaches that form only if its own Click is wired to a handler
		/// that opens it.
		/// </summary>
		private System.Windows.Forms.MenuItem mnuTimecardHoursPerDay;
		private System.Windows.Forms.MenuItem mnuTimecardHoursPerDay2;
		private System.Windows.Forms.MenuItem mnuTrainingGroup;
		private System.Windows.Forms.MenuItem menuItem123;
		private System.Windows.Forms.MenuItem menuItem126;
		private System.Windows.Forms.MenuItem menuItem128;
		private System.Windows.Forms.MenuItem menuItem129;
		private System.Windows.Forms.MenuItem menuItem135;
		private System.Windows.Forms.MenuItem menuItem136;
		/// <summary>
		/// Its handler opens frmInjury through ShowDialogForInsert inside a using block. The injury
		/// form is modal, starts a new record, is passed no person and is disposed once it closes.
		/// </summary>
		private System.Windows.Forms.MenuItem mnuInjuriesAdd;
		/// <summary>
		/// Its handler calls Reports.RunOSHA300Report with the global object first and the main
		/// form second, the reverse of the owner-first order the dialogs here use.
		/// </summary>
		private System.Windows.Forms.MenuItem mnuInjuriesOSHA300;
		/// <summary>
		/// Its handler calls the static frmInjuries.Show, so the list is not modal and the handler
		/// returns as soon as the list is shown.
		/// </summary>
		private System.Windows.Forms.MenuItem mnuInjuriesList;
		/// <summary>
		/// Its handler presets frmFilterAdvancedOccurrences2 to FilterCriteriaEmployees.Active2 and
		/// passes no period and no person, unlike the course reports, which also preset
		/// ThisPayPeriod.
		/// </summary>
		private System.Windows.Forms.MenuItem mnuOccurrencesLevels;
		/// <summary>
		/// Its handler loads ReviewHistoryReportSettings defaults and passes NullableInt.Null as
		/// the person, so the report opens with no person set even when the active form shows one.
		/// </summary>
		private System.Windows.Forms.MenuItem mnuModifiedReportsAddReview;
		/// <summary>
		/// Opens PrivaFen.frmRTWItems modally and disposes it afterwards. The handler reads nothing
		/// back from it.
		/// </summary>
		private System.Windows.Forms.MenuItem mnuRTWItems;
		/// <summary>
		/// Its handler starts the same AddTimecards batch entry in LeaveBatchFormInitEnum.Earned
		/// mode, one of the four modes used from these menus along with Holiday, Current and
		/// ModifiedTime.
		/// </summary>
		private System.Windows.Forms.MenuItem mnuTimecardsCreditEarned;
		/// <summary>
		/// Its handler starts frmFilterPeriodBenefit from SelectedPeriodStandard.CreateYTD, so the
		/// estimate opens on a year-to-date period, not on the pay period the course reports use.
		/// </summary>
		private System.Windows.Forms.MenuItem mnuReportsBenefitsEstimate;
		/// <summary>
		/// Opens GarriTia.frmVisaStatuses modally. The handler rereads nothing after the form
		/// closes, so open windows keep the values they already loaded.
		/// </summary>
		private System.Windows.Forms.MenuItem mnuVisaStatusChoices;
		/// <summary>
		/// Its handler lists employees with Employees.List(cn, TriState.True), disposes the
		/// connection, then passes the whole array to CompanyFolder.Recreate. An empty list still
		/// reaches Recreate, so how zero persons are handled is up to that method.
		/// </summary>
		private System.Windows.Forms.MenuItem mnuRecreateFolders;
		private System.Windows.Forms.MenuItem menuItem130;
		private System.Windows.Forms.MenuItem mnuMailMergeExisting;
#region CustomReportsMenuManager Members
		/// <summary>
		/// Like every field here it is private, so only the parts of frmMain can reach it. The
		/// region around it is for grouping only.
		/// </summary>
		private CustomReportsMenuManager m_oCustomReportsMenuManager;
#endregion
#region IRequeryUserField Members

		/// <summary>
		/// Implementation of the interface that allows a single Requery to be fired
		/// so that many controls can be used on one form and the refresh decision is made 
		/// in a common area
		/// </summary>
		public bool ForceUpdate;

#endregion

	}
}
