/*
 * Shows the four expense approval statuses in a fixed drop-down and exposes the choice as that
 * enum, converting to and from the base control's integer key.
 */
using System;
using System.Windows.Forms;
using WellaRia;

namespace SelriVel
{
	/// <summary>
	/// Expense approval status picker; the key of each entry is its EmployeeTimeStatusEnum value.
	/// </summary>
	public class ctlSelectExpenseStatus : PrisaTia.ctlAxCombo
	{
		public ctlSelectExpenseStatus()
		{
			this.DropDownStyle = ComboBoxStyle.DropDownList;
			this.AddItem("Pending", (int)EmployeeTimeStatusEnum.Pending);
			this.AddItem("Approved", (int)EmployeeTimeStatusEnum.Approved);
			this.AddItem("Approved with changes", (int)EmployeeTimeStatusEnum.ApprovedWithChanges);
			this.AddItem("Denied", (int)EmployeeTimeStatusEnum.Denied);
			// Pending is added first, so a new picker starts on Pending.
			this.SelectedIndex = 0;
		}

		public EmployeeTimeStatusEnum SelectedStatus
		{
			get { return (EmployeeTimeStatusEnum)this.SelectedInt; }
			// The enum is cast to its integer key, so the base control selects the entry added
			// with that key.
			set { this.SelectedInt = (int)value; }
		}
	}
}
