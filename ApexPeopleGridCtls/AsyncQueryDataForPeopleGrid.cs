/*
 * Loads everything the people grid needs for one batch over a single database connection: the
 * custom field definitions and each field's values for the batch, the person rows, and the lookup
 * lists used by the grid's columns. Work is meant to run on a worker thread. It stores its results
 * in public fields and records any failure in Exception instead of throwing, so the caller checks
 * Exception before using the results.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using WelleFen;
using WellaRia;
using QuaroTo;

namespace ApexPeopleGridCtls {
  public class AsyncQueryDataForPeopleGrid {
    private int m_iBatchID;
    public WellaRia.CustomFieldSelect[] CustomFields;
    public object[][] CustomFieldValues;
    public WellaRia.PersonRowCollection Rows;
    public string[] Titles;
    public string[] Suffixes;
    public WelleFen.IListItem[] Shifts;
    public WelleFen.IListItem[] Races;
    public WelleFen.IListItem[] MaritalStatuses;
    public WelleFen.IListItem[] I9Statuses;
    public WelleFen.IListItem[] InOutStatuses;
    public string[] HomeStates;
    public string[] WorkStates;
    public string[] HomeCountries;
    public string[] WorkCountries;
    public WelleFen.IListItem[] Divisions;
    public WelleFen.IListItem[] Departments;
    public WelleFen.IListItem[] Locations;
    public string[] CountryOfCitizenships;

    private System.Exception m_oException = null;

    /// <summary>
    /// Only the failure hand-off between threads is locked; the result fields have no lock, so they
    /// are meant to be read only after Work returns.
    /// </summary>
    public System.Exception Exception {
      get { lock(this) { return m_oException; } }
      set { lock(this) { m_oException = value; } }
    }

    private string m_tConnectionString;

    public AsyncQueryDataForPeopleGrid(string connectionString,int batchID) {
      m_tConnectionString = connectionString;
      m_iBatchID = batchID;
    }

    public void Work() {
      try {
        using(System.Data.SqlClient.SqlConnection cn=WelleFen.Data.OpenConnection(m_tConnectionString)) {
          CustomFields=WellaRia.CustomFields.List(cn);
          // CustomFieldValues is parallel to CustomFields: entry i holds the batch's values for
          // CustomFields[i], fetched with one query per field.
          CustomFieldValues=new object[CustomFields.Length][];
          int i=0;
          foreach(WellaRia.CustomFieldSelect oCustomFieldSelect in CustomFields) {
            object[] oCustomFieldValues=PersonCustomFields.ListForBatchAsArray(cn,m_iBatchID,oCustomFieldSelect.FieldID,false);
            CustomFieldValues[i]=oCustomFieldValues;
            ++i;
          }
          Rows=People.ListAsRows(cn,m_iBatchID,true);
          Titles=People.ListTitles(cn);
          Suffixes=People.ListSuffixes(cn);
          Shifts=WellaRia.Shifts.List(cn);
          Races=WellaRia.Races.List(cn);
          MaritalStatuses=WellaRia.MaritalStatuses.List(cn);
          I9Statuses=WellaRia.I9Statuses.List(cn);
          // The home and work lists each get the result of their own call rather than one shared
          // reference.
          HomeStates=People.ListRegions(cn);
          WorkStates=People.ListRegions(cn);
          HomeCountries=People.ListCountries(cn);
          WorkCountries=People.ListCountries(cn);
          Divisions=WellaRia.Divisions.List(cn);
          Departments=WellaRia.Departments.ListAsListItems(cn);
          Locations=WellaRia.Locations.ListAsListItems(cn);
          CountryOfCitizenships=People.ListCountries(cn);
          InOutStatuses=WellaRia.InOutStatuses.List(cn);
        }
      } catch(System.Exception oException) {
        // Any failure stops loading at that point and leaves later fields null. The exception is
        // kept for the caller rather than thrown, because an exception on the worker thread would
        // not reach the UI.
        Exception=oException;
      }
    }
  }
}
