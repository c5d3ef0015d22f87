/*
 * Loads person custom field values from stored procedures into PersonCustomFieldSelect objects,
 * either for one person or for a batch. Each listing method gets the server version, runs
 * spPersonCustomFieldList or spPersonCustomFieldList2, and hands the reader to
 * PersonCustomFieldSelectOrdinals. That class looks up column positions once and then fills one
 * object per row. The batch variants return an array, a text-only array or a hashtable keyed by
 * person ID, and the array and hashtable variants return empty results on server versions below
 * 81. The default permission passed in is used only when the result set has no Permissions Mask
 * column.
 */
namespace WellaRia
{
	using System;
	using System.Data;
	using System.Collections;
	using System.Data.SqlClient;
	using WelleFen;

	public class PersonCustomFields
	{
		public static IDataReader ListForPersonAsDataReader(SqlConnection openConnection, int personID)
		{
			return MyListForPersonAsDataReader(openConnection, personID);
		} // ListForPersonAsDataReader

		private static IDataReader MyListForPersonAsDataReader(SqlConnection openConnection, int personID)
		{
			return Data.ExecuteCommandReturnReader(openConnection, "spPersonCustomFieldList", "@person_id", personID);
		} // MyListForPersonAsDataReader
		
		public static PersonCustomFieldSelect[] ListForPerson(SqlConnection openConnection, int personID)
		{
			int iVersion = Company.GetServerVersion(openConnection);
			// The current user's permission on the Custom attribute for this person becomes the
			// default Permission for every row, used only when the reader lacks a Permissions Mask
			// column.
			int iPermission = (int)Permissions.GetPermissionOnAttributeForCurrentUser(openConnection, PermissionAttributeRWEnum.Custom, personID);

			using (IDataReader reader = MyListForPersonAsDataReader(openConnection, personID))
				return PersonCustomFields.MyList(iVersion, reader, iPermission);				
		} // ListForPerson

		/// <summary>
		/// Under version 81, always returns an empty array
		/// </summary>
		/// <param name="openConnection"></param>
		/// <param name="batchID"></param>
		/// <param name="fieldID"></param>
		/// <returns></returns>
		public static PersonCustomFieldSelect[] ListForBatch(SqlConnection openConnection, int batchID, int fieldID, bool clearBatch)
		{
			int iVersion = Company.GetServerVersion(openConnection);
			// Servers below version 81 get an empty array, and no query is run beyond the version
			// lookup.
			if (iVersion < 81)
				return new PersonCustomFieldSelect[0];

			SqlCommand command = Data.CreateSqlCommand("spPersonCustomFieldList2", openConnection);
			SqlParameterCollection oParameters = command.Parameters;
			oParameters.Add("@batch_id", SqlDbType.Int).Value = batchID;
			oParameters.Add("@field_id", SqlDbType.Int).Value = fieldID;
			oParameters.Add("@clear_batch", SqlDbType.Bit).Value = clearBatch;
			
			// Rows from a result set without a Permissions Mask column get 15 as their Permission.
			using (IDataReader reader = command.ExecuteReader())
				return MyList(iVersion, reader, 15);
		} // ListForBatch

		/// <summary>
		/// Returns the Text column of each row
		/// </summary>
		/// <param name="openConnection"></param>
		/// <param name="batchID"></param>
		/// <param name="fieldID"></param>
		/// <returns></returns>
		public static string[] ListForBatchAsArray(SqlConnection openConnection, int batchID, int fieldID, bool clearBatch)
		{
			SqlCommand command = Data.CreateSqlCommand("spPersonCustomFieldList2", openConnection);
			SqlParameterCollection oParameters = command.Parameters;
			oParameters.Add("@batch_id", SqlDbType.Int).Value = batchID;
			oParameters.Add("@field_id", SqlDbType.Int).Value = fieldID;
			oParameters.Add("@clear_batch", SqlDbType.Bit).Value = clearBatch;
			
			// The capacity of 1024 only presizes the list; the result holds exactly one entry per
			// row read.
			ArrayList aOut = new ArrayList(1024);				
			using (IDataReader reader = command.ExecuteReader())
			{
				// The ordinal is resolved once before the loop, and GetOrdinal throws if the
				// result set has no Text column.
				int iTextOrdinal = reader.GetOrdinal("Text");
				while (reader.Read())
				{
					// A null Text is returned as a null entry, so each row keeps its place.
					string sText = reader.IsDBNull(iTextOrdinal) ? null : reader.GetString(iTextOrdinal);
					aOut.Add(sText);
				} // while
			} // using

			return (string[])aOut.ToArray(typeof(string));
		} // ListForBatchAsArray

		private static PersonCustomFieldSelect[] MyList(int version, IDataReader reader, int defaultPermission)
		{
			ArrayList aOut = new ArrayList();
			
			// Column positions are resolved from the reader before the first Read, so every row is
			// then filled by index.
			PersonCustomFieldSelectOrdinals oOrdinals = new PersonCustomFieldSelectOrdinals(version, reader, defaultPermission);
			while (reader.Read())
			{
				PersonCustomFieldSelect myOut = new PersonCustomFieldSelect();
				oOrdinals.FillObjectFromReader(myOut, reader);
				aOut.Add(myOut);
			} // while
			
			// An empty result set yields a zero-length array, not null.
			return (PersonCustomFieldSelect[])aOut.ToArray(typeof(PersonCustomFieldSelect));
		} // MyList
		
		/// <summary>
		/// Returns a hashtable with one entry per person, keyed by person ID
		/// </summary>
		/// <param name="openConnection"></param>
		/// <param name="batchID"></param>
		/// <param name="fieldID"></param>
		/// <param name="clearBatch"></param>
		public static Hashtable ListForBatch2(SqlConnection openConnection, int batchID, int fieldID, bool clearBatch)
		{
			Hashtable hOut = new Hashtable();
			
			int iVersion = Company.GetServerVersion(openConnection);
			if (iVersion < 81)
				return hOut;

			SqlCommand command = Data.CreateSqlCommand("spPersonCustomFieldList2", openConnection);
			SqlParameterCollection oParameters = command.Parameters;
			oParameters.Add("@batch_id", SqlDbType.Int).Value = batchID;
			oParameters.Add("@field_id", SqlDbType.Int).Value = fieldID;
			oParameters.Add("@clear_batch", SqlDbType.Bit).Value = clearBatch;

			using (IDataReader reader = command.ExecuteReader())
			{
				PersonCustomFieldSelectOrdinals oOrdinals = new PersonCustomFieldSelectOrdinals(iVersion, reader, 15);
				while (reader.Read())
				{
					PersonCustomFieldSelect myOut = new PersonCustomFieldSelect();
					oOrdinals.FillObjectFromReader(myOut, reader);
					// Each row is stored under its PersonID, so if a person appears in more than
					// one row, the later row replaces the earlier one.
					hOut[myOut.PersonID] = myOut;
				} // while
			} // using
			
			return hOut;
		} // ListForBatch2
		
		/// <summary>
		/// Adds the person-specific columns to the base ordinal set, plus a fallback permission for
		/// result sets that carry none.
		/// </summary>
		private class PersonCustomFieldSelectOrdinals : CustomFieldSelectOrdinals
		{
			private int m_iPersonIDOrdinal;
			private int m_iValueOrdinal;
			private int m_iFieldIDOrdinal;
			private int m_iPersonListAsOrdinal;
			private int m_iItemIDOrdinal;
			private int m_iTextOrdinal;
			private int m_iPermissionOrdinal;
			private int m_iDefaultPermission;

			public PersonCustomFieldSelectOrdinals(int version, IDataReader reader, int defaultPermission) : base(version, reader)
			{
				this.m_iDefaultPermission = defaultPermission;
				this.m_iPersonIDOrdinal = reader.GetOrdinal("PersonID");
				// Value2 is preferred. When GetOrdinal throws because that column is absent, the
				// Value column is used instead, and a reader with neither column fails here.
				try
				{
					this.m_iValueOrdinal = reader.GetOrdinal("Value2");
				}
				catch
				{
					this.m_iValueOrdinal = reader.GetOrdinal("Value");
				}
				this.m_iFieldIDOrdinal = reader.GetOrdinal("FieldID");
				this.m_iItemIDOrdinal = reader.GetOrdinal("ItemID");
				this.m_iPersonListAsOrdinal = reader.GetOrdinal("Person Name");
				this.m_iTextOrdinal = reader.GetOrdinal("Text");
				// A missing Permissions Mask column is recorded as -1, which FillObjectFromReader
				// treats as a signal to use the default permission.
				try
				{
					this.m_iPermissionOrdinal = reader.GetOrdinal("Permissions Mask");
				}
				catch
				{
					this.m_iPermissionOrdinal = -1;
				}
			} // PersonCustomFieldSelectOrdinals

			public void FillObjectFromReader(PersonCustomFieldSelect item, IDataReader reader)
			{
				// The base fill runs first. The switch below branches on item.TypeID as it stands
				// afterwards, which is Text unless something has set it.
				base.FillObjectFromReader(item, reader);

				item.ItemID = new NullableInt(reader, this.m_iItemIDOrdinal);
				if (this.m_iPermissionOrdinal >= 0)
					item.Permission = reader.GetInt32(this.m_iPermissionOrdinal);
				else
					item.Permission = this.m_iDefaultPermission;

				// PersonID, FieldID and Person Name are required, and a null in any of them stops
				// the whole list with an ApplicationException. ItemID is read above so that it can
				// appear in that message.
				if (reader.IsDBNull(this.m_iPersonIDOrdinal))
					throw new ApplicationException("PersonID was null. ItemID=" + item.ItemID.ToString("null"));
				
				if (reader.IsDBNull(this.m_iFieldIDOrdinal))
					throw new ApplicationException("FieldID was null. ItemID=" + item.ItemID.ToString("null"));

				if (reader.IsDBNull(this.m_iPersonListAsOrdinal))
					throw new ApplicationException("PersonListAs was null. ItemID=" + item.ItemID.ToString("null"));
				
				item.PersonID = reader.GetInt32(this.m_iPersonIDOrdinal);
				item.FieldID = reader.GetInt32(this.m_iFieldIDOrdinal);
				item.PersonListAs = reader.GetString(this.m_iPersonListAsOrdinal);

				// The raw value is read once and converted by TypeID. A Date field gets a
				// NullableDate, an Integer field gets a NullableInt plus the Text column, a
				// Decimal field gets a NullableDecimal, and any other type keeps the raw object.
				object oValue = reader.GetValue(this.m_iValueOrdinal);
				try
				{
					switch (item.TypeID)
					{
						case CustomFieldType.Date:
							item.Value = new NullableDate(oValue);
							item.Text = null;
							break;
						case CustomFieldType.Integer:
							item.Value = new NullableInt(oValue);
							// Only Integer fields keep Text; ValueDenormalized can return this
							// text instead of the number for ComboEmployee fields.
							if (reader.IsDBNull(this.m_iTextOrdinal))
								item.Text = null;
							else
								item.Text = reader.GetString(this.m_iTextOrdinal);
							break;
						case CustomFieldType.Decimal:
							item.Value = new NullableDecimal(oValue);
							item.Text = null;
							break;
						default:
							item.Value = oValue;
							item.Text = null;
							break;
					} // switch
				}
				catch (Exception exc)
				{
					// A conversion failure is rethrown with the type, person, field and raw value
					// appended, and the original exception is kept as the inner exception.
					throw new ApplicationException(exc.Message + " (TypeID=" + item.TypeID + " PersonID=" + item.PersonID + " FieldID=" + item.FieldID + " Value=" + oValue.ToString() + ")", exc);
				} // try-catch
			} // FillObjectFromReader
		} // PersonCustomFieldSelectOrdinals
	} // PersonCustomFields
} // WellaRia
