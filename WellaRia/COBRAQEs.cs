using System.Data ;
using System.Data.SqlClient ;
using System.Collections ;
using WelleFen ;

namespace WellaRia {
	/// <summary>
	/// Class offering database operations for COBRA qualifying events.
	/// </summary>
    public class COBRAQEs {

		/// <summary>
		/// Column positions are found by name, including "Months Coverage" with its space, so the
		/// procedure must return exactly these column names.
		/// </summary>
		class COBRAQEXOrdinals {
            int m_iTerminationOrdinal ;
			int m_iEventIDOrdinal ;
			int m_iMonthsCoverageOrdinal ;
			int m_iEventOrdinal ;

			public COBRAQEXOrdinals( IDataReader reader ) {
				m_iTerminationOrdinal = reader.GetOrdinal( "Termination" ) ;
				m_iEventIDOrdinal = reader.GetOrdinal( "EventID" ) ;
				m_iMonthsCoverageOrdinal = reader.GetOrdinal( "Months Coverage" ) ;
				m_iEventOrdinal = reader.GetOrdinal( "Event" ) ;
			}

			public void FillObjectFromReader( COBRAQEX qe, IDataReader reader ) {
				qe.Event = reader.GetString( m_iEventOrdinal ) ;
				qe.EventID = reader.GetInt32( m_iEventIDOrdinal ) ;
				qe.MonthsCoverage = reader.GetInt32( m_iMonthsCoverageOrdinal ) ;
				// GetBoolean and GetInt32 throw on NULL, so every column must hold a value.
				qe.Termination = reader.GetBoolean( m_iTerminationOrdinal ) ;
			}
		}

		/// <summary>
		/// Update a qualifying event in the database.
		/// </summary>
		/// <param name="openConnection">the open database connection</param>
		/// <param name="qe">the COBRAQEX object with the qualifying event attributes</param>
        public static void Update( SqlConnection openConnection, COBRAQEX qe ) {
            MyUpdate( Data.CreateSqlCommand(
                    "spCOBRAQEUpdate", openConnection ),
                    qe, qe.EventID ) ;
        }

		/// <summary>
		/// Update a qualifying event in the database.
		/// </summary>
		/// <param name="transaction">the transaction</param>
		/// <param name="qe">the COBRAQEX object with the qualifying event attributes</param>
        public static void Update( SqlTransaction transaction, COBRAQEX qe ) {
            MyUpdate( Data.CreateSqlCommand(
                "spCOBRAQEUpdate", transaction ),
                qe, qe.EventID ) ;
        }

		/// <summary>
		/// Update a qualifying event in the database.
		/// </summary>
		/// <param name="openConnection">the open database connection</param>
		/// <param name="qe">the COBRAQE object with the qualifying event attributes</param>
        public static void Update( SqlConnection openConnection, COBRAQE qe,
                                        int eventID ) {
            MyUpdate( Data.CreateSqlCommand(
                    "spCOBRAQEUpdate", openConnection ),
                    qe, eventID ) ;
        }

		/// <summary>
		/// Update a qualifying event in the database.
		/// </summary>
		/// <param name="transaction">the transaction</param>
		/// <param name="qe">the COBRAQE object with the qualifying event attributes</param>
        public static void Update( SqlTransaction transaction, COBRAQE qe,
                                    int eventID ) {
            MyUpdate( Data.CreateSqlCommand(
                "spCOBRAQEUpdate", transaction ),
                qe, eventID ) ;
        }

        private static void MyUpdate( SqlCommand command,
                                COBRAQE qe, int eventID ) {
            SqlParameterCollection parameters = command.Parameters ;
            qe.FillParameters( parameters ) ;
            // The id selects the row to change; the event fields are added before it.
            parameters.Add("@event_id", SqlDbType.Int).Value = eventID ;
            command.ExecuteNonQuery() ;
        }

		/// <summary>
		/// Insert a qualifying event into the database.
		/// </summary>
		/// <param name="openConnection">the open database connection</param>
		/// <param name="qe">the COBRAQE object with the qualifying event attributes</param>
		/// <returns>The new event id</returns>
        public static int Insert( SqlConnection openConnection, COBRAQE qe ) {
            return MyInsert( Data.CreateSqlCommand(
                "spCOBRAQEInsert", openConnection ),
                qe ) ;
        }

		/// <summary>
		/// Insert a qualifying event into the database.
		/// </summary>
		/// <param name="transaction">the transaction</param>
		/// <param name="qe">the COBRAQE object with the qualifying event attributes</param>
		/// <returns>The new event id</returns>
        public static int Insert( SqlTransaction transaction, COBRAQE qe ) {
            return MyInsert( Data.CreateSqlCommand(
                "spCOBRAQEInsert", transaction ),
                qe ) ;
        }

        private static int MyInsert( SqlCommand command, COBRAQE qe ) {
            SqlParameterCollection parameters = command.Parameters ;
            qe.FillParameters( parameters ) ;
			SqlParameter eventIDParam
				= parameters.Add("@event_id", SqlDbType.Int) ;
			eventIDParam.Direction = ParameterDirection.Output ;
			command.ExecuteNonQuery() ;
			// The new id is read after execution; the cast throws if the procedure leaves it NULL.
			return (int)eventIDParam.Value ;
        }

		/// <summary>
		/// Delete a qualifying event from the database.
		/// </summary>
		/// <param name="openConnection">the open database connection</param>
		/// <param name="eventID">the qualifying event id</param>
        public static void Delete( SqlConnection openConnection, int eventID ) {
            Data.ExecuteCommand( openConnection,
                "spCOBRAQEDelete", "@event_id", eventID ) ;
        }

		/// <summary>
		/// Delete a qualifying event from the database.
		/// </summary>
		/// <param name="transaction">the transaction</param>
		/// <param name="eventID">the qualifying event id</param>
        public static void Delete( SqlTransaction transaction, int eventID ) {
            Data.ExecuteCommand( transaction,
                "spCOBRAQEDelete", "@event_id", eventID ) ;
        }

		/// <summary>
		/// Select a qualifying event from the database.
		/// </summary>
		/// <param name="openConnection">the open database connection</param>
		/// <param name="eventID">the qualifying event id</param>
		/// <returns>A COBRAQEX object representing the qualifying event</returns>
        public static COBRAQEX Select( SqlConnection openConnection, int eventID ) {
            return MySelect( Data.ExecuteCommandReturnReader( openConnection,
                "spCOBRAQEX", "@event_id", eventID ) ) ;
        }


		/// <summary>
		/// Select a qualifying event from the database.
		/// </summary>
		/// <param name="transaction">the transaction</param>
		/// <param name="eventID">the qualifying event id</param>
		/// <returns>A COBRAQEX object representing the qualifying event</returns>
        public static COBRAQEX Select( SqlTransaction transaction, int eventID ) {
            return MySelect( Data.ExecuteCommandReturnReader( transaction,
                "spCOBRAQEX", "@event_id", eventID ) ) ;
        }

		/// <summary>
		/// Ordinals are looked up only once a row exists; an empty result returns null. The reader
		/// is always closed.
		/// </summary>
		private static COBRAQEX MySelect( IDataReader reader ) {
			COBRAQEX qe ;
            try {
                if (reader.Read()) {
                    qe = new COBRAQEX() ;
					COBRAQEXOrdinals ordinals = new COBRAQEXOrdinals( reader ) ;
					ordinals.FillObjectFromReader( qe, reader ) ;
				} else {
					qe = null ;
				}
			} finally {
                reader.Close();
			}
			return qe ;
		}

		/// <summary>
		/// Return an IDataReader cursor on the list of all qualifying events in the database.
		/// </summary>
		/// <param name="openConnection">the open database connection</param>
		/// <returns>An IDataReader containing all qualifying events</returns>
		public static IDataReader ListAsReader( SqlConnection openConnection ) {
            SqlCommand command = Data.CreateSqlCommand(
					"spCOBRAQEList", openConnection ) ;
            // The caller owns the reader and must close it. There is no version check here, unlike
            // List.
            return command.ExecuteReader();
		}

		/// <summary>
		/// Return an array of all qualifying events in the database.
		/// </summary>
		/// <param name="openConnection">the open database connection</param>
		/// <returns>An array of type COBRAQEX containing all qualifying events</returns>
		public static COBRAQEX[] List( SqlConnection openConnection ) {
			int serverVersion = Company.GetServerVersion( openConnection );
			// Databases below version 56 get an empty array instead of a call to the procedure.
			if ( serverVersion < 56 ) {
				return new COBRAQEX[ 0 ];
			}
			IDataReader reader = ListAsReader( openConnection );
			ArrayList alItems = new ArrayList();
			try {
				COBRAQEXOrdinals ordinals = new COBRAQEXOrdinals( reader );
				while ( reader.Read() ) {
					COBRAQEX qe = new COBRAQEX();
					ordinals.FillObjectFromReader( qe, reader );
					alItems.Add( qe ) ;
				}
			} finally {
				reader.Close() ;
			}
			// No rows give an empty array, never null.
			return (COBRAQEX[])alItems.ToArray( typeof( COBRAQEX ) ) ;
		}
    }
}
