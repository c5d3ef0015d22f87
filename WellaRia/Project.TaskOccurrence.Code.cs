/*
 * Represents one due date of a task and whether it has been completed. It saves itself through
 * TaskOccurrences, with a task ID for inserts or an item ID for updates. TaskOccurrenceX adds the
 * row key so it can update itself. The ordinals classes copy reader rows into either type, and the
 * X version adds ItemID after the base fields.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using WelleFen;
namespace WellaRia
{
	#region TaskOccurrence class
	public class TaskOccurrence
	{
		public DateTime		Due;
		/// <summary>
		/// Starts as null, which marks the occurrence as not completed.
		/// </summary>
		public NullableDate	Completed = NullableDate.Null;

		
		/// <summary>
		/// Copies field by field, with Completed going through Clone rather than being assigned
		/// directly.
		/// </summary>
		public void CopyTo(TaskOccurrence target)
		{
			target.Due = Due;
			target.Completed = Completed.Clone();
		}
		#region Insert/Update

		internal void FillParameters(SqlParameterCollection parameters)
		{
			// Both dates are sent as int day counts from 1900, not as SQL dates. Completed is
			// converted by NullableDate's own ToDaysPast1900.
			parameters.Add("@due", SqlDbType.Int).Value
				= NullableDate.ConvertDateTimeToDaysPast1900(Due);
			parameters.Add("@completed", SqlDbType.Int).Value
				= Completed.ToDaysPast1900();
		}

		public int Insert
			(SqlConnection openConnection
			,int taskID
			)
		{
			return TaskOccurrences.Insert(openConnection, this, taskID);
		}
	
		public int Insert
			(SqlTransaction transaction
			,int taskID
			)
		{
			return TaskOccurrences.Insert(transaction, this, taskID);
		}
		
		public void Update
			(SqlConnection openConnection
			,int itemID
			)
		{
			TaskOccurrences.Update(openConnection, this, itemID);
		}

		public void Update
			(SqlTransaction transaction
			,int itemID
			)
		{
			TaskOccurrences.Update(transaction, this, itemID);
		}
		#endregion Insert/Update
	}
	#endregion TaskOccurrence class
	
	#region TaskOccurrenceX class
	public class TaskOccurrenceX : TaskOccurrence
	{
		public int ItemID;
		
		#region Other methods
		/// <summary>
		/// Copies the base fields first and then the key, so the target can be used to update the
		/// same row.
		/// </summary>
		public void CopyTo(TaskOccurrenceX target)
		{
			base.CopyTo(target);
			target.ItemID = ItemID;
		}
		#endregion Other methods
		
		public void Update
			(SqlConnection openConnection
			)
		{
			TaskOccurrences.Update(openConnection, this);
		}

		public void Update
			(SqlTransaction transaction
			)
		{
			TaskOccurrences.Update(transaction, this);
		}
	}
	#endregion TaskOccurrenceX class
	
	#region TaskOccurrence ordinals classes
	class TaskOccurrenceOrdinals
	{
		int m_iDueOrdinal;
		int m_iCompletedOrdinal;

		public TaskOccurrenceOrdinals(IDataReader reader)
		{
			m_iDueOrdinal		= reader.GetOrdinal("Due");
			m_iCompletedOrdinal	= reader.GetOrdinal("Completed");
			
		}

		public void FillObjectFromReader(TaskOccurrence task, IDataReader reader)
		{
			// Due is read directly as a DateTime, while Completed goes through NullableDate.Read
			// using the cached ordinal.
			task.Due			= reader.GetDateTime(m_iDueOrdinal);
			task.Completed		= NullableDate.Read(reader, m_iCompletedOrdinal);
			
		}
	}
	
	class TaskOccurrenceXOrdinals : TaskOccurrenceOrdinals
	{
		int m_iItemIDOrdinal;

		public TaskOccurrenceXOrdinals(IDataReader reader) : base(reader)
		{
			m_iItemIDOrdinal		= reader.GetOrdinal("ItemID");
			
		}

		/// <summary>
		/// This overloads the base method with the more specific type, so calls through this class
		/// with an X item reach it. It fills the base fields before ItemID.
		/// </summary>
		public void FillObjectFromReader(TaskOccurrenceX task, IDataReader reader)
		{
			base.FillObjectFromReader(task, reader);
			task.ItemID			= reader.GetInt32(m_iItemIDOrdinal);
			
		}
	}
	#endregion
}
