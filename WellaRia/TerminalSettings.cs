/*
 * Holds the terminal service constants (enable flag, verbosity, and a start time plus an interval
 * in seconds for four scheduled jobs) and writes them to the database through stored procedures.
 * Update sends every field in one call to spTerminalConstantSet. It adds the two default sync
 * fields only when the server version is 118 or higher. A separate static method writes just the
 * last-result text.
 */
namespace WellaRia
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using WelleFen;

	public class TerminalSettings
	{
		public bool Enable;
		public TerminalVerbosityEnum Verbosity;
		public NullableDate SynchAllFPsStart = NullableDate.Null;
		public int SynchAllFPsSeconds;
		public NullableDate SynchNewFPsStart = NullableDate.Null;
		public int SynchNewFPsSeconds;
		public NullableDate PunchesStart = NullableDate.Null;
		public int PunchesSeconds;
		public NullableDate SynchTimeStart = NullableDate.Null;
		public int SynchTimeSeconds;
		public TerminalUserSyncFlagEnum DefaultSyncFlags = (TerminalUserSyncFlagEnum)0;
		public int DefaultEnrolledTerminalsMask = 0;

		public void Update(SqlConnection openConnection)
		{
			// The version is read first because the parameter list built below depends on it.
			int version = Company.GetServerVersion(openConnection);

			SqlCommand command = Data.CreateSqlCommand("spTerminalConstantSet", openConnection);

			SqlParameterCollection parameters = command.Parameters;

			parameters.Add("@enable", SqlDbType.Bit).Value = Enable;
			parameters.Add("@verbosity", SqlDbType.Int).Value = Verbosity;
			// Each start time is sent as its NullableDate Value, and the matching seconds field is
			// sent as a plain int below.
			parameters.Add("@all_fp_start", SqlDbType.DateTime).Value = SynchAllFPsStart.Value;
			parameters.Add("@new_fp_start", SqlDbType.DateTime).Value = SynchNewFPsStart.Value;
			parameters.Add("@punches_start", SqlDbType.DateTime).Value = PunchesStart.Value;
			parameters.Add("@time_start", SqlDbType.DateTime).Value = SynchTimeStart.Value;
			parameters.Add("@all_fp_seconds", SqlDbType.Int).Value = SynchAllFPsSeconds;
			parameters.Add("@new_fp_seconds", SqlDbType.Int).Value = SynchNewFPsSeconds;
			parameters.Add("@punches_seconds", SqlDbType.Int).Value = PunchesSeconds;
			parameters.Add("@time_seconds", SqlDbType.Int).Value = SynchTimeSeconds;

			// From version 118 the sync flags go out as an int along with the enrolled-terminals
			// mask. On older servers both fields are left out, and whatever they hold is ignored.
			if(version >= 118)
			{
				parameters.Add("@default_sync_flags", SqlDbType.Int).Value = (int)DefaultSyncFlags;
				parameters.Add("@default_enrolled_terminals_mask", SqlDbType.Int).Value = DefaultEnrolledTerminalsMask;
			}

			command.ExecuteNonQuery();
		}

		/// <summary>
		/// Writes only the service-wide last result, independently of Update, through a name/value
		/// parameter array.
		/// </summary>
		public static void UpdateLastResult(SqlConnection openConnection, string lastResult)
		{
			object[] parameters = new object[] {
			                                   	"@result", lastResult
			                                   };

			Data.ExecuteCommand(openConnection, "spTerminalConstantUpdateLastResult", parameters);
		}
	}
}
