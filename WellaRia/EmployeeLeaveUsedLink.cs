/*
 * Writes a leave-used link row, made of a type ID, an employee ID and a leave ID, through the
 * spEmployeeLeaveUsedLinkInsert and spEmployeeLeaveUsedLinkUpdate stored procedures. Each public
 * Insert or Update builds a command on either an open connection or a transaction and hands it to
 * a shared helper. That helper adds the three field parameters through FillParameters and then
 * adds @item_id. The subclass EmployeeLeaveUsedLinkX carries its own ItemID and reuses the
 * protected update helper.
 */
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	public class EmployeeLeaveUsedLink
	{
		public int TypeID;
		public int EmployeeID;
		public int LeaveID;

		public int Insert(SqlConnection openConnection)
		{
			return MyInsert(Data.CreateSqlCommand("spEmployeeLeaveUsedLinkInsert", openConnection));
		}

		public int Insert(SqlTransaction t)
		{
			return MyInsert(Data.CreateSqlCommand("spEmployeeLeaveUsedLinkInsert", t));
		}

		public void Update(SqlConnection openConnection, int itemID)
		{
			OurUpdate(Data.CreateSqlCommand("spEmployeeLeaveUsedLinkUpdate", openConnection), itemID);
		}

		public void Update(SqlTransaction t, int itemID)
		{
			OurUpdate(Data.CreateSqlCommand("spEmployeeLeaveUsedLinkUpdate", t), itemID);
		}

		protected void OurUpdate(SqlCommand command, int itemID)
		{
			SqlParameterCollection parameters = command.Parameters;
			FillParameters(parameters);
			parameters.Add("@item_id", SqlDbType.Int).Value = itemID;
			command.ExecuteNonQuery();
		}

		private int MyInsert(SqlCommand command)
		{
			SqlParameterCollection parameters = command.Parameters;
			FillParameters(parameters);
			// On insert @item_id is an output instead, and the procedure must set it, since
			// casting a database NULL to int throws.
			SqlParameter pItemID = parameters.Add("@item_id", SqlDbType.Int);
			pItemID.Direction = ParameterDirection.Output;
			command.ExecuteNonQuery();
			return (int)pItemID.Value;
		}

		private void FillParameters(SqlParameterCollection c)
		{
			c.Add("@type_id", SqlDbType.Int).Value = TypeID;
			c.Add("@employee_id", SqlDbType.Int).Value = EmployeeID;
			c.Add("@leave_id", SqlDbType.Int).Value = LeaveID;
		}

	} // EmployeeLeaveUsedLink
} // WellaRia

#region TablesToStoredProcedures generated code
namespace WellaRia
{
	/// <summary>
	/// Class EmployeeLeaveUsedLinkX inherits class EmployeeLeaveUsedLink.
	/// If a method requires an EmployeeLeaveUsedLinkX, it is perfectly acceptable
	/// to supply an instance of EmployeeLeaveUsedLink.
	/// Field ItemID is added for objects created from a query.
	/// </summary>
	public class EmployeeLeaveUsedLinkX : EmployeeLeaveUsedLink
	{
		public int ItemID;

		public void Update(SqlConnection openConnection)
		{
			OurUpdate(Data.CreateSqlCommand("spEmployeeLeaveUsedLinkUpdate", openConnection), ItemID);
		}

		public void Update(SqlTransaction t)
		{
			OurUpdate(Data.CreateSqlCommand("spEmployeeLeaveUsedLinkUpdate", t), ItemID);
		}
	} // EmployeeLeaveUsedLinkX

} // WellaRia
#endregion
