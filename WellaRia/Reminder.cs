/*
 * Holds reminder and task records as plain public fields, with CopyTo methods that copy field by
 * field, and Task methods that either bind SQL parameters or pass the object to the Tasks class
 * for insert and update. TaskX adds the task's ID and TaskSelect adds names and initials for
 * display. Each subclass CopyTo calls its base first, so one call fills the whole chain.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	public class Reminder
	{
		public int OwnerID;
		public NullableInt RegardingID = NullableInt.Null;
		public string Text;
		public bool Urgent;
		public DateTime Due;
		public int ReminderTypeID;
		public string ToLowerReminder;
		public string OwnerInitials;
		public string RegardingInitials;
		public string ReminderType;
		public string Regarding;
		public string CC = "";
		public string RegardingEmployeeNumber = "";

		/// <summary>
		/// Copies every field onto target; plain values are assigned directly, while RegardingID
		/// goes through Clone.
		/// </summary>
		public void CopyTo(Reminder target)
		{
			target.OwnerID = OwnerID;
			target.RegardingID = this.RegardingID.Clone();
			target.Text = this.Text;
			target.Urgent = Urgent;
			target.Due = this.Due;
			target.ReminderTypeID = this.ReminderTypeID;
			target.ToLowerReminder = ToLowerReminder;
			target.OwnerInitials = OwnerInitials;
			target.RegardingInitials = this.RegardingInitials;
			target.ReminderType = this.ReminderType;
			target.Regarding = Regarding;
			target.CC = this.CC;
			target.RegardingEmployeeNumber = this.RegardingEmployeeNumber;
		}
	}

	public class Task
	{
		public int OwnerID;
		public NullableInt RegardingID = NullableInt.Null;
		public string Text;
		public bool Urgent;
		public DateTime CreatedDay;
		public int CreatorID;

		public void CopyTo(Task target)
		{
			target.OwnerID = OwnerID;
			target.RegardingID = this.RegardingID.Clone();
			target.Text = Text;
			target.Urgent = Urgent;
			target.CreatedDay = this.CreatedDay;
			target.CreatorID = CreatorID;
		}

		/// <summary>
		/// Binds only the owner, regarding, text and urgent flag; CreatedDay and CreatorID are not
		/// sent, and the text parameter is sized at 4000 NVarChar characters.
		/// </summary>
		internal void FillParams(SqlParameterCollection parameters)
		{
			parameters.Add("@owner_id", SqlDbType.Int).Value = OwnerID;
			parameters.Add("@regarding_id", SqlDbType.Int).Value = RegardingID.Value;
			parameters.Add("@task", SqlDbType.NVarChar, 4000).Value = Text;
			parameters.Add("@urgent", SqlDbType.Bit).Value = Urgent;
		}

		/// <summary>
		/// The Insert and Update overloads add no logic of their own: each forwards this object to
		/// the matching Tasks method, either on an open connection or within a transaction.
		/// </summary>
		public int Insert(SqlConnection openConnection) {
			return Tasks.Insert(openConnection, this);}

		public int Insert(SqlTransaction transaction) {
			return Tasks.Insert(transaction, this);}

		public void Update(SqlConnection openConnection, int taskID) {
			Tasks.Update(openConnection, this, taskID); }

		public void Update(SqlTransaction transaction, int taskID) {
			Tasks.Update(transaction, this, taskID); }
	}

	public class TaskX : Task
	{
		public int TaskID;

		public void CopyTo(TaskX target)
		{
			base.CopyTo(target);
			target.TaskID = this.TaskID;
		}

		/// <summary>
		/// Unlike the Task overloads, these pass no separate ID; only this object goes to
		/// Tasks.Update.
		/// </summary>
		public void Update(SqlConnection openConnection) {
			Tasks.Update(openConnection, this); }

		public void Update(SqlTransaction transaction) {
			Tasks.Update(transaction, this); }
	}

	public class TaskSelect: TaskX
	{
		public string OwnerInitials ;
		public string RegardingInitials ;
		public string CreatorInitials ;
		public string Owner ;
		public string Creator ;
		public NullableString Regarding = NullableString.Null ;
		public string RegardingEmployeeNumber  = "";

		/// <summary>
		/// base.CopyTo fills TaskID and all Task fields before the display fields are copied;
		/// Regarding is cloned in the same way as RegardingID.
		/// </summary>
		public void CopyTo(TaskSelect target)
		{
			base.CopyTo(target);
			target.RegardingEmployeeNumber = this.RegardingEmployeeNumber;
			target.OwnerInitials = this.OwnerInitials;
			target.RegardingInitials = this.RegardingInitials;
			target.CreatorInitials = this.CreatorInitials;
			target.Owner = this.Owner;
			target.Creator = this.Creator;
			target.Regarding = this.Regarding.Clone();
		}
	}
}
