/*
 * Holds an invoice template's four text fields and saves, reads, lists and deletes them through
 * stored procedures. Insert and Update each come in a connection overload and a transaction
 * overload. These differ only in how Data.CreateSqlCommand binds the command, and they share one
 * worker that reads the server version from Company.GetServerVersion and does nothing below 117.
 * InvoiceTemplateX adds the database ID and exposes ID and name through IListItem.
 * InvoiceTemplates lists, selects and deletes rows, mapping reader columns through a private
 * ordinal cache that is resolved once per reader and reused for every row.
 */
using System.Data.SqlClient;
using System.Data;
using WelleFen;
using System.Collections;

namespace WellaRia
{
	#region InvoiceTemplate
    public class InvoiceTemplate
	{
        /// <summary>
        /// The fields start as empty strings, so a newly created template passes non-null values to
        /// FillParameters.
        /// </summary>
        public string Template = "";
        public string SenderText = "";
        public string RemitText = "";
        public string Note = "";

        public override string ToString()
        {
            return Template;
        }

        public int Insert(SqlConnection openConnection)
        {
            return MyInsert(Data.CreateSqlCommand("spInvoiceTemplateInsert", openConnection), Company.GetServerVersion(openConnection));
        }

        public int Insert(SqlTransaction transaction)
        {
            return MyInsert(Data.CreateSqlCommand("spInvoiceTemplateInsert", transaction), Company.GetServerVersion(transaction));
        }

        private int MyInsert(SqlCommand command, int version)
        {
            // Below server version 117 the command is never executed and 0 is returned in place of
            // a row ID.
            if (version >= 117)
            {
                SqlParameterCollection parameters = command.Parameters;
                FillParameters(parameters);
                // @template_id is added after the four input parameters and marked as output, so
                // the stored procedure supplies the new ID. The cast runs after execution and
                // throws if the procedure left the parameter as DBNull.
                SqlParameter idParameter = parameters.Add("@template_id", SqlDbType.Int);
                idParameter.Direction = ParameterDirection.Output;
                command.ExecuteNonQuery();
                return (int)idParameter.Value;
            }
            return 0;
        }

        public void Update(SqlConnection openConnection, int templateID)
        {
            MyUpdate(Data.CreateSqlCommand("spInvoiceTemplateUpdate", openConnection), templateID, Company.GetServerVersion(openConnection));
        }

        public void Update(SqlTransaction transaction, int templateID)
        {
            MyUpdate(Data.CreateSqlCommand("spInvoiceTemplateUpdate", transaction), templateID, Company.GetServerVersion(transaction));
        }

        /// <summary>
        /// This is protected so InvoiceTemplateX can reuse it with its own TemplateID. Below
        /// version 117 it returns without touching the database.
        /// </summary>
        protected void MyUpdate(SqlCommand command, int templateID, int version)
        {
            if (version >= 117)
            {
                SqlParameterCollection parameters = command.Parameters;
                FillParameters(parameters);
                // Here @template_id is an input that selects the row to update, unlike in
                // MyInsert, where it is an output.
                parameters.Add("@template_id", SqlDbType.Int).Value = templateID;
                command.ExecuteNonQuery();
            }
        }

        private void FillParameters(SqlParameterCollection parameters)
        {
            parameters.Add("@template", SqlDbType.NVarChar, 50).Value = Template;
            parameters.Add("@sender_text", SqlDbType.NVarChar, 450).Value = SenderText;
            parameters.Add("@remit_text", SqlDbType.NVarChar, 450).Value = RemitText;
            parameters.Add("@note", SqlDbType.NVarChar, 1000).Value = Note;
        }
    }
	#endregion InvoiceTemplate

	#region InvoiceTemplateX
    /// <summary>
    /// The explicit IListItem members map Key to TemplateID and Text to Template, so setting Text
    /// through the interface renames the template.
    /// </summary>
    public class InvoiceTemplateX : InvoiceTemplate, IListItem
	{
		public int TemplateID;

        int IListItem.Key { get { return TemplateID; } }
        string IListItem.Text { get { return Template; } set { Template = value; } }
        
        /// <summary>
        /// These overloads update the row named by this object's own TemplateID rather than by an
        /// ID argument.
        /// </summary>
        public void Update(SqlConnection openConnection)
        {
            MyUpdate(Data.CreateSqlCommand("spInvoiceTemplateUpdate", openConnection), TemplateID, Company.GetServerVersion(openConnection));
        }

        public void Update(SqlTransaction transaction)
        {
            MyUpdate(Data.CreateSqlCommand("spInvoiceTemplateUpdate", transaction), TemplateID, Company.GetServerVersion(transaction));
        }
    }
	#endregion InvoiceTemplateX

	#region InvoiceTemplates
    public class InvoiceTemplates
    {
        public static InvoiceTemplateX[] List(SqlConnection openConnection)
        {
            // Below version 117 no query runs and an empty array is returned.
            int version = Company.GetServerVersion(openConnection);
            ArrayList employees = new ArrayList();
            if (version >= 117)
            {
                using (System.Data.IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spInvoiceTemplateList"))
                {
                    // Column ordinals are resolved once before the loop and then reused for each
                    // row.
                    InvoiceTemplateXOrdinals ordinals = new InvoiceTemplateXOrdinals(reader);
                    while (reader.Read())
                    {
                        InvoiceTemplateX employee = new InvoiceTemplateX();
                        ordinals.FillObjectFromReader(employee, reader);
                        employees.Add(employee);
                    }
                }
            }
            // ToArray with a type yields a typed InvoiceTemplateX array, which is empty if the
            // procedure returned no rows.
            return (InvoiceTemplateX[])employees.ToArray(typeof(InvoiceTemplateX));
        }

        public static void Delete(SqlConnection openConnection, int templateID)
        {
            Data.ExecuteCommand(openConnection, "spInvoiceTemplateDelete", "@template_id", templateID);
        }

        public static void Delete(SqlTransaction transaction, int templateID)
        {
            Data.ExecuteCommand(transaction, "spInvoiceTemplateDelete", "@template_id", templateID);
        }

        /// <summary>
        /// Unlike List, this performs no version check. It returns null when no row comes back and
        /// uses only the first row otherwise.
        /// </summary>
        public static InvoiceTemplateX Select(SqlConnection openConnection, int templateID)
        {
            using (System.Data.IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spInvoiceTemplateSelect", "@template_id", templateID))
            {
                if (reader.Read())
                {                    
                    InvoiceTemplateXOrdinals ordinals = new InvoiceTemplateXOrdinals(reader);
                    InvoiceTemplateX template = new InvoiceTemplateX();
                    ordinals.FillObjectFromReader(template, reader);
                    return template;
                }
            }
            return null;
        }
        /// <summary>
        /// Caches the column positions of one result set. The constructor throws if any of the five
        /// named columns, some of which contain spaces, is absent.
        /// </summary>
        private class InvoiceTemplateXOrdinals
        {
            private int m_iTemplateIDOrdinal;
            private int m_iTemplateOrdinal;
            private int m_iSenderTextOrdinal;
            private int m_iRemitTextOrdinal;
            private int m_iNoteOrdinal;

            public InvoiceTemplateXOrdinals(System.Data.IDataReader reader)
            {
                m_iTemplateOrdinal = reader.GetOrdinal("Template");
                m_iSenderTextOrdinal = reader.GetOrdinal("Sender Text");
                m_iRemitTextOrdinal = reader.GetOrdinal("Remit Text");
                m_iNoteOrdinal = reader.GetOrdinal("Note");
                m_iTemplateIDOrdinal = reader.GetOrdinal("TemplateID");
            }

            /// <summary>
            /// GetString and GetInt32 throw on DBNull, so every mapped column must be non-null in
            /// each row.
            /// </summary>
            public void FillObjectFromReader(InvoiceTemplateX template, System.Data.IDataReader reader)
            {
                template.TemplateID = reader.GetInt32(m_iTemplateIDOrdinal);
                template.Template = reader.GetString(m_iTemplateOrdinal);
                template.RemitText = reader.GetString(m_iRemitTextOrdinal);
                template.SenderText = reader.GetString(m_iSenderTextOrdinal);
                template.Note = reader.GetString(m_iNoteOrdinal);
            }
        }

    }
	#endregion InvoiceTemplates
}
