/*
 * List item that adds one boolean value, X, read from a data row.
 */
using System.Data.SqlClient;
using System.Windows.Forms;

namespace WelleFen
{
    public class BoolListItem : ListItem
	{
		public bool X;
	}
}
