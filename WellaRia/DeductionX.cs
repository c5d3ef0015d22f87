/*
 * Writes deductions to the database through stored procedures, taking either an open connection or
 * a transaction. Deduction holds the text and code and builds the shared parameters. Insert adds
 * an output ID parameter and returns the new key, while Update passes the key in. DeductionX adds
 * the stored key, so it can update itself and expose its key and text through IListItem.
 */
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	public class Deduction
	{
		public string Text;
		public string Code;

        public int Insert(SqlConnection openConnection)
        {
            return MyInsert(Data.CreateSqlCommand("spDeductionInsert", openConnection));
        }
        public int Insert(SqlTransaction transaction)
        {
            return MyInsert(Data.CreateSqlCommand("spDeductionInsert", transaction));
        }
        private int MyInsert(SqlCommand command)
        {
            SqlParameterCollection parameters = command.Parameters;
            FillParameters(parameters);
            SqlParameter parameter = parameters.Add("@deduction_id", SqlDbType.Int);
            parameter.Direction = ParameterDirection.Output;
            command.ExecuteNonQuery();
            return (int) parameter.Value;
        }

        public void Update(SqlConnection openConnection, int deductionID)
        {
            MyUpdate(Data.CreateSqlCommand("spDeductionUpdate", openConnection), deductionID);
        }
        public void Update(SqlTransaction transaction, int deductionID)
        {
            MyUpdate(Data.CreateSqlCommand("spDeductionUpdate", transaction), deductionID);
        }

        /// <summary>
        /// Protected so DeductionX can reuse it with its own DeductionID; here the key goes in as
        /// an ordinary input parameter.
        /// </summary>
        protected void MyUpdate(SqlCommand command, int deductionID)
        {
            SqlParameterCollection parameters = command.Parameters;
            FillParameters(parameters);
            parameters.Add("@deduction_id", SqlDbType.Int).Value = deductionID;
            command.ExecuteNonQuery();
        }

		private void FillParameters(SqlParameterCollection parameters)
		{
            // Text maps to @deduction and Code to @deduction_code, and both are declared with a
            // size of 50.
            parameters.Add("@deduction", SqlDbType.NVarChar, 50).Value = Text;
            parameters.Add("@deduction_code", SqlDbType.NVarChar, 50).Value = Code;
		}
	}

    public class DeductionX : Deduction, IListItem
    {
        public int DeductionID;

        public void Update(SqlConnection openConnection)
        {
            MyUpdate(Data.CreateSqlCommand("spDeductionUpdate", openConnection), DeductionID);
        }
        public void Update(SqlTransaction transaction)
        {
            MyUpdate(Data.CreateSqlCommand("spDeductionUpdate", transaction), DeductionID);
        }

        #region IListItem Members

        int IListItem.Key
        {
            get { return DeductionID; }
        }

        string IListItem.Text
        {
            get
            {
                return this.Text;
            }
            set
            {
                this.Text = value;
            }
        }
        #endregion

    }
}
