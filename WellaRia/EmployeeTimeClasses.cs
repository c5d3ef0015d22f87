/*
 * Defines the data carriers for employee time entries, together with a filter that turns date
 * ranges and status masks into stored-procedure parameters. EmployeeTime holds one entry: it can
 * compare itself to another entry with a 30-second tolerance (Equals) or exactly (Matches), copy
 * itself, and build insert or update parameters whose set grows with the server version.
 * EmployeeTimeX adds the row ID, and EmployeeTimeSelect adds display and approval fields, with
 * each level's CopyTo first calling the level below. The Insert and Update methods only forward to
 * EmployeeTimes. The small row classes at the top are plain field holders.
 */
using System;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	#region DateTimeLeaveRow
	public class DateTimeLeaveRow
	{
		public DateTime Date;
		public int TimeSeconds;
		public int LeaveSeconds;
	}
	#endregion // DateTimeLeaveRow

	#region EmployeePayrollItem
	public class EmployeePayrollItem
	{
		public int EmployeeID;
		public string SyncID;
		public string Item;
		public decimal Rate;
		public bool Fixed;
	}
	#endregion // EmployeePayrollItem

	#region EmployeeTimeExport
	public class EmployeeTimeExport
	{
		public int EmployeeID;
		public string SyncID;
		public string Item;
		public decimal Rate;
		public bool Fixed;
		public string Project;
		public int Seconds;
		public DateTime Date;
	}
	#endregion // EmployeeTimeExport
	
	#region EmployeeTime and EmployeeTimeFilter class
	/// <summary>
	/// By default every range spans the widest DateTime values. The AND mask is 0 and the OR mask
	/// is int.MaxValue, so no field narrows the result until a caller sets it.
	/// </summary>
	public class EmployeeTimeFilter
	{
		public FilterCriteriaEmployees Employees = new FilterCriteriaEmployees();
		public DateTime InStart = DateTime.MinValue;
		public DateTime InStop = DateTime.MaxValue;
		public EmployeeTimeStatusEnum StatusAndMask = 0;
		public EmployeeTimeStatusEnum StatusOrMask = (EmployeeTimeStatusEnum)int.MaxValue;
		public DateTime CreatedStart = DateTime.MinValue;
		public DateTime CreatedStop = DateTime.MaxValue;
		public DateTime PPEStart = DateTime.MinValue;
		public DateTime PPEStop = DateTime.MaxValue;
		
		public EmployeeTimeFilter()
		{
		}
		
		/// <summary>
		/// Restricts the filter to one employee and an In date range, leaving the other ranges
		/// open.
		/// </summary>
		public EmployeeTimeFilter(int employeeID, DateTime start, DateTime stop)
		{
			Employees = FilterCriteriaEmployees.Employee(employeeID);
			InStart = start;
			InStop = stop;
		}
		
		public EmployeeTimeFilter(DateTime start, DateTime stop)
		{
			InStart = start;
			InStop = stop;
		}

		/// <summary>
		/// Each date is converted by NullableDate.ConvertDateTimeToDaysPast1900 into an Int
		/// parameter. The employee criteria are turned into a batch value through Employees.Batch,
		/// which needs the open connection.
		/// </summary>
		public void FillParameters(SqlConnection openConnection, SqlParameterCollection parameters, int serverVersion)
		{
			parameters.Add("@batch_id", System.Data.SqlDbType.Int).Value = Employees.Batch(openConnection);
			parameters.Add("@in_start", System.Data.SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(InStart);
			parameters.Add("@in_stop", System.Data.SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(InStop);
			parameters.Add("@created_start", System.Data.SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(CreatedStart);
			parameters.Add("@created_stop", System.Data.SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(CreatedStop);
			parameters.Add("@status_and_mask", System.Data.SqlDbType.Int).Value = (int)StatusAndMask;
			parameters.Add("@status_or_mask", System.Data.SqlDbType.Int).Value = (int)StatusOrMask;
		    // The pay-period-end range is only sent from version 106, so older servers receive
		    // neither parameter.
		    if (serverVersion >= 106)
		    {
		        parameters.Add("@ppe_start", System.Data.SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(PPEStart);
		        parameters.Add("@ppe_stop", System.Data.SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(PPEStop);
		    }
		}
	}

	public class EmployeeTime
	{
		#region Members
		public DateTime In;
		public int Seconds;
		public int EmployeeID;
		public string EmployeeComment = "";
		public string ManagerComment = "";
		public decimal PayRate;
		public decimal FixedPay;
		public decimal BillingRate;
		public decimal FixedBilling;
		public int TypeID;
		public EmployeeTimeStatusEnum StatusID;
		public NullableInt TaskID = NullableInt.Null;
		public NullableInt ProjectID = NullableInt.Null;
		public int OdometerStart;
		public int OdometerStop;
		public string SourceIn = "";
		public string SourceOut = "";
		public NullableDate PPE = NullableDate.Null;
		public NullableInt GMT_Hours = NullableInt.Null;
		#endregion // Members

		#region Utility Methods
		/// <summary>
		/// Treats two second counts as equal when they differ by less than 30. For example, 100 and
		/// 129 are equal, but 100 and 130 are not.
		/// </summary>
		public static bool IsTimeEqual(int a, int b)
		{
			return System.Math.Abs(a - b) < 30;
		}
		
		/// <summary>
		/// Applies the same under-30-second tolerance to timestamps, using the absolute difference
		/// so the order of the arguments does not matter.
		/// </summary>
		public static bool IsTimeEqual(DateTime a, DateTime b)
		{
			return System.Math.Abs(a.Subtract(b).TotalSeconds) < 30;
		}
		
		/// <summary>
		/// This is an overload, not an override of object.Equals. In and Seconds allow the
		/// 30-second tolerance, and PPE counts as equal when either side is null. Unlike Matches,
		/// it also compares FixedBilling, SourceIn and SourceOut.
		/// </summary>
		public bool Equals(EmployeeTime a)
		{
			return IsTimeEqual(a.In, In) &&
				IsTimeEqual(a.Seconds, Seconds) &&
				a.EmployeeID == EmployeeID && 
				a.EmployeeComment == EmployeeComment && 
				a.ManagerComment == ManagerComment && 
				a.PayRate == PayRate && 
				a.FixedPay == FixedPay && 
				a.BillingRate == BillingRate && 
				a.FixedBilling == FixedBilling && 
				a.TypeID == TypeID && 
				a.StatusID.Equals(StatusID) && 
				a.TaskID.Equals(TaskID) && 
				a.ProjectID.Equals(ProjectID) && 
				a.OdometerStart == OdometerStart && 
				a.OdometerStop == OdometerStop && 
				a.SourceIn == SourceIn &&
				a.SourceOut == SourceOut &&
				a.GMT_Hours.Equals(GMT_Hours) &&
				( a.PPE.IsNull || PPE.IsNull || a.PPE.Equals(PPE) );
		}
		
		/// <summary>
		/// The format string puts an explicit sign on every value: -5 becomes " GMT-5", 3 becomes "
		/// GMT+3", and 0 becomes " GMT+0". A null offset gives an empty string.
		/// </summary>
		public string GetGMTString()
		{
			if( !GMT_Hours.IsNull )
			{
				return " GMT" + GMT_Hours.ID.ToString("+0;-0;+0");
			}
			return "";
		}
		
		/// <summary>
		/// Requires In and Seconds to match exactly. StatusID is only compared when compareStatusID
		/// is true. PPE still matches when either side is null, and FixedBilling and the source
		/// strings are not compared.
		/// </summary>
		public bool Matches(EmployeeTime target, bool compareStatusID)
		{
			return target.In == In && 
					target.Seconds == Seconds && 
					target.EmployeeID == EmployeeID && 
					target.EmployeeComment == EmployeeComment && 
					target.ManagerComment == ManagerComment && 
					target.PayRate == PayRate && 
					target.FixedPay == FixedPay && 
					target.BillingRate == BillingRate && 
					target.TypeID == TypeID && 
					(compareStatusID && target.StatusID == StatusID || !compareStatusID) &&  
					target.TaskID.Equals(TaskID) && 
					target.ProjectID.Equals(ProjectID) && 
					target.OdometerStart == OdometerStart && 
					target.OdometerStop == OdometerStop &&
					( target.PPE.IsNull || PPE.IsNull || target.PPE.Equals(PPE) ) &&
					GMT_Hours.Equals(target.GMT_Hours);
		}

		/// <summary>
		/// The nullable fields are written through their own CopyTo into the instances the target
		/// already holds, rather than by replacing the target's references.
		/// </summary>
		public void CopyTo(EmployeeTime target)
		{
			target.EmployeeID = EmployeeID;
			target.In = In;
			target.Seconds = Seconds;
			target.EmployeeComment = EmployeeComment;
			target.ManagerComment = ManagerComment;
			target.PayRate = PayRate;
			target.FixedPay = FixedPay;
			target.BillingRate = BillingRate;
			target.FixedBilling = FixedBilling;
			target.TypeID = TypeID;
			target.StatusID = StatusID;
			TaskID.CopyTo(target.TaskID);
			ProjectID.CopyTo(target.ProjectID);
			target.OdometerStart = OdometerStart;
			target.OdometerStop = OdometerStop;
			PPE.CopyTo(target.PPE);
			GMT_Hours.CopyTo(target.GMT_Hours);
		}
		
		/// <summary>
		/// The base parameters are always added, and later server versions add more: 47 adds fixed
		/// pay and billing, 101 adds the sources, 106 adds PPE and 122 adds the GMT offset. For
		/// example, version 105 gets the fixed amounts and sources but no PPE or GMT.
		/// </summary>
		internal void FillParameters(SqlParameterCollection parameters, int serverVersion)
		{
			parameters.Add("@employee_id", System.Data.SqlDbType.Int).Value = EmployeeID;
			parameters.Add("@in", System.Data.SqlDbType.DateTime).Value = In;
			parameters.Add("@seconds", System.Data.SqlDbType.Int).Value = Seconds;
			parameters.Add("@employee_comment", System.Data.SqlDbType.NVarChar, 50).Value = EmployeeComment;
			parameters.Add("@manager_comment", System.Data.SqlDbType.NVarChar, 50).Value = ManagerComment;
			parameters.Add("@pay_rate", System.Data.SqlDbType.Money).Value = PayRate;
			parameters.Add("@billing_rate", System.Data.SqlDbType.Money).Value = BillingRate;
			parameters.Add("@type_id", System.Data.SqlDbType.Int).Value = TypeID;
			parameters.Add("@status_id", System.Data.SqlDbType.Int).Value = StatusID;
			parameters.Add("@task_id", System.Data.SqlDbType.Int).Value = TaskID.Value;
			parameters.Add("@project_id", System.Data.SqlDbType.Int).Value = ProjectID.Value;
			parameters.Add("@odometer_start", System.Data.SqlDbType.Int).Value = OdometerStart;
			parameters.Add("@odometer_stop", System.Data.SqlDbType.Int).Value = OdometerStop;
			if (serverVersion >= 47)
			{
				parameters.Add("@fixed_pay", System.Data.SqlDbType.Money).Value = FixedPay;
				parameters.Add("@fixed_billing", System.Data.SqlDbType.Money).Value = FixedBilling;
			}
			if( serverVersion >= 101 )
			{
				parameters.Add("@source_in", System.Data.SqlDbType.NVarChar, 50).Value = SourceIn;
				parameters.Add("@source_out", System.Data.SqlDbType.NVarChar, 50).Value = SourceOut;
			}
			if( serverVersion >= 106 )
			{
				parameters.Add("@ppe", System.Data.SqlDbType.Int).Value = PPE.ToDaysPast1900();
			}
			if( serverVersion >= 122 )
			{
				parameters.Add("@gmt_hours", System.Data.SqlDbType.Int).Value = GMT_Hours.Value;
			}
		}
		#endregion // Utility Methods
		
		#region Insert and Update to differentiate overload
		/// <summary>
		/// Both Insert overloads pass this entry to EmployeeTimes.Insert and return its result
		/// unchanged.
		/// </summary>
		public int Insert(SqlConnection openConnection)
		{
			return EmployeeTimes.Insert(openConnection, this);
		}
		
		public int Insert(SqlTransaction transaction)
		{
			return EmployeeTimes.Insert(transaction, this);
		}
		
		/// <summary>
		/// The row to update is given as itemID because EmployeeTime carries no row ID of its own.
		/// </summary>
		public void Update(SqlConnection openConnection, int itemID)
		{
			EmployeeTimes.Update(openConnection, this, itemID);
		}
		
		public void Update(SqlTransaction transaction, int itemID)
		{
			EmployeeTimes.Update(transaction, this, itemID);
		}		
		#endregion // Insert and Update to differentiate overload
	}

	/// <summary>
	/// Adds the row's ID, so its Update overloads need no separate ID argument.
	/// </summary>
	public class EmployeeTimeX : EmployeeTime
	{
		public int ItemID;
		public void Update(SqlConnection openConnection)
		{
			EmployeeTimes.Update(openConnection, this);
		}

		public void Update(SqlTransaction transaction)
		{
			EmployeeTimes.Update(transaction, this);
		}
		
		/// <summary>
		/// This overload copies the base fields through EmployeeTime.CopyTo and then copies ItemID.
		/// </summary>
		public void CopyTo(EmployeeTimeX target)
		{
			base.CopyTo(target);
			target.ItemID = ItemID;
		}
	}
	
	/// <summary>
	/// Adds display text, mileage and the last submission and approval details on top of the stored
	/// entry.
	/// </summary>
	public class EmployeeTimeSelect : EmployeeTimeX
	{
		public string Employee = "";
		public string ProjectClass = "";
		public string Project = "";
		public string Status = "";
		public string Type = "";
		public int Mileage;
		public string CompLeaveType = "";
		public NullableInt ProjectClassID = NullableInt.Null;
		public bool OTEligible = false;
		public NullableDate LastApproved = NullableDate.Null;
		public NullableDate LastSubmitted = NullableDate.Null;
		public string LastApprovedBy = "";
		public string LastSubmittedBy = "";
		
		/// <summary>
		/// Chains through EmployeeTimeX.CopyTo, so ItemID and the base fields are copied before the
		/// display fields.
		/// </summary>
		public void CopyTo(EmployeeTimeSelect target)
		{
			base.CopyTo(target);
			target.Project = this.Project;
			target.ProjectClass = ProjectClass;
			target.Employee = Employee;
			target.Mileage = Mileage;
			target.Type = Type;
			target.CompLeaveType = CompLeaveType;
			target.OTEligible = OTEligible;
			ProjectClassID.CopyTo(target.ProjectClassID);
			LastApproved.CopyTo(target.LastApproved);
			target.LastApprovedBy = LastApprovedBy;
			LastSubmitted.CopyTo(target.LastSubmitted);
			target.LastSubmittedBy = LastSubmittedBy;			
		}
	}
	#endregion // EmployeeTime and EmployeeTimeFilter class
}
