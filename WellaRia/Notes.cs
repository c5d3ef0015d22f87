// Generated Code
using System.Data;
using System.Data.SqlClient;
using WelleFen;
using System.Collections;

namespace WellaRia
{
    // Business code for table 'Note' and stored procedure 'spNote...'
    public class Notes
    {
        // Generated Code for stored procedure 'spNoteUpdate'
        public static void Update(SqlConnection openConnection, NoteX note)
        {
            // The NoteX overloads take the row key from note.NoteID itself, while the Note
            // overloads below need it passed as detailID; every Update overload ends in MyUpdate.
            SqlCommand command = Data.CreateSqlCommand("spNoteUpdate", openConnection);

            MyUpdate(command, note, note.NoteID);
        }

        // Generated Code for stored procedure 'spNoteUpdate'
        public static void Update(SqlTransaction transaction, NoteX note)
        {
            // Same steps as the connection overload; only the command is built from the
            // transaction instead of an open connection.
            SqlCommand command = Data.CreateSqlCommand("spNoteUpdate", transaction);

            MyUpdate(command, note, note.NoteID);
        }

        // Generated Code for stored procedure 'spNoteUpdate'
        /// <summary>Updates an existing 'Notes' record.</summary>
        public static void Update(SqlConnection openConnection, Note note, int detailID)
        {
            // detailID names the row to change and the note object supplies only the column
            // values, so one Note can be written to any row.
            SqlCommand command = Data.CreateSqlCommand("spNoteUpdate", openConnection);

            MyUpdate(command, note, detailID);
        }

        // Generated Code for stored procedure 'spNoteUpdate'
        /// <summary>Updates an existing 'Notes' record within a transaction.</summary>
        public static void Update(SqlTransaction transaction, Note note, int detailID)
        {
            SqlCommand command = Data.CreateSqlCommand("spNoteUpdate", transaction);

            MyUpdate(command, note, detailID);
        }

        private static void MyUpdate(SqlCommand command, Note note, int detailID)
        {
            SqlParameterCollection parameters = command.Parameters;
            note.FillParameters(parameters);
            parameters.Add("@note_id", SqlDbType.Int).Value = detailID;
            command.ExecuteNonQuery();
        }

        // Generated Code for stored procedure 'spNoteInsert'
        /// <summary>Inserts a new 'Notes' record.</summary>
        public static int Insert(SqlConnection openConnection, Note note)
        {
            // Returns the key that spNoteInsert produces for the new row; MyInsert does not write
            // that key back into the note object.
            SqlCommand command = Data.CreateSqlCommand("spNoteInsert", openConnection);

            return MyInsert(command, note);
        }

        // Generated Code for stored procedure 'spNoteInsert'
        /// <summary>Inserts a new 'Notes' record within a transaction.</summary>
        public static int Insert(SqlTransaction transaction, Note note)
        {
            SqlCommand command = Data.CreateSqlCommand("spNoteInsert", transaction);

            return MyInsert(command, note);
        }

        private static int MyInsert(SqlCommand command, Note note)
        {
            SqlParameterCollection parameters = command.Parameters;
            note.FillParameters(parameters);
            SqlParameter detailIDParameter = parameters.Add("@note_id", SqlDbType.Int);
            detailIDParameter.Direction = ParameterDirection.Output;

            command.ExecuteNonQuery();
            return (int)detailIDParameter.Value;
        }

        // Generated Code for stored procedure 'spNoteDelete'
        /// <summary>Deletes an existing 'Notes' record.</summary>
        public static void Delete(SqlConnection openConnection, int noteID)
        {
            // The key travels as the single @note_id parameter, the same name the update and
            // insert paths use.
            Data.ExecuteCommand(openConnection, "spNoteDelete", "@note_id", noteID);
        }

        // Generated Code for stored procedure 'spNoteDelete'
        /// <summary>Deletes an existing 'Notes' record within a transaction.</summary>
        public static void Delete(SqlTransaction transaction, int noteID)
        {
            Data.ExecuteCommand(transaction, "spNoteDelete", "@note_id", noteID);
        }

        /// <summary>
        /// Resolves each column's position once per reader, so filling many rows reuses these
        /// integers instead of looking names up for every row. GetOrdinal throws for an absent
        /// name, so spNoteSelect and spNoteList must both return every column listed here.
        /// </summary>
        private class NoteSelectOrdinals
        {
            public NoteSelectOrdinals(IDataReader reader)
            {
                m_iSubjectOrdinal = reader.GetOrdinal("Subject");
                // The 'Note' column fills the Text property and 'Day Past 1900' fills Date, so
                // column names and property names differ.
                m_iTextOrdinal = reader.GetOrdinal("Note");
                m_iInvoiceIDOrdinal = reader.GetOrdinal("InvoiceID");
                m_iPaymentIDOrdinal = reader.GetOrdinal("PaymentID");
                m_iClassIDOrdinal = reader.GetOrdinal("ClassID");
                m_iDateOrdinal = reader.GetOrdinal("Day Past 1900");
                m_iNoteIDOrdinal = reader.GetOrdinal("NoteID");
                m_iCreatedOrdinal = reader.GetOrdinal("Created");
                m_iLastUpdatedOrdinal = reader.GetOrdinal("Last Updated");
                m_iCreatedByOrdinal = reader.GetOrdinal("Created By");
                m_iLastUpdatedByOrdinal = reader.GetOrdinal("Last Updated By");
                m_iClassOrdinal = reader.GetOrdinal("Class");
                m_iRegardingOrdinal = reader.GetOrdinal("Regarding");
                m_iPersonIDOrdinal = reader.GetOrdinal("PersonID");
            }

            /// <summary>
            /// Copies one row: the four ID columns read through NullableInt.Reader may be NULL,
            /// while the string, date and NoteID columns use typed getters that need non-null
            /// values.
            /// </summary>
            public void FillObjectFromReader(NoteSelect note, IDataReader reader)
            {
                note.Subject = reader.GetString(m_iSubjectOrdinal);
                note.Text = reader.GetString(m_iTextOrdinal);
                note.InvoiceID = NullableInt.Reader(reader, m_iInvoiceIDOrdinal);
                note.PaymentID = NullableInt.Reader(reader, m_iPaymentIDOrdinal);
                note.ClassID = NullableInt.Reader(reader, m_iClassIDOrdinal);
                note.Date = reader.GetDateTime(m_iDateOrdinal);
                note.NoteID = reader.GetInt32(m_iNoteIDOrdinal);
                note.Created = reader.GetDateTime(m_iCreatedOrdinal);
                note.LastUpdated = reader.GetDateTime(m_iLastUpdatedOrdinal);
                note.CreatedBy = reader.GetString(m_iCreatedByOrdinal);
                note.LastUpdatedBy = reader.GetString(m_iLastUpdatedByOrdinal);
                note.Class = reader.GetString(m_iClassOrdinal);
                note.Regarding = reader.GetString(m_iRegardingOrdinal);
                note.PersonID = NullableInt.Reader(reader, m_iPersonIDOrdinal);
            }

            private int m_iSubjectOrdinal;
            private int m_iTextOrdinal;
            private int m_iInvoiceIDOrdinal;
            private int m_iPaymentIDOrdinal;
            private int m_iPersonIDOrdinal;
            private int m_iClassIDOrdinal;
            private int m_iDateOrdinal;
            private int m_iNoteIDOrdinal;
            private int m_iCreatedOrdinal;
            private int m_iLastUpdatedOrdinal;
            private int m_iCreatedByOrdinal;
            private int m_iLastUpdatedByOrdinal;
            private int m_iClassOrdinal;
            private int m_iRegardingOrdinal;
        }

        // Generated Code for stored procedure 'spNoteSelect'
        /// <summary>Selects an existing 'Notes' record.</summary>            
        public static NoteSelect Select(SqlConnection openConnection, int noteID)
        {
            // Returns null when spNoteSelect yields no row for noteID.
            return MySelect(Data.ExecuteCommandReturnReader(openConnection, "spNoteSelect",
                                                            "@note_id", noteID));
        }

        // Generated Code for stored procedure 'spNoteSelect'
        /// <summary>Selects an existing 'Notes' record within a transaction.</summary>
        public static NoteSelect Select(SqlTransaction transaction, int noteID)
        {
            return MySelect(Data.ExecuteCommandReturnReader(transaction, "spNoteSelect",
                                                            "@note_id", noteID));
        }

        /// <summary>
        /// Reads at most the first row and builds the ordinals only after Read succeeds; the
        /// finally block closes the reader on every path, including the null return and any
        /// exception while filling.
        /// </summary>
        private static NoteSelect MySelect(IDataReader reader)
        {
            try
            {
                if (reader.Read())
                {
                    NoteSelect note = new NoteSelect();
                    NoteSelectOrdinals ordinals = new NoteSelectOrdinals(reader);
                    ordinals.FillObjectFromReader(note, reader);
                    return note;
                }
                else
                {
                    return null;
                }
            }
            finally
            {
                reader.Close();
            }
        }

        /// <summary>
        /// Collects column 0 of every row from spNoteListDistinctSubjects in result order; an empty
        /// result gives a zero-length array, not null.
        /// </summary>
        public static string[] ListDistinctSubjects(SqlConnection openConnection)
        {
            ArrayList subjects = new ArrayList();
            using (IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spNoteListDistinctSubjects"))
            {
                while (reader.Read())
                {
                    // GetString needs a non-null value in the first column.
                    string subject = reader.GetString(0);
                    subjects.Add( subject );
                }
            }
            return (string[])subjects.ToArray(typeof(string));
        }

        // Generated Code for stored procedure 'spNoteList'
        /// <summary>Lists the 'Notes' records in the database filtered by the filter criteria.</summary>
        public static IDataReader ListAsReader(SqlConnection openConnection, NoteFilter filter)
        {
            // The filter adds its own parameters; the returned reader is left open, so the caller
            // must dispose it, as List does with its using block.
            SqlCommand command = Data.CreateSqlCommand("spNoteList", openConnection);
            filter.FillParameters(command.Parameters);
            return command.ExecuteReader();
        }

        /// <summary>
        /// Turns ListAsReader into an array: ordinals are resolved from the reader's schema before
        /// the first Read, and a filter that matches nothing yields an empty array.
        /// </summary>
        public static NoteSelect[] List(SqlConnection openConnection, NoteFilter filter)
        {
            ArrayList items = new ArrayList();

            using (IDataReader reader = ListAsReader(openConnection, filter))
            {
                NoteSelectOrdinals ordinals = new NoteSelectOrdinals(reader);

                while (reader.Read())
                {
                    NoteSelect note = new NoteSelect();
                    ordinals.FillObjectFromReader(note, reader);
                    items.Add(note);
                }
            }
            return (NoteSelect[])items.ToArray(typeof(NoteSelect));
        }
    }
}
