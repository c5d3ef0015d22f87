/*
 * Maps text values from an import to database IDs for race, marital status, department, division
 * and location. The constructor loads each list once. Each lookup uses PartialMatch on that cache
 * and, except for race, inserts a missing value within the caller's transaction and adds it to the
 * cache, so later rows with the same text reuse the new ID instead of inserting again.
 */
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
    public class NormalizedImportFields
    {
        public ListItemCollection Races;
        public ListItemCollection MaritalStatuses;
        public ListItemCollection Departments;
        public ListItemCollection Divisions;
        public ListItemCollection Locations;

        public NormalizedImportFields(SqlConnection openConnection)
        {
            Races = new ListItemCollection(WellaRia.Races.List(openConnection));
            MaritalStatuses = new ListItemCollection(WellaRia.MaritalStatuses.List(openConnection));
            Departments = new ListItemCollection(WellaRia.Departments.ListAsListItems(openConnection));
            Divisions = new ListItemCollection(WellaRia.Divisions.ListAsListItems(openConnection));
            Locations = new ListItemCollection(WellaRia.Locations.List(openConnection));
        }
        public int SelectOrInsertMaritalStatus(SqlTransaction t, string status)
        {
            IListItem retval = MaritalStatuses.PartialMatch(status);
            if (retval == null)
            {
                retval = new ListItem(status, WellaRia.MaritalStatuses.Insert(t, status));
                MaritalStatuses.Add(retval);
            }
            return retval.Key;
        }
        public int SelectOrInsertLocation(SqlTransaction t, string location)
        {
            // The cast requires Locations.List to return LocationX items; a new location gets the
            // text as Address and ListAs, and "_" in every other address field.
            LocationX retval = (LocationX)Locations.PartialMatch(location);
            if (retval == null)
            {
                retval = new LocationX();
                retval.Address = location;
                retval.Address2 = "_";
                retval.City = "_";
                retval.State = "_";
                retval.Country = "_";
                retval.Phone = "_";
                retval.ListAs = location;
                retval.Zip = "_";
                retval.LocationID = retval.Insert(t);
                Locations.Add(retval);
            }
            return retval.LocationID;
        }
        /// <summary>
        /// Races are never created here: a value with no match throws FriendlyException naming it.
        /// </summary>
        public int SelectRace(string race)
        {
            IListItem retval = Races.PartialMatch(race);
            if (retval == null)
                throw new FriendlyException("Ethnicity does not exist, " + race + ".");
            return retval.Key;
        }
        /// <summary>
        /// Departments and divisions are inserted through their entity's Insert with only the name
        /// set, and the returned ID becomes the new item's key.
        /// </summary>
        public int SelectOrInsertDepartment(SqlTransaction t, string department)
        {
            IListItem retval = Departments.PartialMatch(department);
            if (retval == null)
            {
                Department dept = new Department();
                dept.DepartmentText = department;
                retval = new ListItem(department, dept.Insert(t));
                Departments.Add(retval);
            }
            return retval.Key;
        }
        public int SelectOrInsertDivision(SqlTransaction t, string division)
        {
            IListItem retval = Divisions.PartialMatch(division);
            if (retval == null)
            {
                Division div = new Division();
                div.DivisionText = division;
                retval = new ListItem(division, div.Insert(t));
                Divisions.Add(retval);
            }
            return retval.Key;
        }
    }
}
