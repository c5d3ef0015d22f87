namespace WellaRia
{
	using System.Collections;
	using System.Data;
	using System.Data.SqlClient;
	using WelleFen;
	using System;

	/// <summary>
	/// The ADO.NET Stored Procedure data layer for EmployeeTimes
	/// </summary>
	public class EmployeeTimes
    {
        /// <summary>
        /// Count the employees in the batch who have pending timecards.
        /// The count is returned via the @count parameter.
        /// </summary>
        /// <param name="openConnection">The open connection.</param>
        /// <param name="batchID">The batch ID.</param>
        /// <param name="before">The before.</param>
        /// <param name="authorized">Set to a bool indicating whether the caller is authorized to view the information</param>
        /// <param name="firstPendingDate">Set to the date of the first pending entry when the server reports one.</param>
        /// <returns>The number of employees with pending timecards.</returns>
        public static int CountEmployeesWithPendingTimecards(SqlConnection openConnection, int batchID, DateTime before, 
            out bool authorized, out DateTime firstPendingDate)
        {
            // Defaults returned when the server is too old to run the procedure: today's date, not
            // authorized, and a count of 0.
            firstPendingDate = DateTime.Today;
            authorized = false;
            int serverVersion = Company.GetServerVersion(openConnection);
            // Servers below version 89 have no spEmployeeTimeCountPending, so the method reports
            // no pending timecards instead of calling a procedure that does not exist.
            if (serverVersion < 89)
            {
                return 0;
            }

            SqlCommand command = WelleFen.Data.CreateSqlCommand("spEmployeeTimeCountPending", openConnection);
			SqlParameterCollection parameters = command.Parameters;

			parameters.Add("@batch_id", SqlDbType.Int).Value = batchID;
			// Days are passed as integer day counts, not as DateTime, because the procedures take
			// @before and similar parameters as Int day numbers.
			parameters.Add("@before", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(before);
            SqlParameter firstPendingDateParam = null;
            // The @first_pending_date output exists only from server version 137. On older servers
            // the parameter stays null, and firstPendingDate keeps today's date.
            if (serverVersion >= 137)
            {
                firstPendingDateParam = parameters.Add("@first_pending_date", SqlDbType.DateTime);
                firstPendingDateParam.Direction = ParameterDirection.Output;
            }
			SqlParameter authorizedParam = parameters.Add("@authorized", SqlDbType.Bit);
			authorizedParam.Direction = ParameterDirection.Output;
            SqlParameter countParam = parameters.Add("@count", SqlDbType.Int);
			countParam.Direction = ParameterDirection.Output;

			command.ExecuteNonQuery();

            // The server may leave the output as DBNull when nothing is pending. Casting DBNull to
            // DateTime would throw, so firstPendingDate keeps its default in that case.
            if (firstPendingDateParam != null && !DBNull.Value.Equals(firstPendingDateParam.Value))
            {
                firstPendingDate = (DateTime)firstPendingDateParam.Value;
            }
            // Output parameters can be read only after ExecuteNonQuery has returned. These casts
            // assume the procedure always sets both @authorized and @count.
            authorized = (bool)authorizedParam.Value;
            return (int)countParam.Value;
        }
        /// <summary>
        /// Summarizes the time worked per project.
        /// </summary>
        /// <param name="openConnection">The open connection.</param>
        /// <param name="employeeID">The employee ID.</param>
        /// <param name="start">The start.</param>
        /// <param name="stop">The stop.</param>
        /// <returns></returns>
        public static IntListItem[] SummarizeByProject(SqlConnection openConnection, int employeeID, DateTime start, DateTime stop)
        {
            SqlCommand command = WelleFen.Data.CreateSqlCommand("spEmployeeTimeGroupByProject2", openConnection);
            SqlParameterCollection parameters = command.Parameters;

            parameters.Add("@employee_id", SqlDbType.Int).Value = employeeID;
            parameters.Add("@start", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(start);
            parameters.Add("@stop", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(stop);
            using (IDataReader reader = command.ExecuteReader())
            {
                // The three names are the reader columns for the item name and its two values:
                // approved seconds and pending seconds per project.
                return IntListItems.List(reader, "Project", "Approved Seconds", "Pending Seconds");
            }
        }

		/// <summary>
		/// Gets the timecard column mask.
		/// </summary>
		/// <param name="openConnection">The open connection.</param>
		/// <param name="employeeID">The employee ID.</param>
		/// <returns></returns>
		public static TimecardColumnEnum GetTimecardColumnMask(SqlConnection openConnection, int employeeID)
		{
			// The returned int is cast straight to the flag enum, so the server's bit values must
			// match TimecardColumnEnum.
			return (TimecardColumnEnum)WelleFen.Data.ExecuteCommandReturnInt(openConnection, "spEmployeeTimeGetColumnMask", "@employee_id", employeeID, "@column_mask");
		}
        /// <summary>
        /// Gets the time entry defaults.
        /// </summary>
        /// <param name="openConnection">The open connection.</param>
        /// <param name="employeeID">The employee ID.</param>
        /// <param name="defaultProjectID">The default project ID.</param>
        /// <param name="defaultTimeTypeID">The default time type ID.</param>
        public static void GetDefaults(SqlConnection openConnection, int employeeID, out NullableInt defaultProjectID, out NullableInt defaultTimeTypeID)
        {
            int version = Company.GetServerVersion(openConnection);
            // Servers below version 120 have no spEmployeeTimeGetDefaults. The project default is
            // left null, and the time type falls back to the first time type from the older
            // lookup.
            if (version < 120)
            {
                defaultProjectID = new NullableInt();
                defaultTimeTypeID = new NullableInt();
                defaultTimeTypeID.ID = TimeTypes.GetFirstTypeIDV44(openConnection);
            }
			else
			{
				SqlCommand command = WelleFen.Data.CreateSqlCommand("spEmployeeTimeGetDefaults", openConnection);
				SqlParameterCollection parameters = command.Parameters;

				parameters.Add("@employee_id", SqlDbType.Int).Value = employeeID;
				SqlParameter projectIDParam = parameters.Add("@project_id", SqlDbType.Int);
				projectIDParam.Direction = ParameterDirection.Output;
				SqlParameter typeIDParam = parameters.Add("@time_type_id", SqlDbType.Int);
				typeIDParam.Direction = ParameterDirection.Output;

				command.ExecuteNonQuery();
                // The outputs may come back as DBNull when the employee has no default.
                // NullableInt is built from the raw value so that null is kept.
                defaultProjectID = new NullableInt(projectIDParam.Value);
                defaultTimeTypeID = new NullableInt(typeIDParam.Value);
			}
        }
		/// <summary>
		/// Updates the specified open connection.
		/// </summary>
		/// <param name="openConnection">The open connection.</param>
		/// <param name="item">The item.</param>
		public static void Update(SqlConnection openConnection, EmployeeTimeX item)
		{
			// The EmployeeTimeX overloads pass the item's own ItemID, so callers with a plain
			// EmployeeTime must supply the ID themselves.
			Update(openConnection, (EmployeeTime)item, item.ItemID);
		}

		/// <summary>
		/// Updates the specified open connection.
		/// </summary>
		/// <param name="openConnection">The open connection.</param>
		/// <param name="item">The item.</param>
		/// <param name="itemID">The item ID.</param>
		public static void Update(SqlConnection openConnection, EmployeeTime item, int itemID)
		{
			// The server version is read before the command is built, because FillParameters adds
			// only the parameters that this version of spEmployeeTimeUpdate2 accepts.
			int serverVersion = Company.GetServerVersion(openConnection);
			SqlCommand command = WelleFen.Data.CreateSqlCommand("spEmployeeTimeUpdate2", openConnection);

			MyUpdate(command, item, itemID, serverVersion);
		}

		/// <summary>
		/// Updates the specified transaction.
		/// </summary>
		/// <param name="transaction">The transaction.</param>
		/// <param name="item">The item.</param>
		public static void Update(SqlTransaction transaction, EmployeeTimeX item)
		{
			Update(transaction, (EmployeeTime)item, item.ItemID);
		}


		/// <summary>
		/// Updates the specified transaction.
		/// </summary>
		/// <param name="transaction">The transaction.</param>
		/// <param name="item">The item.</param>
		/// <param name="itemID">The item ID.</param>
		public static void Update(SqlTransaction transaction, EmployeeTime item, int itemID)
		{
			int serverVersion = Company.GetServerVersion(transaction);
			SqlCommand command = WelleFen.Data.CreateSqlCommand("spEmployeeTimeUpdate2", transaction);

			MyUpdate(command, item, itemID, serverVersion);
		}

		/// <summary>
		/// Myupdates the specified command.
		/// </summary>
		/// <param name="command">The command.</param>
		/// <param name="item">The item.</param>
		/// <param name="itemID">The item ID.</param>
		/// <param name="serverVersion">The server version.</param>
		private static void MyUpdate(SqlCommand command, EmployeeTime item, int itemID, int serverVersion)
		{
			SqlParameterCollection parameters = command.Parameters;

			// The item adds its own column parameters first. @item_id is added afterwards and is
			// the only parameter this layer controls.
			item.FillParameters(parameters, serverVersion);
			parameters.Add("@item_id", SqlDbType.Int).Value = itemID;

			command.ExecuteNonQuery();
		}
		/// <summary>
		/// Inserts the specified open connection.
		/// </summary>
		/// <param name="openConnection">The open connection.</param>
		/// <param name="item">The item.</param>
		/// <returns></returns>
		public static int Insert(SqlConnection openConnection, EmployeeTime item)
		{
			int serverVersion = Company.GetServerVersion(openConnection);
			SqlCommand command = WelleFen.Data.CreateSqlCommand("spEmployeeTimeInsert2", openConnection);

			return MyInsert(command, item, serverVersion);
		}

		/// <summary>
		/// Inserts the specified transaction.
		/// </summary>
		/// <param name="transaction">The transaction.</param>
		/// <param name="item">The item.</param>
		/// <returns></returns>
		public static int Insert(SqlTransaction transaction, EmployeeTime item)
		{
			int serverVersion = Company.GetServerVersion(transaction);
			SqlCommand command = WelleFen.Data.CreateSqlCommand("spEmployeeTimeInsert2", transaction);

			return MyInsert(command, item, serverVersion);
		}
        /// <summary>
        /// Locks timecards in or before the specified day.
        /// </summary>
        /// <param name="openConnection">The open connection.</param>
        /// <param name="employeeID">The employee ID.</param>
        /// <param name="lockAsOf">The lock as of.</param>
        public static void LockPending(SqlConnection openConnection, int employeeID, DateTime lockAsOf)
        {
            // Timecards on or before lockAsOf are locked. The date is sent as a day count, so the
            // time of day on lockAsOf has no effect.
            WelleFen.Data.ExecuteCommand(openConnection, "spEmployeeTimeLock", "@employee_id", employeeID, "@day", NullableDate.ConvertDateTimeToDaysPast1900(lockAsOf));
        }
		/// <summary>
		/// Myinserts the specified command.
		/// </summary>
		/// <param name="command">The command.</param>
		/// <param name="item">The item.</param>
		/// <param name="serverVersion">The server version.</param>
		/// <returns></returns>
		private static int MyInsert(SqlCommand command, EmployeeTime item, int serverVersion)
		{
			SqlParameterCollection parameters = command.Parameters;

			// The same FillParameters is shared with update. Only @item_id differs: here it is an
			// output that receives the new row's key.
			item.FillParameters(parameters, serverVersion);
			SqlParameter itemIDParam = parameters.Add("@item_id", SqlDbType.Int);
			itemIDParam.Direction = ParameterDirection.Output;

			command.ExecuteNonQuery();

			// This returns the identity assigned by spEmployeeTimeInsert2. The cast throws if the
			// procedure leaves @item_id unset.
			return (int) itemIDParam.Value;
		}

		/// <summary>
		/// Deletes the specified open connection.
		/// </summary>
		/// <param name="openConnection">The open connection.</param>
		/// <param name="itemID">The item ID.</param>
		public static void Delete(SqlConnection openConnection, int itemID)
		{
			WelleFen.Data.ExecuteCommand(openConnection, "spEmployeeTimeDelete", "@item_id", itemID);
		}

		/// <summary>
		/// Deletes the specified transaction.
		/// </summary>
		/// <param name="transaction">The transaction.</param>
		/// <param name="itemID">The item ID.</param>
		public static void Delete(SqlTransaction transaction, int itemID)
		{
			WelleFen.Data.ExecuteCommand(transaction, "spEmployeeTimeDelete", "@item_id", itemID);
		}

		/// <summary>
		/// Selects the specified open connection.
		/// </summary>
		/// <param name="openConnection">The open connection.</param>
		/// <param name="itemID">The item ID.</param>
		/// <returns></returns>
		public static EmployeeTimeSelect Select(SqlConnection openConnection, int itemID)
		{
			int serverVersion = Company.GetServerVersion(openConnection);
			// The reader returned here is owned and closed by MySelect, not by this method.
			IDataReader reader = WelleFen.Data.ExecuteCommandReturnReader(openConnection, "spEmployeeTimeSelect", "@item_id", itemID);

			return MySelect(reader, serverVersion);
		}

		/// <summary>
		/// Selects the specified transaction.
		/// </summary>
		/// <param name="transaction">The transaction.</param>
		/// <param name="itemID">The item ID.</param>
		/// <returns></returns>
		public static EmployeeTimeSelect Select(SqlTransaction transaction, int itemID)
		{
			int serverVersion = Company.GetServerVersion(transaction);
			IDataReader reader = WelleFen.Data.ExecuteCommandReturnReader(transaction, "spEmployeeTimeSelect", "@item_id", itemID);

			return MySelect(reader, serverVersion);
		}
		/// <summary>
		/// Returns an array of all rows in the read-only table "EmployeeTimeStatus"
		/// This is an odd table because this table could only have valid StatusID values recognized by WellaRia.EmployeeTimeStatusEnum
		/// </summary>
		/// <param name="openConnection">The open connection.</param>
		/// <returns>An array of ListItems, one for each row in the table.</returns>
		public static IListItem[] ListStatusItems(SqlConnection openConnection)
		{
			return WelleFen.ListItems.List(openConnection, "Status", "StatusID", "spEmployeeTimeStatusList");
		}

		/// <summary>
		/// Myselects the specified reader.
		/// </summary>
		/// <param name="reader">The reader.</param>
		/// <param name="serverVersion">The server version.</param>
		/// <returns></returns>
		private static EmployeeTimeSelect MySelect(IDataReader reader, int serverVersion)
		{
			// MySelect reads at most one row and returns null when the procedure returns none.
			EmployeeTimeSelect ret;

			try
			{
				if (reader.Read())
				{
					ret = new EmployeeTimeSelect();
                    // Column ordinals are resolved against this result set and server version.
                    // Select and SelectLast both go through here, so both procedures must return
                    // the same column set.
                    EmployeeTimes.EmployeeTimeSelectOrdinals ordinals = new EmployeeTimes.EmployeeTimeSelectOrdinals(reader, serverVersion);
                    ordinals.FillObjectFromReader(ret, reader);
				}
				else
				{
					ret = null;
				}
			}
			finally
			{
				// The reader is closed in finally, so a failure while mapping columns does not
				// leave the connection busy with an open reader.
				reader.Close();
			}

			return ret;
		}
		/// <summary>
		/// Gets the date of the first pending entry.
		/// </summary>
		/// <param name="openConnection">The open connection.</param>
		/// <param name="batchID">The batch ID.</param>
		/// <returns>The result of the call.</returns>
		public static NullableDate GetDateOfFirstPendingEntry(SqlConnection openConnection, int batchID)
		{
			int serverVersion = Company.GetServerVersion(openConnection);
			// Servers below version 94 cannot report a first pending date, so a null date is
			// returned instead.
			if (serverVersion < 94)
			{
				return NullableDate.Null;
			}
			return WelleFen.Data.ExecuteCommandReturnNullableDate(openConnection, "spEmployeeTimeGetFirstPendingDate", "@batch_id", batchID, "@first");
		}
		/// <summary>
		/// Listes the specified open connection.
		/// </summary>
		/// <param name="openConnection">The open connection.</param>
		/// <param name="employeeID">The employee ID.</param>
		/// <param name="start">The start.</param>
		/// <param name="stop">The stop.</param>
		/// <returns></returns>
		public static IDataReader ListAsDataReader(SqlConnection openConnection,
            int employeeID, DateTime start, DateTime stop, bool includePaidLeave, bool includeUnpaidLeave)
		{
			int serverVersion = Company.GetServerVersion(openConnection);
			SqlCommand command = WelleFen.Data.CreateSqlCommand("spEmployeeTimeList2", openConnection);
			SqlParameterCollection parameters = command.Parameters;

			parameters.Add("@employee_id", SqlDbType.Int).Value = employeeID;
			parameters.Add("@start_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(start);
			parameters.Add("@stop_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(stop);
            parameters.Add("@include_paid_leave", SqlDbType.Bit).Value = includePaidLeave;
            // @include_unpaid_leave is sent only from server version 103. Older servers ignore
            // includeUnpaidLeave.
            if (serverVersion >= 103)
            {
                parameters.Add("@include_unpaid_leave", SqlDbType.Bit).Value = includeUnpaidLeave;
            }

            // The caller owns the returned reader and must dispose it. The call retries when SQL
            // Server picks the command as a deadlock victim.
            return WelleFen.Data.ExecuteReaderRetryDeadlock(command);
		}
        /// <summary>
        /// Lists as table day per row.
        /// </summary>
        /// <param name="openConnection">The open connection.</param>
        /// <param name="employeeID">The employee ID.</param>
        /// <param name="fullName">The full name.</param>
        /// <param name="start">The start.</param>
        /// <param name="stop">The stop.</param>
        /// <param name="flags">The flags.</param>
        /// <param name="authorized">Set to a bool indicating whether the caller is authorized to view the information</param>
        /// <returns></returns>
        public static DataTable ListAsTable_DayPerRow(SqlConnection openConnection, 
            int employeeID, string fullName, DateTime start, DateTime stop, EmployeeTimeDayPerRowFlagEnum flags, out bool authorized)
        {
            DataTable ret;
            SqlParameter authorizedParam;
            // This overload can receive a null authorizedParam from servers below 132. A null
            // parameter is treated as authorized.
            using (IDataReader reader = ListAsDataReader_DayPerRow(openConnection, employeeID, start, stop, flags, out authorizedParam))
            {
                Hashtable extraColumns = new Hashtable();
                // Employee ID and name are added as constant columns on every row, because the
                // per-employee result set does not carry them.
                extraColumns["EmployeeID"] = employeeID;
                extraColumns["Employee"] = fullName;

                ret = WelleFen.Data.ConvertDataReaderToDataTable(reader, false, extraColumns);
            }
            // The @authorized output is read only after the using block disposes the reader.
            // SqlClient fills output parameters only once the reader is closed.
            authorized = authorizedParam == null || (bool)authorizedParam.Value;
            return ret;
        }
        /// <summary>
        /// Lists as table day per row.
        /// </summary>
        /// <param name="openConnection">The open connection.</param>
        /// <param name="batchID">The batch ID.</param>
        /// <param name="start">The start.</param>
        /// <param name="stop">The stop.</param>
        /// <param name="flags">The flags.</param>
        /// <param name="authorized">Set to a bool indicating whether the caller is authorized to view the information</param>
        /// <param name="employeeReturned">Set to the number of employees returned.</param>
        /// <returns></returns>
        public static DataTable ListAsTable_DayPerRow(SqlConnection openConnection, int batchID, DateTime start, DateTime stop, EmployeeTimeDayPerRowFlagEnum flags,
            out bool authorized, out int employeeReturned)
        {
            DataTable ret;
            SqlParameter authorizedParam;
            SqlParameter employeeReturnedParam;
            using (IDataReader reader = ListAsDataReader_DayPerRow(openConnection, batchID, start, stop, flags, out authorizedParam, out employeeReturnedParam))
            {
                ret = WelleFen.Data.ConvertDataReaderToDataTable(reader);
            }
            // Both outputs are read after the reader is disposed, for the same reason as the
            // single-employee overload.
            authorized = (bool)authorizedParam.Value;
            employeeReturned = (int)employeeReturnedParam.Value;
            // The batch result uses the column names EID and Full Name. They are renamed so that
            // both overloads of ListAsTable_DayPerRow return the same column names.
            ret.Columns["EID"].ColumnName = "EmployeeID";
            ret.Columns["Full Name"].ColumnName = "Employee";
            return ret;
        }

        /// <summary>
        /// Change all overtime in the specified duration to comp time based
        /// on the Employee.OTRateConversion and add flexible comp time if
        /// excess comp time has been earned.
        /// </summary>
        /// <param name="openConnection">The open connection.</param>
		///<param name="batchID">The batch id.</param>
        /// <param name="start">The start.</param>
        /// <param name="stop">The stop.</param>
        /// <returns>The number of seconds changed.</returns>
        public static int ChangeOTtoComp2(SqlConnection openConnection, int batchID, DateTime start, DateTime stop)
        {
            // Batch-wide conversion needs server version 223, while the per-employee form needs
            // only 216. Older servers convert nothing and report 0 seconds.
            if (Company.GetServerVersion(openConnection) < 223)
            {
                return 0;
            }
            SqlCommand command = WelleFen.Data.CreateSqlCommand("spEmployeeTimeChangeOTtoComp", openConnection);

            // All four public overloads share MyChangeOTtoComp and differ only in whether
            // @batch_id or @employee_id identifies the target.
            return MyChangeOTtoComp(command, "@batch_id", batchID, start, stop);
        }
        /// <summary>
        /// Change all overtime in the specified duration to comp time based
        /// on the WellaRia.Employee.OTRateConversion and add flexible comp time if
        /// excess comp time has been earned.
        /// </summary>
        /// <param name="transaction">The transaction.</param>
        /// <param name="batchID">The batch id.</param>
        /// <param name="start">The start.</param>
        /// <param name="stop">The stop.</param>
        /// <returns>The number of seconds changed.</returns>
        public static int ChangeOTtoComp2(SqlTransaction transaction, int batchID, DateTime start, DateTime stop)
        {
            if (Company.GetServerVersion(transaction) < 223)
            {
                return 0;
            }
            SqlCommand command = WelleFen.Data.CreateSqlCommand("spEmployeeTimeChangeOTtoComp", transaction);

            return MyChangeOTtoComp(command, "@batch_id", batchID, start, stop);
        }
        /// <summary>
        /// Change all overtime in the specified duration to comp time based
        /// on the WellaRia.Employee.OTRateConversion and add flexible comp time if
        /// excess comp time has been earned.
        /// </summary>
        /// <param name="openConnection">The open connection.</param>
        /// <param name="employeeID">The employee id.</param>
        /// <param name="start">The start.</param>
        /// <param name="stop">The stop.</param>
        /// <returns>The number of seconds changed.</returns>
        public static int ChangeOTtoComp(SqlConnection openConnection, int employeeID, DateTime start, DateTime stop)
        {
            if (Company.GetServerVersion(openConnection) < 216)
            {
                return 0;
            }
            SqlCommand command = WelleFen.Data.CreateSqlCommand("spEmployeeTimeChangeOTtoComp", openConnection);

            return MyChangeOTtoComp(command, "@employee_id", employeeID, start, stop);
        }
         /// <summary>
        /// Change all overtime in the specified duration to comp time based
        /// on the WellaRia.Employee.OTRateConversion and add flexible comp time if
        /// excess comp time has been earned.
        /// </summary>
        /// <param name="transaction">The transaction.</param>
        /// <param name="employeeID">The employee ID.</param>
        /// <param name="start">The start.</param>
        /// <param name="stop">The stop.</param>
        /// <returns>>The number of seconds changed.</returns>
        public static int ChangeOTtoComp(SqlTransaction transaction, int employeeID, DateTime start, DateTime stop)
        {
            if (Company.GetServerVersion(transaction) < 216)
            {
                return 0;
            }
            SqlCommand command = WelleFen.Data.CreateSqlCommand("spEmployeeTimeChangeOTtoComp", transaction);

            return MyChangeOTtoComp(command, "@employee_id", employeeID, start, stop);
        }
        /// <summary>
        /// Change all overtime in the specified duration to comp time based
        /// on the WellaRia.Employee.OTRateConversion and add flexible comp time if
        /// excess comp time has been earned.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="idParam">The id param.</param>
        /// <param name="id">The id.</param>
        /// <param name="start">The start.</param>
        /// <param name="stop">The stop.</param>
        /// <returns>The number of seconds changed.</returns>
        private static int MyChangeOTtoComp(SqlCommand command, string idParam, int id, DateTime start, DateTime stop)
        {
            SqlParameterCollection parameters = command.Parameters;
            // The caller chooses the parameter name, so exactly one of @batch_id and @employee_id
            // is sent and the procedure must treat the other as absent.
            parameters.Add(idParam, SqlDbType.Int).Value = id;
            parameters.Add("@start_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(start);
            parameters.Add("@stop_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(stop);
            SqlParameter retParam = parameters.Add("@seconds_changed", SqlDbType.Int);
            retParam.Direction = ParameterDirection.Output;
            command.ExecuteNonQuery();
            return (int)retParam.Value;
        }
        /// <summary>
        /// Copy all time and all leave earnings to one pay period from another.
        /// </summary>
        /// <param name="openConnection">The open connection.</param>
        /// <param name="employeeID">The employee ID.</param>
        /// <param name="sourceStart">The start of the period to copy from.</param>
        /// <param name="sourceStop">The stop of the period to copy from.</param>
        /// <param name="targetStart">The start of the period to copy to.</param>
        /// <param name="source">A string to record in the Source column of every copied row.</param>
        /// <returns>The number of rows copied.</returns>
        public static int CopyPrevious(SqlConnection openConnection, int employeeID, DateTime sourceStart, DateTime sourceStop, DateTime targetStart, string source)
        {
            return MyCopyPrevious(WelleFen.Data.CreateSqlCommand("spEmployeeTimeCopyPrevious", openConnection),Company.GetServerVersion(openConnection), employeeID, sourceStart, sourceStop, targetStart, source);
        }
        /// <summary>
        /// Copies the previous.
        /// </summary>
        /// <param name="transaction">The transaction.</param>
        /// <param name="employeeID">The employee ID.</param>
        /// <param name="sourceStart">The start of the period to copy from.</param>
        /// <param name="sourceStop">The stop of the period to copy from.</param>
        /// <param name="targetStart">The start of the period to copy to.</param>
        /// <param name="source">A string to record in the Source column of every copied row.</param>
        /// <returns>The number of rows copied.</returns>
        public static int CopyPrevious(SqlTransaction transaction, int employeeID, DateTime sourceStart, DateTime sourceStop, DateTime targetStart, string source)
        {
            return MyCopyPrevious(WelleFen.Data.CreateSqlCommand("spEmployeeTimeCopyPrevious", transaction), Company.GetServerVersion(transaction), employeeID, sourceStart, sourceStop, targetStart, source);
        }
        /// <summary>
        /// Copies the previous.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="version">The version.</param>
        /// <param name="employeeID">The employee ID.</param>
        /// <param name="sourceStart">The start of the period to copy from.</param>
        /// <param name="sourceStop">The stop of the period to copy from.</param>
        /// <param name="targetStart">The start of the period to copy to.</param>
        /// <param name="source">A string to record in the Source column of every copied row.</param>
        /// <returns>The number of rows copied.</returns>
        private static int MyCopyPrevious(SqlCommand command, 
            int version, int employeeID, DateTime sourceStart, DateTime sourceStop, DateTime targetStart, string source)
        {
            // The version check is made here rather than in the public overloads, so both the
            // connection and transaction forms return 0 rows copied on servers below 229.
            if (version < 229)
            {
                return 0;
            }
            SqlParameterCollection parameters = command.Parameters;
            parameters.Add("@employee_id", SqlDbType.Int).Value = employeeID;
            parameters.Add("@source_start_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(sourceStart);
            parameters.Add("@source_stop_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(sourceStop);
            parameters.Add("@target_start_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(targetStart);
            // @source is a VarChar of 50, so a longer source string is cut off or rejected by
            // SqlClient, depending on its handling of oversize values.
            parameters.Add("@source", SqlDbType.VarChar, 50).Value = source;
            SqlParameter rowsParam = parameters.Add("@rows", SqlDbType.Int);
            rowsParam.Direction = ParameterDirection.Output;
            command.ExecuteNonQuery();
            return (int)rowsParam.Value;
        }
        /// <summary>
        /// Records that the employee has submitted timecards for the time period.
        /// This is used for the payroll export each day of the time period.
        /// </summary>
        /// <param name="openConnection">The open connection.</param>
        /// <param name="employeeID">The employee ID.</param>
        /// <param name="start">The start.</param>
        /// <param name="stop">The stop.</param>
        public static void RecordSubmission(SqlConnection openConnection, int employeeID, DateTime start, DateTime stop)
        {
            // Servers below version 234 have no spEmployeeTimeSubmit, so submissions are silently
            // not recorded there.
            if (Company.GetServerVersion(openConnection) < 234)
            {
                return;
            }
            SqlCommand command = WelleFen.Data.CreateSqlCommand("spEmployeeTimeSubmit", openConnection);
            SqlParameterCollection parameters = command.Parameters;
            parameters.Add("@employee_id", SqlDbType.Int).Value = employeeID;
            parameters.Add("@start_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(start);
            parameters.Add("@stop_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(stop);
            command.ExecuteNonQuery();
        }
        /// <summary>
        /// Lists as data reader.
        /// </summary>
        /// <param name="openConnection">The open connection.</param>
        /// <param name="batchID">The batch ID.</param>
        /// <param name="start">The start.</param>
        /// <param name="stop">The stop.</param>
        /// <param name="flags">The flags.</param>
        /// <param name="authorizedParam">Return SQL parameter to contain whether the caller is authorized to view the information</param>
        /// <returns></returns>
        public static IDataReader ListAsDataReader_DayPerRow(SqlConnection openConnection, int batchID, DateTime start, DateTime stop, EmployeeTimeDayPerRowFlagEnum flags,
            out SqlParameter authorizedParam, out SqlParameter employeeReturnedParam)
        {
            int serverVersion = Company.GetServerVersion(openConnection);
            // The batch form of spEmployeeTimeList3 exists only from server version 231. Unlike
            // most gates in this class, it throws instead of returning an empty result, because
            // the caller expects a reader.
            if (serverVersion < 231)
            {
                throw new ApplicationException("Call to spEmployeeTimeList3 with a batch is not supported in server versions < 231");
            }
            SqlCommand command = WelleFen.Data.CreateSqlCommand("spEmployeeTimeList3", openConnection);
            SqlParameterCollection parameters = command.Parameters;

            parameters.Add("@batch_id", SqlDbType.Int).Value = batchID;
            parameters.Add("@start_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(start);
            parameters.Add("@stop_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(stop);
            parameters.Add("@flags", SqlDbType.Int).Value = (int)flags;
            authorizedParam = parameters.Add("@authorized", SqlDbType.Bit);
            authorizedParam.Direction = ParameterDirection.Output;
            // @employees_returned is read by the caller after the reader closes. It reports how
            // many employees the batch listing covered.
            employeeReturnedParam = parameters.Add("@employees_returned", SqlDbType.Int);
            employeeReturnedParam.Direction = ParameterDirection.Output;

            return WelleFen.Data.ExecuteReaderRetryDeadlock(command);
        }
        /// <summary>
        /// Lists as data reader.
        /// </summary>
        /// <param name="openConnection">The open connection.</param>
        /// <param name="employeeID">The employee ID.</param>
        /// <param name="start">The start.</param>
        /// <param name="stop">The stop.</param>
        /// <param name="flags">The flags.</param>
        /// <param name="authorizedParam">Return SQL parameter to contain whether the caller is authorized to view the information</param>
        /// <returns></returns>
        public static IDataReader ListAsDataReader_DayPerRow(SqlConnection openConnection,
            int employeeID, DateTime start, DateTime stop, EmployeeTimeDayPerRowFlagEnum flags, out SqlParameter authorizedParam)
        {
            int serverVersion = Company.GetServerVersion(openConnection);
            SqlCommand command = WelleFen.Data.CreateSqlCommand("spEmployeeTimeList3", openConnection);
            SqlParameterCollection parameters = command.Parameters;

            parameters.Add("@employee_id", SqlDbType.Int).Value = employeeID;
            parameters.Add("@start_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(start);
            parameters.Add("@stop_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(stop);
            // @flags and @authorized exist only from server version 132. Below that,
            // authorizedParam is null, and callers must treat null as authorized, as
            // ListAsHourlyTimecard does.
            if (serverVersion >= 132)
            {
                parameters.Add("@flags", SqlDbType.Int).Value = (int)flags;
                authorizedParam = parameters.Add("@authorized", SqlDbType.Bit);
                authorizedParam.Direction = ParameterDirection.Output;
            }
            else
            {
                authorizedParam = null;
            }

            return WelleFen.Data.ExecuteReaderRetryDeadlock(command);
        }
		/// <summary>
		/// If you read a row where the "Pending" column is true, call this function.
		/// It then returns true if the timecard is pending, or false if the timecard
		/// either Approved or Ignored by the employee..
		/// </summary>
		/// <param name="reader">The reader.</param>
		/// <param name="statusID">The status ID.</param>
		/// <param name="pendingOrdinal">The pending ordinal.</param>
		/// <param name="statusIDordinal">The status IDordinal.</param>
		/// <returns></returns>
		private static bool GetPendingStatus(IDataReader reader, out EmployeeTimeStatusEnum statusID, int pendingOrdinal, int statusIDordinal)
        {
            // Pending is read from its own column even when StatusID is present, and that value is
            // what is returned.
            bool pending = reader.GetBoolean(pendingOrdinal);
            // A negative ordinal means the result has no StatusID column for this slot. The status
            // is then derived from the Pending bit alone: pending maps to Pending, otherwise
            // Approved.
            if (statusIDordinal >= 0)
            {
                statusID = (EmployeeTimeStatusEnum) reader.GetInt32(statusIDordinal);
            }
            else if (pending)
            {
                statusID = EmployeeTimeStatusEnum.Pending;
            }
            else
            {
                statusID = EmployeeTimeStatusEnum.Approved;
            }
            return pending;
        }
        /// <summary>
        /// Lists as hourly timecard.
        /// </summary>
        /// <param name="openConnection">The open connection.</param>
        /// <param name="employeeID">The employee ID.</param>
        /// <param name="start">The start.</param>
        /// <param name="stop">The stop.</param>
        /// <param name="flags">The flags.</param>
        /// <param name="authorized">if set to <c>true</c> [authorized].</param>
        /// <returns></returns>
        public static TimecardHourlyRow[] ListAsHourlyTimecard(SqlConnection openConnection, int employeeID, DateTime start, DateTime stop, 
            EmployeeTimeDayPerRowFlagEnum flags, out bool authorized)
        {

            int serverVersion = Company.GetServerVersion(openConnection);
            SqlParameter authorizedParam;
            ArrayList rowlist = new ArrayList();
            using (IDataReader reader = ListAsDataReader_DayPerRow(openConnection, employeeID, start, stop, flags, out authorizedParam))
            {
                int dateOrdinal = reader.GetOrdinal("Date");
                // Data.GetOrdinal with false yields -1, so each hour column read below falls back
                // to 0 when the server version predates that column.
                int otHourOrdinal = Data.GetOrdinal(reader, "OT Hours", serverVersion >= 145);
                int nonotHourOrdinal = Data.GetOrdinal(reader, "NonOT Hours", serverVersion >= 145);
				int X2HourOrdinal = Data.GetOrdinal(reader, "X2 Hours", serverVersion >= 199);
                int totalPaidHourOrdinal = Data.GetOrdinal(reader, "Total Paid Hours", serverVersion >= 145);
                int pendingTimecardHourOrdinal = Data.GetOrdinal(reader, "Pending Timecard Hours", serverVersion >= 145);
                int pendingPaidLeaveHourOrdinal = Data.GetOrdinal(reader, "Pending Paid Leave Hours", serverVersion >= 145);
                int paidLeaveHourOrdinal = Data.GetOrdinal(reader, "Paid Leave Hours", serverVersion >= 145);
                int unpaidLeaveHourOrdinal = Data.GetOrdinal(reader, "Unpaid Leave Hours", serverVersion >= 145);
                int holidayHourOrdinal = Data.GetOrdinal(reader, "Holiday Hours", serverVersion >= 145);
				int projectIDOrdinal = Data.GetOrdinal(reader, "ProjectID1", serverVersion >= 206);
                int project2IDOrdinal = Data.GetOrdinal(reader, "ProjectID2", serverVersion >= 206);
                int project3IDOrdinal = Data.GetOrdinal(reader, "ProjectID3", serverVersion >= 206);

                int inOrdinal = reader.GetOrdinal("In1");
                int outOrdinal = reader.GetOrdinal("Out1");
                int hoursOrdinal = reader.GetOrdinal("Hours1");
                int originalItemIDOrdinal = reader.GetOrdinal("OriginalTimeItemID1");
                int changedOrdinal = reader.GetOrdinal("Changed1");
                int pendingOrdinal = reader.GetOrdinal("Pending1");

                int inOrdinal2 = reader.GetOrdinal("In2");
                int outOrdinal2 = reader.GetOrdinal("Out2");
                int hoursOrdinal2 = reader.GetOrdinal("Hours2");
                int originalItemIDOrdinal2 = reader.GetOrdinal("OriginalTimeItemID2");
                int changedOrdinal2 = reader.GetOrdinal("Changed2");
                int pendingOrdinal2 = reader.GetOrdinal("Pending2");

                int inOrdinal3 = reader.GetOrdinal("In3");
                int outOrdinal3 = reader.GetOrdinal("Out3");
                int hoursOrdinal3 = reader.GetOrdinal("Hours3");
                int originalItemIDOrdinal3 = reader.GetOrdinal("OriginalTimeItemID3");
                int changedOrdinal3 = reader.GetOrdinal("Changed3");
                int pendingOrdinal3 = reader.GetOrdinal("Pending3");

                // The fourth and fifth in/out pairs exist only from server version 221. Their
                // ordinals stay -1 below that, and their cells are left untouched.
                int inOrdinal4 = -1;
                int outOrdinal4 = -1;
                int hoursOrdinal4 = -1;
                int originalItemIDOrdinal4 = -1;
                int changedOrdinal4 = -1;
                int pendingOrdinal4 = -1;
                int statusIDOrdinal4 = -1;
                int projectIDOrdinal4 = -1;
                if (serverVersion >= 221)
                {
                    inOrdinal4 = reader.GetOrdinal("In4");
                    outOrdinal4 = reader.GetOrdinal("Out4");
                    hoursOrdinal4 = reader.GetOrdinal("Hours4");
                    originalItemIDOrdinal4 = reader.GetOrdinal("OriginalTimeItemID4");
                    changedOrdinal4 = reader.GetOrdinal("Changed4");
                    pendingOrdinal4 = reader.GetOrdinal("Pending4");
                    statusIDOrdinal4 = reader.GetOrdinal("StatusID4");
                    projectIDOrdinal4 = reader.GetOrdinal("ProjectID4");
                }
                int inOrdinal5 = -1;
                int outOrdinal5 = -1;
                int hoursOrdinal5 = -1;
                int originalItemIDOrdinal5 = -1;
                int changedOrdinal5 = -1;
                int pendingOrdinal5 = -1;
                int statusIDOrdinal5 = -1;
                int projectIDOrdinal5 = -1;
                if (serverVersion >= 221)
                {
                    inOrdinal5 = reader.GetOrdinal("In5");
                    outOrdinal5 = reader.GetOrdinal("Out5");
                    hoursOrdinal5 = reader.GetOrdinal("Hours5");
                    originalItemIDOrdinal5 = reader.GetOrdinal("OriginalTimeItemID5");
                    changedOrdinal5 = reader.GetOrdinal("Changed5");
                    pendingOrdinal5 = reader.GetOrdinal("Pending5");
                    statusIDOrdinal5 = reader.GetOrdinal("StatusID5");
                    projectIDOrdinal5 = reader.GetOrdinal("ProjectID5");
                }
                // StatusID1 to 3 appear from server version 144, but some servers at that level
                // still omit them. A missing column is caught, and all three fall back to -1
                // together, so status comes from the Pending bits.
                int statusIDOrdinal1 = -1;
                int statusIDOrdinal2 = -1;
                int statusIDOrdinal3 = -1;
                if (serverVersion >= 144)
                {
                    try
                    {
                        statusIDOrdinal1 = reader.GetOrdinal("StatusID1");
                        statusIDOrdinal2 = reader.GetOrdinal("StatusID2");
                        statusIDOrdinal3 = reader.GetOrdinal("StatusID3");
                    }
                    catch
                    {
                        statusIDOrdinal1 = -1;
                        statusIDOrdinal2 = -1;
                        statusIDOrdinal3 = -1;
                    }
                }

                EmployeeTimeStatusEnum statusID;

				// Each reader row is one day. Its five in/out pairs map to Cells 0–9 as in then
				// out, with Hours[0..4] holding each pair's hours.
				while (reader.Read())
				{
					TimecardHourlyRow row = new TimecardHourlyRow();

					row.Date = reader.GetDateTime(dateOrdinal);
                    if (otHourOrdinal >= 0)
                    {
                        row.OTHrs = reader.GetDecimal(otHourOrdinal);
                    }
                    else
                    {
                        row.OTHrs = 0;
                    }
					if (X2HourOrdinal >= 0)
					{
						row.X2Hrs = reader.GetDecimal(X2HourOrdinal);
					}
					else
					{
						row.X2Hrs = 0;
					}
                    if (nonotHourOrdinal >= 0)
                    {
                        row.NonOTHrs = reader.GetDecimal(nonotHourOrdinal);
                    }
                    else
                    {
                        row.NonOTHrs = 0;
                    }
                    if (totalPaidHourOrdinal >= 0)
                    {
                        row.TotalPaidHrs = reader.GetDecimal(totalPaidHourOrdinal);
                    }
                    else
                    {
                        row.TotalPaidHrs = 0;
                    }
                    if (paidLeaveHourOrdinal >= 0)
                    {
                        row.PaidLeaveHrs = reader.GetDecimal(paidLeaveHourOrdinal);
                    }
                    else
                    {
                        row.PaidLeaveHrs = 0;
                    }
                    if (unpaidLeaveHourOrdinal >= 0)
                    {
                        row.UnpaidLeaveHrs = reader.GetDecimal(unpaidLeaveHourOrdinal);
                    }
                    else
                    {
                        row.UnpaidLeaveHrs = 0;
                    }
                    if (holidayHourOrdinal >= 0)
                    {
                        row.HolidayHrs = reader.GetDecimal(holidayHourOrdinal);
                    }
                    else
                    {
                        row.HolidayHrs = 0;
                    }
                    if (pendingPaidLeaveHourOrdinal >= 0)
                    {
                        row.PendingPaidLeaveHrs = reader.GetDecimal(pendingPaidLeaveHourOrdinal);
                    }
                    else
                    {
                        row.PendingPaidLeaveHrs = 0;
                    }
                    if (pendingTimecardHourOrdinal >= 0)
                    {
                        row.PendingTimeHrs = reader.GetDecimal(pendingTimecardHourOrdinal);
                    }
                    else
                    {
                        row.PendingTimeHrs = 0;
                    }

					// The pending flag is read before any reader.IsDBNull() check on the row.
                    NullableInt projectID;
					bool pending = GetPendingStatus(reader, out statusID, pendingOrdinal, statusIDOrdinal1);

					// Hours are read unconditionally, so the procedure must return a non-null
					// decimal for every pair even when the punch is blank.
					row.Hours[0] = reader.GetDecimal(hoursOrdinal);
                    if (projectIDOrdinal >= 0)
                    {
                        projectID = NullableInt.Reader(reader, projectIDOrdinal);
                    }
                    else
                    {
                        projectID = NullableInt.Null;
                    }
                    bool changed = reader.GetBoolean(changedOrdinal);
                    // A null In marks the cell blank but keeps pending, status and project, so an
                    // empty slot still shows which state it would fall into.
                    if (reader.IsDBNull(inOrdinal))
                    {
                        row.Cells[0].SetBlank(row.Date, pending, statusID, projectID);
                    }
                    else
                    {
                        // In and Out cells of the same pair share the pair's OriginalTimeItemID,
                        // because both ends belong to one time entry.
                        row.Cells[0].ItemID = NullableInt.Reader(reader, originalItemIDOrdinal);
    					row.Cells[0].SetTime(row.Date, reader.GetDateTime(inOrdinal), changed, pending, statusID, projectID);
                    }
					if (reader.IsDBNull(outOrdinal))
					{
                        row.Cells[1].SetBlank(row.Date, pending, statusID, projectID);
					}
					else
					{
                        row.Cells[1].ItemID = NullableInt.Reader(reader, originalItemIDOrdinal);
						row.Cells[1].SetTime(row.Date, reader.GetDateTime(outOrdinal), changed, pending, statusID, projectID);
					}

					pending = GetPendingStatus(reader, out statusID, pendingOrdinal2, statusIDOrdinal2);
					changed = reader.GetBoolean(changedOrdinal2);
                    if (project2IDOrdinal >= 0)
                    {
                        projectID = NullableInt.Reader(reader, project2IDOrdinal);
                    }
                    else
                    {
                        projectID = NullableInt.Null;
                    }
					row.Hours[1] = reader.GetDecimal(hoursOrdinal2);
					if (reader.IsDBNull(inOrdinal2))
					{
                        row.Cells[2].SetBlank(row.Date, pending, statusID, projectID);
					}
					else
					{
						row.Cells[2].ItemID = NullableInt.Reader(reader, originalItemIDOrdinal2);
						row.Cells[2].SetTime(row.Date, reader.GetDateTime(inOrdinal2), changed, pending, statusID, projectID);
					}
					if (reader.IsDBNull(outOrdinal2))
					{
                        row.Cells[3].SetBlank(row.Date, pending, statusID, projectID);
					}
					else
					{
						row.Cells[3].ItemID = NullableInt.Reader(reader, originalItemIDOrdinal2);
						row.Cells[3].SetTime(row.Date, reader.GetDateTime(outOrdinal2), changed, pending, statusID, projectID);
					}

					pending = GetPendingStatus(reader, out statusID, pendingOrdinal3, statusIDOrdinal3);
					changed = reader.GetBoolean(changedOrdinal3);
                    if (project3IDOrdinal >= 0)
                    {
                        projectID = NullableInt.Reader(reader, project3IDOrdinal);
                    }
                    else
                    {
                        projectID = NullableInt.Null;
                    }
					row.Hours[2] = reader.GetDecimal(hoursOrdinal3);
                    if (reader.IsDBNull(inOrdinal3))
                    {
                        row.Cells[4].SetBlank(row.Date, pending, statusID, projectID);
                    }
                    else
                    {
                        row.Cells[4].ItemID = NullableInt.Reader(reader, originalItemIDOrdinal3);
                        row.Cells[4].SetTime(row.Date, reader.GetDateTime(inOrdinal3), changed, pending, statusID, projectID);
                    }
                    if (reader.IsDBNull(outOrdinal3))
                    {
                        row.Cells[5].SetBlank(row.Date, pending, statusID, projectID);
                    }
                    else
                    {
                        row.Cells[5].ItemID = NullableInt.Reader(reader, originalItemIDOrdinal3);
                        row.Cells[5].SetTime(row.Date, reader.GetDateTime(outOrdinal3), changed, pending, statusID, projectID);
                    }

                    // Pairs four and five are processed only when their ordinals were resolved.
                    // Their cells otherwise keep whatever TimecardHourlyRow set them to at
                    // construction.
                    if (pendingOrdinal4 >= 0)
                    {
                        pending = GetPendingStatus(reader, out statusID, pendingOrdinal4, statusIDOrdinal4);
                        changed = reader.GetBoolean(changedOrdinal4);
                        if (projectIDOrdinal4 >= 0)
                        {
                            projectID = NullableInt.Reader(reader, projectIDOrdinal4);
                        }
                        else
                        {
                            projectID = NullableInt.Null;
                        }
                        row.Hours[3] = reader.GetDecimal(hoursOrdinal4);
                        if (reader.IsDBNull(inOrdinal4))
                        {
                            row.Cells[6].SetBlank(row.Date, pending, statusID, projectID);
                        }
                        else
                        {
                            row.Cells[6].ItemID = NullableInt.Reader(reader, originalItemIDOrdinal4);
                            row.Cells[6].SetTime(row.Date, reader.GetDateTime(inOrdinal4), changed, pending, statusID, projectID);
                        }
                        if (reader.IsDBNull(outOrdinal4))
                        {
                            row.Cells[7].SetBlank(row.Date, pending, statusID, projectID);
                        }
                        else
                        {
                            row.Cells[7].ItemID = NullableInt.Reader(reader, originalItemIDOrdinal4);
                            row.Cells[7].SetTime(row.Date, reader.GetDateTime(outOrdinal4), changed, pending, statusID, projectID);
                        }
                    }
                    if (pendingOrdinal5 >= 0)
                    {
                        pending = GetPendingStatus(reader, out statusID, pendingOrdinal5, statusIDOrdinal5);
                        changed = reader.GetBoolean(changedOrdinal5);
                        if (projectIDOrdinal5 >= 0)
                        {
                            projectID = NullableInt.Reader(reader, projectIDOrdinal5);
                        }
                        else
                        {
                            projectID = NullableInt.Null;
                        }
                        row.Hours[4] = reader.GetDecimal(hoursOrdinal5);
                        if (reader.IsDBNull(inOrdinal5))
                        {
                            row.Cells[8].SetBlank(row.Date, pending, statusID, projectID);
                        }
                        else
                        {
                            row.Cells[8].ItemID = NullableInt.Reader(reader, originalItemIDOrdinal5);
                            row.Cells[8].SetTime(row.Date, reader.GetDateTime(inOrdinal5), changed, pending, statusID, projectID);
                        }
                        if (reader.IsDBNull(outOrdinal5))
                        {
                            row.Cells[9].SetBlank(row.Date, pending, statusID, projectID);
                        }
                        else
                        {
                            row.Cells[9].ItemID = NullableInt.Reader(reader, originalItemIDOrdinal5);
                            row.Cells[9].SetTime(row.Date, reader.GetDateTime(outOrdinal5), changed, pending, statusID, projectID);
                        }
                    }
						
					rowlist.Add(row);
				}
			}
			// A null authorizedParam means a server older than 132, which has no authorization
			// output. Such callers are treated as authorized.
			if (authorizedParam == null)
			{
				authorized = true;
			}
			else
			{
				authorized = (bool)authorizedParam.Value;
			}
			// ArrayList.ToArray with the element type gives a typed array. An empty range yields a
			// zero-length array, not null.
			return (TimecardHourlyRow[]) rowlist.ToArray(typeof(TimecardHourlyRow));
		}

        /// <summary>
        /// Listes the exceptions as table.
        /// </summary>
        /// <param name="openConnection">The open connection.</param>
        /// <param name="batchID">The batch ID.</param>
        /// <param name="start">The start.</param>
        /// <param name="stop">The stop.</param>
        /// <param name="exceptionFilterMask">The exception filter mask.</param>
        /// <returns></returns>
        public static DataTable ListExceptionsAsTable(SqlConnection openConnection, int batchID, DateTime start, DateTime stop, int exceptionFilterMask)
        {
            SqlCommand command = WelleFen.Data.CreateSqlCommand("spEmployeeTimeExceptions2", openConnection);

            command.Parameters.Add("@batch_id", SqlDbType.Int).Value = batchID;
            command.Parameters.Add("@start_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(start);
            command.Parameters.Add("@stop_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(stop);
            command.Parameters.Add("@exception_filter_mask", SqlDbType.Int).Value = exceptionFilterMask;

            using (IDataReader reader = command.ExecuteReader())
            {
                return WelleFen.Data.ConvertDataReaderToDataTable(reader);
            }
        }

        /// <summary>Summarizes the by group V95.</summary>
        /// <returns></returns>
        public static DataTable SummarizeByGroupAsTableV95(SqlConnection openConnection, int batchID, ref DateTime startDate,
            TimecardReportRowGroupByEnum rowGroupBy, TimecardReportColumnGroupByEnum columnGroupBy, int workWeek,
            int workWeekYear, int leaveTypeMask, int timeTypeMask, bool includePendingTime, out bool authorized)
        {
            int serverVersion = Company.GetServerVersion(openConnection);
            SqlCommand command = WelleFen.Data.CreateSqlCommand("spEmployeeTimeCalculateFilter2", openConnection);

            command.Parameters.Add("@batch_id", SqlDbType.Int).Value = batchID;
            // @group_by takes the column grouping and @row_group_by the row grouping. The enums
            // are passed boxed, so SqlClient converts them to SmallInt by their numeric values.
            command.Parameters.Add("@group_by", SqlDbType.SmallInt).Value = columnGroupBy;
            command.Parameters.Add("@work_week", SqlDbType.Int).Value = workWeek;
            command.Parameters.Add("@work_week_year", SqlDbType.Int).Value = workWeekYear;
            SqlParameter startDateParam = command.Parameters.Add("@start_date", SqlDbType.DateTime);
            // The start date is clamped into SQL Server's DateTime range before sending, so
            // DateTime.MinValue and similar values do not fail parameter conversion.
            startDateParam.Value = NullableDate.BoundForSQLServer(startDate);

            // @start_date is InputOutput because the procedure may move the start of the range,
            // for example to a work-week boundary. The adjusted value is handed back through the
            // ref argument.
            startDateParam.Direction = ParameterDirection.InputOutput;
            command.Parameters.Add("@time_type_mask", SqlDbType.Int).Value = timeTypeMask;
            command.Parameters.Add("@leave_type_mask", SqlDbType.Int).Value = leaveTypeMask;
            command.Parameters.Add("@include_pending_time", SqlDbType.Bit).Value = includePendingTime;

            command.Parameters.Add("@row_group_by", SqlDbType.SmallInt).Value = rowGroupBy;

            SqlParameter authorizedRet = command.Parameters.Add("@authorized", SqlDbType.Bit);
            authorizedRet.Direction = ParameterDirection.Output;
            DataTable ret;
            try
            {
                using (IDataReader reader = command.ExecuteReader())
                {
                    ret = WelleFen.Data.ConvertDataReaderToDataTable(reader);
                }
            }
            catch (Exception ex)
            {
                // On failure, the command text and parameters are attached to the message, and the
                // original exception is kept as the inner exception.
                string newDescription = Debug.AddDescriptionToException(command, ex);
                throw new ApplicationException(newDescription, ex);
            }
            // startDate and authorized are read only after the reader is disposed, when SqlClient
            // has filled the output parameters. They are not reached if the call threw.
            startDate = (DateTime)startDateParam.Value;
            authorized = (bool)authorizedRet.Value;
            return ret;
        }
        /// <summary>
        /// Summarizes the by group as table.
        /// </summary>
        /// <param name="openConnection">The open connection.</param>
        /// <param name="batchID">The batch ID.</param>
        /// <param name="startDate">The start of range may change.</param>
        /// <param name="rowGroupBy">The row group by.</param>
        /// <param name="columnGroupBy">The column group by.</param>
        /// <param name="workWeek">The work week.</param>
        /// <param name="workWeekYear">The work week year.</param>
        /// <param name="leaveTypeMask">The leave type mask.</param>
        /// <param name="timeTypeMask">The time type mask.</param>
        /// <param name="includePendingTime">if set to <c>true</c> [include pending time].</param>
        /// <returns></returns>
        public static DataTable SummarizeByGroupAsTable(
            SqlConnection openConnection, int batchID, ref DateTime startDate,
            TimecardReportRowGroupByEnum rowGroupBy, TimecardReportColumnGroupByEnum columnGroupBy,
            int workWeek, int workWeekYear, int leaveTypeMask, int timeTypeMask, bool includePendingTime)
		{
            int serverVersion = Company.GetServerVersion(openConnection);
            SqlCommand command = WelleFen.Data.CreateSqlCommand("spEmployeeTimeCalculateFilter", openConnection);

			command.Parameters.Add("@batch_id", SqlDbType.Int).Value = batchID;
			command.Parameters.Add("@group_by", SqlDbType.SmallInt).Value = columnGroupBy;
            command.Parameters.Add("@work_week", SqlDbType.Int).Value = workWeek;
            command.Parameters.Add("@work_week_year", SqlDbType.Int).Value = workWeekYear;
			SqlParameter startDateParam = command.Parameters.Add("@start_date", SqlDbType.DateTime);
            startDateParam.Value = WelleFen.NullableDate.BoundForSQLServer(startDate);

            // Servers at version 92 or below accept none of the filter parameters and do not
            // return an adjusted start date. startDate is then left unchanged.
            if (serverVersion > 92)
            {
                startDateParam.Direction = ParameterDirection.InputOutput;
                command.Parameters.Add("@time_type_mask", SqlDbType.Int).Value = timeTypeMask;
                command.Parameters.Add("@leave_type_mask", SqlDbType.Int).Value = leaveTypeMask;
                command.Parameters.Add("@include_pending_time", SqlDbType.Bit).Value = includePendingTime;
            }

            DataTable ret;
			using (IDataReader reader = command.ExecuteReader())
			{
				ret = WelleFen.Data.ConvertDataReaderToDataTable(reader);
			}

            // This matches the earlier version check. Reading startDateParam.Value on an older
            // server would just return the input value.
            if (serverVersion > 92)
            {
                startDate = (DateTime)startDateParam.Value;
            }

			return ret;
		}
        /// <summary>
        /// Approves all pending timecards in the specified time range and for all
        /// employees in the specified batch.
        /// </summary>
        /// <param name="openConnection">The open connection.</param>
        /// <param name="batchID">The batch ID..</param>
        /// <param name="start">The start.</param>
        /// <param name="stop">The stop.</param>
        /// <param name="authorized">if set to <c>true</c> [authorized].</param>
        public static void ApprovePendingV85(SqlConnection openConnection, int batchID, DateTime start, DateTime stop, out bool authorized)
		{
			SqlCommand command = WelleFen.Data.CreateSqlCommand("spEmployeeTimeApprovePending", openConnection);
			SqlParameterCollection parameters = command.Parameters;

			parameters.Add("@start_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(start);
			parameters.Add("@stop_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(stop);
			parameters.Add("@batch_id", SqlDbType.Int).Value = batchID;

			SqlParameter authorizedParm = parameters.Add("@authorized", SqlDbType.Bit);
			authorizedParm.Direction = ParameterDirection.Output;

			command.ExecuteNonQuery();
			// The procedure must always set @authorized. A DBNull here would make the cast throw.
			authorized = (bool) authorizedParm.Value;
		}
		/// <summary>
		/// Lists all time for all employees between specified dates (INclusive).
		/// </summary>
		/// <param name="openConnection">The open connection.</param>
		/// <param name="start">The start.</param>
		/// <param name="stop">The stop.</param>
		/// <returns></returns>
		public static EmployeeTimeSelect[] List(SqlConnection openConnection, DateTime start, DateTime stop)
		{
			// A null NullableInt employee ID lists time for all employees. Its .ID is passed as
			// @employee_id in MyList.
			return MyList(openConnection, new NullableInt(), start, stop);
		}
		/// <summary>
		/// Lists all time for the specified employee between specified dates (INclusive).
		/// </summary>
		/// <param name="openConnection">The open connection.</param>
		/// <param name="employeeID">The employee ID.</param>
		/// <param name="start">The start.</param>
		/// <param name="stop">The stop.</param>
		/// <returns></returns>
		public static EmployeeTimeSelect[] List(SqlConnection openConnection, int employeeID, DateTime start, DateTime stop)
		{
			return MyList(openConnection, new NullableInt(employeeID), start, stop);
		}

        /// <summary>
        /// Lists the specified employee times.
        /// </summary>
        /// <param name="openConnection">The open connection.</param>
        /// <param name="filter">The filter.</param>
        /// <returns></returns>
        public static EmployeeTimeSelect[] List(SqlConnection openConnection, EmployeeTimeFilter filter)
        {
            int serverVersion = Company.GetServerVersion(openConnection);
            SqlCommand command = WelleFen.Data.CreateSqlCommand("spEmployeeTimeList4", openConnection);
            SqlParameterCollection parameters = command.Parameters;
            // The filter adds every parameter itself, including version-dependent ones. Reading it
            // needs the connection for that.
            filter.FillParameters(openConnection, parameters, serverVersion);

            // The reader is handed to MyList, which closes it in its finally block.
            IDataReader reader = command.ExecuteReader();
            return MyList(reader, serverVersion);
        }

		/// <summary>
		/// Totals the time by day by batch.
		/// </summary>
		/// <param name="openConnection">The open connection.</param>
		/// <param name="batchID">The batch ID.</param>
		/// <param name="start">The start.</param>
		/// <param name="stop">The stop.</param>
		/// <param name="flags">The flags.</param>
		/// <param name="timeTypeMask">The time type mask.</param>
		/// <param name="roundDecimals">The round decimals.</param>
		/// <param name="authorized">if set to <c>true</c> [authorized].</param>
		/// <returns></returns>
		public static DataTable TotalTimeByDayForBatch(SqlConnection openConnection, 
            int batchID, DateTime start, DateTime stop, TimeTotalBatchOptionEnum flags, int timeTypeMask, int roundDecimals, out bool authorized)
		{
            DataTable ret = new DataTable("Table1");
            // Servers below version 132 lack spEmployeeTimeList5. An empty table with no columns
            // is returned, and the caller is treated as authorized.
            if (Company.GetServerVersion(openConnection) < 132)
            {
                authorized = true;
                return ret;
            }
            Hashtable employeeIDHash = new Hashtable();

            ArrayList currentRow = new ArrayList();
			string currentKey = "";
            bool firstPass = true;
            DataColumnCollection columns = ret.Columns;
            // The first two columns of every output row are EmployeeIDIsNull and Row. currentRow
            // below must always begin with these two values, in this order.
            DataColumn column = columns.Add("EmployeeIDIsNull", typeof(bool));
            column.AllowDBNull = false;
            column = columns.Add("Row", typeof(string));
            column.AllowDBNull = false;

            SqlCommand command = WelleFen.Data.CreateSqlCommand("spEmployeeTimeList5", openConnection);
            SqlParameterCollection parameters = command.Parameters;
            parameters.Add("@batch_id", SqlDbType.Int).Value = batchID;
            parameters.Add("@start_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(start);
            parameters.Add("@stop_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(stop);
            parameters.Add("@time_type_mask", SqlDbType.Int).Value = timeTypeMask;
            parameters.Add("@flags", SqlDbType.Int).Value = (int)flags;
            SqlParameter authorizedParam = parameters.Add("@authorized", SqlDbType.Bit);
            authorizedParam.Direction = ParameterDirection.Output;
            try
            {
                using (IDataReader reader = WelleFen.Data.ExecuteReaderRetryDeadlock(command))
                {
                    int rowOrdinal = reader.GetOrdinal("Row");
                    int eidOrdinal = reader.GetOrdinal("EmployeeID");
                    int dOrdinal = reader.GetOrdinal("D");
                    int firstOrdinal = reader.GetOrdinal("First Actual In");
                    int lastOrdinal = reader.GetOrdinal("Last Actual Out");
                    int secondsOrdinal = reader.GetOrdinal("Seconds");
                    int breakOrdinal = reader.GetOrdinal("Break Seconds");
                    int typeOrdinal = reader.GetOrdinal("TypeID");
                    int rowIDOrdinal = reader.GetOrdinal("RowID");
                    int isNullOrdinal = reader.GetOrdinal("EmployeeIDIsNull");
                    // The index numbers each group of columns. Column names take the form "1_zIn",
                    // "1_zHours" through "n_…", so entries with the same caption do not collide.
                    int index = 1;

                    NullableInt employeeID = NullableInt.Null;
                    ArrayList extraColumns = new ArrayList();
                    while (reader.Read())
                    {
                        string row = reader.GetString(rowOrdinal);
                        NullableDate date = NullableDate.Read(reader, dOrdinal);
                        NullableInt eid = NullableInt.Reader(reader, eidOrdinal);

                        NullableInt firstIn = NullableInt.Reader(reader, firstOrdinal);
                        NullableInt lastOut = NullableInt.Reader(reader, lastOrdinal);
                        NullableInt seconds = NullableInt.Reader(reader, secondsOrdinal);
                        NullableInt breakSeconds = NullableInt.Reader(reader, breakOrdinal);

                        string rowIDStr = reader.GetString(rowIDOrdinal);
                        int type = reader.GetInt32(typeOrdinal);
                        bool isEmployeeIDNull = reader.GetBoolean(isNullOrdinal);
                        DataRow existingRow;

                        // Rows arrive ordered by RowID. A change of RowID flushes the collected
                        // values as one DataTable row, so rows with the same RowID must be
                        // contiguous.
                        if (currentKey != rowIDStr)
                        {
                            if (currentRow.Count > 0)
                            {
                                // The first flush ends the first pass. Columns are created only
                                // while reading the first RowID group, so every later group must
                                // return the same number of entries, in the same order.
                                firstPass = false;
                                existingRow = ret.Rows.Add(currentRow.ToArray());
                                currentRow.Clear();
                                if (!employeeID.IsNull)
                                {
                                    // The flushed row is keyed by the employee of the previous
                                    // group. The second result set is merged back through this
                                    // table by EID.
                                    employeeIDHash[employeeID.ID] = existingRow;
                                }
                            }
                            currentRow.Add(isEmployeeIDNull);
                            currentRow.Add(row);
                        }
                        // Each entry in the first group defines four In/Out columns and two hour
                        // columns. Its caption comes from its date, or "Total " for type 1, or
                        // "Avg " for type 2.
                        if (firstPass)
                        {
                            string prefix;
                            if (!date.IsNull)
                            {
                                // For example, a date of March 4 gives the caption prefix "Mar 4
                                // ".
                                prefix = date.ToString("", "MMM d ");
                            }
                            else if (type == 1)
                            {
                                prefix = "Total ";
                            }
                            else if (type == 2)
                            {
                                prefix = "Avg ";
                            }
                            else
                            {
                                prefix = "";
                            }
                            string ix = index.ToString();

                            DataColumn inCol = columns.Add(ix + "_zIn", typeof(string));
                            inCol.Caption = prefix + "In";

                            DataColumn inCol2 = columns.Add(ix + "_zIn2", typeof(decimal));
                            inCol2.Caption = prefix + "In";

                            DataColumn outCol = columns.Add(ix + "_zOut", typeof(string));
                            outCol.Caption = prefix + "Out";

                            DataColumn outCol2 = columns.Add(ix + "_zOut2", typeof(decimal));
                            outCol2.Caption = prefix + "Out";

                            // In/Out columns are meaningless for a total entry (type 1). They are
                            // remembered and removed once all rows are built. The values stay in
                            // currentRow until then, so the column count matches while rows are
                            // added.
                            if (type == 1)
                            {
                                extraColumns.Add(inCol);
                                extraColumns.Add(inCol2);
                                extraColumns.Add(outCol);
                                extraColumns.Add(outCol2);
                            }

                            DataColumn hourCol = columns.Add(ix + "_zHours", typeof(decimal));
                            hourCol.Caption = prefix + "Hrs";
                            DataColumn breakCol = columns.Add(ix + "_zBreak", typeof(decimal));
                            breakCol.Caption = prefix + "Break";

                            index++;
                        }

                        // First-in and last-out arrive as seconds after midnight. Adding them to a
                        // fixed midnight gives a short time string. For example, 27000 seconds
                        // shows as 7:30 AM, and its hours column holds 7.5.
                        DateTime offset = new DateTime(2000, 1, 1);
                        decimal hours;
                        if (firstIn.IsNull)
                        {
                            // Each entry always adds six values (in text, in hours, out text, out
                            // hours, hours, break), whether present or null, so the values line up
                            // with the six columns made per entry.
                            currentRow.Add(DBNull.Value);
                            currentRow.Add(DBNull.Value);
                        }
                        else
                        {
                            hours = NullableDate.ConvertSecondsToHours(firstIn.ID);
                            currentRow.Add(offset.AddSeconds(firstIn.ID).ToString("t"));
                            currentRow.Add(hours);
                        }
                        if (lastOut.IsNull)
                        {
                            currentRow.Add(DBNull.Value);
                            currentRow.Add(DBNull.Value);
                        }
                        else
                        {
                            hours = NullableDate.ConvertSecondsToHours(lastOut.ID);
                            currentRow.Add(offset.AddSeconds(lastOut.ID).ToString("t"));
                            currentRow.Add(hours);
                        }
                        if (seconds.IsNull)
                        {
                            currentRow.Add(DBNull.Value);
                        }
                        else
                        {
                            // Only worked and break hours are rounded to roundDecimals. First-in
                            // and last-out hours are kept unrounded.
                            hours = decimal.Round(NullableDate.ConvertSecondsToHours(seconds.ID), roundDecimals); 
                            currentRow.Add(hours);
                        }
                        if (breakSeconds.IsNull)
                        {
                            currentRow.Add(DBNull.Value);
                        }
                        else
                        {
                            hours = decimal.Round(NullableDate.ConvertSecondsToHours(breakSeconds.ID), roundDecimals); 
                            currentRow.Add(hours);
                        }

                        currentKey = rowIDStr;
                        // This records the employee whose values are now being collected. It is
                        // used when the group is flushed.
                        eid.CopyTo(employeeID);
                    }
                    // The final group is never followed by a RowID change, so it is flushed here
                    // after the loop.
                    if (currentRow.Count > 0)
                    {
                        DataRow lastRow = ret.Rows.Add(currentRow.ToArray());
                        if (!employeeID.IsNull)
                        {
                            employeeIDHash[employeeID.ID] = lastRow;
                        }
                    }
                    // Removing the total-entry In/Out columns after the rows are added drops their
                    // values from every row.
                    foreach (DataColumn extraColumn in extraColumns)
                    {
                        columns.Remove(extraColumn);
                    }
                    // The second result set holds extra per-employee columns that are merged into
                    // the rows already built, matched on EID.
                    reader.NextResult();

                    MergeTable(reader, ret, "EID", employeeIDHash);
                }
            }
            catch (Exception ex)
            {
                throw new ApplicationException(Debug.AddDescriptionToException(command, ex), ex);
            }
            // @authorized is read after the reader is disposed, when SqlClient has filled the
            // output parameter.
            authorized = (bool)authorizedParam.Value;
			return ret;
		}
		/// <summary>
		/// Merges the datareader of the same number of rows as an existing table
		/// into the given table.
		/// </summary>
		/// <param name="newReader">The reader with all rows and all columns to merge into the table.</param>
		/// <param name="oldTable">The table that contains some of the columns from the given reader.</param>
		/// <param name="key">Which is the key column to identify a unique row in both the oldtable and newReader.</param>
		/// <param name="rowHashedByKey">A mapping from row to key value.</param>
		/// <returns></returns>
		private static int MergeTable(IDataReader newReader, DataTable oldTable, string key, Hashtable rowHashedByKey)
        {
			// Columns from the reader that the table lacks are added to it first, so every reader
			// column has a target column.
			WelleFen.Data.AddColumnsFromReaderToSchemaTable(newReader, oldTable);
            DataTable newSchema = Data.TransposeSchemaTable(newReader);
            // oldOrdinals caches reader ordinals by their order among the matching table columns.
            // This relies on the same table columns matching on every row, which holds because the
            // column set does not change during the loop.
            ArrayList oldOrdinals = new ArrayList();
            int rowCount = 0;

            int keyOrdinal = newReader.GetOrdinal(key);
            while (newReader.Read())
            {
                int iKey = newReader.GetInt32(keyOrdinal);
                DataRow oRow = (DataRow) rowHashedByKey[iKey];
                // Every EID in the second result set must already have a row from the first. A
                // missing key is asserted rather than skipped.
                Debug.AssertIfNull(oRow, "oRow", "iKey", iKey);
                int ordinal = 0;
                foreach (DataColumn oColumn in oldTable.Columns)
                {
                    string columnName = oColumn.ColumnName;
                    if (newSchema.Columns.Contains(columnName))
                    {
                        int newOrdinal;
                        if (ordinal >= oldOrdinals.Count)
                        {
                            newOrdinal = newReader.GetOrdinal(columnName);
                            oldOrdinals.Add(newOrdinal);
                        }
                        else
                        {
                            newOrdinal = (int)oldOrdinals[ordinal];
                        }
                        // Values are copied as objects, including DBNull, so the table column type
                        // must accept the reader's value.
                        oRow[oColumn] = newReader[newOrdinal];
                        ordinal++;
                    }
                }
                rowCount++;
            }
            // The return value is the number of reader rows merged. It is not a count of changed
            // cells.
            return rowCount;
        }

		/// <summary>
		/// Totals the time by day.
		/// </summary>
		/// <param name="openConnection">The open connection.</param>
		/// <param name="employeeID">The employee ID.</param>
		/// <param name="start">The start.</param>
		/// <param name="stop">The stop.</param>
		/// <returns></returns>
		public static DateTimeLeaveRow[] TotalTimeByDay(SqlConnection openConnection, int employeeID, DateTime start, DateTime stop)
		{
			SqlCommand command = WelleFen.Data.CreateSqlCommand("spEmployeeTimeTotalPerDay", openConnection);
			SqlParameterCollection parameters = command.Parameters;

			parameters.Add("@employee_id", SqlDbType.Int).Value = employeeID;
			parameters.Add("@start_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(start);
			parameters.Add("@stop_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(stop);

            ArrayList rowlist = new ArrayList();
			using (IDataReader reader = command.ExecuteReader())
			{
                // Ordinals are resolved once per result set and reused for every row.
                DateTimeLeaveRowOrdinals ordinals = new DateTimeLeaveRowOrdinals(reader);

                while (reader.Read())
                {
                    DateTimeLeaveRow row = new DateTimeLeaveRow();

                    ordinals.FillObjectFromReader(row, reader);
                    rowlist.Add(row);
                }
            }

			return (DateTimeLeaveRow[]) rowlist.ToArray(typeof(DateTimeLeaveRow));
		}

        /// <summary>
        /// Every time item bulk inserted into the database has an int ItemID column.
        /// In order to select these, we assign a long int into the ItemID column
        /// and insert into a temporary table. Then select those rows with an
        /// ItemID greater than the assigned ItemID. After this procedure,
        /// the temp table is truncated.
        /// </summary>
        /// <param name="openConnection">The open connection.</param>
        /// <param name="batchID">The batch ID.</param>
        /// <param name="date">The date.</param>
		/// <param name="ppe">(only pass pay period ending DateTime if this function is being called in the same day as
		/// in the payroll export and do NOT want the remote employees in the time zone ahead of the current
		/// time zone to be included. The other places that call this function can pass NullableDate.Null.)</param>
		/// <returns></returns>
        public static EmployeeTime[] BulkInsertPrepare(SqlConnection openConnection, int batchID, DateTime date, NullableDate ppe, bool dedup, 
            NullableInt seconds, NullableInt typeID, NullableInt projectID)
        {
			int version = Company.GetServerVersion(openConnection);
			// Servers below version 77 have no bulk-insert preparation, so an empty array is
			// returned.
			if (version < 77)
			{
				EmployeeTime[] ret = {};
				return ret;
			}
			SqlCommand command = WelleFen.Data.CreateSqlCommand("spEmployeeTimeBulkInsertPrepare2", openConnection);
			SqlParameterCollection parameters = command.Parameters;

			parameters.Add("@day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(date);
			parameters.Add("@batch_id", SqlDbType.Int).Value = batchID;
			parameters.Add("@dedup", SqlDbType.Bit).Value = dedup;
			// The .Value of a NullableInt is sent as the parameter value, so a null seconds, type
			// or project reaches the procedure as SQL NULL.
			parameters.Add("@seconds", SqlDbType.Int).Value = seconds.Value;
			parameters.Add("@type_id", SqlDbType.Int).Value = typeID.Value;
            // @project_id exists from server version 103 and @ppe from version 109. Older servers
            // ignore projectID and ppe.
            if (version >= 103)
            {
                parameters.Add("@project_id", SqlDbType.Int).Value = projectID.Value;
            }

            if (version >= 109)
            {
                // A null ppe is converted by ToDaysPast1900. Callers outside the same-day payroll
                // export pass NullableDate.Null, as the summary says.
                parameters.Add("@ppe", SqlDbType.Int).Value = ppe.ToDaysPast1900();
            }
			IDataReader reader = command.ExecuteReader();

            ArrayList list = new ArrayList();
            try
            {
				EmployeeTimeOrdinals ordinals = new EmployeeTimeOrdinals(reader, version);

				while (reader.Read())
                {
                    EmployeeTime row = new EmployeeTime();

                    ordinals.FillObjectFromReader(row, reader);
                    list.Add(row);
                }
            }
            finally
            {
                // The reader is closed in finally, so a mapping failure does not leave the
                // connection with an open reader.
                reader.Close();
            }
			return (EmployeeTime[]) list.ToArray(typeof(EmployeeTime));
		}
        /// <summary>
        /// Structure for indexing a SQL data reader onto result columns
        /// from spEmployeeTimeSelect and spEmployeeTimeList.
        /// </summary>
        private class EmployeeTimeOrdinals
        {
            int m_iEmployeeIDOrdinal;
			int m_iInOrdinal;
            int m_iSecondsOrdinal;
            int m_iEmployeeCommentOrdinal;
            int m_iManagerCommentOrdinal;
            int m_iPayRateOrdinal;
            int m_iBillingRateOrdinal;
            int m_iTypeIDOrdinal;
            int m_iStatusIDOrdinal;
            int m_iTaskIDOrdinal;
            int m_iProjectIDOrdinal;
            int m_iOdometerStartOrdinal;
			int m_iOdometerStopOrdinal;
            int m_iFixedPayOrdinal = -1;
            int m_iFixedBillingOrdinal = -1;
            int m_iSourceInOrdinal = -1;
            int m_iSourceOutOrdinal = -1;
            int m_iPPEOrdinal = -1;
            int m_iGMT_Hours_Ordinal = -1;

            /// <summary>
            /// Returns the ordinal value of columns
            /// for the spEmployeeTimeSelect and spEmployeeTimeList stored procedures.
            /// </summary>
            /// <param name="reader">The reader.</param>
            /// <param name="serverVersion">The server version.</param>
            public EmployeeTimeOrdinals(IDataReader reader, int serverVersion)
            {
                m_iEmployeeIDOrdinal = reader.GetOrdinal("EmployeeID");
				m_iInOrdinal = reader.GetOrdinal("In");
                m_iSecondsOrdinal = reader.GetOrdinal("Seconds");
                m_iEmployeeCommentOrdinal = reader.GetOrdinal("Employee Comment");
                m_iManagerCommentOrdinal = reader.GetOrdinal("Manager Comment");
                m_iPayRateOrdinal = reader.GetOrdinal("Pay Rate");
                m_iBillingRateOrdinal = reader.GetOrdinal("Billing Rate");
                m_iTypeIDOrdinal = reader.GetOrdinal("TypeID");
                m_iStatusIDOrdinal = reader.GetOrdinal("StatusID");
                m_iTaskIDOrdinal = reader.GetOrdinal("TaskID");
                m_iProjectIDOrdinal = reader.GetOrdinal("ProjectID");
                m_iOdometerStartOrdinal = reader.GetOrdinal("Odometer Start");
				m_iOdometerStopOrdinal = reader.GetOrdinal("Odometer Stop");
                // Fixed Pay and Fixed Billing appear from server version 47, SourceIn and
                // SourceOut from 101, and PPE from 106.
                if (serverVersion >= 47)
                {
                    m_iFixedPayOrdinal = reader.GetOrdinal("Fixed Pay");
                    m_iFixedBillingOrdinal = reader.GetOrdinal("Fixed Billing");
                }
                if (serverVersion >= 101)
                {
                    m_iSourceInOrdinal = reader.GetOrdinal("SourceIn");
                    m_iSourceOutOrdinal = reader.GetOrdinal("SourceOut");
                }
                if (serverVersion >= 106)
                {
                    m_iPPEOrdinal = reader.GetOrdinal("PPE");
                }
                // The GMT+Hours column is expected from server version 122, but servers up to 140
                // may omit it. A missing column is tolerated there and rethrown from version 141
                // on.
                if (serverVersion >= 122)
                {
                    try
                    {
                        m_iGMT_Hours_Ordinal = reader.GetOrdinal("GMT+Hours");
                    }
                    catch
                    {
                        if (serverVersion <= 140)
                        {
                            // Older servers may not return this column.
                            m_iGMT_Hours_Ordinal = -1;
                        }
                        else
                        {
                            throw;
                        }
                    }

                }
            }
            /// <summary>
            /// Fills the object from the row currently pointed to by the data reader.
            /// </summary>
            /// <param name="item">The item.</param>
            /// <param name="reader">The reader.</param>
            public void FillObjectFromReader(EmployeeTime item, IDataReader reader)
            {
                item.EmployeeID = reader.GetInt32(m_iEmployeeIDOrdinal);
                item.In = reader.GetDateTime(m_iInOrdinal);
                item.Seconds = reader.GetInt32(m_iSecondsOrdinal);
                // GetString throws on DBNull, so the procedure must return comments as empty
                // strings rather than NULL.
                item.EmployeeComment = reader.GetString(m_iEmployeeCommentOrdinal);
                item.ManagerComment = reader.GetString(m_iManagerCommentOrdinal);
                item.PayRate = reader.GetDecimal(m_iPayRateOrdinal);
                item.BillingRate = reader.GetDecimal(m_iBillingRateOrdinal);
                item.TypeID = reader.GetInt32(m_iTypeIDOrdinal);
                item.StatusID = (EmployeeTimeStatusEnum)reader.GetInt32(m_iStatusIDOrdinal);
                item.TaskID = NullableInt.Reader(reader, m_iTaskIDOrdinal);
                item.ProjectID = NullableInt.Reader(reader, m_iProjectIDOrdinal);
                item.OdometerStart = reader.GetInt32(m_iOdometerStartOrdinal);
				item.OdometerStop = reader.GetInt32(m_iOdometerStopOrdinal);
                // Optional fields are left at the item's defaults when their column is absent,
                // rather than being set to zero.
                if (m_iFixedPayOrdinal >= 0)
                {
                    item.FixedPay = reader.GetDecimal(m_iFixedPayOrdinal);
                }
                if (m_iFixedBillingOrdinal >= 0)
                {
                    item.FixedBilling = reader.GetDecimal(m_iFixedBillingOrdinal);
                }
                if (m_iSourceInOrdinal >= 0)
                {
                    item.SourceIn = reader.GetString(m_iSourceInOrdinal);
                }
                if (m_iSourceOutOrdinal >= 0)
                {
                    item.SourceOut = reader.GetString(m_iSourceOutOrdinal);
                }
                if (m_iPPEOrdinal >= 0)
                {
                    item.PPE = NullableDate.Read(reader, m_iPPEOrdinal);
                }
                if (m_iGMT_Hours_Ordinal >= 0)
                {
                    // GMT_Hours is filled in place through its own Read method, not by assignment.
                    item.GMT_Hours.Read(reader, m_iGMT_Hours_Ordinal);
                }
            }
        }
        /// <summary>
        /// Lists the time entries for an employee, or for all employees, between the specified dates.
        /// </summary>
        /// <param name="openConnection">The open connection.</param>
        /// <param name="employeeID">The employee ID.</param>
        /// <param name="start">The start.</param>
        /// <param name="stop">The stop.</param>
        /// <returns></returns>
        private static EmployeeTimeSelect[] MyList(SqlConnection openConnection, NullableInt employeeID, DateTime start, DateTime stop)
        {
            int serverVersion = Company.GetServerVersion(openConnection);
            SqlCommand command = WelleFen.Data.CreateSqlCommand("spEmployeeTimeList", openConnection);
            SqlParameterCollection parameters = command.Parameters;

            // A null employeeID passes its .ID. The all-employees overload depends on the
            // procedure treating that value as "all employees".
            parameters.Add("@employee_id", SqlDbType.Int).Value = employeeID.ID;
            parameters.Add("@start_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(start);
            parameters.Add("@stop_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(stop);

            IDataReader reader = command.ExecuteReader();
            return MyList(reader, serverVersion);
        }
        /// <summary>
        /// Reads the specified data reader.
        /// </summary>
        /// <param name="reader">The data reader.</param>
        /// <param name="serverVersion">The server version.</param>
        /// <returns></returns>
        private static EmployeeTimeSelect[] MyList(IDataReader reader, int serverVersion)
        {
            ArrayList list = new ArrayList();
            try
            {
                EmployeeTimeSelectOrdinals ordinals = new EmployeeTimeSelectOrdinals(reader, serverVersion);
                while (reader.Read())
                {
                    EmployeeTimeSelect item = new EmployeeTimeSelect();
                    ordinals.FillObjectFromReader(item, reader);
                    list.Add(item);
                }
            }
            finally
            {
                reader.Close();
            }
            return (EmployeeTimeSelect[])list.ToArray(typeof(EmployeeTimeSelect));
        }
		/// <summary>
		/// Records punch.
		/// </summary>
		/// <param name="transaction">The transaction.</param>
		/// <param name="employeeID">The employee ID.</param>
		/// <param name="time">The time.</param>
		/// <param name="source">The source.</param>
		/// <param name="projectID">The project ID.</param>
		/// <param name="timeTypeID">The time type ID.</param>
		/// <param name="employeeComment">The employee comment.</param>
		/// <param name="changeStatus">if set to <c>true</c> [change status].</param>
		/// <param name="legacyItemID">The legacy item ID.</param>
		/// <param name="gmtZone">The GMT zone.</param>
		/// <param name="forceInOut">The force in out.</param>
		/// <returns></returns>
		public static PunchResultMaskEnum Punch(SqlTransaction transaction, int employeeID, DateTime time, string source, 
            NullableInt projectID, NullableInt timeTypeID, NullableString employeeComment, bool changeStatus, NullableInt legacyItemID,
			NullableInt gmtZone, PunchResultMaskEnum forceInOut)
		{
			// These are debug assertions only. Each NullableX argument must be a non-null object
			// even when it holds a null value, because .IsNull and .Value are read on it below.
			Debug.AssertIfNull(transaction,"transaction");
			Debug.AssertIfNull(source,"source");
			Debug.AssertIfNull(projectID,"projectID");
			Debug.AssertIfNull(timeTypeID,"timeTypeID");
			Debug.AssertIfNull(employeeComment,"employeeComment");
			int version = Company.GetServerVersion(transaction);
			// Servers below version 119 have no punch procedure. The punch is emulated with
			// ClockIn and ClockOut, and the caller must say which through legacyItemID.
			if (version < 119)
			{
				string comment = "";
				if (!employeeComment.IsNull)
				{
					comment = employeeComment.String;
				}
				// A null legacyItemID object means the caller had no open entry to decide from,
				// and the punch is reported as Ignored. An object holding a null ID means no open
				// entry, so the punch is a clock in. An object holding an ID clocks out that
				// entry.
				if (legacyItemID == null)
				{
					return PunchResultMaskEnum.Ignored;
				}
				if (legacyItemID.IsNull)
				{
					// The emulated clock in leaves the out time open. On this path timeTypeID,
					// gmtZone and forceInOut are not used.
					ClockIn(transaction, employeeID, time, NullableDate.Null, comment, projectID, changeStatus, source);
					return PunchResultMaskEnum.In;
				}
				else
				{
					ClockOut(transaction, legacyItemID.ID, time, comment, projectID, changeStatus, source);
					return PunchResultMaskEnum.Out;
				}
			}
			else
			{
				SqlCommand command = WelleFen.Data.CreateSqlCommand("dbo.spEmployeeTimePunch", transaction);
				return MyPunch(command, version, employeeID, time, source, projectID, timeTypeID, employeeComment, changeStatus, gmtZone, forceInOut);
			}
		}
		/// <summary>
		/// Myp the unch.
		/// </summary>
		/// <param name="command">The command.</param>
		/// <param name="version">The version.</param>
		/// <param name="employeeID">The employee ID.</param>
		/// <param name="time">The time.</param>
		/// <param name="source">The source.</param>
		/// <param name="projectID">The project ID.</param>
		/// <param name="timeTypeID">The time type ID.</param>
		/// <param name="employeeComment">The employee comment.</param>
		/// <param name="changeStatus">if set to <c>true</c> [change status].</param>
		/// <param name="gmtHours">The GMT hours.</param>
		/// <param name="forceInOut">The force in out.</param>
		/// <returns></returns>
		private static PunchResultMaskEnum MyPunch(SqlCommand command, int version, 
			int employeeID, DateTime time, string source, NullableInt projectID, NullableInt timeTypeID,
			NullableString employeeComment, bool changeStatus, NullableInt gmtHours, PunchResultMaskEnum forceInOut)
		{
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@employee_id", SqlDbType.Int).Value = employeeID;
			// @time is SmallDateTime, so the punch is stored to the minute. Seconds are rounded by
			// SQL Server on conversion.
			parameters.Add("@time", SqlDbType.SmallDateTime).Value = time;
			parameters.Add("@source", SqlDbType.VarChar).Value = source;
			parameters.Add("@project_id", SqlDbType.Int).Value = projectID.Value;
			parameters.Add("@time_type_id", SqlDbType.Int).Value = timeTypeID.Value;
			parameters.Add("@change_status", SqlDbType.Bit).Value = changeStatus;
			parameters.Add("@employee_comment", SqlDbType.VarChar, 50).Value = employeeComment.Value;
			// @gmt_hours is sent from server version 122 and @force_in_out from 131. Older servers
			// ignore these arguments.
			if (version >= 122)
			{
				parameters.Add("@gmt_hours", SqlDbType.Int).Value = gmtHours.Value;
			}
			if (version >= 131)
			{
				parameters.Add("@force_in_out", SqlDbType.SmallInt).Value = forceInOut;
			}
			// @ignored_in_out carries the punch result as the mask value, in spite of its name.
			// The server's SmallInt value must match PunchResultMaskEnum.
			SqlParameter parametersParam = parameters.Add("@ignored_in_out", SqlDbType.SmallInt);
			parametersParam.Direction = ParameterDirection.Output;

			command.ExecuteNonQuery();
			return (PunchResultMaskEnum) parametersParam.Value;
		}
		/// <summary>
		/// Clear lunch lengths in the specified range. Ignore when total time
		/// for the day with lunch >= 
		/// <paramref name="ignoreWhenTotalDaysTimeIsLessThanSeconds"/>.
		/// </summary>
		/// <param name="transaction">The transaction.</param>
		/// <param name="employeeID">The employee ID.</param>
		/// <param name="start">The start.</param>
		/// <param name="stop">The stop.</param>
		/// <param name="ignoreWhenTotalDaysTimeIsLessThanSeconds">The ignore when total day"s time is less than seconds.</param>
		/// <param name="minimumLunchSeconds">The minimum lunch seconds.</param>
		/// <param name="maximumLunchSeconds">The maximum lunch seconds.</param>
		/// <param name="flags">The flags.</param>
		public static void ValidateLunch(SqlTransaction transaction, 
            int employeeID, DateTime start, DateTime stop, 
            int ignoreWhenTotalDaysTimeIsLessThanSeconds, int minimumLunchSeconds, int maximumLunchSeconds,
			ValidateLunchEnum flags)
		{
			int version = Company.GetServerVersion(transaction);
			// Servers below version 131 cannot validate lunches, and the call does nothing there.
			if (version < 131)
			{
				return;
			}
			SqlCommand command = WelleFen.Data.CreateSqlCommand("dbo.spEmployeeTimeValidateLunch", transaction);
			SqlParameterCollection parameters = command.Parameters;

			parameters.Add("@employee_id", SqlDbType.Int).Value = employeeID;
			parameters.Add("@start_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(start);
			parameters.Add("@stop_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(stop);
			parameters.Add("@ignore_under_seconds", SqlDbType.Int).Value = ignoreWhenTotalDaysTimeIsLessThanSeconds;
			parameters.Add("@min_lunch_seconds", SqlDbType.Int).Value = minimumLunchSeconds;
			parameters.Add("@max_lunch_seconds",  SqlDbType.Int).Value = maximumLunchSeconds;
			parameters.Add("@flags", SqlDbType.Int).Value = (int)flags;

			command.ExecuteNonQuery();
		}
		/// <summary>
		/// Enforces the shift length in the given range. Possibly subtract lunch,
		/// leave at 0 lunch or node length cap time at maximum.
		/// <p>In V7.8, the only flag is EmployeeTimeEnforceShiftFlag.ShortenShift</p>
		/// <p>In V7.9, the flags are EmployeeTimeEnforceShiftFlag.NormalizeBreaks and
		/// EmployeeTimeEnforceShiftFlag.ShortenShift</p>
		/// <p>In V8.1, the flags are EmployeeTimeEnforceShiftFlag.NormalizeOpenClockOut and EmployeeTimeEnforceShiftFlag.MinimumShiftSeconds
		/// in addition to the flags in 7.8 and 7.9. The employees must be limited by
		/// the caller sp to employees with Lunch.MinimumShiftSeconds &gt; 0.</p>
		/// </summary>
		/// <param name="transaction">The transaction.</param>
		/// <param name="employeeID">The employee ID.</param>
		/// <param name="start">The start.</param>
		/// <param name="stop">The stop.</param>
		/// <param name="flags">The flags.</param>
		public static void EnforceShift(SqlTransaction transaction, int employeeID, DateTime start, DateTime stop, EnforceShiftLengthFlagEnum flags)
		{
			SqlCommand command = WelleFen.Data.CreateSqlCommand("dbo.spEmployeeTimeEnforceShift", transaction);
			SqlParameterCollection parameters = command.Parameters;
			
			parameters.Add("@employee_id", SqlDbType.Int).Value = employeeID;
			parameters.Add("@start_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(start);
			parameters.Add("@stop_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(stop);
			// @flags is accepted only from server version 131. On older servers the procedure runs
			// with its own default behaviour whatever flags are passed.
			if (Company.GetServerVersion(transaction) >= 131)
			{
				parameters.Add("@flags", SqlDbType.Int).Value = (int)flags;
			}

			command.ExecuteNonQuery();
		}
		/// <summary>
		/// Returns the Project ID's for every distinct project the employee was assigned time against
		/// in the time range in no particular order.
		/// </summary>
		/// <param name="openConnection">The open connection.</param>
		/// <param name="employeeID">The employee ID.</param>
		/// <param name="start">The start.</param>
		/// <param name="stop">The stop.</param>
		/// <returns></returns>
		public static int[] GetProjectsWorked(SqlConnection openConnection, int employeeID, DateTime start, DateTime stop)
		{
			// Servers below version 96 cannot list projects worked, so an empty array is returned.
			if (Company.GetServerVersion(openConnection) < 96)
			{
				int[] ret = {};
				return ret;
			}
			SqlCommand command = WelleFen.Data.CreateSqlCommand("dbo.spEmployeeTimeGetProjectsWorked", openConnection);
			SqlParameterCollection parameters = command.Parameters;

			parameters.Add("@employee_id", SqlDbType.Int).Value = employeeID;
			parameters.Add("@begin_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(start);
			parameters.Add("@end_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(stop);
			return Data.ExecuteCommandReturnIntArray(command);

		}
		/// <summary>
		/// Selects the last entry for an employee.
		/// </summary>
		/// <param name="openConnection">The open connection.</param>
		/// <param name="employeeID">The employee ID.</param>
		/// <returns>The employee time entry, or null if none exist.</returns>
		public static EmployeeTimeSelect SelectLast(SqlConnection openConnection, int employeeID)
		{
			// SelectLast shares MySelect, so it returns null when the employee has no entries.
			int serverVersion = Company.GetServerVersion(openConnection);
			IDataReader reader = WelleFen.Data.ExecuteCommandReturnReader(openConnection, "spEmployeeTimeSelectLast", "@employee_id", employeeID);

			return MySelect(reader, serverVersion);
		}
        /// <summary>
        /// Clocks out the specified open connection.
        /// </summary>
        /// <param name="openConnection">The open connection.</param>
        /// <param name="itemID">The item ID.</param>
        /// <param name="outTime">Time of the out.</param>
        /// <param name="employeeComment">The employee comment.</param>
        /// <param name="projectID">The project ID.</param>
        /// <param name="changeStatus">if set to <c>true</c> [change status].</param>
        /// <param name="source">The source.</param>
        public static void ClockOut(SqlConnection openConnection, int itemID, DateTime outTime, 
            string employeeComment, NullableInt projectID, bool changeStatus, string source)
		{
			int version = Company.GetServerVersion(openConnection);
			SqlCommand command = WelleFen.Data.CreateSqlCommand("spEmployeeTimeUpdateOut", openConnection);
			MyClockOut(version, command, itemID, outTime, employeeComment, projectID, changeStatus, source);
		}

		/// <summary>
		/// Clocks the out.
		/// </summary>
		/// <param name="transaction">The transaction.</param>
		/// <param name="itemID">The item ID.</param>
		/// <param name="outTime">Time of the out.</param>
		/// <param name="employeeComment">The employee comment.</param>
		/// <param name="projectID">The project ID.</param>
		/// <param name="changeStatus">if set to <c>true</c> [change status].</param>
		/// <param name="source">The source.</param>
		public static void ClockOut(SqlTransaction transaction, int itemID, DateTime outTime, 
			string employeeComment, NullableInt projectID, bool changeStatus, string source)
		{
			int version = Company.GetServerVersion(transaction);
			SqlCommand command = WelleFen.Data.CreateSqlCommand("spEmployeeTimeUpdateOut", transaction);
			MyClockOut(version, command, itemID, outTime, employeeComment, projectID, changeStatus, source);
		}
		/// <summary>
		/// Myclocks the out.
		/// </summary>
		/// <param name="version">The version.</param>
		/// <param name="command">The command.</param>
		/// <param name="itemID">The item ID.</param>
		/// <param name="outTime">Time of the out.</param>
		/// <param name="employeeComment">The employee comment.</param>
		/// <param name="projectID">The project ID.</param>
		/// <param name="changeStatus">if set to <c>true</c> [change status].</param>
		/// <param name="source">The source.</param>
		public static void MyClockOut(int version, SqlCommand command, int itemID,
            DateTime outTime, string employeeComment, NullableInt projectID, bool changeStatus, string source)
		{
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@item_id", SqlDbType.Int).Value = itemID;
			parameters.Add("@out", SqlDbType.DateTime).Value = outTime;
			// Comment, project and change-status parameters exist from server version 81, and
			// source from 101. Older servers record only the out time.
			if (version >= 81)
			{
				parameters.Add("@employee_comment", SqlDbType.VarChar, 50).Value = employeeComment;
				parameters.Add("@project_id", SqlDbType.Int).Value = projectID.Value;
				parameters.Add("@change_status", SqlDbType.Bit).Value = changeStatus;
			}
			if (version >= 101)
			{
				parameters.Add("@source", SqlDbType.VarChar, 50).Value = source;
			}

			command.ExecuteNonQuery();
		}
		/// <summary>
		/// Clock in with no manager comment and given employee comment.
		/// </summary>
		/// <param name="openConnection">The open connection.</param>
		/// <param name="employeeID">The employee ID.</param>
		/// <param name="inTime">Time of the in.</param>
		/// <param name="outTime">Time of the out.</param>
		/// <param name="employeeComment">The employee comment.</param>
		/// <param name="projectID">The project ID.</param>
		/// <param name="changeStatus">if set to <c>true</c> [change status].</param>
		/// <param name="source">The source.</param>
		/// <returns></returns>
		public static int ClockIn(SqlConnection openConnection, int employeeID, DateTime inTime,
            NullableDate outTime, string employeeComment, NullableInt projectID, bool changeStatus, string source)
		{
            return MyClockIn(Company.GetServerVersion(openConnection), WelleFen.Data.CreateSqlCommand("spEmployeeTimeInsert", openConnection), 
                employeeID, inTime, outTime, employeeComment, projectID, changeStatus, source);
        }
        /// <summary>
        /// Clock in with no manager comment and given employee comment.
        /// </summary>
        /// <param name="transaction">The transaction.</param>
        /// <param name="employeeID">The employee ID.</param>
        /// <param name="inTime">Time of the in.</param>
        /// <param name="outTime">Time of the out.</param>
        /// <param name="employeeComment">The employee comment.</param>
        /// <param name="projectID">The project ID.</param>
        /// <param name="changeStatus">if set to <c>true</c> [change status].</param>
        /// <param name="source">The source.</param>
        /// <returns></returns>
        public static int ClockIn(SqlTransaction transaction, int employeeID, DateTime inTime,
            NullableDate outTime, string employeeComment, NullableInt projectID, bool changeStatus, string source)
        {
            return MyClockIn(Company.GetServerVersion(transaction), WelleFen.Data.CreateSqlCommand("spEmployeeTimeInsert", transaction), 
                employeeID, inTime, outTime, employeeComment, projectID, changeStatus, source);
        }
        /// <summary>
        /// Myclock in.
        /// </summary>
        /// <param name="version">The version.</param>
        /// <param name="command">The command.</param>
        /// <param name="employeeID">The employee ID.</param>
        /// <param name="inTime">Time of the in.</param>
        /// <param name="outTime">Time of the out.</param>
        /// <param name="employeeComment">The employee comment.</param>
        /// <param name="projectID">The project ID.</param>
        /// <param name="changeStatus">if set to <c>true</c> [change status].</param>
        /// <param name="source">The source.</param>
        /// <returns></returns>
        public static int MyClockIn(int version, SqlCommand command, int employeeID, DateTime inTime,
            NullableDate outTime, string employeeComment, NullableInt projectID, bool changeStatus, string source)
        {
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@in", SqlDbType.DateTime).Value = inTime;
			// A null outTime sends its .Value, so the new entry is created with no out time: an
			// open clock-in.
			parameters.Add("@out", SqlDbType.DateTime).Value = outTime.Value;
			parameters.Add("@employee_comment", SqlDbType.VarChar, 50).Value = employeeComment;
			parameters.Add("@project_id", SqlDbType.Int).Value = projectID.Value;
			parameters.Add("@employee_id", SqlDbType.Int).Value = employeeID;
			parameters.Add("@change_status", SqlDbType.Bit).Value = changeStatus;
			SqlParameter parametersParam = parameters.Add("@item_id", SqlDbType.Int);
			parametersParam.Direction = ParameterDirection.Output;
			// @source is added after the output parameter. SqlClient binds stored-procedure
			// parameters by name, so the order does not matter.
			if (version >= 101)
			{
				parameters.Add("@source", SqlDbType.VarChar, 50).Value = source;
			}

			command.ExecuteNonQuery();
            // This returns the new entry's item ID. ClockIn callers use it to clock the same entry
            // out later.
            return (int)parametersParam.Value;
        }
		/// <summary>
		/// Totals the approved seconds.
		/// </summary>
		/// <param name="openConnection">The open connection.</param>
		/// <param name="employeeID">The employee ID.</param>
		/// <param name="start">The start.</param>
		/// <param name="stop">The stop.</param>
		/// <returns></returns>
		public static int TotalApprovedSeconds(SqlConnection openConnection, int employeeID, DateTime start, DateTime stop)
		{
			SqlCommand command = WelleFen.Data.CreateSqlCommand("spEmployeeTimeTotalApprovedSeconds", openConnection);
			SqlParameterCollection parameters = command.Parameters;

			parameters.Add("@employee_id", SqlDbType.Int).Value = employeeID;
			// Unlike most methods here, start and stop are sent as SmallDateTime rather than as
			// day counts, so the time of day on each is passed through, rounded to the minute.
			parameters.Add("@start", SqlDbType.SmallDateTime).Value = start;
			parameters.Add("@stop", SqlDbType.SmallDateTime).Value = stop;
			SqlParameter secondsParam = parameters.Add("@seconds", SqlDbType.Int);
			secondsParam.Direction = ParameterDirection.Output;

			command.ExecuteNonQuery();

			return (int) secondsParam.Value;
		}
        /// <summary>
        /// Summarizes multiple ranges for employee.
        /// </summary>
        /// <param name="periods">The periods.</param>
        /// <returns></returns>
        public static DataTable SummarizeMultipleRangesForEmployee(SqlConnection openConnection, int employeeID,
            DateRangeCollection periods, TimeTotalOptionEnum timeTotalOptionMask, 
            NullableInt projectClassID, TriState projectClassIDIsNull, ArrayList timeColumns, ArrayList usedLeaveColumns, ArrayList earnedLeaveColumns, out bool authorized)
        {
            // Each period is summarized on its own into a table holding one row. The tables are
            // then merged into the first one.
            Hashtable[] columnsToDelete = new Hashtable[periods.Count];
            DataTable[] tables = new DataTable[periods.Count];
            int index = 0;
            // authorized reflects only the last period summarized, because each call overwrites
            // it.
            authorized = true;
            foreach (DateRange period in periods)
            {
                // A new batch is prepared for every period, so each summary is limited to this
                // employee.
                int batchID = Batches.Prepare(openConnection, employeeID);

                columnsToDelete[index] = new Hashtable();
                ArrayList timeColumns2, usedLeaveColumns2, earnedLeaveColumns2;
                // Only the first period fills the caller's column lists. Later periods use
                // throwaway lists, so the caller sees each column once.
                if (index == 0)
                {
                    // NOTE: The timeColumns objects are typed DataColumn, not Object.
                    timeColumns2 = timeColumns;
                    usedLeaveColumns2 = usedLeaveColumns;
                    earnedLeaveColumns2 = earnedLeaveColumns;
                }
                else
                {
                    timeColumns2 = new ArrayList();
                    usedLeaveColumns2 = new ArrayList();
                    earnedLeaveColumns2 = new ArrayList();
                }
                // Blank columns are kept in every period so that all tables share the same column
                // layout. Blanks are removed only once, after comparing the periods.
                tables[index] = MySummarizeAsDataTable2(openConnection, batchID, period.Start, period.Stop, timeTotalOptionMask | TimeTotalOptionEnum.DoNotRemove0Columns,
                    projectClassID, projectClassIDIsNull, timeColumns2, usedLeaveColumns2, earnedLeaveColumns2, out authorized, columnsToDelete[index],
                    int.MaxValue, int.MaxValue, true, true, false);
                index++;
            }


            {
                // A column is dropped only if it is blank in every period. One that has data in
                // any later period is taken off the first period's delete list.
                ArrayList stillEmptyColumns = new ArrayList();
                foreach (DataColumn currentColumn in columnsToDelete[0].Values)
                {
                    for (int count = 1; count < index; count++)
                    {
                        if (!columnsToDelete[count].ContainsKey(currentColumn.ColumnName))
                        {
                            stillEmptyColumns.Add(currentColumn);
                            break;
                        }
                    }
                }
                foreach (DataColumn columnNotBlank in stillEmptyColumns)
                {
                    columnsToDelete[0].Remove(columnNotBlank.ColumnName);
                }

                for (int count = 1; count < index; count++)
                {
                    // Each later table's first row is appended to the first table. This relies on
                    // the tables having identical columns in the same order, which
                    // DoNotRemove0Columns and the identical options ensure.
                    tables[0].Rows.Add(tables[count].Rows[0].ItemArray);
                }

                // Blank columns are removed from the merged table and from the caller's lists
                // together, so the lists never name a column the table no longer has.
                RemoveBlankColumnsFromSummaryTable(tables[0].Columns, columnsToDelete[0], timeColumns, usedLeaveColumns, earnedLeaveColumns);
                return tables[0];
            }



        }
        /// <summary>
        /// Approves and sets the sync date to the current time for all
        /// pending timecards the within the start and stop time.
        /// </summary>
        /// <param name="openConnection">The open connection.</param>
        /// <param name="start">The start.</param>
        /// <param name="stop">The stop.</param>
        public static EmployeeTimeExport[] ApproveAndExport(SqlConnection openConnection, DateTime start, DateTime stop)
		{
			return ApproveAndExport(openConnection, start, stop, NullableInt.Null);
		}
        /// <summary>
        /// Approves all timecards that are in the batch and have pending timecards
        /// in the date range start &lt;= days &lt;= stop.
        /// </summary>
        /// <param name="openConnection">The open connection.</param>
        /// <param name="batchID">The batch ID.</param>
        /// <param name="start">The start.</param>
        /// <param name="stop">The stop.</param>
        public static EmployeeTimeExport[] ApproveAndExport(SqlConnection openConnection, DateTime start, DateTime stop, int batchID)
		{
			return ApproveAndExport(openConnection, start, stop, new NullableInt(batchID));
		}
        /// <summary>
        /// Approves all timecards that are in the batch and have pending timecards
        /// in the date range start &lt;= days &lt;= stop.
        /// </summary>
        /// <param name="openConnection">The open connection.</param>
        /// <param name="batchID">The batch ID.</param>
        /// <param name="start">The start.</param>
        /// <param name="stop">The stop.</param>
        /// <returns></returns>
        public static EmployeeTimeExport[] ApproveAndExport(SqlConnection openConnection, DateTime start, DateTime stop, NullableInt batchID)
        {
            // Servers below version 222 cannot export and approve in one call, so an empty array
            // is returned and nothing is approved.
            if (Company.GetServerVersion(openConnection) < 222)
            {
                EmployeeTimeExport[] zero = { };
                return zero;
            }
            ArrayList list = new ArrayList();
            SqlCommand command = WelleFen.Data.CreateSqlCommand("spEmployeeTimeExportAndApprove", openConnection);
            SqlParameterCollection parameters = command.Parameters;
            // A null batch ID sends SQL NULL, which the no-batch overload uses to cover every
            // employee.
            parameters.Add("@batch_id", SqlDbType.Int).Value = batchID.Value;
            parameters.Add("@start_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(start);
            parameters.Add("@stop_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(stop);

            using (IDataReader reader = command.ExecuteReader())
            {
                EmployeeTimeExportOrdinals o = new EmployeeTimeExportOrdinals(reader);

                while (reader.Read())
                {
                    EmployeeTimeExport t = new EmployeeTimeExport();
                    o.FillObjectFromReader(t, reader);
                    list.Add(t);
                }
            }
            return (EmployeeTimeExport[])list.ToArray(typeof(EmployeeTimeExport));
        }
        /// <summary>
        /// List EmployeeTimeExport rows without approving
        /// </summary>
        /// <param name="openConnection">The open connection.</param>
        /// <param name="start">The start.</param>
        /// <param name="stop">The stop.</param>
        /// <returns></returns>
        public static EmployeePayrollItem[] ListEmployeePayrollItems(SqlConnection openConnection, DateTime start, DateTime stop)
        {
            return ListEmployeePayrollItems(openConnection, start, stop, NullableInt.Null);
        }
        /// <summary>
        /// List EmployeeTimeExport rows without approving
        /// </summary>
        /// <param name="openConnection">The open connection.</param>
        /// <param name="start">The start.</param>
        /// <param name="stop">The stop.</param>
        /// <param name="batchID">The batch ID.</param>
        /// <returns>An array of EmployeePayrollItem objects.</returns>
        public static EmployeePayrollItem[] ListEmployeePayrollItems(SqlConnection openConnection, DateTime start, DateTime stop, int batchID)
        {
            return ListEmployeePayrollItems(openConnection, start, stop, new NullableInt(batchID));
        }
        /// <summary>
        /// List EmployeeTimeExport rows without approving
        /// </summary>
        /// <param name="openConnection">The open connection.</param>
        /// <param name="batchID">The batch ID.</param>
        /// <param name="start">The start.</param>
        /// <param name="stop">The stop.</param>
        /// <returns></returns>
        public static EmployeePayrollItem[] ListEmployeePayrollItems(SqlConnection openConnection, DateTime start, DateTime stop, NullableInt batchID)
        {
            // Servers below version 222 list no payroll items and return an empty array.
            if (Company.GetServerVersion(openConnection) < 222)
            {
                EmployeePayrollItem[] zero = { };
                return zero;
            }
            ArrayList list = new ArrayList();
            SqlCommand command = WelleFen.Data.CreateSqlCommand("spEmployeeTimeListPayrollItems", openConnection);
            SqlParameterCollection parameters = command.Parameters;
            parameters.Add("@batch_id", SqlDbType.Int).Value = batchID.Value;
            parameters.Add("@start_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(start);
            parameters.Add("@stop_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(stop);

            using (IDataReader reader = command.ExecuteReader())
            {
                EmployeePayrollItemOrdinals o = new EmployeePayrollItemOrdinals(reader);

                while (reader.Read())
                {
                    EmployeePayrollItem i = new EmployeePayrollItem();
                    o.FillObjectFromReader(i, reader);
                    list.Add(i);
                }
            }
            return (EmployeePayrollItem[])list.ToArray(typeof(EmployeePayrollItem));
        }
        /// <summary>
        /// Structure for indexing a SQL data reader onto result columns
        /// from spEmployeeTimeExportAndApprove.
        /// </summary>
        private class EmployeeTimeExportOrdinals
        {
            int m_iEmployeeIDOrdinal;
            int m_iRateOrdinal;
            int m_iItemOrdinal;
            int m_iSyncIDOrdinal;
            int m_iFixedOrdinal;
            int m_iProjectOrdinal;
            int m_iSecondsOrdinal;
            int m_iDateOrdinal;

            /// <summary>
            /// The result's Type column is mapped to the Item field.
            /// </summary>
            public EmployeeTimeExportOrdinals(IDataReader r)
            {
                m_iEmployeeIDOrdinal = r.GetOrdinal("EmployeeID");
                m_iRateOrdinal = r.GetOrdinal("Rate");
                m_iItemOrdinal = r.GetOrdinal("Type");
                m_iSyncIDOrdinal = r.GetOrdinal("SyncID");
                m_iFixedOrdinal = r.GetOrdinal("Fixed");
                m_iProjectOrdinal = r.GetOrdinal("Project");
                m_iSecondsOrdinal = r.GetOrdinal("Seconds");
                m_iDateOrdinal = r.GetOrdinal("Date");
            }
            public void FillObjectFromReader(EmployeeTimeExport t, IDataReader r)
            {
                t.EmployeeID = r.GetInt32(m_iEmployeeIDOrdinal);
                t.Rate = r.GetDecimal(m_iRateOrdinal);
                t.Item = r.GetString(m_iItemOrdinal);
                t.SyncID = r.GetString(m_iSyncIDOrdinal);
                t.Fixed = r.GetBoolean(m_iFixedOrdinal);
                t.Project = r.GetString(m_iProjectOrdinal);
                t.Seconds = r.GetInt32(m_iSecondsOrdinal);
                t.Date = r.GetDateTime(m_iDateOrdinal);
            }

        }
        /// <summary>
        /// Structure for indexing a SQL data reader onto result columns
        /// from spEmployeeTimeListPayrollItems.
        /// </summary>
        private class EmployeePayrollItemOrdinals
        {
            int m_iEmployeeIDOrdinal;
            int m_iRateOrdinal;
            int m_iItemOrdinal;
            int m_iSyncIDOrdinal;
            int m_iFixedOrdinal;

            /// <summary>
            /// Same column mapping as the export ordinals, without project, seconds and date.
            /// </summary>
            public EmployeePayrollItemOrdinals(IDataReader r)
            {
                m_iEmployeeIDOrdinal = r.GetOrdinal("EmployeeID");
                m_iRateOrdinal = r.GetOrdinal("Rate");
                m_iItemOrdinal = r.GetOrdinal("Type");
                m_iSyncIDOrdinal = r.GetOrdinal("SyncID");
                m_iFixedOrdinal = r.GetOrdinal("Fixed");
            }
            public void FillObjectFromReader(EmployeePayrollItem i, IDataReader r)
            {
                i.EmployeeID = r.GetInt32(m_iEmployeeIDOrdinal);
                i.Rate = r.GetDecimal(m_iRateOrdinal);
                i.Item = r.GetString(m_iItemOrdinal);
                i.SyncID = r.GetString(m_iSyncIDOrdinal);
                i.Fixed = r.GetBoolean(m_iFixedOrdinal);
            }

        }
		/// <summary>
		/// Total time by tasks only.
		/// </summary>
		/// <param name="openConnection">The open connection.</param>
		/// <param name="batchID">The batch ID.</param>
		/// <param name="start">The start.</param>
		/// <param name="stop">The stop.</param>
		/// <param name="timeTotalOptionMask">The time total option mask.</param>
		/// <param name="projectClassID">The project class ID.</param>
		/// <param name="projectClassIDIsNull">if set to <c>true</c> [project class ID is null].</param>
		/// <param name="timeColumns">The time columns.</param>
		/// <param name="usedLeaveColumns">The used leave columns.</param>
		/// <param name="earnedLeaveColumns">The earned leave columns.</param>
		/// <param name="authorized">if set to <c>true</c> [authorized].</param>
		/// <param name="timeTypeMask">The time type mask.</param>
		/// <param name="leaveTypeMask">The leave type mask.</param>
		/// <param name="includePendingPaidLeave">if set to <c>true</c> [include pending paid leave].</param>
		/// <param name="includePendingTime">if set to <c>true</c> [include pending time].</param>
		/// <returns></returns>
	    public static DataTable SummarizeAsDataTable3(SqlConnection openConnection, int batchID, DateTime start, DateTime stop, 
            TimeTotalOptionEnum timeTotalOptionMask, NullableInt projectClassID, TriState projectClassIDIsNull, 
            ArrayList timeColumns, ArrayList usedLeaveColumns, ArrayList earnedLeaveColumns, out bool authorized,
            int timeTypeMask, int leaveTypeMask, bool includePendingPaidLeave, bool includePendingTime)
        {
			return MySummarizeAsDataTable3(openConnection, batchID, start, stop, timeTotalOptionMask, projectClassID, projectClassIDIsNull, 
                timeColumns, usedLeaveColumns, earnedLeaveColumns, out authorized, new Hashtable(), timeTypeMask, leaveTypeMask,
                includePendingPaidLeave, includePendingTime);
        }
		/// <summary>
		/// Summarizes the total seconds by employee and date.
		/// The timeTotalOption affects whether totals are calculated. If not,
		/// and if any pay rates are selected, the columns for pay rates are created but
		/// are 0.00.
		/// </summary>
		/// <param name="openConnection">The open connection.</param>
        /// <param name="batchID">The batch IDl</param>
		/// <param name="start">The first day to include.</param>
		/// <param name="stop">The last day to include.</param>
		/// <param name="timeTotalOptionMask">The time total option mask.</param>
		/// <param name="projectClassID">The project class ID.</param>
		/// <param name="projectClassIDIsNull">if set to <c>true</c> [project class ID is null].</param>
		/// <param name="timeColumns">The time columns.</param>
		/// <param name="usedLeaveColumns">The used leave columns.</param>
		/// <param name="earnedLeaveColumns">The earned leave columns.</param>
		/// <param name="authorized">if set to <c>true</c> [authorized].</param>
		/// <param name="columnsToDelete">The columns to delete.</param>
		/// <param name="timeTypeMask">The time type mask.</param>
		/// <param name="leaveTypeMask">The leave type mask.</param>
		/// <param name="includePendingPaidLeave">if set to <c>true</c> [include pending paid leave].</param>
		/// <param name="includePendingTime">if set to <c>true</c> [include pending time].</param>
		/// <returns></returns>
		private static DataTable MySummarizeAsDataTable3(SqlConnection openConnection, int batchID, DateTime start, DateTime stop, 
            TimeTotalOptionEnum timeTotalOptionMask, NullableInt projectClassID, TriState projectClassIDIsNull, 
            ArrayList timeColumns, ArrayList usedLeaveColumns, ArrayList earnedLeaveColumns, out bool authorized, Hashtable columnsToDelete,
            int timeTypeMask, int leaveTypeMask, bool includePendingPaidLeave, bool includePendingTime)
        {
            // The per-day summary needs server version 171 and throws a version error on older
            // servers rather than returning partial data.
            Company.InsureServerVersionThrowError(openConnection, 171);
            // Total pay is computed as hours times rate, so asking for total pay without hourly
            // rates is rejected before any work is done.
            if (((timeTotalOptionMask & TimeTotalOptionEnum.HourlyRate) == 0) &&
			    ((timeTotalOptionMask & TimeTotalOptionEnum.TotalPayCalcTimeTypeMask) != 0))
            {
                throw new FriendlyException("Total pay cannot be selected unless hourly rates are selected too. Select hourly rates and try again.");
            }

            // Employees the current user may not see are removed from the batch itself, before
            // rows are built, so they never appear in the summary.
            Batches.DeleteWhereUserLacksPermission(openConnection, batchID, 262144, ReadWriteCreateDeleteEnum.Write);
            IntInt[] employees = Batches.ListAsIntInt(openConnection, batchID, false); 
            Hashtable rowsHashed = new Hashtable();
            Hashtable rowsHashedByEmployee = new Hashtable();
            DataTable table = new DataTable();
            table.Columns.Add("EmployeeID", typeof(int));
            table.Columns.Add("Date", typeof(DateTime));

            foreach (IntInt employee in employees)
            {
                int employeeID = employee.X;
                ArrayList arrayHashed = new ArrayList();
                rowsHashedByEmployee[employeeID] = arrayHashed;

                // One row is made per employee per day from start to stop inclusive, so days with
                // no time still appear with zero values.
                for (DateTime current = start; current <= stop; current = current.AddDays(1))
                {
                    DataRow row = table.Rows.Add(employeeID, current);
                    int iDate = NullableDate.ConvertDateTimeToDaysPast1900(current);
                    // The row is keyed on the pair (employee ID, day number) combined into one
                    // ulong. Summary rows from the procedure find their row through the same key
                    // built from EmployeeID and D.
                    rowsHashed[MathUtilities.ULong(employeeID, iDate)] = row;
                    // The per-employee list lets the employee details loop fill name, SSN and
                    // similar fields into every daily row of that employee.
                    arrayHashed.Add(row);
                }
            }
            // keyByDate true tells MyFillSummary to look up rows by employee and day, and the rows
            // to update by employee are ArrayLists of daily rows.
            MyFillSummary(true, "dbo.spEmployeeTimeSummarizeBasis8", rowsHashed, rowsHashedByEmployee, table, openConnection, batchID, start, stop, 
                timeTotalOptionMask, projectClassID, projectClassIDIsNull, timeColumns, usedLeaveColumns, earnedLeaveColumns, out authorized, 
                columnsToDelete, timeTypeMask, leaveTypeMask,
                includePendingPaidLeave, includePendingTime, false);
            return table;
        }



		/// <summary>
		/// Summarizes as data table2.
		/// </summary>
		/// <param name="openConnection">The open connection.</param>
		/// <param name="batchID">The batch ID.</param>
		/// <param name="start">The start.</param>
		/// <param name="stop">The stop.</param>
		/// <param name="timeTotalOptionMask">The time total option mask.</param>
		/// <param name="projectClassID">The project class ID.</param>
		/// <param name="projectClassIDIsNull">if set to <c>true</c> [project class ID is null].</param>
		/// <param name="timeColumns">The time columns.</param>
		/// <param name="usedLeaveColumns">The used leave columns.</param>
		/// <param name="earnedLeaveColumns">The earned leave columns.</param>
		/// <param name="authorized">if set to <c>true</c> [authorized].</param>
		/// <param name="timeTypeMask">The time type mask.</param>
		/// <param name="leaveTypeMask">The leave type mask.</param>
		/// <param name="includePendingPaidLeave">if set to <c>true</c> [include pending paid leave].</param>
		/// <param name="includePendingTime">if set to <c>true</c> [include pending time].</param>
		/// <param name="payrollDelay">if set to <c>true</c> [payroll delay]. pass true if the remote employee timezone prevents summing up the date range. false to not use this feature.</param>
		/// <returns></returns>
        public static DataTable SummarizeAsDataTable2(SqlConnection openConnection, int batchID, DateTime start, DateTime stop, 
            TimeTotalOptionEnum timeTotalOptionMask, NullableInt projectClassID, TriState projectClassIDIsNull, 
            ArrayList timeColumns, ArrayList usedLeaveColumns, ArrayList earnedLeaveColumns, out bool authorized,
            int timeTypeMask, int leaveTypeMask, bool includePendingPaidLeave, bool includePendingTime, bool payrollDelay)
        {
            return MySummarizeAsDataTable2(openConnection, batchID, start, stop, timeTotalOptionMask, projectClassID, projectClassIDIsNull, 
                timeColumns, usedLeaveColumns, earnedLeaveColumns, out authorized, new Hashtable(), timeTypeMask, leaveTypeMask,
                includePendingPaidLeave, includePendingTime, payrollDelay);
        }
		/// <summary>
		/// Summarizes the total seconds by employee and date. This version of calling the
		/// SP doesn't request the employees whose timecards are pending.
		/// </summary>
		/// <param name="openConnection">The open connection.</param>
		/// <param name="batchID">The batch ID.</param>
		/// <param name="start">The first day to include.</param>
		/// <param name="stop">The last day to include.</param>
		/// <param name="timeTotalOptionMask">The time total option mask.</param>
		/// <param name="projectClassID">The project class ID.</param>
		/// <param name="projectClassIDIsNull">if set to <c>true</c> [project class ID is null].</param>
		/// <param name="timeColumns"> TimeColumns.</param>
		/// <param name="usedLeaveColumns">The used leave columns.</param>
		/// <param name="earnedLeaveColumns">The earned leave columns.</param>
		/// <param name="authorized">if set to <c>true</c> [authorized].</param>
		/// <param name="columnsToDelete">The columns to delete.</param>
		/// <param name="timeTypeMask">The time type mask. It is expected, but not required, for caller to include all system-defined time types. 
		/// If the time type is outside the mask, the time is in the ret.column "non categorized".</param>
		/// <param name="leaveTypeMask">The leave type mask.</param>
		/// <param name="includePendingPaidLeave">if set to <c>true</c> [include pending paid leave].</param>
		/// <param name="includePendingTime">if set to <c>true</c> [include pending time].</param>
		/// <param name="payrollDelay">if set to <c>true</c> [payroll delay]. pass true if the remote employee timezone prevents summing up the date range.
		/// false to not use this feature.</param>
		/// <returns></returns>
		private static DataTable MySummarizeAsDataTable2(SqlConnection openConnection, int batchID, DateTime start, DateTime stop, 
            TimeTotalOptionEnum timeTotalOptionMask, NullableInt projectClassID, TriState projectClassIDIsNull, 
            ArrayList timeColumns, ArrayList usedLeaveColumns, ArrayList earnedLeaveColumns, out bool authorized, Hashtable columnsToDelete,
            int timeTypeMask, int leaveTypeMask, bool includePendingPaidLeave, bool includePendingTime, bool payrollDelay)
		{
            if (((timeTotalOptionMask & TimeTotalOptionEnum.HourlyRate) == 0) && 
                ((timeTotalOptionMask & TimeTotalOptionEnum.TotalPayCalcTimeTypeMask) != 0))
            {
                throw new FriendlyException("Total pay cannot be selected unless hourly rates are selected too. Select hourly rates and try again.");
            }

            // This permission pass runs before listing, so only employees the user may see get a
            // row.
            Batches.DeleteWhereUserLacksPermission(openConnection, batchID, 262144, ReadWriteCreateDeleteEnum.Write);
            // Delete this employee if user lacks permission to view the employee.

            IntInt[] employees = Batches.ListAsIntInt(openConnection, batchID, false); // NOTE: We use false because there can now be duplicate employees per each date
			Hashtable rowsHashed = new Hashtable();
            DataRow row;
            int employeeID;

            DataTable table = new DataTable();
            table.Columns.Add("EmployeeID", typeof(int));

            DataRowCollection rows = table.Rows;
            foreach (IntInt employee in employees)
			{
				employeeID = employee.X;
                // One row per employee. The same hashtable serves both lookups in MyFillSummary,
                // because each employee maps to a single DataRow.
                row = rows.Add(employeeID);
                rowsHashed[employeeID] = row;
			}

            MyFillSummary(false, "dbo.spEmployeeTimeSummarizeBasis5", rowsHashed, rowsHashed, table, openConnection, batchID, start, stop, timeTotalOptionMask,
                projectClassID, projectClassIDIsNull, timeColumns, usedLeaveColumns, earnedLeaveColumns, out authorized,  columnsToDelete, timeTypeMask, leaveTypeMask, 
                includePendingPaidLeave, includePendingTime, payrollDelay);
            return table;
		}

		/// <summary>
		/// Myfills the summary.
		/// </summary>
		/// <param name="keyByDate">if set to <c>true</c> [key by date].</param>
		/// <param name="storedProc">The stored proc.</param>
		/// <param name="rowsHash">The rows hash.</param>
		/// <param name="rowsHashedByEmployee">The rows hashed by employee.</param>
		/// <param name="table">The table.</param>
		/// <param name="openConnection">The open connection.</param>
		/// <param name="batchID">The batch ID.</param>
		/// <param name="start">The start.</param>
		/// <param name="stop">The stop.</param>
		/// <param name="timeTotalOptionMask">The time total option mask.</param>
		/// <param name="projectClassID">The project class ID.</param>
		/// <param name="projectClassIDIsNull">if set to <c>true</c> [project class ID is null].</param>
		/// <param name="timeColumns">The time columns.</param>
		/// <param name="usedLeaveColumns">The used leave columns.</param>
		/// <param name="earnedLeaveColumns">The earned leave columns.</param>
		/// <param name="authorized">if set to <c>true</c> [authorized].</param>
		/// <param name="columnsToDelete">The columns to delete.</param>
		/// <param name="timeTypeMask">The time type mask.</param>
		/// <param name="leaveTypeMask">The leave type mask.</param>
		/// <param name="includePendingPaidLeave">if set to <c>true</c> [include pending paid leave].</param>
		/// <param name="includePendingTime">if set to <c>true</c> [include pending time].</param>
		/// <param name="payrollDelay">if set to <c>true</c> [payroll delay].</param>
		private static void MyFillSummary(bool keyByDate, string storedProc, Hashtable rowsHash, Hashtable rowsHashedByEmployee, DataTable table, 
			SqlConnection openConnection, int batchID, DateTime start, DateTime stop, 
			TimeTotalOptionEnum timeTotalOptionMask, NullableInt projectClassID, TriState projectClassIDIsNull, 
			ArrayList timeColumns, ArrayList usedLeaveColumns, ArrayList earnedLeaveColumns, out bool authorized, 
            Hashtable columnsToDelete, int timeTypeMask, int leaveTypeMask, bool includePendingPaidLeave, bool includePendingTime, bool payrollDelay)
        {
			DataColumnCollection columns = table.Columns;
			{
				// Descriptive columns get empty-string defaults, so employees missing from
				// spEmployeeList3 still have non-null text.
				DataColumn column = new DataColumn("Employee", typeof(string));
				column.DefaultValue = "";
                columns.Add(column);
            }
			{
				DataColumn column = new DataColumn("SSN", typeof(string));
				column.DefaultValue = "";
				columns.Add(column);
			}
			{
				DataColumn column = new DataColumn("Employee Number", typeof(string));
				column.Caption = "Employee#";
				column.DefaultValue = "";
				columns.Add(column);
			}
            DataColumn employeeNumberNumeric;
            {
                employeeNumberNumeric = new DataColumn("EmployeeNumberNumeric", typeof(decimal));
                employeeNumberNumeric.Caption = "Employee # Numeric";
                // decimal.MinValue marks "no numeric employee number". It keeps the column
                // non-null and sortable when the server does not supply the value.
                employeeNumberNumeric.DefaultValue = decimal.MinValue;
                columns.Add(employeeNumberNumeric);
            }
            {
                DataColumn column = new DataColumn("Last Approved", typeof(DateTime));
                column.Caption = "Last Approved";
                column.DefaultValue = DBNull.Value;
                columns.Add(column);
            }
            {
                DataColumn column = new DataColumn("Last Approved by", typeof(string));
                column.Caption = "Approved by";
                column.DefaultValue = "";
                columns.Add(column);
            }
            {
                DataColumn column = new DataColumn("Last Submitted", typeof(DateTime));
                column.Caption = "Last Submitted";
                column.DefaultValue = DBNull.Value;
                columns.Add(column);
            }
            {
                DataColumn column = new DataColumn("Last Submitted by", typeof(string));
                column.Caption = "Submitted by";
                column.DefaultValue = "";
                columns.Add(column);
            }
            {
                DataColumn column = new DataColumn("Position", typeof(string));
                column.DefaultValue = "";
                columns.Add(column);
            }
            DataColumn totalPayColumn = null;
            // The Total Pay column exists only when a pay calculation option is chosen.
            // AddValueToTotal does nothing while it is null.
            if ((timeTotalOptionMask & TimeTotalOptionEnum.TotalPayCalcTimeTypeMask) != 0)
            {
                totalPayColumn = new DataColumn("Total Pay", typeof(decimal));
                totalPayColumn.DefaultValue = 0m;
                columns.Add(totalPayColumn);
            }
			int serverVersion = Company.GetServerVersion(openConnection);
			DataColumn salariedColumn = null;
            DataColumn mileageColumn = null;
			if (serverVersion > 92)
			{
                salariedColumn = new DataColumn("Salaried", typeof(bool));
				salariedColumn.DefaultValue = false;
                columns.Add(salariedColumn);
                mileageColumn = new DataColumn("Mileage", typeof(int));
                mileageColumn.DefaultValue = 0;
                columns.Add(mileageColumn);
                // Mileage starts on the delete list and is kept only when some employee has
                // non-zero mileage.
                columnsToDelete[mileageColumn.ColumnName] = mileageColumn;
            }
			SqlCommand command = WelleFen.Data.CreateSqlCommand("spEmployeeList3", openConnection);
			command.Parameters.Add("@batch_id", SqlDbType.Int).Value = batchID;
            // Servers above version 92 take the date range, so that details such as mileage and
            // payroll pay cover the same period.
            if (serverVersion > 92)
            {
                command.Parameters.Add("@start_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(start);
                command.Parameters.Add("@stop_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(stop);
            }

			using (IDataReader reader = command.ExecuteReader())
			{
				DataColumn departmentColumn = null;
				int departmentOrdinal = -1;
				if (serverVersion > 91)
				{
					departmentColumn = new DataColumn("Department", typeof(string));
					departmentColumn.DefaultValue = "";
					columns.Add(departmentColumn);
					departmentOrdinal = reader.GetOrdinal("Department");
				}
				int employeeIDOrdinal = reader.GetOrdinal("EmployeeID");
				int ssnOrdinal = reader.GetOrdinal("SSN");
				int employeeOrdinal = reader.GetOrdinal("Employee");
				int positionOrdinal = reader.GetOrdinal("Job Title");
				int numberOrdinal = reader.GetOrdinal("Employee Number");
				int salariedOrdinal = -1;
                int payrollPayOrdinal = -1;
                int mileageOrdinal = -1;
				if (serverVersion > 92)
				{
					salariedOrdinal = reader.GetOrdinal("Salaried");
					payrollPayOrdinal = reader.GetOrdinal("Payroll Pay");
                    mileageOrdinal = reader.GetOrdinal("Mileage");
				}
                int employeeNumberNumericOrdinal = -1;
                if (serverVersion > 201)
                {
                    employeeNumberNumericOrdinal = reader.GetOrdinal("EmployeeNumberNumeric");
                }
				// The last approved and last submitted columns are optional. GetOrdinal throws
				// when a column is absent, and the ordinal is then -1 and the column stays at its
				// default.
				int lastApprovedOrdinal;
				try
				{
					lastApprovedOrdinal = reader.GetOrdinal("Last Approved");
				}
				catch
				{
					lastApprovedOrdinal = -1;
				}
				int lastApprovedByOrdinal;
				try
				{
					lastApprovedByOrdinal = reader.GetOrdinal("Last Approved by");
				}
				catch
				{
					lastApprovedByOrdinal = -1;
				}
                int lastSubmittedOrdinal;
                try
                {
                    lastSubmittedOrdinal = reader.GetOrdinal("Last Submitted");
                }
                catch
                {
                    lastSubmittedOrdinal = -1;
                }
                int lastSubmBybyOrdinal;
                try
                {
                    lastSubmBybyOrdinal = reader.GetOrdinal("Last Submitted by");
                }
                catch
                {
                    lastSubmBybyOrdinal = -1;
                }

                while (reader.Read())
				{
					int employeeID = reader.GetInt32(employeeIDOrdinal);
					string ssn = reader.GetString(ssnOrdinal);
					string position = reader.GetString(positionOrdinal);
					string number = reader.GetString(numberOrdinal);
					string employee = reader.GetString(employeeOrdinal);

                    // Depending on the caller, the per-employee entry is a single DataRow or an
                    // ArrayList of daily rows. A single row is wrapped so that both cases use one
                    // loop.
                    object tmpobj = rowsHashedByEmployee[employeeID];
                    ArrayList rows;
                    if (tmpobj is DataRow)
                    {
                        rows = new ArrayList ();
                        rows.Add(tmpobj);
                    }
                    else
                    {
                        // An employee returned by spEmployeeList3 but not in rowsHashedByEmployee
                        // yields a null list here, and the foreach below then throws.
                        rows = (ArrayList) tmpobj;
                    }

					foreach (DataRow row in rows)
					{
						row["SSN"] = ssn;
						row["Position"] = position;
						row["Employee Number"] = number;
						row["Employee"] = employee;
						if (lastSubmittedOrdinal >= 0 && !reader.IsDBNull(lastSubmittedOrdinal))
						{
							row["Last Submitted"] = reader.GetDateTime(lastSubmittedOrdinal);
						}
                        if (lastSubmBybyOrdinal >= 0 && !reader.IsDBNull(lastSubmBybyOrdinal))
                        {
                            row["Last Submitted by"] = reader.GetString(lastSubmBybyOrdinal);
                        }
						if (lastApprovedOrdinal >= 0 && !reader.IsDBNull(lastApprovedOrdinal))
						{
							row["Last Approved"] = reader.GetDateTime(lastApprovedOrdinal);
						}
                        if (lastApprovedByOrdinal >= 0 && !reader.IsDBNull(lastApprovedByOrdinal))
                        {
                            row["Last Approved by"] = reader.GetString(lastApprovedByOrdinal);
                        }
                        if (employeeNumberNumericOrdinal >= 0 && !reader.IsDBNull(employeeNumberNumericOrdinal))
						{
							row[employeeNumberNumeric] = reader.GetDecimal(employeeNumberNumericOrdinal);
						}
						if (departmentOrdinal >= 0 && departmentColumn != null)
						{
							row[departmentColumn] = reader.GetString(departmentOrdinal);
						}
                        if (mileageOrdinal >= 0 && mileageColumn != null)
                        {
                            int mileage = reader.GetInt32(mileageOrdinal);
                            row[mileageColumn] = mileage;
                            // One non-zero mileage anywhere is enough to keep the column.
                            if (mileage != 0 && columnsToDelete.Contains(mileageColumn.ColumnName))
                            {
                                columnsToDelete.Remove(mileageColumn.ColumnName);
                            }
                        }
						if (salariedOrdinal >= 0)
						{
							bool salaried = reader.GetBoolean(salariedOrdinal);
                            if (salaried)
                            {
                                // Salaried pay is taken from the server's payroll pay and not
                                // recomputed. AddValueToTotal later skips adding hourly amounts
                                // for the same rows.
                                if ((timeTotalOptionMask & TimeTotalOptionEnum.TotalPayCalcHourly) != 0)
                                {
                                    // We do NOT recalculate wages, just view the timecard payroll pay.
                                    if (payrollPayOrdinal >= 0)
                                    {
                                        if (totalPayColumn != null)
                                        {
                                            row[totalPayColumn] = reader.GetDecimal(payrollPayOrdinal);
                                        }
                                    }
                                }
                            }
                            if (salariedColumn != null)
                            {
                            	row[salariedColumn] = salaried;
                            }
                        }
                   }
				}
			}

            // These totals start on the delete list and are kept only once a matching summary row
            // adds to them. Total Hrs is never deleted.
            DataColumn totalUnpaidColumn = new DataColumn("Total Unpaid Hrs", typeof(decimal));
            totalUnpaidColumn.DefaultValue = 0m;
            columns.Add(totalUnpaidColumn);
            columnsToDelete[totalUnpaidColumn.ColumnName] = totalUnpaidColumn;

            DataColumn totalPaidColumn = new DataColumn("Total Paid Hrs", typeof(decimal));
			totalPaidColumn.DefaultValue = 0m;
            columns.Add(totalPaidColumn);
            columnsToDelete[totalPaidColumn.ColumnName] = totalPaidColumn;

            DataColumn workedColumn = new DataColumn("Time Worked Hrs", typeof(decimal));
			workedColumn.DefaultValue = 0m;
            columns.Add(workedColumn);
            columnsToDelete[workedColumn.ColumnName] = workedColumn;

            DataColumn totalHours = new DataColumn("Total Hrs", typeof(decimal));
			totalHours.DefaultValue = 0m;
            columns.Add(totalHours);

            DataColumn totalCountHours = new DataColumn("Total Count", typeof(int));
			totalCountHours.DefaultValue = 0;
			columns.Add(totalCountHours);
            columnsToDelete[totalCountHours.ColumnName] = totalCountHours;

			// Time types, project class filtering and fixed pay columns all start at server
			// version 47.
			bool supportsTimeTypes = serverVersion >= 47;
			command = WelleFen.Data.CreateSqlCommand(storedProc, openConnection);
			{
				SqlParameterCollection parameters = command.Parameters;
				parameters.Add("@batch_id", SqlDbType.Int).Value = batchID;
				parameters.Add("@start_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(start);
				parameters.Add("@stop_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(stop);
				if (supportsTimeTypes)
				{
					parameters.Add("@project_class_id", SqlDbType.Int).Value = projectClassID.Value;
					parameters.Add("@project_class_id_is_null", SqlDbType.Bit).Value = projectClassIDIsNull.Value;
				}
				// From server version 117, pending paid leave comes back as its own class,
				// LeaveClassEnum.Pending. Before that, it arrives as paid leave whose abbreviation
				// starts with "PEND" and is split off by name.
				bool separateLeaveTypes = true;
                if (serverVersion >= 117)
                {
                    command.Parameters.Add("@pending_leave_class_id", SqlDbType.Int).Value = (int)LeaveClassEnum.Pending;
                    separateLeaveTypes = false;
                }
                if (serverVersion >= 132)
                {
                    command.Parameters.Add("@time_type_mask", SqlDbType.Int).Value = timeTypeMask;
                    command.Parameters.Add("@leave_type_mask", SqlDbType.Int).Value = leaveTypeMask;
                    // The flags are negative filters: each one tells the procedure what to leave
                    // out.
                    int flags = 0;
                    if (!includePendingTime)
                    {
                        flags |= (int)EmployeeTimeFilterFlags.NoPending;
                    }
                    if (!includePendingPaidLeave)
                    {
                        flags |= (int)EmployeeTimeFilterFlags.NoPendingLeave;
                    }
                    if ((timeTotalOptionMask & TimeTotalOptionEnum.HourlyRate) == 0)
                    {
                        flags |= (int)EmployeeTimeFilterFlags.NoPayRate;
                    }
                    if (payrollDelay)
                    {
                        flags |= (int)EmployeeTimeFilterFlags.PayrollDelay;
                    }
                    command.Parameters.Add("@flags", SqlDbType.Int).Value = flags;
                }
				SqlParameter authorizedParam = parameters.Add("@authorized", SqlDbType.Bit);
				authorizedParam.Direction = ParameterDirection.Output;

				try
				{
					using (IDataReader reader = command.ExecuteReader())
					{
						int rowOrdinal = reader.GetOrdinal("EmployeeID");
						int classOrdinal = reader.GetOrdinal("Class");
						int typeOrdinal = reader.GetOrdinal("TypeID");
						int rateOrdinal = reader.GetOrdinal("Pay Rate");
						int secondsOrdinal = reader.GetOrdinal("Seconds");
						int shortNameOrdinal = reader.GetOrdinal("Abbreviation");
						int fixedPayOrdinal;
						int fixedItemsOrdinal;
						if (supportsTimeTypes)
						{
							fixedPayOrdinal = reader.GetOrdinal("Fixed Pay");
							fixedItemsOrdinal = reader.GetOrdinal("Fixed Items");
						}
						else
						{
							fixedPayOrdinal = -1;
							fixedItemsOrdinal = -1;
						}
						int dateOrdinal = -1;
						if (keyByDate)
						{
							dateOrdinal = reader.GetOrdinal("D");
						}

						ArrayList uniqueDays = new ArrayList();

						while (reader.Read())
						{
							int employeeID = reader.GetInt32(rowOrdinal);
							int classID = reader.GetInt32(classOrdinal);
							int typeID = reader.GetInt32(typeOrdinal);
							decimal rate = reader.GetDecimal(rateOrdinal);
							int seconds = reader.GetInt32(secondsOrdinal);
							string shortName = reader.GetString(shortNameOrdinal);
							// Column names are built from class and type, so each leave class and
							// time type pair gets its own pair of columns. For example, class 3
							// and type 7 give "3_7_Hrs" and "3_7_Rate", and pending paid leave on
							// old servers gives "3_7P_Hrs".
							string baseColumnBase = classID.ToString() + "_" + typeID.ToString();
                            if (separateLeaveTypes && (classID == (int)LeaveClassEnum.Paid) && (shortName.IndexOf("PEND") == 0))
                            {
                                baseColumnBase += "P";
                            }
                            string columnName = baseColumnBase + "_Hrs";
							string columnRateName = baseColumnBase + "_Rate";
							DataRow row;
							if (keyByDate)
							{
								// The row lookup must find a row for every summary row. A key
								// outside the prebuilt employee and day grid gives a null row and
								// fails on first use.
								row = (DataRow) rowsHash[MathUtilities.ULong(employeeID, reader.GetInt32(dateOrdinal))];
							}
							else
							{
                                row = (DataRow) rowsHash[employeeID];
							}

							bool salaried = false;
							if (salariedColumn != null)
							{
								salaried = (bool) row[salariedColumn];
							}
							DataColumn column = null;
							DataColumn columnRate = null;
							// The rate column is looked up only when the hours column already
							// exists with rates on. It stays null for classes that never get a
							// rate column.
							if (columns.Contains(columnName))
							{
								column = columns[columnName];
								if ((timeTotalOptionMask & TimeTotalOptionEnum.HourlyRate) != 0)
								{
									columnRate = columns[columnRateName];
								}
							}
							else
							{
								column = new DataColumn(columnName, typeof(decimal));
								column.DefaultValue = 0m;
                                columns.Add(column);

                                string caption = shortName;
                                switch (classID)
                                {
                                case (int)LeaveClassEnum.TakePaid:
                                    caption += " Hrs";
                                    break;
                                case (int)LeaveClassEnum.Paid:
                                    // On old servers, "PEND" entries keep their bare abbreviation
                                    // as the caption instead of gaining " Used".
                                    if (!separateLeaveTypes || caption.IndexOf("PEND") < 0)
                                    {
                                        caption += " Used";
                                    }
                                    break;
                                case (int)LeaveClassEnum.Earned:
                                    caption += " Earned";
                                    break;
                                case (int)LeaveClassEnum.Unpaid:
                                    caption += " Used";
                                    break;
                                case (int)LeaveClassEnum.Pending:
                                    break;
                                }

								column.Caption = caption;
								if ((timeTotalOptionMask & TimeTotalOptionEnum.HourlyRate) != 0)
								{
                                    // Only worked time and paid leave carry a rate column, and it
                                    // starts on the delete list until a non-zero rate is seen.
                                    if ((classID == (int)LeaveClassEnum.TakePaid) || (classID == (int)LeaveClassEnum.Paid))

                                    {
									    columnRate = new DataColumn(columnRateName, typeof(decimal));
                                        columnRate.DefaultValue = 0m;
                                        columns.Add(columnRate);
									    columnRate.Caption = shortName + " Rate";
                                        columnsToDelete[columnRateName] = columnRate;
							    }
                            }
                                // A new column is filed into exactly one caller list by class.
                                // Worked time goes to timeColumns, earned leave to
                                // earnedLeaveColumns, and paid, unpaid and pending leave to
                                // usedLeaveColumns. A null leave list is skipped.
                                switch ((LeaveClassEnum) classID)
                                {
                                    case LeaveClassEnum.TakePaid:
                                        timeColumns.Add(column);
										if (columnRate != null)
										{
											timeColumns.Add(columnRate);
										}
                                        break;
                                    case LeaveClassEnum.Earned:
										if (earnedLeaveColumns != null)
										{
											earnedLeaveColumns.Add(column);
										}
                                        break;

                                    case LeaveClassEnum.Paid:
                                    case LeaveClassEnum.Unpaid:
                                    case LeaveClassEnum.Pending:
                                        if (usedLeaveColumns != null) 
                                        {
                                            usedLeaveColumns.Add(column); 
											if (columnRate != null)
											{
												usedLeaveColumns.Add(columnRate);
											}
                                        }
                                        break;
                                }
                            }

							decimal val = NullableDate.ConvertSecondsToHours(seconds);
							// The hours cell is assigned, not added to. Each class, type and row
							// combination is expected at most once per row from the procedure.
							row[column] = val;

							if (columnRate != null)
							{
								row[columnRate] = rate;
								if (rate != 0 && columnsToDelete.Contains(columnRate.ColumnName))
								{
									columnsToDelete.Remove(columnRate.ColumnName);
								}

								// For example, 7.5 hours at a rate of 20 adds 150 to Total Pay,
								// unless AddValueToTotal skips it.
								AddValueToTotal(row, totalPayColumn, salaried, timeTotalOptionMask, val * rate);
							}
							if (classID == (int)LeaveClassEnum.Unpaid)
							{
								row[totalHours] = (decimal) row[totalHours] + val;
								row[totalUnpaidColumn] = (decimal) row[totalUnpaidColumn] + val;
								// uniqueDays collects unpaid type IDs across all rows. Total
								// Unpaid Hrs is kept only once more than one unpaid type has been
								// seen, because a single type already has its own column.
								if (!uniqueDays.Contains(typeID))
								{
									uniqueDays.Add(typeID);
								}
								if (uniqueDays.Count > 1)
								{
									columnsToDelete.Remove(totalUnpaidColumn.ColumnName);
								}
							}
							
							// Worked time, paid leave and pending leave count as paid hours.
							// Unpaid leave was added to Total Hrs above, so Total Hrs covers both.
							if (classID == (int)LeaveClassEnum.TakePaid || classID == (int)LeaveClassEnum.Paid || classID == (int)LeaveClassEnum.Pending)
							{
								row[totalHours] = (decimal) row[totalHours] + val;
								row[totalPaidColumn] = (decimal) row[totalPaidColumn] + val;
								columnsToDelete.Remove(totalPaidColumn.ColumnName);
							}

							if (classID == (int)LeaveClassEnum.TakePaid)
							{
								row[workedColumn] = (decimal) row[workedColumn] + val;
								columnsToDelete.Remove(workedColumn.ColumnName);
							}

							if (classID == (int)LeaveClassEnum.TakePaid)
							{
								if (supportsTimeTypes)
								{
									if ((timeTotalOptionMask & TimeTotalOptionEnum.HourlyRate) != 0)
									{
										decimal fixedPay = reader.GetDecimal(fixedPayOrdinal);
										int fixedItems = reader.GetInt32(fixedItemsOrdinal);
                                        // Fixed-pay columns are named per fixed amount, so items
                                        // paid at 25 and at 40 under the same type get separate
                                        // Count and Fixed columns.
                                        string columnFixedCountName = baseColumnBase + "_FixedItems_" + fixedPay.ToString();
                                        string columnFixedPayName = baseColumnBase + "_FixedPay_" + fixedPay.ToString();

                                        DataColumn columnFixedCount;
                                        DataColumn columnFixedPay = null;
										if (columns.Contains(columnFixedPayName))
										{
											columnFixedCount = columns[columnFixedCountName];
											if ((timeTotalOptionMask & TimeTotalOptionEnum.HourlyRate) != 0)
											{
												columnFixedPay = columns[columnFixedPayName];
											}
										}
										else
										{
											columnFixedCount = new DataColumn(columnFixedCountName, typeof(int));
											columnFixedCount.DefaultValue = 0;
											columns.Add(columnFixedCount);
											timeColumns.Add(columnFixedCount);
											columnFixedCount.Caption = shortName + " Count";
                                            columnsToDelete[columnFixedCountName] = columnFixedCount;

                                            columnFixedPay = new DataColumn(columnFixedPayName, typeof(decimal));
                                            columnFixedPay.DefaultValue = 0m;
                                            columns.Add(columnFixedPay);
                                            timeColumns.Add(columnFixedPay);
                                            columnFixedPay.Caption = shortName + " Fixed";
                                            columnsToDelete[columnFixedPayName] = columnFixedPay;
                                        }
                                        // Fixed columns and Total Count are kept only when some
                                        // row has a non-zero fixed pay.
                                        if (fixedPay != 0)
                                        {
                                            if (columnsToDelete.ContainsKey(columnFixedCountName))
                                            {
                                                columnsToDelete.Remove(columnFixedCountName);
                                            }
                                            if (columnsToDelete.ContainsKey(columnFixedPayName))
                                            {
                                                columnsToDelete.Remove(columnFixedPayName);
                                            }
                                            if (columnsToDelete.ContainsKey(totalCountHours.ColumnName))
                                            {
                                                columnsToDelete.Remove(totalCountHours.ColumnName);
                                            }
                                        }
										
										// The fixed count and amount are assigned per row. Total
										// Count adds up every fixed item across the row's worked
										// types.
										row[columnFixedCount] = fixedItems;
										if (columnFixedPay != null)
										{
									        row[columnFixedPay] = fixedPay;
										}
                                        row[totalCountHours] = (int) row[totalCountHours] + fixedItems;

										if (columnFixedPay != null && totalPayColumn != null)
										{
											// For example, 3 items at 25 add 75 to Total Pay.
											AddValueToTotal(row, totalPayColumn, salaried, timeTotalOptionMask, fixedItems * fixedPay);
										}
									}
								}
							}
						}
					}
				}
				catch (Exception ex)
				{
					string newDescription = Debug.AddDescriptionToException(command, ex);
					throw new ApplicationException(newDescription, ex);
				}

                // Blank columns are removed here unless the caller asked to keep them, as
                // SummarizeMultipleRangesForEmployee does so that periods line up.
                if ((timeTotalOptionMask & TimeTotalOptionEnum.DoNotRemove0Columns) == 0)
				{
					RemoveBlankColumnsFromSummaryTable(columns, columnsToDelete, timeColumns, usedLeaveColumns, earnedLeaveColumns);
				}
				// @authorized is read after the reader is disposed, when SqlClient has filled the
				// output parameter.
				authorized = (bool)authorizedParam.Value;
			}		
		}
        /// <summary>
        /// Removes the blank columns from summary table.
        /// </summary>
        /// <param name="columns">The columns.</param>
        /// <param name="columnsToDelete">The columns to delete.</param>
        /// <param name="timeColumns">The time columns.</param>
        /// <param name="usedLeaveColumns">The used leave columns.</param>
        /// <param name="earnedLeaveColumns">The earned leave columns.</param>
        private static void RemoveBlankColumnsFromSummaryTable(DataColumnCollection columns, Hashtable columnsToDelete, ArrayList timeColumns, ArrayList usedLeaveColumns, ArrayList earnedLeaveColumns)
        {
            // Each deleted column is first taken out of the caller's lists, so those lists never
            // hold a column that has left the table.
            foreach (DataColumn columnToDelete in columnsToDelete.Values)
            {
                if (timeColumns.Contains(columnToDelete))
                {
                    timeColumns.Remove(columnToDelete);
                }

                if (usedLeaveColumns != null)
                {
                    if (usedLeaveColumns.Contains(columnToDelete))
                    {
                        usedLeaveColumns.Remove(columnToDelete);
                    }
                }
				if (earnedLeaveColumns != null)
				{
					if (earnedLeaveColumns.Contains(columnToDelete))
					{
						earnedLeaveColumns.Remove(columnToDelete);
					}
				}

				columns.Remove(columnToDelete);
                // The column is disposed after removal, so it must not be used again through any
                // list kept elsewhere.
                columnToDelete.Dispose();
            }
        }
		/// <summary>
		/// Lists the exception items.
		/// </summary>
		/// <param name="openConnection">The open connection.</param>
		/// <returns></returns>
		public static IListItem[] ListExceptionItems(SqlConnection openConnection)
		{
			return WelleFen.ListItems.List(openConnection, "Exception", "ExceptionID", "spEmployeeTimeExceptionItemList");
		}
		/// <summary>
		/// Adds the value to total.
		/// </summary>
		/// <param name="row">The row.</param>
		/// <param name="totalColumn">The total column.</param>
		/// <param name="salaried">if set to <c>true</c> [salaried].</param>
		/// <param name="totalOptionMask">The total option mask.</param>
		/// <param name="addend">The addend.</param>
		private static void AddValueToTotal(DataRow row, DataColumn totalColumn, bool salaried, TimeTotalOptionEnum totalOptionMask, decimal addend)
        {
            // Nothing is added when there is no row or total column, or when the option says not
            // to calculate pay.
            if (row == null || totalColumn == null || (totalOptionMask & TimeTotalOptionEnum.TotalPayCalcNone) != 0)
            {
                return;
            }
            // Salaried employees under hourly calculation already hold their payroll pay in Total
            // Pay, so adding hourly amounts would count their pay twice.
            if (salaried && (totalOptionMask & TimeTotalOptionEnum.TotalPayCalcHourly) != 0)
            {
                return;
            }
            row[totalColumn] = (decimal)row[totalColumn] + addend;
        }
        /// <summary>
        /// Lists by project as table.
        /// </summary>
        /// <param name="openConnection">The open connection.</param>
        /// <param name="batchID">The batch ID.</param>
        /// <param name="start">The start.</param>
        /// <param name="stop">The stop.</param>
        /// <param name="detail">if set to <c>true</c> [detail].</param>
        /// <param name="authorized">if set to <c>true</c> [authorized].</param>
        /// <returns></returns>
		public static DataTable ListByProjectAsTable(SqlConnection openConnection, 
            int batchID, DateTime start, DateTime stop, bool detail, out bool authorized)
        {
			int serverVersion = Company.GetServerVersion(openConnection);
            string errorMessage;
            bool ok = Company.TestServerVersion(openConnection, serverVersion, 71, out errorMessage);
			if (!ok)
			{
				throw new FriendlyException(errorMessage);
			}

            string spName;
            if (detail && serverVersion >= 150)
            {
                spName = "spEmployeeTimeGroupByProject3";
            }
            else
            {
			    spName  = "spEmployeeTimeGroupByProject";
            }
			SqlCommand command = WelleFen.Data.CreateSqlCommand(spName, openConnection);
			SqlParameterCollection parameters = command.Parameters;
			
			parameters.Add("@batch_id", SqlDbType.Int).Value = batchID;
			parameters.Add("@in_start", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(start);
			parameters.Add("@in_stop", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(stop);
			
			SqlParameter authorizedParam = parameters.Add("@authorized", SqlDbType.Bit);
			authorizedParam.Direction = ParameterDirection.Output;
			DataTable ret;
			using (IDataReader reader = command.ExecuteReader())
			{
				ret = WelleFen.Data.ConvertDataReaderToDataTable(reader);
			}
			authorized = (bool)authorizedParam.Value;
			return ret;
		}
        /// <summary>
        /// In the case where the hourly rate is fixed for a time type (Call-out)
        /// we need all the fields sent by the SP.
        /// </summary>
        /// <param name="rate">The rate.</param>
        /// <param name="timeType">Type of the time.</param>
        /// <param name="employeeProject">The employee project.</param>
        /// <param name="project">The project.</param>
        /// <param name="billingRate">The billing rate.</param>
        /// <param name="payRate">The pay rate.</param>
        /// <param name="fixedBilling">The fixed billing.</param>
        /// <param name="fixedPay">The fixed pay.</param>
        public static void GetTimeCardRates(EmployeeRate rate, TimeTypeSelect timeType,
            EmployeeProjectSelect employeeProject, ProjectX project, out NullableDecimal billingRate, out NullableDecimal payRate,
            out NullableDecimal fixedBilling, out NullableDecimal fixedPay)
        {
            // All four rates start null, and each is taken from the first source that supplies it,
            // in this order: time type, employee project, project, then employee rate.
            billingRate = NullableDecimal.Null;
            payRate = NullableDecimal.Null;
            fixedBilling = NullableDecimal.Null;
            fixedPay = NullableDecimal.Null;

            if (timeType != null)
            {
                // All of these are NullableDecimal
                timeType.BillingRate.CopyTo(billingRate);
                timeType.PayRate.CopyTo(payRate);
                timeType.FixedBilling.CopyTo(fixedBilling);
                timeType.FixedPay.CopyTo(fixedPay);
            }
            // Remember which rates the time type left unset, so that the time type's
            // multiplier and offset are applied to the inherited rate.
            bool payRateFixed = payRate.IsNull;
            bool billingRateFixed = billingRate.IsNull;

            if (employeeProject != null)
            {
                // An employee-project value of 0 counts as unset and falls through to the project
                // and the rate. The project level instead uses its own null markers.
                if (billingRate.IsNull && employeeProject.InheritedBillingRate != 0) { billingRate.Decimal = employeeProject.InheritedBillingRate; }
                if (payRate.IsNull && employeeProject.InheritedPayRate != 0) { payRate.Decimal = employeeProject.InheritedPayRate; }
                if (fixedBilling.IsNull && employeeProject.InheritedFixedBilling != 0) { fixedBilling.Decimal = employeeProject.InheritedFixedBilling; }
                if (fixedPay.IsNull && employeeProject.InheritedFixedPay != 0) { fixedPay.Decimal = employeeProject.InheritedFixedPay; }
            }
            if (project != null)
            {
                if (billingRate.IsNull && !project.BillingRate.IsNull) { billingRate.Decimal = project.BillingRate.Decimal; }
                if (payRate.IsNull && !project.PayRate.IsNull) { payRate.Decimal = project.PayRate.Decimal; }
                if (fixedBilling.IsNull && !project.FixedBilling.IsNull) { fixedBilling.Decimal = project.FixedBilling.Decimal; }
                if (fixedPay.IsNull && !project.FixedPay.IsNull) { fixedPay.Decimal = project.FixedPay.Decimal; }
            }
            if (rate != null)
            {
                // The employee rate is the last fallback and fills every rate still null, even
                // with 0.
                if (billingRate.IsNull) { billingRate.Decimal = rate.BillingRate; }
                if (payRate.IsNull) { payRate.Decimal = rate.PayRate; }
                if (fixedPay.IsNull) { fixedPay.Decimal = rate.FixedPay; }
                if (fixedBilling.IsNull) { fixedBilling.Decimal = rate.FixedBilling; }
            }
            if (timeType != null && payRateFixed && !payRate.IsNull)
            {
                // For example, an inherited pay rate of 20 with PayRateM 1.5 and PayRateB 2 gives
                // 32. A rate the time type set itself is left unchanged.
                payRate.Decimal = ((timeType.PayRateM * payRate.Decimal) + timeType.PayRateB);
            }
            if (timeType != null && billingRateFixed && !billingRate.IsNull)
            {
                billingRate.Decimal = ((timeType.BillingRateM * billingRate.Decimal) + timeType.BillingRateB);
            }
        }

        /// <summary>
        /// Structure for indexing a SQL data reader onto result columns
        /// from spEmployeeTimeSelect.
        /// </summary>
        private class EmployeeTimeSelectOrdinals : EmployeeTimeOrdinals
        {
            int m_iEmployeeOrdinal;
            int m_iMileageOrdinal;
            int m_iItemIDOrdinal;
            int m_iProjectOrdinal = -1;
            int m_iProjectClassOrdinal = -1;
            int m_iProjectClassIDOrdinal = -1;
            int m_iTypeOrdinal;
            int m_iCompLeaveTypeOrdinal;
            int m_iOTEligibleOrdinal;
            int m_iStatusOrdinal = -1;
            int m_iLastApprovedByOrdinal = -1;
            int m_iLastApprovedOrdinal = -1;
            int m_iLastSubmittedByOrdinal = -1;
            int m_iLastSubmittedOrdinal = -1;

            /// <summary>
            /// Returns the ordinal value of columns
            /// for the spEmployeeTimeSelect stored procedure.
            /// </summary>
            /// <param name="reader">The reader.</param>
            public EmployeeTimeSelectOrdinals(IDataReader reader, int serverVersion) : base(reader, serverVersion)
            {
                m_iEmployeeOrdinal = reader.GetOrdinal("Employee");
                m_iMileageOrdinal = reader.GetOrdinal("Mileage");
                m_iItemIDOrdinal = reader.GetOrdinal("ItemID");
                m_iTypeOrdinal = reader.GetOrdinal("Type");
                m_iCompLeaveTypeOrdinal = reader.GetOrdinal("Comp Leave Type");
                m_iOTEligibleOrdinal = reader.GetOrdinal("OT Eligible");
                // Last approved columns appear from server version 232 and last submitted from
                // 234. ProjectClassID appears from 47, and Project, Project Class and Status from
                // 91.
                if (serverVersion >= 232)
                {
                    m_iLastApprovedByOrdinal = reader.GetOrdinal("Last Approved by");
                    m_iLastApprovedOrdinal = reader.GetOrdinal("Last Approved");
                }
                if (serverVersion >= 234)
                {
                    m_iLastSubmittedByOrdinal = reader.GetOrdinal("Last Submitted by");
                    m_iLastSubmittedOrdinal = reader.GetOrdinal("Last Submitted");
                }
                if (serverVersion >= 47)
                {
                    m_iProjectClassIDOrdinal = reader.GetOrdinal("ProjectClassID");
                }
                if (serverVersion >= 91)
                {
                    m_iProjectOrdinal = reader.GetOrdinal("Project");
                    m_iProjectClassOrdinal = reader.GetOrdinal("Project Class");
                    m_iStatusOrdinal = reader.GetOrdinal("Status");
                }
            }
            /// <summary>
            /// Fills the object from the row currently pointed to by the data reader.
            /// </summary>
            /// <param name="item">The item.</param>
            /// <param name="reader">The reader.</param>
            public void FillObjectFromReader(EmployeeTimeSelect item, IDataReader reader)
            {
                item.ItemID = reader.GetInt32(m_iItemIDOrdinal);
                item.Employee = reader.GetString(m_iEmployeeOrdinal);
                item.Mileage = reader.GetInt32(m_iMileageOrdinal);
                item.Type = reader.GetString(m_iTypeOrdinal);
                item.CompLeaveType = reader.GetString(m_iCompLeaveTypeOrdinal);
                item.OTEligible = reader.GetBoolean(m_iOTEligibleOrdinal);
                if (m_iProjectClassIDOrdinal >= 0)
                {
                    item.ProjectClassID = NullableInt.Reader(reader, m_iProjectClassIDOrdinal);
                }
                if (m_iProjectOrdinal >= 0)
                {
                    item.Project = reader.GetString(m_iProjectOrdinal);
                }
                if (m_iProjectClassOrdinal >= 0)
                {
                    item.ProjectClass = reader.GetString(m_iProjectClassOrdinal);
                }
                if (m_iStatusOrdinal >= 0)
                {
                    item.Status = reader.GetString(m_iStatusOrdinal);
                }
                if (m_iLastApprovedByOrdinal >= 0)
                {
                    item.LastApprovedBy = reader.GetString(m_iLastApprovedByOrdinal);
                }
                if (m_iLastApprovedOrdinal >= 0)
                {
                    item.LastApproved = NullableDate.Read(reader, m_iLastApprovedOrdinal);
                }
                if (m_iLastSubmittedByOrdinal >= 0)
                {
                    item.LastSubmittedBy = reader.GetString(m_iLastSubmittedByOrdinal);
                }
                if (m_iLastSubmittedOrdinal >= 0)
                {
                    item.LastSubmitted = NullableDate.Read(reader, m_iLastSubmittedOrdinal);
                }
                // Fields from the base columns are filled last, after the select-only fields.
                base.FillObjectFromReader(item, reader);
            }
        }
        /// <summary>
        /// Maps the per-day totals of spEmployeeTimeTotalPerDay: worked seconds and leave seconds
        /// for each date.
        /// </summary>
        private class DateTimeLeaveRowOrdinals
        {
            int m_iDateOrdinal;
            int m_iTimeOrdinal;
            int m_iLeaveOrdinal;

            public DateTimeLeaveRowOrdinals(IDataReader reader)
            {
                m_iDateOrdinal = reader.GetOrdinal("Date");
                m_iTimeOrdinal = reader.GetOrdinal("Time Seconds");
                m_iLeaveOrdinal = reader.GetOrdinal("Leave Seconds");
            }
            public void FillObjectFromReader(DateTimeLeaveRow row, IDataReader reader)
            {
                row.Date = reader.GetDateTime(m_iDateOrdinal);
                row.TimeSeconds = reader.GetInt32(m_iTimeOrdinal);
                row.LeaveSeconds = reader.GetInt32(m_iLeaveOrdinal);
            }
        }
    }
}
