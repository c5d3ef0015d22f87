/*
 * Supplies the project classes that the ctlSelectListItems picker lists, read over the connection
 * it passes in.
 */
using System;
using System.Data.SqlClient;
using WelleFen;
using WellaRia;

namespace SelriVel
{
	/// <summary>
	/// Project class picker.
	/// </summary>
	public class ctlSelectProjectClass : ctlSelectListItems
	{
		protected override IListItem[] List(SqlConnection openConnection)
		{
			return ProjectClasses.List(openConnection);
		}
	}
}
