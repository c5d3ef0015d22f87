/*
 * Reads and writes person records through stored procedures. Each Ordinals class looks up its
 * column positions once, from an open reader, and then fills one object per row, so it must be
 * built against the result set it will read. PersonRowOrdinals combines the work, home and
 * employee-section classes and fills only the sections whose permission mask allows reading.
 * People is the static entry point: name formatting and lookups, single and batch reads, grid rows
 * with custom field texts, field label maps, and updates. Wherever a server version is needed, it
 * is fetched before the command's reader opens.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	/// <summary>
	/// Reads the work columns of a person (spPersonSelectWork and the contact/dependent
	/// SelectWork procedures).
	/// </summary>
	internal class PersonSelectOrdinals
	{
		/// <summary>
		/// Column positions in the reader, set once by the constructor and reused for every row.
		/// </summary>
		int m_iPersonIDOrdinal;
		int m_iTitleOrdinal;
		int m_iFirstNameOrdinal;
		int m_iMiddleNameOrdinal;
		int m_iLastNameOrdinal;
		int m_iSuffixOrdinal;
		int m_iCredentialsOrdinal;
		int m_iWorkEmailOrdinal;
		int m_iWorkPhoneOrdinal;
		int m_iExtensionOrdinal;
		int m_iWorkPhoneNoteOrdinal;
		int m_iTollFreePhoneOrdinal;
		int m_iMobilePhoneOrdinal;
		int m_iWorkFaxOrdinal;
		int m_iPagerOrdinal;
		int m_iMaleOrdinal;
		int m_iNoteOrdinal;
		int m_iWorkAddressOrdinal;
		int m_iWorkAddress2Ordinal;
		int m_iWorkCityOrdinal;
		int m_iWorkStateOrdinal;
		int m_iWorkZipOrdinal;
		int m_iWorkCountryOrdinal;
		int m_iHomeOfficePhoneOrdinal;
		int m_iFullNameOrdinal;
		int m_iListAsOrdinal;
		int m_iFullWorkAddressOrdinal;
		int m_iFullWorkPhoneOrdinal;
		int m_iJobTitleOrdinal;
		int m_iPFlagsOrdinal;
		/// <summary>
		/// As in PersonListItemOrdinals, the role mask is read only from version 30.
		/// </summary>
		int m_iRoleMaskOrdinal = -1;

		/// <summary>
		/// Every column named below must be present in the reader's result set. Role Mask is looked
		/// up only when serverVersion is at least 30.
		/// </summary>
		public PersonSelectOrdinals(IDataReader reader, int serverVersion)
		{
			m_iPersonIDOrdinal = reader.GetOrdinal("PersonID");
			m_iTitleOrdinal = reader.GetOrdinal("Title");
			m_iFirstNameOrdinal = reader.GetOrdinal("First Name");
			m_iMiddleNameOrdinal = reader.GetOrdinal("Middle Name");
			m_iLastNameOrdinal = reader.GetOrdinal("Last Name");
			m_iSuffixOrdinal = reader.GetOrdinal("Suffix");
			m_iCredentialsOrdinal = reader.GetOrdinal("Credentials");
			m_iWorkEmailOrdinal = reader.GetOrdinal("Work Email");
			m_iWorkPhoneOrdinal = reader.GetOrdinal("Work Phone");
			m_iExtensionOrdinal = reader.GetOrdinal("Extension");
			m_iWorkPhoneNoteOrdinal = reader.GetOrdinal("Work Phone Note");
			m_iTollFreePhoneOrdinal = reader.GetOrdinal("Toll Free Phone");
			m_iMobilePhoneOrdinal = reader.GetOrdinal("Mobile Phone");
			m_iWorkFaxOrdinal = reader.GetOrdinal("Work Fax");
			m_iPagerOrdinal = reader.GetOrdinal("Pager");
			m_iMaleOrdinal = reader.GetOrdinal("Male");
			m_iNoteOrdinal = reader.GetOrdinal("Note");
			m_iWorkAddressOrdinal = reader.GetOrdinal("Work Address");
			m_iWorkAddress2Ordinal = reader.GetOrdinal("Work Address (cont.)");
			m_iWorkCityOrdinal = reader.GetOrdinal("Work City");
			m_iWorkStateOrdinal = reader.GetOrdinal("Work State");
			m_iWorkZipOrdinal = reader.GetOrdinal("Work ZIP");
			m_iWorkCountryOrdinal = reader.GetOrdinal("Work Country");
			m_iHomeOfficePhoneOrdinal = reader.GetOrdinal("Home Office Phone");
			m_iFullNameOrdinal = reader.GetOrdinal("Full Name");
			m_iListAsOrdinal = reader.GetOrdinal("List As");
			m_iFullWorkAddressOrdinal = reader.GetOrdinal("Full Work Address");
			m_iFullWorkPhoneOrdinal = reader.GetOrdinal("Full Work Phone");
			m_iJobTitleOrdinal = reader.GetOrdinal("Job Title");
			m_iPFlagsOrdinal = reader.GetOrdinal("PFlags");
			if (serverVersion >= 30)
				m_iRoleMaskOrdinal = reader.GetOrdinal("Role Mask");
		}

		public void FillObjectFromReader(PersonSelect person, IDataReader reader)
		{
			// Reads only the current row, so the caller must already have advanced the reader with
			// Read.
			person.PersonID = reader.GetInt32(m_iPersonIDOrdinal);
			person.Title = reader.GetString(m_iTitleOrdinal);
			person.FirstName = reader.GetString(m_iFirstNameOrdinal);
			person.MiddleName = reader.GetString(m_iMiddleNameOrdinal);
			person.LastName = reader.GetString(m_iLastNameOrdinal);
			person.Suffix = reader.GetString(m_iSuffixOrdinal);
			person.Credentials = reader.GetString(m_iCredentialsOrdinal);
			person.WorkEmail = reader.GetString(m_iWorkEmailOrdinal);
			person.WorkPhone = reader.GetString(m_iWorkPhoneOrdinal);
			person.Extension = reader.GetString(m_iExtensionOrdinal);
			person.WorkPhoneNote = reader.GetString(m_iWorkPhoneNoteOrdinal);
			person.TollFreePhone = reader.GetString(m_iTollFreePhoneOrdinal);
			person.MobilePhone = reader.GetString(m_iMobilePhoneOrdinal);
			person.WorkFax = reader.GetString(m_iWorkFaxOrdinal);
			person.Pager = reader.GetString(m_iPagerOrdinal);
			// Male is read as a bool. PFlags and the role mask are ints cast to their enums
			// without checking, so unknown bits pass through unchanged.
			person.Male = reader.GetBoolean(m_iMaleOrdinal);
			person.Note = reader.GetString(m_iNoteOrdinal);
			person.WorkAddress = reader.GetString(m_iWorkAddressOrdinal);
			person.WorkAddress2 = reader.GetString(m_iWorkAddress2Ordinal);
			person.WorkCity = reader.GetString(m_iWorkCityOrdinal);
			person.WorkState = reader.GetString(m_iWorkStateOrdinal);
			person.WorkZip = reader.GetString(m_iWorkZipOrdinal);
			person.WorkCountry = reader.GetString(m_iWorkCountryOrdinal);
			person.HomeOfficePhone = reader.GetString(m_iHomeOfficePhoneOrdinal);
			person.FullName = reader.GetString(m_iFullNameOrdinal);
			person.ListAs = reader.GetString(m_iListAsOrdinal);
			person.FullWorkAddress = reader.GetString(m_iFullWorkAddressOrdinal);
			person.FullWorkPhone = reader.GetString(m_iFullWorkPhoneOrdinal);
			person.JobTitle = reader.GetString(m_iJobTitleOrdinal);
			person.PFlags = (PFlagEnum) reader.GetInt32(m_iPFlagsOrdinal);
			// Without a role mask column every person is treated as an employee. With
			// serverVersion 29, for example, the ordinal stays -1 and RoleMask becomes Employee.
			if (m_iRoleMaskOrdinal < 0)
				person.RoleMask = PersonRoleEnum.Employee;
			else
				person.RoleMask = (PersonRoleEnum) reader.GetInt32(m_iRoleMaskOrdinal);
		}
	}

	/// <summary>
	/// Reads the home columns: the "Home" address set plus home fax, phone and email.
	/// </summary>
	internal class PersonHomeOrdinals : PersonAddressOrdinals
	{
		int m_iHomeFaxOrdinal;
		int m_iHomePhoneOrdinal;
		int m_iHomeEmailOrdinal;

		public PersonHomeOrdinals(IDataReader reader) : base(reader, "Home")
		{
			m_iHomeFaxOrdinal = reader.GetOrdinal("Home Fax");
			m_iHomePhoneOrdinal = reader.GetOrdinal("Home Phone");
			m_iHomeEmailOrdinal = reader.GetOrdinal("Home Email");
		}

		public void FillObjectFromReader(PersonHome person, IDataReader reader)
		{
			// The base class fills the address part first, then the three home contact columns are
			// read from the same row.
			base.FillObjectFromReader(person, reader);
			person.HomeFax = reader.GetString(m_iHomeFaxOrdinal);
			person.HomePhone = reader.GetString(m_iHomePhoneOrdinal);
			person.HomeEmail = reader.GetString(m_iHomeEmailOrdinal);
		}
	}

	/// <summary>
	/// Reads the names of one person (spPersonSelectName). Every column is read by name.
	/// </summary>
	internal class PersonNameOrdinals
	{
		/// <summary>
		/// Public column positions, which People.SelectName reads right after the first successful
		/// Read.
		/// </summary>
		public int ListAs;
		public int FullName;
		public int FirstName;
		public int Male;
		public int RoleMask;

		public PersonNameOrdinals(IDataReader reader)
		{
			ListAs = reader.GetOrdinal("List As");
			FullName = reader.GetOrdinal("Full Name");
			FirstName = reader.GetOrdinal("First Name");
			Male = reader.GetOrdinal("Male");
			RoleMask = reader.GetOrdinal("Role Mask");
		}
	}

	/// <summary>
	/// Reads one people-grid row: the person's keys, one permission mask for each section and,
	/// for each section the user may read, that section through its own ordinals class.
	/// </summary>
	internal class PersonRowOrdinals
	{
		/// <summary>
		/// Key, status, permission and successor columns of the row itself. The section columns are
		/// resolved by the section ordinals below.
		/// </summary>
		int m_iPersonIDOrdinal;
		int m_iListAsOrdinal;
		int m_iRoleMaskOrdinal;
		int m_iTerminatedOrdinal;
		int m_iWorkPermissionOrdinal;
		int m_iHomePermissionOrdinal;
		int m_iReviewPermissionOrdinal;
		int m_iPayStepPermissionOrdinal;
		int m_iOrgPermissionOrdinal;
		int m_iPersonalPermissionOrdinal;
		int m_iAccountPermissionOrdinal;
		int m_iTerminationPermissionOrdinal;
		int m_iCompensationPermissionOrdinal;
		int m_iLanguagePermissionOrdinal;
		int m_iInOutPermissionOrdinal;
		int m_iDelegatedManagerPermissionOrdinal;
		int m_iTerminalPermissionOrdinal;
		int m_iCustomFieldsPermissionOrdinal;
		int m_iSuccessorPermissionOrdinal;
		int m_iSucceedsPermissionOrdinal;
		int m_iSuccessorNamesOrdinal;
		int m_iSuccessorInitialsOrdinal;
		int m_iSucceedsNamesOrdinal;
		int m_iSucceedsInitialsOrdinal;
		int m_iInOutStatusIDOrdinal;
		int m_iInOutReturnOrdinal;
		int m_iInOutCommentOrdinal;
		int m_iInOutLastUpdatedOrdinal;

		/// <summary>
		/// One ordinals object per section, built once per result set and reused for every row.
		/// </summary>
		PersonSelectOrdinals m_oWork;
		PersonHomeOrdinals m_oHome;
		EmployeePayStepOrdinals m_oPayStep;
		EmployeeOrgSelectOrdinals m_oOrg;
		EmployeeDelegatedManagerSelectOrdinals m_oDelegatedManager;
		EmployeeReviewInfoSelectOrdinals m_oReview;
		EmployeeAccountOrdinals m_oAccount;
		PersonExtendedSelectOrdinals m_oPersonal;
		EmployeeTerminationSelectOrdinals m_oTermination;
		EmployeeLastCompensationROOrdinals m_oCompensation;
		PersonExtendedLanguagesSelectOrdinals m_oLanguages;
		TerminalEmployeeSelectOrdinals m_oTerminal;

		/// <summary>
		/// Every section's ordinals are built here whatever the permissions are, so the result set
		/// must carry every section's columns, including those for rows the user cannot read.
		/// </summary>
		public PersonRowOrdinals(IDataReader reader, int serverVersion)
		{
			m_iPersonIDOrdinal = reader.GetOrdinal("PersonID");
			m_iListAsOrdinal = reader.GetOrdinal("List As");
			m_iRoleMaskOrdinal = reader.GetOrdinal("Role Mask");
			m_iTerminatedOrdinal = reader.GetOrdinal("Terminated");
			m_iWorkPermissionOrdinal = reader.GetOrdinal("Work Permission");
			m_iHomePermissionOrdinal = reader.GetOrdinal("Home Permission");
			m_iReviewPermissionOrdinal = reader.GetOrdinal("Review Permission");
			m_iPayStepPermissionOrdinal = reader.GetOrdinal("Pay Step Permission");
			m_iOrgPermissionOrdinal = reader.GetOrdinal("Org Permission");
			m_iPersonalPermissionOrdinal = reader.GetOrdinal("Personal Permission");
			m_iAccountPermissionOrdinal = reader.GetOrdinal("Account Permission");
			m_iTerminationPermissionOrdinal = reader.GetOrdinal("Termination Permission");
			m_iCompensationPermissionOrdinal = reader.GetOrdinal("Compensation Permission");
			m_iLanguagePermissionOrdinal = reader.GetOrdinal("Language Permission");
			m_iInOutPermissionOrdinal = reader.GetOrdinal("InOut Permission");
			m_iDelegatedManagerPermissionOrdinal = reader.GetOrdinal("Delegated Manager Permission");
			m_iTerminalPermissionOrdinal = reader.GetOrdinal("Terminal Permission");
			m_iCustomFieldsPermissionOrdinal = reader.GetOrdinal("Custom Fields Permission");
			m_iSuccessorPermissionOrdinal = reader.GetOrdinal("Successor Permission");
			m_iSucceedsPermissionOrdinal = reader.GetOrdinal("Succeeds Permission");
			m_iSuccessorNamesOrdinal = reader.GetOrdinal("Successors Names");
			m_iSuccessorInitialsOrdinal = reader.GetOrdinal("Successors Initials");
			m_iSucceedsNamesOrdinal = reader.GetOrdinal("Succeeds Names");
			m_iSucceedsInitialsOrdinal = reader.GetOrdinal("Succeeds Initials");
			m_iInOutStatusIDOrdinal = reader.GetOrdinal("InOutStatusID");
			m_iInOutReturnOrdinal = reader.GetOrdinal("InOutReturn");
			m_iInOutCommentOrdinal = reader.GetOrdinal("InOutComment");
			m_iInOutLastUpdatedOrdinal = reader.GetOrdinal("InOutLastUpdated");

			// serverVersion is passed on to the sections whose constructors take it.
			// PersonSelectOrdinals uses it to decide whether to read Role Mask.
			m_oWork = new PersonSelectOrdinals(reader, serverVersion);
			m_oHome = new PersonHomeOrdinals(reader);
			m_oPayStep = new EmployeePayStepOrdinals(reader);
			m_oOrg = new EmployeeOrgSelectOrdinals(reader, serverVersion);
			m_oDelegatedManager = new EmployeeDelegatedManagerSelectOrdinals(reader, serverVersion);
			m_oReview = new EmployeeReviewInfoSelectOrdinals(reader);
			m_oAccount = new EmployeeAccountOrdinals(reader);
			m_oPersonal = new PersonExtendedSelectOrdinals(reader, serverVersion);
			m_oTermination = new EmployeeTerminationSelectOrdinals(reader, serverVersion);
			m_oCompensation = new EmployeeLastCompensationROOrdinals(reader, serverVersion);
			m_oLanguages = new PersonExtendedLanguagesSelectOrdinals(reader);
			m_oTerminal = new TerminalEmployeeSelectOrdinals(reader, serverVersion);
		}

		/// <summary>
		/// True when the Read bit of ReadWriteCreateDeleteEnum is set in the mask. The
		/// ReadWriteEnum masks are tested against that same bit.
		/// </summary>
		static bool CanRead(int mask)
		{
			return (mask & (int) ReadWriteCreateDeleteEnum.Read) != 0;
		}

		/// <summary>
		/// A section the user may not read stays null; employee sections stay null for people who
		/// are not employees.
		/// </summary>
		public void FillObjectFromReader(PersonRow row, IDataReader reader)
		{
			// The key, sort name and role mask are read for every row, before any permission is
			// checked.
			row.PersonID = reader.GetInt32(m_iPersonIDOrdinal);
			row.ListAs = reader.GetString(m_iListAsOrdinal);
			row.RoleMask = (PersonRoleEnum) reader.GetInt32(m_iRoleMaskOrdinal);
			// Terminated is true when the Terminated column holds any non-null value.
			row.Terminated = !reader.IsDBNull(m_iTerminatedOrdinal);
			row.WorkPermissionMask = (ReadWriteCreateDeleteEnum) reader.GetInt32(m_iWorkPermissionOrdinal);
			row.HomePermissionMask = (ReadWriteCreateDeleteEnum) reader.GetInt32(m_iHomePermissionOrdinal);
			row.ReviewPermissionMask = (ReadWriteCreateDeleteEnum) reader.GetInt32(m_iReviewPermissionOrdinal);
			row.PayStepPermissionMask = (ReadWriteCreateDeleteEnum) reader.GetInt32(m_iPayStepPermissionOrdinal);
			row.OrgPermissionMask = (ReadWriteCreateDeleteEnum) reader.GetInt32(m_iOrgPermissionOrdinal);
			row.PersonalPermissionMask = (ReadWriteCreateDeleteEnum) reader.GetInt32(m_iPersonalPermissionOrdinal);
			row.AccountPermissionMask = (ReadWriteCreateDeleteEnum) reader.GetInt32(m_iAccountPermissionOrdinal);
			row.TerminationPermissionMask = (ReadWriteCreateDeleteEnum) reader.GetInt32(m_iTerminationPermissionOrdinal);
			row.CompensationPermissionMask = (ReadWriteCreateDeleteEnum) reader.GetInt32(m_iCompensationPermissionOrdinal);
			row.LanguagePermissionMask = (ReadWriteCreateDeleteEnum) reader.GetInt32(m_iLanguagePermissionOrdinal);
			// The InOut, DelegatedManager, Terminal and CustomFields masks are ReadWriteEnum
			// values. The other masks are ReadWriteCreateDeleteEnum values.
			row.InOutPermissionMask = (ReadWriteEnum) reader.GetInt32(m_iInOutPermissionOrdinal);
			row.DelegatedManagerMask = (ReadWriteEnum) reader.GetInt32(m_iDelegatedManagerPermissionOrdinal);
			row.TerminalPermissionMask = (ReadWriteEnum) reader.GetInt32(m_iTerminalPermissionOrdinal);
			row.CustomFieldsPermissionMask = (ReadWriteEnum) reader.GetInt32(m_iCustomFieldsPermissionOrdinal);
			row.SuccessorPermissionMask = (ReadWriteCreateDeleteEnum) reader.GetInt32(m_iSuccessorPermissionOrdinal);
			row.SucceedsPermissionMask = (ReadWriteCreateDeleteEnum) reader.GetInt32(m_iSucceedsPermissionOrdinal);
			// The grid reads the successor texts of every row; unreadable ones stay null.
			bool canReadSuccessors = CanRead((int) row.SuccessorPermissionMask), canReadSucceeds = CanRead((int) row.SucceedsPermissionMask);
			row.SuccessorNames = canReadSuccessors ? new NullableString(reader, m_iSuccessorNamesOrdinal) : NullableString.Null;
			row.SuccessorInitials = canReadSuccessors ? new NullableString(reader, m_iSuccessorInitialsOrdinal) : NullableString.Null;
			row.SucceedsNames = canReadSucceeds ? new NullableString(reader, m_iSucceedsNamesOrdinal) : NullableString.Null;
			row.SucceedsInitials = canReadSucceeds ? new NullableString(reader, m_iSucceedsInitialsOrdinal) : NullableString.Null;

			// Work, home, personal and language sections are filled for any person whose mask
			// allows it, and each one reads its own columns from the same row.
			if (CanRead((int) row.WorkPermissionMask))
			{
				row.Work = new PersonSelect();
				m_oWork.FillObjectFromReader(row.Work, reader);
			}
			if (CanRead((int) row.HomePermissionMask))
			{
				row.Home = new PersonHome();
				m_oHome.FillObjectFromReader(row.Home, reader);
			}
			if (CanRead((int) row.PersonalPermissionMask))
			{
				row.PersonalExt = new PersonExtendedSelect();
				m_oPersonal.FillObjectFromReader(row.PersonalExt, reader);
			}
			if (CanRead((int) row.LanguagePermissionMask))
			{
				row.Languages = new PersonExtendedLanguagesSelect();
				m_oLanguages.FillObjectFromReader(row.Languages, reader);
			}
			// The method stops here for a non-employee, so PayStep, Org, DelegatedManager, Review,
			// SecurityAccount, Termination, Compensation, Terminal and InOut stay null whatever
			// their masks say.
			if ((row.RoleMask & PersonRoleEnum.Employee) == 0)
				return;

			// Each employee section gets a new object only when its mask has the Read bit. A null
			// section therefore means either no read right or not an employee.
			if (CanRead((int) row.PayStepPermissionMask))
			{
				row.PayStep = new EmployeePayStep();
				m_oPayStep.FillObjectFromReader(row.PayStep, reader);
			}
			if (CanRead((int) row.OrgPermissionMask))
			{
				row.Org = new EmployeeOrgSelect();
				m_oOrg.FillObjectFromReader(row.Org, reader);
			}
			if (CanRead((int) row.DelegatedManagerMask))
			{
				row.DelegatedManager = new EmployeeDelegatedManagerSelect();
				m_oDelegatedManager.FillObjectFromReader(row.DelegatedManager, reader);
			}
			if (CanRead((int) row.ReviewPermissionMask))
			{
				row.Review = new EmployeeReviewInfoSelect();
				m_oReview.FillObjectFromReader(row.Review, reader);
			}
			if (CanRead((int) row.AccountPermissionMask))
			{
				row.SecurityAccount = new EmployeeAccount();
				m_oAccount.FillObjectFromReader(row.SecurityAccount, reader);
			}
			if (CanRead((int) row.TerminationPermissionMask))
			{
				row.Termination = new EmployeeTerminationSelect();
				m_oTermination.FillObjectFromReader(row.Termination, reader);
			}
			if (CanRead((int) row.CompensationPermissionMask))
			{
				row.Compensation = new EmployeeLastCompensationRO();
				m_oCompensation.FillObjectFromReader(row.Compensation, reader);
			}
			if (CanRead((int) row.TerminalPermissionMask))
			{
				row.Terminal = new TerminalEmployeeSelect();
				m_oTerminal.FillObjectFromReader(row.Terminal, reader);
			}
			// An in/out status is built only when it is readable and a status ID is present, so a
			// null ID leaves InOut null. Returning and LastUpdated may still be null dates.
			if (CanRead((int) row.InOutPermissionMask) && !reader.IsDBNull(m_iInOutStatusIDOrdinal))
			{
				row.InOut = new EmployeeInOutStatus2();
				row.InOut.StatusID = reader.GetInt32(m_iInOutStatusIDOrdinal);
				row.InOut.Returning = NullableDate.Read(reader, m_iInOutReturnOrdinal);
				row.InOut.Comment = reader.GetString(m_iInOutCommentOrdinal);
				row.InOut.LastUpdated = NullableDate.Read(reader, m_iInOutLastUpdatedOrdinal);
			}
		}
	}

	/// <summary>
	/// The person business object: names, work and home records, single-field updates, the
	/// people-grid rows and the field maps used by the grid and the tabular reports.
	/// </summary>
	public class People
	{
		#region Names
		/// <summary>
		/// "First Middle Last Suffix"; empty parts are left out.
		/// </summary>
		public static string GetFullName(string first, string middle, string last, string suffix)
		{
			// Example: ("Ann", "", "Lee", null) joins the first half to "Ann" and the second half
			// to "Lee", giving "Ann Lee".
			return Join(" ", Join(" ", first, middle), Join(" ", last, suffix));
		}

		/// <summary>
		/// The sort name, "Last Suffix, First Middle"; the comma appears only when both sides have
		/// text.
		/// </summary>
		public static string GetListAs(string first, string middle, string last, string suffix)
		{
			// Example: ("Ann", "B", "Lee", "Jr") gives "Lee Jr, Ann B". With only a last name,
			// "Lee", it gives "Lee" with no comma.
			return Join(", ", Join(" ", last, suffix), Join(" ", first, middle));
		}

		/// <summary>
		/// Both sides are trimmed first, so null and whitespace-only parts count as empty. The
		/// separator is added only between two non-empty sides.
		/// </summary>
		private static string Join(string separator, string left, string right)
		{
			left = left == null ? "" : left.Trim();
			right = right == null ? "" : right.Trim();
			if (left.Length == 0)
				return right;
			if (right.Length == 0)
				return left;
			return left + separator + right;
		}

		/// <summary>
		/// Reads the names of one person; the caller gets false when the person does not exist.
		/// </summary>
		private static bool SelectName(SqlCommand command, int personID, out string listAs, out string fullName, out string firstName, out bool male, out PersonRoleEnum roleMask)
		{
			// The caller supplies the command, so the connection and transaction variants share
			// this body. Only the first row is read.
			command.Parameters.Add("@person_id", SqlDbType.Int).Value = personID;
			using (IDataReader reader = command.ExecuteReader())
			{
				if (reader.Read())
				{
					// Column positions are resolved only after a row is found, and only for this
					// one read.
					PersonNameOrdinals ordinals = new PersonNameOrdinals(reader);
					listAs = reader.GetString(ordinals.ListAs);
					fullName = reader.GetString(ordinals.FullName);
					firstName = reader.GetString(ordinals.FirstName);
					male = reader.GetBoolean(ordinals.Male);
					roleMask = (PersonRoleEnum) reader.GetInt32(ordinals.RoleMask);
					return true;
				}
			}
			// When no row is found, every out parameter is still assigned: empty strings, false
			// and a zero role mask.
			listAs = fullName = firstName = "";
			male = false;
			roleMask = 0;
			return false;
		}

		private static bool SelectName(SqlConnection openConnection, int personID, out string listAs, out string fullName, out string firstName, out bool male, out PersonRoleEnum roleMask)
		{
			return SelectName(Data.CreateSqlCommand("spPersonSelectName", openConnection), personID, out listAs, out fullName, out firstName, out male, out roleMask);
		}

		/// <summary>
		/// For callers that already hold a transaction on the connection.
		/// </summary>
		private static bool SelectName(SqlTransaction transaction, int personID, out string listAs, out string fullName, out string firstName, out bool male, out PersonRoleEnum roleMask)
		{
			return SelectName(Data.CreateSqlCommand("spPersonSelectName", transaction), personID, out listAs, out fullName, out firstName, out male, out roleMask);
		}

		/// <summary>
		/// Returns "" when the person does not exist.
		/// </summary>
		public static string GetFullNameFromPersonID(SqlConnection openConnection, int personID)
		{
			string listAs, fullName, firstName; bool male; PersonRoleEnum roleMask;
			SelectName(openConnection, personID, out listAs, out fullName, out firstName, out male, out roleMask);
			return fullName;
		}

		public static string GetFullNameFromPersonID(SqlTransaction transaction, int personID)
		{
			string listAs, fullName, firstName; bool male; PersonRoleEnum roleMask;
			// A missing person also gives "" in the transaction variant.
			SelectName(transaction, personID, out listAs, out fullName, out firstName, out male, out roleMask);
			return fullName;
		}

		/// <summary>
		/// Returns "" when the person does not exist.
		/// </summary>
		public static string GetListAsFromPersonID(SqlConnection openConnection, int personID)
		{
			string listAs, fullName, firstName; bool male; PersonRoleEnum roleMask;
			SelectName(openConnection, personID, out listAs, out fullName, out firstName, out male, out roleMask);
			return listAs;
		}

		/// <summary>
		/// Leaves the ref values unchanged and returns false when the person does not exist.
		/// </summary>
		public static bool GetListAsFullNameRoleMask(SqlConnection openConnection, int personID, ref string listAs, ref string fullName, ref PersonRoleEnum roleMask)
		{
			// The results go into temporaries first, so the ref arguments are written only when
			// the person is found.
			string tListAs, tFullName, firstName; bool male; PersonRoleEnum iRoleMask;
			if (!SelectName(openConnection, personID, out tListAs, out tFullName, out firstName, out male, out iRoleMask))
				return false;
			listAs = tListAs;
			fullName = tFullName;
			roleMask = iRoleMask;
			return true;
		}

		public static void GetFirstNameAndGenderFromPersonID(SqlConnection openConnection, int personID, out string firstName, out bool male)
		{
			string listAs, fullName; PersonRoleEnum roleMask;
			// A missing person gives firstName "" and male false.
			SelectName(openConnection, personID, out listAs, out fullName, out firstName, out male, out roleMask);
		}

		public static bool DoesPersonExist(SqlConnection openConnection, int personID)
		{
			// A person exists when spPersonSelectName returns a row for the key.
			string listAs, fullName, firstName; bool male; PersonRoleEnum roleMask;
			return SelectName(openConnection, personID, out listAs, out fullName, out firstName, out male, out roleMask);
		}

		public static bool DoesPersonExist(SqlTransaction transaction, int personID)
		{
			string listAs, fullName, firstName; bool male; PersonRoleEnum roleMask;
			// Lets the existence check run inside the caller's transaction.
			return SelectName(transaction, personID, out listAs, out fullName, out firstName, out male, out roleMask);
		}
		#endregion

		#region Select
		/// <summary>
		/// Returns null when the command produces no rows.
		/// </summary>
		public static PersonSelect SelectWork(SqlCommand command, int serverVersion)
		{
			// The command must already carry its parameters, and serverVersion only decides
			// whether the role mask is read. Only the first row is used, and the reader is
			// disposed on return.
			using (IDataReader reader = command.ExecuteReader())
			{
				if (!reader.Read())
					return null;
				PersonSelect person = new PersonSelect();
				new PersonSelectOrdinals(reader, serverVersion).FillObjectFromReader(person, reader);
				return person;
			}
		}

		public static PersonSelect SelectWork(SqlConnection openConnection, int personID)
		{
			SqlCommand command = Data.CreateSqlCommand("spPersonSelectWork", openConnection);
			command.Parameters.Add("@person_id", SqlDbType.Int).Value = personID;
			// The server version is read on this connection before SelectWork opens its reader, so
			// the two commands never overlap on it.
			return SelectWork(command, Company.GetServerVersion(openConnection));
		}

		/// <summary>
		/// Returns null when the command produces no rows.
		/// </summary>
		public static PersonHome SelectHome(SqlCommand command)
		{
			using (IDataReader reader = command.ExecuteReader())
			{
				// As in SelectWork, only the first row is used. Home columns need no server
				// version.
				if (!reader.Read())
					return null;
				PersonHome person = new PersonHome();
				new PersonHomeOrdinals(reader).FillObjectFromReader(person, reader);
				return person;
			}
		}

		public static PersonHome SelectHome(SqlConnection openConnection, int personID)
		{
			SqlCommand command = Data.CreateSqlCommand("spPersonSelectHome", openConnection);
			command.Parameters.Add("@person_id", SqlDbType.Int).Value = personID;
			return SelectHome(command);
		}

		/// <summary>
		/// Returns null when the person does not exist.
		/// </summary>
		public static PersonListItem SelectAsPersonListItem(SqlConnection openConnection, int personID)
		{
			// The version is fetched before ExecuteReader for the same reason as in SelectWork.
			// The open reader is then handed to PersonListItemOrdinals.CreateItemFromReader.
			int version = Company.GetServerVersion(openConnection);
			SqlCommand command = Data.CreateSqlCommand("spPersonSelectAsListItem", openConnection);
			command.Parameters.Add("@person_id", SqlDbType.Int).Value = personID;
			return PersonListItemOrdinals.CreateItemFromReader(command.ExecuteReader(), version);
		}

		/// <summary>
		/// The caller owns the returned reader. It has the columns of ListAsReader for one person.
		/// </summary>
		public static IDataReader SelectAsReader(SqlConnection openConnection, int personID)
		{
			return Data.ExecuteCommandReturnReader(openConnection, "spPersonSelectAsReader", "@person_id", personID);
		}

		/// <summary>
		/// One people-grid row, with the custom field texts; null when the person does not exist.
		/// </summary>
		public static PersonRow SelectAsRow(SqlConnection openConnection, int personID)
		{
			SqlCommand command = Data.CreateSqlCommand("spPersonSelectAsRow", openConnection);
			command.Parameters.Add("@person_id", SqlDbType.Int).Value = personID;
			PersonRowCollection rows = ReadRows(openConnection, command, true);
			return rows.Count == 0 ? null : rows.GetAtIndex(0);
		}
		#endregion

		#region Lists
		public static string[] ListTitles(SqlConnection openConnection)
		{
			return Data.ExecuteCommandReturnStringArray(openConnection, "spPersonListTitles");
		}

		public static string[] ListSuffixes(SqlConnection openConnection)
		{
			return Data.ExecuteCommandReturnStringArray(openConnection, "spPersonListSuffixes");
		}

		public static string[] ListRegions(SqlConnection openConnection)
		{
			return Data.ExecuteCommandReturnStringArray(openConnection, "spPersonListRegions");
		}

		public static string[] ListCountries(SqlConnection openConnection)
		{
			return Data.ExecuteCommandReturnStringArray(openConnection, "spPersonListCountries");
		}

		/// <summary>
		/// People having any role of roleMask, active ones only when activeOnly is set; personID is
		/// listed even when it falls outside those limits.
		/// </summary>
		public static ListItem[] List(SqlConnection openConnection, PersonRoleEnum roleMask, bool activeOnly, NullableID personID)
		{
			SqlCommand command = Data.CreateSqlCommand("spPersonList", openConnection);
			SqlParameterCollection parameters = command.Parameters;
			// roleMask is sent as its int value, so one mask can combine several roles. activeOnly
			// is sent as a bit.
			parameters.Add("@role_mask", SqlDbType.Int).Value = (int) roleMask;
			parameters.Add("@active", SqlDbType.Bit).Value = activeOnly;
			parameters.Add("@person_id", SqlDbType.Int).Value = personID.Value;
			// Each item takes its text from List As and its key from PersonID.
			return ListItems.List(command, "List As", "PersonID");
		}

		/// <summary>
		/// People of roleMask whose first and last names match, to warn before a duplicate is added.
		/// </summary>
		public static PersonListItem[] ListWithName(SqlConnection openConnection, string first, string last, PersonRoleEnum roleMask)
		{
			int version = Company.GetServerVersion(openConnection);
			SqlCommand command = Data.CreateSqlCommand("spPersonListWithName", openConnection);
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@first_name", SqlDbType.NVarChar, 50).Value = first;
			parameters.Add("@last_name", SqlDbType.NVarChar, 50).Value = last;
			parameters.Add("@role_mask", SqlDbType.Int).Value = (int) roleMask;
			// The two names are sent as NVarChar(50), the same size the name update uses.
			return PersonListItemOrdinals.CreateArrayFromReader(command.ExecuteReader(), version);
		}

		public static PersonListItem[] ListAsItems(SqlConnection openConnection, int batchID)
		{
			int version = Company.GetServerVersion(openConnection);
			// The version is read before the reader opens, and the reader is then handed on to
			// CreateArrayFromReader.
			IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spPersonListAsItems", "@batch_id", batchID);
			return PersonListItemOrdinals.CreateArrayFromReader(reader, version);
		}

		/// <summary>
		/// The caller owns the returned reader: one row per person of the batch, a column for each
		/// reportable field (named as GetMapsOfFieldIDsToColumnNamesAndLabels maps them), and one
		/// column per custom field when includeCustomFields is set.
		/// </summary>
		public static IDataReader ListAsReader(SqlConnection openConnection, int batchID, bool includeCustomFields)
		{
			SqlCommand command = Data.CreateSqlCommand("spPersonListAsReader", openConnection);
			command.Parameters.Add("@batch_id", SqlDbType.Int).Value = batchID;
			command.Parameters.Add("@include_custom_fields", SqlDbType.Bit).Value = includeCustomFields;
			return Data.ExecuteReaderRetryDeadlock(command);
		}

		public static IDataReader ListAsReader(SqlConnection openConnection, int batchID)
		{
			// The two-argument form never includes custom field columns.
			return ListAsReader(openConnection, batchID, false);
		}

		/// <summary>
		/// The columns of ListAsReader for the employee of one leave, plus that leave's columns.
		/// </summary>
		public static IDataReader ListAsReaderLOA(SqlConnection openConnection, int leaveID)
		{
			return Data.ExecuteCommandReturnReader(openConnection, "spPersonListAsReaderLOA", "@leave_id", leaveID);
		}

		public static DataTable ListAsTable(SqlConnection openConnection, int batchID)
		{
			// The reader is disposed once its rows are copied into the table, and the table has no
			// custom field columns.
			using (IDataReader reader = ListAsReader(openConnection, batchID))
			{
				return Data.ConvertDataReaderToDataTable(reader);
			}
		}

		/// <summary>
		/// The people-grid rows of a batch. With includeCustomFields every row gets one text per
		/// custom field, in the order of CustomFields.List, and CustomFieldIDToIndexHash maps each
		/// field ID to its position.
		/// </summary>
		public static PersonRowCollection ListAsRows(SqlConnection openConnection, int batchID, bool includeCustomFields)
		{
			SqlCommand command = Data.CreateSqlCommand("spPersonListAsRows", openConnection);
			command.Parameters.Add("@batch_id", SqlDbType.Int).Value = batchID;
			// ReadRows gets the same flag that the procedure receives, so it looks for the second
			// result set only when the procedure was asked for it.
			command.Parameters.Add("@include_custom_fields", SqlDbType.Bit).Value = includeCustomFields;
			return ReadRows(openConnection, command, includeCustomFields);
		}

		/// <summary>
		/// The first result set holds the rows; with custom fields a second one holds
		/// PersonID, FieldID and Text for each custom value that is set.
		/// </summary>
		private static PersonRowCollection ReadRows(SqlConnection openConnection, SqlCommand command, bool includeCustomFields)
		{
			// The server version and the custom field list both run as separate commands on this
			// connection before command.ExecuteReader opens the row reader.
			int version = Company.GetServerVersion(openConnection);
			PersonRowCollection rows = new PersonRowCollection();
			int fieldCount = 0;
			if (includeCustomFields)
			{
				// Example: if CustomFields.List returns field 12 and then field 7, the hash
				// becomes {12: 0, 7: 1} and fieldCount ends at 2.
				foreach (CustomFieldSelect field in CustomFields.List(openConnection))
					rows.CustomFieldIDToIndexHash[field.FieldID] = fieldCount++;
			}
			using (IDataReader reader = command.ExecuteReader())
			{
				// Column positions come from the result set's schema before the first Read and are
				// resolved once for all rows, including when there are none.
				PersonRowOrdinals ordinals = new PersonRowOrdinals(reader, version);
				while (reader.Read())
				{
					PersonRow row = new PersonRow();
					ordinals.FillObjectFromReader(row, reader);
					// Every row gets one empty text per custom field, so a field with no stored
					// value reads as "" rather than null. Without custom fields the array is
					// empty.
					row.CustomFieldTextArray = new string[fieldCount];
					for (int i = 0; i < fieldCount; i++)
						row.CustomFieldTextArray[i] = "";
					rows.Add(row);
				}
				// NextResult is called only when custom fields were asked for. If no second result
				// set arrives, the rows keep their empty texts.
				if (includeCustomFields && reader.NextResult())
				{
					int personIDOrdinal = reader.GetOrdinal("PersonID");
					int fieldIDOrdinal = reader.GetOrdinal("FieldID");
					int textOrdinal = reader.GetOrdinal("Text");
					while (reader.Read())
					{
						PersonRow row = rows.GetPersonID(reader.GetInt32(personIDOrdinal));
						object index = rows.CustomFieldIDToIndexHash[reader.GetInt32(fieldIDOrdinal)];
						// Lines whose person is not in the first set, whose field ID is not in the
						// hash, or whose text is null are skipped. Continuing the example,
						// PersonID 5, FieldID 7, Text "x" sets index 1 of that person's array to
						// "x".
						if (row != null && index != null && !reader.IsDBNull(textOrdinal))
							row.CustomFieldTextArray[(int) index] = reader.GetString(textOrdinal);
					}
				}
			}
			return rows;
		}
		#endregion

		#region Fields
		/// <summary>
		/// The fields the people grid and the tabular reports can show, in their order.
		/// </summary>
		public static ReportTemplateFieldX[] ListReportableFields(SqlConnection openConnection)
		{
			// The fields keep the procedure's order. Order is copied as read and is not used for
			// sorting here.
			ArrayList list = new ArrayList();
			using (IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spPeopleListReportableFields"))
			{
				int typeIDOrdinal = reader.GetOrdinal("TypeID");
				int fieldIDOrdinal = reader.GetOrdinal("FieldID");
				int textOrdinal = reader.GetOrdinal("Label");
				int orderOrdinal = reader.GetOrdinal("Order");
				while (reader.Read())
				{
					ReportTemplateFieldX field = new ReportTemplateFieldX();
					// The type ID is cast straight to ReportTemplateFieldTypeEnum, and the Label
					// column is stored as Text.
					field.TypeID = (ReportTemplateFieldTypeEnum) reader.GetInt32(typeIDOrdinal);
					field.FieldID = reader.GetInt32(fieldIDOrdinal);
					field.Text = reader.GetString(textOrdinal);
					field.Order = reader.GetInt32(orderOrdinal);
					list.Add(field);
				}
			}
			return (ReportTemplateFieldX[]) list.ToArray(typeof(ReportTemplateFieldX));
		}

		/// <summary>
		/// The fields an employee import may fill: text is the label, key the PeopleFieldEnum value.
		/// </summary>
		public static ListItem[] ListImportableFields(SqlConnection openConnection)
		{
			return ListItems.List(openConnection, "Label", "FieldID", "spPeopleListImportableFields");
		}

		/// <summary>
		/// Maps each PeopleFieldEnum to its label; "Division" in a label becomes the company's
		/// own division label.
		/// </summary>
		public static Hashtable GetMapsOfFieldIDsToLabels(SqlConnection openConnection, string divisionLabel)
		{
			Hashtable columnNames = new Hashtable();
			Hashtable labels = new Hashtable();
			// The column-name map is built only because the shared method fills both maps, and it
			// is then discarded.
			GetMapsOfFieldIDsToColumnNamesAndLabels(openConnection, divisionLabel, columnNames, labels);
			return labels;
		}

		public static void GetMapsOfFieldIDsToColumnNamesAndLabels(SqlConnection openConnection, Hashtable columnNames, Hashtable labels)
		{
			// A null divisionLabel keeps every label as stored.
			GetMapsOfFieldIDsToColumnNamesAndLabels(openConnection, null, columnNames, labels);
		}

		/// <summary>
		/// Fills columnNames (PeopleFieldEnum to the column name in ListAsReader) and labels
		/// (PeopleFieldEnum to the label shown to users).
		/// </summary>
		public static void GetMapsOfFieldIDsToColumnNamesAndLabels(SqlConnection openConnection, string divisionLabel, Hashtable columnNames, Hashtable labels)
		{
			using (IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spPeopleListFields"))
			{
				// Each row describes one field: its ID, its column name in ListAsReader and its
				// stored label.
				int fieldIDOrdinal = reader.GetOrdinal("FieldID");
				int columnNameOrdinal = reader.GetOrdinal("Column Name");
				int labelOrdinal = reader.GetOrdinal("Label");
				while (reader.Read())
				{
					// Keys are stored as boxed PeopleFieldEnum values, so lookups must use the
					// enum type. A boxed int with the same number is a different key.
					PeopleFieldEnum field = (PeopleFieldEnum) reader.GetInt32(fieldIDOrdinal);
					string label = reader.GetString(labelOrdinal);
					if (divisionLabel != null && divisionLabel.Length > 0)
						label = label.Replace("Division", divisionLabel);
					// A repeated FieldID overwrites the earlier entry in both maps.
					columnNames[field] = reader.GetString(columnNameOrdinal);
					labels[field] = label;
				}
			}
		}
		#endregion

		#region Update and delete
		public static void Update(SqlTransaction transaction, Person person, int personID)
		{
			// The transaction and connection variants share MyUpdate and differ only in how the
			// command is created.
			MyUpdate(Data.CreateSqlCommand("spPersonUpdate", transaction), person, personID);
		}

		public static void Update(SqlConnection openConnection, Person person, int personID)
		{
			MyUpdate(Data.CreateSqlCommand("spPersonUpdate", openConnection), person, personID);
		}

		private static void MyUpdate(SqlCommand command, Person person, int personID)
		{
			person.FillParameters(command.Parameters);
			// The person's own values come from Person.FillParameters, and the key is added after
			// them.
			command.Parameters.Add("@person_id", SqlDbType.Int).Value = personID;
			command.ExecuteNonQuery();
		}

		public static void Update(SqlTransaction transaction, PersonHome home, int personID)
		{
			SqlCommand command = Data.CreateSqlCommand("spPersonUpdateHome", transaction);
			// PersonHome.FillParameters binds the home values, and the key parameter is added
			// after them.
			home.FillParameters(command.Parameters);
			command.Parameters.Add("@person_id", SqlDbType.Int).Value = personID;
			command.ExecuteNonQuery();
		}

		/// <summary>
		/// Saves only the name fields.
		/// </summary>
		public static void Update(SqlTransaction transaction, int personID, string title, string first, string middle, string last, string suffix, string credentials)
		{
			SqlCommand command = Data.CreateSqlCommand("spPersonUpdateName", transaction);
			SqlParameterCollection parameters = command.Parameters;
			// All six name parts are sent as NVarChar(50) together with the person key.
			parameters.Add("@person_id", SqlDbType.Int).Value = personID;
			parameters.Add("@title", SqlDbType.NVarChar, 50).Value = title;
			parameters.Add("@first_name", SqlDbType.NVarChar, 50).Value = first;
			parameters.Add("@middle_name", SqlDbType.NVarChar, 50).Value = middle;
			parameters.Add("@last_name", SqlDbType.NVarChar, 50).Value = last;
			parameters.Add("@suffix", SqlDbType.NVarChar, 50).Value = suffix;
			parameters.Add("@credentials", SqlDbType.NVarChar, 50).Value = credentials;
			command.ExecuteNonQuery();
		}

		/// <summary>
		/// Saves only sex and the phone and email fields.
		/// </summary>
		public static void Update(SqlTransaction transaction, int personID, bool male, string workEmail, string workPhone, string extension, string mobilePhone, string homePhone)
		{
			SqlCommand command = Data.CreateSqlCommand("spPersonUpdateContact", transaction);
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@person_id", SqlDbType.Int).Value = personID;
			// Sex is sent as a bit and the five contact texts as NVarChar(50).
			parameters.Add("@male", SqlDbType.Bit).Value = male;
			parameters.Add("@work_email", SqlDbType.NVarChar, 50).Value = workEmail;
			parameters.Add("@work_phone", SqlDbType.NVarChar, 50).Value = workPhone;
			parameters.Add("@extension", SqlDbType.NVarChar, 50).Value = extension;
			parameters.Add("@mobile_phone", SqlDbType.NVarChar, 50).Value = mobilePhone;
			parameters.Add("@home_phone", SqlDbType.NVarChar, 50).Value = homePhone;
			command.ExecuteNonQuery();
		}

		/// <summary>
		/// Sets one field of a person. Nullable values travel as their Value (DBNull when null),
		/// and a null reference clears the field.
		/// </summary>
		public static void PersonUpdateField(SqlTransaction transaction, int personID, PeopleFieldEnum field, object value)
		{
			MyUpdateField(Data.CreateSqlCommand("spPersonUpdateField", transaction), personID, field, value);
		}

		public static void PersonUpdateField(SqlConnection openConnection, int personID, PeopleFieldEnum field, object value)
		{
			MyUpdateField(Data.CreateSqlCommand("spPersonUpdateField", openConnection), personID, field, value);
		}

		private static void MyUpdateField(SqlCommand command, int personID, PeopleFieldEnum field, object value)
		{
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@person_id", SqlDbType.Int).Value = personID;
			parameters.Add("@field_id", SqlDbType.Int).Value = (int) field;
			// The value is sent as a sql_variant, so one procedure takes numbers, text, dates and
			// nulls alike for any field ID.
			parameters.Add("@value", SqlDbType.Variant).Value = GetParameterValue(value);
			command.ExecuteNonQuery();
		}

		/// <summary>
		/// The value a field update sends: DBNull for null, the Value of a nullable type, the
		/// number of an enum, otherwise the value itself.
		/// </summary>
		public static object GetParameterValue(object value)
		{
			// The checks run in order: null, IApexBaseType, NullableID, Enum. An enum becomes its
			// Int32 number, so a value whose underlying number is 3 is sent as 3. Convert.ToInt32
			// throws OverflowException for an enum whose number does not fit in an int.
			if (value == null)
				return DBNull.Value;
			if (value is IApexBaseType)
				return ((IApexBaseType) value).Value;
			if (value is NullableID)
				return ((NullableID) value).Value;
			if (value is Enum)
				return Convert.ToInt32(value);
			// Any other object, such as a string, bool or DateTime, is sent as it is.
			return value;
		}

		/// <summary>
		/// Sets the column of the person record named column (the directory synchronization maps
		/// its properties to these names); a null value clears it.
		/// </summary>
		public static void UpdateValue(SqlTransaction transaction, string column, string value, int personID)
		{
			SqlCommand command = Data.CreateSqlCommand("spPersonUpdateValue", transaction);
			SqlParameterCollection parameters = command.Parameters;
			// The column name travels as an NVarChar(128) parameter to the procedure, not as part
			// of the command text.
			parameters.Add("@column", SqlDbType.NVarChar, 128).Value = column;
			// A null reference becomes DBNull so that the procedure receives NULL. A parameter
			// whose Value is null counts as not supplied.
			parameters.Add("@value", SqlDbType.NVarChar, 4000).Value = value == null ? (object) DBNull.Value : value;
			parameters.Add("@person_id", SqlDbType.Int).Value = personID;
			command.ExecuteNonQuery();
		}

		public static void Delete(SqlConnection openConnection, int personID)
		{
			// Runs on the caller's open connection, outside any transaction.
			Data.ExecuteCommand(openConnection, "spPersonDelete", "@person_id", personID);
		}
		#endregion
	}
}
