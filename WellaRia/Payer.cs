/*
 * Records who made a payment, either an employee stored as PersonID or a contact, and saves it
 * through spPayerSave, which returns the payer key. Both IDs start null. Each setter assigns one
 * ID and marks the other null.
 */
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	/// <summary>
	/// Summary description for Payer.
	/// </summary>
	public class Payer
	{
		public NullableInt PersonID=NullableInt.Null;
		public NullableInt ContactID=NullableInt.Null;

		public void SetEmployeeID(int employeeID)
		{
			PersonID.ID=employeeID;
			ContactID.IsNull=true;
		}
		public void SetContactID(int contactID)
		{
			ContactID.ID=contactID;
			PersonID.IsNull=true;
		}

		public int Save(SqlTransaction transaction)
		{
			SqlCommand cmd=Data.CreateSqlCommand("spPayerSave",transaction);
			SqlParameterCollection parameters = cmd.Parameters;
			FillParameters(parameters);
			SqlParameter payerID=parameters.Add("@payer_id",SqlDbType.Int);
			payerID.Direction=ParameterDirection.Output;
			cmd.ExecuteNonQuery();
			return (int) payerID.Value;
		}

		internal void FillParameters(SqlParameterCollection parameters)
		{
			
			parameters.Add("@person_id", SqlDbType.Int).Value = this.PersonID.Value;
			parameters.Add("@contact_id", SqlDbType.Int).Value = this.ContactID.Value;
		}
	}
}
