/*
 * Applies SQL update scripts to a database, either from one local file or by downloading a script
 * for each newer version from a fixed web folder. InstallServerUpdates wraps the work between
 * Company.BeginServerUpdateV43 and Company.EndServerUpdateV43, each opened on its own connection.
 * Both sources feed UpdateServerStream, which reads the whole stream as text, splits it into
 * batches and runs them in order. A failure in the update phase is stored in the public Exception
 * field instead of being thrown.
 */
using System;
using System.Net;
using System.Data.SqlClient;
using System.Text;
using System.IO;
using WelleFen;

namespace WellaRia {
	public class ServerUpdateInstaller {
		/// <summary>
		/// Each version item's Text is appended to this address to form the download URL.
		/// </summary>
		private const string m_UPDATE_SQL_FOLDER = "https://updates.example/updates/";

		private IListItem[] m_oAvailableVersions;
		private int m_iCurrentServerVersion;
		private string m_tConnectionString;
		private string m_tFile;
		 
		/// <summary>
		/// Set only when the update phase throws, so callers read it after InstallServerUpdates
		/// returns.
		/// </summary>
		public Exception Exception = null;

		public ServerUpdateInstaller(string connectionString, string file) {
			Debug.AssertIfNull(connectionString, "connectionString");
			Debug.AssertIfNull(file, "file");
			m_oAvailableVersions = null;
			m_iCurrentServerVersion = -1;
			m_tConnectionString = connectionString;
			m_tFile = file;
		}

		/// <summary>
		/// Leaving m_tFile null selects the download path in InstallServerUpdates.
		/// </summary>
		public ServerUpdateInstaller(int currentServerVersion, string connectionString, IListItem[] versions) {
			Debug.AssertIfNull(versions, "versions");
			Debug.AssertIfNull(connectionString, "connectionString");
			m_oAvailableVersions = versions;
			m_iCurrentServerVersion = currentServerVersion;
			m_tConnectionString = connectionString;
			m_tFile = null;
		}

		public void InstallServerUpdates() {
			try {
				using (SqlConnection cnn1 = Data.OpenConnection(m_tConnectionString)) {
					Company.BeginServerUpdateV43(cnn1);
				}
				if (m_tFile == null) {
					bool succeed;
					foreach (IListItem item in m_oAvailableVersions) {
						// Versions run in array order, and only those newer than the current one;
						// with current 5 and keys 4, 6, 7, only 6 and then 7 run.
						if (item.Key > m_iCurrentServerVersion) {
							succeed = UpdateServerWeb(item.Text, m_tConnectionString);
							// A false result skips all later versions, and an exception also ends
							// the loop through the catch below.
							if (!succeed) {
								break;
							}
						}
					}
				} else {
					UpdateServerFile(m_tFile, m_tConnectionString);
				}
			} catch (Exception e) {
				Exception = e;
			}
			// The end step runs even after a failure, and its own errors are discarded so they
			// cannot replace the stored exception.
			try {
				using (SqlConnection cnn2 = Data.OpenConnection(m_tConnectionString)) {
					Company.EndServerUpdateV43(cnn2);
				}
			} catch {
			}
		}

		#region Methods
		private static bool UpdateServerFile(string file, string m_tConnectionString) {
			using (StreamReader sr = new StreamReader(file)) {
				return UpdateServerStream(sr.BaseStream, m_tConnectionString, file);
			}
		}

		private static bool UpdateServerWeb(string file, string m_tConnectionString) {

			WebRequest request = WebRequest.Create(m_UPDATE_SQL_FOLDER + file);
			// Timeout is in milliseconds, so this is 30 seconds.
			request.Timeout = 30000;
			WebResponse response;
			try {
				response = request.GetResponse();
			} catch (WebException) {
				throw new FriendlyException("The update could not be retrieved from the server. If this problem persists then you or your system administrator should modify your firewall to allow incoming SOAP packets from https://updates.example");
			}
			using (Stream responseStream = response.GetResponseStream()) {
				return UpdateServerStream(responseStream, m_tConnectionString, file);
			}
		}

		/// <summary>
		/// Returns true once every non-empty batch has run; read and SQL errors are rethrown with
		/// messages a user can read.
		/// </summary>
		private static bool UpdateServerStream(Stream readStream, string m_tConnectionString, string file) {

			bool succeed = false;
			int bytes;
			Byte[] buffer = new Byte[1024];
			StringBuilder s = new StringBuilder();


			try {
				bytes = readStream.Read(buffer, 0, 1024);
				while (bytes > 0) {
					string chunk = Encoding.ASCII.GetString(buffer, 0, bytes);
					s.Append(chunk);
					bytes = readStream.Read(buffer, 0, 1024);
				}
			} catch (WebException) {
				throw new FriendlyException("The update could not be retrieved from the server. Either your Internet connection or Apex's server may have gone offline temporarily.");
			} finally {
				readStream.Close();
			}


			// Each "GO" becomes a backspace so that a single-character Split can divide the script
			// into batches.
			string commandText = s.ToString().Replace("GO", "\b");


			string[] sqlArray = commandText.Split('\b');
			string cmdText = "";
			int i;
			try {
				using (SqlConnection cnn = Data.OpenConnection(m_tConnectionString)) {
					SqlCommand cmd = cnn.CreateCommand();
					// Each batch may run for up to 600 seconds.
					cmd.CommandTimeout = 600;
					for (i = 0; i <= (sqlArray.Length - 1); i++) {
						cmdText = sqlArray[i];
						if (cmdText.Length > 0) {
							cmd.CommandText = cmdText;
							cmd.ExecuteNonQuery();
						}
					}
					succeed = true;
				}
			} catch (Exception e) {
				// The failing batch is cut to 800 characters to keep the error message short.
				if (cmdText.Length > 800) {
					cmdText = cmdText.Substring(0, 800);
				}
				throw new ApplicationException("Database update failed." + Environment.NewLine + Environment.NewLine + "(" + file + ") " + cmdText, e);
			}

			return succeed;
		}
		#endregion

	}

}
