/*
 * Static gateway for invoice stored procedures: listing a batch, inserting, updating, deleting,
 * recalculating and selecting. Most operations have a connection overload and a transaction
 * overload that differ only in how the command is bound, and both forward to one private worker.
 * Invoice objects supply their own field parameters through FillParameters. This class then
 * appends @invoice_id, as an input for updates and as an output for inserts. Select hands its
 * reader to MySelect, which always closes it.
 */
using System;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
    public class Invoices
    {
        /// <summary>
        /// The caller supplies the DataTable. The reader is disposed once
        /// ForceDataReaderIntoDataTable has filled it.
        /// </summary>
        public static void ListAsTable(SqlConnection openConnection, int batchID, System.Data.DataTable table)
        {
            SqlCommand command = Data.CreateSqlCommand("spInvoiceList2", openConnection);
            command.Parameters.Add("@batch_id", System.Data.SqlDbType.Int).Value = batchID;
            using (System.Data.IDataReader reader = command.ExecuteReader())
                Data.ForceDataReaderIntoDataTable(reader, table);
        }

        /// <summary>
        /// The InvoiceX overloads take the row ID from the object itself, while the Invoice
        /// overloads need the ID passed explicitly.
        /// </summary>
        public static void Update(SqlConnection openConnection, InvoiceX invoice)
        {
            MyUpdate(Data.CreateSqlCommand("spInvoiceUpdate", openConnection), invoice, invoice.InvoiceID);
        }

        public static void Update(SqlTransaction transaction, InvoiceX invoice)
        {
            MyUpdate(Data.CreateSqlCommand("spInvoiceUpdate", transaction), invoice, invoice.InvoiceID);
        }

        public static void Update(SqlConnection openConnection, Invoice invoice, int invoiceID)
        {
            MyUpdate(Data.CreateSqlCommand("spInvoiceUpdate", openConnection), invoice, invoiceID);
        }

        public static void Update(SqlTransaction transaction, Invoice invoice, int invoiceID)
        {
            MyUpdate(Data.CreateSqlCommand("spInvoiceUpdate", transaction), invoice, invoiceID);
        }
        private static void MyUpdate(SqlCommand command, Invoice invoice, int invoiceID)
        {
            SqlParameterCollection parameters = command.Parameters;
            invoice.FillParameters(parameters);
            // The row ID is appended after the invoice's own parameters and is used as an input
            // that selects the row to update.
            parameters.Add("@invoice_id", System.Data.SqlDbType.Int).Value = invoiceID;
            command.ExecuteNonQuery();
        }

        public static void InsertBatch(SqlConnection openConnection, int batchID, System.DateTime due, string prefix)
        {
            SqlCommand command = Data.CreateSqlCommand("spInvoiceInsertBatch", openConnection);
            SqlParameterCollection parameters = command.Parameters;
            parameters.Add("@batch_id", System.Data.SqlDbType.Int).Value = batchID;
            // The due date is not sent as a date. NullableDate.ConvertDateTimeToDaysPast1900 turns
            // it into an integer day count for the @due_day parameter.
            parameters.Add("@due_day", System.Data.SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(due);
            parameters.Add("@prefix", System.Data.SqlDbType.NVarChar).Value = prefix;
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Inserts the invoice and returns the row id of the record
        /// </summary>
        public static int Insert(SqlConnection openConnection, Invoice invoice)
        {
            return MyInsert(Data.CreateSqlCommand("spInvoiceInsert", openConnection), invoice);
        }

        /// <summary>
        /// Inserts the invoice and returns the row id of the record
        /// </summary>
        public static int Insert(SqlTransaction transaction, Invoice invoice)
        {
            return MyInsert(Data.CreateSqlCommand("spInvoiceInsert", transaction), invoice);
        }

        /// <summary>
        /// Inserts the invoice and returns the row id of the record
        /// </summary>
        private static int MyInsert(SqlCommand command, Invoice invoice)
        {
            SqlParameterCollection parameters = command.Parameters;
            invoice.FillParameters(parameters);
            SqlParameter idParameter = parameters.Add("@invoice_id", System.Data.SqlDbType.Int);
            // @invoice_id is an output here, so the stored procedure assigns the new ID. The cast
            // after execution throws if the procedure left it as DBNull.
            idParameter.Direction = System.Data.ParameterDirection.Output;
            command.ExecuteNonQuery();
            return (int)idParameter.Value;
        }

        public static void Delete(SqlConnection openConnection, int invoiceID)
        {
            Data.ExecuteCommand(openConnection, "spInvoiceDelete", "@invoice_id", invoiceID);
        }

        public static void Delete(SqlTransaction transaction, int invoiceID)
        {
            Data.ExecuteCommand(transaction, "spInvoiceDelete", "@invoice_id", invoiceID);
        }

        public static void Calc(SqlTransaction transaction, int invoiceID)
        {
            Data.ExecuteCommand(transaction, "spInvoiceCalc", "@invoice_id", invoiceID);
        }
        public static void CalcBatch(SqlTransaction transaction, int batchID)
        {
            Data.ExecuteCommand(transaction, "spInvoiceCalc", "@batch_id", batchID);
        }

        public static InvoiceSelect Select(SqlConnection openConnection, int invoiceID)
        {
            return MySelect(Data.ExecuteCommandReturnReader(openConnection, "spInvoiceSelect", "@invoice_id", invoiceID));
        }

        public static InvoiceSelect Select(SqlTransaction transaction, int invoiceID)
        {
            return MySelect(Data.ExecuteCommandReturnReader(transaction, "spInvoiceSelect", "@invoice_id", invoiceID));
        }
        /// <summary>
        /// Takes ownership of the reader and closes it in finally whether a row is found, no row
        /// exists, or filling throws. Ordinals are resolved only after the first successful Read,
        /// and only that first row is mapped.
        /// </summary>
        private static InvoiceSelect MySelect(System.Data.IDataReader reader)
        {
            try
            {
                if (reader.Read())
                {
                    InvoiceSelect invoice = new InvoiceSelect();
                    InvoiceSelectOrdinals ordinals = new InvoiceSelectOrdinals(reader);
                    ordinals.FillObjectFromReader(invoice, reader);
                    return invoice;
                }
                else
                    return null;
            }
            finally
            {
                reader.Close();
            }
        }
    }
}
