/*
 * Supplies the position statuses that the ctlSelectListItems picker lists, read over the
 * connection it passes to List.
 */
using System;
using System.Data.SqlClient;
using WelleFen;
using WellaRia;

namespace SelriVel
{
	/// <summary>
	/// Position status picker.
	/// </summary>
	public class ctlSelectPositionStatus : ctlSelectListItems
	{
		protected override IListItem[] List(SqlConnection openConnection)
		{
			return PositionStatuses.List(openConnection);
		}
	}
}
