/*
 * Holds one company's general settings in memory, loaded from the single row spCompanySelect
 * returns and written back through spCompanyUpdateGeneral. Select and both Update overloads first
 * ask the company for its server version. That number decides which columns the nested ordinals
 * class looks up and which parameters MyUpdate sends, using the same thresholds for matching
 * columns. A column the server is too old to have is marked with ordinal -1, and its field gets a
 * default instead. Extended features come from a second procedure once the main row has been read,
 * and CopyTo copies each field into another instance.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	public class CompanySettings
	{
		/// <summary>
		/// Stays empty unless the server is version 148 or later, when it is read from the
		/// OrgUserField1 column.
		/// </summary>
		public string OrgUserLabel = "";
		public string DivisionLabel = "Division";
		public string ProjectLabel = "Project";
		public string Currency;
		public int HeadquartersID;
		public string Company;
		public int TimecardRoundingSeconds;
		public int PayrollPeriodID;
		/// <summary>
		/// Before server version 46 this is derived from PayrollPeriodID by masking rather than
		/// read from its own column.
		/// </summary>
		public PeriodEnum BenefitPremiumPeriodID;
		public byte FiscalYearStartMonth;
		public byte FiscalYearStartDay;
		public byte AdminYearStartMonth;
		public byte AdminYearStartDay;
		public byte OpYearStartMonth;
		public byte OpYearStartDay;
		public TODOptionEnum TODOption;
		public TimecardRoundingEnum TimecardFlags;
		public DayOfWeek FirstWeekDay;
		/// <summary>
		/// True when the stored first week day is null. FirstWeekDay then holds the default
		/// column's value, or Sunday on servers before version 91, and an update writes null back
		/// rather than that day.
		/// </summary>
		public bool FirstWeekDayIsNull;
		/// <summary>
		/// Keeps 365 when the server predates version 96 and has no such column; a negative stored
		/// value is clamped to 0 on load.
		/// </summary>
		public int AuditPurgeDays = 365;
		public InvisibleFieldEnum InvisibleFieldMask = InvisibleFieldEnum.Visible;
		public int MaxShiftSeconds;
		/// <summary>
		/// Not part of the main row: Select fills it from spCompanyGetExtendedFeatures and falls
		/// back to Undefined if that call fails.
		/// </summary>
		public ExtendedFeatureEnum ExtendedFeatures;
		public bool ExpenseKM;
		/// <summary>
		/// Set to 0.38 on load when the server predates version 174.
		/// </summary>
		public decimal ExpenseMileageReimbursement;
		public bool Timecard24Limit;

		/*
		 * Calculated Properties
		 * 
		 */
		public bool ExtendedFeatureNewTraining
		{
			get
			{
				// True only when the bits selected by DefinedMask equal Defined exactly; bits
				// outside the mask do not affect the result.
				return ( ExtendedFeatures & ExtendedFeatureEnum.DefinedMask ) == ExtendedFeatureEnum.Defined;
			}
		}

		/// <summary>
		/// Copies each of the public fields one by one. Strings are shared rather than cloned,
		/// which is harmless since they are immutable. A field added to the class has to be added
		/// here too, or the target keeps its old value.
		/// </summary>
		public void CopyTo( CompanySettings target )
		{
			target.OrgUserLabel = OrgUserLabel;
			target.DivisionLabel = DivisionLabel;
			target.ProjectLabel = ProjectLabel;
			target.Currency = Currency;
			target.HeadquartersID = HeadquartersID;
			target.Company = this.Company;
			target.TimecardRoundingSeconds = TimecardRoundingSeconds;
			target.PayrollPeriodID = PayrollPeriodID;
			target.FiscalYearStartDay = FiscalYearStartDay;
			target.FiscalYearStartMonth = FiscalYearStartMonth;
			target.AdminYearStartDay = AdminYearStartDay;
			target.AdminYearStartMonth = AdminYearStartMonth;
			target.OpYearStartDay = OpYearStartDay;
			target.OpYearStartMonth = OpYearStartMonth;
			target.TODOption = TODOption;
			target.BenefitPremiumPeriodID = BenefitPremiumPeriodID;
			target.TimecardFlags = TimecardFlags;
			target.FirstWeekDay = FirstWeekDay;
			target.FirstWeekDayIsNull = FirstWeekDayIsNull;
			target.AuditPurgeDays = AuditPurgeDays;
			target.InvisibleFieldMask = InvisibleFieldMask;
			target.MaxShiftSeconds = MaxShiftSeconds;
			target.ExtendedFeatures = ExtendedFeatures;
			target.ExpenseKM = ExpenseKM;
			target.ExpenseMileageReimbursement = ExpenseMileageReimbursement;
			target.Timecard24Limit = Timecard24Limit;
		}

		/*
		 * DataReader Reader
		 * 
		 */
		private class CompanySettingsOrdinals
		{
			/// <summary>
			/// Column indexes resolved once per reader. A value of -1 means the server version is
			/// too old for that column, and FillObjectFromReader checks for this before reading.
			/// </summary>
			int m_iOrgUserLabelOrdinal;
			int m_iDivisionLabelOrdinal;
			int m_iCurrencyOrdinal;
			int m_iHeadquartersOrdinal;
			int m_iCompanyOrdinal;
			int m_iTimecardRoundingSecondsOrdinal;
			int m_iPayrollPeriodIDOrdinal;
			int m_iFiscalYearStartDayOrdinal;
			int m_iFiscalYearStartMonthOrdinal;
			int m_iAdminYearStartDayOrdinal;
			int m_iAdminYearStartMonthOrdinal;
			int m_iOpYearStartDayOrdinal;
			int m_iOpYearStartMonthOrdinal;
			int m_iProjectLabelOrdinal;
			int m_iTODOptionOrdinal;
			int m_iBenefitPremiumPeriodIDOrdinal;
			int m_iTimecardFlagsOrdinal;
			int m_iFirstWeekDayOrdinal;
			/// <summary>
			/// Resolved only on version 91 or later, and read only when DateFirst is null.
			/// </summary>
			int m_iDefaultFirstWeekDayOrdinal;
			int m_iAuditPurgeDaysOrdinal;
			/// <summary>
			/// Holds a column index like the other fields, despite lacking the Ordinal suffix.
			/// </summary>
			int m_iInvisibleFieldMask;
			int m_iMaxShiftSecondsOrdinal;
			int m_iExpenseKMOrdinal;
			int	m_iExpenseMileageReimbursementOrdinal;
			int m_iTimecard24LimitOrdinal;

			/// <summary>
			/// Resolves columns by name with GetOrdinal, which throws if a name is absent, so every
			/// ungated column has to exist in spCompanySelect's result. Gated columns are looked up
			/// only when the server is new enough. For example, version 90 resolves Timecard Flags
			/// but sets the DateFirst, audit, field mask, shift, org label and expense ordinals to
			/// -1.
			/// </summary>
			public CompanySettingsOrdinals( System.Data.IDataReader reader, int serverVersion )
			{
				m_iDivisionLabelOrdinal = reader.GetOrdinal( "Division Label" );
				m_iCurrencyOrdinal = reader.GetOrdinal( "Currency" );
				m_iHeadquartersOrdinal = reader.GetOrdinal( "HeadquartersID" );
				m_iCompanyOrdinal = reader.GetOrdinal( "Company" );
				m_iTimecardRoundingSecondsOrdinal = reader.GetOrdinal( "Timecard Rounding" );
				m_iPayrollPeriodIDOrdinal = reader.GetOrdinal("CurrentPayrollPeriodID");
				m_iFiscalYearStartDayOrdinal = reader.GetOrdinal( "Fiscal Year Start Day" );
				m_iFiscalYearStartMonthOrdinal = reader.GetOrdinal( "Fiscal Year Start Month" );
				m_iAdminYearStartDayOrdinal = reader.GetOrdinal( "Administrative Year Start Day" );
				m_iAdminYearStartMonthOrdinal = reader.GetOrdinal( "Administrative Year Start Month" );
				// The operational year start reads its own columns, separate from the administrative ones.
				m_iOpYearStartDayOrdinal = reader.GetOrdinal( "Operational Year Start Day" );
				m_iOpYearStartMonthOrdinal = reader.GetOrdinal( "Operational Year Start Month" );
				m_iProjectLabelOrdinal = reader.GetOrdinal( "Project Label" );
				m_iTODOptionOrdinal = reader.GetOrdinal( "TODOption" );
				if ( serverVersion >= 46)
					m_iBenefitPremiumPeriodIDOrdinal = reader.GetOrdinal("BenefitPremiumPeriodID");
				else
					m_iBenefitPremiumPeriodIDOrdinal = -1;
				if ( serverVersion >= 84 )
					m_iTimecardFlagsOrdinal = reader.GetOrdinal( "Timecard Flags" );
				else
					m_iTimecardFlagsOrdinal = -1;
				// On older servers only the DateFirst ordinal is set to -1; the default ordinal
				// stays 0 but is never read, because the -1 check on DateFirst comes first.
				if ( serverVersion >= 91 )
				{
					m_iFirstWeekDayOrdinal = reader.GetOrdinal( "DateFirst" );
					m_iDefaultFirstWeekDayOrdinal = reader.GetOrdinal( "DateFirstDefault" );
				}
				else
					m_iFirstWeekDayOrdinal = -1;
				if ( serverVersion >= 96 )
					m_iAuditPurgeDaysOrdinal= reader.GetOrdinal( "Audit Purge Days" );
				else
					m_iAuditPurgeDaysOrdinal = -1;
				if ( serverVersion >= 126 )
					m_iInvisibleFieldMask = reader.GetOrdinal( "FieldInvisibleMask" );
				else
					m_iInvisibleFieldMask = -1;
				if ( serverVersion >= 132 )
					m_iMaxShiftSecondsOrdinal = reader.GetOrdinal( "Max Shift Seconds" );
				else
					m_iMaxShiftSecondsOrdinal = -1;
				if ( serverVersion >= 148 )
					m_iOrgUserLabelOrdinal = reader.GetOrdinal( "OrgUserField1" );
				else
					m_iOrgUserLabelOrdinal = -1;

				if ( serverVersion >= 174 ) 
				{
					m_iExpenseKMOrdinal = reader.GetOrdinal( "Expense KM" );
					m_iExpenseMileageReimbursementOrdinal = reader.GetOrdinal( "Expense Reimbursement Rate" );
					m_iTimecard24LimitOrdinal = reader.GetOrdinal("Timecard Max 24 Hours per Day");				
				} 
				else 
				{
					m_iExpenseKMOrdinal = -1;
					m_iExpenseMileageReimbursementOrdinal = -1;
					m_iTimecard24LimitOrdinal = -1;
				}

			}

			/// <summary>
			/// Must be called while the reader is on a row. Ungated columns are read with typed
			/// getters and no null check; gated ones fall back to defaults or keep their current
			/// value when their ordinal is -1.
			/// </summary>
			public void FillObjectFromReader( CompanySettings settings, System.Data.IDataReader reader )
			{
				settings.DivisionLabel = reader.GetString( m_iDivisionLabelOrdinal );
				settings.Currency = reader.GetString( m_iCurrencyOrdinal );
				settings.HeadquartersID = reader.GetInt32( m_iHeadquartersOrdinal );
				settings.Company = reader.GetString( m_iCompanyOrdinal );
				settings.TimecardRoundingSeconds = reader.GetInt32( m_iTimecardRoundingSecondsOrdinal );
				settings.PayrollPeriodID = reader.GetInt32( m_iPayrollPeriodIDOrdinal );
				settings.FiscalYearStartDay = reader.GetByte( m_iFiscalYearStartDayOrdinal );
				settings.FiscalYearStartMonth= reader.GetByte( m_iFiscalYearStartMonthOrdinal );
				settings.AdminYearStartDay = reader.GetByte( m_iAdminYearStartDayOrdinal );
				settings.AdminYearStartMonth= reader.GetByte( m_iAdminYearStartMonthOrdinal );
				settings.OpYearStartDay = reader.GetByte( m_iOpYearStartDayOrdinal );
				settings.OpYearStartMonth= reader.GetByte( m_iOpYearStartMonthOrdinal );
				settings.ProjectLabel = reader.GetString( m_iProjectLabelOrdinal );
				settings.TODOption = (TODOptionEnum)reader.GetInt32( m_iTODOptionOrdinal );
				if ( m_iAuditPurgeDaysOrdinal >= 0 )
					settings.AuditPurgeDays = reader.GetInt32( m_iAuditPurgeDaysOrdinal );
				// Runs even when the column was absent, though the 365 default never trips it; a
				// stored -5, for example, becomes 0.
				if ( settings.AuditPurgeDays < 0 )
					settings.AuditPurgeDays = 0;

				// With no BenefitPremiumPeriodID column, the payroll period ID is masked down to
				// its period bits and reused as the benefit premium period.
				if ( m_iBenefitPremiumPeriodIDOrdinal < 0 )
					settings.BenefitPremiumPeriodID = (PeriodEnum)(settings.PayrollPeriodID & (int)PeriodEnum.MaskPeriodOnly);
				else
					settings.BenefitPremiumPeriodID = (PeriodEnum)reader.GetInt32( m_iBenefitPremiumPeriodIDOrdinal );

				if ( m_iTimecardFlagsOrdinal >= 0 )
					settings.TimecardFlags = (TimecardRoundingEnum)reader.GetInt32( m_iTimecardFlagsOrdinal );
				else
					settings.TimecardFlags = TimecardRoundingEnum.Undefined;

				// The stored number is reduced modulo 7 onto DayOfWeek, so 7 maps to Sunday and 1
				// to Monday. When DateFirst is null, DateFirstDefault supplies the number, but
				// FirstWeekDayIsNull stays true so the null survives an update.
				if ( m_iFirstWeekDayOrdinal >= 0 )
				{
					NullableInt weekDay = NullableInt.Reader( reader, m_iFirstWeekDayOrdinal );
					settings.FirstWeekDayIsNull = weekDay.IsNull;
					if ( weekDay.IsNull )
						weekDay.ID = reader.GetInt32( m_iDefaultFirstWeekDayOrdinal );
					settings.FirstWeekDay = (System.DayOfWeek)(weekDay.ID % 7);
				}
				else
				{
					// Servers before version 91 have no week start setting, so Sunday is assumed
					// and flagged as null.
					settings.FirstWeekDay = System.DayOfWeek.Sunday;
					settings.FirstWeekDayIsNull = true;
				}

				// The mask is read as a 64-bit value and cast to the enum.
				if ( m_iInvisibleFieldMask >= 0 )
					settings.InvisibleFieldMask = (InvisibleFieldEnum)reader.GetInt64( m_iInvisibleFieldMask );
				else
					settings.InvisibleFieldMask = InvisibleFieldEnum.Visible;
				// MaxShiftSeconds, OrgUserLabel, ExpenseKM and Timecard24Limit keep what the
				// object already held when their columns are absent, which for a fresh object is
				// 0, an empty string or false.
				if ( m_iMaxShiftSecondsOrdinal >= 0 )
					settings.MaxShiftSeconds = reader.GetInt32( m_iMaxShiftSecondsOrdinal );
				if ( m_iOrgUserLabelOrdinal >= 0 )
					settings.OrgUserLabel = reader.GetString( m_iOrgUserLabelOrdinal );
				if ( m_iExpenseKMOrdinal >= 0 )
					settings.ExpenseKM = reader.GetBoolean( m_iExpenseKMOrdinal );
				if ( m_iExpenseMileageReimbursementOrdinal >= 0 )
					settings.ExpenseMileageReimbursement = reader.GetDecimal( m_iExpenseMileageReimbursementOrdinal );
				else // set to default
					settings.ExpenseMileageReimbursement = 0.38m;
				if ( m_iTimecard24LimitOrdinal >= 0 )
					settings.Timecard24Limit = reader.GetBoolean( m_iTimecard24LimitOrdinal );
			}

		}

		/// <summary>
		/// Both overloads look up the server version on the same transaction or connection that
		/// then runs the update, and share MyUpdate.
		/// </summary>
		public void Update( SqlTransaction transaction )
		{
			int serverVersion = WellaRia.Company.GetServerVersion( transaction );
			MyUpdate( Data.CreateSqlCommand( "spCompanyUpdateGeneral", transaction ), serverVersion );
		}
		public void Update( SqlConnection openConnection )
		{
			int serverVersion = WellaRia.Company.GetServerVersion( openConnection );
			MyUpdate( Data.CreateSqlCommand( "spCompanyUpdateGeneral", openConnection ), serverVersion );
		}
		/// <summary>
		/// Adds the base parameters for every version, then only those the server version allows,
		/// at the same thresholds the ordinals class uses for the matching columns. String sizes,
		/// such as 10 for the division label and 7 for the project label, set the declared
		/// parameter widths.
		/// </summary>
		void MyUpdate( SqlCommand command, int serverVersion )
		{
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add( "@headquarters_id", SqlDbType.Int ).Value = HeadquartersID;
			parameters.Add( "@division_label", SqlDbType.VarChar, 10 ).Value = DivisionLabel;
			parameters.Add( "@project_label", SqlDbType.VarChar, 7 ).Value = ProjectLabel;
			parameters.Add( "@company", SqlDbType.VarChar, 50 ).Value = Company;
			parameters.Add( "@currency", SqlDbType.Char, 3 ).Value = Currency;
			parameters.Add( "@timecard_rounding", SqlDbType.Int ).Value = TimecardRoundingSeconds;
			parameters.Add( "@payroll_period_id", SqlDbType.Int ).Value = PayrollPeriodID;
			parameters.Add( "@fiscal_start_day", SqlDbType.TinyInt ).Value = FiscalYearStartDay;
			parameters.Add( "@fiscal_start_month", SqlDbType.TinyInt ).Value = FiscalYearStartMonth;
			parameters.Add( "@administrative_start_day", SqlDbType.TinyInt ).Value = AdminYearStartDay;
			parameters.Add( "@administrative_start_month", SqlDbType.TinyInt ).Value = AdminYearStartMonth;
			parameters.Add( "@operational_start_day", SqlDbType.TinyInt ).Value = OpYearStartDay;
			parameters.Add( "@operational_start_month", SqlDbType.TinyInt ).Value = OpYearStartMonth;
			parameters.Add( "@tod_option", SqlDbType.Int ).Value = TODOption;
			if ( serverVersion >= 46 )
				parameters.Add( "@benefit_premium_period_id", SqlDbType.Int ).Value = BenefitPremiumPeriodID;
			if ( serverVersion >= 84 )
				parameters.Add( "@timecard_flags", SqlDbType.Int ).Value = TimecardFlags;
			if ( serverVersion >= 91 )
			{
				SqlParameter date_FirstParameter = parameters.Add( "@date_first", SqlDbType.Int );
				// Reverses the load mapping. Null stays null, Sunday is written as 7 (Saturday's 6
				// plus 1) rather than 0, and Monday through Saturday keep 1 to 6. On the next
				// load, 7 % 7 brings Sunday back.
				if ( FirstWeekDayIsNull )
					date_FirstParameter.Value = System.DBNull.Value;
				else if ( FirstWeekDay == DayOfWeek.Sunday )
					date_FirstParameter.Value = (int)DayOfWeek.Saturday + 1;
				else 
					date_FirstParameter.Value = (int)FirstWeekDay;
			}
			if ( serverVersion >= 96 )
				parameters.Add( "@audit_purge_days", SqlDbType.Int ).Value = AuditPurgeDays;
			if ( serverVersion >= 132 )
				parameters.Add( "@max_shift_seconds", SqlDbType.Int ).Value = MaxShiftSeconds;			
 			if ( serverVersion >= 174 ) {
				parameters.Add( "@expense_km", SqlDbType.Bit ).Value = ExpenseKM;
				parameters.Add( "@expense_reimbursement", SqlDbType.Decimal ).Value = ExpenseMileageReimbursement;
 				parameters.Add( "@timecard_max_24_hours", SqlDbType.Bit ).Value = Timecard24Limit;
 			}
 			command.ExecuteNonQuery();
 		}
		/// <summary>
		/// Only the first row of spCompanySelect is used, and an empty result throws
		/// ApplicationException instead of returning null. The ordinals are built after Read
		/// succeeds. The reader is disposed before the extended features call, so the connection is
		/// free to run that command.
		/// </summary>
		static public CompanySettings Select( SqlConnection openConnection )
		{
			int serverVersion = WellaRia.Company.GetServerVersion( openConnection );
			CompanySettings settings;
			using ( System.Data.IDataReader reader = Data.ExecuteCommandReturnReader( openConnection, "spCompanySelect" ) )
			{
				if ( reader.Read() )
				{
					settings = new CompanySettings();
					CompanySettingsOrdinals ordinals = new CompanySettingsOrdinals( reader, serverVersion );
					ordinals.FillObjectFromReader( settings, reader );
				}
				else
				{
					throw new System.ApplicationException( "spCompanySelect returned nothing." );
				}
			}
			// Any exception from this call, not only a missing procedure, is caught and treated as
			// no extended features.
			try
			{
				settings.ExtendedFeatures = (ExtendedFeatureEnum)Data.ExecuteCommandReturnInt( openConnection, "spCompanyGetExtendedFeatures", "@mask" );
			}
			catch
			{
				// assume none defined
				settings.ExtendedFeatures = ExtendedFeatureEnum.Undefined;
			}
 			return settings;
 		}

	}
}
