using System.Data ;
using System.Data.SqlClient ;
using WelleFen ;

namespace WellaRia
{
	/// <summary>
	/// Class providing COBRA employees lookup/report support.
	/// </summary>
    public class COBRAs
    {


		/// <summary>
		/// Return an IDataReader cursor over a list of all COBRA events that must be tracked.
		/// </summary>
		/// <param name="openConnection">the open database connection</param>
		/// <returns>An IDataReader containing all COBRA events</returns>
		public static IDataReader ListTrackedAsDataReader(
        SqlConnection openConnection ) {
			// The caller must close the returned reader before the connection can run another
			// command.
			return Data.ExecuteCommandReturnReader( openConnection, "spCOBRAListTracked" ) ;
		}
    }
}
