/*
 * Extends the applicant column mapping with four display-text columns. The base constructor
 * resolves the applicant ordinals first, and then these are looked up on the same reader.
 */
using System;

namespace WellaRia
{
	internal class ApplicantSelectOrdinals : ApplicantOrdinals
	{
		int m_iPayRangePeriodOrdinal;
		int m_iStageOrdinal;
		int m_iRecruiterOrdinal;
		int m_iRequisitionOrdinal;

		public ApplicantSelectOrdinals( System.Data.IDataReader reader ) : base( reader )
		{
			m_iPayRangePeriodOrdinal = reader.GetOrdinal( "Pay Range Period" );
			m_iStageOrdinal = reader.GetOrdinal( "Stage" );
			m_iRecruiterOrdinal = reader.GetOrdinal( "Recruiter" );
			m_iRequisitionOrdinal = reader.GetOrdinal( "Requisition" );
		}

		/// <summary>
		/// Hides the base method rather than overriding it. It fills the shared fields first, then
		/// reads the text columns with GetString, so none of them may be null.
		/// </summary>
		public void FillObjectFromReader( ApplicantSelect applicant, System.Data.IDataReader reader )
		{
			base.FillObjectFromReader( applicant, reader );
			applicant.PayRangePeriod = reader.GetString( this.m_iPayRangePeriodOrdinal );
			applicant.Stage = reader.GetString( this.m_iStageOrdinal );
			applicant.Recruiter = reader.GetString( this.m_iRecruiterOrdinal );
			applicant.Requisition = reader.GetString( this.m_iRequisitionOrdinal );
		}
	}
}
