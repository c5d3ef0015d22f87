/*
 * Holds one exit-checklist entry for an employee and turns it into the @check, @order,
 * @employee_id and @completed parameters, sending the completion date as a day count past 1900.
 * Insert and Update forward to EmployeeChecklistExits. Update needs the check ID from the caller
 * because this type stores none.
 */
using System.Data;
using System.Data.SqlClient;

namespace WellaRia
{
	public class EmployeeChecklistExit
	{
		internal void FillParameters(SqlParameterCollection parameters)
		{
			//----------------------------------------------------------------
			// Always supported
			//----------------------------------------------------------------
			parameters.Add("@check",SqlDbType.VarChar,50).Value = Check;
			parameters.Add("@order",SqlDbType.Int).Value = Order;
			parameters.Add("@employee_id",SqlDbType.Int).Value = EmployeeID.Value;
			parameters.Add("@completed",SqlDbType.Int).Value = Completed.ToDaysPast1900();
		}

		#region Insert

		/// <summary>
		/// Returns the check ID that the insert procedure sends back through its output parameter.
		/// </summary>
		public int Insert(SqlConnection openConnection)
		{
			return EmployeeChecklistExits.Insert(openConnection,this);
		}

		public int Insert(SqlTransaction transaction)
		{
			return EmployeeChecklistExits.Insert(transaction,this);
		}

		#endregion

		#region Update

		/// <summary>
		/// checkID picks the row to change, because the base entry carries no ID of its own.
		/// </summary>
		public void Update(SqlConnection openConnection,int checkID)
		{
			EmployeeChecklistExits.Update(openConnection,this,checkID);
		}

		public void Update(SqlTransaction transaction,int checkID)
		{
			EmployeeChecklistExits.Update(transaction,this,checkID);
		}

		#endregion

		//--------------------------------------------------------------------
		// Data members
		//--------------------------------------------------------------------
		public WelleFen.NullableInt EmployeeID;
		public WelleFen.NullableDate Completed;
		public int Order;
		public string Check;
	}
}
