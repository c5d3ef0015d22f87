/*
 * Department holds a department's name and optional leave keeper and writes them through
 * spDepartmentInsert and spDepartmentUpdate, using either a connection or a transaction. Each
 * write first asks Company for the server version, because parameters are added by version:
 * @leave_keeper_id, and on update also @flags, are sent only from version 190. DepartmentX adds
 * the stored key for IListItem and self-update, and DepartmentSelect adds the leave keeper's
 * display name, which Departments fills when reading.
 */
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	public class Department
	{
		public string	DepartmentText;

		public override string ToString()
		{
			return DepartmentText;
		}

		private void FillParameters(SqlParameterCollection parameters, int version)
		{
			parameters.Add("@department", SqlDbType.NVarChar, 50).Value = DepartmentText;
			if (version >= 190)
			{
				parameters.Add("@leave_keeper_id", SqlDbType.Int).Value = LeaveKeeperID.Value;
			}
		}

		public int Insert(SqlConnection openConnection)
		{
            return MyInsert(Data.CreateSqlCommand("spDepartmentInsert", openConnection), Company.GetServerVersion(openConnection));
		}
		public int Insert(SqlTransaction transaction)
		{
            return MyInsert(Data.CreateSqlCommand("spDepartmentInsert", transaction), Company.GetServerVersion(transaction));
		}

		/// <summary>
		/// Starts as NullableInt.Null until a caller sets it or a read from a version 190 server
		/// fills it.
		/// </summary>
		public NullableInt LeaveKeeperID = NullableInt.Null;

		public void Update(SqlConnection openConnection, int departmentID)
		{
			OurUpdate(Data.CreateSqlCommand("spDepartmentUpdate", openConnection), Company.GetServerVersion(openConnection), departmentID);
		}
		public void Update(SqlTransaction transaction, int departmentID)
		{
			OurUpdate(Data.CreateSqlCommand("spDepartmentUpdate", transaction), Company.GetServerVersion(transaction), departmentID);
		}

		protected void OurUpdate(SqlCommand command, int v, int departmentID)
		{
            SqlParameterCollection parameters = command.Parameters;
            FillParameters(parameters, v);
			if (v >= 190)
			{
				// The flags value is always 1 here, and only servers at version 190 or above
				// receive it.
				parameters.Add("@flags", SqlDbType.Int).Value = 1;
			}
			parameters.Add("@department_id", departmentID).Value = departmentID;
			command.ExecuteNonQuery();
		}

		private int MyInsert(SqlCommand command, int v)
		{
            SqlParameterCollection parameters = command.Parameters;
            FillParameters(parameters, v);
			// The new department ID comes back through this output parameter after the procedure
			// runs.
			SqlParameter parameter									                = parameters.Add("@department_id", SqlDbType.Int);
			parameter.Direction										                = ParameterDirection.Output;
			command.ExecuteNonQuery();
			return (int) parameter.Value;
		}

	}

    public class DepartmentX : Department, IListItem
    {
        public int DepartmentID;

        #region IListItem Members

        int IListItem.Key
        {
            get { return DepartmentID; }
        }

        string IListItem.Text
        {
            get
            {
                return DepartmentText;
            }
            set
            {
                DepartmentText = value;
            }
        }
        #endregion

        public void Update(SqlConnection openConnection)
		{
			this.Update(openConnection, this.DepartmentID);
		}
		public void Update(SqlTransaction transaction)
		{
			this.Update(transaction, this.DepartmentID);
		}
	}

	public class DepartmentSelect : DepartmentX
	{
		public string LeaveKeeper = "";
	}
}
