/*
 * Adds the stored check ID to a new-hire checklist entry, so the entry can be updated without
 * passing the ID separately.
 */
using System.Data;
using System.Data.SqlClient;

namespace WellaRia
{
	public class EmployeeChecklistNewHireX : EmployeeChecklistNewHire
	{
		#region Update

		/// <summary>
		/// Forwards to the EmployeeChecklistNewHires overload that reads CheckID from this object.
		/// </summary>
		public void Update(SqlConnection openConnection)
		{
			EmployeeChecklistNewHires.Update(openConnection,this);
		}

		public void Update(SqlTransaction transaction)
		{
			EmployeeChecklistNewHires.Update(transaction,this);
		}

		#endregion
		#region Insert

		internal void FillParameters(SqlParameterCollection parameters)
		{
			//----------------------------------------------------------------
			// Always supported
			//----------------------------------------------------------------
			base.FillParameters(parameters);
			parameters.Add("@check_id",SqlDbType.Int).Value = CheckID;
		}

		#endregion

		//--------------------------------------------------------------------
		// Data members
		//--------------------------------------------------------------------
		public int CheckID;
	}
}
