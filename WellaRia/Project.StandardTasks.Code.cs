/*
 * Reads and writes standard task rows through stored procedures. The public Insert and Update
 * overloads differ only in whether the command runs on a connection or inside a transaction. Each
 * one funnels into a private worker that asks the task for its parameters, adds the key and runs
 * the command through Data.ExecuteNonQueryRetryDeadlock. Select and List copy rows into
 * StandardTaskSelect objects through a chain of ordinals classes, where each level resolves its
 * own columns once and fills its own fields after the base level.
 */
using System.Data;
using System.Data.SqlClient;
using WelleFen;
namespace WellaRia
{
	#region StandardTasks class
	public class StandardTasks
	{
		
		#region Select functions
		/// <summary>
		/// Returns null when no row comes back. Otherwise only the first row is copied, including
		/// the display text columns.
		/// </summary>
		public static StandardTaskSelect Select
			(SqlConnection openConnection
			,int taskID
			)
		{
			StandardTaskSelect result;
			using (IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spStandardTaskSelect", "@task_id", taskID))
			{
				if (reader.Read())
				{
					result = new StandardTaskSelect();
					StandardTaskSelectOrdinals ordinals = new StandardTaskSelectOrdinals(reader);
					ordinals.FillObjectFromReader(result, reader);
				}
				else
				{
					result = null;
				}
			}
			return result;
		}

		/// <summary>
		/// Column positions are looked up once and reused for each row. An empty result gives a
		/// zero-length array.
		/// </summary>
		public static StandardTaskSelect[] List
			(SqlConnection openConnection
			)
		{
			System.Collections.ArrayList list = new System.Collections.ArrayList();
			using (IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spStandardTaskList"))
			{
				StandardTaskSelectOrdinals ordinals = new StandardTaskSelectOrdinals(reader);
				
				while(reader.Read())
				{
					StandardTaskSelect item = new StandardTaskSelect();
					ordinals.FillObjectFromReader(item, reader);
					list.Add(item);
				}
				
			}
			return (StandardTaskSelect[])list.ToArray(typeof(StandardTaskSelect));
		}
		#endregion Select functions
		
		/////////////////////////////////////////////////////////////////

		#region Insert functions
		
		public static int Insert
			(SqlConnection openConnection
			,StandardTask task
			)
		{
			SqlCommand command = Data.CreateSqlCommand("spStandardTaskInsert", openConnection);
			return MyInsert(command, task);
		}
	
		public static int Insert
			(SqlTransaction transaction
			,StandardTask task
			)
		{
			SqlCommand command = Data.CreateSqlCommand("spStandardTaskInsert", transaction);
			return MyInsert(command, task);
		}
				
		private static int MyInsert
			(SqlCommand command
			,StandardTask task
			)
		{
			SqlParameterCollection parameters = command.Parameters;
			task.FillParameters(parameters);		
			SqlParameter parameter = parameters.Add("@task_id", SqlDbType.Int);
			parameter.Direction = ParameterDirection.Output;
			
			Data.ExecuteNonQueryRetryDeadlock(command);
			
			int result;
			result = (int)parameter.Value;
			return result;
		}
		
		#endregion Insert functions
				
		/////////////////////////////////////////////////////////////////
		
		#region Delete function

		public static void Delete
			(SqlConnection openConnection
			,int taskID)
		{
			Data.ExecuteCommand(openConnection, "spStandardTaskDelete", "@task_id", taskID);
		}
		#endregion Delete function
		
		/////////////////////////////////////////////////////////////////
		
		#region Update functions

		/// <summary>
		/// Uses the key(s) in task to determine which row to update in the database.
		/// </summary>
		/// <param name="openConnection">The open SqlConnection to the Apex database</param>
		/// <param name="task">The StandardTask item to save</param>
		/// <param name="taskID">The taskID to update</param>
		public static void Update
			(SqlConnection openConnection
			,StandardTask task, int taskID
			)
		{
			SqlCommand command = Data.CreateSqlCommand("spStandardTaskUpdate", openConnection);
			MyUpdate(command, task, taskID);
		}

		/// <summary>
		/// Uses the key(s) in task to determine which row to update in the database.
		/// </summary>
		/// <param name="openConnection">The open SqlConnection to the Apex database</param>
		/// <param name="task">The StandardTask item to save</param>
		public static void Update
			(SqlConnection openConnection
			,StandardTaskX task
			)
		{
			// The key comes from the object's TaskID, so that field must already hold the row's
			// ID, for example one returned by Insert.
			SqlCommand command = Data.CreateSqlCommand("spStandardTaskUpdate", openConnection);
			MyUpdate(command, task, task.TaskID);
		}

		public static void Update
			(SqlTransaction transaction
			,StandardTask task, int taskID
			)
		{
			SqlCommand command = Data.CreateSqlCommand("spStandardTaskUpdate", transaction);
			MyUpdate(command, task, taskID);
		}

		public static void Update
			(SqlTransaction transaction
			,StandardTaskX task
			)
		{
			SqlCommand command = Data.CreateSqlCommand("spStandardTaskUpdate", transaction);
			MyUpdate(command, task, task.TaskID);
		}
		
		private static void MyUpdate
			(SqlCommand command
			,StandardTask task, int taskID
			)
		{
			SqlParameterCollection parameters = command.Parameters;
			task.FillParameters(parameters);
			parameters.Add("@task_id", SqlDbType.Int).Value = taskID;
			
			Data.ExecuteNonQueryRetryDeadlock(command);
		}
		#endregion Update functions
		
		/////////////////////////////////////////////////////////////////

		private class StandardTaskOrdinals
		{
			int m_iTaskOrdinal;
			int m_iUrgentOrdinal;
			int m_iOwnerOrdinal;
			int m_iOwnerEmployeeIDOrdinal;
			int m_iDueOrdinal;
			int m_iOffsetOrdinal;

			/// <summary>
			/// GetOrdinal throws if a named column is absent, so every procedure read through this
			/// chain must return all six columns.
			/// </summary>
			public StandardTaskOrdinals(IDataReader reader)
			{
				m_iTaskOrdinal				= reader.GetOrdinal("Task");
				m_iUrgentOrdinal			= reader.GetOrdinal("Urgent");
				m_iOwnerEmployeeIDOrdinal	= reader.GetOrdinal("OwnerEmployeeID");
				m_iOwnerOrdinal				= reader.GetOrdinal("Owner");
				m_iDueOrdinal				= reader.GetOrdinal("Due");
				m_iOffsetOrdinal			= reader.GetOrdinal("Offset");
			}
			
			public void FillObjectFromReader(StandardTask task, IDataReader reader)
			{
				task.Task					= reader.GetString(m_iTaskOrdinal);
				task.Urgent					= reader.GetBoolean(m_iUrgentOrdinal);
				task.OwnerEmployeeID		= new WelleFen.NullableInt(reader, m_iOwnerEmployeeIDOrdinal);
				// A non-null OwnerEmployeeID overrides the stored Owner code and sets the owner to
				// SeeOwnerEmployeeID, the case StandardTask.CreateTask resolves through that ID.
				// The Owner column is read only when the ID is null, as a byte cast to the enum.
				if (task.OwnerEmployeeID.IsNull)
				{
					task.Owner				= (StandardTaskOwnerEnum)reader.GetByte(m_iOwnerOrdinal);
				}
				else
				{
					task.Owner				= StandardTaskOwnerEnum.SeeOwnerEmployeeID;
				}
				// Due is also read as a byte and cast, so only enum values from 0 to 255 can come
				// back.
				task.Due					= (StandardTaskDueEnum)reader.GetByte(m_iDueOrdinal);
				task.Offset					= reader.GetInt32(m_iOffsetOrdinal);
			}
		}  
		

		
		private class StandardTaskXOrdinals : StandardTaskOrdinals
		{
			int m_iTaskIDOrdinal;
			
			public StandardTaskXOrdinals(IDataReader reader) : base(reader)
			{
				m_iTaskIDOrdinal				= reader.GetOrdinal("TaskID");
			}
			
			/// <summary>
			/// This overloads the base method rather than overriding it. Because it takes the more
			/// specific StandardTaskX, C# picks it when it is called through this class with an X
			/// item.
			/// </summary>
			public void FillObjectFromReader(StandardTaskX task, IDataReader reader)
			{
				base.FillObjectFromReader(task, reader);
				task.TaskID						= reader.GetInt32(m_iTaskIDOrdinal);
			}	
		}

		private class StandardTaskSelectOrdinals : StandardTaskXOrdinals
		{
			int m_iDueTextOrdinal;
			int m_iOwnerTextOrdinal;
			
			public StandardTaskSelectOrdinals(IDataReader reader) : base(reader)
			{
				// These column names contain spaces and must match the procedure's output exactly.
				m_iDueTextOrdinal			= reader.GetOrdinal("Due Text");
				m_iOwnerTextOrdinal			= reader.GetOrdinal("Owner Text");
			}
			
			public void FillObjectFromReader(StandardTaskSelect task, IDataReader reader)
			{
				// The base levels fill the task fields and TaskID before the two display strings
				// are added.
				base.FillObjectFromReader(task, reader);
				task.DueText				= reader.GetString(m_iDueTextOrdinal);
				task.OwnerText				= reader.GetString(m_iOwnerTextOrdinal);
			}	
		}
	}
	#endregion StandardTasks class
}
