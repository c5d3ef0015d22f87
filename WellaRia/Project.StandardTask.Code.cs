using System;
using System.Data;
using System.Data.SqlClient;

namespace WellaRia
{
	#region StandardTask class
	
	/// <summary>
	/// A template for a task. CreateTask turns it into a dated task for one employee.
	/// </summary>
	public class StandardTask
	{
		public string		Task;
		public bool			Urgent;
		public StandardTaskOwnerEnum	Owner;
		/// <summary>
		/// Only meaningful when Owner is SeeOwnerEmployeeID; the reader sets that owner exactly
		/// when this is not null.
		/// </summary>
		public WelleFen.NullableInt	OwnerEmployeeID;
		public StandardTaskDueEnum		Due;
		/// <summary>
		/// Number of days added to the chosen due date. It may be negative, so a task can fall
		/// before the anchor date.
		/// </summary>
		public int			Offset;
		
		#region Other methods
		// Creates a Task based on the properties of this StandardTask. The employeeID parameter should be the 
		// EmployeeID for the employee that the task refers to, and the managerID parameter should be the 
		// employee's manager. The userID parameter should be the user who created the task.
		public Task CreateTask
			(int userID
			,int employeeID
			,int managerID
			,DateTime firstDayOff, DateTime firstDayBack
			,DateTime requested
			,out TaskOccurrence occurrence)
		{
			// Create the new task
			Task task = new Task();
			// The creation day is the current date when this method runs, not the requested date.
			task.CreatedDay = DateTime.Today;	// Use the current date
			task.CreatorID = userID;
			// The task always refers to the departing employee, whoever ends up owning it.
			task.RegardingID = new WelleFen.NullableInt(employeeID);
			task.Text = Task;
			task.Urgent = Urgent;

			// Assign the owner:
			switch (Owner)
			{
				case StandardTaskOwnerEnum.DepartingEmployeeManager:
					task.OwnerID = managerID;
					break;

				case StandardTaskOwnerEnum.DepartingEmployee:
					task.OwnerID = employeeID;
					break;

				case StandardTaskOwnerEnum.SeeOwnerEmployeeID:
					task.OwnerID = (int)OwnerEmployeeID.Value;
					break;

				// Every other owner value falls back to the creating user.
				default:
					task.OwnerID = userID;
					break;
			}
			
			// Create an occurrence and set the due date
			occurrence = new TaskOccurrence();
			// Initialize the task occurrence as not-completed
			occurrence.Completed = new WelleFen.NullableDate();
			
			switch (Due)
			{
				case StandardTaskDueEnum.FirstDayBack:
					occurrence.Due = firstDayBack;
					break;
					
				case StandardTaskDueEnum.FirstDayOff:
					occurrence.Due = firstDayOff;
					break;
					
				// Any other due setting anchors on the requested date.
				default:
					occurrence.Due = requested;
					break;
			}
			
			// Example: with FirstDayOff on 10 March and Offset -3, the task is due on 7 March.
			occurrence.Due = occurrence.Due.AddDays(Offset);
			
			
			return task;
		}		
		
		#endregion Other methods
		
		/////////////////////////////////////////////////////////////////

		internal void FillParameters(SqlParameterCollection parameters)
		{
			// Task text is sent as varchar(4000). Longer text is limited by the parameter size.
			parameters.Add("@task", SqlDbType.VarChar, 4000).Value = this.Task;
			parameters.Add("@urgent", SqlDbType.Bit).Value = Urgent;
			// Enums are sent as their integer values, so the database codes must match the enum
			// numbering.
			parameters.Add("@owner", SqlDbType.Int).Value = (int)Owner;
			// Passes NullableInt.Value; how a null ID is represented is decided by NullableInt.
			parameters.Add("@owner_employee_id", SqlDbType.Int).Value = OwnerEmployeeID.Value;
			parameters.Add("@due", SqlDbType.Int).Value = (int)Due;
			parameters.Add("@offset", SqlDbType.Int).Value = Offset;
		}
		

		public void Update(SqlConnection openConnection, int taskID)
		{
			StandardTasks.Update(openConnection, this, taskID);
		}

		public void Update(SqlTransaction transaction, int taskID)
		{
			StandardTasks.Update(transaction, this, taskID);
		}
				
		#region Insert functions

		public int Insert
			(SqlConnection openConnection
			)
		{
			return StandardTasks.Insert(openConnection, this);
			
		}
	
		public int Insert
			(SqlTransaction transaction
			)
		{
			return StandardTasks.Insert(transaction, this);
		}

		#endregion Insert functions
	}
	#endregion StandardTask class




}
