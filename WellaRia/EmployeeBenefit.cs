/*
 * Carries one employee benefit enrollment between objects and SQL Server parameters or result
 * rows. EmployeeBenefit writes its fields into a caller's SqlParameterCollection through
 * FillParameters and saves itself through EmployeeBenefits.Update. The ordinal classes look up
 * column positions by name once per reader and then copy each row into an object.
 * EmployeeBenefitSelectOrdinals fills the display columns of EmployeeBenefitSelect before running
 * the base fill. Wait-list fields appear from server version 94 and volume from 175 on both the
 * write and the read side.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	/// <summary>
	/// This is the business object class for the EmployeeBenefits table.
	/// </summary>
	public class EmployeeBenefit
	{
        internal void FillParameters(int serverVersion, SqlParameterCollection parameters)
        {
            parameters.Add("@employee_id", System.Data.SqlDbType.Int).Value = EmployeeID;
            parameters.Add("@benefit_id", System.Data.SqlDbType.Int).Value = BenefitID;
            parameters.Add("@employee_premium", System.Data.SqlDbType.Money).Value = EmployeePremium;
            parameters.Add("@employer_premium", System.Data.SqlDbType.Money).Value = EmployerPremium;
            parameters.Add("@eligible_day_past_1900", System.Data.SqlDbType.Int).Value = this.Eligible.ToDaysPast1900();
            parameters.Add("@expires_day_past_1900", System.Data.SqlDbType.Int).Value = this.Expires.ToDaysPast1900();
            parameters.Add("@notified_day_past_1900", System.Data.SqlDbType.Int).Value = this.Notified.ToDaysPast1900();
            parameters.Add("@first_enrolled_day_past_1900", System.Data.SqlDbType.Int).Value = FirstEnrolled.ToDaysPast1900();
            parameters.Add("@last_enrolled_day_past_1900", System.Data.SqlDbType.Int).Value = LastEnrolled.ToDaysPast1900();
            parameters.Add("@declined_day_past_1900", System.Data.SqlDbType.Int).Value = Declined.ToDaysPast1900();
            parameters.Add("@provider", System.Data.SqlDbType.VarChar, 50).Value = Provider;
            parameters.Add("@plan", System.Data.SqlDbType.VarChar, 50).Value = Plan;
            parameters.Add("@coverage", System.Data.SqlDbType.VarChar, 50).Value = Coverage;
            parameters.Add("@individual_policy_number", System.Data.SqlDbType.VarChar, 50).Value = IndividualPolicyNumber;
            parameters.Add("@group_policy_number", System.Data.SqlDbType.VarChar, 50).Value = GroupPolicyNumber;
            parameters.Add("@note", System.Data.SqlDbType.VarChar, 4000).Value = Note;
            if (serverVersion >= 94) {
                parameters.Add("@wl_queue", SqlDbType.Int).Value = WaitListQueue.Value;
                parameters.Add("@wl_day", SqlDbType.Int).Value = WaitListDate.ToDaysPast1900();
            }
            if (serverVersion >= 175)
                parameters.Add("@volume", SqlDbType.Money).Value = Volume.Value;
        }

        /// <summary>
        /// Both Update overloads hand this object to EmployeeBenefits.Update, either inside the
        /// caller's transaction or on an open connection.
        /// </summary>
        public void Update(SqlTransaction transaction) {
            EmployeeBenefits.Update(transaction, this);
        }

        public void Update(SqlConnection openConnection) {
            EmployeeBenefits.Update(openConnection, this);
        }
        /// <summary>
        /// These start as Null, so objects read from lower server versions, where these columns are
        /// not read, still carry a value for FillParameters.
        /// </summary>
        public NullableInt WaitListQueue = NullableInt.Null;
        public NullableDate WaitListDate = NullableDate.Null;
        public NullableDecimal Volume = NullableDecimal.Null;
        public string Provider;
        public string Plan;
        public string Coverage;
		/// <summary>
		/// Sent as SqlDbType.Money and read back with GetDecimal.
		/// </summary>
		public decimal EmployeePremium;
		public decimal EmployerPremium;
		public string IndividualPolicyNumber;
		public string GroupPolicyNumber;
		/// <summary>
		/// Each date may be empty; FillObjectFromReader fills them with NullableDate.Read and
		/// FillParameters converts them with ToDaysPast1900.
		/// </summary>
		public NullableDate Eligible;
		public NullableDate Notified;
		public NullableDate Expires;
		public NullableDate FirstEnrolled;
		public NullableDate LastEnrolled;
		public NullableDate Declined;
        public string Note;
		/// <summary>
		/// Both IDs are read with GetInt32, so the result columns must not be NULL.
		/// </summary>
		public int BenefitID;
		public int EmployeeID;
	}
    #region BenefitImportSettings class

    /// <summary>
    /// Holds column positions for importing benefits. SkipFirst defaults to true, and IsValid only
    /// requires BenefitColumn to be non-null; the other columns are plain ints and are not checked.
    /// </summary>
    [Serializable]
    public class BenefitImportSettings {
        public bool IsValid() {
            return BenefitColumn != null;
        }

        public bool SkipFirst = true;
        public int EmployeeColumn;
        public EmployeeIdentificationColumnEnum EmployeeIdentification;
        public NullableInt BenefitColumn = NullableInt.Null;
        public int VolumeColumn;
        public int ProviderColumn;
        public int PlanColumn;
        public int CoverageColumn;
        public int EmployeePremiumColumn;
        public int EmployerPremiumColumn;
        public int IndividualPolicyNumberColumn;
        public int GroupPolicyNumberColumn;
        public int EligibleColumn;
        public int NotifiedColumn;
        public int ExpiresColumn;
        public int FirstEnrolledColumn;
        public int LastEnrolledColumn;
        public int DeclinedColumn;
        public int NoteColumn;
        public bool EmployeePremiumEqualsTotalMinusEmployer;
    }
    #endregion

    /// <summary>
    /// Adds employee and benefit display fields to an enrollment; BenefitFilter.List returns arrays
    /// of these, filled by EmployeeBenefitSelectOrdinals.
    /// </summary>
    public class EmployeeBenefitSelect: EmployeeBenefit {
        public string Employee;
        public string EmployeeFullName;
        public string Benefit;
        public string Enrollment;
        public bool WritePermission;
        public string ZIP;
        public NullableDate DOB;
    }

    #region EmployeeBenefitOrdinals class

    /// <summary>
    /// Resolves column positions once per reader so each row is read by index; GetOrdinal throws if
    /// a column is absent, so the result set must contain every name used for the given server
    /// version.
    /// </summary>
    class EmployeeBenefitOrdinals {
        public EmployeeBenefitOrdinals(int serverVersion, IDataReader reader) {
            m_iBenefitIDOrdinal = reader.GetOrdinal("BenefitID");
            m_iEmployeeIDOrdinal = reader.GetOrdinal("EmployeeID");
            m_iGroupPolicyNumberOrdinal = reader.GetOrdinal("Group Policy Number");
            m_iIndividualPolicyNumberOrdinal = reader.GetOrdinal("Individual Policy Number");
            m_iProviderOrdinal = reader.GetOrdinal("Provider");
            m_iPlanOrdinal = reader.GetOrdinal("Plan");
            m_iCoverageOrdinal = reader.GetOrdinal("Coverage");
            m_iEmployerPremiumOrdinal = reader.GetOrdinal("Employer Premium");
            m_iEmployeePremiumOrdinal = reader.GetOrdinal("Employee Premium");
            m_iEligibleOrdinal = reader.GetOrdinal("Eligible");
            m_iNotifiedOrdinal = reader.GetOrdinal("Notified");
            m_iFirstEnrolledOrdinal = reader.GetOrdinal("First Enrolled");
            m_iLastEnrolledOrdinal = reader.GetOrdinal("Last Enrolled");
            m_iDeclinedOrdinal = reader.GetOrdinal("Declined");
            m_iExpiresOrdinal = reader.GetOrdinal("Expires");
            m_iNoteOrdinal = reader.GetOrdinal("Note");
            if (serverVersion >= 94) {
                m_iWaitListQueueOrdinal = reader.GetOrdinal("Wait List Queue");
                m_iWaitListDateOrdinal = reader.GetOrdinal("Wait List Date");
            }
            if (serverVersion >= 175)
                m_iVolumeOrdinal = reader.GetOrdinal("Volume");
        }

        /// <summary>
        /// Copies the current row into item; GetString, GetInt32 and GetDecimal throw on DBNull, so
        /// those columns must hold values, while dates go through NullableDate.Read.
        /// </summary>
        public void FillObjectFromReader(EmployeeBenefit item, IDataReader reader) {
            item.BenefitID = reader.GetInt32(m_iBenefitIDOrdinal);
            item.EmployeeID = reader.GetInt32(m_iEmployeeIDOrdinal);
            item.GroupPolicyNumber = reader.GetString(m_iGroupPolicyNumberOrdinal);
            item.IndividualPolicyNumber = reader.GetString(m_iIndividualPolicyNumberOrdinal);
            item.Provider = reader.GetString(m_iProviderOrdinal);
            item.Plan = reader.GetString(m_iPlanOrdinal);
            item.Coverage = reader.GetString(m_iCoverageOrdinal);
            item.EmployeePremium = reader.GetDecimal(m_iEmployeePremiumOrdinal);
            item.EmployerPremium = reader.GetDecimal(m_iEmployerPremiumOrdinal);
            item.Eligible = NullableDate.Read(reader, m_iEligibleOrdinal);
            item.Notified = NullableDate.Read(reader, m_iNotifiedOrdinal);
            item.FirstEnrolled = NullableDate.Read(reader, m_iFirstEnrolledOrdinal);
            item.LastEnrolled = NullableDate.Read(reader, m_iLastEnrolledOrdinal);
            item.Declined = NullableDate.Read(reader, m_iDeclinedOrdinal);
            item.Expires = NullableDate.Read(reader, m_iExpiresOrdinal);
            item.Note = reader.GetString(m_iNoteOrdinal);
            // Optional columns are read only when the constructor resolved their ordinal;
            // otherwise the item keeps its Null initializer.
            if (m_iWaitListQueueOrdinal > 0)
                item.WaitListQueue = NullableInt.Reader(reader, m_iWaitListQueueOrdinal);
            if (m_iWaitListDateOrdinal > 0)
                item.WaitListDate = NullableDate.Read(reader, m_iWaitListDateOrdinal);
            if (m_iVolumeOrdinal > 0)
                item.Volume = NullableDecimal.Reader(reader, m_iVolumeOrdinal);
        }
        #region Fields
        int m_iEligibleOrdinal;
        int m_iExpiresOrdinal;
        int m_iNotifiedOrdinal;
        int m_iFirstEnrolledOrdinal;
        int m_iLastEnrolledOrdinal;
        int m_iDeclinedOrdinal;
        int m_iNoteOrdinal;
        int m_iProviderOrdinal;
        int m_iPlanOrdinal;
        int m_iCoverageOrdinal;
        int m_iEmployerPremiumOrdinal;
        int m_iEmployeePremiumOrdinal;
        int m_iIndividualPolicyNumberOrdinal;
        int m_iGroupPolicyNumberOrdinal;
        int m_iEmployeeIDOrdinal;
        int m_iBenefitIDOrdinal;
        /// <summary>
        /// -1 marks a column the constructor did not look up for this server version.
        /// </summary>
        int m_iWaitListQueueOrdinal = -1;
        int m_iWaitListDateOrdinal = -1;
        int m_iVolumeOrdinal = -1;
        #endregion
    }
    #endregion
    #region EmployeeBenefitSelectOrdinals class

    /// <summary>
    /// Extends the base lookup with the employee, benefit and permission columns that the list
    /// procedures return.
    /// </summary>
    class EmployeeBenefitSelectOrdinals : EmployeeBenefitOrdinals {
        public EmployeeBenefitSelectOrdinals(int serverVersion, IDataReader reader) : base(serverVersion, reader) {
            m_iEmployeeOrdinal = reader.GetOrdinal("Employee");
            // Accepts either "Employee Full Name" or "Full Name"; if both are absent, the second
            // GetOrdinal throws out of the constructor.
            try {
                m_iEmployeeFullNameOrdinal = reader.GetOrdinal("Employee Full Name");
            } catch {
                m_iEmployeeFullNameOrdinal = reader.GetOrdinal("Full Name");
            }
            m_iBenefitOrdinal = reader.GetOrdinal("Benefit");
            m_iEnrollmentOrdinal = reader.GetOrdinal("Enrollment");
            m_iWritePermissionOrdinal = reader.GetOrdinal("Write Permission");
            m_iZIPOrdinal = reader.GetOrdinal("ZIP");
            m_iDOBOrdinal = reader.GetOrdinal("DOB");
        }

        /// <summary>
        /// Hides the base method rather than overriding it. BenefitFilter.MyList calls it through
        /// an EmployeeBenefitSelectOrdinals variable with an EmployeeBenefitSelect, so this version
        /// runs: it fills the display fields and then calls the base fill for the shared columns.
        /// </summary>
        public void FillObjectFromReader(EmployeeBenefitSelect item, IDataReader reader) {
            item.Employee = reader.GetString(m_iEmployeeOrdinal);
            item.EmployeeFullName = reader.GetString(m_iEmployeeFullNameOrdinal);
            item.Benefit = reader.GetString(m_iBenefitOrdinal);
            item.Enrollment = reader.GetString(m_iEnrollmentOrdinal);
            item.WritePermission = reader.GetBoolean(m_iWritePermissionOrdinal);
            item.DOB = NullableDate.Read(reader, m_iDOBOrdinal);
            item.ZIP = reader.GetString(m_iZIPOrdinal);
            base.FillObjectFromReader(item, reader);
        }
        #region Fields
        int m_iEmployeeFullNameOrdinal;
        int m_iEmployeeOrdinal;
        int m_iBenefitOrdinal;
        int m_iEnrollmentOrdinal;
        int m_iWritePermissionOrdinal;
        int m_iZIPOrdinal;
        int m_iDOBOrdinal;
        #endregion
    }
    #endregion
}
