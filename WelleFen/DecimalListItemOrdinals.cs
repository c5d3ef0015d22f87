/*
 * Looks up column ordinals once per reader so that each row can fill a DecimalListItem: the base
 * handles text and key, and this class adds the decimal X column.
 */
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace WelleFen
{
    public class DecimalListItemOrdinals : ListItemOrdinals
	{
		int m_iXOrdinal;
		public DecimalListItemOrdinals (IDataReader reader, string textColumn, string keyColumn, string xColumn) : base (reader, textColumn, keyColumn)
		{
			m_iXOrdinal = reader.GetOrdinal (xColumn);
		}
		public void FillObjectFromReader (DecimalListItem item, IDataReader reader)
		{
			base.FillObjectFromReader (item, reader);
			// GetDecimal throws when the X column holds NULL, so that column must be non-null in
			// every row.
			item.X = reader.GetDecimal (m_iXOrdinal);
		}
	}
}
