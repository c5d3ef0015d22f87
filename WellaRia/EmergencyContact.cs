/*
 * Wraps the stored procedures that store and read an employee's emergency contacts. Each method
 * gets a command through Data, binds its inputs by name, executes it, and reads any output
 * parameters only after execution. Overloads taking a SqlConnection or a SqlTransaction differ
 * only in how the command is bound. An insert either creates a new person with the contact or
 * links an existing person, and work and home details are read through People and written from
 * Person and PersonHome objects.
 */
#region Using Directives

using System.Data;
using System.Data.SqlClient;
using System.Collections;

using WelleFen;

#endregion

namespace WellaRia
{
	#region List
	/// <summary>
	/// One row of the per-employee contact list, filled only by EmergencyContactListItemOrdinals
	/// from columns with spaced names such as "List As".
	/// </summary>
	public class EmergencyContactListItem
	{
		public int ContactID;
		public int PersonID;
		public string ListAs;
		public string FullName;
		public string WorkPhone;
		public string HomePhone;
		public string MobilePhone;
		public string Relationship;
	}
	#endregion

	//-------------------------------------------------------------------------

	#region Collection
	/// <summary>
	/// Summary description for EmergencyContacts.
	/// </summary>
	public class EmergencyContacts
	{
		#region Delete
		public static void Delete(SqlTransaction transaction, int contactID)
		{
			Data.ExecuteCommand(transaction, "spEmergencyContactDelete",
				"@contact_id", contactID);
		}

		/// <summary>
		/// Calls the same procedure as the transaction overload, but the delete runs on the open
		/// connection outside any transaction.
		/// </summary>
		public static void Delete(SqlConnection openConnection, int contactID)
		{
			Data.ExecuteCommand(openConnection, "spEmergencyContactDelete",
				"@contact_id", contactID);
		}
		#endregion

		#region List
		/// <summary>
		/// The finally block closes the reader even if a row fails to load, and an employee with no
		/// contacts gives an empty array.
		/// </summary>
		public static EmergencyContactListItem[] ListForEmployee(SqlConnection openConnection, int employeeID)
		{
			ArrayList items = new ArrayList();

			IDataReader reader = Data.ExecuteCommandIntReturnReader(openConnection,
				"spEmergencyContactList", "@employee_id", employeeID);
			try
			{
				EmergencyContactListItemOrdinals ordinals = new EmergencyContactListItemOrdinals(reader);

				while (reader.Read())
				{
					EmergencyContactListItem item = new EmergencyContactListItem();
					ordinals.FillObjectFromReader(item, reader);

					items.Add(item);
				}
			}
			finally
			{
				reader.Close();
			}

			return (EmergencyContactListItem[])items.ToArray(typeof(EmergencyContactListItem));
		}
		#endregion

		#region ListAsTable

		/// <summary>
		/// Loads the rows of spEmergencyContactList2 for batchID into target, and reports through
		/// authorized the bit that the procedure returns. When target is null, a table is first
		/// built from the result's schema.
		/// </summary>
		public static DataTable ListAsTable(SqlConnection openConnection, DataTable target, 
			int batchID, out bool authorized)
		{
			// Query to list ALL emergency contacts (for batch changes)
			SqlCommand command = Data.CreateSqlCommand("spEmergencyContactList2", openConnection);
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@batch_id", System.Data.SqlDbType.Int).Value = batchID;

			SqlParameter p_bAuthorizedParam = command.Parameters.Add("@authorized", System.Data.SqlDbType.Bit);
			p_bAuthorizedParam.Direction = System.Data.ParameterDirection.Output;

			using (IDataReader reader = command.ExecuteReader())
			{
				if (target == null)
				{
					target = Data.TransposeSchemaTable(reader);
				}
				Data.ForceDataReaderIntoDataTable(reader, target);
			}

			// SqlClient sets output parameters only after the reader is closed, so this read must
			// stay after the using block; a DBNull value would make the bool cast throw.
			authorized = (bool)p_bAuthorizedParam.Value;

			return target;
		}

		#endregion
		#region Insert

		#region Insert w/Person
		public static int Insert(SqlConnection openConnection,
			int employeeID,
			string title, string first, string middle, string last, string suffix, string credentials, 
			out int personID
			)
		{
			SqlCommand command = Data.CreateSqlCommand("spEmergencyContactInsert",
				openConnection);
			// The server version is looked up on the same connection, and MyInsert uses it to
			// decide whether credentials are sent.
			return MyInsert(command, Company.GetServerVersion(openConnection), employeeID, 
				title, first, middle, last, suffix, credentials,
				 out personID
			);
		}

		public static int Insert(SqlTransaction transaction,
			int employeeID,
			string title, string first, string middle, string last, string suffix, string credentials, 
			out int personID
			)
		{
			SqlCommand command = Data.CreateSqlCommand("spEmergencyContactInsert",
				transaction);
			return MyInsert(command, Company.GetServerVersion(transaction), employeeID, 
				title, first, middle, last, suffix, credentials,
				out personID
			);
		}

		private static int MyInsert(SqlCommand command, int version, int employeeID, 
			string title, string first, string middle, string last, string suffix, string credentials,
			out int personID
			)
		{
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@title", System.Data.SqlDbType.NVarChar, 50).Value = title;
			parameters.Add("@first_name", System.Data.SqlDbType.NVarChar, 50).Value = first;
			parameters.Add("@middle_name", System.Data.SqlDbType.NVarChar, 50).Value = middle;
			parameters.Add("@last_name", System.Data.SqlDbType.NVarChar, 50).Value = last;
			parameters.Add("@suffix", System.Data.SqlDbType.NVarChar, 50).Value = suffix;
			// When the version is 100 or more, @credentials is added. For a lower version such as
			// 90, the credentials argument is dropped and the procedure gets no such parameter.
			if (version >= 100)
			{
				parameters.Add("@credentials", System.Data.SqlDbType.NVarChar, 50).Value = credentials;
			}
			parameters.Add("@employee_id", System.Data.SqlDbType.Int).Value = employeeID;

			// Two ids come back: the new person's id through personID and the new contact's id as
			// the return value.
			SqlParameter p_iPersonIDParam = parameters.Add("@person_id", System.Data.SqlDbType.Int);
			p_iPersonIDParam.Direction = System.Data.ParameterDirection.Output;

			SqlParameter p_iContactIDParam = parameters.Add("@contact_id", System.Data.SqlDbType.Int);
			p_iContactIDParam.Direction = System.Data.ParameterDirection.Output;

			command.ExecuteNonQuery();
			personID = (int)p_iPersonIDParam.Value;
			return (int)p_iContactIDParam.Value;
		}
		#endregion

		#region Insert w/o Person
		/// <summary>
		/// Links an existing person to the employee through spEmergencyContactInsert2 instead of
		/// creating one, so only the contact id comes back. Unlike the other insert, this one has
		/// no transaction overload.
		/// </summary>
		public static int Insert(SqlConnection openConnection,
			int employeeID,
			int personID
			)
		{
			SqlCommand command = Data.CreateSqlCommand("spEmergencyContactInsert2",
				openConnection);
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@person_id", System.Data.SqlDbType.Int).Value = personID;
			parameters.Add("@employee_id", System.Data.SqlDbType.Int).Value = employeeID;

			SqlParameter p_iContactIDParam = parameters.Add("@contact_id", System.Data.SqlDbType.Int);
			p_iContactIDParam.Direction = System.Data.ParameterDirection.Output;

			command.ExecuteNonQuery();
			return (int)p_iContactIDParam.Value;
		}

		#endregion
		#endregion

		#region GetPermission
		public static void GetPermissionOnEmergencyContact(SqlConnection openConnection,
			int contactID, out ReadWriteEnum homePermission, out ReadWriteEnum workPermission,
			out ReadWriteEnum contactPermission)
		{
			SqlCommand command = Data.CreateSqlCommand("spEmergencyContactCheckPermission",
				openConnection);
			SqlParameterCollection parameters = command.Parameters;

			//set input parameters w/incoming data
			parameters.Add("@contact_id", System.Data.SqlDbType.Int).Value = contactID;

			//create and assign output parameter
			SqlParameter p_iWorkPermissionParam = parameters.Add("@work_permission", System.Data.SqlDbType.Int);
			p_iWorkPermissionParam.Direction = System.Data.ParameterDirection.Output;

			SqlParameter p_iHomePermissionParam = parameters.Add("@home_permission", System.Data.SqlDbType.Int);
			p_iHomePermissionParam.Direction = System.Data.ParameterDirection.Output;

			SqlParameter p_iContactPermissionParam = parameters.Add("@contact_permission", System.Data.SqlDbType.Int);
			p_iContactPermissionParam.Direction = System.Data.ParameterDirection.Output;

			// Output parameters are matched by name, so their order here need not follow the out
			// arguments, which put home before work. Each int is then cast to ReadWriteEnum, and a
			// DBNull value would make that cast throw.
			command.ExecuteNonQuery();

			//convert ints to enumerations
			workPermission = (ReadWriteEnum)p_iWorkPermissionParam.Value;
			homePermission = (ReadWriteEnum)p_iHomePermissionParam.Value;
			contactPermission = (ReadWriteEnum)p_iContactPermissionParam.Value;
		}

		#endregion

		#region SelectWork, SelectHome
		public static PersonSelect SelectWork(SqlConnection openConnection, int contactID)
		{
			SqlCommand command = Data.CreateSqlCommand("spEmergencyContactSelectWork",
				openConnection);
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@contact_id", 
				System.Data.SqlDbType.Int).Value = contactID;

			// SelectWork also receives the server version while SelectHome does not; both pass
			// People a command that already carries @contact_id.
			return People.SelectWork(command, Company.GetServerVersion(openConnection));
		}

		public static PersonHome SelectHome(SqlConnection openConnection, int contactID)
		{
			SqlCommand command = Data.CreateSqlCommand("spEmergencyContactSelectHome",
				openConnection);
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@contact_id", 
				System.Data.SqlDbType.Int).Value = contactID;

			return People.SelectHome(command);
		}
		#endregion

		#region GetRelationship

		public static string GetRelationship(SqlConnection openConnection, int contactID)
		{
			return Data.ExecuteCommandReturnString(openConnection, "spEmergencyContactGetRelationship",
				"@contact_id", contactID, "@relationship");
		}
		#endregion

		#region Update
		public static void Update(SqlTransaction transaction, int contactID, Person work)
		{
			SqlCommand command = Data.CreateSqlCommand("spEmergencyContactUpdateWork",
				transaction);
			SqlParameterCollection parameters = command.Parameters;
			work.FillParameters(parameters);
			parameters.Add("@contact_id", System.Data.SqlDbType.Int).Value = contactID;
			command.ExecuteNonQuery();
		}

		public static void Update(SqlTransaction transaction, int contactID, PersonHome home)
		{
			SqlCommand command = Data.CreateSqlCommand("spEmergencyContactUpdateHome",
				transaction);
			SqlParameterCollection parameters = command.Parameters;
			home.FillParameters(parameters);
			parameters.Add("@contact_id", System.Data.SqlDbType.Int).Value = contactID;
			command.ExecuteNonQuery();
		}

		public static void UpdateRelationship(SqlTransaction transaction, int contactID, string relationship)
		{
			Data.ExecuteCommand(transaction, "spEmergencyContactUpdateRelationship",
				"@contact_id", contactID, "@relationship", relationship);
		}
		#endregion

		#region EmergencyContactListItemOrdinals
		/// <summary>
		/// Resolves each column position once from the reader; GetOrdinal throws if a column name,
		/// including a spaced alias such as "Full Name", is missing from the result.
		/// </summary>
		class EmergencyContactListItemOrdinals
		{
			private int m_iContactIDOrdinal;
			private int m_iPersonIDOrdinal;
			private int m_iListAsOrdinal;
			private int m_iFullNameOrdinal;
			private int m_iWorkPhoneOrdinal;
			private int m_iHomePhoneOrdinal;
			private int m_iMobilePhoneOrdinal;
			private int m_iRelationshipOrdinal;

			public EmergencyContactListItemOrdinals(IDataReader reader)
			{
				m_iContactIDOrdinal = reader.GetOrdinal("ContactID");
				m_iPersonIDOrdinal = reader.GetOrdinal("PersonID");
				m_iListAsOrdinal = reader.GetOrdinal("List As");
				m_iFullNameOrdinal = reader.GetOrdinal("Full Name");
				m_iWorkPhoneOrdinal = reader.GetOrdinal("Work Phone");
				m_iHomePhoneOrdinal = reader.GetOrdinal("Home Phone");
				m_iMobilePhoneOrdinal = reader.GetOrdinal("Mobile Phone");
				m_iRelationshipOrdinal = reader.GetOrdinal("Relationship");
			}

			/// <summary>
			/// Reads every column with a plain typed getter and no DBNull check, using the
			/// positions cached by the constructor.
			/// </summary>
			public void FillObjectFromReader(EmergencyContactListItem item, IDataReader reader)
			{
				item.ContactID = reader.GetInt32(m_iContactIDOrdinal);
				item.PersonID = reader.GetInt32(m_iPersonIDOrdinal);
				item.ListAs = reader.GetString(m_iListAsOrdinal);
				item.FullName = reader.GetString(m_iFullNameOrdinal);
				item.WorkPhone = reader.GetString(m_iWorkPhoneOrdinal);
				item.HomePhone = reader.GetString(m_iHomePhoneOrdinal);
				item.MobilePhone = reader.GetString(m_iMobilePhoneOrdinal);
				item.Relationship = reader.GetString(m_iRelationshipOrdinal);
			}
		}
		#endregion
	}
	#endregion
}
