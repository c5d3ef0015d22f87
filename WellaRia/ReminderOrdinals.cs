/*
 * Resolves reminder column positions once per result set, then copies each row into a Reminder
 * using those cached positions. The derived class adds the two initials columns for ReminderSelect
 * and fills the base fields first, so one pass over the reader fills both levels.
 */
using System.Data;

namespace WellaRia {
	internal class ReminderOrdinals {
		/// <summary>
		/// Column indexes cached by the constructor and reused for every row, so names are looked
		/// up only once per reader.
		/// </summary>
		int m_iReminderTypeIDOrdinal;
		int m_iOwnerIDOrdinal;
		int m_iRegardingIDOrdinal;
		int m_iReminderTextOrdinal;
		int m_iDueOrdinal;
		int m_iUrgentOrdinal;

		/// <summary>
		/// Initialize a reminderOrdinals from an open data reader.
		/// </summary>
		public ReminderOrdinals(IDataReader reader) {
			// Every named column must exist in the result set, or construction fails before any
			// row is read.
			m_iReminderTypeIDOrdinal = reader.GetOrdinal("ReminderTypeID");
			m_iOwnerIDOrdinal = reader.GetOrdinal("OwnerID");
			m_iRegardingIDOrdinal = reader.GetOrdinal("RegardingID");
			m_iReminderTextOrdinal = reader.GetOrdinal("ReminderText");
			m_iDueOrdinal = reader.GetOrdinal("Due Day");
			m_iUrgentOrdinal = reader.GetOrdinal("Urgent");
		}

		/// <summary>
		/// ReminderTypeID, OwnerID, text, due and urgent use typed getters, so a NULL in any of
		/// them throws.
		/// </summary>
		public void FillObjectFromReader(Reminder reminder, IDataReader reader) {
			reminder.ReminderTypeID = reader.GetInt32(m_iReminderTypeIDOrdinal);
			reminder.OwnerID = reader.GetInt32(m_iOwnerIDOrdinal);
			// RegardingID is nullable, so it goes through NullableInt instead of GetInt32.
			reminder.RegardingID = WelleFen.NullableInt.Reader(reader, m_iRegardingIDOrdinal);
			reminder.Text = reader.GetString(m_iReminderTextOrdinal);
			reminder.Due = reader.GetDateTime(m_iDueOrdinal);
			reminder.Urgent = reader.GetBoolean(m_iUrgentOrdinal);
		}
	}

	internal class ReminderSelectOrdinals : ReminderOrdinals {
		int m_iOwnerInitialsOrdinal;
		int m_iRegardingInitialsOrdinal;

		/// <summary>
		/// Initialize a ReminderSelectOrdinals from an open data reader.
		/// </summary>
		public ReminderSelectOrdinals(IDataReader reader) : base(reader) {
			m_iOwnerInitialsOrdinal = reader.GetOrdinal("Owner Initials");
			m_iRegardingInitialsOrdinal = reader.GetOrdinal("Regarding Initials");
		}

		/// <summary>
		/// This overloads the base method rather than overriding it: a ReminderSelect held in a
		/// Reminder-typed variable would get only the base fields.
		/// </summary>
		public void FillObjectFromReader(ReminderSelect reminderSelect, IDataReader reader) {
			base.FillObjectFromReader(reminderSelect, reader);
			// OwnerInitials goes through GetString and must not be NULL, while RegardingInitials
			// may be NULL through NullableString.
			reminderSelect.OwnerInitials = reader.GetString(m_iOwnerInitialsOrdinal);
			reminderSelect.RegardingInitials = new WelleFen.NullableString(reader, m_iRegardingInitialsOrdinal);
		}
	}
}
