/*
 * Holds reminder e-mail settings and moves them to and from the database, and also logs and lists
 * sent task e-mails. An instance's Update writes its five settings through one procedure, with
 * MyUpdate shared between the connection and transaction paths. ReminderEmailsSelect reads the
 * same settings plus the last result from the company row. Static helpers record each sent e-mail,
 * store a result message and return the sent log as a DataTable filtered by day range, recipient
 * and text.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	public class ReminderEmails
	{
		/// <summary>
		/// SuppressDays starts null, while the day counts start at zero and the strings start
		/// empty, so a fresh instance already has a value in every field.
		/// </summary>
		public NullableInt SuppressDays = NullableInt.Null;
		public int RepeatDays = 0;
        public int IgnoreDays = 0;
		public string Subject = "";
		public string Sender = "";
		/// <summary>
		/// Copies the five settings only; LastResult, which the subclass adds, is not copied.
		/// </summary>
		public void CopyTo(ReminderEmails target)
		{
			this.SuppressDays.CopyTo(target.SuppressDays);
			target.RepeatDays = this.RepeatDays;
            target.IgnoreDays = this.IgnoreDays;
			target.Subject = this.Subject;
			target.Sender = this.Sender;
		}
		public void Update(SqlTransaction transaction)
		{
			SqlCommand command = WelleFen.Data.CreateSqlCommand("spConstantUpdateReminderEmail", transaction);
			this.MyUpdate(command);
		}
        public void Update(SqlConnection openConnection)
        {
            SqlCommand command = WelleFen.Data.CreateSqlCommand("spConstantUpdateReminderEmail", openConnection);
            this.MyUpdate(command);
        }
        /// <summary>
        /// Both Update overloads build the command differently but send the same five parameters
        /// here, with Subject and Sender sized at 50.
        /// </summary>
        private void MyUpdate(SqlCommand command)
        {
            SqlParameterCollection parameters = command.Parameters;
            parameters.Add("@subject", SqlDbType.NVarChar, 50).Value = this.Subject;
            parameters.Add("@sender", SqlDbType.NVarChar, 50).Value = this.Sender;
            parameters.Add("@suppress_days", SqlDbType.Int).Value =	this.SuppressDays.Value;
            parameters.Add("@repeat_days", SqlDbType.Int).Value = this.RepeatDays;
            parameters.Add("@ignore_days", SqlDbType.Int).Value = this.IgnoreDays;
            command.ExecuteNonQuery();
        }

        public static DataTable ListAsTable(SqlConnection openConnection,
            DateTime start, DateTime stop, string recipient, string message,
            ReminderEmailListSortEnum orderBy)
        {
            SqlCommand command = Data.CreateSqlCommand("spTaskEmailList", openConnection);
            SqlParameterCollection parameters = command.Parameters;
            parameters.Add("@min_day", SqlDbType.Int).Value =
                NullableDate.ConvertDateTimeToDaysPast1900(start);
            parameters.Add("@max_day", SqlDbType.Int).Value =
                NullableDate.ConvertDateTimeToDaysPast1900(stop);
            parameters.Add("@recipient", SqlDbType.NVarChar, 50).Value = recipient;
            parameters.Add("@text", SqlDbType.NVarChar, 50).Value = message;
            // The enum value is what the procedure receives as @order_by.
            parameters.Add("@order_by", SqlDbType.Int).Value = orderBy;
            DataTable table = new DataTable("Table1");
            table.Columns.Add("Sent", typeof(DateTime));
            table.Columns.Add("Recipient", typeof(string));
            table.Columns.Add("Text", typeof(string)).Caption = "Message";
            using (IDataReader reader = command.ExecuteReader())
            {
                Data.ForceDataReaderIntoDataTable(reader, table);
            }
            return table;
        }
        /// <summary>
        /// The result text is sized at 4000 characters, unlike the 50-character fields elsewhere in
        /// this class.
        /// </summary>
        public static void SaveResult(SqlConnection openConnection, string result)
        {
            SqlCommand command = Data.CreateSqlCommand("spTaskEmailUpdateLastResult", openConnection);
            command.Parameters.Add("@result", SqlDbType.NVarChar, 4000).Value = result;
            command.ExecuteNonQuery();
        }
        /// <summary>
        /// The text parameter allows 400 characters, while recipient and source allow 50.
        /// </summary>
        public static void RecordSentEmail(SqlConnection openConnection,
            string recipient, string text, string source)
        {
            SqlCommand command = Data.CreateSqlCommand("spTaskEmailInsertOrUpdate", openConnection);
            SqlParameterCollection parameters = command.Parameters;
            parameters.Add("@recipient", SqlDbType.NVarChar, 50).Value = recipient;
            parameters.Add("@text", SqlDbType.NVarChar, 400).Value = text;
            // @source is added only when the server reports version 138 or above. For example,
            // with version 137 the command runs with recipient and text alone, and source is
            // dropped.
            if (Company.GetServerVersion(openConnection) >= 138)
            {
                parameters.Add("@source", SqlDbType.NVarChar, 50).Value = source;
            }
            try
            {
                command.ExecuteNonQuery();
            }
            catch (Exception Ex)
            {
                throw new ApplicationException(Debug.AddDescriptionToException(command, Ex), Ex);
            }
        }
    }
    public class ReminderEmailsSelect : ReminderEmails
    {
        public string LastResult;
        /// <summary>
        /// Unlike the other Select methods here, a missing row is an error: only the first row of
        /// spCompanySelect is read, and an empty result throws.
        /// </summary>
        public static ReminderEmailsSelect Select(SqlConnection openConnection)
        {
            using (IDataReader reader = WelleFen.Data.ExecuteCommandReturnReader(
                openConnection, "spCompanySelect"))
            {
                if (reader.Read())
                {
                    ReminderEmailsSelect obj = new ReminderEmailsSelect();
                    ReminderEmailsSelectOrdinals ord =
                        new ReminderEmailsSelectOrdinals(reader);
                    ord.FillObjectFromReader(obj, reader);
                    return obj;
                }
                else
                {
                    throw new ApplicationException("spCompanySelect returned nothing.");
                }
            }
        }
        /// <summary>
        /// Maps the reminder e-mail columns of the company row. The ordinals are resolved after the
        /// first Read in Select, which works because GetOrdinal needs only the result's schema.
        /// </summary>
        private class ReminderEmailsSelectOrdinals
        {
            private int m_iSuppressDaysOrdinal;
            private int m_iRepeatDaysOrdinal;
            private int m_iIgnoreDaysOrdinal;
            private int m_iSubjectOrdinal;
            private int m_iSenderOrdinal;
            private int m_iLastResultOrdinal;

            public ReminderEmailsSelectOrdinals(IDataReader reader)
            {
                m_iSuppressDaysOrdinal = reader.GetOrdinal("Reminder E-mail Suppress Days");
                m_iRepeatDaysOrdinal = reader.GetOrdinal("Reminder E-mail Repeat Days");
                m_iIgnoreDaysOrdinal = reader.GetOrdinal("Reminder E-mail Ignore Days");
                m_iSubjectOrdinal = reader.GetOrdinal("Reminder E-mail Subject");
                m_iSenderOrdinal = reader.GetOrdinal("Reminder E-mail Sender");
                m_iLastResultOrdinal = reader.GetOrdinal("Reminder E-mail Last Result");
            }

            public void FillObjectFromReader(ReminderEmailsSelect item, IDataReader reader)
            {
                // Suppress days may be NULL and is wrapped in a NullableInt; the other five
                // columns use typed getters that do not accept NULL.
                item.SuppressDays = new NullableInt(reader, m_iSuppressDaysOrdinal);
                item.RepeatDays = reader.GetInt32(m_iRepeatDaysOrdinal);
                item.IgnoreDays = reader.GetInt32(m_iIgnoreDaysOrdinal);
                item.Subject = reader.GetString(m_iSubjectOrdinal);
                item.Sender	= reader.GetString(m_iSenderOrdinal);
                item.LastResult = reader.GetString(m_iLastResultOrdinal);
            }
        }
    }
}
