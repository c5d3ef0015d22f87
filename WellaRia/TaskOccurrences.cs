/*
 * Reads and writes task occurrences through stored procedures, and defines a filter record and a
 * merged view over tasks, occurrences and reminders. Each TaskOccurrences write exists in a
 * connection form and a transaction form, and each builds its command through Data before passing
 * it to one private helper, so parameter binding lives in one place. TaskMerge holds up to one
 * task, one occurrence and one reminder. Its getters pick a source in a fixed order and fall back
 * to an empty, null or default value when none is set.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	public class TaskOccurrences
	{
		/// <summary>
		/// The occurrence's ItemID supplies the key, so callers holding a TaskOccurrenceX need not
		/// pass it separately.
		/// </summary>
		public static void Update(SqlConnection openConnection, TaskOccurrenceX task ) {
			Update(openConnection, (TaskOccurrence) task, task.ItemID ); }

		public static void Update(SqlConnection openConnection, TaskOccurrence task, int taskID)
		{
			Update(Data.CreateSqlCommand("spTaskOccurenceUpdate", openConnection), task, taskID);
		}

		public static void Update(SqlTransaction transaction, TaskOccurrenceX task) {
			Update(transaction, (TaskOccurrence) task, task.ItemID); }

		public static void Update(SqlTransaction transaction, TaskOccurrence task, int taskID)
		{
			Update(Data.CreateSqlCommand("spTaskOccurenceUpdate", transaction), task, taskID);
		}

		private static void Update(SqlCommand command, TaskOccurrence task, int itemID)
		{
			SqlParameterCollection parameters = command.Parameters;
			task.FillParameters( parameters );
			parameters.Add("@item_id", SqlDbType.Int).Value = itemID;
			command.ExecuteNonQuery();
		}

		public static void Delete(SqlConnection openConnection, int itemID)
		{
			Data.ExecuteCommand(openConnection, "spTaskOccurenceDelete", "@item_id", itemID );
		}

		public static void Delete(SqlTransaction transaction, int itemID)
		{
			Data.ExecuteCommand(transaction, "spTaskOccurenceDelete", "@item_id", itemID );
		}

		public static int Insert(SqlConnection openConnection, TaskOccurrence task, int taskID)
		{
			return Insert(Data.CreateSqlCommand("spTaskOccurenceInsert", openConnection), task, taskID);
		}
		public static int Insert(SqlTransaction transaction, TaskOccurrence task, int taskID)
		{
			return Insert(Data.CreateSqlCommand("spTaskOccurenceInsert", transaction), task, taskID);
		}

		private static int Insert(SqlCommand command, TaskOccurrence task, int taskID)
		{
			SqlParameterCollection parameters = command.Parameters;
			task.FillParameters( parameters );
			parameters.Add("@task_id", SqlDbType.Int).Value = taskID;
			SqlParameter id_parameter = parameters.Add("@item_id", SqlDbType.Int);
			id_parameter.Direction = ParameterDirection.Output;
			
			Data.ExecuteNonQueryRetryDeadlock(command);
			return (int) id_parameter.Value;
		}

		public static TaskOccurrenceX[] Select(SqlConnection openConnection, int taskID)
		{
			ArrayList list = new ArrayList();
			// The using block disposes the reader even if reading a row throws; a task with no
			// rows yields an empty array.
			using(IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spTaskOccurenceSelect", "@task_id", taskID) )
			{
				// The ordinals helper is built from the reader once, before the loop, and reused
				// for every row.
				TaskOccurrenceXOrdinals o = new TaskOccurrenceXOrdinals(reader);
				while ( reader.Read() )
				{
					TaskOccurrenceX daily = new TaskOccurrenceX();
					o.FillObjectFromReader(daily, reader);
					list.Add(daily);
				}
			}
			return (TaskOccurrenceX[]) list.ToArray( typeof(TaskOccurrenceX) );
		}

		/// <summary>
		/// Same shape as Select, differing only in the stored procedure it runs.
		/// </summary>
		public static TaskOccurrenceX[] List(SqlConnection openConnection, int taskID)
		{
			ArrayList list = new ArrayList();
			using(IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spTaskOccurenceList", "@task_id", taskID) )
			{
				TaskOccurrenceXOrdinals o = new TaskOccurrenceXOrdinals(reader);
				while ( reader.Read() )
				{
					TaskOccurrenceX daily = new TaskOccurrenceX();
					o.FillObjectFromReader(daily, reader);
					list.Add(daily);
				}
			}
			return (TaskOccurrenceX[]) list.ToArray( typeof(TaskOccurrenceX) );
		}
	}

	/// <summary>
	/// Carries filter criteria as public fields; the date ranges and FirstTaskID default to the
	/// widest values their types allow.
	/// </summary>
	public class TaskFilter
	{
		public NullableInt OwnerID = new NullableInt();
		public NullableInt RegardingID = new NullableInt();
		public bool RegardingNone = false;
		public DateTime DueStart = DateTime.MinValue;
		public DateTime DueStop = DateTime.MaxValue;
		public DateTime CompletedStart = DateTime.MinValue;
		public DateTime CompletedStop = DateTime.MaxValue;

		public TriState Complete = new TriState();
		public int FirstTaskID = Int32.MinValue;
	}

	public class TaskMerge
	{
		public TaskSelect Task = null;
		public TaskOccurrenceX Occurrence = null;
		public Reminder Reminder = null;
		public object Tag = "";

		public TaskMerge Clone()
		{
			TaskMerge result = new TaskMerge();
			CopyTo(result);
			return result;
		}

		/// <summary>
		/// Task, Reminder and Occurrence each get a fresh instance filled by their own CopyTo when
		/// present, and null when absent; Tag is assigned as the same reference.
		/// </summary>
		public void CopyTo(TaskMerge target)
		{
			if (this.Task == null)
				target.Task = null;
			else 
			{
				target.Task = new TaskSelect();
				this.Task.CopyTo(target.Task);
			}

			if (this.Reminder == null)
				target.Reminder = null;
			else 
			{
				target.Reminder = new Reminder();
				this.Reminder.CopyTo(target.Reminder);
			}
			if (this.Occurrence == null)
				target.Occurrence = null;
			else 
			{
				target.Occurrence = new TaskOccurrenceX();
				this.Occurrence.CopyTo(target.Occurrence);
			}
			target.Tag = this.Tag;
		}

		/// <summary>
		/// The occurrence's due date takes precedence; the reminder's is used only when there is no
		/// occurrence.
		/// </summary>
		public NullableDate GetDue()
		{
			if ( this.Occurrence != null )
				return NullableDate.Date2( this.Occurrence.Due );

			if ( this.Reminder != null )
				return NullableDate.Date2( this.Reminder.Due);

			return NullableDate.Null;
		}


		public string GetTextRO()
		{
			// For a task, the text is built from the occurrence's short due date, the regarding
			// value with "everyone" passed to its ToString, and the task text, giving "Due on
			// <date> for <regarding>. <text>".
			if ( this.Task != null )
				return "Due on " + this.Occurrence.Due.ToShortDateString() + " for " + this.Task.Regarding.ToString("everyone") + ". " + this.Task.Text;

			else if ( this.Reminder != null )
				return this.Reminder.Text;

			return "";
		}

		public NullableInt GetOwnerID()
		{
			if (this.Task != null)
				return NullableInt.Int( this.Task.OwnerID ) ;

			if (this.Reminder != null)
				return NullableInt.Int( this.Reminder.OwnerID ) ;

			return NullableInt.Null;
		}

		/// <summary>
		/// Only an occurrence carries a completion date, so a merge holding just a reminder returns
		/// null.
		/// </summary>
		public NullableDate GetCompleted()
		{
			if (this.Occurrence != null)
				return this.Occurrence.Completed;

			return NullableDate.Null;
		}

		public bool GetUrgent()
		{
			if ( this.Task != null )
				return this.Task.Urgent;

			if (this.Reminder != null)
				return this.Reminder.Urgent;

			return false;
		}

		public NullableDate GetCreated()
		{
			if ( this.Task != null )
				return NullableDate.Date2( this.Task.CreatedDay );

			return NullableDate.Null;
		}

		/// <summary>
		/// Entries without a task, such as reminders, report "System" as their creator.
		/// </summary>
		public string GetCreator()
		{
			if ( this.Task != null )
				return this.Task.Creator;

			return "System";
		}



		public string GetRegarding()
		{
			if ( this.Task != null )
				return this.Task.Regarding.ToString("");

			if ( this.Reminder != null )
				return this.Reminder.Regarding ;

			return "";
		}

		public string GetEmployeeNumber()
		{
			if ( this.Task != null )
				return this.Task.RegardingEmployeeNumber;

			if ( this.Reminder != null )
				return this.Reminder.RegardingEmployeeNumber;

			return "";
		}

		public string GetOwnerInitials()
		{
			if ( this.Task != null )
				return this.Task.OwnerInitials;

			if ( this.Reminder != null )
				return this.Reminder.OwnerInitials;

			return "";
		}

		public string GetTask()
		{
			if ( this.Task != null )
				return this.Task.Text;

			if ( this.Reminder != null )
				return this.Reminder.Text;

			return "";
		}

		/// <summary>
		/// Tasks carry no CC field, so only a reminder can yield a non-empty value.
		/// </summary>
		public string GetCC() {
			if ( this.Task != null )
				return "";

			if ( this.Reminder != null )
				return this.Reminder.CC;

			return "";
		}
	}

}
