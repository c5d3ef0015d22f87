/*
 * Defines reminder type records and reads and updates them through stored procedures, adapting to
 * the server's schema version. ReminderType holds the editable fields, ReminderTypeX adds the key,
 * and ReminderTypeSelect adds owner initials for listings. Every read and update first asks
 * Company.GetServerVersion, and that number decides whether CC is written as a parameter and read
 * as a column. A chain of ordinals classes, one per entity level, resolves column positions once
 * and fills each row from the base fields outward.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
    public class ReminderType
    {
        public string Reminder;
        public NullableInt OwnerID;
        public int Days;
        public bool Manager;
        public bool Employee;
        public bool Urgent;
        /// <summary>
        /// CC defaults to empty, so it has a value even when the server version is too old for the
        /// column to be read.
        /// </summary>
        public String CC = "";

        internal void FillParameters(int serverVersion, SqlParameterCollection parameters)
        {
            parameters.Add("@owner_id", SqlDbType.Int).Value = OwnerID.Value;
            parameters.Add("@days", SqlDbType.Int).Value = Days;
            parameters.Add("@manager", SqlDbType.Bit).Value = Manager;
            parameters.Add("@employee", SqlDbType.Bit).Value = Employee;
            parameters.Add("@urgent", SqlDbType.Bit).Value = Urgent;
            if (serverVersion > 92)
            {
                parameters.Add("@cc", SqlDbType.NVarChar, 50).Value = CC;
            }
        }
        /// <summary>
        /// The instance Update methods forward this object to the static ReminderTypes.Update, and
        /// the caller supplies the key.
        /// </summary>
        public void Update(SqlConnection openConnection, int reminderType)
        {
            ReminderTypes.Update(openConnection, this, reminderType);
        }
        public void Update(SqlTransaction transaction, int reminderType)
        {
            ReminderTypes.Update(transaction, this, reminderType);
        }
    }
    public class ReminderTypeX: ReminderType
    {
        public int ReminderTypeID;
        /// <summary>
        /// Uses the object's own ReminderTypeID as the key.
        /// </summary>
        public void Update(SqlConnection openConnection)
        {
            ReminderTypes.Update(openConnection, this);
        }
        public void Update(SqlTransaction transaction)
        {
            ReminderTypes.Update(transaction, this);
        }
    }
    public class ReminderTypeSelect : ReminderTypeX
	{
		public NullableString OwnerInitials;
	}

    public class ReminderTypes
    {
        #region Update
        /// <summary>
        /// Reduces to the three-argument overload using reminderX.ReminderTypeID, so both paths
        /// share one command build.
        /// </summary>
        public static void Update(SqlConnection openConnection,
            ReminderTypeX reminderX)
        {
            Update(openConnection, (ReminderType)reminderX,
                reminderX.ReminderTypeID);
        }
        public static void Update(SqlConnection openConnection,
                    ReminderType reminder, int reminderType)
        {
            // The version is fetched before the command is created and passed through, so
            // FillParameters can decide whether to add @cc.
            int serverVersion = Company.GetServerVersion(openConnection);
            SqlCommand command = WelleFen.Data.CreateSqlCommand("spReminderTypeUpdate", openConnection);
            MyUpdate(serverVersion, command, reminder, reminderType);
        }

        public static void Update(SqlTransaction transaction,
            ReminderTypeX reminderX)
        {
            Update(transaction, (ReminderType)reminderX,
                reminderX.ReminderTypeID);
        }
        public static void Update(SqlTransaction transaction,
                    ReminderType reminder, int reminderType)
        {
            // Works the same as the connection path, with the version looked up through the
            // transaction.
            int serverVersion = Company.GetServerVersion(transaction);
            SqlCommand command = WelleFen.Data.CreateSqlCommand("spReminderTypeUpdate", transaction);
            MyUpdate(serverVersion, command, reminder, reminderType);
        }

        private static void MyUpdate(int serverVersion, SqlCommand command, ReminderType reminder,
            int reminderType)
        {
            SqlParameterCollection parameters = command.Parameters;
            reminder.FillParameters(serverVersion, parameters);
            parameters.Add("@type_id", SqlDbType.Int).Value = reminderType;
            command.ExecuteNonQuery();
        }
        #endregion
        /// <summary>
        /// Reads at most one row and returns null if there is none. The same server version that
        /// gates writes also decides whether CC is read, so a record read here writes back with
        /// matching fields.
        /// </summary>
        public static ReminderTypeX Select(SqlConnection openConnection, int reminderType)
        {
            int serverVersion = Company.GetServerVersion(openConnection);
            using (IDataReader reader = WelleFen.Data.ExecuteCommandReturnReader(openConnection, "spReminderTypeSelect",
                "@type_id", reminderType))
            {
                ReminderTypeXOrdinals ord = new ReminderTypeXOrdinals(serverVersion, reader);
                if (reader.Read())
                {
                    ReminderTypeX reminderX = new ReminderTypeX();
                    ord.FillObjectFromReader(reminderX, reader);
                    return reminderX;
                }
                else
                    return null;
            }
        }
        private static IDataReader ListAsDataReader(SqlConnection openConnection)
        {
            return WelleFen.Data.ExecuteCommandReturnReader(openConnection, "spReminderTypeList");
        }

        /// <summary>
        /// Builds ReminderTypeSelect objects, so each row also carries owner initials; an empty
        /// result gives an empty array.
        /// </summary>
        public static ReminderTypeSelect[] List(SqlConnection openConnection)
        {
            int serverVersion = Company.GetServerVersion(openConnection);
            ArrayList arrayList = new ArrayList();
            using (IDataReader reader = ListAsDataReader(openConnection))
            {
                ReminderTypeSelectOrdinals ord =
                    new ReminderTypeSelectOrdinals(serverVersion, reader);
                while (reader.Read())
                {
                    ReminderTypeSelect reminderSelect = new ReminderTypeSelect();
                    ord.FillObjectFromReader(reminderSelect, reader);
                    arrayList.Add(reminderSelect);
                }
            }
            return (ReminderTypeSelect[])arrayList.ToArray(typeof(ReminderTypeSelect));
        }
        
        private class ReminderTypeOrdinals
        {
            private int m_iReminderOrdinal;
            private int m_iOwnerIDOrdinal;
            private int m_iDaysOrdinal;
            private int m_iManagerOrdinal;
            private int m_iEmployeeOrdinal;
            private int m_iUrgentOrdinal;
            /// <summary>
            /// The value -1 marks CC as absent. It stays -1 when serverVersion is 92 or lower, and
            /// FillObjectFromReader then leaves CC at its default.
            /// </summary>
            private int m_iCCOrdinal = -1;
            public ReminderTypeOrdinals(int serverVersion, IDataReader reader)
            {
                m_iReminderOrdinal = reader.GetOrdinal("Reminder Type");
                m_iOwnerIDOrdinal = reader.GetOrdinal("OwnerID");
                m_iDaysOrdinal = reader.GetOrdinal("Days before Due Day");
                m_iManagerOrdinal = reader.GetOrdinal("Manager");
                m_iEmployeeOrdinal = reader.GetOrdinal("Employee");
                m_iUrgentOrdinal = reader.GetOrdinal("Urgent");
                if (serverVersion > 92)
                {
                    m_iCCOrdinal = reader.GetOrdinal("CC");
                }
            }
            public void FillObjectFromReader(ReminderType reminder, IDataReader reader)
            {
                reminder.Reminder = reader.GetString(m_iReminderOrdinal);
                // OwnerID may be NULL and goes into a NullableInt; the other columns use typed
                // getters that do not accept NULL.
                reminder.OwnerID = new NullableInt(reader, m_iOwnerIDOrdinal);
                reminder.Days = reader.GetInt32(m_iDaysOrdinal);
                reminder.Manager = reader.GetBoolean(m_iManagerOrdinal);
                reminder.Employee = reader.GetBoolean(m_iEmployeeOrdinal);
                reminder.Urgent = reader.GetBoolean(m_iUrgentOrdinal);
                if (m_iCCOrdinal >= 0)
                {
                    reminder.CC = reader.GetString(m_iCCOrdinal);
                }
            }
        }
        private class ReminderTypeXOrdinals : ReminderTypeOrdinals
        {
            private int m_iReminderTypeIDOrdinal;
            public ReminderTypeXOrdinals(int serverVersion, IDataReader reader)
                : base(serverVersion, reader)
            {
                m_iReminderTypeIDOrdinal = reader.GetOrdinal("ReminderTypeID");
            }
            /// <summary>
            /// Taking a ReminderTypeX makes this overload win for ReminderTypeX arguments, so the
            /// base fields are filled first and then the key.
            /// </summary>
            public void FillObjectFromReader(ReminderTypeX reminderX, IDataReader reader)
            {
                base.FillObjectFromReader(reminderX, reader);
                reminderX.ReminderTypeID = reader.GetInt32(m_iReminderTypeIDOrdinal);
            }
        }
        private class ReminderTypeSelectOrdinals : ReminderTypeXOrdinals
        {
            private int m_iOwnerIntialsOrdinal;
            public ReminderTypeSelectOrdinals(int serverVersion, IDataReader reader)
                : base(serverVersion, reader)
            {
                m_iOwnerIntialsOrdinal = reader.GetOrdinal("Owner Initials");
            }
            /// <summary>
            /// Runs the whole chain: the base fields, then ReminderTypeID, then OwnerInitials,
            /// which may be NULL and is wrapped in a NullableString.
            /// </summary>
            public void FillObjectFromReader(ReminderTypeSelect reminderSelect, IDataReader reader)
            {
                base.FillObjectFromReader(reminderSelect, reader);
                reminderSelect.OwnerInitials = new NullableString(reader, m_iOwnerIntialsOrdinal);
            }
        }
    }
}
