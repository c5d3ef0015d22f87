/*
 * Fills an employee-group combo with two fixed entries, "All employees" and "Active employees",
 * followed by one entry for each manager, department, division, location and shift the mask
 * allows, all read over one connection. It then selects the entry that matches the requested kind
 * and ID. Each entry is a SelectedOrgFilter that pairs a kind with an ID. GetEmployeeOrgFilter
 * turns the selected entry into the filter, so Init must run first.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using WelleFen;
using WellaRia;

namespace SelriVel
{
	/// <summary>
	/// Picks a group of employees: all, active, or those of one manager, department, division,
	/// location or shift. The option mask names the kinds offered; a mask without any kind
	/// offers them all.
	/// </summary>
	public class ctlSelectOrgFilter : PrisaTia.ctlAxCombo
	{
		/// <summary>
		/// All and Active are not in Kinds, so a mask that holds only those two still counts as
		/// naming no kind.
		/// </summary>
		private const OrgFilterOptionEnum Kinds = OrgFilterOptionEnum.Managers | OrgFilterOptionEnum.Departments
			| OrgFilterOptionEnum.Divisions | OrgFilterOptionEnum.Locations | OrgFilterOptionEnum.Shifts;

		public void Init(QuaroTo.Global global)
		{
			Init(global, Kinds, OrgFilterOptionEnum.Active, 0);
		}

		public void Init(QuaroTo.Global global, OrgFilterOptionEnum optionMask)
		{
			Init(global, optionMask, OrgFilterOptionEnum.Active, 0);
		}

		public void Init(QuaroTo.Global global, OrgFilterOptionEnum optionMask, OrgFilterOptionEnum selectedFilter, int selectedID)
		{
			// For example, a mask of Active alone gives 0 here, so all five kinds are listed.
			if ((optionMask & Kinds) == 0)
				optionMask |= Kinds;
			this.Clear();
			// The fixed entries take indexes 0 and 1 with ID 0; the default selection below relies
			// on Active being at index 1.
			this.Items.Add(new SelectedOrgFilter(OrgFilterOptionEnum.All, 0, "All employees"));
			this.Items.Add(new SelectedOrgFilter(OrgFilterOptionEnum.Active, 0, "Active employees"));
			using (SqlConnection openConnection = global.OpenConnection())
			{
				if ((optionMask & OrgFilterOptionEnum.Managers) != 0)
					Add(OrgFilterOptionEnum.Managers, "Manager", Employees.ListManagers(openConnection));
				if ((optionMask & OrgFilterOptionEnum.Departments) != 0)
					Add(OrgFilterOptionEnum.Departments, "Department", Departments.ListAsListItems(openConnection));
				if ((optionMask & OrgFilterOptionEnum.Divisions) != 0)
					Add(OrgFilterOptionEnum.Divisions, "Division", Divisions.ListAsListItems(openConnection));
				if ((optionMask & OrgFilterOptionEnum.Locations) != 0)
					Add(OrgFilterOptionEnum.Locations, "Location", Locations.ListAsListItems(openConnection));
				if ((optionMask & OrgFilterOptionEnum.Shifts) != 0)
					Add(OrgFilterOptionEnum.Shifts, "Shift", Shifts.List(openConnection));
			}
			this.SelectedIndex = 1;
			for (int i = 0; i < this.Items.Count; i++)
			{
				SelectedOrgFilter item = (SelectedOrgFilter)this.Items[i];
				// An entry whose ID is 0 matches on its kind alone, whatever selectedID is. Other
				// entries also need the ID: Departments with 7 picks the department item whose key
				// is 7. When nothing matches, Active stays selected.
				if (item.Filter == selectedFilter && (item.ID == selectedID || item.ID == 0))
				{
					this.SelectedIndex = i;
					break;
				}
			}
		}

		/// <summary>
		/// Each record becomes an entry of the given kind keyed by the item's Key and shown as, for
		/// example, "Shift: " plus the item text.
		/// </summary>
		private void Add(OrgFilterOptionEnum kind, string label, IListItem[] items)
		{
			foreach (IListItem item in items)
				this.Items.Add(new SelectedOrgFilter(kind, item.Key, label + ": " + item.Text));
		}

		/// <summary>
		/// The property returns null when the selection is not a SelectedOrgFilter.
		/// GetEmployeeOrgFilter therefore needs a selection, which Init always sets.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), ReadOnly(true)]
		public new SelectedOrgFilter SelectedItem
		{
			get { return base.SelectedItem as SelectedOrgFilter; }
		}

		public EmployeeOrgFilter GetEmployeeOrgFilter()
		{
			return SelectedItem.GetEmployeeOrgFilter();
		}
	}
}
