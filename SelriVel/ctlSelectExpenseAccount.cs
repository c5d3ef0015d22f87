using System;
using System.Data.SqlClient;
using WelleFen;
using WellaRia;
using QuaroTo;

namespace SelriVel
{
	/// <summary>
	/// Expense account picker. It reloads itself, ahead of the expense controls that read it,
	/// whenever the accounts change.
	/// </summary>
	public class ctlSelectExpenseAccount : ctlSelectListItems, IRequeryExpense
	{
		public new void Init(Global global)
		{
			base.Init(global);
			global.Syncs.ExpenseSync.Subscribe(true, this);
		}

		void IRequeryExpense.Requery(RequeryExpenseReasonEnum reason)
		{
			if (reason == RequeryExpenseReasonEnum.ExpenseAccountChanged) Requery();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && m_oGlobal != null)
				m_oGlobal.Syncs.ExpenseSync.Unsubscribe(this);
			base.Dispose(disposing);
		}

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
