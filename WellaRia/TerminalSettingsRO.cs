/*
 * Reads the single row of terminal service constants into a TerminalSettingsRO, which adds the
 * last result, last-updated time and two capability flags to the writable settings. Select
 * resolves every column ordinal from the first row, looking up extra columns only for server
 * versions that have them, then fills a new object. Fields whose columns are absent for the
 * version keep their defaults. It returns null when the procedure yields no row.
 */
namespace WellaRia
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using WelleFen;

	public class TerminalSettingsRO : TerminalSettings
	{
		public string LastResult = "";
		public NullableDate LastUpdated = NullableDate.Null;
		/// <summary>
		/// Select sets this to false when the server lacks the default sync flags column (version
		/// below 118).
		/// </summary>
		public bool EmployeeDefaultsSupported = true;
		/// <summary>
		/// Stays true when the version is below 175 or the column cannot be found.
		/// </summary>
		public bool AllowDbPIDCardUpdate = true;

		public static TerminalSettingsRO Select(SqlConnection openConnection)
		{
			// The optional ordinals start at -1, meaning absent. Later steps test for >= 0 before
			// reading them.
			int
				iEnableOrdinal, iVerbosityOrdinal,
				iAllFPsOrdinal, iNewFPsOrdinal, iPunchesOrdinal, iTimeOrdinal,
				iAllFPsSeconds, iNewFPsSeconds, iPunchesSeconds, iTimeSeconds,
				 iLastResultOrdinal, iLastUpdatedOrdinal,
				iDefaultSyncFlagsOrdinal = -1,
				iEmployeeDefaultsOrdinal = -1,
				iAllowDbPIDCardUpdateOrdinal = -1
				;

			int version = Company.GetServerVersion(openConnection);

			using(IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spTerminalConstantGet"))
			{
				// Only the first row is used, and ordinals are resolved after Read succeeds, so an
				// empty result never looks up any column.
				if(reader.Read())
				{
					#region ordinals

					iEnableOrdinal = reader.GetOrdinal("Terminal Service Enable");
					iVerbosityOrdinal = reader.GetOrdinal("Terminal Service Verbosity");
					iLastResultOrdinal = reader.GetOrdinal("Terminal Service Last Result");
					iLastUpdatedOrdinal = reader.GetOrdinal("Terminal Service Last Updated");
					iAllFPsOrdinal = reader.GetOrdinal("Terminal Synch All Fingerprints Start");
					iNewFPsOrdinal = reader.GetOrdinal("Terminal Synch New Fingerprints Start");
					iPunchesOrdinal = reader.GetOrdinal("Terminal Poll Punches Start");
					iTimeOrdinal = reader.GetOrdinal("Terminal Synch Time Start");
					iAllFPsSeconds = reader.GetOrdinal("Terminal Synch All Fingerprints Seconds");
					iNewFPsSeconds = reader.GetOrdinal("Terminal Synch New Fingerprints Seconds");
					iPunchesSeconds = reader.GetOrdinal("Terminal Poll Punches Seconds");
					iTimeSeconds = reader.GetOrdinal("Terminal Synch Time Seconds");

					if(version >= 118)
					{
						iDefaultSyncFlagsOrdinal = reader.GetOrdinal("Terminal Default Sync Flags");

						iEmployeeDefaultsOrdinal = reader.GetOrdinal("Terminal Default Enrollment Mask");
					}

					// From version 175 the column is looked up inside a try. If GetOrdinal throws
					// because the column is missing, the ordinal stays -1 and the rest of the read
					// continues.
					if(version >= 175)
					{
						try
						{
							iAllowDbPIDCardUpdateOrdinal = reader.GetOrdinal("Terminal Allow Db PID Card Update");
						}
						catch (Exception)
						{
							iAllowDbPIDCardUpdateOrdinal = -1;
						}
					}

					#endregion ordinals

					TerminalSettingsRO settings = new TerminalSettingsRO();

					settings.Enable = reader.GetBoolean(iEnableOrdinal);
					settings.Verbosity = (TerminalVerbosityEnum)reader.GetInt32(iVerbosityOrdinal);

					// GetString throws on DBNull, so this column must hold a value, while the date
					// columns go through NullableDate.Read.
					settings.LastResult = reader.GetString(iLastResultOrdinal);
					settings.LastUpdated = NullableDate.Read(reader, iLastUpdatedOrdinal);

					settings.SynchAllFPsStart = WelleFen.NullableDate.Read(reader, iAllFPsOrdinal);
					settings.SynchNewFPsStart = WelleFen.NullableDate.Read(reader, iNewFPsOrdinal);
					settings.PunchesStart = WelleFen.NullableDate.Read(reader, iPunchesOrdinal);
					settings.SynchTimeStart = WelleFen.NullableDate.Read(reader, iTimeOrdinal);

					settings.SynchAllFPsSeconds = reader.GetInt32(iAllFPsSeconds);
					settings.SynchNewFPsSeconds = reader.GetInt32(iNewFPsSeconds);
					settings.PunchesSeconds = reader.GetInt32(iPunchesSeconds);
					settings.SynchTimeSeconds = reader.GetInt32(iTimeSeconds);

					if(iAllowDbPIDCardUpdateOrdinal >= 0)
						settings.AllowDbPIDCardUpdate = reader.GetBoolean(iAllowDbPIDCardUpdateOrdinal);
					else
						settings.AllowDbPIDCardUpdate = true;

					// Below version 118 the flags stay at 0 and EmployeeDefaultsSupported is
					// cleared to mark the defaults as unavailable.
					if(iDefaultSyncFlagsOrdinal >= 0)
					{
						settings.DefaultSyncFlags = (TerminalUserSyncFlagEnum)reader.GetInt32(iDefaultSyncFlagsOrdinal);
					}
					else
					{
						settings.EmployeeDefaultsSupported = false;
					}

					// The mask ordinal is set in the same version branch as the flags, so the mask
					// is read only alongside them and otherwise keeps its 0 default.
					if(iEmployeeDefaultsOrdinal >= 0)
					{
						settings.DefaultEnrolledTerminalsMask = reader.GetInt32(iEmployeeDefaultsOrdinal);
					}

					return settings;
				}
				else
				{
					return null;
				}
			}
		}
	}
}
