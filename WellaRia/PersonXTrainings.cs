/*
 * Reads and writes person-to-training records through stored procedures and runs three reports
 * over them. Each write has a connection overload and a transaction overload that differ only in
 * how the command is created. Both feed one private helper, so parameter order and the
 * server-version lookup are kept in a single place. The server version is fetched on each call and
 * passed to the item's FillParameters and to the ordinals reader, which use it to choose their
 * parameters and columns. Report methods fill a DataTable and also return an authorized flag, read
 * from an output parameter after the reader is closed.
 */
#region Using directives

using System;
using System.Data;
using System.Data.SqlClient;

using Db = WelleFen.Data;

#endregion

namespace WellaRia
{
  #region PersonXTrainings class

  public class PersonXTrainings
  {
    #region Update methods

    /// <summary>
    /// Takes the row key from item.ItemID. Use the overload with an explicit itemID when the item
    /// type carries no key.
    /// </summary>
    public static void Update(SqlConnection openConnection, PersonXTrainingX item) {
      MyUpdate(Company.GetServerVersion(openConnection), Db.CreateSqlCommand("spPersonXTrainingUpdate", openConnection), item, item.ItemID);
    }

    public static void Update(SqlConnection openConnection, PersonXTraining item, int itemID) {
      MyUpdate(Company.GetServerVersion(openConnection), Db.CreateSqlCommand("spPersonXTrainingUpdate", openConnection), item, itemID);
    }

    public static void Update(SqlTransaction transaction, PersonXTrainingX item) {
		MyUpdate(Company.GetServerVersion(transaction), Db.CreateSqlCommand("spPersonXTrainingUpdate", transaction), item, item.ItemID);
    }

    public static void Update(SqlTransaction transaction, PersonXTraining item, int itemID) {
      MyUpdate(Company.GetServerVersion(transaction), Db.CreateSqlCommand("spPersonXTrainingUpdate", transaction), item, itemID);
    }

    private static void MyUpdate(int version, SqlCommand command, PersonXTraining item, int itemID) {
      SqlParameterCollection parameters = command.Parameters;
      item.FillParameters(version, parameters);
      parameters.Add("@item_id", SqlDbType.Int).Value = itemID;
      command.ExecuteNonQuery();
    }

    #endregion

    #region Insert methods

    public static int Insert(SqlConnection openConnection, PersonXTraining item, int personID) {
      return MyInsert(Company.GetServerVersion(openConnection), Db.CreateSqlCommand("spPersonXTrainingInsert", openConnection), item, personID);
    }

    public static int Insert(SqlTransaction transaction, PersonXTraining item, int personID) {
      return MyInsert(Company.GetServerVersion(transaction), Db.CreateSqlCommand("spPersonXTrainingInsert", transaction), item, personID);
    }

    private static int MyInsert(int version, SqlCommand command, PersonXTraining item, int personID) {
      SqlParameterCollection parameters = command.Parameters;
      parameters.Add("@person_id", SqlDbType.Int).Value = personID;
      item.FillParameters(version, parameters);

      SqlParameter result = parameters.Add("@item_id", SqlDbType.Int);
      result.Direction = ParameterDirection.Output;
      command.ExecuteNonQuery();

      return (int)result.Value;
    }

    #endregion

    #region Delete methods

    /// <summary>
    /// Deletes by key only. The method is void, so the caller learns nothing about whether a row
    /// existed.
    /// </summary>
    public static void Delete(SqlConnection openConnection, int itemID) {
      Db.ExecuteCommand(openConnection, "spPersonXTrainingDelete", "@item_id", itemID);
    }

    public static void Delete(SqlTransaction transaction, int itemID) {
      Db.ExecuteCommand(transaction, "spPersonXTrainingDelete", "@item_id", itemID);
    }

    #endregion

    #region Select methods

    /// <summary>
    /// Returns null when the procedure yields no row, and only the first row is read even if more
    /// come back. Ordinals are built only after a successful Read, so the empty case never builds
    /// them.
    /// </summary>
    public static PersonXTrainingSelect Select(SqlConnection openConnection, int itemID) {
      int version = Company.GetServerVersion(openConnection);
      using (IDataReader reader = Db.ExecuteCommandReturnReader(openConnection, "spPersonXTrainingSelect", "@item_id", itemID)) {
        if (reader.Read()) {
          PersonXTrainingSelect item = new PersonXTrainingSelect();
          PersonXTrainingSelectOrdinals ordinals = new PersonXTrainingSelectOrdinals(version, reader);
          ordinals.FillObjectFromReader(item, reader);
          return item;
        }
      }
      return null;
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
      return Db.ExecuteCommandReturnReader(openConnection, "spPersonXTrainingList", "@person_id", personID.ID);
    }

    public static PersonXTrainingSelect[] List(SqlConnection openConnection) {
      return MyList(openConnection, new WelleFen.NullableInt());
    }

    public static PersonXTrainingSelect[] List(SqlConnection openConnection, int personID) {
      return MyList(openConnection, new WelleFen.NullableInt(personID));
    }

    /// <summary>
    /// Column ordinals are resolved once before the loop and reused for every row. The finally
    /// block closes the reader even if filling a row throws. An empty result gives an empty array,
    /// not null.
    /// </summary>
    private static PersonXTrainingSelect[] MyList(SqlConnection openConnection, WelleFen.NullableInt personID) {
      int version = Company.GetServerVersion(openConnection);
      IDataReader reader = MyListAsDataReader(openConnection, personID);
      System.Collections.ArrayList list = new System.Collections.ArrayList();
      try {
        PersonXTrainingSelectOrdinals ordinals = new PersonXTrainingSelectOrdinals(version, reader);
        while (reader.Read()) {
          PersonXTrainingSelect item = new PersonXTrainingSelect();
          ordinals.FillObjectFromReader(item, reader);
          list.Add(item);
        }
      }
      finally {
        reader.Close();
      }

      return (PersonXTrainingSelect[])list.ToArray(typeof(PersonXTrainingSelect));
    }

    #endregion

    public static DataTable ListPeopleWithTrainingAsTable(SqlConnection openConnection, int trainingID, bool excludeIncomplete, out bool authorized) {
      SqlCommand command = Db.CreateSqlCommand("spPersonXTrainingList2", openConnection);
      SqlParameterCollection parameters = command.Parameters;
      parameters.Add("@training_id", SqlDbType.Int).Value = trainingID;
      parameters.Add("@exclude_incomplete", SqlDbType.Bit).Value = excludeIncomplete;
      SqlParameter result = parameters.Add("@authorized", SqlDbType.Bit);
      result.Direction = ParameterDirection.Output;
      DataTable ret;
      using (IDataReader reader = command.ExecuteReader()) {
        ret = Db.ConvertDataReaderToDataTable(reader);
      }

      authorized = (bool)result.Value;
      return ret;
    }

	/// <summary>
	/// The expiry and begin-date filters are sent only when the server version is at least 152. On
	/// older servers excludeExpired, beganStart and beganStop are ignored. Dates are sent as
	/// integer day counts rather than as date values.
	/// </summary>
	public static DataTable ListPeopleWithoutTrainingAsTable(SqlConnection openConnection, int batchID, int trainingID, bool excludeIncomplete, DateTime beganStart, DateTime beganStop, WelleFen.NullableDate excludeExpired, out bool authorized) {
      SqlCommand command = Db.CreateSqlCommand("spPersonXTrainingListNot", openConnection);
      SqlParameterCollection parameters = command.Parameters;
      parameters.Add("@batch_id", SqlDbType.Int).Value = batchID;
      parameters.Add("@training_id", SqlDbType.Int).Value = trainingID;
      parameters.Add("@exclude_incomplete", SqlDbType.Bit).Value = excludeIncomplete;
	    if (Company.GetServerVersion(openConnection) >= 152) {
		    parameters.Add("@exclude_expired", SqlDbType.Int).Value = excludeExpired.ToDaysPast1900();
        parameters.Add("@began_start", SqlDbType.Int).Value = WelleFen.NullableDate.ConvertDateTimeToDaysPast1900(beganStart);
        parameters.Add("@began_stop", SqlDbType.Int).Value = WelleFen.NullableDate.ConvertDateTimeToDaysPast1900(beganStop);
	    }

      SqlParameter result = parameters.Add("@authorized", SqlDbType.Bit);
      result.Direction = ParameterDirection.Output;
      DataTable ret;
      using (IDataReader reader = command.ExecuteReader()) {
        ret = Db.ConvertDataReaderToDataTable(reader);
      }

      authorized = (bool)result.Value;
      return ret;
    }

    /// <summary>
    /// start and stop are always sent, but extend, excludeExpired and the hours bounds reach the
    /// server only at version 152 or above. The hours are sent as decimal(9,4), so 12.5 is sent as
    /// 12.5000 and the largest value that fits is 99999.9999.
    /// </summary>
    public static DataTable SummarizeAsTable(SqlConnection openConnection, int batchID, DateTime start, DateTime stop, decimal minHours, decimal maxHours, bool excludeIncomplete, WelleFen.NullableDate excludeExpired, bool extend, out bool authorized) {
      SqlCommand command = Db.CreateSqlCommand("spPersonXTrainingSummary", openConnection);
      SqlParameterCollection parameters = command.Parameters;
      parameters.Add("@batch_id", SqlDbType.Int).Value = batchID;
      parameters.Add("@exclude_incomplete", SqlDbType.Bit).Value = excludeIncomplete;
      parameters.Add("@began_start", SqlDbType.Int).Value = WelleFen.NullableDate.ConvertDateTimeToDaysPast1900(start);
      parameters.Add("@began_stop", SqlDbType.Int).Value = WelleFen.NullableDate.ConvertDateTimeToDaysPast1900(stop);

      SqlParameter result = parameters.Add("@authorized", SqlDbType.Bit);
      result.Direction = ParameterDirection.Output;
      if (Company.GetServerVersion(openConnection) >= 152) {
		    parameters.Add("@extend", SqlDbType.Bit).Value = extend;
		    parameters.Add("@exclude_expired", SqlDbType.Int).Value = excludeExpired.ToDaysPast1900();

		    SqlParameter min = parameters.Add("@hours_min", SqlDbType.Decimal, 5);
		    min.Precision = 9;
		    min.Scale = 4;
		    min.Value = minHours;

		    SqlParameter max = parameters.Add("@hours_max", SqlDbType.Decimal, 5);
		    max.Precision = 9;
		    max.Scale = 4;
		    max.Value = maxHours;
	    }

      DataTable ret;
      using (IDataReader reader = command.ExecuteReader()) {
        ret = Db.ConvertDataReaderToDataTable(reader);
      }

      authorized = (bool)result.Value;
      return ret;
    }
  }

  #endregion
}
