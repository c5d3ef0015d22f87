using System.Windows.Forms;
using WellaRia;
using PrisaTia;
using WelleFen;

namespace QuaroTo
{
	/// <summary>
	/// Dirty means a requery is due, Working that one is running, and Clean that the list matches
	/// the data.
	/// </summary>
	public enum AsyncRequeryPeopleStateEnum
	{
		Dirty,
		Working,
		Clean,
		Ready = Dirty,
		Running = Working,
		Completed = Clean,
	}

	// delegates (must be declared at namespace level)
	public delegate void RequeryPeopleDelegate(
		RequeryPeopleReasonEnum reason,
		ListItem person);
}
