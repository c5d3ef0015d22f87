/*
 * Adds a time type id and a rounding flag to the time import options. Both are included in the
 * serialized data and in CopyTo, on top of the base fields.
 */
namespace WellaRia
{
	using System;
	using System.Runtime.Serialization;
	using WelleFen;

	[Serializable()]
	public class TimeImportSettings2 : TimeImportSettings
	{
		public int TimeTypeID;
		public bool RoundThirdsOfHoursToTensOfMinutes = true;

		public TimeImportSettings2()
		{
		}

		protected TimeImportSettings2(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			this.TimeTypeID = info.GetInt32("TimeTypeID");
			this.RoundThirdsOfHoursToTensOfMinutes = info.GetBoolean("RoundThirdsOfHoursToTensOfMinutes");
		}

		/// <summary>
		/// Adds its own two values, then the base adds the rest; all names share one
		/// SerializationInfo, so they must not clash.
		/// </summary>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("TimeTypeID", this.TimeTypeID);
			info.AddValue("RoundThirdsOfHoursToTensOfMinutes", this.RoundThirdsOfHoursToTensOfMinutes);

			base.GetObjectData(info, context);
		}

		/// <summary>
		/// This is a new overload, not an override. It is chosen only when both the caller's and
		/// the target's static types are TimeImportSettings2; otherwise only the base fields are
		/// copied.
		/// </summary>
		public void CopyTo(TimeImportSettings2 target)
		{
			base.CopyTo(target);
			target.TimeTypeID = this.TimeTypeID;
			target.RoundThirdsOfHoursToTensOfMinutes = this.RoundThirdsOfHoursToTensOfMinutes;
		}
	}
}
