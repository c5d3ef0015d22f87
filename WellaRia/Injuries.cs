/*
 * Static entry points for injury records. Deletes, the year list and the distinct-text lists call
 * named stored procedures through the Data helpers. Select and both List overloads instead build
 * an InjuryFilter and read InjurySelect rows through its List method.
 */
using System.Data.SqlClient;
using WelleFen;
namespace WellaRia
{
	public class Injuries
	{
		public static void Delete(SqlConnection openConnection,int injuryID)
		{
			Data.ExecuteCommand(openConnection,
				"spEmployeeInjuryDelete",
				"@injury_id",injuryID);
		}

		/// <summary>
		/// Uses the same procedure as the connection overload, but inside the caller's transaction,
		/// so the delete commits or rolls back with that work.
		/// </summary>
		public static void Delete(SqlTransaction transaction,int injuryID)
		{
			Data.ExecuteCommand(transaction,
				"spEmployeeInjuryDelete",
				"@injury_id",injuryID);
		}
		public static InjurySelect Select(SqlConnection openConnection,int injuryID)
		{
			InjuryFilter filter=new InjuryFilter();
			// Only the injury ID is set on the filter, and the authorization result it reports is
			// ignored.
			filter.InjuryID.ID=injuryID;
			bool authorized;
			InjurySelect[] injuries=filter.List(openConnection,out authorized);
			// An empty result yields null rather than an exception. When rows come back, only the
			// first is returned.
			if(injuries.Length==0) return null;
			return injuries[0];
		}
		public static int[] ListYears(SqlConnection openConnection)
		{
			return Data.ExecuteCommandReturnIntArray(openConnection,
				"spEmployeeInjuryListYears");
		}
		public static InjurySelect[] List(SqlConnection openConnection)
		{
			// The authorization flag is discarded here. Use the out overload when the caller needs
			// it.
			bool authorized;
			InjuryFilter filter=new InjuryFilter();
			return filter.List(openConnection,out authorized);
		}
		public static InjurySelect[] List(SqlConnection openConnection,out bool authorized)
		{
			InjuryFilter filter=new InjuryFilter();
			return filter.List(openConnection,out authorized);
		}
		public static string[] ListDistinctHarmfulObjects(SqlConnection openConnection)
		{
			return Data.ExecuteCommandReturnStringArray(openConnection,
				"spEmployeeInjuryListDistinctHarmfulObject");
		}
		public static string[] ListDistinctPreinjuryActivities(SqlConnection openConnection)
		{
			return Data.ExecuteCommandReturnStringArray(openConnection,
				"spEmployeeInjuryListDistinctPreinjuryActivity");
		}
		public static string[] ListDistinctDescriptionOfInjuries(SqlConnection openConnection)
		{
			return Data.ExecuteCommandReturnStringArray(openConnection,
				"spEmployeeInjuryListDistinctDescriptionOfInjury");
		}
		public static string[] ListDistinctPlacesOfInjury(SqlConnection openConnection)
		{
			return Data.ExecuteCommandReturnStringArray(openConnection,
				"spEmployeeInjuryListDistinctPlaceOfInjury");
		}
	}
}
