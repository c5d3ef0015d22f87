/*
 * Saves a subfolder through insert and update procedures whose parameter set depends on the server
 * version. Each public Insert or Update first reads the version on the same connection or
 * transaction. The private worker then builds the version-specific parameters and adds the
 * subfolder ID, as an output for an insert or an input for an update.
 */
using System.Data;
using System.Data.SqlClient;
using WelleFen;
namespace WellaRia
{
	public class Subfolder
	{
		public string			Text;
		public int			Options;
		public NullableInt	AttributeID = NullableInt.Null;
		
		#region Insert/Update
		
		private void FillParameters(SqlParameterCollection parameters, int version)
		{
			if (version > 76)
			{
				parameters.Add("@options", SqlDbType.Int).Value = Options;
			}
			
			if (version >= 220)
			{
				parameters.Add("@attribute_id", SqlDbType.Int).Value = AttributeID.Value;	
			}
			
			parameters.Add("@subfolder", SqlDbType.VarChar, 50).Value = Text;
		}

		public void Update(SqlConnection openConnection, int subfolderID)
		{
			// fileSpec holds the server version. It is fetched on every call so the parameter set
			// matches the server.
			int fileSpec = Company.GetServerVersion(openConnection);
			MyUpdate(Data.CreateSqlCommand("spSubfolderUpdate", openConnection), fileSpec, subfolderID);
		}

		public void Update(SqlTransaction transaction, int subfolderID)	
		{
			int fileSpec = Company.GetServerVersion(transaction);
			MyUpdate(Data.CreateSqlCommand("spSubfolderUpdate", transaction), fileSpec, subfolderID);
		}
		
		private void MyUpdate(SqlCommand command, int serverVersion, int subfolderID)
		{		
			SqlParameterCollection parameters = command.Parameters;
			FillParameters(parameters, serverVersion);		
			parameters.Add("@subfolder_id", SqlDbType.Int).Value = subfolderID;
			command.ExecuteNonQuery();
		}

		public int Insert(SqlConnection openConnection)
		{
			int fileSpec = Company.GetServerVersion(openConnection);
			return MyInsert(Data.CreateSqlCommand("spSubfolderInsert", openConnection), fileSpec);
		}
	
		public int Insert(SqlTransaction transaction)	
		{
			int fileSpec = Company.GetServerVersion(transaction);
			return MyInsert(Data.CreateSqlCommand("spSubfolderInsert", transaction), fileSpec);
		}
	
		private int MyInsert(SqlCommand command, int iServerVersion)
		{
			SqlParameterCollection parameters = command.Parameters;
			FillParameters(parameters, iServerVersion);		
			// The new ID comes back from the procedure as an output parameter, which can be read
			// only after ExecuteNonQuery.
			SqlParameter parameter = parameters.Add("@subfolder_id", SqlDbType.Int);
			parameter.Direction = ParameterDirection.Output;
			command.ExecuteNonQuery();
			int result;
			result = (int)parameter.Value;
			return result;
		}
		#endregion Insert/Update
	}
}
