/*
 * Moves person certification data between objects and stored procedures. PersonXCertification
 * holds the writable fields and adds them as command parameters; its X subclass adds the record
 * key and its Select subclass adds the joined display fields. PersonXCertifications builds each
 * command from a connection or a transaction and sends inserts and updates through one private
 * body each. PersonXCertificationSelectOrdinals turns reader rows into objects and finds column
 * positions once per reader. CertificationFilter sends its public fields as parameters to a
 * listing procedure and collects the matching rows the same way.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;

using WelleFen;

namespace WellaRia
{
	/// <summary>
	/// Every criterion starts at its Null value or its widest value and is sent as a parameter
	/// whatever its setting, so set the fields before calling List.
	/// </summary>
	public class CertificationFilter
	{
		public NullableInt PersonBatchID = NullableInt.Null;
		public NullableInt PersonID = NullableInt.Null;
		public NullableInt CertificationBatchID = NullableInt.Null;
		public NullableInt CertificationID = NullableInt.Null;
		
		public TriState ExpiresIsNotNull = TriState.Null;
		public DateTime ExpiresMin = DateTime.MinValue;
		public DateTime ExpiresMax = DateTime.MaxValue;
		
		public TriState RenewedIsNotNull = TriState.Null;
		public DateTime RenewedMin = DateTime.MinValue;
		public DateTime RenewedMax = DateTime.MaxValue;
		
		public DateTime CompletedMin = DateTime.MinValue;
		public DateTime CompletedMax = DateTime.MaxValue;
		
		/// <summary>
		/// Column positions are found once before the loop, and an empty result gives an empty
		/// array.
		/// </summary>
		public PersonXCertificationSelect[] List(SqlConnection openConnection)
		{
			ArrayList vals = new ArrayList();
			using (IDataReader reader = MyListAsReader(openConnection))
			{
				PersonXCertificationSelectOrdinals selectOrdinals = new PersonXCertificationSelectOrdinals(reader);
				while (reader.Read())
				{
					PersonXCertificationSelect val = new PersonXCertificationSelect();
					selectOrdinals.FillObjectFromReader(val, reader);
					vals.Add(val);
				}
			}
			return (PersonXCertificationSelect[]) vals.ToArray(typeof(PersonXCertificationSelect));
		}
		
		/// <summary>
		/// Runs the same procedure but adds none of the filter fields as parameters, and converts
		/// the whole result to a DataTable before the reader is disposed.
		/// </summary>
		public System.Data.DataTable ListAsTable(SqlConnection openConnection)
		{
			using (IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spPersonXCertificationList5"))
			{
				return Data.ConvertDataReaderToDataTable(reader);
			}
		}
		
		/// <summary>
		/// Returns an open reader that the caller owns and must dispose, as List does with its
		/// using block.
		/// </summary>
		IDataReader MyListAsReader(SqlConnection openConnection)
		{
			SqlCommand command = Data.CreateSqlCommand("spPersonXCertificationList5", openConnection);
			
			SqlParameterCollection parameters = command.Parameters;
			
			parameters.Add("@person_batch_id", SqlDbType.Int).Value = PersonBatchID.Value;
			parameters.Add("@person_id", SqlDbType.Int).Value = PersonID.Value;
			parameters.Add("@certification_batch_id", SqlDbType.Int).Value = CertificationBatchID.Value;
			parameters.Add("@certification_id", SqlDbType.Int).Value = CertificationID.Value;
			
			// The two TriState flags are sent as tinyint, and each one is followed by its date
			// range sent as day counts.
			parameters.Add("@exires", SqlDbType.TinyInt).Value = ExpiresIsNotNull.Value;
			// Dates travel as whole day counts since 1900, so any time of day is dropped before
			// comparing.
			parameters.Add("@expires_min", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(ExpiresMin);
			parameters.Add("@expires_max", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(ExpiresMax);
			
			parameters.Add("@renewed", SqlDbType.TinyInt).Value = RenewedIsNotNull.Value;
			parameters.Add("@renewed_min", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(RenewedMin);
			parameters.Add("@renewed_max", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(RenewedMax);
			
			// Completion has a range but no flag; on the record, Completed is a plain DateTime,
			// while Renewed and Expires are NullableDate.
			parameters.Add("@completed_min", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(CompletedMin);
			parameters.Add("@completed_max", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(CompletedMax);
			
			return command.ExecuteReader();
		}
	}
	
	/// <summary>
	/// Holds the fields a caller writes and has no key of its own, so Insert takes the person id
	/// and Update takes the record id as explicit arguments.
	/// </summary>
	public class PersonXCertification
	{
		public int CertificationID;
		public DateTime Completed;
		public bool Verified;
		public string Comments;
		public NullableDate Renewed;
		public NullableDate Expires;
		
		/// <summary>
		/// Completed is converted directly from a DateTime, while Renewed and Expires are
		/// NullableDates converted by their own ToDaysPast1900; the size of 50 limits the length of
		/// the comments parameter.
		/// </summary>
		internal void FillParameters(SqlParameterCollection parameters)
		{
			parameters.Add("@certification_id", SqlDbType.Int).Value = CertificationID;
			parameters.Add("@completed_day_past_1900", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(Completed);
			parameters.Add("@verified", SqlDbType.TinyInt).Value = Verified;
			parameters.Add("@comments", SqlDbType.VarChar, 50).Value = Comments;
			parameters.Add("@renewed_day_past_1900", SqlDbType.Int).Value = Renewed.ToDaysPast1900();
			parameters.Add("@expires_day_past_1900", SqlDbType.Int).Value = Expires.ToDaysPast1900();
		}
		
		/// <summary>
		/// Both Insert overloads return the new PersonCertificationID that the insert procedure
		/// produces.
		/// </summary>
		public int Insert(SqlConnection openConnection, int personID)
		{
			return PersonXCertifications.Insert(openConnection, this, personID);
		}
		public int Insert(SqlTransaction transaction, int personID)
		{
			return PersonXCertifications.Insert(transaction, this, personID);
		}
		public void Update(SqlConnection openConnection, int personCertificationID)
		{
			PersonXCertifications.Update(openConnection, this, personCertificationID);
		}
		public void Update(SqlTransaction transaction, int personCertificationID)
		{
			PersonXCertifications.Update(transaction, this, personCertificationID);
		}
	}

	/// <summary>
	/// Adds the key, so its Update overloads need no id argument.
	/// </summary>
	public class PersonXCertificationX : PersonXCertification
	{
		public int PersonCertificationID;
		
		public void Update(SqlConnection openConnection)
		{
			PersonXCertifications.Update(openConnection, this);
		}
		public void Update(SqlTransaction transaction)
		{
			PersonXCertifications.Update(transaction, this);
		}

	}
	
	/// <summary>
	/// Filled by the select ordinals from joined rows; the extra fields are only read, and no write
	/// path sends them.
	/// </summary>
	public class PersonXCertificationSelect : PersonXCertificationX
	{
		public int PersonID;
		public string PersonListAs;
		public string Certification;
	}
	
	/// <summary>
	/// this is just used internally to help fill the selectobject
	/// </summary>
	class PersonXCertificationSelectOrdinals
	{
		int m_iPersonIDOrdinal;
		int m_iPersonListAsOrdinal;
		int m_iCertificationOrdinal;
		int m_iCertificationIDOrdinal;
		int m_iCompletedOrdinal;
		int m_iVerifiedOrdinal;
		int m_iCommentsOrdinal;
		int m_iRenewedOrdinal;
		int m_iExpiresOrdinal;
		int m_iPersonCertificationIDOrdinal;
		
 		/// <summary>
 		/// Looks up all ten columns by name once per reader, including the display name column
 		/// whose name contains a space; a missing column fails here rather than on each row.
 		/// </summary>
 		public PersonXCertificationSelectOrdinals(IDataReader reader)
		{
			m_iPersonIDOrdinal = reader.GetOrdinal("PersonID");
			m_iPersonListAsOrdinal = reader.GetOrdinal("Person Name");
			m_iCertificationOrdinal = reader.GetOrdinal("Certification");
			m_iPersonCertificationIDOrdinal = reader.GetOrdinal("PersonCertificationID");
			m_iCertificationIDOrdinal = reader.GetOrdinal("CertificationID");
			m_iCompletedOrdinal = reader.GetOrdinal("Completed");
			m_iVerifiedOrdinal = reader.GetOrdinal("Verified");
			m_iCommentsOrdinal = reader.GetOrdinal("Comments");
			m_iRenewedOrdinal = reader.GetOrdinal("Renewed");
			m_iExpiresOrdinal = reader.GetOrdinal("Expires");
		}
		
		/// <summary>
		/// Renewed and Expires are read through NullableDate.Read instead of GetDateTime, matching
		/// their NullableDate fields, while the other getters expect non-null values. Every field
		/// of the class chain is set here, so the object needs no further reads.
		/// </summary>
		public void FillObjectFromReader(PersonXCertificationSelect pCertificationSelect, IDataReader reader)
		{
			pCertificationSelect.CertificationID = reader.GetInt32(m_iCertificationIDOrdinal);
			pCertificationSelect.Completed = reader.GetDateTime(m_iCompletedOrdinal);
			pCertificationSelect.Verified = reader.GetBoolean(m_iVerifiedOrdinal);
			pCertificationSelect.Comments = reader.GetString(m_iCommentsOrdinal);
			pCertificationSelect.Renewed = NullableDate.Read(reader, m_iRenewedOrdinal);
			pCertificationSelect.Expires = NullableDate.Read(reader, m_iExpiresOrdinal);
			
			pCertificationSelect.PersonCertificationID = reader.GetInt32(m_iPersonCertificationIDOrdinal);
			pCertificationSelect.PersonID = reader.GetInt32(m_iPersonIDOrdinal);
			pCertificationSelect.PersonListAs = reader.GetString(m_iPersonListAsOrdinal);
			pCertificationSelect.Certification = reader.GetString(m_iCertificationOrdinal);
		}		
	}
	
	public class PersonXCertifications
	{
		/// <summary>
		/// Updates using the record's own PersonCertificationID, while the overloads that take
		/// PersonXCertification need the id passed in.
		/// </summary>
		public static void Update(SqlConnection openConnection, PersonXCertificationX pCertification)
		{
			Update(openConnection, pCertification, pCertification.PersonCertificationID);
		}
		
		public static void Update(SqlConnection openConnection, PersonXCertification pCertification, int personCertificationID)
		{
			Update(Data.CreateSqlCommand("spPersonXCertificationUpdate", openConnection),
				pCertification, personCertificationID);
		}
		
		public static void Update(SqlTransaction transaction, PersonXCertificationX pCertification)
		{
			Update(transaction, pCertification, pCertification.PersonCertificationID);
		}
		
		public static void Update(SqlTransaction transaction, PersonXCertification pCertification, int personCertificationID)
		{
			Update(Data.CreateSqlCommand("spPersonXCertificationUpdate", transaction),
				pCertification, personCertificationID);
		}
		
		static void Update(SqlCommand command, PersonXCertification pCertification, int personCertificationID)
		{
			SqlParameterCollection parameters = command.Parameters;
			pCertification.FillParameters(parameters);
			
			parameters.Add("@person_certification_id", SqlDbType.Int).Value = personCertificationID;
		
			command.ExecuteNonQuery();
		}
		
		public static int Insert(SqlConnection openConnection, PersonXCertification pCertification, int personID)
		{
			return Insert(Data.CreateSqlCommand("spPersonXCertificationInsert",
				openConnection), pCertification, personID);
		}
		
		public static int Insert(SqlTransaction transaction, PersonXCertification pCertification, int personID)
		{
			return Insert(Data.CreateSqlCommand("spPersonXCertificationInsert",
				transaction), pCertification, personID);
		}
		
		static int Insert(SqlCommand command, PersonXCertification pCertification, int personID)
		{
			SqlParameterCollection parameters = command.Parameters;
			
			parameters.Add("@person_id", SqlDbType.Int).Value = personID;
			
			pCertification.FillParameters(parameters);
			
			SqlParameter personCertificationIDParameter = parameters.Add("@person_certification_id", SqlDbType.Int);
			personCertificationIDParameter.Direction = ParameterDirection.Output;
		
			command.ExecuteNonQuery();
			
			return (int) personCertificationIDParameter.Value;
		}
		
		public static void Delete(SqlConnection openConnection, int personCertificationID)
		{
			Data.ExecuteCommand(openConnection, "spPersonXCertificationDelete",
				"@person_certification_id", personCertificationID);
		}
		
		public static void Delete(SqlTransaction transaction, int personCertificationID)
		{
			Data.ExecuteCommand(transaction, "spPersonXCertificationDelete",
				"@person_certification_id", personCertificationID);
		}
		
		/// <summary>
		/// Returns null when no row comes back and otherwise reads only the first row; the ordinals
		/// are built only after a row is known to exist.
		/// </summary>
		public static PersonXCertificationSelect Select(SqlConnection openConnection, int personCertificationID)
		{
			using (IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spPersonXCertificationSelect",
				"@person_certification_id", personCertificationID))
			{
				if (reader.Read())
				{
					PersonXCertificationSelect pCertification = new PersonXCertificationSelect();

					PersonXCertificationSelectOrdinals ordinals = new PersonXCertificationSelectOrdinals(reader);
					ordinals.FillObjectFromReader(pCertification, reader);

					return pCertification;
				}
				else
					return null;
			}
		}
		
		/// <summary>
		/// Both list paths go through MyListAsDataReader: the parameterless overloads pass a
		/// default NullableInt, the others wrap the given person id, and in both cases the
		/// procedure receives its ID property.
		/// </summary>
		public static IDataReader ListAsDataReader(SqlConnection openConnection)
		{
			return MyListAsDataReader(openConnection, new NullableInt());
		}
		public static IDataReader ListAsDataReader(SqlConnection openConnection, int personID)
		{
			return MyListAsDataReader(openConnection, new NullableInt(personID));
		}
		static IDataReader MyListAsDataReader(SqlConnection openConnection, NullableInt personID)
		{
			return Data.ExecuteCommandReturnReader(
				openConnection, "spPersonXCertificationList", "@person_id", 
				personID.ID);
		}
		public static PersonXCertificationSelect[] List(SqlConnection openConnection)
		{
			return MyList(openConnection, new NullableInt());
		}
		public static PersonXCertificationSelect[] List(SqlConnection openConnection, int personID)
		{
			return MyList(openConnection, new NullableInt(personID));
		}
		/// <summary>
		/// Disposes the reader before returning the array, unlike the public ListAsDataReader
		/// overloads, which give the open reader to the caller to dispose.
		/// </summary>
		static PersonXCertificationSelect[] MyList(SqlConnection openConnection, NullableInt personID)
		{
			ArrayList vals = new ArrayList();
			using (IDataReader reader = MyListAsDataReader(openConnection, personID))
			{
				PersonXCertificationSelectOrdinals selectOrdinals = new PersonXCertificationSelectOrdinals(reader);
				while (reader.Read())
				{
					PersonXCertificationSelect val = new PersonXCertificationSelect();
					selectOrdinals.FillObjectFromReader(val, reader);
					vals.Add(val);
				}
			}
			return (PersonXCertificationSelect[]) vals.ToArray(typeof(PersonXCertificationSelect));
		}
		
		/// <summary>
		/// This slimmed down version does not include the Approved field, and should be
		/// used for the backside of cards on screen
		/// </summary>
		public static IDataReader ListDetailAsDataReader(SqlConnection openConnection, bool excludeExpired)
		{
			return Data.ExecuteCommandReturnReader(
				openConnection, "spPersonXCertificationList4", 
				"@exclude_expired", excludeExpired);
		}
		
		/// <summary>
		/// This function returns all of the person's certifications but only the summary fields
		/// </summary>
		public static IDataReader ListSummaryAsDataReader(SqlConnection openConnection, bool excludeExpired)
		{
			// The excludeExpired argument is sent under the parameter name @active.
			return Data.ExecuteCommandReturnReader(
				openConnection, "spPersonXCertificationList3", 
				"@active", excludeExpired);
		}
		
		/// <summary>
		/// Start and stop are sent as day counts, as in CertificationFilter, together with the
		/// batch id.
		/// </summary>
		public static IDataReader ListExpirationAsDataReader(SqlConnection openConnection, int batchID, DateTime start, DateTime stop)
		{
			int startDay = NullableDate.ConvertDateTimeToDaysPast1900(start);
			int stopDay = NullableDate.ConvertDateTimeToDaysPast1900(stop);
			
			return Data.ExecuteCommandReturnReader(
				openConnection, "spPersonXListCertificationExpiration",
				"@batch_id", batchID,
				"@start_day", startDay,
				"@stop_day", stopDay);
		}
		
		/// <summary>
		/// Takes no parameters, and the caller must dispose the returned reader.
		/// </summary>
		public static IDataReader ListExpiredCertificationAsDataReader(SqlConnection openConnection)
		{
			return Data.ExecuteCommandReturnReader(
				openConnection, "spPersonXCertificationListExpired");
		}
	}
}
