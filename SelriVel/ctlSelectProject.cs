using System;
using System.Data.SqlClient;
using WelleFen;
using WellaRia;

namespace SelriVel
{
	/// <summary>
	/// Project picker; it lists active projects.
	/// </summary>
	public class ctlSelectProject : ctlSelectListItems
	{
		protected override IListItem[] List(SqlConnection openConnection)
		{
			return Projects.List(openConnection, ProjectFilter.ActiveOnly);
		}
	}
}
