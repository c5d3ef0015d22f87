using System.Data ;
using System.Data.SqlClient ;
using WelleFen ;

namespace WellaRia {
	/// <summary>
	/// Class representing a COBRA qualifying event.
	/// </summary>
    public class COBRAQE {
		/// <summary>The qualifying event</summary>
		public string Event ;
		/// <summary>The month coverage</summary>
		public int MonthsCoverage ;
		/// <summary>The termination flag</summary>
		public bool Termination ;


		/// <summary>
		/// Fill a sql statements parameters collection with this object's attributes.
		/// </summary>
		/// <param name="parameters">the parameters collection</param>
		internal void FillParameters( SqlParameterCollection parameters ) {
			// Event is declared with a size of 50, so longer text is cut at 50 characters or
			// rejected, depending on the server.
			parameters.Add( "@event", SqlDbType.VarChar, 50 ).Value = Event ;
			parameters.Add( "@months_coverage", SqlDbType.Int ).Value = MonthsCoverage ;
			// The flag is sent as a SQL bit.
			parameters.Add( "@termination", SqlDbType.Bit ).Value = Termination ;
		}

		/// <summary>
		/// Update the qualifying event in the database with this object.
		/// </summary>
		/// <param name="openConnection">the open database connection</param>
		/// <param name="eventID">the qualifying event id</param>
        public void Update( SqlConnection openConnection, int eventID ) {
            // The id is passed separately because this base class holds no key of its own.
            COBRAQEs.Update( openConnection, this, eventID ) ;
        }

		/// <summary>
		/// Update the qualifying event in the database with this object.
		/// </summary>
		/// <param name="transaction">the transaction</param>
		/// <param name="eventID">the qualifying event id</param>
        public void Update( SqlTransaction transaction, int eventID ) {
            COBRAQEs.Update( transaction, this, eventID ) ;
        }

		/// <summary>
		/// Insert the qualifying event into the database with this object.
		/// </summary>
		/// <param name="openConnection">the open database connection</param>
		/// <returns>The new event id</returns>
        public int Insert( SqlConnection openConnection ) {
            return COBRAQEs.Insert( openConnection, this ) ;
        }

		/// <summary>
		/// Insert the qualifying event into the database with this object.
		/// </summary>
		/// <param name="transaction">the transaction</param>
		/// <returns>The new event id</returns>
        public int Insert( SqlTransaction transaction ) {
            return COBRAQEs.Insert( transaction, this ) ;
        }
    }

	/// <summary>
	/// Extended class representing a COBRA qualifying event with event key/id.
	/// </summary>
    public class COBRAQEX : COBRAQE, IListItem {
		/// <summary>The item key</summary>
        public int EventID ;

		/// <summary>
		/// Implemented explicitly, so Key and Text are visible only through an IListItem reference.
		/// </summary>
		int IListItem.Key {
			get {
				return EventID ;
			}
		}

		string IListItem.Text {
			get {
				return Event ;
			}
			set {
				// Setting the list text renames the event in memory only; it is saved only when
				// Update is called.
				Event = value ;
			}
		}

		/// <summary>
		/// Update the qualifying event in the database with this object.
		/// </summary>
		/// <param name="openConnection">the open database connection</param>
        public void Update( SqlConnection openConnection ) {
            // Uses the object's own EventID as the key of the row to change.
            COBRAQEs.Update( openConnection, this, EventID ) ;
        }

		/// <summary>
		/// Update the qualifying event in the database with this object.
		/// </summary>
		/// <param name="transaction">the transaction</param>
        public void Update( SqlTransaction transaction ) {
            COBRAQEs.Update( transaction, this, EventID ) ;
        }
    }
}
