/*
 * Reads and writes recruiter records through stored procedures. A Recruiter adds a company and an
 * active flag to the fields its ListItem base carries, and FillParameters writes those two as
 * parameters for updates. The List overloads funnel into MyList, which sends each filter either as
 * a value or as DBNull.Value, and RecruiterOrdinals maps each row's columns onto a new Recruiter.
 * Insert takes name parts and returns the new person ID from an output parameter; Turn, Update and
 * Delete only run their procedures.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using WelleFen;

namespace WellaRia
{
    public class Recruiter : WelleFen.ListItem
    {
        public string Company;
        public bool Active;
        internal void FillParameters(SqlParameterCollection parameters)
        {
            parameters.Add("@company", SqlDbType.NVarChar, 50).Value = Company;
            parameters.Add("@active", SqlDbType.Bit).Value = Active;
        }
    }
    public class Recruiters
    {
        /// <summary>
        /// The reader is handed straight to the private Select, which is responsible for closing
        /// it.
        /// </summary>
        public static Recruiter Select(SqlConnection openConnection, int recruiterID)
        {
            return Select(WelleFen.Data.ExecuteCommandReturnReader(
                openConnection, "spRecruiterSelect", "@recruiter_id", recruiterID));
        }
        /// <summary>
        /// The finally block closes the reader in every case: when a row is found, when none is
        /// found and null is returned, and when mapping throws.
        /// </summary>
        private static Recruiter Select(IDataReader reader)
        {
            try
            {
                RecruiterOrdinals ord = new RecruiterOrdinals(reader);
                if (reader.Read())
                {
                    Recruiter recruiter = new Recruiter();
                    ord.FillObjectFromReader(recruiter, reader);
                    return recruiter;
                }
                else
                    return null;
            }
            finally
            {
                reader.Close();
            }
        }
        public static Recruiter[] List(SqlConnection openConnection, bool active)
        {
            return MyList(openConnection, active, DBNull.Value);
        }
        public static Recruiter[] List(SqlConnection openConnection)
        {
            return MyList(openConnection, DBNull.Value, DBNull.Value);
        }
        public static Recruiter[] List(SqlConnection openConnection,
                bool active, int recruiterID)
        {
            return MyList(openConnection, active, recruiterID);
        }

        /// <summary>
        /// Passes recruiterID.Value through unchanged, so whatever NullableInt yields for an absent
        /// value reaches the procedure as it is.
        /// </summary>
        public static Recruiter[] List(SqlConnection openConnection,
                bool active, NullableInt recruiterID)
        {
            return MyList(openConnection, active, recruiterID.Value);
        }

        public static void Turn(SqlConnection openConnection, int personID)
        {
            WelleFen.Data.ExecuteCommand(openConnection, "spRecruiterTurn", "@person_id", personID);
        }
        public static void Turn(SqlTransaction transaction, int personID)
        {
            WelleFen.Data.ExecuteCommand(transaction, "spRecruiterTurn", "@person_id", personID);
        }

        public static string[] ListCompanies(SqlConnection openConnection)
        {
            return WelleFen.Data.ExecuteCommandReturnStringArray(openConnection, "spRecruitersListCompanies");
        }

        /// <summary>
        /// Runs only inside a transaction and writes the key plus the fields that FillParameters
        /// supplies.
        /// </summary>
        public static void Update(SqlTransaction transaction,
            Recruiter recruiter, int recruiterID)
        {
            SqlCommand command = WelleFen.Data.CreateSqlCommand("spRecruiterUpdate", transaction);
            SqlParameterCollection parameters = command.Parameters;
            parameters.Add("@recruiter_id", SqlDbType.Int).Value = recruiterID;
            recruiter.FillParameters(parameters);
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Sends only the key and the active flag, through its own procedure rather than
        /// spRecruiterUpdate.
        /// </summary>
        public static void Update(SqlTransaction transaction,
            bool active, int recruiterID)
        {
            SqlCommand command = WelleFen.Data.CreateSqlCommand("spRecruiterUpdateActive", transaction);
            SqlParameterCollection parameters = command.Parameters;
            parameters.Add("@recruiter_id", SqlDbType.Int).Value = recruiterID;
            parameters.Add("@active", SqlDbType.Bit).Value = active;
            command.ExecuteNonQuery();
        }

        public static void Delete(SqlTransaction transaction, int recruiterID)
        {
            WelleFen.Data.ExecuteCommand(transaction, "spRecruiterDelete",
                "@recruiter_id", recruiterID);
        }

        public static void Delete(SqlConnection openConnection, int recruiterID)
        {
            WelleFen.Data.ExecuteCommand(openConnection, "spRecruiterDelete",
                "@recruiter_id", recruiterID);
        }

        public static int Insert(SqlConnection openConnection, string title, string first, string middle,
            string last, string suffix)
        {
            SqlCommand command = WelleFen.Data.CreateSqlCommand("spRecruiterInsert", openConnection);
            SqlParameterCollection parameters = command.Parameters;
            parameters.Add("@title", SqlDbType.NVarChar, 50).Value = title;
            parameters.Add("@first_name", SqlDbType.NVarChar, 50).Value = first;
            parameters.Add("@middle_name", SqlDbType.NVarChar, 50).Value = middle;
            parameters.Add("@last_name", SqlDbType.NVarChar, 50).Value = last;
            parameters.Add("@suffix", SqlDbType.NVarChar, 50).Value = suffix;
            SqlParameter recruiterIDParameter;
            recruiterIDParameter =
              parameters.Add("@person_id", SqlDbType.Int);
            recruiterIDParameter.Direction = ParameterDirection.Output;
            command.ExecuteNonQuery();

            return (int)recruiterIDParameter.Value;
        }

        /// <summary>
        /// The filter parameters are typed object, so each can carry either a bool or int value or
        /// DBNull.Value. Rows are collected into an ArrayList and returned as a typed array, which
        /// is empty when nothing matches.
        /// </summary>
        private static Recruiter[] MyList(SqlConnection openConnection, object active, object recruiterID)
        {
            ArrayList arrayList = new ArrayList();
            using (IDataReader reader = WelleFen.Data.ExecuteCommandBoolIntReturnReader(openConnection,
                "spRecruiterList", "@active", active,
                    "@recruiter_id", recruiterID))
            {
                RecruiterOrdinals ord = new RecruiterOrdinals(reader);
                while (reader.Read())
                {
                    Recruiter recruiter = new Recruiter();
                    ord.FillObjectFromReader(recruiter, reader);
                    arrayList.Add(recruiter);
                }
            }

            return (Recruiter[])arrayList.ToArray(typeof(Recruiter));
        }

        /// <summary>
        /// Hands the base the column names "List As" and "PersonID" for the ListItem fields, then
        /// resolves Company and Active itself.
        /// </summary>
        private class RecruiterOrdinals : WelleFen.ListItemOrdinals
        {
            private int m_iCompanyOrdinal;
            private int m_iActiveOrdinal;
            public RecruiterOrdinals(IDataReader reader) : base(reader, "List As", "PersonID")
            {
                m_iCompanyOrdinal = reader.GetOrdinal("Company");
                m_iActiveOrdinal = reader.GetOrdinal("Active");
            }
            /// <summary>
            /// Fills the inherited fields first, then Company and Active; both columns must be
            /// non-null for GetString and GetBoolean to succeed.
            /// </summary>
            public void FillObjectFromReader(Recruiter recruiter, IDataReader reader)
            {
                base.FillObjectFromReader(recruiter, reader);
                recruiter.Company = reader.GetString(m_iCompanyOrdinal);
                recruiter.Active = reader.GetBoolean(m_iActiveOrdinal);
            }
        }
    }
}
