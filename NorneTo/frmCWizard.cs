/*
 * Runs a company setup wizard as a modal dialog that shows one step control at a time inside a
 * body panel. The route is a fixed array of step values plus a current index. Next asks
 * DoTransition to validate and save the current step, and to write the steps that follow into the
 * array. Those steps depend on the intro choice, the licensed features and the database state.
 * After that the index advances and the screen is redrawn. Steps that commit work are overwritten
 * with a marker so Previous cannot return to them, and Finish is enabled only when the slot after
 * the current step holds the end marker.
 */
using System;
using System.Data.SqlClient;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using QuaroTo;
using WellaRia;
using NorneTo;
using PelreTia;
using PrisaTia;
using WelleFen;

#pragma warning disable 0612 // ignore obsolete

namespace NorneTo
{
	public class frmCWizard : System.Windows.Forms.Form
	{
		/// <summary>
		/// The numeric value of S0Intro through S9Misc (0 to 9) is used by ShowCurrentStep to pick
		/// ctlS0 through ctlS9, so these ten must keep their order and stay first.
		/// </summary>
		private enum StepEnum
		{
			S0Intro,
			S1Product,
			S2Company,
			S3Employees,
			S4LeaveTypes,
			S5CommanLeavePlans,
			S6LeavePlans,
			S7LeaveEnrollment,
			S8Benefits,
			S9Misc,
			/// <summary>
			/// Marks the end of the route; when the slot after the current one holds it, Finish
			/// replaces Next and Close.
			/// </summary>
			Sentinel,
			/// <summary>
			/// Placeholder for the slot after the last decided step; DoTransition overwrites it
			/// when it pushes the next steps.
			/// </summary>
			NextTBD,
			/// <summary>
			/// Written over a step once its work is committed; ShowCurrentStep disables Previous
			/// when the slot before the current one holds it.
			/// </summary>
			PreviousUnavailable
		};
		/// <summary>
		/// Carries the inputs and results of the work done before the leave enrollment step, so
		/// that Work can be handed to the busy dialog as a parameterless delegate; on failure the
		/// result arrays stay null and Exception is set instead.
		/// </summary>
		private class PrepareStep7
		{
			public bool CreateRandomLeaveData;
			public string ConnectionString;
			public WellaRia.LeaveTypeSelect[] Types;
			public WellaRia.AccrualSummary[][] Accrual;
			public WellaRia.LAPEnrollment[] LAPEnrollment;
			public WellaRia.LeavePlanX[] LeavePlans;
			/// <summary>
			/// Read and written under a lock on the instance; Work stores any exception here
			/// instead of letting it escape, and the caller rethrows it after the busy dialog
			/// returns.
			/// </summary>
			private Exception m_oException = null;
			public Exception Exception
				{
				get {lock (this) {return m_oException;}}
				set {lock (this) {m_oException = value;}}
				}
			/// <summary>
			/// Random leave data, when asked for, is committed in its own transaction before
			/// Prequery runs on the same connection, so the loaded enrollment data includes the
			/// generated records.
			/// </summary>
			public void Work()
				{
				try
					{
					using (SqlConnection oConnection = Data.OpenConnection(this.ConnectionString))
						{
						if (this.CreateRandomLeaveData)
							{
							SqlTransaction oTransaction = oConnection.BeginTransaction();
							try
								{
								WellaRia.EmployeeLeaves.CreateRandomData(oTransaction);
								oTransaction.Commit();
								}
							catch
								{
								// Rollback errors are ignored so the original exception is the one
								// rethrown; the outer catch then stores it in Exception.
								try{oTransaction.Rollback();}catch{}
								throw;
								}
							}
						ctlCWiz7LeaveEnrollment.Prequery(oConnection, out this.Types, out this.Accrual, out this.LAPEnrollment, out this.LeavePlans);
						}
					}
				catch (Exception oException)
					{
					this.Exception = oException;
					}
				}
			}
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button btnPrevious;
		private System.Windows.Forms.Button btnNext;
		private System.Windows.Forms.Button btnClose;
		private Global m_oGlobal;
		private System.Windows.Forms.Button btnFinish;
		private System.Windows.Forms.Panel pnlBody;
		/// <summary>
		/// Slot i holds the step shown at index i; PushStep and PushSteps fill slots ahead of the
		/// current index. Unwritten slots hold the default value, S0Intro, and with 20 entries no
		/// route can reach past index 19.
		/// </summary>
		private StepEnum[] m_iSteps = new StepEnum[20];
		private ctlCWiz4LeaveTypes ctlS4;
		private ctlCWiz1Product ctlS1;
		private ctlCWiz0Intro ctlS0;
		private ctlCWiz5CommonLeavePlans ctlS5;
		private ctlCWiz6LeavePlans ctlS6;
		private ctlCWiz7LeaveEnrollment ctlS7;
		private NorneTo.ctlCWiz8Benefits ctlS8;
		private NorneTo.ctlCWiz9Misc ctlS9;
		private NorneTo.ctlCWiz2Company ctlS2;
		/// <summary>
		/// Trace of pushes and of steps made unavailable; it only grows, and it becomes the message
		/// of the exception DoTransition throws for an unhandled step.
		/// </summary>
		private System.Text.StringBuilder m_oHistory = new System.Text.StringBuilder();
		private int m_iStepIndex;
		/// <summary>
		/// Set to true once the product step has been saved, and never reset here.
		/// </summary>
		public bool FeaturesChanged;
		private NorneTo.ctlCWiz3Employees ctlS3;
		private System.ComponentModel.Container components = null;
		public frmCWizard()
			{
			InitializeComponent();
			}
		/// <summary>
		/// Resets the route to the intro followed by NextTBD, then shows the wizard only if the
		/// current user owns the database; the product step is requeried on the same connection
		/// used for that check. Every step control is initialised before the first step is drawn,
		/// and the call blocks until the dialog closes.
		/// </summary>
		public void ShowDialog(System.Windows.Forms.Form owner, QuaroTo.Global global)
			{
			this.m_iSteps[0] = StepEnum.S0Intro;
			this.m_iSteps[1] = StepEnum.NextTBD;
			this.m_iStepIndex = 0;
			this.m_oGlobal = global;
			bool bCanYouCreateCompanies;
			using (SqlConnection oConnection = m_oGlobal.OpenConnection())
				{
				bCanYouCreateCompanies = WellaRia.Permissions.IsCurrentUserDBOwner(oConnection);
				if (bCanYouCreateCompanies)
					{
					this.ctlS1.Requery(oConnection);
					}
				}
			if (bCanYouCreateCompanies)
				{
				this.ctlS0.Init(m_oGlobal);
				this.ctlS1.Init(m_oGlobal);
				this.ctlS2.Init(m_oGlobal);
				this.ctlS3.Init(m_oGlobal);
				this.ctlS4.Init(m_oGlobal);
				// The common leave plans control is the only one given just the connection string.
				this.ctlS5.Init(m_oGlobal.ConnectionString);
				this.ctlS6.Init(m_oGlobal);
				this.ctlS7.Init(m_oGlobal);
				this.ctlS8.Init(m_oGlobal);
				this.ctlS9.Init(m_oGlobal);
				ShowCurrentStep();
				base.ShowDialog(owner);
				}
			else
				{
				StandardMsgs.Warn(owner, "Only administrators can run the company setup wizard.", "Permission Denied");
				}
			}
		public bool ChangedPeople{get{return this.ctlS3.Saved;}}
		/// <summary>
		/// Runs any lazy requery, hides every step control, and then stretches the current one over
		/// the body panel. The current slot must hold S0Intro through S9Misc because its value
		/// indexes ctlSteps, and the slot after it must exist for the Finish check.
		/// </summary>
		private void ShowCurrentStep()
			{
			StepEnum step = this.m_iSteps[this.m_iStepIndex];
			MaybeRequeryStep(step);
			ctlS0.Visible = false;
			ctlS1.Visible = false;
			ctlS2.Visible = false;
			ctlS3.Visible = false;
			ctlS4.Visible = false;
			ctlS5.Visible = false;
			ctlS6.Visible = false;
			ctlS7.Visible = false;
			ctlS8.Visible = false;
			ctlS9.Visible = false;
			Control[] ctlSteps = {ctlS0, ctlS1, ctlS2, ctlS3, ctlS4, ctlS5, ctlS6, ctlS7, ctlS8, ctlS9};
			Control controlToShow = ctlSteps[(int)step];
			controlToShow.Location = new Point(0, 0);
			controlToShow.Size = new Size(this.pnlBody.Width, this.pnlBody.Height);
			controlToShow.Visible = true;
			// Previous stays disabled at the first step, or when the step before was made
			// unavailable.
			if (this.m_iStepIndex == 0)
				{
				this.btnPrevious.Enabled = false;
				}
			else if (this.m_iSteps[this.m_iStepIndex-1] == StepEnum.PreviousUnavailable)
				{
				this.btnPrevious.Enabled = false;
				}
			else
				{
				this.btnPrevious.Enabled = true;
				}
			// Example: route [S0, S1, S2, S3, S9, Sentinel] at index 4 enables Finish and disables
			// Next and Close, because slot 5 holds Sentinel.
			bool bFinishable = this.m_iSteps[this.m_iStepIndex + 1] == StepEnum.Sentinel;
			this.btnFinish.Enabled = bFinishable;
			this.btnNext.Enabled = !bFinishable;
			this.btnClose.Enabled = !bFinishable;
			}
		/// <summary>
		/// Goes back without calling DoTransition, so nothing on the current step is validated or
		/// saved.
		/// </summary>
		private void btnPrevious_Click(object sender, System.EventArgs e)
			{
			this.m_iStepIndex--;
			ShowCurrentStep();
			}
		private void btnClose_Click(object sender, System.EventArgs e)
			{
			this.Close();
			}
		/// <summary>
		/// Confirmation is asked only when Finish is disabled and the intro is not on screen, and
		/// No cancels the close. On every other path, including Finish, the intro's startup choice
		/// is stored as a company flag.
		/// </summary>
		private void frmCWizard_Closing(object sender, System.ComponentModel.CancelEventArgs e)
			{
			DialogResult eResult = DialogResult.Yes;
			if (!this.btnFinish.Enabled && this.m_iSteps[this.m_iStepIndex] != StepEnum.S0Intro)
				{
				eResult = StandardMsgs.Ask(this, "Are you sure you want to close without completing the setup wizard?", "Stop Company Setup?");
				}
			if (eResult == DialogResult.No)
				{
				e.Cancel = true;
				}
			else
				{
				this.m_oGlobal.SetFlag(WellaRia.CompanyFlagEnum.ShowWizOnStartup, this.ctlS0.ShowOnStartup);
				}
			}
		/// <summary>
		/// The close that follows asks nothing, because Finish is enabled only on the last step.
		/// </summary>
		private void btnFinish_Click(object sender, System.EventArgs e)
			{
			if (DoTransition())
				{
				this.Close();
				}
			}
		/// <summary>
		/// The index moves only after DoTransition succeeds, which means the slot after the current
		/// one has been written by then.
		/// </summary>
		private void btnNext_Click(object sender, System.EventArgs e)
			{
			if (DoTransition())
				{
				this.m_iStepIndex++;
				ShowCurrentStep();
				}
			}
		/// <summary>
		/// Only the leave types step is handled: it is loaded once, on first display, with leave
		/// type required when the state FMLA extra is set and with preload on.
		/// </summary>
		private void MaybeRequeryStep(StepEnum step)
			{
			FeatureEnum eFeatures;
			FeatureXtraEnum eExtras;
			ctlS1.GetFeatures(out eFeatures, out eExtras);
			switch(step)
				{
				case StepEnum.S4LeaveTypes:
					if (!ctlS4.Requeried)
						{
						bool bTypeOfLeaveRequired = ((eExtras & FeatureXtraEnum.StateFMLA) != 0);
						ctlS4.Requery(bTypeOfLeaveRequired, true);
						}
					break;
				}
			}
		/// <summary>
		/// Returns false to keep the user on the current step. iAdvanceStepBy holds the index of
		/// the last filled slot and starts at the current index; each push writes the slot after
		/// it. Every case ends with goto case S7LeaveEnrollment, which just breaks.
		/// </summary>
		private bool DoTransition()
			{
			bool bRetval = true;
			StepEnum eStep = this.m_iSteps[this.m_iStepIndex];
			FeatureEnum eFeatures;
			FeatureXtraEnum eExtras;
			// Features are read from the product step before any case runs, so every case sees the
			// choices currently held there.
			this.ctlS1.GetFeatures(out eFeatures, out eExtras);
			int iAdvanceStepBy = this.m_iStepIndex;
			switch (eStep)
				{
				case StepEnum.S0Intro:
					if (this.ctlS0.Selection == CWizIntroSelectionEnum.Cancel)
						{
						// Cancel closes the dialog from inside the transition; returning false
						// keeps btnNext_Click from advancing.
						this.Close();
						bRetval = false;
						break;
						}
					else if (this.ctlS0.Selection == CWizIntroSelectionEnum.NewCompany)
						{
						// Example: at index 0 this fills slots 1 to 4 with S1Product, S2Company,
						// S3Employees and NextTBD; the non-ref overload leaves iAdvanceStepBy
						// unchanged.
						this.PushSteps(this.m_iStepIndex, new StepEnum[] {StepEnum.S1Product, StepEnum.S2Company, StepEnum.S3Employees, StepEnum.NextTBD});
						}
					else if (this.ctlS0.Selection == CWizIntroSelectionEnum.Trial)
						{
						this.PushSteps(this.m_iStepIndex, new StepEnum[] {StepEnum.S1Product, StepEnum.S2Company, StepEnum.S3Employees, StepEnum.NextTBD});
						}
					goto case StepEnum.S7LeaveEnrollment;
				case StepEnum.S1Product:
					// For a licensed product, an upgrade notice may be shown first. Features
					// outside the product are then removed and written back to the product step,
					// and the extras are cleared without time and attendance. Trial licenses keep
					// every selected feature.
					if (!m_oGlobal.License.IsTrial())
						{
						string sReason;
						ProductEnum eUpgradeTo;
						bool bShouldAsk = WellaRia.Products.ShouldUpgradeProduct(m_oGlobal.License.ProductID, eFeatures, out sReason, out eUpgradeTo);
						if (bShouldAsk)
							{
							using (frmShouldUpgrade frmNotice = new frmShouldUpgrade())
								{
								frmNotice.ShowDialog(this, m_oGlobal, "Upgrade Notice", sReason, m_oGlobal.License.ProductID, eUpgradeTo);
								}
							}
						eFeatures = WellaRia.Products.RemoveUnlicensedFeatures(eFeatures, m_oGlobal.License.ProductID);
						if ((eFeatures & FeatureEnum.TimeAttendance) == 0)
							{
							eExtras = 0;
							}
						this.ctlS1.SetFeatures(eFeatures, eExtras);
						}
					this.ctlS1.Save();
					this.FeaturesChanged = true;
					// New steps go after company and employees: with the product step at index 1,
					// slots 2 and 3 keep S2Company and S3Employees, and pushing starts after slot
					// 3.
					iAdvanceStepBy = this.m_iStepIndex + 2;
					if ((eFeatures & FeatureEnum.TimeAttendance) != 0)
						{
						StepEnum[] iSteps = {StepEnum.S4LeaveTypes, StepEnum.NextTBD};
						// The non-ref PushSteps does not move iAdvanceStepBy, so it is advanced by
						// hand: from 3, S4LeaveTypes lands in slot 4 and NextTBD in slot 5. The
						// rest of the route is decided at the leave types step.
						this.PushSteps(iAdvanceStepBy, iSteps);
						iAdvanceStepBy += iSteps.Length;
						}
					else
						{
						// Without time and attendance the route goes to benefits if tracked, then
						// misc and Sentinel, e.g. slots 4 S8Benefits, 5 S9Misc and 6 Sentinel.
						PushStepOnAndAfterBenefits(ref iAdvanceStepBy, eFeatures);
						}
					// Company, misc and benefits steps are reloaded for the final feature set each
					// time the product step is passed.
					this.ctlS2.Requery(((eFeatures & FeatureEnum.Benefits) != 0), ((eFeatures & FeatureEnum.Payroll) != 0));
					this.ctlS9.Requery(eFeatures);
					this.ctlS8.Requery(((eFeatures & FeatureEnum.Benefits) != 0));
					goto case StepEnum.S7LeaveEnrollment;
				case StepEnum.S2Company:
					bool bValid;
					using (SqlConnection oConnection = m_oGlobal.OpenConnection())
						{
						// The company step is saved only if the required division, department,
						// shift and location records exist; the check and the save share one
						// connection.
						bValid = WellaRia.Employees.DoRequiredObjectsExist(oConnection);
						if (bValid)
							{
							ctlS2.Save(oConnection);
							}
						}
					if (bValid)
						{
						// The employees step is loaded only once, so going back to the company
						// step keeps edits already made on the employees step.
						if (!this.ctlS3.Requeried)
							{
							ctlS3.Requery();
							}
						}
					else
						{
						StandardMsgs.Warn(this, 
							"You must enter at least one division, department, shift, and location. " +
							"If your company does not use divisions then enter your company name or something " +
							"else that applies to every employee.", 
							"Cannot Enter Employees");
						bRetval = false;
						}
					goto case StepEnum.S7LeaveEnrollment;
				case StepEnum.S3Employees:
					bRetval = this.ctlS3.Save();
					// Leave records are replaced only when leave tracking is in the route, that
					// is, when the next slot holds S4LeaveTypes.
					if (bRetval && m_iSteps[this.m_iStepIndex + 1] == StepEnum.S4LeaveTypes)
						{
						string sTitle = "Delete All Leave Records?";
						string sWarning;
						DialogResult eDialog;
						// For a new company the question is skipped, with Yes assumed, when the
						// database does not accrue leave automatically; any other selection is
						// always asked.
						if (this.ctlS0.Selection == CWizIntroSelectionEnum.NewCompany)
							{
							using (SqlConnection oConnection = m_oGlobal.OpenConnection())
								{
								bool bAccrual = WellaRia.EmployeeLeaves.IsAutomaticallyAccrued(oConnection);
								if (bAccrual)
									{
									sWarning = "Do you want to continue? The system will clear all current leave and attendance records.";
						 			eDialog = StandardMsgs.Ask(this, sWarning, sTitle);
									}
								else
									{
									eDialog = DialogResult.Yes;
									}
								}
							}
						else
							{
							sWarning = "Do you want to continue? The system will replace the current leave and attendance records with examples.";
						 	eDialog = StandardMsgs.Ask(this, sWarning, sTitle);
							}
						if (eDialog == DialogResult.Yes)
							{
							using (frmBusyMessage dialog = new frmBusyMessage())
								{
								dialog.ShowDialog(this, new ObjectDelegate(NukeLeave), new object[]{m_oGlobal.ConnectionString, eExtras}, "Creating leave examples...");
								}
							if (this.ctlS0.Selection == CWizIntroSelectionEnum.NewCompany)
								{
								using (SqlConnection oConnection = m_oGlobal.OpenConnection()) WellaRia.Company.SetSample(oConnection, false);
								}
							// Once leave data is rebuilt, the employees step cannot be revisited.
							MakeCurrentStepUnavailable();
							}
						else
							{
							bRetval = false;
							goto case StepEnum.S7LeaveEnrollment;
							}
						// The leave types step is loaded here after the rebuild, so
						// MaybeRequeryStep skips it; preload is asked for a new company only.
						bool bRequired = ((eExtras & FeatureXtraEnum.StateFMLA) != 0);
						bool bPreload = (this.ctlS0.Selection == CWizIntroSelectionEnum.NewCompany);
						ctlS4.Requery(bRequired, bPreload);
						}
					goto case StepEnum.S7LeaveEnrollment;
				case StepEnum.S4LeaveTypes:
					if (ctlS4.IsEmpty)
						{
						DialogResult eResult = StandardMsgs.Ask(this, "Do you want to disable leave tracking? Unless you want to disable leave tracking, you must add at least one type of leave.", "Disable Leave Tracking?");
						if (eResult == DialogResult.Yes)
							{
							// Yes turns off time and attendance and clears every extra; the route
							// then continues with benefits, misc and Sentinel pushed after the
							// current slot.
							this.ctlS1.SetFeatures(eFeatures & (~FeatureEnum.TimeAttendance), FeatureXtraEnum.None);
							this.ctlS1.Save();
							}
						else
							{
							bRetval = false;
							}
						}
					else
						{
						this.ctlS4.Save();
						int iPayrollPeriodID = this.m_oGlobal.CompanySettings.PayrollPeriodID;
						// Only the low byte of the payroll period ID is used as the period rule,
						// e.g. an ID of 0x0103 gives rule value 3.
						PeriodEnum ePeriodRule = (PeriodEnum)(iPayrollPeriodID & 0xFF);
						int iSeconds;
						using (SqlConnection oConnection = m_oGlobal.OpenConnection())
							{
							iSeconds = WellaRia.Periods.Select(oConnection, ePeriodRule).Seconds;
							}
						// When the common plans step has nothing to ask, two default plans are
						// created here instead, in one transaction with factors 1.0 and 0.5.
						bool bNeedsPlans = ctlS5.Requery(iPayrollPeriodID, iSeconds);
						if (bNeedsPlans)
							{
							PushStep(ref iAdvanceStepBy, StepEnum.S5CommanLeavePlans);
							}
						else
							{
							using (SqlConnection oConnection = m_oGlobal.OpenConnection())
								{
								SqlTransaction oTransaction = oConnection.BeginTransaction();
								try
									{
									WelleFen.NullableInt iDefaultInt = WelleFen.NullableInt.Null;
									WellaRia.LeavePlans.AutoCreateOne(oTransaction, "Full Time", "Full Time", false, 0x5802, iDefaultInt, iDefaultInt, iDefaultInt, iDefaultInt, iDefaultInt, iDefaultInt, iDefaultInt, iDefaultInt, iDefaultInt, iDefaultInt, iDefaultInt, 1.0m);
									WellaRia.LeavePlans.AutoCreateOne(oTransaction, "Part Time", "Part Time", false, 0x5802, iDefaultInt, iDefaultInt, iDefaultInt, iDefaultInt, iDefaultInt, iDefaultInt, iDefaultInt, iDefaultInt, iDefaultInt, iDefaultInt, iDefaultInt, .5m);
									oTransaction.Commit();
									}
								catch
									{
									try{oTransaction.Rollback();}catch{}
									throw;
									}
								}
							MakeCurrentStepUnavailable();
							this.ctlS6.Requery();
							}
						PushStep(ref iAdvanceStepBy, StepEnum.S6LeavePlans);
						using (SqlConnection oConnection = m_oGlobal.OpenConnection())
							{
							int iEmployees = WellaRia.Employees.Count(oConnection);
							// The enrollment step is added only when at least one employee exists.
							if (iEmployees > 0)
								{
								PushStep(ref iAdvanceStepBy, StepEnum.S7LeaveEnrollment);
								}
							}
						}
					// Example: from index 4, with plans needed, some employees and no benefits
					// tracking, slots 5 to 9 become S5, S6, S7, S9Misc and Sentinel.
					if (bRetval)
						{
						PushStepOnAndAfterBenefits(ref iAdvanceStepBy, eFeatures);
						}
					goto case StepEnum.S7LeaveEnrollment;
				case StepEnum.S5CommanLeavePlans:
					bRetval = this.ctlS5.ValidateInput();
					if (bRetval)
						{
						using (SqlConnection oConnection = m_oGlobal.OpenConnection())
							{
							SqlTransaction oTransaction = oConnection.BeginTransaction();
							try
								{
								this.ctlS5.Save(oTransaction);
								oTransaction.Commit();
								}
							catch
								{
								try{oTransaction.Rollback();}catch{}
								throw;
								}
							}
						// The leave plans step is reloaded so it shows the plans just committed.
						ctlS6.Requery();
						MakeCurrentStepUnavailable();
						}
					goto case StepEnum.S7LeaveEnrollment;
				case StepEnum.S6LeavePlans:
					// True only for a trial setup; only then is random leave data created and this
					// step locked afterwards.
					bool bReal = this.ctlS0.Selection == CWizIntroSelectionEnum.Trial;
					PrepareStep7 oPrepare7 = new PrepareStep7();
					oPrepare7.CreateRandomLeaveData = bReal;
					oPrepare7.ConnectionString = m_oGlobal.ConnectionString;
					string sMessage;
					if (bReal)
						{
						sMessage = "Creating leave examples for each employee...";
						}
					else
						{
						sMessage = "Listing accrual for each employee...";
						}
					using (frmBusyMessage dialog = new frmBusyMessage())
						{
						// Exceptions from Work are caught inside Work, so they are checked and
						// wrapped here after the dialog returns.
						dialog.ShowDialog(this, new VoidDelegate(oPrepare7.Work), sMessage);
						}
					Exception oException = oPrepare7.Exception;
					if (oException != null)
						{
						throw new ApplicationException(oException.Message, oException);
						}
					this.ctlS7.Requery(oPrepare7.Types, oPrepare7.Accrual, oPrepare7.LAPEnrollment, oPrepare7.LeavePlans);
					if (bReal)
						{
						MakeCurrentStepUnavailable();
						}
					goto case StepEnum.S7LeaveEnrollment;
				// These steps save nothing on leaving and serve as the shared exit of every case
				// above.
				case StepEnum.S7LeaveEnrollment:
				case StepEnum.S8Benefits:
				case StepEnum.S9Misc:
					break;
				// Reached for Sentinel, NextTBD or PreviousUnavailable.
				default:
					throw new ApplicationException("Unhandeled case: " + this.m_oHistory.ToString());
				}
			return bRetval;
			}
		/// <summary>
		/// arg must be an object array holding the connection string and the extras. All leave
		/// types are deleted, then the defaults are recreated for those extras and the product
		/// step's state, on a connection opened here.
		/// </summary>
		private void NukeLeave(object arg)
			{
			object[] al = (object[])arg;
			string sConnection = (string)al[0];
			FeatureXtraEnum eExtras = (FeatureXtraEnum)al[1];
			using (SqlConnection oConnection = Data.OpenConnection(sConnection))
				{
				LeaveTypes.Nuke(oConnection);
				CreateTypesOfLeave(oConnection, eExtras, this.ctlS1.StateID);
				}
			}
		/// <summary>
		/// Example: from 3 with benefits tracking, slots 4, 5 and 6 get S8Benefits, S9Misc and
		/// Sentinel, and lastGoodStep ends at 6.
		/// </summary>
		private void PushStepOnAndAfterBenefits(ref int lastGoodStep, FeatureEnum features)
			{
			if ((features & FeatureEnum.BenefitsTracking) != 0)
				{
				PushStep(ref lastGoodStep, StepEnum.S8Benefits);
				}
			PushStep(ref lastGoodStep, StepEnum.S9Misc);
			PushStep(ref lastGoodStep, StepEnum.Sentinel);
			}
		/// <summary>
		/// One leave type is inserted per selected extra, plus the paid and unpaid types that are
		/// always added. All inserts share one transaction, committed at the end or rolled back on
		/// any failure before rethrowing.
		/// </summary>
		private void CreateTypesOfLeave(SqlConnection openConnection, FeatureXtraEnum extras, int stateID)
			{
			SqlTransaction oTransaction = openConnection.BeginTransaction();
			try
				{
				bool bAddedPaidLeave = false;
				if ((extras & FeatureXtraEnum.VacationLeave) == FeatureXtraEnum.VacationLeave)
					{
					WellaRia.LeaveTypes.Insert(oTransaction, "Vacation", "VAC", LeaveTypeFlagEnum.Paid|LeaveTypeFlagEnum.DEFAULT_SUI|LeaveTypeFlagEnum.DEFAULT_VACATION|LeaveTypeFlagEnum.UNITS_USER, NullableInt.Null, NullableInt.Null);
					bAddedPaidLeave = true;
					}
				if ((extras & FeatureXtraEnum.PTOLeave) == FeatureXtraEnum.PTOLeave)
					{
					WellaRia.LeaveTypes.Insert(oTransaction, "PTO", "PTO", LeaveTypeFlagEnum.Paid|LeaveTypeFlagEnum.DEFAULT_SUI|LeaveTypeFlagEnum.DEFAULT_VACATION|LeaveTypeFlagEnum.UNITS_USER, NullableInt.Null, NullableInt.Null);
					bAddedPaidLeave = true;
					}
				if ((extras & FeatureXtraEnum.AnnualLeave) == FeatureXtraEnum.AnnualLeave)
					{
					WellaRia.LeaveTypes.Insert(oTransaction, "Annual", "ANN", LeaveTypeFlagEnum.Paid|LeaveTypeFlagEnum.DEFAULT_SUI|LeaveTypeFlagEnum.DEFAULT_VACATION|LeaveTypeFlagEnum.UNITS_USER, NullableInt.Null, NullableInt.Null);
					bAddedPaidLeave = true;
					}
				if ((extras & FeatureXtraEnum.SickLeave) == FeatureXtraEnum.SickLeave)
					{
					WellaRia.LeaveTypes.Insert(oTransaction, "Sick Leave", "SIC", LeaveTypeFlagEnum.Paid|LeaveTypeFlagEnum.DEFAULT_SUI|LeaveTypeFlagEnum.UNITS_USER, NullableInt.Null, NullableInt.Null);
					bAddedPaidLeave = true;
					}
				if ((extras & FeatureXtraEnum.PersonalLeave) == FeatureXtraEnum.PersonalLeave)
					{
					WellaRia.LeaveTypes.Insert(oTransaction, "Personal Leave", "PERS", LeaveTypeFlagEnum.Paid|LeaveTypeFlagEnum.DEFAULT_SUI|LeaveTypeFlagEnum.UNITS_USER, NullableInt.Null, NullableInt.Null);
					bAddedPaidLeave = true;
					}
				// Example: extras with only sick leave name the generic type Other Paid Leave;
				// with no paid extras before this point it is named Paid Leave.
				string sOtherNameToUse = (bAddedPaidLeave) ? "Other Paid Leave" : "Paid Leave";
				WellaRia.LeaveTypes.Insert(oTransaction, sOtherNameToUse, "PAID", LeaveTypeFlagEnum.Paid|LeaveTypeFlagEnum.DEFAULT_SUI, NullableInt.Null, NullableInt.Null);
				WellaRia.LeaveTypes.Insert(oTransaction, "Unpaid Leave", "UNPD", LeaveTypeFlagEnum.DEFAULT_SUI, NullableInt.Null, NullableInt.Null);
				if ((extras & FeatureXtraEnum.STD) == FeatureXtraEnum.STD)
					{
					WellaRia.LeaveTypes.Insert(oTransaction, "STD", "STD", LeaveTypeFlagEnum.DEFAULT_DEPEND, NullableInt.Null, NullableInt.Null);
					}
				if ((extras & FeatureXtraEnum.LTD) == FeatureXtraEnum.LTD)
					{
					WellaRia.LeaveTypes.Insert(oTransaction, "LTD", "LTD", LeaveTypeFlagEnum.DEFAULT_DEPEND, NullableInt.Null, NullableInt.Null);
					}
				if ((extras & FeatureXtraEnum.WorkComp) == FeatureXtraEnum.WorkComp)
					{
					WellaRia.LeaveTypes.Insert(oTransaction, "Work Comp", "WKCP", LeaveTypeFlagEnum.DEFAULT_DEPEND, NullableInt.Null, NullableInt.Null);
					}
				if ((extras & FeatureXtraEnum.ProfessionalLeave) == FeatureXtraEnum.ProfessionalLeave)
					{
					WellaRia.LeaveTypes.Insert(oTransaction, "Professional", "PROF", LeaveTypeFlagEnum.Paid|LeaveTypeFlagEnum.DEFAULT_SUI, NullableInt.Null, NullableInt.Null);
					bAddedPaidLeave = true;
					}
				if ((extras & FeatureXtraEnum.FederalFMLA) == FeatureXtraEnum.FederalFMLA)
					{
					WellaRia.LeaveTypes.Insert(oTransaction, "FMLA", "FMLA", LeaveTypeFlagEnum.UNITS_USER|LeaveTypeFlagEnum.DEFAULT_DEPEND, NullableInt.Int(0x9802), NullableInt.Int(0x1A5E00));
					}
				if ((extras & FeatureXtraEnum.StateFMLA) == FeatureXtraEnum.StateFMLA)
					{
					WellaRia.LeaveTypes.InsertStateFML(oTransaction, stateID);
					}
				oTransaction.Commit();
				}
			catch
				{
				try
					{
					oTransaction.Rollback();
					}
				catch
					{
					}
				throw;
				}
			}
		/// <summary>
		/// Writes nextStep into the slot after lastGoodStep and advances lastGoodStep to it,
		/// logging the steps before the current index and the push to the trace; errors in the
		/// logging loop are swallowed.
		/// </summary>
		private void PushStep(ref int lastGoodStep, StepEnum nextStep)
			{
			m_oHistory.Append("<STACKBEFORE>");
			try
				{
				for (int i = 0 ; i < this.m_iStepIndex ; i++)
					{
					m_oHistory.Append(this.m_iSteps[i].ToString());
					m_oHistory.Append(",");
					}
				}
			catch
				{}
			m_oHistory.Append("<STACKBEFORE/>");
			this.m_iSteps[lastGoodStep+1] = nextStep;
			lastGoodStep = lastGoodStep + 1;
			m_oHistory.Append("Pushed ");
			m_oHistory.Append(nextStep.ToString());
			m_oHistory.Append(" lastGoodStep=");
			m_oHistory.Append(lastGoodStep.ToString());
			}
		private void MakeCurrentStepUnavailable()
			{
			m_oHistory.Append("<NOWUNAVAILABLE>");
			m_oHistory.Append(this.m_iSteps[this.m_iStepIndex].ToString());
			m_oHistory.Append(" ");
			m_oHistory.Append(this.m_iStepIndex.ToString());
			m_oHistory.Append("<NOWUNAVAILABLE/>");
			// Must run before the index is advanced, so that on the next step ShowCurrentStep
			// finds this marker in the previous slot.
			m_iSteps[this.m_iStepIndex] = StepEnum.PreviousUnavailable;
			}
		/// <summary>
		/// lastGoodStep is passed by value, so the caller's index does not move.
		/// </summary>
		private void PushSteps(int lastGoodStep, StepEnum[] nextSteps)
			{
			PushSteps(ref lastGoodStep, nextSteps);
			}
		/// <summary>
		/// Fills slots lastGoodStep+1 to lastGoodStep+length in order and leaves lastGoodStep on
		/// the last one; unlike PushStep, nothing goes to the trace.
		/// </summary>
		private void PushSteps(ref int lastGoodStep, StepEnum[] nextSteps)
			{
			int size = nextSteps.Length;
			for (int i = 0 ; i < size ; i++)
				{
				m_iSteps[lastGoodStep+i+1] = nextSteps[i];
				}
			lastGoodStep += size;
			}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Child components are released only on an explicit Dispose, not during finalization.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
			{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmCWizard));
			this.panel1 = new System.Windows.Forms.Panel();
			this.btnFinish = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.btnPrevious = new System.Windows.Forms.Button();
			this.btnNext = new System.Windows.Forms.Button();
			this.pnlBody = new System.Windows.Forms.Panel();
			this.ctlS3 = new ctlCWiz3Employees();
			this.ctlS2 = new ctlCWiz2Company();
			this.ctlS9 = new ctlCWiz9Misc();
			this.ctlS8 = new NorneTo.ctlCWiz8Benefits();
			this.ctlS7 = new ctlCWiz7LeaveEnrollment();
			this.ctlS6 = new ctlCWiz6LeavePlans();
			this.ctlS5 = new ctlCWiz5CommonLeavePlans();
			this.ctlS4 = new ctlCWiz4LeaveTypes();
			this.ctlS1 = new ctlCWiz1Product();
			this.ctlS0 = new ctlCWiz0Intro();
			this.panel1.SuspendLayout();
			this.pnlBody.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.btnFinish,
																				 this.btnClose,
																				 this.btnPrevious,
																				 this.btnNext});
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 566);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(608, 40);
			this.panel1.TabIndex = 0;
			// 
			// btnFinish
			// 
			this.btnFinish.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnFinish.Enabled = false;
			this.btnFinish.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnFinish.Location = new System.Drawing.Point(504, 8);
			this.btnFinish.Name = "btnFinish";
			this.btnFinish.Size = new System.Drawing.Size(96, 24);
			this.btnFinish.TabIndex = 115;
			this.btnFinish.Text = "&Finish";
			this.btnFinish.Click += new System.EventHandler(this.btnFinish_Click);
			// 
			// btnClose
			// 
			this.btnClose.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnClose.Location = new System.Drawing.Point(400, 8);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(96, 24);
			this.btnClose.TabIndex = 110;
			this.btnClose.Text = "&Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// btnPrevious
			// 
			this.btnPrevious.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnPrevious.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnPrevious.Location = new System.Drawing.Point(192, 8);
			this.btnPrevious.Name = "btnPrevious";
			this.btnPrevious.Size = new System.Drawing.Size(96, 24);
			this.btnPrevious.TabIndex = 100;
			this.btnPrevious.Text = "<< &Previous";
			this.btnPrevious.Click += new System.EventHandler(this.btnPrevious_Click);
			// 
			// btnNext
			// 
			this.btnNext.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnNext.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnNext.Location = new System.Drawing.Point(296, 8);
			this.btnNext.Name = "btnNext";
			this.btnNext.Size = new System.Drawing.Size(96, 24);
			this.btnNext.TabIndex = 105;
			this.btnNext.Text = "&Next >>";
			this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
			// 
			// pnlBody
			// 
			this.pnlBody.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.pnlBody.Controls.AddRange(new System.Windows.Forms.Control[] {
																				  this.ctlS3,
																				  this.ctlS2,
																				  this.ctlS9,
																				  this.ctlS8,
																				  this.ctlS7,
																				  this.ctlS6,
																				  this.ctlS5,
																				  this.ctlS4,
																				  this.ctlS1,
																				  this.ctlS0});
			this.pnlBody.Location = new System.Drawing.Point(0, 8);
			this.pnlBody.Name = "pnlBody";
			this.pnlBody.Size = new System.Drawing.Size(608, 552);
			this.pnlBody.TabIndex = 1;
			// 
			// ctlS3
			// 
			this.ctlS3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlS3.Location = new System.Drawing.Point(80, 376);
			this.ctlS3.Name = "ctlS3";
			this.ctlS3.Size = new System.Drawing.Size(208, 136);
			this.ctlS3.TabIndex = 11;
			// 
			// ctlS2
			// 
			this.ctlS2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlS2.Location = new System.Drawing.Point(40, 72);
			this.ctlS2.Name = "ctlS2";
			this.ctlS2.Size = new System.Drawing.Size(192, 120);
			this.ctlS2.TabIndex = 10;
			// 
			// ctlS9
			// 
			this.ctlS9.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlS9.Location = new System.Drawing.Point(240, 16);
			this.ctlS9.Name = "ctlS9";
			this.ctlS9.Size = new System.Drawing.Size(192, 80);
			this.ctlS9.TabIndex = 8;
			this.ctlS9.Visible = false;
			// 
			// ctlS8
			// 
			this.ctlS8.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlS8.Location = new System.Drawing.Point(296, 344);
			this.ctlS8.Name = "ctlS8";
			this.ctlS8.Size = new System.Drawing.Size(224, 104);
			this.ctlS8.TabIndex = 7;
			this.ctlS8.Visible = false;
			// 
			// ctlS7
			// 
			this.ctlS7.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlS7.Location = new System.Drawing.Point(248, 272);
			this.ctlS7.Name = "ctlS7";
			this.ctlS7.Size = new System.Drawing.Size(240, 112);
			this.ctlS7.TabIndex = 6;
			this.ctlS7.Visible = false;
			// 
			// ctlS6
			// 
			this.ctlS6.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlS6.Location = new System.Drawing.Point(208, 248);
			this.ctlS6.Name = "ctlS6";
			this.ctlS6.Size = new System.Drawing.Size(216, 80);
			this.ctlS6.TabIndex = 5;
			this.ctlS6.Visible = false;
			// 
			// ctlS5
			// 
			this.ctlS5.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlS5.Location = new System.Drawing.Point(184, 192);
			this.ctlS5.Name = "ctlS5";
			this.ctlS5.Size = new System.Drawing.Size(184, 112);
			this.ctlS5.TabIndex = 4;
			this.ctlS5.Visible = false;
			// 
			// ctlS4
			// 
			this.ctlS4.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlS4.Location = new System.Drawing.Point(120, 168);
			this.ctlS4.Name = "ctlS4";
			this.ctlS4.Size = new System.Drawing.Size(208, 96);
			this.ctlS4.TabIndex = 3;
			this.ctlS4.Visible = false;
			// 
			// ctlS1
			// 
			this.ctlS1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlS1.Location = new System.Drawing.Point(24, 32);
			this.ctlS1.Name = "ctlS1";
			this.ctlS1.Size = new System.Drawing.Size(216, 128);
			this.ctlS1.TabIndex = 1;
			this.ctlS1.Visible = false;
			// 
			// ctlS0
			// 
			this.ctlS0.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlS0.Location = new System.Drawing.Point(8, 8);
			this.ctlS0.Name = "ctlS0";
			this.ctlS0.ShowOnStartup = false;
			this.ctlS0.Size = new System.Drawing.Size(264, 128);
			this.ctlS0.TabIndex = 0;
			this.ctlS0.Visible = false;
			// 
			// frmCWizard
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(608, 606);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.pnlBody,
																		  this.panel1});
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(616, 640);
			this.Name = "frmCWizard";
			this.ShowInTaskbar = false;
			this.Text = "Company Setup Wizard";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmCWizard_Closing);
			this.panel1.ResumeLayout(false);
			this.pnlBody.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
