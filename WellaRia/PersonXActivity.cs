/*
 * Holds an activity text tied to a RegardingID and hands itself to PersonXActivities for insert
 * and update, over either a connection or a transaction.
 */
namespace WellaRia
{
	using System;
	using WelleFen;
	using System.Data.SqlClient;

	public class PersonXActivity
	{
		public int RegardingID;
		public string Activity;
		public DateTime Created;

		/// <summary>
		/// Only RegardingID and Activity become parameters, and Created is not sent.
		/// </summary>
		internal void FillParameters(SqlParameterCollection parameters)
		{
			parameters.Add("@regarding_id", System.Data.SqlDbType.Int).Value = this.RegardingID;
			parameters.Add("@activity", System.Data.SqlDbType.NVarChar, 4000).Value = this.Activity;
		} // FillParameters

		public int Insert(SqlConnection openConnection)
		{
			return PersonXActivities.Insert(openConnection, this);
		} // Insert

		public int Insert(SqlTransaction transaction)
		{
			return PersonXActivities.Insert(transaction, this);
		} // Insert
		
		public void Update(SqlConnection openConnection, int activityID)
		{
			PersonXActivities.Update(openConnection, this, activityID);
		} // Update

		public void Update(SqlTransaction transaction, int activityID)
		{
			PersonXActivities.Update(transaction, this, activityID);
		} // Update
	} // PersonXActivity
} // WellaRia
