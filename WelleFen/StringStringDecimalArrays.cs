/*
 * Reads a result set by position into StringStringDecimalArray rows: ordinals 0 and 1 are strings,
 * followed by decimal columns from ordinal 2 on. The command is executed here and its reader is
 * disposed when reading ends.
 */
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Collections;

namespace WelleFen
{
    public class StringStringDecimalArrays
    {
        /// <summary>
        /// Reads as many decimals as row.Columns holds, starting at ordinal 2, so three columns
        /// read ordinals 2, 3 and 4. A NULL in any of these columns makes the typed getter throw.
        /// </summary>
        static void FillObjectFromReader (StringStringDecimalArray row, IDataReader reader)
        {
            row.Major = reader.GetString (0);
            row.Minor = reader.GetString (1);
            for (int i = 0; i < row.Columns.Length; i++)
                row.Columns [i] = reader.GetDecimal (i + 2);
        }
        /// <summary>
        /// The command's connection must already be open for ExecuteReader to succeed. An empty
        /// result gives an empty array.
        /// </summary>
        public static StringStringDecimalArray [] List (SqlCommand command, int decimalColumns)
        {
            ArrayList items = new ArrayList ();
            using (IDataReader reader = command.ExecuteReader ())
            {
                while (reader.Read ())
                {
                    StringStringDecimalArray item = new StringStringDecimalArray (decimalColumns);
                    FillObjectFromReader (item, reader);
                    items.Add (item);
                }
            }
            return (StringStringDecimalArray []) items.ToArray (typeof (StringStringDecimalArray));
        }
    }
}
