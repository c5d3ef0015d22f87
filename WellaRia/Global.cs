/*
 * Shared holder for the open connection, company and user settings, syncs and help.
 */
namespace WellaRia
{
	public class Global
	{
		public System.Data.SqlClient.SqlConnection Connection;
		public WellaRia.CompanySettings CompanySettings;
		public TorreRix.UserSettings UserSettings;
		public TorreRix.RequerySyncs Syncs;
		public TorreRix.ApexHelp Help;
	}
}
