/*
 * Holds one license record of a person and writes it by delegating to the static PersonXLicenses
 * methods. FillParameters turns the fields into procedure parameters, converting every date to an
 * integer day count; PersonXLicenseX adds the row key for self-update, and PersonXLicenseSelect
 * adds display columns.
 */
namespace WellaRia
{
	using System; 
	using System.Data;
	using System.Data.SqlClient; 
	using WelleFen;

	public class PersonXLicense
	{
		public int LicenseID;
		public DateTime Completed;
		public bool Verified;
		public string Comments;
		public string Jurisdiction;
		public NullableDate Renewed;
		public NullableDate Expires;

		/// <summary>
		/// Completed is a plain DateTime converted by the static helper, while Renewed and Expires
		/// are NullableDate values converted through their own ToDaysPast1900.
		/// </summary>
		internal void FillParameters(SqlParameterCollection parameters)
		{
			parameters.Add("@license_id", System.Data.SqlDbType.Int).Value = LicenseID;
			parameters.Add("@completed_day_past_1900", System.Data.SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(Completed);
			parameters.Add("@verified", System.Data.SqlDbType.Bit).Value = Verified;
			parameters.Add("@comments", System.Data.SqlDbType.VarChar, 50).Value = Comments;
			parameters.Add("@jurisdiction", System.Data.SqlDbType.VarChar, 50).Value = Jurisdiction;
			parameters.Add("@renewed_day_past_1900", System.Data.SqlDbType.Int).Value = Renewed.ToDaysPast1900();
			parameters.Add("@expires_day_past_1900", System.Data.SqlDbType.Int).Value = Expires.ToDaysPast1900();
		}



		/// <summary>
		/// Returns the new row's key as produced by PersonXLicenses.Insert.
		/// </summary>
		public int Insert(SqlConnection openConnection, int personID)
		{
			return PersonXLicenses.Insert(openConnection, this, personID);
		}

		public int Insert(SqlTransaction transaction, int personID)
		{
			return PersonXLicenses.Insert(transaction, this, personID);
		}


		public void Update(SqlConnection openConnection, int personLicenseID)
		{
			PersonXLicenses.Update(openConnection, this, personLicenseID);
		}
		public void Update(SqlTransaction transaction, int personLicenseID)
		{
			PersonXLicenses.Update(transaction, this, personLicenseID);
		}
	}

	public class PersonXLicenseX : PersonXLicense
	{
		public int PersonLicenseID;

		/// <summary>
		/// Updates the row named by this object's PersonLicenseID.
		/// </summary>
		public void Update(SqlConnection openConnection)
		{
			PersonXLicenses.Update(openConnection, this);
		}
		public void Update(SqlTransaction transaction)
		{
			PersonXLicenses.Update(transaction, this);
		}
	}

	public class PersonXLicenseSelect : PersonXLicenseX
	{
		public int PersonID;
		public string PersonListAs;
		public string License;
	}
}
