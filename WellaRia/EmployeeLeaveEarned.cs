using System;
using System.Data.SqlClient;

namespace WellaRia
{
	/// <summary>
	/// Employee Leave Earned Business Object
	/// </summary>
	[Serializable]
	public class EmployeeLeaveEarned
	{
		public System.DateTime Effective = System.DateTime.Today;
		public string Note = "";
		public WelleFen.NullableDate PPE = WelleFen.NullableDate.Null;
		public int TypeID = 0;
		public int CreditSeconds = 0;
		public int EmployeeID = 0;

		/// <summary>
		/// Copy data values from this instance to the instance specified.
		/// </summary>
		/// <param name="t">Target object</param>

		public void CopyTo( WellaRia.EmployeeLeaveEarned t)
		{
			t.Note=this.Note;
			t.CreditSeconds=this.CreditSeconds;
			t.Effective=this.Effective;
			t.EmployeeID=this.EmployeeID;
			t.TypeID=this.TypeID;
			// PPE is copied by value rather than by sharing the reference, so later changes to one
			// object's PPE do not reach the other. When the target already has a PPE, the source
			// value is written into that existing instance.
			if (t.PPE==null && this.PPE==null)
				t.PPE = WelleFen.NullableDate.Null;
			else if (t.PPE==null)
				t.PPE=this.PPE.Clone();
			else
				this.PPE.CopyTo(t.PPE);
		}

		/// <summary>
		/// Generate parameters
		/// </summary>
		/// <param name="parameters">Parameter Collection with empty param collection</param>
		/// <param name="version">SQL Server version number between 1.0 and ServerVersion.Value</param>
		/// <param name="recalcUnused">Update employee unused leave balances</param>

		internal void FillParameters(SqlParameterCollection parameters, System.Int32 version, bool recalcUnused)
		{
			// The database stores dates as an Int day count from 1900, so Effective is converted
			// before sending rather than passed as a DateTime.
			parameters.Add("@effective",System.Data.SqlDbType.Int).Value=WelleFen.NullableDate.ConvertDateTimeToDaysPast1900(this.Effective);
			// Note is sent as VarChar with size 4000.
			parameters.Add("@note",System.Data.SqlDbType.VarChar,4000).Value=this.Note;
			parameters.Add("@type_id",System.Data.SqlDbType.Int).Value=this.TypeID;
			parameters.Add("@seconds",System.Data.SqlDbType.Int).Value=this.CreditSeconds;
			parameters.Add("@employee_id",System.Data.SqlDbType.Int).Value=this.EmployeeID;
			// Servers below version 106 get no @ppe parameter, so PPE is neither sent nor stored
			// there; @recalc_unused is likewise only sent from version 110, so recalcUnused has no
			// effect on older servers.
			if (version >= 106)
				parameters.Add("@ppe",System.Data.SqlDbType.Int).Value=this.PPE.ToDaysPast1900();
			if (version >= 110)
				parameters.Add("@recalc_unused",System.Data.SqlDbType.Bit).Value=recalcUnused;
		}

		/// <summary>
		/// Add a record with the current data values of this object
		/// </summary>
		/// <param name="openConnection">open SQL Server connection</param>
		/// <param name="recalcUnused">Update employee unused leave balances</param>
		/// <param name="testDuplicate">test for same employee and effective date</param>
		/// <returns>Inserted leave id</returns>

		public Int32 Insert(SqlConnection openConnection, bool recalcUnused, bool testDuplicate)
		{
			// The server version is looked up on the same connection on every call, so the
			// parameter set always matches the server actually being written to.
			return MyInsertLeaveEarned(WelleFen.Data.CreateSqlCommand("spEmployeeLeaveEarnedInsert",openConnection), Company.GetServerVersion(openConnection), recalcUnused, testDuplicate);
		}
		/// <summary>
		/// Same as the overload above with duplicate testing turned off.
		/// </summary>
		public Int32 Insert(SqlConnection openConnection, bool recalcUnused)
		{
			return MyInsertLeaveEarned(WelleFen.Data.CreateSqlCommand("spEmployeeLeaveEarnedInsert",openConnection), Company.GetServerVersion(openConnection), recalcUnused, false);
		}

		/// <summary>
		/// Add a record with the current data values of this object
		/// </summary>
		/// <param name="transaction">SQL Server transaction</param>
		/// <param name="recalcUnused">Update employee unused leave balances</param>
		/// <returns>Inserted leave id</returns>

		public Int32 Insert(SqlTransaction transaction, bool recalcUnused)
		{
			// Uses the transaction so the insert joins any work already done in it.
			return MyInsertLeaveEarned(WelleFen.Data.CreateSqlCommand("spEmployeeLeaveEarnedInsert",transaction), Company.GetServerVersion(transaction), recalcUnused, false);
		}
		public Int32 Insert(SqlTransaction transaction, bool recalcUnused, bool testDuplicate)
		{
			return MyInsertLeaveEarned(WelleFen.Data.CreateSqlCommand("spEmployeeLeaveEarnedInsert",transaction), Company.GetServerVersion(transaction), recalcUnused, testDuplicate);
		}

		/// <summary>
		/// Add an record with the current data values of this object
		/// </summary>
		/// <param name="command">SQL Command with valid connection or transaction</param>
		/// <param name="serverVersion">SQL Server version</param>
		/// <param name="recalcUnused">Update employee unused leave balances</param>
		/// <param name="testDuplicate">test for same employee and effective date</param>
		/// <returns>inserted key</returns>

		private Int32 MyInsertLeaveEarned(SqlCommand command, Int32 serverVersion, bool recalcUnused, bool testDuplicate)
		{
			SqlParameterCollection parameters=command.Parameters;
			FillParameters(parameters,serverVersion,recalcUnused);
			// @test_duplicate is only sent from server version 212; below that, testDuplicate is
			// dropped and no duplicate test is requested.
			if (serverVersion >= 212)
				parameters.Add("@test_duplicate",System.Data.SqlDbType.Bit).Value=testDuplicate;
			// @leave_id must be added after FillParameters and the optional flag so all input
			// parameters are in place; it is an output parameter that the procedure fills with the
			// new key.
			System.Data.SqlClient.SqlParameter paramID=parameters.Add("@leave_id",System.Data.SqlDbType.Int);
			paramID.Direction = System.Data.ParameterDirection.Output;

			// Deadlocks are retried by the helper, so the procedure may run more than once for a
			// single call.
			WelleFen.Data.ExecuteNonQueryRetryDeadlock(command);

			// The cast assumes the procedure always sets @leave_id; if it comes back as DBNull the
			// cast throws InvalidCastException.
			return (Int32)paramID.Value;
		}

		/// <summary>
		/// Update a record with the current data values of this object
		/// </summary>
		/// <param name="command">SQL Command with valid connection or transaction, and all params currently blank</param>
		/// <param name="serverVersion">SQL Server version</param>
		/// <param name="leaveID">Explicit leave id to update</param>
		/// <param name="recalcUnused">Update employee unused leave balances</param>

		private void MyUpdateLeaveEarned(SqlCommand command, Int32 serverVersion, Int32 leaveID, bool recalcUnused)
		{
			SqlParameterCollection parameters=command.Parameters;
			FillParameters(parameters,serverVersion,recalcUnused);
			// Here @leave_id is an input naming the row to change, unlike Insert where it is an
			// output.
			parameters.Add("@leave_id",System.Data.SqlDbType.Int).Value=leaveID;

			WelleFen.Data.ExecuteNonQueryRetryDeadlock(command);
		}

		/// <summary>
		/// Update a record with the current data values of this object
		/// </summary>
		/// <param name="openConnection">Open SQL Connection</param>
		/// <param name="recalcUnused">Update employee unused leave balances</param>
		/// <param name="leaveID">Explicit leave id to update</param>

		public void Update(SqlConnection openConnection, bool recalcUnused, Int32 leaveID)
		{
			// Each call creates a new command, which keeps the parameter collection empty as
			// MyUpdateLeaveEarned requires.
			SqlCommand command=WelleFen.Data.CreateSqlCommand("spEmployeeLeaveEarnedUpdate",openConnection);
			MyUpdateLeaveEarned(command, Company.GetServerVersion(openConnection), leaveID, recalcUnused);
		}

		/// <summary>
		/// Update a record with the current data values of this object
		/// </summary>
		/// <param name="transaction">SQL Transaction</param>
		/// <param name="recalcUnused">Update employee unused leave balances</param>
		/// <param name="leaveID">Explicit leave id to update</param>

		public void Update(SqlTransaction transaction, bool recalcUnused, Int32 leaveID)
		{
			SqlCommand command=WelleFen.Data.CreateSqlCommand("spEmployeeLeaveEarnedUpdate",transaction);
			MyUpdateLeaveEarned(command, Company.GetServerVersion(transaction), leaveID, recalcUnused);
		}
	}

	/// <summary>
	/// Employee Leave Earned Business Object
	/// </summary>
	/// <remarks>X version means an Exclusive Lock is obtained in the SQL Server database which otherwise has default read-committed.</remarks>
	public class EmployeeLeaveEarnedX : EmployeeLeaveEarned
	{
		/// <summary>
		/// Key of the stored record; the Update overload below sends it to the database as the row
		/// to change.
		/// </summary>
		public Int32 LeaveID = 0;

		/// <summary>
		/// Update a record with the current data values of this object
		/// </summary>
		/// <param name="openConnection">Open SQL Connection</param>
		/// <param name="recalcUnused">Update unused leave calculations for all affected employees</param>

		public void Update(SqlConnection openConnection, bool recalcUnused)
		{
			// Calls the base Update with this object's own LeaveID.
			Update(openConnection,recalcUnused,this.LeaveID);
		}
	}

	/// <summary>
	/// Leave balances pick selection fields
	/// </summary>

	public class EmployeeLeaveInitialBalance
	{
		public string Employee = null;
		public WelleFen.NullableInt LeaveID;
		/// <summary>
		/// Marks an entry whose Item has changed.
		/// </summary>
		public bool Dirty = false;
		public WellaRia.EmployeeLeaveEarned Item;
	}

	/// <summary>
	/// Employee Leave Earned Select Business Object
	/// </summary>
	public class EmployeeLeaveEarnedSelect : EmployeeLeaveEarnedX
	{
		public string Employee = null;
		public string EmployeeFullName = null;
	}
}
