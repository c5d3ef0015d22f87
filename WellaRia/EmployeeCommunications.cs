/*
 * Data access for employee communications through stored procedures. Every public Insert, Update
 * and Delete overload differs only in whether it runs on a connection or inside a transaction.
 * Insert and Update build a command and pass it to a private worker that adds the parameters and
 * executes it. Reads map rows through a chain of ordinal classes: each level resolves its column
 * positions once per reader and fills its fields after its base. Lists without an employee filter
 * pass an empty NullableInt. List always asks for the full DateTime range.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{	public class EmployeeCommunications
	{
		/// <summary>
		/// Takes the ID from the object itself.
		/// </summary>
		public static void Update(SqlConnection openConnection, EmployeeCommunicationX empComm)
		{	Update(openConnection, empComm, empComm.CommunicationID);
		}

		public static void Update(SqlConnection openConnection, EmployeeCommunication empComm, int communicationID)
		{	Update(Data.CreateSqlCommand("spEmployeeCommunicationUpdate", openConnection), empComm, communicationID);
		}

		public static void Update(SqlTransaction transaction, EmployeeCommunicationX empComm)
		{	Update(transaction, empComm, empComm.CommunicationID);
		}

		public static void Update(SqlTransaction transaction, EmployeeCommunication empComm, int communicationID)
		{	Update(Data.CreateSqlCommand("spEmployeeCommunicationUpdate", transaction), empComm, communicationID);
		}

		private static void Update(SqlCommand command, EmployeeCommunication empComm, int communicationID)
		{	
			SqlParameterCollection parameters;
			parameters = command.Parameters;
			empComm.FillParameters(parameters);
			parameters.Add("@communication_id", System.Data.SqlDbType.Int).Value = communicationID;
			command.ExecuteNonQuery();
		}

		/// <summary>
		/// Resolves column positions once, so each row is read by index instead of by name.
		/// </summary>
		private class EmployeeCommunicationOrdinals
		{	private int m_iDayPast1900Ordinal;
			private int m_iNoteOrdinal;
			private int m_iSubjectOrdinal;

			public EmployeeCommunicationOrdinals(IDataReader reader)
			{	m_iDayPast1900Ordinal = reader.GetOrdinal("Day past 1900");
				m_iNoteOrdinal = reader.GetOrdinal("Note");
				m_iSubjectOrdinal = reader.GetOrdinal("Subject");
			}

			public void FillObjectFromReader(EmployeeCommunication empComm, IDataReader reader)
			{	empComm.DayPast1900 = reader.GetDateTime(m_iDayPast1900Ordinal);
				empComm.Note = reader.GetString(m_iNoteOrdinal);
				empComm.Subject = reader.GetString(m_iSubjectOrdinal);
			}
		}

		public static int Insert(SqlConnection openConnection, EmployeeCommunication empComm, int employeeID)
		{	return Insert(Data.CreateSqlCommand("spEmployeeCommunicationInsert", openConnection), empComm, employeeID);
		}

		public static int Insert(SqlTransaction transaction, EmployeeCommunication empComm, int employeeID)
		{	return Insert(Data.CreateSqlCommand("spEmployeeCommunicationInsert", transaction), empComm, employeeID);
		}

		private static int Insert(SqlCommand command, EmployeeCommunication empComm, int employeeID)
		{	SqlParameterCollection parameters;
			parameters = command.Parameters;
			parameters.Add("@employee_id", System.Data.SqlDbType.Int).Value = employeeID;
			empComm.FillParameters(parameters);
			SqlParameter sqlparm;
			sqlparm = parameters.Add("@communication_id", System.Data.SqlDbType.Int);
			sqlparm.Direction = ParameterDirection.Output;
			command.ExecuteNonQuery();
			return (int)sqlparm.Value;
		}

		public static void Delete(SqlConnection openConnection, int communicationID)
		{	Data.ExecuteCommand(openConnection, "spEmployeeCommunicationDelete", "@communication_id", communicationID);
		}

		public static void Delete(SqlTransaction transaction, int communicationID)
		{	Data.ExecuteCommand(transaction, "spEmployeeCommunicationDelete", "@communication_id", communicationID);
		}

		/// <summary>
		/// Maps only the first row. Returns null when there is none, and closes the reader in every
		/// case.
		/// </summary>
		public static EmployeeCommunicationSelect Select(SqlConnection openConnection, int communicationID)
		{	EmployeeCommunicationSelect item;
			IDataReader reader;
			reader = Data.ExecuteCommandReturnReader(openConnection, "spEmployeeCommunicationSelect", "@communication_id", communicationID);
			try
			{
				if (reader.Read())
				{	item = new EmployeeCommunicationSelect();
					EmployeeCommunications.EmployeeCommunicationSelectOrdinals ordinals;
					// Uses the most derived ordinal class, so all three fill levels run.
					ordinals = new EmployeeCommunications.EmployeeCommunicationSelectOrdinals(reader);
					ordinals.FillObjectFromReader(item, reader);
				}
				else
				{	item = null;
				}
			}
			finally
			{	reader.Close();
			}
			return item;
		}

		/// <summary>
		/// Adds CommunicationID on top of the base columns.
		/// </summary>
		private class EmployeeCommunicationXOrdinals : EmployeeCommunicationOrdinals
		{	private int m_iCommunicationIDOrdinal;
			public EmployeeCommunicationXOrdinals(IDataReader reader)
				: base(reader)
			{ m_iCommunicationIDOrdinal = reader.GetOrdinal("CommunicationID");
			}
			public void FillObjectFromReader(EmployeeCommunicationX empCommX, IDataReader reader)
			{	base.FillObjectFromReader(empCommX, reader);
				empCommX.CommunicationID = reader.GetInt32(m_iCommunicationIDOrdinal);
			}
		}

		/// <summary>
		/// The caller gets the open reader and must close it.
		/// </summary>
		public static IDataReader ListAsDataReader(SqlConnection openConnection, DateTime startDate, DateTime stopDate)
		{	return MyListAsDataReader(openConnection, new WelleFen.NullableInt(), startDate, stopDate);
		}

		public static IDataReader ListAsDataReader(SqlConnection openConnection, int employeeID, DateTime startDate, DateTime stopDate)
		{	return MyListAsDataReader(openConnection, new WelleFen.NullableInt(employeeID), startDate, stopDate);
		}

		private static IDataReader MyListAsDataReader(SqlConnection openConnection, NullableInt employeeID, DateTime startDate, DateTime stopDate)
		{	IDataReader reader;
			// The dates go as DateTime values through the Data helper, not as the day counts used
			// by FillParameters.
			reader = Data.ExecuteCommandReturnReader(openConnection, "spEmployeeCommunicationList", "@employee_id", employeeID.ID, "@start_date", startDate, "@stop_date", stopDate);
			return reader;
		}

		public static EmployeeCommunicationSelect[] List(SqlConnection openConnection)
		{	return MyList(openConnection, new NullableInt());
		}

		public static EmployeeCommunicationSelect[] List(SqlConnection openConnection, int employeeID)
		{	return MyList(openConnection, new NullableInt(employeeID));
		}

		/// <summary>
		/// Asks for DateTime.MinValue through DateTime.MaxValue, so no date filter applies.
		/// Ordinals are resolved before the first Read. An empty result gives an empty array, and
		/// the reader is closed even if mapping throws.
		/// </summary>
		private static EmployeeCommunicationSelect[] MyList(SqlConnection openConnection, NullableInt employeeID)
		{	IDataReader reader;
			reader = MyListAsDataReader(openConnection, employeeID, DateTime.MinValue, DateTime.MaxValue);
			ArrayList list;
			list = new ArrayList();
			try
			{	EmployeeCommunications.EmployeeCommunicationSelectOrdinals ordinals;
				ordinals = new EmployeeCommunicationSelectOrdinals(reader);
				while (reader.Read())
				{	EmployeeCommunicationSelect item;
					item = new EmployeeCommunicationSelect();
					ordinals.FillObjectFromReader(item, reader);
					list.Add(item);
				}
			}	
			finally
			{	reader.Close();
			}
			// ToArray with the element type gives a typed array that can be cast from the
			// ArrayList result.
			return (EmployeeCommunicationSelect[])list.ToArray(typeof(EmployeeCommunicationSelect));
		}

		/// <summary>
		/// Adds the employee columns that List and Select return.
		/// </summary>
		private class EmployeeCommunicationSelectOrdinals : EmployeeCommunicationXOrdinals
		{	private int m_iEmployeeIDOrdinal;
			private int m_iEmployeeOrdinal;
			private int m_iEmployeeFullNameOrdinal;
			public EmployeeCommunicationSelectOrdinals(IDataReader reader)
				: base(reader)
			{	m_iEmployeeIDOrdinal = reader.GetOrdinal("EmployeeID");
				m_iEmployeeOrdinal = reader.GetOrdinal("Employee");
				m_iEmployeeFullNameOrdinal = reader.GetOrdinal("Employee Full Name");
			}
			public void FillObjectFromReader(EmployeeCommunicationSelect empCommSelect, IDataReader reader)
			{	base.FillObjectFromReader(empCommSelect, reader);
				empCommSelect.EmployeeID = reader.GetInt32(m_iEmployeeIDOrdinal);
				empCommSelect.Employee = reader.GetString(m_iEmployeeOrdinal);
				empCommSelect.EmployeeFullName = reader.GetString(m_iEmployeeFullNameOrdinal);
			}
		}

		/// <summary>
		/// Reads column 0 by position, one string per row. A null subject makes GetString throw,
		/// and no rows gives an empty array.
		/// </summary>
		public static string[] ListDistinctSubjects(SqlConnection openConnection)
		{	ArrayList list;
			list = new ArrayList();
			IDataReader reader;
			reader = Data.ExecuteCommandReturnReader(openConnection, "spEmployeeCommunicationListDistinctSubjects");
			try
			{	while (reader.Read())
				{	string subject;
					subject = reader.GetString(0);
					list.Add(subject);
				}
			}	
			finally
			{	reader.Close();
			}
			return (string[])list.ToArray(typeof(string));
		}
	}
}
