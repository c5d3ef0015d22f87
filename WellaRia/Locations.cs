/*
 * Static data access for location records: each public method runs a stored procedure on an
 * already open connection or transaction, and row results become ListItem, LocationX or array
 * objects. Reader-to-object copying goes through the nested ordinal classes, which look up column
 * positions once and then copy by index. Several methods call Company.GetServerVersion first and,
 * on older servers, return a caller-supplied default or an empty array without querying. Methods
 * that return IDataReader pass the open reader to the caller, who must close it.
 */
using System.Collections;
using System.Data;
using System.Data.SqlClient;

using WelleFen;

namespace WellaRia
{
    public class Locations
    {
        /// <summary>
        /// Includes empty locations by passing false for excludeEmpty to the two-argument overload.
        /// </summary>
        public static IListItem[] ListAsListItems( SqlConnection openConnection)
        {
            return ListAsListItems( openConnection, false);
        }

        public static ListItem SelectForEmployee(
            SqlConnection openConnection,
            int           employeeID)
        {
            using (IDataReader reader = Data.ExecuteCommandReturnReader(
                openConnection,
                "spLocationSelectForEmployee",
                "@ListItem_id", employeeID))
            {
                return SelectListItem( reader);
            }
        }
        /// <summary>
        /// Reads at most one row: the first row becomes a ListItem built with the column names
        /// Location and LocationID, and an empty result gives null. The finally block closes the
        /// reader even when filling throws.
        /// </summary>
        static ListItem SelectListItem(
            IDataReader reader)
        {
            ListItem listItem;
            try
            {
                if (reader.Read())
                {
                    listItem = new ListItem();
                    ListItemOrdinals ordinals = new ListItemOrdinals(
                        reader,
                        "Location",
                        "LocationID");
                    ordinals.FillObjectFromReader(listItem, reader);
                }
                else
                {
                    listItem = null;
                }
            }
            finally
            {
                reader.Close();
            }
            return listItem;
        }
        public static string SelectDescription(
            SqlConnection openConnection,
            int           locationID)
        {
            return Data.ExecuteCommandReturnString(
                openConnection,
                "spLocationSelectDescription",
                "@location_id", locationID,
                "@description", 4000);
        }
        /// <summary>
        /// Fetches one location by ID; the reader overload below turns the first row into a
        /// LocationX, LocationID included, or returns null when no row matches.
        /// </summary>
        public static LocationX Select(
            SqlConnection openConnection,
            int           locationID)
        {
            using (IDataReader reader = Data.ExecuteCommandReturnReader(
                openConnection,
                "spLocationSelect",
                "@location_id", locationID))
            {
                return Select(reader);
            }
        }
        /// <summary>
        /// Ordinals are looked up only after Read succeeds, so an empty result returns null without
        /// touching the schema.
        /// </summary>
        static LocationX Select( IDataReader reader)
        {
            LocationX location;
            try
            {
                if (reader.Read())
                {
                    location = new LocationX();
                    LocationXOrdinals ordinals = new LocationXOrdinals(reader);
                    ordinals.FillObjectFromReader(location, reader);
                }
                else
                {
                    location = null;
                }
            }
            finally
            {
                reader.Close();
            }
            return location;
        }
        /// <summary>
        /// Returns the open reader without closing it; this overload passes a NullableInt built
        /// with no value, while the next one wraps the given LocationID.
        /// </summary>
        public static IDataReader ListLocationRaceEEOAsReader(
            SqlConnection openConnection)
        {
            return ListLocationRaceEEOAsReader(
                openConnection,
                new NullableInt());
        }
        public static IDataReader ListLocationRaceEEOAsReader(
            SqlConnection openConnection,
            int           LocationID)
        {
            return ListLocationRaceEEOAsReader(
                openConnection,
                new NullableInt( LocationID));
        }
        static IDataReader ListLocationRaceEEOAsReader(
            SqlConnection openConnection,
            NullableInt  locationID)
        {
            return Data.ExecuteCommandReturnReader(
                openConnection,
                "spLocationRaceEEOList",
                "@location_id", locationID);
        }
        static IDataReader ListAsDataReader(
            SqlConnection openConnection)
        {
            return Data.ExecuteCommandReturnReader(
                openConnection,
                "spLocationList");
        }
        /// <summary>
        /// Returns every location from spLocationList; an empty result gives a zero-length array,
        /// and MyList closes the reader.
        /// </summary>
        public static LocationX[] List( SqlConnection openConnection)
        {
            IDataReader reader = ListAsDataReader( openConnection);
            return MyList( reader);
        }
        /// <summary>
        /// Searches by text only on server version 22 or later; version 21, for example, returns a
        /// zero-length array rather than null, so callers can iterate without a null check.
        /// </summary>
        public static LocationX[] Find_V22(
            SqlConnection openConnection,
            string        text)
        {
            int version = Company.GetServerVersion( openConnection);
            if (version < 22)
            {
                return new LocationX[0];
            }
            else
            {
                IDataReader reader = Data.ExecuteCommandReturnReader(
                    openConnection,
                    "spLocationFind",
                    "@text", text);
                return MyList( reader);
            }
        }
        /// <summary>
        /// Shared by List and Find_V22: ordinals come from the reader's schema once, before the
        /// first Read, and serve every row, so zero rows still yield an empty array. The reader is
        /// closed in finally whatever happens.
        /// </summary>
        static LocationX[] MyList( IDataReader reader)
        {
            ArrayList list = new ArrayList();
            try
            {
                LocationXOrdinals ordinals = new LocationXOrdinals( reader);
                while (reader.Read())
                {
                    LocationX location = new LocationX();
                    ordinals.FillObjectFromReader( location, reader);
                    list.Add( location);
                }
            }
            finally
            {
                reader.Close();
            }
            // ToArray with typeof(LocationX) builds a typed array, which is why the cast to
            // LocationX[] succeeds.
            return (LocationX[])list.ToArray( typeof( LocationX));
        }
        public static int Count( SqlConnection openConnection, int preV20)
        {
            int version = Company.GetServerVersion( openConnection);
            if (version < 20)
                return preV20;
            else
                return Data.ExecuteCommandReturnInt(
                    openConnection,
                    "spLocationCount",
                    "@count");
        }
        public static IListItem[] ListAsListItems(
            SqlConnection  openConnection,
            bool           excludeEmpty)
        {
            ArrayList listItems = new ArrayList();
            using (IDataReader reader = Data.ExecuteCommandReturnReader(
                openConnection,
                "spLocationListAsListItems",
                "@exclude_empty", excludeEmpty))
            {
                ListItemOrdinals ordinals = new ListItemOrdinals( reader, "List As", "LocationID");
                while (reader.Read())
                {
                    ListItem listItem = new ListItem();
                    ordinals.FillObjectFromReader( listItem, reader);
                    listItems.Add( listItem);
                }
            }
            // Each ListItem goes into an IListItem array, so ListItem must be assignable to
            // IListItem or ToArray throws InvalidCastException.
            return (IListItem[])listItems.ToArray( typeof( IListItem));
        }
        /// <summary>
        /// This overload and the transaction overload below read the server version through the
        /// same handle their command uses.
        /// </summary>
        public static void Delete(
            SqlConnection  openConnection,
            int            locationID,
            NullableInt    assignOrphansToLocationID)
        {
            MyDelete(
                Data.CreateSqlCommand(
                    "spLocationDelete",
                    openConnection),
                Company.GetServerVersion(
                    openConnection),
                locationID,
                assignOrphansToLocationID);
        }
        public static void Delete(
            SqlTransaction  transaction,
            int             locationID,
            NullableInt     assignOrphansToLocationID)
        {
            MyDelete(
                Data.CreateSqlCommand(
                    "spLocationDelete",
                    transaction),
                Company.GetServerVersion(
                    transaction),
                locationID,
                assignOrphansToLocationID );
        }
        static void MyDelete(
            SqlCommand  command,
            int version,
            int         locationID,
            NullableInt assignOrphansToLocationID)
        {
            SqlParameterCollection parameters = command.Parameters;
            parameters.Add("@location_id", SqlDbType.Int).Value = locationID;
            if(version > 140)
                parameters.Add("@assign_orphans_to_location_id", SqlDbType.Int).Value = assignOrphansToLocationID.Value;
            command.ExecuteNonQuery();
        }
        public static string DeleteTest(
            SqlConnection openConnection,
            int           locationID)
        {
            return TALLETRAUtilities.DeleteTest(
                openConnection,
                DeleteObjectEnum.Location,
                locationID);
        }
        /// <summary>
        /// Sends the keys, the male flag as a bit and the caller's previous count; nothing is read
        /// back.
        /// </summary>
        public static void UpdateLocationRaceEEO(
            SqlConnection  openConnection,
            int            locationID,
            int            raceID,
            bool           male,
            int            prevCount)
        {
            SqlCommand command = Data.CreateSqlCommand(
                "spLocationRaceEEOUpdate",
                openConnection);
            SqlParameterCollection parameters = command.Parameters;
            parameters.Add("@location_id",    SqlDbType.Int).Value  = locationID;
            parameters.Add("@race_id",        SqlDbType.Int).Value  = raceID;
            parameters.Add("@male",           SqlDbType.Bit).Value  = male;
            parameters.Add("@previous_count", SqlDbType.Int).Value = prevCount;
            command.ExecuteNonQuery();
        }
        /// <summary>
        /// Takes description before locationID, the reverse of the procedure's parameter order, so
        /// callers pass the text first.
        /// </summary>
        public static void UpdateDescription(
            SqlConnection openConnection,
            string        description,
            int           locationID)
        {
            Data.ExecuteCommand(
                openConnection,
                "spLocationUpdateDescription",
                "@location_id", locationID,
                "@description", description);
        }
        public static string GetListAsFromLocationID(
            SqlConnection openConnection,
            int           locationID)
        {
            return Data.ExecuteCommandReturnString(
                openConnection,
                "spLocationGetListAs",
                "@location_id", locationID,
                "@list_as");
        }
        public static NullableInt GetFirstLocationID(
            SqlConnection openConnection,
            NullableInt   preV22)
        {
            int version = Company.GetServerVersion( openConnection);
            if (version < 22)
                return preV22;
            else
                return Data.ExecuteCommandReturnNullableInt(
                    openConnection,
                    "spLocationGetFirst",
                    "@location_id");
        }

        /// <summary>
        /// Like the less-than query below, returns an open reader the caller must close; the two
        /// differ only in the procedure they run.
        /// </summary>
        public static IDataReader ListLocationsGreaterThan50AsReader(
            SqlConnection openConnection)
        {
            return Data.ExecuteCommandReturnReader(
                openConnection,
                "spCompanyListLocationsGreaterThan50");
        }

        public static IDataReader ListLocationsLessThan50AsReader(
            SqlConnection openConnection)
        {
            return Data.ExecuteCommandReturnReader(
                 openConnection,
                 "spCompanyListLocationsLessThan50");
        }

        /// <summary>
        /// Caches the positions of twelve location columns so rows are copied by index. GetOrdinal
        /// throws IndexOutOfRangeException for a missing name, so each query read through this must
        /// return all twelve.
        /// </summary>
        class LocationOrdinals
        {
            private int m_iAssistantOrdinal;
            private int m_iPhoneOrdinal;
            private int m_iAddressOrdinal;
            private int m_iAddress2Ordinal;
            private int m_iCityOrdinal;
            private int m_iCountyOrdinal;
            private int m_iStateOrdinal;
            private int m_iZipOrdinal;
            private int m_iCountryOrdinal;
            private int m_iEEOUnitOrdinal;
            private int m_iDescriptionOrdinal;
            private int m_iListAsOrdinal;

            public LocationOrdinals(
                IDataReader reader)
            {
                m_iAssistantOrdinal = reader.GetOrdinal("Assistant");
                m_iPhoneOrdinal = reader.GetOrdinal("Phone");
                m_iAddressOrdinal = reader.GetOrdinal("Address");
                m_iAddress2Ordinal = reader.GetOrdinal("Address (cont.)");
                m_iCityOrdinal = reader.GetOrdinal("City");
                m_iCountyOrdinal = reader.GetOrdinal("County");
                m_iStateOrdinal = reader.GetOrdinal("State");
                m_iZipOrdinal = reader.GetOrdinal("ZIP");
                m_iCountryOrdinal = reader.GetOrdinal("Country");
                m_iEEOUnitOrdinal = reader.GetOrdinal("EEO Unit");
                m_iDescriptionOrdinal = reader.GetOrdinal("Description");
                m_iListAsOrdinal = reader.GetOrdinal("List As");
            }
            /// <summary>
            /// GetString throws on a database null, so each of these columns must hold a string on
            /// every row read.
            /// </summary>
            public void FillObjectFromReader(
                Location     location,
                IDataReader  reader)
            {
                location.Assistant = reader.GetString( m_iAssistantOrdinal);
                location.Phone = reader.GetString( m_iPhoneOrdinal);
                location.Address = reader.GetString( m_iAddressOrdinal);
                location.Address2 = reader.GetString( m_iAddress2Ordinal);
                location.City = reader.GetString( m_iCityOrdinal);
                location.County = reader.GetString( m_iCountyOrdinal);
                location.State = reader.GetString( m_iStateOrdinal);
                location.Zip = reader.GetString( m_iZipOrdinal);
                location.Country = reader.GetString( m_iCountryOrdinal);
                location.EEOUnit = reader.GetString( m_iEEOUnitOrdinal);
                location.Description = reader.GetString( m_iDescriptionOrdinal);
                location.ListAs = reader.GetString( m_iListAsOrdinal);
            }
        }
        class LocationXOrdinals :
            LocationOrdinals
        {
            private int m_iLocationIDOrdinal;

            public LocationXOrdinals( IDataReader reader) : base( reader)
            {
                m_iLocationIDOrdinal = reader.GetOrdinal( "LocationID");
            }
            /// <summary>
            /// A call with a LocationX argument resolves to this overload, not the base one, so
            /// MyList and Select also get LocationID filled.
            /// </summary>
            public void FillObjectFromReader(
                LocationX     location,
                IDataReader  reader)
            {
                // Fill in properties from our base class
                base.FillObjectFromReader( location, reader);

                // Now add our extra bits
                location.LocationID = reader.GetInt32( m_iLocationIDOrdinal);
            }
        } // class LocationXOrdinals
    } // class Locations
} // namespace WellaRia
