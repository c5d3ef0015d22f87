/*
 * Adds the stored check ID to an exit-checklist entry, so the entry can be updated without passing
 * the ID separately.
 */
using System.Data;
using System.Data.SqlClient;

namespace WellaRia
{
	public class EmployeeChecklistExitX : EmployeeChecklistExit
	{
		#region Update

		/// <summary>
		/// Forwards to the EmployeeChecklistExits overload that reads CheckID from this object.
		/// </summary>
		public void Update(SqlConnection openConnection)
		{
			EmployeeChecklistExits.Update(openConnection,this);
		}

		public void Update(SqlTransaction transaction)
		{
			EmployeeChecklistExits.Update(transaction,this);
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
