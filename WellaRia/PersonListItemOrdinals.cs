/*
 * Turns person list result sets, such as those from spPersonFind, into PersonListItem objects. The
 * constructor finds each column's position once per reader, depending on the server version.
 * FillObjectFromReader then copies one row by those positions, and the static helpers drive the
 * read loop and close the reader.
 */
namespace WellaRia
{
	using System.Data;
	using WelleFen;
	using System.Collections;

	/// <summary>
	/// Created by CreateXObject.pl.
	/// </summary>
	internal class PersonListItemOrdinals
	{
		int m_iKeyOrdinal;
		int m_iTextOrdinal;
		int m_iSSNOrdinal;
		int m_iDOBOrdinal;
		/// <summary>
		/// -1 marks role columns that were not looked up because the server is older than version
		/// 30.
		/// </summary>
		int m_iActiveRoleMaskOrdinal = -1;
		int m_iRoleMaskOrdinal = -1;
		int m_iFullNameOrdinal;
		int m_iEmployeeNumberOrdinal;
		
		/// <summary>
		/// Stays null unless the version is above 88, so older result sets need no home address
		/// columns.
		/// </summary>
		PersonAddressOrdinals oAddressOrdinals = null;
		
		public PersonListItemOrdinals(IDataReader reader, int version)
		{
			this.m_iKeyOrdinal = reader.GetOrdinal("PersonID");
			this.m_iTextOrdinal = reader.GetOrdinal("List As");
			this.m_iFullNameOrdinal = reader.GetOrdinal("Full Name");
			this.m_iSSNOrdinal = reader.GetOrdinal("SSN");
			this.m_iDOBOrdinal = reader.GetOrdinal("DOB");
			this.m_iEmployeeNumberOrdinal = reader.GetOrdinal("Employee Number");
			if (version >= 30)
			{
				this.m_iActiveRoleMaskOrdinal = reader.GetOrdinal("Active Role Mask");
				this.m_iRoleMaskOrdinal = reader.GetOrdinal("Role Mask");
			}
			if (version > 88)
				this.oAddressOrdinals = new PersonAddressOrdinals(reader, "Home");
		} // constructor
		
		public void FillObjectFromReader(PersonListItem item, IDataReader reader)
		{
			item.Text = reader.GetString(this.m_iTextOrdinal);
			item.Key = reader.GetInt32(this.m_iKeyOrdinal);
			item.FullName = reader.GetString(this.m_iFullNameOrdinal);
			item.SSN = reader.GetString(this.m_iSSNOrdinal);
			item.DOB = NullableDate.Read(reader, this.m_iDOBOrdinal);
			item.EmployeeNumber = reader.GetString(this.m_iEmployeeNumberOrdinal);
			// Without role columns both masks default to Employee; for example, a version 25
			// server yields Employee for every row.
			if (this.m_iActiveRoleMaskOrdinal < 0)
				item.ActiveRoleMask = PersonRoleEnum.Employee;
			else
				item.ActiveRoleMask = (PersonRoleEnum)reader.GetInt32(this.m_iActiveRoleMaskOrdinal);
			if (this.m_iRoleMaskOrdinal < 0)
				item.RoleMask = PersonRoleEnum.Employee;
			else
				item.RoleMask = (PersonRoleEnum)reader.GetInt32(this.m_iRoleMaskOrdinal);
			
			if (this.oAddressOrdinals != null)
				this.oAddressOrdinals.FillObjectFromReader(item, reader);
		} // FillObjectFromReader
		
		public static PersonListItem[] CreateArrayFromReader(IDataReader reader, int version)
		{
			ArrayList aOut = new ArrayList();
			try
			{
				PersonListItemOrdinals oOrdinals = new PersonListItemOrdinals(reader, version);
				while (reader.Read())
				{
					PersonListItem myOut = new PersonListItem();
					oOrdinals.FillObjectFromReader(myOut, reader);
					aOut.Add(myOut);
				} // while
			} // try
			finally
			{
				// The reader is closed even when building the ordinals or reading a row throws.
				reader.Close();
			} // try-finally
			
			return (PersonListItem[])aOut.ToArray(typeof(PersonListItem));
		} // CreateArrayFromReader
		
		/// <summary>
		/// Returns null if the reader has no rows
		/// </summary>
		/// <param name="reader"></param>
		/// <returns></returns>
		public static PersonListItem CreateItemFromReader(IDataReader reader, int version)
		{
			PersonListItem myOut;

			try
			{
				PersonListItemOrdinals oOrdinals = new PersonListItemOrdinals(reader, version);

				// Only the first row is read, and any further rows are ignored.
				if (reader.Read())
				{
					myOut = new PersonListItem();
					oOrdinals.FillObjectFromReader(myOut, reader);
				}
				else
					myOut = null;
			} // try
			finally
			{
				reader.Close();
			} // try-finally
			
			return myOut;
		} // CreateItemFromReader
	} // PersonListItemOrdinals
} // WellaRia
