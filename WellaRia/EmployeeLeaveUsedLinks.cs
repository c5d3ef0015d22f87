/*
 * Deletes leave-used link rows by item ID and lists the links for one leave ID as
 * EmployeeLeaveUsedLinkX objects. List runs spEmployeeLeaveUsedLinkList, resolves the four column
 * ordinals once through the nested ordinals class, then fills one object per row. Delete passes a
 * single @item_id to spEmployeeLeaveUsedLinkDelete on a connection or a transaction.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using WelleFen;

namespace WellaRia
{
	public class EmployeeLeaveUsedLinks
	{

		public static void Delete(SqlConnection openConnection, int itemID)
		{
			MyDelete(Data.CreateSqlCommand("spEmployeeLeaveUsedLinkDelete", openConnection), itemID);
		}

		public static void Delete(SqlTransaction t, int itemID)
		{
			MyDelete(Data.CreateSqlCommand("spEmployeeLeaveUsedLinkDelete", t), itemID);
		}

		private static void MyDelete(SqlCommand c, int itemID)
		{
			c.Parameters.Add("@item_id", SqlDbType.Int).Value = itemID;
			c.ExecuteNonQuery();
		}


		public static EmployeeLeaveUsedLinkX[] List(SqlConnection openConnection, int leaveID)
		{
			ArrayList list;
			IDataReader reader;
			EmployeeLeaveUsedLinkXOrdinals ordinals;
			EmployeeLeaveUsedLinkX item;

			// A server version below 200 returns an empty array without running the procedure; for
			// example 199 returns zero items while 200 runs the query.
			if (Company.GetServerVersion(openConnection) < 200)
			{
				return new EmployeeLeaveUsedLinkX[0];
			}

			list = new ArrayList();
			reader = Data.ExecuteCommandReturnReader(
				openConnection,
				"spEmployeeLeaveUsedLinkList"
				, "@leave_id", leaveID
				);
			try
			{
				// GetOrdinal throws if a column is absent, so the result set must carry TypeID,
				// EmployeeID, LeaveID and ItemID; resolving them once avoids a name lookup for
				// every row.
				ordinals = new EmployeeLeaveUsedLinkXOrdinals(reader);
				while (reader.Read())
				{
					item = new EmployeeLeaveUsedLinkX();
					ordinals.FillItemFromReader(item, reader);
					list.Add(item);
				}
			}
			finally
			{
				// Disposing in finally releases the reader even when a row fails to read, such as
				// a GetInt32 on a database NULL.
				if (reader != null) ((IDisposable)reader).Dispose();
			}
			return (EmployeeLeaveUsedLinkX[])list.ToArray(typeof(EmployeeLeaveUsedLinkX));
		}

		private class EmployeeLeaveUsedLinkXOrdinals
		{
			private int m_iTypeIDOrdinal;
			private int m_iEmployeeIDOrdinal;
			private int m_iLeaveIDOrdinal;
			private int m_iItemIDOrdinal;

			public EmployeeLeaveUsedLinkXOrdinals(IDataReader r)
			{
				this.m_iTypeIDOrdinal = r.GetOrdinal("TypeID");
				this.m_iEmployeeIDOrdinal = r.GetOrdinal("EmployeeID");
				this.m_iLeaveIDOrdinal = r.GetOrdinal("LeaveID");
				this.m_iItemIDOrdinal = r.GetOrdinal("ItemID");
			}

			public void FillItemFromReader(EmployeeLeaveUsedLinkX o, IDataReader r)
			{
				o.TypeID = r.GetInt32(this.m_iTypeIDOrdinal);
				o.EmployeeID = r.GetInt32(this.m_iEmployeeIDOrdinal);
				o.LeaveID = r.GetInt32(this.m_iLeaveIDOrdinal);
				o.ItemID = r.GetInt32(this.m_iItemIDOrdinal);
			}
		} // EmployeeLeaveUsedLinkXOrdinals

	} // EmployeeLeaveUsedLinks
} // WellaRia
