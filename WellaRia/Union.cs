/*
 * Represents a union with a BU code and a name, and writes it through the union stored procedures.
 * Insert and Update look up the server version, build a command on a connection or transaction,
 * and let FillParameters decide whether BU is sent. UnionX adds the key and list-item members.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using WelleFen;

namespace WellaRia
{
	// Union Object

	public class Union
	{
		public string BU = "";
		public string Text = "";

		public override string ToString()
		{
            // An empty BU, or one equal to Text, shows just Text; otherwise both are joined, so BU
            // "L12" with Text "Local" displays as "L12 Local".
            if (this.BU.Length == 0 || this.BU == this.Text)
            {
                return Text;
            }
            else
            {
                return this.BU + " " + this.Text;
            }
		}

		private void FillParameters(SqlParameterCollection parameters, int version)
		{
            // BU is sent only to servers above version 76, as a parameter declared with a size of
            // five characters.
            if (version > 76)
            {
                parameters.Add("@bu", SqlDbType.NVarChar, 5).Value = this.BU;
            }
			parameters.Add("@union", SqlDbType.NVarChar, 50).Value = this.Text;
		}

		public void Update(SqlConnection openConnection, int unionID)
		{
            int version = Company.GetServerVersion(openConnection);
            MyUpdate(Data.CreateSqlCommand("spUnionUpdate", openConnection), version, unionID);
		}

		public void Update(SqlTransaction transaction, int unionID)
		{
            int version = Company.GetServerVersion(transaction);
			MyUpdate(Data.CreateSqlCommand("spUnionUpdate", transaction), version, unionID);
		}

        private void MyUpdate(SqlCommand command, int serverVersion, int unionID)
        {
            SqlParameterCollection parameters = command.Parameters;
            FillParameters(parameters, serverVersion);
            parameters.Add("@union_id", SqlDbType.Int).Value = unionID;

            command.ExecuteNonQuery();
        }

		public int Insert(SqlConnection openConnection)
		{
            int version = Company.GetServerVersion(openConnection);
			return MyInsert(Data.CreateSqlCommand("spUnionInsert", openConnection), version);
		}

		public int Insert(SqlTransaction transaction)
		{
            int version = Company.GetServerVersion(transaction);
			return MyInsert(Data.CreateSqlCommand("spUnionInsert", transaction), version);
		}

		private int MyInsert(SqlCommand command, int iServerVersion)
		{
			SqlParameterCollection parameters = command.Parameters;
			FillParameters(parameters, iServerVersion);

			// The new union key comes back through this output parameter after execution.
			SqlParameter p = parameters.Add("@union_id", SqlDbType.Int);
			p.Direction = ParameterDirection.Output;
			command.ExecuteNonQuery();
			return (int)p.Value;
		}
	}

	// Union Object for Variables

	public class UnionX : Union, IListItem
	{
		public int UnionID = 0;
		int IListItem.Key { get { return this.UnionID; } }
		/// <summary>
		/// Explicit IListItem members map the key to UnionID and the text to Text.
		/// </summary>
		string IListItem.Text { get { return this.Text; } set { this.Text = value; } }

		public void Update(SqlConnection openConnection)
		{
			this.Update(openConnection, this.UnionID);
		}

		public void Update(SqlTransaction transaction)
		{
			this.Update(transaction, this.UnionID);
		}
	}
}
