/*
 * List item that adds one decimal value, X, read from a data row.
 */
using System.Data.SqlClient;
using System.Windows.Forms;

namespace WelleFen
{
    public class DecimalListItem : ListItem
	{
		public decimal X;
	}
}
