using System;
using System.Data.SqlClient;
using WelleFen;
using WellaRia;

namespace SelriVel
{
	/// <summary>
	/// Manager picker: the employees that manage someone.
	/// </summary>
	public class ctlSelectManager : ctlSelectListItems
	{
		protected override IListItem[] List(SqlConnection openConnection)
		{
			return Employees.ListManagers(openConnection);
		}

		/// <summary>
		/// As in ctlSelectEmployee, the any text goes first and the none text after it; the first
		/// entry is selected.
		/// </summary>
		public void Requery(string noneText, string anyText)
		{
			IListItem[] items;
			using (SqlConnection openConnection = m_oGlobal.OpenConnection())
				items = List(openConnection);
			this.Clear();
			if (anyText.Length > 0)
				this.AddItem(anyText);
			if (noneText.Length > 0)
				this.AddItem(noneText);
			this.AddItems(items);
			if (this.Items.Count > 0)
				this.SelectedIndex = 0;
		}
	}
}
