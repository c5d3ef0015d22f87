using System;
using System.Data.SqlClient;
using WelleFen;
using WellaRia;

namespace SelriVel
{
	/// <summary>
	/// Position picker; it lists active positions.
	/// </summary>
	public class ctlSelectPosition : ctlSelectListItems
	{
		protected override IListItem[] List(SqlConnection openConnection)
		{
			return Positions.ListAsItems(openConnection, new TriState(true));
		}
	}
}
