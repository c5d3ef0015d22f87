// Generated Code
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using WelleFen;

namespace WellaRia
{
    /// <summary>
    /// Holds the column values of one occurrence and writes them through spOccurrenceInsert and
    /// spOccurrenceUpdate, with both paths sharing MyFillParameters.
    /// </summary>
    public class Occurrence
	{
        public static decimal BalanceMin
        {
            get
            {
                return new decimal(999999999, 0, 0, true, 4);
            }
        }

        /// <summary>
        /// Upper bound, +99999.9999 by the same construction; OccurrenceFilter uses both bounds as
        /// its default balance range.
        /// </summary>
        public static decimal BalanceMax
        {
            get
            {
                return new decimal(999999999, 0, 0, false, 4);
            }
        }

		/// <summary>
		/// Instance method: the object's own fields become the column values and occurrenceID picks
		/// the row; OccurrenceX passes its own key through this method.
		/// </summary>
		public void Update(SqlConnection openConnection, int occurrenceID)
		{
            SqlCommand command = Data.CreateSqlCommand("spOccurrenceUpdate", openConnection);
            MyUpdate(command, occurrenceID);
        }

        // Generated Code for stored procedure 'spOccurrenceUpdate'
        /// <summary>Updates an existing 'Occurrences' record within a transaction.</summary>
        public void Update(SqlTransaction transaction, int occurrenceID)
        {
            SqlCommand command = Data.CreateSqlCommand("spOccurrenceUpdate", transaction);
            MyUpdate(command, occurrenceID);
        }

        private void MyUpdate(SqlCommand command, int occurrenceID)
        {
            SqlParameterCollection parameters = command.Parameters;
            MyFillParameters(parameters);
            parameters.Add("@occurrence_id", SqlDbType.Int).Value = occurrenceID;
            command.ExecuteNonQuery();
        }


        public int Insert(SqlConnection openConnection)
        {
            SqlCommand command = Data.CreateSqlCommand("spOccurrenceInsert", openConnection);
            return MyInsert(command);
        }

        // Generated Code for stored procedure 'spOccurrenceInsert'
        /// <summary>Inserts a new 'Occurrences' record within a transaction.</summary>
        public int Insert(SqlTransaction transaction)
        {
            SqlCommand command = Data.CreateSqlCommand("spOccurrenceInsert", transaction);
            return MyInsert(command);
        }

        private int MyInsert(SqlCommand command)
        {
            SqlParameterCollection parameters = command.Parameters;
            MyFillParameters(parameters);
            SqlParameter occurrenceIDParameter = parameters.Add("@occurrence_id", SqlDbType.Int);
            occurrenceIDParameter.Direction = ParameterDirection.Output;

            command.ExecuteNonQuery();
            return (int)occurrenceIDParameter.Value;
        }

        /// <summary>
        /// Dates travel as Int parameters: Date goes through
        /// NullableDate.ConvertDateTimeToDaysPast1900, while Expires, already a NullableDate, uses
        /// its own ToDaysPast1900, so encoding an unset expiry is left to that type.
        /// </summary>
        private void MyFillParameters(SqlParameterCollection parameters)
        {
            parameters.Add("@employee_id", SqlDbType.Int).Value = this.EmployeeID;
            parameters.Add("@type_id", SqlDbType.Int).Value = this.TypeID;
            parameters.Add("@day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(this.Date);
            parameters.Add("@expires_day", SqlDbType.Int).Value = this.Expires.ToDaysPast1900();
            parameters.Add("@weight", SqlDbType.Decimal, 5).Value = this.Weight;
            parameters.Add("@note", SqlDbType.NVarChar, 4000).Value = this.Note;
        }

        /// <summary>
        /// These are the column values shared by insert and update; the key lives in OccurrenceX,
        /// so a plain Occurrence can only be inserted or written to a key given explicitly.
        /// </summary>
        public int EmployeeID;
        public int TypeID;
        public DateTime Date;
		public NullableDate Expires;
		public decimal Weight;
        public string Note;
    }

    /// <summary>
    /// Adds the row key, so a loaded record can update itself without the caller repeating its id.
    /// </summary>
    public class OccurrenceX : Occurrence
    {
        public void Update(SqlConnection openConnection)
        {
            this.Update(openConnection, this.OccurrenceID);
        }

        public void Update(SqlTransaction transaction)
        {
            this.Update(transaction, this.OccurrenceID);
        }

        public int OccurrenceID;
    }

    /// <summary>
    /// Extra display values filled by OccurrenceSelectOrdinals from list and select results;
    /// BalanceAfterExpiry and BalanceToday stay 0 when their columns are not looked up for the
    /// server version.
    /// </summary>
    public class OccurrenceSelect : OccurrenceX
    {
        public string Employee;
        public decimal BalanceInitial;
        public decimal BalanceAfterExpiry;
        public decimal BalanceToday;
        public string Type;
    }

    /// <summary>Filter criteria for listing 'Occurrences' records.</summary>
    public class OccurrenceFilter
    {
        /// <summary>
        /// Copies into the target's existing Employees and TypeID objects through their CopyTo
        /// methods rather than replacing them, so both must be non-null on the target; the six date
        /// and balance fields are plain assignments.
        /// </summary>
        public void CopyTo(OccurrenceFilter target)
        {
            this.Employees.CopyTo(target.Employees);
            this.TypeID.CopyTo(target.TypeID);
            target.ExpiresMin = this.ExpiresMin;
            target.DayMin = this.DayMin;
            target.DayMax = this.DayMax;
            target.BalanceMin = this.BalanceMin;
            target.BalanceMax = this.BalanceMax;
            target.ExpiresMax = this.ExpiresMax;
        }

        /// <summary>
        /// Creates the columns up front so they carry fixed types and captions (Balance, Balance3
        /// and Balance2 are shown as initial, current and after-expiry balances), then
        /// Data.ForceDataReaderIntoDataTable fills them from spOccurrenceList.
        /// </summary>
        public DataTable ListAsTable_Obsolete(SqlConnection openConnection, out bool authorized)
        {
            SqlCommand command = Data.CreateSqlCommand("spOccurrenceList", openConnection);
            SqlParameter authorizedParameter = MyFillParameters(command.Parameters, this.Employees.Batch(openConnection));
            DataTable result = new DataTable("Table1");
            result.Columns.Add("Employee", typeof(string));
            result.Columns.Add("Type", typeof(string));
            result.Columns.Add("Date", typeof(DateTime));
            result.Columns.Add("Weight", typeof(Decimal));
            result.Columns.Add("Balance", typeof(Decimal)).Caption = "Initial Balance";
            result.Columns.Add("Balance3", typeof(Decimal)).Caption = "Current Balance";
            result.Columns.Add("Expires", typeof(DateTime));
            result.Columns.Add("Balance2", typeof(Decimal)).Caption = "Balance after Expiry";
            result.Columns.Add("Note", typeof(string));
            using (IDataReader reader = command.ExecuteReader())
            {
                Data.ForceDataReaderIntoDataTable(reader, result);
            }

            // authorized is read only after the using block has closed the reader, because
            // SqlClient fills output parameters once the reader is closed; inside the block the
            // value would not yet be there.
            authorized = (bool)authorizedParameter.Value;
            return result;
        }

        /// <summary>
        /// Uses the same parameters as the other listings but calls spOccurrenceList2 and lets
        /// Data.ConvertDataReaderToDataTable take its columns from the result itself; authorized is
        /// read after the reader closes, in the same order as above.
        /// </summary>
        public DataTable ListAsTableV129(SqlConnection openConnection, out bool authorized)
        {
            SqlCommand command = Data.CreateSqlCommand("spOccurrenceList2", openConnection);
            SqlParameter authorizedParameter = MyFillParameters(command.Parameters, this.Employees.Batch(openConnection));
            DataTable result;
            using (IDataReader reader = command.ExecuteReader())
            {
                result = Data.ConvertDataReaderToDataTable(reader);
            }
            authorized = (bool)authorizedParameter.Value;
            return result;
        }

        public OccurrenceSelect[] List(SqlConnection openConnection, out bool authorized)
        {
            SqlCommand command = Data.CreateSqlCommand("spOccurrenceList", openConnection);
            SqlParameter authorizedParameter = MyFillParameters(command.Parameters, this.Employees.Batch(openConnection));
            // The server version is fetched before ExecuteReader opens a reader on this same
            // connection, and it decides which optional balance columns OccurrenceSelectOrdinals
            // looks up.
            int version = Company.GetServerVersion(openConnection);
            ArrayList items = new ArrayList();
            using (IDataReader reader = command.ExecuteReader())
            {
                // Ordinals are resolved once from the reader's schema, before the first Read, and
                // reused for every row; an empty result gives an empty array.
                OccurrenceSelectOrdinals ordinals = new OccurrenceSelectOrdinals(version, reader);
                while (reader.Read())
                {
                    OccurrenceSelect item = new OccurrenceSelect();
                    ordinals.FillObjectFromReader(item, reader);
                    items.Add(item);
                }
            }
            authorized = (bool)authorizedParameter.Value;
            return (OccurrenceSelect[])items.ToArray(typeof(OccurrenceSelect));
        }

        private SqlParameter MyFillParameters(SqlParameterCollection parameters, int batchID)
		{
            parameters.Add("@batch_id", SqlDbType.Int).Value = batchID;
            // The day and expiry bounds go through the same date-to-int conversion as an
            // occurrence date, including the DateTime.MinValue and MaxValue defaults.
            parameters.Add("@day_min", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(this.DayMin);
            parameters.Add("@day_max", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(this.DayMax);
            parameters.Add("@balance_min", SqlDbType.Decimal).Value = this.BalanceMin;
            parameters.Add("@balance_max", SqlDbType.Decimal).Value = this.BalanceMax;
            parameters.Add("@expires_min", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(this.ExpiresMin);
            parameters.Add("@expires_max", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(this.ExpiresMax);
            // TypeID is a NullableInt and its Value is what gets sent; with no type chosen, that
            // Value comes from the NullableInt.Null default.
            parameters.Add("@type_id", SqlDbType.Int).Value = this.TypeID.Value;
            SqlParameter authorizedParameter = parameters.Add("@authorized", SqlDbType.Bit);
            authorizedParameter.Direction = ParameterDirection.Output;
            return authorizedParameter;
        }

        /// <summary>
        /// The defaults give the widest range on every date and balance bound and no type;
        /// Employees starts as FilterCriteriaEmployees.Active2.
        /// </summary>
        public FilterCriteriaEmployees Employees = FilterCriteriaEmployees.Active2;
        public NullableInt TypeID = NullableInt.Null;
        public DateTime DayMin = DateTime.MinValue;
        public DateTime DayMax = DateTime.MaxValue;
        public Decimal BalanceMin = Occurrence.BalanceMin;
        public Decimal BalanceMax = Occurrence.BalanceMax;
        public DateTime ExpiresMin = DateTime.MinValue;
        public DateTime ExpiresMax = DateTime.MaxValue;
    }

    /// <summary>
    /// Holds column positions for the occurrence list and select results, resolved once per reader;
    /// version controls which optional balance columns are looked up.
    /// </summary>
    internal class OccurrenceSelectOrdinals
    {
        public OccurrenceSelectOrdinals(int version, IDataReader reader)
        {
            m_iEmployeeIDOrdinal = reader.GetOrdinal("EmployeeID");
            m_iTypeIDOrdinal = reader.GetOrdinal("TypeID");
            m_iDateOrdinal = reader.GetOrdinal("Date");
            m_iExpiresOrdinal = reader.GetOrdinal("Expires");
            m_iWeightOrdinal = reader.GetOrdinal("Weight");
            m_iNoteOrdinal = reader.GetOrdinal("Note");
            m_iOccurrenceIDOrdinal = reader.GetOrdinal("OccurrenceID");
            m_iEmployeeOrdinal = reader.GetOrdinal("Employee");
            m_iBalanceOrdinal = reader.GetOrdinal("Balance");
            m_iTypeOrdinal = reader.GetOrdinal("Type");

            // Balance2 is looked up only for version 97 or later and Balance3 only for 128 or
            // later; below those versions the lookup is skipped and the ordinal keeps its -1
            // default. For example, version 100 resolves Balance2 but not Balance3.
            if (version >= 97)
                m_iBalance2Ordinal = reader.GetOrdinal("Balance2");
                
            if (version >= 128)
                m_iBalance3Ordinal = reader.GetOrdinal("Balance3");
        }

        /// <summary>
        /// Copies one row: Expires goes through NullableDate.Read and so may be NULL, while the
        /// other columns use typed getters that need non-null values.
        /// </summary>
        public void FillObjectFromReader(OccurrenceSelect item, IDataReader reader)
        {
            item.EmployeeID = reader.GetInt32(m_iEmployeeIDOrdinal);
            item.TypeID = reader.GetInt32(m_iTypeIDOrdinal);
            item.Date = reader.GetDateTime(m_iDateOrdinal);
            item.Expires = NullableDate.Read(reader, m_iExpiresOrdinal);
            item.Weight = reader.GetDecimal(m_iWeightOrdinal);
            item.Note = reader.GetString(m_iNoteOrdinal);
            item.OccurrenceID = reader.GetInt32(m_iOccurrenceIDOrdinal);
            item.Employee = reader.GetString(m_iEmployeeOrdinal);
            item.BalanceInitial = reader.GetDecimal(m_iBalanceOrdinal);
            item.Type = reader.GetString(m_iTypeOrdinal);

            // An ordinal of -1 means the column was not looked up, which leaves BalanceAfterExpiry
            // or BalanceToday at 0.
            if (m_iBalance2Ordinal >= 0)
            {
                item.BalanceAfterExpiry = reader.GetDecimal(m_iBalance2Ordinal);
            }
            if (m_iBalance3Ordinal >= 0)
            {
                item.BalanceToday = reader.GetDecimal(m_iBalance3Ordinal);
            }
        }

        private int m_iEmployeeIDOrdinal;
        private int m_iTypeIDOrdinal;
        private int m_iDateOrdinal;
        private int m_iExpiresOrdinal;
        private int m_iWeightOrdinal;
        private int m_iNoteOrdinal;
        private int m_iOccurrenceIDOrdinal;
        private int m_iEmployeeOrdinal;
        private int m_iBalanceOrdinal;
        private int m_iTypeOrdinal;
        private int m_iBalance2Ordinal = -1;
        private int m_iBalance3Ordinal = -1;
    }

    /// <summary>
    /// Result of Summarize: when spOccurrenceSummarize returns no row, Balance stays 0 and both
    /// dates stay NullableDate.Null from these initializers.
    /// </summary>
    public class OccurrenceSummary
    {
        public Decimal Balance;
        public NullableDate OldestExpires = NullableDate.Null;
        public NullableDate LastDate = NullableDate.Null;
    }

    public class Occurrences
	{
        ///<summary>Generated Code for stored procedure 'spOccurrenceDelete'
        /// Deletes an existing 'Occurrences' record.</summary>
        public static void Delete(SqlConnection openConnection, int occurrenceID)
        {
            SqlCommand command = Data.CreateSqlCommand("spOccurrenceDelete", openConnection);
            MyDelete(command, occurrenceID);
        }

        // Generated Code for stored procedure 'spOccurrenceDelete'
        /// <summary>Deletes an existing 'Occurrences' record within a transaction.</summary>
        public static void Delete(SqlTransaction transaction, int occurrenceID)
        {
            SqlCommand command = Data.CreateSqlCommand("spOccurrenceDelete", transaction);
            MyDelete(command, occurrenceID);
        }

        /// <summary>
        /// A delete needs only the key, and the procedure runs without any result being read.
        /// </summary>
        private static void MyDelete(SqlCommand command, int occurrenceID)
        {
            command.Parameters.Add("@occurrence_id", SqlDbType.Int).Value = occurrenceID;
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Reads only the first row of spOccurrenceSummarize for one employee, type and day,
        /// finding each column by name; if no row comes back, OccurrenceSummary keeps its defaults.
        /// </summary>
        public static OccurrenceSummary Summarize(SqlConnection openConnection, int employeeID, int typeID, DateTime day)
        {
            SqlCommand command = Data.CreateSqlCommand("spOccurrenceSummarize", openConnection);
            SqlParameterCollection parameters = command.Parameters;
            parameters.Add("@employee_id", SqlDbType.Int).Value = employeeID;
            parameters.Add("@type_id", SqlDbType.Int).Value = typeID;
            parameters.Add("@day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(day);
            OccurrenceSummary org = new OccurrenceSummary();
            using (IDataReader reader = command.ExecuteReader())
            {
                if (reader.Read())
                {
                    org.Balance = reader.GetDecimal(reader.GetOrdinal("Balance"));
                    org.LastDate = NullableDate.Read(reader, reader.GetOrdinal("Last Date"));
                    org.OldestExpires = NullableDate.Read(reader, reader.GetOrdinal("Oldest Expires"));
                }
            }
            return org;
        }

        public static DataTable SummarizeAsTable(SqlConnection openConnection, NullableInt typeID, int batchID, Decimal balanceMin, Decimal balanceMax, DateTime asOf, out bool authorized)
        {
            SqlCommand command = Data.CreateSqlCommand("spOccurrenceSummarize2", openConnection);
            SqlParameterCollection parameters = command.Parameters;

            // Both bounds are sent as decimal(9,4), so the Occurrence.BalanceMin and BalanceMax
            // defaults of ±99999.9999 are the extremes this parameter can carry.
            SqlParameter balanceMinParameter = parameters.Add("@balance_min", SqlDbType.Decimal, 5);
            balanceMinParameter.Precision = 9;
            balanceMinParameter.Scale = 4;
            balanceMinParameter.Value = balanceMin;

            SqlParameter balanceMaxParameter = parameters.Add("@balance_max", SqlDbType.Decimal, 5);
            balanceMaxParameter.Precision = 9;
            balanceMaxParameter.Scale = 4;
            balanceMaxParameter.Value = balanceMax;

            parameters.Add("@type_id", SqlDbType.Int).Value = typeID.Value;
            parameters.Add("@batch_id", SqlDbType.Int).Value = batchID;
            parameters.Add("@day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(asOf);
            SqlParameter authorizedParameter = parameters.Add("@authorized", SqlDbType.Bit);
            authorizedParameter.Direction = ParameterDirection.Output;
            DataTable result = new DataTable("Table");
            using (IDataReader reader = command.ExecuteReader())
            {
                DataColumnCollection columns = result.Columns;
                // RowText and RowID are always the first two columns, at positions 0 and 1; type
                // columns are appended after them as each new type appears.
                DataColumn rowTextColumn = columns.Add("RowText", typeof(string));
                DataColumn rowIDColumn = columns.Add("RowID", typeof(int));
                int employeeOrdinal = reader.GetOrdinal("Employee");
                int employeeIDOrdinal = reader.GetOrdinal("EmployeeID");
                int abbreviationOrdinal = reader.GetOrdinal("Abbreviation");
                int typeIDOrdinal = reader.GetOrdinal("TypeID");
                int balanceOrdinal = reader.GetOrdinal("Balance");
                int oldestOrdinal = reader.GetOrdinal("Oldest Expires");
                int lastDateOrdinal = reader.GetOrdinal("Last Date");

                // typeColumns maps a type id to the ordinal of its balance column, and
                // employeeRows maps an employee id to its DataRow; both start empty and grow as
                // rows arrive, so column and row order follow the result order.
                Hashtable typeColumns = new Hashtable();
                Hashtable employeeRows = new Hashtable();
                while (reader.Read())
                {
                    int employeeID = reader.GetInt32(employeeIDOrdinal);
                    decimal balance = reader.GetDecimal(balanceOrdinal);
                    int typeID2 = reader.GetInt32(typeIDOrdinal);
                    string abbreviation = reader.GetString(abbreviationOrdinal);
                    NullableDate oldestExpires = NullableDate.Read(reader, oldestOrdinal);
                    NullableDate lastDate = NullableDate.Read(reader, lastDateOrdinal);
                    // A type's three columns are added back to back, which is why the balance
                    // ordinal plus 1 and plus 2 reach the expiry and last-date columns below. For
                    // example, if type 3 arrives first, its columns are '3' at 2, '3O' at 3 and
                    // '3L' at 4, with typeColumns[3] = 2; a later type 7 gets 5, 6 and 7.
                    if (!typeColumns.Contains(typeID2))
                    {
                        DataColumn balanceColumn = columns.Add(typeID2.ToString(), typeof(decimal));
                        balanceColumn.Caption = abbreviation + " Balance";
                        typeColumns[typeID2] = balanceColumn.Ordinal;

                        DataColumn oldestColumn = columns.Add(typeID2 + "O", typeof(DateTime));
                        oldestColumn.Caption = abbreviation + " Expires";

                        DataColumn lastColumn = columns.Add(typeID2 + "L", typeof(DateTime));
                        lastColumn.Caption = abbreviation + " Last";
                    }
                    DataRow row;
                    // A later row for an employee already seen reuses that DataRow, so each
                    // employee appears once; cells for a type with no row for that employee stay
                    // empty.
                    if (employeeRows.Contains(employeeID))
                    {
                        row = (DataRow)employeeRows[employeeID];
                    }
                    else
                    {
                        // A new row is filled but not yet in the table; it is added below only
                        // after its type cells are set.
                        row = result.NewRow();
                        row[rowTextColumn] = reader.GetString(employeeOrdinal);
                        row[rowIDColumn] = employeeID;
                    }
                    int typeColumn = (int)typeColumns[typeID2];
                    row[typeColumn] = balance;
                    row[typeColumn + 1] = oldestExpires.Value;
                    row[typeColumn + 2] = lastDate.Value;
                    // For a new row this second check still finds the employee absent, because
                    // employeeRows is updated only here, after the cells are written.
                    if (!employeeRows.Contains(employeeID))
                    {
                        result.Rows.Add(row);
                        employeeRows[employeeID] = row;
                    }
                }
            }
            authorized = (bool)authorizedParameter.Value;
            return result;
        }

        public static OccurrenceSelect Select(SqlConnection openConnection, int occurrenceID)
        {
            // The version is read before the reader opens, and the using block disposes the reader
            // even when MySelect returns early.
            int version = Company.GetServerVersion(openConnection);
            using (IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spOccurrenceSelect", "@occurrence_id", occurrenceID))
            {
                return MySelect(version, reader);
            }
        }

        /// <summary>
        /// Returns null when no row matches; only the first row is read, with ordinals built after
        /// Read succeeds.
        /// </summary>
        private static OccurrenceSelect MySelect(int version, IDataReader reader)
        {
            if (reader.Read())
            {
                OccurrenceSelect item = new OccurrenceSelect();
                OccurrenceSelectOrdinals ordinals = new OccurrenceSelectOrdinals(version, reader);
                ordinals.FillObjectFromReader(item, reader);
                return item;
            }
            return null;
        }

        // Generated Code for stored procedure 'spOccurrenceLevelList'
        /// <summary>Lists the occurrence levels of the employees in the batch, or returns null on older servers.</summary>
		public static IDataReader ListLevelsAsReader(SqlConnection openConnection, int batchID, int typeID, DateTime d)
		{
            // Returns null instead of a reader when the server version is below 178, so callers
            // must check for null; otherwise the open reader belongs to the caller, who must
            // dispose it.
            IDataReader reader = null;
            int version = Company.GetServerVersion(openConnection);
            if (version < 178)
                return reader;

            SqlCommand command = Data.CreateSqlCommand("spOccurrenceLevelList", openConnection);
            SqlParameterCollection parameters = command.Parameters;
            parameters.Add("@batch_id", SqlDbType.Int).Value = batchID;
            parameters.Add("@type_id", SqlDbType.Int).Value = typeID;
            parameters.Add("@day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(d);
            return command.ExecuteReader();
		}

        public static string GetLevel(SqlConnection openConnection, int employeeID, int typeID, DateTime d)
        {
            int version = Company.GetServerVersion(openConnection);
            if (version < 178)
                return "";

            // Prepares a batch holding just this employee, so the batch-based level listing can
            // serve a single person.
            int batchID = Batches.Prepare(openConnection, new int[] { employeeID });
            // A using block accepts a null reader and skips disposing it, and the null check
            // guards Read; an empty result and a version below 178 both give an empty string.
            using (IDataReader reader = ListLevelsAsReader(openConnection, batchID, typeID, d))
            {
                if (reader != null && reader.Read())
                {
                    return reader.GetString(reader.GetOrdinal("Level"));
                }
            }
            return "";
        }
    }
}
