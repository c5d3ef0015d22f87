/*
 * Runs stored procedures and turns their result rows into BoolListItem objects. Select reads a
 * single row for an integer key. The List overloads build a SqlCommand, add zero to three typed
 * parameters, and pass it to List(SqlCommand, ...). That overload executes the command and hands
 * the reader to List(IDataReader, ...), which looks up ordinals once, fills one item per row,
 * closes the reader and returns a typed array.
 */
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Collections;

namespace WelleFen
{
    public class BoolListItems
	{
        /// <summary>
        /// Returns null when the procedure yields no rows; when it yields several, only the first
        /// one is read. The using block disposes the reader on both paths.
        /// </summary>
        public static BoolListItem Select (SqlConnection connection, string textColumn, string keyColumn, string xColumn, string storedProc, string keyParameter, int key)
        {
            BoolListItem o;
            using (IDataReader reader = Data.ExecuteCommandReturnReader (connection, storedProc, keyParameter, key))
            {
                if (reader.Read ())
                {
                    o = new BoolListItem ();
                    // Ordinals are looked up only once a row exists, so an empty result skips the
                    // column lookups entirely.
                    BoolListItemOrdinals ordinals = new BoolListItemOrdinals (reader, textColumn, keyColumn, xColumn);
                    ordinals.FillObjectFromReader (o, reader);
                }
                else
                    o = null;
            }
            return o;
        }

        public static BoolListItem [] List (SqlConnection openConnection, string textColumn, string keyColumn, string xColumn, string storedProc)
		{
			SqlCommand command = Data.CreateSqlCommand (storedProc, openConnection);
			return List (command, textColumn, keyColumn, xColumn);
		}
		/// <summary>
		/// Sends whatever paramValue.Value holds as the Int parameter, with no conversion here.
		/// </summary>
		public static BoolListItem [] List (SqlConnection openConnection, string textColumn, string keyColumn, string xColumn, string storedProc, string paramIn, NullableInt paramValue)
		{
			SqlCommand command = Data.CreateSqlCommand (storedProc, openConnection);
			command.Parameters.Add (paramIn, SqlDbType.Int).Value = paramValue.Value;
			return List (command, textColumn, keyColumn, xColumn);
		}
		public static BoolListItem [] List (SqlConnection openConnection, string textColumn, string keyColumn, string xColumn, string storedProc, string paramIn, int paramValue)
		{
			SqlCommand command = Data.CreateSqlCommand (storedProc, openConnection);
			command.Parameters.Add (paramIn, SqlDbType.Int).Value = paramValue;
			return List (command, textColumn, keyColumn, xColumn);
		}
		public static BoolListItem [] List (SqlConnection openConnection, string textColumn, string keyColumn, string xColumn, string storedProc, string param1In, int param1Value, string param2In, int param2Value)
		{
			SqlCommand command = Data.CreateSqlCommand (storedProc, openConnection);
			command.Parameters.Add (param1In, SqlDbType.Int).Value = param1Value;
			command.Parameters.Add (param2In, SqlDbType.Int).Value = param2Value;
			return List (command, textColumn, keyColumn, xColumn);
		}
		public static BoolListItem [] List (SqlConnection openConnection, string textColumn, string keyColumn, string xColumn, string storedProc, string param1In, int param1Value, string param2In, int param2Value, string param3In, int param3Value)
		{
			SqlCommand command = Data.CreateSqlCommand (storedProc, openConnection);
			command.Parameters.Add (param1In, SqlDbType.Int).Value = param1Value;
			command.Parameters.Add (param2In, SqlDbType.Int).Value = param2Value;
			command.Parameters.Add (param3In, SqlDbType.Int).Value = param3Value;
			return List (command, textColumn, keyColumn, xColumn);
		}
		/// <summary>
		/// A bool argument goes to SQL Server as SqlDbType.Bit.
		/// </summary>
		public static BoolListItem [] List (SqlConnection openConnection, string textColumn, string keyColumn, string xColumn, string storedProc, string paramIn, bool paramValue)
		{
			SqlCommand command = Data.CreateSqlCommand (storedProc, openConnection);
			command.Parameters.Add (paramIn, SqlDbType.Bit).Value = paramValue;
			return List (command, textColumn, keyColumn, xColumn);
		}
		/// <summary>
		/// The TriState's Value is sent as a Bit parameter.
		/// </summary>
		public static BoolListItem [] List (SqlConnection openConnection, string textColumn, string keyColumn, string xColumn, string storedProc, string paramIn, TriState paramValue)
		{
			SqlCommand command = Data.CreateSqlCommand (storedProc, openConnection);
			command.Parameters.Add (paramIn, SqlDbType.Bit).Value = paramValue.Value;
			return List (command, textColumn, keyColumn, xColumn);
		}
		/// <summary>
		/// ExecuteReader uses default behaviour here, so closing the reader afterwards leaves the
		/// command's connection open for the caller.
		/// </summary>
		public static BoolListItem [] List (SqlCommand command, string textColumn, string keyColumn, string xColumn)
		{
			return List (command.ExecuteReader (), textColumn, keyColumn, xColumn);
		}
		/// <summary>
		/// Every List overload ends here. An empty result gives an empty array, never null. If a
		/// column lookup or a per-row read throws, the finally block still closes the reader, the
		/// exception propagates, and no partial array is returned.
		/// </summary>
		public static BoolListItem [] List (IDataReader reader, string textColumn, string keyColumn, string xColumn)
		{
			ArrayList items = new ArrayList ();
			try
			{
				// Looking the columns up once here avoids a GetOrdinal call for every row.
				BoolListItemOrdinals g = new BoolListItemOrdinals (reader, textColumn, keyColumn, xColumn);
				while (reader.Read ())
				{
					BoolListItem item = new BoolListItem ();
					g.FillObjectFromReader (item, reader);
					items.Add (item);
				}
			}
			finally
			{
				reader.Close ();
			}
			// ToArray with an element type builds a real BoolListItem[]; casting the untyped
			// ArrayList's plain object[] would fail at run time.
			return (BoolListItem []) items.ToArray (typeof (BoolListItem));
		}
	}
}
