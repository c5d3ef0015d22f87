/*
 * Reads and writes employee compensation records through SQL Server stored procedures, choosing
 * which parameters to send and which result columns to read by the integer server version that
 * Company.GetServerVersion returns. Many public methods come in pairs, one for an open
 * SqlConnection and one for a SqlTransaction, that differ only in how the command is created
 * before a shared private worker or helper runs it. Rows become objects through the nested ordinal
 * classes, which look up column positions once per reader and then copy each row's values into an
 * EmployeeCompensation or EmployeeCompensationSelect. Several report methods instead return the
 * open IDataReader or fill a DataTable. Some of them also return an output flag that SqlClient
 * assigns only after the reader is closed.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	public class EmployeeCompensations
	{
		/// <summary>
		/// Caches the positions of the columns shared by every compensation result set, so each row
		/// is filled by index rather than by name. An ordinal of -1 marks a column the connected
		/// server version does not return.
		/// </summary>
		private class EmployeeCompensationOrdinals
		{
			int m_iPeriodIDOrdinal;
			int m_iStartOrdinal;
			int m_iStopOrdinal;
			int m_iNoteOrdinal;
			int m_iBasePayOrdinal;
			int m_iOtherCompensationOrdinal;
			int m_iPositionIDOrdinal;
			int m_iPayStepIDOrdinal;
			int m_iBudgetedOrdinal;
			int m_iEmploymentStatusIDOrdinal;

			/// <summary>
			/// These stay -1 on servers below version 97, which makes FillObjectFromReader skip the
			/// event IDs and leave those properties untouched.
			/// </summary>
			int m_iStartEventIDOrdinal = -1;
			int m_iStopEventIDOrdinal = -1;

			/// <summary>
			/// GetOrdinal throws IndexOutOfRangeException for a column missing from the result set,
			/// so each version check below must match exactly which columns that server version
			/// returns.
			/// </summary>
			public EmployeeCompensationOrdinals(IDataReader reader, int serverVersion) 
			{
				m_iBudgetedOrdinal = reader.GetOrdinal("Budgeted");
				m_iPeriodIDOrdinal = reader.GetOrdinal("PeriodID");
				m_iStartOrdinal = reader.GetOrdinal("Start");
				m_iStopOrdinal = reader.GetOrdinal("Stop");
				m_iNoteOrdinal = reader.GetOrdinal("Note");
				m_iBasePayOrdinal = reader.GetOrdinal("Base Pay");
				m_iOtherCompensationOrdinal = reader.GetOrdinal("Other Compensation");
				m_iPositionIDOrdinal = reader.GetOrdinal("PositionID");
				m_iEmploymentStatusIDOrdinal = reader.GetOrdinal("EmploymentStatusID");
				// Servers below version 26 name the pay step column "Pay Step" and later ones
				// "PayStepID". Both land in the same ordinal, so FillObjectFromReader does not
				// need to know which name was used.
				if (serverVersion < 26)
					m_iPayStepIDOrdinal = reader.GetOrdinal("Pay Step");
				else
					m_iPayStepIDOrdinal = reader.GetOrdinal("PayStepID");
				if (serverVersion >= 97)
				{
				   m_iStartEventIDOrdinal = reader.GetOrdinal("StartEventID");
				   m_iStopEventIDOrdinal = reader.GetOrdinal("StopEventID");
				}
			}

			/// <summary>
			/// Copies one row into compensation, so the reader must already be positioned on a row.
			/// Start, Note, BasePay and the integer IDs use typed getters that throw on a database
			/// NULL. Stop and StopEventID are instead handed to NullableDate.Read and
			/// NullableInt.Reader together with the reader and ordinal.
			/// </summary>
			public void FillObjectFromReader(EmployeeCompensation compensation, IDataReader reader) 
			{
				compensation.Budgeted = reader.GetBoolean(m_iBudgetedOrdinal);
				compensation.PeriodID = reader.GetInt32(m_iPeriodIDOrdinal);
				compensation.Start = reader.GetDateTime(m_iStartOrdinal);
				compensation.Stop = NullableDate.Read(reader, m_iStopOrdinal);
				compensation.Note = reader.GetString(m_iNoteOrdinal);
				compensation.BasePay = reader.GetDecimal(m_iBasePayOrdinal);
				compensation.OtherCompensation = reader.GetString(m_iOtherCompensationOrdinal);
				compensation.PayStepID = reader.GetInt32(m_iPayStepIDOrdinal);
				compensation.PositionID = reader.GetInt32(m_iPositionIDOrdinal);
				compensation.EmploymentStatusID = reader.GetInt32(m_iEmploymentStatusIDOrdinal);
				// These checks test the -1 sentinel set by the constructor. On older servers
				// StartEventID and StopEventID are not assigned at all.
				if (m_iStartEventIDOrdinal >= 0)
					compensation.StartEventID = reader.GetInt32(m_iStartEventIDOrdinal);
				if (m_iStopEventIDOrdinal >= 0)
					compensation.StopEventID = NullableInt.Reader(reader, m_iStopEventIDOrdinal);
			}
		}

		/// <summary>
		/// Adds the joined display columns that the select and list procedures return (names,
		/// period text, annualized and hourly pay, job title, statuses) on top of the shared ones.
		/// The base constructor runs first, so the shared ordinals are looked up before these.
		/// </summary>
		private class EmployeeCompensationSelectOrdinals : EmployeeCompensationOrdinals
		{
			int m_iCompensationIDOrdinal;
			int m_iEmployeeIDOrdinal;
			int m_iEmployeeOrdinal;
			int m_iEmployeeFullNameOrdinal;
			int m_iPeriodOrdinal;
			int m_iAnnualizedPayOrdinal;
			int m_iHourlyPayOrdinal;
			int m_iJobTitleOrdinal;
			int m_iFLSAExemptOrdinal;
			int m_iFLSAStatusOrdinal;
			int m_iPositionStatusOrdinal;
			int m_iEmploymentStatusOrdinal;

			/// <summary>
			/// These stay -1 below version 97, mirroring the base class's event ID ordinals, but
			/// here they locate the event text columns.
			/// </summary>
			int m_iStartEventOrdinal = -1;
			int m_iStopEventOrdinal = -1;

			public EmployeeCompensationSelectOrdinals(IDataReader reader, int serverVersion) : base(reader, serverVersion)
			{
				m_iEmployeeIDOrdinal = reader.GetOrdinal("EmployeeID");
				m_iCompensationIDOrdinal = reader.GetOrdinal("CompensationID");
				m_iEmployeeFullNameOrdinal = reader.GetOrdinal("Employee Full Name");
				m_iEmployeeOrdinal = reader.GetOrdinal("Employee");
				m_iPeriodOrdinal = reader.GetOrdinal("Period");
				m_iAnnualizedPayOrdinal = reader.GetOrdinal("Annualized Pay");
				m_iHourlyPayOrdinal = reader.GetOrdinal("Hourly Pay");
				m_iJobTitleOrdinal = reader.GetOrdinal("Job Title");
				m_iFLSAExemptOrdinal = reader.GetOrdinal("FLSA Exempt");
				m_iPositionStatusOrdinal = reader.GetOrdinal("Status");
				m_iEmploymentStatusOrdinal = reader.GetOrdinal("Employment Status");

				// Before version 74 there is no FLSA Status column, so the ordinal is set to -1
				// instead of calling GetOrdinal, which would throw.
				if (serverVersion < 74)
					m_iFLSAStatusOrdinal = -1;
				else
					m_iFLSAStatusOrdinal = reader.GetOrdinal("FLSA Status");
				if (serverVersion >= 97)
				{
				   m_iStartEventOrdinal = reader.GetOrdinal("Start Event");
				   m_iStopEventOrdinal = reader.GetOrdinal("Stop Event");
				}
			}

			/// <summary>
			/// Overloads rather than overrides the base method. A call with an
			/// EmployeeCompensationSelect argument binds here because that parameter type is more
			/// specific. It first fills the shared fields through the base version, then reads the
			/// extra columns from the same row.
			/// </summary>
			public void FillObjectFromReader(EmployeeCompensationSelect compensation, IDataReader reader)
			{
				base.FillObjectFromReader(compensation, reader);

				compensation.CompensationID = reader.GetInt32(m_iCompensationIDOrdinal);
				if (m_iStartEventOrdinal >= 0)
					compensation.StartEvent = reader.GetString(m_iStartEventOrdinal);
				if (m_iStopEventOrdinal >= 0)
					compensation.StopEvent = reader.GetString(m_iStopEventOrdinal);
				compensation.EmployeeID = reader.GetInt32(m_iEmployeeIDOrdinal);
				compensation.Period = reader.GetString(m_iPeriodOrdinal);
				compensation.AnnualizedPay = reader.GetDecimal(m_iAnnualizedPayOrdinal);
				compensation.EmployeeFullName = reader.GetString(m_iEmployeeFullNameOrdinal);
				compensation.Employee = reader.GetString(m_iEmployeeOrdinal);
				compensation.HourlyPay = reader.GetDecimal(m_iHourlyPayOrdinal);
				compensation.JobTitle = reader.GetString(m_iJobTitleOrdinal);
				compensation.FLSAExempt = reader.GetBoolean(m_iFLSAExemptOrdinal);
				compensation.PositionStatus = reader.GetString(m_iPositionStatusOrdinal);
				compensation.EmploymentStatus = reader.GetString(m_iEmploymentStatusOrdinal);

				// Assigning an empty string rather than leaving FLSAStatus unset gives callers a
				// string on every server version.
				if (m_iFLSAStatusOrdinal >= 0) // Version 74
					compensation.FLSAStatus = reader.GetString(m_iFLSAStatusOrdinal);
				else
					compensation.FLSAStatus = "";
			}
		}

		/// <summary>
		/// EmployeeCompensationX carries its own CompensationID, so the key comes from the object.
		/// The overload below takes the key separately for a plain EmployeeCompensation.
		/// </summary>
		public static void Update(SqlConnection openConnection, EmployeeCompensationX compensation)
		{
			Update(openConnection, compensation, compensation.CompensationID);
		}

		public static void Update(SqlConnection openConnection, EmployeeCompensation compensation, int compensationID)
		{
			SqlCommand command = Data.CreateSqlCommand("spEmployeeCompensationUpdate", openConnection);
			MyUpdate(command, Company.GetServerVersion(openConnection), compensation, compensationID);
		}

		public static void Update(SqlTransaction transaction, EmployeeCompensationX compensation)
		{
			Update(transaction, compensation, compensation.CompensationID);
		}

		public static void Update(SqlTransaction transaction, EmployeeCompensation compensation, int compensationID)
		{
			SqlCommand command = Data.CreateSqlCommand("spEmployeeCompensationUpdate", transaction);
			MyUpdate(command, Company.GetServerVersion(transaction), compensation, compensationID);
		}

		private static void MyUpdate(SqlCommand command, int serverVersion, EmployeeCompensation compensation, int compensationID)
		{
			SqlParameterCollection parameters = command.Parameters;
			compensation.FillParameters(serverVersion, parameters);
			parameters.Add("@compensation_id", SqlDbType.Int).Value = compensationID;
			command.ExecuteNonQuery();
		}

		public static int Insert(SqlConnection openConnection, EmployeeCompensation compensation, int employeeID)
		{
			return Insert(Data.CreateSqlCommand("spEmployeeCompensationInsert", openConnection), Company.GetServerVersion(openConnection), compensation, employeeID);
		}

		public static int Insert(SqlTransaction transaction, EmployeeCompensation compensation, int employeeID)
		{
			return Insert(Data.CreateSqlCommand("spEmployeeCompensationInsert", transaction), Company.GetServerVersion(transaction), compensation, employeeID);
		}

		private static int Insert(SqlCommand command, int serverVersion, EmployeeCompensation compensation, int employeeID)
		{
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@employee_id", SqlDbType.Int).Value = employeeID;
			compensation.FillParameters(serverVersion, parameters);
			SqlParameter compensationIDYear = parameters.Add("@compensation_id", SqlDbType.Int);
			compensationIDYear.Direction = ParameterDirection.Output;
			command.ExecuteNonQuery();
			return (int)compensationIDYear.Value;
		}

		public static int LastCompensationSelect(SqlConnection openConnection, int employeeID)
		{
			return LastCompensationSelect(Data.CreateSqlCommand("spEmployeeCompensationGetLast", openConnection), employeeID);
		}

		/// <summary>
		/// Runs the get-last procedure with only the employee ID. Any other parameters are left to
		/// the procedure's defaults.
		/// </summary>
		private static int LastCompensationSelect(SqlCommand command, int employeeID)
		{
			// The output is unboxed straight to int, which throws InvalidCastException if it
			// arrives as DBNull. GetLastCompensationID hands the same output to NullableInt
			// instead.
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@employee_id", SqlDbType.Int).Value = employeeID;
			SqlParameter compensationID = parameters.Add("@compensation_id", SqlDbType.Int);
			compensationID.Direction = ParameterDirection.Output;
			command.ExecuteNonQuery();
			return (int)compensationID.Value;
		}

		public static NullableInt GetLastCompensationID(SqlConnection openConnection, int employeeID, TriState open)
		{
			return MyGetLastCompensationID(Data.CreateSqlCommand("spEmployeeCompensationGetLast", openConnection), Company.GetServerVersion(openConnection), employeeID, open);
		}

		public static NullableInt GetLastCompensationID(SqlTransaction transaction, int employeeID, TriState open)
		{
			return MyGetLastCompensationID(Data.CreateSqlCommand("spEmployeeCompensationGetLast", transaction), Company.GetServerVersion(transaction), employeeID, open);
		}

		private static NullableInt MyGetLastCompensationID(SqlCommand command, int version, int employeeID, TriState open)
		{
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@employee_id", SqlDbType.Int).Value = employeeID;
			SqlParameter compensationIDParameter = parameters.Add("@compensation_id", SqlDbType.Int);
			compensationIDParameter.Direction = ParameterDirection.Output;
			if (version >= 151)
				parameters.Add("@open", SqlDbType.Bit).Value = open.Value;
			command.ExecuteNonQuery();
			// The raw output object goes to the NullableInt constructor rather than being cast, so
			// a DBNull result is not unboxed here.
			return new NullableInt(compensationIDParameter.Value);
		}

		public static void Delete(SqlConnection openConnection, int compensationID)
		{
			Data.ExecuteCommand(openConnection, "spEmployeeCompensationDelete", "@compensation_id", compensationID);
		}

		public static void Delete(SqlTransaction transaction, int compensationID)
		{
			Data.ExecuteCommand(transaction, "spEmployeeCompensationDelete", "@compensation_id", compensationID);
		}

		public static EmployeeCompensationSelect Select(SqlConnection openConnection, int compensationID)
		{
			int version = Company.GetServerVersion(openConnection);
			return MySelect(Data.ExecuteCommandReturnReader(openConnection, "spEmployeeCompensationSelect2", "@compensation_id", compensationID), version);
		}

		public static EmployeeCompensationSelect Select(SqlTransaction transaction, int compensationID)
		{
			int version = Company.GetServerVersion(transaction);
			return MySelect(Data.ExecuteCommandReturnReader(transaction, "spEmployeeCompensationSelect2", "@compensation_id", compensationID), version);
		}

		/// <summary>
		/// Returns null when the procedure yields no row, and reads no rows after the first.
		/// Ordinals are built only after a successful Read. The finally block closes the reader
		/// whether filling succeeds or throws.
		/// </summary>
		private static EmployeeCompensationSelect MySelect(IDataReader reader, int serverVersion)
		{
			EmployeeCompensationSelect item;

			try
			{
				if (reader.Read())
				{
					item = new EmployeeCompensationSelect();
					EmployeeCompensationSelectOrdinals ordinals = new EmployeeCompensationSelectOrdinals(reader, serverVersion);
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

		public static IDataReader GroupByDepartmentAsReader(SqlConnection openConnection, out SqlParameter authorizedOutParam)
		{
			SqlCommand command = Data.CreateSqlCommand("spEmployeeCompensationGroupByDepartment", openConnection);

			SqlParameterCollection parameters = command.Parameters;

			authorizedOutParam = parameters.Add("@authorized", SqlDbType.Bit);
			authorizedOutParam.Direction = ParameterDirection.Output;

			return command.ExecuteReader();
		}

		public static IDataReader GroupByPositionAsReader(SqlConnection openConnection, NullableInt PositionStatusID, out SqlParameter authorizedOutParam)
		{
			SqlCommand command = Data.CreateSqlCommand("spEmployeeCompensationGroupByPosition", openConnection);

			SqlParameterCollection parameters = command.Parameters;

			parameters.Add("@status_id", SqlDbType.Int).Value = PositionStatusID.Value;

			authorizedOutParam = parameters.Add("@authorized", SqlDbType.Bit);
			authorizedOutParam.Direction = ParameterDirection.Output;

			return command.ExecuteReader();
		}

		public static IDataReader ListAsDataReader(SqlConnection openConnection, int employeeID, DateTime startDate, DateTime stopDate, bool excludeNonBudgeted)
		{
			return  MyListAsDataReader(openConnection, Company.GetServerVersion(openConnection), "spEmployeeCompensationList", "@employee_id", employeeID, startDate, stopDate, excludeNonBudgeted);
		}

		public static IDataReader ListAsDataReader2(SqlConnection openConnection, int batchID, DateTime startDate, DateTime stopDate, bool excludeNonBudgeted)
		{
			return  MyListAsDataReader(openConnection, Company.GetServerVersion(openConnection), "spEmployeeCompensationList3", "@batch_id", batchID, startDate, stopDate, excludeNonBudgeted);
		}

		private static IDataReader MyListAsDataReader(SqlConnection openConnection, int version, string storedProc, string param1, int id, DateTime startDate, DateTime stopDate, bool excludeNonBudgeted)
		{
			SqlCommand command = Data.CreateSqlCommand(storedProc, openConnection);

			SqlParameterCollection parameters = command.Parameters;

			parameters.Add(param1, SqlDbType.Int).Value = id;
			parameters.Add("@start", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(startDate);
			parameters.Add("@stop", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(stopDate);
			if (version >= 219 && excludeNonBudgeted)
				parameters.Add("@flags", SqlDbType.Bit).Value = true;

			return command.ExecuteReader();
		}

		public static EmployeeCompensationSelect[] List(SqlConnection openConnection)
		{
			return MyList(openConnection, -1);
		}

		public static EmployeeCompensationSelect[] List(SqlConnection openConnection, int employeeID)
		{
			return MyList(openConnection, employeeID);
		}

		private static EmployeeCompensationSelect[] MyList(SqlConnection openConnection, int employeeID)
		{
			int version = Company.GetServerVersion(openConnection);
			IDataReader reader = ListAsDataReader(openConnection, employeeID, DateTime.MinValue, DateTime.MaxValue, false);
			ArrayList list = new ArrayList();

			try
			{
				EmployeeCompensationSelectOrdinals ordinals = new EmployeeCompensationSelectOrdinals(reader, version);

				while (reader.Read())
				{
					EmployeeCompensationSelect item = new EmployeeCompensationSelect();

					ordinals.FillObjectFromReader(item, reader);

					list.Add(item);
				}
			}
			finally
			{
				reader.Close();
			}

			// ToArray with the element type builds a typed array, so an empty result gives an
			// empty array, not null.
			return (EmployeeCompensationSelect[])list.ToArray(typeof(EmployeeCompensationSelect));
		}
		/// <summary>
		/// Requires server version 99 or later. Below that it throws FriendlyException with a
		/// message from Company.GetServerVersionMessage, which is also told whether the current
		/// user is the database owner. Nothing is computed in C#; every argument is passed to the
		/// procedure for the batch.
		/// </summary>
		public static void Raise(SqlConnection openConnection, DateTime effective, int batchID, decimal percent, decimal amount, int oldEventID, int newEventID, int precision, bool truncate)
		{
			int version = Company.GetServerVersion(openConnection);
			if (version < 99)
			{
				bool owner = Permissions.IsCurrentUserDBOwner(openConnection);
				string message = Company.GetServerVersionMessage(version, 99, owner);
				throw new FriendlyException(message);
			}

			SqlCommand command = Data.CreateSqlCommand("spEmployeeCompensationGroupRaise", openConnection);

			SqlParameterCollection parameters = command.Parameters;

			parameters.Add("@batch_id", SqlDbType.Int).Value = batchID;
			// With precision 9 and scale 4, @percent carries up to four digits after the point and
			// five before it, for example 12345.6789.
			SqlParameter percentParam = parameters.Add("@percent", SqlDbType.Decimal, 5);
			percentParam.Precision = 9;
			percentParam.Scale = 4;
			percentParam.Value = percent;
			parameters.Add("@amount", SqlDbType.Money).Value = amount;
			parameters.Add("@old_event_id", SqlDbType.Int).Value = oldEventID;
			parameters.Add("@new_event_id", SqlDbType.Int).Value = newEventID;
			parameters.Add("@effective", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(effective);

			// @precision and @truncate are sent only from version 125. On versions 99 to 124 the
			// precision and truncate arguments are accepted but not passed on.
			if (version >= 125)
			{
				parameters.Add("@precision", SqlDbType.Int).Value = precision;
				parameters.Add("@truncate", SqlDbType.Bit).Value = truncate;
			}

			command.ExecuteNonQuery();
		}

		/// <summary>
		/// Looks up the employee ID, full name and gross pay columns by name once, then copies them
		/// into an EmployeeGrossPay for each row.
		/// </summary>
		public class EmployeeGrossPayOrdinals
		{
			int m_iEmployeeGrossPayOrdinal;
			int m_iEmployeeIDOrdinal;
			int m_iEmployeeFullNameOrdinal;

			public EmployeeGrossPayOrdinals(IDataReader reader) 
			{
				m_iEmployeeIDOrdinal = reader.GetOrdinal("EmployeeID");
				m_iEmployeeFullNameOrdinal = reader.GetOrdinal("Employee Full Name");
				m_iEmployeeGrossPayOrdinal = reader.GetOrdinal("EmployeeGrossPay");
			}

			public void FillObjectFromReader(EmployeeGrossPay item, IDataReader reader) 
			{
				item.EmployeeID = reader.GetInt32(m_iEmployeeIDOrdinal);
				item.EmployeeFullName = reader.GetString(m_iEmployeeFullNameOrdinal);
				item.GrossPay = reader.GetDecimal(m_iEmployeeGrossPayOrdinal);
			}
		}

		/// <summary>
		/// Reads only the first column of each row by position, so the procedure's column order
		/// matters rather than its column names. Only the amounts are kept, in row order, without
		/// the employee they belong to.
		/// </summary>
		public static decimal[] ListGrossPay(SqlConnection openConnection, int batchID)
		{
			SqlCommand command = Data.CreateSqlCommand("spEmployeeGrossPayList", openConnection);

			SqlParameterCollection parameters = command.Parameters;

			parameters.Add("@batch_id", SqlDbType.Int).Value = batchID;

			IDataReader reader = command.ExecuteReader();

			ArrayList list = new ArrayList();

			try
			{
				while (reader.Read())
				{
					decimal grossPay = reader.GetDecimal(0);

					list.Add(grossPay);
				}
			}
			finally
			{
				reader.Close();
			}

			return (decimal[])list.ToArray(typeof(decimal));
		}

		public static IDataReader ListTurnoverSummaryAsReader(SqlConnection openConnection, int batchID)
		{
			SqlCommand command = Data.CreateSqlCommand("spTurnover", openConnection);

			command.Parameters.Add("@batch_id", SqlDbType.Int).Value = batchID;

			return command.ExecuteReader();
		}

		public static DataTable ListTurnoverDetailSeparatedAsTable(SqlConnection openConnection, int batchID, DateTime start, DateTime stop, out bool authorized)
		{
			return MyListTurnoverDetailAsTable(openConnection, "spTurnoverDetailSeparated", batchID, start, stop, out authorized);
		}

		public static DataTable ListTurnoverDetailHiredAsTable(SqlConnection openConnection, int batchID, DateTime start, DateTime stop, out bool authorized)
		{
			return MyListTurnoverDetailAsTable(openConnection, "spTurnoverDetailHired", batchID, start, stop, out authorized);
		}

		/// <summary>
		/// The using block disposes the reader before authorizedOut.Value is read. That order is
		/// required because SqlClient fills output parameters only once the reader is closed, so
		/// reading it while the reader is open would not see the server's value. The separated and
		/// hired turnover reports share this method and differ only in procedure name.
		/// </summary>
		public static DataTable MyListTurnoverDetailAsTable(SqlConnection openConnection, string storedProc, int batchID, DateTime start, DateTime stop, out bool authorized)
		{
			SqlCommand command = Data.CreateSqlCommand(storedProc, openConnection);

			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@batch_id", SqlDbType.Int).Value = batchID;
			parameters.Add("@start_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(start);
			parameters.Add("@stop_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(stop);

			SqlParameter authorizedOut = parameters.Add("@authorized", SqlDbType.Bit);
			authorizedOut.Direction = ParameterDirection.Output;

			DataTable table;
			using (IDataReader reader = command.ExecuteReader())
			{
				table = Data.ConvertDataReaderToDataTable(reader);
			}

			authorized = (bool)authorizedOut.Value;

			return table;
		}

		/// <summary>
		/// Reads the first column of each row as a string. An empty result gives an empty array.
		/// </summary>
		public static string[] ListDistinctReasons(SqlConnection openConnection)
		{
			ArrayList list = new ArrayList();

			IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spEmployeeCompensationListDistinctReasons");
			try
			{
				while (reader.Read())
				{
					string reason = reader.GetString(0);

					list.Add(reason);
				}
			}
			finally
			{
				reader.Close();
			}

			return (string[])list.ToArray(typeof(string));
		}

		/// <summary>
		/// Servers below version 109 use the older defaults procedure, which supplies only a start
		/// date and period, so only Start and PeriodID are set on the returned object. From 109 on,
		/// a full row is read with the shared ordinals, and null is returned when there is no row.
		/// </summary>
		public static EmployeeCompensation GetDefaults(SqlConnection openConnection, int employeeID)
		{
			int version = Company.GetServerVersion(openConnection);

			if (version < 109)
			{
				EmployeeCompensation item = new EmployeeCompensation();

				SqlCommand command = Data.CreateSqlCommand("spEmployeeCompensationSelectDefaults", openConnection);

				command.Parameters.Add("@employee_id", SqlDbType.Int).Value = employeeID;
				
				using (IDataReader reader = command.ExecuteReader())
				{
					// Ordinals
					int startOrdinal = reader.GetOrdinal("Start Date");
					int periodOrdinal = reader.GetOrdinal("PeriodID");

					reader.Read(); // We know we will find a row
					item.Start = reader.GetDateTime(startOrdinal);
					item.PeriodID = reader.GetInt32(periodOrdinal);
				}

				return item;
			}
			else
			{
				SqlCommand command = Data.CreateSqlCommand("spEmployeeCompensationSelectDefaults2", openConnection);

				command.Parameters.Add("@employee_id", SqlDbType.Int).Value = employeeID;
				
				using (IDataReader reader = command.ExecuteReader())
				{
					EmployeeCompensation item;

					try
					{
						if (reader.Read())
						{
							// Uses the base ordinal class, so the defaults row must contain every
							// shared column that the version gates ask for, but none of the
							// select-only display columns.
							EmployeeCompensationOrdinals ordinals = new EmployeeCompensationOrdinals(reader, version);
							item = new EmployeeCompensation();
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
			}
		}

		public static IDataReader CompensationSummary(SqlConnection openConnection, int batchID, DateTime effectiveDate, PeriodEnum periodID)
		{
			SqlCommand command = Data.CreateSqlCommand("spCompensationSummary2", openConnection);

			command.Parameters.Add("@effective_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(effectiveDate);
			command.Parameters.Add("@batch_id", SqlDbType.Int).Value = batchID;
			command.Parameters.Add("@period_id", SqlDbType.Int).Value = periodID;

			return command.ExecuteReader();
		}

		public static void ListForReportV91(SqlConnection openConnection, DataTable table, int expenseAccountBatchID, int employeeBatchID, DateTime start, DateTime stop, int periodID, out bool hidden)
		{
			SqlCommand command = Data.CreateSqlCommand("spEmployeeCompensationList2", openConnection);

			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@employees_batch_id", SqlDbType.Int).Value = employeeBatchID;
			parameters.Add("@expense_accounts_batch_id", SqlDbType.Int).Value = expenseAccountBatchID;
			parameters.Add("@start_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(start);
			parameters.Add("@stop_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(stop);
			parameters.Add("@period_id", SqlDbType.Int).Value = periodID;

			SqlParameter hiddenParam = parameters.Add("@hidden", SqlDbType.Bit);
			hiddenParam.Direction = ParameterDirection.Output;

			using (IDataReader reader = command.ExecuteReader())
			{
				Data.ForceDataReaderIntoDataTable(reader, table);
			}

			hidden = (bool)hiddenParam.Value;
		}

		/// <summary>
		/// Version 95 and later converts on the server, while earlier versions load both Period
		/// rows and do the arithmetic here. secondsPerWeek is divided by 144000, the seconds in 40
		/// hours (40 × 3600). A 40-hour week therefore gives an FTE factor of 1, and a 20-hour week
		/// (72000 seconds) gives 0.5.
		/// </summary>
		public static decimal ConvertPay(SqlConnection openConnection, int secondsPerWeek, decimal sourcePay, PeriodEnum sourcePeriod, PeriodEnum targetPeriod)
		{
			int version = Company.GetServerVersion(openConnection);

			if (version >= 95)
			{
				SqlCommand command = Data.CreateSqlCommand("spEmployeeCompensationConvertPay", openConnection);

				SqlParameterCollection parameters = command.Parameters;
				SqlParameter fte40 = parameters.Add("@fte40", SqlDbType.Decimal, 5);
				fte40.Precision = 9;
				fte40.Scale = 4;
				// The factor is computed as a double and stored in a decimal parameter with scale
				// 4. For example, 72000 / 144000.0 gives 0.5.
				fte40.Value = secondsPerWeek / (144000.0);
				parameters.Add("@source_pay", SqlDbType.Money).Value = sourcePay;
				parameters.Add("@source_period_id", SqlDbType.Int).Value = (int)sourcePeriod;
				parameters.Add("@target_period_id", SqlDbType.Int).Value = (int)targetPeriod;
				SqlParameter targetPayParam = parameters.Add("@target_pay", SqlDbType.Money);
				targetPayParam.Direction = ParameterDirection.Output;

				command.ExecuteNonQuery();

				return (decimal)targetPayParam.Value;
			}
			else
			{
				// Have to calculate it manually
				Period sourcePeriodItem = Periods.Select(openConnection, sourcePeriod);
				Period targetPeriodItem = Periods.Select(openConnection, targetPeriod);

				decimal targetPay;
				decimal targetValue;
				// Each side is period seconds times a multiplier of FTEM scaled by the factor plus
				// FTEB, and the result is the target product over the source product. If both
				// periods had FTEM 1 and FTEB 0, the result reduces to sourcePay × target seconds
				// ÷ source seconds.
				decimal fteFactor = (secondsPerWeek) / 144000.0M;
				targetPay = sourcePay * targetPeriodItem.Seconds * ((fteFactor * targetPeriodItem.FTEM) + targetPeriodItem.FTEB);
				targetValue = sourcePeriodItem.Seconds * ((fteFactor * sourcePeriodItem.FTEM) + sourcePeriodItem.FTEB);

				// Returns 0 when either product is zero. Checking targetValue keeps the decimal
				// division from throwing DivideByZeroException.
				if (targetPay == 0 || targetValue == 0)
					return 0;

				return targetPay / targetValue;
			}
		}
	}
}
