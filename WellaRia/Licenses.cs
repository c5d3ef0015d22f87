/*
 * Static wrappers that run license stored procedures by ID: list, insert, update, delete and
 * select of a license string, plus a reader over the people linked to a license. Connection and
 * transaction overloads send the same parameters to the same procedure.
 */
namespace WellaRia
{
	using System.Data;
	using System.Data.SqlClient;

  using WelleFen;

  public class Licenses
	{
    public static IListItem[] ListAsListItem(SqlConnection openConnection)
    {
      return ListItems.List(openConnection, "License", "licenseID", "spLicenseList");
    }

		public static void Update(SqlConnection openConnection, int licenseID, string license)
		{
			Data.ExecuteCommand(openConnection, "spLicenseUpdate", "@license_id", licenseID, "@license", license);
		}
		public static void Update(SqlTransaction transaction, int licenseID, string license)
		{
			Data.ExecuteCommand(transaction, "spLicenseUpdate", "@license_id", licenseID, "@license", license);
		}

		public static void Delete(SqlConnection openConnection, int licenseID)
		{
			Data.ExecuteCommand(openConnection, "spLicenseDelete", "@license_id", licenseID);
		}

		public static int Insert(SqlConnection openConnection, string license)
		{
			// The new row's ID comes back through the @license_id parameter named last.
			return Data.ExecuteCommandReturnInt(openConnection, "spLicenseInsert", "@license", license, "@license_id");
		}
		public static int Insert(SqlTransaction transaction, string license)
		{
			return Data.ExecuteCommandReturnInt(transaction, "spLicenseInsert", "@license", license, "@license_id");
		}
		public static string Select(SqlConnection openConnection, int licenseID)
		{
			return Data.ExecuteCommandReturnString(openConnection, "spLicenseSelect", "@license_id", licenseID, "@license");
		}

		/// <summary>
		/// The reader stays bound to the open connection, and the caller must close it.
		/// </summary>
		public static IDataReader ListPeopleWithLicense(SqlConnection openConnection, int licenseID, bool excludeExpired)
		{
			return Data.ExecuteCommandReturnReader(openConnection, "spPersonXLicenseList2", "@license_id", licenseID, "@exclude_expired", excludeExpired);
		}
	}
}
