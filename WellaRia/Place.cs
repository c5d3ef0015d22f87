/*
 * Holds a place's contact and address details as strings that start empty, and writes them as
 * sized NVarChar parameters inside a transaction. Insert reads the generated key back from an
 * output parameter, while Update supplies a known key as input. PlaceX adds that key and exposes
 * it, together with ListAs, through IListItem; PlaceSelect adds class masks. Places nests an
 * ordinals class that maps result columns, some of them with spaces in their names, to fields.
 * That class also carries List and Select, which on server versions below 132 return an empty
 * array or null without querying.
 */
using System.Data;
using System.Data.SqlClient;
using Db = WelleFen.Data;

namespace WellaRia
{
  public class Place
  {
    #region Public fields

    /// <summary>
    /// Every string field starts as "", so a freshly made Place sends no null text values.
    /// </summary>
    public string Fax = "";
    public string Phone = "";
    public string Address = "";
    public string Address2 = "";
    public string City = "";
    public string County = "";
    public string State = "";
    public string ZIP = "";
    public string Country = "";
    public string ListAs = "";
    public string Note = "";

    #endregion

    #region Methods

    public override string ToString() {
      return ListAs;
    }

    #endregion

    #region FillParameters

    /// <summary>
    /// Every field is sized at 50 characters except Note, which is sized at 4000.
    /// </summary>
    private void FillParameters(SqlParameterCollection parameters) {
      parameters.Add("@fax", SqlDbType.NVarChar, 50).Value = Fax;
      parameters.Add("@phone", SqlDbType.NVarChar, 50).Value = Phone;
      parameters.Add("@address", SqlDbType.NVarChar, 50).Value = Address;
      parameters.Add("@address2", SqlDbType.NVarChar, 50).Value = Address2;
      parameters.Add("@city", SqlDbType.NVarChar, 50).Value = City;
      parameters.Add("@county", SqlDbType.NVarChar, 50).Value = County;
      parameters.Add("@state", SqlDbType.NVarChar, 50).Value = State;
      parameters.Add("@zip", SqlDbType.NVarChar, 50).Value = ZIP;
      parameters.Add("@country", SqlDbType.NVarChar, 50).Value = Country;
      parameters.Add("@list_as", SqlDbType.NVarChar, 50).Value = ListAs;
      parameters.Add("@note", SqlDbType.NVarChar, 4000).Value = Note;
    }

    #endregion

    #region Insert methods

    public int Insert(SqlTransaction transaction) {
      SqlCommand command = Db.CreateSqlCommand("spPlaceInsert", transaction);
      SqlParameterCollection parameters = command.Parameters;
      FillParameters(parameters);

      SqlParameter result = parameters.Add("@place_id", SqlDbType.Int);
      result.Direction = ParameterDirection.Output;
      command.ExecuteNonQuery();

      return (int)result.Value;
    }

    #endregion

    #region Update methods

    public void Update(SqlTransaction transaction, int placeID) {
      SqlCommand command = Db.CreateSqlCommand("spPlaceInsert", transaction);
      SqlParameterCollection parameters = command.Parameters;
      FillParameters(parameters);
      parameters.Add("@place_id", SqlDbType.Int).Value = placeID;
      command.ExecuteNonQuery();
    }

    #endregion
  }

  /// <summary>
  /// Key is PlaceID and Text reads and writes ListAs, so renaming through IListItem also changes
  /// what ToString returns.
  /// </summary>
  public class PlaceX : Place, WelleFen.IListItem
  {
    public int PlaceID;
      int WelleFen.IListItem.Key {
          get { return PlaceID; }
      }
      string WelleFen.IListItem.Text {
          get { return ListAs; }
          set { ListAs = value; }
      }
  }

  public class PlaceSelect : PlaceX
  {
    public PlaceClassEnum ClassMask;
    public PlaceClassEnum ActiveClassMask;
  }

  public class Places
  {
      #region PlaceSelectOrdinals

      private class PlaceSelectOrdinals
      {
          private int m_iFaxOrdinal;
          private int m_iPhoneOrdinal;
          private int m_iAddressOrdinal;
          private int m_iAddress2Ordinal;
          private int m_iCityOrdinal;
          private int m_iCountyOrdinal;
          private int m_iStateOrdinal;
          private int m_iZIPOrdinal;
          private int m_iCountryOrdinal;
          private int m_iListAsOrdinal;
          private int m_iNoteOrdinal;
          private int m_iPlaceIDOrdinal;

          /// <summary>
          /// Column names are the result set's display headings, such as "Address (cont.)" for
          /// Address2 and "List As" for ListAs. If a heading is missing, GetOrdinal throws here.
          /// </summary>
          public PlaceSelectOrdinals(IDataReader reader) {
              m_iFaxOrdinal = reader.GetOrdinal("Fax");
              m_iPhoneOrdinal = reader.GetOrdinal("Phone");
              m_iAddressOrdinal = reader.GetOrdinal("Address");
              m_iAddress2Ordinal = reader.GetOrdinal("Address (cont.)");
              m_iCityOrdinal = reader.GetOrdinal("City");
              m_iCountyOrdinal = reader.GetOrdinal("County");
              m_iStateOrdinal = reader.GetOrdinal("State");
              m_iZIPOrdinal = reader.GetOrdinal("ZIP");
              m_iCountryOrdinal = reader.GetOrdinal("Country");
              m_iListAsOrdinal = reader.GetOrdinal("List As");
              m_iNoteOrdinal = reader.GetOrdinal("Note");
              m_iPlaceIDOrdinal = reader.GetOrdinal("PlaceID");
          }

          /// <summary>
          /// Fill a PlaceSelect object from a data reader. This allows multiple calls to the database to reuse the same
          /// object, thereby reducing memory overhead.
          /// </summary>
          /// <param name="place">The PlaceSelect object to fill with data.</param>
          /// <param name="reader">The data reader used to fill the place object.</param>
          public void FillObjectFromReader(PlaceSelect place, IDataReader reader) {
              // GetString throws on NULL, so every text column must come back non-null.
              place.Fax = reader.GetString(m_iFaxOrdinal);
              place.Phone = reader.GetString(m_iPhoneOrdinal);
              place.Address = reader.GetString(m_iAddressOrdinal);
              place.Address2 = reader.GetString(m_iAddress2Ordinal);
              place.City = reader.GetString(m_iCityOrdinal);
              place.State = reader.GetString(m_iStateOrdinal);
              place.ZIP = reader.GetString(m_iZIPOrdinal);
              place.County = reader.GetString(m_iCountyOrdinal);
              place.Country = reader.GetString(m_iCountryOrdinal);
              place.ListAs = reader.GetString(m_iListAsOrdinal);
              place.Note = reader.GetString(m_iNoteOrdinal);
              place.Phone = reader.GetString(m_iPhoneOrdinal);
              place.PlaceID = reader.GetInt32(m_iPlaceIDOrdinal);
          }

          /// <summary>
          /// On servers below version 132 this returns an empty array without running a query.
          /// Otherwise the masks are sent as integers, and each returned row becomes a new
          /// PlaceSelect.
          /// </summary>
          public PlaceSelect[] List(SqlConnection openConnection, PlaceClassEnum classMask, PlaceClassEnum activeClassMask) {
              if (Company.GetServerVersion(openConnection) < 132)
                  return new PlaceSelect[0];

              SqlCommand command = Db.CreateSqlCommand("spPlaceList", openConnection);
              SqlParameterCollection parameters = command.Parameters;
              parameters.Add("@class_mask", SqlDbType.Int).Value = classMask;
              parameters.Add("@active_class_mask", SqlDbType.Int).Value = activeClassMask;

              System.Collections.ArrayList list = new System.Collections.ArrayList();
              using (IDataReader reader = command.ExecuteReader()) {
                  PlaceSelectOrdinals ordinals = new PlaceSelectOrdinals(reader);
                  while (reader.Read()) {
                      PlaceSelect item = new PlaceSelect();
                      ordinals.FillObjectFromReader(item, reader);
                      list.Add(item);
                  }
              }

              return (PlaceSelect[])list.ToArray(typeof(PlaceSelect));
          }

          /// <summary>
          /// Returns null both on servers below version 132 and when no row matches; only the first
          /// row is used.
          /// </summary>
          public PlaceSelect Select(SqlConnection openConnection, int placeID) {
              if (Company.GetServerVersion(openConnection) < 132)
                  return null;

              SqlCommand command = Db.CreateSqlCommand("spPlaceSelect", openConnection);
              command.Parameters.Add("@place_id", SqlDbType.Int).Value = placeID;
              using (IDataReader reader = command.ExecuteReader()) {
                  if (reader.Read()) {
                      PlaceSelectOrdinals ordinals = new PlaceSelectOrdinals(reader);
                      PlaceSelect item = new PlaceSelect();
                      ordinals.FillObjectFromReader(item, reader);
                      return item;
                  }
              }
              return null;
          }
      }
      #endregion
  }

}
