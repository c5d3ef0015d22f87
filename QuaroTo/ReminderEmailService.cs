/*
 * Sends task and reminder emails for every configured database. EmailTasks reads each database's
 * reminder settings and lists the open tasks due within a window. It keeps the tasks whose
 * recipient is due another email, groups them by address, sends one HTML message per address and
 * then records what was sent. The history written by EmailInProgress.SaveMessages is what
 * Tasks.GetLastSent reads on the next run, so sending and recording together decide when a task is
 * mailed again. Owners without a work address are collected in m_oResult, which SaveResult later
 * writes out. GetSettings fills in the connection strings, SMTP server and test switches that
 * EmailTasks relies on.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using System.Text;
using WelleFen;
using WellaRia;
using aspNetEmail;
using System.Xml;

namespace QuaroTo
{
    /// <summary>
    /// QuaroTo.ReminderEmailService is the Windows Service class use to send email reminders
    /// for Tasks.  
    /// </summary>
    public class ReminderEmailService : ReminderEmailServiceSettings
    {
        //constructors

        public ReminderEmailService(string serviceName)
            : base(serviceName) { }


        //methods

        /// <summary>
        /// EmailTasks scans the database for tasks and actions days and emails reminders.
        /// </summary>
        public void EmailTasks()
        {
            // When emailing is turned off, nothing is read or sent and the method returns at once.
            if (!this.Enable)
            {
                LogInformation("Emailing tasks is disabled in the configuration file");
                return;
            }

            LogInformation("Entered RemindeEmailServices.EmailTasks");

            // Each connection string is handled on its own, so tasks, settings and emails from one
            // database never mix with another's; m_oResult, however, gathers lines from all of
            // them.
            foreach (String connectionString in ConnectionStrings)
            {
                TaskMerge[] tasks;
                ArrayList emailsMessageArray = new ArrayList();
                ReminderEmailsSelect settings;

                //get all task from all databases indicated that are past due or due today
                SqlConnection connection = Data.OpenConnection(connectionString);
                // This connection is used only for selection. It is disposed in the finally below
                // before any mail is built, and new connections are opened later for the name
                // lookups and for the history.
                try
                {
                    settings = ReminderEmailsSelect.Select(connection);

                    // The due window runs from IgnoreDays before today to SuppressDays after it.
                    // With IgnoreDays 30 and SuppressDays 3, tasks due from 30 days ago through 3
                    // days ahead are listed, so tasks that are further overdue drop out.
                    DateTime due_start = DateTime.Today.AddDays(-settings.IgnoreDays);
                    DateTime due_stop = DateTime.Today;
                    // A null SuppressDays turns reminders off for this database only; the loop
                    // moves on to the next one.
                    if (settings.SuppressDays.IsNull)
                    {
                        LogInformation("Reminders are disabled for this database. Skipping it in ReminderEmailServices.EmailTasks");
                        // The continue still runs the finally block, so this database's connection
                        // is disposed before the next one is opened.
                        continue;
                    }
                    due_stop = due_stop.AddDays(settings.SuppressDays.ID);

                    // Only incomplete tasks are requested, subordinate tasks included. The
                    // completed range spans every date, so it does not narrow the list.
                    tasks = Tasks.List
                    (
                        connection,
                        NullableInt.Null, 					//ownerID
                        NullableInt.Null, 					//regardingID
                        false, 								//isRegardingNone
                        due_start, 							//dueStart
                        due_stop,							//dueStop
                         DateTime.MinValue, 					//completedStart
                         DateTime.MaxValue, 					//completedStop
                         TriState.False, 					//complete
                         Int32.MinValue, 					//firstTaskID
                         true								//allowSubordinateTasks
                    );
                    // Logs the selection as the equivalent stored procedure call, with the window
                    // dates written as day counts.
                    LogInformation("EXEC spTaskListForEmail @owner_id=null, @regarding_id=null,@regarding_none=0, @due_start=" + NullableDate.ConvertDateTimeToDaysPast1900(due_start) + ", @due_stop=" + NullableDate.ConvertDateTimeToDaysPast1900(due_stop) + ", @completed_start=-2147483648, @completed_stop=2147483647, @complete=0, @first_task_id=-2147483648");
                    //eliminate tasks already emailed "today"
                    foreach (TaskMerge merge in tasks)
                    {
                        string cc = merge.GetCC();
                        NullableDate nullableDue = merge.GetDue();
                        NullableInt nullablePersonID = merge.GetOwnerID();
                        // A task with no due date or no owner cannot be sorted into a section or
                        // addressed, so it is skipped without any note.
                        if (nullableDue.IsNull || nullablePersonID.IsNull)
                            continue;

                        string email = People.SelectWork(connection, nullablePersonID.ID).WorkEmail;


                        // An owner with an empty work address gets no email. A line naming them
                        // goes into m_oResult instead.
                        if (email.Length == 0)
                        {
                            //Add to exception text
                            String userName = People.GetFullNameFromPersonID(connection, nullablePersonID.ID);
                            this.m_oResult.Append("A notification could not be sent to " + userName + " because his work address has not been specified.\n");
                            continue;
                        }

                        bool dueDateisTodayOrYesterday = false;
                        // Whole days between now and the due date, truncated toward zero and then
                        // made positive. Due yesterday at midnight with the clock at 10:00 gives
                        // 1.4, so 1 and the flag is set. Due tomorrow at midnight gives -0.58, so
                        // 0 and the flag is also set. Due two days ago gives 2, so the flag stays
                        // clear.
                        int numDays = (int)DateTime.Now.Subtract(nullableDue.Date).TotalDays;

                        if (numDays < 0)
                        {
                            numDays = -numDays;
                        }

                        if (numDays <= 1)
                        {
                            dueDateisTodayOrYesterday = true;
                        }


                        // The last send is looked up by recipient address and the task's log text,
                        // which is the same pair SaveMessages records. It is then turned into
                        // whole days before today.
                        DateTime lastSent = Tasks.GetLastSent(connection, email, merge.GetTextRO());
                        numDays = (int)DateTime.Today.Subtract(lastSent).TotalDays;

                        // A task is mailed when RepeatDays have passed since its last send, or
                        // when it is due around today and was not already sent today. With
                        // RepeatDays 7 and a send three days ago, a task due today goes out again,
                        // but one due two days ago waits.
                        if (numDays >= settings.RepeatDays || (dueDateisTodayOrYesterday && numDays > 0))
                        {
                            // Tag carries the address this entry goes to, and it becomes the
                            // grouping key below.
                            merge.Tag = email;
                            emailsMessageArray.Add(merge);

                            // The CC address gets its own copy tagged with that address, unless it
                            // matches the owner's address ignoring case, so the owner's address is
                            // not listed twice for one task.
                            if (cc.Length > 0 && email.ToLower() != cc.ToLower())
                            {
                                TaskMerge clone = merge.Clone();
                                clone.Tag = cc;
                                emailsMessageArray.Add(clone);
                            }
                        }
                    }
                }//end try
                finally
                {
                    if (connection != null) connection.Dispose();
                }

                LogInformation("Identified " + emailsMessageArray.Count.ToString() + " tasks to e-mail.");


                //categorize each task by recipient
                Hashtable emails = new Hashtable();
                // Entries are grouped into one EmailInProgress per Tag address, in a Hashtable
                // keyed by that string. The first entry for an address sets OwnerID, whose full
                // name later heads a multi-entry message, so a CC recipient's heading names the
                // task's owner.
                foreach (TaskMerge merge in emailsMessageArray)
                {
                    LogInformation("Began categorizing " + merge.GetTask());
                    EmailInProgress email;
                    // A reminder supplies its own due date, urgency and text. A task occurrence
                    // uses the occurrence's due date and builds its text from the regarding name,
                    // an optional employee number in brackets and the task text, as in "Regarding
                    // (E12). Text".
                    if (merge.Reminder != null)
                    {
                        if (emails.Contains(merge.Tag))
                            email = (EmailInProgress)emails[merge.Tag];
                        else
                        {
                            email = new EmailInProgress();
                            emails[merge.Tag] = email;
                            email.OwnerID = merge.Reminder.OwnerID;
                            email.Recipient = merge.Tag.ToString();
                        }
                        email.Categorize(merge.GetTextRO(), merge.Reminder.Due, merge.Reminder.Urgent, merge.Reminder.Text);
                    }
                    else
                    {
                        if (emails.Contains(merge.Tag))
                            email = (EmailInProgress)emails[merge.Tag];
                        else
                        {
                            email = new EmailInProgress();
                            emails[merge.Tag] = email;
                            email.OwnerID = merge.Task.OwnerID;
                            email.Recipient = merge.Tag.ToString();
                        }
                        string secondary = merge.Task.RegardingEmployeeNumber;
                        if (secondary != "")
                            secondary = " (" + secondary + ")";
                        email.Categorize(merge.GetTextRO(), merge.Occurrence.Due, merge.Task.Urgent, merge.Task.Regarding + secondary + ". " + merge.Task.Text);
                    }
                    LogInformation("Ended categorizing " + merge.GetTask());
                }

                LogInformation("Looking up full names");
                // The selection connection was disposed earlier, so a new one is opened for the
                // name lookups and disposed when they finish.
                connection = Data.OpenConnection(connectionString);
                try
                {
                    foreach (EmailInProgress email in emails.Values)
                    {
                        email.Owner = People.GetFullNameFromPersonID(connection, email.OwnerID);
                    }
                }
                finally
                {
                    if (connection != null) connection.Dispose();
                }

                //email each recipient

                foreach (EmailInProgress email in emails.Values)
                {
                    LogInformation("Began e-mailing tasks to " + email.Recipient);
                    // Each recipient is handled inside its own try block, so a failure is logged
                    // and the loop moves on to the next address.
                    try
                    {
                        StringBuilder body = new StringBuilder(1024);
                        // A single entry is sent as its encoded LastText alone. More entries get a
                        // heading plus today, upcoming and overdue lists, whose lines Categorize
                        // has already HTML-encoded, so they are appended as they are.
                        if (email.Tasks == 1)
                        {
                            body.Append(System.Web.HttpUtility.HtmlEncode(email.LastText));
                        }
                        else
                        {
                            body.Append("Tasks and Reminders for " + System.Web.HttpUtility.HtmlEncode(email.Owner) + "<BR><BR>");
                            if (email.Today.Count > 0)
                            {
                                body.Append("Today's Tasks and Reminders<BR><UL>");
                                foreach (string message in email.Today)
                                {
                                    body.Append("<LI>");
                                    body.Append(message);
                                    body.Append("</LI>");
                                }
                                body.Append("</UL><BR><BR>");
                            }
                            if (email.Upcoming.Count > 0)
                            {
                                body.Append("Upcoming Tasks and Reminders<BR><UL>");
                                foreach (string message in email.Upcoming)
                                {
                                    body.Append("<LI>");
                                    body.Append(message);
                                    body.Append("</LI>");
                                }
                                body.Append("</UL><BR><BR>");
                            }
                            if (email.Overdue.Count > 0)
                            {
                                body.Append("Overdue Tasks and Reminders<BR><UL>");
                                foreach (string message in email.Overdue)
                                {
                                    body.Append("<LI>");
                                    body.Append(message);
                                    body.Append("</LI>");
                                }
                                body.Append("</UL><BR><BR>");
                            }
                        }

                        HtmlUtility utility = new HtmlUtility();
                        EmailMessage message1 = utility.ToEmailMessage(body.ToString());
                        message1.Server = SMTPServer;
                        message1.BodyFormat = MailFormat.Html;
                        message1.FromAddress = settings.Sender;
                        // With one entry, the subject is its text cut to the first 50 characters;
                        // a 73-character text, for example, keeps 50. With several entries, the
                        // configured subject is used.
                        if (email.Tasks == 1 && email.LastText.Length < 50)
                            message1.Subject = email.LastText;
                        else if (email.Tasks == 1)
                            message1.Subject = email.LastText.Substring(0, 50);
                        else
                            message1.Subject = settings.Subject;
                        message1.Priority = MailPriority.Normal;
                        message1.ValidateAddress = false;
                        // An empty TestRouteAllEmailsToRecipient sends to the real recipient. Any
                        // other value sends every message to that one address instead.
                        if (TestRouteAllEmailsToRecipient == "")
                        {
                            LogInformation("E-mailing. To=" + message1.To + " CC=" + message1.Cc + " Subject=" + message1.Subject + " Body=" + message1.Body);
                            message1.To = email.Recipient;
                        }
                        else
                        {
                            LogInformation("Overriding recipient to testRouteAllEmailsToRecipient setting, " + TestRouteAllEmailsToRecipient);
                            message1.To = TestRouteAllEmailsToRecipient;
                        }
                        // In test mode, messages are built but neither sent nor recorded, so the
                        // same tasks are chosen again on the next run.
                        if (!Test)
                        {
                            message1.Send();
                            LogInformation("Saving e-mail history");
                            SqlConnection emailHistoryConnection = Data.OpenConnection(connectionString);
                            try
                            {
                                // History is written only after Send returns. If Send throws,
                                // nothing is recorded for this recipient and its tasks qualify
                                // again on the next run.
                                email.SaveMessages(emailHistoryConnection);
                            }
                            finally
                            {
                                if (emailHistoryConnection != null) emailHistoryConnection.Dispose();
                            }
                        }
                    }
                    catch (Exception f)
                    {
                        LogInformation("Error occured e-mailing " + email.Recipient);
                        LogException(f);
                    }
                    LogInformation("Ended e-mailing tasks to " + email.Recipient);
                }
            }
            LogInformation("Returning from ReminderEmailServices.EmailTasks");
        }

        /// <summary>
        /// Two layouts are read. A root "config" element is handed entirely to the base class. A
        /// root "configuration" element must hold connectionString and SMTPServer elements with
        /// value attributes, and may hold verbose and testRouteAllEmailsToRecipient.
        /// </summary>
        public override void GetSettings(string tXMLPath)
        {
            //open and read the startup xml file
            XmlDocument doc = this.LoadDocument(tXMLPath);
            XmlNode nodeCfg = null;
            XmlNode nodeConfiguration = null;

            //check both spellings
            nodeConfiguration = doc.SelectSingleNode("config");
            if (nodeConfiguration != null)
            {
                base.GetSettings(tXMLPath);
                return;
            }


            bool result = true;

            nodeConfiguration = doc.SelectSingleNode("configuration");
            // Each missing required part throws an ApplicationException that names the file, so
            // the service does not start with a partial configuration.
            if (nodeConfiguration == null)
                throw new ApplicationException("Service could not start. No <configuration> tag in " + tXMLPath + ".");

            if (result)
            {
                nodeCfg = nodeConfiguration.SelectSingleNode("connectionString");

                if (nodeCfg == null)
                {
                    result = false;
                    throw new ApplicationException("Service could not start. No <connectionString> tag in " + tXMLPath + ".");
                }
            }

            if (result)
            {
                nodeCfg = nodeCfg.Attributes.GetNamedItem("value");
                if (nodeCfg == null)
                {
                    result = false;
                    throw new ApplicationException("Service could not start. No <value> attribute for connectionString node in " + tXMLPath + ".");
                }
                // This layout holds exactly one connection string, so EmailTasks and SaveResult
                // then work on a single database.
                ConnectionStrings = new String[] { nodeCfg.Value };
            }


            if (result)
            {
                nodeCfg = nodeConfiguration.SelectSingleNode("SMTPServer");
                if (nodeCfg == null)
                {
                    result = false;
                    throw new ApplicationException("Service could not start. No <SMTPServer> tag in " + tXMLPath + ".");
                }
            }

            if (result)
            {
                nodeCfg = nodeCfg.Attributes.GetNamedItem("value");
                if (nodeCfg == null)
                {
                    result = false;
                    throw new ApplicationException("Service could not start. No <value> attribute for SMTPServer node in " + tXMLPath + ".");
                }
                SMTPServer = nodeCfg.Value;
            }

            if (result)
            {
                nodeCfg = nodeConfiguration.SelectSingleNode("verbose");
                if (nodeCfg != null)
                {
                    nodeCfg = nodeCfg.Attributes.GetNamedItem("value");
                    if (nodeCfg != null)
                    {
                        // Only the text "true", in any letter case, turns verbose on; any other
                        // value turns it off. A missing element leaves the earlier setting in
                        // place.
                        Verbose = nodeCfg.Value.ToString().ToLower() == "true";
                    }
                }
            }

            if (result)
            {
                nodeCfg = nodeConfiguration.SelectSingleNode("testRouteAllEmailsToRecipient");
                if (nodeCfg != null)
                {
                    nodeCfg = nodeCfg.Attributes.GetNamedItem("value");
                    if (nodeCfg != null)
                    {
                        // Stored exactly as given. EmailTasks treats the empty string as "no
                        // redirection".
                        TestRouteAllEmailsToRecipient = nodeCfg.Value.ToString();
                    }
                }
            }
        }


        /// <summary>
        /// ReminderEmailService.SaveResult saves any email exceptions to be displayed when the
        /// service is viewed for administration.
        /// </summary>
        public void SaveResult()
        {
            // In test mode nothing is written. Otherwise the whole m_oResult text, gathered from
            // every database during EmailTasks, is saved to each database in turn. A failure on
            // one database is logged without stopping the rest.
            if (!Test)
            {
                foreach (String connectionString in ConnectionStrings)
                {
                    try
                    {
                        SqlConnection connection = Data.OpenConnection(connectionString);
                        try
                        {
                            ReminderEmails.SaveResult(connection, m_oResult.ToString());
                        }
                        finally
                        {
                            if (connection != null) connection.Dispose();
                        }
                    }
                    catch (Exception exception)
                    {
                        this.LogException(exception);
                    }
                }
            }
        }


        //types

        class EmailInProgress
        {
            //members
            public int OwnerID;
            public String Recipient;
            public String Owner;
            /// <summary>
            /// Today, Upcoming and Overdue hold HTML-ready lines for a multi-entry body. Messages
            /// holds the raw log texts written to history. Tasks and LastText drive the
            /// single-entry body and subject.
            /// </summary>
            public ArrayList Today = new ArrayList();
            public ArrayList Upcoming = new ArrayList();
            public ArrayList Overdue = new ArrayList();

            public ArrayList Messages = new ArrayList();
            public Int32 Tasks = 0;
            public String LastText = "";

            //methods
            public void Categorize(string emailLogText, DateTime due, bool urgent, string text)
            {
                // The log text is kept unchanged so that SaveMessages records the same key
                // GetLastSent compares against.
                Messages.Add(emailLogText);
                LastText = due.ToShortDateString() + " " + text;

                Tasks++;
                String format = NullableDate.GetMonthDayFormatString(MonthDayFormatEnum.MMMMd) + "/yyyy";
                // Each line holds the due date, a red "!" when the entry is urgent, and the
                // encoded text.
                text = due.ToString(format) + " " + (urgent ? "<FONT color=red>!</FONT> " : "") + System.Web.HttpUtility.HtmlEncode(text);
                // Sections follow the calendar day: anything due today, whatever the hour, goes to
                // Today, later days go to Upcoming, and earlier days go to Overdue.
                if (due.Date == DateTime.Today)
                    Today.Add(text);
                else if (due > DateTime.Today)
                    Upcoming.Add(text);
                else
                    Overdue.Add(text);
            }

            public void SaveMessages(SqlConnection openConnection)
            {
                foreach (String message in Messages)
                {
                    // Writes one history row per log text, with the recipient address and this
                    // machine's name.
                    ReminderEmails.RecordSentEmail(openConnection, this.Recipient, message, Environment.MachineName);
                }
            }
        }

    }
}
