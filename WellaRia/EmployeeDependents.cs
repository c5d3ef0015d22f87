using System.Collections;
using System.Data.SqlClient;
using System.Data;
using WelleFen;

namespace WellaRia
{
	/// <summary>
	/// Contains static methods for managing employee dependents
	/// </summary>
	public class EmployeeDependents
	{
		/// <summary>
		/// /Deletes the specified person
		/// </summary>
		/// <param name="transaction">The transaction.</param>
		/// <param name="contactID">The ID of the contact to be deleted</param>
		public static void Delete(SqlTransaction transaction,int contactID)
		{
			Data.ExecuteCommand(transaction,"spEmployeeDependentDelete","@contact_id",contactID);
		}

		/// <summary>
		/// Deletes the specified open connection.
		/// </summary>
		/// <param name="openConnection">The open connection.</param>
		/// <param name="contactID">The ID of the person to be deleted</param>
		public static void Delete(SqlConnection openConnection,int contactID)
		{
			Data.ExecuteCommand(openConnection,"spEmployeeDependentDelete","@contact_id",contactID);
		}

		/// <summary>
		/// Lists the specified open connection.
		/// </summary>
		/// <param name="openConnection">The open connection.</param>
		/// <param name="employeeID">The employee ID.</param>
		/// <returns>A list of EmployeeDependents</returns>
		public static EmployeeDependentListItem[] List(SqlConnection openConnection,int employeeID)
		{
			ArrayList list = new ArrayList();
			// The reader is closed in the finally block even if the column lookup or a row
			// conversion throws.
			IDataReader reader = Data.ExecuteCommandIntReturnReader(openConnection,"spEmployeeDependentList","@employee_id",employeeID);
			try
			{
				// Column ordinals are resolved once, before the first Read, and then reused for
				// every row.
				EmployeeDependentListItemOrdinals ordinals = new EmployeeDependentListItemOrdinals(reader);
				while (reader.Read())
				{
					EmployeeDependentListItem item = new EmployeeDependentListItem();
					ordinals.FillObjectFromReader(item,reader);
					list.Add(item);
				}
			}
			finally
			{
				reader.Close();
			}
			// An employee with no dependents yields an empty array, never null.
			return (EmployeeDependentListItem[])list.ToArray(typeof(EmployeeDependentListItem));
		}

		/// <summary>
		/// Inserts the specified open connection.
		/// </summary>
		/// <param name="openConnection">The existing connection object</param>
		/// <param name="employeeID">The employee ID for which a dependent is to be created.</param>
		/// <param name="title">The title.</param>
		/// <param name="first">The first.</param>
		/// <param name="middle">The middle.</param>
		/// <param name="last">The last.</param>
		/// <param name="suffix">The suffix.</param>
		/// <param name="credentials">The credentials.</param>
		/// <param name="personID">The ID of the person created for the dependent.</param>
		/// <returns>The ID of the new employee dependent.</returns>
		public static int Insert(SqlConnection openConnection,int employeeID,string title,string first,string middle,string last,string suffix,string credentials,out int personID)
		{
			SqlCommand command = Data.CreateSqlCommand("spEmployeeDependentInsert",openConnection);
			return MyInsert(command, Company.GetServerVersion(openConnection), employeeID, title, first, middle, last, suffix, credentials, out personID);
		}

		/// <summary>
		/// Inserts the specified transaction.
		/// </summary>
		/// <param name="transaction">The existing transaction object</param>
		/// <param name="employeeID">The employee ID for which a dependent is to be created. Required</param>
		/// <param name="title">The title.</param>
		/// <param name="first">The first.</param>
		/// <param name="middle">The middle.</param>
		/// <param name="last">The last.</param>
		/// <param name="suffix">The suffix.</param>
		/// <param name="credentials">The credentials.</param>
		/// <param name="personID">The ID of the person created for the dependent.</param>
		/// <returns>The ID of the new employee dependent</returns>
		public static int Insert(SqlTransaction transaction,int employeeID,string title,string first,string middle,string last,string suffix,string credentials,out int personID)
		{
			SqlCommand command = Data.CreateSqlCommand("spEmployeeDependentInsert",transaction);
			return MyInsert(command, Company.GetServerVersion(transaction), employeeID, title, first, middle, last, suffix, credentials, out personID);
		}

		/// <summary>
		/// Shared by the connection and transaction overloads. The caller supplies the command,
		/// already bound to its connection or transaction, along with the server version read
		/// through that same object.
		/// </summary>
		private static int MyInsert(SqlCommand command, int serverVersion, int employeeID, string title, string first, string middle, string last, string suffix, string credentials, out int personID)
		{
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@title", SqlDbType.VarChar, 50).Value = title;
			parameters.Add("@first_name", SqlDbType.VarChar, 50).Value = first;
			parameters.Add("@middle_name", SqlDbType.VarChar, 50).Value = middle;
			parameters.Add("@last_name", SqlDbType.VarChar, 50).Value = last;
			parameters.Add("@suffix", SqlDbType.VarChar, 50).Value = suffix;
			// The @credentials parameter is only sent to servers at version 100 or later. On older
			// servers the credentials argument is silently dropped.
			if (serverVersion >= 100)
			{
				parameters.Add("@credentials", SqlDbType.VarChar, 50).Value = credentials;
			}
			parameters.Add("@employee_id", SqlDbType.Int).Value = employeeID;
			// Both IDs come back as output parameters. They can only be read once ExecuteNonQuery
			// has returned.
			SqlParameter person_id = parameters.Add("@person_id", SqlDbType.Int);
			person_id.Direction = ParameterDirection.Output;
			SqlParameter contact_id = parameters.Add("@contact_id", SqlDbType.Int);
			contact_id.Direction = ParameterDirection.Output;
			command.ExecuteNonQuery();
			// A direct int cast means the procedure must set both outputs. A DBNull value would
			// make the cast throw after the insert has already run.
			personID = (int)person_id.Value;
			return (int)contact_id.Value;
		}

		/// <summary>
		/// Gets the permission on employee dependent.
		/// </summary>
		/// <param name="openConnection">The open connection.</param>
		/// <param name="contactID">The ID of the contact for which to return the permissions.</param>
		/// <param name="homePermission">The home permission.</param>
		/// <param name="workPermission">The work permission.</param>
		/// <param name="contactPermission">The contact permission.</param>
		/// <param name="personalPermission">The personal permission.</param>
		public static void GetPermissionOnEmployeeDependent(SqlConnection openConnection, int contactID, out ReadWriteEnum homePermission, out ReadWriteEnum workPermission, out ReadWriteEnum contactPermission, out ReadWriteEnum personalPermission)
		{
			int serverVersion = Company.GetServerVersion(openConnection);
			SqlCommand command = Data.CreateSqlCommand("spEmployeeDependentCheckPermission",openConnection);
			command.Parameters.Add("@contact_id", SqlDbType.Int).Value = contactID;
			SqlParameter work_permission = command.Parameters.Add("@work_permission", SqlDbType.Int);
			work_permission.Direction = ParameterDirection.Output;
			SqlParameter home_permission = command.Parameters.Add("@home_permission", SqlDbType.Int);
			home_permission.Direction = ParameterDirection.Output;
			SqlParameter contact_permission = command.Parameters.Add("@contact_permission", SqlDbType.Int);
			contact_permission.Direction = ParameterDirection.Output;
			SqlParameter personal_permission = null;
			// The @personal_permission output is only requested from server version 91 onward.
			// Binding it on an older server would send a parameter that server's procedure does
			// not declare.
			if (serverVersion >= 91)
			{
				personal_permission = command.Parameters.Add("@personal_permission",SqlDbType.Int);
				personal_permission.Direction = ParameterDirection.Output;
			}
			command.ExecuteNonQuery();
			// The three permission outputs are cast straight to ReadWriteEnum. The procedure must
			// therefore return a non-null integer for each of them.
			workPermission = (ReadWriteEnum)work_permission.Value;
			homePermission = (ReadWriteEnum)home_permission.Value;
			contactPermission = (ReadWriteEnum)contact_permission.Value;
			// A null parameter means the server is older than version 91. In that case personal
			// data is reported as NoRead, so callers treat it as unreadable rather than failing.
			if (personal_permission == null)
			{
				personalPermission = ReadWriteEnum.NoRead;
			}
			else
			{
				personalPermission = (ReadWriteEnum)personal_permission.Value;
			}
		}

		/// <summary>
		/// Selects the work.
		/// </summary>
		/// <param name="openConnection">The open connection.</param>
		/// <param name="contactID">The ID of the contact for which to return the work information.</param>
		/// <returns>The work information for the person.</returns>
		public static PersonSelect SelectWork(SqlConnection openConnection,int contactID)
		{
			SqlCommand command = Data.CreateSqlCommand("spEmployeeDependentSelectWork",openConnection);
			command.Parameters.Add("@contact_id", SqlDbType.Int).Value = contactID;
			return People.SelectWork(command, Company.GetServerVersion(openConnection));
		}

		/// <summary>
		/// Selects the home.
		/// </summary>
		/// <param name="openConnection">The open connection.</param>
		/// <param name="contactID">The ID of the contact for which to return the home information.</param>
		/// <returns>The home information for the person.</returns>
		public static PersonHome SelectHome(SqlConnection openConnection,int contactID)
		{
			SqlCommand command = Data.CreateSqlCommand("spEmployeeDependentSelectHome",openConnection);
			command.Parameters.Add("@contact_id", SqlDbType.Int).Value = contactID;
			return People.SelectHome(command);
		}

		/// <summary>
		/// Selects the person x.
		/// </summary>
		/// <param name="openConnection">The open connection.</param>
		/// <param name="contactID">The ID of the contact for which to return the personal information.</param>
		/// <returns>The personal information for the contact</returns>
		public static PersonExtendedSelect SelectPersonX(SqlConnection openConnection,int contactID)
		{
			SqlCommand command = Data.CreateSqlCommand("spEmployeeDependentSelectPersonal",openConnection);
			command.Parameters.Add("@contact_id", SqlDbType.Int).Value = contactID;
			return PeopleExtended.Select(command, Company.GetServerVersion(openConnection));
		}

		/// <summary>
		/// Gets the employee ID.
		/// </summary>
		/// <param name="openConnection">The open connection.</param>
		/// <param name="contactID">The ID of the contact for which to return the employee ID.</param>
		/// <returns>The employee ID for the employee dependent</returns>
		public static NullableInt GetEmployeeID(SqlConnection openConnection,int contactID)
		{
			return Data.ExecuteCommandReturnNullableInt(openConnection,"spEmployeeDependentGetEmployeeID","@contact_id",contactID,"@employee_id");
		}

		/// <summary>
		/// Gets the relationship.
		/// </summary>
		/// <param name="openConnection">The open connection.</param>
		/// <param name="contactID">The ID of the contact for which to return the relationship.</param>
		/// <returns>The relationship of the employee dependent</returns>
		public static string GetRelationship(SqlConnection openConnection,int contactID)
		{
			return Data.ExecuteCommandReturnString(openConnection,"spEmployeeDependentGetRelationship","@contact_id",contactID,"@relationship");
		}

		/// <summary>
		/// Updates the specified list item.
		/// </summary>
		/// <param name="transaction">The open conection</param>
		/// <param name="contactID">The ID of the contact to update</param>
		/// <param name="work">The work information.</param>
		public static void Update(SqlTransaction transaction,int contactID,Person work)
		{
			SqlCommand command = Data.CreateSqlCommand("spEmployeeDependentUpdateWork",transaction);
			SqlParameterCollection parameters = command.Parameters;
			work.FillParameters(parameters);
			// @contact_id is added after the Person fills its own parameters. The two parameter
			// names must not collide.
			parameters.Add("@contact_id",SqlDbType.Int).Value = contactID;
			command.ExecuteNonQuery();
		}

		/// <summary>
		/// Updates the specified list item.
		/// </summary>
		/// <param name="transaction">The open conection</param>
		/// <param name="contactID">The ID of the contact to update</param>
		/// <param name="home">The home information.</param>
		public static void Update(SqlTransaction transaction,int contactID,PersonHome home)
		{
			SqlCommand command = Data.CreateSqlCommand("spEmployeeDependentUpdateHome",transaction);
			SqlParameterCollection parameters = command.Parameters;
			home.FillParameters(parameters);
			parameters.Add("@contact_id",SqlDbType.Int).Value = contactID;
			command.ExecuteNonQuery();
		}

		/// <summary>
		/// Updates the specified list item.
		/// </summary>
		/// <param name="transaction">The open connection</param>
		/// <param name="contactID">The ID of the contact to update</param>
		/// <param name="personX">The personal information.</param>
		public static void Update(SqlTransaction transaction,int contactID,PersonExtended personX)
		{
			SqlCommand command = Data.CreateSqlCommand("spEmployeeDependentUpdatePersonal",transaction);
			SqlParameterCollection parameters = command.Parameters;
			// Only the personal-data update passes the server version on to FillParameters. The
			// work and home updates send the same parameters regardless of version.
			personX.FillParameters(parameters, Company.GetServerVersion(transaction));
			parameters.Add("@contact_id",SqlDbType.Int).Value = contactID;
			command.ExecuteNonQuery();
		}

		/// <summary>
		/// Inserts the specified open connection.
		/// </summary>
		/// <param name="openConnection">The open connection.</param>
		/// <param name="employeeID">The employee ID.</param>
		/// <param name="personID">The ID of person that is to be converted to an employee dependent.</param>
		/// <returns>The ID of the new employee dependent</returns>
		public static int Insert(SqlConnection openConnection,int employeeID,int personID)
		{
			// Unlike the other Insert overloads, this one links an existing person instead of
			// creating one. It therefore returns only the new contact ID.
			SqlCommand command = Data.CreateSqlCommand("spEmployeeDependentInsert2",openConnection);
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@person_id", SqlDbType.Int).Value = personID;
			parameters.Add("@employee_id", SqlDbType.Int).Value = employeeID;
			SqlParameter contact_id = parameters.Add("@contact_id", SqlDbType.Int);
			contact_id.Direction = ParameterDirection.Output;
			command.ExecuteNonQuery();
			return (int)contact_id.Value;
		}

		/// <summary>
		/// Updates the relationship.
		/// </summary>
		/// <param name="transaction">The open connection.</param>
		/// <param name="contactID">The ID of the contact for which to update the relationship.</param>
		/// <param name="relationship">The relationship.</param>
		public static void UpdateRelationship(SqlTransaction transaction,int contactID,string relationship)
		{
			// The relationship is updated by contact ID, not by employee ID.
			Data.ExecuteCommand(transaction,"spEmployeeDependentUpdateRelationship","@contact_id",contactID,
				"@relationship",relationship);
		}

		/// <summary>
		/// Caches column positions for the spEmployeeDependentList result. GetOrdinal throws if any
		/// named column is missing, so renaming a column in the procedure breaks the list.
		/// </summary>
		private class EmployeeDependentListItemOrdinals
		{
			private int m_iContactIDOrdinal;
			private int m_iPersonIDOrdinal;
			private int m_iListAsOrdinal;
			private int m_iFullNameOrdinal;
			private int m_iWorkPhoneOrdinal;
			private int m_iHomePhoneOrdinal;
			private int m_iMobilePhoneOrdinal;
			private int m_iRelationshipOrdinal;

			public EmployeeDependentListItemOrdinals(IDataReader reader)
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
			/// GetString and GetInt32 throw on DBNull. The procedure must return every one of these
			/// columns non-null, for example an empty string for a missing phone number.
			/// </summary>
			public void FillObjectFromReader(EmployeeDependentListItem item, IDataReader reader)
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
	}
}
