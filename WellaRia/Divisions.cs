/*
 * Reads and deletes divisions through stored procedures, with the server version from Company
 * deciding which columns and parameters are used. Select and List build DivisionSelect objects
 * through DivisionSelectOrdinals, which reads the leave keeper columns only from version 200.
 * SelectForEmployee and ListAsListItems read just the name and key into WelleFen list items.
 * Delete may name a division to take over orphaned records, a parameter sent only above version
 * 140, and DeleteTest passes the check to TALLETRAUtilities.
 */
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using WelleFen;

namespace WellaRia
{
	public class Divisions
	{
        public static string GetDivisionFromDivisionID(SqlConnection openConnection, int divisionID)
        {
            return Data.ExecuteCommandReturnString(openConnection, "spDivisionGetDivisionFromDivisionID", "@division_id", divisionID, "@division");
        }

        public static void Delete(SqlConnection openConnection, int divisionID, NullableInt assignOrphansToDivisionID)
        {
            MyDelete(Data.CreateSqlCommand("spDivisionDelete", openConnection), Company.GetServerVersion(openConnection), divisionID, assignOrphansToDivisionID);
        }

        public static void Delete(SqlTransaction transaction, int divisionID, NullableInt assignOrphansToDivisionID)
        {
            MyDelete(Data.CreateSqlCommand("spDivisionDelete", transaction), Company.GetServerVersion(transaction), divisionID, assignOrphansToDivisionID);
        }
        
        private static void MyDelete(SqlCommand command, int version, int divisionID, NullableInt assignOrphansToDivisionID)
        {
            SqlParameterCollection parameters = command.Parameters;
            parameters.Add("@division_id", SqlDbType.Int).Value = divisionID;
            if (version > 140)
            {
                parameters.Add("@assign_orphans_to_division_id", SqlDbType.Int).Value = assignOrphansToDivisionID.Value;
            }
            command.ExecuteNonQuery();
		}

		public static string DeleteTest(SqlConnection openConnection, int divisionID)
		{
			return TALLETRAUtilities.DeleteTest(openConnection, DeleteObjectEnum.Division, divisionID);
		}

		public static DivisionX Select(SqlConnection openConnection, int divisionID)
		{
			// Read before the reader is opened and passed to the ordinals helper, which needs it
			// to choose the columns to look up.
			int v = Company.GetServerVersion(openConnection);
			using (IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spDivisionSelect", "@division_id", divisionID))
			{
				// Built before Read so the same ordinals serve whether or not a row exists;
				// GetOrdinal works from the result's schema.
				DivisionSelectOrdinals ordinals = new DivisionSelectOrdinals(reader, v);
                DivisionSelect division;
				if (reader.Read())
				{
                    division = new DivisionSelect();
					ordinals.FillObjectFromReader(division, reader);
				}
				else
				    division = null;
				// Null when no row matched; otherwise a DivisionSelect typed as DivisionX, so
				// callers cast it to reach LeaveKeeper.
				return division;
			}
		}

		/// <summary>
		/// Returns an open reader that the caller must dispose; List wraps it in a using block.
		/// </summary>
		public static IDataReader ListAsDataReader(SqlConnection openConnection)
		{
			return Data.ExecuteCommandReturnReader(openConnection, "spDivisionList");
		}

		public static DivisionSelect[] List(SqlConnection openConnection)
		{
			ArrayList items = new ArrayList();
			int v = Company.GetServerVersion(openConnection);
			using (IDataReader reader = ListAsDataReader(openConnection))
			{
				DivisionSelectOrdinals ordinals = new DivisionSelectOrdinals(reader, v);
				while (reader.Read())
				{
					DivisionSelect item = new DivisionSelect();
					ordinals.FillObjectFromReader(item, reader);
					items.Add(item);
				}
			}
			return (DivisionSelect[]) items.ToArray(typeof(DivisionSelect));
		}

        public static ListItem SelectForEmployee(SqlConnection openConnection, int employeeID)
        {
            using (IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spDivisionSelectForEmployee", "@employee_id", employeeID))
            {
                if (reader.Read())
                {
                    ListItem division = new ListItem();
                    ListItemOrdinals ordinals = new ListItemOrdinals(reader, "Division", "DivisionID");
                    ordinals.FillObjectFromReader(division, reader);
                    return division;
                }
                else
                    return null;
            }
        }

		public static WelleFen.IListItem[] ListAsListItems(SqlConnection openConnection)
		{
			// Passes false for @exclude_empty.
			return ListAsListItems(openConnection, false);
		}

        public static WelleFen.IListItem[] ListAsListItems(SqlConnection openConnection, bool excludeEmpty)
		{
			ArrayList items = new ArrayList();
            using (IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spDivisionListAsListItems", "@exclude_empty", excludeEmpty))
			{
				ListItemOrdinals ordinals = new ListItemOrdinals(reader, "Division", "DivisionID");
				while (reader.Read())
				{
					WelleFen.ListItem item = new WelleFen.ListItem();
					ordinals.FillObjectFromReader(item, reader);
					items.Add(item);
				}
			}
			// The array is typed to the interface, and an empty result gives an empty array, not
			// null.
			return (IListItem[]) items.ToArray(typeof(IListItem));
		}

		private class DivisionSelectOrdinals
		{
			private int m_iDivisionIDOrdinal;
			private int m_iDivisionOrdinal;
            /// <summary>
            /// -1 means the column was not looked up because the server is below version 200.
            /// </summary>
            private int m_iLeaveKeeperIDOrdinal = -1;
            private int m_iLeaveKeeperOrdinal = -1;

			public DivisionSelectOrdinals(IDataReader reader, int v)
			{
				m_iDivisionIDOrdinal																				= reader.GetOrdinal("DivisionID");
				m_iDivisionOrdinal																					= reader.GetOrdinal("Division");
				if (v >= 200)
				{
                    // Looked up only from version 200, since GetOrdinal throws for a column absent
                    // from the result.
                    m_iLeaveKeeperIDOrdinal = reader.GetOrdinal("LeaveKeeperID");
                    m_iLeaveKeeperOrdinal = reader.GetOrdinal("Leave Keeper");
                }
			}

			public void FillObjectFromReader(DivisionSelect item, IDataReader reader)
			{
				item.DivisionID													= reader.GetInt32(m_iDivisionIDOrdinal);
				item.DivisionText												= reader.GetString(m_iDivisionOrdinal);
				// Negative ordinals skip these fields, so on older servers LeaveKeeperID stays
				// NullableInt.Null and LeaveKeeper stays an empty string.
				if (m_iLeaveKeeperIDOrdinal >= 0)
                {
                    item.LeaveKeeperID = new NullableInt(reader, m_iLeaveKeeperIDOrdinal);
                }
				if (m_iLeaveKeeperOrdinal >= 0)
				{
					item.LeaveKeeper = reader.GetString(m_iLeaveKeeperOrdinal);
				}
			}
		}
	}
}
