using System;
using System.Windows.Forms;
using WellaRia;

namespace SelriVel
{
	/// <summary>
	/// Ledger transaction type picker; the key of each entry is its LedgerTransactionTypeEnum
	/// value and the first entry, "&lt;All&gt;", has none.
	/// </summary>
	public class ctlSelectTransactionType : PrisaTia.ctlAxCombo
	{
		public ctlSelectTransactionType()
		{
			this.DropDownStyle = ComboBoxStyle.DropDownList;
			this.AddItem("<All>");
			this.AddItem("Paycheck", (int)LedgerTransactionTypeEnum.Paycheck);
			this.AddItem("Check", (int)LedgerTransactionTypeEnum.Check);
			this.AddItem("COBRA payment", (int)LedgerTransactionTypeEnum.COBRAPayment);
			this.AddItem("Payment", (int)LedgerTransactionTypeEnum.Payment);
			this.AddItem("Expense report", (int)LedgerTransactionTypeEnum.ExpenseReport);
			this.AddItem("Manual adjustment", (int)LedgerTransactionTypeEnum.ManualAdjustment);
			this.AddItem("Automatic adjustment", (int)LedgerTransactionTypeEnum.AutomaticAdjustment);
			this.AddItem("Payroll direct deposit", (int)LedgerTransactionTypeEnum.PayrollDirectDeposit);
			this.SelectedIndex = 0;
		}
	}
}
