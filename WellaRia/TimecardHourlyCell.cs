/*
 * One time entry on an hourly timecard: an inherited nullable date with a default reference, plus
 * an item id, project id, status, and initialized, changed, valid and pending flags. The
 * two-argument SetTime and both blanking methods raise Changed only on an already-initialized cell
 * that gets a different time or goes from a value to blank. The first assignment therefore does
 * not count as a change. Serialization writes the cell's fields and then the base's, and CopyTo
 * follows the same order.
 */
namespace WellaRia
{
	using System;
	using System.Runtime.Serialization;
	using WelleFen;

	public class TimecardHourlyCell : NullableDateWithDefault, ISerializable
	{
		public NullableInt ItemID = NullableInt.Null;
		protected NullableInt m_oProjectID = NullableInt.Null;
		protected bool m_fInitialized;
		protected bool m_fChanged;
		protected bool m_fValid = true;
		protected bool m_fPending = true;
		private EmployeeTimeStatusEnum m_iStatus;

		/// <summary>
		/// Deserialization constructor. Its keys must match GetObjectData, and Status is stored as
		/// an int and cast back.
		/// </summary>
		private TimecardHourlyCell(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			ItemID = (NullableInt) info.GetValue("ItemID", typeof(WelleFen.NullableInt));
			m_oProjectID = (NullableInt) info.GetValue("ProjectID", typeof(WelleFen.NullableInt));
			m_fInitialized = info.GetBoolean("Initialized");
			m_fChanged = info.GetBoolean("Changed");
			m_fValid = info.GetBoolean("Valid");
			m_fPending = info.GetBoolean("Pending");
			m_iStatus = (EmployeeTimeStatusEnum) info.GetInt32("Status");
		}

		public TimecardHourlyCell()
		{
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("ItemID", this.ItemID, typeof(WelleFen.NullableInt));
			info.AddValue("ProjectID", this.m_oProjectID, typeof(WelleFen.NullableInt));
			info.AddValue("Initialized", this.m_fInitialized);
			info.AddValue("Changed", this.m_fChanged);
			info.AddValue("Valid", this.m_fValid);
			info.AddValue("Pending", this.m_fPending);
			info.AddValue("Status", (int) this.m_iStatus);
			base.GetObjectData(info, context); //serialize base Object
		}
		
		public NullableInt ProjectID
		{
			get
			{
				return this.m_oProjectID.Clone();
			}
		}

		public bool Changed
		{
			get
			{
				return this.m_fChanged;
			}
		}
		
		public bool Valid
		{
			get
			{
				return this.m_fValid;
			}
		}
		
		public bool Pending
		{
			get
			{
				return this.m_fPending;
			}
		}

		public EmployeeTimeStatusEnum Status
		{
			get
			{
				return this.m_iStatus;
			}
		}

		/// <summary>
		/// Rejects values with milliseconds; for example, 08:00:00.500 throws ApplicationException.
		/// After the two-argument SetTime runs, the caller's changed flag replaces whatever that
		/// call computed.
		/// </summary>
		public void SetTime(DateTime reference, DateTime time, bool changed, bool pending, EmployeeTimeStatusEnum status, NullableInt projectID)
		{
			if(reference.Millisecond != 0 || time.Millisecond != 0)
			{
				throw new ApplicationException("Neither reference nor time should use milliseconds.");
			}

			this.SetTime(reference, time);
			this.m_fChanged = changed;
			this.m_fPending = pending;
			this.m_iStatus = status;
			this.m_oProjectID = projectID;
		}

		public void SetTime(DateTime reference, DateTime time)
		{
			// After the first assignment, moving from blank or to a different time sets Changed.
			// Only the six-argument SetTime, CopyTo or deserialization clear it again.
			if(this.m_fInitialized)
			{
				if(this.IsNull || time != this.D)
				{
					this.m_fChanged = true;
				}
			}

			this.Default = reference;
			this.Date = time;
			this.m_fInitialized = true;
			this.m_fValid = true;
		}

		public void SetBlank(DateTime defaultReference, bool pending, EmployeeTimeStatusEnum status, NullableInt projectID)
		{
			if(this.m_fInitialized && !this.IsNull)
			{
				this.m_fChanged = true;
			}

			this.IsNull = true;
			this.Default = defaultReference;
			this.m_fInitialized = true;
			this.m_fValid = true;
			this.m_fPending = pending;
			this.m_iStatus = status;
			this.m_oProjectID = projectID;
		}

		/// <summary>
		/// Blanks both the value and the project id but keeps pending and status. The project id is
		/// replaced by its clone before being marked null, so the null flag lands on the clone
		/// rather than on an instance passed in through SetTime or SetBlank.
		/// </summary>
		public void SetBlank2(DateTime defaultReference)
		{
			if(this.m_fInitialized && !this.IsNull)
			{
				this.m_fChanged = true;
			}

			this.IsNull = true;
			this.m_oProjectID = this.m_oProjectID.Clone();
			this.m_oProjectID.IsNull = true;
			this.Default = defaultReference;
			this.m_fInitialized = true;
			this.m_fValid = true;
		}

		/// <summary>
		/// Only clears Valid; the next SetTime or SetBlank sets it back to true.
		/// </summary>
		public void SetInvalid()
		{
			this.m_fValid = false;
		}

		/// <summary>
		/// The target must already hold non-null ItemID and project id instances to receive the
		/// values, and base.CopyTo then copies the inherited date.
		/// </summary>
		public void CopyTo(TimecardHourlyCell target)
		{
			this.ItemID.CopyTo(target.ItemID);
			target.m_fValid = this.m_fValid;
			target.m_fChanged = this.m_fChanged;
			target.m_fInitialized = this.m_fInitialized;
			target.m_fPending = this.m_fPending;
			target.m_iStatus = this.m_iStatus;
			this.m_oProjectID.CopyTo(target.m_oProjectID);
			base.CopyTo(target);
		}
	}
}
