/*
 * Collects the criteria for the project list query and turns them into parameters of
 * spProjectList. Each criterion starts out as Null, and the maximum amounts default to
 * Data.MaxSmallMoney. The static presets build a fresh instance on every call, so a caller can
 * adjust one without affecting others. FillParameters reads the server version itself and adds
 * newer parameters only from the version that knows them.
 */
using System.Data.SqlClient;
using WelleFen;
namespace WellaRia
{
	/// <summary>
	/// Summary description for ProjectFilter.
	/// </summary>
	public class ProjectFilter
	{

		public NullableInt ProjectManagerID = NullableInt.Null;
		public TriState Active = TriState.Null;
		public NullableInt LocationID = NullableInt.Null;
		public NullableInt ClassID = NullableInt.Null;

		public TriState PayRateNotNull   = TriState.Null;
		public NullableDecimal PayRateMin = NullableDecimal.Null;
		/// <summary>
		/// The maximums are plain decimals rather than nullable ones, so an upper bound is always
		/// sent, by default Data.MaxSmallMoney.
		/// </summary>
		public decimal PayRateMax  = Data.MaxSmallMoney;

		public TriState BillingRateNotNull   = TriState.Null;
		public NullableDecimal BillingRateMin = NullableDecimal.Null;
		public decimal BillingRateMax  = Data.MaxSmallMoney;

		public TriState FixedPayNotNull = TriState.Null;
		public NullableDecimal FixedPayMin = NullableDecimal.Null;
		public decimal FixedPayMax = Data.MaxSmallMoney;

		public TriState FixedBillingNotNull = TriState.Null;
		public NullableDecimal FixedBillingMin = NullableDecimal.Null;
		public decimal FixedBillingMax = Data.MaxSmallMoney;
		
		static public ProjectFilter ActiveOnly
		{
			get
			{
				ProjectFilter result = new ProjectFilter();
				// ActiveOnly calls Raise on Active, while Inactive below calls Lower. All other
				// fields keep their defaults.
				result.Active.Raise();
				return result;
			}
		}

		static public ProjectFilter Inactive
		{
			get
			{
				ProjectFilter result = new ProjectFilter();
				result.Active.Lower();
				return result;
			}
		}


		/// <summary>
		/// Leaves every field at its default value.
		/// </summary>
		static public ProjectFilter All
		{
			get
			{
				ProjectFilter result = new ProjectFilter();
				return result;
			}
		}

		/// <summary>
		/// ClassID is sent only from server version 54, so on older servers this preset adds no
		/// class parameter.
		/// </summary>
		static public ProjectFilter Class(int classID)
		{
			ProjectFilter result = new ProjectFilter();
			result.ClassID.ID = classID;
			return result;
		}


		public void FillParameters(SqlConnection openConnection, SqlParameterCollection parameters)
		{
			int version = Company.GetServerVersion(openConnection);
			parameters.Add("@project_manager_id", System.Data.SqlDbType.Int).Value 
				= this.ProjectManagerID.Value;
			parameters.Add("@active", System.Data.SqlDbType.Bit).Value = this.Active.Value;
			parameters.Add("@location_id", System.Data.SqlDbType.Int).Value 
				= this.LocationID.Value;
			parameters.Add("@pay_rate_not_null", System.Data.SqlDbType.Bit).Value 
				= this.PayRateNotNull.Value;
			parameters.Add("@pay_rate_min", System.Data.SqlDbType.Money).Value 
				= this.PayRateMin.Value;
			parameters.Add("@pay_rate_max", System.Data.SqlDbType.Money).Value 
				= this.PayRateMax;
			parameters.Add("@billing_rate_not_null", System.Data.SqlDbType.Bit).Value 
				= this.BillingRateNotNull.Value;
			parameters.Add("@billing_rate_min", System.Data.SqlDbType.Money).Value 
				= this.BillingRateMin.Value;
			parameters.Add("@billing_rate_max", System.Data.SqlDbType.Money).Value 
				= this.BillingRateMax;
			if(version >= 54)
			{
				parameters.Add("@class_id", System.Data.SqlDbType.Int).Value 
					= this.ClassID.Value;
			}
			if(version >= 58)
			{
				parameters.Add("@fixed_pay_not_null", System.Data.SqlDbType.Bit).Value 
					= this.FixedPayNotNull.Value;
				parameters.Add("@fixed_pay_min", System.Data.SqlDbType.Money).Value 
					= this.FixedPayMin.Value;
				parameters.Add("@fixed_pay_max", System.Data.SqlDbType.Money).Value 
					= this.FixedPayMax;
				parameters.Add("@fixed_billing_not_null", System.Data.SqlDbType.Bit).Value 
					= this.FixedBillingNotNull.Value;
				parameters.Add("@fixed_billing_min", System.Data.SqlDbType.Money).Value 
					= this.FixedBillingMin.Value;
				parameters.Add("@fixed_billing_max", System.Data.SqlDbType.Money).Value 
					= this.FixedBillingMax;
			}

		}
	}
}
