/*
 * Holds person search criteria and sends them to spPersonFind, either to list the matching persons
 * or to build a batch of their IDs. FillParameters adds only the parameters the server version
 * supports, so List and Batch read the version first and pass it in.
 */
namespace WellaRia
{
	using System;
	using System.Data;
	using System.Collections;
	using WelleFen;
	using System.Data.SqlClient;

	/// <summary>
	/// Data object used to find persons
	/// </summary>
	public class PersonFilter : PersonAddress
	{
		public PersonFilter() : base("Home")
		{} // constructor

		public string FirstName = "";
		public string LastName = "";
		public string EmployeeNumber = "";
		public NullableDate DOB = NullableDate.Null;
		public string SSN = "";
		public PersonRoleEnum RoleMask = PersonRoleEnum.Employee;

		internal void FillParameters(SqlParameterCollection parameters, int version)
		{
			parameters.Add("@first_name", SqlDbType.NVarChar, 50).Value = this.FirstName;
			parameters.Add("@last_name", SqlDbType.NVarChar, 50).Value = this.LastName;
			parameters.Add("@ssn", SqlDbType.NVarChar, 50).Value = this.SSN;
			parameters.Add("@employee_number", SqlDbType.NVarChar, 50).Value = this.EmployeeNumber;
			parameters.Add("@dob", SqlDbType.Int).Value = this.DOB.ToDaysPast1900();
			// Servers before version 30 receive no role mask.
			if (version >= 30)
				parameters.Add("@role_mask", SqlDbType.Int).Value = (int)this.RoleMask;
			// Above version 88, the one-argument FillParameters inherited from PersonAddress also
			// adds the address criteria.
			if (version > 88)
				this.FillParameters(parameters);
		} // FillParameters
		
		public PersonListItem[] List(SqlConnection openConnection)
		{
			int iVersion = Company.GetServerVersion(openConnection);
			
			SqlCommand command = Data.CreateSqlCommand("spPersonFind", openConnection);
			this.FillParameters(command.Parameters, iVersion);
			
			using (IDataReader reader = Data.ExecuteReaderRetryDeadlock(command))
				return PersonListItemOrdinals.CreateArrayFromReader(reader, iVersion);
		} // List

		public int Batch(SqlConnection openConnection)
		{
			int iVersion = Company.GetServerVersion(openConnection);
			SqlCommand command = Data.CreateSqlCommand("spPersonFind", openConnection);
			SqlParameterCollection parameters = command.Parameters;
			this.FillParameters(parameters, iVersion);
			// From version 171 the procedure builds the batch itself when @flags is 1 and returns
			// its ID through the output parameter. Older servers return rows instead, and their
			// PersonID values are collected and passed to Batches.Prepare.
			if (iVersion >= 171)
			{
				parameters.Add("@flags", SqlDbType.Int).Value = 1;
				
				SqlParameter batchIDParameter = parameters.Add("@batch_id", SqlDbType.Int);
				batchIDParameter.Direction = ParameterDirection.Output;
				
				command.ExecuteNonQuery();
				return (int)batchIDParameter.Value;
			}
			
			ArrayList aItems = new ArrayList();
			using (IDataReader reader = command.ExecuteReader())
			{
				int iPersonIDOrdinal = reader.GetOrdinal("PersonID");
				while (reader.Read())
					aItems.Add(reader.GetInt32(iPersonIDOrdinal));
			}
			
			return Batches.Prepare(openConnection, (int[])aItems.ToArray(typeof(System.Int32)));
		} // Batch

		public override bool IsEmpty()
		{
			// RoleMask is not checked here, so a filter with only a role set still counts as
			// empty.
			return base.IsEmpty() &&
				this.FirstName.Length == 0 &&
				this.LastName.Length == 0 &&
				this.EmployeeNumber.Length == 0 &&
				this.SSN.Length == 0 &&
				this.DOB.IsNull;
		}		
	} // PersonFilter
} // WellaRia
