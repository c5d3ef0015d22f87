/*
 * Persists credits attached to invoices through stored procedures. InvoiceCredit carries comment,
 * amount and date and writes its own parameters, so inserts and updates are instance methods that
 * take the invoice or credit key. InvoiceCreditX adds the stored key, InvoiceCreditSelect adds the
 * owning invoice id, and the static InvoiceCredits class handles delete, single select and
 * per-invoice listing, copying rows through InvoiceCreditSelectOrdinals.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;

using WelleFen;

namespace WellaRia
{
    //--------------------------------------------------------------------
    //				InvoiceCredit
    //--------------------------------------------------------------------
    public class InvoiceCredit
    {
        public string Comment;
        public decimal Amount;
        /// <summary>
        /// Sent to the database as an integer day number and read back as a DateTime from the Date
        /// column.
        /// </summary>
        public DateTime Date;

        /// <summary>
        /// Private, so only this class's insert and update paths can build the shared comment,
        /// amount and day parameters.
        /// </summary>
        private void FillParameters(SqlParameterCollection parameters)
        {
            parameters.Add("@comment", SqlDbType.NVarChar, 50).Value = Comment;
            parameters.Add("@amount", SqlDbType.Money).Value = Amount;
            // The date is converted by NullableDate.ConvertDateTimeToDaysPast1900 and sent as an
            // int, not as a date type.
            parameters.Add("@day", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(Date);
        }

        public int Insert(SqlConnection openConnection, int invoiceID)
        {
            return MyInsert(Data.CreateSqlCommand("spInvoiceCreditInsert", openConnection), invoiceID);
        }

        public int Insert(SqlTransaction transaction, int invoiceID)
        {
            return MyInsert(Data.CreateSqlCommand("spInvoiceCreditInsert", transaction), invoiceID);
        }

        private int MyInsert(SqlCommand command, int invoiceID)
        {
            SqlParameterCollection parameters = command.Parameters;
            FillParameters(parameters);
            parameters.Add("@invoice_id", SqlDbType.Int).Value = invoiceID;

            SqlParameter outputIdParam = parameters.Add("@credit_id", SqlDbType.Int);
            outputIdParam.Direction = ParameterDirection.Output;

            command.ExecuteNonQuery();

            // The cast expects the procedure to set @credit_id; a DBNull there would throw
            // InvalidCastException.
            return (int)outputIdParam.Value;
        }

        public void Update(SqlConnection openConnection, int creditID)
        {
            MyUpdate(Data.CreateSqlCommand("spInvoiceCreditUpdate", openConnection), creditID);
        }

        public void Update(SqlTransaction transaction, int creditID)
        {
            MyUpdate(Data.CreateSqlCommand("spInvoiceCreditUpdate", transaction), creditID);
        }

        /// <summary>
        /// Sends the same three value parameters as insert plus the key of the credit to overwrite;
        /// the invoice link is not sent, so an update cannot move a credit to another invoice.
        /// </summary>
        private void MyUpdate(SqlCommand command, int creditID)
        {
            SqlParameterCollection parameters = command.Parameters;
            FillParameters(parameters);
            parameters.Add("@credit_id", SqlDbType.Int).Value = creditID;

            command.ExecuteNonQuery();
        }
    }
    //--------------------------------------------------------------------
    //				InvoiceCreditX
    //--------------------------------------------------------------------
    public class InvoiceCreditX : InvoiceCredit, IListItem
    {
        /// <summary>
        /// Key of the stored credit; the parameterless Update overloads pass it to the inherited
        /// Update.
        /// </summary>
        public int CreditID;

        public void Update(SqlConnection openConnection)
        {
            Update(openConnection, CreditID);
        }

        public void Update(SqlTransaction transaction)
        {
            Update(transaction, CreditID);
        }

        #region IListItem Members

        /// <summary>
        /// List key is the credit id and list text is the comment, so setting Text changes only the
        /// in-memory Comment.
        /// </summary>
        int IListItem.Key
        {
            get
            {
                return CreditID;
            }
        }

        string IListItem.Text
        {
            get
            {
                return Comment;
            }
            set
            {
                Comment = value;
            }
        }

        #endregion
    }
    //--------------------------------------------------------------------
    //				InvoiceCreditSelect
    //--------------------------------------------------------------------
    public class InvoiceCreditSelect : InvoiceCreditX
    {
        /// <summary>
        /// The invoice this credit belongs to, filled when a credit is read back.
        /// </summary>
        public int InvoiceID;
    }

    //--------------------------------------------------------------------
    //				InvoiceCredits
    //--------------------------------------------------------------------
    public class InvoiceCredits
    {
        /// <summary>
        /// Deletes one credit by its key; the transaction form runs inside the caller's
        /// transaction.
        /// </summary>
        public static void Delete(SqlConnection openConnection, int CreditID)
        {
            Data.ExecuteCommand(openConnection, "spInvoiceCreditDelete", "@credit_id", CreditID);
        }

        public static void Delete(SqlTransaction transaction, int CreditID)
        {
            Data.ExecuteCommand(transaction, "spInvoiceCreditDelete", "@credit_id", CreditID);
        }

        public static InvoiceCreditSelect Select(SqlConnection openConnection, int CreditID)
        {
            return MySelect(Data.ExecuteCommandReturnReader(openConnection, "spInvoiceCreditSelect",
                    "@credit_id", CreditID));
        }

        public static InvoiceCreditSelect Select(SqlTransaction transaction, int CreditID)
        {
            return MySelect(Data.ExecuteCommandReturnReader(transaction, "spInvoiceCreditSelect",
                    "@credit_id", CreditID));
        }

        /// <summary>
        /// Returns null when no row matches; the ordinals are built only after a row is found, and
        /// the reader is closed in every case.
        /// </summary>
        private static InvoiceCreditSelect MySelect(IDataReader reader)
        {
            try
            {
                if (reader.Read())
                {
                    InvoiceCreditSelect result = new InvoiceCreditSelect();
                    InvoiceCreditSelectOrdinals ordinals = new InvoiceCreditSelectOrdinals(reader);
                    ordinals.FillObjectFromReader(result, reader);
                    return result;
                }

                return null;
            }
            finally
            {
                reader.Close();
            }
        }

        /// <summary>
        /// Opens a reader over the credits of one invoice; the caller owns it and must close it.
        /// </summary>
        public static IDataReader ListAsReader(SqlConnection openConnection, int InvoiceID)
        {
            SqlCommand listCommand = Data.CreateSqlCommand("spInvoiceCreditList", openConnection);
            // Parameters.Add with a value infers the SQL type from the boxed int.
            listCommand.Parameters.Add("@invoice_id", InvoiceID);

            return listCommand.ExecuteReader();
        }

        /// <summary>
        /// Resolves ordinals once and then fills one InvoiceCreditSelect per row; an invoice with
        /// no credits yields an empty array.
        /// </summary>
        public static InvoiceCreditSelect[] List(SqlConnection openConnection, int InvoiceID)
        {
            IDataReader reader = ListAsReader(openConnection, InvoiceID);
            ArrayList items = new ArrayList();
            try
            {
                InvoiceCreditSelectOrdinals ordinals = new InvoiceCreditSelectOrdinals(reader);

                while (reader.Read())
                {
                    InvoiceCreditSelect Credit = new InvoiceCreditSelect();
                    ordinals.FillObjectFromReader(Credit, reader);
                    items.Add(Credit);
                }
            }
            finally
            {
                reader.Close();
            }

            return (InvoiceCreditSelect[])items.ToArray(typeof(InvoiceCreditSelect));
        }

        /// <summary>
        /// Caches positions of the five credit columns; each must exist in the result or
        /// construction throws.
        /// </summary>
        private class InvoiceCreditSelectOrdinals
        {
            private int m_iCreditIDOrdinal;
            private int m_iCommentOrdinal;
            private int m_iAmountOrdinal;
            private int m_iInvoiceIDOrdinal;
            private int m_iDateOrdinal;

            public InvoiceCreditSelectOrdinals(IDataReader reader)
            {
                m_iCreditIDOrdinal = reader.GetOrdinal("CreditID");
                m_iCommentOrdinal = reader.GetOrdinal("Comment");
                m_iAmountOrdinal = reader.GetOrdinal("Amount");
                m_iInvoiceIDOrdinal = reader.GetOrdinal("InvoiceID");
                m_iDateOrdinal = reader.GetOrdinal("Date");
            }

            public void FillObjectFromReader(InvoiceCreditSelect Credit, IDataReader reader)
            {
                Credit.CreditID = reader.GetInt32(m_iCreditIDOrdinal);
                Credit.Comment = reader.GetString(m_iCommentOrdinal);
                Credit.Amount = reader.GetDecimal(m_iAmountOrdinal);
                Credit.InvoiceID = reader.GetInt32(m_iInvoiceIDOrdinal);
                // The date comes back as a DateTime column, even though it is written as a day
                // count.
                Credit.Date = reader.GetDateTime(m_iDateOrdinal);
            }
        }
    }
}
