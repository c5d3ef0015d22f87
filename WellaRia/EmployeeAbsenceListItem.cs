/*
 * Plain field holders for absence list rows, with no logic; EmployeeLeaveListItem adds the leave
 * type, a stop date and several durations counted in seconds.
 */
using WelleFen;
using System;
using System.Data.SqlClient;

namespace WellaRia
{
	public class EmployeeAbsenceListItem
	{
		public EmployeeAbsenceAttributes Attributes;
		public int ID;
		public DateTime Start;
		public string Note;
		public int TypeMask;
		public int EmployeeID;
		public string Employee;
	}

	public class EmployeeLeaveListItem : EmployeeAbsenceListItem
	{
		public int TypeID;
		public string Type;
		public int Seconds;
		public int EarnedSeconds;
		public int UsedSeconds;
		public int AccumulatedSeconds;
		public DateTime Stop;
	}   
}
