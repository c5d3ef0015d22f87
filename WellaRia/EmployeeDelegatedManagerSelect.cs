/*
 * Adds the display fields a select returns: the manager names, the effective manager ID and the
 * work e-mail.
 */
using WelleFen;

namespace WellaRia
{
	public class EmployeeDelegatedManagerSelect : EmployeeDelegatedManager
	{
		public string 	DelegatedManager="";
		public string 	EffectiveManager="";
		public NullableInt EffectiveManagerID=NullableInt.Null;
		public string 	EffectiveManagerWorkEmailAddress="";
	}
}
