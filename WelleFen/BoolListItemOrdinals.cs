/*
 * Looks up column ordinals once per reader so that each row can fill a BoolListItem: the base
 * handles text and key, and this class adds the boolean X column.
 */
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace WelleFen
{
    public class BoolListItemOrdinals : ListItemOrdinals
	{
		int m_iXOrdinal;
		public BoolListItemOrdinals (IDataReader reader, string textColumn, string keyColumn, string xColumn) : base (reader, textColumn, keyColumn)
		{
			m_iXOrdinal = reader.GetOrdinal (xColumn);
		}
		public void FillObjectFromReader (BoolListItem item, IDataReader reader)
		{
			base.FillObjectFromReader (item, reader);
			// GetBoolean throws when the X column holds NULL, so that column must be non-null in
			// every row.
			item.X = reader.GetBoolean (m_iXOrdinal);
		}
	}
}
