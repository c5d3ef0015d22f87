using System;
using System.Data.SqlClient;
using WelleFen;
using WellaRia;

namespace SelriVel
{
	/// <summary>
	/// Expense account picker.
	/// </summary>
	public class ctlSelectExpenseAccount : ctlSelectListItems
	{
		protected override IListItem[] List(SqlConnection openConnection)
		{
			return ExpenseAccounts.List(openConnection);
		}

		public ExpenseAccountX SelectedAccount
		{
			get { return this.SelectedItem as ExpenseAccountX; }
		}
	}
}
