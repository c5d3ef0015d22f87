/*
 * Watches a machine through WMI for logons and logoffs and raises LogonOccurred and LogoffOccurred
 * with user, domain, time and event details. The constructor builds two ManagementEventWatcher
 * queries against the machine's root\cimv2 namespace. Start must be called before any event
 * arrives, and Dispose stops both watchers. Each callback reads properties from the event's
 * TargetInstance through GetPropertyValue, can drop users outside a configured Windows group, and
 * stores any failure in the args' Exception instead of letting it escape. The protected virtual
 * hook runs first, then the public event.
 */
using System;
using System.Data.SqlClient;
using System.Text;
using System.Security.Principal;
using System.Management;
using System.DirectoryServices;

namespace WelleFen
{
    public partial class LogoffEventArgs
    {
        public int Tag;
        /// <summary>
        /// User and Domain start empty, so handlers see "" rather than null when parsing stopped
        /// early.
        /// </summary>
        public string User = "";
        public string Domain = "";
        public int EventCode;
        /// <summary>
        /// Stays at DateTime.MinValue when processing failed before a time was read.
        /// </summary>
        public DateTime Time = DateTime.MinValue;
        /// <summary>
        /// Non-null when building the args failed; the event is still raised, carrying whatever
        /// fields were set before the failure.
        /// </summary>
        public Exception Exception = null;

        // WMI gives times in the CIM DATETIME form (yyyymmddHHMMSS.mmmmmm+UUU).
        public void SetTimeFromEventTime(string eventTime)
        {
            // ManagementDateTimeConverter returns local time and throws on a malformed string; the
            // callers turn that throw into the args' Exception.
            Time = ManagementDateTimeConverter.ToDateTime(eventTime);
        }
    }
    public class LogonEventArgs : LogoffEventArgs
    {
        /// <summary>
        /// Holds the parsed LogonType of the session; the logon callback drops every parsed value
        /// other than 2 and 10.
        /// </summary>
        public int LogonTypeID;
    }

    public class LogonLogoffEventWatcher : IDisposable
    {
        private ManagementEventWatcher m_oLogonEventWatcher;
        private ManagementEventWatcher m_oLogoffEventWatcher;
        /// <summary>
        /// Windows group used as a filter; an empty string turns filtering off.
        /// </summary>
        private string m_tGroup;

        void IDisposable.Dispose()
        {
            Dispose ();
        }

        /// <summary>
        /// Stops both watchers so that no further callbacks arrive; the ManagementEventWatcher
        /// objects themselves are not disposed.
        /// </summary>
        public void Dispose ()
        {
            if (m_oLogonEventWatcher != null)
                m_oLogonEventWatcher.Stop ();
            if (m_oLogoffEventWatcher != null)
                m_oLogoffEventWatcher.Stop ();
        }

        public LogonLogoffEventWatcher (string machineToWatch, string windowsGroupToWatch)
        {
            m_tGroup = windowsGroupToWatch;

            // For machine "." this gives \\.\root\cimv2; both watchers and the later user lookup
            // use this scope.
            string scope = @"\\" + machineToWatch + @"\root\cimv2";

            // WITHIN 3 makes WMI poll every 3 seconds for new Security log records whose EventCode
            // is 551 or 4647.
            string query = "SELECT * FROM __InstanceCreationEvent WITHIN 3"
                                    + " WHERE TargetInstance ISA 'Win32_NTLogEvent'"
                                    + " and TargetInstance.Logfile = 'Security'"
                                    + " and ("
                                    + "TargetInstance.EventCode=551"
                                    + " OR TargetInstance.EventCode=4647"
                                    + ")";
            m_oLogoffEventWatcher = new ManagementEventWatcher (scope, query);
            m_oLogoffEventWatcher.EventArrived += new EventArrivedEventHandler (OnLogoffEventArrived);

            // Logons come from newly created Win32_LogonSession instances, not from the event log,
            // so the two callbacks read different property sets.
            query = "SELECT * FROM __InstanceCreationEvent WITHIN 3"
                                    + " WHERE TargetInstance ISA 'Win32_LogonSession'";
            m_oLogonEventWatcher = new ManagementEventWatcher (scope, query);
            m_oLogonEventWatcher.EventArrived += new EventArrivedEventHandler (OnLogonEventArrived);
        }

        /// <summary>
        /// Starts the logoff watcher first. If the logon watcher then fails to start, the logoff
        /// watcher keeps running until Dispose. Each failure is wrapped in an ApplicationException
        /// that names the watcher.
        /// </summary>
        public void Start ()
        {
            try
            {
                m_oLogoffEventWatcher.Start ();
            }
            catch (Exception e)
            {
                throw new ApplicationException ("Error occurred starting log off event watcher.", e);
            }
            try
            {
                m_oLogonEventWatcher.Start ();
            }
            catch (Exception e)
            {
                throw new ApplicationException ("Error occurred starting log on event watcher.", e);
            }
        }

        /// <summary>
        /// How a lookup behaves: AssignNull returns null when the lookup throws; ThrowError throws
        /// for a missing property but returns a null value as null; ThrowErrorIfNull throws in both
        /// cases.
        /// </summary>
        private enum PropertyNotFoundBehavior
        {
            AssignNull = 1, 
            ThrowError = 2,
            ThrowErrorIfNull = 3
        }

        /// <summary>
        /// Indexing a PropertyDataCollection with an unknown name throws ManagementException
        /// instead of returning null, so the lookup sits inside try/catch.
        /// </summary>
        private object GetPropertyValue (PropertyDataCollection properties, string key, PropertyNotFoundBehavior propertyNotFoundBehavior)
        {
            Debug.AssertIfNull (key, "key");
            Debug.AssertIfNull (properties, "properties");
            PropertyData propertyData;
            try
            {
                propertyData = properties [key];
            }
            catch (ManagementException me)
            {
                if (propertyNotFoundBehavior == PropertyNotFoundBehavior.AssignNull)
                    return null;

                StringBuilder error = new StringBuilder ("Could not find property ");
                error.Append (key);
                error.Append (".");
                // The thrown message lists every property of the instance, showing which names
                // were actually available.
                throw ExtendExceptionAndEnumerateProperties (me, error, properties);
            }
            if (propertyData == null || propertyData.Value == null)
            {
                if (propertyNotFoundBehavior == PropertyNotFoundBehavior.ThrowErrorIfNull)
                {
                    StringBuilder error = new StringBuilder (key);
                    error.Append ("=null.");
                    // Example message: "EventCode=null.Properties contain
                    // TimeGenerated=...::EventCode=null", because the property list is appended
                    // straight after the builder's text with no space.
                    throw ExtendExceptionAndEnumerateProperties (new ArgumentException (error.ToString ()), error, properties);
                }
            }
            return propertyData.Value;
        }

        /// <summary>
        /// Appends each property as Name=Value to the caller's builder, joined by "::" and using
        /// "null" for null values. It returns, without throwing, an ApplicationException that wraps
        /// e as the inner exception.
        /// </summary>
        private ApplicationException ExtendExceptionAndEnumerateProperties (Exception e, StringBuilder message, PropertyDataCollection properties)
        {
            message.Append ("Properties contain ");
            bool first = true;
            foreach (PropertyData propertyData in properties)
            {
                if (first)
                    first = false;
                else
                    message.Append ("::");
                message.Append (propertyData.Name);
                message.Append ("=");
                if (propertyData.Value == null)
                    message.Append ("null");
                else
                    message.Append (propertyData.Value.ToString ());
            }
            return new ApplicationException (message.ToString (), e);
        }

        /// <summary>
        /// Override point called before LogoffOccurred with the same args, including when
        /// args.Exception is set.
        /// </summary>
        protected virtual void OnLogoffEventArrived (LogoffEventArgs args)
        {
        }
        private void OnLogoffEventArrived (object sender, EventArrivedEventArgs e)
        {
            // With no subscriber, nothing is parsed and the virtual hook is skipped as well.
            if (LogoffOccurred == null)
                return;

            LogoffEventArgs logoffEvent = new LogoffEventArgs ();
            try
            {
                // When TargetInstance comes back null, the args are raised with default fields and
                // no Exception.
                PropertyData pdTargetInstance = e.NewEvent.Properties ["TargetInstance"];
                if (pdTargetInstance != null)
                {
                    ManagementBaseObject targetInstance = (ManagementBaseObject) pdTargetInstance.Value;
                    try
                    {
                        // TimeGenerated and EventCode must both be present and non-null, otherwise
                        // the record ends up as an Exception in the args.
                        string timeGenerated = GetPropertyValue (targetInstance.Properties, "TimeGenerated", PropertyNotFoundBehavior.ThrowErrorIfNull).ToString ();
                        logoffEvent.SetTimeFromEventTime (timeGenerated);
                        logoffEvent.EventCode = Int32.Parse (GetPropertyValue (targetInstance.Properties, "EventCode", PropertyNotFoundBehavior.ThrowErrorIfNull).ToString ());

                        // The ThrowError lookup lets a present-but-null User through as null, and
                        // the name is then parsed from the Message text.
                        object oUser = GetPropertyValue (targetInstance.Properties, "User", PropertyNotFoundBehavior.ThrowError);
                        if (oUser == null)
                        {
                            string tMessage = GetPropertyValue (targetInstance.Properties, "Message", PropertyNotFoundBehavior.ThrowErrorIfNull).ToString ();
                            int posiAccountNameInMessage = tMessage.IndexOf ("Account Name:");
                            if (posiAccountNameInMessage < 0)
                                throw new ApplicationException ("Could not find 'Account Name:' in message, " + tMessage);
                            int posiAccountDomainInMessage = tMessage.IndexOf ("Account Domain:");
                            if (posiAccountDomainInMessage < 0)
                                throw new ApplicationException ("Could not find 'Account Domain:' in message, " + tMessage);
                            int posiLogonIDInMessage = tMessage.IndexOf ("Logon ID:");
                            if (posiLogonIDInMessage < 0)
                                throw new ApplicationException ("Could not find 'Logon ID:' in message, " + tMessage);

                            // Skips the 13-character label plus one following character and keeps
                            // the text up to the next label, with tabs and line breaks removed
                            // (spaces stay). For example, "Account Name:\tuser1\r\n\tAccount
                            // Domain:" gives "user1". The first match of each label is used. If
                            // the labels are out of order, Substring gets a negative length and
                            // throws.
                            logoffEvent.User = tMessage.Substring (posiAccountNameInMessage + 14, posiAccountDomainInMessage - posiAccountNameInMessage - 14).Replace ("\t", "").Replace ("\n", "").Replace ("\r", "");
                            logoffEvent.Domain = tMessage.Substring (posiAccountDomainInMessage + 16, posiLogonIDInMessage - posiAccountDomainInMessage - 16).Replace ("\t", "").Replace ("\n", "").Replace ("\r", "");
                        }
                        else
                        {
                            string [] parts = oUser.ToString ().Split ('\\');
                            if (parts.Length >= 2)
                            {
                                logoffEvent.Domain = parts [0];
                                logoffEvent.User = parts [1];
                            }
                            else if (parts.Length == 1)
                            {
                                logoffEvent.Domain = "";
                                logoffEvent.User = parts [0];
                            }
                            else
                            {
                                logoffEvent.Domain = "";
                                logoffEvent.User = "";
                            }
                        }

                        // Users outside the group are dropped silently; the return skips both the
                        // hook and the event.
                        if (m_tGroup != "")
                        {
                            bool bInGroup = WindowUtilities.IsUserInGroup (logoffEvent.Domain, logoffEvent.User, m_tGroup);
                            if (bInGroup == false)
                                return;
                        }
                    }
                    catch (Exception exceptionHandling)
                    {
                        // Wraps the inner failure with the instance's property list; the outer
                        // catch then stores that wrapper in the args instead of rethrowing it.
                        StringBuilder eMessage = new StringBuilder (exceptionHandling.Message);
                        throw ExtendExceptionAndEnumerateProperties (exceptionHandling, eMessage, targetInstance.Properties);
                    }
                }
            }
            catch (Exception e1)
            {
                // Every failure is reported through the args rather than thrown out of the event
                // callback.
                logoffEvent.Exception = e1;
            }

            OnLogoffEventArrived (logoffEvent);
            LogoffOccurred (this, logoffEvent);
        }
        /// <summary>
        /// Raised for logoffs that pass the group filter, and also for any logoff whose processing
        /// failed.
        /// </summary>
        public event LogoffEventHandler LogoffOccurred;

        protected virtual void OnLogonEventArrived (LogonEventArgs args)
        {
        }
        private void OnLogonEventArrived (object sender, EventArrivedEventArgs e)
        {
            // Same rule as the logoff path: with no subscriber, no work is done.
            if (LogonOccurred == null)
                return;
                
            LogonEventArgs logonEvent = new LogonEventArgs ();
            try
            {
                PropertyData pdTargetInstance = e.NewEvent.Properties ["TargetInstance"];
                if (pdTargetInstance != null)
                {
                    ManagementBaseObject targetInstance = (ManagementBaseObject) pdTargetInstance.Value;
                    try
                    {
                        string logonType = GetPropertyValue (targetInstance.Properties, "LogonType", PropertyNotFoundBehavior.ThrowErrorIfNull).ToString ();
                        logonEvent.LogonTypeID = Int32.Parse (logonType.ToString ());
                        // Only LogonType 2 and 10 go further; other sessions return before the
                        // start time or the user is read.
                        if (logonEvent.LogonTypeID != 2 && logonEvent.LogonTypeID != 10)
                            return;

                        // The logon time is the session's StartTime, not an event log timestamp.
                        string startTime = GetPropertyValue (targetInstance.Properties, "StartTime", PropertyNotFoundBehavior.ThrowErrorIfNull).ToString ();
                        logonEvent.SetTimeFromEventTime (startTime);

                        string logonId = GetPropertyValue (targetInstance.Properties, "LogonId", PropertyNotFoundBehavior.ThrowErrorIfNull).ToString ();
                        // Looks up the user linked to the session through Win32_LoggedOnUser. This
                        // runs against the watched machine's scope.
                        ObjectQuery oq = new ObjectQuery ("Associators of {Win32_LogonSession.LogonId=" + logonId + "} Where AssocClass=Win32_LoggedOnUser");
                        ManagementObjectSearcher query = new ManagementObjectSearcher (m_oLogonEventWatcher.Scope, oq);
                        ManagementObjectCollection queryCollection;
                        try
                        {
                            // A ManagementException from the association query drops this logon
                            // without raising anything; other exceptions still reach the args.
                            queryCollection = query.Get ();
                        }
                        catch (ManagementException)
                        {
                            return;
                        }

                        // Only the first associated account is used. A null Domain leaves Domain
                        // empty while User keeps that Name. An empty collection leaves both fields
                        // empty, and the group check below then runs with empty names.
                        foreach (ManagementObject mo in queryCollection)
                        {
                            logonEvent.User = GetPropertyValue (mo.Properties, "Name", PropertyNotFoundBehavior.ThrowErrorIfNull).ToString ();
                            object oDomain = GetPropertyValue (mo.Properties, "Domain", PropertyNotFoundBehavior.ThrowError);
                            if (oDomain == null)
                                break;
                            logonEvent.Domain = oDomain.ToString ();
                            break;
                        }

                        // Users outside the group are dropped silently, as in the logoff path.
                        if (m_tGroup != "")
                        {
                            bool bInGroup = WindowUtilities.IsUserInGroup (logonEvent.Domain, logonEvent.User, m_tGroup);
                            if (bInGroup == false)
                                return;
                        }
                    }
                    catch (Exception exceptionHandling)
                    {
                        StringBuilder message = new StringBuilder (exceptionHandling.Message);
                        throw ExtendExceptionAndEnumerateProperties (exceptionHandling, message, targetInstance.Properties);
                    }
                }
            }
            catch (Exception e1)
            {
                // The logon failure is passed to handlers through the args rather than thrown.
                logonEvent.Exception = e1;
            }

            // The hook runs before the public event, with the same args.
            OnLogonEventArrived (logonEvent);
            LogonOccurred (this, logonEvent);
        }
        /// <summary>
        /// Raised for LogonType 2 or 10 sessions that pass the group filter, and also for any logon
        /// whose processing failed.
        /// </summary>
        public event LogonEventHandler LogonOccurred;
    }
}
