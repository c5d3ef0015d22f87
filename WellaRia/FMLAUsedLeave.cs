/*
 * Plain data holder for one used-leave entry, with no behavior or database access.
 */
using System;
using System.Data.SqlClient;

using WelleFen;

namespace WellaRia
{
	public class FMLAUsedLeave
	{
		public DateTime Start;
		public DateTime Stop;
		public int Seconds;
		public int LeaveID;
		public string Note;
		public bool Included;
	}
}
