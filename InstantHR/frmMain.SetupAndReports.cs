/*
 * Menu click handlers for the main form's setup and report commands. Most handlers create a filter
 * or management dialog in a using block, show it modally with this form as owner and the shared
 * m_oGlobal object, and dispose it when the dialog closes. Some first read the database server
 * version through Company.GetServerVersion on a short-lived connection and use it to pick between
 * two dialogs. A few open non-modal windows through static Show calls. The force-update handler
 * compares the version list from a web service proxy with the database's version and runs a
 * ServerUpdateInstaller behind a busy dialog.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using System.IO;
using System.Net;
using System.Web.Services.Protocols;
using System.Windows.Forms;
using InstantHR.com.prinozo;
using ApexActivitiesCtls;
using WelleFen;
using PrisaTia;
using WellaRia;
using ApexCustomFieldCtls;
using ZaldeZo;
using ObveMex;
using QuaroTo;
using PrivaFen;
using ApexOccurrenceCtls;
using GarriTia;
using ApexProjectCtls;
using ApexRecruitmentCtls;
using GalneTec;
using ZenlaBex;
using ApexSecurity;
using SelriVel;
using ApexCourseCtls;

namespace InstantHR
{
	public partial class frmMain : System.Windows.Forms.Form, IRequeryUserField
	{
		#region Job Fair Events and Methods

		#endregion

		#region Setup Events and Methods

		private void mnuReportFTEbyDepartment_Click(object sender, System.EventArgs e)
		{
			// Runs the report directly from the shared global object, with no filter dialog before
			// it.
			Reports.RunCompensationByDepartmentReport(this,m_oGlobal);
		}

		private void mnuReportActualPayRanges_Click(object sender, System.EventArgs e)
		{
			// Typical pattern: the dialog lives only inside the using block, so it is disposed as
			// soon as ShowDialog returns, and nothing about it outlives this handler.
			using (frmFilterPositionsPayRanges frmFilter=new frmFilterPositionsPayRanges())
				frmFilter.ShowDialog(this,m_oGlobal);
		}

		private void mnuReportEmployeesFillingEachPosition_Click(object sender, System.EventArgs e)
		{
			using (frmFilterEmployeesFillingPositions frmFilter=new frmFilterEmployeesFillingPositions())
				frmFilter.ShowDialog(this,m_oGlobal);
		}

		private void mnuReportListOfPositions_Click(object sender, System.EventArgs e)
		{
			using (frmFilterPositionsList frmFilter=new frmFilterPositionsList())
				frmFilter.ShowDialog(this,m_oGlobal);
		}

		private void menuItem93_Click(object sender, System.EventArgs e)
		{
			// Opened through a static Show call rather than an instance created here, so this
			// handler has nothing to dispose.
			TalriRex.frmTDRPEnrollment.Show(this,m_oGlobal);
		}

		private void menuItem94_Click(object sender, System.EventArgs e)
		{
			// The static ShowDialog returns either a form or null, and null is the case that leads
			// to offering a new plan. A C# using statement accepts a null resource and skips
			// Dispose, so the null path needs no separate check.
			using (frmFilterTDRPEnrollment frmFilter=frmFilterTDRPEnrollment.ShowDialog(this,m_oGlobal))
			{
				if (frmFilter==null)
				{
					// Ask to add a TDRP plan
					DialogResult result=StandardMsgs.Ask(this,"No tax-deferred retirement plans have been entered. Do you want to add one?","ADD TDRP?");
					// Only a Yes answer opens the plan form in insert mode; any other answer ends
					// the handler without adding anything.
					if (result==DialogResult.Yes)
					{
						// Add a plan
						using (TalriRex.frmTDRP frmAdd=new TalriRex.frmTDRP())
							frmAdd.ShowDialogForInsert(this,m_oGlobal);
					}
				}
			}
		}

		private void mnuReportsBenefitsPremiumsPerEmployee_Click(object sender, System.EventArgs e)
		{
			using (frmFilterAdvancedPremiumsPerEmployee frmFilter=new frmFilterAdvancedPremiumsPerEmployee())
			{
				// A new criteria object is built on every click, so clearing Active here does not
				// carry over any choice from an earlier run of this report.
				FilterCriteriaEmployees criteria=new FilterCriteriaEmployees();
				criteria.Active.SetToNull(); // Give them the choice
				frmFilter.ShowDialog(this,m_oGlobal,criteria);
			}
		}

		private void mnuReportsBenefitsPremiumsPerProvider_Click(object sender, System.EventArgs e)
		{
			using (frmFilterAdvancedPremiumsPerProvider frmFilter=new frmFilterAdvancedPremiumsPerProvider())
			{
				FilterCriteriaEmployees criteria=new FilterCriteriaEmployees();
				criteria.Active.SetToNull(); // Give them the choice
				frmFilter.ShowDialog(this,m_oGlobal,criteria);
			}
		}

		private void mnuReportsLeaveAvailable_Click(object sender, System.EventArgs e)
		{
			using (frmFilterEmployeesAvailableLeaveSummary frmFilter=new frmFilterEmployeesAvailableLeaveSummary())
				frmFilter.ShowDialog(this,m_oGlobal);
		}

		private void mnuReportsLeaveAccrual_Click(object sender, System.EventArgs e)
		{
			using (frmFilterEmployeesLeaveAccrualSummary frmFilter=new frmFilterEmployeesLeaveAccrualSummary())
				frmFilter.ShowDialog(this,m_oGlobal);
		}

		private void mnuReportsLicensingHistory_Click(object sender, System.EventArgs e)
		{
			// AskEmployee is shared by the licensing, certifications, performance review and new
			// hire checklist handlers, which differ only in the report section enum and the
			// caption text.
			AskEmployee(EmployeeProfileReportSectionEnum.Licenses,"Licensing");
		}

		private void mnuReportsCertificationsHistory_Click(object sender, System.EventArgs e)
		{
			AskEmployee(EmployeeProfileReportSectionEnum.Certifications,"Certifications");
		}


		private void mnuReportReviewsHistory_Click(object sender, System.EventArgs e)
		{
			AskEmployee(EmployeeProfileReportSectionEnum.PerformanceReviews,"Performance Reviews");
		}

		private void mnuReportsReviewsSummary_Click(object sender, System.EventArgs e)
		{
			// The null third argument gives the dialog no preset criteria.
			using (frmFilterAdvancedReviewSummary frmFilter=new frmFilterAdvancedReviewSummary())
				frmFilter.ShowDialog(this,m_oGlobal,null);
		}

		private void mnuReportsTrainingSelected_Click(object sender, System.EventArgs e)
		{
			int intVersion;
			// The connection is opened only to read the server version and is closed at the end of
			// the using block, before any dialog appears, so it is not held open while the user
			// works in the filter.
			using (SqlConnection cnn=m_oGlobal.OpenConnection())
			{
				intVersion=Company.GetServerVersion(cnn);
			}
			// Server versions up to and including 94 get the older filter form; anything higher
			// gets frmFilterAdvancedTrainingV95 with true and NullableInt.Null. For example, 94
			// opens the older form and 95 the newer one.
			if (intVersion<=94)
			{
				using (frmFilterTrainingListEmployees frmFilter=new frmFilterTrainingListEmployees())
					frmFilter.ShowDialog(this,m_oGlobal);
			}
			else
			{
				using (frmFilterAdvancedTrainingV95 frmFilter=new frmFilterAdvancedTrainingV95())
					frmFilter.ShowDialog(this,m_oGlobal,true,NullableInt.Null);
			}
		}

		private void mnuChecklistNewHire_Click(object sender, System.EventArgs e)
		{
			// This form and frmReasons take only the connection string rather than the whole
			// global object.
			using (frmChecklistNewHire frmChecklistNewHire=new frmChecklistNewHire())
				frmChecklistNewHire.ShowDialog(this,m_oGlobal.ConnectionString);
		}

		private void menuItem12_Click(object sender, System.EventArgs e)
		{
			AskEmployee(EmployeeProfileReportSectionEnum.NewHireChecklist,"New Hire Checklist");
		}

		private void mnuPositionStatusChoices_Click(object sender, System.EventArgs e)
		{
			using (frmPositionStatuses frmManage=new frmPositionStatuses())
				frmManage.ShowDialog(this,m_oGlobal);
		}

		private void mnuPositionsAdd_Click(object sender, System.EventArgs e)
		{
			using (frmPosition frmPosition=new frmPosition())
				frmPosition.ShowDialogForInsert(this,m_oGlobal);
		}

		private void mnuCompanyEmploymentStatusChoices_Click(object sender, System.EventArgs e)
		{
			using (frmEmploymentStatuses frmManage=new frmEmploymentStatuses())
				frmManage.ShowDialog(this,m_oGlobal);
		}

		private void mnuLeaveApprovalTypes_Click(object sender, System.EventArgs e)
		{
			using (frmLeaveApprovalTypes frmManage=new frmLeaveApprovalTypes())
				frmManage.ShowDialog(this,m_oGlobal);
		}

		private void mnuReportsLeavePending_Click(object sender, System.EventArgs e)
		{
			// The same form serves the approved leave report; the two handlers differ only in
			// which stored defaults object from UserSettings is passed in.
			using (frmFilterAdvancedPeriodLOAlletra frmFilter=new frmFilterAdvancedPeriodLOAlletra())
				frmFilter.ShowDialog(this,m_oGlobal,m_oGlobal.UserSettings.LeaveReportPendingDefaults);
		}

		private void mnuReportsLeaveAnalysisEmployees_Click(object sender, System.EventArgs e)
		{
			using (frmFilterAdvancedAnalyzeLeaveEmployees frmFilter=new frmFilterAdvancedAnalyzeLeaveEmployees())
				frmFilter.ShowDialog(this,m_oGlobal,null);
		}

		private void mnuReportsLeaveAnalysisDepartment_Click(object sender, System.EventArgs e)
		{
			using (frmFilterLeaveMaskAnalyzeDepartment frmFilter=new frmFilterLeaveMaskAnalyzeDepartment())
				frmFilter.ShowDialog(this,m_oGlobal);
		}

		private void mnuReportsLeaveAnalysisDepartments_Click(object sender, System.EventArgs e)
		{
			using (frmFilterLeaveMaskAnalyzeDepartments frmFilter=new frmFilterLeaveMaskAnalyzeDepartments())
				frmFilter.ShowDialog(this,m_oGlobal);
		}

		private void mnuReportsLeaveAnalysisManager1_Click(object sender, System.EventArgs e)
		{
			using (frmFilterLeaveMaskAnalyzeManager frmFilter=new frmFilterLeaveMaskAnalyzeManager())
				frmFilter.ShowDialog(this,m_oGlobal);
		}

		private void mnuReportsLeaveAnalysisManagers_Click(object sender, System.EventArgs e)
		{
			using (frmFilterLeaveMaskAnalyzeManagers frmFilter=new frmFilterLeaveMaskAnalyzeManagers())
				frmFilter.ShowDialog(this,m_oGlobal);
		}

		private void mnuReportsLeaveOngoingCalendar_Click(object sender, System.EventArgs e)
		{
			using (frmFilterCalendarIYRecert frmFilter=new frmFilterCalendarIYRecert())
				frmFilter.ShowDialog(this,m_oGlobal);
		}

		private void mnuReportsLeaveOngoingList_Click(object sender, System.EventArgs e)
		{
			// The dialog starts with a ThisMonth period already selected.
			using (frmFilterEmployeesPeriodRecert frmFilter=new frmFilterEmployeesPeriodRecert())
				frmFilter.ShowDialog(this,m_oGlobal,new SelectedPeriodStandard(PeriodOptionEnum.ThisMonth));
		}

		private void mnuStandardTasks_Click(object sender, System.EventArgs e)
		{
			using (frmStandardTasks frmMode=new frmStandardTasks())
				frmMode.ShowDialog(this,m_oGlobal);
		}

		private void mnuExecuteSQL_Click(object sender, System.EventArgs e)
		{
			// Non-modal window opened against the connection string, with an empty string as its
			// third argument.
			frmSQL.Show(this,m_oGlobal.ConnectionString,"");
		}

		private void mnuLeaveBatch_Click(object sender, System.EventArgs e)
		{
			// No dialog is created here; AddTimecards handles the work in leave batching mode.
			AddTimecards(LeaveBatchFormInitEnum.LeaveBatchingMode);
		}

		private void mnuLeaveReasons_Click(object sender, System.EventArgs e)
		{
			using (frmReasons frmReasons=new frmReasons())
				frmReasons.ShowDialog(this,m_oGlobal.ConnectionString);
		}

		#endregion

		#region Reports Events and Methods

		private void mnuReportAccumulatedLeave_Click(object sender, System.EventArgs e)
		{
			using (frmFilterEmployeesAccumulatedLeaveSummary frmFilter=new frmFilterEmployeesAccumulatedLeaveSummary())
				frmFilter.ShowDialog(this,m_oGlobal);
		}

		private void mnuReportLOA_Click(object sender, System.EventArgs e)
		{
			// The person ID returned by GetPersonIDFromForm is handed to the filter as its third
			// argument.
			using (frmFilterEmployeeLOA frmFilter=new frmFilterEmployeeLOA())
				frmFilter.ShowDialog(this,m_oGlobal,GetPersonIDFromForm());
		}

		private void mnuReportsTrainingNot_Click(object sender, System.EventArgs e)
		{
			using (frmFilterEmployeesListNoTraining frmFilter=new frmFilterEmployeesListNoTraining())
				frmFilter.ShowDialog(this,m_oGlobal);
		}

		private void mnuReportsLeaveForfeited_Click(object sender, System.EventArgs e)
		{
			// No preset criteria, with LastMonth as the starting period.
			using (frmFilterAdvancedPeriodForfeitedLeave frmFilter=new frmFilterAdvancedPeriodForfeitedLeave())
				frmFilter.ShowDialog(this,m_oGlobal,null,new SelectedPeriodStandard(PeriodOptionEnum.LastMonth));
		}

		private void mnuReportsLanguagesBilingual_Click(object sender, System.EventArgs e)
		{
			using (frmFilterAdvancedBilingual frmFilter=new frmFilterAdvancedBilingual())
				frmFilter.ShowDialog(this,m_oGlobal,null);
		}

		private void mnuReportsLanguagesSpoken_Click(object sender, System.EventArgs e)
		{
			using (frmFilterAdvancedKnownLanguage frmFilter=new frmFilterAdvancedKnownLanguage())
				frmFilter.ShowDialog(this,m_oGlobal,null);
		}

		private void mnuReportsLeaveApproved_Click(object sender, System.EventArgs e)
		{
			using (frmFilterAdvancedPeriodLOAlletra frmFilter=new frmFilterAdvancedPeriodLOAlletra())
				frmFilter.ShowDialog(this,m_oGlobal,m_oGlobal.UserSettings.LeaveReportApprovedDefaults);
		}

		private void mnuPositionsPayTables_Click(object sender, System.EventArgs e)
		{
			// Static Show call, so no instance is created or disposed here.
			ApexRecruitmentCtls.frmPayTables.Show(this,m_oGlobal);
		}

		private void mnuReportsBenefitsSchedule_Click(object sender, System.EventArgs e)
		{
			using (frmFilterBenefitPremiumSchedule frmFilter=new frmFilterBenefitPremiumSchedule())
				frmFilter.ShowDialog(this,m_oGlobal);
		}

		private void mnuReportFilters_Click(object sender, System.EventArgs e)
		{
			using (frmFilters frmDialog=new frmFilters())
				frmDialog.ShowDialog(this,m_oGlobal);
		}

		private void mnuTrainingGroup_Click(object sender, System.EventArgs e)
		{
			using (frmGroupTraining2 frmGroupTraining=new frmGroupTraining2())
				frmGroupTraining.ShowDialog(this,m_oGlobal);
		}

		private void mnuEmployeesRecordGroupTraining_Click(object sender, System.EventArgs e)
		{
			// CompanySettings.ExtendedFeatureNewTraining decides the form: frmGroupTraining2,
			// which mnuTrainingGroup_Click opens unconditionally, or the older frmGroupTraining.
			if (m_oGlobal.CompanySettings.ExtendedFeatureNewTraining)
			{
				// New training engine
				using (frmGroupTraining2 frmGroupTraining=new frmGroupTraining2())
					frmGroupTraining.ShowDialog(this,m_oGlobal);
			}
			else
			{
				using (frmGroupTraining frmGroupTraining=new frmGroupTraining())
					frmGroupTraining.ShowDialog(this,m_oGlobal);
			}
		}

		private void mnuReportsLeaveIncidentsPerMonth_Click(object sender, System.EventArgs e)
		{
			using (frmFilterLeaveIncidentCount frmFilter=new frmFilterLeaveIncidentCount())
				frmFilter.ShowDialog(this,m_oGlobal);
		}

		private void mnuTimecardSchemas_Click(object sender, System.EventArgs e)
		{
			using (frmTimeSchemas frmTimeSchemas=new frmTimeSchemas())
				frmTimeSchemas.ShowDialog(this,m_oGlobal);
		}

		private void mnuProjectsList_Click(object sender, System.EventArgs e)
		{
			using (frmProjects frmManage=new frmProjects())
				frmManage.ShowDialog(this,m_oGlobal);
		}

		private void mnuProjectsAdd_Click(object sender, System.EventArgs e)
		{
			frmProject.ShowDialogForInsert(this,m_oGlobal);
		}

		private void mnuProjectsClasses_Click(object sender, System.EventArgs e)
		{
			using (frmProjectClasses frmManage=new frmProjectClasses())
				frmManage.ShowDialog(this,m_oGlobal);
		}

		private void mnuBenefitsImport_Click(object sender, System.EventArgs e)
		{
			using (TalriRex.frmBenefitImport frmBenefitImport=new TalriRex.frmBenefitImport())
				frmBenefitImport.ShowDialog(this,m_oGlobal);
		}

		private void mnuReportTimeAuthorization_Click(object sender, System.EventArgs e)
		{
			frmFilterTCSummary2 frmFilter=new frmFilterTCSummary2();
			frmFilter.ShowDialog(this,m_oGlobal);
		}

		private void mnuCOBRAQEs_Click(object sender, System.EventArgs e)
		{
			using (TalriRex.frmCOBRAQEs frmManage=new TalriRex.frmCOBRAQEs())
				frmManage.ShowDialog(this,m_oGlobal);
		}

		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			using (frmInOutStatuses frmInOutStatuses=new frmInOutStatuses())
				frmInOutStatuses.ShowDialog(this,m_oGlobal);
		}

		private void mnuLeaveImport_Click(object sender, System.EventArgs e)
		{
			using (frmLeaveImport frmLeaveImport=new frmLeaveImport())
				frmLeaveImport.ShowDialog(this,m_oGlobal);
		}

		private void mnuTimeImport_Click(object sender, System.EventArgs e)
		{
			using (frmTimeImport frmTimeImport=new frmTimeImport())
				frmTimeImport.ShowDialog(this,m_oGlobal);
		}

		private void mnuCompanyChoicesFLSA_Click(object sender, System.EventArgs e)
		{
			using (frmFLSAStatuses frmManage=new frmFLSAStatuses())
				frmManage.ShowDialog(this,m_oGlobal);
		}

		private void mnuGridAdd_Click(object sender, System.EventArgs e)
		{
			int intTemplateID;
			bool blnChanged;
			using (frmCustomReport frmReport=new frmCustomReport())
			{
				// Changed and TemplateID are read inside the using block while the form still
				// exists; the people grid is opened only after the dialog is disposed, and only
				// when Changed is true, so a cancelled dialog leaves the grid alone.
				frmReport.ShowDialogForInsert(this,m_oGlobal,null);
				blnChanged=frmReport.Changed;
				intTemplateID=frmReport.TemplateID;
			}
			if (blnChanged)
			{
				OpenPeopleGrid(intTemplateID);
			}
		}

		#region Reports Page 3

		private void mnuReportsTimePerProject_Click(object sender, System.EventArgs e)
		{
			// Starts from the All employee criteria and a ThisMonth period.
			using (frmFilterAdvancedPeriodTimeByProject frmFilter=new frmFilterAdvancedPeriodTimeByProject())
				frmFilter.ShowDialog(this,m_oGlobal,FilterCriteriaEmployees.All,new SelectedPeriodStandard(PeriodOptionEnum.ThisMonth));
		}

		private void mnuReportOccurrencesSummary_Click(object sender, System.EventArgs e)
		{
			// Starts from the Active2 employee criteria preset.
			using (frmFilterAdvancedOccurrences frmFilter=new frmFilterAdvancedOccurrences())
				frmFilter.ShowDialog(this,m_oGlobal,FilterCriteriaEmployees.Active2);
		}

		private void mnuReportOccurrencesDetail_Click(object sender, System.EventArgs e)
		{
			int version;
			using (SqlConnection cnn=m_oGlobal.OpenConnection())
			{
				version=Company.GetServerVersion(cnn);
			}
			// Server versions below 129 get the older period filter with ThisMonth preset; 129 and
			// above use stored default settings. For example, 128 opens the older form and 129 the
			// newer one.
			if (version<129)
			{
				using (frmFilterAdvancedPeriodOccurrences frmFilter=new frmFilterAdvancedPeriodOccurrences())
					frmFilter.ShowDialog(this,m_oGlobal,FilterCriteriaEmployees.Active2,new SelectedPeriodStandard(PeriodOptionEnum.ThisMonth));
			}
			else
			{
				OccurrencesReportSettings options;
				// A second short-lived connection fetches the default OccurrencesReportSettings
				// and is closed before the dialog opens.
				using (SqlConnection cnn=m_oGlobal.OpenConnection())
					options=OccurrencesReportSettings.SelectDefault(cnn);
				using (frmFilter_CRAE_OccurrenceD frmFilter=new frmFilter_CRAE_OccurrenceD())
					frmFilter.ShowDialog(this,m_oGlobal,options);
			}
		}

		private void mnuLeaveOccurrencesList_Click(object sender, System.EventArgs e)
		{
			// Non-modal list opened for the person ID that GetPersonIDFromForm returns.
			ApexOccurrenceCtls.frmOccurrences.Show(this,m_oGlobal,this.GetPersonIDFromForm());
		}

		private void mnuReportsLeaveSummaryForOneType_Click(object sender, System.EventArgs e)
		{
			using (frmFilterAdvancedPeriodSummarize frmFilter=new frmFilterAdvancedPeriodSummarize())
				frmFilter.ShowDialog(this,m_oGlobal,FilterCriteriaEmployees.Active2);
		}

		private void mnuReportsEmploymentEC_Click(object sender, System.EventArgs e)
		{
			using (frmFilterAdvancedEC frmFilter=new frmFilterAdvancedEC())
				frmFilter.ShowDialog(this,m_oGlobal,FilterCriteriaEmployees.Active2);
		}

		private void mnuReportsExpenseSummary_Click(object sender, System.EventArgs e)
		{
			using (frmFilterAdvancedFilterExpenses frmFilter=new frmFilterAdvancedFilterExpenses())
				frmFilter.ShowDialog(this,m_oGlobal,FilterCriteriaEmployees.Active2,new SelectedPeriodStandard(PeriodOptionEnum.ThisMonth));
		}

		private void mnuReportsExpenseDetail_Click(object sender, System.EventArgs e)
		{
			using (frmFilterEmployeePeriodExpenses frmFilter=new frmFilterEmployeePeriodExpenses())
				frmFilter.ShowDialog(this,m_oGlobal,GetPersonIDFromForm(),new SelectedPeriodStandard(PeriodOptionEnum.ThisMonth) );
		}

		private void mnuEmpoyeeCustomFields_Click(object sender, System.EventArgs e)
		{
			// Custom fields cannot be edited while the people grid is visible; the handler stops
			// after the message.
			if (m_oPeopleGridForm.Visible)
			{
				StandardMsgs.Inform(this,"The people grid must be closed before you can modify the custom fields. Please close the people grid and try again.","Close People Grid");
				return;
			}
			// Confirm no other people showing
			foreach (Form child in MdiChildren)
			{
				// Stops at the first frmPerson found among the MDI children, so the custom fields
				// dialog opens only when no person form is open.
				if (child is frmPerson)
				{
					StandardMsgs.Inform(this,"All of the other people must be closed before you can modify the custom fields. Please close the people and try again.","Close Other People");
					return;
				}
			}
			// Reached only after both checks above have passed.
			using (frmCustomFields frmCustomFields=new frmCustomFields())
				frmCustomFields.ShowDialog(this,m_oGlobal);
		}

		private void mnuReportsCertificationsNo_Click(object sender, System.EventArgs e)
		{
			using (frmFilterAdvancedCertificationNo frmFilter=new frmFilterAdvancedCertificationNo())
				frmFilter.ShowDialog(this,m_oGlobal,FilterCriteriaEmployees.Active2);
		}

		private void mnuReportsBenefitsPivot_Click(object sender, System.EventArgs e)
		{
			using (frmFilterAdvancedBenefitPivot frmFilter=new frmFilterAdvancedBenefitPivot())
				frmFilter.ShowDialog(this,m_oGlobal);
		}

		private void mnuTurnoverDetailHires_Click(object sender, System.EventArgs e)
		{
			// The same form serves hires and separations; the last argument is true here and false
			// in the separations handler.
			using (frmFilterAdvancedPeriodHires frmFilter=new frmFilterAdvancedPeriodHires())
				frmFilter.ShowDialog(this,m_oGlobal,FilterCriteriaEmployees.All,true);
		}

		private void mnuTurnoverDetailSeparations_Click(object sender, System.EventArgs e)
		{
			using (frmFilterAdvancedPeriodHires frmFilter=new frmFilterAdvancedPeriodHires())
				frmFilter.ShowDialog(this,m_oGlobal,FilterCriteriaEmployees.All,false);
		}

		private void mnuBenefitsInvoices_Click(object sender, System.EventArgs e)
		{
			// SetFocusToFormIfAlreadyOpen returns null when no invoices window is open, and only
			// then is a new one opened with the AllInvoices filter; otherwise the existing window
			// takes focus, so a single instance is kept.
			if (WindowUtilities.SetFocusToFormIfAlreadyOpen(this,typeof(ObteMex.frmInvoices))==null) ObteMex.frmInvoices.Show(this,m_oGlobal,InvoiceStandardFilterEnum.AllInvoices);
		}

		private void mnuBenefitsPayments_Click(object sender, System.EventArgs e)
		{
			// Same single-instance check as the invoices handler, applied to the payments window.
			if (WindowUtilities.SetFocusToFormIfAlreadyOpen(this,typeof(ObteMex.frmPayments))==null) ObteMex.frmPayments.Show(this,m_oGlobal);
		}

		#region Compensation

		private void mnuReportCurrentComp2_Click(object sender, System.EventArgs e)
		{
			using (frmFilterAdvancedPeriodComp frmFilter=new frmFilterAdvancedPeriodComp())
				frmFilter.ShowDialog(this,m_oGlobal);
		}

		#endregion

		#region EEO

		private void mnuReportsEmploymentEEODetail_Click(object sender, System.EventArgs e)
		{
			using (frmFilterPeriodEEODetail frmFilter=new frmFilterPeriodEEODetail())
				frmFilter.ShowDialog(this,m_oGlobal,new SelectedPeriodStandard(PeriodOptionEnum.LastYear));
		}
		#endregion
		#region New Hire

		private void mnuReportsEmployeeNewHire_Click(object sender, System.EventArgs e)
		{
			using (frmFilterAdvancedPeriodCheckListNewHire frmFilter=new frmFilterAdvancedPeriodCheckListNewHire())
				frmFilter.ShowDialog(this,m_oGlobal);
		}

		#endregion

		private void mnuCompanyForceUpdate_Click(object sender, EventArgs e)
		{
			// Proxy set up with the process's default credentials and a Timeout value of 3000
			// before any call.
			Versions proxy=new Versions();
			proxy.Credentials=CredentialCache.DefaultCredentials;
			proxy.Timeout=3000;
			// The latest version is read from the last entry of info.Server; an empty list leaves
			// it at -1. For example, entries 127, 128 and 130 give a latest version of 130.
			VersionsInfo2 info=proxy.GetVersions2();
			int intLen=info.Server.Length;
			int intLatestVersion=-1;
			if (intLen>0) intLatestVersion=info.Server[intLen-1].Version;

			int intCurrentVersion;
			// The version the database itself reports, compared below against the service's list.
			using (SqlConnection cnn=m_oGlobal.OpenConnection())
				intCurrentVersion = Company.GetServerVersion(cnn);

			ServerUpdateInstaller installer;
			// A non-negative value from GetNewServerVersion selects the ad hoc path using
			// LocalUpdateFolderSQL; a negative value selects the standard path that checks support
			// and uses the service's file list.
			int intNewVersion=m_oGlobal.UserSettings2.GetNewServerVersion();
			if (intNewVersion >= 0)
			{
				// Install ad hoc updates
				if (intNewVersion <= intCurrentVersion) intCurrentVersion = intNewVersion - 1;
				// This installer is built only from the connection string and the local update
				// folder.
				installer = new ServerUpdateInstaller(m_oGlobal.ConnectionString,m_oGlobal.UserSettings2.LocalUpdateFolderSQL);
			}
			else
			{
				// Confirm they are still covered
				bool blnCovered=proxy.IsCustomerSupported(m_oGlobal.License.Key,m_oGlobal.CompanySettings.Company);
				// Without support coverage for this license key and company, the handler informs
				// the user and returns before building any installer.
				if (!blnCovered)
				{
					StandardMsgs.Inform(this,ApexHelp.TipSupportExpired,"Support Agreement Expired");
					return;
				}
				// Install standard updates
				if (intLatestVersion <= intCurrentVersion) intCurrentVersion = intLatestVersion - 1;
				// When the database is already at or above the latest version, the current version
				// was lowered to one below it, so the starting version passed to the installer is
				// below the newest listed file. For example, latest 130 and current 130 give a
				// starting version of 129; an empty list (latest -1) gives -2.
				ArrayList alFiles=new ArrayList();
				foreach (InstantHR.com.prinozo.ServerVersion file in info.Server)
				{
					// Each service entry becomes a ListItem of file name and version, and the list
					// is then converted to an IListItem array for the installer.
					alFiles.Add(new ListItem(file.File,file.Version));
				}
				installer=new ServerUpdateInstaller(intCurrentVersion,m_oGlobal.ConnectionString,(IListItem[])alFiles.ToArray(typeof(IListItem)));
			}
			using (frmBusyMessage frmBusy=new frmBusyMessage())
				frmBusy.ShowDialog(null,new VoidDelegate(installer.InstallServerUpdates),"Installing server updates. Updates may take several minutes.");
			// Any failure recorded in installer.Exception is rethrown here after the busy dialog
			// has closed, so it surfaces from this handler; a null value means no failure was
			// recorded.
			if (installer.Exception!=null) throw installer.Exception;
		}
		#endregion

		#endregion

		#region Training Events

		#endregion
	}
}
