/*
 * Holds one applicant's record as plain public fields and writes it into the parameter collection
 * of an update command. Each column the database may leave null is modelled as a value field plus
 * a matching IsNull flag, since int and DateTime cannot be null themselves. FillParameters is
 * internal and is reached through Update. Update hands the object to Applicants.Update, which
 * builds the stored-procedure command on the caller's transaction, lets this object add its
 * parameters, appends the applicant ID and executes it.
 */
using System;

namespace WellaRia
{
	public class Applicant
	{
		public DateTime Applied;												// in database as days past 1900
		public string CurrentEmployer;
		public int PayRangePeriodID;
		public int StageID;
		public decimal PayExpectationMin;
		public decimal PayExpectationMax;
		public bool WillRelocate;
		public string CurrentJobTitle;
		public bool ActiveApplicant;
		public int RecruiterID;													// Could be null
		/// <summary>
		/// When true, FillParameters ignores RecruiterID and sends DBNull in its place; when false,
		/// RecruiterID is sent as is.
		/// </summary>
		public bool RecruiterIDIsNull;
		public int RequisitionID;												// Could be null
		public bool RequisitionIDIsNull;
		public DateTime FollowUp;												// Could be null
		public bool FollowUpIsNull;
		public DateTime PhoneInterview;											// Could be null
		public bool PhoneInterviewIsNull;
		public DateTime NextInterview;											// Could be null
		public bool NextInterviewIsNull;
		public DateTime OfferLetterSent;										// Could be null
		public bool OfferLetterSentIsNull;
		public DateTime ResponseDue;											// Could be null
		public bool ResponseDueIsNull;
		public DateTime AcceptedOffer;											// Could be null
		public bool AcceptedOfferIsNull;
		public DateTime RejectedOffer;											// Could be null
		public bool RejectedOfferIsNull;
		public DateTime StartDate;												// Could be null
		public bool StartDateIsNull;
		public DateTime RejectedApplicant;										// Could be null
		public bool RejectedApplicantIsNull;

		/// <summary>
		/// Adds one parameter per field except the applicant ID, which the caller appends
		/// afterwards. Nullable ints become DBNull when their flag is set. Nullable dates pass both
		/// value and flag to the day-count conversion, while Applied has no flag and uses the
		/// single-argument form.
		/// </summary>
		internal void FillParameters( System.Data.SqlClient.SqlParameterCollection parameters )
		{
			// The cast to object lets both branches of the conditional share a type with
			// DBNull.Value.
			parameters.Add( "@requisition_id", System.Data.SqlDbType.Int ).Value = ( RequisitionIDIsNull ? System.DBNull.Value : (object) RequisitionID );
			parameters.Add( "@applied", System.Data.SqlDbType.Int ).Value =  WelleFen.DateUtilities.ConvertDateTimeToDaysPast1900( this.Applied );
			parameters.Add( "@current_employer", System.Data.SqlDbType.NVarChar, 50 ).Value = this.CurrentEmployer;
			parameters.Add( "@pay_range_period_id", System.Data.SqlDbType.Int ).Value = this.PayRangePeriodID;
			parameters.Add( "@recruiter_id", System.Data.SqlDbType.Int ).Value = ( RecruiterIDIsNull ? System.DBNull.Value : (object) RecruiterID );
			parameters.Add( "@stage_id", System.Data.SqlDbType.Int ).Value = this.StageID;
			// The pay range is sent as given; min and max are not compared here.
			parameters.Add( "@pay_expectation_min", System.Data.SqlDbType.Money ).Value = this.PayExpectationMin;
			parameters.Add( "@pay_expectation_max", System.Data.SqlDbType.Money ).Value = this.PayExpectationMax;
			parameters.Add( "@will_relocate", System.Data.SqlDbType.Bit ).Value = this.WillRelocate;
			parameters.Add( "@current_job_title", System.Data.SqlDbType.NVarChar, 50 ).Value = this.CurrentJobTitle;
			parameters.Add( "@active_applicant", System.Data.SqlDbType.Bit ).Value = this.ActiveApplicant;
			parameters.Add( "@follow_up", System.Data.SqlDbType.Int ).Value = WelleFen.DateUtilities.ConvertDateTimeToDaysPast1900( FollowUp, FollowUpIsNull );
			parameters.Add( "@phone_interview", System.Data.SqlDbType.Int ).Value = WelleFen.DateUtilities.ConvertDateTimeToDaysPast1900( PhoneInterview, PhoneInterviewIsNull );
			parameters.Add( "@first_interview", System.Data.SqlDbType.Int ).Value = WelleFen.DateUtilities.ConvertDateTimeToDaysPast1900( NextInterview, NextInterviewIsNull );
			parameters.Add( "@offer_letter_sent", System.Data.SqlDbType.Int ).Value = WelleFen.DateUtilities.ConvertDateTimeToDaysPast1900( OfferLetterSent, OfferLetterSentIsNull );
			parameters.Add( "@response_due", System.Data.SqlDbType.Int ).Value = WelleFen.DateUtilities.ConvertDateTimeToDaysPast1900( ResponseDue, ResponseDueIsNull );
			parameters.Add( "@accepted_offer", System.Data.SqlDbType.Int ).Value = WelleFen.DateUtilities.ConvertDateTimeToDaysPast1900( AcceptedOffer, AcceptedOfferIsNull );
			parameters.Add( "@rejected_offer", System.Data.SqlDbType.Int ).Value = WelleFen.DateUtilities.ConvertDateTimeToDaysPast1900( RejectedOffer, RejectedOfferIsNull );
			parameters.Add( "@start_day", System.Data.SqlDbType.Int ).Value = WelleFen.DateUtilities.ConvertDateTimeToDaysPast1900( StartDate, StartDateIsNull );
			parameters.Add( "@rejected_applicant", System.Data.SqlDbType.Int ).Value = WelleFen.DateUtilities.ConvertDateTimeToDaysPast1900( RejectedApplicant, RejectedApplicantIsNull );
		}

		/// <summary>
		/// Delegates to Applicants.Update, so the write runs inside the given transaction and takes
		/// effect only when the caller commits it.
		/// </summary>
		public void Update(System.Data.SqlClient.SqlTransaction transaction, int applicantID)
		{
			Applicants.Update( transaction, this, applicantID );
		}
	}
}
