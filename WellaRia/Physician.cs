/*
 * Defines a ListItem with an Active flag, and a Physician type whose FillParameters writes Active
 * as the @active bit parameter.
 */
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	public class PhysicianListItem : ListItem
	{
		public bool Active;
	}

	public class Physician
	{
		public bool Active;

		internal void FillParameters(SqlParameterCollection parameters)
		{
			parameters.Add("@active",SqlDbType.Bit).Value=Active;
		}
	}
}
