/*
 * Expense statuses with fixed numeric codes; Denied implicitly takes 2, following Approved.
 */
namespace WellaRia{
	public enum ExpenseStatusEnum{
		Approved = 1, Denied, ApprovedWithChanges = 5, Pending = 8
	}
}
