/*
 * Declares a callback that builds list items from an open SqlConnection.
 */
using System.Data.SqlClient;

namespace WelleFen
{
	public delegate ListItem[] SqlConnectionReturnListItemsDelegate(SqlConnection openConnection);
}
