/*
 * Builds criteria for selecting employee benefit enrollments and runs them on SQL Server in two
 * steps: Batch sends every criterion, together with a batch ID, to a stored procedure, and the
 * listing methods then read results for that batch ID through another procedure, either as a
 * DataTable or as EmployeeBenefitSelect objects. Every database path first checks
 * Company.GetServerVersion, then either returns an empty result or leaves out parameters for lower
 * versions. Reset defines the unfiltered state. The constructor starts from it, IsAllSelected
 * tests for it, and GetTitle skips any criterion still in it when describing the filter in words.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia {
    #region BenefitFilter class

    /// <summary>
    /// Filter state is held in plain public fields, and the Serializable attribute lets a whole
    /// filter be serialized with those values.
    /// </summary>
    [Serializable]
    public class BenefitFilter {
        #region Fields
        /// <summary>
        /// Each Start/Stop pair bounds a date. DateTime.MinValue and DateTime.MaxValue, as Reset
        /// sets them, count as open bounds in MyIsResetExceptInactive and GetTitle, and Batch sends
        /// them as day counts from ConvertDateTimeToDaysPast1900.
        /// </summary>
        public DateTime EligibleStart;
        public DateTime EligibleStop;
        public DateTime EnrolledStart;
        public DateTime EnrolledStop;
        public DateTime DOBStart;
        public DateTime DOBStop;
        /// <summary>
        /// ID criteria, where NullableInt.Null means no ID was chosen; Batch passes each one's
        /// Value to the procedure as it stands.
        /// </summary>
        public NullableInt BenefitID;
        public NullableInt BenefitBatchID;
        public NullableInt EmployeeID;
        public NullableInt EnrollmentID;
        /// <summary>
        /// Text criteria, where an empty string means none was given, so GetTitle leaves it out and
        /// MyIsResetExceptInactive treats it as unfiltered.
        /// </summary>
        public string ZIP;
        public string Plan;
        public string Provider;
        public string Coverage;
        /// <summary>
        /// Three-way criteria whose Value is sent as a bit parameter; TriState.Null is the state
        /// Reset gives them.
        /// </summary>
        public TriState WaitListed;
        public TriState EnrolledNull;
        public TriState EligibleNull;
        public bool ExcludeInactive;
        /// <summary>
        /// Employee-level criteria, which Batch turns into their own batch only when EmployeeID is
        /// null.
        /// </summary>
        public FilterCriteriaEmployees FilterEmployees;
        /// <summary>
        /// The terminated criteria and the two Include flags reach the server only when it reports
        /// version 111 or later.
        /// </summary>
        public DateTime TerminatedStart;
        public DateTime TerminatedStop;
        public TriState TerminatedNull;
        public bool IncludeAllAdvancePay;
        public bool IncludeAllCOBRA;
        #endregion

        /// <summary>
        /// Returns every field to its unfiltered value; the constructor calls it, so a new filter
        /// is in this state until a caller narrows it.
        /// </summary>
        public void Reset() {
            TerminatedStart = DateTime.MinValue;
            TerminatedStop = DateTime.MaxValue;
            EligibleStart = DateTime.MinValue;
            EligibleStop = DateTime.MaxValue;
            EnrolledStart = DateTime.MinValue;
            EnrolledStop = DateTime.MaxValue;
            DOBStart = DateTime.MinValue;
            DOBStop = DateTime.MaxValue;
            BenefitID = NullableInt.Null;
            BenefitBatchID = NullableInt.Null;
            EmployeeID = NullableInt.Null;
            EnrollmentID = NullableInt.Null;
            ZIP = "";
            Plan = "";
            Provider = "";
            Coverage = "";
            WaitListed = TriState.Null;
            EnrolledNull = TriState.Null;
            EligibleNull = TriState.Null;
            TerminatedNull = TriState.Null;
            ExcludeInactive = false;
            FilterEmployees = FilterCriteriaEmployees.Active2;
            IncludeAllAdvancePay = false;
            IncludeAllCOBRA = false;
        }

        /// <summary>
        /// Checks that the ID, text and TriState criteria are non-null and that FilterEmployees
        /// reports itself valid; the date fields are not checked.
        /// </summary>
        public bool IsValid() {
            bool valid = BenefitID != null && BenefitBatchID != null && EmployeeID != null && EnrollmentID != null;
            valid = valid && ZIP != null && Plan != null && Provider != null && Coverage != null;
            valid = valid && WaitListed != null && EnrolledNull != null && EligibleNull != null && TerminatedNull != null;
            valid = valid && FilterEmployees.IsValid();
            return valid;
        }

        public BenefitFilter() {
            Reset();
        }

        /// <summary>
        /// Shortcut for one employee's enrollments: all other criteria stay reset, so GetTitle
        /// names the employee and Batch skips the FilterEmployees batch because EmployeeID is no
        /// longer null.
        /// </summary>
        public static BenefitFilter Employee(int employeeID) {
            BenefitFilter filter = new BenefitFilter();
            filter.EmployeeID.ID = employeeID;
            return filter;
        }

        /// <summary>
        /// True when no criterion is narrowed and inactive records are included.
        /// </summary>
        public bool IsAllSelected() {
            return MyIsResetExceptInactive() && !ExcludeInactive;
        }

        public bool IsAllActiveSelected() {
            return MyIsResetExceptInactive() && ExcludeInactive;
        }

        /// <summary>
        /// Shared test for IsAllSelected and IsAllActiveSelected that compares the date bounds,
        /// IDs, text and TriState criteria with the values Reset assigns, leaving ExcludeInactive
        /// to the callers.
        /// </summary>
        private bool MyIsResetExceptInactive() {
            bool allSelected = EligibleStart == DateTime.MinValue && EligibleStop == DateTime.MaxValue;
            allSelected = allSelected && TerminatedStart == DateTime.MinValue && TerminatedStop == DateTime.MaxValue;
            allSelected = allSelected && EnrolledStart == DateTime.MinValue && EnrolledStop == DateTime.MaxValue;
            allSelected = allSelected && DOBStart == DateTime.MinValue && DOBStop == DateTime.MaxValue;
            allSelected = allSelected && BenefitID.IsNull && BenefitBatchID.IsNull && EmployeeID.IsNull && EnrollmentID.IsNull;
            allSelected = allSelected && ZIP.Length == 0 && Plan.Length == 0 && Provider.Length == 0 && Coverage.Length == 0;
            allSelected = allSelected && WaitListed.IsNull() && EnrolledNull.IsNull() && EligibleNull.IsNull();
            return allSelected;
        }

        /// <summary>
        /// Builds a readable description in which a chosen employee overrides everything else;
        /// otherwise each narrowed criterion is appended in a fixed order and the whole is
        /// prefixed. For example, ExcludeInactive true with Plan "Gold PPO" and ZIP "12345" gives:
        /// Active Enrollment where Plan="Gold PPO", ZIP=12345.
        /// </summary>
        public string GetTitle(SqlConnection openConnection) {
            string title = "";
            if (!EmployeeID.IsNull)
                title = "Enrollment for " + People.GetFullNameFromPersonID(openConnection, EmployeeID.ID);
            else {
                // The benefit name is looked up on the open connection only when a BenefitID was
                // chosen.
                if (!BenefitID.IsNull)
                    AppendToTitle(ref title, "Benefit", InsuranceBenefits.GetInsuranceFromInsuranceID(openConnection, BenefitID.ID));
                AppendToTitle(ref title, "Eligible", EligibleStart, EligibleStop);
                AppendToTitle(ref title, "Enrolled", EnrolledStart, EnrolledStop);
                AppendToTitle(ref title, "Terminated", TerminatedStart, TerminatedStop);
                if (Provider.Length > 0)
                    AppendToTitle(ref title, "Provider", Provider);
                if (Plan.Length > 0)
                    AppendToTitle(ref title, "Plan", Plan);
                if (Coverage.Length > 0)
                    AppendToTitle(ref title, "Coverage", Coverage);
                if (ZIP.Length > 0)
                    AppendToTitle(ref title, "ZIP", ZIP);

                // DOB uses its own wording instead of NullableDate.FormatDateRange, and
                // ToShortDateString follows the current culture's date format.
                if (DOBStart != DateTime.MinValue || DOBStop != DateTime.MaxValue) {
                    if (title.Length > 0)
                        title = title + ", ";
                    title = title + "DOB between " + DOBStart.ToShortDateString() + " and " + DOBStop.ToShortDateString();
                }

                // The prefix is added after all parts are joined, so it appears once.
                if (title.Length > 0)
                    title = (ExcludeInactive ? "Active " : "") + "Enrollment where " + title;
            }
            // Fallback for a filter that appended nothing, so the title describes all enrollments.
            if (title.Length == 0)
                title = (ExcludeInactive ? "Active " : "") + "Insurance Enrollment";
            return title;
        }

        /// <summary>
        /// Appends a date range only when at least one bound differs from the open
        /// MinValue/MaxValue defaults; the range text comes from NullableDate.FormatDateRange.
        /// </summary>
        private void AppendToTitle(ref string title, string field, DateTime start, DateTime stop) {
            if (start > DateTime.MinValue || stop < DateTime.MaxValue) {
                if (title.Length > 0)
                    title = title + ", ";
                title = title + field + " " + NullableDate.FormatDateRange(start, stop);
            }
        }

        /// <summary>
        /// Appends field=value after a comma separator when earlier parts exist; a value containing
        /// a space is wrapped in double quotes, so a one-word ZIP stays bare.
        /// </summary>
        private void AppendToTitle(ref string title, string field, string val) {
            if (title.Length > 0)
                title = title + ", ";
            title = title + field + "=";
            if (val.IndexOf(" ") >= 0)
                title = title + "\"" + val + "\"";
            else
                title = title + val;
        }

        /// <summary>
        /// Servers below version 94 get an empty table and authorized = true without a query.
        /// Otherwise the criteria are written under a fresh batch ID and that batch is read back as
        /// a table; the batch itself is left in place by this method.
        /// </summary>
        public DataTable ListAsTable(SqlConnection openConnection, out bool authorized) {
            int serverVersion = Company.GetServerVersion(openConnection);
            if (serverVersion < 94) {
                authorized = true;
                return new DataTable();
            }
            int rowCount;
            int batchID = Batch(openConnection, out rowCount);
            return ListAsTable(openConnection, batchID, out authorized);
        }

        /// <summary>
        /// Reads an existing batch through spEmployeeBenefitList2 for a caller that already holds
        /// the batch ID.
        /// </summary>
        public static DataTable ListAsTable(SqlConnection openConnection, int batchID, out bool authorized) {
            DataTable table;
            SqlParameter authorizedParam;
            using (IDataReader reader = MyListAsReader(openConnection, batchID, out authorizedParam))
                table = Data.ConvertDataReaderToDataTable(reader);
            // The @authorized output value is read only after the using block has disposed the
            // reader, because SQL Server fills output parameters once the reader is closed.
            authorized = (bool)authorizedParam.Value;
            return table;
        }

        /// <summary>
        /// Needs server version 111 or later, and older servers get an empty table; it builds its
        /// own batch and reads it through spEmployeeBenefitList3.
        /// </summary>
        public DataTable ListAsTableAll(SqlConnection openConnection) {
            int serverVersion = Company.GetServerVersion(openConnection);
            if (serverVersion < 111)
                return new DataTable();
            int rowCount;
            int batchID = Batch(openConnection, out rowCount);
            DataTable eeBens = ListAsTableAll(openConnection, batchID);
            // This deletes the batchID created just above once the list has been read.
            Batches.Delete(openConnection, batchID);
            return eeBens;
        }

        public static DataTable ListAsTableAll(SqlConnection openConnection, int ebBatchID) {
            DataTable listTable;
            SqlCommand command = Data.CreateSqlCommand("spEmployeeBenefitList3", openConnection);

            SqlParameterCollection parameters = command.Parameters;
            parameters.Add("@batch_id", SqlDbType.Int).Value = ebBatchID;
            using (IDataReader reader = command.ExecuteReader())
                listTable = Data.ConvertDataReaderToDataTable(reader);
            return listTable;
        }

        /// <summary>
        /// Picks one of three paths by server version. Below 94 it returns an empty array with
        /// authorized = true. From 94 to 107, when an employee is chosen, it calls
        /// spEmployeeBenefitList directly. Every other case goes through Batch and
        /// spEmployeeBenefitList2.
        /// </summary>
        public EmployeeBenefitSelect[] List(SqlConnection openConnection, out bool authorized) {
            int serverVersion = Company.GetServerVersion(openConnection);
            EmployeeBenefitSelect[] enrollList;
            if (serverVersion < 94) {
                authorized = true;
                return new EmployeeBenefitSelect[0];
            } else if (serverVersion <= 107 && !EmployeeID.IsNull) {
                SqlCommand command = Data.CreateSqlCommand("spEmployeeBenefitList", openConnection);
                SqlParameterCollection parameters = command.Parameters;
                // Only the employee is narrowed here; the other parameters carry fixed values
                // (null benefit, empty strings, full int range for DOB), so this filter's other
                // criteria are not applied on this path.
                parameters.Add("@employee_id", SqlDbType.Int).Value = EmployeeID.Value;
                parameters.Add("@benefit_id", SqlDbType.Int).Value = DBNull.Value;
                parameters.Add("@plan", SqlDbType.VarChar, 50).Value = "";
                parameters.Add("@provider", SqlDbType.VarChar, 50).Value = "";
                parameters.Add("@coverage", SqlDbType.VarChar, 50).Value = "";
                parameters.Add("@zip", SqlDbType.VarChar, 50).Value = "";
                parameters.Add("@exclude_inactive", SqlDbType.Bit).Value = false;
                parameters.Add("@dob_min", SqlDbType.Int).Value = int.MinValue;
                parameters.Add("@dob_max", SqlDbType.Int).Value = int.MaxValue;
                using (IDataReader reader = command.ExecuteReader())
                    enrollList = MyList(serverVersion, reader);
                authorized = true;
            } else {
                int rowCount;
                int batchID = Batch(openConnection, out rowCount);
                SqlParameter authorizedParam;
                using (IDataReader reader = MyListAsReader(openConnection, batchID, out authorizedParam))
                    enrollList = MyList(serverVersion, reader);
                // MyList closes the reader in its finally block, so the output parameter has been
                // filled by the time it is read here.
                authorized = (bool)authorizedParam.Value;
            }
            return enrollList;
        }

        /// <summary>
        /// Returns an open reader over the batch's rows; the caller owns it and must close it, and
        /// authorizedParam holds a value only after that close.
        /// </summary>
        private static IDataReader MyListAsReader(
                SqlConnection openConnection,
                int ebBatchID,
                out SqlParameter authorizedParam) {
            SqlCommand command = Data.CreateSqlCommand("spEmployeeBenefitList2", openConnection);

            SqlParameterCollection parameters = command.Parameters;
            parameters.Add("@batch_id", SqlDbType.Int).Value = ebBatchID;
            authorizedParam = parameters.Add("@authorized", SqlDbType.Bit);
            authorizedParam.Direction = ParameterDirection.Output;

            return command.ExecuteReader();
        }

        /// <summary>
        /// Resolves column ordinals once from the reader, then creates one EmployeeBenefitSelect
        /// per row; the reader is closed even if a column is missing or a read fails. No rows gives
        /// a zero-length array.
        /// </summary>
        private static EmployeeBenefitSelect[] MyList(int serverVersion, IDataReader reader) {
            System.Collections.ArrayList enrollList = new System.Collections.ArrayList();
            try {
                EmployeeBenefitSelectOrdinals enbesOrdinals = new EmployeeBenefitSelectOrdinals(serverVersion, reader);
                while (reader.Read()) {
                    EmployeeBenefitSelect enbes = new EmployeeBenefitSelect();
                    enbesOrdinals.FillObjectFromReader(enbes, reader);
                    enrollList.Add(enbes);
                }
            } finally {
                reader.Close();
            }
            return (EmployeeBenefitSelect[])enrollList.ToArray(typeof(EmployeeBenefitSelect));
        }

        public void Batch(SqlConnection openConnection, int batchID, out int rowCount) {
            int serverVersion = Company.GetServerVersion(openConnection);
            if (serverVersion < 94) {
                rowCount = 0;
                return;
            }
            SqlCommand command = Data.CreateSqlCommand("dbo.spEmployeeBeneftFilter", openConnection);

            SqlParameterCollection parameters = command.Parameters;
            // Dates travel as day counts from ConvertDateTimeToDaysPast1900, so the
            // MinValue/MaxValue open bounds are converted too rather than sent as null.
            parameters.Add("@eligible_start", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(EligibleStart);
            parameters.Add("@eligible_stop", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(EligibleStop);
            parameters.Add("@eligible_null", SqlDbType.Bit).Value = EligibleNull.Value;
            parameters.Add("@enrolled_start", SqlDbType.Int).Value =
                NullableDate.ConvertDateTimeToDaysPast1900(EnrolledStart);
            parameters.Add("@enrolled_stop", SqlDbType.Int).Value =
                NullableDate.ConvertDateTimeToDaysPast1900(EnrolledStop);
            parameters.Add("@enrolled_null", SqlDbType.Bit).Value = EnrolledNull.Value;
            parameters.Add("@dob_start", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(DOBStart);
            parameters.Add("@dob_stop", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(DOBStop);
            parameters.Add("@exclude_inactive", SqlDbType.Bit).Value = ExcludeInactive;
            parameters.Add("@wait_listed", SqlDbType.Bit).Value = WaitListed.Value;
            parameters.Add("@employee_id", SqlDbType.Int).Value = EmployeeID.Value;
            parameters.Add("@benefit_batch_id", SqlDbType.Int).Value = BenefitBatchID.Value;
            parameters.Add("@benefit_id", SqlDbType.Int).Value = BenefitID.Value;
            parameters.Add("@zip", SqlDbType.VarChar, 50).Value = ZIP;
            parameters.Add("@plan", SqlDbType.VarChar, 50).Value = Plan;
            parameters.Add("@provider", SqlDbType.VarChar, 50).Value = Provider;
            parameters.Add("@coverage", SqlDbType.VarChar, 50).Value = Coverage;
            parameters.Add("@enrollment_id", SqlDbType.Int).Value = EnrollmentID.Value;
            parameters.Add("@eb_batch_id", SqlDbType.Int).Value = batchID;
            // These parameters are added only for servers at version 111 or later.
            if (serverVersion >= 111) {
                parameters.Add("@terminated_start", SqlDbType.Int).Value =
                    NullableDate.ConvertDateTimeToDaysPast1900(TerminatedStart);
                parameters.Add("@terminated_stop", SqlDbType.Int).Value =
                    NullableDate.ConvertDateTimeToDaysPast1900(TerminatedStop);
                parameters.Add("@terminated_null", SqlDbType.Bit).Value = TerminatedNull.Value;
                parameters.Add("@all_advance_pay", SqlDbType.Bit).Value = IncludeAllAdvancePay;
                parameters.Add("@all_cobra", SqlDbType.Bit).Value = IncludeAllCOBRA;
            }
            // With one employee chosen, the employee-level criteria are skipped and
            // @employee_batch_id is DBNull; otherwise FilterEmployees first writes its own batch
            // on the same connection.
            if (EmployeeID.IsNull) {
                int employeeBatchID = FilterEmployees.Batch(openConnection);
                parameters.Add("@employee_batch_id", SqlDbType.Int).Value = employeeBatchID;
            } else
                parameters.Add("@employee_batch_id", SqlDbType.Int).Value = DBNull.Value;
            SqlParameter countOutput = parameters.Add("@count", SqlDbType.Int);
            countOutput.Direction = ParameterDirection.Output;
            command.ExecuteNonQuery();
            // @count is read after ExecuteNonQuery, which is when the output parameter receives
            // its value.
            rowCount = (int)countOutput.Value;
        }

        /// <summary>
        /// Convenience overload that draws a batch ID from Batches.GetRandomBatchID, fills it and
        /// returns the ID, so a caller can read the batch back as ListAsTable and List do.
        /// </summary>
        public int Batch(SqlConnection openConnection, out int rowCount) {
            int batchID = Batches.GetRandomBatchID(openConnection);
            Batch(openConnection, batchID, out rowCount);
            return batchID;
        }
    }
    #endregion
}
