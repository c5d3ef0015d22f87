/*
 * Reads and writes export definitions through stored procedures, and runs the per-export procedure
 * that yields the export rows. Each public write method has an SqlConnection form and an
 * SqlTransaction form, which differ only in how the command is created; both pass the command to
 * one private worker that adds the parameters and executes it. Reads go through nested ordinal
 * classes that find the column positions once per reader and then copy each row into an Export,
 * ExportX or ExportSelect, with each layer adding its own columns. The SQL text is stored apart
 * from the other fields, and the parameter that carries it depends on the server version.
 */
using System;
using System.DirectoryServices;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using System.Web;
using System.Text;

using WelleFen;

namespace WellaRia {
	/// <summary>
	/// Exports BO
	/// </summary>
	public class Exports {
		/// <summary>
		/// Finds each column position once per reader, so filling many rows indexes by number
		/// instead of by name. GetOrdinal throws if the result set lacks any of these columns, so
		/// construction fails before any row is read.
		/// </summary>
		private class ExportOrdinals {
			private int m_iInterfaceOrdinal;
			private int m_iseperatorOrdinal;
			private int m_iPrintColumnHeadersOrdinal;
			private int m_iSurroundEachFieldWithQuotesOrdinal;
			private int m_iShowFilterOrdinal;

			public ExportOrdinals(IDataReader reader) {
				m_iInterfaceOrdinal = reader.GetOrdinal("Interface");
				m_iseperatorOrdinal = reader.GetOrdinal("seperator");
				m_iPrintColumnHeadersOrdinal = reader.GetOrdinal("Print Column Headers");
				m_iSurroundEachFieldWithQuotesOrdinal = reader.GetOrdinal("Surround Each Field with Quotes");
				m_iShowFilterOrdinal = reader.GetOrdinal("Show Filter");
			}

			public void FillObjectFromReader(Export item, IDataReader reader) {
				item.Interface = reader.GetString(m_iInterfaceOrdinal);
				// Convert.ToChar needs a string of exactly one character, so an empty, longer or
				// null separator column throws rather than being cut down.
				item.Seperator = Convert.ToChar(reader.GetString(m_iseperatorOrdinal));
				item.PrintColumnHeaders = reader.GetBoolean(m_iPrintColumnHeadersOrdinal);
				item.SurroundEachFieldWithQuotes = reader.GetBoolean(m_iSurroundEachFieldWithQuotesOrdinal);
				item.ShowFilter = reader.GetBoolean(m_iShowFilterOrdinal);
			}
		}

		/// <summary>
		/// Each subclass declares a new FillObjectFromReader for its own item type that fills the
		/// base fields first and then its extra column, so an ExportSelect ends up with all seven
		/// columns.
		/// </summary>
		private class ExportXOrdinals : ExportOrdinals {
			private int m_iExportIDOrdinal;

			public ExportXOrdinals(IDataReader reader) : base(reader) {
				m_iExportIDOrdinal = reader.GetOrdinal("ExportID");
			}

			public void FillObjectFromReader(ExportX item, IDataReader reader) {
				base.FillObjectFromReader(item, reader);
				item.ExportID = reader.GetInt32(m_iExportIDOrdinal);
			}
		}

		private class ExportSelectOrdinals : ExportXOrdinals {
			private int m_iCanDeleteOrdinal;

			public ExportSelectOrdinals(IDataReader reader) : base(reader) {
				m_iCanDeleteOrdinal = reader.GetOrdinal("Can Delete");
			}

			public void FillObjectFromReader(ExportSelect item, IDataReader reader) {
				base.FillObjectFromReader(item, reader);
				item.CanDelete = reader.GetBoolean(m_iCanDeleteOrdinal);
			}
		}

		/// <summary>
		/// The ExportX overloads take the id from the item itself, while the others let a plain
		/// Export be written to any given id.
		/// </summary>
		public static void Update(SqlConnection openConnection, ExportX item) {
			Update(openConnection, item, item.ExportID);
		}

		public static void Update(SqlConnection openConnection, Export item, int ExportID) {
			Update(Data.CreateSqlCommand("spExportUpdate", openConnection), item, ExportID);
		}

		public static void Update(SqlTransaction transaction, ExportX item) {
			Update(transaction, item, item.ExportID);
		}

		public static void Update(SqlTransaction transaction, Export item, int ExportID) {
			Update(Data.CreateSqlCommand("spExportUpdate", transaction), item, ExportID);
		}

		/// <summary>
		/// The item adds its own field parameters and the id that picks the row is appended after
		/// them, so the procedure must accept both sets.
		/// </summary>
		private static void Update(SqlCommand command, Export item, int ExportID) {
			SqlParameterCollection parameters = command.Parameters;

			item.FillParameters(parameters);

			parameters.Add("@export_id", ExportID).Value = ExportID;

			command.ExecuteNonQuery();
		}

        /// <summary>
        /// Updates a record with new SQL (the rest added by the builder does not change)
        /// </summary>
        /// <param name="connection">Database connection</param>
        /// <param name="ExportID">ID of record to be changed</param>
        /// <param name="SQL">new SQL string to be in the record</param>
        public static void UpdateSQL(SqlConnection connection, int ExportID, string SQL) {
            SqlCommand command = Data.CreateSqlCommand("spExportUpdateSql", connection);
            SqlParameterCollection parameters = command.Parameters;

            parameters.Add("@export_id", SqlDbType.Int).Value = ExportID;
            // Servers reporting version 220 or above take the SQL as NText under @sql2. Older
            // servers take @sql capped at 3500 characters, and SqlParameter sends only that many
            // characters of a longer string.
            if (Company.GetServerVersion(connection) >= 220) {
                parameters.Add("@sql2", SqlDbType.NText).Value = SQL;
            } else {
                parameters.Add("@sql", SqlDbType.NVarChar, 3500).Value = SQL;
            }

            command.ExecuteNonQuery();
			}

		public static int Insert(SqlConnection openConnection, Export item, string SQL) {
			return MyInsert(Data.CreateSqlCommand("spExportInsert", openConnection), Company.GetServerVersion(openConnection), item, SQL);
		}

		public static int Insert(SqlTransaction transaction, Export item, string SQL) {
			return MyInsert(Data.CreateSqlCommand("spExportInsert", transaction), Company.GetServerVersion(transaction), item, SQL);
		}

		private static int MyInsert(SqlCommand command, int v, Export item, string SQL) {
			SqlParameterCollection parameters = command.Parameters;

			item.FillParameters(parameters);
            if (v >= 220) {
                parameters.Add("@sql2", SqlDbType.NText).Value = SQL;
            } else {
                parameters.Add("@sql", SqlDbType.NVarChar, 3500).Value = SQL;
            }

			// The new row's id comes back through this output parameter, and the cast at the end
			// expects the procedure to have set it to an int.
			SqlParameter p = parameters.Add("@export_id", SqlDbType.Int);
			p.Direction = ParameterDirection.Output;

			command.ExecuteNonQuery();

			return (int) p.Value;
		}

		public static void Delete(SqlConnection openConnection, int ExportID) {
			Data.ExecuteCommand(openConnection, "spExportDelete",
				"@export_id", ExportID);

		}

		public static void Delete(SqlTransaction transaction, int ExportID) {
			Data.ExecuteCommand(transaction, "spExportDelete", 
				"@export_id", ExportID);
		}

		/// <summary>
		/// The ordinals are taken before Read, so a missing column fails even when no row matches.
		/// Only the first row is used, and null is returned when the id matches nothing.
		/// </summary>
		public static ExportSelect Select(SqlConnection openConnection, int ExportID) {
			ExportSelect item;
			using (IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spExportSelect",
				"@export_id", ExportID)) {

				ExportSelectOrdinals o = new ExportSelectOrdinals(reader);
				if (reader.Read()) {
					item = new ExportSelect();
					o.FillObjectFromReader(item, reader);
				} else {
					item = null;
				}
			}
			return item;
		}

		/// <summary>
		/// Return the SQL of a record
		/// </summary>
		/// <param name="connection">Database connection</param>
		/// <param name="ExportID">ID to retreive the sql for</param>
		/// <returns>The sql for the supplied export</returns>
        public static string GetSQL(SqlConnection connection, int ExportID) {
            SqlCommand command = Data.CreateSqlCommand("spExportGetSQL", connection);
			SqlParameterCollection parameters = command.Parameters;

			parameters.Add("@export_id", SqlDbType.Int).Value = ExportID;
			SqlParameter returnValue = parameters.Add("@sql", SqlDbType.NText, 4000);
			returnValue.Direction = ParameterDirection.Output;

			command.ExecuteNonQuery();

			return (string) returnValue.Value;
		}

		/// <summary>
		/// The caller owns the returned reader and must dispose it; List wraps this call and
		/// disposes the reader itself.
		/// </summary>
		public static IDataReader ListAsDataReader(SqlConnection openConnection) {

			return Data.ExecuteCommandReturnReader(openConnection, "spExportList");
		}

		public static ExportSelect[] List(SqlConnection openConnection) {
			ArrayList coll = new ArrayList();
			using (IDataReader reader = ListAsDataReader(openConnection)) {

				ExportSelectOrdinals o = new ExportSelectOrdinals(reader);
				while (reader.Read()) {
					ExportSelect item = new ExportSelect();
					o.FillObjectFromReader(item, reader);
					
					coll.Add(item);
				}
			}
			// An empty result gives a zero-length array, not null.
			return (ExportSelect[]) coll.ToArray(typeof (ExportSelect));
		}

		/// <summary>
		/// Calls the procedure generated for one export, named by appending the id, so export 12
		/// calls spExportX12. The dates are sent as day counts from 1900, and the caller must
		/// dispose the returned reader.
		/// </summary>
		public static IDataReader ExecExportSP(SqlConnection openConnection, int exportID, int batchID, DateTime start, DateTime stop) {
			SqlCommand command = Data.CreateSqlCommand("spExportX" + exportID, openConnection);
			SqlParameterCollection parameters = command.Parameters;

			parameters.Add("@batch_id", SqlDbType.Int).Value = batchID;
			parameters.Add("@x_start_day_0512", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(start);
			parameters.Add("@x_stop_day_0512", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(stop);

			// If the first call throws for any reason, the command is run once more with only the
			// batch id, and an error from that second call reaches the caller.
			try {
				return command.ExecuteReader();
			} catch {
				// ignore error about past_employment_to_employment not being defined
				parameters.Clear();
				parameters.Add("@batch_id", SqlDbType.Int).Value = batchID;
				return command.ExecuteReader();
			}
		}

	}
}
