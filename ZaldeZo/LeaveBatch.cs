using System.Data.SqlClient;
using System.Windows.Forms;
using QuaroTo;
using WelleFen;
using WellaRia;
using PrisaTia;
using PrivaFen;

namespace ZaldeZo
{
	public delegate void EditLeaveItemEventHandler(object sender, EditLeaveItemEventArgs args);

	/// <summary>
	/// Selects which mode the leave batch form starts in. The main window names the modes by
	/// their menu items: Undefined, None and LeaveBatchingMode add entries, Current and
	/// ModifiedTime edit today's and yesterday's time, Holiday and Earned credit them.
	/// </summary>
	public enum LeaveBatchFormInitEnum { AddEntries, CreditHoliday, EditToday, EditYesterday, CreditEarnedLeave,
		Undefined = AddEntries, None = AddEntries, LeaveBatchingMode = AddEntries, Current = EditToday,
		ModifiedTime = EditYesterday, Holiday = CreditHoliday, Earned = CreditEarnedLeave }
}
