/*
 * Reads and writes employee leave data through stored procedures: each public static method builds
 * a SqlCommand on an open connection or transaction, adds parameters, runs it and maps the result
 * to a DataTable, a scalar or an array of item objects. Dates go to the server as integer day
 * numbers made by NullableDate.ConvertDateTimeToDaysPast1900. Many parameters and result columns
 * depend on Company.GetServerVersion, so a method often reads the version first and then adds or
 * skips parameters. Nested Ordinals classes look up column positions once per reader, and
 * FillObjectFromReader then copies each row into an item. Output parameters such as @authorized
 * are read only after the reader is closed. Connection and transaction overloads differ only in
 * how the command is created and share a private My helper.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using System.Data;
using System.Text;
using WelleFen;
using System.Web.UI.WebControls;
using System.Windows.Forms;

namespace WellaRia
{
	/// <summary>
	/// Leave types aggregated over departments, employees, managers, etc.
	/// </summary>
	public partial class EmployeeLeaves
	{
		/// <summary>
		/// Runs spLeaveCreateRandomData inside the caller's transaction, on that transaction's
		/// connection. The command timeout is 7200 seconds (two hours), far above the default, so a
		/// long run is not cut off.
		/// </summary>
		public static void CreateRandomData(SqlTransaction transaction)
		{
			SqlCommand cmd = new SqlCommand("spLeaveCreateRandomData", transaction.Connection, transaction);
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandTimeout = 7200;
			WelleFen.Data.ExecuteNonQueryRetryDeadlock(cmd);
		}

		/// <summary>
		/// Caches the positions of the Employee, EmployeeID and Enrollment columns so
		/// SummarizeLAPEnrollment can fill each row without looking up names again. GetOrdinal
		/// throws if a column is absent, so the reader must come from
		/// spEmployeeLeaveSummarizeLAPEnrollment or a procedure with the same columns.
		/// </summary>
		private class LAPEnrollmentOrdinals
		{
			private int m_iEmployeeOrdinal;
			private int m_iEmployeeIDOrdinal;
			private int m_iEnrollmentOrdinal;

			public LAPEnrollmentOrdinals(IDataReader reader)
			{
				m_iEmployeeOrdinal = reader.GetOrdinal("Employee");
				m_iEmployeeIDOrdinal = reader.GetOrdinal("EmployeeID");
				m_iEnrollmentOrdinal = reader.GetOrdinal("Enrollment");
			}

			/// <summary>
			/// Copies one row into the item. GetString and GetInt32 throw on a NULL value, so all
			/// three columns must be non-null in every row.
			/// </summary>
			public void FillObjectFromReader(LAPEnrollment item, IDataReader reader)
			{
				item.Employee = reader.GetString(m_iEmployeeOrdinal);
				item.EmployeeID = reader.GetInt32(m_iEmployeeIDOrdinal);
				item.Enrollment = reader.GetString(m_iEnrollmentOrdinal);
			}
		}

		public static DataTable AnalyzeGroupByDepartmentAsTable(SqlConnection openConnection, LeaveAnalysisSortBy sort, TriState ongoing, int typeMask, WelleFen.NullableInt departmentID, out bool authorized)
		{
			SqlCommand cmd = Data.CreateSqlCommand("spLeaveAnalysisByDepartment", openConnection);

			// build parameter collection

			SqlParameterCollection ps = cmd.Parameters;
			// departmentID.Value is assigned as is, so the NullableInt decides what the procedure
			// gets when no department is chosen. The sort enum goes out as a byte because @sort is
			// TinyInt.
			ps.Add("@department_id", SqlDbType.Int).Value = departmentID.Value;
			ps.Add("@ongoing", SqlDbType.Bit).Value = ongoing.Value;
			ps.Add("@sort", SqlDbType.TinyInt).Value = (byte)sort;
			ps.Add("@type_or_mask", SqlDbType.Int).Value = typeMask;

			// OUT

			SqlParameter pAuthorized = ps.Add("@authorized", SqlDbType.Bit);
			pAuthorized.Direction = ParameterDirection.Output;

			DataTable table;
			using (IDataReader reader = WelleFen.Data.ExecuteReaderRetryDeadlock(cmd))
			{
				table = WelleFen.Data.ConvertDataReaderToDataTable(reader);
			}

			// The procedure must set @authorized. An unset output parameter comes back as DBNull,
			// and the bool cast would then throw.
			authorized = (bool)pAuthorized.Value;

			return table;
		}

		/// <summary>
		/// Returns false once the request holds maxDays work days in a row of the given type. Days
		/// that are not work days for the shift break the run. Only items whose TypeID equals
		/// typeID are counted, and shift.IsWorkDay decides per date, using the holidays passed in.
		/// </summary>
		public static bool VerifyRequestDoesNotContainMoreThanXConsecutiveDaysOfType(SqlConnection openConnection, ShiftX shift, HolidayCollection holidays, UsedLeaveItem[] items, int typeID, int maxDays)
		{
			// Collects only the matching dates. Two items on the same date both stay in the list,
			// and each is counted as its own work day.
			ArrayList list = new ArrayList();
			foreach (UsedLeaveItem item in items)
			{
				if (item.TypeID == typeID)
				{
					list.Add(item.Date);
				}
			}
			// ArrayList.Sort orders the boxed DateTime values ascending, so the walk below sees
			// dates in calendar order whatever order the request had.
			list.Sort();

			// Counts the current run of work days. It goes back to zero on any date the shift does
			// not work.
			int consecutiveWorkDays = 0;
			foreach (DateTime dt in list)
			{
				if (shift.IsWorkDay(openConnection, dt, holidays, true))
				{
					consecutiveWorkDays += 1;
					// The check fires on reaching maxDays, not on passing it. With maxDays 3, work
					// days Mon, Tue, Wed give counts 1, 2, 3, and the third returns false. Mon,
					// Tue, Sat (non-work), Mon gives 1, 2, 0, 1 and passes. With maxDays 0 or
					// below, the first work day fails.
					if (consecutiveWorkDays >= maxDays) return false;
				}
				else
				{
					consecutiveWorkDays = 0;
				}
			}

			// Reached only when no run hit maxDays. An empty or non-matching request leaves the
			// count at 0, which passes for any positive maxDays.
			return consecutiveWorkDays < maxDays;
		}

		public static DataTable AnalyzeGroupByManagerAsTable(SqlConnection openConnection, LeaveAnalysisSortBy sort, TriState ongoing, int typeMask, NullableInt managerID, out bool authorized)
		{
			SqlCommand cmd = Data.CreateSqlCommand("spLeaveAnalysisByManager", openConnection);

			// build parameter collection

			SqlParameterCollection ps = cmd.Parameters;
			ps.Add("@manager_id", SqlDbType.Int).Value = managerID.Value;
			ps.Add("@ongoing", SqlDbType.Bit).Value = ongoing.Value;
			ps.Add("@type_or_mask", SqlDbType.Int).Value = typeMask;
			ps.Add("@sort", SqlDbType.TinyInt).Value = (byte)sort;

			// OUT

			SqlParameter pAuthorized = ps.Add("@authorized", SqlDbType.Bit);
			pAuthorized.Direction = ParameterDirection.Output;

			DataTable table;
			using (IDataReader reader = WelleFen.Data.ExecuteReaderRetryDeadlock(cmd))
			{
				table = WelleFen.Data.ConvertDataReaderToDataTable(reader);
			}

			authorized = (bool)pAuthorized.Value;

			return table;
		}

		private static IDataReader AnalyzeGroupByEmployeeAsReader(SqlConnection openConnection, LeaveAnalysisSortBy sort, TriState ongoing, int typeMask, int batchID, bool total, out SqlParameter authorizedParam)
		{
			SqlCommand cmd = Data.CreateSqlCommand("spLeaveAnalysisByEmployee", openConnection);

			// build parameter collection

			SqlParameterCollection ps = cmd.Parameters;
			// @batch_id names a set of employees the caller built beforehand. @total is passed
			// straight through as a bit.
			ps.Add("@batch_id", SqlDbType.Int).Value = batchID;
			ps.Add("@ongoing", SqlDbType.Bit).Value = ongoing.Value;
			ps.Add("@type_or_mask", SqlDbType.Int).Value = typeMask;
			ps.Add("@total", SqlDbType.Bit).Value = total;
			ps.Add("@sort", SqlDbType.TinyInt).Value = (byte)sort;

			// OUT

			authorizedParam = ps.Add("@authorized", SqlDbType.Bit);
			authorizedParam.Direction = ParameterDirection.Output;

			IDataReader reader = WelleFen.Data.ExecuteReaderRetryDeadlock(cmd);
			return reader;
		}

		/// <summary>
		/// Returns hourly-accrual credits for the day range as EmployeeLeaveEarned items. Servers
		/// below version 64 get an empty array and no call is made. Later versions get more
		/// optional parameters, so an older procedure is never sent a parameter it lacks.
		/// </summary>
		public static EmployeeLeaveEarned[] CalcHourlyCredit(SqlConnection openConnection, DateTime start, DateTime stop, bool includePaidLeave, bool includeHolidays, int maxSecondsWorked, int maxSecondsCredited)
		{
			// opt version
			int serverVersion = Company.GetServerVersion(openConnection);
			// An empty array, not null, so callers can iterate the result without a check.
			if (serverVersion < 64) return new EmployeeLeaveEarned[0];

			SqlCommand cmd = Data.CreateSqlCommand("spEmployeeLeaveCalcHourlyAccrual", openConnection);

			SqlParameterCollection ps = cmd.Parameters;
			ps.Add("@start_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(start);
			ps.Add("@stop_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(stop);

			// @max_seconds takes maxSecondsWorked only from version 77. Older servers never see
			// the limit.
			if (serverVersion >= 77)
			{
				// opt max seconds from Leaves.LeaveType
				ps.Add("@max_seconds", SqlDbType.Int).Value = maxSecondsWorked;
			}
			// From version 128 the two bools are packed into @flags: paid leave is bit 1 and
			// holidays bit 2. Both true gives 3, holidays only gives 2. Versions 91 to 127 get
			// only @paid_leave, so includeHolidays has no effect there. Below 91 neither is sent.
			if (serverVersion >= 128)
			{
				int flags = 0;
				if (includePaidLeave) flags |= 1;
				if (includeHolidays) flags |= 2;
				ps.Add("@flags", SqlDbType.Int).Value = flags;
			}
			else if (serverVersion >= 91)
			{
				ps.Add("@paid_leave", SqlDbType.Bit).Value = includePaidLeave;
			}
			// maxSecondsCredited reaches the server only from version 142.
			if (serverVersion >= 142)
			{
				// opt max seconds credited from Leaves.LeaveType
				ps.Add("@max_credit", SqlDbType.Int).Value = maxSecondsCredited;
			}

			// The server version is passed on so EmployeeLeaveEarnedOrdinals can look for the PPE
			// column only where it exists. MyListAsLeaveEarned2 closes the reader.
			IDataReader reader = WelleFen.Data.ExecuteReaderRetryDeadlock(cmd);
			return MyListAsLeaveEarned2(reader, serverVersion);
		}

		public static DataTable AnalyzeGroupByEmployeeAsTable(SqlConnection openConnection, LeaveAnalysisSortBy sort, TriState ongoing, int typeMask, int batchID, bool total, out bool authorized)
		{
			SqlParameter pAuthorized;
			DataTable table;
			using (IDataReader reader = AnalyzeGroupByEmployeeAsReader(openConnection, sort, ongoing, typeMask, batchID, total, out pAuthorized))
			{
				table = WelleFen.Data.ConvertDataReaderToDataTable(reader);
			}

			authorized = (bool)pAuthorized.Value;

			return table;
		}

		/// <summary>
		/// Binds the generic analysis row reader to the employee result's column names: row ID from
		/// EmployeeID, name from Employee, and the factor from the column named Bradford Factor.
		/// </summary>
		public class LeaveAnalysisRowForEmployeeOrdinals : LeaveAnalysisRowOrdinals
		{
			public LeaveAnalysisRowForEmployeeOrdinals(IDataReader reader)
				: base(reader, "EmployeeID", "Employee", "Bradford Factor")
			{
			}
		}

		/// <summary>
		/// Holds column positions for one analysis row. The ID, name and factor columns are named
		/// by the caller, and the remaining four columns have fixed names. GetOrdinal throws on a
		/// missing name, so a bad reader fails here and not while reading rows.
		/// </summary>
		public class LeaveAnalysisRowOrdinals
		{
			private int m_iRowIDOrdinal;
			private int m_iNameOrdinal;
			private int m_iIncidentsOrdinal;
			private int m_iPercentWorkingTimeLostOrdinal;
			private int m_iLostHoursPerWeekOrdinal;
			private int m_iAvgHoursPerIncidentOrdinal;
			private int m_iBradfordFactorOrdinal;

			/// <summary>
			/// The lookup order here differs from the field order above. Only the name given to
			/// each GetOrdinal matters.
			/// </summary>
			public LeaveAnalysisRowOrdinals(IDataReader reader, string rowIDfield, string nameField, string bradfordField)
			{
				m_iRowIDOrdinal = reader.GetOrdinal(rowIDfield);
				m_iNameOrdinal = reader.GetOrdinal(nameField);
				m_iIncidentsOrdinal = reader.GetOrdinal("Incidents");
				m_iPercentWorkingTimeLostOrdinal = reader.GetOrdinal("Percent Working Time Lost");
				m_iAvgHoursPerIncidentOrdinal = reader.GetOrdinal("Avg Hours per Incident");
				m_iBradfordFactorOrdinal = reader.GetOrdinal(bradfordField);
				m_iLostHoursPerWeekOrdinal = reader.GetOrdinal("Lost Hours per Week");
			}

			/// <summary>
			/// The four measures are read with GetDecimal, so the procedure must return them as
			/// decimal columns. A float or NULL value would make the call throw.
			/// </summary>
			public void FillObjectFromReader(LeaveAnalysisRow item, IDataReader reader)
			{
				item.RowID = reader.GetInt32(m_iRowIDOrdinal);
				item.Name = reader.GetString(m_iNameOrdinal);
				item.Incidents = reader.GetInt32(m_iIncidentsOrdinal);
				item.PercentWorkingTimeLost = reader.GetDecimal(m_iPercentWorkingTimeLostOrdinal);
				item.AvgHoursPerIncident = reader.GetDecimal(m_iAvgHoursPerIncidentOrdinal);
				item.BradfordFactor = reader.GetDecimal(m_iBradfordFactorOrdinal);
				item.LostHoursPerWeek = reader.GetDecimal(m_iLostHoursPerWeekOrdinal);
			}
		}

		/// <summary>
		/// Typed form of the employee analysis. Rows are read into LeaveAnalysisRowForEmployee
		/// items, and the reader is closed in finally even if an ordinal lookup or fill throws.
		/// </summary>
		public static LeaveAnalysisRowForEmployee[] AnalyzeGroupByEmployee(SqlConnection openConnection, LeaveAnalysisSortBy sort, TriState ongoing, int typeMask, int batchID, bool total, out bool authorized)
		{
			SqlParameter pAuthorized;
			IDataReader reader = AnalyzeGroupByEmployeeAsReader(openConnection, sort, ongoing, typeMask, batchID, total, out pAuthorized);
			ArrayList list = new ArrayList();
			try
			{
				// Ordinals are built once before the loop and reused for every row.
				LeaveAnalysisRowForEmployeeOrdinals ordinals = new LeaveAnalysisRowForEmployeeOrdinals(reader);
				while (reader.Read())
				{
					LeaveAnalysisRowForEmployee item = new LeaveAnalysisRowForEmployee();
					ordinals.FillObjectFromReader(item, reader);
					list.Add(item);
				}
			}
			finally
			{
				reader.Close();
			}

			// Safe to read here only because the reader was closed in the finally block just
			// above.
			authorized = (bool)pAuthorized.Value;
			return (LeaveAnalysisRowForEmployee[])list.ToArray(typeof(LeaveAnalysisRowForEmployee));
		}

		/// <summary>
		/// Extends ListItemOrdinals, which handles the Employee and EmployeeID columns, with the
		/// rate, period and annualized rate columns of an accrual summary.
		/// </summary>
		private class AccrualSummaryOrdinals : ListItemOrdinals
		{
			private int m_iRateOrdinal;
			private int m_iPeriodOrdinal;
			private int m_iPeriodIDOrdinal;
			private int m_iAnnualizedRateOrdinal;

			public AccrualSummaryOrdinals(IDataReader reader)
				: base(reader, "Employee", "EmployeeID")
			{
				m_iRateOrdinal = reader.GetOrdinal("Rate");
				m_iPeriodOrdinal = reader.GetOrdinal("Period");
				m_iPeriodIDOrdinal = reader.GetOrdinal("PeriodID");
				m_iAnnualizedRateOrdinal = reader.GetOrdinal("Annualized Rate");
			}

			/// <summary>
			/// The base fill runs first for the name and ID, then the accrual columns. Rates are
			/// whole seconds read with GetInt32. PeriodID is read into a NullableInt, so a NULL
			/// period is kept and does not throw.
			/// </summary>
			public void FillObjectFromReader(AccrualSummary item, IDataReader reader)
			{
				base.FillObjectFromReader(item, reader);
				item.AnnualizedRateSeconds = reader.GetInt32(m_iAnnualizedRateOrdinal);
				item.RateSeconds = reader.GetInt32(m_iRateOrdinal);
				item.Period = reader.GetString(m_iPeriodOrdinal);
				item.PeriodID = new NullableInt(reader, m_iPeriodIDOrdinal);
			}
		}

		public static DataTable SummarizeForType(SqlConnection openConnection, DataTable target, int batchID, int typeID, DateTime start, DateTime stop, bool showDaysInsteadOfHours, out bool authorized)
		{
			SqlCommand cmd = Data.CreateSqlCommand("spLeaveSummarizeUnused3", openConnection);
			SqlParameterCollection ps = cmd.Parameters;
			ps.Add("@batch_id", SqlDbType.Int).Value = batchID;
			ps.Add("@type_id", SqlDbType.Int).Value = typeID;
			ps.Add("@start", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(start);
			ps.Add("@stop", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(stop);
			ps.Add("@days", SqlDbType.Bit).Value = showDaysInsteadOfHours;
			SqlParameter pAuthorized = ps.Add("@authorized", SqlDbType.Bit);
			pAuthorized.Direction = ParameterDirection.Output;

			using (IDataReader reader = WelleFen.Data.ExecuteReaderRetryDeadlock(cmd))
			{
				// With no target table, one is created from the reader's schema before the rows
				// are loaded. With a target, its columns are kept, and the reader's columns must
				// fit them.
				if (target == null) target = Data.TransposeSchemaTable(reader);
				Data.ForceDataReaderIntoDataTable(reader, target);
			}
			// Read after the using block has closed the reader, when the output value is
			// available.
			authorized = (bool)pAuthorized.Value;
			return target;
		}

		/// <summary>
		/// Transaction and connection overloads differ only in how the command is made and where
		/// the server version comes from. Both pass to MyTestOverlap.
		/// </summary>
		public static string TestOverlap(SqlTransaction transaction, int leaveID, TestLeaveOverlapFlagsEnum flags)
		{
			SqlCommand cmd = Data.CreateSqlCommand("spLeaveTestOverlap", transaction);
			return MyTestOverlap(cmd, Company.GetServerVersion(transaction), leaveID, flags);
		}

		public static string TestOverlap(SqlConnection openConnection, int leaveID, TestLeaveOverlapFlagsEnum flags)
		{
			SqlCommand cmd = Data.CreateSqlCommand("spLeaveTestOverlap", openConnection);
			return MyTestOverlap(cmd, Company.GetServerVersion(openConnection), leaveID, flags);
		}

		/// <summary>
		/// Returns the overlap text from spLeaveTestOverlap for one leave. Servers below version
		/// 193 get string.Empty with no call. The flags enum is sent as its int value.
		/// </summary>
		private static string MyTestOverlap(SqlCommand command, int v, int leaveID, TestLeaveOverlapFlagsEnum flags)
		{
			if (v < 193) return string.Empty;

			SqlParameterCollection ps = command.Parameters;
			ps.Add("@leave_id", SqlDbType.Int).Value = leaveID;
			ps.Add("@flags", SqlDbType.Int).Value = (int)flags;
			// The output is VarChar of at most 400 characters, so longer text from the procedure
			// is cut to that size. The procedure must set @result, because a DBNull would make the
			// string cast throw.
			SqlParameter pResult = ps.Add("@result", SqlDbType.VarChar, 400);
			pResult.Direction = ParameterDirection.Output;

			WelleFen.Data.ExecuteNonQueryRetryDeadlock(command);
			return (string)pResult.Value;
		}

		public static LeaveListItem[] ListForCompany(SqlConnection openConnection, LeaveFilter filter)
		{
			int version = Company.GetServerVersion(openConnection);

			FilterCriteriaEmployees fces = new FilterCriteriaEmployees();
			// Batch writes the employee set to the server and returns its ID, which the filter's
			// procedure reads.
			int batchID = fces.Batch(openConnection);

			SqlParameter pAuthorized;
			// The server version is read before the reader opens so the column map matches the
			// procedure's result. MyListAsLeaveListItems closes the reader.
			IDataReader reader = filter.ListAsDataReader(openConnection, batchID, out pAuthorized);

			LeaveListItem[] items = MyListAsLeaveListItems(reader, version);
			return items;
		}

		/// <summary>
		/// Same as ListForCompany, but the batch holds one department's employees. TriState.Null is
		/// passed as the criteria's second argument.
		/// </summary>
		public static LeaveListItem[] ListForDepartment(SqlConnection openConnection, int departmentID, LeaveFilter filter)
		{
			int version = Company.GetServerVersion(openConnection);

			int batchID = FilterCriteriaEmployees.Department(departmentID, TriState.Null).Batch(openConnection);

			SqlParameter pAuthorized;
			IDataReader reader = filter.ListAsDataReader(openConnection, batchID, out pAuthorized);

			LeaveListItem[] items = MyListAsLeaveListItems(reader, version);
			return items;
		}

		/// <summary>
		/// Count the number of leave requests awaiting approval filtered by batch.
		/// </summary>
		public static int CountPendingRequests(SqlConnection openConnection, int batchID, out bool authorized)
		{
			// authorized must be set before the early return, since C# requires out parameters to
			// be assigned on every path. Old servers therefore report not authorized and a count
			// of 0.
			authorized = false;
			int version = Company.GetServerVersion(openConnection);
			// spLeaveCountPendingRequests is only called from server version 89 on.
			if (version < 89) return 0;

			SqlCommand cmd = Data.CreateSqlCommand("spLeaveCountPendingRequests", openConnection);

			// IN and OUT

			SqlParameterCollection ps = cmd.Parameters;
			ps.Add("@batch_id", SqlDbType.Int).Value = batchID;
			SqlParameter pAuthorized = ps.Add("@authorized", SqlDbType.Bit);
			pAuthorized.Direction = ParameterDirection.Output;
			SqlParameter pCount = ps.Add("@count", SqlDbType.Int);
			pCount.Direction = ParameterDirection.Output;

			// execute proc

			WelleFen.Data.ExecuteNonQueryRetryDeadlock(cmd);

			// get results

			authorized = (bool)pAuthorized.Value;
			// Both outputs must be set by the procedure. A DBNull in either would make its cast
			// throw.
			return (int)pCount.Value;			
		}

		public static LeaveListItem[] List(SqlConnection openConnection, int batchID, LeaveFilter filter, out bool authorized)
		{
			// A range whose start is after its stop cannot match any row, so the method returns an
			// empty array at once. It reports authorized as true and sends no call to the server.
			if (filter.CreatedStart > filter.CreatedStop || filter.Start > filter.Stop)
			{
				authorized = true;
				return new LeaveListItem[0];
			}

			int version = Company.GetServerVersion(openConnection);

			SqlParameter pAuthorized;
			IDataReader reader = filter.ListAsDataReader(openConnection, batchID, out pAuthorized);

			LeaveListItem[] items;
			// MyListAsLeaveListItems also closes the reader. The using block adds a dispose after
			// that.
			using (reader)
			{
				items = MyListAsLeaveListItems(reader, version);
			}
			authorized = (bool)pAuthorized.Value;
			return items;
		}

		public static DateTime GetLastEarnedDay(SqlConnection openConnection, int employeeID, int typeID, DateTime start)
		{
			SqlCommand cmd = Data.CreateSqlCommand("spLeaveGetLastEarnedDay", openConnection);
			SqlParameterCollection ps = cmd.Parameters;
			ps.Add("@employee_id", SqlDbType.Int).Value = employeeID;
			ps.Add("@type_id", SqlDbType.Int).Value = typeID;
			ps.Add("@start_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(start);

			// OUT

			SqlParameter pStop = ps.Add("@stop", SqlDbType.DateTime);
			pStop.Direction = ParameterDirection.Output;

			// execute proc

			WelleFen.Data.ExecuteNonQueryRetryDeadlock(cmd);

			// return value

			return (DateTime)pStop.Value;
		}

		/// <summary>
		/// Both overloads pass the server version and a spLeaveInsertDay command to
		/// MyInsertFMLADay. One works on a connection, the other in the caller's transaction.
		/// </summary>
		public static void InsertFMLADay(SqlConnection openConnection, int employeeID, DateTime dt, int seconds, NullableInt leaveID)
		{
			SqlCommand cmd = Data.CreateSqlCommand("spLeaveInsertDay", openConnection);
			MyInsertFMLADay(Company.GetServerVersion(openConnection), cmd, employeeID, dt, seconds, leaveID);
		}

		public static void InsertFMLADay(SqlTransaction transaction, int employeeID, DateTime dt, int seconds, NullableInt leaveID)
		{
			SqlCommand cmd = Data.CreateSqlCommand("spLeaveInsertDay", transaction);
			MyInsertFMLADay(Company.GetServerVersion(transaction), cmd, employeeID, dt, seconds, leaveID);
		}

		private static void MyInsertFMLADay(int version, SqlCommand command, int employeeID, DateTime dt, int seconds, NullableInt leaveID)
		{
			SqlParameterCollection ps = command.Parameters;
			ps.Add("@employee_id", SqlDbType.Int).Value = employeeID;
			ps.Add("@day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(dt);
			ps.Add("@seconds", SqlDbType.Int).Value = seconds;
			if (version >= 133)
			{
				ps.Add("@leave_id", SqlDbType.Int).Value = leaveID.Value;
			}

			WelleFen.Data.ExecuteNonQueryRetryDeadlock(command);
		}

		/// <summary>
		/// Untyped form of List. It keeps every column the filter's procedure returns and does not
		/// do List's range check.
		/// </summary>
		public static DataTable ListAsTable(SqlConnection openConnection, int batchID, LeaveFilter filter, out bool authorized)
		{
			SqlParameter pAuthorized;
			DataTable table;
			using (IDataReader reader = filter.ListAsDataReader(openConnection, batchID, out pAuthorized))
			{
				table = WelleFen.Data.ConvertDataReaderToDataTable(reader);
			}
			authorized = (bool)pAuthorized.Value;
			return table;
		}

		/// <summary>
		/// Reads every row into a LeaveListItem. The finally block closes the reader even if the
		/// column map throws on a missing column, so callers need not close it.
		/// </summary>
		private static LeaveListItem[] MyListAsLeaveListItems(IDataReader reader, int version)
		{
			ArrayList list = new ArrayList();
			try
			{
				// The column map depends on the server version because column names and the set of
				// columns changed across versions.
				LeaveListItemOrdinals ordinals = new LeaveListItemOrdinals(reader, version);
				while (reader.Read())
				{
					LeaveListItem item = new LeaveListItem();
					ordinals.FillObjectFromReader(item, reader);
					list.Add(item);
				}
			}
			finally
			{
				reader.Close();
			}
			return (LeaveListItem[])list.ToArray(typeof(LeaveListItem));
		}

		/// <summary>
		/// Maps the leave list result to LeaveListItem fields. Version checks in the constructor
		/// pick column names. Ordinals left at -1 mark columns this server does not return, and the
		/// fill step skips them.
		/// </summary>
		private class LeaveListItemOrdinals
		{
			/// <summary>
			/// Mask for three bits of the Attributes value (0x200, 0x400 and 0x800). Any of them
			/// set makes a request count as reviewed when the two permission masks are worked out.
			/// </summary>
			private const int ReviewStatusMask = 0xE00;

			private int m_iSecondsOrdinal;
			private int m_iEarnedSecondsOrdinal;
			private int m_iUsedSecondsOrdinal;
			private int m_iAccumulatedSecondsOrdinal;
			/// <summary>
			/// -1 means the Permission Mask column was not looked up because the server is version
			/// 88 or older.
			/// </summary>
			private int m_iPermissionMaskOrdinal = -1;
			private int m_iEarnedUnitsOrdinal;
			private int m_iUsedUnitsOrdinal;
			private int m_iAccumulatedUnitsOrdinal;
			private int m_iStopDayOrdinal;
			private int m_iRequestedOrdinal;
			private int m_iAttributesOrdinal;
			private int m_iIDOrdinal;
			private int m_iStartDayOrdinal;
			private int m_iNoteOrdinal;
			private int m_iTypeMaskOrdinal;
			private int m_iEmployeeOrdinal;
			private int m_iEmployeeIDOrdinal;
			private int m_iTypesOrdinal;
			private int m_iPPEStartOrdinal;
			private int m_iPPEStopOrdinal;
			private int m_iStatusOrdinal = -1;
			/// <summary>
			/// Set from version 139. Only then does the upper four bits of the permission mask
			/// carry the approved rights.
			/// </summary>
			private bool m_fExpectApprovePermissions;

			public LeaveListItemOrdinals(IDataReader reader, int version)
			{
				m_iSecondsOrdinal = reader.GetOrdinal("Seconds");
				m_iEarnedSecondsOrdinal = reader.GetOrdinal("Earned Seconds");
				m_iUsedSecondsOrdinal = reader.GetOrdinal("Used Seconds");
				m_iStopDayOrdinal = reader.GetOrdinal("Stop");
				m_iRequestedOrdinal = reader.GetOrdinal("Requested");
				m_iAccumulatedSecondsOrdinal = reader.GetOrdinal("Accumulated Seconds");
				m_iEmployeeOrdinal = reader.GetOrdinal("Employee");
				m_iEmployeeIDOrdinal = reader.GetOrdinal("EmployeeID");
				m_iAttributesOrdinal = reader.GetOrdinal("Attributes");
				m_iIDOrdinal = reader.GetOrdinal("ID");
				m_iStartDayOrdinal = reader.GetOrdinal("Start");
				m_iNoteOrdinal = reader.GetOrdinal("Note");
				m_iTypeMaskOrdinal = reader.GetOrdinal("Type Mask");
				m_iTypesOrdinal = reader.GetOrdinal("Types");
				// Permission Mask exists from version 89. Older readers leave the ordinal at -1
				// and the item's permission fields untouched.
				if (version > 88)
				{
					m_iPermissionMaskOrdinal = reader.GetOrdinal("Permission Mask");
				}

				// Before version 91 the unit columns are named with Hrs, after that with Units.
				// Both are read into the same Units fields.
				if (version < 91)
				{
					m_iEarnedUnitsOrdinal = reader.GetOrdinal("Earned Hrs");
					m_iUsedUnitsOrdinal = reader.GetOrdinal("Used Hrs");
					m_iAccumulatedUnitsOrdinal = reader.GetOrdinal("Accumulated Hrs");
				}
				else
				{
					m_iEarnedUnitsOrdinal = reader.GetOrdinal("Earned Units");
					m_iUsedUnitsOrdinal = reader.GetOrdinal("Used Units");
					m_iAccumulatedUnitsOrdinal = reader.GetOrdinal("Accumulated Units");
				}

				if (version < 106)
				{
					// PPE is the same as Start/Stop for older database versions
					m_iPPEStartOrdinal = m_iStartDayOrdinal;
					// The PPE stop is mapped to the Stop column, so on these versions PPEStart
					// and PPEStop hold the leave's start and stop dates.
					m_iPPEStopOrdinal = m_iStopDayOrdinal;
				}
				else
				{
					m_iPPEStartOrdinal = reader.GetOrdinal("PPE Start");
					m_iPPEStopOrdinal = reader.GetOrdinal("PPE Stop");
				}

				// Status Text exists from version 128. Older servers leave Status unset on the
				// item.
				if (version >= 128)
				{
					m_iStatusOrdinal = reader.GetOrdinal("Status Text");
				}

				m_fExpectApprovePermissions = version >= 139;
			}

			/// <summary>
			/// Each column is read with a getter of a fixed type, so NULL in any of these columns
			/// throws. Requested is the exception, since NullableDate.Read handles it.
			/// </summary>
			public void FillObjectFromReader(LeaveListItem item, IDataReader reader)
			{
				item.Seconds = reader.GetInt32(m_iSecondsOrdinal);
				item.EarnedSeconds = reader.GetInt32(m_iEarnedSecondsOrdinal);
				item.EarnedUnits = reader.GetDecimal(m_iEarnedUnitsOrdinal);
				item.UsedSeconds = reader.GetInt32(m_iUsedSecondsOrdinal);
				item.UsedUnits = reader.GetDecimal(m_iUsedUnitsOrdinal);
				item.AccumulatedSeconds = reader.GetInt32(m_iAccumulatedSecondsOrdinal);
				item.AccumulatedUnits = reader.GetDecimal(m_iAccumulatedUnitsOrdinal);
				item.Stop = reader.GetDateTime(m_iStopDayOrdinal);
				item.Requested = NullableDate.Read(reader, m_iRequestedOrdinal);
				// Attributes holds bits and is cast to EmployeeAbsenceAttributes. The review bits
				// are tested against ReviewStatusMask below.
				item.Attributes = (EmployeeAbsenceAttributes)reader.GetInt32(m_iAttributesOrdinal);
				item.ID = reader.GetInt32(m_iIDOrdinal);
				// The note is passed through StringUtilities.CleanNote before it is stored.
				item.Note = StringUtilities.CleanNote(reader.GetString(m_iNoteOrdinal));
				item.Start = reader.GetDateTime(m_iStartDayOrdinal);
				item.TypeMask = reader.GetInt32(m_iTypeMaskOrdinal);
				item.Employee = reader.GetString(m_iEmployeeOrdinal);
				item.EmployeeID = reader.GetInt32(m_iEmployeeIDOrdinal);
				item.Types = reader.GetString(m_iTypesOrdinal);
				item.PPEStart = reader.GetDateTime(m_iPPEStartOrdinal);
				item.PPEStop = reader.GetDateTime(m_iPPEStopOrdinal);
				if (m_iPermissionMaskOrdinal >= 0)
				{
					int permissionMask = reader.GetInt32(m_iPermissionMaskOrdinal);
					// The low four bits are the pending rights. A mask of 0x3A gives pending 0xA.
					item.PermissionMaskPending = (ReadWriteCreateDeleteEnum)(permissionMask & 0xF);

					// When a request is placed on hold, the copy of the permission mask
					// that is stored with the request is reset to clear the approval
					// bits.  However, this means that the permission mask doesn't accurately
					// reflect the current status of the request for applications validating
					// it against the actual manager's permissions.
					// 
					// To handle this, the entries need to check to see if a request is still
					// pending (in which case approval rights aren't relevant anyway) or on hold
					// (in which case if you have write permission you might want to see it).
					// 
					// Since during request review the client only knows what it sees in
					// the LeaveListItem, we return two values - the original value under
					// Pending, then the value adjusted by checking the status.

					bool reviewed = ((int)item.Attributes & ReviewStatusMask) != 0;
					// Tests the item's Attributes, which was filled earlier in this method. Moving
					// this block above that line would test an empty value.
					if (m_fExpectApprovePermissions && reviewed)
					{
						// Shifts the second four bits down. For mask 0x3A on a reviewed request
						// with version 139 or later, approved becomes 0x3 while pending stays 0xA.
						// If the request is not reviewed, or the server is older, approved copies
						// pending (0xA).
						item.PermissionMaskApproved = (ReadWriteCreateDeleteEnum)((permissionMask & 0xF0) >> 4);
					}
					else
					{
						item.PermissionMaskApproved = item.PermissionMaskPending;
					}
				}
				if (m_iStatusOrdinal >= 0)
				{
					item.Status = reader.GetString(m_iStatusOrdinal);
				}
			}
		}

		public static EmployeeLeaveEarnedSelect[] ListAsLeaveEarned(SqlConnection openConnection, int batchID, LeaveFilter filter)
		{
			int version = Company.GetServerVersion(openConnection);

			SqlParameter pAuthorized;
			using (IDataReader reader = filter.ListAsDataReader(openConnection, batchID, out pAuthorized))
			{
				return MyListAsLeaveEarned(reader, version);
			}
		}

		/// <summary>
		/// Builds EmployeeLeaveEarned items for CalcHourlyCredit with the base column map. The
		/// finally block closes the reader whether or not the map or a fill throws.
		/// </summary>
		private static EmployeeLeaveEarned[] MyListAsLeaveEarned2(IDataReader reader, int serverVersion)
		{
			ArrayList list = new ArrayList();
			try
			{
				EmployeeLeaveEarnedOrdinals ordinals = new EmployeeLeaveEarnedOrdinals(reader, serverVersion);
				while (reader.Read())
				{
					EmployeeLeaveEarned item = new EmployeeLeaveEarned();
					ordinals.FillObjectFromReader(item, reader);
					list.Add(item);
				}
			}
			finally
			{
				reader.Close();
			}
			return (EmployeeLeaveEarned[])list.ToArray(typeof(EmployeeLeaveEarned));
		}

		/// <summary>
		/// Same loop as MyListAsLeaveEarned2, using the select column map, which adds LeaveID and
		/// the employee name columns to the base columns.
		/// </summary>
		private static EmployeeLeaveEarnedSelect[] MyListAsLeaveEarned(IDataReader reader, int serverVersion)
		{
			ArrayList list = new ArrayList();
			try
			{
				EmployeeLeaveEarnedSelectOrdinals ordinals = new EmployeeLeaveEarnedSelectOrdinals(reader, serverVersion);
				while (reader.Read())
				{
					EmployeeLeaveEarnedSelect item = new EmployeeLeaveEarnedSelect();
					ordinals.FillObjectFromReader(item, reader);
					list.Add(item);
				}
			}
			finally
			{
				reader.Close();
			}
			return (EmployeeLeaveEarnedSelect[])list.ToArray(typeof(EmployeeLeaveEarnedSelect));
		}

		/// <summary>
		/// Base column map for earned leave rows. The PPE column is optional by version. Earned
		/// Seconds and Used Seconds are found by trial, and their absence switches CreditSeconds to
		/// the Seconds column.
		/// </summary>
		private class EmployeeLeaveEarnedOrdinals
		{
			private int m_iEffectiveOrdinal;
			private int m_iNoteOrdinal;
			private int m_iTypeIDOrdinal;
			private int m_iSecondsOrdinal;
			private int m_iEmployeeIDOrdinal;
			private int m_iEarnedSecondsOrdinal;
			private int m_iUsedSecondsOrdinal;
			/// <summary>
			/// -1 marks servers below version 106, where PPE is not read and item.PPE is left as
			/// is.
			/// </summary>
			private int m_iPPEOrdinal = -1;

			public EmployeeLeaveEarnedOrdinals(IDataReader reader, int version)
			{
				m_iEffectiveOrdinal = reader.GetOrdinal("Effective");
				m_iNoteOrdinal = reader.GetOrdinal("Note");
				m_iTypeIDOrdinal = reader.GetOrdinal("TypeID");
				m_iSecondsOrdinal = reader.GetOrdinal("Seconds");
				m_iEmployeeIDOrdinal = reader.GetOrdinal("EmployeeID");
				if (version >= 106)
				{
					m_iPPEOrdinal = reader.GetOrdinal("PPE");
				}
				// GetOrdinal throws when a name is missing, and the catch turns that into -1 for
				// both columns. If only Used Seconds is missing, Earned Seconds is also reset to
				// -1, so the two are always used as a pair.
				try
				{
					m_iEarnedSecondsOrdinal = reader.GetOrdinal("Earned Seconds");
					m_iUsedSecondsOrdinal = reader.GetOrdinal("Used Seconds");
				}
				catch
				{
					m_iEarnedSecondsOrdinal = -1;
					m_iUsedSecondsOrdinal = -1;
				}
			}

			public void FillObjectFromReader(EmployeeLeaveEarned item, IDataReader reader)
			{
				item.Effective = reader.GetDateTime(m_iEffectiveOrdinal);
				item.Note = reader.GetString(m_iNoteOrdinal);
				item.TypeID = reader.GetInt32(m_iTypeIDOrdinal);
				item.EmployeeID = reader.GetInt32(m_iEmployeeIDOrdinal);
				if (m_iPPEOrdinal >= 0)
				{
					item.PPE = NullableDate.Read(reader, m_iPPEOrdinal);
				}
				// When both columns are present, credit is earned minus used. For 36000 earned and
				// 7200 used seconds it is 28800. Otherwise the plain Seconds column is the credit.
				if (m_iEarnedSecondsOrdinal >= 0 && m_iUsedSecondsOrdinal >= 0)
				{
					int earnedSeconds = reader.GetInt32(m_iEarnedSecondsOrdinal);
					int usedSeconds = reader.GetInt32(m_iUsedSecondsOrdinal);
					item.CreditSeconds = earnedSeconds - usedSeconds;
				}
				else
				{
					item.CreditSeconds = reader.GetInt32(m_iSecondsOrdinal);
				}
			}
		}

		/// <summary>
		/// Adds LeaveID to the base map. GetOrdinal throws if the reader has no LeaveID column, so
		/// this map needs a reader that returns one.
		/// </summary>
		private class EmployeeLeaveEarnedXOrdinals : EmployeeLeaveEarnedOrdinals
		{
			private int m_iLeaveIDOrdinal;

			public EmployeeLeaveEarnedXOrdinals(IDataReader reader, int version)
				: base(reader, version)
			{
				m_iLeaveIDOrdinal = reader.GetOrdinal("LeaveID");
			}

			/// <summary>
			/// The base fill runs first and sets the shared fields. This method then adds LeaveID,
			/// read with GetInt32, so a NULL LeaveID throws here.
			/// </summary>
			public void FillObjectFromReader(EmployeeLeaveEarnedX item, IDataReader reader)
			{
				base.FillObjectFromReader(item, reader);
				item.LeaveID = reader.GetInt32(m_iLeaveIDOrdinal);
			}
		}

		/// <summary>
		/// Adds the Employee and Employee Full Name columns on top of the LeaveID map. It is used
		/// both for lists and for the single-row select.
		/// </summary>
		private class EmployeeLeaveEarnedSelectOrdinals : EmployeeLeaveEarnedXOrdinals
		{
			private int m_iEmployeeOrdinal;
			private int m_iEmployeeFullNameOrdinal;

			public EmployeeLeaveEarnedSelectOrdinals(IDataReader reader, int serverVersion)
				: base(reader, serverVersion)
			{
				m_iEmployeeOrdinal = reader.GetOrdinal("Employee");
				m_iEmployeeFullNameOrdinal = reader.GetOrdinal("Employee Full Name");
			}

			public void FillObjectFromReader(EmployeeLeaveEarnedSelect item, IDataReader reader)
			{
				base.FillObjectFromReader(item, reader);
				item.Employee = reader.GetString(m_iEmployeeOrdinal);
				item.EmployeeFullName = reader.GetString(m_iEmployeeFullNameOrdinal);
			}
		}

		/// <summary>
		/// Reads one earned-leave record by ID. It returns null when the procedure returns no row.
		/// </summary>
		public static EmployeeLeaveEarnedSelect SelectLeaveEarned(SqlConnection openConnection, int leaveID)
		{
			int version = Company.GetServerVersion(openConnection);

			using (IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spEmployeeLeaveEarnedSelect", "@leave_id", leaveID))
			{
				return MySelectLeaveEarned(reader, version);
			}
		}

		/// <summary>
		/// The column map is built only after Read finds a row, so an empty result returns null
		/// without looking up any ordinals. The finally block closes the reader on both paths.
		/// </summary>
		private static EmployeeLeaveEarnedSelect MySelectLeaveEarned(IDataReader reader, int serverVersion)
		{
			EmployeeLeaveEarnedSelect item;
			try
			{
				if (reader.Read())
				{
					item = new EmployeeLeaveEarnedSelect();
					EmployeeLeaveEarnedSelectOrdinals ordinals = new EmployeeLeaveEarnedSelectOrdinals(reader, serverVersion);
					ordinals.FillObjectFromReader(item, reader);
				}
				else
				{
					item = null;
				}
			}
			finally
			{
				reader.Close();
			}
			return item;
		}

		/// <summary>
		/// Passes fmlaID as a NullableInt to the shared ExecuteCommand helper. The helper decides
		/// how a null ID is sent.
		/// </summary>
		public static void UpdateFMLA(SqlConnection openConnection, int leaveID, NullableInt fmlaID)
		{
			Data.ExecuteCommand(openConnection, "spEmployeeLeaveUpdateFMLA", "@leave_id", leaveID, "@fmla_id", fmlaID);
		}

		public static string GetCurrentAccrualDescriptionForEmployee(SqlConnection openConnection, int employeeID)
		{
			return Data.ExecuteCommandReturnString(openConnection, "spEmployeeLeaveGetAccrualDescription", "@employee_id", employeeID, "@description", 400);
		}

		/// <summary>
		/// Returns an open reader that the caller must close. groupBy is assigned as the enum value
		/// to a SmallInt parameter.
		/// </summary>
		public static IDataReader ListEmployeeLeaveUsedFiltered(SqlConnection openConnection, int batchID, DateTime startDate, TimecardReportColumnGroupByEnum groupBy, int workWeek, int workWeekYear)
		{
			const string storedProcedure = "spEmployeeLeaveUsedCalculateFilter";

			SqlCommand cmd = Data.CreateSqlCommand(storedProcedure, openConnection);
			cmd.Parameters.Add("@batch_id", SqlDbType.Int).Value = batchID;
			cmd.Parameters.Add("@start_date", SqlDbType.DateTime).Value = startDate;
			cmd.Parameters.Add("@group_by", SqlDbType.SmallInt).Value = groupBy;
			cmd.Parameters.Add("@work_week", SqlDbType.Int).Value = workWeek;
			cmd.Parameters.Add("@work_week_year", SqlDbType.Int).Value = workWeekYear;

			return WelleFen.Data.ExecuteReaderRetryDeadlock(cmd);
		}

		public static IDataReader ListEmployeeMostTruant(SqlConnection openConnection, int top, DateTime startDate, DateTime stopDate, int batchID)
		{
			const string storedProcedure = "spEmployeeMostTruant";

			SqlCommand cmd = Data.CreateSqlCommand(storedProcedure, openConnection);
			SqlParameterCollection ps = cmd.Parameters;
			ps.Add("@batch_id", SqlDbType.Int).Value = batchID;
			ps.Add("@top", SqlDbType.Int).Value = top;
			ps.Add("@start_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(startDate);
			ps.Add("@stop_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(stopDate);

			return WelleFen.Data.ExecuteReaderRetryDeadlock(cmd);
		}

		/// <summary>
		/// Same parameters and ownership as ListEmployeeMostTruant, calling spEmployeeMostAbsent.
		/// </summary>
		public static IDataReader ListEmployeeMostAbsent(SqlConnection openConnection, int top, DateTime startDate, DateTime stopDate, int batchID)
		{
			const string storedProcedure = "spEmployeeMostAbsent";

			SqlCommand cmd = Data.CreateSqlCommand(storedProcedure, openConnection);
			SqlParameterCollection ps = cmd.Parameters;
			ps.Add("@batch_id", SqlDbType.Int).Value = batchID;
			ps.Add("@top", SqlDbType.Int).Value = top;
			ps.Add("@start_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(startDate);
			ps.Add("@stop_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(stopDate);

			return WelleFen.Data.ExecuteReaderRetryDeadlock(cmd);
		}

		/// <summary>
		/// Both counts come back as output parameters after a non-query run. Each must be set by
		/// the procedure for its int cast to work.
		/// </summary>
		public static void CountPaidUnpaid(SqlConnection openConnection, out int paid, out int unpaid)
		{
			SqlCommand cmd = Data.CreateSqlCommand("spLeaveTypeCountPaidUnpaid", openConnection);
			SqlParameter pPaid = cmd.Parameters.Add("@paid", SqlDbType.Int);
			pPaid.Direction = ParameterDirection.Output;
			SqlParameter pUnpaid = cmd.Parameters.Add("@unpaid", SqlDbType.Int);
			pUnpaid.Direction = ParameterDirection.Output;

			WelleFen.Data.ExecuteNonQueryRetryDeadlock(cmd);

			paid = (int)pPaid.Value;
			unpaid = (int)pUnpaid.Value;
		}

		/// <summary>
		/// Return the number of used leave incidents per month for a year.
		/// </summary>
		public static IDataReader CountIncidentsPerMonthAsReader(SqlConnection openConnection, int year, int typeMask, int batchID)
		{
			// The caller owns and must close the returned reader.
			SqlCommand command = Data.CreateSqlCommand("spUsedLeaveCountIncidents", openConnection);
			SqlParameterCollection ps = command.Parameters;
			ps.Add("@year", SqlDbType.Int).Value = year;
			ps.Add("@type_mask", SqlDbType.Int).Value = typeMask;

			int version = Company.GetServerVersion(openConnection);
			// Only servers from version 201 take @batch_id. On older servers the batch is passed
			// to Batches.Delete and the procedure runs without it.
			if (version >= 201)
			{
				ps.Add("@batch_id", SqlDbType.Int).Value = batchID;
			}
			else
			{
				Batches.Delete(openConnection, batchID);
			}

			// The reader comes from SqlCommand.ExecuteReader itself, not from the WelleFen.Data
			// helper used elsewhere in this class.
			return command.ExecuteReader();
		}

		/// <summary>
		/// Returns an open calendar reader. The parameters sent depend on version: the whole option
		/// mask from 114, and the type mask only from 206.
		/// </summary>
		public static IDataReader ListCalendarEntriesAsReader(SqlConnection openConnection, int batchID, DateTime startDate, DateTime stopDate, LeaveCalendarOptionMaskEnum optionMask, int typeMask)
		{
			int version = Company.GetServerVersion(openConnection);

			SqlCommand cmd = Data.CreateSqlCommand("spEmployeeLeaveUsedList", openConnection);
			SqlParameterCollection ps = cmd.Parameters;
			ps.Add("@batch_id", SqlDbType.Int).Value = batchID;
			ps.Add("@start_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(startDate);
			ps.Add("@stop_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(stopDate);
			if (version >= 114)
			{
				ps.Add("@flags", SqlDbType.Int).Value = (int)optionMask;
			}
			else
			{
				// Servers below 114 take only the DeleteBatch bit, as a bool. Any other option
				// bits in optionMask are dropped.
				ps.Add("@delete_batch", SqlDbType.Bit).Value = ((int)optionMask & (int)LeaveCalendarOptionMaskEnum.DeleteBatch) > 0;
			}
			if (version >= 206)
			{
				ps.Add("@type_mask", SqlDbType.Int).Value = typeMask;
			}

			return WelleFen.Data.ExecuteReaderRetryDeadlock(cmd);
		}

		public static LeaveCalendarEntry[] ListCalendarEntries(SqlConnection openConnection, int batchID, DateTime startDate, DateTime stopDate, LeaveCalendarOptionMaskEnum optionMask, int typeMask)
		{
			// Read before the query so the column map below matches the columns the procedure
			// returns for this server.
			int serverVersion = Company.GetServerVersion(openConnection);

			IDataReader reader = ListCalendarEntriesAsReader(openConnection, batchID, startDate, stopDate, optionMask, typeMask);
			ArrayList list = new ArrayList();
			try
			{
				LeaveCalendarEntryOrdinals ordinals = new LeaveCalendarEntryOrdinals(reader, serverVersion);
				while (reader.Read())
				{
					LeaveCalendarEntry item = new LeaveCalendarEntry();
					ordinals.FillObjectFromReader(item, reader);
					list.Add(item);
				}
			}
			finally
			{
				// Closes the reader even when the column map or a fill throws. Callers of this
				// method never see the reader.
				reader.Close();
			}
			return (LeaveCalendarEntry[])list.ToArray(typeof(LeaveCalendarEntry));
		}

		/// <summary>
		/// Maps calendar rows. Nine columns are required, and later columns are read only from the
		/// version that adds them: LeaveID and Status from 114, permission masks from 142, Calendar
		/// Comment from 156, Seniority Begins from 177.
		/// </summary>
		private class LeaveCalendarEntryOrdinals
		{
			private int m_iEmployeeIDOrdinal;
			private int m_iPersonOrdinal;
			private int m_iInitialsOrdinal;
			private int m_iCoveringOrdinal;
			private int m_iTypeMaskOrdinal;
			private int m_iDateOrdinal;
			private int m_iHoursOrdinal;
			private int m_iReasonOrdinal;
			private int m_iTypeOrdinal;
			private int m_iLeaveIDOrdinal = -1;
			private int m_iStatusOrdinal = -1;
			private int m_iPendingPermissionMaskOrdinal = -1;
			private int m_iApprovedPermissionMaskOrdinal = -1;
			private int m_iCalendarComment = -1;
			private int m_iSeniorityBeginsOrdinal = -1;

			public LeaveCalendarEntryOrdinals(IDataReader reader, int version)
			{
				m_iEmployeeIDOrdinal = reader.GetOrdinal("EmployeeID");
				m_iPersonOrdinal = reader.GetOrdinal("Person");
				m_iInitialsOrdinal = reader.GetOrdinal("Initials");
				m_iCoveringOrdinal = reader.GetOrdinal("Covering");
				m_iTypeMaskOrdinal = reader.GetOrdinal("Type Mask");
				m_iDateOrdinal = reader.GetOrdinal("Date");
				m_iHoursOrdinal = reader.GetOrdinal("Hours");
				m_iReasonOrdinal = reader.GetOrdinal("Reason");
				m_iTypeOrdinal = reader.GetOrdinal("Type");
				if (version >= 114)
				{
					m_iLeaveIDOrdinal = reader.GetOrdinal("LeaveID");
					m_iStatusOrdinal = reader.GetOrdinal("Status");
				}
				if (version >= 142)
				{
					m_iPendingPermissionMaskOrdinal = reader.GetOrdinal("Pending Permission Mask");
					m_iApprovedPermissionMaskOrdinal = reader.GetOrdinal("Approved Permission Mask");
				}
				if (version >= 156)
				{
					m_iCalendarComment = reader.GetOrdinal("Calendar Comment");
				}
				if (version >= 177)
				{
					m_iSeniorityBeginsOrdinal = reader.GetOrdinal("Seniority Begins");
				}
			}

			public void FillObjectFromReader(LeaveCalendarEntry entry, IDataReader reader)
			{
				entry.EmployeeID = reader.GetInt32(m_iEmployeeIDOrdinal);
				entry.Person = reader.GetString(m_iPersonOrdinal);
				entry.Initials = reader.GetString(m_iInitialsOrdinal);
				entry.Covering = reader.GetString(m_iCoveringOrdinal);
				entry.Date = reader.GetDateTime(m_iDateOrdinal);
				entry.TypeMask = reader.GetInt32(m_iTypeMaskOrdinal);
				entry.Hours = reader.GetDecimal(m_iHoursOrdinal);
				entry.Reason = reader.GetString(m_iReasonOrdinal);
				entry.Type = reader.GetString(m_iTypeOrdinal);
				if (m_iLeaveIDOrdinal >= 0)
				{
					// LeaveID is read through NullableInt.Reader, so rows with no leave record
					// keep a null ID and do not throw.
					entry.LeaveID = NullableInt.Reader(reader, m_iLeaveIDOrdinal);
				}
				if (m_iStatusOrdinal >= 0)
				{
					entry.Status = (LOAStatusEnum)reader.GetInt32(m_iStatusOrdinal);
				}
				if (m_iCalendarComment >= 0)
				{
					entry.CalendarComment = reader.GetString(m_iCalendarComment);
				}
				if (m_iPendingPermissionMaskOrdinal >= 0)
				{
					// Only the low four bits of the pending mask are kept.
					entry.PendingPermissionMask = (ReadWriteCreateDeleteEnum)(0xF & reader.GetInt32(m_iPendingPermissionMaskOrdinal));
				}
				else
				{
					// Servers without the column get all four rights, so older data is not limited
					// by a mask it cannot supply.
					entry.PendingPermissionMask = ReadWriteCreateDeleteEnum.Read | ReadWriteCreateDeleteEnum.Write | ReadWriteCreateDeleteEnum.Create | ReadWriteCreateDeleteEnum.Delete;
				}
				if (m_iApprovedPermissionMaskOrdinal >= 0)
				{
					// 0xE clears bit 0 of the approved mask. A value of 0xF becomes 0xE.
					entry.ApprovedPermissionMask = (WriteCreateDeleteEnum)(0xE & reader.GetInt32(m_iApprovedPermissionMaskOrdinal));
				}
				else
				{
					// Same default as for pending, but without Read, which WriteCreateDeleteEnum
					// is not given here.
					entry.ApprovedPermissionMask = WriteCreateDeleteEnum.Write | WriteCreateDeleteEnum.Create | WriteCreateDeleteEnum.Delete;
				}
				if (m_iSeniorityBeginsOrdinal >= 0)
				{
					entry.SeniorityBegins = NullableDate.Read(reader, m_iSeniorityBeginsOrdinal);
				}
				else
				{
					// Set to NullableDate.Null explicitly, so the entry is null on old servers and
					// does not keep its previous value.
					entry.SeniorityBegins = NullableDate.Null;
				}
			}
		}

		public static void Recalc(SqlTransaction transaction, int employeeID, int typeID)
		{
			// DateTime.MinValue is the value meaning no start date. The three-argument overload
			// then leaves @start out.
			Recalc(transaction, employeeID, typeID, DateTime.MinValue);
		}

		public static void Recalc(SqlTransaction transaction, int employeeID, int typeID, DateTime start)
		{
			SqlCommand command = Data.CreateSqlCommand("spEmployeeLeaveCalcForEmployeeType", transaction);
			SqlParameterCollection ps = command.Parameters;
			ps.Add("@employee_id", SqlDbType.Int).Value = employeeID;
			ps.Add("@type_id", SqlDbType.Int).Value = typeID;
			if (start > DateTime.MinValue)
			{
				ps.Add("@start", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(start);
			}

			WelleFen.Data.ExecuteNonQueryRetryDeadlock(command);
		}

		/// <summary>
		/// Recalculates every type for an employee from the start day. An arithmetic overflow error
		/// is turned into an ApplicationException that carries a diagnosis message. Any other
		/// SqlException is thrown again unchanged.
		/// </summary>
		public static void Recalc(SqlTransaction transaction, int employeeID, DateTime start)
		{
			SqlCommand command = Data.CreateSqlCommand("spEmployeeLeaveCalcForEmployee", transaction);
			SqlParameterCollection ps = command.Parameters;
			ps.Add("@employee_id", SqlDbType.Int).Value = employeeID;
			ps.Add("@start", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(start);

			try
			{
				WelleFen.Data.ExecuteNonQueryRetryDeadlock(command);
			}
			catch (SqlException sqlException)
			{
				// Only SQL error 8115 takes the diagnosis path.
				if (sqlException.Number == 8115) // numeric overflow
				{
					// The diagnosis runs in the same transaction. The output buffer holds up to
					// 4000 characters.
					command = Data.CreateSqlCommand("spAdminDiagnoseError2", transaction);
					ps = command.Parameters;
					ps.Add("@employee_id", SqlDbType.Int).Value = employeeID;

					SqlParameter pMessage = ps.Add("@message", SqlDbType.VarChar, 4000);
					pMessage.Direction = ParameterDirection.Output;

					string message;
					// A failure while diagnosing is caught so the overflow is still reported, with
					// a fixed message in place of the server's text.
					try
					{
						WelleFen.Data.ExecuteNonQueryRetryDeadlock(command);
						message = "Overflow exception. " + pMessage.Value.ToString();
					}
					catch
					{
						message = "Overflow execption. Diagnosis unsuccessful.";
					}
					// The original SqlException is kept as the inner exception, so its details and
					// number are not lost.
					throw new ApplicationException(message, sqlException);
				}
				else
				{
					// A bare throw rethrows the exception with its original stack trace.
					throw;
				}
			}
		}

		/// <summary>
		/// Lists the initial balances for a batch. A row with a NULL LeaveID has no balance record
		/// and gets only its type and employee. A row with a LeaveID is filled with the full
		/// earned-leave map.
		/// </summary>
		public static EmployeeLeaveInitialBalance[] ListInitialBalances(SqlConnection openConnection, int batchID)
		{
			int version = Company.GetServerVersion(openConnection);

			ArrayList list = new ArrayList();
			using (IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spEmployeeLeaveListInitialBalances", "@batch_id", batchID))
			{
				// The earned-leave map is built once here but used only for rows that have a
				// LeaveID.
				EmployeeLeaveEarnedOrdinals ordinals = new EmployeeLeaveEarnedOrdinals(reader, version);
				int leaveIDOrdinal = reader.GetOrdinal("LeaveID");
				int employeeOrdinal = reader.GetOrdinal("Employee");
				int typeIDOrdinal = reader.GetOrdinal("TypeID");
				int employeeIDOrdinal = reader.GetOrdinal("EmployeeID");
				while (reader.Read())
				{
					EmployeeLeaveInitialBalance item = new EmployeeLeaveInitialBalance();
					item.Employee = reader.GetString(employeeOrdinal);
					item.LeaveID = new NullableInt(reader, leaveIDOrdinal);
					item.Item = new EmployeeLeaveEarned();
					// With no record, only TypeID and EmployeeID are set. Effective, Note and
					// CreditSeconds keep the defaults of a new EmployeeLeaveEarned.
					if (item.LeaveID.IsNull)
					{
						item.Item.TypeID = reader.GetInt32(typeIDOrdinal);
						item.Item.EmployeeID = reader.GetInt32(employeeIDOrdinal);
					}
					else
					{
						ordinals.FillObjectFromReader(item.Item, reader);
					}
					list.Add(item);
				}
			}
			return (EmployeeLeaveInitialBalance[])list.ToArray(typeof(EmployeeLeaveInitialBalance));
		}

		/// <summary>
		/// Passes one credit for a type and effective day to spLeaveDedupBatchCredits for the
		/// batch. Servers below version 64 skip it with no call.
		/// </summary>
		public static void DedupBatchCredits(SqlConnection openConnection, int batchID, int typeID, DateTime effective, int credit)
		{
			int serverVersion = Company.GetServerVersion(openConnection);
			if (serverVersion < 64) return;

			const string storedProcedure = "spLeaveDedupBatchCredits";
			SqlCommand command = Data.CreateSqlCommand(storedProcedure, openConnection);
			SqlParameterCollection ps = command.Parameters;
			ps.Add("@batch_id", SqlDbType.Int).Value = batchID;
			ps.Add("@type_id", SqlDbType.Int).Value = typeID;
			ps.Add("@day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(effective);
			ps.Add("@seconds", SqlDbType.Int).Value = credit;

			WelleFen.Data.ExecuteNonQueryRetryDeadlock(command);
		}

		/// <summary>
		/// Both delete overloads pass to MyDeleteLeaveEarned with the server version of their
		/// connection or transaction.
		/// </summary>
		public static void DeleteLeaveEarned(SqlConnection openConnection, bool recalcUnused, int leaveID)
		{
			MyDeleteLeaveEarned(Data.CreateSqlCommand("spEmployeeLeaveEarnedDelete", openConnection), Company.GetServerVersion(openConnection), leaveID, recalcUnused);
		}

		public static void DeleteLeaveEarned(SqlTransaction transaction, bool recalcUnused, int leaveID)
		{
			MyDeleteLeaveEarned(Data.CreateSqlCommand("spEmployeeLeaveEarnedDelete", transaction), Company.GetServerVersion(transaction), leaveID, recalcUnused);
		}

		private static void MyDeleteLeaveEarned(SqlCommand command, int serverVersion, int leaveID, bool recalcUnused)
		{
			SqlParameterCollection ps = command.Parameters;
			ps.Add("@leave_id", SqlDbType.Int).Value = leaveID;
			// @recalc_unused goes only to servers from version 110. Older servers get just
			// @leave_id and recalcUnused has no effect.
			if (serverVersion >= 110)
			{
				ps.Add("@recalc_unused", SqlDbType.Bit).Value = recalcUnused;
			}

			WelleFen.Data.ExecuteNonQueryRetryDeadlock(command);
		}

		public static bool WouldSeniorityChangeAffectAccrual(SqlConnection openConnection, int employeeID, DateTime proposedSeniorityBegins)
		{
			if (Company.GetServerVersion(openConnection) <= 202) return false;

			SqlCommand command = Data.CreateSqlCommand("spEmployeeWouldSeniorityChangeAffectAccrual", openConnection);
			return MyWouldSeniorityChangeAffectAccrual(command, employeeID, proposedSeniorityBegins);
		}

		public static bool WouldSeniorityChangeAffectAccrual(SqlTransaction transaction, int employeeID, DateTime proposedSeniorityBegins)
		{
			if (Company.GetServerVersion(transaction) <= 202) return false;

			SqlCommand command = Data.CreateSqlCommand("spEmployeeWouldSeniorityChangeAffectAccrual", transaction);
			return MyWouldSeniorityChangeAffectAccrual(command, employeeID, proposedSeniorityBegins);
		}

		private static bool MyWouldSeniorityChangeAffectAccrual(SqlCommand command, int employeeID, DateTime proposedSeniorityBegins)
		{
			SqlParameterCollection ps = command.Parameters;
			ps.Add("@employee_id", SqlDbType.Int).Value = employeeID;
			ps.Add("@seniority_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(proposedSeniorityBegins);

			SqlParameter pAffected = ps.Add("@would_affect", SqlDbType.Bit);
			pAffected.Direction = ParameterDirection.Output;

			WelleFen.Data.ExecuteNonQueryRetryDeadlock(command);
			return (bool)pAffected.Value;
		}

		/// <summary>
		/// Runs only on servers above version 202. On older servers both overloads return without
		/// doing anything.
		/// </summary>
		public static void LockInAccrualBeforeSeniorityChange(SqlTransaction transaction, int employeeID, DateTime proposedSeniorityBegins)
		{
			if (Company.GetServerVersion(transaction) > 202)
			{
				SqlCommand command = Data.CreateSqlCommand("spEmployeeLockInAccrualBeforeSeniorityChange", transaction);
				MyLockInAccrualBeforeSeniorityChange(command, employeeID, proposedSeniorityBegins);
			}
		}

		public static void LockInAccrualBeforeSeniorityChange(SqlConnection openConnection, int employeeID, DateTime proposedSeniorityBegins)
		{
			if (Company.GetServerVersion(openConnection) > 202)
			{
				SqlCommand command = Data.CreateSqlCommand("spEmployeeLockInAccrualBeforeSeniorityChange", openConnection);
				MyLockInAccrualBeforeSeniorityChange(command, employeeID, proposedSeniorityBegins);
			}
		}

		private static void MyLockInAccrualBeforeSeniorityChange(SqlCommand command, int employeeID, DateTime proposedSeniorityBegins)
		{
			SqlParameterCollection ps = command.Parameters;
			ps.Add("@employee_id", SqlDbType.Int).Value = employeeID;
			ps.Add("@seniority_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(proposedSeniorityBegins);

			WelleFen.Data.ExecuteNonQueryRetryDeadlock(command);
		}

		public static int GetAvailableLeave(SqlConnection openConnection, int employeeID, int typeID, DateTime departing)
		{
			SqlCommand command = Data.CreateSqlCommand("spEmployeeLeaveGetAvailable", openConnection);
			SqlParameterCollection ps = command.Parameters;
			ps.Add("@employee_id", SqlDbType.Int).Value = employeeID;
			ps.Add("@type_id", SqlDbType.Int).Value = typeID;
			ps.Add("@day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(departing);

			// OUT

			SqlParameter pSeconds = ps.Add("@seconds", SqlDbType.Int);
			pSeconds.Direction = ParameterDirection.Output;

			// execute

			WelleFen.Data.ExecuteNonQueryRetryDeadlock(command);

			// get result

			return (int)pSeconds.Value;
		}

		/// <summary>
		/// Verify if a request for leave exceeds the amount available.
		/// </summary>
		public static NullableInt VerifyAvailableLeave(SqlConnection openConnection, UsedLeaveItem[] request, int employeeID, int minimumSeconds, NullableInt subtractLeaveID, out int unavailableSeconds)
		{
			// Setup temporary batch

			int batchID = Batches.GetRandomBatchID(openConnection);
			// Each request item becomes one row under a fresh random batch ID: x is the type, y
			// the day number, z the seconds, and @id is 0 for every row. One command is reused,
			// with only the parameter values changed between calls.
			SqlCommand command1 = Data.CreateSqlCommand("spTempXYZInsert", openConnection);
			SqlParameterCollection ps1 = command1.Parameters;
			ps1.Add("@batch_id", SqlDbType.Int).Value = batchID;
			ps1.Add("@id", SqlDbType.Int).Value = 0;
			SqlParameter px = ps1.Add("@x", SqlDbType.Int);
			SqlParameter py = ps1.Add("@y", SqlDbType.Int);
			SqlParameter pz = ps1.Add("@z", SqlDbType.Int);
			// An empty request inserts nothing, and the check then runs against an empty batch.
			foreach (UsedLeaveItem item in request)
			{
				px.Value = item.TypeID;
				py.Value = NullableDate.ConvertDateTimeToDaysPast1900(item.Date);
				pz.Value = item.Seconds;
				Data.ExecuteNonQueryRetryDeadlock(command1);
			}
			ps1 = null;
			((IDisposable)command1).Dispose();

			// Setup command to test

			int version = Company.GetServerVersion(openConnection);
			const string storedProcedure = "spEmployeeLeaveVerifyAvailable";
			SqlCommand command2 = Data.CreateSqlCommand(storedProcedure, openConnection);
			SqlParameterCollection ps2 = command2.Parameters;
			// @minimum_seconds goes only from version 114. @subtract_leave_id goes only from 201,
			// and only when a leave ID is given.
			if (version >= 114)
			{
				ps2.Add("@minimum_seconds", SqlDbType.Int).Value = minimumSeconds;
			}
			ps2.Add("@batch_id", SqlDbType.Int).Value = batchID;
			ps2.Add("@employee_id", SqlDbType.Int).Value = employeeID;
			if (version >= 201)
			{
				if (!subtractLeaveID.IsNull)
				{
					ps2.Add("@subtract_leave_id", SqlDbType.Int).Value = subtractLeaveID.ID;
				}
			}

			// Return parameters

			SqlParameter pType = ps2.Add("@unavailable_type_id", SqlDbType.Int);
			pType.Direction = ParameterDirection.Output;
			SqlParameter pSeconds = ps2.Add("@unavailable_seconds", SqlDbType.Int);
			pSeconds.Direction = ParameterDirection.Output;

			// Execute, return results

			WelleFen.Data.ExecuteNonQueryRetryDeadlock(command2);
			// Returns the first type found short, or a null NullableInt built from the output
			// value. unavailableSeconds is cast as an int, so the procedure must set it on every
			// path.
			unavailableSeconds = (int)pSeconds.Value;
			return new NullableInt(pType.Value);
		}

		public static int GetUsedLeave(SqlConnection openConnection, int employeeID, int typeID, DateTime min, DateTime max)
		{
			SqlParameterCollection ps;
			SqlCommand command;

			int version = Company.GetServerVersion(openConnection);
			if (version >= 85)
			{
				command = Data.CreateSqlCommand("spEmployeeLeaveGetUsedBetween", openConnection);
				ps = command.Parameters;
				ps.Add("@day_min", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(min);
				ps.Add("@day_max", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(max);
			}
			else
			{
				command = Data.CreateSqlCommand("spEmployeeLeaveGetUsed", openConnection);
				ps = command.Parameters;
				ps.Add("@day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(min);
			}
			ps.Add("@employee_id", SqlDbType.Int).Value = employeeID;
			ps.Add("@type_id", SqlDbType.Int).Value = typeID;

			SqlParameter pSeconds = ps.Add("@seconds", SqlDbType.Int);
			pSeconds.Direction = ParameterDirection.Output;
			WelleFen.Data.ExecuteNonQueryRetryDeadlock(command);

			return (int)pSeconds.Value;
		}

		public static int GetScheduledLeave(SqlConnection openConnection, int employeeID, int typeID, DateTime onAfter)
		{
			SqlCommand command = Data.CreateSqlCommand("spEmployeeLeaveGetScheduled", openConnection);
			SqlParameterCollection ps = command.Parameters;
			ps.Add("@employee_id", SqlDbType.Int).Value = employeeID;
			ps.Add("@type_id", SqlDbType.Int).Value = typeID;
			ps.Add("@day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(onAfter);

			SqlParameter pSeconds = ps.Add("@seconds", SqlDbType.Int);
			pSeconds.Direction = ParameterDirection.Output;

			WelleFen.Data.ExecuteNonQueryRetryDeadlock(command);
			return (int)pSeconds.Value;
		}

		/// <summary>
		/// Timeout 3600 seconds (one hour), so a long clear is not cut off at the default.
		/// </summary>
		public static void ClearInitialBalances(SqlConnection openConnection)
		{
			SqlCommand cmd = Data.CreateSqlCommand("spEmployeeLeaveClearInitialBalances", openConnection);
			cmd.CommandTimeout = 3600;
			WelleFen.Data.ExecuteNonQueryRetryDeadlock(cmd);
		}

		public static IListItem[] ListStateFML(SqlConnection openConnection)
		{
			return ListItems.List(openConnection, "State", "StateID", "spStateFMLList");
		}

		public static bool IsAutomaticallyAccrued(SqlConnection openConnection)
		{
			return Data.ExecuteCommandReturnBool(openConnection, "spLeaveIsAutomaticallyAccrued", "@yes");
		}

		/// <summary>
		/// Reads one AccrualSummary per row for the type as of the day. The finally block closes
		/// the reader even if the column map throws.
		/// </summary>
		public static AccrualSummary[] SummarizeAccruedLeaveForType(SqlConnection openConnection, int typeID, DateTime date, int batchID)
		{
			SqlCommand cmd = Data.CreateSqlCommand("spLeaveSummarizeAccrualForType", openConnection);
			SqlParameterCollection ps = cmd.Parameters;
			ps.Add("@type_id", SqlDbType.Int).Value = typeID;
			ps.Add("@day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(date);
			ps.Add("@batch_id", SqlDbType.Int).Value = batchID;

			IDataReader reader = WelleFen.Data.ExecuteReaderRetryDeadlock(cmd);
			ArrayList list = new ArrayList();
			try
			{
				AccrualSummaryOrdinals ordinals = new AccrualSummaryOrdinals(reader);
				while (reader.Read())
				{
					AccrualSummary item = new AccrualSummary();
					ordinals.FillObjectFromReader(item, reader);
					list.Add(item);
				}
			}
			finally
			{
				reader.Close();
			}
			return (AccrualSummary[])list.ToArray(typeof(AccrualSummary));
		}

		/// <summary>
		/// Available and accumulated summaries share one reader. They differ only in the value
		/// column given to ConvertDataReaderToDataTable: Available here, Accumulated in the next
		/// method. EmployeeID, Employee and Type are passed as the other three column names.
		/// </summary>
		public static DataTable SummarizeAvailableAsTable(SqlConnection openConnection, DateTime date, int batchID, bool days, int top, ObjectDelegateReturnObject fnConvertData)
		{
			using (IDataReader reader = MySummarizeAvailableAndAccumulatedAsTable(openConnection, date, batchID, days, top, fnConvertData))
			{
				return WelleFen.Data.ConvertDataReaderToDataTable(reader, "EmployeeID", "Employee", "Type", "Available", fnConvertData);
			}
		}

		public static DataTable SummarizeAccumulatedAsTable(SqlConnection openConnection, DateTime date, int batchID, bool days, int top, ObjectDelegateReturnObject fnConvertData)
		{
			using (IDataReader reader = MySummarizeAvailableAndAccumulatedAsTable(openConnection, date, batchID, days, top, fnConvertData))
			{
				return WelleFen.Data.ConvertDataReaderToDataTable(reader, "EmployeeID", "Employee", "Type", "Accumulated", fnConvertData);
			}
		}

		private static IDataReader MySummarizeAvailableAndAccumulatedAsTable(SqlConnection openConnection, DateTime date, int batchID, bool days, int top, ObjectDelegateReturnObject fnConvertData)
		{
			int version = Company.GetServerVersion(openConnection);
			SqlCommand cmd = Data.CreateSqlCommand("spLeaveSummarizeUnused", openConnection);
			SqlParameterCollection ps = cmd.Parameters;
			ps.Add("@batch_id", SqlDbType.Int).Value = batchID;
			ps.Add("@day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(date);
			if (version >= 66)
			{
				ps.Add("@days", SqlDbType.Bit).Value = days;
			}
			if (version >= 84)
			{
				ps.Add("@top", SqlDbType.Int).Value = top;
			}

			return WelleFen.Data.ExecuteReaderRetryDeadlock(cmd);
		}

		/// <summary>
		/// Accrual summary as a DataTable. From version 75 a Plan column name is also passed, with
		/// a null converter. Older servers are converted with four column names only.
		/// </summary>
		public static DataTable SummarizeAccrualAsTable(SqlConnection openConnection, DateTime asOf, int batchID, out bool authorized)
		{
			int version = Company.GetServerVersion(openConnection);

			SqlCommand cmd = Data.CreateSqlCommand("spLeaveSummarizeAccrual", openConnection);
			SqlParameterCollection ps = cmd.Parameters;
			ps.Add("@day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(asOf);
			ps.Add("@batch_id", SqlDbType.Int).Value = batchID;


			SqlParameter pAuthorized = ps.Add("@authorized", SqlDbType.Bit);
			pAuthorized.Direction = ParameterDirection.Output;

			DataTable table;
			using (IDataReader reader = WelleFen.Data.ExecuteReaderRetryDeadlock(cmd))
			{
				if (version >= 75)
				{
					table = WelleFen.Data.ConvertDataReaderToDataTable(reader, "EmployeeID", "Employee", "Type", "Hrs", null, "Plan");
				}
				else
				{
					table = WelleFen.Data.ConvertDataReaderToDataTable(reader, "EmployeeID", "Employee", "Type", "Hrs");
				}
			}

			// Read after the using block has closed the reader, when ADO.NET has filled the output
			// value.
			authorized = (bool)pAuthorized.Value;
			return table;
		}

		/// <summary>
		/// Runs the custom report numbered by custom for the batch and days. It returns the table
		/// and, through out parameters, the authorization flag and a title of up to 50 characters,
		/// both read after the reader closes.
		/// </summary>
		public static DataTable CustomReport(SqlConnection openConnection, int custom, int batchID, DateTime start, DateTime stop, ObjectDelegateReturnObject fnConvertData, out bool authorized, out string title)
		{
			SqlCommand cmd = Data.CreateSqlCommand("spEmployeeLeaveCustomReport", openConnection);
			SqlParameterCollection ps = cmd.Parameters;
			ps.Add("@batch_id", SqlDbType.Int).Value = batchID;
			ps.Add("@custom", SqlDbType.Int).Value = custom;
			ps.Add("@start_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(start);
			ps.Add("@stop_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(stop);

			SqlParameter pAuthorized = ps.Add("@authorized", SqlDbType.Bit);
			pAuthorized.Direction = ParameterDirection.Output;

			SqlParameter pTitle = ps.Add("@title", SqlDbType.VarChar, 50);
			pTitle.Direction = ParameterDirection.Output;

			DataTable table;
			using (IDataReader reader = WelleFen.Data.ExecuteReaderRetryDeadlock(cmd))
			{
				table = WelleFen.Data.ConvertDataReaderToDataTable(reader, "EmployeeID", "Employee", "Type", "Hrs", fnConvertData);
			}

			authorized = (bool)pAuthorized.Value;
			title = (string)pTitle.Value;
			return table;
		}

		/// <summary>
		/// Forfeited leave over the day range, converted with the same four column names as the
		/// custom report and fnConvertData.
		/// </summary>
		public static DataTable SummarizeForfeitedAsTable(SqlConnection openConnection, int batchID, DateTime start, DateTime stop, ObjectDelegateReturnObject fnConvertData, out bool authorized)
		{
			SqlCommand cmd = Data.CreateSqlCommand("spEmployeeLeaveForefeited", openConnection);
			SqlParameterCollection ps = cmd.Parameters;
			ps.Add("@batch_id", SqlDbType.Int).Value = batchID;
			ps.Add("@start_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(start);
			ps.Add("@stop_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(stop);

			SqlParameter pAuthorized = ps.Add("@authorized", SqlDbType.Bit);
			pAuthorized.Direction = ParameterDirection.Output;

			DataTable table;
			using (IDataReader reader = WelleFen.Data.ExecuteReaderRetryDeadlock(cmd))
			{
				table = WelleFen.Data.ConvertDataReaderToDataTable(reader, "EmployeeID", "Employee", "Type", "Hrs", fnConvertData);
			}
			authorized = (bool)pAuthorized.Value;
			return table;
		}

		public static DateTime GetUseOrLoseDay(SqlConnection openConnection, int employeeID, int typeID, DateTime start)
		{
			SqlCommand cmd = Data.CreateSqlCommand("spLeaveGetUseOrLoseDay", openConnection);
			SqlParameterCollection ps = cmd.Parameters;
			ps.Add("@employee_id", SqlDbType.Int).Value = employeeID;
			ps.Add("@type_id", SqlDbType.Int).Value = typeID;
			ps.Add("@day_in", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(start);

			SqlParameter pDate = ps.Add("@date", SqlDbType.DateTime);
			pDate.Direction = ParameterDirection.Output;

			WelleFen.Data.ExecuteNonQueryRetryDeadlock(cmd);
			return (DateTime)pDate.Value;
		}

		/// <summary>
		/// Servers below version 190 get an empty DataTable and authorized true, with no call.
		/// Otherwise unpaid leave for the batch and days is returned.
		/// </summary>
		public static DataTable ListUnpaid(SqlConnection openConnection, int batchID, DateTime start, DateTime stop, out bool authorized)
		{
			int version = Company.GetServerVersion(openConnection);
			if (version < 190)
			{
				authorized = true;
				return new DataTable();
			}

			SqlCommand cmd = Data.CreateSqlCommand("spEmployeeLeaveUsedListUnpaid", openConnection);
			SqlParameterCollection ps = cmd.Parameters;
			ps.Add("@batch_id", SqlDbType.Int).Value = batchID;
			ps.Add("@start", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(start);
			ps.Add("@stop", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(stop);

			SqlParameter pAuthorized = ps.Add("@authorized", SqlDbType.Bit);
			pAuthorized.Direction = ParameterDirection.Output;

			DataTable table;
			// The reader is opened with SqlCommand.ExecuteReader directly and disposed before
			// @authorized is read.
			using (IDataReader reader = cmd.ExecuteReader())
			{
				table = WelleFen.Data.ConvertDataReaderToDataTable(reader);
			}
			authorized = (bool)pAuthorized.Value;
			return table;
		}

		/// <summary>
		/// Servers below version 65 get an empty table marked authorized. Newer servers go through
		/// ExecuteSummaryReader2, and the reader is closed before the output is read.
		/// </summary>
		public static DataTable SummarizeEarnedAsTable(SqlConnection openConnection, DateTime startDate, DateTime stopDate, int batchID, bool days, out bool authorized)
		{
			if (Company.GetServerVersion(openConnection) < 65)
			{
				authorized = true;
				return new DataTable();
			}

			SqlParameter pAuthorized;
			DataTable table;
			using (IDataReader reader = ExecuteSummaryReader2(openConnection, "spLeaveSummaryEmployeeEarned", startDate, stopDate, batchID, out pAuthorized, days))
			{
				table = Data.ConvertDataReaderToDataTable(reader, "EmployeeID", "Employee", "Type", "Hrs");
			}
			authorized = (bool)pAuthorized.Value;
			return table;
		}

		public static DataTable SummarizeUsed(SqlConnection openConnection, DateTime startDate, DateTime stopDate, int batchID, LeaveSummaryReportEnum groupBy, bool days, out bool authorized)
		{
			// Maps the bool to a flag: true becomes UsedLeaveReportFlagEnum.Days, false becomes
			// Zero. Then it calls the flags overload.
			return SummarizeUsed(openConnection, startDate, stopDate, batchID, groupBy, days ? UsedLeaveReportFlagEnum.Days : UsedLeaveReportFlagEnum.Zero, out authorized);
		}

		public static DataTable SummarizeUsed(SqlConnection openConnection, DateTime startDate, DateTime stopDate, int batchID, LeaveSummaryReportEnum groupBy, UsedLeaveReportFlagEnum flags, out bool authorized)
		{
			string storedProc, column, key;
			// Each grouping picks its procedure, the name column and the key column used to shape
			// the table. For example, Day uses spLeaveSummaryWeekday with WeekDay and WeekDayID.
			// Any other enum value throws an ApplicationException.
			switch (groupBy)
			{
				case LeaveSummaryReportEnum.Department: storedProc = "spLeaveSummaryDepartment"; column = "Department"; key = "DepartmentID"; break;
				case LeaveSummaryReportEnum.Division: storedProc = "spLeaveSummaryDivision"; column = "Division"; key = "DivisionID"; break;
				case LeaveSummaryReportEnum.Employee: storedProc = "spLeaveSummaryEmployee"; column = "Employee"; key = "EmployeeID"; break;
				case LeaveSummaryReportEnum.Location: storedProc = "spLeaveSummaryLocation"; column = "Location"; key = "LocationID"; break;
				case LeaveSummaryReportEnum.Manager: storedProc = "spLeaveSummaryManager"; column = "Manager"; key = "ManagerID"; break;
				case LeaveSummaryReportEnum.Reason: storedProc = "spLeaveSummaryReason"; column = "Reason"; key = "ReasonID"; break;
				case LeaveSummaryReportEnum.Shift: storedProc = "spLeaveSummaryShift"; column = "Shift"; key = "ShiftID"; break;
				case LeaveSummaryReportEnum.Day: storedProc = "spLeaveSummaryWeekday"; column = "WeekDay"; key = "WeekDayID"; break;
				default: throw new ApplicationException("Invalid case " + groupBy.ToString());
			}
			SqlParameter pAuthorized;
			DataTable table;
			using (IDataReader reader = ExecuteSummaryReader(openConnection, storedProc, startDate, stopDate, batchID, flags, out pAuthorized))
			{
				table = WelleFen.Data.ConvertDataReaderToDataTable(reader, key, column, "Type", "Hrs");
			}
			authorized = (bool)pAuthorized.Value;
			return table;
		}

		private static IDataReader ExecuteSummaryReader(SqlConnection openConnection, string storedProc, DateTime startDate, DateTime stopDate, int batchID, UsedLeaveReportFlagEnum flags, out SqlParameter authorizedParam)
		{
			int version = Company.GetServerVersion(openConnection);

			SqlCommand cmd = Data.CreateSqlCommand(storedProc, openConnection);

			// build parameter collection

			SqlParameterCollection ps = cmd.Parameters;
			if (version >= 201)
			{
				ps.Add("@flags", SqlDbType.Int).Value = (int)flags;
			}
			else if (version >= 105)
			{
				ps.Add("@days", SqlDbType.Bit).Value = flags & UsedLeaveReportFlagEnum.Days;
			}
			ps.Add("@batch_id", SqlDbType.Int).Value = batchID;
			ps.Add("@start_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(startDate);
			ps.Add("@stop_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(stopDate);

			// OUT

			authorizedParam = ps.Add("@authorized", SqlDbType.Bit);
			authorizedParam.Direction = ParameterDirection.Output;

			IDataReader reader = WelleFen.Data.ExecuteReaderRetryDeadlock(cmd);
			return reader;
		}

		private static IDataReader ExecuteSummaryReader2(SqlConnection openConnection, string storedProc, DateTime startDate, DateTime stopDate, int batchID, out SqlParameter authorizedParam, bool days)
		{
			int version = Company.GetServerVersion(openConnection);

			SqlCommand cmd = Data.CreateSqlCommand(storedProc, openConnection);

			SqlParameterCollection ps = cmd.Parameters;
			ps.Add("@batch_id", SqlDbType.Int).Value = batchID;
			ps.Add("@start_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(startDate);
			ps.Add("@stop_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(stopDate);
			if (version >= 66)
			{
				ps.Add("@days", SqlDbType.Bit).Value = days;
			}

			// OUT
			authorizedParam = ps.Add("@authorized", SqlDbType.Bit);
			authorizedParam.Direction = ParameterDirection.Output;

			IDataReader reader = WelleFen.Data.ExecuteReaderRetryDeadlock(cmd);
			return reader;
		}

		/// <summary>
		/// Connection and transaction forms pass the leave ID to the same
		/// spEmployeeLeaveUsedPreApprove procedure.
		/// </summary>
		public static void PreApprove(SqlConnection openConnection, int leaveID)
		{
			Data.ExecuteCommand(openConnection, "spEmployeeLeaveUsedPreApprove", "@leave_id", leaveID);
		}

		public static void PreApprove(SqlTransaction transaction, int leaveID)
		{
			Data.ExecuteCommand(transaction, "spEmployeeLeaveUsedPreApprove", "@leave_id", leaveID);
		}

		/// <summary>
		/// Returns four numbers for an employee as of the requested day through output parameters.
		/// Each must be set by the procedure, because a DBNull makes its int cast throw.
		/// </summary>
		public static void SummarizeStats(SqlConnection openConnection, int employeeID, DateTime requestedDate, out int locationSize, out int employmentDays, out int secondsWorkedStatus, out int secondsWorkedTimeCards)
		{
			SqlCommand command = Data.CreateSqlCommand("spLeaveStats", openConnection);
			SqlParameterCollection ps = command.Parameters;
			ps.Add("@employee_id", SqlDbType.Int).Value = employeeID;
			ps.Add("@requested_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(requestedDate);

			// OUT

			SqlParameter pLocationSize = ps.Add("@location_size", SqlDbType.Int);
			pLocationSize.Direction = ParameterDirection.Output;
			SqlParameter pEmploymentDays = ps.Add("@employment_days", SqlDbType.Int);
			pEmploymentDays.Direction = ParameterDirection.Output;
			SqlParameter pStatus = ps.Add("@seconds_worked_status", SqlDbType.Int);
			pStatus.Direction = ParameterDirection.Output;
			SqlParameter pCards = ps.Add("@seconds_worked_time_cards", SqlDbType.Int);
			pCards.Direction = ParameterDirection.Output;

			// fetch SQL parameters

			WelleFen.Data.ExecuteNonQueryRetryDeadlock(command);

			// get OUT parameters

			locationSize = (int)pLocationSize.Value;
			employmentDays = (int)pEmploymentDays.Value;
			secondsWorkedStatus = (int)pStatus.Value;
			secondsWorkedTimeCards = (int)pCards.Value;
		}

		/// <summary>
		/// Maps each row to a LeaveTypeSelectSummary, or to LeaveTypeSelectSummaryX when the column
		/// map reports Extended. The array is typed as the base class so it can hold either. This
		/// method does not close the reader, which stays with the caller's using block.
		/// </summary>
		private static LeaveTypeSelectSummary[] MyMapReaderToLeaveTypeSelectSummary(IDataReader reader, int version)
		{
			ArrayList list = new ArrayList();
			LeaveTypeSelectSummaryOrdinals ordinals = new LeaveTypeSelectSummaryOrdinals(reader, version);

			while (reader.Read())
			{
				LeaveTypeSelectSummary summary;
				if (ordinals.Extended)
				{
					summary = new LeaveTypeSelectSummaryX();
					ordinals.FillObjectFromReader((LeaveTypeSelectSummaryX)summary, reader);
				}
				else
				{
					summary = new LeaveTypeSelectSummary();
					ordinals.FillObjectFromReader(summary, reader);
				}
				list.Add(summary);
			}
			return (LeaveTypeSelectSummary[])list.ToArray(typeof(LeaveTypeSelectSummary));
		}

		/// <summary>
		/// Works out this leave year and the previous one from leaveYear, returns them to the
		/// caller, and summarizes accrual with those ranges.
		/// </summary>
		public static LeaveTypeSelectSummary[] SummarizeAccruedLeaveForEmployee(SqlConnection openConnection, int employeeID, DateTime accumulatedAsOf, TriState advanced, int typeMask, bool showDaysInsteadOfHrs, LeaveSummaryYearEnum leaveYear, bool rollFromToday, out DateRange thisYear, out DateRange lastYear)
		{
			GetLeaveYear(openConnection, employeeID, leaveYear, out thisYear, out lastYear);
			return SummarizeAccruedLeaveForEmployee(openConnection, employeeID, accumulatedAsOf, advanced, typeMask, showDaysInsteadOfHrs, rollFromToday, thisYear, lastYear);
		}

		/// <summary>
		/// The leave year that contains today and the one before it: calendar, fiscal and
		/// operational years start on the company's dates, anniversary years on the employee's
		/// seniority date, and any other choice is the rolling year ending today.
		/// </summary>
		private static void GetLeaveYear(SqlConnection openConnection, int employeeID, LeaveSummaryYearEnum leaveYear, out DateRange thisYear, out DateRange lastYear)
		{
			CompanySettings settings;
			switch (leaveYear)
			{
				case LeaveSummaryYearEnum.Calendar:
					GetLeaveYear(DateTime.Today, 1, 1, out thisYear, out lastYear);
					break;
				case LeaveSummaryYearEnum.Fiscal:
					settings = CompanySettings.Select(openConnection);
					GetLeaveYear(DateTime.Today, settings.FiscalYearStartMonth, settings.FiscalYearStartDay, out thisYear, out lastYear);
					break;
				case LeaveSummaryYearEnum.Operational:
					settings = CompanySettings.Select(openConnection);
					GetLeaveYear(DateTime.Today, settings.OpYearStartMonth, settings.OpYearStartDay, out thisYear, out lastYear);
					break;
				case LeaveSummaryYearEnum.Anniversary:
					DateTime seniority = Employees.GetSeniority(openConnection, employeeID);
					GetLeaveYear(DateTime.Today, seniority.Month, seniority.Day, out thisYear, out lastYear);
					break;
				default:
					// The default is a rolling year: from the day after today a year ago through
					// today. Last year is the year just before it and ends the day before thisYear
					// starts.
					thisYear = new DateRange(DateTime.Today.AddDays(1).AddYears(-1), DateTime.Today);
					lastYear = new DateRange(thisYear.Start.AddYears(-1), thisYear.Start.AddDays(-1));
					break;
			}
		}

		/// <summary>
		/// The year starting on startMonth/startDay that contains today, and the year before it;
		/// both stops are the last day of the year. A start day past the end of the month (29
		/// February) falls on the month's last day. A month or day of 0 counts as 1.
		/// </summary>
		public static void GetLeaveYear(DateTime today, int startMonth, int startDay, out DateRange thisYear, out DateRange lastYear)
		{
			// Takes the start in today's year. If that is still ahead of today, the year before is
			// used. With a start of 1 July and today in March, thisYear runs from 1 July of last
			// year to 30 June of this year, and lastYear is the year before that.
			DateTime start = GetLeaveYearStart(today.Year, startMonth, startDay);
			if (start > today)
				start = GetLeaveYearStart(today.Year - 1, startMonth, startDay);
			// The stop is the day before the next start. Both starts are clamped, so a 29 February
			// start ends on the 27th or 28th as the next year requires.
			thisYear = new DateRange(start, GetLeaveYearStart(start.Year + 1, startMonth, startDay).AddDays(-1));
			lastYear = new DateRange(GetLeaveYearStart(start.Year - 1, startMonth, startDay), start.AddDays(-1));
		}

		/// <summary>
		/// Clamps month and day so new DateTime does not throw. Month 0 becomes 1. Day 31 in April
		/// becomes 30, and day 29 in February of a non-leap year becomes 28.
		/// </summary>
		private static DateTime GetLeaveYearStart(int year, int month, int day)
		{
			month = Math.Max(month, 1);
			day = Math.Min(Math.Max(day, 1), DateTime.DaysInMonth(year, month));
			return new DateTime(year, month, day);
		}

		/// <summary>
		/// Picks the rolling window and then calls the overload that takes every range. The
		/// scheduled window runs from tomorrow to DateTime.MaxValue in both branches.
		/// </summary>
		public static LeaveTypeSelectSummary[] SummarizeAccruedLeaveForEmployee(SqlConnection openConnection, int employeeID, DateTime accumulatedAsOf, TriState advanced, int typeMask, bool showDaysInsteadOfHrs, bool rollFromToday, DateRange thisYear, DateRange lastYear)
		{
			DateTime rollingStart, rollingStop;
			DateTime scheduledStart, scheduledStop;
			// An as-of date more than 20 years past today, or rollFromToday set, ends the rolling
			// year today. Otherwise it ends on accumulatedAsOf, so an as-of date in mid-year gives
			// the year ending on that day.
			if (!rollFromToday && accumulatedAsOf.CompareTo(DateTime.Today.AddYears(20)) <= 0)
			{
				rollingStart = accumulatedAsOf.AddYears(-1).AddDays(1);
				rollingStop = accumulatedAsOf;
				scheduledStart = DateTime.Today.AddDays(1);
				scheduledStop = DateTime.MaxValue;
			}
			else
			{
				rollingStart = DateTime.Today.AddDays(1).AddYears(-1);
				rollingStop = DateTime.Today;
				scheduledStart = DateTime.Today.AddDays(1);
				scheduledStop = DateTime.MaxValue;
			}
			return SummarizeAccruedLeaveForEmployee(openConnection, employeeID, accumulatedAsOf, advanced, typeMask, showDaysInsteadOfHrs, thisYear.Start, thisYear.Stop, lastYear.Start, lastYear.Stop, rollingStart, rollingStop, scheduledStart, scheduledStop);
		}

		/// <summary>
		/// Servers above version 128 use spEmployeeLeaveSummarizeAccrual2 with all eight range
		/// bounds. Older servers use spEmployeeLeaveSummarizeAccrual with only the employee, day,
		/// advanced flag, type mask and days flag, so the ranges are not sent.
		/// </summary>
		public static LeaveTypeSelectSummary[] SummarizeAccruedLeaveForEmployee(SqlConnection openConnection, int employeeID, DateTime date, TriState advanced, int typeMask, bool showDaysInsteadOfHrs, DateTime usedThisYearStart, DateTime usedThisYearStop, DateTime usedLastYearStart, DateTime usedLastYearSTop, DateTime rollingStart, DateTime rollingStop, DateTime scheduledStart, DateTime scheduledStop)
		{
			int version = Company.GetServerVersion(openConnection);
			SqlCommand command;
			if (version > 128)
			{
				command = Data.CreateSqlCommand("spEmployeeLeaveSummarizeAccrual2", openConnection);
				SqlParameterCollection ps2 = command.Parameters;
				ps2.Add("@employee_id", SqlDbType.Int).Value = employeeID;
				ps2.Add("@day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(date);
				ps2.Add("@advanced", SqlDbType.Bit).Value = advanced.Value;
				ps2.Add("@type_mask", SqlDbType.Int).Value = typeMask;
				ps2.Add("@days", SqlDbType.Bit).Value = showDaysInsteadOfHrs;
				ps2.Add("@this_year_start", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(usedThisYearStart);
				ps2.Add("@this_year_stop", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(usedThisYearStop);
				ps2.Add("@last_year_start", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(usedLastYearStart);
				ps2.Add("@last_year_stop", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(usedLastYearSTop);
				ps2.Add("@rolling_start", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(rollingStart);
				ps2.Add("@rolling_stop", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(rollingStop);
				ps2.Add("@scheduled_start", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(scheduledStart);
				ps2.Add("@scheduled_stop", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(scheduledStop);
			}
			else
			{
				command = Data.CreateSqlCommand("spEmployeeLeaveSummarizeAccrual", openConnection);
				SqlParameterCollection ps2 = command.Parameters;
				ps2.Add("@employee_id", SqlDbType.Int).Value = employeeID;
				ps2.Add("@day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(date);
				ps2.Add("@advanced", SqlDbType.Bit).Value = advanced.Value;
				ps2.Add("@type_mask", SqlDbType.Int).Value = typeMask;
				ps2.Add("@days", SqlDbType.Bit).Value = showDaysInsteadOfHrs;
			}

			// The same version value goes to the mapper so it can pick the column map for this
			// server.
			using (IDataReader reader = WelleFen.Data.ExecuteReaderRetryDeadlock(command))
			{
				return MyMapReaderToLeaveTypeSelectSummary(reader, version);
			}
		}

		public static IDataReader SummarizeAccruedLeaveForEmployeeAsReader(SqlConnection openConnection, int employeeID, DateTime date, TriState advanced, int typeMask, bool showDaysInsteadOfHrs, bool rollFromToday)
		{
			SqlCommand command = Data.CreateSqlCommand("spEmployeeLeaveSummarizeAccrual", openConnection);
			SqlParameterCollection ps = command.Parameters;
			ps.Add("@employee_id", SqlDbType.Int).Value = employeeID;
			ps.Add("@day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(date);
			int version = Company.GetServerVersion(openConnection);
			if (version > 44)
			{
				ps.Add("@advanced", SqlDbType.Bit).Value = advanced.Value;
			}
			if (version > 51)
			{
				ps.Add("@type_mask", SqlDbType.Int).Value = typeMask;
			}
			if (version > 65)
			{
				ps.Add("@days", SqlDbType.Bit).Value = showDaysInsteadOfHrs;
			}
			return WelleFen.Data.ExecuteReaderRetryDeadlock(command);
		}

		public static DataTable SummarizeLeaveForBatchAsTableV29(SqlConnection openConnection, int batchID, DateTime start, DateTime stop, int typeID, LeaveSummaryOptionEnum flags, out bool authorized)
		{
			int version = Company.GetServerVersion(openConnection);
			SqlCommand command = Data.CreateSqlCommand("spLeaveSummarizeUnused2", openConnection);

			SqlParameterCollection ps = command.Parameters;
			ps.Add("@batch_id", SqlDbType.Int).Value = batchID;
			ps.Add("@type_id", SqlDbType.Int).Value = typeID;
			ps.Add("@day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(stop);
			if (version >= 151)
			{
				ps.Add("@start", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(start);
				ps.Add("@flags", SqlDbType.Int).Value = (int)flags;
			}

			SqlParameter pAuthorized = ps.Add("@authorized", SqlDbType.Bit);
			pAuthorized.Direction = ParameterDirection.Output;

			DataTable oTable;
			using (IDataReader reader = WelleFen.Data.ExecuteReaderRetryDeadlock(command))
			{
				oTable = WelleFen.Data.ConvertDataReaderToDataTable(reader);
			}
			authorized = (bool)pAuthorized.Value;
			return oTable;
		}

		/// <summary>
		/// One LAPEnrollment per row for the batch. The finally block closes the reader even if the
		/// column lookup throws.
		/// </summary>
		public static LAPEnrollment[] SummarizeLAPEnrollment(SqlConnection openConnection, int batchID)
		{
			IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spEmployeeLeaveSummarizeLAPEnrollment", "@batch_id", batchID);
			ArrayList list = new ArrayList();
			try
			{
				LAPEnrollmentOrdinals ordinals = new LAPEnrollmentOrdinals(reader);

				while (reader.Read())
				{
					LAPEnrollment item = new LAPEnrollment();
					ordinals.FillObjectFromReader(item, reader);
					list.Add(item);
				}
			}
			finally
			{
				reader.Close();
			}
			return (LAPEnrollment[])list.ToArray(typeof(LAPEnrollment));
		}
	}
}
