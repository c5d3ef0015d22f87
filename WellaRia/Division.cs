/*
 * Division holds a division's name and optional leave keeper and saves them through
 * spDivisionInsert and spDivisionUpdate, using either a connection or a transaction. Each write
 * asks Company for the server version first, and @leave_keeper_id is sent only from version 200.
 * DivisionX adds the stored key for IListItem and self-update, and DivisionSelect carries the
 * leave keeper's display name, which is filled in when Divisions reads rows.
 */
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	public class Division
	{
		public string	DivisionText;

		public override string ToString()
		{
			return DivisionText;
		}

		private void FillParameters(SqlParameterCollection parameters, int version)
		{
			parameters.Add("@division", SqlDbType.NVarChar, 50).Value		= DivisionText;
			if (version >= 200)
			{
				parameters.Add("@leave_keeper_id", SqlDbType.Int).Value = LeaveKeeperID.Value;
			}
		}

		public int Insert(SqlConnection openConnection)
		{
            return MyInsert(Data.CreateSqlCommand("spDivisionInsert", openConnection), Company.GetServerVersion(openConnection));
		}

		public int Insert(SqlTransaction transaction)
		{
			return MyInsert(Data.CreateSqlCommand("spDivisionInsert", transaction), Company.GetServerVersion(transaction));
		}

		public NullableInt LeaveKeeperID = NullableInt.Null;

		public void Update(SqlConnection openConnection, int divisionID)
		{
			OurUpdate(Data.CreateSqlCommand("spDivisionUpdate", openConnection), Company.GetServerVersion(openConnection), divisionID);
		}
		public void Update(SqlTransaction transaction, int divisionID)
		{
			OurUpdate(Data.CreateSqlCommand("spDivisionUpdate", transaction), Company.GetServerVersion(transaction), divisionID);
		}

		protected void OurUpdate(SqlCommand command, int v, int divisionID)
		{
            SqlParameterCollection parameters = command.Parameters;
            FillParameters(parameters, v);
			parameters.Add("@division_id", divisionID).Value = divisionID;
			command.ExecuteNonQuery();
		}

		private int MyInsert(SqlCommand command, int v)
		{
            SqlParameterCollection parameters = command.Parameters;
            FillParameters(parameters, v);
			// Added after FillParameters; its value is read back as the new division ID once the
			// procedure has run.
			SqlParameter parameter									                = parameters.Add("@division_id", SqlDbType.Int);
			parameter.Direction										                = ParameterDirection.Output;
			command.ExecuteNonQuery();
			return (int) parameter.Value;
		}

	}

    public class DivisionX : Division, IListItem
    {
        public int DivisionID;

        #region IListItem Members

        int IListItem.Key
        {
            get { return DivisionID; }
        }

        string IListItem.Text
        {
            get
            {
                return DivisionText;
            }
            set
            {
                DivisionText = value;
            }
        }
        #endregion

        /// <summary>
        /// Forwards its own DivisionID to the base Update, which fetches the server version and
        /// builds the command.
        /// </summary>
        public void Update(SqlConnection openConnection)
		{
			this.Update(openConnection, this.DivisionID);
		}
		public void Update(SqlTransaction transaction)
		{
			this.Update(transaction, this.DivisionID);
		}
	}

	public class DivisionSelect : DivisionX
	{
		public string LeaveKeeper = "";
	}
}
