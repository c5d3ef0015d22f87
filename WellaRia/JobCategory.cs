/*
 * Saves and reads job categories, each a name plus a report row, through stored procedures. Insert
 * and Update get the server version first, because FillParameters sends @report_row only from
 * version 82 on. JobCategories deletes and lists categories, and the list reader likewise reads
 * Report Row only from version 82. Two lookups return a single category ID from
 * spJobCategoryGetFirst, but only when the server version is at least 25.
 */
using System.Data.SqlClient;
using WelleFen;
using System.Collections;

namespace WellaRia
{
    #region JobCategory

    public class JobCategory
    {
        public string Text;
        /// <summary>
        /// Sent and read only on server version 82 or later. On older servers a listed category
        /// keeps the default value 0.
        /// </summary>
        public int ReportRow; 
        
        public override string ToString()
        {
            return Text;
        }

        private SqlParameter FillParameters(int version, SqlParameterCollection parameters)
        {
            parameters.Add("@category", System.Data.SqlDbType.NVarChar, 50).Value = Text;
            if (version >= 82) 
            {
                parameters.Add("@report_row", System.Data.SqlDbType.Int).Value = ReportRow;
            }

            return parameters.Add("@category_id", System.Data.SqlDbType.Int);
        }

        /// <summary>
        /// Insert
        /// </summary>
        /// <returns>The row ID corresponding to this insert</returns>
        /// <remarks>This command is NOT atomic.</remarks>
        public int Insert(SqlConnection openConnection)
        {
            int version = Company.GetServerVersion(openConnection);
            return MyInsert(version, Data.CreateSqlCommand("spJobCategoryInsert", openConnection));
        }

        public int Insert(SqlTransaction transaction)
        {
            int version = Company.GetServerVersion(transaction);
            return MyInsert(version, Data.CreateSqlCommand("spJobCategoryInsert", transaction));
        }

        public void Update(SqlConnection openConnection, int CategoryID)
        {
            int version = Company.GetServerVersion(openConnection);
            MyUpdate(version, Data.CreateSqlCommand("spJobCategoryUpdate", openConnection), CategoryID);
        }

        public void Update(SqlTransaction transaction, int CategoryID)
        {
            int version = Company.GetServerVersion(transaction);
            MyUpdate(version, Data.CreateSqlCommand("spJobCategoryUpdate", transaction), CategoryID);
        }

        private int MyInsert(int version, SqlCommand command)
        {
            // Direction must become Output before ExecuteNonQuery, or no new ID comes back. The
            // cast afterwards throws if the procedure left the value DBNull.
            SqlParameter parmIDreturn = FillParameters(version, command.Parameters);
            parmIDreturn.Direction = System.Data.ParameterDirection.Output;


            command.ExecuteNonQuery();
            return (int)parmIDreturn.Value;
        }

        private void MyUpdate(int version, SqlCommand command, int CategoryID)
        {
            SqlParameter parmID = FillParameters(version, command.Parameters);
            // The parameter keeps its default input direction and carries the ID of the row to
            // update.
            parmID.Value = CategoryID;

            command.ExecuteNonQuery();
        }
    }
    #endregion JobCategory

    #region JobCategoryX
    /// <summary>
    /// The explicit IListItem members map Key to CategoryID and Text to the category name.
    /// </summary>
    public class JobCategoryX : JobCategory, IListItem
    {
        public int CategoryID;

        int IListItem.Key { get { return CategoryID; } }
        string IListItem.Text { get { return Text; } set { Text = value; } }
    }
    #endregion JobCategoryX

    #region JobCategories
    public class JobCategories
    {
        public static void Delete(SqlConnection connection, int CategoryID)
        {
            Data.ExecuteCommand(connection, "spJobCategoryDelete", "@category_id", CategoryID);
        }

        public static void Delete(SqlTransaction transaction, int CategoryID)
        {
            Data.ExecuteCommand(transaction, "spJobCategoryDelete", "@category_id", CategoryID);
        }

        public static JobCategoryX[] List(SqlConnection openConnection)
        {
            int version = Company.GetServerVersion(openConnection);
            ArrayList employees = new ArrayList();
            using (System.Data.IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spJobCategoryList"))
            {
                // The version is passed in so the ordinal cache looks up Report Row only where the
                // result set has that column. Looking it up on an older server would throw.
                JobCategoryXOrdinals ordinals = new JobCategoryXOrdinals(version, reader);
                while (reader.Read())
                {
                    JobCategoryX employee = new JobCategoryX();
                    ordinals.FillObjectFromReader(employee, reader);
                    employees.Add(employee);
                }
            }
            return (JobCategoryX[])employees.ToArray(typeof(JobCategoryX));
        }

        private class JobCategoryXOrdinals
        {
            private int m_iJobCategoryOrdinal;
            private int m_iCategoryIDOrdinal;
            /// <summary>
            /// A value of -1 marks Report Row as absent. FillObjectFromReader reads the column only
            /// when the ordinal is 0 or higher.
            /// </summary>
            private int m_iReportRowOrdinal = -1;

            public JobCategoryXOrdinals(int version, System.Data.IDataReader reader)
            {
                m_iJobCategoryOrdinal = reader.GetOrdinal("Category");
                m_iCategoryIDOrdinal = reader.GetOrdinal("CategoryID");
                if (version >= 82)
                {
                    m_iReportRowOrdinal = reader.GetOrdinal("Report Row");
                }
            }
            public void FillObjectFromReader(JobCategoryX job, System.Data.IDataReader reader)
            {
                job.CategoryID = reader.GetInt32(m_iCategoryIDOrdinal);
                job.Text = reader.GetString(m_iJobCategoryOrdinal);
                if (m_iReportRowOrdinal >= 0)
                {
                    job.ReportRow = reader.GetInt32(m_iReportRowOrdinal);
                }
            }
        }


        public static NullableInt GetFirstCategoryIDv25(SqlConnection openConnection)
        {
            int version = Company.GetServerVersion(openConnection);
            if (version < 25)
            {
                return NullableInt.Null;
            }
            return Data.ExecuteCommandReturnNullableInt(openConnection, "spJobCategoryGetFirst", "@category_id");
        }
        /// <summary>
        /// Same as GetFirstCategoryIDv25, but it runs inside the given transaction.
        /// </summary>
        public static NullableInt GetCategoryIDv25(SqlTransaction trans)
        {
            int version = Company.GetServerVersion(trans);
            if (version < 25)
            {
                return NullableInt.Null;
            }
            return Data.ExecuteCommandReturnNullableInt(trans, "spJobCategoryGetFirst", "@category_id");
        }
    }
    #endregion JobCategories
}
