/*
 * Writes error and information entries to the Windows event log under the application's product
 * name as source, and defines event args that carry a decimal total.
 */
using System;
using System.Diagnostics;
using System.Security.Permissions;
using System.Windows.Forms;

namespace WelleFen
{
	public class TotalChangedEventArgs : System.EventArgs
	{
		public decimal Total;
		public TotalChangedEventArgs(decimal total)
		{
			Total = total;
		}
	}

    public class Diagnostics
    {
        public static void LogError(string p_tMessage)
        {
            EventLog.WriteEntry(Application.ProductName, p_tMessage, EventLogEntryType.Error);
        }

        public static void LogInfo(string p_tMessage)
        {
            EventLog.WriteEntry(Application.ProductName, p_tMessage, EventLogEntryType.Information);
        }

        /// <summary>
        /// Same as the error overload above, but tags the entry with an event id chosen by the
        /// caller.
        /// </summary>
        public static void LogError(string p_tMessage, int p_iEventID)
        {
            EventLog.WriteEntry(Application.ProductName, p_tMessage, EventLogEntryType.Error, p_iEventID);
        }
    }
}
