using System;
using System.Web;
using System.Data;
using System.Data.Odbc;
using System.IO;
using System.Collections;
using System.Diagnostics;
using System.Security;
using System.Security.Permissions;
using System.Security.Principal;
using System.DirectoryServices;
using System.Xml.XPath;
using System.Data.SqlClient;
using System.Runtime.InteropServices;
using System.Text;
using System.Data.OleDb;
namespace WelleFen
{
	/// <summary>
	/// A utility class to simplify working with ADO objects.
	/// </summary>
	public class Data
	{
		/// <summary>
		/// Determines whether the given value should be considered empty by the Framework.
		/// </summary>
		/// <remarks>
		/// Empty is true if the value is null, DBNull, an empty string, 0, or IApexBaseType.IsNull
		/// </remarks>
		public static bool IsValueEmpty(object o)
		{
			// The checks run in this order: null, DBNull, IApexBaseType, then the value types.
			// Only int and decimal zero count as empty; other numeric types such as long 0 or
			// double 0 return false.
			if(o == null)
				return true;
			if(DBNull.Value.Equals(o))
				return true;
			if(o is IApexBaseType)
				return ((IApexBaseType)o).IsNull;
			if(o is string)
				return ((string)o).Trim().Length == 0;
			if(o is int)
				return ((int)o) == 0;
			if(o is decimal)
				return ((decimal)o) == 0;
			return false;
		}
		public static int GetOrdinal(System.Data.IDataReader reader, string column, bool throwError)
		{
			// Any failure from the reader counts as "not found", not only a missing column.
			try
			{	return reader.GetOrdinal(column);
			}
			catch
			{	if(throwError) throw;
				// -1 is never a valid ordinal, so callers can test for it.
				return -1;
			}
		}
		/// <summary>
		/// The biggest Money value send to or from SQL server.
		/// </summary>
		public static decimal MaxMoney
		{	get
			{	return new decimal(-1,int.MaxValue,0,false,(byte)4);
			}
		}
		/// <summary>
		/// The biggest SmallMoney value send to or from SQL server.
		/// </summary>
		public static decimal MaxSmallMoney
		{	get
			{	return new decimal(int.MaxValue,0,0,false,(byte)4);
			}
		}
		/// <summary>
		/// Tests a connection
		/// </summary>
		/// <param name="closedConnection">A connection that is closed.</param>
		/// <param name="timeoutSecs">The connection timeout, in seconds.</param>
		/// <param name="dataBase">The name of the database.</param>
		/// <param name="server">The name of the server.</param>
		/// <param name="sqlLogin">The name of the SQL login.</param>
		/// <param name="password">The name of the password.</param>
		/// <returns>The connection string</returns>
		/// <remarks>
		/// If you pass in a connection that is open, this method will throw an exception. This method throws an exception
		/// (SqlException) if the credentials cannot open the database at the target server.
		/// </remarks>
		/// <exception cref="SqlException">The credentials cannot open the database at the target server.</exception>
		public static string TestConnection(SqlConnection closedConnection, int timeoutSecs, string dataBase, string server, string sqlLogin, string password)
		{
			// Doubled quotes and quoted values keep a semicolon or a quote in the login or
			// password from breaking the connection string. Server and database are not wrapped in
			// quotes, so only their quote characters are doubled.
			String connectionString = @"User ID=""" 
				+ sqlLogin.Replace(@"""",@"""""")
				+ @""";Password="""
				+ password.Replace(@"""",@"""""")
				+ @""";Data Source=" 
				+ server.Replace(@"""",@"""""")
				+ GetLibIfServerIsIPAddr(server)
				+ ";Initial Catalog=" 
				+ dataBase.Replace(@"""",@"""""")
				+ ";Connection Timeout=" 
				+ timeoutSecs;

			// Setting ConnectionString is allowed only while the connection is closed, which is
			// why an open connection throws here.
			closedConnection.ConnectionString = connectionString;
			Data.OpenConnection(closedConnection);
			// Opening alone is not taken as proof; a trivial query confirms that the login can run
			// commands in the database.
			Data.ExecuteSQL(closedConnection,"SELECT 0");
			closedConnection.Close();
			return connectionString;
		}
		/// <summary>
		/// Determines whether the given credentials are the current SQL user.
		/// </summary>
		/// <param name="connectionString">The connection string.</param>
		/// <param name="sqlLogin">The SQL login to test.</param>
		/// <returns>Whether sqlLogin is the current SQL user of the connection string.</returns>
		public static bool IsCurrentSQLUser(string connectionString, string sqlLogin)
		{	String userID = 
				@"User ID="""
				+ sqlLogin.Replace(@"""",@"""""")
				+ @""""
				;
			// The check is a case-insensitive substring test on the exact text that TestConnection
			// builds: User ID="login". A connection string formatted another way, for example
			// without the quotes, gives false.
			bool ret = -1 < connectionString.ToUpper().IndexOf(userID.ToUpper());
			return ret;
		}
		/// <summary>
		/// Executes a SQL string that is not a stored procedure.
		/// </summary>
		/// <param name="openConnection">An open connection object.</param>
		/// <param name="sql">The SQL to be executed.</param>
		public static void ExecuteSQL(SqlConnection openConnection, string sql)
		{
			SqlCommand cmd = openConnection.CreateCommand();
			cmd.CommandType = CommandType.Text;
			cmd.CommandText = sql;
			ExecuteNonQueryRetryDeadlock(cmd);
		}
		/// <summary>
		/// Tests a connection
		/// </summary>
		/// <param name="closedConnection">A connection that is closed.</param>
		/// <param name="timeoutSecs">The connection timeout, in seconds.</param>
		/// <param name="dataBase">The name of the database.</param>
		/// <param name="server">The name of the server.</param>
		/// <returns>The connection string</returns>
		/// <remarks>
		/// If you pass in a connection that is open, this method will throw an exception. This method throws an exception
		/// (SqlException) if the credentials cannot open the database at the target server.
		/// </remarks>
		/// <exception cref="SqlException">The credentials cannot open the database at the target server.</exception>
		public static string TestConnection(SqlConnection closedConnection, int timeoutSecs, string dataBase, string server)
		{
			// Uses Windows authentication, so no login or password appears in the string.
			String connectionString = @"Trusted_Connection=Yes;Integrated Security=SSPI;Data Source=" 
				+ server.Replace(@"""",@"""""")
				+ GetLibIfServerIsIPAddr(server)
				+ ";Initial Catalog=" 
				+ dataBase.Replace(@"""",@"""""")
				+ ";Connection Timeout=" 
				+ timeoutSecs;

			closedConnection.ConnectionString = connectionString;
			Data.OpenConnection(closedConnection);
			Data.ExecuteSQL(closedConnection,"SELECT 0");
			closedConnection.Close();
			return connectionString;
		}
		private static string GetLibIfServerIsIPAddr(string server)
		{
			if(!IsServerIPAddress(server))
				return "";
			// Sends IP-address servers through the TCP/IP network library instead of name
			// resolution.
			return ";Network Library=dbmssocn";
		}

		/// <summary>
		/// Determines if the given server value is an IP address.
		/// </summary>
		/// <remarks>
		/// Valid examples are '127.0.0.1' and '255.255.255.255'
		/// </remarks>
		public static bool IsServerIPAddress(string server)
		{
			int numDots = 0;
			bool valid = true;
			foreach(char ch in server.ToCharArray())
			{
				if(ch == '.')
				{
					numDots ++;
					if(numDots <= 3)
						continue;
					// A fourth dot ends the scan with valid still true. The dot-count check below
					// then rejects it.
					break;
				}
				if(false == Char.IsDigit(ch))
				{
					valid = false;
					break;
				}
			}
			if(valid)
				if(numDots != 3)
					valid = false;
			return valid;
		}
		/// <summary>
		/// A convenience method that creates a connection, sets up its connection string,
		/// and opens it.
		/// </summary>
		/// <param name="connectionString">The connection string to use.</param>
		public static SqlConnection OpenConnection(string connectionString)
		{	Debug.AssertIfNull(connectionString,"connectionString");
			SqlConnection ret = new SqlConnection(connectionString);
			Data.OpenConnection(ret);
			return ret;
		}
		/// <summary>
		/// A convenience method that opens the connection using Pooling=false if pooling fails to open the first time.
		/// </summary>
		/// <param name="closedConnection">The connection to open. May not be null.</param>
		public static void OpenConnection(SqlConnection closedConnection)
		{
			// Makes at most two attempts, since count starts at 1 and the loop stops at 3. Only a
			// timeout-type SqlException (number -2 or 17), a NullReferenceException or a thread
			// abort leads to a second try; any other SqlException is rethrown at once.
			Debug.AssertIfNull(closedConnection,"closedConnection");
			Exception lastException;
			int count = 1;
			do
			{
				lastException = null;
				try
				{	closedConnection.Open();
					// On success, break leaves the loop with lastException still null, so nothing
					// is thrown below.
					break;
				}
				catch(NullReferenceException nre)
				{
					lastException = nre;
					//It's not that the connection is null, the connection string was probably empty/null
				}
				catch(SqlException sqlex)
				{	if(sqlex.Number == -2 || sqlex.Number == 17)
					{	lastException = sqlex;
					}
					else 
						throw;
				}
				catch(System.Threading.ThreadAbortException tae)
				{	lastException = tae;
				}
				if(lastException != null)
				{
					// Closes the connection before changing ConnectionString. A half-opened
					// connection could otherwise refuse the change. Errors from Close are ignored
					// because the connection may never have opened.
					try
					{	closedConnection.Close();			
					}
					catch
					{
					}
					// Adds Pooling=false so the second try gets a fresh physical connection
					// instead of a pooled one. A match at index 0 also counts as not found, so a
					// string that begins with "pooling=" gets the suffix added as well.
					if(closedConnection.ConnectionString.ToLower().IndexOf("pooling=") <= 0)
						closedConnection.ConnectionString += ";Pooling=false";
					//try again, this time without connection pooling.
				}
				count++;
			} while(count < 3);
			// Reached with a non-null value only when both attempts failed; the error from the
			// last attempt is the one thrown.
			if(lastException != null)
				throw lastException;
		}

		/// <summary>
		/// A convenience method that creates a SqlCommand object
		/// </summary>
		/// <param name="SqlText">The SQlText</param>
		/// <param name="openConnection">The connection to use.</param>
		/// <returns></returns>
		public static SqlCommand CreateSqlCommandForCreate(string SqlText, SqlConnection openConnection)
		{	SqlCommand cmd = openConnection.CreateCommand();
			cmd.CommandType = CommandType.Text;
			cmd.CommandText = SqlText;
			// Commands get a five-minute timeout instead of the SqlClient default.
			cmd.CommandTimeout = 5*60;
			return cmd;
		}
		/// <summary>
		/// A convenience method that creates an OleDbCommand object that is a stored procedure.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="openConnection">The connection to use.</param>
		public static OleDbCommand CreateOleDbCommand(string storedProc, OleDbConnection openConnection)
		{	OleDbCommand cmd = openConnection.CreateCommand();
			cmd.CommandText = storedProc;
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandTimeout = 5*60;
			return cmd;			
		}
		/// <summary>
		/// A convenience method that creates an OleDbCommand object that is a stored procedure.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="transaction">The transaction to use. It must have a valid Connection.</param>
		public static OleDbCommand CreateOleDbCommand(string storedProc, OleDbTransaction transaction)
		{	OleDbCommand cmd = new OleDbCommand(storedProc,transaction.Connection,transaction);
			// The constructor has already set the text. The command type must still be changed,
			// because the default is Text.
			cmd.CommandText = storedProc;
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandTimeout = 5*60;
			return cmd;			
		}

		/// <summary>
		/// A convenience method that creates a SqlCommand object that is a stored procedure.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="openConnection">The connection to use.</param>
		public static SqlCommand CreateSqlCommand(string storedProc, SqlConnection openConnection)
		{	SqlCommand cmd = openConnection.CreateCommand();
			cmd.CommandText = storedProc;
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandTimeout = 5*60;
			return cmd;			
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand object that is a stored procedure.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="transaction">The transaction to use. It must have a valid Connection.</param>
		public static SqlCommand CreateSqlCommand(string storedProc, SqlTransaction transaction)
		{	SqlCommand cmd = new SqlCommand(storedProc, transaction.Connection, transaction);
			cmd.CommandText = storedProc;
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandTimeout = 5*60;
			return cmd;
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns its result, if any. 
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="openConnection">The connection to use.</param>
		public static void ExecuteCommand(SqlConnection openConnection, string storedProc
			)
		{	SqlCommand cmd = CreateSqlCommand(storedProc, openConnection);

			Data.ExecuteNonQueryRetryDeadlock(cmd);
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns its result, if any. 
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="transaction">The holder of the SqlConnection to make the command. You need something with a connection, so you shouldn't use a SqlConnection.</param>
		public static void ExecuteCommand(SqlTransaction transaction, string storedProc
			)
		{	SqlCommand cmd = CreateSqlCommand(storedProc, transaction);			
			Data.ExecuteNonQueryRetryDeadlock(cmd);
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns its result, if any. 
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="transaction">The holder of the SqlConnection to make the command. You need something with a connection, so you shouldn't use a SqlConnection.</param>
		/// <param name="paramIn">The bit parameter.</param>
		/// <param name="paramValue">The value of the bit parameter. Null may be passed. paramValue cannot be a string.</param>
		public static void ExecuteCommand(SqlTransaction transaction, string storedProc
			, string paramIn, bool paramValue)
		{	SqlCommand cmd = CreateSqlCommand(storedProc, transaction);			
			// A bool cannot be null, so DBNull is never sent through this overload.
			cmd.Parameters.Add(paramIn,SqlDbType.Bit).Value = paramValue;
			Data.ExecuteNonQueryRetryDeadlock(cmd);
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns its result, if any. 
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="openConnection">The connection to use.</param>
		/// <param name="paramIn">The bit parameter.</param>
		/// <param name="paramValue">The value of the bit parameter. Null may be passed. paramValue cannot be a string.</param>
		public static void ExecuteCommand(SqlConnection openConnection, string storedProc
			, string paramIn, bool paramValue)
		{	SqlCommand cmd = CreateSqlCommand(storedProc, openConnection);			
			cmd.Parameters.Add(paramIn,SqlDbType.Bit).Value = paramValue;
			Data.ExecuteNonQueryRetryDeadlock(cmd);
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns its result, if any. 
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="transaction">The holder of the SqlConnection to make the command. You need something with a connection, so you shouldn't use a SqlConnection.</param>
		/// <param name="paramIn">The int parameter.</param>
		/// <param name="paramValue">The value of the int parameter. Null may be passed.</param>
		public static void ExecuteCommand(SqlTransaction transaction, string storedProc
			, string paramIn, int paramValue)
		{	SqlCommand cmd = CreateSqlCommand(storedProc, transaction);			
			cmd.Parameters.Add(paramIn,SqlDbType.Int).Value = paramValue;
			Data.ExecuteNonQueryRetryDeadlock(cmd);
		}

		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns its result, if any. 
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="transaction">The holder of the SqlConnection to make the command. You need something with a connection, so you shouldn't use a SqlConnection.</param>
		/// <param name="paramIn">The long parameter.</param>
		/// <param name="paramValue">The value of the long parameter. Null may be passed.</param>
		public static void ExecuteCommand(SqlTransaction transaction, string storedProc
			, string paramIn, long paramValue)
		{	SqlCommand cmd = CreateSqlCommand(storedProc, transaction);			
			cmd.Parameters.Add(paramIn,SqlDbType.BigInt).Value = paramValue;
			Data.ExecuteNonQueryRetryDeadlock(cmd);
		}

		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns its result, if any. 
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="openConnection">The connection.</param>
		/// <param name="paramIn">The long parameter.</param>
		/// <param name="paramValue">The value of the long parameter. Null may be passed.</param>
		public static void ExecuteCommand(SqlConnection openConnection, string storedProc
			, string paramIn, long paramValue)
		{	SqlCommand cmd = CreateSqlCommand(storedProc, openConnection);			
			cmd.Parameters.Add(paramIn,SqlDbType.BigInt).Value = paramValue;
			Data.ExecuteNonQueryRetryDeadlock(cmd);
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns its result, if any. 
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="openConnection">The connection.</param>
		/// <param name="paramIn">The int parameter.</param>
		/// <param name="paramValue">The value of the int parameter. Null may be passed.</param>
		public static void ExecuteCommand(SqlConnection openConnection, string storedProc
			, string paramIn, int paramValue)
		{	SqlCommand cmd = CreateSqlCommand(storedProc, openConnection);			
			cmd.Parameters.Add(paramIn,SqlDbType.Int).Value = paramValue;
			Data.ExecuteNonQueryRetryDeadlock(cmd);
		}
		/// <summary>
		/// A convenience method that creates an OleDbCommand from a stored procedure, executes it, and returns its result, if any. 
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="openConnection">The connection.</param>
		/// <param name="paramIn">The int parameter.</param>
		/// <param name="paramValue">The value of the int parameter. Null may be passed.</param>
		public static void ExecuteCommand(OleDbConnection openConnection, string storedProc
			, string paramIn, int paramValue)
		{	OleDbCommand cmd = Data.CreateOleDbCommand(storedProc, openConnection);
			cmd.Parameters.Add(paramIn,OleDbType.Integer).Value = paramValue;
			cmd.ExecuteNonQuery();
		}
		/// <summary>
		/// A convenience method that creates an OleDbCommand from a stored procedure, executes it, and returns its result, if any. 
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="transaction">The transaction to use. It must have a valid Connection.</param>
		/// <param name="paramIn">The int parameter.</param>
		/// <param name="paramValue">The value of the int parameter. Null may be passed.</param>
		public static void ExecuteCommand(OleDbTransaction transaction, string storedProc
			, string paramIn, int paramValue)
		{	OleDbCommand cmd = Data.CreateOleDbCommand(storedProc, transaction);
			cmd.Parameters.Add(paramIn,OleDbType.Integer).Value = paramValue;
			cmd.ExecuteNonQuery();
		}

		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns its result, if any. 
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="transaction">The holder of the SqlConnection to make the command. You need something with a connection, so you shouldn't use a SqlConnection.</param>
		/// <param name="paramIn">The string parameter.</param>
		/// <param name="paramValue">The value of the string parameter. Null may be passed. This string cannot be more than 50 characters.</param>
		public static void ExecuteCommand(SqlTransaction transaction, string storedProc
			, string paramIn, string paramValue)
		{	SqlCommand cmd = CreateSqlCommand(storedProc, transaction);
			// SqlClient truncates a longer value to the 50 characters set here, so the procedure
			// never sees the rest.
			cmd.Parameters.Add(paramIn,SqlDbType.VarChar,50).Value = paramValue;
			Data.ExecuteNonQueryRetryDeadlock(cmd);
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns its result, if any. 
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="openConnection">The connection to use.</param>
		/// <param name="paramIn">The string parameter.</param>
		/// <param name="paramValue">The value of the string parameter. Null may be passed. This string cannot be more than 50 characters.</param>
		public static void ExecuteCommand(SqlConnection openConnection, string storedProc
			, string paramIn, string paramValue)
		{	SqlCommand cmd = CreateSqlCommand(storedProc, openConnection);
			cmd.Parameters.Add(paramIn,SqlDbType.VarChar,50).Value = paramValue;
			Data.ExecuteNonQueryRetryDeadlock(cmd);
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns its result, if any. 
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="openConnection">The connection to use.</param>
		/// <param name="paramIn1">The string parameter.</param>
		/// <param name="paramValue1">The value of the int parameter. Null may be passed. This string cannot be more than 50 characters.</param>
		/// <param name="paramIn2">The string parameter.</param>
		/// <param name="paramValue2">The value of the int parameter. Null may be passed. This string cannot be more than 50 characters.</param>
		/// <summary>
		public static void ExecuteCommand(SqlConnection openConnection, string storedProc
			, string paramIn1, string paramValue1, string paramIn2, string paramValue2)
		{	SqlCommand cmd = CreateSqlCommand(storedProc, openConnection);
			cmd.Parameters.Add(paramIn1,SqlDbType.VarChar,50).Value = paramValue1;
			cmd.Parameters.Add(paramIn2,SqlDbType.VarChar,50).Value = paramValue2;
			Data.ExecuteNonQueryRetryDeadlock(cmd);
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns its result, if any. 
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="openConnection">The connection to use.</param>
		/// <param name="paramIn1">The string parameter.</param>
		/// <param name="paramValue1">The value of the int parameter. Null may be passed. This string cannot be more than 50 characters.</param>
		/// <param name="paramIn2">The string parameter.</param>
		/// <param name="paramValue2">The value of the int parameter. Null may be passed. This string cannot be more than 50 characters.</param>
		/// <param name="paramIn3">The name of the bit parameter.</param>
		/// <param name="paramValue3">The value of the int parameter. Null may be passed.</param>
		/// <summary>
		public static void ExecuteCommand(SqlConnection openConnection, string storedProc
			, string paramIn1,	string paramValue1, string paramIn2, string paramValue2
			, string paramIn3, bool paramValue3)
		{	SqlCommand cmd = CreateSqlCommand(storedProc, openConnection);
			cmd.Parameters.Add(paramIn1,SqlDbType.VarChar,50).Value = paramValue1;
			cmd.Parameters.Add(paramIn2,SqlDbType.VarChar,50).Value = paramValue2;
			cmd.Parameters.Add(paramIn3,SqlDbType.Bit).Value = paramValue3;
			Data.ExecuteNonQueryRetryDeadlock(cmd);
		}


		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns its result, if any. 
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="openConnection">The connection to use.</param>
		/// <param name="paramIn1">The int parameter.</param>
		/// <param name="paramValue1">The value of the int parameter. Null may be passed. </param>
		/// <param name="paramIn2">The string parameter.</param>
		/// <param name="paramValue2">The value of the int parameter. Null may be passed. This string cannot be more than 50 characters.</param>
		/// <param name="paramIn3">The name of the bool parameter.</param>
		/// <param name="paramValue3">The value of the bool parameter. Null may be passed.</param>
		/// <summary>
		public static void ExecuteCommand(SqlConnection openConnection, string storedProc
			, string paramIn1,	int paramValue1, string paramIn2, string paramValue2
			, string paramIn3, bool paramValue3)
		{	SqlCommand cmd = CreateSqlCommand(storedProc, openConnection);
			cmd.Parameters.Add(paramIn1,SqlDbType.Int).Value = paramValue1;
			cmd.Parameters.Add(paramIn2,SqlDbType.VarChar,50).Value = paramValue2;
			cmd.Parameters.Add(paramIn3,SqlDbType.Bit).Value = paramValue3;
			Data.ExecuteNonQueryRetryDeadlock(cmd);
		}

		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns its result, if any. 
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="transaction">The holder of the SqlConnection to make the command. You need something with a connection, so you shouldn't use a SqlConnection.</param>
		/// <param name="paramIn1">The int parameter.</param>
		/// <param name="paramValue1">The value of the int parameter. Null may be passed. </param>
		/// <param name="paramIn2">The string parameter.</param>
		/// <param name="paramValue2">The value of the int parameter. Null may be passed. This string cannot be more than 50 characters.</param>
		/// <param name="paramIn3">The name of the bool parameter.</param>
		/// <param name="paramValue3">The value of the bool parameter. Null may be passed.</param>
		/// <summary>
		public static void ExecuteCommand(SqlTransaction transaction, string storedProc
			, string paramIn1,	int paramValue1, string paramIn2, string paramValue2
			, string paramIn3, bool paramValue3)
		{	SqlCommand cmd = CreateSqlCommand(storedProc, transaction);
			cmd.Parameters.Add(paramIn1,SqlDbType.Int).Value = paramValue1;
			cmd.Parameters.Add(paramIn2,SqlDbType.VarChar,50).Value = paramValue2;
			cmd.Parameters.Add(paramIn3,SqlDbType.Bit).Value = paramValue3;
			Data.ExecuteNonQueryRetryDeadlock(cmd);
		}

		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns its result, if any. 
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="transaction">The holder of the SqlConnection to make the command. You need something with a connection, so you shouldn't use a SqlConnection.</param>
		/// <param name="paramIn1">The int parameter.</param>
		/// <param name="paramValue1">The value of the int parameter. Null may be passed. </param>
		/// <param name="paramIn2">The bit parameter.</param>
		/// <param name="paramValue2">The value of the bit parameter. Null may be passed.</param>
		/// <summary>
		public static void ExecuteCommand(SqlTransaction transaction, string storedProc
			, string paramIn1, int paramValue1
			, string paramIn2, bool paramValue2)
		{	SqlCommand cmd = CreateSqlCommand(storedProc, transaction);
			cmd.Parameters.Add(paramIn1,SqlDbType.Int).Value = paramValue1;
			cmd.Parameters.Add(paramIn2,SqlDbType.Bit).Value = paramValue2;
			Data.ExecuteNonQueryRetryDeadlock(cmd);
		}

		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns its result, if any. 
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="openConnection">The connection to use.</param>
		/// <param name="paramIn1">The string parameter.</param>
		/// <param name="paramValue1">The value of the int parameter. Null may be passed. It cannot be more than 50 characters.</param>
		/// <param name="paramIn2">The bit parameter.</param>
		/// <param name="paramValue2">The value of the bit parameter. Null may be passed.</param>
		/// <summary>
		public static void ExecuteCommand(SqlConnection openConnection, string storedProc
			, string paramIn1, string paramValue1
			, string paramIn2, bool paramValue2)
		{	SqlCommand cmd = CreateSqlCommand(storedProc, openConnection);
			cmd.Parameters.Add(paramIn1,SqlDbType.VarChar,50).Value = paramValue1;
			cmd.Parameters.Add(paramIn2,SqlDbType.Bit).Value = paramValue2;
			Data.ExecuteNonQueryRetryDeadlock(cmd);
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns its result, if any. 
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="transaction">The holder of the SqlConnection to make the command. You need something with a connection, so you shouldn't use a SqlConnection.</param>
		/// <param name="paramIn1">The string parameter.</param>
		/// <param name="paramValue1">The value of the string parameter. Null may be passed. It cannot be more than 50 characters</param>
		/// <param name="paramIn2">The bit parameter.</param>
		/// <param name="paramValue2">The value of the bit parameter. Null may be passed.</param>
		/// <summary>
		public static void ExecuteCommand(SqlTransaction transaction, string storedProc
			, string paramIn1,	string paramValue1, string paramIn2, bool paramValue2)
		{	SqlCommand cmd = CreateSqlCommand(storedProc, transaction);
			cmd.Parameters.Add(paramIn1,SqlDbType.VarChar,50).Value = paramValue1;
			cmd.Parameters.Add(paramIn2,SqlDbType.Bit).Value = paramValue2;
			Data.ExecuteNonQueryRetryDeadlock(cmd);
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns its result, if any. 
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="transaction">The holder of the SqlConnection to make the command. You need something with a connection, so you shouldn't use a SqlConnection.</param>
		/// <param name="paramIn1">The string parameter.</param>
		/// <param name="paramValue1">The value of the int parameter. Null may be passed. This string cannot be more than 50 characters.</param>
		/// <param name="paramIn2">The string parameter.</param>
		/// <param name="paramValue2">The value of the int parameter. Null may be passed. This string cannot be more than 50 characters.</param>
		/// <param name="paramIn3">The name of the bit parameter.</param>
		/// <param name="paramValue3">The value of the int parameter. Null may be passed.</param>
		/// <summary>
		public static void ExecuteCommand(SqlTransaction transaction, string storedProc
			, string paramIn1,	string paramValue1, string paramIn2, string paramValue2
			, string paramIn3, bool paramValue3)
		{	SqlCommand cmd = CreateSqlCommand(storedProc, transaction);
			cmd.Parameters.Add(paramIn1,SqlDbType.VarChar,50).Value = paramValue1;
			cmd.Parameters.Add(paramIn2,SqlDbType.VarChar,50).Value = paramValue2;
			cmd.Parameters.Add(paramIn3,SqlDbType.Bit).Value = paramValue3;
			Data.ExecuteNonQueryRetryDeadlock(cmd);
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns its result, if any. 
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="transaction">The holder of the SqlConnection to make the command. You need something with a connection, so you shouldn't use a SqlConnection.</param>
		/// <param name="paramIn1">The int parameter.</param>
		/// <param name="paramValue1">The value of the int parameter. Null may be passed. It cannot be more than 50 characters.</param>
		/// <param name="paramIn2">The string parameter.</param>
		/// <param name="paramValue2">The value of the int parameter. Null may be passed. </param>
		/// <summary>
		public static void ExecuteCommand(SqlTransaction transaction, string storedProc
			, string paramIn1,	int paramValue1, string paramIn2, int paramValue2)
		{	SqlCommand cmd = CreateSqlCommand(storedProc, transaction);
			SqlParameterCollection colParms = cmd.Parameters;
			colParms.Add(paramIn1,SqlDbType.Int).Value = paramValue1;
			colParms.Add(paramIn2,SqlDbType.Int).Value = paramValue2;
			Data.ExecuteNonQueryRetryDeadlock(cmd);
		}

		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns its result, if any. 
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="transaction">The holder of the SqlConnection to make the command. You need something with a connection, so you shouldn't use a SqlConnection.</param>
		/// <param name="paramIn1">The int parameter.</param>
		/// <param name="paramValue1">The value of the int parameter. Null may be passed. It cannot be more than 50 characters.</param>
		/// <param name="paramIn2">The string parameter.</param>
		/// <param name="paramValue2">The value of the NullableInt parameter. </param>
		/// <summary>
		public static void ExecuteCommand(SqlTransaction transaction, string storedProc
			, string paramIn1,	int paramValue1, string paramIn2, NullableInt paramValue2)
		{	SqlCommand cmd = CreateSqlCommand(storedProc, transaction);
			SqlParameterCollection colParms = cmd.Parameters;
			colParms.Add(paramIn1,SqlDbType.Int).Value = paramValue1;
			// NullableInt.Value is passed through, so a null NullableInt must give a value
			// SqlClient accepts for Int, such as DBNull.
			colParms.Add(paramIn2,SqlDbType.Int).Value = paramValue2.Value;
			Data.ExecuteNonQueryRetryDeadlock(cmd);
		}

		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns its result, if any. 
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="openConnection">The connection to use.</param>
		/// <param name="paramIn1">The int parameter.</param>
		/// <param name="paramValue1">The value of the int parameter. Null may be passed. It cannot be more than 50 characters.</param>
		/// <param name="paramIn2">The string parameter.</param>
		/// <param name="paramValue2">The value of the int parameter. Null may be passed. </param>
		/// <summary>
		public static void ExecuteCommand(SqlConnection openConnection, string storedProc
			, string paramIn1,	int paramValue1, string paramIn2, int paramValue2)
		{	SqlCommand cmd = CreateSqlCommand(storedProc, openConnection);
			SqlParameterCollection colParms = cmd.Parameters;
			colParms.Add(paramIn1,SqlDbType.Int).Value = paramValue1;
			colParms.Add(paramIn2,SqlDbType.Int).Value = paramValue2;
			Data.ExecuteNonQueryRetryDeadlock(cmd);
		}

		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns its result, if any. 
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="openConnection">The connection to use.</param>
		/// <param name="paramIn1">The int parameter.</param>
		/// <param name="paramValue1">The value of the int parameter. Null may be passed. It cannot be more than 50 characters.</param>
		/// <param name="paramIn2">The string parameter.</param>
		/// <param name="paramValue2">The value of the NullableInt parameter. </param>
		/// <summary>
		public static void ExecuteCommand(SqlConnection openConnection, string storedProc
			, string paramIn1,	int paramValue1, string paramIn2, NullableInt paramValue2)
		{	SqlCommand cmd = CreateSqlCommand(storedProc, openConnection);
			SqlParameterCollection colParms = cmd.Parameters;
			colParms.Add(paramIn1,SqlDbType.Int).Value = paramValue1;
			colParms.Add(paramIn2,SqlDbType.Int).Value = paramValue2.Value;
			Data.ExecuteNonQueryRetryDeadlock(cmd);
		}

		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns its result, if any. 
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="openConnection">The connection to use.</param>
		/// <param name="paramIn1">The int parameter.</param>
		/// <param name="paramValue1">The value of the int parameter. Null may be passed. It cannot be more than 50 characters.</param>
		/// <param name="paramIn2">The string parameter.</param>
		/// <param name="paramValue2">The value of the int parameter. Null may be passed. It cannot be more than 50 characters.</param>
		/// <summary>
		public static void ExecuteCommand(SqlConnection openConnection, string storedProc
			, string paramIn1,	int paramValue1, string paramIn2, string paramValue2)
		{	SqlCommand cmd = CreateSqlCommand(storedProc, openConnection);
			SqlParameterCollection colParms = cmd.Parameters;
			colParms.Add(paramIn1,SqlDbType.Int).Value = paramValue1;
			colParms.Add(paramIn2,SqlDbType.VarChar,50).Value = paramValue2;
			Data.ExecuteNonQueryRetryDeadlock(cmd);
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns its result, if any. 
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="openConnection">The connection to use.</param>
		/// <param name="paramIn1">The int parameter.</param>
		/// <param name="paramValue1">The value of the int parameter. Null may be passed.</param>
		/// <param name="paramIn2">The string parameter.</param>
		/// <param name="length">The max length of the varchar string. Usually 50.</param>
		/// <param name="paramValue2">The value of the int parameter. Null may be passed. It cannot be more than length characters.</param>
		/// <summary>
		public static void ExecuteCommand(SqlConnection openConnection, string storedProc
			, string paramIn1,	int paramValue1, string paramIn2, int length, string paramValue2)
		{	SqlCommand cmd = CreateSqlCommand(storedProc, openConnection);
			SqlParameterCollection colParms = cmd.Parameters;
			colParms.Add(paramIn1,SqlDbType.Int).Value = paramValue1;
			// length sets the declared varchar size; longer values are cut to it.
			colParms.Add(paramIn2,SqlDbType.VarChar,length).Value = paramValue2;
			Data.ExecuteNonQueryRetryDeadlock(cmd);
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns its result, if any. 
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="transaction">The transaction to make the command for. Will use the same connection as the transaction.</param>
		/// <param name="paramIn1">The int parameter.</param>
		/// <param name="paramValue1">The value of the int parameter. Null may be passed.</param>
		/// <param name="paramIn2">The string parameter.</param>
		/// <param name="paramValue2">The value of the int parameter. Null may be passed. It cannot be more than 50 characters.</param>
		/// <summary>
		public static void ExecuteCommand(SqlTransaction transaction, string storedProc
			, string paramIn1,	int paramValue1, string paramIn2, string paramValue2)
		{	SqlCommand cmd = CreateSqlCommand(storedProc, transaction);

			SqlParameterCollection colParms = cmd.Parameters;
			colParms.Add(paramIn1,SqlDbType.Int).Value = paramValue1;
			colParms.Add(paramIn2,SqlDbType.VarChar,50).Value = paramValue2;
			Data.ExecuteNonQueryRetryDeadlock(cmd);
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns its result (an array of the integer returned by the first column of the result, if any). 
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="openConnection">The connection to use.</param>
		/// <returns>The result of the query.</returns>
		public static int[] ExecuteCommandReturnIntArray(SqlConnection openConnection, string storedProc
			)
		{	SqlCommand cmd = CreateSqlCommand(storedProc, openConnection);
			return MyExecuteCommandReturnIntArray(cmd);
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns its result (an array of the integer returned by the first column of the result, if any). 
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="command">The command to execute.</param>
		/// <returns>The result of the query.</returns>
		public static int[] ExecuteCommandReturnIntArray(SqlCommand command)
		{	ArrayList ar = new ArrayList();
			// The reader is disposed after all rows are read. GetInt32 throws on a null in column
			// 0 or on a non-int column.
			using(IDataReader reader = command.ExecuteReader())
				while(reader.Read())
				{	ar.Add(reader.GetInt32(0));
				}
			// An empty result gives an empty array, not null.
			return (int[]) ar.ToArray(typeof(int));			
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns its result (an array of the integer returned by the first column of the result, if any). 
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="openConnection">The connection to use.</param>
		/// <param name="paramIn1">The int parameter.</param>
		/// <param name="paramValue1">The value of the int parameter. Null may be passed.</param>
		/// <returns>The result of the query.</returns>
		public static int[] ExecuteCommandReturnIntArray(SqlConnection openConnection, string storedProc
			,	string paramIn1,	int paramValue1)
		{	SqlCommand cmd = CreateSqlCommand(storedProc, openConnection);
			cmd.Parameters.Add(paramIn1,SqlDbType.Int).Value = paramValue1;
			return MyExecuteCommandReturnIntArray(cmd);
		}
		/// <summary>
		/// Is the same as the public ExecuteCommandReturnIntArray(SqlCommand) and bypasses the
		/// deadlock retry.
		/// </summary>
		private static int[] MyExecuteCommandReturnIntArray(SqlCommand command)
		{	ArrayList ar = new ArrayList();
			using(IDataReader reader = command.ExecuteReader())
				while(reader.Read())
				{	ar.Add(reader.GetInt32(0));
				}
			return (int[]) ar.ToArray(typeof(int));			
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns its result -- an ArrayList -of the integer returned by the first column of the result, if any. 
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="openConnection">The connection to use.</param>
		/// <returns>The result of the query.</returns>
		public static System.Collections.ArrayList ExecuteCommandReturnArrayListOfInts(SqlConnection openConnection, string storedProc
			)
		{	SqlCommand cmd = CreateSqlCommand(storedProc, openConnection);
			return MyExecuteCommandReturnArrayList(cmd, SqlDbType.Int);
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns its result -- an ArrayList -of the integer returned by the first column of the result, if any. 
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="openConnection">The connection to use.</param>
		/// <param name="paramIn1">The int parameter.</param>
		/// <param name="paramValue1">The value of the int parameter. Null may be passed.</param>
		/// <returns>The result of the query.</returns>
		public static System.Collections.ArrayList ExecuteCommandReturnArrayListOfInts(SqlConnection openConnection, string storedProc
			,	string paramIn1,	int paramValue1)
		{	SqlCommand cmd = CreateSqlCommand(storedProc, openConnection);
			cmd.Parameters.Add(paramIn1,SqlDbType.Int).Value = paramValue1;
			return MyExecuteCommandReturnArrayList(cmd, SqlDbType.Int);
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns its result -- an ArrayList -of the integer returned by the first column of the result, if any. 
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="command">The command to execute.</param>
		/// <returns>The result of the query.</returns>
		private static ArrayList MyExecuteCommandReturnArrayList(SqlCommand command, SqlDbType type)
		{	ArrayList ar = new ArrayList();
			using(IDataReader reader = command.ExecuteReader())
				while(reader.Read())
				{	switch(type)
					{	case SqlDbType.Int: 
							ar.Add(reader.GetInt32(0));
							break;
						case SqlDbType.VarChar:
							ar.Add(reader.GetString(0));
							break;
						default:
							throw new ApplicationException("Unsupported type: " + type.ToString());
					}
				}
			return ar;			
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns its result, if any. 
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="openConnection">The connection to use.</param>
		/// <returns>The result of the query.</returns>
		public static string[] ExecuteCommandReturnStringArray(SqlConnection openConnection, string storedProc
			)
		{	SqlCommand cmd = CreateSqlCommand(storedProc, openConnection);
			return ExecuteCommandReturnStringArray(cmd);
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns its result, if any. 
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="openConnection">The connection to use.</param>
		/// <param name="param1">The int parameter.</param>
		/// <param name="arg1">The value of the int parameter. Null may be passed.</param>
		/// <returns>The result of the query.</returns>
		public static string[] ExecuteCommandReturnStringArray(SqlConnection openConnection, string storedProc
			, string param1, int arg1)
		{	SqlCommand cmd = CreateSqlCommand(storedProc, openConnection);
			cmd.Parameters.Add(param1,SqlDbType.Int).Value = arg1;
			return ExecuteCommandReturnStringArray(cmd);
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns its result, if any. 
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="command">A command that has already been created.</param>
		/// <returns>The result of the query.</returns>
		public static string[] ExecuteCommandReturnStringArray(SqlCommand command)
		{	ArrayList ar = new ArrayList();
			using(IDataReader reader = command.ExecuteReader())
				while(reader.Read())
				{	ar.Add(reader.GetString(0));
				}
			// GetString throws if column 0 holds a null.
			return (string[]) ar.ToArray(typeof(string));			
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns its result, if any. 
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="transaction">The transaction to use. It must have a valid Connection.</param>
		/// <param name="paramIn">The int parameter.</param>
		/// <param name="paramValue">The value of the int parameter. Null may be passed.</param>
		/// <returns>The result of the query.</returns>
		public static IDataReader ExecuteCommandReturnReader(SqlTransaction transaction, string storedProc
			, string paramIn, int paramValue
			)
		{	SqlCommand cmd = CreateSqlCommand(storedProc, transaction);
			cmd.Parameters.Add(paramIn,SqlDbType.Int).Value = paramValue;
			return Data.ExecuteReaderRetryDeadlock(cmd);
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns its result, if any. 
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="transaction">The transaction to use. It must have a valid Connection.</param>
		/// <param name="paramIn">The long parameter.</param>
		/// <param name="paramValue">The value of the long parameter. Null may be passed.</param>
		/// <returns>The result of the query.</returns>
		public static IDataReader ExecuteCommandReturnReader(SqlTransaction transaction, string storedProc
			, string paramIn, long paramValue
			)
		{	SqlCommand cmd = CreateSqlCommand(storedProc, transaction);
			cmd.Parameters.Add(paramIn,SqlDbType.BigInt).Value = paramValue;
			return Data.ExecuteReaderRetryDeadlock(cmd);
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns its result, if any. 
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="openConnection">The connection to use.</param>
		/// <param name="paramIn">The string parameter.</param>
		/// <param name="paramValue">The value of the string parameter. Null may be passed. It cannot be more than 50 characters.</param>
		/// <returns>The result of the query.</returns>
		public static IDataReader ExecuteCommandReturnReader(SqlConnection openConnection, string storedProc
			, string paramIn, string paramValue
			)
		{	SqlCommand cmd = CreateSqlCommand(storedProc, openConnection);
			cmd.Parameters.Add(paramIn,SqlDbType.VarChar,50).Value = paramValue;
			return Data.ExecuteReaderRetryDeadlock(cmd);
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand (a stored procedure) object from a stored procedure, executes it, and returns its result, if any. 
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="transaction">The transaction to use. It must have a valid Connection.</param>
		/// <param name="param1In">The name of the int parameter.</param>
		/// <param name="param1Value">The value of the int parameter. Null may be passed.</param>
		/// <param name="param2In">The name of the bool parameter.</param>
		/// <param name="param2Value">The value of the string parameter. Null may be passed. It cannot be more than 50 characters.</param>
		/// <returns>The result of the query.</returns>
		public static IDataReader ExecuteCommandReturnReader(SqlTransaction transaction, string storedProc
			, string param1In, int param1Value, string param2In, bool param2Value
			)
		{	SqlCommand cmd = CreateSqlCommand(storedProc, transaction);
			cmd.Parameters.Add(param1In,SqlDbType.Int).Value = param1Value;
			cmd.Parameters.Add(param2In,SqlDbType.Bit).Value = param2Value;
			return Data.ExecuteReaderRetryDeadlock(cmd);
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand (a stored procedure) object from a stored procedure, executes it, and returns its result, if any. 
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="transaction">The transaction to use. It must have a valid Connection.</param>
		/// <param name="param1In">The name of the int parameter.</param>
		/// <param name="param1Value">The value of the int parameter. Null may be passed.</param>
		/// <param name="param2In">The name of the nullable int parameter.</param>
		/// <param name="param2Value">The value of the nullable int parameter. Null may be passed.</param>
		/// <returns>The result of the query.</returns>
		public static IDataReader ExecuteCommandReturnReader(SqlTransaction transaction, string storedProc
			, string param1In, int param1Value, string param2In, NullableInt param2Value)
		{	SqlCommand cmd = CreateSqlCommand(storedProc, transaction);
			cmd.Parameters.Add(param1In,SqlDbType.Int).Value = param1Value;
			cmd.Parameters.Add(param2In,SqlDbType.Int).Value = param2Value.Value;
			return Data.ExecuteReaderRetryDeadlock(cmd);
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand (a stored procedure) object from a stored procedure, executes it, and returns its result, if any. 
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="openConnection">The connection to use.</param>
		/// <param name="param1In">The name of the int parameter.</param>
		/// <param name="param1Value">The value of the int parameter. Null may be passed.</param>
		/// <param name="param2In">The name of the nullable int parameter.</param>
		/// <param name="param2Value">The value of the nullable int parameter. Null may be passed.</param>
		/// <returns>The result of the query.</returns>
		public static IDataReader ExecuteCommandReturnReader(SqlConnection openConnection, string storedProc
			, string param1In, int param1Value, string param2In, NullableInt param2Value)
		{	SqlCommand cmd = CreateSqlCommand(storedProc, openConnection);
			cmd.Parameters.Add(param1In,SqlDbType.Int).Value = param1Value;
			cmd.Parameters.Add(param2In,SqlDbType.Int).Value = param2Value.Value;
			return Data.ExecuteReaderRetryDeadlock(cmd);
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns its result, if any. 
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="connection">The connection to use.</param>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="param1In">The string parameter.</param>
		/// <param name="param1Value">The value of the int parameter. Null may be passed. It cannot be more than 50 characters.</param>
		/// <param name="param2In">The string parameter.</param>
		/// <param name="param2Value">The value of the bit parameter. Null may be passed.</param>
		/// <returns>The result of the query.</returns>
		public static IDataReader ExecuteCommandReturnReader(SqlConnection connection, string storedProc
			, string param1In, int param1Value, string param2In, bool param2Value
			)
		{	SqlCommand cmd = CreateSqlCommand(storedProc, connection);
			cmd.Parameters.Add(param1In,SqlDbType.Int).Value = param1Value;
			cmd.Parameters.Add(param2In,SqlDbType.Bit).Value = param2Value;
			return Data.ExecuteReaderRetryDeadlock(cmd);
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns its result, if any. 
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="transaction">The transaction to use. It must have a valid Connection.</param>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="paramIn">The bit parameter.</param>
		/// <param name="paramValue">The value of the tristate parameter. Null may be passed.</param>
		/// <returns>The result of the query.</returns>
		public static IDataReader ExecuteCommandReturnReader(SqlTransaction transaction, string storedProc
			, string paramIn, TriState paramValue
			)
		{	SqlCommand cmd = CreateSqlCommand(storedProc, transaction);
			cmd.Parameters.Add(paramIn,SqlDbType.Bit).Value = paramValue.Value;
			return Data.ExecuteReaderRetryDeadlock(cmd);
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns its result, if any. 
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="openConnection">The connection to use.</param>
		/// <param name="paramIn1">The int parameter.</param>
		/// <param name="paramValue1">The value of the int parameter. Null may be passed.</param>
		/// <param name="paramIn2">The bit parameter.</param>
		/// <param name="paramValue2">The value of the tristate parameter. Null may be passed.</param>
		/// <returns>The result of the query.</returns>
		public static IDataReader ExecuteCommandReturnReader(SqlConnection openConnection, string storedProc
			, string paramIn1, int paramValue1
			, string paramIn2, TriState paramValue2
			)
		{	SqlCommand cmd = CreateSqlCommand(storedProc, openConnection);
			cmd.Parameters.Add(paramIn1,SqlDbType.Int).Value = paramValue1;
			cmd.Parameters.Add(paramIn2,SqlDbType.Bit).Value = paramValue2.Value;
			return Data.ExecuteReaderRetryDeadlock(cmd);
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns its result, if any. 
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="transaction">The transaction to use. It must have a valid Connection.</param>
		/// <param name="paramIn1">The int parameter.</param>
		/// <param name="paramValue1">The value of the int parameter. Null may be passed.</param>
		/// <param name="paramIn2">The bit parameter.</param>
		/// <param name="paramValue2">The value of the bit parameter. Null may be passed.</param>
		/// <returns>The result of the query.</returns>
		public static IDataReader ExecuteCommandReturnReader(SqlTransaction transaction, string storedProc
			, string paramIn1, int paramValue1
			, string paramIn2, TriState paramValue2
			)
		{	SqlCommand cmd = CreateSqlCommand(storedProc, transaction);
			cmd.Parameters.Add(paramIn1,SqlDbType.Int).Value = paramValue1;
			cmd.Parameters.Add(paramIn2,SqlDbType.Bit).Value = paramValue2.Value;
			return Data.ExecuteReaderRetryDeadlock(cmd);
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand (a stored procedure) object from a stored procedure, executes it, and returns its result, if any. 
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="transaction">The transaction to use. It must have a valid Connection.</param>
		/// <param name="paramIn">The bit parameter.</param>
		/// <param name="paramValue">The value of the bit parameter. Null may be passed.</param>
		/// <returns>The result of the query.</returns>
		public static IDataReader ExecuteCommandReturnReader(SqlTransaction transaction, string storedProc
			, string paramIn, bool paramValue
			)
		{	SqlCommand cmd = CreateSqlCommand(storedProc, transaction);
			cmd.Parameters.Add(paramIn,SqlDbType.Bit).Value = paramValue;
			return Data.ExecuteReaderRetryDeadlock(cmd);
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand (a stored procedure) object from a stored procedure, executes it, and returns its result, if any. 
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="openConnection">The connection to use.</param>
		/// <param name="paramIn">The bit parameter.</param>
		/// <param name="paramValue">The value of the bit parameter. Null may be passed.</param>
		/// <returns>The result of the query.</returns>
		public static IDataReader ExecuteCommandReturnReader(SqlConnection openConnection, string storedProc
			, string paramIn, bool paramValue
			)
		{	SqlCommand cmd = CreateSqlCommand(storedProc, openConnection);
			cmd.Parameters.Add(paramIn,SqlDbType.Bit).Value = paramValue;
			return Data.ExecuteReaderRetryDeadlock(cmd);
		}

		/// <summary>
		/// A convenience method that creates a SqlCommand (a stored procedure) object from a stored procedure, executes it, and returns its result, if any. 
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="transaction">The transaction to use. It must have a valid Connection.</param>
		/// <param name="paramIn">The int parameter.</param>
		/// <param name="paramValue">The value of the int parameter. Null may be passed.</param>
		/// <returns>The result of the query.</returns>
		public static IDataReader ExecuteCommandIntReturnReader(SqlTransaction transaction, string storedProc
			, string paramIn, object paramValue
			)
		{	SqlCommand cmd = CreateSqlCommand(storedProc, transaction);
			cmd.Parameters.Add(paramIn,SqlDbType.Int).Value = paramValue;
			return Data.ExecuteReaderRetryDeadlock(cmd);
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand (a stored procedure) object from a stored procedure, executes it, and returns its result, if any. 
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="openConnection">The connection to use.</param>
		/// <param name="param1">The bit parameter name.</param>
		/// <param name="value1">The value of the int parameter. Null may be passed.</param>
		/// <param name="param2">The int parameter name.</param>
		/// <param name="value2">The value of the int parameter. Null may be passed.</param>
		/// <returns>The result of the query.</returns>
		public static IDataReader ExecuteCommandBoolIntReturnReader(SqlConnection openConnection, string storedProc
			, string param1, object value1, string param2, object value2)
		{	SqlCommand cmd = CreateSqlCommand(storedProc, openConnection);
			SqlParameterCollection p = cmd.Parameters;
			p.Add(param1,SqlDbType.Bit).Value = value1;
			p.Add(param2,SqlDbType.Int).Value = value2;
			return Data.ExecuteReaderRetryDeadlock(cmd);
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand (a stored procedure) object from a stored procedure, executes it, and returns its result, if any. 
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="openConnection">The connection to use.</param>
		/// <param name="paramIn">The int parameter.</param>
		/// <param name="paramValue">The value of the int parameter. Null may be passed.</param>
		/// <returns>The result of the query.</returns>
		public static IDataReader ExecuteCommandIntReturnReader(SqlConnection openConnection, string storedProc
			, string paramIn, object paramValue
			)
		{	SqlCommand cmd = CreateSqlCommand(storedProc, openConnection);
			cmd.Parameters.Add(paramIn,SqlDbType.Int).Value = paramValue;
			return Data.ExecuteReaderRetryDeadlock(cmd);
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns its result, if any. 
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="openConnection">The connection to use.</param>
		/// <param name="paramIn">The int parameter.</param>
		/// <param name="paramValue">The value of the int parameter. Null may be passed.</param>
		/// <returns>The result of the query.</returns>
		public static IDataReader ExecuteCommandReturnReader(SqlConnection openConnection, string storedProc
			, string paramIn, int paramValue
			)
		{	SqlCommand cmd = CreateSqlCommand(storedProc, openConnection);
			cmd.Parameters.Add(paramIn,SqlDbType.Int).Value = paramValue;
			return Data.ExecuteReaderRetryDeadlock(cmd);
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns its result, if any. 
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="openConnection">The connection to use.</param>
		/// <param name="paramIn">The long parameter.</param>
		/// <param name="paramValue">The value of the long parameter. Null may be passed.</param>
		/// <returns>The result of the query.</returns>
		public static IDataReader ExecuteCommandReturnReader(SqlConnection openConnection, string storedProc
			, string paramIn, long paramValue
			)
		{	SqlCommand cmd = CreateSqlCommand(storedProc, openConnection);
			cmd.Parameters.Add(paramIn,SqlDbType.BigInt).Value = paramValue;
			return Data.ExecuteReaderRetryDeadlock(cmd);
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns its result, if any. 
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="openConnection">The connection to use.</param>
		/// <param name="paramIn">The nullable int parameter name.</param>
		/// <param name="paramValue">The value of the nullable int parameter. The returned System.Data.IDataReader uses this as a Null if paramValue.IsNull == true</param>
		/// <returns>The result of the query.</returns>
		public static IDataReader ExecuteCommandReturnReader(SqlConnection openConnection, string storedProc
			, string paramIn, NullableInt paramValue)
		{	SqlCommand cmd = CreateSqlCommand(storedProc, openConnection);
			cmd.Parameters.Add(paramIn,SqlDbType.Int).Value = paramValue.Value;
			return Data.ExecuteReaderRetryDeadlock(cmd);
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns its result, if any. 
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="openConnection">The connection to use.</param>
		/// <param name="paramIn">The name of the nullable int parameter.</param>
		/// <param name="paramValue">The value of the nullable int parameter. </param>
		/// <returns>The result of the query.</returns>
		public static IDataReader ExecuteCommandReturnReader(SqlConnection openConnection, string storedProc
			, string paramIn, TriState paramValue)
		{	SqlCommand cmd = CreateSqlCommand(storedProc, openConnection);
			// Sends the TriState value as an Int parameter, while the other TriState overloads use
			// Bit.
			cmd.Parameters.Add(paramIn,SqlDbType.Int).Value = paramValue.Value;
			return Data.ExecuteReaderRetryDeadlock(cmd);
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns its result, if any. 
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="openConnection">The connection to use.</param>
		/// <param name="paramIn1">The int parameter.</param>
		/// <param name="paramValue1">The value of the int parameter. Null may be passed.</param>
		/// <param name="paramIn2">The int parameter.</param>
		/// <param name="paramValue2">The value of the int parameter. Null may be passed.</param>
		/// <returns>The result of the query.</returns>
		public static IDataReader ExecuteCommandReturnReader(SqlConnection openConnection, string storedProc
			, string paramIn1, int paramValue1
			, string paramIn2, int paramValue2
			)
		{	SqlCommand cmd = CreateSqlCommand(storedProc, openConnection);
			cmd.Parameters.Add(paramIn1,SqlDbType.Int).Value = paramValue1;
			cmd.Parameters.Add(paramIn2,SqlDbType.Int).Value = paramValue2;
			return Data.ExecuteReaderRetryDeadlock(cmd);
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns its result, if any. 
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="openConnection">The connection to use.</param>
		/// <param name="paramIn1">The int parameter name.</param>
		/// <param name="paramValue1">The value of the int parameter. Null may be passed.</param>
		/// <param name="paramIn2">The DateTime parameter name.</param>
		/// <param name="paramValue2">The value of the DateTime parameter.</param>
		/// <param name="paramIn3">The DateTime parameter name.</param>
		/// <param name="paramValue3">The value of the DateTime parameter.</param>
		/// <returns>The result of the query.</returns>
		public static IDataReader ExecuteCommandReturnReader(SqlConnection openConnection, string storedProc
			, string paramIn1, int paramValue1,
				  string paramIn2, System.DateTime paramValue2,
			      string paramIn3, System.DateTime paramValue3)
		{	SqlCommand cmd = CreateSqlCommand(storedProc, openConnection);
			SqlParameterCollection p = cmd.Parameters;
			p.Add(paramIn1,SqlDbType.Int).Value = paramValue1;
			// Dates are clamped to the SQL datetime range before they are sent.
			Data.FillDateTimeParam(p,paramIn2,paramValue2);
			Data.FillDateTimeParam(p,paramIn3,paramValue3);
			return Data.ExecuteReaderRetryDeadlock(cmd);
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns its result, if any. 
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="openConnection">The connection to use.</param>
		/// <param name="paramIn1">The int parameter.</param>
		/// <param name="paramValue1">The value of the int parameter. Null may be passed.</param>
		/// <param name="paramIn2">The int parameter.</param>
		/// <param name="paramValue2">The value of the int parameter. Null may be passed.</param>
		/// <param name="paramIn3">The int parameter name.</param>
		/// <param name="paramValue3">The value of the int parameter. Null may be passed.</param>
		/// <returns>The result of the query.</returns>
		public static IDataReader ExecuteCommandReturnReader(SqlConnection openConnection, string storedProc
			, string paramIn1, int paramValue1
			, string paramIn2, int paramValue2
			, string paramIn3, int paramValue3
			)
		{	SqlCommand cmd = CreateSqlCommand(storedProc, openConnection);
			cmd.Parameters.Add(paramIn1,SqlDbType.Int).Value = paramValue1;
			cmd.Parameters.Add(paramIn2,SqlDbType.Int).Value = paramValue2;
			cmd.Parameters.Add(paramIn3,SqlDbType.Int).Value = paramValue3;
			return Data.ExecuteReaderRetryDeadlock(cmd);
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns its result, if any. 
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="openConnection">The connection to use.</param>
		/// <param name="paramIn1">The int parameter name.</param>
		/// <param name="paramValue1">The value of the int parameter. Null may be passed.</param>
		/// <param name="paramIn2">The int parameter.</param>
		/// <param name="paramValue2">The value of the int parameter. Null may be passed.</param>
		/// <param name="paramIn3">The NullableInt parameter name.</param>
		/// <param name="paramValue3">The value of the NullableInt parameter. </param>
		/// <returns>The result of the query.</returns>
		public static IDataReader ExecuteCommandReturnReader(SqlConnection openConnection, string storedProc
			, string paramIn1, int paramValue1
			, string paramIn2, int paramValue2
			, string paramIn3, NullableInt paramValue3)
		{	SqlCommand cmd = CreateSqlCommand(storedProc, openConnection);
			cmd.Parameters.Add(paramIn1,SqlDbType.Int).Value = paramValue1;
			cmd.Parameters.Add(paramIn2,SqlDbType.Int).Value = paramValue2;
			cmd.Parameters.Add(paramIn3,SqlDbType.Int).Value = paramValue3.Value;
			return Data.ExecuteReaderRetryDeadlock(cmd);
		}

		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns its result, if any. 
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="openConnection">The connection to use.</param>
		/// <returns>The result of the query.</returns>
		public static IDataReader ExecuteCommandReturnReader(SqlConnection openConnection, string storedProc
			)
		{	SqlCommand cmd = CreateSqlCommand(storedProc, openConnection);
			return Data.ExecuteReaderRetryDeadlock(cmd);
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns the specified output param value.
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="openConnection">The connection to use.</param>
		/// <param name="paramOut">The out paramter to return the value of after executing.</param>
		public static string ExecuteCommandReturnString(SqlConnection openConnection, string storedProc, string paramOut)
		{	return Data.ExecuteCommandReturnString(openConnection,storedProc,paramOut,50);
		}

		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns the specified output param value.
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="openConnection">The connection to use.</param>
		/// <param name="paramOut">The out paramter to return the value of after executing.</param>
		public static string ExecuteCommandReturnString(SqlConnection openConnection, string storedProc, string paramOut, int size)
		{	SqlCommand cmd = CreateSqlCommand(storedProc,openConnection);
			// An output varchar must declare a size, or the returned text cannot be read back; the
			// overloads without a size use 50.
			SqlParameter param = cmd.Parameters.Add(paramOut,SqlDbType.VarChar,size);
			param.Direction = ParameterDirection.Output;
			try
			{	Data.ExecuteNonQueryRetryDeadlock(cmd);
				// The cast throws if the procedure leaves the output null. That error is wrapped
				// below like any other.
				return (string)param.Value;
			}
			catch(Exception ex)
			{	throw new ApplicationException(Debug.AddDescriptionToException(cmd,ex),ex);
			}
		}

		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns the specified output param value.
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="openConnection">The connection to use.</param>
		/// <param name="paramIn">The input parameter.</param>
		/// <param name="p_iInput">The value of the input paramter</param>
		/// <param name="paramOut">The out paramter to return the value of after executing.</param>
		public static string ExecuteCommandReturnString(SqlConnection openConnection, string storedProc, string paramIn, int p_iInput, string paramOut)
		{	return Data.ExecuteCommandReturnString(openConnection,storedProc,paramIn,p_iInput,paramOut,50);
		}

		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns the specified output param value.
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="openConnection">The connection to use.</param>
		/// <param name="paramIn">The input parameter.</param>
		/// <param name="p_iInput">The value of the input paramter</param>
		/// <param name="paramOut">The out paramter to return the value of after executing.</param>
		public static string ExecuteCommandReturnString(SqlConnection openConnection, string storedProc, string paramIn, int p_iInput, string paramOut, int size)
		{	SqlCommand cmd = CreateSqlCommand(storedProc,openConnection);
			cmd.Parameters.Add(paramIn,SqlDbType.Int).Value = p_iInput;
			SqlParameter param = cmd.Parameters.Add(paramOut,SqlDbType.VarChar,size);
			param.Direction = ParameterDirection.Output;
			try
			{	Data.ExecuteNonQueryRetryDeadlock(cmd);
				return (string)param.Value;
			}
			catch(Exception ex)
			{	throw new ApplicationException(Debug.AddDescriptionToException(cmd,ex),ex);
			}

		}
		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns the specified output param value.
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="openConnection">The connection.</param>
		/// <param name="paramIn1">The name of the first input parameter.</param>
		/// <param name="value1">The value of the first input parameter.</param>
		/// <param name="paramIn2">The name of the first input parameter.</param>
		/// <param name="value2">The value of the first input parameter.</param>
		/// <param name="paramOut">The out paramter to return the value of after executing.</param>
		public static string ExecuteCommandReturnString(SqlConnection openConnection, string storedProc
			,string paramIn1, int value1,
			string paramIn2, int value2,
			string paramOut)
		{	return Data.ExecuteCommandReturnString(openConnection, storedProc
				, paramIn1, value1,
				  paramIn2, value2,
				  paramOut, 50);
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns the specified output param value.
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="openConnection">The connection.</param>
		/// <param name="paramIn1">The name of the first input parameter.</param>
		/// <param name="value1">The value of the first input parameter.</param>
		/// <param name="paramIn2">The name of the second input parameter.</param>
		/// <param name="value2">The value of the second input parameter.</param>
		/// <param name="paramOut">The out paramter to return the value of after executing.</param>
		public static string ExecuteCommandReturnString(SqlConnection openConnection, string storedProc
			,string paramIn1, int value1,
				string paramIn2, int value2,
				string paramOut, int size)
		{	SqlCommand cmd = CreateSqlCommand(storedProc,openConnection);
			cmd.Parameters.Add(paramIn1,SqlDbType.Int).Value = value1;
			cmd.Parameters.Add(paramIn2,SqlDbType.Int).Value = value2;
			SqlParameter param = cmd.Parameters.Add(paramOut,SqlDbType.VarChar,size);
			param.Direction = ParameterDirection.Output;
			// Unlike the overload above, an error here reaches the caller unwrapped.
			Data.ExecuteNonQueryRetryDeadlock(cmd);
			return (string)param.Value;
		}

		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns the specified output param value.
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="openConnection">The connection to use.</param>
		/// <param name="paramOut">The out paramter to return the value of after executing.</param>
		public static int ExecuteCommandReturnInt(SqlConnection openConnection, string storedProc, string paramOut)
		{	return ExecuteCommandReturnInt(Data.CreateSqlCommand(storedProc,openConnection),storedProc,paramOut);
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand (a stored procedure) object the stored procedure in the transaction, executes it, and returns its result, if any. 
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="transaction">The transaction to use. It must have a valid Connection.</param>
		/// <param name="paramOut">The out paramter to return the value of after executing.</param>
		public static int ExecuteCommandReturnInt(SqlTransaction transaction, string storedProc, string paramOut)
		{	return ExecuteCommandReturnInt(Data.CreateSqlCommand(storedProc,transaction),storedProc,paramOut);
		}
		/// <summary>
		/// Calls ExecuteNonQuery directly, so a deadlock here is not retried. The cast throws if
		/// the output is null.
		/// </summary>
		private static int ExecuteCommandReturnInt(SqlCommand command, string storedProc, string paramOut)
		{	SqlParameter returnValue = command.Parameters.Add(paramOut,SqlDbType.Int);
			returnValue.Direction = ParameterDirection.Output;
			command.ExecuteNonQuery();
			return (int)(returnValue.Value);
		}

		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns the specified output param value.
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="openConnection">The connection to use.</param>
		/// <param name="paramIn">The name of the input parameter</param>
		/// <param name="paramInValue">The value of the input paramter</param>
		/// <param name="paramOut">The out paramter to return the value of after executing.</param>
		public static int ExecuteCommandReturnInt(SqlConnection openConnection, string storedProc, string paramIn, string paramInValue, string paramOut)
		{	return ExecuteCommandReturnInt(Data.CreateSqlCommand(storedProc,openConnection),storedProc,paramIn,paramInValue,paramOut);
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand (a stored procedure) object the stored procedure in the transaction, executes it, and returns its result, if any. 
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="transaction">The transaction to use. It must have a valid Connection.</param>
		/// <param name="paramIn">The name of the input parameter</param>
		/// <param name="paramInValue">The value of the input paramter</param>
		/// <param name="paramOut">The out paramter to return the value of after executing.</param>
		public static int ExecuteCommandReturnInt(SqlTransaction transaction, string storedProc, string paramIn, string paramInValue, string paramOut)
		{	return ExecuteCommandReturnInt(Data.CreateSqlCommand(storedProc,transaction),storedProc,paramIn,paramInValue,paramOut);
		}
		private static int ExecuteCommandReturnInt(SqlCommand command, string storedProc, string paramIn, string paramInValue, string paramOut)
		{	SqlParameterCollection p = command.Parameters;
			p.Add(paramIn,SqlDbType.VarChar,50).Value = paramInValue;
			SqlParameter returnValue = p.Add(paramOut,SqlDbType.Int);
			returnValue.Direction = ParameterDirection.Output;
			command.ExecuteNonQuery();
			return (int)(returnValue.Value);
		}

		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns the specified output param value.
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="openConnection">The connection to use.</param>
		/// <param name="paramIn">The name of the input parameter</param>
		/// <param name="paramInValue">The value of the input paramter</param>
		/// <param name="paramOut">The out paramter to return the value of after executing.</param>
		public static int ExecuteCommandReturnInt(SqlConnection openConnection, string storedProc, string paramIn, NullableInt paramInValue, string paramOut)
		{	return ExecuteCommandReturnInt(Data.CreateSqlCommand(storedProc,openConnection),storedProc,paramIn,paramInValue,paramOut);
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand (a stored procedure) object the stored procedure in the transaction, executes it, and returns its result, if any. 
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="transaction">The transaction to use. It must have a valid Connection.</param>
		/// <param name="paramIn">The name of the input parameter</param>
		/// <param name="paramInValue">The value of the input paramter</param>
		/// <param name="paramOut">The out paramter to return the value of after executing.</param>
		public static int ExecuteCommandReturnInt(SqlTransaction transaction, string storedProc, string paramIn, NullableInt paramInValue, string paramOut)
		{	return ExecuteCommandReturnInt(Data.CreateSqlCommand(storedProc,transaction),storedProc,paramIn,paramInValue,paramOut);
		}

		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns the specified output param value.
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="openConnection">The connection to use.</param>
		/// <param name="paramIn">The name of the input parameter.</param>
		/// <param name="paramInValue">The value of the input paramter.</param>
		/// <param name="paramOut">The out paramter to return the value of after executing.</param>
		public static int ExecuteCommandReturnInt(SqlConnection openConnection, string storedProc, string paramIn, int paramInValue, string paramOut)
		{	return ExecuteCommandReturnInt(Data.CreateSqlCommand(storedProc,openConnection),storedProc,paramIn,NullableInt.Int(paramInValue),paramOut);
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand (a stored procedure) object the stored procedure in the transaction, executes it, and returns its result, if any. 
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="transaction">The transaction to use. It must have a valid Connection.</param>
		/// <param name="paramIn">The name of the input parameter</param>
		/// <param name="paramInValue">The value of the input paramter</param>
		/// <param name="paramOut">The out paramter to return the value of after executing.</param>
		public static int ExecuteCommandReturnInt(SqlTransaction transaction, string storedProc, string paramIn, int paramInValue, string paramOut)
		{	return ExecuteCommandReturnInt(Data.CreateSqlCommand(storedProc,transaction),storedProc,paramIn,NullableInt.Int(paramInValue),paramOut);
		}
		private static int ExecuteCommandReturnInt(SqlCommand command, string storedProc, string paramIn, NullableInt paramInValue, string paramOut)
		{	SqlParameterCollection p = command.Parameters;
			p.Add(paramIn,SqlDbType.Int).Value = paramInValue.Value;
			SqlParameter returnValue = p.Add(paramOut,SqlDbType.Int);
			returnValue.Direction = ParameterDirection.Output;
			command.ExecuteNonQuery();
			return (int)(returnValue.Value);
		}

		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns the specified output param value.
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="openConnection">The connection to use.</param>
		/// <param name="paramIn1">The name of the input parameter</param>
		/// <param name="paramValue1">The value of the input paramter</param>
		/// <param name="paramOut">The out paramter to return the value of after executing.</param>
		public static System.DateTime ExecuteCommandReturnDateTime(SqlConnection openConnection, string storedProc
			, string paramIn1, int paramValue1, 
			string paramOut)
		{	SqlCommand cmd = Data.CreateSqlCommand(storedProc,openConnection);
			SqlParameterCollection p = cmd.Parameters;
			p.Add(paramIn1,SqlDbType.Int).Value = paramValue1;
			SqlParameter returnValue = p.Add(paramOut,SqlDbType.DateTime);
			returnValue.Direction = ParameterDirection.Output;
			Data.ExecuteNonQueryRetryDeadlock(cmd);
			// The cast throws if the procedure returns a null date;
			// ExecuteCommandReturnNullableDate is the variant that accepts null.
			return (System.DateTime)returnValue.Value;
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns the specified output param value.
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="openConnection">The connection to use.</param>
		/// <param name="paramIn1">The name of the input parameter</param>
		/// <param name="paramValue1">The value of the input paramter</param>
		/// <param name="paramOut">The out paramter to return the value of after executing.</param>
		public static NullableDate ExecuteCommandReturnNullableDate(SqlConnection openConnection, string storedProc
			, string paramIn1, int paramValue1, 
			string paramOut)
		{	SqlCommand cmd = Data.CreateSqlCommand(storedProc,openConnection);
			SqlParameterCollection p = cmd.Parameters;
			p.Add(paramIn1,SqlDbType.Int).Value = paramValue1;
			SqlParameter returnValue = p.Add(paramOut,SqlDbType.DateTime);
			returnValue.Direction = ParameterDirection.Output;
			Data.ExecuteNonQueryRetryDeadlock(cmd);
			return new NullableDate(returnValue.Value);
		}


		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns the specified output param value.
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="transaction">The transaction to make the SqlCommand object from.</param>
		/// <param name="paramIn1">The name of the first input parameter</param>
		/// <param name="paramValue1">The value of the first input paramter</param>
		/// <param name="paramIn2">The name of the second input parameter</param>
		/// <param name="paramValue2">The value of the second input paramter</param>
		/// <param name="paramOut">The name of the output paramter to return the value of after executing.</param>
		public static int ExecuteCommandReturnInt(SqlTransaction transaction, string storedProc
			, string paramIn1, int paramValue1,
					  string paramIn2, string paramValue2,
					  string paramOut)
		{	SqlCommand cmd = Data.CreateSqlCommand(storedProc,transaction);
			return Data.ExecuteCommandReturnInt( cmd
				, paramIn1, paramValue1
					, paramIn2, paramValue2
					, paramOut);
		}

		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns the specified output param value.
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="openConnection">The connection to use.</param>
		/// <param name="paramIn1">The name of the first input parameter</param>
		/// <param name="paramValue1">The value of the first input paramter</param>
		/// <param name="paramIn2">The name of the second input parameter</param>
		/// <param name="paramValue2">The value of the second input paramter</param>
		/// <param name="paramOut">The name of the output paramter to return the value of after executing.</param>
		public static int ExecuteCommandReturnInt(SqlConnection openConnection, string storedProc
			, string paramIn1, int paramValue1,
			string paramIn2, string paramValue2,
			string paramOut)
		{	SqlCommand cmd = Data.CreateSqlCommand(storedProc,openConnection);
			return Data.ExecuteCommandReturnInt( cmd
				, paramIn1, paramValue1
				, paramIn2, paramValue2
				, paramOut);
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns the specified output param value.
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="command">The command to execute.</param>
		/// <param name="paramIn1">The name of the first input parameter</param>
		/// <param name="paramValue1">The value of the first input paramter</param>
		/// <param name="paramIn2">The name of the second input parameter</param>
		/// <param name="paramValue2">The value of the second input paramter</param>
		/// <param name="paramOut">The name of the output paramter to return the value of after executing.</param>
		public static int ExecuteCommandReturnInt(SqlCommand command
			, string paramIn1, int paramValue1,
			string paramIn2, string paramValue2,
			string paramOut)
		{	SqlParameterCollection p = command.Parameters;
			p.Add(paramIn1,SqlDbType.Int).Value = paramValue1;
			p.Add(paramIn2,SqlDbType.VarChar,50).Value = paramValue2;
			SqlParameter returnValue = p.Add(paramOut,SqlDbType.Int);
			returnValue.Direction = ParameterDirection.Output;
			command.ExecuteNonQuery();
			// Runs without the deadlock retry, unlike most of the overloads that build their own
			// command.
			return (int)(returnValue.Value);
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns the specified output param value.
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="openConnection">The connection to use.</param>
		/// <param name="paramIn1">The name of the first input parameter</param>
		/// <param name="paramValue1">The value of the first input paramter</param>
		/// <param name="paramIn2">The name of the second input parameter</param>
		/// <param name="paramValue2">The value of the second input paramter</param>
		/// <param name="paramIn3">The name of the third input parameter</param>
		/// <param name="paramValue3">The value of the third input paramter</param>
		/// <param name="paramOut">The name of the out paramter to return the value of after executing.</param>
		public static int ExecuteCommandReturnInt(SqlConnection openConnection, string storedProc
			, string paramIn1, int paramValue1,
			string paramIn2, string paramValue2,
			string paramIn3, bool paramValue3,
			string paramOut)
		{	SqlCommand cmd = Data.CreateSqlCommand(storedProc,openConnection);
			SqlParameterCollection p = cmd.Parameters;
			p.Add(paramIn1,SqlDbType.Int).Value = paramValue1;
			p.Add(paramIn2,SqlDbType.VarChar,50).Value = paramValue2;
			p.Add(paramIn3,SqlDbType.Bit).Value = paramValue3;
			SqlParameter returnValue = p.Add(paramOut,SqlDbType.Int);
			returnValue.Direction = ParameterDirection.Output;
			Data.ExecuteNonQueryRetryDeadlock(cmd);
			return (int)(returnValue.Value);
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns the specified output param value.
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="openConnection">The connection to use.</param>
		/// <param name="paramIn1">The name of the first input parameter</param>
		/// <param name="paramValue1">The value of the first input paramter</param>
		/// <param name="paramIn2">The name of the second input parameter</param>
		/// <param name="paramValue2">The value of the second input paramter</param>
		/// <param name="paramOut">The name of the out paramter to return the value of after executing.</param>
		public static int ExecuteCommandReturnInt(SqlConnection openConnection, string storedProc
			, string paramIn1, string paramValue1,
			string paramIn2, bool paramValue2,
			string paramOut)
		{	SqlCommand cmd = Data.CreateSqlCommand(storedProc,openConnection);
			SqlParameterCollection p = cmd.Parameters;
			p.Add(paramIn1,SqlDbType.VarChar,50).Value = paramValue1;
			p.Add(paramIn2,SqlDbType.Bit).Value = paramValue2;
			SqlParameter returnValue = p.Add(paramOut,SqlDbType.Int);
			returnValue.Direction = ParameterDirection.Output;
			Data.ExecuteNonQueryRetryDeadlock(cmd);
			return (int)(returnValue.Value);
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns the specified output param value.
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="transaction">The transaction to use to make the SqlCommand object.</param>
		/// <param name="paramIn1">The name of the first input parameter</param>
		/// <param name="paramValue1">The value of the first input paramter</param>
		/// <param name="paramIn2">The name of the second input parameter</param>
		/// <param name="paramValue2">The value of the second input paramter</param>
		/// <param name="paramOut">The name of the out paramter to return the value of after executing.</param>
		public static int ExecuteCommandReturnInt(SqlTransaction transaction, string storedProc
			, string paramIn1, string paramValue1,
			string paramIn2, bool paramValue2,
			string paramOut)
		{	SqlCommand cmd = Data.CreateSqlCommand(storedProc,transaction);
			SqlParameterCollection p = cmd.Parameters;
			p.Add(paramIn1,SqlDbType.VarChar,50).Value = paramValue1;
			p.Add(paramIn2,SqlDbType.Bit).Value = paramValue2;
			SqlParameter returnValue = p.Add(paramOut,SqlDbType.Int);
			returnValue.Direction = ParameterDirection.Output;
			Data.ExecuteNonQueryRetryDeadlock(cmd);
			return (int)(returnValue.Value);
		}

		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns the specified output param value.
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="openConnection">The connection to use.</param>
		/// <param name="paramIn">The name of the input parameter.</param>
		/// <param name="paramInValue">The value of the nullable bit paramter.</param>
		/// <param name="paramOut">The out paramter to return the value of after executing.</param>
		public static int ExecuteCommandBitReturnInt(SqlConnection openConnection, string storedProc, string paramIn, object paramInValue, string paramOut)
		{	SqlCommand cmd = CreateSqlCommand(storedProc,openConnection);
			SqlParameterCollection p = cmd.Parameters;
			p.Add(paramIn,SqlDbType.Bit).Value = paramInValue;
			SqlParameter returnValue = p.Add(paramOut,SqlDbType.Int);
			returnValue.Direction = ParameterDirection.Output;
			Data.ExecuteNonQueryRetryDeadlock(cmd);
			return (int)(returnValue.Value);
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns the specified output param value.
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="openConnection">The connection to use.</param>
		/// <param name="paramIn">The name of the input parameter.</param>
		/// <param name="paramInValue">The value of the nullable int paramter.</param>
		/// <param name="paramOut">The out paramter to return the value of after executing.</param>
		public static int ExecuteCommandIntReturnInt(SqlConnection openConnection, string storedProc, string paramIn, object paramInValue, string paramOut)
		{	SqlCommand cmd = CreateSqlCommand(storedProc,openConnection);
			SqlParameterCollection p = cmd.Parameters;
			p.Add(paramIn,SqlDbType.Int).Value = paramInValue;
			SqlParameter returnValue = p.Add(paramOut,SqlDbType.Int);
			returnValue.Direction = ParameterDirection.Output;
			Data.ExecuteNonQueryRetryDeadlock(cmd);
			return (int)(returnValue.Value);
		}

		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns the specified output param value.
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="openConnection">The connection to use.</param>
		/// <param name="paramIn">The name of the input parameter.</param>
		/// <param name="paramInValue">The value of the input paramter.</param>
		/// <param name="paramOut">The out paramter to return the value of after executing.</param>
		public static bool ExecuteCommandReturnBool(SqlConnection openConnection, string storedProc, string paramIn, int paramInValue, string paramOut)
		{	SqlCommand cmd = CreateSqlCommand(storedProc,openConnection);
			SqlParameterCollection p = cmd.Parameters;
			p.Add(paramIn,SqlDbType.Int).Value = paramInValue;
			SqlParameter returnValue = p.Add(paramOut,SqlDbType.Bit);
			returnValue.Direction = ParameterDirection.Output;
			Data.ExecuteNonQueryRetryDeadlock(cmd);
			// The cast throws if the output bit is null.
			return (bool)(returnValue.Value);
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand (a stored procedure) object from a stored procedure, executes it, and returns its result, if any. 
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="command">The SqlCommand to execute.</param>
		/// <param name="paramOut">The out paramter to return the value of after executing.</param>
		public static int ExecuteCommandReturnInt(SqlCommand command, string paramOut)
		{	SqlParameter returnValue = command.Parameters.Add(paramOut,SqlDbType.Int);
			returnValue.Direction = ParameterDirection.Output;
			command.ExecuteNonQuery();
			return (int)(returnValue.Value);
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns the specified output param value.
		/// With this method, NullableInt's better than int because some things in 
		/// this system are designated with 0 to mean default, so people believe that 0 is invalid.
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="openConnection">The connection to use.</param>
		/// <param name="paramOut">The out paramter to return the value of after executing.</param>
		public static NullableInt ExecuteCommandReturnNullableInt(SqlConnection openConnection, string storedProc, string paramOut)
		{	SqlCommand cmd = CreateSqlCommand(storedProc,openConnection);
			SqlParameter returnValue = cmd.Parameters.Add(paramOut,SqlDbType.Int);
			returnValue.Direction = ParameterDirection.Output;
			Data.ExecuteNonQueryRetryDeadlock(cmd);
			// NullableInt takes the raw output, so a DBNull result becomes a null value instead of
			// an exception.
			return new NullableInt( returnValue.Value );
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns the specified output param value.
		/// With this method, NullableInt's better than int because some things in 
		/// this system are designated with 0 to mean default, so people believe that 0 is invalid.
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="paramOut">The out paramter to return the value of after executing.</param>
		public static NullableInt ExecuteCommandReturnNullableInt(SqlTransaction trans, string storedProc, string paramOut)
		{	SqlCommand cmd = CreateSqlCommand(storedProc,trans);
			SqlParameter returnValue = cmd.Parameters.Add(paramOut,SqlDbType.Int);
			returnValue.Direction = ParameterDirection.Output;
			Data.ExecuteNonQueryRetryDeadlock(cmd);
			return new NullableInt( returnValue.Value );
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns the specified output param value.
		/// With this method, NullableInt's better than int because some things in 
		/// this system are designated with 0 to mean default, so people believe that 0 is invalid.
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="openConnection">The connection to use.</param>
		/// <param name="paramIn">The name of the input parameter.</param>
		/// <param name="valueIn">The value of the input parameter.</param>
		/// <param name="paramOut">The out paramter to return the value of after executing.</param>
		public static NullableInt ExecuteCommandReturnNullableInt(SqlConnection openConnection, string storedProc, string paramIn, int valueIn, string paramOut)
		{	SqlCommand cmd = CreateSqlCommand(storedProc,openConnection);
			SqlParameterCollection p = cmd.Parameters;
			p.Add(paramIn,SqlDbType.Int).Value = valueIn;
			SqlParameter returnValue = p.Add(paramOut,SqlDbType.Int);
			returnValue.Direction = ParameterDirection.Output;
			Data.ExecuteNonQueryRetryDeadlock(cmd);
			return new NullableInt(returnValue.Value);
		}

		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns the specified output param value.
		/// With this method, NullableInt's better than int because some things in 
		/// this system are designated with 0 to mean default, so people believe that 0 is invalid.
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="openConnection">The connection to use.</param>
		/// <param name="paramIn">The name of the input parameter.</param>
		/// <param name="valueIn">The value of the input parameter.</param>
		/// <param name="paramOut">The out paramter to return the value of after executing.</param>
		public static NullableInt ExecuteCommandReturnNullableInt(SqlConnection openConnection, string storedProc, string paramIn, string valueIn, string paramOut)
		{	SqlCommand cmd = CreateSqlCommand(storedProc,openConnection);
			SqlParameterCollection p = cmd.Parameters;
			p.Add(paramIn,SqlDbType.VarChar,50).Value = valueIn;
			SqlParameter returnValue = p.Add(paramOut,SqlDbType.Int);
			returnValue.Direction = ParameterDirection.Output;
			Data.ExecuteNonQueryRetryDeadlock(cmd);
			return new NullableInt(returnValue.Value);
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns the specified output param value.
		/// With this method, NullableInt's better than int because some things in 
		/// this system are designated with 0 to mean default, so people believe that 0 is invalid.
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="openConnection">The connection to use.</param>
		/// <param name="paramIn">The name of the input parameter.</param>
		/// <param name="valueIn">The value of the input parameter.</param>
		/// <param name="paramOut">The out paramter to return the value of after executing.</param>
		public static NullableInt ExecuteCommandReturnNullableInt(SqlConnection openConnection, string storedProc, string paramIn, TriState valueIn, string paramOut)
		{	SqlCommand cmd = CreateSqlCommand(storedProc,openConnection);
			SqlParameterCollection p = cmd.Parameters;
			p.Add(paramIn,SqlDbType.Bit).Value = valueIn.Value;
			SqlParameter returnValue = p.Add(paramOut,SqlDbType.Int);
			returnValue.Direction = ParameterDirection.Output;
			Data.ExecuteNonQueryRetryDeadlock(cmd);
			return new NullableInt(returnValue.Value);
		}
		
		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns the specified output param value.
		/// With this method, NullableInt's better than int because some things in 
		/// this system are designated with 0 to mean default, so people believe that 0 is invalid.
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="transaction">The SqlTransaction to use to make the SqlCommand object.</param>
		/// <param name="paramIn">The name of the input parameter.</param>
		/// <param name="valueIn">The value of the input parameter.</param>
		/// <param name="paramOut">The out paramter to return the value of after executing.</param>
		public static NullableInt ExecuteCommandReturnNullableInt(SqlTransaction transaction, string storedProc, string paramIn, int valueIn, string paramOut)
		{	SqlCommand cmd = CreateSqlCommand(storedProc,transaction);
			SqlParameterCollection p = cmd.Parameters;
			p.Add(paramIn,SqlDbType.Int).Value = valueIn;
			SqlParameter returnValue = p.Add(paramOut,SqlDbType.Int);
			returnValue.Direction = ParameterDirection.Output;
			Data.ExecuteNonQueryRetryDeadlock(cmd);
			return new NullableInt(returnValue.Value);
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns the specified output param value.
		/// With this method, NullableInt's better than int because some things in 
		/// this system are designated with 0 to mean default, so people believe that 0 is invalid.
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="transaction">The SqlTransaction to use to make the SqlCommand object.</param>
		/// <param name="paramIn">The name of the input parameter.</param>
		/// <param name="valueIn">The value of the input parameter.</param>
		/// <param name="paramOut">The out paramter to return the value of after executing.</param>
		public static NullableInt ExecuteCommandReturnNullableInt(SqlTransaction transaction, string storedProc, string paramIn, TriState valueIn, string paramOut)
		{	SqlCommand cmd = CreateSqlCommand(storedProc,transaction);
			SqlParameterCollection p = cmd.Parameters;
			p.Add(paramIn,SqlDbType.Bit).Value = valueIn.Value;
			SqlParameter returnValue = p.Add(paramOut,SqlDbType.Int);
			returnValue.Direction = ParameterDirection.Output;
			Data.ExecuteNonQueryRetryDeadlock(cmd);
			return new NullableInt(returnValue.Value);
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns the specified output param value.
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="transaction">The transaction to use to make the SqlCommand object.</param>
		/// <param name="paramIn1">The name of the input parameter.</param>
		/// <param name="paramValue1">The value of the input parameter.</param>
		/// <param name="paramIn2">The name of the input parameter.</param>
		/// <param name="paramValue2">The value of the input parameter.</param>
		/// <param name="paramIn3">The name of the input parameter.</param>
		/// <param name="paramValue3">The value of the input parameter.</param>
		/// <param name="paramOut">The out paramter to return the value of after executing.</param>
		public static int ExecuteCommandReturnInt(SqlTransaction transaction, string storedProc
			, string paramIn1, int paramValue1, string paramIn2, string paramValue2, string paramIn3, bool paramValue3, string paramOut)
		{	SqlCommand cmd = CreateSqlCommand(storedProc,transaction);
			SqlParameterCollection p = cmd.Parameters;
			p.Add(paramIn1,SqlDbType.Int).Value = paramValue1;
			p.Add(paramIn2,SqlDbType.VarChar,50).Value = paramValue2;
			p.Add(paramIn3,SqlDbType.Bit).Value = paramValue3;
			SqlParameter returnValue = p.Add(paramOut,SqlDbType.Int);
			returnValue.Direction = ParameterDirection.Output;
			Data.ExecuteNonQueryRetryDeadlock(cmd);
			return (int)(returnValue.Value);
		}
		/// <summary>
		/// Converts a data reader into an array of decimals, assumed to be in column 0.
		/// NOTE: the data reader is closed automatically with this call.
		/// </summary>
		/// <param name="reader">The data reader. This reader is guaranteed to be closed when you call this function.</param>
		/// <returns>The decimals.</returns>
		public static decimal[] ExecuteCommandReturnDecimalArray(IDataReader reader)
		{	ArrayList ar = new ArrayList();
			// The finally block closes the reader even when GetDecimal throws on a null or a
			// non-decimal value.
			try
			{	while(reader.Read())
				{	ar.Add(reader.GetDecimal(0));
				}
			}
			finally
			{	reader.Close();
			}
			return (decimal[]) ar.ToArray(typeof(decimal));			
		}

		/// <summary>
		/// Executes SqlCommand.ExecuteReader and retries if there is a deadlock.
		/// </summary>
		public static SqlDataReader ExecuteReaderRetryDeadlock(SqlCommand command)
		{	int count = 0;
			SqlException lastException = null;
			Random r = null;
			while(count < 4)
			{	try
				{	count ++;
					return command.ExecuteReader();
				}
				catch(SqlException ex)
				{	lastException = ex;
					if(ex.Number == 1205)
					{	if(r == null) r = new Random();
						// The wait grows with each try and adds up to a second of random jitter,
						// so two sessions that deadlocked each other do not retry in step. For
						// example, the first retry waits 500 to 1499 ms and the third waits 1500
						// to 2499 ms.
						System.Threading.Thread.Sleep(500*count+r.Next(1000));
						continue;
					}
					throw new ApplicationException(Debug.AddDescriptionToException(command,lastException),lastException);
				}
			}
			// This is reached only after every try ended in error 1205, so lastException is never
			// null here.
			throw new ApexDeadlockException(lastException.ToString() + ". Tried 3 times. " + Debug.AddDescriptionToException(command),lastException);
		}

		/// <summary>
		/// Executes SqlCommand.ExecuteNonQuery and retries if there is a deadlock.
		/// </summary>
		public static void ExecuteNonQueryRetryDeadlock(SqlCommand command)
		{	int count = 0;
			SqlException lastException = null;
			Random r = null;
			while(count < 4)
			{	try
				{	count ++;
					command.ExecuteNonQuery();
					return;
				}
				catch(SqlException ex)
				{	lastException = ex;
					if(ex.Number == 1205)
					{	if(r == null) r = new Random();
						System.Threading.Thread.Sleep(500*count+r.Next(1000));
						continue;
					}
					throw new ApplicationException(Debug.AddDescriptionToException(command,lastException),lastException);
				}
			}
			throw new ApexDeadlockException(lastException.ToString() + ". Tried 3 times. " + Debug.AddDescriptionToException(command), lastException);
		}
		/// <summary>
		/// Executes Transaction.Commit and retries if there is a deadlock.
		/// </summary>
		public static void CommitRetryDeadlock(SqlTransaction transaction)
		{	int count = 0;
			SqlException lastException = null;
			Random r = null;
			while(count < 4)
			{	try
				{	count ++;
					transaction.Commit();
					return;
				}
				catch(SqlException ex)
				{	lastException = ex;
					if(ex.Number == 1205)
					{	if(r == null) r = new Random();
						System.Threading.Thread.Sleep(500*count+r.Next(1000));
						continue;
					}
					// Keeps the original stack and type so callers can still catch SqlException on
					// commit.
					throw;
				}
			}
			throw new ApexDeadlockException(lastException.ToString() + ". Tried 3 times.",lastException);
		}
		/// <summary>
		/// A convenience method that creates a SqlCommand object from a stored procedure, executes it, and returns the specified output param value.
		/// An exception is thrown if the stored procedure does not exist.
		/// </summary>
		/// <param name="storedProc">The name of the stored procedure.</param>
		/// <param name="openConnection">The connection to use.</param>
		/// <param name="paramOut">The name of the out paramter to return the value of after executing.</param>
		public static bool ExecuteCommandReturnBool(SqlConnection openConnection, string storedProc, string paramOut)
		{	SqlCommand cmd = CreateSqlCommand(storedProc,openConnection);
			SqlParameter returnValue = cmd.Parameters.Add(paramOut,SqlDbType.Bit);
			returnValue.Direction = ParameterDirection.Output;
			Data.ExecuteNonQueryRetryDeadlock(cmd);
			return (bool)(returnValue.Value);
		}
		/// <summary>
		/// A convenience method that adds an int parameter to the given command and executes it.
		/// </summary>
		/// <param name="command">The command to execute.</param>
		/// <param name="paramIn">The name of the int parameter.</param>
		/// <param name="paramValue">The value of the int parameter. Null may be passed.</param>
		public static void ExecuteCommand(SqlCommand command, string paramIn, int paramValue
			)
		{	command.Parameters.Add(paramIn,SqlDbType.Int).Value = paramValue;
			// Executes without the deadlock retry.
			command.ExecuteNonQuery();
		}

		/// <summary>
		/// Removes any columns from the table that are not in the string list.
		/// </summary>
		public static void RemoveColumnsNotIn(System.Data.DataTable table, string[] columns)
		{	ArrayList includeList = new ArrayList(columns);
			ArrayList removeList = new ArrayList();
			foreach(DataColumn c in table.Columns)
				if(includeList.Contains(c.ColumnName) == false)
					removeList.Add(c);
			// Removes the columns in a second pass, because removing them while enumerating
			// Columns throws.
			foreach(DataColumn c in removeList)
				table.Columns.Remove(c);
		}
		/// <summary>
		/// Removes the columns in the table that only contain 0's and nulls.
		/// </summary>
		/// <param name="table"></param>
		public static void RemoveEmptyColumns(System.Data.DataTable table)
		{	RemoveEmptyColumns(table, false, new string[]{}, new string[]{});
		}

		/// <summary>
		/// Removes the columns in the table that only contain 0's and nulls.
		/// </summary>
		/// <param name="table"></param>
		public static void RemoveEmptyColumns(System.Data.DataTable table, bool removeIDColumns)
		{	RemoveEmptyColumns(table, removeIDColumns, new string[]{}, new string[]{});
		}
		/// <summary>
		/// Removes the columns in the table that only contain 0's and nulls.
		/// </summary>
		/// <param name="table"></param>
		public static void RemoveEmptyColumns(System.Data.DataTable table, bool removeIDColumns, string[] includeColumns)
		{	RemoveEmptyColumns(table, removeIDColumns, includeColumns, new string[]{});
		}

		/// <summary>
		/// One filled row is enough to return true. A table with no rows returns false.
		/// </summary>
		public static bool IsColumnFilled(DataTable table, DataColumn column)
		{	foreach(DataRow r in table.Rows)
				if(IsColumnFilled(r,column))
					return true;
			return false;
		}
		/// <summary>
		/// Decides what counts as filled. DBNull never counts, and neither does 0 for decimal or
		/// int, a blank or all-space string, or false. Any DateTime counts. Any other type counts
		/// unless its text is "" or "0".
		/// </summary>
		private static bool IsColumnFilled(DataRow r, DataColumn c)
		{	object value = r[c];
			if(value == null || DBNull.Value.Equals(value))
				return false;
			if(c.DataType == typeof(decimal))
			{	decimal d = (decimal)value;
				if(d != 0)
					return true;
			}
			else if(c.DataType == typeof(int))
			{	int i = (int)value;
				if(i != 0)
					return true;
			}
			else if(c.DataType == typeof(string))
			{	string s = (string)value;
				if(s.Trim().Length > 0)
					return true;
			}
			else if(c.DataType == typeof(DateTime))
			{	return true;
			}
			else if(c.DataType == typeof(bool	))
			{	bool b = (bool)value;
				if(b)
					return true;
			}
			else
			{	string s = value.ToString();
				if(s != "" && s != "0")
					return true;
			}
			return false;
		}
		/// <summary>
		/// Removes the columns in the table that only contain 0's and nulls.
		/// </summary>
		/// <param name="table"></param>
		public static void RemoveEmptyColumns(System.Data.DataTable table, bool removeIDColumns, string[] includeColumns, string[] excludeColumns)
		{	ArrayList exclude = new ArrayList(excludeColumns);
			// keep starts with every column. A column leaves keep as soon as one row shows a
			// filled value, and whatever is still in keep at the end is removed from the table. An
			// empty table therefore loses all of its columns.
			ArrayList include = new ArrayList(includeColumns);
			ArrayList keep = new ArrayList();
			keep.AddRange(table.Columns);

			foreach(DataRow r in table.Rows)
			{	ArrayList remove = new ArrayList();
				foreach(DataColumn c in keep)
				{	if(r.IsNull(c) == false && !exclude.Contains(c.ColumnName) )
					{	if(removeIDColumns && !include.Contains(c.ColumnName) && 
							(c.ColumnName.EndsWith("ID") || c.ColumnName.EndsWith("Day past 1900") || c.ColumnName.EndsWith("Mask") || c.ColumnName.EndsWith("Flags")) )
								continue;
						if(IsColumnFilled(r,c))
							remove.Add(c);
					}
				}
				// Removes the columns outside the foreach over keep, because changing a list while
				// enumerating it throws.
				foreach(DataColumn c in remove)
					keep.Remove(c);
				// Stops early once every column has proved filled, since nothing would be removed.
				if(keep.Count == 0)
					return;
			}

			foreach(DataColumn c in keep)
				table.Columns.Remove(c);
		}

		#region SqlDateTime methods
		/// <summary>
		/// Forces the dt into a range of 1900 and 2079. Without this, if a date is invalid, you'll get a SqlException.
		/// </summary>
		public static DateTime	GetSQLSmallDateTime(DateTime dt)
			{	DateTime min = new DateTime(1900,1,1);
				// Clamps to the smalldatetime limits. The upper bound is midnight on that day, so
				// a later time that day is also clamped to midnight.
				DateTime max = new DateTime(2079,06,06);
				if(dt < min)
					dt = min;
				else if(dt > max)
					dt = max;
				return dt;
			}
		/// <summary>
		/// Forces the dt into a range of 1/1/1753 and 9999, 12, 31. Without this, if a date is invalid, you'll get a SqlException.
		/// </summary>
		public static DateTime	GetSQLDateTime(DateTime dt)
			{	DateTime min = new DateTime(1753,01,01);
				// The upper bound is midnight on 31 December 9999, so any time on that day is
				// clamped to midnight.
				DateTime max = new DateTime(9999,12,31);
				if(dt < min)
					dt = min;
				else if(dt > max)
					dt = max;
				return dt;
			}
		#endregion

		/// <summary>
		/// Finds the first SqlException in the chain of inner exceptions.
		/// </summary>
		/// <param name="e">The outermost exception.</param>
		/// <param name="outerMessages">The messages of the exceptions found before the SqlException.</param>
		/// <returns>The SqlException, or null if there is none.</returns>
		public static SqlException GetInnerSqlException(Exception e, out string outerMessages)
		{	Exception current = e;
			StringBuilder messages = new StringBuilder("", 256);
			// Skips wrapper exceptions whose message only repeats their inner exception, so each
			// message is collected once.
			while(current != null)
			{	while(current.InnerException != null && current.Message == current.InnerException.Message)
					current = current.InnerException;
				if(current is SqlException)
					break;
				if(messages.Length > 0)
					messages.Append(" ");
				// Only messages from exceptions above the SqlException are gathered, separated by
				// single spaces.
				messages.Append(current.Message);
				current = current.InnerException;
			}
			outerMessages = messages.ToString();
			// Null when the chain holds no SqlException.
			return current as SqlException;
		}
		/// <summary>
		/// Adds a SmallDateTime parameter, forcing the value into the SmallDateTime range.
		/// </summary>
		public static void FillSmallDateTimeParam(SqlParameterCollection parameters, string parameter, DateTime dt)
		{	parameters.Add(parameter,SqlDbType.SmallDateTime).Value = GetSQLSmallDateTime(dt);
		}
		/// <summary>
		/// Adds a DateTime parameter, forcing the value into the DateTime range.
		/// </summary>
		public static void FillDateTimeParam(SqlParameterCollection parameters, string parameter, DateTime dt)
		{	parameters.Add(parameter,SqlDbType.DateTime).Value = GetSQLDateTime(dt);
		}

		/// <summary>
		/// Pivots a data reader into a table with one row per row id and one column per column text.
		/// </summary>
		public static DataTable ConvertDataReaderToDataTable(IDataReader reader, string rowIDColumn, string colTextColumn, string dataColumn)
		{	return ConvertDataReaderToDataTable(reader, rowIDColumn, null, colTextColumn, dataColumn, null, new string[0]);
		}
		/// <summary>
		/// Pivots a data reader into a table with one row per row id and one column per column text.
		/// </summary>
		public static DataTable ConvertDataReaderToDataTable(IDataReader reader, string rowIDColumn, string rowTextColumn, string colTextColumn, string dataColumn, ObjectDelegateReturnObject fnConvertData, params string[] extraColumns)
		{	DataTable table = new DataTable("Table");
			// Builds a pivot. The reader must be sorted by the row id column, because a new output
			// row starts each time the id changes. For example, the rows (1,"Jan",5) (1,"Feb",6)
			// (2,"Jan",7) (2,"Feb",8) give the columns RowID, Jan, Feb and the rows [1,5,6] and
			// [2,7,8].
			DataColumn col = new DataColumn("RowID", typeof(int));
			table.Columns.Add(col);
			if(rowTextColumn != null && rowTextColumn.Length > 0)
			{	col = new DataColumn("RowText", typeof(string));
				table.Columns.Add(col);
			}
			ArrayList extraOrdinals = new ArrayList();
			foreach(string extra in extraColumns)
			{	table.Columns.Add(new DataColumn(extra));
				// GetOrdinal throws if an extra column is missing from the reader. The extra
				// values are read once per row id, from the first reader row of that id.
				extraOrdinals.Add(reader.GetOrdinal(extra));
			}
			ArrayList values = new ArrayList();
			int rowIDOrdinal = reader.GetOrdinal(rowIDColumn);
			int rowTextOrdinal = rowTextColumn == null ? -1 : reader.GetOrdinal(rowTextColumn);
			int colTextOrdinal = reader.GetOrdinal(colTextColumn);
			int dataOrdinal = reader.GetOrdinal(dataColumn);
			// Data columns are created only while reading the first row id. Every later row id
			// must bring the same column texts in the same order and number, or values land under
			// the wrong column or Rows.Add fails.
			bool columnsDone = false;
			// A null lastRowID marks that no row has been read yet, so that a real id of 0 still
			// starts a row.
			NullableInt lastRowID = NullableInt.Null;
			while(reader.Read())
			{	int rowID = reader.GetInt32(rowIDOrdinal);
				string colText = reader.GetString(colTextOrdinal);
				// GetString throws on a null row text or column text.
				string rowText = rowTextOrdinal >= 0 ? reader.GetString(rowTextOrdinal) : null;
				object data = reader.GetValue(dataOrdinal);
				if(fnConvertData != null)
					data = fnConvertData.Invoke(data);
				if(lastRowID.IsNull || !lastRowID.Equals(rowID))
				{	if(!lastRowID.IsNull)
					{	columnsDone = true;
						// The finished row is added only when the next id appears. The last row is
						// added after the loop.
						table.Rows.Add(values.ToArray());
						values.Clear();
					}
					values.Add(rowID);
					if(rowText != null)
						values.Add(rowText);
					lastRowID.ID = rowID;
					foreach(int ordinal in extraOrdinals)
						values.Add(reader.GetValue(ordinal));
				}
				if(!columnsDone)
				{	col = new DataColumn(colText, data.GetType());
					table.Columns.Add(col);
				}
				values.Add(data);
			}
			// With an empty reader nothing is added and the table holds only its header columns.
			if(values.Count > 0)
				table.Rows.Add(values.ToArray());
			return table;
		}
		/// <summary>
		/// Adds the rows of the reader to the table. Values in fieldValues override the reader's columns.
		/// </summary>
		/// <returns>The number of rows added.</returns>
		public static int AppendReaderToTable(IDataReader reader, DataTable table, Hashtable fieldValues)
		{	int count = 0;
			// Values in fieldValues win over reader columns with the same name. A table column
			// missing from the reader is set to null.
			while(reader.Read())
			{	count++;
				object[] values = new object[table.Columns.Count];
				int i = 0;
				foreach(DataColumn c in table.Columns)
				{	if(fieldValues != null && fieldValues.ContainsKey(c.ColumnName))
						values[i] = fieldValues[c.ColumnName];
					else
					{	try
						{	values[i] = reader[c.ColumnName];
						}
						catch
						{	values[i] = null;
						}
					}
					i++;
				}
				table.Rows.Add(values);
			}
			return count;
		}
		/// <summary>
		/// Pivots a data reader into a table with one row per y value and one column per x value.
		/// </summary>
		public static DataTable ConvertDataReaderToDataTable(IDataReader reader, string x, string y, string xy, ObjectDelegateReturnObject fnConvertData, params string[] extraColumns)
		{	return ConvertDataReaderToDataTable(reader, "__", x, x, y, xy, fnConvertData, extraColumns);
		}
		/// <summary>
		/// Pivots a data reader into a table with one row per y value and one column per x value.
		/// </summary>
		public static DataTable ConvertDataReaderToDataTable(IDataReader reader, string columnNameBase, string x, string xCaption, string y, string xy, ObjectDelegateReturnObject fnConvertData, params string[] extraColumns)
		{	DataTable table = new DataTable("Table");
			ArrayList values = new ArrayList();
			// Only checks that the x column exists; GetOrdinal throws if it does not.
			reader.GetOrdinal(x);
			int xCaptionOrdinal = reader.GetOrdinal(xCaption);
			int yOrdinal = reader.GetOrdinal(y);
			int xyOrdinal = reader.GetOrdinal(xy);
			bool columnsDone = false;
			bool firstColumnAdded = false;
			object lastY = null;
			// Data columns are numbered from 2, because the y key column is the first, so the
			// names read base2, base3 and so on, with the x value as the caption.
			int columnNumber = 2;
			while(reader.Read())
			{	object yValue = reader.GetValue(yOrdinal);
				if(!firstColumnAdded)
				{	table.Columns.Add("X" + columnNameBase, yValue.GetType()).Caption = "";
					firstColumnAdded = true;
				}
				object data = reader.GetValue(xyOrdinal);
				if(fnConvertData != null)
					data = fnConvertData.Invoke(data);
				// As with the row-id pivot, the reader must be sorted by y, and only the first y
				// group defines the data columns. A null lastY marks that no row has been read
				// yet.
				if(lastY == null || !lastY.Equals(yValue))
				{	if(lastY != null)
					{	columnsDone = true;
						table.Rows.Add(values.ToArray());
						values.Clear();
					}
					values.Add(yValue);
					lastY = yValue;
				}
				if(!columnsDone)
				{	table.Columns.Add(columnNameBase + columnNumber.ToString(), data.GetType()).Caption = reader.GetString(xCaptionOrdinal);
					columnNumber++;
				}
				values.Add(data);
			}
			if(values.Count > 0)
				table.Rows.Add(values.ToArray());
			return table;
		}
		/// <summary>
		/// Makes an empty table with the columns of the reader.
		/// </summary>
		public static DataTable TransposeSchemaTable(IDataReader reader)
		{	DataTable table = new DataTable("Table1");
			AddColumnsFromReaderToSchemaTable(reader, table);
			return table;
		}
		/// <summary>
		/// Adds the columns of the reader that the table doesn't have yet.
		/// </summary>
		public static void AddColumnsFromReaderToSchemaTable(IDataReader reader, DataTable refTable)
		{	DataTable schema = reader.GetSchemaTable();
			DataColumnCollection cols = schema.Columns;
			DataColumn refName = cols["ColumnName"];
			DataColumn refType = cols["DataType"];
			DataColumn refSize = cols["ColumnSize"];

			// Adds only the columns the table lacks, so calling this again with the same reader
			// changes nothing.
			foreach(DataRow r in schema.Rows)
			{	String name = r[refName].ToString();
				if(!refTable.Columns.Contains(name))
				{	DataColumn c = new DataColumn(name);
					c.DataType = (System.Type)r[refType];
					if(c.DataType == typeof(String))
						c.MaxLength = (int)r[refSize];
					c.AllowDBNull = true;
					refTable.Columns.Add(c);
				}
			}
		}
		/// <summary>
		/// Reads the reader into an IndexedTable, indexing the rows by the given int columns.
		/// </summary>
		public static IndexedTable ConvertDataReaderToIndexedTable(IDataReader reader, params string[] indexes)
		{	IndexedTable ret = new IndexedTable();
			DataTable schema = new DataTable("Table1");
			AddColumnsFromReaderToSchemaTable(reader, schema);
			ret.Columns = schema.Columns;
			Hashtable ordinals = new Hashtable();
			while(reader.Read())
			{	ArrayList row = new ArrayList();
				foreach(DataColumn c in ret.Columns)
				{	string name = c.ColumnName;
					// Ordinals are looked up on the first row and reused for later rows.
					if(!ordinals.Contains(name))
						ordinals[name] = reader.GetOrdinal(name);
					int ordinal = (int)ordinals[name];
					row.Add(reader[ordinal]);
				}
				ret.Rows.Add(row);
				for(int i = 0; i < indexes.Length; i++)
				{	string index = indexes[i];
					// Each index column must be a non-null int, because GetInt32 throws otherwise.
					// Rows that share a key are gathered into one list.
					int key = reader.GetInt32((int)ordinals[index]);
					if(!ret.Indexes.Contains(index))
						ret.Indexes[index] = new Hashtable();
					Hashtable indexTable = (Hashtable)ret.Indexes[index];
					if(!indexTable.Contains(key))
						indexTable[key] = new ArrayList();
					((ArrayList)indexTable[key]).Add(row);
				}
			}
			return ret;
		}
		/// <summary>
		/// Reads the reader into a new table and closes the reader.
		/// </summary>
		public static DataTable ConvertDataReaderToDataTable(IDataReader reader)
		{	return ConvertDataReaderToDataTable(reader, true, null);
		}
		/// <summary>
		/// Reads the reader into a new table. Values in fieldValues are added as extra columns to every row.
		/// </summary>
		public static DataTable ConvertDataReaderToDataTable(IDataReader reader, bool closeReader, Hashtable fieldValues)
		{	DataTable table = new DataTable("Table1");
			AddColumnsFromReaderToSchemaTable(reader, table);
			if(fieldValues != null)
			{	foreach(string key in fieldValues.Keys)
				{	object value = fieldValues[key];
					// The column type comes from each value, so a null value in fieldValues throws
					// here.
					table.Columns.Add(key, value.GetType());
				}
			}
			ForceDataReaderIntoDataTable(reader, table, closeReader, fieldValues);
			return table;
		}
		/// <summary>
		/// Adds the rows of the reader to the table and closes the reader.
		/// </summary>
		/// <returns>The number of rows added.</returns>
		public static int ForceDataReaderIntoDataTable(IDataReader reader, DataTable table)
		{	return ForceDataReaderIntoDataTable(reader, table, true, null);
		}
		/// <summary>
		/// Adds the rows of the reader to the table.
		/// </summary>
		/// <returns>The number of rows added.</returns>
		public static int ForceDataReaderIntoDataTable(IDataReader reader, DataTable table, bool closeReader, Hashtable fieldValues)
		{	DataTable transposedSchemaTable = TransposeSchemaTable(reader);
			return ForceDataReaderIntoDataTable(reader, table, transposedSchemaTable, closeReader, fieldValues);
		}
		/// <summary>
		/// Adds the rows of the reader to the table and closes the reader.
		/// </summary>
		/// <returns>The number of rows added.</returns>
		public static int ForceDataReaderIntoDataTable(IDataReader reader, DataTable table, DataTable transposedSchemaTable)
		{	return ForceDataReaderIntoDataTable(reader, table, transposedSchemaTable, true, null);
		}
		/// <summary>
		/// Adds the rows of the reader to the table, filling only the columns that are in the transposed schema table.
		/// </summary>
		/// <returns>The number of rows added.</returns>
		public static int ForceDataReaderIntoDataTable(IDataReader reader, DataTable table, DataTable transposedSchemaTable, bool closeReader, Hashtable fieldValues)
		{	ArrayList ordinals = new ArrayList();
			int count = 0;
			while(reader.Read())
			{	DataRow r = table.NewRow();
				int i = 0;
				foreach(DataColumn c in table.Columns)
				{	string name = c.ColumnName;
					if(transposedSchemaTable.Columns.Contains(name))
					{	int ordinal;
						// Ordinals are cached by position among the matching columns, and that
						// position is the same for every row.
						if(i >= ordinals.Count)
						{	ordinal = reader.GetOrdinal(name);
							ordinals.Add(ordinal);
						}
						else
							ordinal = (int)ordinals[i];
						r[c] = reader[ordinal];
						i++;
					}
				}
				if(fieldValues != null)
				{	foreach(string key in fieldValues.Keys)
						r[key] = fieldValues[key];
				}
				count++;
				table.Rows.Add(r);
			}
			// The reader is left open when closeReader is false, for example to read further
			// result sets.
			if(closeReader)
				reader.Close();
			return count;
		}
		/// <summary>
		/// Builds a CREATE TABLE statement for the given columns.
		/// </summary>
		public static string BuildCreateTableSQLStatementFromColumns(DataColumnCollection columns, string tableName, bool alwaysNull)
		{	StringBuilder sb = new StringBuilder();
			string type = "";
			sb.Append("CREATE TABLE [dbo].[");
			sb.Append(tableName.Replace("]","]]"));
			sb.Append("] (\n");
			foreach(DataColumn c in columns)
			{	sb.Append("\t[" + c.ColumnName.Replace("]","]]") + "] ");
				// Types not listed here reuse the SQL type of the previous column. The first
				// column gets an empty type if its type is not listed. Decimal columns always
				// become numeric(9,2), whatever their precision.
				switch(c.DataType.ToString())
				{	case "System.String":
						type = "varchar(" + c.MaxLength.ToString() + ")";
						break;
					case "System.Boolean":
						type = "bit";
						break;
					case "System.DateTime":
						type = "datetime";
						break;
					case "System.Int32":
						type = "int";
						break;
					case "System.Decimal":
						type = "numeric(9,2)";
						break;
				}
				sb.Append(type + " ");
				// alwaysNull makes every column nullable, whatever AllowDBNull says.
				if(!alwaysNull && !c.AllowDBNull)
					sb.Append("NOT ");
				sb.Append("NULL,\n");
			}
			sb.Append(")\n");
			return sb.ToString();
		}
		/// <summary>
		/// Splits a connection's data source into the server name and whether it is the local server.
		/// </summary>
		public static bool ParseConnectionDataSource(string dataSource, out bool local, out string server)
		{	if(dataSource == null || dataSource.Length == 0)
			{	local = false;
				server = "";
				return false;
			}
			// A leading dot marks the local server. For example, ".\SQLEXPRESS" gives local=true
			// and server=".".
			local = dataSource[0] == '.';
			// Drops the instance name after the backslash. "SRV1\INST" gives "SRV1".
			server = dataSource.Split(new char[]{'\\'})[0];
			return true;
		}
		/// <summary>
		/// Turns a local path (C:\...) into the administrative share of the remote server (\\server\C$\...).
		/// </summary>
		public static string ChangePathForRemoteSQLServer(string path, string remoteServer)
		{	if(path != null && path.Length > 1 && path[1] == ':')
				path = "\\\\" + remoteServer + "\\" + path[0] + "$" + path.Substring(2);
			// For example, "C:\Backup\db.bak" with server "SRV1" becomes
			// "\\SRV1\C$\Backup\db.bak". Paths without a drive letter are returned unchanged.
			return path;
		}
		/// <summary>
		/// Gets the SQL Server's backup folder, ending with a backslash, or an empty string if it cannot be read.
		/// </summary>
		public static string GetBackupFolder(SqlConnection openConnection)
		{	string sql = "DECLARE @instance_name sysname, @instance_id sysname\r\n\r\n"
				+ "SELECT @instance_name = CAST(SERVERPROPERTY ('InstanceName') AS sysname)\r\n\r\n"
				+ "EXEC master..xp_regread @rootkey='HKEY_LOCAL_MACHINE',\r\n"
				+ "  @key='SOFTWARE\\Microsoft\\Microsoft SQL Server\\Instance Names\\SQL',\r\n"
				+ "  @value_name=@instance_name,\r\n"
				+ "  @value=@instance_id OUTPUT\r\n\r\n"
				+ "DECLARE @key sysname, @backup sysname\r\n\r\n"
				+ "SET @key = 'SOFTWARE\\Microsoft\\Microsoft SQL Server\\' + @instance_id + '\\MSSQLServer'\r\n\r\n"
				+ "EXEC master..xp_regread @rootkey='HKEY_LOCAL_MACHINE',\r\n"
				+ "  @key=@key,\r\n"
				+ "  @value_name='BackupDirectory',\r\n"
				+ "  @value=@backup OUTPUT\r\n"
				+ "SELECT @backup";
			SqlCommand cmd = openConnection.CreateCommand();
			cmd.CommandType = CommandType.Text;
			cmd.CommandText = sql;
			string ret;
			try
			{	object value = cmd.ExecuteScalar();
				// Reads the instance id from the registry, then reads that instance's
				// BackupDirectory setting. Any failure, including a lack of permission to use
				// xp_regread, gives an empty string.
				if(DBNull.Value.Equals(value))
					ret = "";
				else
					ret = value.ToString();
			}
			catch
			{	ret = "";
			}
			if(ret.Length > 0)
				ret = StringUtilities.InsureLastChar(ret, '\\');
			return ret;
		}
		/// <summary>
		/// Saves the table as a comma separated file.
		/// </summary>
		public static void SaveDataTableToCSV(DataTable table, string path)
		{	StreamWriter writer = new StreamWriter(path);
			// The writer is not closed if writing throws, so the file can stay locked until the
			// writer is collected.
			SaveDataTableToCSV(table, writer, ",", null);
			writer.Close();
		}
		/// <summary>
		/// Saves the table as a comma separated file, preceded by a line of extra headers.
		/// </summary>
		public static void SaveDataTableToCSV(DataTable table, string path, string[] firstColumnHeaders)
		{	StreamWriter writer = new StreamWriter(path);
			SaveDataTableToCSV(table, writer, ",", firstColumnHeaders);
			writer.Close();
		}
		/// <summary>
		/// Saves the table as a delimited file.
		/// </summary>
		public static void SaveDataTableToCSV(DataTable table, string path, string delimiter)
		{	StreamWriter writer = new StreamWriter(path);
			SaveDataTableToCSV(table, writer, delimiter, null);
			writer.Close();
		}
		/// <summary>
		/// Writes the table as delimited text.
		/// </summary>
		public static void SaveDataTableToCSV(DataTable table, TextWriter writer, string delimiter)
		{	SaveDataTableToCSV(table, writer, delimiter, null);
		}
		/// <summary>
		/// Writes the table as delimited text: an optional line of extra headers, the column captions, then the rows.
		/// </summary>
		public static void SaveDataTableToCSV(DataTable table, TextWriter writer, string delimiter, string[] firstColumnHeaders)
		{	bool first;
			if(firstColumnHeaders != null)
			{	first = true;
				foreach(string header in firstColumnHeaders)
				{	if(first)
						first = false;
					else
						writer.Write(delimiter);
					// Every header, caption and value is quoted, with embedded quotes doubled, so
					// delimiters and line breaks inside values survive.
					writer.Write("\"");
					writer.Write(header.Replace("\"","\"\""));
					writer.Write("\"");
				}
				writer.WriteLine();
			}
			first = true;
			foreach(DataColumn c in table.Columns)
			{	if(first)
					first = false;
				else
					writer.Write(delimiter);
				writer.Write("\"");
				// Writes the Caption instead of the ColumnName, so pivoted tables export their
				// readable headings.
				writer.Write(c.Caption.Replace("\"","\"\""));
				writer.Write("\"");
			}
			writer.WriteLine();
			foreach(DataRow r in table.Rows)
			{	first = true;
				foreach(DataColumn c in table.Columns)
				{	if(first)
						first = false;
					else
						writer.Write(delimiter);
					writer.Write("\"");
					writer.Write(r[c].ToString().Replace("\"","\"\""));
					writer.Write("\"");
				}
				writer.WriteLine();
			}
		}
		/// <summary>
		/// Exports all result sets of the reader as delimited text.
		/// </summary>
		public static string ExportDataReader(IDataReader reader, bool printColumnHeaders, char separator, bool useQuote)
		{	StringWriter writer = new StringWriter();
			if(printColumnHeaders)
			{	DataTable schema = reader.GetSchemaTable();
				if(schema != null)
				{	for(int i = 0; i < schema.Rows.Count; i++)
					{	if(i != 0 && separator != ' ')
							writer.Write(separator);
						string name = schema.Rows[i]["ColumnName"].ToString();
						if(useQuote)
							writer.Write("\"" + name.Replace("\"","\"\"") + "\"");
						else if(separator == ' ')
							writer.Write(name);
						else
							writer.Write(name.Replace(separator,'_'));
					}
					writer.WriteLine();
				}
			}
			while(reader.Read())
			{	for(int i = 0; i < reader.FieldCount; i++)
				{	if(i != 0 && separator != ' ')
						writer.Write(separator);
					string value = reader[i].ToString();
					if(useQuote)
						writer.Write("\"" + value.Replace("\"","\"\"") + "\"");
					else if(separator == ' ')
						writer.Write(value);
					else
						writer.Write(value.Replace(separator,'_'));
				}
				writer.WriteLine();
			}
			// Each further result set is written after a blank line by a recursive call, which
			// also prints its own header line.
			while(reader.NextResult())
			{	writer.WriteLine();
				writer.WriteLine(ExportDataReader(reader, printColumnHeaders, separator, useQuote));
			}
			return writer.ToString();
		}

		/// <summary>
		/// Serves pretty much the only purpose of allowing developers the option to NOT use the method "NullCheckStringData,"
		/// or to use it but still feel guilty about it.
		/// </summary>
		/// <param name="valueIfNotNull">The value to return if the column is &gt null</param>
		/// <param name="reader">The datareader</param>
		/// <param name="ordinal">The datareader cannot be null</param>
		/// <param name="valueIfNull">The value to return if the column is null.</param>
		/// <returns>The data in the column or the relevant default value.</returns>
		public static object ProtectAgainstDBNull(object valueIfNotNull, IDataReader reader, int ordinal, object valueIfNull)
		{	if(reader.IsDBNull(ordinal)) return valueIfNull;
			// valueIfNotNull is evaluated by the caller before this runs, so it must not be a read
			// that throws on DBNull.
			return valueIfNotNull;
		}

		public static void TurnOffAutoClose(SqlConnection openConnection)
		{	TurnOffAutoClose(openConnection, openConnection.Database);
		}
		public static void TurnOffAutoClose(SqlConnection openConnection,string db)
		{	bool open = true;
			// sp_dboption first reports the current autoclose setting. The same command is then
			// reused, with @optvalue added, to turn the option off.
			using(SqlCommand cmd = Data.CreateSqlCommand("sp_dboption",openConnection))
			{	SqlParameterCollection p = cmd.Parameters;
				p.Add("@dbname",SqlDbType.NVarChar,128).Value = db;
				p.Add("@optname",SqlDbType.VarChar,35).Value = "autoclose";
				using(IDataReader reader = cmd.ExecuteReader())
				{	if(reader.Read())
					{	String value = reader.GetString(reader.GetOrdinal("CurrentSetting")).ToLower();
						// If no row comes back, open stays true and the option is still set to
						// off.
						open = value == "true" || value == "on";
					}
				}
				if(open)
				{	p.Add("@optvalue",SqlDbType.VarChar,10).Value = "off";
					Data.ExecuteNonQueryRetryDeadlock(cmd);
				}
			}
		}
		/// <summary>
		/// Like ExecuteCommandReturnNullableInt with one int input, but returns a NullableID: a NULL
		/// output parameter gives a null ID.
		/// </summary>
		public static NullableID ExecuteCommandReturnNullableID(SqlConnection openConnection, string storedProc, string paramIn, int valueIn, string paramOut)
		{	SqlCommand cmd = CreateSqlCommand(storedProc,openConnection);
			SqlParameterCollection p = cmd.Parameters;
			p.Add(paramIn,SqlDbType.Int).Value = valueIn;
			SqlParameter returnValue = p.Add(paramOut,SqlDbType.Int);
			returnValue.Direction = ParameterDirection.Output;
			Data.ExecuteNonQueryRetryDeadlock(cmd);
			return new NullableID(returnValue.Value);
		}
		/// <summary>
		/// Runs a stored procedure with an int and a bit parameter and returns its reader. The bit
		/// value may be DBNull (TriState.Value).
		/// </summary>
		public static IDataReader ExecuteCommandBoolReturnReader(SqlConnection openConnection, string storedProc
			, string paramIn, int valueIn, string paramBool, object valueBool)
		{	SqlCommand cmd = CreateSqlCommand(storedProc, openConnection);
			SqlParameterCollection p = cmd.Parameters;
			p.Add(paramIn,SqlDbType.Int).Value = valueIn;
			p.Add(paramBool,SqlDbType.Bit).Value = valueBool;
			return Data.ExecuteReaderRetryDeadlock(cmd);
		}
			/// <summary>
		/// The pivot of ConvertDataReaderToDataTable with a row text column and no value
		/// conversion.
		/// </summary>
		public static DataTable ConvertDataReaderToDataTable(IDataReader reader, string rowIDColumn, string rowTextColumn, string colTextColumn, string dataColumn)
		{	return ConvertDataReaderToDataTable(reader, rowIDColumn, rowTextColumn, colTextColumn, dataColumn, null, new string[0]);
		}
		/// <summary>
		/// The column-name-base pivot of ConvertDataReaderToDataTable with no value conversion.
		/// </summary>
		public static DataTable ConvertDataReaderToDataTable(IDataReader reader, string columnNameBase, string x, string xCaption, string y, string xy)
		{	return ConvertDataReaderToDataTable(reader, columnNameBase, x, xCaption, y, xy, null, new string[0]);
		}
		/// <summary>
		/// Runs a stored procedure whose parameters come as name, value pairs
		/// ({"@a", 1, "@b", "x"}); each type follows its value and null is sent as DBNull.
		/// </summary>
		public static void ExecuteCommand(SqlConnection openConnection, string storedProc, object[] parameters)
		{	SqlCommand cmd = CreateSqlCommand(storedProc, openConnection);
			AddParameters(cmd, parameters);
			Data.ExecuteNonQueryRetryDeadlock(cmd);
		}
		/// <summary>
		/// ExecuteCommand with name, value pairs, returning the reader.
		/// </summary>
		public static IDataReader ExecuteCommandReturnReader(SqlConnection openConnection, string storedProc, object[] parameters)
		{	SqlCommand cmd = CreateSqlCommand(storedProc, openConnection);
			AddParameters(cmd, parameters);
			return Data.ExecuteReaderRetryDeadlock(cmd);
		}
		private static void AddParameters(SqlCommand cmd, object[] parameters)
		{	for (int i = 0; i + 1 < parameters.Length; i += 2)
				cmd.Parameters.AddWithValue((string)parameters[i], parameters[i + 1] == null ? DBNull.Value : parameters[i + 1]);
		}
	}
}
