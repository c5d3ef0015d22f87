using System;
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
    /// <summary>
    /// A note keeps its subject, text, class and date, on top of what it is attached to.
    /// </summary>
    public class Note : NoteAttachedTo
    {
        public string           Subject = "";
        public string           Text = "";
        public NullableInt      ClassID = NullableInt.Null;
        public DateTime         Date = DateTime.MinValue;

        internal void FillParameters( SqlParameterCollection parameters)
        {
            // The subject parameter is declared as VarChar with a size of 50.
            parameters.Add(
                "@subject",
                SqlDbType.VarChar,
                50).Value = Subject;
            parameters.Add(
                "@note",
                SqlDbType.Text).Value = Text;
            parameters.Add(
                "@class_id",
                SqlDbType.Int).Value = ClassID.Value;
            // The note date is sent as a day count since 1900, the same way NoteFilter sends its
            // date range.
            parameters.Add(
                "@day_past_1900",
                SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900( Date);
            base.FillParameters( parameters);
        }
        public void Update(
            SqlConnection openConnection,
            int detailID)
        {
            Notes.Update( openConnection, this, detailID);
        }
        public void Update(
            SqlTransaction transaction,
            int detailID)
        {
            Notes.Update( transaction, this, detailID);
        }
        public int Insert( SqlConnection openConnection)
        {
            return Notes.Insert( openConnection, this);
        }
        public int Insert( SqlTransaction transaction)
        {
            return Notes.Insert( transaction, this);
        }
    }
    /// <summary>
    /// The note's own text doubles as the list item text, and NoteID serves as its key.
    /// </summary>
    public class NoteX : Note, IListItem
    {
        public int NoteID;
        int IListItem.Key { get { return NoteID; } }

        string IListItem.Text
        {
            get
            {
                return Text;
            }
            set
            {
                Text = value;
            }
        }

        public void Update(SqlConnection openConnection)
        {
            // The cast chooses Note's Update overload that takes the ID.
            Notes.Update( openConnection, (Note)this, NoteID);
        }
        public void Update(SqlTransaction transaction)
        {
            Notes.Update( transaction, (Note)this, NoteID);
        }
    }
    /// <summary>
    /// Adds the audit fields and the text shown for the note's class and for what it is about.
    /// </summary>
    public class NoteSelect : NoteX
    {
        public DateTime  Created;
        public DateTime  LastUpdated;
        public string    CreatedBy;
        public string    LastUpdatedBy;
        public string    Class;   // the description of the note class
        public string    Regarding;

        /// <remarks>
        /// This was written at a time when reports could only output
        /// one column of information for notes. To handle the notes
        /// row as used in the employee profile report, all information
        /// that used to be in four columns was concatenated into one.
        /// For the NotesByEmployees report, the notes are grouped by
        /// employee, so the employee name was dropped from the concate-
        /// nated information.
        /// </remarks>
        public string FormatRegarding(NoteRegardingFormatEnum format)
        {
            string returnMe = "";
            switch( format)
            {
                // For a single employee the Regarding text is shown only when the note has no
                // person; otherwise this part is left empty.
                case NoteRegardingFormatEnum.NotesForOneEmployee:
                    returnMe = PersonID.IsNull ? Regarding : "";
                    break;
                default: // case NoteRegardingFormatEnum.NotesByEmployees
                    returnMe = Regarding;
                    break;
            }
            // Class and Subject are joined with single spaces and empty parts are skipped, so
            // "Payroll" and "Raise" give "Payroll Raise". Class and Subject must not be null here.
            if( Class.Length > 0)
            {
                if( returnMe.Length > 0)
                    returnMe += " ";
                returnMe += Class;
            }
            if( Subject.Length > 0)
            {
                if( returnMe.Length > 0)
                    returnMe += " ";
                returnMe += Subject;
            }
            return returnMe;
        }
    }
}
