/*
 * Adds a LocationText string field to LocationX.
 */
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	public class LocationSelect : LocationX
	{
		public string LocationText;
	}
}
