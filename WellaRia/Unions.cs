/*
 * Reads, deletes and links unions to people through stored procedures. List and Select both run
 * the union list procedure and turn rows into UnionX objects through the nested ordinals class.
 * That class reads BU when the server returns it and otherwise derives it from the ID.
 * InsertOrUpdate assigns a union to a person inside a transaction.
 */
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using WelleFen;

namespace WellaRia
{
    // Union Collection

    public class Unions
    {
        // InsertOrUpdate

        public static void InsertOrUpdate(SqlTransaction transaction, int personID, int unionID)
        {
            int serverVersion = Company.GetServerVersion(transaction);
            // Before version 77 the call returns without touching the database.
            if (serverVersion < 77)
            {
                return;
            }

            // NOTE: this function assumes people have specific union ID.  This means in the future
            // if more than one union 'per person', this will have to change.
            Data.ExecuteCommand(transaction, "spPersonXUnionInsertUpdate", 
                "@person_id", personID,
                "@union_id", unionID);
        }

        public static void Delete(SqlConnection openConnection, int unionID)
        {
            Data.ExecuteCommand(openConnection, "spUnionDelete", "@union_id", unionID);
        }

        public static void Delete(SqlTransaction transaction, int unionID)
        {
            Data.ExecuteCommand(transaction, "spUnionDelete", "@union_id", unionID);
        }

        public static UnionX[] List(SqlConnection openConnection)
        {
            int version = Company.GetServerVersion(openConnection);
            ArrayList list = new ArrayList();
            using (System.Data.IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spUnionList"))
            {
                UnionOrdinals ordinals = new UnionOrdinals(reader, version);
                while (reader.Read())
                {
                    UnionX item = new UnionX();
                    ordinals.FillObjectFromReader(item, reader);
                    list.Add(item);
                }
            }

            return (UnionX[])list.ToArray(typeof(UnionX));
        }

        /// <summary>
        /// This runs the list procedure and returns the row whose union ID matches the given key,
        /// or null if there is none.
        /// </summary>
        public static UnionX Select(SqlConnection openConnection, int unionID)
        {
            // Select reads the full list and compares keys on the client, so its cost grows with
            // the number of unions; the first matching row is returned, and null means no match.
            int version = Company.GetServerVersion(openConnection);
            using (System.Data.IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spUnionList"))
            {
                while (reader.Read())
                {
                    // Ordinals are resolved again for every row; the reader is disposed on every
                    // exit, including the early return.
                    UnionOrdinals ordinals = new UnionOrdinals(reader, version);
                    UnionX item = new UnionX();
                    ordinals.FillObjectFromReader(item, reader);
                    if (item.UnionID == unionID)
                    {
                        return item;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Column indexes for the union list; m_iBUOrdinal stays -1 on servers at or below version
        /// 76.
        /// </summary>
        private class UnionOrdinals
        {
            int m_iBUOrdinal = -1;
            int m_iTextOrdinal;
            int m_iUnionIDOrdinal;
            public UnionOrdinals(System.Data.IDataReader reader, int version)
            {
                m_iTextOrdinal = reader.GetOrdinal("Union");
                m_iUnionIDOrdinal = reader.GetOrdinal("UnionID");
                if (version > 76)
                {
                    m_iBUOrdinal = reader.GetOrdinal("BU");
                }
            }

            public void FillObjectFromReader(UnionX item, System.Data.IDataReader reader)
            {
                item.Text = reader.GetString(m_iTextOrdinal);
                item.UnionID = reader.GetInt32(m_iUnionIDOrdinal);

                if (m_iBUOrdinal >= 0)
                {
                    item.BU = reader.GetString(m_iBUOrdinal);
                }

                else
                {
                    // Without a BU column, BU is built from the ID's decimal text and cut down
                    // when longer than five characters: ID 1234567 gives "1234567", and
                    // Substring(1, 5) keeps "23456".
                    item.BU = item.UnionID.ToString();
                    
                    if (item.BU.Length > 5)
                    {
                        item.BU = item.BU.Substring(1, 5);
                    }
                }

            }

        }
    }
}
