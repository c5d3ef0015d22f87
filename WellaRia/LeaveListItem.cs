using System;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	/// <summary>
	/// A list item for a leave -- including convenience properties (Start, Stop, PPEStart, PPEStop)
	/// </summary>
	public class LeaveListItem
	{
		/// <summary>
		/// The attributes for this leave
		/// </summary>
		public EmployeeAbsenceAttributes Attributes;
		/// <summary>
		/// The start of this leave event
		/// </summary>
		public DateTime Start;
		/// <summary>
		/// The end of this leave event
		/// </summary>
		public DateTime Stop;
		/// <summary>
		/// The beginning of the pay period ending which includes this leave event
		/// </summary>
		public DateTime PPEStart;
		/// <summary>
		/// The end of the pay period ending which includes this leave event
		/// </summary>
		public DateTime PPEStop;
		/// <summary>
		/// The leave ID
		/// </summary>
		public int ID;
		/// <summary>
		/// The types of leave.
		/// </summary>
		public int TypeMask;
		/// <summary>
		/// The associated employee
		/// </summary>
		public int EmployeeID;
		/// <summary>
		/// The seconds of leave
		/// </summary>
		public int Seconds;
		/// <summary>
		/// The note
		/// </summary>
		public string Note;
		/// <summary>
		/// The leave event status
		/// </summary>
		public string Status = "";
		/// <summary>
		/// The string version of the leave event types
		/// </summary>
		public string Types;
		/// <summary>
		/// The employee.
		/// </summary>
		public string Employee;
		/// <summary>
		/// The seconds earned.
		/// </summary>
		public int EarnedSeconds;
		/// <summary>
		/// The seconds used
		/// </summary>
		public int UsedSeconds;
		/// <summary>
		/// The seconds accumulated
		/// </summary>
		public int AccumulatedSeconds;
		/// <summary>
		/// The units earned
		/// </summary>
		public decimal EarnedUnits;
		/// <summary>
		/// The units used
		/// </summary>
		public decimal UsedUnits;
		/// <summary>
		/// The units accumulated
		/// </summary>
		public decimal AccumulatedUnits;
		/// <summary>
		/// The request date
		/// </summary>
		public NullableDate Requested = NullableDate.Null;
		/// <summary>
		/// The security for this leave while pending
		/// </summary>
		public ReadWriteCreateDeleteEnum PermissionMaskPending;
		/// <summary>
		/// The security for this leave once approved
		/// </summary>
		public ReadWriteCreateDeleteEnum PermissionMaskApproved;
	}
}
