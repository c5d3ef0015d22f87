/*
 * Reads language proficiency levels and languages through SQL Server stored procedures, and passes
 * language insert, update and delete calls on to the Data helpers. LanguageProficiencies.List runs
 * one procedure and looks up the column positions once per reader. It then fills a
 * LanguageProficiencyX for each row and keeps the rows whose Level falls within inclusive bounds.
 * Languages offers connection and transaction overloads for insert and update, and its List builds
 * list items from the Language and LanguageID columns.
 */
using System;
using System.Data.SqlClient;
using WelleFen;
using System.Collections;

namespace WellaRia
{
	#region LanguageProficiency
    /// <summary>
    /// Language proficiency level. FlagMask holds bit flags, and AreLanguagesPrimary tests only the
    /// LanguagesArePrimary bit.
    /// </summary>
    public class LanguageProficiency
	{
        /// <summary>
        /// Starts as an empty string, so ToString returns a non-null value even for an object never
        /// filled from a reader.
        /// </summary>
        public string Proficiency = "";
        /// <summary>
        /// LanguageProficiencies.List compares this against inclusive bounds; with bounds 2 and 4,
        /// levels 2, 3 and 4 are kept and level 5 is dropped.
        /// </summary>
        public int Level;
        public LanguageProficiencyFlagEnum FlagMask;

        public bool AreLanguagesPrimary()
        {
            // The AND isolates one bit, so other bits in FlagMask never change the result; a mask
            // holding only other bits gives zero and returns false.
            return ((FlagMask & LanguageProficiencyFlagEnum.LanguagesArePrimary) != 0);
        }
        
        public override string ToString()
        {
            return Proficiency;
        }
    }
	#endregion LanguageProficiency

	#region LanguageProficiencyX
    /// <summary>
    /// Key and Text are implemented explicitly, so they are visible only when the object is used
    /// through IListItem.
    /// </summary>
    public class LanguageProficiencyX : LanguageProficiency, IListItem
	{
		public int ProficiencyID;

        int IListItem.Key { get { return ProficiencyID; } }
        /// <summary>
        /// Setting Text writes Proficiency, so ToString returns the new value too.
        /// </summary>
        string IListItem.Text { get { return Proficiency; } set { Proficiency = value; } }
    }
	#endregion LanguageProficiencyX

	#region LanguageProficiencies
    public class LanguageProficiencies
    {
        public static LanguageProficiencyX[] List(SqlConnection openConnection)
        {
            // The widest int range is passed, so the overload keeps every row.
            return List(openConnection, Int32.MinValue, Int32.MaxValue);
        }

        /// <summary>
        /// The procedure gets no level arguments, so every row is read and filtering happens in
        /// memory; if minLevel is greater than maxLevel the result is empty.
        /// </summary>
        public static LanguageProficiencyX[] List(SqlConnection openConnection, int minLevel, int maxLevel)
        {
            // The row count is unknown until the reader is exhausted, so rows are gathered here
            // and turned into a typed array at the end.
            ArrayList employees = new ArrayList();
            System.Data.IDataReader reader;
            try
            {
                reader = Data.ExecuteCommandReturnReader(openConnection, "spLanguageProficiencyList");
            }
            catch (SqlException ex)
            {
                // SQL Server error 2812 is "could not find stored procedure"; when the procedure
                // is absent an empty list is returned and every other SQL error is rethrown.
                if (ex.Number == 2812)
                {
                    // A zero-length array rather than null lets callers loop over the result
                    // without a null check.
                    return new LanguageProficiencyX[0];
                }
                else
                {
                    throw;
                }
            }
            // The reader is opened outside this try, so the finally block closes it only once it
            // exists.
            try
            {
                // A missing column throws here before any row is read, and the finally block still
                // closes the reader.
                LanguageProficiencyXOrdinals ordinals = new LanguageProficiencyXOrdinals(reader);
                while (reader.Read())
                {
                    LanguageProficiencyX employee = new LanguageProficiencyX();
                    ordinals.FillObjectFromReader(employee, reader);
                    if (employee.Level >= minLevel && employee.Level <= maxLevel)
                        employees.Add(employee);
                }
            }
            finally
            {
                reader.Close();
            }
            // Passing the element type makes ToArray build a LanguageProficiencyX[], which is why
            // the cast holds.
            return (LanguageProficiencyX[])employees.ToArray(typeof(LanguageProficiencyX));
        }

        /// <summary>
        /// Column positions belong to one result set, so an instance is only valid for the reader
        /// it was built from.
        /// </summary>
        private class LanguageProficiencyXOrdinals
        {
            private int m_iProficiencyOrdinal;
            private int m_iProficiencyIDOrdinal;
            private int m_iLevelOrdinal;
            private int m_iFlagMaskOrdinal;

            public LanguageProficiencyXOrdinals(System.Data.IDataReader reader)
            {
                m_iProficiencyOrdinal = reader.GetOrdinal("Proficiency");
                m_iProficiencyIDOrdinal = reader.GetOrdinal("ProficiencyID");
                m_iLevelOrdinal = reader.GetOrdinal("Level");
                // The Flags column must be present for the ordinal lookup to succeed, and
                // FillObjectFromReader copies it into FlagMask.
                m_iFlagMaskOrdinal = reader.GetOrdinal("Flags");
            }
            public void FillObjectFromReader(LanguageProficiencyX proficiency, System.Data.IDataReader reader)
            {
                // No DBNull checks are made, and the Flags int is cast straight to the enum, so
                // bits without a named member are kept in FlagMask.
                proficiency.Proficiency = reader.GetString(m_iProficiencyOrdinal);
                proficiency.ProficiencyID = reader.GetInt32(m_iProficiencyIDOrdinal);
                proficiency.Level = reader.GetInt32(m_iLevelOrdinal);
                proficiency.FlagMask = (LanguageProficiencyFlagEnum)reader.GetInt32(m_iFlagMaskOrdinal);
            }
        }
    }
	#endregion LanguageProficiencies

    #region Languages
    public class Languages
    {
        public static int Insert(SqlConnection connection, string Language)
        {
            // Arguments go in name, value pairs, and the trailing @language_id is passed alone;
            // the int from ExecuteCommandReturnInt becomes this method's result.
            return Data.ExecuteCommandReturnInt(connection, "spLanguageInsert", "@language", Language, "@language_id");
        }

        public static int Insert(SqlTransaction transaction, string Language)
        {
            // Same procedure and parameters, run inside the caller's transaction.
            return Data.ExecuteCommandReturnInt(transaction, "spLanguageInsert", "@language", Language, "@language_id");
        }

        public static void Update(SqlConnection connection, int LanguageID, string Language)
        {
            Data.ExecuteCommand(connection, "spLanguageUpdate", "@language_id", LanguageID, "@language", Language);
        }

        public static void Update(SqlTransaction transaction, int LanguageID, string Language)
        {
            Data.ExecuteCommand(transaction, "spLanguageUpdate", "@language_id", LanguageID, "@language", Language);
        }

        public static void Delete(SqlConnection connection, int LanguageID)
        {
            // Delete offers only a connection overload, with no transaction form.
            Data.ExecuteCommand(connection, "spLanguageDelete", "@language_id", LanguageID);
        }

        public static string GetLanguageFromLanguageID(SqlConnection openConnection, int LanguageID)
        {
            return Data.ExecuteCommandReturnString(openConnection, "spLanguageGetLanguageFromLanguageID", "@language_id", LanguageID, "@language");
        }

        public static IListItem[] List(SqlConnection openConnection)
        {
            ArrayList employees = new ArrayList();
            // Unlike LanguageProficiencies.List, no SqlException is caught here, so a missing
            // spLanguageList propagates to the caller.
            System.Data.IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spLanguageList");
            try
            {
                // The first name is the text column and the second is the key column of each list
                // item.
                ListItemOrdinals ordinals = new ListItemOrdinals(reader, "Language", "LanguageID");
                while (reader.Read())
                {
                    ListItem employee = new ListItem();
                    ordinals.FillObjectFromReader(employee, reader);
                    employees.Add(employee);
                }
            }
            finally
            {
                reader.Close();
            }
            // The array is typed as IListItem while each element is a ListItem.
            return (IListItem[])employees.ToArray(typeof(IListItem));
        }
    }
    #endregion Languages
}
