using System;

namespace QuaroTo
{
	/// <summary>
	/// Values are single bits, so both reasons can be sent at once as 3.
	/// </summary>
	[Flags()]
	public enum RequeryExpenseReasonEnum
	{
		/// <summary>
		/// fires for the Expense being worked on
		/// </summary>
		ExpenseChanged = 1,
		/// <summary>
		/// fires for the Account selected by the Expense
		/// </summary>
		ExpenseAccountChanged = 2
	}

	public interface IRequeryExpense
	{
		/// <summary>
		/// requering expense requery, should requery only lists that need it
		/// </summary>
		/// <param name="reasonMask"></param>
		void Requery(RequeryExpenseReasonEnum reasonMask);
	}
}
