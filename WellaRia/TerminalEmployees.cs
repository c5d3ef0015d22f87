/*
 * Reads and writes employee terminal-sync rows through stored procedures, and checks the server
 * version from Company.GetServerVersion before every call. Below version 118, reads return a
 * placeholder or an empty array, and writes return without touching the database. Reads run a
 * stored procedure, build one TerminalEmployeeSelectOrdinals from the reader's columns and the
 * version, then fill one TerminalEmployeeSelect per row. Fingerprints are stored as a
 * BinaryFormatter-serialized string array in an image column; MyUpdateFingerprints writes them and
 * FillObjectFromReader reads them back through a binder. Each update has a transaction overload
 * and a connection overload that share one private helper, which adds parameters and executes.
 */
using System;
using System.IO;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

using WelleFen;

namespace WellaRia{
	/// <summary>
	/// Maps column names to reader ordinals once per result set, so every row of a list is filled
	/// by index, not by a name lookup per row.
	/// </summary>
	public class TerminalEmployeeSelectOrdinals
	{
		public TerminalEmployeeSelectOrdinals(IDataReader reader, int version)
		{			
			m_iPasswordOrdinal=reader.GetOrdinal("Terminal Password");
			m_iPIDCardNumberOrdinal=reader.GetOrdinal("PID Card Number");
			m_iFlagsOrdinal=reader.GetOrdinal("TerminalSyncFlags");
			m_iFlags2Ordinal=reader.GetOrdinal("TerminalSyncFlags2");
		
			m_iEnrolledTerminalsMaskOrdinal=reader.GetOrdinal("Enrolled Terminals Mask");
			m_iSyncStatusOrdinal=reader.GetOrdinal("Terminal Sync Status");
			m_iFingerprintsOrdinal=reader.GetOrdinal("Fingerprints Stream");

			m_iSyncStateMaskOrdinal=reader.GetOrdinal("Terminal Sync State Mask");

			m_iEmployeeIDOrdinal=reader.GetOrdinal("EmployeeID");
			m_iNameOrdinal=reader.GetOrdinal("Full Name");

			m_iLastSyncOrdinal=reader.GetOrdinal("Terminal Last Sync");

			// GetOrdinal throws when a column is absent. From version 228 the EmployeeNumberT
			// column is tried first, and if it is missing the catch falls back to Employee Number.
			if (version>=228)
			{
				try
				{
					m_iEmployeeNumberTOrdinal=reader.GetOrdinal("EmployeeNumberT");	
				}
				catch{m_iEmployeeNumberTOrdinal=reader.GetOrdinal("Employee Number");}
			}
			else
				m_iEmployeeNumberTOrdinal=reader.GetOrdinal("Employee Number");

			// Databases before version 163 have no Active Employee column, so -1 tells
			// FillObjectFromReader to default Active instead of reading it.
			if (version>=163)
				m_iActiveOrdinal=reader.GetOrdinal("Active Employee");
			else
				m_iActiveOrdinal=-1;	//mark as invalid
		}

		/// <summary>
		/// The reader must already be positioned on a row. Only the last-sync and fingerprints
		/// columns are checked for NULL; the typed getters on the other columns throw on a NULL
		/// value.
		/// </summary>
		public void FillObjectFromReader(TerminalEmployeeSelect employee, IDataReader reader)
		{
			employee.Password=reader.GetString(m_iPasswordOrdinal);
			employee.PIDCardNumber=reader.GetString(m_iPIDCardNumberOrdinal);
			
			try
			{
				// A flags value that is not a 32-bit integer is reported again with its column
				// type, value and ordinal. This error replaces the original exception.
				employee.Flags=(TerminalUserSyncFlagEnum)reader.GetInt32(m_iFlagsOrdinal);
			}
			catch
			{
				string	type=reader.GetDataTypeName(m_iFlagsOrdinal);
				string	val=reader.GetValue(m_iFlagsOrdinal).ToString();

				throw new ApplicationException("Could not read integer flags from type "+type+" value "+val+" column # "+m_iFlagsOrdinal);
			}

			employee.Flags2=(TerminalUserSyncFlag2Enum)reader.GetInt32(m_iFlags2Ordinal);
		
			employee.EnrolledTerminalsMask=reader.GetInt32(m_iEnrolledTerminalsMaskOrdinal);
			employee.SyncStatus=reader.GetString(m_iSyncStatusOrdinal);
			employee.SyncStateMask=(TerminalUserSyncStateMaskEnum)reader.GetInt32(m_iSyncStateMaskOrdinal);

			employee.EmployeeID=reader.GetInt32(m_iEmployeeIDOrdinal);
			employee.Name=reader.GetString(m_iNameOrdinal);
			employee.LastSync=NullableDate.Read(reader, m_iLastSyncOrdinal);
			employee.EmployeeNumberT=reader.GetString(m_iEmployeeNumberTOrdinal);
			
			if (m_iActiveOrdinal>=0)
				employee.Active=reader.GetBoolean(m_iActiveOrdinal);
			else
				employee.Active=true;		//default because this data is unknown

			// The empty default stays when the column is NULL, and also when the stream holds
			// something other than a string array, such as a single string.
			employee.Fingerprints=new string[0];			//default
			if (!reader.IsDBNull(m_iFingerprintsOrdinal))
			{
				object val=reader.GetValue(m_iFingerprintsOrdinal);
				MemoryStream ms = new MemoryStream((byte[])val);
				object obj;
				try
				{
					BinaryFormatter bf = new BinaryFormatter();
					bf.Binder=new FingerprintsBinder();
					obj=bf.Deserialize(ms);
				}
				finally
				{
					// The stream is disposed even when Deserialize throws. The exception still
					// propagates to the caller.
					ms.Dispose();
				}

			   if (obj is String[])
					employee.Fingerprints=(String[])obj;

			}
		}

		//only a string array may be read back from the fingerprints stream
		private sealed class FingerprintsBinder:SerializationBinder
		{
			/// <summary>
			/// Matches by type name only and ignores the assembly name. Any type other than string
			/// or string[] throws SerializationException, which ends FillObjectFromReader for that
			/// row.
			/// </summary>
			public override Type BindToType(string assemblyName, string typeName)
			{
				if (typeName==typeof(string[]).FullName)
					return typeof(string[]);
				if (typeName==typeof(string).FullName)
					return typeof(string);
				throw new SerializationException("Unexpected type in fingerprints stream: "+typeName);
			}
		}

		
		/// <summary>
		/// Column indexes resolved in the constructor. m_iActiveOrdinal is -1 when the database has
		/// no Active Employee column.
		/// </summary>
		private int m_iPasswordOrdinal;
		private int m_iPIDCardNumberOrdinal;
		
		private int m_iFlagsOrdinal;
		private int m_iFlags2Ordinal;

		private int m_iEnrolledTerminalsMaskOrdinal;
		private int m_iSyncStatusOrdinal;
		private int m_iFingerprintsOrdinal;
		private int m_iSyncStateMaskOrdinal;

		private int m_iEmployeeIDOrdinal;
		private int m_iNameOrdinal;

		private int m_iLastSyncOrdinal;

		private int m_iEmployeeNumberTOrdinal;
		private int m_iActiveOrdinal;
	}

	public class TerminalEmployees {
	
//-----------------------------------------------------
//TerminalEmployee select methods
//-----------------------------------------------------
		public static TerminalEmployeeSelect	Select(SqlConnection openConnection, int employeeID)
		{
			TerminalEmployeeSelect	employee;
			int	serverVersion=Company.GetServerVersion(openConnection);

			if (serverVersion<118)
			{
				employee=new TerminalEmployeeSelect();
				employee.EmployeeID=employeeID;
				employee.SyncStatus="Unsupported with current Db version";
				return employee;
			}

			// The using block disposes the reader on every return path, including the early null.
			using (IDataReader reader=Data.ExecuteCommandReturnReader(openConnection, "spEmployeeTerminalSelect", "@employee_id", employeeID))
			{
				if (reader.Read())
				{
					employee=new TerminalEmployeeSelect();
					TerminalEmployeeSelectOrdinals	orders=new TerminalEmployeeSelectOrdinals(reader, serverVersion);
					orders.FillObjectFromReader(employee, reader);
					return employee;
				}
				return null;
			}
		}
		
		/// <summary>
		/// Returns an empty array, not null, below version 118 or when no row comes back.
		/// </summary>
		public static TerminalEmployeeSelect[]	ListOutOfSync(SqlConnection openConnection)
		{
			int	serverVersion=Company.GetServerVersion(openConnection);

			if (serverVersion<118)
			{
				TerminalEmployeeSelect[]	employees=new TerminalEmployeeSelect[0];
				return employees;
			}

			// MyList reads the whole result set before the using block disposes the reader.
			using (IDataReader reader=Data.ExecuteCommandReturnReader(openConnection, "spEmployeeTerminalListOutOfSync"))
				return MyList(serverVersion, reader);
		}

		public static TerminalEmployeeSelect[]	ListAll(SqlConnection openConnection)
		{
			int	serverVersion=Company.GetServerVersion(openConnection);

			if (serverVersion<118)
			{
				TerminalEmployeeSelect[]	employees=new TerminalEmployeeSelect[0];
				return employees;
			}
			using (IDataReader reader=Data.ExecuteCommandReturnReader(openConnection, "spEmployeeTerminalListAll"))
				return MyList(serverVersion, reader);
		}

		/// <summary>
		/// The ordinals are built before the first Read because GetOrdinal needs only the result
		/// schema. An empty result set yields a zero-length array.
		/// </summary>
		private static TerminalEmployeeSelect[]	MyList(int iVersion, IDataReader oReader)
		{
			ArrayList	arrayList=new ArrayList();

			TerminalEmployeeSelectOrdinals	orders=new TerminalEmployeeSelectOrdinals(oReader, iVersion);

			while (oReader.Read())
			{
				TerminalEmployeeSelect	oEmployee=new TerminalEmployeeSelect();
				orders.FillObjectFromReader(oEmployee, oReader);
				arrayList.Add(oEmployee);
			}

			TerminalEmployeeSelect[]	result=(TerminalEmployeeSelect[])arrayList.ToArray(typeof(TerminalEmployeeSelect));
			return result;
		}

	        /// <summary>
	        /// Passes an empty array where the connection overload passes null.
	        /// MyUpdateFingerprints turns both into DBNull, so the two overloads store the same
	        /// value.
	        /// </summary>
	        public static void	DeleteFingerprints(SqlTransaction transaction, int employeeID)
	        {
			if (Company.GetServerVersion(transaction)<118)
				return;
				
			SqlCommand	command=Data.CreateSqlCommand("spEmployeeTerminalUpdateFPs", transaction);
			MyUpdateFingerprints(command, employeeID, new string[0]);
	        }

	        public static void	DeleteFingerprints(SqlConnection openConnection, int employeeID)
	        {
			if (Company.GetServerVersion(openConnection)<118)
				return;
			SqlCommand	command=Data.CreateSqlCommand("spEmployeeTerminalUpdateFPs", openConnection);
			MyUpdateFingerprints(command, employeeID, null);
	        }

	        public static void	UpdateFingerprints(SqlTransaction transaction, int employeeID, string[] fingerPrints)
	        {
			if (Company.GetServerVersion(transaction)<118)
				return;

			SqlCommand	command=Data.CreateSqlCommand("spEmployeeTerminalUpdateFPs", transaction);
			MyUpdateFingerprints(command, employeeID, fingerPrints);
	        }

	        public static void	UpdateFingerprints(SqlConnection openConnection, int employeeID, string[] fingerPrints)
	        {
			if (Company.GetServerVersion(openConnection)<118)
				return;

			SqlCommand	command=Data.CreateSqlCommand("spEmployeeTerminalUpdateFPs", openConnection);
			MyUpdateFingerprints(command, employeeID, fingerPrints);
	        }

		/// <summary>
		/// A null or empty array is stored as DBNull, and FillObjectFromReader reads that back as
		/// an empty array. A non-empty array is serialized with BinaryFormatter, the same format
		/// FillObjectFromReader deserializes.
		/// </summary>
		private static void	MyUpdateFingerprints(SqlCommand command, int employeeID, string[] fingerPrints)
		{
   	                SqlParameterCollection	parameters=command.Parameters;

	                parameters.Add("@employee_id", SqlDbType.Int).Value=employeeID;

			if (fingerPrints==null || fingerPrints.Length==0)
		                parameters.Add("@fingerprints_stream", SqlDbType.Image).Value=DBNull.Value;
			else
			{
				// The 1024-byte capacity is only a starting size; the stream grows as needed, and
				// ToArray returns just the bytes written.
				using (MemoryStream ms=new MemoryStream(1024))
				{
					BinaryFormatter bf=new BinaryFormatter();
					bf.Serialize(ms, fingerPrints);
					
				        parameters.Add("@fingerprints_stream", SqlDbType.Image).Value=ms.ToArray();
				}
			
			}

			command.ExecuteNonQuery();
		}

		public static void	UpdateCardNumber(SqlTransaction transaction, int employeeID, string cardNumber)
		{
			if (Company.GetServerVersion(transaction)<118)
				return;
			SqlCommand	command=Data.CreateSqlCommand("spEmployeeTerminalUpdateCardNumber", transaction);
		        MyUpdateCardNumber(command, employeeID, cardNumber);
		}

		public static void	UpdateCardNumber(SqlConnection openConnection, int employeeID, string cardNumber)
		{
			if (Company.GetServerVersion(openConnection)<118)
				return;
			SqlCommand	command=Data.CreateSqlCommand("spEmployeeTerminalUpdateCardNumber", openConnection);
		        MyUpdateCardNumber(command, employeeID, cardNumber);
		}

		private static void	MyUpdateCardNumber(SqlCommand command, int employeeID, string cardNumber)
		{
   	                SqlParameterCollection	parameters=command.Parameters;
		
	                parameters.Add("@employee_id", SqlDbType.Int).Value=employeeID;
		        parameters.Add("@card_number", SqlDbType.VarChar, 50).Value=cardNumber;

			command.ExecuteNonQuery();
		}

		/// <summary>
		/// The mask is sent as its integer value in one parameter.
		/// </summary>
		public static void	UpdateSyncState(SqlTransaction transaction, int employeeID, TerminalUserSyncStateMaskEnum syncState)
		{
			if (Company.GetServerVersion(transaction)<118)
				return;
			SqlCommand	command=Data.CreateSqlCommand("spEmployeeTerminalUpdateSyncState", transaction);
	                MyUpdateSyncState(command, employeeID, syncState);
		}

		public static void	UpdateSyncState(SqlConnection openConnection, int employeeID, TerminalUserSyncStateMaskEnum syncState)
		{
			if (Company.GetServerVersion(openConnection)<118)
				return;
			SqlCommand	command=Data.CreateSqlCommand("spEmployeeTerminalUpdateSyncState", openConnection);
	                MyUpdateSyncState(command, employeeID, syncState);
		}

		private static void	MyUpdateSyncState(SqlCommand command, int employeeID, TerminalUserSyncStateMaskEnum syncState)
		{
   	                SqlParameterCollection	parameters=command.Parameters;
		
	                parameters.Add("@employee_id", SqlDbType.Int).Value=employeeID;
		        parameters.Add("@sync_state_mask", SqlDbType.Int).Value=(int)syncState;

			command.ExecuteNonQuery();
		}

		/// <summary>
		/// Only the employee id is sent; no timestamp is supplied from this side.
		/// </summary>
		public static void	UpdateLastSync(SqlTransaction transaction, int employeeID)
		{
			if (Company.GetServerVersion(transaction)<118)
				return;
			SqlCommand	command=Data.CreateSqlCommand("spEmployeeTerminalUpdateLastSync", transaction);
	                MyUpdateLastSync(command, employeeID);
		}

		public static void	UpdateLastSync(SqlConnection openConnection, int employeeID)
		{
			if (Company.GetServerVersion(openConnection)<118)
				return;
			SqlCommand	command=Data.CreateSqlCommand("spEmployeeTerminalUpdateLastSync", openConnection);
	                MyUpdateLastSync(command, employeeID);
		}

		private static void	MyUpdateLastSync(SqlCommand command, int employeeID)
		{
   	                SqlParameterCollection	parameters=command.Parameters;
		
	                parameters.Add("@employee_id", SqlDbType.Int).Value=employeeID;

			command.ExecuteNonQuery();
		}


	}
}
