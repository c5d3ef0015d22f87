/*
 * Holds one employee's COBRA tracking flag and dates and turns them into stored-procedure
 * parameters, sending every date as a day count past 1900. Saving goes through EmployeeCOBRAs,
 * which receives this object and an employee ID. The set of parameters depends on the server
 * version given to FillParameters.
 */
using System.Data;
using System.Data.SqlClient;

namespace WellaRia
{
	public class EmployeeCOBRA
	{
		internal void FillParameters(int serverVersion,SqlParameterCollection parameters)
		{
			parameters.Add("@track",SqlDbType.Bit).Value = Track;
			parameters.Add("@first_payment_due_day_past_1900",SqlDbType.Int).Value = FirstPaymentDue.ToDaysPast1900();
			parameters.Add("@next_payment_due_day_past_1900",SqlDbType.Int).Value = NextPaymentDue.ToDaysPast1900();
			parameters.Add("@eligible_day_past_1900",SqlDbType.Int).Value = Eligible.ToDaysPast1900();
			parameters.Add("@expires_day_past_1900",SqlDbType.Int).Value = Expires.ToDaysPast1900();
			parameters.Add("@notified_day_past_1900",SqlDbType.Int).Value = Notified.ToDaysPast1900();
			parameters.Add("@first_enrolled_day_past_1900",SqlDbType.Int).Value = FirstEnrolled.ToDaysPast1900();
			parameters.Add("@last_enrolled_day_past_1900",SqlDbType.Int).Value = LastEnrolled.ToDaysPast1900();
			parameters.Add("@declined_day_past_1900",SqlDbType.Int).Value = Declined.ToDaysPast1900();
			// From server version 56 on, the first and last qualifying-event IDs and days are
			// sent. Older servers get an empty @note text instead, so version 55 receives @note =
			// "" and none of the four qualifying-event parameters.
			if (serverVersion >= 56)
			{
				parameters.Add("@first_qe_id",SqlDbType.Int).Value = FirstQEID.Value;
				parameters.Add("@first_qe_day",SqlDbType.Int).Value = FirstQEDate.ToDaysPast1900();
				parameters.Add("@last_qe_id",SqlDbType.Int).Value = LastQEID.Value;
				parameters.Add("@last_qe_day",SqlDbType.Int).Value = LastQEDate.ToDaysPast1900();
			}
			else
			{
				parameters.Add("@note",SqlDbType.Text).Value = "";
			}
		}

		#region Update

		/// <summary>
		/// The caller names the employee here because this base type stores no EmployeeID.
		/// EmployeeCOBRAX carries its own.
		/// </summary>
		public void Update(SqlConnection openConnection,int employeeID)
		{
			EmployeeCOBRAs.Update(openConnection,this,employeeID);
		}

		public void Update(SqlTransaction transaction,int employeeID)
		{
			EmployeeCOBRAs.Update(transaction,this,employeeID);
		}

		#endregion

		//--------------------------------------------------------------------
		// Data members
		//--------------------------------------------------------------------
		public bool	Track;
		public WelleFen.NullableDate	FirstPaymentDue;
		public WelleFen.NullableDate	NextPaymentDue;
		public WelleFen.NullableDate	Eligible;
		public WelleFen.NullableDate	Notified;
		public WelleFen.NullableDate	Expires;
		public WelleFen.NullableDate	FirstEnrolled;
		public WelleFen.NullableDate	LastEnrolled;
		public WelleFen.NullableDate	Declined;
		/// <summary>
		/// The qualifying-event fields start as Null, so if a caller never sets them, the version
		/// 56 branch sends each wrapper's Null value.
		/// </summary>
		public WelleFen.NullableInt	FirstQEID = WelleFen.NullableInt.Null;
		public WelleFen.NullableDate	FirstQEDate = WelleFen.NullableDate.Null;
		public WelleFen.NullableInt	LastQEID = WelleFen.NullableInt.Null;
		public WelleFen.NullableDate	LastQEDate = WelleFen.NullableDate.Null;
	}
}
