/*
 * Reads and deletes departments through stored procedures, with columns and parameters chosen by
 * the server version that Company reports. Select and List read full DepartmentSelect objects
 * through DepartmentSelectOrdinals, which looks up the leave keeper columns only from version 190.
 * SelectForEmployee and ListAsListItems read just the name and key into WelleFen list items.
 * Delete can name a department to receive orphaned records, which is sent only to servers above
 * version 140, and DeleteTest hands the check to TALLETRAUtilities. ListAsDataReader returns an
 * open reader, which List wraps and disposes.
 */
using System.Collections;
using System.Data;
using WelleFen;
using System.Data.SqlClient;

namespace WellaRia
{
	public class Departments
	{
        public static string GetDepartmentFromDepartmentID(SqlConnection openConnection, int departmentID)
        {
            return Data.ExecuteCommandReturnString(openConnection, "spDepartmentGetDepartmentFromDepartmentID", "@department_id", departmentID, "@department");
        }
        public static void Delete(SqlConnection openConnection, int departmentID, NullableInt assignOrphansToDepartmentID)
        {
            MyDelete(Data.CreateSqlCommand("spDepartmentDelete", openConnection), Company.GetServerVersion(openConnection), departmentID, assignOrphansToDepartmentID);
        }

        public static void Delete(SqlTransaction transaction, int departmentID, NullableInt assignOrphansToDepartmentID)
        {
            MyDelete(Data.CreateSqlCommand("spDepartmentDelete", transaction), Company.GetServerVersion(transaction), departmentID, assignOrphansToDepartmentID);
        }

        private static void MyDelete(SqlCommand command, int version, int departmentID, NullableInt assignOrphansToDepartmentID)
        {
            SqlParameterCollection parameters = command.Parameters;
            parameters.Add("@department_id", SqlDbType.Int).Value = departmentID;
            if (version > 140)
            {
                parameters.Add("@assign_orphans_to_department_id", SqlDbType.Int).Value = assignOrphansToDepartmentID.Value;
            }
            command.ExecuteNonQuery();
        }

		public static string DeleteTest(SqlConnection openConnection, int departmentID)
		{
			return TALLETRAUtilities.DeleteTest(openConnection, DeleteObjectEnum.Department, departmentID);
		}

		public static DepartmentX Select(SqlConnection openConnection, int departmentID)
		{
			int v = Company.GetServerVersion(openConnection);
			// The version is read first because the ordinals helper needs it to decide which
			// columns to look up.
			using (IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spDepartmentSelect", "@department_id", departmentID))
			{
				// Ordinals are resolved before Read; this works because GetOrdinal uses the
				// result's schema, not the current row.
				DepartmentSelectOrdinals ordinals = new DepartmentSelectOrdinals(reader, v);
				DepartmentSelect department;
				// The declared return type is DepartmentX, but the object built is a
				// DepartmentSelect, so callers can cast it to reach LeaveKeeper.
				if (reader.Read())
				{
					department = new DepartmentSelect();
					ordinals.FillObjectFromReader(department, reader);
				}
				else
				    department = null;
				return department;
			}
		}

		/// <summary>
		/// The caller owns the returned reader and must dispose it; List does so with a using
		/// block.
		/// </summary>
		public static IDataReader ListAsDataReader(SqlConnection openConnection)
		{
			return Data.ExecuteCommandReturnReader(openConnection, "spDepartmentList");
		}

		public static DepartmentSelect[] List(SqlConnection openConnection)
		{
			ArrayList items = new ArrayList();
			int v = Company.GetServerVersion(openConnection);
			using (IDataReader reader = ListAsDataReader(openConnection))
			{
				DepartmentSelectOrdinals ordinals = new DepartmentSelectOrdinals(reader, v);
				while (reader.Read())
				{
					DepartmentSelect item = new DepartmentSelect();
					ordinals.FillObjectFromReader(item, reader);
					items.Add(item);
				}
			}
			return (DepartmentSelect[]) items.ToArray(typeof(DepartmentSelect));
		}

        public static ListItem SelectForEmployee(SqlConnection openConnection, int employeeID)
        {
            using (IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spDepartmentSelectForEmployee", "@employee_id", employeeID))
            {
                if (reader.Read())
                {
                    ListItem department = new ListItem();
                    ListItemOrdinals ordinals = new ListItemOrdinals(reader, "Department", "DepartmentID");
                    ordinals.FillObjectFromReader(department, reader);
                    return department;
                }
                else
                    return null;
            }
        }

		public static WelleFen.IListItem[] ListAsListItems(SqlConnection openConnection)
		{
            // Defaults to passing false for @exclude_empty.
            return ListAsListItems(openConnection, false);
		}

        public static WelleFen.IListItem[] ListAsListItems(SqlConnection openConnection, bool excludeEmpty)
		{
			ArrayList items = new ArrayList();
            using (IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spDepartmentListAsListItems", "@exclude_empty", excludeEmpty))
			{
				ListItemOrdinals ordinals = new ListItemOrdinals(reader, "Department", "DepartmentID");
				while (reader.Read())
				{
					WelleFen.ListItem item = new WelleFen.ListItem();
					ordinals.FillObjectFromReader(item, reader);
					items.Add(item);
				}
			}
			// ToArray with the interface type yields an IListItem array directly; when there are
			// no rows it is empty, not null.
			return (IListItem[]) items.ToArray(typeof(IListItem));
		}

		/// <summary>
		/// Maps rows from spDepartmentSelect and spDepartmentList onto DepartmentSelect, holding
		/// the column positions for one reader.
		/// </summary>
		private class DepartmentSelectOrdinals
		{
			private int m_iDepartmentIDOrdinal;
			private int m_iDepartmentOrdinal;
            /// <summary>
            /// -1 marks a column that was not looked up because the server is below version 190;
            /// FillObjectFromReader skips any field whose ordinal is negative.
            /// </summary>
            private int m_iLeaveKeeperIDOrdinal = -1;
            private int m_iLeaveKeeperOrdinal = -1;

			public DepartmentSelectOrdinals(IDataReader reader, int v)
			{
				m_iDepartmentIDOrdinal																				= reader.GetOrdinal("DepartmentID");
				m_iDepartmentOrdinal																				= reader.GetOrdinal("Department");
				if (v >= 190)
				{
					// Looking these up on older servers would throw, since GetOrdinal fails for a
					// column the result does not contain.
					m_iLeaveKeeperIDOrdinal = reader.GetOrdinal("LeaveKeeperID");
                    m_iLeaveKeeperOrdinal = reader.GetOrdinal("Leave Keeper");
				}
			}

			public void FillObjectFromReader(DepartmentSelect item, IDataReader reader)
			{
				item.DepartmentID												= reader.GetInt32(m_iDepartmentIDOrdinal);
				item.DepartmentText												= reader.GetString(m_iDepartmentOrdinal);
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
