/*
 * Reuses the employee picker's rebuild, selection keeping and none/any rows, but fills it from
 * People.List with PersonRoleEnum.Any.
 */
using System.Windows.Forms;
using System.Data.SqlClient;

using TorreRix;
using WelleFen;
using WellaRia;

namespace SelriVel
{
	/// <summary>
	/// Summary description for ctlSelectPersonX.
	/// </summary>
	public class ctlSelectPersonX : ctlSelectEmployee
	{
		protected override ListItem[] List(SqlConnection openConnection, NullableID personID)
		{
			return People.List(openConnection, PersonRoleEnum.Any, true, personID);
		}
	}
}
