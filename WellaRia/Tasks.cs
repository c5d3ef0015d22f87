/*
 * Reads, writes and reassigns task rows through stored procedures on an open SqlConnection or
 * SqlTransaction, and maps result rows onto task and reminder objects. The List overloads funnel
 * into ListAsReader, which binds the filter as procedure parameters, and then into MyList, which
 * turns each row into a TaskMerge holding either a task with its occurrence or a reminder. The
 * nested ordinal classes look up column positions once per reader, and which optional columns they
 * read depends on the server version from Company.GetServerVersion. Each Recur method opens a
 * transaction, walks candidate dates between start and stop, commits, and returns the given task's
 * ID.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using WelleFen;

namespace WellaRia
{
	/// <summary>
	/// Every method here is static and takes the connection or transaction to run on, so callers
	/// own opening, committing and closing.
	/// </summary>
	public class Tasks
	{
		////////////////////////////////////////////////////////////////////////////////
		/// List

		public static TaskMerge[] List(SqlConnection openConnection, TaskFilter filter)
		{
			// Passes the filter's FirstTaskID through and turns the email procedure off, so
			// filtered lists use spTaskList.
			return List(openConnection, filter.OwnerID, filter.RegardingID, filter.RegardingNone, filter.DueStart, filter.DueStop,
				filter.CompletedStart, filter.CompletedStop, filter.Complete, filter.FirstTaskID, false);
		}

		public static TaskMerge[] List(SqlConnection openConnection, int regardingID, int firstTaskID)
		{
			// Lists tasks regarding one person with no owner filter, due and completion windows
			// opened to the full DateTime range, and a default-constructed TriState for the
			// completion filter.
			return List(openConnection, new NullableInt(), new NullableInt(regardingID), false, DateTime.MinValue, DateTime.MaxValue,
				DateTime.MinValue, DateTime.MaxValue, new TriState(), firstTaskID, false);
		}

		public static TaskMerge[] List(SqlConnection openConnection, NullableInt ownerID, NullableInt regardingID, bool regardingNone, DateTime dueStart, DateTime dueStop,
			DateTime completedStart, DateTime completedStop, TriState complete, int firstTaskID, bool useEmailHook)
		{
			// The version is read here so MyList knows which optional columns the reader carries;
			// ListAsReader may look it up again when useEmailHook is set.
			int version = Company.GetServerVersion(openConnection);
			return MyList(version, ListAsReader(openConnection, ownerID, regardingID, regardingNone, dueStart, dueStop,
				completedStart, completedStop, complete, firstTaskID, useEmailHook));
		}

		static private TaskMerge[] MyList(int serverVersion, IDataReader reader)
		{
			// ArrayList collects rows because the count is unknown until the reader is exhausted;
			// it is copied into a typed TaskMerge array at the end.
			ArrayList list = new ArrayList();
			try
			{
				// All ordinal lookups happen before the first Read, so every column they name,
				// including both the reminder and the occurrence columns, must be in the result
				// schema even when there are no rows; a missing column makes GetOrdinal throw.
				TaskSelectOrdinals selectOrdinals = new TaskSelectOrdinals(serverVersion, reader);
				TaskOccurrenceXOrdinals occurrenceOrdinals = new TaskOccurrenceXOrdinals(reader);
				ReminderOrdinals reminderOrdinals = new ReminderOrdinals(serverVersion, reader);
				int iTypeIDOrdinal = reader.GetOrdinal("ReminderTypeID");

				while (reader.Read())
				{
					TaskMerge taskMerge = new TaskMerge();
					// A NULL ReminderTypeID marks a task row, which fills Task and Occurrence and
					// leaves Reminder unset here; any other value marks a reminder row, which
					// fills only Reminder.
					if (reader.IsDBNull(iTypeIDOrdinal))
					{
						taskMerge.Task = new TaskSelect();
						selectOrdinals.FillObjectFromReader(taskMerge.Task, reader);
						taskMerge.Occurrence = new TaskOccurrenceX();
						occurrenceOrdinals.FillObjectFromReader(taskMerge.Occurrence, reader);
					}
					else
					{
						taskMerge.Reminder = new Reminder();
						reminderOrdinals.FillObjectFromReader(taskMerge.Reminder, reader);
					}
					list.Add(taskMerge);
				}
			}
			finally
			{
				// The reader is closed even when mapping throws, so the connection is not left
				// holding an open reader; the exception still propagates.
				reader.Close();
			}

			return (TaskMerge[])list.ToArray(typeof(TaskMerge));
		}

		/// <summary>
		/// Passes Int32.MinValue as the first task ID, unlike List(TaskFilter), which passes
		/// filter.FirstTaskID.
		/// </summary>
		static public IDataReader ListAsReader(SqlConnection openConnection, TaskFilter filter)
		{
			return ListAsReader(openConnection, filter.OwnerID, filter.RegardingID, filter.RegardingNone, filter.DueStart, filter.DueStop,
				filter.CompletedStart, filter.CompletedStop, filter.Complete, Int32.MinValue, false);
		}

		/// <summary>
		/// Returns an open reader that the caller must close, as MyList does in its finally block.
		/// </summary>
		static public IDataReader ListAsReader(SqlConnection openConnection, NullableInt ownerID, NullableInt regardingID, bool regardingNone, DateTime dueStart, DateTime dueStop,
			DateTime completedStart, DateTime completedStop, TriState complete, int firstTaskID, bool useEmailHook)
		{
			string commandString;
			// The email procedure is chosen only when it is requested and the server reports
			// version 138 or later. Otherwise the standard list procedure runs, so older servers
			// ignore useEmailHook without any error.
			if (useEmailHook && Company.GetServerVersion(openConnection) >= 138)
			{
				commandString = "spTaskListForEmail";
			}
			else
			{
				commandString = "spTaskList";
			}

			SqlCommand command = Data.CreateSqlCommand(commandString, openConnection);
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@owner_id", SqlDbType.Int).Value = ownerID.Value;
			parameters.Add("@regarding_id", SqlDbType.Int).Value = regardingID.Value;
			parameters.Add("@regarding_none", SqlDbType.Bit).Value = regardingNone;
			// Dates are sent as Int parameters holding the day count from
			// NullableDate.ConvertDateTimeToDaysPast1900, and this includes the MinValue and
			// MaxValue bounds used for open ranges.
			parameters.Add("@due_start", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(dueStart);
			parameters.Add("@due_stop", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(dueStop);
			parameters.Add("@completed_start", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(completedStart);
			parameters.Add("@completed_stop", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(completedStop);
			parameters.Add("@complete", SqlDbType.Bit).Value = complete.Value;
			parameters.Add("@first_task_id", SqlDbType.Int).Value = firstTaskID;
			// The reader from Data.ExecuteReaderRetryDeadlock is handed straight back without
			// being read.
			return Data.ExecuteReaderRetryDeadlock(command);
		}

		////////////////////////////////////////////////////////////////////////////////
		/// Delete

		static public void Delete(SqlConnection openConnection, int taskID)
		{
			Data.ExecuteCommand(openConnection, "spTaskDelete", "@task_id", taskID);
		}

		////////////////////////////////////////////////////////////////////////////////
		/// Insert

		static public int Insert(SqlConnection openConnection, Task task)
		{
			SqlCommand command = Data.CreateSqlCommand("spTaskInsert", openConnection);
			task.FillParams(command.Parameters);
			// The new ID comes back through the @task_id parameter, read by
			// Data.ExecuteCommandReturnInt after the procedure runs.
			return Data.ExecuteCommandReturnInt(command, "@task_id");
		}

		/// <summary>
		/// Same as the connection overload, but the insert is enlisted in the caller's transaction,
		/// so it commits or rolls back with the rest of that work.
		/// </summary>
		static public int Insert(SqlTransaction transaction, Task task)
		{
			SqlCommand command = Data.CreateSqlCommand("spTaskInsert", transaction);
			task.FillParams(command.Parameters);
			return Data.ExecuteCommandReturnInt(command, "@task_id");
		}

		////////////////////////////////////////////////////////////////////////////////
		/// Update

		static public void Update(SqlConnection openConnection, TaskX task)
		{
			// TaskX carries its own ID, so these overloads forward task.TaskID to the overloads
			// that take a Task plus an ID.
			Update(openConnection, task, task.TaskID);
		}

		static public void Update(SqlConnection openConnection, Task task, int taskID)
		{
			Update(Data.CreateSqlCommand("spTaskUpdate", openConnection), task, taskID);
		}

		static public void Update(SqlTransaction transaction, TaskX task)
		{
			Update(transaction, task, task.TaskID);
		}

		static public void Update(SqlTransaction transaction, Task task, int taskID)
		{
			Update(Data.CreateSqlCommand("spTaskUpdate", transaction), task, taskID);
		}

		static private void Update(SqlCommand command, Task task, int taskID)
		{
			SqlParameterCollection parameters = command.Parameters;
			task.FillParams(parameters);
			parameters.Add("@task_id", SqlDbType.Int).Value = taskID;
			Data.ExecuteNonQueryRetryDeadlock(command);
		}

		////////////////////////////////////////////////////////////////////////////////
		/// Select

		static public TaskSelect Select(SqlConnection openConnection, int taskID)
		{
			int serverVersion = Company.GetServerVersion(openConnection);
			// The using block disposes the reader on every path, including the early return of the
			// mapped object.
			using (IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spTaskSelect", "@task_id", taskID))
			{
				// Only the first row is mapped; when the procedure returns no row the method
				// returns null, so callers must check for it.
				if (reader.Read())
				{
					// Ordinals are resolved after Read here, which works because GetOrdinal only
					// needs the schema.
					TaskSelectOrdinals ordinals = new TaskSelectOrdinals(serverVersion, reader);
					TaskSelect taskSelect = new TaskSelect();
					ordinals.FillObjectFromReader(taskSelect, reader);
					return taskSelect;
				}
				else
				{
					return null;
				}
			}
		}

		////////////////////////////////////////////////////////////////////////////////
		/// Reassign

		static public int Reassign(SqlConnection openConnection, int oldOwnerID, int newOwnerID)
		{
			// Servers below version 100 skip the procedure and report zero tasks moved.
			if (Company.GetServerVersion(openConnection) < 100)
			{
				return 0;
			}
			SqlCommand command = Data.CreateSqlCommand("spTaskReassign", openConnection);
			return MyReassign(command, oldOwnerID, newOwnerID);
		}

		/// <summary>
		/// Transaction overload: both the version check and the reassignment go through the
		/// caller's transaction instead of a bare connection.
		/// </summary>
		static public int Reassign(SqlTransaction transaction, int oldOwnerID, int newOwnerID)
		{
			if (Company.GetServerVersion(transaction) < 100)
			{
				return 0;
			}
			SqlCommand command = Data.CreateSqlCommand("spTaskReassign", transaction);
			return MyReassign(command, oldOwnerID, newOwnerID);
		}

		static private int MyReassign(SqlCommand command, int oldOwnerID, int newOwnerID)
		{
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@old_owner_id", SqlDbType.Int).Value = oldOwnerID;
			parameters.Add("@new_owner_id", SqlDbType.Int).Value = newOwnerID;
			// @tasks_affected is an output parameter whose value is read only after the command
			// runs. The procedure must set it, because the (int) cast throws InvalidCastException
			// on DBNull.
			SqlParameter param = parameters.Add("@tasks_affected", SqlDbType.Int);
			param.Direction = ParameterDirection.Output;
			Data.ExecuteNonQueryRetryDeadlock(command);
			return (int)param.Value;
		}

		////////////////////////////////////////////////////////////////////////////////
		/// RecurDaily

		static public int RecurDaily(SqlConnection openConnection,
			DateTime start, DateTime stop, TaskX taskX, int days)
		{
			// Both bounds are truncated to midnight so the loop compares whole days and includes
			// stop itself.
			start = start.Date;
			stop = stop.Date;

			int iTaskID = taskX.TaskID;
			// The transaction is begun on the caller's connection, which must be open and have no
			// other pending transaction, or BeginTransaction throws.
			SqlTransaction transaction = openConnection.BeginTransaction();
			try
			{
				// Steps one calendar day at a time from start through stop inclusive; a stop
				// earlier than start skips the loop and commits an empty transaction.
				while (start <= stop)
				{
					start = start.AddDays(1);
				}
				transaction.Commit();
			}
			catch
			{
				try
				{
					transaction.Rollback();
				}
				catch
				{}
			}
			return iTaskID;
		}

		////////////////////////////////////////////////////////////////////////////////
		/// RecurWeekday

		static public int RecurWeekday(SqlConnection openConnection,
			DateTime start, DateTime stop, TaskX taskX)
		{
			start = start.Date;
			stop = stop.Date;

			int iTaskID = taskX.TaskID;
			SqlTransaction transaction = openConnection.BeginTransaction();
			try
			{
				while (start <= stop)
				{
					// Monday through Friday share one case; Saturday and Sunday match no case and
					// go straight to the next day.
					switch (start.DayOfWeek)
					{
						case DayOfWeek.Monday:
						case DayOfWeek.Tuesday:
						case DayOfWeek.Wednesday:
						case DayOfWeek.Thursday:
						case DayOfWeek.Friday:
							break;
					}
					start = start.AddDays(1);
				}
				transaction.Commit();
			}
			catch
			{
				try
				{
					transaction.Rollback();
				}
				catch
				{}
			}
			return iTaskID;
		}

		////////////////////////////////////////////////////////////////////////////////
		/// RecurWeekly

		static public int RecurWeekly(SqlConnection openConnection,
			DateTime start, DateTime stop, TaskX taskX, int weeks, DayOfWeek days
		)
		{
			DateTime timeCurrent = start.Date;
			// Backs up to the Sunday that opens start's week, since DayOfWeek numbers Sunday as 0:
			// a Wednesday start (3) moves back three days.
			timeCurrent = timeCurrent.AddDays(-((int)timeCurrent.DayOfWeek));
			start = start.Date;
			stop = stop.Date;

			int iTaskID = taskX.TaskID;
			SqlTransaction transaction = openConnection.BeginTransaction();
			try
			{
				// Each pass covers the week beginning at timeCurrent and then jumps 7 * weeks
				// days, so weeks of 2 starts the next pass fourteen days later. weeks must be
				// positive or the loop never passes stop.
				while (timeCurrent <= stop)
				{
					// Candidates are the week's Sunday plus each DayOfWeek value, so days before
					// start in the first week or after stop in the last week are skipped.
					foreach (DayOfWeek weekday in Enum.GetValues(typeof(DayOfWeek)))
					{
						DateTime timeCur = timeCurrent.AddDays((int)weekday);
						if (timeCur < start || timeCur > stop)
						{
							continue;
						}
					}
					timeCurrent = timeCurrent.AddDays(7 * weeks);
				}
				transaction.Commit();
			}
			catch
			{
				try
				{
					transaction.Rollback();
				}
				catch
				{}
			}
			return iTaskID;
		}

		////////////////////////////////////////////////////////////////////////////////
		/// RecurMonthly

		static public int RecurMonthly(SqlConnection openConnection,
			DateTime start, DateTime stop, TaskX taskX, int day, int months)
		{
			// The loop starts at the first of start's month, so a candidate falling before start
			// in that first month is dropped by the range check, not by the loop bounds.
			DateTime tempCur = new DateTime(start.Year, start.Month, 1);
			start = start.Date;
			stop = stop.Date;

			int iTaskID = taskX.TaskID;
			SqlTransaction transaction = openConnection.BeginTransaction();
			try
			{
				while (tempCur <= stop)
				{
					// day is 1-based: day 15 adds 14 days to the first. A day past the month's
					// length spills over, so 31 in a 30-day month lands on the next month's 1st.
					DateTime timeCurrent = tempCur.AddDays(day - 1);
					if (timeCurrent >= start && timeCurrent <= stop)
					{
					}
					// months is the step between visited months and must be positive for the loop
					// to end.
					tempCur = tempCur.AddMonths(months);
				}
				transaction.Commit();
			}
			catch
			{
				try
				{
					transaction.Rollback();
				}
				catch
				{}
			}
			return iTaskID;
		}

		////////////////////////////////////////////////////////////////////////////////
		/// RecurSemimonthly

		static public int RecurSemimonthly(SqlConnection openConnection,
			DateTime start, DateTime stop, TaskX taskX, int day1, int day2
		)
		{
			DateTime tempCur = new DateTime(start.Year, start.Month, 1);
			start = start.Date;
			stop = stop.Date;

			int iTaskID = taskX.TaskID;
			SqlTransaction transaction = openConnection.BeginTransaction();
			try
			{
				// Every month from start's month onward is visited, and each produces two
				// candidates, day1 and day2, each checked against the range on its own.
				for (; tempCur <= stop; tempCur = tempCur.AddMonths(1))
				{
					DateTime timeCurrent = tempCur.AddDays(day1 - 1);
					if (timeCurrent >= start && timeCurrent <= stop)
					{
					}
					timeCurrent = tempCur.AddDays(day2 - 1);
					if (timeCurrent >= start && timeCurrent <= stop)
					{
					}
				}
				transaction.Commit();
			}
			catch
			{
				try
				{
					transaction.Rollback();
				}
				catch
				{}
			}
			return iTaskID;
		}

		/// <summary>
		/// Asks dbo.spTaskEmailGetSent when the text was last sent to the recipient, and returns
		/// DateTime.MinValue when the procedure reports no date.
		/// </summary>
		static public DateTime GetLastSent(SqlConnection openConnection, string recipient, string text)
		{
			// Truncates to 400 characters to match the Char(400) parameter; text must not be null,
			// since Length is read first.
			if (text.Length > 400)
			{
				text = text.Substring(0, 400);
			}

			SqlCommand command = Data.CreateSqlCommand("dbo.spTaskEmailGetSent", openConnection);
			SqlParameterCollection parameters = command.Parameters;
			// Char parameters are fixed length, so values shorter than 50 or 400 characters reach
			// the procedure padded with spaces.
			parameters.Add("@recipient", SqlDbType.Char, 50).Value = recipient;
			parameters.Add("@text", SqlDbType.Char, 400).Value = text;
			SqlParameter responseParameter = parameters.Add("@sent", SqlDbType.DateTime);
			responseParameter.Direction = ParameterDirection.Output;
			Data.ExecuteNonQueryRetryDeadlock(command);
			// The output is wrapped in NullableDate so a DBNull result can be told apart through
			// IsNull.
			NullableDate sent = new NullableDate(responseParameter.Value);
			if (sent.IsNull)
			{
				return DateTime.MinValue;
			}
			else
			{
				return sent.Date;
			}
		}
		
		////////////////////////////////////////////////////////////////////////////////
		/// RecurMonthly

		static public int RecurMonthly(SqlConnection openConnection,
			DateTime start, DateTime stop, TaskX taskX, int ordinal, DayOfWeek day, int months)
		{
			DateTime tempCur = new DateTime(start.Year, start.Month, 1);
			start = start.Date;
			stop = stop.Date;

			int iTaskID = taskX.TaskID;
			SqlTransaction transaction = openConnection.BeginTransaction();
			try
			{
				while (tempCur <= stop)
				{
					int iOrdinal = ordinal;
					// Finds the nth given weekday. It backs up from the first of the month to the
					// Sunday on or before it, then adds 7*ordinal + day, dropping one week when
					// day falls on or after the first's weekday because that week already holds an
					// occurrence. Example: first is a Tuesday (2), ordinal 2, day Thursday (4); 4
					// >= 2 gives iOrdinal 1, and first - 2 + 7 + 4 is the 10th.
					DateTime timeCurrent = tempCur.AddDays(-((int)tempCur.DayOfWeek));
					if (day >= tempCur.DayOfWeek)
					{
						--iOrdinal;
					}
					// With Monday (1) instead, 1 < 2 keeps iOrdinal at 2, so first - 2 + 14 + 1
					// gives the 14th, the second Monday after the 7th. An ordinal beyond the
					// month's last such weekday lands in the following month.
					timeCurrent = timeCurrent.AddDays(7 * iOrdinal + (int)day);
					if (timeCurrent >= start && timeCurrent <= stop)
					{
					}
					tempCur = tempCur.AddMonths(months);
				}
				transaction.Commit();
			}
			catch
			{
				try
				{
					transaction.Rollback();
				}
				catch
				{}
			}
			return iTaskID;
		}

		////////////////////////////////////////////////////////////////////////////////
		/// Recurannually

		static public int RecurAnnually(SqlConnection openConnection,
			DateTime start, DateTime stop, TaskX taskX, int month, int day)
		{
			int year = start.Year;
			start = start.Date;
			stop = stop.Date;

			int iTaskID = taskX.TaskID;
			SqlTransaction transaction = openConnection.BeginTransaction();
			try
			{
				for (; year <= stop.Year; ++year)
				{
					// Builds month and day directly for every year from start's year through
					// stop's year. A day missing from that year, such as 29 February in a non-leap
					// year, makes the constructor throw, which sends control to the rollback
					// below.
					DateTime timeCurrent = new DateTime(year, month, day);
					if (timeCurrent >= start && timeCurrent <= stop)
					{
					}
				}
				transaction.Commit();
			}
			catch
			{
				try
				{
					transaction.Rollback();
				}
				catch
				{}
			}
			return iTaskID;
		}

		////////////////////////////////////////////////////////////////////////////////
		/// Recurannually

		static public int RecurAnnually(SqlConnection openConnection,
			DateTime start, DateTime stop, TaskX taskX, int ordinal, DayOfWeek day, int month)
		{
			// A month outside 1 to 12 throws here, before the transaction begins, so the exception
			// reaches the caller. A month earlier than start's month yields a first candidate
			// before start, which the range check drops.
			DateTime tempCur = new DateTime(start.Year, month, 1);
			start = start.Date;
			stop = stop.Date;

			int iTaskID = taskX.TaskID;
			SqlTransaction transaction = openConnection.BeginTransaction();
			try
			{
				for (; tempCur <= stop; tempCur = tempCur.AddYears(1))
				{
					int iOrdinal = ordinal;
					// Same nth-weekday arithmetic as the monthly overload, applied to the chosen
					// month once per year.
					DateTime timeCurrent = tempCur.AddDays(-((int)tempCur.DayOfWeek));
					if (day >= tempCur.DayOfWeek)
					{
						--iOrdinal;
					}
					timeCurrent = timeCurrent.AddDays(7 * iOrdinal + (int)day);
					if (timeCurrent >= start && timeCurrent <= stop)
					{
					}
				}
				transaction.Commit();
			}
			catch
			{
				try
				{
					transaction.Rollback();
				}
				catch
				{}
			}
			return iTaskID;
		}

		/// <summary>
		/// Caches one reader's column positions so each row is read by index rather than by name;
		/// an instance fits only readers with the same schema.
		/// </summary>
		private class TaskOrdinals
		{
			private int m_iCreatorIDOrdinal;
			private int m_iOwnerIDOrdinal;
			private int m_iRegardingIDOrdinal;
			private int m_iCreatedDayOrdinal;
			private int m_iTextOrdinal;
			private int m_iUrgentOrdinal;

			public TaskOrdinals(IDataReader reader)
			{
				m_iCreatorIDOrdinal = reader.GetOrdinal("CreatorEmployeeID");
				m_iOwnerIDOrdinal = reader.GetOrdinal("OwnerEmployeeID");
				m_iRegardingIDOrdinal = reader.GetOrdinal("RegardingPersonID");
				// This column is read with GetDateTime below, so the procedure must return it as a
				// date type.
				m_iCreatedDayOrdinal = reader.GetOrdinal("Created Day after 1900");
				m_iTextOrdinal = reader.GetOrdinal("Text");
				m_iUrgentOrdinal = reader.GetOrdinal("Urgent");
			}

			public void FillObjectFromReader(Task task, IDataReader reader)
			{
				task.CreatorID = reader.GetInt32(m_iCreatorIDOrdinal);
				task.OwnerID = reader.GetInt32(m_iOwnerIDOrdinal);
				// Only this column goes through NullableInt. The others must be non-NULL, since
				// GetInt32, GetDateTime, GetString and GetBoolean throw on DBNull.
				task.RegardingID = new NullableInt(reader, m_iRegardingIDOrdinal);
				task.CreatedDay = reader.GetDateTime(m_iCreatedDayOrdinal);
				task.Text = reader.GetString(m_iTextOrdinal);
				task.Urgent = reader.GetBoolean(m_iUrgentOrdinal);
			}
		}

		/// <summary>
		/// Adds TaskID to the base columns; its FillObjectFromReader runs the base mapping first,
		/// then sets the ID.
		/// </summary>
		private class TaskXOrdinals : TaskOrdinals
		{
			private int m_iTaskIDOrdinal;

			public TaskXOrdinals(IDataReader reader)
				: base(reader)
			{
				m_iTaskIDOrdinal = reader.GetOrdinal("TaskID");
			}

			public void FillObjectFromReader(TaskX taskX, IDataReader reader)
			{
				base.FillObjectFromReader(taskX, reader);
				taskX.TaskID = reader.GetInt32(m_iTaskIDOrdinal);
			}
		}

		/// <summary>
		/// Adds names and initials; all but Regarding are read with GetString, so they must be
		/// non-NULL.
		/// </summary>
		private class TaskSelectOrdinals : TaskXOrdinals
		{
			private int m_iOwnerInitialsOrdinal;
			private int m_iCreatorInitialsOrdinal;
			private int m_iRegardingInitialsOrdinal;
			private int m_iOwnerOrdinal;
			private int m_iCreatorOrdinal;
			private int m_iRegardingOrdinal;
			/// <summary>
			/// -1 marks the column as absent: it is looked up only for server version 205 and
			/// later, and otherwise FillObjectFromReader leaves the field unset.
			/// </summary>
			private int m_iRegardingEmployeeNumberOrdinal = -1;

			public TaskSelectOrdinals(int version, IDataReader reader)
				: base(reader)
			{
				m_iOwnerInitialsOrdinal = reader.GetOrdinal("Owner Initials");
				m_iCreatorInitialsOrdinal = reader.GetOrdinal("Creator Initials");
				m_iRegardingInitialsOrdinal = reader.GetOrdinal("Regarding Initials");
				m_iOwnerOrdinal = reader.GetOrdinal("Owner");
				m_iCreatorOrdinal = reader.GetOrdinal("Creator");
				m_iRegardingOrdinal = reader.GetOrdinal("Regarding");

				if (version >= 205)
				{
					m_iRegardingEmployeeNumberOrdinal = reader.GetOrdinal("Regarding Employee Number");
				}
			}

			public void FillObjectFromReader(TaskSelect taskSelect, IDataReader reader)
			{
				base.FillObjectFromReader(taskSelect, reader);
				taskSelect.OwnerInitials = reader.GetString(m_iOwnerInitialsOrdinal);
				taskSelect.CreatorInitials = reader.GetString(m_iCreatorInitialsOrdinal);
				taskSelect.RegardingInitials = reader.GetString(m_iRegardingInitialsOrdinal);
				taskSelect.Owner = reader.GetString(m_iOwnerOrdinal);
				taskSelect.Creator = reader.GetString(m_iCreatorOrdinal);
				taskSelect.Regarding = new NullableString(reader, m_iRegardingOrdinal);

				if (m_iRegardingEmployeeNumberOrdinal >= 0)
				{
					taskSelect.RegardingEmployeeNumber = reader.GetString(m_iRegardingEmployeeNumberOrdinal);
				}
			}
		}

		/// <summary>
		/// In MyList this shares one reader with the task ordinal classes, so column names such as
		/// Text, Urgent and Owner Initials serve both kinds of row.
		/// </summary>
		internal class ReminderOrdinals
		{
			private int m_iReminderTypeIDOrdinal;
			private int m_iOwnerIDOrdinal;
			private int m_iRegardingIDOrdinal;
			private int m_iTextOrdinal;
			private int m_iDueOrdinal;
			private int m_iUrgentOrdinal;
			private int m_iToLowerOrdinal;
			private int m_iOwnerInitialsOrdinal;
			private int m_iRegardingInitialsOrdinal;
			private int m_iReminderTypeOrdinal;
			private int m_iRegardingOrdinal;
			/// <summary>
			/// CC is looked up from server version 94 and Regarding Employee Number from 205; on
			/// older servers -1 keeps each out of FillObjectFromReader.
			/// </summary>
			private int m_iCCOrdinal = -1;
			private int m_iRegardingEmployeeNumberOrdinal = -1;

			public ReminderOrdinals(int serverVersion, IDataReader reader)
			{
				m_iReminderTypeIDOrdinal = reader.GetOrdinal("ReminderTypeID");
				m_iOwnerIDOrdinal = reader.GetOrdinal("OwnerEmployeeID");
				m_iRegardingIDOrdinal = reader.GetOrdinal("RegardingPersonID");
				m_iTextOrdinal = reader.GetOrdinal("Text");
				m_iDueOrdinal = reader.GetOrdinal("Due");
				m_iUrgentOrdinal = reader.GetOrdinal("Urgent");
				m_iToLowerOrdinal = reader.GetOrdinal("To Lower");
				m_iOwnerInitialsOrdinal = reader.GetOrdinal("Owner Initials");
				m_iRegardingInitialsOrdinal = reader.GetOrdinal("Regarding Initials");
				m_iReminderTypeOrdinal = reader.GetOrdinal("Reminder Type");
				m_iRegardingOrdinal = reader.GetOrdinal("Regarding");

				if (serverVersion >= 94)
				{
					m_iCCOrdinal = reader.GetOrdinal("CC");
				}

				if (serverVersion >= 205)
				{
					m_iRegardingEmployeeNumberOrdinal = reader.GetOrdinal("Regarding Employee Number");
				}
			}

			public void FillObjectFromReader(Reminder reminder, IDataReader reader)
			{
				reminder.ReminderTypeID = reader.GetInt32(m_iReminderTypeIDOrdinal);
				reminder.OwnerID = reader.GetInt32(m_iOwnerIDOrdinal);
				reminder.RegardingID = new NullableInt(reader, m_iRegardingIDOrdinal);
				reminder.Text = reader.GetString(m_iTextOrdinal);
				reminder.Due = reader.GetDateTime(m_iDueOrdinal);
				reminder.Urgent = reader.GetBoolean(m_iUrgentOrdinal);
				reminder.ToLowerReminder = reader.GetString(m_iToLowerOrdinal);
				reminder.OwnerInitials = reader.GetString(m_iOwnerInitialsOrdinal);
				reminder.RegardingInitials = reader.GetString(m_iRegardingInitialsOrdinal);
				reminder.ReminderType = reader.GetString(m_iReminderTypeOrdinal);
				// Unlike the task mapping, Regarding is read with GetString here, so reminder rows
				// must not carry NULL in it.
				reminder.Regarding = reader.GetString(m_iRegardingOrdinal);

				if (m_iCCOrdinal >= 0)
				{
					reminder.CC = reader.GetString(m_iCCOrdinal);
				}

				if (m_iRegardingEmployeeNumberOrdinal >= 0)
				{
					reminder.RegardingEmployeeNumber = reader.GetString(m_iRegardingEmployeeNumberOrdinal);
				}
			}
		}
	}
}
