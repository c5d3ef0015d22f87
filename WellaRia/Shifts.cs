/*
 * Loads, deletes and inspects work shifts and their per-day schedules through stored procedures
 * and SQL functions, on an open connection or a transaction. Many paths first read
 * Company.GetServerVersion and choose columns, parameters or the whole query by a version
 * threshold, so servers below a threshold get fewer columns, fewer parameters or an empty result.
 * Rows are mapped by ordinal helper classes that look up column positions once per reader and then
 * fill one object per row. ShiftX decides whether a date is a work day and how long it is, either
 * by asking the server or, on older versions, by walking the on/off day cycle locally.
 * ShiftSchedule converts between typed clock strings and seconds after midnight.
 */
using System;
using WelleFen;
namespace WellaRia {

	/// <summary>
	/// Adds the database key to Shift and exposes it, together with ShiftText, as a list item; both
	/// Update overloads pass ShiftID as the row to write.
	/// </summary>
	public class ShiftX : Shift, IListItem {
		public int ShiftID;
		int IListItem.Key { get { return ShiftID; } }
		string IListItem.Text { get { return ShiftText; } set { ShiftText = value; } }
		public void Update(System.Data.SqlClient.SqlConnection openConnection, ShiftUpdateFlagEnum flags) {
			Update(openConnection, ShiftID, flags);
		}
		public void Update(System.Data.SqlClient.SqlTransaction transaction, ShiftUpdateFlagEnum flags) {
			Update(transaction, ShiftID, flags);
		}
		/// <summary>
		/// Passes no holiday list and holidayConcurrent true, so holidays are never consulted and
		/// only the shift's day cycle decides.
		/// </summary>
		public bool IsInShift(System.Data.SqlClient.SqlConnection openConnection, System.DateTime current) {
			return IsWorkDay(openConnection, current, null, true);
		}
		/// <summary>
		/// Returns the length of the shift for the specified day, in seconds.
		/// The return value is 0 if the day is not a work day or is a holiday.
		/// </summary>
		public int GetShiftLengthSecondsForDay(System.Data.SqlClient.SqlConnection openConnection, System.DateTime current, HolidayCollection holidays, bool holidayConcurrent) {
			int version = Company.GetServerVersion(openConnection);
			// From version 228 the length comes from the server function
			// fnGetShiftLengthSecondsForDay, fed the same cycle fields that IsWorkDay sends; below
			// that, any work day returns the shift's flat Seconds value.
			if (version >= 228) {
				// Holidays are checked here, before the query, because this branch never calls
				// IsWorkDay; with holidayConcurrent true or holidays null the check is skipped and
				// the server alone decides.
				if (!holidayConcurrent && (holidays != null) && holidays[current] != null)
					return 0;
				System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand("SELECT dbo.fnGetShiftLengthSecondsForDay(@day, @shift_id, @start_day, @dayson, @daysoff, @dayson2, @daysoff2)");
				command.CommandType = System.Data.CommandType.Text;
				command.Connection = openConnection;
				System.Data.SqlClient.SqlParameterCollection p = command.Parameters;
				p.Add("@day", System.Data.SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(current);
				p.Add("@shift_id", System.Data.SqlDbType.Int).Value = ShiftID;
				p.Add("@start_day", System.Data.SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(Start);
				p.Add("@dayson", System.Data.SqlDbType.Int).Value = DaysOn;
				p.Add("@daysoff", System.Data.SqlDbType.Int).Value = DaysOff;
				p.Add("@dayson2", System.Data.SqlDbType.Int).Value = DaysOn2;
				p.Add("@daysoff2", System.Data.SqlDbType.Int).Value = DaysOff2;
				object ret = command.ExecuteScalar();
				return (int)ret;
			} else {
				// The older path reuses IsWorkDay, which does the holiday check itself.
				if (!IsWorkDay(openConnection, current, holidays, holidayConcurrent))
					return 0;
				return Seconds;
			}
		}
		public bool IsWorkDay(System.Data.SqlClient.SqlConnection openConnection, System.DateTime current, HolidayCollection holidays, bool holidayConcurrent) {
			// A holiday on current makes the day off unless holidayConcurrent is true; a null
			// collection skips the check.
			if (!holidayConcurrent && (holidays != null) && holidays[current] != null)
				return false;
			int version = Company.GetServerVersion(openConnection);
			// From version 182 the server function decides, and the local cycle walk below is
			// reached only on older servers.
			if (version >= 182) {
				System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand("SELECT dbo.fnIsShiftOnDay(@day, @shift_id, @start_day, @dayson, @daysoff, @dayson2, @daysoff2)");
				command.CommandType = System.Data.CommandType.Text;
				command.Connection = openConnection;
				System.Data.SqlClient.SqlParameterCollection p = command.Parameters;
				p.Add("@day", System.Data.SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(current);
				p.Add("@shift_id", System.Data.SqlDbType.Int).Value = ShiftID;
				p.Add("@start_day", System.Data.SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(Start);
				p.Add("@dayson", System.Data.SqlDbType.Int).Value = DaysOn;
				p.Add("@daysoff", System.Data.SqlDbType.Int).Value = DaysOff;
				p.Add("@dayson2", System.Data.SqlDbType.Int).Value = DaysOn2;
				p.Add("@daysoff2", System.Data.SqlDbType.Int).Value = DaysOff2;
				object ret = command.ExecuteScalar();
				return (bool)ret;
			}
			DateTime my_start = Start;
			// The cycle is four runs in order: DaysOn working, DaysOff idle, DaysOn2 working,
			// DaysOff2 idle. The sum must be above zero, since both the division and the modulo
			// below divide by it.
			int numberOfDaysInACycle = DaysOn + DaysOff + DaysOn2 + DaysOff2;
			if (Start > current) {
				// When current is before Start, the start is moved back by a whole number of
				// cycles, so the index keeps its phase and days stays positive. Example: a 7-day
				// cycle gives 366/7+1 = 53 rounds, and for a current one year before Start that is
				// 53*7*2 = 742. Years is the Year difference + 1, so it is at least 1 when
				// current is in an earlier year, and the shift moves back far enough.
				int numberOfTimesRound = (366 / numberOfDaysInACycle) + 1;
				int numberOfYears = Start.Year - current.Year + 1;
				my_start = Start.AddDays(-numberOfDaysInACycle * numberOfTimesRound * numberOfYears);
			} else {
				my_start = Start;
			}
			// Days truncates, so the time of day matters: with Start at 08:00, a current of 07:00
			// on the next day is 23 hours later and yields 0 days, not 1.
			TimeSpan days = new TimeSpan(current.Ticks - my_start.Ticks);
			int daysInTimeSpan = days.Days;
			// Example: DaysOn 4, DaysOff 3 and both second runs 0 give a 7-day cycle; 10 days
			// after the start gives index 3, below 4 and so a work day, while 12 days gives index
			// 5, an idle day.
			int index = daysInTimeSpan % numberOfDaysInACycle;
			// Indexes below DaysOn fall in the first working run; indexes from DaysOn+DaysOff up
			// to, but not including, that sum plus DaysOn2 fall in the second.
			return (index < DaysOn || (index >= (DaysOn + DaysOff) && index < (DaysOn + DaysOff + DaysOn2)));
		}
	}

	public partial class Shifts {
		public static int GetShiftSecondsForEmployee(System.Data.SqlClient.SqlConnection openConnection, int employeeID) {
			return Data.ExecuteCommandReturnInt(openConnection, "spShiftGetSecondsFromEmployeeID", "@employee_id", employeeID, "@seconds");
		}
		/// <summary>
		/// Reads only the first row; MySelect closes the reader in its finally block and the using
		/// block then disposes it. Returns null when the procedure returns no rows.
		/// </summary>
		public static ShiftX SelectShiftFromEmployeeID(System.Data.SqlClient.SqlConnection openConnection, int employeeID) {
			int version = Company.GetServerVersion(openConnection);
			using (System.Data.IDataReader r = Data.ExecuteCommandReturnReader(openConnection, "spShiftSelectFromEmployeeID", "@employee_id", employeeID)) {
				return MySelect(r, version);
			}
		}
		/// <summary>
		/// Both Delete overloads build the same procedure call, bound to either a connection or a
		/// transaction, and share MyDelete.
		/// </summary>
		public static void Delete(System.Data.SqlClient.SqlConnection openConnection, int shiftID, NullableInt assignOrphansToShiftID) {
			MyDelete(Data.CreateSqlCommand("spShiftDelete", openConnection), Company.GetServerVersion(openConnection), shiftID, assignOrphansToShiftID);
		}
		public static void Delete(System.Data.SqlClient.SqlTransaction transaction, int shiftID, NullableInt assignOrphansToShiftID) {
			MyDelete(Data.CreateSqlCommand("spShiftDelete", transaction), Company.GetServerVersion(transaction), shiftID, assignOrphansToShiftID);
		}
		static void MyDelete(System.Data.SqlClient.SqlCommand command, int version, int shiftID, NullableInt assignOrphansToShiftID) {
			System.Data.SqlClient.SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@shift_id", System.Data.SqlDbType.Int).Value = shiftID;
			// Servers above version 140 also get @assign_orphans_to_shift_id; at 140 or below that
			// argument is ignored and only @shift_id is sent.
			if (version > 140)
				parameters.Add("@assign_orphans_to_shift_id", System.Data.SqlDbType.Int).Value = assignOrphansToShiftID.Value;
			command.ExecuteNonQuery();
		}
		public static string DeleteTest(System.Data.SqlClient.SqlConnection openConnection, int shiftID) {
			return WellaRia.TALLETRAUtilities.DeleteTest(openConnection, WellaRia.DeleteObjectEnum.Shift, shiftID);
		}
		public static string GetShiftFromShiftID(System.Data.SqlClient.SqlConnection openConnection, int shiftID) {
			return Data.ExecuteCommandReturnString(openConnection, "spShiftGetShiftFromShiftID", "@shift_id", shiftID, "@shift");
		}
		/// <summary>
		/// Maps the first row if there is one, otherwise returns null; the reader is closed on
		/// every exit, including when a column lookup throws.
		/// </summary>
		static ShiftX MySelect(System.Data.IDataReader reader, int version) {
			try {
				ShiftXOrdinals ordinals = new ShiftXOrdinals(reader, version);
				if (reader.Read()) {
					ShiftX ret = new ShiftX();
					ordinals.FillObjectFromReader(ret, reader);
					return ret;
				} else
					return null;
			} finally {
				reader.Close();
			}
		}
		/// <summary>
		/// Same single-row mapping as MySelect, written inline; the using block disposes the
		/// reader.
		/// </summary>
		public static ShiftX Select(System.Data.SqlClient.SqlConnection openConnection, int shiftID) {
			int version = Company.GetServerVersion(openConnection);
			using (System.Data.IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spShiftSelect", "@shift_id", shiftID)) {
				ShiftXOrdinals ordinals = new ShiftXOrdinals(reader, version);
				if (reader.Read()) {
					ShiftX r = new ShiftX();
					ordinals.FillObjectFromReader(r, reader);
					return r;
				} else
					return null;
			}
		}
		/// <summary>
		/// Resolves columns once, then builds one ShiftX per row; an empty result gives an empty
		/// array.
		/// </summary>
		public static ShiftX[] List(System.Data.SqlClient.SqlConnection openConnection) {
			System.Collections.ArrayList list = new System.Collections.ArrayList();
			int version = Company.GetServerVersion(openConnection);
			using (System.Data.IDataReader r = ListAsReader(openConnection)) {
				ShiftXOrdinals ordinals = new ShiftXOrdinals(r, version);
				while (r.Read()) {
					ShiftX listitem = new ShiftX();
					ordinals.FillObjectFromReader(listitem, r);
					list.Add(listitem);
				}
			}
			return (ShiftX[])(list.ToArray(typeof(ShiftX)));
		}
		/// <summary>
		/// The caller owns the returned reader and must dispose it, as List does with its using
		/// block.
		/// </summary>
		public static System.Data.IDataReader ListAsReader(System.Data.SqlClient.SqlConnection openConnection) {
			return Data.ExecuteCommandReturnReader(openConnection, "spShiftList");
		}

		private partial class ShiftXOrdinals {
			int m_iShiftOrdinal;
			int m_iSecondsOrdinal;
			int m_iStartOrdinal;
			int m_iDaysOnOrdinal;
			int m_iDaysOffOrdinal;
			int m_iShiftIDOrdinal;
			int m_iStartSecondsOrdinal = -1;
			int m_iDaysOn2Ordinal = -1;
			int m_iDaysOff2Ordinal = -1;
			int m_iFlagsOrdinal = -1;
			int m_iGraceSecondsOrdinal = -1;
			int m_iLunchStartOrdinal = -1;
			int m_iLunchSecondsOrdinal = -1;
			int m_iStopSecondsOrdinal = -1;
			public ShiftXOrdinals(System.Data.IDataReader reader, int version) {
				m_iShiftOrdinal = reader.GetOrdinal("Shift");
				m_iSecondsOrdinal = reader.GetOrdinal("Seconds per Day");
				// Start is optional only up to version 140: there a failed lookup leaves -1, while
				// on later versions the same failure is rethrown.
				try {
					m_iStartOrdinal = reader.GetOrdinal("Start");
				} catch {
					if (version > 140)
						throw;
					m_iStartOrdinal = -1;
				}
				m_iDaysOnOrdinal = reader.GetOrdinal("Days On");
				m_iDaysOffOrdinal = reader.GetOrdinal("Days Off");
				m_iShiftIDOrdinal = reader.GetOrdinal("ShiftID");
				// Later columns are asked for only at or above the version that gates them: 121,
				// 175 and 184.
				if (version >= 121)
					m_iStartSecondsOrdinal = reader.GetOrdinal("Start Seconds");
				if (version >= 175) {
					m_iDaysOn2Ordinal = reader.GetOrdinal("DaysOn2");
					m_iDaysOff2Ordinal = reader.GetOrdinal("DaysOff2");
				}
				if (version >= 184) {
					m_iFlagsOrdinal = reader.GetOrdinal("Flags");
					m_iGraceSecondsOrdinal = reader.GetOrdinal("Grace Seconds");
					m_iLunchStartOrdinal = reader.GetOrdinal("Lunch Start");
					m_iLunchSecondsOrdinal = reader.GetOrdinal("Lunch Seconds");
					m_iStopSecondsOrdinal = reader.GetOrdinal("Stop Seconds");
				}
			}
		}
		/// <summary>
		/// Extends the shift columns with the employee columns returned by spEmployeeListShifts.
		/// </summary>
		private class ShiftXEmployeeOrdinals : ShiftXOrdinals {
			int m_iEmployeeIDOrdinal;
			int m_iInitialsOrdinal;
			int m_iEmployeeOrdinal;
			int m_iFullNameOrdinal;
			int m_iHolidayPlanIDOrdinal = -1;
			public ShiftXEmployeeOrdinals(System.Data.IDataReader r, int version) : base(r, version) {
				m_iEmployeeIDOrdinal = r.GetOrdinal("EmployeeID");
				m_iInitialsOrdinal = r.GetOrdinal("Initials");
				m_iEmployeeOrdinal = r.GetOrdinal("Employee");
				m_iFullNameOrdinal = r.GetOrdinal("Full Name");
				// HolidayPlanID is read only from version 179; below it the ordinal stays -1 and
				// the object keeps its default plan of 1.
				if (version >= 179)
					m_iHolidayPlanIDOrdinal = r.GetOrdinal("HolidayPlanID");
			}
			public void FillObjectFromReader(ShiftXEmployee se, System.Data.IDataReader r) {
				// Base shift fields are filled first, then the employee fields from the same row.
				base.FillObjectFromReader(se, r);
				se.EmployeeID = r.GetInt32(m_iEmployeeIDOrdinal);
				se.Employee = r.GetString(m_iEmployeeOrdinal);
				se.FullName = r.GetString(m_iFullNameOrdinal);
				se.Initials = r.GetString(m_iInitialsOrdinal);
				if (m_iHolidayPlanIDOrdinal >= 0)
					se.HolidayPlanID = r.GetInt32(m_iHolidayPlanIDOrdinal);
			}
		}

		/// <summary>
		/// Below version 178 no query runs and an empty array is returned; otherwise there is one
		/// ShiftXEmployee per row for the batch.
		/// </summary>
		public static ShiftXEmployee[] ListShiftsForEmployees(System.Data.SqlClient.SqlConnection openConnection, int batchID) {
			int version = Company.GetServerVersion(openConnection);
			if (version < 178)
				return new ShiftXEmployee[0];
			System.Collections.ArrayList list = new System.Collections.ArrayList();
			using (System.Data.IDataReader r = Data.ExecuteCommandReturnReader(openConnection, "spEmployeeListShifts", "@batch_id", batchID)) {
				ShiftXEmployeeOrdinals ordinals = new ShiftXEmployeeOrdinals(r, version);
				while (r.Read()) {
					ShiftXEmployee si = new ShiftXEmployee();
					ordinals.FillObjectFromReader(si, r);
					list.Add(si);
				}
			}
			return (ShiftXEmployee[])(list.ToArray(typeof(ShiftXEmployee)));
		}
	}

	public class ShiftXEmployee : ShiftX {
		public int EmployeeID;
		public string Initials;
		public string Employee;
		public string FullName;
		/// <summary>
		/// Default that stays in place when the server supplies no HolidayPlanID column.
		/// </summary>
		public int HolidayPlanID = 1;
	}

	/// <summary>
	/// Holds one day of a shift's timetable as seconds after midnight and converts it to and from
	/// typed clock strings.
	/// </summary>
	public class ShiftSchedule {
		/// <summary>
		/// numbered beginning at 1
		/// </summary>
		public int DayOfShift;
		public int StartSeconds;
		public int StopSeconds;
		public int LunchStart;
		public int LunchSeconds;
		public ShiftFlagEnum Flags;
		/// <summary>
		/// Formats seconds as hours and two-digit minutes, adding :ss only when the seconds part is
		/// nonzero: 30600 gives 8:30 and 30605 gives 8:30:05. No am/pm is added and hours are not
		/// wrapped, so 90000 gives 25:00.
		/// </summary>
		String GetTimeFromSeconds(int seconds) {
			int hour = seconds / 3600;
			int minutes = (seconds % 3600) / 60;
			int secondsLeft = seconds - (hour * 3600) - (minutes * 60);
			string ret = hour.ToString() + ":";
			if (minutes < 10)
				ret += "0";
			ret += minutes.ToString();
			if (secondsLeft > 0 && secondsLeft < 10)
				ret += ":0" + secondsLeft.ToString();
			else if (secondsLeft >= 10)
				ret += ":" + secondsLeft.ToString();
			return ret;
		}
		/// <summary>
		/// Parses strings such as "8:30pm". A trailing p or pm adds 12 hours, except to 12pm, which
		/// stays noon, and 12am becomes 0:00. Any bad token stops parsing and keeps the parts already read.
		/// Example: "8:xx" gives 28800.
		/// </summary>
		int GetSecondsFromTime(string t) {
			int ret = 0;
			int pm = -1;
			// Spaces are dropped and case ignored; the suffix is detected on the whole string, and
			// then every a, p and m is removed wherever it appears.
			t = t.ToLower().Replace(" ", "");
			if (t.EndsWith("p") || t.EndsWith("pm"))
				pm = 12;
			else if (t.EndsWith("a") || t.EndsWith("am"))
				pm = 0;
			t = t.Replace("a", "").Replace("p", "").Replace("m", "");
			// A string that was empty or held only a suffix, such as pm, gives 0.
			if (t == "")
				return 0;
			string[] tokens = t.Split(':');
			if (tokens.Length > 0) {
				// Without a suffix the hour is used as written; with one it is reduced mod 12 and
				// offset. Example: 8:30pm gives (8 % 12 + 12) * 3600 + 30 * 60 = 73800.
				try { int h = int.Parse(tokens[0]); ret += (pm < 0 ? h : (h % 12) + pm) * 3600;
				} catch { return ret; }
			}
			if (tokens.Length > 1) {
				try { ret += int.Parse(tokens[1]) * 60;
				} catch { return ret; }
			}
			if (tokens.Length > 2) {
				try { ret += int.Parse(tokens[2]);
				} catch { return ret; }
			}
			return ret;
		}
		public ShiftSchedule() { }
		/// <summary>
		/// Constructor that builds the object from strings such as 8:00am
		/// </summary>
		public ShiftSchedule(int dayOfShift, string start, string lunchOut, string lunchIn, string stop) {
			DayOfShift = dayOfShift;
			StartSeconds = GetSecondsFromTime(start);
			StopSeconds = GetSecondsFromTime(stop);
			if (StopSeconds < StartSeconds) {//if human mixed them up
				int foo = StartSeconds;
				StartSeconds = StopSeconds;
				StopSeconds = foo;
			}
			// Lunch is kept only if lunchOut lies within start..stop inclusive, and a length is
			// stored only if lunchIn is after it and not past stop; otherwise LunchSeconds stays
			// 0. Example: 8:00, 12:00, 12:30, 5pm give 28800, LunchStart 43200, LunchSeconds 1800,
			// StopSeconds 61200.
			int seconds = GetSecondsFromTime(lunchOut);
			if (seconds >= StartSeconds && seconds <= StopSeconds) {
				LunchStart = seconds;
				seconds = GetSecondsFromTime(lunchIn);
				if ((seconds > LunchStart) && (seconds <= StopSeconds)) {
					LunchSeconds = seconds - LunchStart;
				}
			}
		}
		/// <summary>
		/// used to build strings such as 8:00am
		/// </summary>
		public void GetTimes(out string start, out string lunchOut, out string lunchIn, out string stop) {
			// Both ends zero shows as all blank fields; a start of zero alone also shows blank, so
			// a midnight start cannot be displayed.
			if (StartSeconds == 0 && StopSeconds == 0) {
				start = "";
				lunchOut = "";
				lunchIn = "";
				stop = "";
			} else {
				if (StartSeconds == 0)
					start = "";
				else
					start = GetTimeFromSeconds(StartSeconds);
				if (StopSeconds < StartSeconds) {//used to be a bug where it could be negative
					stop = GetTimeFromSeconds(StartSeconds);
				} else {
					stop = GetTimeFromSeconds(StopSeconds);
				}
				// Lunch is shown only if it starts inside [start, stop); its end is clamped to the
				// stop text when it reaches or passes stop.
				if ((LunchStart < StartSeconds) || (LunchStart >= StopSeconds)) {
					lunchOut = "";
					lunchIn = "";
				} else {
					lunchOut = GetTimeFromSeconds(LunchStart);
					if (LunchStart + LunchSeconds >= StopSeconds) {
						lunchIn = stop;
					} else {
						lunchIn = GetTimeFromSeconds(LunchStart + LunchSeconds);
					}
				}
			}
		}
		/// <summary>
		/// Adds the six schedule parameters that MyInsert sends; Flags goes as its int value.
		/// </summary>
		internal void FillParameters(System.Data.SqlClient.SqlParameterCollection parameters) {
			parameters.Add("@day_of_shift", System.Data.SqlDbType.Int).Value = DayOfShift;
			parameters.Add("@start_seconds", System.Data.SqlDbType.Int).Value = StartSeconds;
			parameters.Add("@stop_seconds", System.Data.SqlDbType.Int).Value = StopSeconds;
			parameters.Add("@lunch_start", System.Data.SqlDbType.Int).Value = LunchStart;
			parameters.Add("@lunch_seconds", System.Data.SqlDbType.Int).Value = LunchSeconds;
			parameters.Add("@flags", System.Data.SqlDbType.Int).Value = (int)Flags;
		}
		/// <summary>
		/// Inserts the object into the database and returns its itemID
		/// </summary>
		public int Insert(System.Data.SqlClient.SqlTransaction t, int shiftID) {
			return this.MyInsert(Data.CreateSqlCommand("spShiftScheduleInsert", t), shiftID);
		}
		/// <summary>
		/// Inserts the object into the database and returns its itemID
		/// </summary>
		public int Insert(System.Data.SqlClient.SqlConnection c, int shiftID) {
			return this.MyInsert(Data.CreateSqlCommand("spShiftScheduleInsert", c), shiftID);
		}
		private int MyInsert(System.Data.SqlClient.SqlCommand c, int shiftID) {
			System.Data.SqlClient.SqlParameterCollection p = c.Parameters;
			p.Add("@shift_id", System.Data.SqlDbType.Int).Value = shiftID;
			System.Data.SqlClient.SqlParameter par = p.Add("@item_id", System.Data.SqlDbType.Int);
			par.Direction = System.Data.ParameterDirection.Output;
			this.FillParameters(p);
			c.ExecuteNonQuery();
			return (int)par.Value;
		}
	}

	/// <summary>
	/// Adds the row key that ShiftSchedules.List reads back.
	/// </summary>
	public class ShiftScheduleX : ShiftSchedule {
		public int ItemID;
	}

	public class ShiftScheduleSelect : ShiftScheduleX {
		public int ShiftID;
		/// <summary>
		/// LengthSeconds is taken from the server's Length Seconds column, not computed locally.
		/// </summary>
		public int LengthSeconds;
	}

	public class ShiftSchedules {
		/// <summary>
		/// Below version 223 no query runs and an empty array is returned; otherwise there is one
		/// entry per schedule row of the shift.
		/// </summary>
		public static ShiftScheduleSelect[] List(System.Data.SqlClient.SqlConnection c, int shiftID) {
			System.Collections.ArrayList al = new System.Collections.ArrayList();
			if (Company.GetServerVersion(c) >= 223) {
				using (System.Data.IDataReader r = Data.ExecuteCommandReturnReader(c, "spShiftScheduleList", "@shift_id", shiftID)) {
					ShiftScheduleSelectOrdinals ordinals = new ShiftScheduleSelectOrdinals(r);
					while (r.Read()) {
						ShiftScheduleSelect s = new ShiftScheduleSelect();
						ordinals.FillObjectFromReader(s, r);
						al.Add(s);
					}
				}
			}
			return (ShiftScheduleSelect[])(al.ToArray(typeof(ShiftScheduleSelect)));
		}
		/// <summary>
		/// Below version 223 this does nothing; otherwise spShiftScheduleClear runs inside the
		/// caller's transaction.
		/// </summary>
		public static void Clear(System.Data.SqlClient.SqlTransaction t, int shiftID) {
			if (Company.GetServerVersion(t) >= 223)
				Data.ExecuteCommand(t, "spShiftScheduleClear", "@shift_id", shiftID);
		}
		/// <summary>
		/// All nine columns are required; GetOrdinal runs once per reader, and each row is then
		/// read with GetInt32.
		/// </summary>
		private class ShiftScheduleSelectOrdinals {
			int m_iDayOfShiftOrdinal;
			int m_iStartSecondsOrdinal;
			int m_iStopSecondsOrdinal;
			int m_iLunchStartOrdinal;
			int m_iLunchSecondsOrdinal;
			int m_iItemIDOrdinal;
			int m_iShiftIDOrdinal;
			int m_iLengthSecondsOrdinal;
			int m_iFlagsOrdinal;
			public ShiftScheduleSelectOrdinals(System.Data.IDataReader r) {
				m_iDayOfShiftOrdinal = r.GetOrdinal("Day of Shift");
				m_iStartSecondsOrdinal = r.GetOrdinal("Start Seconds");
				m_iStopSecondsOrdinal = r.GetOrdinal("Stop Seconds");
				m_iLunchStartOrdinal = r.GetOrdinal("Lunch Start");
				m_iLunchSecondsOrdinal = r.GetOrdinal("Lunch Seconds");
				m_iItemIDOrdinal = r.GetOrdinal("ItemID");
				m_iShiftIDOrdinal = r.GetOrdinal("ShiftID");
				m_iFlagsOrdinal = r.GetOrdinal("Flags");
				m_iLengthSecondsOrdinal = r.GetOrdinal("Length Seconds");
			}
			public void FillObjectFromReader(ShiftScheduleSelect s, System.Data.IDataReader r) {
				s.DayOfShift = r.GetInt32(m_iDayOfShiftOrdinal);
				s.StartSeconds = r.GetInt32(m_iStartSecondsOrdinal);
				s.StopSeconds = r.GetInt32(m_iStopSecondsOrdinal);
				s.LunchStart = r.GetInt32(m_iLunchStartOrdinal);
				s.LunchSeconds = r.GetInt32(m_iLunchSecondsOrdinal);
				s.Flags = (ShiftFlagEnum)r.GetInt32(m_iFlagsOrdinal);
				s.ItemID = r.GetInt32(m_iItemIDOrdinal);
				s.ShiftID = r.GetInt32(m_iShiftIDOrdinal);
				s.LengthSeconds = r.GetInt32(m_iLengthSecondsOrdinal);
			}
		}
	}


}
