using System.Data ;
using System.Data.SqlClient ;
using System.Collections ;
using WelleFen ;

namespace WellaRia {
	/// <summary>
	/// Class providing database operations for 'ChecklistExitInterview'.
	/// </summary>
	public class ChecklistExitInterviews {

		/// <summary>
		/// Delete a checklist exit interview item from the database.
		/// </summary>
		/// <param name="transaction">the transaction</param>
		/// <param name="checkID">the item id</param>
		public static void Delete( SqlTransaction transaction, int checkID ) {
			Data.ExecuteCommand( transaction,
				"spChecklistExitInterviewDelete", "@check_id", checkID ) ;
		}

		/// <summary>
		/// Insert a checklist exit interview item into the database.
		/// </summary>
		/// <param name="transaction">the transaction</param>
		/// <param name="item">the ChecklistItem object</param>
		/// <returns>The item id</returns>
		public static int Insert( SqlTransaction transaction,
                                ChecklistItem item ) {
            return MyInsert( Data.CreateSqlCommand(
                "spChecklistExitInterviewInsert", transaction ),
                item ) ;
		}

		/// <summary>
		/// Insert a checklist exit interview item into the database.
		/// </summary>
		/// <param name="openConnection">the open database connection</param>
		/// <param name="item">the ChecklistItem object</param>
		/// <returns>The item id</returns>
		public static int Insert( SqlConnection openConnection,
                                ChecklistItem item ) {
            return MyInsert( Data.CreateSqlCommand(
                "spChecklistExitInterviewInsert", openConnection ),
                item ) ;
		}

        /// <summary>
        /// Shared by both Insert overloads, so the connection and transaction paths send the same
        /// parameters.
        /// </summary>
        private static int MyInsert( SqlCommand command,
                                ChecklistItem item ) {
            SqlParameterCollection parameters = command.Parameters ;
            item.FillParameters( parameters ) ;
			SqlParameter checkIDParam
				= parameters.Add("@check_id", SqlDbType.Int) ;
			checkIDParam.Direction = ParameterDirection.Output ;
			command.ExecuteNonQuery() ;
			// The new key is read from the output parameter after execution; the cast throws if it
			// comes back NULL.
			return (int)checkIDParam.Value ;
        }

		/// <summary>
		/// Update an item in the database.
		/// </summary>
		/// <param name="openConnection">the open database connection</param>
		/// <param name="item">the ChecklistItemX object</param>
		public static void Update( SqlConnection openConnection,
                ChecklistItemX item ) {
            MyUpdate( Data.CreateSqlCommand(
                    "spChecklistExitInterviewUpdate", openConnection ),
                    item, item.CheckID ) ;
        }

		/// <summary>
		/// Update an item in the database.
		/// </summary>
		/// <param name="transaction">the transaction</param>
		/// <param name="item">the ChecklistItemX object</param>
		public static void Update( SqlTransaction transaction,
                           ChecklistItemX item ) {
            MyUpdate( Data.CreateSqlCommand(
                "spChecklistExitInterviewUpdate", transaction ),
                item, item.CheckID ) ;
        }

		/// <summary>
		/// Update an item in the database.
		/// </summary>
		/// <param name="openConnection">the open database connection</param>
		/// <param name="item">the ChecklistItem object</param>
		/// <param name="checkID">the item id</param>
		public static void Update( SqlConnection openConnection,
                ChecklistItem item, int checkID ) {
            MyUpdate( Data.CreateSqlCommand(
                    "spChecklistExitInterviewUpdate", openConnection ),
                    item, checkID ) ;
        }

		/// <summary>
		/// Update an item in the database.
		/// </summary>
		/// <param name="transaction">the transaction</param>
		/// <param name="item">the ChecklistItem object</param>
		/// <param name="checkID">the item id</param>
		public static void Update( SqlTransaction transaction,
                           ChecklistItem item, int checkID ) {
            MyUpdate( Data.CreateSqlCommand(
                "spChecklistExitInterviewUpdate", transaction ),
                item, checkID ) ;
        }

        private static void MyUpdate( SqlCommand command,
                                ChecklistItem item, int checkID ) {
            SqlParameterCollection parameters = command.Parameters ;
            item.FillParameters( parameters ) ;
            // The id is added after the item fields and selects which row the procedure changes.
            parameters.Add("@check_id", SqlDbType.Int).Value = checkID ;
            command.ExecuteNonQuery() ;
        }

		/// <summary>
		/// List all checklist items.
		/// </summary>
		/// <param name="openConnection">the open database connection</param>
		/// <returns>An array of ChecklistItemX objects</returns>
        public static ChecklistItemX[] List( SqlConnection openConnection ) {
			// Only the procedure name is passed, so the list holds every item; its order comes
			// from the procedure.
			IDataReader reader
					= Data.ExecuteCommandReturnReader( openConnection,
                        "spChecklistExitInterviewList" ) ;
			ArrayList alItems = new ArrayList() ;
			try {
				ChecklistItemXOrdinals ordinals = new ChecklistItemXOrdinals( reader );
	            while ( reader.Read() ) {
	                ChecklistItemX item = new ChecklistItemX() ;
					// Uses the FillObjectFormReader spelling so that CheckID is filled as well as
					// the base fields.
					ordinals.FillObjectFormReader( item, reader ) ;
	                alItems.Add( item ) ;
	            }
			} finally {
				// Closed in finally so a failed read does not leave the connection busy.
				reader.Close() ;
			}
			// No rows give an empty array, never null.
			return (ChecklistItemX[])alItems.ToArray( typeof( ChecklistItemX ) ) ;
        }
	}
}
