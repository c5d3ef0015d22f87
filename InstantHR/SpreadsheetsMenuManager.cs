using System;
using System.Windows.Forms;
using System.Collections;
using WelleFen;
using QuaroTo;
using System.Data.SqlClient;
using WellaRia;

namespace InstantHR
{
	/// <summary>
	/// Keeps one menu item per saved spreadsheet above the separator of the two Spreadsheets
	/// menus. Clicking an item opens the people grid with that spreadsheet.
	/// </summary>
	public class SpreadsheetsMenuManager
	{
		IWin32Window m_oParentForm;
		Global m_oGlobal;
		MenuItem[] m_mnuParents;
		MenuItem[] m_mnuSeparators;

		/// <summary>
		/// MenuItem hash code to the spreadsheet's template ID.
		/// </summary>
		Hashtable m_oTemplateIDHashedByMenuItem = new Hashtable();

		public SpreadsheetsMenuManager(Global global, IWin32Window parentForm,
			MenuItem mnuSpreadsheets, MenuItem mnuSpreadsheetsAdd, MenuItem mnuSpreadsheetsList, MenuItem mnuSpreadsheetsSeperator,
			MenuItem mnuReportsSpreadsheets, MenuItem mnuReportsSpreadsheetsAdd, MenuItem mnuReportsSpreadsheetsList, MenuItem mnuReportsSpreadsheetsSeperator)
		{
			m_oGlobal = global;
			m_oParentForm = parentForm;
			m_mnuParents = new MenuItem[] { mnuSpreadsheets, mnuReportsSpreadsheets };
			m_mnuSeparators = new MenuItem[] { mnuSpreadsheetsSeperator, mnuReportsSpreadsheetsSeperator };
			m_oGlobal.Syncs.Spreadsheets.Subscribe(new VoidDelegate(RefreshSpreadsheetMenuItems));
		}

		public void RefreshSpreadsheetMenuItems()
		{
			IListItem[] spreadsheets;
			using (SqlConnection cnn = m_oGlobal.OpenConnection())
			{
				spreadsheets = ReportTemplates2.List(cnn);
			}
			m_oTemplateIDHashedByMenuItem.Clear();
			for (int menu = 0; menu < m_mnuParents.Length; menu++)
			{
				MenuItem parent = m_mnuParents[menu];
				// Everything above the separator is a spreadsheet item of the last refresh.
				while (parent.MenuItems.Count > 0 && parent.MenuItems[0] != m_mnuSeparators[menu])
					parent.MenuItems.RemoveAt(0);
				for (int i = 0; i < spreadsheets.Length; i++)
				{
					MenuItem item = new MenuItem(spreadsheets[i].Text + "...", new EventHandler(HandleSpreadsheetClick));
					parent.MenuItems.Add(i, item);
					m_oTemplateIDHashedByMenuItem[item.GetHashCode()] = spreadsheets[i].Key;
				}
				m_mnuSeparators[menu].Visible = spreadsheets.Length > 0;
			}
		}

		void HandleSpreadsheetClick(object sender, EventArgs e)
		{
			object templateID = m_oTemplateIDHashedByMenuItem[sender.GetHashCode()];
			if (templateID != null)
				m_oGlobal.FnOpenPeopleGrid((int)templateID);
		}
	}
}
