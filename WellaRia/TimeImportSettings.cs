/*
 * Serializable options for importing time or leave records from a file. They cover whether to skip
 * the first line, the employee column and how it is keyed, in/out columns or fixed dates, hours as
 * seconds, and leave content and status. Custom serialization writes and reads each field under a
 * fixed name, so GetObjectData and the protected constructor must stay in step, and a subclass
 * extends both. CopyTo copies field by field onto an existing target.
 */
namespace WellaRia
{
	using System;
	using System.Runtime.Serialization;
	using WelleFen;

	/// <summary>
	/// Because it implements ISerializable, deserialization goes through the protected constructor
	/// rather than setting fields directly.
	/// </summary>
	[Serializable()]
	public class TimeImportSettings : ISerializable
	{
		// File

		public bool SkipFirst = true;

		// Columns

		public int ColumnEmployee;
		public bool KeyByEmployeeID;
		public NullableInt ColumnIn = NullableInt.Null;
		public NullableDate In = NullableDate.Null;

		// From file & absence

		public WelleFen.NullableInt ColumnOut = NullableInt.Null;
		/// <summary>
		/// Defaults to the date at construction time.
		/// </summary>
		public DateTime Out = DateTime.Today;

		// Hours

		public bool ImportDateHours;
		public int Seconds;

		// Individual or collective leave

		public LeaveImportContentEnum Content = LeaveImportContentEnum.Individual;
		public NullableInt ColumnStatus = NullableInt.Null;
		public EmployeeTimeStatusEnum Leave = EmployeeTimeStatusEnum.Approved;

		public TimeImportSettings()
		{
		}

		/// <summary>
		/// Every name read here must have been written by GetObjectData; a missing name makes
		/// deserialization throw.
		/// </summary>
		protected TimeImportSettings(SerializationInfo info, StreamingContext context)
		{
			this.SkipFirst = info.GetBoolean("SkipFirst");
			this.ColumnEmployee = info.GetInt32("ColumnEmployee");
			this.KeyByEmployeeID = info.GetBoolean("KeyByEmployeeID");
			this.ImportDateHours = info.GetBoolean("ImportDateHours");
			this.ColumnIn = (NullableInt) info.GetValue("ColumnIn", typeof(NullableInt));
			this.In = (NullableDate) info.GetValue("In", typeof(NullableDate));
			this.ColumnOut = (NullableInt) info.GetValue("ColumnOut", typeof(NullableInt));
			this.Out = info.GetDateTime("Out");
			this.Seconds = info.GetInt32("Seconds");
			this.Content = (LeaveImportContentEnum) info.GetValue("Content", typeof(LeaveImportContentEnum));
			this.ColumnStatus = (NullableInt) info.GetValue("ColumnStatus", typeof(NullableInt));
			this.Leave = (EmployeeTimeStatusEnum) info.GetValue("Leave", typeof(EmployeeTimeStatusEnum));
		}

		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("SkipFirst", this.SkipFirst);
			info.AddValue("ColumnEmployee", this.ColumnEmployee);
			info.AddValue("KeyByEmployeeID", this.KeyByEmployeeID);
			info.AddValue("ImportDateHours", this.ImportDateHours);
			// Some values are added with an explicit type and some without. Each is cast back on
			// the reading side, either by GetValue or by a typed getter.
			info.AddValue("ColumnIn", this.ColumnIn, typeof(NullableInt));
			info.AddValue("In", this.In);
			info.AddValue("ColumnOut", this.ColumnOut);
			info.AddValue("Out", this.Out);
			info.AddValue("Seconds", this.Seconds);
			info.AddValue("Content", this.Content, typeof(LeaveImportContentEnum));
			info.AddValue("ColumnStatus", this.ColumnStatus, typeof(NullableInt));
			info.AddValue("Leave", this.Leave, typeof(EmployeeTimeStatusEnum));
		}

		public virtual void CopyTo(TimeImportSettings target)
		{
			target.SkipFirst = this.SkipFirst;
			target.ColumnEmployee = this.ColumnEmployee;
			target.KeyByEmployeeID = this.KeyByEmployeeID;
			target.ImportDateHours = this.ImportDateHours;
			// The nullable fields are copied into the target's existing instances rather than
			// reassigned, so the target's fields must be non-null and it keeps its own objects.
			this.ColumnIn.CopyTo(target.ColumnIn);
			this.In.CopyTo(target.In);
			this.ColumnOut.CopyTo(target.ColumnOut);
			target.Out = this.Out;
			target.Seconds = this.Seconds;
			target.Content = this.Content;
			this.ColumnStatus.CopyTo(target.ColumnStatus);
			target.Leave = this.Leave;
		}
	}
}
