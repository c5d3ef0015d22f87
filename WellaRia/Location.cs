/*
 * Holds a location's address and contact fields and writes them as parameters to the location
 * insert and update stored procedures. Each public Insert or Update overload builds its command on
 * a connection or transaction, reads the server version through the same connection or
 * transaction, and passes both to a shared private or protected worker. FillParameters adds
 * @list_as only when the server version is 22 or higher. Insert returns the new location ID from
 * an output parameter, while Update sends the given ID as input. Every string starts empty, so
 * fields the caller never set are sent as empty strings.
 */
namespace WellaRia
{
	using System.Data;
  using System.Data.SqlClient;

  using WelleFen;

  public class Location
	{
		public string Assistant = "";
		public string Phone = "";
		public string Address = "";
		public string Address2 = "";
		public string City = "";
		public string County = "";
		public string State = "";
		public string Zip = "";
		public string Country = "";
    public string EEOUnit = "";
    public string Description = "";
    public string ListAs = "";

    public override string ToString()
    {
      return this.ListAs;
    }

    /// <summary>
    /// All text parameters are declared VarChar 50 except Description, which is 4000.
    /// </summary>
    internal void FillParameters(SqlParameterCollection parameters, int version)
    {
      parameters.Add("@assistant", SqlDbType.VarChar, 50).Value = this.Assistant;
      parameters.Add("@phone", SqlDbType.VarChar, 50).Value = this.Phone;
      parameters.Add("@address", SqlDbType.VarChar, 50).Value = this.Address;
      parameters.Add("@address2", SqlDbType.VarChar, 50).Value = this.Address2;
      parameters.Add("@city", SqlDbType.VarChar, 50).Value = this.City;
      parameters.Add("@county", SqlDbType.VarChar, 50).Value = this.County;
      parameters.Add("@state", SqlDbType.VarChar, 50).Value = this.State;
      parameters.Add("@zip", SqlDbType.VarChar, 50).Value = this.Zip;
      parameters.Add("@country", SqlDbType.VarChar, 50).Value = this.Country;
      parameters.Add("@eeo_unit", SqlDbType.VarChar, 50).Value = this.EEOUnit;
      parameters.Add("@description", SqlDbType.VarChar, 4000).Value = this.Description;

      // Servers below version 22 get no @list_as parameter, so ListAs is not stored there.
      if (version >= 22)
      {
        parameters.Add("@list_as", SqlDbType.VarChar, 50).Value = this.ListAs;
      }
    }

    public void Update(SqlConnection openConnection, int locationID)
    {
      this.MyUpdate(Data.CreateSqlCommand("spLocationUpdate", openConnection), locationID, Company.GetServerVersion(openConnection));
    }

    public void Update(SqlTransaction transaction, int locationID)
    {
      this.MyUpdate(Data.CreateSqlCommand("spLocationUpdate", transaction), locationID, Company.GetServerVersion(transaction));
    }

    public int Insert(SqlConnection openConnection)
    {
      return this.MyInsert(Data.CreateSqlCommand("spLocationInsert", openConnection), Company.GetServerVersion(openConnection));
    }

    public int Insert(SqlTransaction transaction)
    {
      return this.MyInsert(Data.CreateSqlCommand("spLocationInsert", transaction), Company.GetServerVersion(transaction));
    }

    private int MyInsert(SqlCommand command, int version)
    {
      SqlParameterCollection parameters = command.Parameters;
      this.FillParameters(parameters, version);
      // The output parameter is added after FillParameters, and its value is read only once
      // ExecuteNonQuery has run.
      SqlParameter locationID = parameters.Add("@location_id", SqlDbType.Int);
      locationID.Direction = ParameterDirection.Output;

      command.ExecuteNonQuery();
      return (int) locationID.Value;
    }

    /// <summary>
    /// This is protected so that LocationX can call it with its own stored LocationID.
    /// </summary>
    protected void MyUpdate(SqlCommand command, int locationID, int version)
    {
      SqlParameterCollection parameters = command.Parameters;
      this.FillParameters(parameters, version);
      parameters.Add("@location_id", SqlDbType.Int).Value = locationID;

      command.ExecuteNonQuery();
    }
  }
}
