/*
 * Data access for terminal records: listing, selecting, deleting, writing last results and setting
 * service start dates through stored procedures. A nested ordinals helper resolves column
 * positions once per result set, gated by server version, and then fills each TerminalSelect. List
 * and Select share that helper, and List also picks a master terminal while reading. The
 * UpdateLastResult overloads take either a connection or a transaction and pass into two helpers
 * that cap the text at 1000 characters.
 */
namespace WellaRia
{
	using System;
	using System.Collections;
	using System.Data;
	using System.Data.SqlClient;
	using WelleFen;

	public class Terminals
	{
		public static void ProcessQueuedPunches(SqlConnection openConnection)
		{
			// Servers older than version 127 skip the queued-punch procedure entirely.
			if(Company.GetServerVersion(openConnection) < 127)
			{
				return;
			}

			Data.ExecuteCommand(openConnection, "dbo.spEmployeeTimeZKQProcess");
		}

		/// <summary>
		/// Convenience overload that discards the master terminal.
		/// </summary>
		public static TerminalSelect[] List(SqlConnection openConnection)
		{
			TerminalSelect masterTerminal;

			return List(openConnection, out masterTerminal);
		}

		/// <summary>
		/// Returns terminals in reader order and sets masterTerminal to the first row flagged as
		/// master. If no row is flagged, it falls back to the first row, and it is null when the
		/// list is empty. Example: rows A, B(master), C(master) give B; rows A, B with no flag give
		/// A.
		/// </summary>
		public static TerminalSelect[] List(SqlConnection openConnection, out TerminalSelect masterTerminal)
		{
			int version = Company.GetServerVersion(openConnection);

			ArrayList list = new ArrayList();

			masterTerminal = null;

			bool foundFlaggedAsMasterTerminal = false;

			using(IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spTerminalList"))
			{
				// Ordinals are resolved once, before the first Read, and reused for every row.
				TerminalSelectOrdinals ordinals = new TerminalSelectOrdinals(version, reader);

				while(reader.Read())
				{
					TerminalSelect item = new TerminalSelect();

					ordinals.FillObjectFromReader(item, reader);

					list.Add(item);

					// The first row is taken as a fallback. The first flagged master then replaces
					// it once, and the flag set below stops later masters from replacing it again.
					if(list.Count == 1 || (item.IsMaster() && !foundFlaggedAsMasterTerminal))
					{
						masterTerminal = item;
					}

					if(item.IsMaster() && !foundFlaggedAsMasterTerminal)
					{
						foundFlaggedAsMasterTerminal = true;
					}
				}
			}

			// ToArray with the element type yields a typed array, which has zero length when no
			// rows came back.
			return (TerminalSelect[])list.ToArray(typeof(TerminalSelect));
		}

		/// <summary>
		/// Caches column ordinals for a terminal result set so that each row fill reuses them.
		/// Optional columns stay at -1 when the server version predates them.
		/// </summary>
		private class TerminalSelectOrdinals
		{
			public TerminalSelectOrdinals(int version, IDataReader reader)
			{
				m_iTerminalIDOrdinal = reader.GetOrdinal("TerminalID");
				m_iIPOrdinal = reader.GetOrdinal("IP");
				m_iPortOrdinal = reader.GetOrdinal("Port");
				m_iPasswordOrdinal = reader.GetOrdinal("Password");
				m_iLastResultOrdinal = reader.GetOrdinal("Last Result");
				m_iLastUpdatedOrdinal = reader.GetOrdinal("Last Updated");

				// Flags appears from version 117, UniqueBit from 118 and Source from 142. Each is
				// looked up only at or above its version.
				if(version >= 117)
				{
					m_iFlagsOrdinal = reader.GetOrdinal("Flags");
				}

				if(version >= 118)
				{
					m_iUniqueBitOrdinal = reader.GetOrdinal("UniqueBit");
				}

				if(version >= 142)
				{
					m_iSourceOrdinal = reader.GetOrdinal("Source");
				}
			}

			public void FillObjectFromReader(TerminalSelect item, IDataReader reader)
			{
				item.TerminalID = reader.GetInt32(m_iTerminalIDOrdinal);
				// Copies up to 4 bytes of the IP column into item.IP, so that array must already
				// exist with room for at least 4 bytes.
				reader.GetBytes(m_iIPOrdinal, 0, item.IP, 0, 4);
				item.Port = reader.GetInt32(m_iPortOrdinal);
				item.Password = reader.GetInt32(m_iPasswordOrdinal);
				item.LastResult = reader.GetString(m_iLastResultOrdinal);
				item.LastUpdated = NullableDate.Read(reader, m_iLastUpdatedOrdinal);

				if(m_iFlagsOrdinal >= 0)
				{
					item.Flags = (TerminalFlagEnum)reader.GetInt32(m_iFlagsOrdinal);
				}

				if(m_iUniqueBitOrdinal >= 0)
				{
					item.UniqueBit = reader.GetInt32(m_iUniqueBitOrdinal);
				}

				// On servers without the column, Source is set to an empty string, so this fill
				// never leaves it unset.
				if(m_iSourceOrdinal >= 0)
				{
					item.Source = reader.GetString(m_iSourceOrdinal);
				}
				else
				{
					item.Source = "";
				}
			}

			private int m_iTerminalIDOrdinal;
			private int m_iIPOrdinal;
			private int m_iPortOrdinal;
			private int m_iPasswordOrdinal;
			private int m_iLastResultOrdinal;
			private int m_iLastUpdatedOrdinal;
			private int m_iFlagsOrdinal = -1;
			private int m_iUniqueBitOrdinal = -1;
			private int m_iSourceOrdinal = -1;
		}

		/// <summary>
		/// Sends only the four start times. The arguments arrive as newFPs, allFPs, time, punch but
		/// are bound by parameter name, so their order here does not matter.
		/// </summary>
		public static void UpdateServiceDates(SqlConnection openConnection, NullableDate newFPs, NullableDate allFPs, NullableDate time, NullableDate punch)
		{
			SqlCommand command = Data.CreateSqlCommand("spTerminalConstantSet2", openConnection);

			SqlParameterCollection parameters = command.Parameters;

			parameters.Add("@all_fp_start", SqlDbType.DateTime).Value = allFPs.Value;
			parameters.Add("@new_fp_start", SqlDbType.DateTime).Value = newFPs.Value;
			parameters.Add("@punches_start", SqlDbType.DateTime).Value = punch.Value;
			parameters.Add("@time_start", SqlDbType.DateTime).Value = time.Value;

			command.ExecuteNonQuery();
		}

		public static void UpdateLastResult(SqlTransaction transaction, int terminalID, string result)
		{
			SqlCommand command = Data.CreateSqlCommand("spTerminalUpdateLastResult", transaction);

			MyUpdateLastResult(command, terminalID, result);
		}

		public static void UpdateLastResult(SqlConnection openConnection, int terminalID, string result)
		{
			SqlCommand command = Data.CreateSqlCommand("spTerminalUpdateLastResult", openConnection);

			MyUpdateLastResult(command, terminalID, result);
		}

		private static void MyUpdateLastResult(SqlCommand command, int terminalID, string result)
		{
			// Truncates to match the VarChar(1000) parameter; for example, a 1500-character
			// message keeps its first 1000 characters. A null result throws on Length.
			if(result.Length > 1000)
			{
				result = result.Substring(0, 1000);
			}

			SqlParameterCollection parameters = command.Parameters;

			parameters.Add("@terminal_id", SqlDbType.Int).Value = terminalID;
			parameters.Add("@result", SqlDbType.VarChar, 1000).Value = result;

			command.ExecuteNonQuery();
		}

		/// <summary>
		/// These two overloads write the service-wide last result rather than a single terminal's,
		/// with the same 1000-character cap.
		/// </summary>
		public static void UpdateLastResult(SqlTransaction transaction, string result)
		{
			SqlCommand command = Data.CreateSqlCommand("spTerminalConstantUpdateLastResult", transaction);

			MyUpdateLastResult2(command, result);
		}

		public static void UpdateLastResult(SqlConnection openConnection, string result)
		{
			SqlCommand command = Data.CreateSqlCommand("spTerminalConstantUpdateLastResult", openConnection);

			MyUpdateLastResult2(command, result);
		}


		/// <summary>
		/// Shared by both service-wide overloads. It truncates like MyUpdateLastResult but sends no
		/// terminal id.
		/// </summary>
		public static void MyUpdateLastResult2(SqlCommand command, string result)
		{
			if(result.Length > 1000)
			{
				result = result.Substring(0, 1000);
			}

			SqlParameterCollection parameters = command.Parameters;

			parameters.Add("@result", SqlDbType.VarChar, 1000).Value = result;

			command.ExecuteNonQuery();
		}

		/// <summary>
		/// Fetches one terminal by id. Ordinals are resolved only after a row is read, and null is
		/// returned when none exists.
		/// </summary>
		public static TerminalSelect Select(SqlConnection openConnection, int terminalID)
		{
			int version = Company.GetServerVersion(openConnection);

			object[] parameters = new object[] {
			                                   	"@terminal_id", terminalID
			                                   };

			using(IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spTerminalSelect", parameters))
			{
				if(reader.Read())
				{
					TerminalSelectOrdinals ordinals = new TerminalSelectOrdinals(version, reader);

					TerminalSelect item = new TerminalSelect();

					ordinals.FillObjectFromReader(item, reader);

					return item;
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Unlike List and Select, this has no version check.
		/// </summary>
		public static void Delete(SqlConnection openConnection, int terminalID)
		{
			object[] parameters = new object[] {
			                                   	"@terminal_id", terminalID
			                                   };

			Data.ExecuteCommand(openConnection, "spTerminalDelete", parameters);
		}
	}
}
