/*
 * Gives static data access for person licenses: insert, update, delete, single select, per-person
 * lists and several report readers, each mapped to a stored procedure. Write overloads accept a
 * connection or a transaction, create the command through Data.CreateSqlCommand, and funnel into
 * one private worker per operation, so the parameter logic exists once. Results are mapped by a
 * chain of nested ordinal classes, each layer caching its own column positions and filling its own
 * fields after the base layer. The reader-returning methods hand the open reader to the caller,
 * while List drains it into an array and disposes it.
 */
namespace WellaRia
{
	using System; 
	using System.Data;
	using System.Data.SqlClient; 
	using System.Collections;

	using WelleFen;

	public class PersonXLicenses
	{
		#region Public Interface

		// Insert/Update in Transaction
		public static void Update(SqlConnection openConnection, PersonXLicenseX pLicense)
		{
			// Uses the object's PersonLicenseID as the key for the shared update path.
			PersonXLicenses.Update(openConnection, (PersonXLicense)pLicense, pLicense.PersonLicenseID);
		}

		public static void Update(SqlConnection openConnection, PersonXLicense pLicense, int personLicenseID)
		{
			PersonXLicenses.Update(Data.CreateSqlCommand("spPersonXLicenseUpdate", openConnection), pLicense, personLicenseID);
		}

		public static void Update(SqlTransaction transaction, PersonXLicenseX pLicense)
		{
			PersonXLicenses.Update(transaction, (PersonXLicense)pLicense, pLicense.PersonLicenseID);
		}

		public static void Update(SqlTransaction transaction, PersonXLicense pLicense, int personLicenseID)
		{
			PersonXLicenses.Update(Data.CreateSqlCommand("spPersonXLicenseUpdate", transaction), pLicense, personLicenseID);
		}

		private static void Update(SqlCommand command, PersonXLicense pLicense, int personLicenseID)
		{
			SqlParameterCollection parameters = command.Parameters;
			
			pLicense.FillParameters(parameters);
			parameters.Add("@person_license_id", System.Data.SqlDbType.Int).Value = personLicenseID;

			command.ExecuteNonQuery();
		}

		public static int Insert(SqlConnection openConnection, PersonXLicense pLicense, int personID)
		{
			return PersonXLicenses.Insert(Data.CreateSqlCommand("spPersonXLicenseInsert", openConnection), pLicense, personID);
		}

		public static int Insert(SqlTransaction transaction, PersonXLicense pLicense, int personID)
		{
			return PersonXLicenses.Insert(Data.CreateSqlCommand("spPersonXLicenseInsert", transaction), pLicense, personID);
		}

		private static int Insert(SqlCommand command, PersonXLicense pLicense, int personID)
		{
			SqlParameterCollection parameters = command.Parameters;

			parameters.Add("@person_id", System.Data.SqlDbType.Int).Value = personID;
			pLicense.FillParameters(parameters);
			SqlParameter parameter = parameters.Add("@person_license_id", System.Data.SqlDbType.Int);
			parameter.Direction = ParameterDirection.Output;
			
			command.ExecuteNonQuery();

			return (int)parameter.Value;
		}

		// Delete
		public static void Delete(SqlConnection openConnection, int personLicenseID)
		{
			Data.ExecuteCommand(openConnection, "spPersonXLicenseDelete", "@person_license_id", personLicenseID);
		}

		public static void Delete(SqlTransaction transaction, int personLicenseID)
		{
			Data.ExecuteCommand(transaction, "spPersonXLicenseDelete", "@person_license_id", personLicenseID);
		}
		
		// Select
		public static PersonXLicenseSelect Select(SqlConnection openConnection, int personLicenseID)
		{
			PersonXLicenseSelect person;

			using (System.Data.IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spPersonXLicenseSelect", "@person_license_id", personLicenseID))
			{
				// Only the first row is mapped; no row gives null, which callers must check for.
				if (reader.Read())
				{
					person = new PersonXLicenseSelect();
					PersonXLicenseSelectOrdinals ordinals = new PersonXLicenseSelectOrdinals(reader);
					ordinals.FillObjectFromReader(person, reader);
				}
				else
				{
					person = null;
				}
			}
			
			return person;
		}
		
		// ListAsDataReader
		public static IDataReader ListAsDataReader(SqlConnection openConnection)
		{
			// The parameterless overload passes an empty NullableInt and the other one holding
			// personID; both go through the same reader path.
			return MyListAsDataReader(openConnection, new NullableInt());
		}

		public static IDataReader ListAsDataReader(SqlConnection openConnection, int personID)
		{
			return MyListAsDataReader(openConnection, new NullableInt(personID));
		}
			
		private static IDataReader MyListAsDataReader(SqlConnection openConnection, NullableInt personID)
		{
			// Sends the ID carried by the NullableInt as @person_id.
			return Data.ExecuteCommandReturnReader(openConnection, "spPersonXLicenseList", "@person_id", personID.ID);
		}
		
		// List
		public static PersonXLicenseSelect[] List(SqlConnection openConnection)
		{
			return MyList(openConnection, new NullableInt());
		}

		public static PersonXLicenseSelect[] List(SqlConnection openConnection, int personID)
		{
			return MyList(openConnection, new NullableInt(personID));
		}
			
		private static PersonXLicenseSelect[] MyList(SqlConnection openConnection, NullableInt personID)
		{
			System.Collections.ArrayList licenses = new System.Collections.ArrayList();

			using (IDataReader reader = PersonXLicenses.MyListAsDataReader(openConnection, personID))
			{
				// Ordinals come from the result schema before the first Read, so an empty result
				// still needs every column and returns an empty array.
				PersonXLicenseSelectOrdinals ordinals = new PersonXLicenseSelectOrdinals(reader);
				while (reader.Read())
				{
					PersonXLicenseSelect license = new PersonXLicenseSelect();
					ordinals.FillObjectFromReader(license, reader);
					licenses.Add(license);
				}
			}

			return (PersonXLicenseSelect[])licenses.ToArray(typeof(PersonXLicenseSelect));
		}
		
		// ListDetailAsDataReader
		public static IDataReader ListDetailAsDataReader(SqlConnection openConnection, bool excludeExpired)
		{
			// Returns an open reader the caller must dispose; excludeExpired passes straight
			// through as @exclude_expired.
			return Data.ExecuteCommandReturnReader(openConnection, "spPersonXLicenseList4", "@exclude_expired", excludeExpired);
		}
		
		// ListSummaryAsDataReader
		public static IDataReader ListSummaryAsDataReader(SqlConnection openConnection, bool excludeExpired)
		{
			// The same flag is sent here under the parameter name @active.
			return Data.ExecuteCommandReturnReader(openConnection, "spPersonXLicenseList3", "@active", excludeExpired);
		}
	
		// ListExpirationAsDataReader
		public static IDataReader ListExpirationAsDataReader(SqlConnection openConnection, int batchID, DateTime start, DateTime stop)
		{
			// Both bounds become integer day counts through the same conversion FillParameters
			// uses for license dates.
			int startDay = NullableDate.ConvertDateTimeToDaysPast1900(start);
			int stopDay = NullableDate.ConvertDateTimeToDaysPast1900(stop);

			return Data.ExecuteCommandReturnReader(openConnection, "spPersonXListLicenseExpiration", "@batch_id", batchID,
				"@start_day", startDay, "@stop_day", stopDay);
		}	
		public static IDataReader ListExpiredLicenseAsDataReader(SqlConnection openConnection)
		{
			// Runs the procedure with no parameters and returns its open reader.
			return Data.ExecuteCommandReturnReader(openConnection, "spPersonXLicenseListExpired");
		}
		#endregion
	
		#region Private Sql Helper Classes

		/// <summary>
		/// Struct to read column ordinals from a datareader containing PersonXLicense fields
		/// </summary>
		private class PersonXLicenseOrdinals
		{
			private int m_iLicenseIDOrdinal;
			private int m_iCompletedOrdinal;
			private int m_iVerifiedOrdinal;
			private int m_iCommentsOrdinal;
			private int m_iJurisdictionOrdinal;
			private int m_iRenewedOrdinal;
			private int m_iExpiresOrdinal;

			/// <summary>
			/// GetOrdinal throws on a missing column, so every result mapped here needs all seven
			/// columns.
			/// </summary>
			public PersonXLicenseOrdinals(IDataReader reader)
			{
				m_iLicenseIDOrdinal = reader.GetOrdinal("LicenseID");
				m_iCompletedOrdinal = reader.GetOrdinal("Completed");
				m_iVerifiedOrdinal = reader.GetOrdinal("Verified");
				m_iCommentsOrdinal = reader.GetOrdinal("Comments");
				m_iJurisdictionOrdinal = reader.GetOrdinal("Jurisdiction");
				m_iRenewedOrdinal = reader.GetOrdinal("Renewed");
				m_iExpiresOrdinal = reader.GetOrdinal("Expires");
			}

			/// <summary>
			/// Completed, Verified, Comments and Jurisdiction use typed getters that fail on a
			/// database null; Renewed and Expires go through NullableDate.Read.
			/// </summary>
			public void FillObjectFromReader(PersonXLicense pLicense, IDataReader reader)
			{
				pLicense.LicenseID = reader.GetInt32(m_iLicenseIDOrdinal);
				pLicense.Completed = reader.GetDateTime(m_iCompletedOrdinal);
				pLicense.Verified = reader.GetBoolean(m_iVerifiedOrdinal);
				pLicense.Comments = reader.GetString(m_iCommentsOrdinal);
				pLicense.Jurisdiction = reader.GetString(m_iJurisdictionOrdinal);
				pLicense.Renewed = NullableDate.Read(reader, m_iRenewedOrdinal);
				pLicense.Expires = NullableDate.Read(reader, m_iExpiresOrdinal);
			}
		}

		/// <summary>
		/// Struct to read column ordinals from a datareader containing PersonXLicenseX fields
		/// </summary>
		private class PersonXLicenseXOrdinals : PersonXLicenseOrdinals
		{
			private int m_iPersonLicenseIDOrdinal;
			
			public PersonXLicenseXOrdinals(IDataReader reader) : base(reader)
			{
				m_iPersonLicenseIDOrdinal = reader.GetOrdinal("PersonLicenseID");
			}
		
			/// <summary>
			/// Hides the base overload; given a PersonXLicenseX it is chosen because it is declared
			/// in the more derived class, and it fills the base fields before PersonLicenseID.
			/// </summary>
			public void FillObjectFromReader(PersonXLicenseX pLicenseX, IDataReader reader)
			{
				base.FillObjectFromReader(pLicenseX, reader);
				pLicenseX.PersonLicenseID = reader.GetInt32(m_iPersonLicenseIDOrdinal);
			}
		}

		/// <summary>
		/// Struct to read column ordinals from a datareader containing PersonXLicenseSelect fields
		/// </summary>
		private class PersonXLicenseSelectOrdinals : PersonXLicenseXOrdinals
		{
			private int m_iPersonIDOrdinal;
			private int m_iPersonListAsOrdinal;
			private int m_iLicenseOrdinal;

			public PersonXLicenseSelectOrdinals(IDataReader reader) : base(reader)
			{
				m_iPersonIDOrdinal = reader.GetOrdinal("PersonID");
				// The column named "Person Name", with a space, fills PersonListAs.
				m_iPersonListAsOrdinal = reader.GetOrdinal("Person Name");
				m_iLicenseOrdinal = reader.GetOrdinal("License");
			}

			public void FillObjectFromReader(PersonXLicenseSelect pLicenseSelect, IDataReader reader)
			{
				base.FillObjectFromReader(pLicenseSelect, reader);
				pLicenseSelect.PersonID = reader.GetInt32(m_iPersonIDOrdinal);
				pLicenseSelect.PersonListAs = reader.GetString(m_iPersonListAsOrdinal);
				pLicenseSelect.License = reader.GetString(m_iLicenseOrdinal);
			}
		}
		#endregion
	}
}
