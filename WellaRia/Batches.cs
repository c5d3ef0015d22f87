/*
 * Builds and queries temporary person batches, which are sets of IDs filed under a batch ID in
 * server-side storage. A batch ID comes from GetRandomBatchID. A Prepare or PrepareXxx variant
 * then fills the batch through a stored procedure, other methods count, list, filter or clone it,
 * and Delete removes it. Many methods check Company.GetServerVersion first: they add parameters or
 * switch procedures by version, or return a sentinel such as int.MinValue or -1 when the server is
 * too old. Every method runs on an already open connection supplied by the caller.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using WelleFen;
using System.Collections;

namespace WellaRia
{
	/// <summary>
	/// Summary description for Batches.
	/// </summary>
	public class Batches
	{
		public Batches()
		{
		}

		/// <summary>
		/// A new batch ID is drawn even when ids is empty, in which case the returned batch has no
		/// rows.
		/// </summary>
		public static int Prepare(SqlConnection openConnection, int[] ids)
		{
			int batchid = GetRandomBatchID(openConnection);
			Prepare(openConnection, ids, batchid);
			return batchid;
		}

		public static int BatchWindowsUsers(SqlConnection openConnection)
		{
			// Servers below version 132 get int.MinValue instead of a batch ID, so callers must
			// check for it before using the result.
			if (Company.GetServerVersion(openConnection) < 132) return int.MinValue;
			int batchid = GetRandomBatchID(openConnection);
			Data.ExecuteCommand(openConnection, "spEmployeeBatchWindowsUsers", "@batch_id", batchid);
			return batchid;
		}

		public static void Prepare(SqlConnection openConnection, int[] ids, int batchID)
		{
			// An empty array adds nothing to the batch, and no command is created.
			if (ids.Length == 0) return;
			SqlCommand command = Data.CreateSqlCommand("spPersonListPrepareBatch", openConnection);
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@batch_id", SqlDbType.Int).Value = batchID;
			SqlParameter paramPersonID = parameters.Add("@person_id", SqlDbType.Int);
			// One command is reused for every ID, and only @person_id changes between executions,
			// so each ID costs one round trip.
			foreach (int id in ids)
			{
				paramPersonID.Value = id;
				command.ExecuteNonQuery();
			}
		}

		public static void Prepare(SqlConnection openConnection, int id, int batchID)
		{
			SqlCommand command = Data.CreateSqlCommand("spPersonListPrepareBatch", openConnection);
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@batch_id", SqlDbType.Int).Value = batchID;
			SqlParameter paramPersonID = parameters.Add("@person_id", SqlDbType.Int);
			paramPersonID.Value = id;
			command.ExecuteNonQuery();
		}

		/// <summary>
		/// Creates a new batch holding the single ID and returns that batch's ID. The parameter
		/// order differs from the other Prepare overloads, but each parameter is still added by
		/// name.
		/// </summary>
		public static int Prepare(SqlConnection openConnection, int id)
		{
			int batchid = Batches.GetRandomBatchID(openConnection);
			SqlCommand command = Data.CreateSqlCommand("spPersonListPrepareBatch", openConnection);
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@person_id", SqlDbType.Int).Value = id;
			parameters.Add("@batch_id", SqlDbType.Int).Value = batchid;
			command.ExecuteNonQuery();
			return batchid;
		}

		public static void Custom(SqlConnection openConnection, int batchID, int custom)
		{
			// On servers below version 190 this does nothing and the batch is left unchanged.
			if (Company.GetServerVersion(openConnection) >= 190) Data.ExecuteCommand(openConnection, "spEmployeeBatchCustom", "@batch_id", batchID, "@custom", custom);
		}

		public static int Prepare(SqlConnection openConnection, TriState active)
		{
			int batchid = Batches.GetRandomBatchID(openConnection);
			Prepare(openConnection, active, batchid);
			return batchid;
		}

		public static int PrepareManagers(SqlConnection openConnection, TriState active)
		{
			// Older servers fall back to the plain active-filtered batch, so @flags is not applied
			// there.
			if (Company.GetServerVersion(openConnection) < 176) return Prepare(openConnection, active);

			int batchid = Batches.GetRandomBatchID(openConnection);
			SqlCommand command = Data.CreateSqlCommand("spPersonListPrepareBatch3", openConnection);
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@batch_id", SqlDbType.Int).Value = batchid;
			parameters.Add("@active", SqlDbType.Bit).Value = active.Value;
			// The @flags value is sent only by this method; the otherwise identical
			// Prepare(active, batchID) omits it.
			parameters.Add("@flags", SqlDbType.Int).Value = 1;
			command.ExecuteNonQuery();
			return batchid;
		}

		public static void Prepare(SqlConnection openConnection, TriState active, int batchID)
		{
			SqlCommand command = Data.CreateSqlCommand("spPersonListPrepareBatch3", openConnection);
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@batch_id", SqlDbType.Int).Value = batchID;
			parameters.Add("@active", SqlDbType.Bit).Value = active.Value;
			command.ExecuteNonQuery();
		}

		public static int Clone(SqlConnection openConnection, int existingBatchID)
		{
			// Returns -1 without cloning on servers below version 178. Otherwise it returns the
			// new batch ID from the @new_batch_id output.
			if (Company.GetServerVersion(openConnection) < 178) return -1;
			return Data.ExecuteCommandReturnInt(openConnection, "spBatchClone", "@old_batch_id", existingBatchID, "@new_batch_id");
		}

		public static int GetRandomBatchID(SqlConnection openConnection)
		{
			// Servers at version 154 or above supply the number through a stored procedure. Older
			// servers use the arithmetic below.
			if (Company.GetServerVersion(openConnection) >= 154) return Data.ExecuteCommandReturnInt(openConnection, "spAdminGetNextRandom", "@r");
			SqlCommand commandRandBatchID = new SqlCommand();
			commandRandBatchID.CommandText = "SELECT RAND()";
			commandRandBatchID.Connection = openConnection;
			double random = (double)commandRandBatchID.ExecuteScalar();
			// RAND() lies in [0, 1), so after this step the value lies in (-0.5, 0.5]. Scaling by
			// 0xfffffffe spreads it across almost the whole int range.
			random = 0.5 - random;
			// Example: RAND() = 0.25 gives 0.25 * 4294967294 = 1073741823.5, which Convert.ToInt32
			// rounds to the even 1073741824. RAND() = 0 gives exactly 2147483647.
			return Convert.ToInt32(random * 0xfffffffe);
		}

		public static void Delete(SqlConnection openConnection, int batchID)
		{
			Data.ExecuteCommand(openConnection, "spTempXDelete", "@batch_id", batchID);
		}

		public static bool DeleteWhereUserLacksPermission(SqlConnection openConnection, int batchID, int atttribute, ReadWriteCreateDeleteEnum permissionRequired)
		{
			SqlCommand command = Data.CreateSqlCommand("spPermissionInsureForCurrentUserOnPeople", openConnection);
			command.Parameters.Add("@batch_id", SqlDbType.Int).Value = batchID;
			command.Parameters.Add("@attribute_id", SqlDbType.Int).Value = atttribute;
			command.Parameters.Add("@permission_required", SqlDbType.Int).Value = (int)permissionRequired;
			SqlParameter paramHidden = command.Parameters.Add("@hidden", SqlDbType.Bit);
			paramHidden.Direction = ParameterDirection.Output;
			command.ExecuteNonQuery();
			return (bool)paramHidden.Value;
		}

		public static void DeleteWhereEmployeesNeverUsedTimecards(SqlConnection openConnection, int batchID)
		{
			Data.ExecuteCommand(openConnection, "spEmployeeTimeDeleteUnusedFromBatch", "@batch_id", batchID);
		}

		public static int CountItems(SqlConnection openConnection, int batchID)
		{
			return Data.ExecuteCommandReturnInt(openConnection, "spTempXCount", "@batch_id", batchID, "@count");
		}

		public static IntInt[] ListAsIntInt(SqlConnection openConnection, int batchID, bool alphabetize)
		{
			ArrayList list = new ArrayList();
			// Column 0 becomes X and column 1 becomes Y. @alphabetize selects the ordering on the
			// server side.
			IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spTempXList", "@batch_id", batchID, "@alphabetize", alphabetize);
			try
			{
				while (reader.Read())
				{
					IntInt item = new IntInt();
					item.X = reader.GetInt32(0);
					// A NULL in the second column leaves Y at the value a new IntInt already
					// holds.
					if (!reader.IsDBNull(1)) item.Y = reader.GetInt32(1);
					list.Add(item);
				}
			}
			finally
			{
				// The reader is closed even if a read or conversion throws, which frees the
				// connection for later commands.
				reader.Close();
			}
			return (IntInt[])list.ToArray(typeof(IntInt));
		}

		public static IListItem[] List(SqlConnection openConnection, int batchID)
		{
			return ListItems.List(openConnection, "List As", "PersonID", "spTempXList2", "@batch_id", batchID);
		}

		/// <summary>
		/// Filters people by whichever criteria are set. Each NullableInt or TriState passes its
		/// Value directly, and the procedure decides how each value filters.
		/// </summary>
		public static int Prepare(SqlConnection openConnection, NullableInt managerID, bool noManager, NullableInt employeeID, NullableInt departmentID, NullableInt divisionID, NullableInt shiftID, NullableInt locationID, NullableInt statusID, TriState active)
		{
			int batchid = Batches.GetRandomBatchID(openConnection);
			int version = Company.GetServerVersion(openConnection);
			SqlCommand command = Data.CreateSqlCommand("spPersonListPrepareBatch2", openConnection);
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@batch_id", SqlDbType.Int).Value = batchid;
			parameters.Add("@manager_id", SqlDbType.Int).Value = managerID.Value;
			parameters.Add("@no_manager", SqlDbType.Bit).Value = noManager;
			parameters.Add("@department_id", SqlDbType.Int).Value = departmentID.Value;
			parameters.Add("@division_id", SqlDbType.Int).Value = divisionID.Value;
			parameters.Add("@shift_id", SqlDbType.Int).Value = shiftID.Value;
			parameters.Add("@employee_id", SqlDbType.Int).Value = employeeID.Value;
			parameters.Add("@location_id", SqlDbType.Int).Value = locationID.Value;
			// Employment status is only sent to servers at version 20 or above. Older servers
			// ignore statusID.
			if (version >= 20) parameters.Add("@employment_status_id", SqlDbType.Int).Value = statusID.Value;
			parameters.Add("@active", SqlDbType.Bit).Value = active.Value;
			command.ExecuteNonQuery();
			return batchid;
		}

		public static int PrepareEmployeesWithOT(SqlConnection openConnection, DateTime start, DateTime stop)
		{
			int batchid = Batches.GetRandomBatchID(openConnection);
			int version = Company.GetServerVersion(openConnection);
			// On servers below version 114 the batch ID is still returned, but nothing is ever
			// written under it, so the batch is empty.
			if (version >= 114)
			{
				SqlCommand command = Data.CreateSqlCommand("spEmployeeBatchOT", openConnection);
				SqlParameterCollection parameters = command.Parameters;
				parameters.Add("@batch_id", SqlDbType.Int).Value = batchid;
				// Dates are sent as whole day numbers counted from 1900 rather than as DateTime
				// values.
				parameters.Add("@start_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(start);
				parameters.Add("@stop_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(stop);
				command.ExecuteNonQuery();
			}
			return batchid;
		}

		public static int PrepareSubordinatesForCurrentUser(SqlConnection openConnection, TriState active, BatchSubordinatesForCurrentUserOptionEnum optionMask)
		{
			int version = Company.GetServerVersion(openConnection);
			int batchid = Batches.GetRandomBatchID(openConnection);
			SqlCommand command = Data.CreateSqlCommand("dbo.spEmployeeBatchSubordinates", openConnection);
			SqlParameterCollection parameters = command.Parameters;
			// Each option bit in optionMask becomes its own bit parameter. The later ones are
			// added only when the server version is high enough to accept them (81, 85, 119).
			parameters.Add("@include_user", SqlDbType.Bit).Value = (optionMask & BatchSubordinatesForCurrentUserOptionEnum.IncludeUser) != 0;
			parameters.Add("@include_coworkers", SqlDbType.Bit).Value = (optionMask & BatchSubordinatesForCurrentUserOptionEnum.IncludeCoworkers) != 0;
			parameters.Add("@batch_id", SqlDbType.Int).Value = batchid;
			if (version >= 81)
				parameters.Add("@active", SqlDbType.Bit).Value = active.Value;
			if (version >= 85)
				parameters.Add("@exclude_indirect", SqlDbType.Bit).Value = (optionMask & BatchSubordinatesForCurrentUserOptionEnum.ExcludeIndirect) != 0;
			if (version >= 119)
				parameters.Add("@include_delegates", SqlDbType.Bit).Value = (optionMask & BatchSubordinatesForCurrentUserOptionEnum.IncludeDelegatedSubordinates) != 0;
			command.ExecuteNonQuery();
			return batchid;
		}
	}
}
