/*
 * Reads and writes leave notes, each a jurisdiction name with a note text, through stored
 * procedures. LeaveNote carries the two values and builds the parameters that insert and update
 * share. LeaveNoteX adds the stored key, so a loaded note can update itself and appear as a list
 * item. LeaveNotes holds the static list, select and delete calls, and maps reader rows to
 * LeaveNoteX through a nested class that looks up column positions once per result.
 */
using System.Data;
using System.Collections;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia {
	public class LeaveNote {
		public string Jurisdiction = "";
		public string Note = "";
		public override string ToString() {
			return Jurisdiction;
		}
		private void FillParameters(SqlParameterCollection parameters) {
			parameters.Add("@note", SqlDbType.Text).Value = this.Note;
			parameters.Add("@jurisdiction", SqlDbType.VarChar, 50).Value = Jurisdiction;
		}
		public int Insert(SqlConnection openConnection) {
			return MyInsert(Data.CreateSqlCommand("spLeaveNoteInsert", openConnection));
		}
		public int Insert(SqlTransaction transaction) {
			return MyInsert(Data.CreateSqlCommand("spLeaveNoteInsert", transaction));
		}
		private int MyInsert(SqlCommand command) {
			SqlParameterCollection parameters = command.Parameters;
			SqlParameter ret = parameters.Add("@note_id", SqlDbType.Int);
			ret.Direction = ParameterDirection.Output;
			FillParameters(parameters);
			command.ExecuteNonQuery();
			return (int) ret.Value;
		}
		public void Update(SqlConnection openConnection, int noteID) {
			MyUpdate(Data.CreateSqlCommand("spLeaveNoteUpdate", openConnection), noteID);
		}
		public void Update(SqlTransaction transaction, int noteID) {
			MyUpdate(Data.CreateSqlCommand("spLeaveNoteUpdate", transaction), noteID);
		}
		private void MyUpdate(SqlCommand command, int noteID) {
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@note_id", SqlDbType.Int).Value = noteID;
			FillParameters(parameters);
			command.ExecuteNonQuery();
		}
	}
	/// <summary>
	/// The IListItem members are explicit, so the key and jurisdiction show through them only when
	/// the note is used through that interface; setting Text renames the jurisdiction.
	/// </summary>
	public class LeaveNoteX : LeaveNote, IListItem {
		public int NoteID;
		int IListItem.Key {
			get {return NoteID;}
		}
		string IListItem.Text {
			get {return Jurisdiction;}
			set {Jurisdiction = value;}
		}
		public void Update(SqlConnection openConnection) {
			Update(openConnection, NoteID);
		}
		public void Update(SqlTransaction transaction) {
			Update(transaction, NoteID);
		}
	}
	public class LeaveNotes {
		public static ListItem[] ListJurisdictions(SqlConnection openConnection) {
			return ListItems.List(openConnection, "Jurisdiction", "NoteID", "spLeaveNoteListJurisdictions");
		}
		public static LeaveNoteX[] List(SqlConnection openConnection) {
			ArrayList list = new ArrayList();
			IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spLeaveNoteList");
			try {
				// Column positions are resolved once before the loop rather than by name on every
				// row. A missing column throws here, and the finally block still closes the
				// reader.
				LeaveNoteXOrdinals ordinals = new LeaveNoteXOrdinals(reader);
				while (reader.Read()) {
					LeaveNoteX note = new LeaveNoteX();
					ordinals.FillObjectFromReader(note, reader);
					list.Add(note);
				}
			} finally {
				reader.Close();
			}
			return (LeaveNoteX[]) list.ToArray(typeof(LeaveNoteX));
		}
		public static LeaveNoteX Select(SqlConnection openConnection, int noteID) {
			LeaveNoteX note;
			IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spLeaveNoteSelect", "@note_id", noteID);
			try {
				if (reader.Read()) {
					note = new LeaveNoteX();
					LeaveNoteXOrdinals ordinals = new LeaveNoteXOrdinals(reader);
					ordinals.FillObjectFromReader(note, reader);
				} else {
					// When no row matches, the result is null rather than an exception, so callers
					// must check it.
					note = null;
				}
			} finally {
				reader.Close();
			}
			return note;
		}
		public static void Delete(SqlConnection openConnection, int noteID) {
			Data.ExecuteCommand(openConnection, "spLeaveNoteDelete", "@note_id", noteID);
		}
		private class LeaveNoteXOrdinals {
			private int m_iJurisdictionOrdinal;
			private int m_iNoteOrdinal;
			private int m_iNoteIDOrdinal;

			public LeaveNoteXOrdinals(IDataReader reader) {
				m_iJurisdictionOrdinal = reader.GetOrdinal("Jurisdiction");
				m_iNoteOrdinal = reader.GetOrdinal("Note");
				m_iNoteIDOrdinal = reader.GetOrdinal("NoteID");
			}
			public void FillObjectFromReader(LeaveNoteX item, IDataReader reader) {
				item.Jurisdiction = reader.GetString(m_iJurisdictionOrdinal);
				item.Note = reader.GetString(m_iNoteOrdinal);
				item.NoteID = reader.GetInt32(m_iNoteIDOrdinal);
			}
		}
	}
}
