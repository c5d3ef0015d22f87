/*
 * Lists reminders by calling spReminderList and turning the resulting reader into an array of
 * ReminderSelect. List passes through to a helper that opens the reader, then to another that
 * drains and closes it. MyReader is also public for callers that want the raw reader instead.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;

namespace WellaRia {
	public class Reminders {
		public static ReminderSelect[] List(SqlConnection openConnection, WelleFen.NullableID ownerID, WelleFen.NullableID regardingID, DateTime dueStart, DateTime dueStop) {
			DateTime dueStart2 = dueStart;
			DateTime dueStop2 = dueStop;
			return MyList(openConnection, ownerID, regardingID, dueStart2, dueStop2);
		}

		static ReminderSelect[] MyList(SqlConnection openConnection, WelleFen.NullableID ownerID, WelleFen.NullableID regardingID, DateTime dueStart, DateTime dueStop) {
			return MyList(MyReader(openConnection, ownerID, regardingID, dueStart, dueStop));
		}

		/// <summary>
		/// Returns an open reader that the caller owns and must close. Due dates are sent as int
		/// day counts from ConvertDateTimeToDaysPast1900, not as datetime values.
		/// </summary>
		public static IDataReader MyReader(SqlConnection openConnection, WelleFen.NullableID ownerID, WelleFen.NullableID regardingID, DateTime dueStart, DateTime dueStop) {
            SqlCommand command = WelleFen.Data.CreateSqlCommand("spReminderList", openConnection);
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@owner_id", System.Data.SqlDbType.Int).Value = ownerID.Value;
			parameters.Add("@regarding_id", System.Data.SqlDbType.Int).Value = regardingID.Value;
			parameters.Add("@due_start", System.Data.SqlDbType.Int).Value = WelleFen.DateUtilities.ConvertDateTimeToDaysPast1900(dueStart);
			parameters.Add("@due_stop", System.Data.SqlDbType.Int).Value = WelleFen.DateUtilities.ConvertDateTimeToDaysPast1900(dueStop);
			return command.ExecuteReader();
		}

		/// <summary>
		/// Drains the reader into an ArrayList, then copies it to a typed array; no rows gives an
		/// empty array, not null. The reader is closed even if mapping throws.
		/// </summary>
		static ReminderSelect[] MyList(IDataReader reader) {
			ArrayList reminders = new ArrayList();
			try {
				// Ordinals are resolved once from the result schema before the loop and reused for
				// every row.
				ReminderSelectOrdinals ordinals = new ReminderSelectOrdinals(reader);
				while (reader.Read()) {
					ReminderSelect reminderSelect = new ReminderSelect();
					ordinals.FillObjectFromReader(reminderSelect, reader);
					reminders.Add(reminderSelect);
				}
			} finally {
				reader.Close();
			}
			return (ReminderSelect[])reminders.ToArray(typeof(ReminderSelect));
		}
	}
}
