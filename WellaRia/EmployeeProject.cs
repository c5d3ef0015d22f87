/*
 * Records which employee is assigned to which project, with pay and billing rates, a share percent
 * and start and stop dates, and builds filters for querying such assignments.
 * EmployeeProjectFilter holds every filter bound with wide defaults and turns them into
 * parameters. Its AsOf and Employee factories also prepare a batch through Batches.Prepare and
 * keep that batch's ID. EmployeeProject writes a row through spEmployeeProjectInsert or
 * spEmployeeProjectUpdate, first asking for the server version so that only the parameters that
 * version takes are sent. EmployeeProjectX adds the row's ItemID, and EmployeeProjectSelect adds
 * the names and inherited rates a query returns.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	public class EmployeeProjectFilter
	{
		public NullableInt ProjectID = NullableInt.Null;
		public int BatchID;
		public NullableDate OpenAsOf = NullableDate.Null;
		public NullableDate ClosedBetweenMin = NullableDate.Null;
		/// <summary>
		/// Defaults span each range in full: percent 0 to 100, ClosedBetweenMax at
		/// DateTime.MaxValue and rate maxima at Data.MaxSmallMoney. A caller narrows a range by
		/// changing one of its ends.
		/// </summary>
		public DateTime ClosedBetweenMax = DateTime.MaxValue;
		public TriState ProjectManagerIDNotNull = TriState.Null;
		public NullableInt ProjectManagerID = NullableInt.Null;
		public int PercentMin = 0;
		public int PercentMax = 100;
		public TriState PayRateNotNull = TriState.Null;
		public NullableDecimal PayRateMin = NullableDecimal.Null;
		public decimal PayRateMax = Data.MaxSmallMoney;
		public TriState BillingRateNotNull = TriState.Null;
		public NullableDecimal BillingRateMin = NullableDecimal.Null;
		public decimal BillingRateMax = Data.MaxSmallMoney;
		public decimal InheritedPayRateMin = 0;
		public decimal InheritedPayRateMax = Data.MaxSmallMoney;
		public decimal InheritedBillingRateMin = 0;
		public decimal InheritedBillingRateMax = Data.MaxSmallMoney;

		/// <summary>
		/// Sets the as-of date and a batch prepared from the active-employees choice; every other
		/// field keeps its default.
		/// </summary>
		public static EmployeeProjectFilter AsOf(SqlConnection openConnection, TriState activeEmployees, DateTime asof)
		{
			EmployeeProjectFilter filter = new EmployeeProjectFilter();
			filter.OpenAsOf.Date = asof;
			filter.BatchID = Batches.Prepare(openConnection, activeEmployees);
			return filter;
		}

		/// <summary>
		/// Here the batch is prepared for one employee, and the optional date goes into OpenAsOf
		/// through asof.CopyTo.
		/// </summary>
		public static EmployeeProjectFilter Employee(SqlConnection openConnection, int employeeID, NullableDate asof)
		{
			EmployeeProjectFilter filter = new EmployeeProjectFilter();
			asof.CopyTo(filter.OpenAsOf);
			filter.BatchID = Batches.Prepare(openConnection, employeeID);
			return filter;
		}

		internal void FillParameters(SqlParameterCollection parameters)
		{
			parameters.Add("@batch_id", SqlDbType.Int).Value = BatchID;
			parameters.Add("@project_id", SqlDbType.Int).Value = ProjectID.Value;
			// Dates are sent as Int parameters produced by the day-count helpers rather than as
			// SQL date values; the nullable and tri-state fields pass their Value property as it
			// stands.
			parameters.Add("@open_as_of", SqlDbType.Int).Value = OpenAsOf.ToDaysPast1900();
			parameters.Add("@closed_between_min", SqlDbType.Int).Value = ClosedBetweenMin.ToDaysPast1900();
			parameters.Add("@closed_between_max", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(ClosedBetweenMax);
			parameters.Add("@project_manager_id_not_null", SqlDbType.Bit).Value = ProjectManagerIDNotNull.Value;
			parameters.Add("@project_manager_id", SqlDbType.Int).Value = ProjectManagerID.Value;
			parameters.Add("@percent_min", SqlDbType.Int).Value = PercentMin;
			parameters.Add("@percent_max", SqlDbType.Int).Value = PercentMax;
			parameters.Add("@pay_rate_not_null", SqlDbType.Bit).Value = PayRateNotNull.Value;
			parameters.Add("@pay_rate_min", SqlDbType.SmallMoney).Value = PayRateMin.Value;
			parameters.Add("@pay_rate_max", SqlDbType.SmallMoney).Value = PayRateMax;
			parameters.Add("@billing_rate_not_null", SqlDbType.Bit).Value = BillingRateNotNull.Value;
			parameters.Add("@billing_rate_min", SqlDbType.SmallMoney).Value = BillingRateMin.Value;
			parameters.Add("@billing_rate_max", SqlDbType.SmallMoney).Value = BillingRateMax;
			parameters.Add("@inherited_pay_rate_min", SqlDbType.SmallMoney).Value = InheritedPayRateMin;
			parameters.Add("@inherited_pay_rate_max", SqlDbType.SmallMoney).Value = InheritedPayRateMax;
			parameters.Add("@inherited_billing_rate_min", SqlDbType.SmallMoney).Value = InheritedBillingRateMin;
			parameters.Add("@inherited_billing_rate_max", SqlDbType.SmallMoney).Value = InheritedBillingRateMax;
		}
	} // EmployeeProjectFilter

	public class EmployeeProject
	{
		public int EmployeeID;
		public int ProjectID;
		public NullableDecimal PayRate = NullableDecimal.Null;
		public NullableDecimal FixedPay = NullableDecimal.Null;
		public NullableDecimal BillingRate = NullableDecimal.Null;
		public NullableDecimal FixedBilling = NullableDecimal.Null;
		public DateTime Start;
		public NullableDate Stop = NullableDate.Null;
		public int Percent;
		public string Comment;
		public EmployeeProjectFlagEnum Flags;

		private void FillParams(SqlParameterCollection parameters, int serverVersion)
		{
			parameters.Add("@project_id", SqlDbType.Int).Value = ProjectID;
			parameters.Add("@employee_id", SqlDbType.Int).Value = EmployeeID;
			parameters.Add("@pay_rate", SqlDbType.SmallMoney).Value = PayRate.Value;
			parameters.Add("@billing_rate", SqlDbType.SmallMoney).Value = BillingRate.Value;
			parameters.Add("@start_day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(Start);
			parameters.Add("@stop_day", SqlDbType.Int).Value = Stop.ToDaysPast1900();
			parameters.Add("@percent", SqlDbType.Int).Value = Percent;
			parameters.Add("@comment", SqlDbType.VarChar, 50).Value = Comment;
			if (serverVersion >= 47)
			{
				parameters.Add("@fixed_pay", SqlDbType.SmallMoney).Value = FixedPay.Value;
				parameters.Add("@fixed_billing", SqlDbType.SmallMoney).Value = FixedBilling.Value;
			}
			if (serverVersion >= 116)
				parameters.Add("@flags", SqlDbType.Int).Value = (int)Flags;
		}

		public void Update(SqlConnection openConnection, int itemID)
		{
			// The version is looked up on every call so that FillParams sends only what that
			// server takes.
			int serverVersion = Company.GetServerVersion(openConnection);
			MyUpdate(Data.CreateSqlCommand("spEmployeeProjectUpdate", openConnection), itemID, serverVersion);
		}

		public void Update(SqlTransaction transaction, int itemID)
		{
			int serverVersion = Company.GetServerVersion(transaction);
			MyUpdate(Data.CreateSqlCommand("spEmployeeProjectUpdate", transaction), itemID, serverVersion);
		}

		private void MyUpdate(SqlCommand command, int itemID, int serverVersion)
		{
			SqlParameterCollection parameters = command.Parameters;
			FillParams(parameters, serverVersion);
			parameters.Add("@item_id", SqlDbType.Int).Value = itemID;
			command.ExecuteNonQuery();
		}

		public int Insert(SqlConnection openConnection)
		{
			int serverVersion = Company.GetServerVersion(openConnection);
			return MyInsert(Data.CreateSqlCommand("spEmployeeProjectInsert", openConnection), serverVersion);
		}
		public int Insert(SqlTransaction transaction)
		{
			int serverVersion = Company.GetServerVersion(transaction);
			return MyInsert(Data.CreateSqlCommand("spEmployeeProjectInsert", transaction), serverVersion);
		}

		private int MyInsert(SqlCommand command, int serverVersion)
		{
			SqlParameterCollection parameters = command.Parameters;
			FillParams(parameters, serverVersion);
			// The procedure must set this output, since casting a database NULL to int throws.
			SqlParameter pItemID = parameters.Add("@item_id", SqlDbType.Int);
			pItemID.Direction = ParameterDirection.Output;
			command.ExecuteNonQuery();
			return (int)pItemID.Value;
		}
	} // EmployeeProject
	public class EmployeeProjectX : EmployeeProject
	{
		public int ItemID;

		/// <summary>
		/// Updates the row named by this object's own ItemID.
		/// </summary>
		public void Update(SqlConnection openConnection)
		{
			Update(openConnection, ItemID);
		}

		public void Update(SqlTransaction transaction)
		{
			Update(transaction, ItemID);
		}
	} // EmployeeProject

	public class EmployeeProjectSelect : EmployeeProjectX
	{
		public string Employee;
		public string Project;
		public bool Default
		{
			// True when the Default bit is set in Flags, whatever other bits are set; Flags of
			// Default alone gives true, and Flags of 0 gives false.
			get { return (Flags & EmployeeProjectFlagEnum.Default) != 0; }
		}
		/// <summary>
		/// Unlike the nullable rates above, these are plain decimals, and Insert and Update never
		/// send them.
		/// </summary>
		public decimal InheritedPayRate;
		public decimal InheritedBillingRate;
		public decimal InheritedFixedPay;
		public decimal InheritedFixedBilling;
	} // EmployeeProjectSelect
} // WellaRia
