/*
 * Routes main-menu clicks and quick-toolbar buttons to report filter dialogs, MDI child windows
 * and the people grid. Most report handlers create a filter dialog in a using block and show it
 * modally with the shared m_oGlobal context, often preselecting the person taken from
 * GetPersonIDFromForm and a last-month period. The people grid is one long-lived form held in
 * m_oPeopleGridForm that is hidden rather than closed, so its Visible flag serves as the "open"
 * test. MaybeClosePeopleGrid, OpenPeopleGridDefault and OpenPeopleGrid deal with its unsaved
 * changes before hiding or requerying it. Import and the company setup wizard only proceed once
 * the grid, and for the wizard every other visible child, is out of the way.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using PrisaTia;
using WelleFen;

namespace InstantHR
{
	public partial class frmMain : System.Windows.Forms.Form, QuaroTo.IRequeryUserField
	{
		/// <summary>
		/// Opens the timecard filter for the person behind the active form, starting on last month;
		/// mnuTimeCardDetail_Click below makes the identical call.
		/// </summary>
		private void mnuEmployeeDetailTimecardDetail_Click(object sender, System.EventArgs e)
		{
			NullableInt personID = GetPersonIDFromForm();
			using (ZenlaBex.frmFilterEmployeePeriodTimecard frm = new ZenlaBex.frmFilterEmployeePeriodTimecard())
			{
				frm.ShowDialog(this, m_oGlobal, personID, new WellaRia.SelectedPeriodStandard(WellaRia.PeriodOptionEnum.LastMonth));
			}
		}

		private void mnuTimeCardDetail_Click(object sender, System.EventArgs e)
		{
			NullableInt personID = GetPersonIDFromForm();
			using (ZenlaBex.frmFilterEmployeePeriodTimecard frm = new ZenlaBex.frmFilterEmployeePeriodTimecard())
			{
				frm.ShowDialog(this, m_oGlobal, personID, new WellaRia.SelectedPeriodStandard(WellaRia.PeriodOptionEnum.LastMonth));
			}
		}

		private void mnuEmployeeDetailTraining_Click(object sender, System.EventArgs e)
		{
			// The server version is read on a short-lived connection that is disposed before any
			// dialog opens, so no connection stays open while the user works in the dialog.
			int version;
			using (SqlConnection cn = m_oGlobal.OpenConnection())
			{
				version = WellaRia.Company.GetServerVersion(cn);
			}
			// Worked case: a server reporting 151 takes the older employee-profile section path,
			// while 152 or higher opens the advanced training filter with the current person
			// preselected.
			if (version < 152)
			{
				AskEmployee(WellaRia.EmployeeProfileReportSectionEnum.TrainingHistory, "Training");
			}
			else
			{
				NullableInt personID = GetPersonIDFromForm();
				using (ZenlaBex.frmFilterAdvancedTrainingV95 frm = new ZenlaBex.frmFilterAdvancedTrainingV95())
				{
					frm.ShowDialog(this, m_oGlobal, false, personID);
				}
			}
		}

		private void mnuEmployeeDetailUnion_Click(object sender, System.EventArgs e)
		{
			AskEmployee(WellaRia.EmployeeProfileReportSectionEnum.Unions, "Union Membership");
		}

		private void mnuLeaveGrid_Click(object sender, System.EventArgs e)
		{
			// OpenPersonLeave is handed over as an IntDelegate so the leave grid can call back
			// into this form with an integer; the toolbar's leave button makes the same call.
			ZaldeZo.frmLeaveMonster.Show(this, this.m_oGlobal, new IntDelegate(OpenPersonLeave));
		}

		/// <summary>
		/// Dispatches by comparing the clicked button's reference with each toolbar button field in
		/// turn; a button that matches none of them does nothing. Several branches reuse helpers
		/// that menu handlers also call, so changing a helper changes both entry points.
		/// </summary>
		private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			if (e.Button == this.tbOpenPeopleTable)
			{
				OpenPeopleGridDefault();
			}
			else if (e.Button == this.tbOpenLeaveGrid)
			{
				ZaldeZo.frmLeaveMonster.Show(this, this.m_oGlobal, new IntDelegate(OpenPersonLeave));
			}
            else if (e.Button == this.tbExplorer)
            {
                ToggleEmployeesExplorer();
            }
			else if (e.Button == this.tbFindPerson)
			{
				OpenFindPersonForm(false, WellaRia.PersonTabEnum.General);
			}
			else if (e.Button == this.tbAddEmployee)
			{
				AddEmployee(true);
			}
			else if (e.Button == this.tbEnterTardiness)
			{
				AddTardy();
			}
			else if (e.Button == this.tbEnterPaidLeave)
			{
				AddUsedPaidLeave();
			}
			else if (e.Button == this.tbOpenHRFolder)
			{
				OpenFolder();
			}
			else if (e.Button == this.tbCopyHRFolderPath)
			{
				// The path is copied without a message, and the confirmation is then shown
				// separately according to the user settings; mnuCopyFolderToClipboard_Click
				// repeats these two steps.
				string path = this.m_oGlobal.CompanyFolder.CopyPathToClipboardNoMessage(m_oGlobal.UserSettings);
				QuaroTo.Messages.ShowCopiedPathMessage(m_oGlobal.UserSettings, this, path);
			}
            else if (e.Button == this.tbMailMerge)
            {
                MergeDocumentWithRoster();
            }
			else if (e.Button == this.tbEnterTimecards)
			{
				AddTimecards(ZaldeZo.LeaveBatchFormInitEnum.None);
			}
			else if (e.Button == this.tbOpenTasks)
			{
				ListTasks();
			}
			else if (e.Button == this.tbBenefits)
			{
				OpenBenefitsGrid();
			}
		}

		/// <summary>
		/// Keeps a single tasks window among the MDI children: the first frmTasks found is brought
		/// forward and focused, and only when none exists is a new one created and shown with an
		/// empty NullableInt. Unlike IsChildOpen, this search does not look at Visible.
		/// </summary>
		private void ListTasks()
		{
			ApexActivitiesCtls.frmTasks frm = null;
			foreach(Form form in this.MdiChildren)
			{
				if(form is ApexActivitiesCtls.frmTasks)
				{
					frm = (ApexActivitiesCtls.frmTasks)form;
					break;
				}
			}
			if(frm == null)
			{
				frm = new ApexActivitiesCtls.frmTasks();
				frm.Show(this, m_oGlobal, new NullableInt(), true);
			}
			else
			{
				frm.BringToFront();
				frm.Focus();
			}
		}

		private void AddTimecards(ZaldeZo.LeaveBatchFormInitEnum initOption)
		{
			ZaldeZo.frmLeaveBatch.Show(this, m_oGlobal, initOption);
		}

		/// <summary>
		/// Import needs two conditions: no visible person form, and the people grid hidden. If the
		/// user declines to close the grid, MaybeClosePeopleGrid leaves it visible and the handler
		/// ends without a further message.
		/// </summary>
		private void mnuImport_Click(object sender, System.EventArgs e)
		{
			// check if people are open
			if (IsFrmPersonOpen())
			{
				StandardMsgs.Inform("You need to close all of the open people before you can import employees.", "Cannot Import");
				return;
			}

			// check if people grid is open
			MaybeClosePeopleGrid("import employees");

			// check if the people grid was closed
			if (this.m_oPeopleGridForm.Visible == false)
			{
				OpenImportWizard();
			}
		}

		/// <summary>
		/// First offers to close the people grid, then refuses to run the wizard while any visible
		/// MDI child remains, which includes the grid if the user declined, and offers Company
		/// Settings instead.
		/// </summary>
		private void OpenCompanySetupWizard()
		{
			MaybeClosePeopleGrid("open the Company Setup Wizard");

			// check if child form is open
			if (IsChildOpen())
			{
				DialogResult res = StandardMsgs.Ask(this, "You must close all people and reports before you open the Company Setup Wizard. Would you like to open " + "Company Settings instead?", "Cannot Open Company Setup Wizard");
				if (res == DialogResult.Yes)
				{
					OpenCompanySettings();
				}
			}
			else
			{
				using (NorneTo.frmCWizard frm = new NorneTo.frmCWizard())
				{
					frm.ShowDialog(this, this.m_oGlobal);
					// Custom value, server version and owner status are re-read on a fresh
					// connection only when the wizard reports feature changes, and all three are
					// passed to AdjustFeatures together.
					if (frm.FeaturesChanged)
					{
						int customValue;
						int version;
						bool isOwner;
						using (SqlConnection cn = m_oGlobal.OpenConnection())
						{
							customValue = WellaRia.Company.GetCustomValue(cn);
							version = WellaRia.Company.GetServerVersion(cn);
							isOwner = WellaRia.Permissions.IsCurrentUserDBOwner(cn);
						}
						AdjustFeatures(version, customValue, isOwner);
					}
					// The explorer is requeried only when people changed and it is visible; a
					// hidden explorer is left as is.
					if (frm.ChangedPeople && this.ctlPeopleExplorer1.Visible)
					{
						this.ctlPeopleExplorer1.Requery();
					}

				}
			}
		}

		/// <summary>
		/// Returns true at the first visible MDI child and false when there are none; hidden
		/// children, such as a hidden people grid, do not count as open.
		/// </summary>
		private bool IsChildOpen()
		{
			bool childOpen = false;
			foreach(Form form in this.MdiChildren)
			{
				if (form.Visible)
				{
					childOpen = true;
					break;
				}
			}
			return(childOpen);
		}

		/// <summary>
		/// Only visible frmPerson children count, so hidden person forms do not block an import.
		/// </summary>
		private bool IsFrmPersonOpen()
		{
			bool frmPersonOpen = false;
			foreach (Form form in this.MdiChildren)
			{
				if (form is frmPerson && form.Visible)
				{
					frmPersonOpen = true;
					break;
				}
			}
			return frmPersonOpen;
		}

		/// <summary>
		/// Returns nothing; callers find out whether the grid was closed by checking
		/// m_oPeopleGridForm.Visible afterwards. The action text is inserted into the prompt, e.g.
		/// "import employees" gives "You must close the people grid before you can import
		/// employees.".
		/// </summary>
		private void MaybeClosePeopleGrid(string action)
		{
			// check if the people grid form is open
			if(this.m_oPeopleGridForm.Visible)
			{
				DialogResult res;
				// With unsaved changes, Yes saves before hiding; any other answer leaves the grid
				// visible with its changes unsaved. Both branches assign res, so the check below
				// always has an answer to test.
				if(this.m_oPeopleGridForm.Dirty)
				{
					res = StandardMsgs.Ask(this, "You must close the people grid before you can " + action + ". Do you want to save your changes and close it now?", "Close People Grid");
					if(res == DialogResult.Yes)
					{
						this.m_oPeopleGridForm.Save();
					}
				}
				else
				{
					res = StandardMsgs.Ask(this, "You must close the people grid before you can " + action + ". Do you want to close it now?", "Close People Grid");
				}
				if(res == DialogResult.Yes)
				{
					this.m_oPeopleGridForm.Visible = false;
				}
			}
		}

		/// <summary>
		/// Returns true only when the import dialog ends with OK and the people explorer was
		/// visible and has been requeried; a cancelled import returns false and shows nothing.
		/// </summary>
		private bool OpenImportWizard()
		{
			bool fillMdi = false;
			DialogResult res = ObveMex.frmEmployeeImport.ShowDialog(this, m_oGlobal);
			if (res == DialogResult.OK)
			{
				// After a successful import the grid is reopened on the default active-employees
				// template so the imported rows can be checked.
				OpenPeopleGridDefault();
				if (this.ctlPeopleExplorer1.Visible)
				{
					this.ctlPeopleExplorer1.Requery();
					fillMdi = true;
				}

				StandardMsgs.Inform("Successfully imported employees. Use the people grid to verify information or change information. To add more information to the grid, click SELECT COLUMNS / PEOPLE.", "Imported Employees");
			}
			return fillMdi;
		}

		/// <summary>
		/// Builds an in-memory template named "Active Employees (new)" using the Active2 filter and
		/// eight columns, from employee number to status, in that order. When the grid is already
		/// visible the user is asked about saving: Yes saves and then requeries, No requeries
		/// without saving, and Cancel leaves the grid untouched and returns false.
		/// </summary>
		private bool OpenPeopleGridDefault()
		{
			bool success = false;
			// view default template
			WellaRia.ReportTemplate2 template = new WellaRia.ReportTemplate2();
			template.Template = "Active Employees (new)";
			template.Filter = WellaRia.FilterCriteriaEmployees.Active2;
			template.Fields = new WellaRia.ReportTemplateField[]{
					new WellaRia.ReportTemplateField(WellaRia.PeopleFieldEnum.EmployeeNumber),
					new WellaRia.ReportTemplateField(WellaRia.PeopleFieldEnum.FamilyName),
					new WellaRia.ReportTemplateField(WellaRia.PeopleFieldEnum.FirstName),
					new WellaRia.ReportTemplateField(WellaRia.PeopleFieldEnum.Manager),
					new WellaRia.ReportTemplateField(WellaRia.PeopleFieldEnum.LocationName),
					new WellaRia.ReportTemplateField(WellaRia.PeopleFieldEnum.Title),
					new WellaRia.ReportTemplateField(WellaRia.PeopleFieldEnum.WorkCountry),
					new WellaRia.ReportTemplateField(WellaRia.PeopleFieldEnum.Status)
				};

			if (this.m_oPeopleGridForm.Visible) //people grid is open
			{
				this.m_oPeopleGridForm.BringToFront();
				this.m_oPeopleGridForm.Focus();
				WelleFen.SaveChangesResult saveRes = PrisaTia.StandardMsgs.SaveChanges(this.m_oPeopleGridForm, this.m_oPeopleGridForm.Dirty);
				if (saveRes == WelleFen.SaveChangesResult.Yes)
				{
					this.m_oPeopleGridForm.Save();
				}
				if (saveRes != WelleFen.SaveChangesResult.Cancel)
				{
					this.m_oPeopleGridForm.Requery(template);
					// In this branch success is set to true whatever Requery returns; only the
					// hidden-grid branch uses Requery's result.
					success = true;
				}
			}
			else  //people grid is not open
			{
				// Other children's visibility is checked before Requery. Only when none was
				// visible and the requery succeeded is the grid stretched to fill the MDI parent,
				// so it does not cover forms the user already has open.
				bool mdiIsOpen = false;
				foreach (Form form in this.MdiChildren)
				{
					if (form.Visible)
					{
						mdiIsOpen = true;
						break;
					}
				}
				success = this.m_oPeopleGridForm.Requery(template);
				if(success && !mdiIsOpen) WelleFen.WindowUtilities.FillMDIParent(this.m_oPeopleGridForm);
			}
			return(success);
		}

		/// <summary>
		/// Same flow as OpenPeopleGridDefault, but requeries with a saved template ID instead of a
		/// template built in code; Cancel at the save prompt returns false.
		/// </summary>
		private bool OpenPeopleGrid(int templateID)
		{
			bool success = false;
			
			if(this.m_oPeopleGridForm.Visible) //people grid is open
			{
				this.m_oPeopleGridForm.BringToFront();
				this.m_oPeopleGridForm.Focus();
				WelleFen.SaveChangesResult saveRes = PrisaTia.StandardMsgs.SaveChanges(this.m_oPeopleGridForm, this.m_oPeopleGridForm.Dirty);
				if(saveRes == WelleFen.SaveChangesResult.Yes)
				{
					this.m_oPeopleGridForm.Save();
				}
				if(saveRes != WelleFen.SaveChangesResult.Cancel)
				{
					this.m_oPeopleGridForm.Requery(templateID);
					success = true;
				}
			}
			else  //people grid is not open
			{
				bool mdiIsOpen = false;
				foreach (Form form in this.MdiChildren)
				{
					if (form.Visible)
					{
						mdiIsOpen = true;
						break;
					}
				}
				success = this.m_oPeopleGridForm.Requery(templateID);
				if(success && !mdiIsOpen) WelleFen.WindowUtilities.FillMDIParent(this.m_oPeopleGridForm);
			}
			return(success);
		}

		/// <summary>
		/// Opens the equipment filter limited to the person behind the active form through
		/// EquipmentFilter.Employee.
		/// </summary>
		private void mnuEquipmentCheckedOut_Click(object sender, System.EventArgs e)
		{
			NullableInt personID = GetPersonIDFromForm();
			using (PelreTia.frmEquipmentFilterForm frm = new PelreTia.frmEquipmentFilterForm())
			{
				frm.ShowDialog(this, m_oGlobal, WellaRia.EquipmentFilter.Employee(personID));
			}
		}

		/// <summary>
		/// Opens on active employees with a default GroupByPeriodSelection instead of a fixed
		/// last-month period.
		/// </summary>
		private void mnuLeaveAnnualAbsenceSummary_Click(object sender, System.EventArgs e)
		{
			using (ZenlaBex.frmFilterLeaveUsedSummary frm = new ZenlaBex.frmFilterLeaveUsedSummary())
			{
				frm.ShowDialog(this, this.m_oGlobal, WellaRia.FilterCriteriaEmployees.Active2, new WellaRia.GroupByPeriodSelection());
			}
		}

		private void mnuLeaveCalendar_Click(object sender, System.EventArgs e)
		{
            using (ZenlaBex.frmFilterCalendarLeave frm = new ZenlaBex.frmFilterCalendarLeave())
			{
                frm.ShowDialog(this, this.m_oGlobal);
			}
		}

		private void mnuReportsSeniorityAnniversary_Click(object sender, System.EventArgs e)
		{
            using (ZenlaBex.frmFilterCalendarIYSeniority frm = new ZenlaBex.frmFilterCalendarIYSeniority())
			{
                frm.ShowDialog(this, this.m_oGlobal);
			}
		}

		private void mnuReportsReviewCalendar_Click(object sender, System.EventArgs e)
		{
            using (ZenlaBex.frmFilterCalendarIYReview frm = new ZenlaBex.frmFilterCalendarIYReview())
			{
                frm.ShowDialog(this, this.m_oGlobal);
			}
		}

		private void mnuListScheduledLeave_Click(object sender, System.EventArgs e)
		{
			using (ZenlaBex.frmFilterEmployeesPeriodLeave frm = new ZenlaBex.frmFilterEmployeesPeriodLeave())
			{
				frm.ShowDialog(this, this.m_oGlobal, new WellaRia.SelectedPeriodStandard(WellaRia.PeriodOptionEnum.LastMonth));
			}
		}

		private void mnuQuickToolbar_Click(object sender, System.EventArgs e)
		{
			SetToolBarVisible(!this.toolBar1.Visible);
		}

		/// <summary>
		/// The menu check is read back from toolBar1.Visible after it is set, so the menu item
		/// always shows the toolbar's actual state; the toolbar toggle goes through here.
		/// </summary>
		private void SetToolBarVisible(bool visible)
		{
			this.toolBar1.Visible = visible;
			this.mnuQuickToolbar.Checked = this.toolBar1.Visible;
		}

		private void mnuMostAbsent_Click(object sender, System.EventArgs e)
		{
			using (ZenlaBex.frmFilterEmployeesPeriodTopAbsent frm = new ZenlaBex.frmFilterEmployeesPeriodTopAbsent())
			{
				// Opens on last month.
				frm.ShowDialog(this, this.m_oGlobal, new WellaRia.SelectedPeriodStandard(WellaRia.PeriodOptionEnum.LastMonth));
			}
		}

		private void mnuListTasks_Click(object sender, System.EventArgs e)
		{
			ListTasks();
		}

		/// <summary>
		/// Opens the task report filter with an empty NullableInt and both flags false; this form
		/// is passed twice, as owner and as a further argument.
		/// </summary>
		private void mnuTasksReport_Click(object sender, System.EventArgs e)
		{
			using (ZenlaBex.frmTaskFilter frm = new ZenlaBex.frmTaskFilter())
			{
				frm.ShowDialog(this, this, this.m_oGlobal, new WelleFen.NullableInt(), false, false);
			}
		}

        /// <summary>
        /// The email log filter is shown through a static ShowDialog, so no dialog instance is
        /// created or disposed here.
        /// </summary>
        private void mnuTasksLog_Click(object sender, System.EventArgs e)
        {
            ZenlaBex.frmFilterEmailLog.ShowDialog(this, this.m_oGlobal);
        }

		private void mnuTopFMLAUsers_Click(object sender, System.EventArgs e)
		{
		}

		private void mnuEmployeeFMLAHistory_Click(object sender, System.EventArgs e)
		{
		}

		private void mnuEmployeeFMLASummary_Click(object sender, System.EventArgs e)
		{
		}

		private void mnuEventsFMLASummary_Click(object sender, System.EventArgs e)
		{
		}

		private void mnuManagerFMLASummary_Click(object sender, System.EventArgs e)
		{
		}

		private void mnuPositionFMLASummary_Click(object sender, System.EventArgs e)
		{
		}

		private void mnuDepartmentFMLASummary_Click(object sender, System.EventArgs e)
		{
		}

		private void mnuShiftFMLASummary_Click(object sender, System.EventArgs e)
		{
		}

		private void mnuLocationFMLASummary_Click(object sender, System.EventArgs e)
		{
		}

		private void mnuDivisionFMLASummary_Click(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// These leave summary handlers all use the same filter dialog on last month; each passes a
		/// different LeaveSummaryReportEnum grouping (employee, reason, manager, department, shift,
		/// location, weekday, division).
		/// </summary>
		private void mnuLeaveSummaryEmployee_Click(object sender, System.EventArgs e)
		{
			using (ZenlaBex.frmFilterEmployeesPeriodLeaveSummary frm = new ZenlaBex.frmFilterEmployeesPeriodLeaveSummary())
			{
				frm.ShowDialog(this, this.m_oGlobal, new WellaRia.SelectedPeriodStandard(WellaRia.PeriodOptionEnum.LastMonth), WellaRia.LeaveSummaryReportEnum.Employee);
			}
		}

		private void mnuLeaveSummaryReason_Click(object sender, System.EventArgs e)
		{
			using (ZenlaBex.frmFilterEmployeesPeriodLeaveSummary frm = new ZenlaBex.frmFilterEmployeesPeriodLeaveSummary())
			{
				frm.ShowDialog(this, this.m_oGlobal, new WellaRia.SelectedPeriodStandard(WellaRia.PeriodOptionEnum.LastMonth), WellaRia.LeaveSummaryReportEnum.Reason);
			}
		}

		private void mnuLeaveSummaryManager_Click(object sender, System.EventArgs e)
		{
			using (ZenlaBex.frmFilterEmployeesPeriodLeaveSummary frm = new ZenlaBex.frmFilterEmployeesPeriodLeaveSummary())
			{
				frm.ShowDialog(this, this.m_oGlobal, new WellaRia.SelectedPeriodStandard(WellaRia.PeriodOptionEnum.LastMonth), WellaRia.LeaveSummaryReportEnum.Manager);
			}
		}

		private void mnuLeaveSummaryDepartment_Click(object sender, System.EventArgs e)
		{
			using (ZenlaBex.frmFilterEmployeesPeriodLeaveSummary frm = new ZenlaBex.frmFilterEmployeesPeriodLeaveSummary())
			{
				frm.ShowDialog(this, this.m_oGlobal, new WellaRia.SelectedPeriodStandard(WellaRia.PeriodOptionEnum.LastMonth), WellaRia.LeaveSummaryReportEnum.Department);
			}
		}

		private void mnuLeaveSummaryShift_Click(object sender, System.EventArgs e)
		{
			using (ZenlaBex.frmFilterEmployeesPeriodLeaveSummary frm = new ZenlaBex.frmFilterEmployeesPeriodLeaveSummary())
			{
				frm.ShowDialog(this, this.m_oGlobal, new WellaRia.SelectedPeriodStandard(WellaRia.PeriodOptionEnum.LastMonth), WellaRia.LeaveSummaryReportEnum.Shift);
			}
		}

		private void mnuLeaveSummaryLocation_Click(object sender, System.EventArgs e)
		{
			using (ZenlaBex.frmFilterEmployeesPeriodLeaveSummary frm = new ZenlaBex.frmFilterEmployeesPeriodLeaveSummary())
			{
				frm.ShowDialog(this, this.m_oGlobal, new WellaRia.SelectedPeriodStandard(WellaRia.PeriodOptionEnum.LastMonth), WellaRia.LeaveSummaryReportEnum.Location);
			}
		}

		private void mnuLeaveSummaryWeekday_Click(object sender, System.EventArgs e)
		{
			using (ZenlaBex.frmFilterEmployeesPeriodLeaveSummary frm = new ZenlaBex.frmFilterEmployeesPeriodLeaveSummary())
			{
				frm.ShowDialog(this, this.m_oGlobal, new WellaRia.SelectedPeriodStandard(WellaRia.PeriodOptionEnum.LastMonth), WellaRia.LeaveSummaryReportEnum.Day);
			}
		}

		private void mnuLeaveSummaryDivision_Click(object sender, System.EventArgs e)
		{
			using (ZenlaBex.frmFilterEmployeesPeriodLeaveSummary frm = new ZenlaBex.frmFilterEmployeesPeriodLeaveSummary())
			{
				frm.ShowDialog(this, this.m_oGlobal, new WellaRia.SelectedPeriodStandard(WellaRia.PeriodOptionEnum.LastMonth), WellaRia.LeaveSummaryReportEnum.Division);
			}
		}

		private void mnuOpenFolder_Click(object sender, System.EventArgs e)
		{
			OpenFolder();
		}
		/// <summary>
		/// Shared by the menu item and the toolbar button, so both open the company folder in the
		/// same way.
		/// </summary>
		private void OpenFolder()
		{
			this.m_oGlobal.CompanyFolder.OpenFolder();
		}

		private void mnuCopyFolderToClipboard_Click(object sender, System.EventArgs e)
		{
			string path = this.m_oGlobal.CompanyFolder.CopyPathToClipboardNoMessage(m_oGlobal.UserSettings);
			QuaroTo.Messages.ShowCopiedPathMessage(m_oGlobal.UserSettings, this, path);
		}

		/// <summary>
		/// Currency comes from company settings and is assigned before ShowDialog so the dialog
		/// already has it when it opens.
		/// </summary>
		private void mnu1EmployeeBenefit_Click(object sender, System.EventArgs e)
		{
			NullableInt personID = GetPersonIDFromForm();
			using (ZenlaBex.frmFilterEmployeeBenefitEnrollment frm = new ZenlaBex.frmFilterEmployeeBenefitEnrollment())
			{
				frm.Currency = m_oGlobal.CompanySettings.Currency;
				frm.ShowDialog(this, m_oGlobal, personID);
			}
		}

		/// <summary>
		/// The preview handler is attached before the modal ShowDialog, so it runs while the dialog
		/// is still open; the last argument is true here and false for itemization.
		/// </summary>
		private void mnuSuccessionSummary_Click(object sender, System.EventArgs e)
		{
			using (ZenlaBex.frmFilterInitials frm = new ZenlaBex.frmFilterInitials())
			{
				frm.ClickPreview += new EventHandler(frmFilterInitials_ClickPreviewSummary);
				frm.ShowDialog(this, m_oGlobal, "Succession Summary", true);
			}
		}

		/// <summary>
		/// Runs while the filter dialog is still modal. The succession summary is converted to a
		/// DataTable inside the connection scope, so the connection is closed before the report is
		/// built.
		/// </summary>
		private void frmFilterInitials_ClickPreviewSummary(object sender, System.EventArgs e)
		{
			ZenlaBex.frmFilterInitials frm = sender as ZenlaBex.frmFilterInitials;
			ZenlaBex.SuccessionSummaryReport summaryReport = new ZenlaBex.SuccessionSummaryReport();
			DataTable rawData = null;
			using (SqlConnection cn = m_oGlobal.OpenConnection())
			{
				rawData = WelleFen.Data.ConvertDataReaderToDataTable(WellaRia.EmployeeSuccessors.SummarizeSuccession(cn, frm.GetEmployeeOrgFilter()));
			}
			// With rows, the report is built and the filter dialog is closed, which ends its
			// ShowDialog so the using block disposes it, and the viewer is shown non-modally. With
			// no rows the dialog stays open so the user can change the filter.
			if (rawData.Rows.Count > 0)
			{
				//display the report
				summaryReport.DataSource = rawData;
				// ShowInitials is read from the filter dialog before frm.Close runs on the next
				// line.
				summaryReport.RunSummary(rawData, frm.ShowInitials);
				frm.Close();
				ZenlaBex.frmReportViewer reportViewer = new ZenlaBex.frmReportViewer();
				reportViewer.Show(this, m_oGlobal, summaryReport);
			}
			else
			{
				 PrisaTia.StandardMsgs.Inform("No data found based on the filter you selected", "Empty Report");
			}
		}

		private void mnuSuccessionItemization_Click(object sender, System.EventArgs e)
		{
			using (ZenlaBex.frmFilterInitials frm = new ZenlaBex.frmFilterInitials())
			{
				frm.ClickPreview += new EventHandler(frmFilterInitials_ClickPreviewItemization);
				frm.ShowDialog(this, m_oGlobal, "Succession Itemization", false);
			}
		}

		/// <summary>
		/// Mirrors the summary preview but lists the individual successor rows and runs
		/// RunItemization on the same report type; an empty result also leaves the dialog open.
		/// </summary>
		private void frmFilterInitials_ClickPreviewItemization(object sender, System.EventArgs e)
		{
			ZenlaBex.frmFilterInitials frm = sender as ZenlaBex.frmFilterInitials;
			ZenlaBex.SuccessionSummaryReport summaryReport = new ZenlaBex.SuccessionSummaryReport();
			DataTable rawData = null;
			using (SqlConnection cn = m_oGlobal.OpenConnection())
			{
				rawData = WelleFen.Data.ConvertDataReaderToDataTable(WellaRia.EmployeeSuccessors.ListAsDataReader(cn, frm.GetEmployeeOrgFilter()));
			}
			if (rawData.Rows.Count > 0)
			{
				//display the report
				summaryReport.DataSource = rawData;
				summaryReport.RunItemization(rawData);
				frm.Close();
				ZenlaBex.frmReportViewer reportViewer = new ZenlaBex.frmReportViewer();
				reportViewer.Show(this, m_oGlobal, summaryReport);
			}
			else
			{
				 PrisaTia.StandardMsgs.Inform("No data found based on the filter you selected", "Empty Report");
			}
		}

		private void mnuHolidays_Click(object sender, System.EventArgs e)
		{
			using (ApexHolidayCtls.frmHolidays frm = new ApexHolidayCtls.frmHolidays())
			{
				frm.ShowDialog(this, m_oGlobal);
			}

		}

		/// <summary>
		/// Unlike the other leave reports, the starting period comes from the active form through
		/// GetPeriodOptionFromForm instead of a fixed last month.
		/// </summary>
		private void mnuAttendanceHistory_Click(object sender, System.EventArgs e)
		{
			NullableInt personID = GetPersonIDFromForm();
			using (ZenlaBex.frmFilterAdvancedLeaveForOne frm = new ZenlaBex.frmFilterAdvancedLeaveForOne())
			{
				frm.ShowDialog(this, this.m_oGlobal, new WellaRia.SelectedPeriodStandard(GetPeriodOptionFromForm()), personID);
			}

		}

		private void mnuListCertifiedEmployees_Click(object sender, System.EventArgs e)
		{
			using (ZenlaBex.frmFilterCertificationListEmployees frm = new ZenlaBex.frmFilterCertificationListEmployees())
			{
				frm.ShowDialog(this, m_oGlobal);
			}
		}

		private void mnuListEmployeesExpiredCertification_Click(object sender, System.EventArgs e)
		{
			ZenlaBex.Reports.RunExpiredCertificationsReport(this, m_oGlobal);
		}
		private void mnuCertificationsHeldByEachEmployee_Click(object sender, System.EventArgs e)
		{
			using (ZenlaBex.frmFilterCertificationCheckActive frm = new ZenlaBex.frmFilterCertificationCheckActive())
			{
				frm.ShowDialog(this, m_oGlobal);
			}
		}

        /// <summary>
        /// Loads four tables on one connection: the expiring-soonest table directly, and three
        /// lists from the same query called with 1, 2 and 3, which are passed to Run in that order.
        /// Each reader is disposed right after conversion, before the next query runs on the same
        /// connection.
        /// </summary>
        private void mnuImmigration_Click(object sender, System.EventArgs e)
        {
            ZenlaBex.ImmigrationSummaryReport report = new ZenlaBex.ImmigrationSummaryReport();
            
            DataTable passportsVisasExpiringSoonest = null;
            DataTable passportsExpired = null;
            DataTable visasExpired = null;
            DataTable documentsExpired = null;
            using(SqlConnection cn = m_oGlobal.OpenConnection())
            {
                passportsVisasExpiringSoonest = WellaRia.I9Statuses.ImmigrationSummaryTable(cn);

                using (IDataReader r = WellaRia.I9Statuses.ListVisaPassportAsDataReader(cn, 1))
                {
                    passportsExpired = WelleFen.Data.ConvertDataReaderToDataTable(r);
                }
                using (IDataReader r = WellaRia.I9Statuses.ListVisaPassportAsDataReader(cn, 2))
                {
                    visasExpired = WelleFen.Data.ConvertDataReaderToDataTable(r);
                }
                using (IDataReader r = WellaRia.I9Statuses.ListVisaPassportAsDataReader(cn, 3))
                {
                    documentsExpired = WelleFen.Data.ConvertDataReaderToDataTable(r);
                }
            }
            report.Run(passportsVisasExpiringSoonest, passportsExpired, visasExpired, documentsExpired);
            
            // Emptiness is judged by the report after Run, not by row counts as in the succession
            // previews; an empty report shows a message and opens no viewer.
            if (!report.IsEmptyReport)
            {
                ZenlaBex.frmReportViewer viewer = new ZenlaBex.frmReportViewer();
                viewer.Show(this, m_oGlobal, report);
            }
            else
            {
                PrisaTia.StandardMsgs.Inform("No data found based on the filter you selected", "Empty report");
            }
        }

        /// <summary>
        /// The exports form is shown non-modally and given RefreshExportMenuItems as a callback, so
        /// it can refresh this form's export menu items.
        /// </summary>
        private void mnuExportAdd_Click(object sender, System.EventArgs e)
        {
            PelreTia.frmExports f = new PelreTia.frmExports();
            f.Show(this, m_oGlobal, new VoidDelegate(RefreshExportMenuItems));
        }

        private void mnuPositions_Click(object sender, System.EventArgs e)
        {
            ApexRecruitmentCtls.frmPositions.Show(this, m_oGlobal);
        }

	}
}
