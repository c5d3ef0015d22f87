/*
 * Holds one leave limit: a maximum number of seconds for a leave type and plan, over a period with
 * a day and month. It saves itself through LeaveLimits over a connection or a transaction, and
 * LeaveLimitSelect adds display text.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Security.Principal;
using Microsoft.Win32;
using WelleFen;
namespace WellaRia
{
	public class LeaveLimit
	{
		public NullableInt MaxSeconds;
		public LeavePeriodEnum PeriodID;
		public byte Day;
		public byte Month;
		public int TypeID;
		public int PlanID;

		///////////////////////////
		// Intended for module use only
		//

		internal void FillParameters(SqlParameterCollection parameters)
		{
			parameters.Add("@day", SqlDbType.TinyInt).Value = this.Day;
			parameters.Add("@month", SqlDbType.TinyInt).Value = this.Month;
			parameters.Add("@max_seconds", SqlDbType.Int).Value = this.MaxSeconds.Value;
			// The period is stored as its integer enum value.
			parameters.Add("@period_id", SqlDbType.Int).Value = (int)this.PeriodID;
			parameters.Add("@type_id", SqlDbType.Int).Value = this.TypeID;
			parameters.Add("@plan_id", SqlDbType.Int).Value = this.PlanID;
		}
		internal void Update(SqlConnection openConnection)
		{
			LeaveLimits.Update(openConnection, this);
		}
		internal void Update(SqlTransaction transaction)
		{
			LeaveLimits.Update(transaction, this);
		}
	}
	public class LeaveLimitSelect: LeaveLimit
	{
		public string Type;
		public string Description;

		public override string ToString()
		{
			// Lists and combo boxes show the type name.
			return this.Type;
		}
	}
}
