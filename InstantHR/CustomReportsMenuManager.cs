/*
 * Keeps the application's menus in step with the stored custom report templates.
 * RefreshAllCustomReportMenuItems rebuilds every item from the database list. After that, the sync
 * subscription made in the constructor routes single inserts, modifications and deletions to
 * CustomReportsChanged, which adds or removes only that report's items. A non-default report gets
 * a run item and a delete item, while a default report gets only a reset item. Two hashtables are
 * the shared state: one maps a report ID to all of its menu items, and the other maps a menu
 * item's hash code back to its report so that click handlers can identify the sender.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using WelleFen;
using QuaroTo;
using PrisaTia;
using System.Data.SqlClient;
using WellaRia;
using ZenlaBex;

namespace InstantHR
{
	public class CustomReportsMenuManager
	{
		IWin32Window m_oParentForm;
		Global m_oGlobal;
		MenuItem m_mnuCustomReports;
		MenuItem m_mnuCustomReportsDelete;
		MenuItem m_mnuCustomReportsReset;
		MenuItem m_mnuDefaultParentMenu;

		/// <summary>
		/// Each value is an ArrayList of every MenuItem created for that ReportID, which can be up
		/// to three for one report, so that all of them can be removed together.
		/// </summary>
		Hashtable m_oCustomReportsHashedByReportID = new Hashtable();
		/// <summary>
		/// Keyed by MenuItem.GetHashCode() rather than by the item itself; handlers find the report
		/// behind a clicked item through this table.
		/// </summary>
		Hashtable m_oCustomReportsHashedByMenuItemHandle = new Hashtable();

		/// <summary>
		/// Supplied by the caller. Reports whose ParentMenuID is not a key here fall back to
		/// m_mnuDefaultParentMenu.
		/// </summary>
		Hashtable m_oParentMenuHashedByCustomReportMenuEnum;

		/// <summary>
		/// The constructor only stores references and subscribes to the sync; it creates no menu
		/// items, so RefreshAllCustomReportMenuItems must be called to populate the menus. The
		/// Delete and Reset handlers below publish through this same sync, so their changes come
		/// back through CustomReportsChanged.
		/// </summary>
		public CustomReportsMenuManager(Global global, IWin32Window parentForm,
			MenuItem mnuCustomReports, MenuItem mnuCustomReportsDelete, MenuItem mnuCustomReportsReset, MenuItem mnuDefaultParentMenu,
			Hashtable parentMenuHashedByCustomReportMenuEnum)
		{
			m_mnuDefaultParentMenu = mnuDefaultParentMenu;
			m_oParentForm = parentForm;
			m_oGlobal = global;
			m_mnuCustomReports = mnuCustomReports;
			m_mnuCustomReportsReset = mnuCustomReportsReset;
			m_mnuCustomReportsDelete = mnuCustomReportsDelete;
			m_oParentMenuHashedByCustomReportMenuEnum = parentMenuHashedByCustomReportMenuEnum;
			m_oGlobal.Syncs.CustomReports.Subscribe(false, new RequerySyncDelegate(CustomReportsChanged));
		}

		/// <summary>
		/// Does nothing for a null report or one with no recorded items. Otherwise it detaches each
		/// item from whichever parent holds it, drops both table entries, and hides the Delete and
		/// Reset submenus once they are empty.
		/// </summary>
		void RemoveMenuItemsForCustomReport(IReportTemplateListItem report)
		{
			if(report == null || !m_oCustomReportsHashedByReportID.Contains(report.ReportID))
				return;

			foreach(MenuItem item in (ArrayList)m_oCustomReportsHashedByReportID[report.ReportID])
			{
				// item.Parent is used because one report's items live under different parents: the
				// run menu, its parent menu, the Delete submenu or the Reset submenu.
				item.Parent.MenuItems.Remove(item);
				m_oCustomReportsHashedByMenuItemHandle.Remove(item.GetHashCode());
			}

			m_oCustomReportsHashedByReportID.Remove(report.ReportID);

			if(m_mnuCustomReportsDelete.MenuItems.Count == 0)
				m_mnuCustomReportsDelete.Visible = false;

			if(m_mnuCustomReportsReset.MenuItems.Count == 0)
				m_mnuCustomReportsReset.Visible = false;
		}

		/// <summary>
		/// A default report gets only a Reset entry. A non-default report gets a Delete entry with
		/// no suffix, a run entry with a "..." suffix in the custom reports menu, and a second run
		/// entry in its parent menu. For example, a report whose ParentMenuID maps to some other
		/// menu ends up with three items, and both run items share one click handler.
		/// </summary>
		void InsertMenuItemForCustomReport(IReportTemplateListItem report)
		{
			if( report == null )
				return;

			if(report.Default)
			{
				EventHandler resetEvent = new EventHandler(HandleCustomReportReset);
				InsertMenuItemForCustomReport2(m_mnuCustomReportsReset, report, "", resetEvent);
				m_mnuCustomReportsReset.Visible = true;
			}
			else
			{
				//add it to the delete submenu
				EventHandler deleteEvent = new EventHandler(HandleCustomReportDelete);
				InsertMenuItemForCustomReport2(m_mnuCustomReportsDelete, report, "", deleteEvent);
				m_mnuCustomReportsDelete.Visible = true;

				//add it to the main menu level
				EventHandler clickEvent = new EventHandler(HandleCustomReportClick);
				InsertMenuItemForCustomReport2(m_mnuCustomReports, report, "...", clickEvent);

				//add it to the parent menu level, if that is a different menu
				{
					// The comparison below is by reference. A ParentMenuID that resolves to the
					// custom reports menu itself would otherwise add a duplicate run entry there.
					MenuItem mnu = GetMenuItemForCustomReportMenuEnum(report.ParentMenuID);
					if(mnu != m_mnuCustomReports)
						InsertMenuItemForCustomReport2(mnu, report, "...", clickEvent);
				}
			}
		}

		/// <summary>
		/// Inserts the new item in alphabetical order, ignoring '&amp;' and case. The scan stops at
		/// the first existing item whose text sorts at or after the new text, or at a "-"
		/// separator, so entries below a separator are never interleaved. Example: with "Alpha...",
		/// "Delta...", "-" and a new "Charlie...", the scan breaks at "Delta..." (index 1) and the
		/// new item is inserted there.
		/// </summary>
		void InsertMenuItemForCustomReport2(MenuItem parent, IReportTemplateListItem report, string suffix, EventHandler clickEvent)
		{
			MenuItem item = new MenuItem(report.ToString() + suffix, clickEvent);
			MenuItem mnuBefore = null;
			int idx;
			for(idx = 0; idx < parent.MenuItems.Count; idx++)
			{
				mnuBefore = parent.MenuItems[idx];

				String str1 = mnuBefore.Text.Replace("&", "").ToLower();
				String str2 = item.Text.Replace("&", "").ToLower();
				if((str1 == "-") || str2.CompareTo(str1) <= 0)
				{
					break;
				}
			}

			// mnuBefore is null only when the parent is empty. When idx reaches Count, no existing
			// item sorted after the new one, so it is appended.
			if( (mnuBefore==null)
				|| idx >= parent.MenuItems.Count )
				parent.MenuItems.Add(item);
			else
				parent.MenuItems.Add(mnuBefore.Index, item);
			
			//store the menu item in the hash table of menu items
			{
				// Records the item under its report ID, creating the list on the report's first
				// item.
				ArrayList list;
				list = (ArrayList)m_oCustomReportsHashedByReportID[report.ReportID];
				if(list == null)
				{
					list = new ArrayList();
					m_oCustomReportsHashedByReportID[report.ReportID] = list;
				}
				list.Add(item);
			}

			//store it in the hash table for retrieval
			m_oCustomReportsHashedByMenuItemHandle[item.GetHashCode()] = report;

		}

		/// <summary>
		/// Reset removes the stored template row through the same ReportTemplates3.Delete call that
		/// Delete uses. It then publishes a Delete requery, which reaches CustomReportsChanged and
		/// removes this report's menu items.
		/// </summary>
		void HandleCustomReportReset(object sender, EventArgs e)
		{
			IReportTemplateListItem oReport = GetReportFromMenuItem((MenuItem)sender);
			if(oReport == null)
				return;
			
			if( DialogResult.Yes == StandardMsgs.Ask(
				m_oParentForm,
				"Are you sure you want to reset '"+oReport+"'?",
				"Confirm Reset" ) )
			{
				// The using block closes the connection before the requery is published.
				using(SqlConnection cnn = m_oGlobal.OpenConnection())
				{
					ReportTemplates3.Delete(cnn, oReport.ReportID);
				}
				m_oGlobal.Syncs.CustomReports.Requery(this, RequeryReasonEnum.Delete, oReport);
			}
		}

		/// <summary>
		/// Asks for confirmation, deletes the template row, then publishes a Delete requery so that
		/// every subscriber, including this class, drops the report.
		/// </summary>
		void HandleCustomReportDelete(object sender, EventArgs e)
		{
			IReportTemplateListItem oReport = GetReportFromMenuItem((MenuItem)sender);
			if(oReport == null)
				return;
			
			if( DialogResult.Yes == StandardMsgs.Ask(
				m_oParentForm,
				"Are you sure you want to delete '"+oReport+"'?",
				"Confirm Delete" ) )
			{
				using(SqlConnection cnn = m_oGlobal.OpenConnection())
				{
					ReportTemplates3.Delete(cnn, oReport.ReportID);
				}
				m_oGlobal.Syncs.CustomReports.Requery(this, RequeryReasonEnum.Delete, oReport);
			}
		}

		/// <summary>
		/// Looks up the sender by its hash code. The asserts flag a miss, but the method still
		/// returns null, and every caller returns early in that case.
		/// </summary>
		IReportTemplateListItem GetReportFromMenuItem(MenuItem item)
		{
			Debug.AssertIfNull(item,"item");
			IReportTemplateListItem oReport = (IReportTemplateListItem)m_oCustomReportsHashedByMenuItemHandle[item.GetHashCode()];
			Debug.AssertIfNull(oReport,"oReport");
			return oReport;
		}

		/// <summary>
		/// Runs a non-default report. Each case opens a connection, loads that report type's saved
		/// settings by ReportID, and shows the matching filter dialog modally while the connection
		/// is still open. Default reports are ignored here. A BasisID without a case throws
		/// ApplicationException.
		/// </summary>
		void HandleCustomReportClick(object sender, EventArgs e)
		{
			IReportTemplateListItem oReport = GetReportFromMenuItem((MenuItem)sender);
			if(oReport == null || oReport.Default)
				return;
			switch(oReport.BasisID)
			{
				case CustomReportBasisEnum.LeavesOfAbsence:
					using(SqlConnection cnn = m_oGlobal.OpenConnection())
						{
							LeavesOfAbsenceReportSettings settings = LeavesOfAbsenceReportSettings.Select(cnn, oReport.ReportID);
							using(frmFilter_CRA_LeavesOfAbsence frm = new frmFilter_CRA_LeavesOfAbsence())
							{
								frm.ShowDialog(m_oParentForm, m_oGlobal, settings);
							}
						}
					break;
				case CustomReportBasisEnum.OccurrenceDetail:
					using(SqlConnection cnn = m_oGlobal.OpenConnection())
						{
							OccurrencesReportSettings settings = OccurrencesReportSettings.Select(cnn, oReport.ReportID);
							using(frmFilter_CRAE_OccurrenceD frm = new frmFilter_CRAE_OccurrenceD())
							{
								frm.ShowDialog(m_oParentForm, m_oGlobal, settings);
							}
						}
					break;
				case CustomReportBasisEnum.TimecardExceptions:
					using(SqlConnection cnn = m_oGlobal.OpenConnection())
					{
						TExceptionsReportSettings settings = TExceptionsReportSettings.Select(cnn, oReport.ReportID);
						using(frmFilter_CRAE_TExceptions frm = new frmFilter_CRAE_TExceptions())
						{
							frm.ShowDialog(m_oParentForm, m_oGlobal, settings);
						}
					}
					break;
					
				case CustomReportBasisEnum.EmploymentHistory:
				{
					using(SqlConnection cnn = m_oGlobal.OpenConnection())
					{
						EmployeeCompensationReportSettings settings = EmployeeCompensationReportSettings.Select(cnn, oReport.ReportID);
						using(frmFilter_CRAE_EmployeeCompensation frm = new frmFilter_CRAE_EmployeeCompensation())
						{
							// Both employment history cases use the same settings class and
							// dialog. This one selects by ReportID alone and passes true, while
							// the per-employee case passes a person ID and false.
							frm.ShowDialog(m_oParentForm, m_oGlobal, settings, true);
						}
					}
					break;
				}
				case CustomReportBasisEnum.EmploymentHistoryForEmployee:
				{
					// The person ID is taken from the current form before the connection is
					// opened, and it is passed to Select together with the ReportID.
					NullableInt iPersonID = m_oGlobal.FnGetPersonIDFromForm();
					using(SqlConnection cnn = m_oGlobal.OpenConnection())
					{
						EmployeeCompensationReportSettings settings = EmployeeCompensationReportSettings.Select(cnn, oReport.ReportID, iPersonID);
						using(frmFilter_CRAE_EmployeeCompensation frm = new frmFilter_CRAE_EmployeeCompensation())
						{
							frm.ShowDialog(m_oParentForm, m_oGlobal, settings, false);
						}
					}
					break;
				}
				case CustomReportBasisEnum.TabularEmployeeReport:
					using(SqlConnection cnn = m_oGlobal.OpenConnection())
					{
						TabularReportSettings settings = TabularReportSettings.Select(cnn, oReport.ReportID);
						using(frmFilter_CRA_Tabular frm = new frmFilter_CRA_Tabular())
						{
							frm.ShowDialog(m_oParentForm, m_oGlobal, settings);
						}
					}
					break;
				case CustomReportBasisEnum.InsuranceEnrollment:
					using(SqlConnection cnn = m_oGlobal.OpenConnection())
					{
						BenefitReportSettings settings = BenefitReportSettings.Select(cnn, oReport.ReportID);
						using(frmFilter_CR_EmployeeBenefits frm = new frmFilter_CR_EmployeeBenefits())
						{
							frm.ShowDialog(m_oParentForm, m_oGlobal, settings);
						}
					}
					break;
				case CustomReportBasisEnum.PaymentSummary:
					using(SqlConnection cnn = m_oGlobal.OpenConnection())
					{
						PaymentsReportSettings settings = PaymentsReportSettings.Select(cnn, oReport.ReportID);
						using(frmFilter_CRP_Payments frm = new frmFilter_CRP_Payments())
						{
							frm.ShowDialog(m_oParentForm, m_oGlobal, settings);
						}
					}
					break;
				case CustomReportBasisEnum.InvoiceSummary:
					using(SqlConnection cnn = m_oGlobal.OpenConnection())
						{
							InvoicesReportSettings settings = InvoicesReportSettings.Select(cnn, oReport.ReportID);
							using(frmFilter_CRA_Invoices frm = new frmFilter_CRA_Invoices())
							{
								frm.ShowDialog(m_oParentForm, m_oGlobal, settings);
							}
						}
					break;
				case CustomReportBasisEnum.EmployeesWithInsufficientFunds:
					using(SqlConnection cnn = m_oGlobal.OpenConnection())
						{
							NSFReportSettings settings = NSFReportSettings.Select(cnn, oReport.ReportID);
							using(frmFilter_CRA_NSF frm = new frmFilter_CRA_NSF())
							{
								frm.ShowDialog(m_oParentForm, m_oGlobal, settings);
							}
						}
					break;
				case CustomReportBasisEnum.AdvancePayEmployees:
					using(SqlConnection cnn = m_oGlobal.OpenConnection())
						{
							AdvancePayReportSettings settings = AdvancePayReportSettings.Select(cnn, oReport.ReportID);
							using(frmFilter_CRA_AdvancePay frm = new frmFilter_CRA_AdvancePay())
							{
								frm.ShowDialog(m_oParentForm, m_oGlobal, settings);
							}
						}
					break;
				case CustomReportBasisEnum.ConsolidatedSummaryForOneTypeOfLeave:
					using(SqlConnection cnn = m_oGlobal.OpenConnection())
						{
							CLeaveReportSettings settings = CLeaveReportSettings.Select(cnn, oReport.ReportID);
							using(frmFilter_CRA_ConsolidatedLeave frm = new frmFilter_CRA_ConsolidatedLeave())
							{
								frm.ShowDialog(m_oParentForm, m_oGlobal, settings);
							}
						}
					break;
				case CustomReportBasisEnum.PunchAnalysis:
					using(SqlConnection cnn = m_oGlobal.OpenConnection())
						{
							PunchAnalysisReportSettings settings = PunchAnalysisReportSettings.Select(cnn, oReport.ReportID);
							using(frmFilter_CRAE_PunchAnalysis frm = new frmFilter_CRAE_PunchAnalysis())
							{
								frm.ShowDialog(m_oParentForm, m_oGlobal, settings);
							}
						}
					break;
				case CustomReportBasisEnum.TrainingSummary:
							using(SqlConnection cnn = m_oGlobal.OpenConnection())
						{
							TrainingSummaryReportSettings settings = TrainingSummaryReportSettings.Select(cnn, oReport.ReportID);
							using(frmFilter_CRAE_TrainingSummary frm = new frmFilter_CRAE_TrainingSummary())
							{
								frm.ShowDialog(m_oParentForm,m_oGlobal, settings);
							}
						}
					break;
				case CustomReportBasisEnum.ContinuingEducationSummary:
					using(SqlConnection cnn = m_oGlobal.OpenConnection())
						{
							// This is the only case that checks the server version through
							// Company.InsureServerVersionThrowError before loading its settings,
							// so a throw there happens before any dialog is shown.
							Company.InsureServerVersionThrowError(cnn, 152);
							ContinuingEdReportSettings settings = ContinuingEdReportSettings.Select(cnn, oReport.ReportID);
							using(frmFilter_CRAE_ContinuingEdSummary frm = new frmFilter_CRAE_ContinuingEdSummary())
							{
								frm.ShowDialog(m_oParentForm, m_oGlobal, settings);
							}
						}
					break;
				case CustomReportBasisEnum.ContinuingEducationDetail:
					using(SqlConnection cnn = m_oGlobal.OpenConnection())
						{
							ContinuingEdDetailReportSettings settings = ContinuingEdDetailReportSettings.Select(cnn, oReport.ReportID);
							using(frmFilter_CRAE_ContinuingEdDetail frm = new frmFilter_CRAE_ContinuingEdDetail())
							{
								frm.ShowDialog(m_oParentForm,m_oGlobal, settings, NullableInt.Null);
							}
						}
					break;
				case CustomReportBasisEnum.TrainingDetail:
					using(SqlConnection cnn = m_oGlobal.OpenConnection())
					{
						EmployeeCourseReportSettings settings = EmployeeCourseReportSettings.Select(cnn, oReport.ReportID);
						using(frmFilter_CRAE_ECourses frm = new frmFilter_CRAE_ECourses())
						{
							frm.ShowDialog(m_oParentForm,m_oGlobal, settings);
						}
					}
					break;
				case CustomReportBasisEnum.PerformanceReviewHistory:
					using(SqlConnection cnn = m_oGlobal.OpenConnection())
					{
						ReviewHistoryReportSettings settings = ReviewHistoryReportSettings.Select(cnn, oReport.ReportID);
						using(frmFilter_CRAE_ReviewHistory frm = new frmFilter_CRAE_ReviewHistory())
						{
							frm.ShowDialog(m_oParentForm,m_oGlobal, settings, NullableInt.Null);
						}
					}
					break;
				default:
					// This fails loudly rather than leaving a clicked menu item with no effect.
					throw new ApplicationException("Unhandled case "+oReport.BasisID);
			}
		}

		/// <summary>
		/// Falls back to the default parent menu when the caller's table has no entry for the enum
		/// value.
		/// </summary>
		MenuItem GetMenuItemForCustomReportMenuEnum(CustomReportMenuEnum menu)
		{
			if( m_oParentMenuHashedByCustomReportMenuEnum.Contains(menu) )
				return (MenuItem)m_oParentMenuHashedByCustomReportMenuEnum[menu];
			return m_mnuDefaultParentMenu; // Default to the Reports menu
		}

		/// <summary>
		/// Performs a full rebuild. It detaches every tracked item, with the null checks skipping
		/// items that are already detached, clears both tables, and hides the Delete and Reset
		/// submenus. It then reloads all templates and re-inserts each one. Insertion order does
		/// not matter, because InsertMenuItemForCustomReport2 sorts every item as it goes.
		/// </summary>
		public void RefreshAllCustomReportMenuItems()
		{
			foreach(ArrayList list in m_oCustomReportsHashedByReportID.Values)
				foreach(MenuItem item in list)
					if( item != null && item.Parent != null && item.Parent.MenuItems!=null)
						item.Parent.MenuItems.Remove(item);
			m_oCustomReportsHashedByReportID.Clear();
			m_oCustomReportsHashedByMenuItemHandle.Clear();
			m_mnuCustomReportsDelete.Visible = false;
			m_mnuCustomReportsReset.Visible = false;

			ReportTemplate4ListItem[] reports;
			using(SqlConnection cnn = m_oGlobal.OpenConnection())
			{
				reports = ReportTemplates3.List(cnn);
			}
			foreach(ReportTemplate4ListItem report in reports)
				InsertMenuItemForCustomReport(report);
		}

		/// <summary>
		/// This is the sync callback. Items that are not report templates are ignored. Modify
		/// removes and then re-inserts, so a changed name, parent menu or Default flag lands the
		/// report in the right menus at the right sorted position. Any other reason throws
		/// ApplicationException.
		/// </summary>
		void CustomReportsChanged(object sender, RequeryReasonEnum reason, IListItem item)
		{
			IReportTemplateListItem rpt = item as IReportTemplateListItem;
			if(rpt == null)
				return;
			switch(reason)
			{
				case RequeryReasonEnum.Delete:
					RemoveMenuItemsForCustomReport(rpt);
					break;
				case RequeryReasonEnum.Modify:
					RemoveMenuItemsForCustomReport(rpt);
					InsertMenuItemForCustomReport(rpt);
					break;
				case RequeryReasonEnum.Insert:
					InsertMenuItemForCustomReport(rpt);
					break;
				default:
					throw new ApplicationException("Unhandled case "+reason);
			}
		}
	}
}
