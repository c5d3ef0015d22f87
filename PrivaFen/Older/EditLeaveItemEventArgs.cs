/*
 * Event data for a leave item: its LeaveID and a Used flag.
 */
using System;

namespace PrivaFen
{
	public class EditLeaveItemEventArgs : System.EventArgs
	{
		public bool Used;
		public int LeaveID;
	}
}
