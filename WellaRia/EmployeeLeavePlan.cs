using System;
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	/// <summary>
	/// A leave plan for an employee
	/// </summary>
	public class EmployeeLeavePlan
	{
		/// <summary>
		/// The plan
		/// </summary>
		public int PlanID;
		/// <summary>
		/// The start date
		/// </summary>
		public DateTime Start;
		/// <summary>
		/// The stop date
		/// </summary>
		public NullableDate Stop = NullableDate.Null;
		/// <summary>
		/// The FTE
		/// </summary>
		public decimal FTE = 1;

		/// <summary>
		/// Initializes a new instance of the <see cref="EmployeeLeavePlan" /> class.
		/// </summary>
		public EmployeeLeavePlan()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="EmployeeLeavePlan" /> class.
		/// </summary>
		/// <param name="planID">The plan ID.</param>
		/// <param name="start">The start.</param>
		/// <param name="stop">The stop.</param>
		public EmployeeLeavePlan(int planID, DateTime start, NullableDate stop)
		{
			// FTE is not a constructor argument, so plans built here keep the full-time default of
			// 1.
			this.PlanID = planID;
			this.Start = start;
			this.Stop = stop;
		}

		/// <summary>
		/// Copies to.
		/// </summary>
		/// <param name="elp">The ELP.</param>
		public void CopyTo(EmployeeLeavePlan elp)
		{
			// FTE is copied along with the constructor fields, so a clone keeps any part-time
			// share.
			elp.PlanID = this.PlanID;
			elp.Start = this.Start;
			elp.Stop = this.Stop;
			elp.FTE = this.FTE;
		}

		/// <summary>
		/// Clones this instance.
		/// </summary>
		/// <returns>A copy of this leave plan</returns>
		public EmployeeLeavePlan Clone()
		{
			EmployeeLeavePlan result = new EmployeeLeavePlan();
			this.CopyTo(result);
			return result;
		}

		/// <summary>
		/// Inserts the or update first plan.
		/// </summary>
		/// <param name="openConnection">The open connection.</param>
		/// <param name="employeeID">The employee ID.</param>
		/// <returns>The Item ID of the inserted leave plan</returns>
		public NullableInt InsertOrUpdateFirstPlan(SqlConnection openConnection, int employeeID)
		{
			return EmployeeLeavePlans.InsertOrUpdateFirstPlan(openConnection, this, 
				employeeID);
		}

		/// <summary>
		/// Inserts the specified leave plan.
		/// </summary>
		/// <param name="openConnection">The open connection.</param>
		/// <param name="employeeID">The employee ID.</param>
		/// <returns>The Item ID of the inserted leave plan</returns>
		public int Insert(SqlConnection openConnection, int employeeID)
		{
			return EmployeeLeavePlans.Insert(openConnection, this, employeeID);
		}

		/// <summary>
		/// Inserts the specified transaction.
		/// </summary>
		/// <param name="transaction">The transaction.</param>
		/// <param name="employeeID">The employee ID.</param>
		/// <returns>The Item ID of the inserted leave plan</returns>
		public int Insert(SqlTransaction transaction, int employeeID)
		{
			return EmployeeLeavePlans.Insert(transaction, this, employeeID);
		}

		/// <summary>
		/// Updates the specified open connection.
		/// </summary>
		/// <param name="openConnection">The open connection.</param>
		/// <param name="itemID">The item ID.</param>
		public void Update(SqlConnection openConnection, int itemID)
		{
			EmployeeLeavePlans.Update(openConnection, this, itemID);
		}

		/// <summary>
		/// Updates the specified transaction.
		/// </summary>
		/// <param name="transaction">The transaction.</param>
		/// <param name="itemID">The item ID.</param>
		public void Update(SqlTransaction transaction, int itemID)
		{
			EmployeeLeavePlans.Update(transaction, this, itemID);
		}

		/// <summary>
		/// Dates are sent as integer day counts since 1900, not as SQL dates. Stop goes through
		/// ToDaysPast1900 so that an open-ended plan can be represented.
		/// </summary>
		internal void FillParameters(int version, SqlParameterCollection parameters)
		{
			parameters.Add("@plan_id", SqlDbType.Int).Value = PlanID;
			parameters.Add("@start", SqlDbType.Int).Value =
				NullableDate.ConvertDateTimeToDaysPast1900(this.Start);
			parameters.Add("@stop", SqlDbType.Int).Value = this.Stop.ToDaysPast1900();
			// @fte is only bound from server version 170. Older procedures do not take it, and on
			// those servers the FTE value is not stored.
			if (version >= 170)
			{
				SqlParameter parameter = parameters.Add("@fte", SqlDbType.Decimal, 5);
				// Precision 9 with scale 4 holds up to 99999.9999. A half-time share is sent as
				// 0.5000, and more than four decimal places are rounded by SqlClient.
				parameter.Precision = 9;
				parameter.Scale = 4;
				parameter.Value = this.FTE;
			}
		}
	}

	/// <summary>
	/// An EmployeeLeavePlan plus the ItemID
	/// </summary>
	public class EmployeeLeavePlanX : EmployeeLeavePlan, IListItem
	{
		/// <summary>
		/// The ID of this EmployeeLeavePlan
		/// </summary>
		public int ItemID;

		/// <summary>
		/// Initializes a new instance of the <see cref="EmployeeLeavePlanX" /> class.
		/// </summary>
		public EmployeeLeavePlanX()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="EmployeeLeavePlanX" /> class.
		/// </summary>
		/// <param name="planID">The plan ID.</param>
		/// <param name="start">The start.</param>
		/// <param name="stop">The stop.</param>
		/// <param name="itemID">The item ID.</param>
		public EmployeeLeavePlanX(int planID, DateTime start, NullableDate stop, int itemID)
			: base(planID, start, stop)
		{
			this.ItemID = itemID;
		}

		/// <summary>
		/// The list key is the row's ItemID, not the PlanID. Two rows on the same plan therefore
		/// remain distinct.
		/// </summary>
		int IListItem.Key
		{
			get
			{
				return this.ItemID;
			}
		}

		string IListItem.Text
		{
			get
			{
				// The display text is derived from Start and cannot be edited. For that reason the
				// setter ignores what it is given.
				return this.Start.ToShortDateString();
			}

			set
			{
				// no op
			}
		}

		/// <summary>
		/// Updates the specified open connection.
		/// </summary>
		/// <param name="openConnection">The open connection.</param>
		public void Update(SqlConnection openConnection)
		{
			// This overload updates the row identified by the plan's own ItemID.
			EmployeeLeavePlans.Update(openConnection, this, this.ItemID);
		}

		/// <summary>
		/// Updates the specified transaction.
		/// </summary>
		/// <param name="transaction">The transaction.</param>
		public void Update(SqlTransaction transaction)
		{
			EmployeeLeavePlans.Update(transaction, this, this.ItemID);
		}
	}

	/// <summary>
	/// EmployeeLeavePlanX including name of the plan and id of the employee.
	/// </summary>
	public class EmployeeLeavePlanSelect : EmployeeLeavePlanX
	{
		/// <summary>
		/// The plan
		/// </summary>
		public string Plan;
		/// <summary>
		/// The employee ID
		/// </summary>
		public int EmployeeID;

		/// <summary>
		/// Initializes a new instance of the <see cref="EmployeeLeavePlanSelect" /> class.
		/// </summary>
		public EmployeeLeavePlanSelect()
		{
		}
	}

	/// <summary>
	/// Contains static methods to manage employee leave plans
	/// </summary>
	public class EmployeeLeavePlans
	{
		/// <summary>
		/// Selects the last.
		/// </summary>
		/// <param name="transaction">The transaction.</param>
		/// <param name="employeeID">The employee ID.</param>
		/// <param name="count">The count.</param>
		/// <returns>The last leave plan of the employee, or null if there is none</returns>
		public static EmployeeLeavePlanSelect SelectLast(SqlTransaction transaction, int employeeID, out int count)
		{
			int version = Company.GetServerVersion(transaction);
			return MySelectLast(Data.CreateSqlCommand("spEmployeeLeavePlanSelectLast",
				transaction), version, employeeID, out count);
		}
		/// <summary>
		/// Selects the last.
		/// </summary>
		/// <param name="openConnection">The open connection.</param>
		/// <param name="employeeID">The employee ID.</param>
		/// <param name="count">The count.</param>
		/// <returns>The last leave plan of the employee, or null if there is none</returns>
		public static EmployeeLeavePlanSelect SelectLast(SqlConnection openConnection, int employeeID, out int count)
		{
			int version = Company.GetServerVersion(openConnection);
			return MySelectLast(Data.CreateSqlCommand("spEmployeeLeavePlanSelectLast",
				openConnection), version, employeeID, out count);
		}
		/// <summary>
		/// Only the first row is read, so the procedure's ordering decides which plan counts as
		/// "last". If there are no rows the result is null, while count is still set.
		/// </summary>
		private static EmployeeLeavePlanSelect MySelectLast(SqlCommand command, int version, int employeeID, out int count)
		{
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@employee_id", SqlDbType.Int).Value = employeeID;
			SqlParameter count_param = parameters.Add("@count", SqlDbType.Int);
			count_param.Direction = ParameterDirection.Output;

			EmployeeLeavePlanSelect result;
			using (IDataReader reader = command.ExecuteReader())
			{
				if (reader.Read())
				{
					EmployeeLeavePlanSelectOrdinals ordinals = new
						EmployeeLeavePlanSelectOrdinals(version, reader);
					result = new EmployeeLeavePlanSelect();
					ordinals.FillObjectFromReader(result, reader);
				}
				else
				{
					result = null;
				}
			}
			// SqlClient fills output parameters only after the reader is closed. That is why count
			// is read after the using block, not inside it.
			count = (int)count_param.Value;
			return result;
		}

		/// <summary>
		/// Lists the specified open connection.
		/// </summary>
		/// <param name="openConnection">The open connection.</param>
		/// <param name="employeeID">The employee ID.</param>
		/// <returns>The leave plans of the employee</returns>
		public static EmployeeLeavePlanSelect[] List(SqlConnection openConnection, int employeeID)
		{
			int version = Company.GetServerVersion(openConnection);
			IDataReader reader = Data.ExecuteCommandReturnReader(openConnection,
				"spEmployeeLeavePlanList", "@employee_id", employeeID);
			// MyList closes the reader, including when mapping a row fails.
			return MyList(version, reader);
		}

		/// <summary>
		/// Inserts the specified open connection.
		/// </summary>
		/// <param name="openConnection">The open connection.</param>
		/// <param name="plan">The plan.</param>
		/// <param name="employeeID">The employee ID.</param>
		/// <returns>The Item ID of the inserted leave plan</returns>
		public static int Insert(SqlConnection openConnection, EmployeeLeavePlan plan, int employeeID)
		{
			int version = Company.GetServerVersion(openConnection);
			return MyInsert(Data.CreateSqlCommand("spEmployeeLeavePlanInsert", openConnection),
				version, plan, employeeID);
		}

		/// <summary>
		/// Inserts the specified transaction.
		/// </summary>
		/// <param name="transaction">The transaction.</param>
		/// <param name="plan">The plan.</param>
		/// <param name="employeeID">The employee ID.</param>
		/// <returns>The Item ID of the inserted leave plan</returns>
		public static int Insert(SqlTransaction transaction, EmployeeLeavePlan plan, int employeeID)
		{
			int version = Company.GetServerVersion(transaction);
			return MyInsert(Data.CreateSqlCommand("spEmployeeLeavePlanInsert",
				transaction), version, plan, employeeID);
		}

		private static int MyInsert(SqlCommand command, int version,
			EmployeeLeavePlan plan, int employeeID)
		{
			SqlParameterCollection parameters = command.Parameters;
			plan.FillParameters(version, parameters);
			// @employee_id is added after FillParameters; the parameter order does not matter
			// because parameters are bound by name.
			parameters.Add("@employee_id", SqlDbType.Int).Value = employeeID;
			SqlParameter itemID = parameters.Add("@item_id", SqlDbType.Int);
			itemID.Direction = ParameterDirection.Output;
			command.ExecuteNonQuery();
			return (int)itemID.Value;
		}

		/// <summary>
		/// Inserts or updates the first plan.
		/// </summary>
		/// <param name="openConnection">The open connection.</param>
		/// <param name="plan">The plan.</param>
		/// <param name="employeeID">The employee ID.</param>
		/// <returns>The Item ID of the leave plan</returns>
		public static NullableInt InsertOrUpdateFirstPlan(SqlConnection openConnection, EmployeeLeavePlan plan, int employeeID)
		{
			int version = Company.GetServerVersion(openConnection);
			SqlCommand command = Data.CreateSqlCommand("spEmployeeLeavePlanInsertOrUpdateFirst",
				openConnection);
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@employee_id", SqlDbType.Int).Value = employeeID;
			plan.FillParameters(version, parameters);
			SqlParameter itemID = parameters.Add("@item_id", SqlDbType.Int);
			itemID.Direction = ParameterDirection.Output;
			command.ExecuteNonQuery();
			// The item ID is wrapped in NullableInt instead of being cast, so a DBNull output does
			// not throw here.
			return new NullableInt(itemID.Value);
		}

		/// <summary>
		/// Clears any existing leave and grants all possible leave using the specified plan.
		/// </summary>
		/// <param name="openConnection">The open connection.</param>
		/// <param name="planID">The plan ID.</param>
		/// <param name="start">The start.</param>
		/// <param name="recordUnused">if set to <c>true</c> [record unused].</param>
		public static void ClearAndSetAll(SqlConnection openConnection, NullableInt planID,
			DateTime start, bool recordUnused)
		{
			SqlCommand command = Data.CreateSqlCommand("spEmployeeLeavePlanClearAndSetAll",
				openConnection);
			// The timeout is 3600 seconds because this one call clears and regrants leave for
			// every employee on the plan. The default command timeout would be too short.
			command.CommandTimeout = 3600; // 1 hour
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@plan_id", SqlDbType.Int).Value = planID.Value;
			parameters.Add("@start_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(start);
			parameters.Add("@record_unused", SqlDbType.Bit).Value = recordUnused;
			command.ExecuteNonQuery();
		}

		/// <summary>
		/// Step 1 of a multi-step process to clear and set all leaves.
		/// </summary>
		/// <param name="transaction">The transaction.</param>
		/// <param name="planID">The plan ID.</param>
		/// <param name="start">The start.</param>
		/// <param name="recordUnused">if set to <c>true</c> [record unused].</param>
		/// <param name="batchID">The batch ID.</param>
		/// <returns>The employees affected</returns>
		public static ListItem[] ClearAndSetAllStep1(SqlTransaction transaction, int planID,
			DateTime start, bool recordUnused, int batchID)
		{
			// Step 1 clears leave and tags the work with batchID. Step 2 must be run afterward
			// with the same batchID and start date, inside the same transaction, to rebuild leave
			// beyond the newly entered entries.
			SqlCommand command = Data.CreateSqlCommand("spEmployeeLeavePlanClearAndSetAll_1",
				transaction);
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@plan_id", SqlDbType.Int).Value = planID;
			parameters.Add("@start_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(start);
			parameters.Add("@batch_id", SqlDbType.Int).Value = batchID;
			parameters.Add("@record_unused", SqlDbType.Bit).Value = recordUnused;
			IDataReader reader = command.ExecuteReader();
			return ListItems.List(reader, "Employee", "EmployeeID");
		}

		/// <summary>
		/// Once you've cleared all leaves (step 1) and entered any new leaves you have to go
		/// beyond those new leaves and reconstruct the leave data. This method accomplishes that using
		/// this batch ID.
		/// </summary>
		/// <param name="transaction">The transaction.</param>
		/// <param name="start">The start.</param>
		/// <param name="batchID">The batch ID.</param>
		public static void ClearAndSetAllStep2(SqlTransaction transaction,
			DateTime start, int batchID)
		{
			// Step 2 relies on the batch that step 1 recorded. Calling it with a batchID that step
			// 1 never used has nothing to rebuild.
			SqlCommand command = Data.CreateSqlCommand("spEmployeeLeavePlanClearAndSetAll_2",
				transaction);
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@start_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(start);
			parameters.Add("@batch_id", SqlDbType.Int).Value = batchID;
			command.ExecuteNonQuery();
		}

		/// <summary>
		/// Updates the specified open connection.
		/// </summary>
		/// <param name="openConnection">The open connection.</param>
		/// <param name="plan">The plan.</param>
		public static void Update(SqlConnection openConnection, EmployeeLeavePlanX plan)
		{
			int version = Company.GetServerVersion(openConnection);
			MyUpdate(Data.CreateSqlCommand("spEmployeeLeavePlanUpdate", openConnection),
				version, plan, plan.ItemID);
		}

		/// <summary>
		/// Updates the specified transaction.
		/// </summary>
		/// <param name="transaction">The transaction.</param>
		/// <param name="plan">The plan.</param>
		public static void Update(SqlTransaction transaction, EmployeeLeavePlanX plan)
		{
			int version = Company.GetServerVersion(transaction);
			MyUpdate(Data.CreateSqlCommand("spEmployeeLeavePlanUpdate", transaction), version,
				plan, plan.ItemID);
		}

		/// <summary>
		/// Updates the specified open connection.
		/// </summary>
		/// <param name="openConnection">The open connection.</param>
		/// <param name="plan">The plan.</param>
		/// <param name="itemID">The item ID.</param>
		public static void Update(SqlConnection openConnection, EmployeeLeavePlan plan, int itemID)
		{
			int version = Company.GetServerVersion(openConnection);
			MyUpdate(Data.CreateSqlCommand("spEmployeeLeavePlanUpdate", openConnection), version,
				plan, itemID);
		}

		/// <summary>
		/// Updates the specified transaction.
		/// </summary>
		/// <param name="transaction">The transaction.</param>
		/// <param name="plan">The plan.</param>
		/// <param name="itemID">The item ID.</param>
		public static void Update(SqlTransaction transaction, EmployeeLeavePlan plan, int itemID)
		{
			int version = Company.GetServerVersion(transaction);
			MyUpdate(Data.CreateSqlCommand("spEmployeeLeavePlanUpdate", transaction), version,
				plan, itemID);
		}

		private static void MyUpdate(SqlCommand command, int version,
			EmployeeLeavePlan plan, int itemID)
		{
			SqlParameterCollection parameters = command.Parameters;
			plan.FillParameters(version, parameters);
			parameters.Add("@item_id", SqlDbType.Int).Value = itemID;
			command.ExecuteNonQuery();
		}

		/// <summary>
		/// Removes the specified open connection.
		/// </summary>
		/// <param name="openConnection">The open connection.</param>
		/// <param name="itemID">The item ID.</param>
		public static void Delete(SqlConnection openConnection, int itemID)
		{
			Data.ExecuteCommand(openConnection, "spEmployeeLeavePlanDelete", "@item_id",
				itemID);
		}

		/// <summary>
		/// Removes the specified transaction.
		/// </summary>
		/// <param name="transaction">The transaction.</param>
		/// <param name="itemID">The item ID.</param>
		public static void Delete(SqlTransaction transaction, int itemID)
		{
			Data.ExecuteCommand(transaction, "spEmployeeLeavePlanDelete", "@item_id",
				itemID);
		}

		private static EmployeeLeavePlanSelect[] MyList(int version, IDataReader reader)
		{
			System.Collections.ArrayList list = new System.Collections.ArrayList();
			try
			{
				EmployeeLeavePlanSelectOrdinals ordinals = new
					EmployeeLeavePlanSelectOrdinals(version, reader);
				while (reader.Read())
				{
					EmployeeLeavePlanSelect plan = new EmployeeLeavePlanSelect();
					ordinals.FillObjectFromReader(plan, reader);
					list.Add(plan);
				}
			}
			finally
			{
				reader.Close();
			}
			return (EmployeeLeavePlanSelect[])list.ToArray(typeof(EmployeeLeavePlanSelect));
		}

		/// <summary>
		/// Counts the leave plans of the specified employee.
		/// </summary>
		/// <param name="connection">The connection.</param>
		/// <param name="employeeID">The employee ID.</param>
		/// <returns>The number of leave plans</returns>
		public static int Count(SqlConnection connection, int employeeID)
		{
			return Data.ExecuteCommandReturnInt(connection,
				"spEmployeeLeavePlanCount", "@employee_id", employeeID, "@count");
		}

		/// <summary>
		/// Caches column positions for leave plan results. The FTE column is only looked up from
		/// server version 170, because older procedures do not return it.
		/// </summary>
		private class EmployeeLeavePlanSelectOrdinals
		{
			private int m_iPlanIDOrdinal;
			private int m_iStartOrdinal;
			private int m_iStopOrdinal;
			private int m_iFTEOrdinal;
			private int m_iPlanOrdinal;
			private int m_iEmployeeIDOrdinal;
			private int m_iItemIDOrdinal;

			public EmployeeLeavePlanSelectOrdinals(int version, IDataReader reader)
			{
				m_iItemIDOrdinal = reader.GetOrdinal("ItemID");
				m_iPlanOrdinal = reader.GetOrdinal("Plan");
				m_iEmployeeIDOrdinal = reader.GetOrdinal("EmployeeID");
				m_iPlanIDOrdinal = reader.GetOrdinal("PlanID");
				m_iStartOrdinal = reader.GetOrdinal("Start");
				m_iStopOrdinal = reader.GetOrdinal("Stop");
				if (version >= 170)
				{
					m_iFTEOrdinal = reader.GetOrdinal("FTE");
				}
				else
				{
					// Minus one marks an absent FTE column, so that FillObjectFromReader never
					// calls GetOrdinal-dependent reads on it.
					m_iFTEOrdinal = -1;
				}
			}

			public void FillObjectFromReader(EmployeeLeavePlanSelect plan, IDataReader reader)
			{
				plan.PlanID = reader.GetInt32(this.m_iPlanIDOrdinal);
				// Start is read as a datetime column, even though it is written as a day count.
				// The procedure converts between the two.
				plan.Start = reader.GetDateTime(this.m_iStartOrdinal);
				plan.Stop = NullableDate.Read(reader, this.m_iStopOrdinal);
				plan.Plan = reader.GetString(this.m_iPlanOrdinal);
				plan.EmployeeID = reader.GetInt32(this.m_iEmployeeIDOrdinal);
				plan.ItemID = reader.GetInt32(this.m_iItemIDOrdinal);
				if (m_iFTEOrdinal >= 0)
				{
					plan.FTE = reader.GetDecimal(this.m_iFTEOrdinal);
				}
				else
				{
					// Without an FTE column the plan is treated as full time, which matches the
					// field's default of 1.
					plan.FTE = 1;
				}
			}
		}
	}
}
