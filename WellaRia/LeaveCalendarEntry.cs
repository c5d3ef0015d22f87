using System;
using WelleFen;

namespace WellaRia
{
	/// <summary>
	/// Used by PayrollLeaveCalendar Component
	/// </summary>
	public class LeaveCalendarEntry
	{
		/// <summary>
		/// Leave Event Instance - null for new calendar entries and for events with no leaves.
		/// </summary>
		public NullableInt LeaveID = NullableInt.Null;
		/// <summary>
		/// For days with no leaves, a comment
		/// </summary>
		public string CalendarComment = "";
		/// <summary>
		/// Employee ID
		/// </summary>
		public int EmployeeID;
		/// <summary>
		/// The date of the Leave Event
		/// </summary>
		public DateTime Date;
		/// <summary>
		/// The type of the leave event
		/// </summary>
		public string Type;
		/// <summary>
		/// The person taking leave
		/// </summary>
		public string Person;
		/// <summary>
		/// The person's initials
		/// </summary>
		public string Initials;
		/// <summary>
		/// The person covering (leave duties)
		/// </summary>
		public string Covering;
		/// <summary>
		/// The leave event status
		/// </summary>
		public LOAStatusEnum Status;
		/// <summary>
		/// The leave event reason
		/// </summary>
		public string Reason;
		/// <summary>
		/// The hours off
		/// </summary>
		public decimal Hours;
		/// <summary>
		/// The bit mask of types in use on this day for this employee
		/// </summary>
		public int TypeMask;
		/// <summary>
		/// The pending security for this event
		/// </summary>
		public ReadWriteCreateDeleteEnum PendingPermissionMask;
		/// <summary>
		/// The approved security for this event
		/// </summary>
		public WriteCreateDeleteEnum ApprovedPermissionMask;
		/// <summary>
		/// The employee's seniority begins date
		/// </summary>
		public NullableDate SeniorityBegins = NullableDate.Null;
	}
}
