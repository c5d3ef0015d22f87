/*
 * Holds a shift's schedule and writes it to the spShiftInsert and spShiftUpdate procedures.
 * FillParameters adds only the parameters for the given server version. Insert and Update look
 * that version up first through Company.GetServerVersion, then add their own key parameter and run
 * the command. SlantIn, SlantOut and LunchPunch read and set single bits of Flags.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia {

	public class Shift {
		public string ShiftText;
		public int Seconds;
		public DateTime Start;
		public int DaysOn;
		public int DaysOn2;
		public int DaysOff;
		public int DaysOff2;
		public int StartSeconds;
		public ShiftFlagEnum Flags;
		public int GraceSeconds;
		public int LunchStart;
		public int LunchSeconds;
		public NullableInt StopSeconds = NullableInt.Null;

		/// <summary>
		/// Copies every field into a new Shift; StopSeconds is copied through its CopyTo into the
		/// new instance's own field.
		/// </summary>
		public Shift Copy() {
			Shift other = new Shift();
			other.ShiftText = ShiftText;
			other.Seconds = Seconds;
			other.Start = Start;
			other.DaysOff = DaysOff;
			other.DaysOff2 = DaysOff2;
			other.DaysOn = DaysOn;
			other.DaysOn2 = DaysOn2;
			other.StartSeconds = StartSeconds;
			other.Flags = Flags;
			other.GraceSeconds = GraceSeconds;
			other.LunchStart = LunchStart;
			other.LunchSeconds = LunchSeconds;
			StopSeconds.CopyTo(other.StopSeconds);
			return other;
		}
		public bool SlantIn {
			get {
				// Each getter tests one bit, so the three properties are independent of each
				// other.
				return (Flags & ShiftFlagEnum.SlantIn) != 0;
			}
			set {
				Flags = (ShiftFlagEnum)MathUtilities.SetFlag((int)Flags, (int)ShiftFlagEnum.SlantIn, value);
			}
		}
		public bool SlantOut {
			get {
				return (Flags & ShiftFlagEnum.SlantOut) != 0;
			}
			set {
				Flags = (ShiftFlagEnum)MathUtilities.SetFlag((int)Flags, (int)ShiftFlagEnum.SlantOut, value);
			}
		}
		public bool LunchPunch {
			get {
				return (Flags & ShiftFlagEnum.LunchPunch) != 0;
			}
			set {
				Flags = (ShiftFlagEnum)MathUtilities.SetFlag((int)Flags, (int)ShiftFlagEnum.LunchPunch, value);
			}
		}

		public override string ToString() {
			return ShiftText;
		}
		internal void FillParameters(SqlParameterCollection parameters, int version) {
			parameters.Add("@shift", SqlDbType.NVarChar, 50).Value = ShiftText;
			parameters.Add("@seconds_per_day", SqlDbType.Int).Value = Seconds;
			// Start is sent as an integer count of days since 1900, not as a date.
			parameters.Add("@start", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(Start);
			parameters.Add("@days_on", SqlDbType.Int).Value = DaysOn;
			parameters.Add("@days_off", SqlDbType.Int).Value = DaysOff;
			// Parameters build up by version. For example, version 180 gets the five base
			// parameters, @start_seconds, @dayson2 and @daysoff2, but none of the flags, grace,
			// lunch or stop values.
			if (version >= 121) {
				parameters.Add("@start_seconds", SqlDbType.Int).Value = StartSeconds;
			}
			if (version >= 175) {
				parameters.Add("@dayson2", SqlDbType.Int).Value = DaysOn2;
				parameters.Add("@daysoff2", SqlDbType.Int).Value = DaysOff2;
			}
			if (version >= 184) {
				parameters.Add("@flags", SqlDbType.Int).Value = (int)Flags;
				parameters.Add("@grace_seconds", SqlDbType.Int).Value = GraceSeconds;
				parameters.Add("@lunch_start", SqlDbType.Int).Value = LunchStart;
				parameters.Add("@lunch_seconds", SqlDbType.Int).Value = LunchSeconds;
				parameters.Add("@stop_seconds", SqlDbType.Int).Value = StopSeconds.Value;
			}
		}

		public int Insert(SqlConnection openConnection) {
			return MyInsert(Data.CreateSqlCommand("spShiftInsert", openConnection), Company.GetServerVersion(openConnection));
		}

		public int Insert(SqlTransaction transaction) {
			return MyInsert(Data.CreateSqlCommand("spShiftInsert", transaction), Company.GetServerVersion(transaction));
		}

		private int MyInsert(SqlCommand command, int version) {
			SqlParameterCollection parameters = command.Parameters;
			FillParameters(parameters, version);
			// The new shift's key comes back through this output parameter, which is added after
			// the schedule parameters and read as an int after execution.
			System.Data.SqlClient.SqlParameter parameterShiftID = parameters.Add("@shift_id", SqlDbType.Int);
			parameterShiftID.Direction = ParameterDirection.Output;
			command.ExecuteNonQuery();
			return (int)parameterShiftID.Value;
		}

		#region Update

		 
		public void Update(SqlTransaction transaction, int shiftID, ShiftUpdateFlagEnum flags) {
			MyUpdate(Data.CreateSqlCommand("spShiftUpdate", transaction), Company.GetServerVersion(transaction), shiftID, flags);
		}

		 
		public void Update(SqlConnection openConnection, int shiftID, ShiftUpdateFlagEnum flags) {
			MyUpdate(Data.CreateSqlCommand("spShiftUpdate", openConnection), Company.GetServerVersion(openConnection), shiftID, flags);
		}

		private void MyUpdate(SqlCommand command, int version, int shiftID, ShiftUpdateFlagEnum flags) {
			SqlParameterCollection parameters = command.Parameters;
			FillParameters(parameters, version);
			parameters.Add("@shift_id", SqlDbType.Int).Value = shiftID;
			// @flags2 goes only to servers at version 223 or later, and only when the update flags
			// are positive; zero or negative flags send nothing.
			if (version >= 223) {
				if ((int)flags > 0) {
					parameters.Add("@flags2", SqlDbType.Int).Value = (int)flags;
				}
			}
			command.ExecuteNonQuery();
		}
		#endregion
	}
}
