/*
 * Adds a stored location ID to Location and exposes it through IListItem, with Key mapped to
 * LocationID and Text mapped to ListAs. Its Update overloads use that stored ID instead of taking
 * one as an argument.
 */
namespace WellaRia
{
  using WelleFen;
  using System.Data.SqlClient;

  public class LocationX : Location, IListItem
  {
		public int LocationID;

    #region IListItem Members

    int IListItem.Key
    {
      get
      {
        return this.LocationID;
      }
    }

    /// <summary>
    /// Setting Text changes ListAs, and on servers of version 22 or higher the next update saves
    /// that change.
    /// </summary>
    string IListItem.Text
    {
      get
      {
        return this.ListAs;
      }
      set
      {
        this.ListAs = value;
      }
    }

    #endregion

    public void Update(SqlConnection openConnection)
    {
      this.MyUpdate(Data.CreateSqlCommand("spLocationUpdate", openConnection), this.LocationID, Company.GetServerVersion(openConnection));
    }

    public void Update(SqlTransaction transaction)
    {
      this.MyUpdate(Data.CreateSqlCommand("spLocationUpdate", transaction), this.LocationID, Company.GetServerVersion(transaction));
    }
  }
}
