/*
 * Loads, saves and searches one person's extended profile through stored procedures. The
 * PersonExtended classes hold the values. The Ordinals classes resolve column positions once per
 * reader and copy a row into an object. PeopleExtended builds each SqlCommand, adds its parameters
 * and runs it. Some columns and parameters exist only when the server version is at least 100 or
 * 213, so the read side and the write side test the same thresholds and must change together.
 * PersonXObjects pairs the current user's permissions on one person with the profile, which it
 * fetches only when personal access is not None.
 */
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	/// <summary>
	/// Computes the current user's permissions for one person in its constructor, using the given
	/// open connection.
	/// </summary>
	public class PersonXObjects
	{
		public ReadWriteEnum PersonalPermission;
		public ReadWriteCreateDeleteEnum LanguagesPermission;
		public ReadWriteCreateDeleteEnum EmployersPermission;
		/// <summary>
		/// Stays null when PersonalPermission is None, and also when spPersonXSelect returns no row
		/// for the ID, so callers must test for null before use.
		/// </summary>
		public PersonExtendedSelect PersonX = null;

		public PersonXObjects( SqlConnection openConnection, int personID )
		{
			// All three permissions are read first, and the languages and employers permissions
			// are fetched whatever the personal result is.
			PersonalPermission = Permissions.GetPermissionOnAttributeForCurrentUser( openConnection, PermissionAttributeRWEnum.Personal, personID );
			EmployersPermission = Permissions.GetPermissionOnAttributeForCurrentUser ( openConnection, PermissionAttributeRWCDEnum.EmploymentHistory, personID );
			LanguagesPermission = Permissions.GetPermissionOnAttributeForCurrentUser( openConnection, PermissionAttributeRWCDEnum.PersonLanguages, personID );

			// Only the personal permission guards the profile load, and any value other than None,
			// read-only included, loads it.
			if ( PersonalPermission != ReadWriteEnum.None )
				PersonX = PeopleExtended.Select( openConnection, personID );
		}
	}

	public class PersonExtendedLanguages
	{
		public NullableInt PrimaryLanguageID = NullableInt.Null;
		/// <summary>
		/// Kept as one int and sent as a single Int parameter, with the mask passed unchanged.
		/// </summary>
		public int SecondaryLanguageMask;

		public void FillParameters( SqlParameterCollection parameters )
		{
			parameters.Add( "@primary_language_id", SqlDbType.Int ).Value = PrimaryLanguageID.Value;
			parameters.Add( "@secondary_language_mask", SqlDbType.Int ).Value = SecondaryLanguageMask;
		}

		/// <summary>
		/// Runs spPersonXUpdateLanguages inside the caller's transaction. The row written is chosen
		/// by personID, because this object carries no ID of its own.
		/// </summary>
		public void Update( SqlTransaction transaction, int personID )
		{
			PeopleExtended.Update( transaction, this, personID );
		}

		/// <summary>
		/// Same save, run on the connection with no transaction object.
		/// </summary>
		public void Update( SqlConnection openConnection, int personID )
		{
			PeopleExtended.Update( openConnection, this, personID );
		}
	}

	public class PersonExtendedLanguagesSelect : PersonExtendedLanguages
	{
		/// <summary>
		/// Display name filled by SelectLanguages. It is never written back, because FillParameters
		/// sends only the ID and the mask.
		/// </summary>
		public string PrimaryLanguage = "";
	}

	/// <summary>
	/// Writable profile fields. The Select subclass adds the person ID and the lookup names that
	/// only reads return.
	/// </summary>
	public class PersonExtended
	{
		public int RaceID;
		public int I9StatusID;
		public string SSN;
		public NullableDate RenewI9Status;
		public string CountryOfCitizenship;
		public string Visa;
		public NullableDate VisaExpires;
		public string Passport;
		public NullableDate PassportExpires;
		public NullableDate DOB;
		public int MaritalStatusID;
		public string Spouse;
		public string Children;
		public string DriverLicense;
		public string DriverLicenseState;
		/// <summary>
		/// Defaults to "" so that on servers below version 100, where this column is not read, it
		/// stays an empty string rather than null.
		/// </summary>
		public string DriverLicenseClass = "";
		public NullableDate DriverLicenseExpires;
		public NullableDate InsuranceExpires;
		public bool CommercialDriverLicense;
		/// <summary>
		/// Defaults to NullableInt.Null, and below server version 213 it keeps that value because
		/// the VisaStatusID column is not read.
		/// </summary>
		public NullableInt VisaStatusID = NullableInt.Null;
		public NullableInt MilitaryBranchID;
		public bool Reserves;
		public bool Disabled;
		public bool Smoker;
		public int Dependents;

		internal void FillParameters( SqlParameterCollection parameters, int serverVersion )
		{
			parameters.Add( "@race_id", SqlDbType.Int ).Value = RaceID;
			parameters.Add( "@i9_status_id", SqlDbType.Int ).Value = I9StatusID;
			parameters.Add( "@renew_i9_status", SqlDbType.Int ).Value = RenewI9Status.ToDaysPast1900();
			parameters.Add( "@visa_expires", SqlDbType.Int ).Value = VisaExpires.ToDaysPast1900();
			parameters.Add( "@passport_expires", SqlDbType.Int ).Value = PassportExpires.ToDaysPast1900();
			parameters.Add( "@dob", SqlDbType.Int ).Value = DOB.ToDaysPast1900();
			parameters.Add( "@ssn", SqlDbType.VarChar, 50 ).Value = SSN;
			parameters.Add( "@country_of_citizenship", SqlDbType.VarChar, 50 ).Value = CountryOfCitizenship;
			parameters.Add( "@visa", SqlDbType.VarChar, 50 ).Value = Visa;
			parameters.Add( "@passport", SqlDbType.VarChar, 50 ).Value = Passport;
			parameters.Add( "@marital_status_id", SqlDbType.Int ).Value = MaritalStatusID;
			parameters.Add( "@spouse", SqlDbType.VarChar, 50 ).Value = Spouse;
			parameters.Add( "@children", SqlDbType.VarChar, 50 ).Value = Children;
			parameters.Add( "@driver_license_state", SqlDbType.VarChar, 50 ).Value = DriverLicenseState;
			parameters.Add( "@driver_license", SqlDbType.VarChar, 50 ).Value = DriverLicense;
			parameters.Add( "@driver_license_expires", SqlDbType.Int ).Value = DriverLicenseExpires.ToDaysPast1900();
			parameters.Add( "@disabled", SqlDbType.Bit ).Value = Disabled;
			parameters.Add( "@smoker", SqlDbType.Bit ).Value = Smoker;
			parameters.Add( "@military_branch_id", SqlDbType.Int ).Value = MilitaryBranchID.Value;
			parameters.Add( "@reserves", SqlDbType.Bit ).Value = Reserves;
			parameters.Add( "@dependents", SqlDbType.Int ).Value = Dependents;
			parameters.Add( "@driver_insurance_expires", SqlDbType.Int ).Value = InsuranceExpires.ToDaysPast1900();
			parameters.Add( "@cdl", SqlDbType.Bit ).Value = CommercialDriverLicense;
			// Uses the same thresholds as PersonExtendedOrdinals, so changing one side alone makes
			// the written and read sets differ.
			if ( serverVersion >= 100 )
				parameters.Add( "@driver_license_class", SqlDbType.VarChar, 50 ).Value = DriverLicenseClass;
			if ( serverVersion >= 213 )
				parameters.Add( "@visa_status_id", SqlDbType.Int ).Value = VisaStatusID.Value;
		}

		/// <summary>
		/// Runs spPersonXUpdate inside the given transaction, and the server version is looked up
		/// through that same transaction.
		/// </summary>
		public void Update( SqlTransaction transaction, int personID )
		{
			PeopleExtended.Update( transaction, this, personID );
		}
	}

	/// <summary>
	/// Shape returned by PeopleExtended.Select. Its extra fields come from columns that only the
	/// select procedure returns.
	/// </summary>
	public class PersonExtendedSelect : PersonExtended
	{
		public int PersonID;
		public string MaritalStatus;
		public string MilitaryService;
		/// <summary>
		/// "" keeps this non-null below server version 213, where the Visa Status column is not
		/// read.
		/// </summary>
		public string VisaStatus = "";
	}

	/// <summary>
	/// Caches the three column positions of the languages result. GetOrdinal throws if a named
	/// column is missing, so renaming a column in the procedure breaks construction.
	/// </summary>
	internal class PersonExtendedLanguagesSelectOrdinals
	{
		int m_iPrimaryLanguageIDOrdinal;
		int m_iSecondaryLanguageMaskOrdinal;
		int m_iPrimaryLanguageOrdinal;

		public PersonExtendedLanguagesSelectOrdinals( IDataReader reader )
		{
			m_iPrimaryLanguageIDOrdinal = reader.GetOrdinal( "PrimaryLanguageID" );
			m_iSecondaryLanguageMaskOrdinal = reader.GetOrdinal( "Secondary Language Mask" );
			m_iPrimaryLanguageOrdinal = reader.GetOrdinal( "Primary Language" );
		}

		public void FillObjectFromReader( PersonExtendedLanguagesSelect person, IDataReader reader )
		{
			// The int and string getters throw on a database null, and PrimaryLanguageID is the
			// only value here read through NullableInt instead.
			person.SecondaryLanguageMask = reader.GetInt32( m_iSecondaryLanguageMaskOrdinal );
			person.PrimaryLanguageID = new NullableInt( reader, m_iPrimaryLanguageIDOrdinal );
			person.PrimaryLanguage = reader.GetString( m_iPrimaryLanguageOrdinal );
		}
	}

	/// <summary>
	/// Resolves every profile column's position once per reader, so each row is then copied by
	/// index rather than looked up by name.
	/// </summary>
	internal class PersonExtendedOrdinals
	{
		int m_iRaceIDOrdinal;
		int m_iI9StatusIDOrdinal;
		int m_iSSNOrdinal;
		int m_iRenewI9StatusOrdinal;
		int m_iCountryOfCitizenshipOrdinal;
		int m_iVisaOrdinal;
		int m_iVisaExpiresOrdinal;
		int m_iPassportOrdinal;
		int m_iPassportExpiresOrdinal;
		int m_iDOBOrdinal;
		int m_iMaritalStatusIDOrdinal;
		int m_iDriverLicenseOrdinal;
		int m_iDriverLicenseStateOrdinal;
		int m_iDriverLicenseExpiresOrdinal;
		int m_iDisabledOrdinal;
		int m_iSmokerOrdinal;
		int m_iMilitaryBranchIDOrdinal;
		int m_iReservesOrdinal;
		int m_iSpouseOrdinal;
		int m_iChildrenOrdinal;
		int m_iDependentsOrdinal;
		int m_iInsuranceExpiresOrdinal;
		int m_iCDLOrdinal;
		/// <summary>
		/// -1 means the column was not requested, and FillObjectFromReader tests for &gt;= 0 before
		/// reading either version-dependent column.
		/// </summary>
		int m_iDriverLicenseClassOrdinal = -1;
		int m_iVisaStatusIDOrdinal = -1;

		/// <summary>
		/// serverVersion must match the result set, because asking GetOrdinal for a column the
		/// reader lacks throws.
		/// </summary>
		public PersonExtendedOrdinals( IDataReader reader, int serverVersion )
		{
			m_iRaceIDOrdinal = reader.GetOrdinal( "RaceID" );
			m_iI9StatusIDOrdinal = reader.GetOrdinal( "I9StatusID" );
			m_iSSNOrdinal = reader.GetOrdinal( "SSN" );
			m_iRenewI9StatusOrdinal = reader.GetOrdinal( "Renew I9 Status" );
			m_iCountryOfCitizenshipOrdinal = reader.GetOrdinal( "Country of Citizenship" );
			m_iVisaOrdinal = reader.GetOrdinal( "Visa" );
			m_iVisaExpiresOrdinal = reader.GetOrdinal( "Visa Expires" );
			m_iPassportOrdinal = reader.GetOrdinal( "Passport" );
			m_iPassportExpiresOrdinal = reader.GetOrdinal( "Passport Expires" );
			m_iDOBOrdinal = reader.GetOrdinal( "DOB" );
			m_iMaritalStatusIDOrdinal = reader.GetOrdinal( "MaritalStatusID" );
			m_iDriverLicenseOrdinal = reader.GetOrdinal( "Driver License" );
			m_iDriverLicenseStateOrdinal = reader.GetOrdinal( "Driver License State" );
			m_iDriverLicenseExpiresOrdinal = reader.GetOrdinal( "Driver License Expires" );
			m_iDisabledOrdinal = reader.GetOrdinal( "Disabled" );
			m_iSmokerOrdinal = reader.GetOrdinal( "Smoker" );
			m_iMilitaryBranchIDOrdinal = reader.GetOrdinal( "MilitaryBranchID" );
			m_iReservesOrdinal = reader.GetOrdinal( "Reserves" );
			m_iSpouseOrdinal = reader.GetOrdinal( "Spouse" );
			m_iChildrenOrdinal = reader.GetOrdinal( "Children" );
			m_iDependentsOrdinal = reader.GetOrdinal( "Dependents" );
			m_iInsuranceExpiresOrdinal = reader.GetOrdinal( "Driver Insurance Expires" );
			m_iCDLOrdinal = reader.GetOrdinal( "Commercial Driver License" );
			if ( serverVersion >= 100 )
				m_iDriverLicenseClassOrdinal = reader.GetOrdinal( "Driver License Class" );
			if ( serverVersion >= 213 )
				m_iVisaStatusIDOrdinal = reader.GetOrdinal( "VisaStatusID" );
		}

		/// <summary>
		/// Copies the current row, so the caller must already have called Read. Dates go through
		/// NullableDate.Read and MilitaryBranchID through NullableInt, while the rest use typed
		/// getters that need non-null values.
		/// </summary>
		public void FillObjectFromReader( PersonExtended person, IDataReader reader )
		{
			person.RaceID = reader.GetInt32( m_iRaceIDOrdinal );
			person.I9StatusID = reader.GetInt32( m_iI9StatusIDOrdinal );
			person.SSN = reader.GetString( m_iSSNOrdinal );
			person.RenewI9Status = NullableDate.Read( reader, m_iRenewI9StatusOrdinal );
			person.CountryOfCitizenship = reader.GetString( m_iCountryOfCitizenshipOrdinal );
			person.Visa = reader.GetString( m_iVisaOrdinal );
			person.VisaExpires = NullableDate.Read( reader, m_iVisaExpiresOrdinal );
			person.Passport = reader.GetString( m_iPassportOrdinal );
			person.PassportExpires = NullableDate.Read( reader, m_iPassportExpiresOrdinal );
			person.DOB = NullableDate.Read( reader, m_iDOBOrdinal );
			person.DriverLicenseExpires = NullableDate.Read( reader, m_iDriverLicenseExpiresOrdinal );
			person.MaritalStatusID = reader.GetInt32( m_iMaritalStatusIDOrdinal );
			person.MilitaryBranchID = new NullableInt( reader, m_iMilitaryBranchIDOrdinal );
			person.Reserves = reader.GetBoolean( m_iReservesOrdinal );
			person.Disabled = reader.GetBoolean( m_iDisabledOrdinal );
			person.Smoker = reader.GetBoolean( m_iSmokerOrdinal );
			person.DriverLicenseState = reader.GetString( m_iDriverLicenseStateOrdinal );
			person.DriverLicense = reader.GetString( m_iDriverLicenseOrdinal );
			person.Spouse = reader.GetString( m_iSpouseOrdinal );
			person.Children = reader.GetString( m_iChildrenOrdinal );
			person.Dependents = reader.GetInt32( m_iDependentsOrdinal );
			person.InsuranceExpires = NullableDate.Read( reader, m_iInsuranceExpiresOrdinal );
			person.CommercialDriverLicense = reader.GetBoolean( m_iCDLOrdinal );
			// Skipped below version 100, which leaves the "" default. For example, serverVersion
			// 99 keeps DriverLicenseClass empty.
			if ( m_iDriverLicenseClassOrdinal >= 0 )
				person.DriverLicenseClass = reader.GetString( m_iDriverLicenseClassOrdinal );
			if ( m_iVisaStatusIDOrdinal >= 0 )
				person.VisaStatusID = NullableInt.Reader( reader, m_iVisaStatusIDOrdinal );
		}
	}

	/// <summary>
	/// Adds the select-only columns on top of the base ones. The base constructor runs first, so
	/// its ordinals are set before these.
	/// </summary>
	internal class PersonExtendedSelectOrdinals : PersonExtendedOrdinals
	{
		int m_iMaritalStatusOrdinal;
		int m_iMilitaryServiceOrdinal;
		int m_iPersonIDOrdinal;
		int m_iVisaStatusOrdinal = -1;

		public PersonExtendedSelectOrdinals( IDataReader reader, int serverVersion )
			: base( reader, serverVersion )
		{
			m_iMaritalStatusOrdinal = reader.GetOrdinal( "Marital Status" );
			m_iMilitaryServiceOrdinal = reader.GetOrdinal( "Military Service" );
			m_iPersonIDOrdinal = reader.GetOrdinal( "PersonID" );
			if ( serverVersion >= 213 )
				m_iVisaStatusOrdinal = reader.GetOrdinal( "Visa Status" );
		}

		/// <summary>
		/// Overloads the base method with the derived parameter type. It runs the base copy first
		/// and then fills the select-only fields.
		/// </summary>
		public void FillObjectFromReader( PersonExtendedSelect person, IDataReader reader )
		{
			base.FillObjectFromReader( person, reader );
			person.MaritalStatus = reader.GetString( m_iMaritalStatusOrdinal );
			person.MilitaryService = reader.GetString( m_iMilitaryServiceOrdinal );
			person.PersonID = reader.GetInt32( m_iPersonIDOrdinal );
			// Visa Status is read only at version 213 or later, and otherwise VisaStatus keeps its
			// "" default.
			if ( m_iVisaStatusOrdinal >= 0 )
				person.VisaStatus = reader.GetString( m_iVisaStatusOrdinal );
		}
	}

	/// <summary>
	/// Each method builds a command with Data.CreateSqlCommand on the given connection or
	/// transaction, adds parameters and runs it.
	/// </summary>
	public class PeopleExtended
	{
		static public void Update( SqlTransaction transaction, PersonExtended person, int personID )
		{
			SqlCommand command = Data.CreateSqlCommand( "spPersonXUpdate", transaction );
			// The version is read through the same transaction, so FillParameters adds the
			// parameter set for that server.
			MyUpdate( command, person, personID, Company.GetServerVersion( transaction ) );
		}

		/// <summary>
		/// A narrow update that sends only the person ID, the SSN and the date of birth, with no
		/// server version lookup.
		/// </summary>
		static public void Update( SqlTransaction transaction, int personID, string ssn, NullableDate dob )
		{
			SqlCommand command = Data.CreateSqlCommand( "spPersonXUpdate2", transaction );
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add( "@person_id", SqlDbType.Int ).Value = personID;
			parameters.Add( "@ssn", SqlDbType.VarChar, 50 ).Value = ssn;
			parameters.Add( "@dob", SqlDbType.Int ).Value = dob.ToDaysPast1900();
			command.ExecuteNonQuery();
		}

		static private void MyUpdate( SqlCommand command, PersonExtended person, int personID, int serverVersion )
		{
			SqlParameterCollection parameters = command.Parameters;
			person.FillParameters( parameters, serverVersion );
			parameters.Add( "@person_id", SqlDbType.Int ).Value = personID;
			command.ExecuteNonQuery();
		}

		/// <summary>
		/// Connection-level counterpart of the transaction overload below, running the same
		/// procedure with no transaction.
		/// </summary>
		static public void Update( SqlConnection openConnection, PersonExtendedLanguages person, int personID )
		{
			SqlCommand command = Data.CreateSqlCommand( "spPersonXUpdateLanguages", openConnection );
			MyUpdateLanguages( command, person, personID );
		}

		static public void Update( SqlTransaction transaction, PersonExtendedLanguages person, int personID )
		{
			SqlCommand command = Data.CreateSqlCommand( "spPersonXUpdateLanguages", transaction );
			MyUpdateLanguages( command, person, personID );
		}

		/// <summary>
		/// The target row comes only from the personID argument, which is added before the language
		/// pair.
		/// </summary>
		static public void MyUpdateLanguages( SqlCommand command, PersonExtendedLanguages person, int personID )
		{
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add( "@person_id", SqlDbType.Int ).Value = personID;
			person.FillParameters( parameters );
			command.ExecuteNonQuery();
		}

		/// <summary>
		/// Returns null when the procedure yields no row. Only the first row is read, and ordinals
		/// are built only when a row exists.
		/// </summary>
		static public PersonExtendedLanguagesSelect SelectLanguages( SqlConnection openConnection, int personID )
		{
			PersonExtendedLanguagesSelect person;
			using ( IDataReader reader = Data.ExecuteCommandReturnReader( openConnection, "spPersonXSelectLanguages", "@person_id", personID ) )
			{
				if ( reader.Read() )
				{
					person = new PersonExtendedLanguagesSelect();
					PersonExtendedLanguagesSelectOrdinals ordinals = new PersonExtendedLanguagesSelectOrdinals( reader );
					ordinals.FillObjectFromReader( person, reader );
				}
				else
					person = null;
			}
			return person;
		}

		static public DataTable ListBilingualAsTable( SqlConnection openConnection, int batchID, out bool authorized )
		{
			SqlCommand command = Data.CreateSqlCommand( "spPersonXListBilingual", openConnection );
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add( "@batch_id", SqlDbType.Int ).Value = batchID;
			SqlParameter p = parameters.Add( "@authorized", SqlDbType.Bit );
			p.Direction = ParameterDirection.Output;

			DataTable table;
			using ( IDataReader reader = command.ExecuteReader() )
			{
				table = Data.ConvertDataReaderToDataTable( reader );
			}
			// p.Value is read only after the using block disposes the reader, because SqlCommand
			// fills output parameters once its reader is closed.
			authorized = (bool) p.Value;
			return table;
		}

		/// <summary>
		/// Same pattern as ListBilingualAsTable, adding a language filter and includeSecondary as a
		/// Bit.
		/// </summary>
		static public DataTable ListWhoSpeakAsTable( SqlConnection openConnection, int batchID, int languageID, bool includeSecondary, out bool authorized )
		{
			SqlCommand command = Data.CreateSqlCommand( "spPersonXListWhoSpeaks", openConnection );
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add( "@batch_id", SqlDbType.Int ).Value = batchID;
			parameters.Add( "@language_id", SqlDbType.Int ).Value = languageID;
			parameters.Add( "@include_secondary", SqlDbType.Bit ).Value = includeSecondary;
			SqlParameter p = parameters.Add( "@authorized", SqlDbType.Bit );
			p.Direction = ParameterDirection.Output;

			DataTable table;
			using ( IDataReader reader = command.ExecuteReader() )
			{
				table = Data.ConvertDataReaderToDataTable( reader );
			}
			// Read after the reader is disposed for the same output-parameter reason as in
			// ListBilingualAsTable.
			authorized = (bool) p.Value;
			return table;
		}

		static public PersonExtendedSelect Select( SqlConnection openConnection, int personID )
		{
			SqlCommand command = Data.CreateSqlCommand( "spPersonXSelect", openConnection );
			command.Parameters.Add( "@person_id", SqlDbType.Int ).Value = personID;
			// Looks up the server version on the same connection before executing, so the ordinals
			// match the columns returned for that version.
			return Select( command, Company.GetServerVersion( openConnection ) );
		}

		/// <summary>
		/// Lets callers supply a prepared command, whose procedure must return the columns expected
		/// for serverVersion. It returns null on an empty result, and rows after the first are
		/// ignored.
		/// </summary>
		static public PersonExtendedSelect Select( SqlCommand command, int serverVersion )
		{
			PersonExtendedSelect person;
			using ( IDataReader reader = command.ExecuteReader() )
			{
				if ( reader.Read() )
				{
					person = new PersonExtendedSelect();
					PersonExtendedSelectOrdinals ordinals = new PersonExtendedSelectOrdinals( reader, serverVersion );
					ordinals.FillObjectFromReader( person, reader );
				}
				else
					person = null;
			}
			return person;
		}

		/// <summary>
		/// Returns an open reader, which the caller owns and must dispose.
		/// </summary>
		static public IDataReader ListBirthdaysAsDataReader( SqlConnection openConnection, int batchID, int startMonth, int stopMonth )
		{
			return Data.ExecuteCommandReturnReader( openConnection, "spPersonListBirthdays", "@batch_id", batchID, "@start_month", startMonth, "@stop_month", stopMonth );
		}

		static public NullableInt GetPersonIDFromSSN( SqlTransaction transaction, string ssn )
		{
			SqlCommand command = Data.CreateSqlCommand( "spPersonXGetPersonIDFromSSN", transaction );
			return MyGetPersonIDFromSSN( command, ssn );
		}

		static public NullableInt GetPersonIDFromSSN( SqlConnection openConnection, string ssn )
		{
			SqlCommand command = Data.CreateSqlCommand( "spPersonXGetPersonIDFromSSN", openConnection );
			return MyGetPersonIDFromSSN( command, ssn );
		}

		static private NullableInt MyGetPersonIDFromSSN( SqlCommand command, string ssn )
		{
			if ( ssn.Length == 9 )
				ssn = ssn.Substring( 0, 3 ) + "-" + ssn.Substring( 3, 2 ) + "-" + ssn.Substring( 5, 4 );
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add( "@ssn", SqlDbType.VarChar, 50 ).Value = ssn;
			SqlParameter p = parameters.Add( "@person_id", SqlDbType.Int );
			p.Direction = ParameterDirection.Output;
			command.ExecuteNonQuery();
			return new NullableInt( p.Value );
		}
	}
}
