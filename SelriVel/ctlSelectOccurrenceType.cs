/*
 * Supplies the list picker's items: the occurrence types that OccurrenceTypes.List returns on the
 * given open connection.
 */
using System;
using System.Data.SqlClient;
using WelleFen;
using WellaRia;

namespace SelriVel
{
	/// <summary>
	/// Occurrence type picker.
	/// </summary>
	public class ctlSelectOccurrenceType : ctlSelectListItems
	{
		protected override IListItem[] List(SqlConnection openConnection)
		{
			return OccurrenceTypes.List(openConnection);
		}
	}
}
