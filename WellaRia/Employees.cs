/*
 * Wraps the employee stored procedures behind static methods that return simple values, data
 * objects, lists, tables or open readers. Most public methods come in pairs, one taking an open
 * SqlConnection and one a SqlTransaction; both build a command through Data.CreateSqlCommand and
 * hand it to a private My* helper, which adds the parameters and runs it. Many methods first read
 * Company.GetServerVersion and then return an empty, null or default result, or add fewer
 * parameters, on older servers. Single-row selects read only the first row and fill it through a
 * nested or external *Ordinals helper, which resolves column positions once. Dates are always sent
 * as int day counts from NullableDate, and the class keeps no static state between calls.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using System.Windows.Forms;

using WelleFen;

namespace WellaRia
{
	public class Employees
	{
		public static bool IsTerminated(SqlConnection openConnection, int employeeID)
		{
			return Data.ExecuteCommandReturnBool(openConnection, "spEmployeeIsTerminated", 
				"@employee_id", employeeID, "@terminated");
		}

		public static NullableInt GetEmployeeIDFromAccount(SqlConnection openConnection, string account)
		{
			// Servers below version 131 get NullableInt.Null and no query is run. Callers
			// therefore cannot tell an old server from an account that has no employee.
			if (Company.GetServerVersion(openConnection) < 131)
			{
				return NullableInt.Null;
			}
			SqlCommand command = Data.CreateSqlCommand("spEmployeeGetEmployeeIDForAccount", openConnection);
			// The account is sent as NVarChar(128), so Unicode account names reach the procedure
			// unchanged.
			command.Parameters.Add("@account", SqlDbType.NVarChar, 128).Value = account;

			// @employee_id is output-only. The raw value left by the procedure is handed to the
			// NullableInt constructor as it is, without any cast to int.
			SqlParameter parameter = command.Parameters.Add("@employee_id", SqlDbType.Int);
			parameter.Direction = ParameterDirection.Output;

			command.ExecuteNonQuery();

			return new NullableInt(parameter.Value);
		}

		// Lists employees, NSF info:
		public static DataTable ListNSFAsTableV95(SqlConnection openConnection, int batchID,
			WelleFen.TriState nsf)
		{
			// Create command:
			SqlCommand cmd_sql = Data.CreateSqlCommand("spEmployeeListNSF" , openConnection);

			// Append parameters:
			SqlParameterCollection parameters = cmd_sql.Parameters;
			// batchID limits the listing to one batch. nsf.Value is sent as the @nsf bit, so
			// whatever the TriState yields is forwarded and the procedure applies the filter.
			parameters.Add("@batch_id" , SqlDbType.Int).Value = batchID;
			parameters.Add("@nsf" , SqlDbType.Bit).Value = nsf.Value;

			// Populate table:
			DataTable ret_val;
			// The using block disposes the reader once Data.ConvertDataReaderToDataTable has built
			// the table, so the rows stay available after the reader is closed and the connection
			// is free for the next command.
			using (SqlDataReader reader_sql = cmd_sql.ExecuteReader())
				ret_val = Data.ConvertDataReaderToDataTable(reader_sql);

			// Return result:
			return ret_val;
		} // End of ListNSFAsTableV95()

		// Lists employees, Advance Pay info:
		public static DataTable ListAdvancePayAsTableV95(SqlConnection openConnection, int batchID,
			TriState advancePay)
		{
			// Create command:
			SqlCommand cmd_sql = Data.CreateSqlCommand("spEmployeeListAdvancePay" , openConnection);

			// Append parameters:
			SqlParameterCollection parameters = cmd_sql.Parameters;
			// Same shape as the NSF listing: a batch filter plus the advance-pay TriState
			// forwarded as a bit.
			parameters.Add("@batch_id" , SqlDbType.Int).Value = batchID;
			parameters.Add("@advance_pay" , SqlDbType.Bit).Value = advancePay.Value;

			// Populate table:
			DataTable ret_val;
			using (SqlDataReader reader_sql = cmd_sql.ExecuteReader())
				ret_val = Data.ConvertDataReaderToDataTable(reader_sql);

			// Return result:
			return ret_val;
		} // End of ListAdvancePayAsTableV95()

		// Selects review info:
		public static EmployeeReviewInfoSelect SelectReview(SqlConnection openConnection, int employeeID)
		{
			// Read review info:
			EmployeeReviewInfoSelect ret_val;
			// Data.ExecuteCommandReturnReader opens the reader, and this method becomes
			// responsible for closing it.
			IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spEmployeeSelectReview" , "@employee_id" , employeeID);
			try
			{
				// Only the first row is read and any further rows are ignored. When no row comes
				// back the result is null, so callers must check it before use.
				if (reader.Read())
				{
					ret_val = new EmployeeReviewInfoSelect();
					// Column positions are looked up from the reader once the row is available,
					// and FillObjectFromReader then copies the values into the new object.
					EmployeeReviewInfoSelectOrdinals ordinals = new EmployeeReviewInfoSelectOrdinals(reader);
					ordinals.FillObjectFromReader(ret_val , reader);
				}
				else
				{
					ret_val = null;
				}
			}
			finally
			{
				// Closing in finally releases the reader even when filling throws. Otherwise the
				// connection would stay busy with an open reader.
				reader.Close();
			}

			// Return result:
			return ret_val;
		} // End of SelectReview()

		// Deletes all employees:
		public static void Clear(SqlConnection openConnection)
		{
			SqlCommand cmd_sql = Data.CreateSqlCommand("spEmployeeDeleteAll" , openConnection);
			// CommandTimeout is in seconds, so this delete may run for up to 300 seconds (five
			// minutes) instead of the timeout the created command had.
			cmd_sql.CommandTimeout = 300;
			cmd_sql.ExecuteNonQuery();
		} // End of Clear()

		// Deletes all employees within the transaction:
		public static void Clear(SqlTransaction transaction)
		{
			// This overload runs in the caller's transaction and keeps the command's own timeout,
			// unlike the connection overload. Commit or rollback is left to the caller.
			SqlCommand cmd_sql = Data.CreateSqlCommand("spEmployeeDeleteAll" , transaction);
			cmd_sql.ExecuteNonQuery();
		} // End of Clear()

		// Sets the employee ID's account to the current user:
		public static void SetSecurityAccountToCurrentUser(SqlConnection openConnection, int employeeID)
		{	// Write:
			// Only the employee ID is sent. Which account gets stored is decided entirely by the
			// stored procedure.
			Data.ExecuteCommand(openConnection, "spEmployeeUpdateAccountToCurrentUser", "@employee_id", employeeID);
		} // End of SetSecurityAccountToCurrentUser()

		// Get termination info:
		public static EmployeeTerminationSelect SelectTermination(SqlConnection openConnection, int employeeID)
		{
			// The version is read first and passed to MySelectTermination, so
			// EmployeeTerminationSelectOrdinals can take it into account when resolving columns.
			int serverVersion = Company.GetServerVersion(openConnection);

			return MySelectTermination(Data.ExecuteCommandReturnReader(openConnection, "spEmployeeSelectTermination", "@employee_id",
				employeeID), serverVersion);
		}

		// Get termination info:
		public static EmployeeTerminationSelect SelectTermination(SqlTransaction trans, int employeeID)
		{
			// Same as the connection overload, but both the version lookup and the reader go
			// through the transaction.
			int serverVersion = Company.GetServerVersion(trans);

			return MySelectTermination(Data.ExecuteCommandReturnReader(trans, "spEmployeeSelectTermination", "@employee_id",
				employeeID), serverVersion);
		}


		// ESS:
		public static int GetTimecardSchemaID(SqlConnection openConnection, int employeeID)
		{
			// Returns the @schema_id int output of the procedure for this employee via
			// Data.ExecuteCommandReturnInt.
			return Data.ExecuteCommandReturnInt(openConnection, "spEmployeeGetTimeSchemaID" , "@employee_id" , employeeID , 
				"@schema_id");
		}

		// ESS
		public static void UpdateTimecardSchemaID(SqlTransaction transaction, int employeeID,
			int schemaID)
		{
			// Runs inside the caller's transaction. Nothing here commits it.
			Data.ExecuteCommand(transaction, "spEmployeeUpdateTimeSchemaID", 
				"@employee_id" , employeeID , "@schema_id" , schemaID);
		}

		/// <summary>
		/// Takes ownership of a reader that is already open. It reads at most one row, closes the
		/// reader on every path including exceptions, and returns null when there was no row. Both
		/// SelectTermination overloads funnel through here.
		/// </summary>
		public static EmployeeTerminationSelect MySelectTermination(IDataReader reader, int serverVersion)
		{
			EmployeeTerminationSelect selectItem;
			try
			{
				if (reader.Read())
				{
					selectItem = new EmployeeTerminationSelect();
					// Unlike the review and pay-step selects, this ordinals class also receives
					// the server version.
					EmployeeTerminationSelectOrdinals ordinals = new EmployeeTerminationSelectOrdinals(reader, serverVersion);
					ordinals.FillObjectFromReader(selectItem, reader);
				}
				else
				{
					selectItem = null;
				}
			}
			finally
			{
				reader.Close();
			}
			return selectItem;
		}

		// Gets pay step info:
		public static EmployeePayStepSelect SelectPayStep(SqlConnection openConnection, int employeeID)
		{
			// Read pay step info:
			EmployeePayStepSelect ret_val;
			// The reader is owned by this method and closed in the finally block below.
			IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spEmployeeSelectPayStep" , "@employee_id" , employeeID);
			try
			{
				// Only the first row counts. No row gives null.
				if (reader.Read())
				{
					ret_val = new EmployeePayStepSelect();
					EmployeePayStepSelectOrdinals ordinals = new EmployeePayStepSelectOrdinals(reader);
					ordinals.FillObjectFromReader(ret_val , reader);
				}
				else
				{
					ret_val = null;
				}
			}
			finally
			{
				reader.Close();
			}

			// Return result:
			return ret_val;
		} // End of SelectPayStep()

		// Gets pay rate:
		public static decimal GetPayRate(SqlConnection openConnection, int employeeID)
		{
			// Both GetPayRate overloads differ only in how the command is bound. MyGetRate adds
			// the parameters and runs it.
			return MyGetRate(Data.CreateSqlCommand("spEmployeeGetHourlyPayRate", openConnection), employeeID);
		} // End of GetPayRate()

		// Gets pay rate:
		public static decimal GetPayRate(SqlTransaction transaction, int employeeID)
		{
			// Runs the same procedure within the transaction, so it sees the transaction's
			// uncommitted changes.
			return MyGetRate(Data.CreateSqlCommand("spEmployeeGetHourlyPayRate", transaction), employeeID);
		} // End of GetPayRate()

		// Gets pay rate:
		private static decimal MyGetRate(SqlCommand command, int employeeID)
		{
			// Set up parameters:
			SqlParameterCollection parameters = command.Parameters;
			// Both parameters are added to the command created by the caller. The command must be
			// fresh, because adding them twice to the same command would duplicate the names.
			parameters.Add("@employee_id", SqlDbType.Int).Value = employeeID;
			// @rate is a SmallMoney output, which comes back as a boxed decimal. The unboxing cast
			// on return throws InvalidCastException if the procedure leaves it DBNull.
			SqlParameter parameterRate = parameters.Add("@rate" , SqlDbType.SmallMoney);
			parameterRate.Direction = ParameterDirection.Output;

			// Execute:
			command.ExecuteNonQuery();

			// Return result:
			return (decimal) parameterRate.Value;
		} // End of MyGetRate()

		// Gets manager ID:
		public static NullableInt GetManagerID(SqlConnection openConnection, int employeeID)
		{
			// Set up command:
			SqlCommand command = Data.CreateSqlCommand("spEmployeeGetManagerID", openConnection);
			// Builds the command inline rather than through a My* helper, because there is only a
			// connection overload.
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@employee_id", SqlDbType.Int).Value = employeeID;
			SqlParameter parameterManagerID = parameters.Add("@manager_id", SqlDbType.Int);
			// The output value is passed to the NullableInt constructor instead of being cast to
			// int, so no unboxing cast happens here.
			parameterManagerID.Direction = ParameterDirection.Output;

			// Execute:
			command.ExecuteNonQuery();

			// Return result:
			return new NullableInt(parameterManagerID.Value);
		} // End of GetManagerID()

		// Selects org fields:
		public static EmployeeOrgSelect SelectOrg(SqlTransaction trans, int employeeID)
		{
			// The version is read through the same transaction, so the lookup uses the
			// transaction's connection.
			int serverVersion = Company.GetServerVersion(trans);

			// Read employee info:
			using (IDataReader reader = Data.ExecuteCommandReturnReader(trans, "spEmployeeSelectOrg" , "@employee_id" , employeeID))
					return MySelectOrg(reader, serverVersion);
		} // End of SelectOrg()

		// Selects delegated manager fields:
		public static EmployeeDelegatedManagerSelect SelectDelegatedManager(SqlTransaction trans, int employeeID,
			int requiredEmployeePermissionAttributeID, ReadWriteCreateDeleteEnum requiredPermission)
		{
			int serverVersion = Company.GetServerVersion(trans);
			// Below version 116 no query runs and an empty new EmployeeDelegatedManagerSelect is
			// returned. On newer servers a missing row yields null, so null only ever means no
			// row, never an old server.
			if (serverVersion < 116)
				return new EmployeeDelegatedManagerSelect();

			// The command is bound to the transaction, and MySelectDelegatedManager adds all
			// parameters.
			SqlCommand command = Data.CreateSqlCommand("spEmployeeSelectDelegatedManager", trans);
			return MySelectDelegatedManager(serverVersion, command, employeeID,
				requiredEmployeePermissionAttributeID, requiredPermission);
		} // End of SelectDelegatedManager()

		// Selects delegated manager fields:
		public static EmployeeDelegatedManagerSelect SelectDelegatedManager(SqlConnection openConnection, int employeeID,
			int requiredEmployeePermissionAttributeID, ReadWriteCreateDeleteEnum requiredPermission)
		{
			int serverVersion = Company.GetServerVersion(openConnection);
			// Same version gate as the transaction overload. Old servers get an empty object, not
			// null.
			if (serverVersion < 116)
				return new EmployeeDelegatedManagerSelect();

			SqlCommand command = Data.CreateSqlCommand("spEmployeeSelectDelegatedManager", openConnection);
			return MySelectDelegatedManager(serverVersion, command, employeeID,
				requiredEmployeePermissionAttributeID, requiredPermission);
		} // End of SelectDelegatedManager()

		// Selects delegated manager fields:
		private static EmployeeDelegatedManagerSelect MySelectDelegatedManager(int version, SqlCommand command, int employeeID,
			int requiredEmployeePermissionAttributeID, ReadWriteCreateDeleteEnum requiredPermission)
		{
			// Read employee info:
			SqlParameterCollection parameters = command.Parameters;
			// @employee_id is always sent. The permission filter below is optional.
			parameters.Add("@employee_id" , SqlDbType.Int).Value = employeeID;

			// The filter is sent only when all three conditions hold: version at least 223, a
			// positive attribute ID, and a permission whose int value is positive. Example:
			// version 230 with attribute 5 and permission 0 sends only @employee_id. Version 222
			// with any arguments also sends only @employee_id.
			if (version >= 223 && requiredEmployeePermissionAttributeID > 0 && (int) requiredPermission > 0)
			{
			    parameters.Add("@attribute_id" , SqlDbType.Int).Value = requiredEmployeePermissionAttributeID;
			    parameters.Add("@permission_mask" , SqlDbType.Int).Value = (int) requiredPermission;
			}

			EmployeeDelegatedManagerSelect org;
			// The SqlDataReader is disposed on leaving the block, even if filling throws.
			using (SqlDataReader reader = command.ExecuteReader())
			{
				// Only the first row is used. No row gives null.
				if (reader.Read())
				{
					org = new EmployeeDelegatedManagerSelect();
					// The version goes to the ordinals constructor, so column resolution can
					// depend on it.
					EmployeeDelegatedManagerSelectOrdinals ordinals = new EmployeeDelegatedManagerSelectOrdinals(reader, version);
					ordinals.FillObjectFromReader(org , reader);
				}
				else
				{
					org = null;
				}
			}
			return org;
		} // End of MySelectDelegatedManager()

		// Selects org fields:
		public static EmployeeOrgSelect SelectOrg(SqlConnection openConnection, int employeeID)
		{
			// The version is read before the reader is opened on the same connection, then passed
			// along with the reader.
			int serverVersion = Company.GetServerVersion(openConnection);

			// Read employee info:
			return MySelectOrg(
				Data.ExecuteCommandReturnReader(openConnection, "spEmployeeSelectOrg", "@employee_id", employeeID),
				serverVersion);
		} // End of SelectOrg()

		// Reads org info:
		private static EmployeeOrgSelect MySelectOrg(IDataReader reader, int version)
		{
			// Shared by both SelectOrg overloads. It takes ownership of the reader and always
			// closes it.
			EmployeeOrgSelect org;
			try
			{
				// At most one row is read. No row returns null, which GetEmailAddressForManager
				// checks for.
				if (reader.Read())
				{
					org = new EmployeeOrgSelect();
					EmployeeOrgSelectOrdinals ordinals = new EmployeeOrgSelectOrdinals(reader, version);
					ordinals.FillObjectFromReader(org , reader);
				}
				else
				{
					org = null;
				}
			}
			finally
			{
				reader.Close();
			}
			return org;
		} // End of MySelectOrg()

		// Selects SelectLeaveInfo:
		public static EmployeeLeaveInfo SelectLeaveInfo(SqlConnection openConnection, int employeeID)
		{
			// The version is fetched once and given to the ordinals constructor below.
			int serverVersion = Company.GetServerVersion(openConnection);

			// Read EmployeeLeaveInfo:
			EmployeeLeaveInfo selectItem;
			IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spEmployeeSelectLeaveInfo" , "@employee_id" , employeeID);
			try
			{
				if (reader.Read())
				{
					selectItem = new EmployeeLeaveInfo();
					// This constructor takes the version first and the reader second, the reverse
					// of the other version-aware ordinals classes here.
					EmployeeLeaveInfoOrdinals ordinals = new EmployeeLeaveInfoOrdinals(serverVersion, reader);
					ordinals.FillObjectFromReader(selectItem , reader);
				}
				else
				{
					selectItem = null;
				}
			}
			finally
			{
				// Closing in finally frees the connection whether or not filling succeeded.
				reader.Close();
			}

			// Return result:
			return selectItem;
		} // End of SelectLeaveInfo()

		// Count employees (by active status):
		public static int Count(SqlConnection openConnection)
		{
			// Passes a default-constructed TriState, not TriState.Null or TriState.True. The
			// @active value sent is whatever that default yields.
			return Count(openConnection , new TriState());
		} // End of Count()

		// Count employees:
		public static int Count(SqlConnection openConnection, TriState active)
		{
			// Set up command:
			SqlCommand command = Data.CreateSqlCommand("spEmployeeCount", openConnection);
			// active.Value is sent as the @active bit.
			command.Parameters.Add("@active" , SqlDbType.Bit).Value = active.Value;
			// @count is an Int output. The (int) cast on return throws InvalidCastException if it
			// comes back DBNull.
			SqlParameter count = command.Parameters.Add("@count" , SqlDbType.Int);
			count.Direction = ParameterDirection.Output;

			// Execute command:
			command.ExecuteNonQuery();

			// Return result:
			return (int) count.Value;
		} // End of Count()

		// Selects BPMT:
		public static EmployeeBPMT SelectBPMT(SqlConnection openConnection, int employeeID)
		{
			int serverVersion = Company.GetServerVersion(openConnection);
			// Servers below version 95 get null without a query. This is the same value returned
			// when the employee has no BPMT row.
			if (serverVersion < 95)
				return null;

			// Read BPMT:
			EmployeeBPMT selectItem;
			// The using block disposes the reader after the optional first-row read.
			using (IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spEmployeeBPMTSelect" , "@employee_id" , employeeID))
			{
				if (reader.Read())
				{
					selectItem = new EmployeeBPMT();
					EmployeeBPMTOrdinals ordinals = new EmployeeBPMTOrdinals(reader);
					ordinals.FillObjectFromReader(selectItem , reader);
				}
				else
				{
					selectItem = null;
				}
			}

			// Return result:
			return selectItem;
		} // End of SelectBPMT()

		// Selects BINV:
		public static EmployeeBINV SelectBINV(SqlConnection openConnection, int employeeID)
		{
			int serverVersion = Company.GetServerVersion(openConnection);
			// Same version-95 gate as SelectBPMT. Old server and no row both give null.
			if (serverVersion < 95)
				return null;

			// Read BINV:
			EmployeeBINV selectItem;
			// Reads at most one row. The reader is disposed by the using block.
			using (IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spEmployeeBINVSelect" , "@employee_id" , employeeID))
			{
				if (reader.Read())
				{
					selectItem = new EmployeeBINV();
					EmployeeBINVOrdinals ordinals = new EmployeeBINVOrdinals(reader);
					ordinals.FillObjectFromReader(selectItem , reader);
				}
				else
				{
					selectItem = null;
				}
			}

			// Return result:
			return selectItem;
		} // End of SelectBINV()

		// Selects Account:
		public static EmployeeAccount SelectAccount(SqlConnection openConnection, int employeeID)
		{
			// Read account:
			EmployeeAccount selectItem;
			// No version check here. The procedure is called on every server.
			using (IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spEmployeeSelectAccount" , "@employee_id" , employeeID))
			{
				// Only the first row is read. No row gives null.
				if (reader.Read())
				{
					selectItem = new EmployeeAccount();
					EmployeeAccountOrdinals ordinals = new EmployeeAccountOrdinals(reader);
					ordinals.FillObjectFromReader(selectItem , reader);
				}
				else
				{
					selectItem = null;
				}
			}

			// Return result:
			return selectItem;
		} // End of SelectAccount()

		// Updates Employee #, Department, Division, Location:
		public static void Update(SqlTransaction transaction, int employeeID, bool active,
			DateTime seniority, NullableDate terminated, string employeeNumber, int departmentID,
			int divisionID, int locationID)
		{
			// Writes number, department, division and location, together with the active flag and
			// both dates, in one call inside the caller's transaction.
			SqlCommand command = Data.CreateSqlCommand("spEmployeeUpdate2", transaction);

			// Append parameters:
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@employee_id" , SqlDbType.Int).Value = employeeID;
			parameters.Add("@active" , SqlDbType.Bit).Value = active;
			// Dates go to the server as Int day counts, not as SQL dates. The plain seniority
			// DateTime goes through the static converter.
			parameters.Add("@seniority" , SqlDbType.Int).Value = 
				NullableDate.ConvertDateTimeToDaysPast1900(seniority);
			// The nullable termination date converts itself through its own ToDaysPast1900 method.
			parameters.Add("@terminated" , SqlDbType.Int).Value =
				terminated.ToDaysPast1900();
			// The employee number is typed VarChar(50), like the other short strings in this
			// class.
			parameters.Add("@employee_number" , SqlDbType.VarChar , 50).Value = employeeNumber;
			parameters.Add("@department_id" , SqlDbType.Int).Value = departmentID;
			parameters.Add("@division_id" , SqlDbType.Int).Value = divisionID;
			parameters.Add("@location_id" , SqlDbType.Int).Value = locationID;

			// Execute:
			command.ExecuteNonQuery();
		} // End of Update()

		/// <summary>
		/// Maps the identification method to a display label. EmployeeID gives "EmployeeID" and SSN
		/// gives "SSN".
		/// </summary>
		public static string GetBatchIDMethodText(EmployeeIdentificationColumnEnum method)
		{
			switch (method)
			{
				case EmployeeIdentificationColumnEnum.EmployeeID:
					return "EmployeeID";
				case EmployeeIdentificationColumnEnum.SSN:
					return "SSN";
				// Any other value, EmployeeNumber included, falls through to the "Employee #"
				// label.
				default:
					return "Employee #";
			}
		} // End of GetBatchIDMethodText()

		// Checks for employee existence:
		public static bool DoesEmployeeExist(SqlConnection openConnection, int personID)
		{
			// Both DoesEmployeeExist overloads share MyDoesEmployeeExist. The argument is named
			// personID but is treated as an employee ID.
			return MyDoesEmployeeExist(Data.CreateSqlCommand("spEmployeeExists", openConnection), personID);
		} // End of DoesEmployeeExist()

		public static bool DoesEmployeeExist(SqlTransaction transaction, int personID)
		{
			return MyDoesEmployeeExist(Data.CreateSqlCommand("spEmployeeExists", transaction), personID);
		} // End of DoesEmployeeExist()

		/// <summary>
		/// Expects a freshly created spEmployeeExists command. It adds the input and output
		/// parameters, then executes.
		/// </summary>
		private static bool MyDoesEmployeeExist(SqlCommand command, int personID)
		{
			SqlParameterCollection parameters = command.Parameters;
			// personID is sent under the @employee_id name.
			parameters.Add("@employee_id" , SqlDbType.Int).Value = personID;
			// @exists is a Bit output unboxed to bool on return. A DBNull output would make the
			// cast throw.
			SqlParameter parameterExists = parameters.Add("@exists" , SqlDbType.Bit);
			parameterExists.Direction = ParameterDirection.Output;
			command.ExecuteNonQuery();
			return (bool) parameterExists.Value;
		} // End of MyDoesEmployeeExist()

		// Updates org fields:
		public static void Update(SqlTransaction transaction, EmployeeOrg employee, int employeeID)
		{
			// Set up command:
			SqlCommand command = Data.CreateSqlCommand("spEmployeeUpdateOrg" , transaction);

			// Append parameters:
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@employee_id" , SqlDbType.Int).Value = employeeID;
			// The version is read through the same transaction and given to
			// EmployeeOrg.FillParameters, so the set of parameters it adds can vary by server
			// version.
			employee.FillParameters(Company.GetServerVersion(transaction), parameters);

			// Execute:
			command.ExecuteNonQuery();
		} // End of Update()

		// Updates org:
		public static void UpdateManager(SqlConnection openConnection, int employeeID, 
			NullableInt managerID)
		{
			// The connection overload passes a null transaction. MyUpdateManager uses it only when
			// building the text command for old servers.
			MyUpdateManager(openConnection, null, Data.CreateSqlCommand("spEmployeeUpdateManager", openConnection),
				Company.GetServerVersion(openConnection), employeeID, managerID);
		} // End of UpdateManager()

		// Updates org:
		public static void UpdateManager(SqlTransaction transaction, int employeeID, 
			NullableInt managerID)
		{
			// transaction.Connection supplies the connection for the old-server text command, so
			// that command also runs inside the same transaction.
			MyUpdateManager(transaction.Connection, transaction, Data.CreateSqlCommand("spEmployeeUpdateManager", transaction),
				Company.GetServerVersion(transaction), employeeID, managerID);
		} // End of UpdateManager()

		private static void MyUpdateManager(SqlConnection openConnection, SqlTransaction transaction, SqlCommand command,
			int version, int employeeID, NullableInt managerID)
		{
			// Set up command:
			if (version < 192)
			{
				// Below version 192 the procedure command passed in is discarded. A text UPDATE on
				// dbo.Employee is built instead, bound to the given connection and transaction.
				command =
					new SqlCommand("UPDATE dbo.Employee SET ManagerID=@manager_id WHERE EmployeeID=@employee_id" , openConnection ,
						transaction);
				SqlParameterCollection parameters_sql = command.Parameters;
				// These Add(name, value) calls let the provider infer the SQL types from the
				// values, whereas the branch for newer servers declares Int explicitly.
				parameters_sql.Add("@employee_id" , employeeID);
				parameters_sql.Add("@manager_id" , managerID.Value);
			}
			else
			{
				SqlParameterCollection parameters = command.Parameters;
				parameters.Add("@employee_id" , SqlDbType.Int).Value = employeeID;
				// managerID.Value is sent as it is, so a manager with no value reaches the
				// procedure in whatever form NullableInt.Value takes.
				parameters.Add("@manager_id" , SqlDbType.Int).Value = managerID.Value;
			}
			// Execute:
			command.ExecuteNonQuery();
		} // End of MyUpdateManager()

		// Updates leave info:
		public static void Update(SqlTransaction transaction, EmployeeLeaveInfo employee, int employeeID)
		{
			// Set up command:
			SqlCommand command = Data.CreateSqlCommand("spEmployeeUpdateLeaveInfo" , transaction);

			// Append parameters:
			SqlParameterCollection parameters = command.Parameters;
			// The ID is added before FillParameters adds the leave fields to the same collection.
			parameters.Add("@employee_id" , SqlDbType.Int).Value = employeeID;
			// The version is read through the transaction. Here the version is the first argument
			// of FillParameters.
			employee.FillParameters(Company.GetServerVersion(transaction), parameters);

			// Execute:
			command.ExecuteNonQuery();
		} // End of Update()

		// Updates Employee Account Info:
		public static void Update(SqlTransaction transaction, EmployeeAccount employee, int employeeID)
		{
			// Set up command:
			SqlCommand command = Data.CreateSqlCommand("spEmployeeUpdateAccount" , transaction);

			// Append parameters:
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@employee_id" , SqlDbType.Int).Value = employeeID;
			// Account fields take no version, so the same parameters are sent on every server.
			employee.FillParameters(parameters);

			// Execute:
			command.ExecuteNonQuery();
		} // End of Update()

		// Updates Employee Account Info:
		public static void Update(SqlConnection openConnection, EmployeeAccount employee, int employeeID)
		{
			// Set up command:
			SqlCommand command = Data.CreateSqlCommand("spEmployeeUpdateAccount" , openConnection);

			// Append parameters:
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@employee_id" , SqlDbType.Int).Value = employeeID;
			// The connection overload sends the same parameters as the transaction overload,
			// outside any transaction.
			employee.FillParameters(parameters);

			// Execute:
			command.ExecuteNonQuery();
		} // End of Update()

		// Updates termination fields:
		public static void Update(SqlTransaction transaction, EmployeeTermination2 employee, int employeeID)
		{
			// The version is read before the command is built and handed to MyUpdate for the
			// termination fields.
			int serverVersion = Company.GetServerVersion(transaction);
			SqlCommand command = Data.CreateSqlCommand("spEmployeeUpdateTermination" , transaction);
			MyUpdate(command, serverVersion, employee, employeeID);
		} // End of Update()

		// Updates termination fields:
		public static void Update(SqlConnection openConnection, EmployeeTermination2 employee, int employeeID)
		{
			// The connection overload takes the same path without a transaction.
			int serverVersion = Company.GetServerVersion(openConnection);
			SqlCommand command = Data.CreateSqlCommand("spEmployeeUpdateTermination" , openConnection);
			MyUpdate(command, serverVersion, employee, employeeID);
		} // End of Update()

		/// <summary>
		/// Shared by both termination overloads. Note that here FillParameters takes the collection
		/// first and the version second, the reverse of the org and leave calls.
		/// </summary>
		private static void MyUpdate(SqlCommand command, int serverVersion, EmployeeTermination2 employee, int employeeID)
		{
			// Append parameters:
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@employee_id" , SqlDbType.Int).Value = employeeID;
			employee.FillParameters(parameters, serverVersion);

			// Execute:
			command.ExecuteNonQuery();
		} // End of MyUpdate()

		// Updates in/out status:
		public static void Update(SqlTransaction transaction, EmployeeInOutStatus employee, int employeeID)
		{
			// Both in/out overloads differ only in how the command is bound. The in/out MyUpdate
			// adds the parameters.
			MyUpdate(Data.CreateSqlCommand("spEmployeeUpdateInOutStatus", transaction), employee, employeeID);
		} // End of Update()

		// Updates in/out status:
		public static void Update(SqlConnection openConnection, EmployeeInOutStatus employee, int employeeID)
		{
			MyUpdate(Data.CreateSqlCommand("spEmployeeUpdateInOutStatus", openConnection), employee, employeeID);
		} // End of Update()

		// Updates in/out status:
		private static void MyUpdate(SqlCommand command, EmployeeInOutStatus employee, int employeeID)
		{
			// Append parameters:
			SqlParameterCollection parameters = command.Parameters;
			// The in/out fields take no version, so the same parameters are sent on every server.
			parameters.Add("@employee_id" , SqlDbType.Int).Value = employeeID;
			employee.FillParameters(parameters);

			// Execute:
			command.ExecuteNonQuery();
		} // End of MyUpdate()

		// Updates pay step fields:
		public static void Update(SqlTransaction transaction, EmployeePayStep employee, int employeeID)
		{
			// Set up command:
			SqlCommand command = Data.CreateSqlCommand("spEmployeeUpdatePayStep2" , transaction);

			// Append parameters:
			SqlParameterCollection parameters = command.Parameters;
			// Calls spEmployeeUpdatePayStep2 with no version gate. The pay-step object adds its
			// own fields after the ID.
			parameters.Add("@employee_id" , SqlDbType.Int).Value = employeeID;
			employee.FillParameters(parameters);

			// Execute:
			command.ExecuteNonQuery();
		} // End of Update()

		// Updates review fields:
		public static void Update(SqlTransaction transaction, EmployeeReviewInfo employee, int employeeID)
		{
			// Set up command:
			SqlCommand command = Data.CreateSqlCommand("spEmployeeUpdateReview" , transaction);

			// Append parameters:
			SqlParameterCollection parameters = command.Parameters;
			// Review fields are added by EmployeeReviewInfo after the ID, inside the caller's
			// transaction.
			parameters.Add("@employee_id" , SqlDbType.Int).Value = employeeID;
			employee.FillParameters(parameters);

			// Execute:
			command.ExecuteNonQuery();
		} // End of Update()

		// Lists terminated employees:
		public static IDataReader ListTerminatedAsDataReader(SqlConnection openConnection, int batchID,
			DateTime start, DateTime stop)
		{
			// Set up command:
			SqlCommand command = Data.CreateSqlCommand("spEmployeeListTerminated" , openConnection);

			// Append parameters:
			SqlParameterCollection parameters = command.Parameters;
			// The reader is returned open. The caller must close or dispose it, and until then the
			// connection is busy with that reader.
			parameters.Add("@batch_id" , SqlDbType.Int).Value = batchID;
			// Both bounds use the same int day-count encoding as every other date parameter in
			// this class.
			parameters.Add("@start_day" , SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(start);
			parameters.Add("@stop_day" , SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(stop);

			// Execute:
			return command.ExecuteReader();
		} // End of ListTerminatedAsDataReader()

		// Lists terminated employees:
		public static IListItem[] ListTerminated(SqlConnection openConnection, int batchID)
		{
			// Below version 101 an empty array is returned without a query. A ListItem[] can be
			// returned as IListItem[] through array covariance.
			if (Company.GetServerVersion(openConnection) < 101)
				return new ListItem[0];

			// Set up command:
			SqlCommand command = Data.CreateSqlCommand("spEmployeeListTerminated2" , openConnection);

			// Append parameters:
			SqlParameterCollection parameters = command.Parameters;
			// The items take their text from the Employee Number column and their key from
			// EmployeeID, unlike the other lists here, which use List As and PersonID.
			parameters.Add("@batch_id" , SqlDbType.Int).Value = batchID;

			// Execute:
			return ListItems.List(command , "Employee Number", "EmployeeID");
		} // End of ListTerminated()

		// Lists employees as EmployeeListItems:
		public static EmployeeListItem[] ListAsEmployeeListItems(SqlConnection openConnection)
		{
			// Get reader:
			ArrayList employees = new ArrayList();
			// The reader is owned here and closed in the finally block.
			IDataReader reader = Data.ExecuteCommandReturnReader(openConnection , "spEmployeeList2");
			try
			{
				// Ordinals are resolved once, before the loop, and reused for each row. The result
				// must expose an Active Employee column, or the constructor throws.
				EmployeeListItemOrdinals ordinals = new EmployeeListItemOrdinals(reader);
				while (reader.Read())
				{
					EmployeeListItem employee = new EmployeeListItem();
					ordinals.FillObjectFromReader(employee , reader);
					// Rows are collected in an ArrayList and copied into a typed array on return.
					// No rows gives a zero-length array, never null.
					employees.Add(employee);
				}
			}
			finally
			{
				reader.Close();
			}

			// Return result:
			return (EmployeeListItem[]) employees.ToArray(typeof(EmployeeListItem));
		} // End of ListAsEmployeeListItems()

		// Lists Items:
		public static IListItem[] List(SqlConnection openConnection)
		{
			// Return result:
			return MyList(openConnection, TriState.Null, new NullableInt(), 0);
		} // End of List()

		public static void DeleteAll(SqlConnection openConnection)
		{
			SqlCommand command = Data.CreateSqlCommand("spEmployeeDeleteAll", openConnection);
			// Same procedure as Clear(SqlConnection), but it allows 30 * 60 = 1800 seconds (30
			// minutes) before the command times out.
			command.CommandTimeout = 30 * 60;
			command.ExecuteNonQuery();
		}

		// Lists Items:
		public static IListItem[] List(SqlConnection openConnection, TriState active)
		{
			// Return result:
			return MyList(openConnection, active, new NullableInt(), 0);
		} // End of List()

		// Lists Items:
		public static IListItem[] List(SqlTransaction transaction, TriState active)
		{
			// Return result:
			return MyList(transaction, active, new NullableInt(), 0);
		} // End of List()

		// Lists Items:
		public static IListItem[] List(SqlConnection openConnection, TriState active,
			ListEmployeesEvenWhenInactiveEnum listMask)
		{
			// Return result:
			return MyList(openConnection, active, new NullableInt(), listMask);
		} // End of List()

		// Lists Items:
		public static IListItem[] List(SqlConnection openConnection, ListEmployeesEvenWhenInactiveEnum listMask)
		{
			// Return result:
			return MyList(openConnection, TriState.True, new NullableInt(), listMask);
		} // End of List()

		// Lists Items:
		public static IListItem[] List(SqlConnection openConnection, NullableInt employeeID)
		{
			// Return result:
			return MyList(openConnection , TriState.Null, employeeID, 0);
		} // End of List()

		// Lists Items:
		public static IListItem[] List(SqlConnection openConnection, int employeeID)
		{
			// Return result:
			return MyList(openConnection , TriState.Null, new NullableInt(employeeID), 0);
		} // End of List()

		// Lists Items:
		public static IListItem[] List(SqlConnection openConnection, TriState active,
			int employeeID)
		{
			// Return result:
			return MyList(openConnection , active, new NullableInt(employeeID), 0);
		} // End of List()

		// Lists Items:
		public static IListItem[] List(SqlConnection openConnection, TriState active, 
			NullableInt employeeID)
		{
			// Return result:
			return MyList(openConnection , active, employeeID, 0);
		} // End of List()

		// Lists Items:
		public static IListItem[] List(SqlTransaction transaction, TriState active, 
			NullableInt employeeID)
		{
			// Return result:
			return MyList(transaction , active, employeeID, 0);
		} // End of List()

		/// <summary>
		/// Both binding overloads create the same spEmployeeList command and pass it to the
		/// SqlCommand overload, which is the only place parameters are added. The public List
		/// overload taking only a mask fixes active to TriState.True. The others pass TriState.Null
		/// or the caller's value, with mask 0 unless one is given.
		/// </summary>
		private static ListItem[] MyList(SqlConnection openConnection, TriState active,
			NullableInt employeeID, ListEmployeesEvenWhenInactiveEnum listMask)
		{
			// Set up command:
			SqlCommand command = Data.CreateSqlCommand("spEmployeeList", openConnection);

			return MyList(command, active, employeeID, listMask);
		} // End of MyList()

		private static ListItem[] MyList(SqlTransaction transaction, TriState active,
			NullableInt employeeID, ListEmployeesEvenWhenInactiveEnum listMask)
		{
			// Set up command:
			SqlCommand command = Data.CreateSqlCommand("spEmployeeList", transaction);

			return MyList(command, active, employeeID, listMask);
		} // End of MyList()

		/// <summary>
		/// Expects a fresh spEmployeeList command and always adds all four parameters.
		/// </summary>
		private static ListItem[] MyList(SqlCommand command, TriState active,
			NullableInt employeeID, ListEmployeesEvenWhenInactiveEnum listMask)
		{
			// Append parameters:
			SqlParameterCollection parameters = command.Parameters;
			// employeeID.Value and active.Value carry the filter choices straight to the
			// procedure.
			parameters.Add("@employee_id" , SqlDbType.Int).Value = employeeID.Value;
			parameters.Add("@active" , SqlDbType.Bit).Value = active.Value;
			// Each flag in listMask becomes its own bit. Example: a mask with AllManagers set but
			// not AllSuccessors sends @list_all_managers = true and @list_all_successors = false.
			// A mask of 0 sends false for both.
			parameters.Add("@list_all_managers" , SqlDbType.Bit).Value = (listMask & ListEmployeesEvenWhenInactiveEnum.AllManagers) != 0;
			parameters.Add("@list_all_successors" , SqlDbType.Bit).Value = (listMask & ListEmployeesEvenWhenInactiveEnum.AllSuccessors) != 0;

			// Execute:
			return ListItems.List(command , "List As", "PersonID");
		} // End of MyList()

		// Lists Managers:
		public static IListItem[] ListManagers(SqlConnection openConnection)
		{
			// Execute:
			return ListItems.List(openConnection, "List As", "PersonID", "spEmployeeListManagers");
		} // End of ListManagers()

		// Lists employees in department:
		public static IListItem[] ListInDepartment(SqlConnection openConnection, int departmentID,
			TriState active)
		{
			// Set up command:
			SqlCommand command = Data.CreateSqlCommand("spEmployeeListInDepartment", openConnection);

			// Append parameters:
			SqlParameterCollection parameters = command.Parameters;
			// Department and active filters both go to the procedure. The items use List As for
			// text and PersonID as key, as the location, manager, shift, status and division lists
			// below also do.
			parameters.Add("@department_id" , SqlDbType.Int).Value = departmentID;
			parameters.Add("@active" , SqlDbType.Bit).Value = active.Value;

			// Execute:
			return ListItems.List(command , "List As", "PersonID");
		} // End of ListInDepartment()

		// Lists employees at location:
		public static IListItem[] ListAtLocation(SqlConnection openConnection, int locationID,
			TriState active)
		{
			// Set up command:
			SqlCommand command = Data.CreateSqlCommand("spEmployeeListatLocation", openConnection);

			// Append parameters:
			SqlParameterCollection parameters = command.Parameters;
			// Same pattern as ListInDepartment, with the location ID as the filter.
			parameters.Add("@location_id" , SqlDbType.Int).Value = locationID;
			parameters.Add("@active" , SqlDbType.Bit).Value = active.Value;

			// Execute:
			return ListItems.List(command , "List As" , "PersonID");
		} // End of ListAtLocation()

		// Checks for required objects:
		public static bool DoRequiredObjectsExist(SqlConnection openConnection)
		{
			// No inputs are sent. The result is the @yes bit output read by
			// Data.ExecuteCommandReturnBool.
			return Data.ExecuteCommandReturnBool(openConnection, "spEmployeeDoRequiredObjectsExist", "@yes");
		} // End of DoRequiredObjectsExist()

		// Lists employees in manager:
		public static IListItem[] ListInManager(SqlConnection openConnection, int managerID,
			TriState active)
		{
			// Set up command:
			SqlCommand command = Data.CreateSqlCommand("spEmployeeListInManager", openConnection);

			// Append parameters:
			SqlParameterCollection parameters = command.Parameters;
			// Lists employees under one manager, with the same active filter as the other section
			// lists.
			parameters.Add("@manager_id" , SqlDbType.Int).Value = managerID;
			parameters.Add("@active" , SqlDbType.Bit).Value = active.Value;

			// Execute:
			return ListItems.List(command , "List As" , "PersonID");
		} // End of ListInManager()

		// Hires an employee:
		public static void Hire(SqlTransaction transaction, int employeeID, DateTime dateOfHire)
		{
			SqlCommand command = Data.CreateSqlCommand("spEmployeeHire", transaction);

			SqlParameterCollection parameters = command.Parameters;
			// The hire date is sent as an int day count, not as a SQL date.
			parameters.Add("@doh" , SqlDbType.Int).Value = 
				NullableDate.ConvertDateTimeToDaysPast1900(dateOfHire);
			parameters.Add("@employee_id" , SqlDbType.Int).Value = employeeID;

			// Runs inside the caller's transaction. Nothing here commits it.
			command.ExecuteNonQuery();
		} // End of Hire()

		// Lists employees in shift:
		public static IListItem[] ListInShift(SqlConnection openConnection, int shiftID,
			TriState active)
		{
			// Set up command:
			SqlCommand command = Data.CreateSqlCommand("spEmployeeListInShift", openConnection);

			// Append parameters:
			SqlParameterCollection parameters = command.Parameters;
			// Same pattern as the other section lists, filtered by shift.
			parameters.Add("@shift_id" , SqlDbType.Int).Value = shiftID;
			parameters.Add("@active" , SqlDbType.Bit).Value = active.Value;

			// Execute:
			return ListItems.List(command , "List As" , "PersonID");
		} // End of ListInShift()

		// Lists employees w/ employment status:
		public static IListItem[] ListWithEmploymentStatus(SqlConnection openConnection, int statusID, TriState active)
		{
			int serverVersion = Company.GetServerVersion(openConnection);
			// Servers below version 20 get an empty list and no query is run.
			if (serverVersion < 20)
				return new ListItem[0];

			// Set up command:
			SqlCommand command = Data.CreateSqlCommand("spEmployeeListWithEStatus", openConnection);

			// Append parameters:
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@status_id" , SqlDbType.Int).Value = statusID;
			parameters.Add("@active" , SqlDbType.Bit).Value = active.Value;

			// Execute:
			return ListItems.List(command , "List As" , "PersonID");
		} // End of ListWithEmploymentStatus()

		// Lists employees w/ position status:
		public static IListItem[] ListWithPositionStatus(SqlConnection openConnection, int statusID, TriState active)
		{
			int serverVersion = Company.GetServerVersion(openConnection);
			// Same version-20 gate as ListWithEmploymentStatus. It calls the position-status
			// procedure instead.
			if (serverVersion < 20)
				return new ListItem[0];

			// Set up command:
			SqlCommand command = Data.CreateSqlCommand("spEmployeeListWithPStatus", openConnection);

			// Append parameters:
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@status_id" , SqlDbType.Int).Value = statusID;
			parameters.Add("@active" , SqlDbType.Bit).Value = active.Value;

			// Execute:
			return ListItems.List(command , "List As" , "PersonID");
		} // End of ListWithPositionStatus()

		// Lists employees in division:
		public static IListItem[] ListInDivision(SqlConnection openConnection, int divisionID,
			TriState active)
		{
			// Set up command:
			SqlCommand command = Data.CreateSqlCommand("spEmployeeListInDivision", openConnection);

			// Append parameters:
			SqlParameterCollection parameters = command.Parameters;
			// Same pattern as the other section lists, filtered by division.
			parameters.Add("@division_id" , SqlDbType.Int).Value = divisionID;
			parameters.Add("@active" , SqlDbType.Bit).Value = active.Value;

			// Execute:
			return ListItems.List(command , "List As" , "PersonID");
		} // End of ListInDivision()

		// Inserts an employee:
		public static int Insert(SqlConnection openConnection, string title, string first, 
			string middle, string last, string suffix, string credentials)
		{
			// The connection and transaction Insert overloads differ only in how the command is
			// bound.
			SqlCommand command = Data.CreateSqlCommand("spEmployeeInsert", openConnection);
			return MyInsert(command, title, first, middle, last, suffix, credentials);
		} // End of Insert() 

		// Inserts an employee:
		public static int Insert(SqlTransaction transaction, string title, string first, 
			string middle, string last, string suffix, string credentials)
		{
			SqlCommand command = Data.CreateSqlCommand("spEmployeeInsert", transaction);
			return MyInsert(command, title, first, middle, last, suffix, credentials);
		} // End of Insert()

		/// <summary>
		/// Adds the six name parts plus an output ID to a fresh spEmployeeInsert command, then runs
		/// it.
		/// </summary>
		private static int MyInsert(SqlCommand command, string title, string first, 
			string middle, string last, string suffix, string credentials)
		{
			SqlParameterCollection parameters = command.Parameters;
			// Each name part is typed VarChar(50).
			parameters.Add("@title" , SqlDbType.VarChar , 50).Value = title;
			parameters.Add("@first_name" , SqlDbType.VarChar , 50).Value = first;
			parameters.Add("@middle_name" , SqlDbType.VarChar , 50).Value = middle;
			parameters.Add("@last_name" , SqlDbType.VarChar , 50).Value = last;
			parameters.Add("@suffix" , SqlDbType.VarChar , 50).Value = suffix;
			parameters.Add("@credentials" , SqlDbType.VarChar , 50).Value = credentials;
			SqlParameter parameter = parameters.Add("@person_id" , SqlDbType.Int);
			parameter.Direction = ParameterDirection.Output;
			// Executed through Data.ExecuteNonQueryRetryDeadlock rather than
			// command.ExecuteNonQuery, unlike every other write in this class.
			Data.ExecuteNonQueryRetryDeadlock(command);
			// Returns the @person_id int the procedure reports. The cast throws
			// InvalidCastException if that output is DBNull.
			return (int) parameter.Value;
		} // End of MyInsert()

		// selects an employee's department:
		public static ListItem SelectDepartment(SqlConnection openConnection, int employeeID)
		{
			// Returns a single ListItem using the Department column for text and DepartmentID as
			// key, looked up through ListItems.Select.
			return ListItems.Select(openConnection, "Department" , "DepartmentID", 
				"spEmployeeSelectDepartment", "@employee_id" , employeeID);
		} // End of SelectDepartment()

		// Deletes employee:
		public static void Delete(SqlConnection openConnection, int employeeID)
		{
			// The current user's permission on Employees is masked with the Delete bit, and any
			// nonzero result counts as permission to delete any employee. That flag and the server
			// version then pick the procedure through MyGetDeleteSP.
			bool canDeleteAnyEmployee = ((int)Permissions.GetPermissionOnObjectForCurrentUser(
				openConnection, PermissionObjectCDEnum.Employees) & (int) CreateDeleteEnum.Delete) > 0;
			Data.ExecuteCommand(openConnection , MyGetDeleteSP(canDeleteAnyEmployee, Company.GetServerVersion(openConnection)) , 
				"@employee_id" , employeeID);
		} // End of Delete()

		// Deletes employee:
		public static void Delete(SqlTransaction transaction, int employeeID)
		{
			// Same check as the connection overload, but the permission lookup, the version read
			// and the delete all go through the transaction.
			bool canDeleteAnyEmployee = ((int)Permissions.GetPermissionOnObjectForCurrentUser(
				transaction, PermissionObjectCDEnum.Employees) & (int) CreateDeleteEnum.Delete) > 0;
			Data.ExecuteCommand(transaction , MyGetDeleteSP(canDeleteAnyEmployee, Company.GetServerVersion(transaction)) , 
				"@employee_id" , employeeID);
		} // End of Delete()

		private static string MyGetDeleteSP(bool canDeleteAnyEmployee, int v)
		{
			// Callers with delete permission, and every server at version 216 or below, get
			// spEmployeeDelete. Example: version 216 without the permission still uses
			// spEmployeeDelete. Version 217 without it uses spEmployeeDelete2.
			if (canDeleteAnyEmployee || v <= 216)
				return "spEmployeeDelete";
			return "spEmployeeDelete2";
		}

		// Turns a person into a employee:
		public static void Turn(SqlConnection openConnection, int personID)
		{
			// Only the person ID is sent to spEmployeeTurn.
			Data.ExecuteCommand(openConnection , "spEmployeeTurn" , "@person_id" , personID);
		} // End of Turn()

		// Lists in/out status for batch:
		public static EmployeeInOutStatusSelect[] ListInOutStatus(SqlConnection openConnection,
			int batchID, TriState inStatus)
		{
			// Rows are collected in an ArrayList and returned as a typed array, empty when no rows
			// match.
			ArrayList employees = new ArrayList();
			SqlCommand command = Data.CreateSqlCommand("spEmployeeListInOutStatus", openConnection);
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@batch_id" , SqlDbType.Int).Value = batchID;
			// inStatus.Value is forwarded as the @in bit filter.
			parameters.Add("@in" , SqlDbType.Bit).Value = inStatus.Value;
			// The version is read before ExecuteReader opens the reader on this connection, then
			// handed to the ordinals.
			int serverVersion = Company.GetServerVersion(openConnection);
			using (SqlDataReader reader = command.ExecuteReader())
			{
				// Ordinals are built once from the reader's schema and reused for every row.
				EmployeeInOutStatusSelectOrdinals ordinals = new EmployeeInOutStatusSelectOrdinals(reader, serverVersion);
				while (reader.Read())
				{
					EmployeeInOutStatusSelect item = new EmployeeInOutStatusSelect();
					ordinals.FillObjectFromReader(item , reader);
					employees.Add(item);
				}
			}

			// Return result:
			return (EmployeeInOutStatusSelect[]) employees.ToArray(typeof(EmployeeInOutStatusSelect));
		} // End of ListInOutStatus()

		// Selects in/out status:
		public static EmployeeInOutStatusSelect SelectInOutStatus(SqlConnection openConnection,
			int employeeID)
		{
			int version = Company.GetServerVersion(openConnection);

			// Read employee info:
			EmployeeInOutStatusSelect tinfo;
			using (IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spEmployeeSelectInOutStatus" , "@employee_id" ,
				employeeID))
			{
				// Here the ordinals are built before Read, from the reader's column schema. That
				// works even when no row follows.
				EmployeeInOutStatusSelectOrdinals ordinals = new EmployeeInOutStatusSelectOrdinals(reader, version);
				// Only the first row is used. No row gives null.
				if (reader.Read())
				{
					tinfo = new EmployeeInOutStatusSelect();
					ordinals.FillObjectFromReader(tinfo , reader);
				}
				else
				{
					tinfo = null;
				}
			}
			return tinfo;
		} // End of SelectInOutStatus()

		// Reads leave accrual override:
		public static LeaveAccrualOverride SelectLeaveAccrualOverride(SqlConnection openConnection, int employeeID)
		{
			// The item is created up front, so every path returns a non-null object. Below version
			// 120, or when no row comes back, the caller receives it with its default values.
			LeaveAccrualOverride item = new LeaveAccrualOverride();
			int serverVersion = Company.GetServerVersion(openConnection);
			if (serverVersion < 120)
				return item;
			SqlCommand command = Data.CreateSqlCommand("spEmployeeSelectLeaveAccrualMultiplier", openConnection);
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@employee_id", SqlDbType.Int).Value = employeeID;

			// The reader is disposed on leaving the block. At most one row is read.
			using (SqlDataReader reader = command.ExecuteReader())
			{
				if (reader.Read())
				{
					LeaveAccrualOverrideOrdinals ordinals = new LeaveAccrualOverrideOrdinals(reader);
					// The version check inside FillObjectFromReader repeats the guard above, so at
					// this point it always passes.
					ordinals.FillObjectFromReader(serverVersion, item , reader);
				}
			}

			// Return result:
			return item;
		} // End of SelectLeaveAccrualOverride()

		// Lists employees with performance review in [start, stop]:
		public static IDataReader ListNextPerformanceReviewsAsReader(SqlConnection openConnection,
			int batchID, DateTime start, DateTime stop)
		{
			int startDayPast1900 = NullableDate.ConvertDateTimeToDaysPast1900(start);
			int stopDayPast1900 = NullableDate.ConvertDateTimeToDaysPast1900(stop);
			// The reader is returned open, and the caller must close it. Both bounds were
			// converted to day counts first.
			return Data.ExecuteCommandReturnReader(openConnection, "spEmployeeListNextPerformanceReviews", 
				"@batch_id", batchID, "@start_day", startDayPast1900, "@stop_day", stopDayPast1900);
		} // End of ListNextPerformanceReviewsAsReader()

		// Lists employees with recert in [start, stop]:
		public static IDataReader ListOngoingRecertsAsReader(SqlConnection openConnection,
			int batchID, DateTime start, DateTime stop)
		{
			int startDayPast1900 = NullableDate.ConvertDateTimeToDaysPast1900(start);
			int stopDayPast1900 = NullableDate.ConvertDateTimeToDaysPast1900(stop);
			// Same shape as ListNextPerformanceReviewsAsReader, calling the recert procedure. The
			// caller owns the open reader.
			return Data.ExecuteCommandReturnReader(openConnection, "spEmployeeListOngoingRecerts", 
				"@batch_id", batchID, "@start_day", startDayPast1900, "@stop_day", stopDayPast1900);
		} // End of ListOngoingRecertsAsReader()

		// Lists employees with seniority anniversaries in [start, stop]:
		public static IDataReader ListSeniorityAnniversariesAsReader(SqlConnection openConnection,
			int batchID, int seniorityMask, int startMonth, int stopMonth, int year)
		{
			// The version decides only whether the seniority mask is sent.
			int serverVersion = Company.GetServerVersion(openConnection);

			// Set up command:
			SqlCommand command = Data.CreateSqlCommand("spEmployeeListSeniority" , openConnection);

			// Append parameters:
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@batch_id" , SqlDbType.Int).Value = batchID;
			parameters.Add("@start_month" , SqlDbType.Int).Value = startMonth;
			parameters.Add("@stop_month" , SqlDbType.Int).Value = stopMonth;
			parameters.Add("@year" , SqlDbType.Int).Value = year;
			// The mask is sent only when the version is strictly above 76. At exactly 76,
			// seniorityMask is ignored.
			if (serverVersion > 76)
				parameters.Add("@seniority_mask" , SqlDbType.Int).Value = seniorityMask;

			// Execute and read:
			return command.ExecuteReader();
		} // End of ListSeniorityAnniversariesAsReader()

		// Lists employee count EEO-1 table:
		public static DataTable ListEmployeeCountEEO(SqlConnection openConnection, DateTime StartDate, DateTime StopDate, NullableInt LocationID)
		{
			int start = NullableDate.ConvertDateTimeToDaysPast1900(StartDate);
			int stop = NullableDate.ConvertDateTimeToDaysPast1900(StopDate);

			// The reader is disposed when the using block ends, after the conversion has copied
			// its rows. The names Row, Column and Count are passed through to that helper.
			using (IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, 
				"spEmployeeCountEEO2", "@start" , start , "@stop" , stop, "@location_id", LocationID))
				return Data.ConvertDataReaderToDataTable(reader, "Row", "Column", "Count");
		} // End of ListEmployeeCountEEO()

		// ListEEODetailV91():
		public static DataTable ListEEODetailV91(SqlConnection openConnection, DateTime StartDate, DateTime StopDate, NullableInt LocationID)
		{
			// Set up dates past 1/1/1900:
			int start = NullableDate.ConvertDateTimeToDaysPast1900(StartDate);
			// Same date encoding and location filter as ListEmployeeCountEEO, but the table is
			// built from the reader without column names.
			int stop = NullableDate.ConvertDateTimeToDaysPast1900(StopDate);
			
			// Get reader:
			using (IDataReader reader = Data.ExecuteCommandReturnReader(openConnection,
				"spEmployeeCountEEOList", "@start" , start , "@stop" , stop, "@location_id", LocationID))
				// Return result:
				return Data.ConvertDataReaderToDataTable(reader);
		} // End of ListEEODetailV91()

		public static NullableInt GetFirstEmployeeID(SqlConnection openConnection)
		{
			// Returns the @employee_id output through Data.ExecuteCommandReturnNullableInt.
			NullableInt employeeID = Data.ExecuteCommandReturnNullableInt(openConnection, "spEmployeeGetFirstEmployeeID", "@employee_id");
			return employeeID;
		}

		public static void Terminate(SqlConnection openConnection, int employeeID,
			DateTime effective, string reason, bool rehire, TerminateActionEnum actions,
			NullableInt newManagerID, int newTaskOwner, NullableInt reasonID)
		{
			// The version decides which of the later parameters are sent.
			int serverVersion = Company.GetServerVersion(openConnection);

			// Set up command:
			SqlCommand command = Data.CreateSqlCommand("spEmployeeTerminate" , openConnection);

			// Add parameters:
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@employee_id" , SqlDbType.Int).Value = employeeID;
			// The effective date is sent as an int day count.
			parameters.Add("@effective" , SqlDbType.Int).Value =
				NullableDate.ConvertDateTimeToDaysPast1900(effective);
			// Each action flag in actions becomes its own bit parameter, true when its bit is set.
			// Example: Compensation together with Leave sends @compensation and @leave as true and
			// @inactive as false.
			parameters.Add("@compensation" , SqlDbType.Bit).Value = (((actions & TerminateActionEnum.Compensation) > 0) ?
				true : false);
			parameters.Add("@inactive" , SqlDbType.Bit).Value = (((actions & TerminateActionEnum.Inactivate) > 0) ? 
				true : false);
			parameters.Add("@leave" , SqlDbType.Bit).Value = (((actions & TerminateActionEnum.Leave) > 0) ?
				true : false);
			// @reason is typed Text rather than the VarChar(50) used for other strings here.
			parameters.Add("@reason" , SqlDbType.Text).Value = reason;
			parameters.Add("@rehire" , SqlDbType.Bit).Value = rehire;
			// The later parameters are version-gated: 82 adds manager reassignment, 100 adds task
			// reassignment, and 103 adds the reason ID. Example: version 101 sends everything
			// except @reason_id. Version 81 sends none of them, so newManagerID, newTaskOwner and
			// reasonID are then ignored.
			if (serverVersion >= 82)
			{
				parameters.Add("@reassign" , SqlDbType.Bit).Value = (((actions & TerminateActionEnum.ReassignManager) > 0) ?
					true : false);
				parameters.Add("@new_manager_id" , SqlDbType.Int).Value = newManagerID.Value;
			}
			if (serverVersion >= 100)
			{
				parameters.Add("@reassign_tasks" , SqlDbType.Bit).Value = (((actions & TerminateActionEnum.ReassignTasks) > 0) ?
					true : false);
				parameters.Add("@new_task_owner_id" , SqlDbType.Int).Value = newTaskOwner;
			}
			if (serverVersion >= 103)
				parameters.Add("@reason_id" , SqlDbType.Int).Value = reasonID.Value;

			// Execute:
			command.ExecuteNonQuery();
		} // End of Terminate()

		public static void SetActive(SqlTransaction transaction, int employeeID, bool active)
		{
			int serverVersion = Company.GetServerVersion(transaction);
			// Servers below version 25 make this a silent no-op. Nothing tells the caller that no
			// write happened.
			if (serverVersion < 25)
				return;
			Data.ExecuteCommand(transaction, "spEmployeeUpdateActive", "@employee_id" ,
				employeeID, "@active" , active);
		} // End of SetActive()

		public static NullableInt GetEmployeeIDFromEmployeeNumber(SqlTransaction transaction, string number)
		{
			// The transaction and connection overloads share MyGetEmployeeIDFromEmployeeNumber and
			// differ only in how the command is bound.
			return MyGetEmployeeIDFromEmployeeNumber(Data.CreateSqlCommand("spEmployeeGetEmployeeIDFromEmployeeNumber", transaction), number);
		}

		public static NullableInt GetEmployeeIDFromEmployeeNumber(SqlConnection openConnection, string number)
		{
			return MyGetEmployeeIDFromEmployeeNumber(Data.CreateSqlCommand("spEmployeeGetEmployeeIDFromEmployeeNumber", openConnection), number);
		}

		private static NullableInt MyGetEmployeeIDFromEmployeeNumber(SqlCommand command, string number)
		{
			SqlParameterCollection parameters = command.Parameters;

			// The number goes in as VarChar(50). The ID comes back through an Int output passed to
			// the NullableInt constructor.
			parameters.Add("@number" , SqlDbType.VarChar , 50).Value = number;
			SqlParameter parameterPersonID = parameters.Add("@employee_id" , SqlDbType.Int);
			parameterPersonID.Direction = ParameterDirection.Output;

			command.ExecuteNonQuery();

			return new NullableInt(parameterPersonID.Value);

		}

		// Gets employee ID from string:
		public static NullableInt GetEmployeeIDFromString(SqlConnection openConnection,
			EmployeeIdentificationColumnEnum method, string val)
		{
			NullableInt employeeID;
			// Only SSN and EmployeeNumber have dedicated lookups. Every other method, EmployeeID
			// included, treats val as a numeric ID.
			switch (method)
			{
				case EmployeeIdentificationColumnEnum.SSN:
					employeeID = PeopleExtended.GetPersonIDFromSSN(openConnection, val);
					break;
				case EmployeeIdentificationColumnEnum.EmployeeNumber:
					employeeID = GetEmployeeIDFromEmployeeNumber(openConnection, val);
					break;
				default:
					employeeID = NullableInt.Null;
					try
					{
						// Parse failures are swallowed and leave the result null. Example: "abc"
						// throws FormatException and "99999999999" throws OverflowException, so
						// both return null. "42" continues to the existence check.
						employeeID.ID = int.Parse(val);
					}
					catch (FormatException) {}
					catch (OverflowException) {}
					// The existence check runs only if the result is no longer null after parsing.
					// An ID with no matching employee is then marked null, so this branch returns
					// null for both unparsable and unknown input.
					if (!employeeID.IsNull)
					{
						if (!DoesEmployeeExist(openConnection , employeeID.ID))
							employeeID.IsNull = true;
					}
					break;
			}
			return employeeID;
		} // End of GetEmployeeIDFromString()

		public static IDataReader CountBySectionAsDataReader(SqlConnection openConnection,
			bool manager, bool location, bool department, bool division)
		{

			// Set up command:
			SqlCommand command = Data.CreateSqlCommand("spEmployeeCountBySection" , openConnection);

			// Append parameters:
			SqlParameterCollection parameters = command.Parameters;
			// The four flags are passed as bits. The reader is returned open, and the caller must
			// close it.
			parameters.Add("@manager" , SqlDbType.Bit).Value = manager;
			parameters.Add("@location" , SqlDbType.Bit).Value = location;
			parameters.Add("@department" , SqlDbType.Bit).Value = department;
			parameters.Add("@division" , SqlDbType.Bit).Value = division;

			// Return result:
			return command.ExecuteReader();
		} // End of CountBySectionAsDataReader()

		// Gets seniority:
		public static DateTime GetSeniority(SqlConnection openConnection, int employeeID)
		{
			SqlCommand command = Data.CreateSqlCommand("spEmployeeGetSeniority" , openConnection);
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@employee_id" , SqlDbType.Int).Value = employeeID;
			// @seniority is a DateTime output. The cast on return throws InvalidCastException if
			// it is DBNull, and GetAnniversaryDates would then throw too.
			SqlParameter parameterSeniority = parameters.Add("@seniority" , SqlDbType.DateTime);
			parameterSeniority.Direction = ParameterDirection.Output;
			command.ExecuteNonQuery();
			return (DateTime) parameterSeniority.Value;
		} // End of GetSeniority()

		// Gets next employee number:
		public static string GetNextEmployeeNumber(SqlConnection openConnection, string prefix)
		{
			int version = Company.GetServerVersion(openConnection);

			SqlCommand command = Data.CreateSqlCommand("spEmployeeGetNextNumber" , openConnection);
			SqlParameterCollection parameters = command.Parameters;
			SqlParameter parameterNumber = parameters.Add("@number" , SqlDbType.VarChar , 50);
			parameterNumber.Direction = ParameterDirection.Output;
			// The prefix is sent only from version 215 on. On older servers the argument is
			// ignored.
			if (version >= 215)
				parameters.Add("@prefix" , SqlDbType.VarChar , 50).Value = prefix;
			command.ExecuteNonQuery();
			// Returns the @number VarChar(50) output. A DBNull value would make the string cast
			// throw.
			return (string) parameterNumber.Value;
		} // End of GetNextEmployeeNumber()

		// Gets email address for employee's manager:
		public static string GetEmailAddressForManager(SqlConnection openConnection,
			int personID)
		{
			// Call other method:
			EmployeeOrgSelect employee = SelectOrg(openConnection , personID);
			// An employee with no org row, or one whose ManagerID is null, yields an empty string
			// rather than null.
			if (employee == null)
				return "";

			// Return result:
			NullableInt managerID = employee.ManagerID;
			if (managerID.IsNull)
				return "";
			// The result is the WorkEmail that People.SelectWork returns for the manager.
			return People.SelectWork(openConnection , managerID.ID).WorkEmail;
		} // End of GetEmailAddressForManager()

		// Gets the employee's most recent anniversary date:
		public static DateTime GetAnniversaryDates(SqlConnection openConnection, int employeeID)
		{
			// Get seniority:
			DateTime seniority = GetSeniority(openConnection , employeeID);

			// Check for last year:
			DateTime lastAnnivDate = new DateTime(DateTime.Today.Year , seniority.Month ,
				Math.Min(seniority.Day , DateTime.DaysInMonth(DateTime.Today.Year , seniority.Month)));
			// The day is clamped to the month's length in the current year, so a 29 February
			// seniority date becomes 28 February in non-leap years. If this year's date is still
			// after today, a year is subtracted. Example: with seniority in March and today in
			// January, last year's March date is returned; with today in April, this year's March
			// date is returned.
			if (lastAnnivDate > DateTime.Today)
				lastAnnivDate = lastAnnivDate.AddYears(-1);

			// Return result:
			return lastAnnivDate;
		} // End of GetAnniversaryDates()

		// Overload:
		public static void GetAnniversaryDates(SqlConnection openConnection, int employeeID,
			out DateTime thisYearStart, out DateTime thisYearStop,
			out DateTime lastYearStart, out DateTime lastYearStop)
		{
			// Set up:
			thisYearStart = GetAnniversaryDates(openConnection , employeeID);
			// This year's window ends the day before the next anniversary. Example: a start on 10
			// March gives a stop on 9 March of the following year.
			thisYearStop = thisYearStart.AddYears(1).AddDays(-1);
			// Last year's window starts one year before this year's start and ends the day before
			// it, so the two windows are adjacent with no gap.
			lastYearStart = thisYearStart.AddYears(-1);
			lastYearStop = thisYearStart.AddDays(-1);
		} // End of GetAnniversaryDates()

		// Gets email addresses of leave keepers for employee ID:
		public static string GetEmailAddressesForLeaveKeepers(SqlConnection openConnection,
			int employeeID)
		{
			// Below version 207 an empty string is returned without a query.
			if (Company.GetServerVersion(openConnection) < 207)
				return "";
			return Data.ExecuteCommandReturnString(openConnection , "spEmployeeGetLeaveKeeperEmails" , "@employee_id" ,
				employeeID , "@leave_keeper_emails" , 400);
		} // End of GetEmailAddressesForLeaveKeepers()

		// Gets email addresses for emp id's superiors:
		public static string GetEmailAddressesForSuperiors(SqlConnection openConnection,
			int personID)
		{
			string superiors = "";
			// Walks up the manager chain with one SelectOrg call per step and stops at the first
			// manager whose ManagerID is null.
			for (NullableInt mgrID = SelectOrg(openConnection , personID).ManagerID; !mgrID.IsNull;
				mgrID = SelectOrg(openConnection , mgrID.ID).ManagerID)
			{
				string email = People.SelectWork(openConnection , mgrID.ID).WorkEmail;
				// Empty emails are skipped. Each address is prefixed with ";", and the leading one
				// is removed on return. Example: managers with emails a and b build ";a;b", which
				// is returned as "a;b".
				if (email.Length > 0)
					superiors += ";" + email;
			}

			// Return result:
			if (superiors == "")
				return "";
			return superiors.Substring(1);
		} // End of GetEmailAddressesForSuperiors()

		// Gets email addresses for emp id's superiors:
		public static string GetEmailAddressesForSuperiors2(SqlConnection openConnection,
			int personID)
		{
			string superiors = "";
			for (NullableInt mgrID = SelectOrg(openConnection , personID).ManagerID;
				!mgrID.IsNull; mgrID = SelectOrg(openConnection , mgrID.ID).ManagerID)
			{
				// The manager's own manager is looked up first. The top of the chain, a manager
				// with no manager, is left out. Example: employee, then M1, then M2 at the top: M1
				// is added, and the loop breaks at M2, giving only M1's email.
				NullableInt managerOfMgrID = SelectOrg(openConnection , mgrID.ID).ManagerID;
				if (managerOfMgrID.IsNull)
					break;
				string email = People.SelectWork(openConnection , mgrID.ID).WorkEmail;
				if (email.Length > 0)
					superiors += ";" + email;
			}

			// Return result:
			if (superiors == "")
				return "";
			// Drops the leading ";" built by the loop.
			return superiors.Substring(1);
		} // End of GetEmailAddressesForSuperiors2()

		// Lists active employees, last position:
		public static StringListItem[] ListPositionsForActiveEmployees(SqlConnection openConnection)
		{
			// Sends a null batch ID with flags 0.
			return MyListPositions(openConnection, NullableInt.Null, 0);
		}

		// Lists by batch, last position employee names:
		public static StringListItem[] ListPositions(SqlConnection openConnection, int batchID)
		{
			return MyListPositions(openConnection, NullableInt.Int(batchID), 0);
		} // End of ListPositions()

		// Lists by batch, last position employee names:
		public static StringListItem[] ListPositions(SqlConnection openConnection, int batchID,
			bool clearBatch)
		{
			// clearBatch true maps to flags 0 and false maps to flags 1. The one-argument
			// ListPositions also sends 0.
			return MyListPositions(openConnection, NullableInt.Int(batchID), clearBatch ? 0 : 1);
		} // End of ListPositions()

		private static StringListItem[] MyListPositions(SqlConnection openConnection, NullableInt batchID,
			int flags)
		{
			// Below version 170 an empty array comes back without a query.
			if (Company.GetServerVersion(openConnection) < 170)
				return new StringListItem[0];
			SqlCommand command = Data.CreateSqlCommand("spEmployeeListPositions" , openConnection);
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@batch_id" , SqlDbType.Int).Value = batchID.Value;
			parameters.Add("@flags" , SqlDbType.Int).Value = flags;
			// Item text comes from the Employee column and the key from EmployeeID. Last Position
			// is the third column name passed to StringListItems.List.
			return StringListItems.List(command , "Employee" , "EmployeeID", "Last Position");
		} // End of MyListPositions()

		// Updates employee number:
		public static void UpdateNumberV35(SqlConnection openConnection, int employeeID,
			string number)
		{
			// The connection and transaction overloads call the same procedure with the same two
			// parameters.
			Data.ExecuteCommand(openConnection , "spEmployeeUpdateNumber" , "@employee_id" , employeeID , 
				"@employee_number" , number);
		} // End of UpdateNumberV35()

		// Updates employee number:
		public static void UpdateNumberV35(SqlTransaction transaction, int employeeID,
			string number)
		{
			// Runs inside the caller's transaction. Nothing here commits it.
			Data.ExecuteCommand(transaction , "spEmployeeUpdateNumber" , "@employee_id" , employeeID , 
				"@employee_number" , number);
		} // End of UpdateNumberV35()

		// Helper class:
		private class EmployeeListItemOrdinals : ListItemOrdinals
		{
			private int m_iActiveOrdinal;
			/// <summary>
			/// The base class resolves the List As and PersonID columns. This class adds the Active
			/// Employee column position.
			/// </summary>
			public EmployeeListItemOrdinals(IDataReader reader) : base(reader , "List As" , "PersonID")
			{
				m_iActiveOrdinal = reader.GetOrdinal("Active Employee");
			} // End of EmployeeListItemOrdinals()
			internal void FillObjectFromReader(EmployeeListItem item, IDataReader reader)
			{
				base.FillObjectFromReader(item, reader);
				// The base fills text and key first. GetBoolean then throws on DBNull, so the
				// procedure must return a non-null bit for each row.
				item.Active = reader.GetBoolean(m_iActiveOrdinal);
			} // End of FillObjectFromReader()
		} // End of EmployeeListItemOrdinals()

		private class LeaveAccrualOverrideOrdinals
		{
			private int m_iSecondsOverrideOrdinal;
			private int m_iLeaveAccrualMultiplierOrdinal;

			public LeaveAccrualOverrideOrdinals(IDataReader reader)
			{
				// GetOrdinal throws IndexOutOfRangeException when a column name is missing, so
				// both columns must be present in the result.
				m_iSecondsOverrideOrdinal = reader.GetOrdinal("Seconds per Day Override");
				m_iLeaveAccrualMultiplierOrdinal = reader.GetOrdinal("Leave Accrual Multiplier");
			}

			public void FillObjectFromReader(int version, LeaveAccrualOverride o, IDataReader reader)
			{
				if (version >= 120)
				{
					// Seconds per Day Override must be a non-null int and Leave Accrual Multiplier
					// a non-null decimal. GetInt32 and GetDecimal throw on DBNull and on columns
					// of another type.
					o.SecondsOverride = 
						reader.GetInt32(m_iSecondsOverrideOrdinal);
					o.LeaveAccrualMultiplier =
						reader.GetDecimal(m_iLeaveAccrualMultiplierOrdinal);
				}
			} // End of FillObjectFromReader()
		} // End of LeaveAccrualOverrideOrdinals
	} // End of Employees
}
