/*
 * Menu handlers of the main window open dialogs, report filters and list windows, and this part of
 * the class also handles shutdown. Most handlers create a dialog in a using block and show it
 * modally, with this window as owner and the shared m_oGlobal as context, so the dialog is
 * disposed as soon as it closes. Report handlers first open a connection only long enough to load
 * that report's default settings, then show the filter dialog with those settings after the
 * connection has closed. On shutdown, WndProc intercepts WM_CLOSE and asks the child windows to
 * close. It then lets the base close proceed and calls AfterClose, which clears the people sync,
 * drops m_oGlobal and exits the application. The Closed event also reaches AfterClose, and the
 * force-update command sets a flag and closes only when no child window is open.
 */
#region Using directives
using System;
using System.Windows.Forms;
using QuaroTo;
using ZenlaBex;
using GarriTia;
using ObveMex;
using Sql=System.Data.SqlClient;
#endregion

namespace InstantHR
{
	/// <summary>
	/// Summary description for frmMain.
	/// </summary>
	public partial class frmMain :Form,IRequeryUserField
	{
		#region Miscellaneous
		private void mnuBenefitsInvoicesBatch_Click(object sender, EventArgs e)
		{
			// The using block disposes the dialog once ShowDialog returns, whether the user
			// accepted or cancelled.
			using(ObteMex.frmInvoicesBatch frm=new ObteMex.frmInvoicesBatch())
			{
				frm.ShowDialog(this,m_oGlobal);
			}
		}

		private void mnuBenefitsInvoicesAdd_Click(object sender, System.EventArgs e)
		{
			// The invoice is opened through a static insert helper and seeded with the person from
			// GetPersonIDFromForm, so it can start tied to the person currently shown.
			ObteMex.frmInvoice.ShowForInsert(this,m_oGlobal,GetPersonIDFromForm());
		}

		private void mnuReportsBenefitsEligibility_Click(object sender, System.EventArgs e)
		{
			using(ZenlaBex.frmFilterAdvancedPeriodBenefitEligible frm=new ZenlaBex.frmFilterAdvancedPeriodBenefitEligible())
			{
				frm.ShowDialog(this,m_oGlobal);
			}
		}
		
		private void mnuReportBenefitsEnrolledCOBRA_Click(object sender, System.EventArgs e)
		{
			using(ZenlaBex.frmFilterAdvancedPeriodBenefitCEnrolled frm=new ZenlaBex.frmFilterAdvancedPeriodBenefitCEnrolled())
			{
				frm.ShowDialog(this,m_oGlobal);
			}
		}

		private void mnuReportsBenefitsWaitingList_Click(object sender, System.EventArgs e)
		{
			using(ZenlaBex.frmFilterAdvancedBenefitWL frm=new ZenlaBex.frmFilterAdvancedBenefitWL())
			{
				frm.ShowDialog(this,m_oGlobal);
			}
		}

		private void mnuReportBenefitsDeduction_Click(object sender, System.EventArgs e)
		{
			using(ZenlaBex.frmFilterAdvancedPeriodBenefitDeduction frm=new ZenlaBex.frmFilterAdvancedPeriodBenefitDeduction())
			{
				frm.ShowDialog(this,m_oGlobal);
			}
		}

		private void mnuTimecardTerminals_Click(object sender, System.EventArgs e)
		{
			// This is a static helper taking owner and global, so no instance or using block is
			// needed here.
			SolnoVio.frmTerminals.ShowDialog(this,m_oGlobal);
		}
			
		private void mnuReportsAudit_Click(object sender, EventArgs e)
		{
			// The audit log filter also receives the current person from GetPersonIDFromForm as a
			// starting filter.
			ZenlaBex.frmFilterAdvancedPeriodAuditLog.ShowDialog(this,this.m_oGlobal,GetPersonIDFromForm());
		}

		private void mnuEmployeesRecordGroupPayChange_Click(object sender, System.EventArgs e)
		{	
			using(GarriTia.frmGroupRaise frm=new GarriTia.frmGroupRaise())
			{
				frm.ShowDialog(this,m_oGlobal);
			}
		}

		private void mnuEmployeesRecordGroupField_Click(object sender, System.EventArgs e)
		{
			using(GarriTia.frmGroupManager frm=new GarriTia.frmGroupManager())
			{
				frm.ShowDialog(this,m_oGlobal);
			}
		
		}

		private void mnuBenefitsInvoicesOpenNumber_Click(object sender, System.EventArgs e)
		{
			using(ObteMex.frmInvoiceNumber frm=new ObteMex.frmInvoiceNumber())
			{
				frm.ShowDialog(this,m_oGlobal);
			}
		}

		private void mnuPaymentsAdd_Click(object sender, System.EventArgs e)
		{
			ObteMex.frmPayment frm=new ObteMex.frmPayment();
			// The owner passed is the MDI parent that WindowUtilities.GetMDIParent finds for this
			// window, not this window itself.
			frm.ShowForInsert(WelleFen.WindowUtilities.GetMDIParent(this),m_oGlobal,GetPersonIDFromForm());
		}

		private void mnuOpenStatements_Click(object sender, System.EventArgs e)
		{
			using(ZenlaBex.frmEmployeesStatementFilter frm=new ZenlaBex.frmEmployeesStatementFilter())
			{
				frm.ShowDialog(this,m_oGlobal);
			}

		}		

		private void mnuTasksReassign_Click(object sender, System.EventArgs e)
		{
			using(ApexActivitiesCtls.frmTaskReassign frm=new ApexActivitiesCtls.frmTaskReassign())
			{
				frm.ShowDialog(this,m_oGlobal);
			}
		}

		private void mnuBenefitsDeductions_Click(object sender, System.EventArgs e)
		{
			using(TalriRex.frmDeductions frm=new TalriRex.frmDeductions())
			{
				frm.ShowDialog(this,m_oGlobal);
			}
		}

		private void mnuReportsCompensationEmploymentHistory_Click(object sender, System.EventArgs e)
		{		
			WellaRia.EmployeeCompensationReportSettings settings;
			// The connection lives only for this one statement, so no connection stays open while
			// the user works in the filter dialog.
			using(Sql.SqlConnection cn=m_oGlobal.OpenConnection())
				settings=WellaRia.EmployeeCompensationReportSettings.SelectDefault(cn);
			using(ZenlaBex.frmFilter_CRAE_EmployeeCompensation frm=new ZenlaBex.frmFilter_CRAE_EmployeeCompensation())
			{
				// This filter gets an extra boolean true that the other settings-based filters in
				// this file do not receive.
				frm.ShowDialog(this,m_oGlobal,settings,true);
			}
		}

	
		private void mnuTimecardsTypes_Click(object sender, System.EventArgs e)
		{
			using(PrivaFen.frmTimeTypes frm=new PrivaFen.frmTimeTypes())
			{
				frm.ShowDialog(this,m_oGlobal);
			}
		}

		private void mnuTabularReport_Click(object sender, System.EventArgs e)
		{
			WellaRia.TabularReportSettings settings;
			using(Sql.SqlConnection cn=m_oGlobal.OpenConnection())
				settings=WellaRia.TabularReportSettings.SelectDefault(cn);
			using(ZenlaBex.frmFilter_CRA_Tabular frm=new ZenlaBex.frmFilter_CRA_Tabular())
			{
				frm.ShowDialog(this,m_oGlobal,settings);
			}
		}

		private void mnuReportsBenefitsEnrollment_Click(object sender, System.EventArgs e)
		{
			WellaRia.BenefitReportSettings settings;
			using(Sql.SqlConnection cn=m_oGlobal.OpenConnection())
				settings=WellaRia.BenefitReportSettings.SelectDefault(cn);
			using(ZenlaBex.frmFilter_CR_EmployeeBenefits frm=new ZenlaBex.frmFilter_CR_EmployeeBenefits())
			{
				frm.ShowDialog(this,m_oGlobal,settings);
			}
		}

		private void mnuReportsReceivablesPayments_Click(object sender, System.EventArgs e)
		{
			WellaRia.PaymentsReportSettings settings;
			using(Sql.SqlConnection cn=m_oGlobal.OpenConnection())
				settings=WellaRia.PaymentsReportSettings.SelectDefault(cn);
			using(ZenlaBex.frmFilter_CRP_Payments frm=new ZenlaBex.frmFilter_CRP_Payments())
			{
				frm.ShowDialog(this,m_oGlobal,settings);
			}
		}

		private void mnuReportsReceivablesInvoices_Click(object sender, System.EventArgs e)
		{
			WellaRia.InvoicesReportSettings settings;
			using(Sql.SqlConnection cn=m_oGlobal.OpenConnection())
				settings=WellaRia.InvoicesReportSettings.SelectDefault(cn);
			using(ZenlaBex.frmFilter_CRA_Invoices frm=new ZenlaBex.frmFilter_CRA_Invoices())
			{
				frm.ShowDialog(this,m_oGlobal,settings);
			}
		}
		
		private void mnuReportsReceivablesNSF_Click(object sender, System.EventArgs e)
		{
			WellaRia.NSFReportSettings settings;
			using(Sql.SqlConnection cn=m_oGlobal.OpenConnection())
				settings=WellaRia.NSFReportSettings.SelectDefault(cn);
			using(ZenlaBex.frmFilter_CRA_NSF frm=new ZenlaBex.frmFilter_CRA_NSF())
			{
				frm.ShowDialog(this,m_oGlobal,settings);
			}
		}

		private void mnuReportsReceivablesAdvancePay_Click(object sender, System.EventArgs e)
		{
			WellaRia.AdvancePayReportSettings settings;
			using(Sql.SqlConnection cn=m_oGlobal.OpenConnection())
				settings=WellaRia.AdvancePayReportSettings.SelectDefault(cn);
			using(ZenlaBex.frmFilter_CRA_AdvancePay frm=new ZenlaBex.frmFilter_CRA_AdvancePay())
			{
				frm.ShowDialog(this,m_oGlobal,settings);
			}
		}

		private void mnuReportsLeaveConsolidated_Click(object sender, System.EventArgs e)
		{
			WellaRia.CLeaveReportSettings settings;
			using(Sql.SqlConnection cn=m_oGlobal.OpenConnection())
				settings=WellaRia.CLeaveReportSettings.SelectDefault(cn);
			using(ZenlaBex.frmFilter_CRA_ConsolidatedLeave frm=new ZenlaBex.frmFilter_CRA_ConsolidatedLeave())
			{
				frm.ShowDialog(this,m_oGlobal,settings);
			}
		}

		private void mnuPositionsStartEvents_Click(object sender, System.EventArgs e)
		{
			using(ObveMex.frmEmployeeCompensationEventStarts frm=new ObveMex.frmEmployeeCompensationEventStarts())
			{
				frm.ShowDialog(this,m_oGlobal);
			}
		}

		private void mnuPositionsStopEvents_Click(object sender, System.EventArgs e)
		{
			using(ObveMex.frmEmployeeCompensationEventStops frm=new ObveMex.frmEmployeeCompensationEventStops())
			{
				frm.ShowDialog(this,m_oGlobal);
			}
		}

		private void mnuInvoiceTemplates_Click(object sender, System.EventArgs e)
		{
			using(ObteMex.frmInvoiceTemplates frm=new ObteMex.frmInvoiceTemplates())
			{
				frm.ShowDialog(this,m_oGlobal);
			}
		}
			
		private void mnuCompanyPreferences_Click(object sender, System.EventArgs e)
		{
			// The dialog starts from the window as it is, and what it keeps is shown through the View menu's own setters.
			m_oGlobal.UserSettings.ShowPeopleExplorer=this.mnuViewPeopleExplorer.Checked;
			// Toolbar visibility is copied the same way as the explorer check state, so both
			// preferences start from what is on screen.
			m_oGlobal.UserSettings.ToolbarVisible=this.toolBar1.Visible;
			using(PelreTia.frmPreferences frm=new PelreTia.frmPreferences())
			{
				frm.ShowDialog(this,m_oGlobal);
			}
			// These run whether the dialog was accepted or cancelled, since no DialogResult is
			// checked. If nothing changed, they reapply the values copied in above.
			ViewEmployeesExplorer(m_oGlobal.UserSettings.ShowPeopleExplorer);
			SetToolBarVisible(m_oGlobal.UserSettings.ToolbarVisible);
		}

		private void mnuTimecardsCreditHoliday_Click(object sender, System.EventArgs e)
		{
			// Holiday, ModifiedTime, Current and Earned all go through AddTimecards; only the enum
			// passed decides how the batch form starts.
			AddTimecards(ZaldeZo.LeaveBatchFormInitEnum.Holiday);
		}

		private void mnuTimecardsEditYesterdaysTime_Click(object sender, System.EventArgs e)
		{
			AddTimecards(ZaldeZo.LeaveBatchFormInitEnum.ModifiedTime);
		}

		

		private void mnuTimecardsEditTodaysTime_Click(object sender, System.EventArgs e)
		{
			AddTimecards(ZaldeZo.LeaveBatchFormInitEnum.Current);
		}

		private void mnuTimeCardExceptions_Click(object sender, System.EventArgs e)
		{
			WellaRia.TExceptionsReportSettings settings;
			using(Sql.SqlConnection cn=m_oGlobal.OpenConnection())
				settings=WellaRia.TExceptionsReportSettings.SelectDefault(cn);
			using(ZenlaBex.frmFilter_CRAE_TExceptions frm=new ZenlaBex.frmFilter_CRAE_TExceptions())
			{
				frm.ShowDialog(this,m_oGlobal,settings);
			}
		}

		private void mnuPunchAnalysisReport_Click(object sender, System.EventArgs e)
		{
			WellaRia.PunchAnalysisReportSettings settings;
			using(Sql.SqlConnection cn=m_oGlobal.OpenConnection())
				settings=WellaRia.PunchAnalysisReportSettings.SelectDefault(cn);
			using(ZenlaBex.frmFilter_CRAE_PunchAnalysis frm=new ZenlaBex.frmFilter_CRAE_PunchAnalysis())
			{
				frm.ShowDialog(this,m_oGlobal,settings);
			}
		}

		
		private void mnuReportsLeaveRequests_Click(object sender, System.EventArgs e)
		{
			WellaRia.LeavesOfAbsenceReportSettings settings;
			using(Sql.SqlConnection cn=m_oGlobal.OpenConnection())
				settings=WellaRia.LeavesOfAbsenceReportSettings.SelectDefault(cn);
			using(ZenlaBex.frmFilter_CRA_LeavesOfAbsence frm=new ZenlaBex.frmFilter_CRA_LeavesOfAbsence())
			{
				frm.ShowDialog(this,m_oGlobal,settings);
			}
		}

		private void mnuTimecardsInOut_Click(object sender, System.EventArgs e)
		{
			// In/out entry uses the batch form's own static ShowInOut entry point rather than
			// AddTimecards.
			ZaldeZo.frmLeaveBatch.ShowInOut(this,m_oGlobal);
		}

		#endregion
		#region Training
		
		private void mnuReportContinuingEdHistory_Click(object sender, EventArgs e)
		{
			// The person shown on the current form is passed as the fourth argument, so the
			// history report can start narrowed to that person; NullableInt keeps the case where
			// no person is shown.
			WelleFen.NullableInt employeeFilter=GetPersonIDFromForm();
			WellaRia.ContinuingEdDetailReportSettings settings;
			using(Sql.SqlConnection cn=m_oGlobal.OpenConnection())
				settings=WellaRia.ContinuingEdDetailReportSettings.SelectDefault(cn);
			using(ZenlaBex.frmFilter_CRAE_ContinuingEdDetail frm=new ZenlaBex.frmFilter_CRAE_ContinuingEdDetail())
			{
				frm.ShowDialog(this,m_oGlobal,settings,employeeFilter);
			}
		}

		private void mnuReportsTrainingSummary_Click(object sender, EventArgs e)
		{
			WelleFen.NullableInt employeeFilter=GetPersonIDFromForm();
			WellaRia.TrainingSummaryReportSettings settings;
			using(Sql.SqlConnection cn=m_oGlobal.OpenConnection())
				settings=WellaRia.TrainingSummaryReportSettings.SelectDefault(cn);
			using(ZenlaBex.frmFilter_CRAE_TrainingSummary frm=new ZenlaBex.frmFilter_CRAE_TrainingSummary())
			{
				frm.ShowDialog(this,m_oGlobal,settings);
			}

		}

		private void mnuReportContinuingEdSummary_Click(object sender, EventArgs e)
		{
			WelleFen.NullableInt employeeFilter=GetPersonIDFromForm();

			WellaRia.ContinuingEdReportSettings settings;
			using(Sql.SqlConnection cn=m_oGlobal.OpenConnection())
			{
				// The version check runs on the same connection before the settings load. If it
				// throws, the using block still closes the connection and the filter dialog is
				// never shown.
				WellaRia.Company.InsureServerVersionThrowError(cn,152);
				settings=WellaRia.ContinuingEdReportSettings.SelectDefault(cn);
			}
			using(ZenlaBex.frmFilter_CRAE_ContinuingEdSummary frm=new ZenlaBex.frmFilter_CRAE_ContinuingEdSummary())
			{
				frm.ShowDialog(this,m_oGlobal,settings);
			}
		}
		#endregion
		#region Train - Matrix
		private void mnuTrainingMatrix_Click(object sender, EventArgs e)
		{
			// The matrix is opened through the form's static Show helper with owner and global,
			// not through a using-wrapped dialog.
			ApexCourseCtls.frmCourseMatrix.Show(this,m_oGlobal);
		}
		#endregion
		#region Training - Courses
		private void mnuTrainingCourses_Click(object sender, System.EventArgs e)
		{
			// Courses are opened the same way as the matrix, through a static Show helper.
			ApexCourseCtls.frmCourses.Show(this,m_oGlobal);
		}

		private void mnuTrainingCourseTypes_Click(object sender, System.EventArgs e)
		{
			using(ApexCourseCtls.frmCourseTypes frm=new ApexCourseCtls.frmCourseTypes())
			{	
				frm.ShowDialog(this,m_oGlobal);
			}
		}
		#endregion
		#region Training - Matrix Reports
		private void mnuTrainingReportsMatrix_Click(object sender, EventArgs e)
		{
			using(ZenlaBex.frmFilterAdvancedPeriodCoursesM frm=new ZenlaBex.frmFilterAdvancedPeriodCoursesM())
			{
				// The filter starts preset to the Active2 employee criteria, the standard This Pay
				// Period option and no specific person.
				frm.ShowDialog(this,m_oGlobal
					,WellaRia.FilterCriteriaEmployees.Active2,new WellaRia.SelectedPeriodStandard(WellaRia.PeriodOptionEnum.ThisPayPeriod),
					WelleFen.NullableInt.Null);
			}
		}

		private void mnuTrainingReportsUnmet_Click(object sender, EventArgs e)
		{
			using(ZenlaBex.frmFilterAdvancedPeriodCoursesR frm=new ZenlaBex.frmFilterAdvancedPeriodCoursesR())
			{
				// Same presets as the matrix report: Active2 employees, this pay period, no
				// person.
				frm.ShowDialog(this,m_oGlobal
					,WellaRia.FilterCriteriaEmployees.Active2,new WellaRia.SelectedPeriodStandard(WellaRia.PeriodOptionEnum.ThisPayPeriod),
					WelleFen.NullableInt.Null);
			}
		}
		#endregion
		#region Training - Employee Courses

		private void mnuTrainingReportsDetail_Click(object sender, System.EventArgs e)
		{
			WellaRia.EmployeeCourseReportSettings settings;
			using(Sql.SqlConnection cn=m_oGlobal.OpenConnection())
				settings=WellaRia.EmployeeCourseReportSettings.SelectDefault(cn);
			using(ZenlaBex.frmFilter_CRAE_ECourses frm=new ZenlaBex.frmFilter_CRAE_ECourses())
			{
				frm.ShowDialog(this,m_oGlobal,settings);
			}
		}
		
		private void mnuTrainingReportsSpecified_Click(object sender, EventArgs e)
		{
			using(ZenlaBex.frmFilterAdvancedPeriodCoursesS frm=new ZenlaBex.frmFilterAdvancedPeriodCoursesS())
			{
				// Same three presets as the other course filters in this file.
				frm.ShowDialog(this,m_oGlobal
					,WellaRia.FilterCriteriaEmployees.Active2,new WellaRia.SelectedPeriodStandard(WellaRia.PeriodOptionEnum.ThisPayPeriod),
					WelleFen.NullableInt.Null);
			}
		}
		#endregion
		#region Company
		private void mnuCompanyForceUpdateC_Click(object sender, EventArgs e)
		{
			// An update can only be forced with every child window closed. Otherwise the user is
			// told so and the method returns, leaving the application running.
			if(this.IsChildOpen())
			{
				PrisaTia.StandardMsgs.Inform(
					"You cannot force an update until you close all the open windows."
					,"Close Open Windows");
				return;
			}
			// The flag is set before Close so it is already in place when the closing path runs.
			ForceUpdate=true;
			Close();
								
		}
		#endregion
		#region Exit
		private void frmMain_Closed(object sender, System.EventArgs e)
		{
			// AfterClose can also be reached from WndProc after a WM_CLOSE, so it may run twice.
			// The null checks inside let a second call pass harmlessly once m_oGlobal has been set
			// to null.
			AfterClose();
		}

		private void AfterClose()
		{
			try
			{
				// Each link is checked in turn (global, Syncs, PeopleSync), so a partly built or
				// already released global does not cause an exception here.
				if(this.m_oGlobal!=null)
				{
					if(m_oGlobal.Syncs!=null)
					{
						if(m_oGlobal.Syncs.PeopleSync!=null)
						{
							m_oGlobal.Syncs.PeopleSync.Clear();
						}
					}
				}
			}
			finally
			{
				// Release [global] resource
				m_oGlobal = null;
				// Because this sits in finally, the application still exits even if clearing the
				// people sync throws.
				System.Windows.Forms.Application.Exit();
			}
		}
		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			// Listen for operating system messages.
			//0x0010 is WM_CLOSE
			if(m.Msg==0x10)
			{
				//Close
				bool bContinueShutDown;
				// TryClosingChildren decides whether shutdown may go on. A false result cancels
				// the close.
				try
				{
					bContinueShutDown=TryClosingChildren();
				}
				catch
				{
					//most likely a run time error in a child
					bContinueShutDown=true;
				}
				// When shutdown is cancelled, the message is swallowed: base WndProc never sees
				// WM_CLOSE, so the main window stays open.
				if(bContinueShutDown)
				{
					// The base handler runs first so the normal close sequence happens, and only
					// then are the global and sync released and the application exited.
					base.WndProc(ref m);
					AfterClose();
				}
			}
			else
			{
				// Every message other than WM_CLOSE passes to the base handler unchanged.
				base.WndProc(ref m);
			}
		}
		#endregion
		#region Timecards Hours
		private void mnuTimecardHoursPerDay_Click(object sender, System.EventArgs e)
		{
			using(ZenlaBex.frmFilterAdvancedTCSummary3 frm=new ZenlaBex.frmFilterAdvancedTCSummary3())
			{
				frm.ShowDialog(this,m_oGlobal);
			}
		}
		#endregion
		#region Injuries
		private void mnuInjuriesAdd_Click(object sender, System.EventArgs e)
		{
			using(ApexInjuryCtls.frmInjury frm=new ApexInjuryCtls.frmInjury())
			{
				// The injury form opens through its insert-mode dialog method, inside a using
				// block like the other dialogs.
				frm.ShowDialogForInsert(this,m_oGlobal);
			}
		}
		#endregion
		
		#region Reports
		private void mnuInjuriesOSHA300_Click(object sender, System.EventArgs e)
		{
			// The report helper takes the global first and the owner second, the reverse of the
			// dialog calls around it.
			ZenlaBex.Reports.RunOSHA300Report(m_oGlobal,this);
		}

		private void mnuInjuriesList_Click(object sender, System.EventArgs e)
		{
			// The injury list uses a static Show helper rather than a using-wrapped dialog.
			ApexInjuryCtls.frmInjuries.Show(this,m_oGlobal);
		}	
		
		private void mnuOccurrencesLevels_Click(object sender, System.EventArgs e)
		{
			using(ZenlaBex.frmFilterAdvancedOccurrences2 frm=new	ZenlaBex.frmFilterAdvancedOccurrences2())
			{	
				// The occurrence filter starts preset to the Active2 employee criteria.
				frm.ShowDialog(this,m_oGlobal,WellaRia.FilterCriteriaEmployees.Active2);
			}
		}

		#endregion

		#region Modified Reports
		
		private void mnuModifiedReportsAddReview_Click(object sender, System.EventArgs e)
		{
			WellaRia.ReviewHistoryReportSettings settings;
			using(Sql.SqlConnection cn=m_oGlobal.OpenConnection())
				settings=WellaRia.ReviewHistoryReportSettings.SelectDefault(cn);
			using(ZenlaBex.frmFilter_CRAE_ReviewHistory frm=new ZenlaBex.frmFilter_CRAE_ReviewHistory())
			{
				// NullableInt.Null means no person preset here, unlike the continuing-ed history
				// report, which passes the current person.
				frm.ShowDialog(this,m_oGlobal,settings,WelleFen.NullableInt.Null);	
			}
		}
		#endregion
		#region Rtw Program
		private void mnuRTWItems_Click(object sender, System.EventArgs e)
		{
			using(PrivaFen.frmRTWItems frm=new PrivaFen.frmRTWItems())
			{
				frm.ShowDialog(this,m_oGlobal);
			}

		}
		#endregion

		#region Timecards Menu

		private void mnuTimecardsCreditEarned_Click(object sender, System.EventArgs e)
		{
			AddTimecards(ZaldeZo.LeaveBatchFormInitEnum.Earned);
		}
		#endregion
		#region Benefits
		private void mnuReportsBenefitsEstimate_Click(object sender, System.EventArgs e)
		{
			using(ZenlaBex.frmFilterPeriodBenefit frm=new ZenlaBex.frmFilterPeriodBenefit())
			{
				// The estimate filter starts on a year-to-date period built by CreateYTD.
				frm.ShowDialog(this,m_oGlobal,WellaRia.SelectedPeriodStandard.CreateYTD());
			}
		}
		#endregion
		#region Misc Tables
		private void mnuVisaStatusChoices_Click(object sender, System.EventArgs e)
		{
			using(GarriTia.frmVisaStatuses frm=new GarriTia.frmVisaStatuses())
			{
				frm.ShowDialog(this,m_oGlobal);
			}
		}
		#endregion
		#region Recreate Folders
		private void mnuRecreateFolders_Click(object sender, System.EventArgs e)
		{
			WelleFen.IListItem[] persons;
			using(Sql.SqlConnection cn=m_oGlobal.OpenConnection())
				persons=WellaRia.Employees.List(cn,WelleFen.TriState.True);
			m_oGlobal.CompanyFolder.Recreate(persons);
		}
		#endregion

		/// <summary>
		/// Holds a person ID together with the tab to show for that person.
		/// </summary>
		private class AsynOpenPerson{public int PersonID;public WellaRia.PersonTabEnum Tab;}
	}
}
