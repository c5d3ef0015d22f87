/*
 * Supplies the list picker's items: the leave plans that LeavePlans.List returns on the given open
 * connection.
 */
using System;
using System.Data.SqlClient;
using WelleFen;
using WellaRia;

namespace SelriVel
{
	/// <summary>
	/// Leave plan picker.
	/// </summary>
	public class ctlSelectLeavePlan : ctlSelectListItems
	{
		protected override IListItem[] List(SqlConnection openConnection)
		{
			return LeavePlans.List(openConnection);
		}
	}
}
