/*
 * Supplies the list picker's items: the licenses that Licenses.ListAsListItem returns on the given
 * open connection.
 */
using System;
using System.Data.SqlClient;
using WelleFen;
using WellaRia;

namespace SelriVel
{
	/// <summary>
	/// License picker.
	/// </summary>
	public class ctlSelectLicense : ctlSelectListItems
	{
		protected override IListItem[] List(SqlConnection openConnection)
		{
			return Licenses.ListAsListItem(openConnection);
		}
	}
}
