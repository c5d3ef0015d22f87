/*
 * Stores and reads the dated occurrences of a task. Each occurrence has a due date and an optional
 * completion date, saved through the spTaskOccurence* stored procedures. The instance methods hand
 * off to the static TaskOccurences methods. Each public overload there creates a command from a
 * connection or a transaction, and a private overload with a SqlCommand first argument fills the
 * parameters and runs it. Reads go through ordinal classes that look up column positions once per
 * reader and then copy each row into a TaskOccurenceX.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using WelleFen;
namespace WellaRia
{
	public class TaskOccurence
	{
		public DateTime Due;
		// only looks at the date portion, the time is ignored
		public NullableDate Completed;

		/// <summary>
		/// Both dates are sent as Int day counts. Due uses the static converter, while Completed
		/// converts itself, so a null completion is handled inside NullableDate.
		/// </summary>
		internal void FillParameters(SqlParameterCollection parameters)
		{
			parameters.Add("@due",SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(Due);
			parameters.Add("@completed",SqlDbType.Int).Value = Completed.ToDaysPast1900();
		}
		/// <summary>
		/// taskID is the parent task. The returned value is the new occurrence id, and it is not
		/// stored on this object.
		/// </summary>
		public int Insert(SqlConnection openConnection, int taskID)
		{
			return TaskOccurences.Insert(openConnection,this,taskID);
		}
		public int Insert(SqlTransaction transaction, int taskID)
		{
			return TaskOccurences.Insert(transaction,this,taskID);
		}
		public void Update(SqlConnection openConnection, int itemID)
		{
			TaskOccurences.Update(openConnection,this,itemID);
		}
		public void Update(SqlTransaction transaction, int itemID)
		{
			TaskOccurences.Update(transaction,this,itemID);
		}
	}
	/// <summary>
	/// Adds the occurrence row id so that Update can be called without passing it.
	/// </summary>
	public class TaskOccurenceX : TaskOccurence
	{
		public int ItemID;
		public void Update(SqlConnection openConnection)
		{
			TaskOccurences.Update(openConnection,this);
		}
		public void Update(SqlTransaction transaction)
		{
			TaskOccurences.Update(transaction,this);
		}
	}
	internal class TaskOccurenceOrdinals
	{
		private int m_iDueOrdinal;
		private int m_iCompletedOrdinal;

		public TaskOccurenceOrdinals(IDataReader reader)
		{
			m_iDueOrdinal = reader.GetOrdinal("Due");
			m_iCompletedOrdinal = reader.GetOrdinal("Completed");
		}

		/// <summary>
		/// GetDateTime throws on a NULL Due, while Completed is read through NullableDate.Read.
		/// </summary>
		public void FillObjectFromReader(TaskOccurence task, IDataReader reader)
		{
			task.Due = reader.GetDateTime(m_iDueOrdinal);
			task.Completed = NullableDate.Read(reader,m_iCompletedOrdinal);
		}
	}
	/// <summary>
	/// Its FillObjectFromReader hides the base method instead of overriding it, so the static type
	/// of the ordinals reference decides whether ItemID is filled.
	/// </summary>
	internal class TaskOccurenceXOrdinals:TaskOccurenceOrdinals
	{
		private int m_iItemIDOrdinal;

		public TaskOccurenceXOrdinals(IDataReader reader):base(reader)
		{
			m_iItemIDOrdinal = reader.GetOrdinal("ItemID");
		}

		public void FillObjectFromReader(TaskOccurenceX task, IDataReader reader)
		{
			base.FillObjectFromReader(task,reader);
			task.ItemID = reader.GetInt32(m_iItemIDOrdinal);
		}
	}

	public class TaskOccurences
	{
		public static void Update(SqlConnection openConnection, TaskOccurenceX task)
		{
			Update(openConnection,(TaskOccurence)task,task.ItemID);
		}
		public static void Update(SqlConnection openConnection, TaskOccurence task, int taskID)
		{
			Update(Data.CreateSqlCommand("spTaskOccurenceUpdate",openConnection),task,taskID);
		}
		public static void Update(SqlTransaction transaction, TaskOccurenceX task)
		{
			Update(transaction,(TaskOccurence)task,task.ItemID);
		}
		public static void Update(SqlTransaction transaction, TaskOccurence task, int taskID)
		{
			Update(Data.CreateSqlCommand("spTaskOccurenceUpdate",transaction),task,taskID);
		}
		/// <summary>
		/// The private overloads share names with the public ones and are picked by their
		/// SqlCommand first argument.
		/// </summary>
		private static void Update(SqlCommand command, TaskOccurence task, int itemID)
		{
			SqlParameterCollection parameters = command.Parameters;
			task.FillParameters(parameters);
			parameters.Add("@item_id",SqlDbType.Int).Value = itemID;
			command.ExecuteNonQuery();
		}

		public static void Delete(SqlConnection openConnection, int itemID)
		{
			Data.ExecuteCommand(openConnection,"spTaskOccurenceDelete","@item_id",itemID);
		}
		public static void Delete(SqlTransaction transaction, int itemID)
		{
			Data.ExecuteCommand(transaction,"spTaskOccurenceDelete","@item_id",itemID);
		}

		public static int Insert(SqlConnection openConnection, TaskOccurence task, int taskID)
		{
			return Insert(Data.CreateSqlCommand("spTaskOccurenceInsert",openConnection),task,taskID);
		}
		public static int Insert(SqlTransaction transaction, TaskOccurence task, int taskID)
		{
			return Insert(Data.CreateSqlCommand("spTaskOccurenceInsert",transaction),task,taskID);
		}
		private static int Insert(SqlCommand command, TaskOccurence task, int taskID)
		{
			SqlParameterCollection parameters = command.Parameters;
			task.FillParameters(parameters);
			parameters.Add("@task_id",SqlDbType.Int).Value = taskID;
			SqlParameter output = parameters.Add("@item_id",SqlDbType.Int);
			output.Direction = ParameterDirection.Output;
			command.ExecuteNonQuery();
			return (int)output.Value;
		}

		/// <summary>
		/// Retrieves all the occurences of the specified task, including
		/// details the task, in the order that they appear on the chart.
		/// </summary>
		/// <param name="openConnection"></param>
		/// <param name="taskID"></param>
		/// <returns></returns>
		public static TaskOccurenceX[] Select(SqlConnection openConnection, int taskID)
		{
			System.Collections.ArrayList tasks = new System.Collections.ArrayList();
			// The finally block below closes the reader even if mapping fails. Rows are kept in
			// the order the procedure returns them.
			IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spTaskOccurenceSelect", "@task_id", taskID);
			try
			{
				TaskOccurenceXOrdinals ordinals = new TaskOccurenceXOrdinals(reader);
				while(reader.Read())
				{
					TaskOccurenceX task = new TaskOccurenceX();
					ordinals.FillObjectFromReader(task,reader);
					tasks.Add(task);
				}
			}
			finally
			{
				reader.Close();
			}
			return (TaskOccurenceX[])tasks.ToArray(typeof(TaskOccurenceX));
		}

		/// <summary>
		/// Retrieves all the occurences of the specified task, excluding
		/// any details of the task, in the order that they appear on the chart.
		/// </summary>
		/// <param name="openConnection"></param>
		/// <param name="taskID"></param>
		/// <returns></returns>
		public static TaskOccurenceX[] List(SqlConnection openConnection, int taskID)
		{
			System.Collections.ArrayList tasks = new System.Collections.ArrayList();
			// Uses the same ordinals class as Select, so this result must still include ItemID,
			// Due and Completed.
			IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spTaskOccurenceList", "@task_id", taskID);
			try
			{
				TaskOccurenceXOrdinals ordinals = new TaskOccurenceXOrdinals(reader);
				while(reader.Read())
				{
					TaskOccurenceX task = new TaskOccurenceX();
					ordinals.FillObjectFromReader(task,reader);
					tasks.Add(task);
				}
			}
			finally
			{
				reader.Close();
			}
			return (TaskOccurenceX[])tasks.ToArray(typeof(TaskOccurenceX));
		}
	}
}
