/*
 * Wraps the note class stored procedures. Insert and Update come in connection and transaction
 * forms with identical parameters, while Delete and the two lookups take only a connection.
 */
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
    public class NoteClasses
    {
        public static int Insert(
            SqlConnection connection,
            string        noteClass)
        {
            return Data.ExecuteCommandReturnInt(
                connection,
                "spNoteClassInsert",
                "@class", noteClass,
                "@class_id");
        }
        /// <summary>
        /// Same insert, run inside the caller's transaction.
        /// </summary>
        public static int Insert(
            SqlTransaction transaction,
            string         noteClass)
        {
            return Data.ExecuteCommandReturnInt(
                transaction,
                "spNoteClassInsert",
                "@class", noteClass,
                "@class_id");
        }
        public static void Update(
            SqlConnection connection,
            int           classID,
            string        noteClass)
        {
            Data.ExecuteCommand(
                connection,
                "spNoteClassUpdate",
                "@class_id", classID,
                "@class",    noteClass);
        }
        public static void Update(
            SqlTransaction transaction,
            int            classID,
            string         noteClass)
        {
            Data.ExecuteCommand(
                transaction,
                "spNoteClassUpdate",
                "@class_id", classID,
                "@class",    noteClass);
        }
        /// <summary>
        /// There is no transaction overload for deletion.
        /// </summary>
        public static void Delete(
            SqlConnection connection,
            int classID)
        {
            Data.ExecuteCommand(
                connection,
                "spNoteClassDelete",
                "@class_id", classID);
        }
        public static IListItem[] List(
            SqlConnection connection)
        {
            // ListItems.List receives the column names Class and classID with the list procedure.
            return ListItems.List(
                connection,
                "Class",
                "classID",
                "spNoteClassList");
        }
        public static string GetNoteClassFromClassID(
            SqlConnection openConnection,
            int classID)
        {
            return Data.ExecuteCommandReturnString(
                openConnection,
                "spNoteClassGetnoteClassFromclassID",
                "@class_id", classID,
                "@class");
        }
    }
}
