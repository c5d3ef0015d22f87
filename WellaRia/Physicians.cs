/*
 * Static data access for physician records, with each call running one stored procedure through
 * WelleFen.Data on an open connection or transaction supplied by the caller. Delete and Turn come
 * in both forms, Update takes only a transaction and Insert only a connection. Insert hands back
 * the new ID from an output parameter, and Select maps at most one row through a private ordinals
 * helper.
 */
using System.Data.SqlClient;

namespace WellaRia {
	public class Physicians {
		/// <summary>
		/// Runs inside the caller's transaction, so the delete commits or rolls back with the rest
		/// of that work.
		/// </summary>
		public static void Delete(SqlTransaction transaction, int physicianID) {
            WelleFen.Data.ExecuteCommand(transaction, "spPhysicianDelete",
				"@physician_id", physicianID);
		}

		public static void Delete(SqlConnection openConnection, int physicianID) {
			WelleFen.Data.ExecuteCommand(openConnection, "spPhysicianDelete",
				"@physician_id", physicianID);
		}

		public static void Turn(SqlConnection openConnection, int personID) {
            WelleFen.Data.ExecuteCommand(openConnection, "spPhysicianTurn",
				"@person_id", personID);
		}

		public static void Turn(SqlTransaction transaction, int personID) {
            WelleFen.Data.ExecuteCommand(transaction, "spPhysicianTurn",
				"@person_id", personID);
		}

		public static void Update(SqlTransaction transaction, Physician physician, int physicianID) {
			// The ID parameter is added before FillParameters, so the physician's own parameters
			// are appended after it on the same command.
			SqlCommand command = WelleFen.Data.CreateSqlCommand("spPhysicianUpdate", transaction);
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@physician_id", System.Data.SqlDbType.Int).Value = physicianID;
			physician.FillParameters(parameters);
			command.ExecuteNonQuery();
		}

		public static int Insert(SqlConnection openConnection, string title, string first, string middle, string last, string suffix) {
            SqlCommand command = WelleFen.Data.CreateSqlCommand("spPhysicianInsert", openConnection);
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@title", System.Data.SqlDbType.NVarChar, 50).Value = title;
			parameters.Add("@first_name", System.Data.SqlDbType.NVarChar, 50).Value = first;
			parameters.Add("@middle_name", System.Data.SqlDbType.NVarChar, 50).Value = middle;
			parameters.Add("@last_name", System.Data.SqlDbType.NVarChar, 50).Value = last;
			parameters.Add("@suffix", System.Data.SqlDbType.NVarChar, 50).Value = suffix;
			// The procedure fills @person_id with the new record's ID; if it came back as DBNull,
			// the int cast on return would throw.
			SqlParameter paramID = parameters.Add("@person_id", System.Data.SqlDbType.Int);
			paramID.Direction = System.Data.ParameterDirection.Output;
			command.ExecuteNonQuery();
			return (int)paramID.Value;
		}

		/// <summary>
		/// Opens a reader for the one physician and hands it to the private overload, which takes
		/// ownership of it and closes it; returns null when no row matches.
		/// </summary>
		public static Physician Select(SqlConnection openConnection, int physicianID) {
            return Select(WelleFen.Data.ExecuteCommandReturnReader(openConnection, "spPhysicianSelect",
				"@physician_id", physicianID));
		}

		private static Physician Select(System.Data.IDataReader reader) {
			try {
				// Ordinals are looked up from the result schema before the first Read, so a
				// missing Active column throws even when no row comes back.
				PhysicianOrdinals ordinals = new PhysicianOrdinals(reader);
				// Only the first row is read; any further rows are ignored.
				if (reader.Read()) {
                    Physician physician = new Physician();
					ordinals.FillObjectFromReader(physician, reader);
					return physician;
				} else
					return null;
			} finally {
				// Closing in finally releases the reader whether a row was found, none was, or
				// mapping threw.
				reader.Close();
			}
		}

		/// <summary>
		/// Passes the base class the column names "List As" and "PersonID", then also caches the
		/// Active column for list items.
		/// </summary>
		private class PhysicianListItemOrdinals : WelleFen.ListItemOrdinals {
			int m_iActiveOrdinal;

			public PhysicianListItemOrdinals(System.Data.IDataReader reader) : base(reader, "List As", "PersonID") {
				m_iActiveOrdinal = reader.GetOrdinal("Active");
			}

			public void FillObjectFromReader(PhysicianListItem physician, System.Data.IDataReader reader) {
				base.FillObjectFromReader(physician, reader);
				physician.Active = reader.GetBoolean(m_iActiveOrdinal);
			}
		}

		private class PhysicianOrdinals {
			int m_iActiveOrdinal;

			public PhysicianOrdinals(System.Data.IDataReader reader) {
				m_iActiveOrdinal = reader.GetOrdinal("Active");
			}

			/// <summary>
			/// Copies only the Active column, and GetBoolean needs it to be non-null.
			/// </summary>
			public void FillObjectFromReader(Physician physician, System.Data.IDataReader reader) {
                physician.Active = reader.GetBoolean(m_iActiveOrdinal);
			}
		}
	}
}
