using System.Data.SqlClient;
using System.Windows.Forms;
using QuaroTo;
using WelleFen;
using WellaRia;
using PrisaTia;
using ApexActivitiesCtls;
using PrivaFen;
using ZenlaBex;

namespace ZaldeZo
{
	public delegate void EditLeaveItemEventHandler(object sender, EditLeaveItemEventArgs args);

	/// <summary>
	/// Selects which mode the leave batch form starts in.
	/// </summary>
	public enum LeaveBatchFormInitEnum { AddEntries, CreditHoliday, EditToday, EditYesterday, CreditEarnedLeave }
}
