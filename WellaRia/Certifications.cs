using System;
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	// *********************************************************************
	// Certifications Class
	//
	// This class provides methods and interfaces to augment the list of 
	// Certifications for determining qualifications of internal and external
	// applicants.  This class is used by many other component classes within the
	// application to provide access to Certification lookup data items in the
	// database.
	//*********************************************************************
	public class Certifications 
	{

        //*********************************************************************
        //
        // ListAsListItem Function
        //
        // This function will return an array of IListItem containing the
        // text and the key values of the Certifications table.
        //
        //*********************************************************************
		public static IListItem[] ListAsListItem( SqlConnection openConnection ) {
			// Names the text column, the key column and the procedure used to build the list
			// items.
			return ListItems.List( openConnection,
				"Certification", "CertificationID", "spCertificationList" );
      }

	   //*********************************************************************
		//
		// Update Function
		//
		// This function will perform an update to an existing item in the
		// Certifications database table.
		//
		//*********************************************************************
		public static void Update( SqlConnection openConnection,
			int certificationID, string certification ) {
			Data.ExecuteCommand(openConnection, "spCertificationUpdate",
				"@certification_id", certificationID,
				"@certification", certification );
		}

		//*********************************************************************
		//
		// Update Function
		//
		// This function will perform an update to an existing item in the
		// Certifications database table.
		//
		//*********************************************************************
		public static void Update( SqlTransaction transaction,
			int certificationID, string certification ) {
			Data.ExecuteCommand(transaction, "spCertificationUpdate",
				"@certification_id", certificationID,
				"@certification", certification );
		}

	   //*********************************************************************
		//
		// Delete Function
		//
		// This function will perform a delete to an existing item in the
		// Certifications database table.
		//
		//*********************************************************************
		public static void Delete( SqlConnection openConnection,
			int certificationID ) {
			Data.ExecuteCommand(openConnection, "spCertificationDelete",
				"@certification_id", certificationID);
		}

	   //*********************************************************************
		//
		// Insert Function
		//
		// This function will perform a insert to an existing item in the
		// Certifications database table.
		//
		//*********************************************************************
		public static int Insert( SqlConnection openConnection, string certification ) {
			// The last argument names the output parameter whose value is returned as the new key.
			return Data.ExecuteCommandReturnInt( openConnection,
				"spCertificationInsert", "@certification", certification,
				"@certification_id");
		}

	   //*********************************************************************
		//
		// Insert Function
		//
		// This function will perform a insert to an existing item in the
		// Certifications database table.
		//
		//*********************************************************************
		public static int Insert( SqlTransaction transaction, string certification ) {
			return Data.ExecuteCommandReturnInt( transaction,
				"spCertificationInsert", "@certification", certification,
				"@certification_id");
		}

	   //*********************************************************************
		//
		// Select Function
		//
		// This function will return a string name texts of the item within the 
		// Certifications database table.
		//
		//*********************************************************************
		public static string Select( SqlConnection openConnection, int certificationID ) {
			// The name is returned through the @certification output parameter, not read from a
			// result set.
			return Data.ExecuteCommandReturnString( openConnection, 
				"spCertificationSelect", "@certification_id", certificationID, "@certification" );
		}

        //*********************************************************************
        //
        // ListPeopleWithCertification Method
        //
        // This method returns an IDataReader containing the certification
        // history data for the specified certification.  The IDataReader should
        // be read with a Read loop to load it into an array or other collection
        // so it may be used for reports, etc.  If people should be excluded from
        // this list that currently have an expired certification, pass True in
        // the parameter ' excludeExpired '.
        //
        //*********************************************************************
        public static IDataReader ListPeopleWithCertification(SqlConnection openConnection,
            int certificationID, bool excludeExpired) {

            // The caller owns the returned reader and must close it, which also frees the
            // connection for other commands.
            return Data.ExecuteCommandReturnReader(openConnection,
                "spPersonXCertificationList2", "@certification_id", certificationID,
                "@exclude_expired", excludeExpired);
        }

        //*********************************************************************
        //
        // ListEmployeesWithoutCertificationAsTable Method
        //
        // This method returns returns a DataTable containing certification list
        // for all employees without a certification with an embedded authorized
        // parameter inside the sql code missing the certification, using the
        // required database connection.
        //
        // Note: This is intended to be used in a report generation method and not used
        // to display data in a grid or listbox.  The items in the collection may be
        // accessed via Row[ column ].ToString()
        //
        //*********************************************************************
        public static DataTable ListEmployeesWithoutCertificationAsTable(
            SqlConnection openConnection,
            int batchID, int certificationID, DateTime asOf, out bool authorized)
        {
            // Set before the version check so the out parameter has a value on the early return
            // too.
            authorized = true;
            int serverVersion = Company.GetServerVersion( openConnection ) ;
            // Databases below version 79 get an empty table with no columns instead of a call to
            // the procedure.
            if ( serverVersion < 79 )
            {
                return new DataTable();
            }
            SqlCommand command = Data.CreateSqlCommand(
                "spCertificationListEmployeesWithout", openConnection );
            SqlParameterCollection parameters = command.Parameters ;
            parameters.Add("@batch_id", SqlDbType.Int).Value = batchID;
            parameters.Add("@certification_id", SqlDbType.Int).Value = certificationID;
            // The cutoff date is sent as a day count from 1900, the same encoding CalendarRemarks
            // uses for its date range.
            parameters.Add("@as_of", SqlDbType.Int).Value
                = NullableDate.ConvertDateTimeToDaysPast1900(asOf);

            SqlParameter parameter = parameters.Add( "@authorized", SqlDbType.Bit);
            parameter.Direction = ParameterDirection.Output;

            DataTable table;
            // The output parameter is filled only after the reader is closed, so the table must be
            // read in full and the reader disposed before @authorized is read.
            using (IDataReader reader = command.ExecuteReader()) {
                table = Data.ConvertDataReaderToDataTable( reader );
            }
            // The cast throws if the procedure leaves @authorized NULL.
            authorized = (bool)parameter.Value ;
            return table;
        }
	}
}
