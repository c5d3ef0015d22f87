/*
 * Reads and writes one employee's COBRA record through stored procedures. Select first asks for
 * the server version, runs spEmployeeCOBRASelect and hands the reader to MySelect, which maps only
 * the first row. Mapping goes through a chain of nested ordinal classes: each level looks up its
 * column positions once, then fills its own fields after its base has filled the inherited ones.
 * The four qualifying-event columns are looked up and read only for server version 56 or later.
 * Every Update overload builds a command for spEmployeeCOBRAUpdate and ends in MyUpdate, which
 * also needs the server version because the item's parameters depend on it.
 */
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{	public class EmployeeCOBRAs
	{
		/// <summary>
		/// Returns null when the procedure yields no row for the employee.
		/// </summary>
		public static EmployeeCOBRASelect Select(SqlConnection openConnection, int employeeID)
		{	int serverVersion;
			// The version decides which columns the ordinal classes look up, so it must be known
			// before the reader is mapped.
			serverVersion = Company.GetServerVersion(openConnection);
			IDataReader reader;
			reader = Data.ExecuteCommandReturnReader(openConnection, "spEmployeeCOBRASelect", "@employee_id", employeeID);
			// MySelect takes over the reader and closes it.
			return MySelect(serverVersion, reader);
		}

		/// <summary>
		/// Only the first row is mapped and any further rows are ignored. The finally block closes
		/// the reader even when a column lookup or a read throws.
		/// </summary>
		private static EmployeeCOBRASelect MySelect(int serverVersion, IDataReader reader)
		{	EmployeeCOBRASelect item;
			try
			{
				if (reader.Read())
				{	item = new EmployeeCOBRASelect();
					EmployeeCOBRAs.EmployeeCOBRASelectOrdinals ordinals;
					// The most derived ordinal class is used, so FillObjectFromReader resolves to
					// the EmployeeCOBRASelect overload. That overload calls the other two levels
					// in turn.
					ordinals = new EmployeeCOBRAs.EmployeeCOBRASelectOrdinals(serverVersion, reader);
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

		private class EmployeeCOBRAOrdinals
		{	private int m_iFirstPaymentDueOrdinal;
			private int m_iNextPaymentDueOrdinal;
			private int m_iEligibleOrdinal;
			private int m_iExpiresOrdinal;
			private int m_iNotifiedOrdinal;
			private int m_iFirstEnrolledOrdinal;
			private int m_iLastEnrolledOrdinal;
			private int m_iDeclinedOrdinal;
			private int m_iTrackOrdinal;
			private int m_iFirstQEDateOrdinal;
			private int m_iLastQEIDOrdinal;
			private int m_iLastQEDateOrdinal;
			/// <summary>
			/// A value of -1 means the qualifying-event columns were not looked up. The other three
			/// qualifying-event ordinals keep their default of 0 in that case, and they are read
			/// only when this one is 0 or greater.
			/// </summary>
			private int m_iFirstQEIDOrdinal = -1;

			public EmployeeCOBRAOrdinals(int serverVersion, IDataReader reader)
			{	m_iTrackOrdinal = reader.GetOrdinal("Track COBRA");
				m_iFirstPaymentDueOrdinal = reader.GetOrdinal("First Payment Due");
				m_iNextPaymentDueOrdinal = reader.GetOrdinal("Next Payment Due");
				m_iEligibleOrdinal = reader.GetOrdinal("COBRA Eligible");
				m_iNotifiedOrdinal = reader.GetOrdinal("COBRA Notified");
				m_iFirstEnrolledOrdinal = reader.GetOrdinal("COBRA First Enrolled");
				m_iLastEnrolledOrdinal = reader.GetOrdinal("COBRA Last Enrolled");
				m_iDeclinedOrdinal = reader.GetOrdinal("COBRA Declined");
				m_iExpiresOrdinal = reader.GetOrdinal("COBRA Expires");
				// Below version 56 the qualifying-event columns are never requested, so they need
				// not be present in the result set.
				if (serverVersion >= 56)
				{
					m_iFirstQEIDOrdinal = reader.GetOrdinal("COBRAFirstQualifyingEventID");
					m_iFirstQEDateOrdinal = reader.GetOrdinal("COBRA First Qualifying Event Date");
					m_iLastQEIDOrdinal = reader.GetOrdinal("COBRALastQualifyingEventID");
					m_iLastQEDateOrdinal = reader.GetOrdinal("COBRA Last Qualifying Event Date");
				}
			}

			public void FillObjectFromReader(EmployeeCOBRA item, IDataReader reader)
			{	item.Track = reader.GetBoolean(m_iTrackOrdinal);
				item.FirstPaymentDue = NullableDate.Read(reader, m_iFirstPaymentDueOrdinal);
				item.NextPaymentDue = NullableDate.Read(reader, m_iNextPaymentDueOrdinal);
				item.Eligible = NullableDate.Read(reader, m_iEligibleOrdinal);
				item.Notified = NullableDate.Read(reader, m_iNotifiedOrdinal);
				item.FirstEnrolled = NullableDate.Read(reader, m_iFirstEnrolledOrdinal);
				item.LastEnrolled = NullableDate.Read(reader, m_iLastEnrolledOrdinal);
				item.Declined = NullableDate.Read(reader, m_iDeclinedOrdinal);
				item.Expires = NullableDate.Read(reader, m_iExpiresOrdinal);
				// This tests the sentinel set in the constructor. For example, with server version
				// 55 it stays -1 and the four qualifying-event properties are left as they are.
				if (m_iFirstQEIDOrdinal >= 0)
				{
					item.FirstQEID = NullableInt.Reader(reader, m_iFirstQEIDOrdinal);
					item.FirstQEDate = NullableDate.Read(reader, m_iFirstQEDateOrdinal);
					item.LastQEID = NullableInt.Reader(reader, m_iLastQEIDOrdinal);
					item.LastQEDate = NullableDate.Read(reader, m_iLastQEDateOrdinal);
				}
			}
		}

		/// <summary>
		/// Adds the EmployeeID column on top of the base COBRA columns.
		/// </summary>
		private class EmployeeCOBRAXOrdinals : EmployeeCOBRAOrdinals
		{	private int m_iEmployeeIDOrdinal;
			public EmployeeCOBRAXOrdinals(int serverVersion, IDataReader reader)
				: base(serverVersion, reader)
			{	m_iEmployeeIDOrdinal = reader.GetOrdinal("EmployeeID");
			}
			/// <summary>
			/// This is an overload, not an override: the parameter type picks which level runs, and
			/// each level calls its base explicitly.
			/// </summary>
			public void FillObjectFromReader(EmployeeCOBRAX item, IDataReader reader)
			{	base.FillObjectFromReader(item, reader);
				item.EmployeeID = reader.GetInt32(m_iEmployeeIDOrdinal);
			}
		}

		private class EmployeeCOBRASelectOrdinals : EmployeeCOBRAXOrdinals
		{	private int m_iEnrollmentOrdinal;
			private int m_iEmployeeOrdinal;
			public EmployeeCOBRASelectOrdinals(int serverVersion, IDataReader reader)
				: base(serverVersion, reader)
			{ m_iEnrollmentOrdinal = reader.GetOrdinal("Enrollment");
				m_iEmployeeOrdinal = reader.GetOrdinal("Employee");
			}
			/// <summary>
			/// The base fill runs first, then the two name strings. GetString throws on a null in
			/// either column.
			/// </summary>
			public void FillObjectFromReader(EmployeeCOBRASelect item, IDataReader reader)
			{	base.FillObjectFromReader(item, reader);
				item.Enrollment = reader.GetString(m_iEnrollmentOrdinal);
				item.Employee = reader.GetString(m_iEmployeeOrdinal);
			}
		}

		/// <summary>
		/// The EmployeeCOBRAX overloads take the employee ID from the item. The other overloads
		/// take it as an argument.
		/// </summary>
		public static void Update(SqlConnection openConnection, EmployeeCOBRAX item)
		{	int serverVersion;
			serverVersion = Company.GetServerVersion(openConnection);
			SqlCommand command;
			command = Data.CreateSqlCommand("spEmployeeCOBRAUpdate", openConnection);
			MyUpdate(serverVersion, command, item, item.EmployeeID);
		}

		public static void Update(SqlTransaction transaction, EmployeeCOBRA item, int employeeID)
		{	int serverVersion;
			serverVersion = Company.GetServerVersion(transaction);
			SqlCommand command;
			command = Data.CreateSqlCommand("spEmployeeCOBRAUpdate", transaction);
			MyUpdate(serverVersion, command, item, employeeID);
		}

		public static void Update(SqlConnection openConnection, EmployeeCOBRA item, int employeeID)
		{	int serverVersion;
			serverVersion = Company.GetServerVersion(openConnection);
			SqlCommand command;
			command = Data.CreateSqlCommand("spEmployeeCOBRAUpdate", openConnection);
			MyUpdate(serverVersion, command, item, employeeID);
		}

		public static void Update(SqlTransaction transaction, EmployeeCOBRAX item)
		{	int serverVersion;
			serverVersion = Company.GetServerVersion(transaction);
			SqlCommand command;
			command = Data.CreateSqlCommand("spEmployeeCOBRAUpdate", transaction);
			MyUpdate(serverVersion, command, item, item.EmployeeID);
		}

		private static void MyUpdate(int serverVersion, SqlCommand command, EmployeeCOBRA item, int employeeID)
		{
			SqlParameterCollection parameters;
			parameters = command.Parameters;
			item.FillParameters(serverVersion, parameters);
			parameters.Add("@employee_id", SqlDbType.Int).Value = employeeID;
			command.ExecuteNonQuery();
		}

		/// <summary>
		/// Both coverage lists delegate to ListItems.List with the same Coverage and CoverageID
		/// column names. They differ only in the stored procedure.
		/// </summary>
		public static WelleFen.IListItem[] ListHealthCoverages(SqlConnection openConnection)
		{	return ListItems.List(openConnection, "Coverage", "CoverageID", "spEmployeeCOBRAListHealthCoverage");
		}

		public static WelleFen.IListItem[] ListDentalCoverages(SqlConnection openConnection)
		{ return ListItems.List(openConnection, "Coverage", "CoverageID", "spEmployeeCOBRAListDentalCoverage");
		}
	}
}
