/*
 * A plain filter holder whose defaults are the widest values: every leave type bit except the sign
 * bit, the full date ranges, and ShowEarned switched on.
 */
using System;
using System.DirectoryServices;

using System.Data.SqlClient;
using System.Xml.Serialization;

using WelleFen;


namespace WellaRia {
	/// <summary>
	/// Summary description for FilterCriteria
	/// </summary>
	public class FilterCriteriaLOASimple {
		public int LeaveTypeMask = Int32.MaxValue;
		public DateTime RequestStart = DateTime.MinValue;
		public DateTime RequestStop = DateTime.MaxValue;
		public DateTime AbsentStart = DateTime.MinValue;
		public DateTime AbsentStop = DateTime.MaxValue;
		public bool ShowEarned = true;
	}
}
