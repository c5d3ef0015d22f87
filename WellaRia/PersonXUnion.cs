/*
 * Stores a person's union memberships, made up of a union ID and a joining date; subclasses add
 * the row key and the person and union display names. Instance Insert and Update pass the object
 * to the static PersonXUnions methods. Those methods build commands for the union procedures, fill
 * parameters from the object and read back the new key. Reading runs the other way, through a
 * chain of ordinals classes that mirrors the data classes. Each level looks up its own column
 * positions once per reader and fills its own fields after calling its base, so a Select row gets
 * the columns of every level.
 */
#region Using directives

using System.Data;
using System.Data.SqlClient;
using System.Collections;

using Db = WelleFen.Data;

#endregion

namespace WellaRia
{
  public class PersonXUnion
  {
    #region Public fields

    public int UnionID;
    public WelleFen.NullableDate Joined;

    #endregion

    #region FillParameters

    /// <summary>
    /// Sends Joined as an integer day count rather than a date value; how an empty date is encoded
    /// is left to NullableDate.
    /// </summary>
    internal void FillParameters(SqlParameterCollection parameters) {
      parameters.Add("@union_id", SqlDbType.Int).Value = UnionID;
      parameters.Add("@joined", SqlDbType.Int).Value = Joined.ToDaysPast1900();
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Returns the key the insert procedure generates. personID is supplied here because
    /// PersonXUnion itself carries no person reference.
    /// </summary>
    public int Insert(SqlConnection openConnection, int personID) {
      return PersonXUnions.Insert(openConnection, this, personID);
    }

    public int Insert(SqlTransaction transaction, int personID) {
      return PersonXUnions.Insert(transaction, this, personID);
    }

    public void Update(SqlConnection openConnection, int itemID) {
      PersonXUnions.Update(openConnection, this, itemID);
    }

    public void Update(SqlTransaction transaction, int itemID) {
      PersonXUnions.Update(transaction, this, itemID);
    }

    #endregion
  }

  /// <summary>
  /// Adds the row key, so Update needs no separate itemID argument.
  /// </summary>
  public class PersonXUnionX : PersonXUnion
  {
    public int ItemID;

    public void Update(SqlConnection openConnection) {
      PersonXUnions.Update(openConnection, this);
    }

    public void Update(SqlTransaction transaction) {
      PersonXUnions.Update(transaction, this);
    }
  }

  public class PersonXUnionSelect : PersonXUnionX
  {
    public int PersonID;
    public string PersonListAs;
    public string Union;
  }

  public class PersonXUnions
  {
    #region PersonXUnionOrdinals

    private class PersonXUnionOrdinals
    {
      private int m_iUnionIDOrdinal;
      private int m_iJoinedOrdinal;

      /// <summary>
      /// GetOrdinal throws if a column is missing, so a result set without UnionID or Joined fails
      /// here, before any row is read.
      /// </summary>
      public PersonXUnionOrdinals(IDataReader reader) {
        m_iUnionIDOrdinal = reader.GetOrdinal("UnionID");
        m_iJoinedOrdinal = reader.GetOrdinal("Joined");
      }

      public void FillObjectFromReader(PersonXUnion item, IDataReader reader) {
        item.UnionID = reader.GetInt32(m_iUnionIDOrdinal);
        item.Joined = WelleFen.NullableDate.Read(reader, m_iJoinedOrdinal);
      }
    }

    #endregion

    #region PersonXUnionXOrdinals

    private class PersonXUnionXOrdinals : PersonXUnionOrdinals
    {
      private int m_iItemIDOrdinal;

      public PersonXUnionXOrdinals(IDataReader reader)
        : base(reader) {
        m_iItemIDOrdinal = reader.GetOrdinal("ItemID");
      }

      /// <summary>
      /// This hides the base method rather than overriding it. ItemID is filled only when the call
      /// goes through a reference typed as PersonXUnionXOrdinals or a subclass.
      /// </summary>
      public void FillObjectFromReader(PersonXUnionX itemX, IDataReader reader) {
        base.FillObjectFromReader(itemX, reader);
        itemX.ItemID = reader.GetInt32(m_iItemIDOrdinal);
      }
    }

    #endregion

    #region PersonXUnionSelectOrdinals

    private class PersonXUnionSelectOrdinals : PersonXUnionXOrdinals
    {
      private int m_iPersonIDOrdinal;
      private int m_iPersonListAsOrdinal;
      private int m_iUnionOrdinal;

      public PersonXUnionSelectOrdinals(IDataReader reader)
        : base(reader) {
        m_iPersonIDOrdinal = reader.GetOrdinal("PersonID");
        // The column name differs from the field name here: the "Person" column feeds
        // PersonListAs.
        m_iPersonListAsOrdinal = reader.GetOrdinal("Person");
        m_iUnionOrdinal = reader.GetOrdinal("Union");
      }

      /// <summary>
      /// GetString throws on a NULL Person or Union column, so the list procedure must return
      /// non-null text for both.
      /// </summary>
      public void FillObjectFromReader(PersonXUnionSelect itemSelect, IDataReader reader) {
        base.FillObjectFromReader(itemSelect, reader);
        itemSelect.PersonID = reader.GetInt32(m_iPersonIDOrdinal);
        itemSelect.PersonListAs = reader.GetString(m_iPersonListAsOrdinal);
        itemSelect.Union = reader.GetString(m_iUnionOrdinal);
      }
    }

    #endregion

    #region Update methods

    /// <summary>
    /// Uses the object's own ItemID as the row key and forwards to the explicit-key overload.
    /// </summary>
    public static void Update(SqlConnection openConnection, PersonXUnionX item) {
      Update(openConnection, (PersonXUnion)item, item.ItemID);
    }

    public static void Update(SqlConnection openConnection, PersonXUnion item, int itemID) {
      Update(Db.CreateSqlCommand("spPersonXUnionUpdate", openConnection), item, itemID);
    }

    public static void Update(SqlTransaction transaction, PersonXUnionX item) {
      Update(transaction, (PersonXUnion)item, item.ItemID);
    }

    public static void Update(SqlTransaction transaction, PersonXUnion item, int itemID) {
      Update(Db.CreateSqlCommand("spPersonXUnionUpdate", transaction), item, itemID);
    }

    private static void Update(SqlCommand command, PersonXUnion item, int itemID) {
      SqlParameterCollection parameters = command.Parameters;
      item.FillParameters(parameters);
      parameters.Add("@item_id", SqlDbType.Int).Value = itemID;
      command.ExecuteNonQuery();
    }

    #endregion

    #region Insert methods

    public static int Insert(SqlConnection openConnection, PersonXUnion item, int personID) {
      return Insert(Db.CreateSqlCommand("spPersonXUnionInsert", openConnection), item, personID);
    }

    public static int Insert(SqlTransaction transaction, PersonXUnion item, int personID) {
      return Insert(Db.CreateSqlCommand("spPersonXUnionInsert", transaction), item, personID);
    }

    private static int Insert(SqlCommand command, PersonXUnion item, int personID) {
      SqlParameterCollection parameters = command.Parameters;
      parameters.Add("@person_id", SqlDbType.Int).Value = personID;
      item.FillParameters(parameters);

      SqlParameter result = parameters.Add("@item_id", SqlDbType.Int);
      result.Direction = ParameterDirection.Output;
      command.ExecuteNonQuery();

      return (int)result.Value;
    }

    #endregion

    #region Delete methods

    public static void Delete(SqlConnection openConnection, int itemID) {
      Db.ExecuteCommand(openConnection, "spPersonXUnionDelete", "@item_id", itemID);
    }

    public static void Delete(SqlTransaction transaction, int itemID) {
      Db.ExecuteCommand(transaction, "spPersonXUnionDelete", "@item_id", itemID);
    }

    #endregion

    #region List methods

    public static IDataReader ListAsDataReader(SqlConnection openConnection) {
      return MyListAsDataReader(openConnection, new WelleFen.NullableInt());
    }

    public static IDataReader ListAsDataReader(SqlConnection openConnection, int personID) {
      return MyListAsDataReader(openConnection, new WelleFen.NullableInt(personID));
    }

    private static IDataReader MyListAsDataReader(SqlConnection openConnection, WelleFen.NullableInt personID) {
      return Db.ExecuteCommandReturnReader(openConnection, "spPersonXUnionList", "@person_id", personID.ID);
    }

    public static PersonXUnionSelect[] List(SqlConnection openConnection) {
      return MyList(openConnection, new WelleFen.NullableInt());
    }

    public static PersonXUnionSelect[] List(SqlConnection openConnection, int personID) {
      return MyList(openConnection, new WelleFen.NullableInt(personID));
    }

    /// <summary>
    /// The using block disposes the reader even if filling a row throws. Ordinals are looked up
    /// once and reused, and a result with no rows gives an empty array.
    /// </summary>
    private static PersonXUnionSelect[] MyList(SqlConnection openConnection, WelleFen.NullableInt personID) {
      ArrayList list = new ArrayList();
      using (IDataReader reader = MyListAsDataReader(openConnection, personID)) {
        PersonXUnionSelectOrdinals ordinals = new PersonXUnionSelectOrdinals(reader);
        while (reader.Read()) {
          PersonXUnionSelect item = new PersonXUnionSelect();
          ordinals.FillObjectFromReader(item, reader);
          list.Add(item);
        }
      }

      return (PersonXUnionSelect[])list.ToArray(typeof(PersonXUnionSelect));
    }

    #endregion
  }
}
