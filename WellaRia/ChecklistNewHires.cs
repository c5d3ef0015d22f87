using System.Data ;
using System.Data.SqlClient ;
using System.Collections ;
using WelleFen ;

namespace WellaRia {
	/// <summary>
	/// Class providing database operations for 'ChecklistNewHire'.
	/// </summary>
	public class ChecklistNewHires {


		/// <summary>
		/// Delete a checklist new hire item from the database.
		/// </summary>
		/// <param name="transaction">the transaction</param>
		/// <param name="checkID">the item id</param>
		public static void Delete( SqlTransaction transaction, int checkID ) {
			Data.ExecuteCommand( transaction,
				"spChecklistNewHireDelete", "@check_id", checkID ) ;
		}

		/// <summary>
		/// Insert a checklist new hire item into the database.
		/// </summary>
		/// <param name="transaction">the transaction</param>
		/// <param name="item">the ChecklistItem object</param>
		/// <returns>The item id</returns>
		public static int Insert( SqlTransaction transaction,
                                ChecklistItem item ) {
            return MyInsert( Data.CreateSqlCommand(
                "spChecklistNewHireInsert", transaction ),
                item ) ;
		}

		/// <summary>
		/// Insert a checklist new hire item into the database.
		/// </summary>
		/// <param name="openConnection">the open database connection</param>
		/// <param name="item">the ChecklistItem object</param>
		/// <returns>The item id</returns>
		public static int Insert( SqlConnection openConnection,
                                ChecklistItem item ) {
            return MyInsert( Data.CreateSqlCommand(
                "spChecklistNewHireInsert", openConnection ),
                item ) ;
		}

        /// <summary>
        /// Shared by both Insert overloads, so connection and transaction callers send identical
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
			// The cast throws if the procedure returns no key in @check_id.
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
                    "spChecklistNewHireUpdate", openConnection ),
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
                "spChecklistNewHireUpdate", transaction ),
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
                    "spChecklistNewHireUpdate", openConnection ),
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
                "spChecklistNewHireUpdate", transaction ),
                item, checkID ) ;
        }

        private static void MyUpdate( SqlCommand command,
                                ChecklistItem item, int checkID ) {
            SqlParameterCollection parameters = command.Parameters ;
            item.FillParameters( parameters ) ;
            // The id goes in after the item fields and only selects which row is changed.
            parameters.Add("@check_id", SqlDbType.Int).Value = checkID ;
            command.ExecuteNonQuery() ;
        }

		/// <summary>
		/// List all checklist items.
		/// </summary>
		/// <param name="openConnection">the open database connection</param>
		/// <returns>An array of ChecklistItemX objects</returns>
        public static ChecklistItemX[] List( SqlConnection openConnection ) {
			// Lists every new-hire item; its order comes from the procedure.
			IDataReader reader
					= Data.ExecuteCommandReturnReader( openConnection,
                        "spChecklistNewHireList" ) ;
			ArrayList alItems = new ArrayList() ;
			try {
				ChecklistItemXOrdinals ordinals = new ChecklistItemXOrdinals( reader );
	            while ( reader.Read() ) {
	                ChecklistItemX item = new ChecklistItemX() ;
					// The FillObjectFormReader spelling is the overload that also sets CheckID.
					ordinals.FillObjectFormReader( item, reader ) ;
	                alItems.Add( item ) ;
	            }
			} finally {
				// Always closed, even when reading throws, so the connection can be used again.
				reader.Close() ;
			}
			return (ChecklistItemX[])alItems.ToArray( typeof( ChecklistItemX ) ) ;
        }
	}
}
