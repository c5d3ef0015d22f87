/*
 * Maps the columns of an applicant result set onto an Applicant object. The constructor looks up
 * every column ordinal by name once, so the reader must already expose the applicant columns; a
 * missing name makes GetOrdinal throw. FillObjectFromReader then copies the current row into a
 * given Applicant using those cached positions, so it can be called for each row without repeating
 * the name lookups. Dates arrive as day counts past 1900 and are converted through DateUtilities.
 * Columns that may be null are split into a value and its IsNull flag.
 */
using WelleFen;

namespace WellaRia
{
	internal class ApplicantOrdinals
	{
		/// <summary>
		/// Column positions cached by the constructor; each is valid only for readers whose result
		/// set has the same shape as the one it was built from.
		/// </summary>
		int m_iAppliedOrdinal;
		int m_iCurrentEmployerOrdinal;
		int m_iPayRangePeriodIDOrdinal;
		int m_iRecruiterIDOrdinal;
		int m_iStageIDOrdinal;
		int m_iPayExpectationMinOrdinal;
		int m_iPayExpectationMaxOrdinal;
		int m_iWillRelocateOrdinal;
		int m_iCurrentJobTitleOrdinal;
		int m_iActiveApplicantOrdinal;
		int m_iRequisitionIDOrdinal;
		int m_iFollowUpOrdinal;
		int m_iPhoneInterviewOrdinal;
		int m_iNextInterviewOrdinal;
		int m_iOfferLetterSentOrdinal;
		int m_iAcceptedOfferOrdinal;
		int m_iRejectedOfferOrdinal;
		int m_iStartDateOrdinal;
		int m_iRejectedApplicantOrdinal;
		int m_iResponseDueOrdinal;

		/// <summary>
		/// Can run either before or after Read, because GetOrdinal uses only the result schema and
		/// needs no current row.
		/// </summary>
		public ApplicantOrdinals( System.Data.IDataReader reader )
		{
			m_iRequisitionIDOrdinal = reader.GetOrdinal( "RequisitionID" );
			m_iAppliedOrdinal = reader.GetOrdinal( "Applied Day past 1900" );
			m_iCurrentEmployerOrdinal = reader.GetOrdinal( "Current Employer" );
			m_iPayRangePeriodIDOrdinal = reader.GetOrdinal( "PayRangePeriodID" );
			m_iRecruiterIDOrdinal = reader.GetOrdinal( "RecruiterID" );
			m_iStageIDOrdinal = reader.GetOrdinal( "StageID" );
			m_iPayExpectationMinOrdinal = reader.GetOrdinal( "Pay Expectation Min" );
			m_iPayExpectationMaxOrdinal = reader.GetOrdinal( "Pay Expectation Max" );
			m_iWillRelocateOrdinal = reader.GetOrdinal( "Will Relocate" );
			m_iCurrentJobTitleOrdinal = reader.GetOrdinal( "Current Job Title" );
			m_iActiveApplicantOrdinal = reader.GetOrdinal( "Active Applicant" );
			m_iFollowUpOrdinal = reader.GetOrdinal( "Follow Up Day past 1900" );
			m_iPhoneInterviewOrdinal = reader.GetOrdinal( "Phone Interview Day past 1900" );
			m_iNextInterviewOrdinal = reader.GetOrdinal( "Next Interview Day past 1900" );
			m_iOfferLetterSentOrdinal = reader.GetOrdinal( "Offer Letter Sent Day past 1900" );
			m_iResponseDueOrdinal = reader.GetOrdinal( "Response Due Day past 1900" );
			m_iAcceptedOfferOrdinal = reader.GetOrdinal( "Accepted Offer Day past 1900" );
			m_iRejectedOfferOrdinal = reader.GetOrdinal( "Rejected Offer Day past 1900" );
			m_iStartDateOrdinal = reader.GetOrdinal( "Start Day past 1900" );
			m_iRejectedApplicantOrdinal = reader.GetOrdinal( "Rejected Applicant Day past 1900" );
		}

		/// <summary>
		/// The reader must be positioned on a row. Plain columns are read with typed getters, which
		/// throw if the column holds null, so only the columns routed through the out-parameter
		/// helpers may be null.
		/// </summary>
		public void FillObjectFromReader( Applicant applicant, System.Data.IDataReader reader )
		{
			// Applied is required, so it uses the one-argument conversion that takes the raw day
			// count.
			applicant.Applied = DateUtilities.ConvertDaysPast1900ToDateTime( reader.GetInt32( m_iAppliedOrdinal ) );
			applicant.CurrentEmployer = reader.GetString( m_iCurrentEmployerOrdinal );
			applicant.PayRangePeriodID = reader.GetInt32( m_iPayRangePeriodIDOrdinal );
			applicant.StageID = reader.GetInt32( m_iStageIDOrdinal );
			applicant.PayExpectationMin = reader.GetDecimal( m_iPayExpectationMinOrdinal );
			applicant.PayExpectationMax = reader.GetDecimal( m_iPayExpectationMaxOrdinal );
			applicant.WillRelocate = reader.GetBoolean( m_iWillRelocateOrdinal );
			applicant.CurrentJobTitle = reader.GetString( m_iCurrentJobTitleOrdinal );
			applicant.ActiveApplicant = reader.GetBoolean( m_iActiveApplicantOrdinal );
			// Sets both the ID and its IsNull flag through out parameters, writing straight into
			// the applicant's fields.
			DateUtilities.ConvertObjectToInt( reader, m_iRequisitionIDOrdinal, out applicant.RequisitionID, out applicant.RequisitionIDIsNull );
			DateUtilities.ConvertObjectToInt( reader, m_iRecruiterIDOrdinal, out applicant.RecruiterID, out applicant.RecruiterIDIsNull );
			DateUtilities.ConvertDaysPast1900ToDateTime( reader, m_iFollowUpOrdinal, out applicant.FollowUp, out applicant.FollowUpIsNull );
			DateUtilities.ConvertDaysPast1900ToDateTime( reader, m_iPhoneInterviewOrdinal, out applicant.PhoneInterview, out applicant.PhoneInterviewIsNull );
			DateUtilities.ConvertDaysPast1900ToDateTime( reader, m_iNextInterviewOrdinal, out applicant.NextInterview, out applicant.NextInterviewIsNull );
			DateUtilities.ConvertDaysPast1900ToDateTime( reader, m_iPhoneInterviewOrdinal, out applicant.PhoneInterview, out applicant.PhoneInterviewIsNull );
			DateUtilities.ConvertDaysPast1900ToDateTime( reader, m_iOfferLetterSentOrdinal, out applicant.OfferLetterSent, out applicant.OfferLetterSentIsNull );
			DateUtilities.ConvertDaysPast1900ToDateTime( reader, m_iResponseDueOrdinal, out applicant.ResponseDue, out applicant.ResponseDueIsNull );
			DateUtilities.ConvertDaysPast1900ToDateTime( reader, m_iAcceptedOfferOrdinal, out applicant.AcceptedOffer, out applicant.AcceptedOfferIsNull );
			DateUtilities.ConvertDaysPast1900ToDateTime( reader, m_iRejectedOfferOrdinal, out applicant.RejectedOffer, out applicant.RejectedOfferIsNull );
			DateUtilities.ConvertDaysPast1900ToDateTime( reader, m_iStartDateOrdinal, out applicant.StartDate, out applicant.StartDateIsNull );
			DateUtilities.ConvertDaysPast1900ToDateTime( reader, m_iRejectedApplicantOrdinal, out applicant.RejectedApplicant, out applicant.RejectedApplicantIsNull );
		}
	}
}
