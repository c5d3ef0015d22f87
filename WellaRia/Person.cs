/*
 * Holds a person's name, work contact and address fields as public strings that start empty rather
 * than null, and turns them into named parameters for the People update calls. PersonX adds the
 * primary key so it can update itself. PersonSelect adds display and role fields that
 * FillParameters does not send.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	[Serializable]
	public class Person
	{
		/// <summary>
		/// Each string defaults to empty, so FillParameters sends empty text, not null, for fields
		/// never set.
		/// </summary>
		public string  Title = "";
		public string  FirstName = "";
		public string  MiddleName = "";
		public string  LastName = "";
		public string  Suffix = "";
		public string  Credentials = "";
		public string  WorkEmail = "";
		public string  WorkPhone = "";
		public string  Extension = "";
		public string  WorkPhoneNote = "";
		public string  TollFreePhone = "";
		public string  MobilePhone = "";
		public string  WorkFax = "";
		public string  Pager = "";
		public bool    Male;
		public string  Note = "";
		public string  WorkAddress = "";
		public string  WorkAddress2 = "";
		public string  WorkCity = "";
		public string  WorkState = "";
		public string  WorkZip = "";
		public string  WorkCountry = "";
		public string  HomeOfficePhone = "";

		/// <summary>
		/// Copies all 23 fields into p, sharing the string references, which is harmless because
		/// strings are immutable. When p is a PersonX or PersonSelect, its ID and extra fields stay
		/// as they were. A new field must be added both here and in FillParameters.
		/// </summary>
		public void CopyTo(Person p)
		{
				p.Credentials = Credentials;
				p.Extension = Extension;
				p.FirstName = FirstName;
				p.HomeOfficePhone = HomeOfficePhone;
				p.LastName = LastName;
				p.Male = Male;
				p.MiddleName = MiddleName;
				p.MobilePhone = MobilePhone;
				p.Note = Note;
				p.Pager = Pager;
				p.Suffix = Suffix;
				p.Title = Title;
				p.TollFreePhone = TollFreePhone;
				p.WorkAddress = WorkAddress;
				p.WorkAddress2 = WorkAddress2;
				p.WorkCity = WorkCity;
				p.WorkCountry = WorkCountry;
				p.WorkEmail = WorkEmail;
				p.WorkFax = WorkFax;
				p.WorkPhone = WorkPhone;
				p.WorkPhoneNote = WorkPhoneNote;
				p.WorkState = WorkState;
				p.WorkZip = WorkZip;
		}

		internal void FillParameters(SqlParameterCollection parameters)
		{
			parameters.Add("@title", SqlDbType.NVarChar, 50).Value = Title;
			parameters.Add("@first_name", SqlDbType.NVarChar, 50).Value = FirstName;
			parameters.Add("@middle_name", SqlDbType.NVarChar, 50).Value = MiddleName;
			parameters.Add("@last_name", SqlDbType.NVarChar, 50).Value = LastName;
			parameters.Add("@suffix", SqlDbType.NVarChar, 50).Value = Suffix;
			parameters.Add("@credentials", SqlDbType.NVarChar, 50).Value = Credentials;
			parameters.Add("@work_email", SqlDbType.NVarChar, 50).Value = WorkEmail;
			parameters.Add("@work_phone", SqlDbType.NVarChar, 50).Value = WorkPhone;
			parameters.Add("@extension", SqlDbType.NVarChar, 50).Value = Extension;
			parameters.Add("@work_phone_note", SqlDbType.NVarChar, 50).Value = WorkPhoneNote;
			parameters.Add("@toll_free_phone", SqlDbType.NVarChar, 50).Value = TollFreePhone;
			parameters.Add("@mobile_phone", SqlDbType.NVarChar, 50).Value = MobilePhone;
			parameters.Add("@work_fax", SqlDbType.NVarChar, 50).Value = WorkFax;
			parameters.Add("@pager", SqlDbType.NVarChar, 50).Value = Pager;
			parameters.Add("@note", SqlDbType.NVarChar, 4000).Value = Note;
			parameters.Add("@work_address", SqlDbType.NVarChar, 50).Value = WorkAddress;
			parameters.Add("@work_address2", SqlDbType.NVarChar, 50).Value = WorkAddress2;
			parameters.Add("@work_city", SqlDbType.NVarChar, 50).Value = WorkCity;
			parameters.Add("@work_state", SqlDbType.NVarChar, 50).Value = WorkState;
			parameters.Add("@work_zip", SqlDbType.NVarChar, 50).Value = WorkZip;
			parameters.Add("@work_country", SqlDbType.NVarChar, 50).Value = WorkCountry;
			parameters.Add("@home_office_phone", SqlDbType.NVarChar, 50).Value = HomeOfficePhone;
			parameters.Add("@male", SqlDbType.Bit).Value = Male;
		}

		/// <summary>
		/// Takes the row key explicitly because a plain Person has no ID field.
		/// </summary>
		public void Update(SqlTransaction transaction, int personID)
		{
            People.Update(transaction, this, personID);
		}

		public void Update(SqlConnection openConnection, int personID)
		{
			People.Update(openConnection, this, personID);
		}
	}

	[Serializable]
	public class PersonX : Person
	{
		public int		PersonID;   // Primary Key

		/// <summary>
		/// Uses its own PersonID, so that key must be set before calling.
		/// </summary>
		public void Update(SqlTransaction transaction)
		{
            People.Update(transaction, this, PersonID);
		}
	}

	[Serializable]
	public class PersonSelect : PersonX
	{
		/// <summary>
		/// These fields are not among the parameters that FillParameters adds.
		/// </summary>
		public PersonRoleEnum RoleMask;
		public string FullName;
		public string ListAs;
		public string FullWorkAddress;
		public string FullWorkPhone;
		public string JobTitle;
		public PFlagEnum PFlags;
	}
}
