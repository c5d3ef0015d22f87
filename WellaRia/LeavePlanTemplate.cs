/*
 * Turns a template (plan name, description, day count, bump flag) into stored rows inside the
 * caller's transaction. It inserts a LeavePlan, then a major leave rate for the new plan through
 * spLeaveRateInsertMajor, and, when asked, a minor rate through spLeaveRateInsertMinor.
 */
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	public class LeavePlanTemplate
	{
		public int Days;
		public bool Bump;
		public string Plan;
		public string Description;

		/// <summary>
		/// All three steps use the one transaction, so rolling it back after a failed rate insert
		/// also undoes the plan insert.
		/// </summary>
		public void Commit(SqlTransaction transaction,int primaryTypeID,int periodID, bool accrueMinor)
		{
			LeavePlan plan=new LeavePlan();
			plan.Plan=Plan;
			plan.Description=Description;
			int planID=plan.Insert(transaction);
			
			SqlCommand command=Data.CreateSqlCommand("spLeaveRateInsertMajor",transaction);
			SqlParameterCollection parameters=command.Parameters;
			parameters.Add("@planid",SqlDbType.Int).Value=planID;
			parameters.Add("@ptid",SqlDbType.Int).Value=primaryTypeID;
			parameters.Add("@bump",SqlDbType.Bit).Value=Bump;
			// Days are stored as seconds at 28800 per day. For example, Days=5 sends 144000.
			parameters.Add("@seconds",SqlDbType.Int).Value=28800*Days;
			parameters.Add("@periodid",SqlDbType.Int).Value=periodID;
			command.ExecuteNonQuery();

			if (accrueMinor)
			{
				Data.ExecuteCommand (transaction ,"spLeaveRateInsertMinor" , "@plan_id" , planID,"@ptid",primaryTypeID);
			}
		}
	}
}
