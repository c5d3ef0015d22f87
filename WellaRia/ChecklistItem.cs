using System.Data;
using System.Data.SqlClient;

namespace WellaRia {
	/// <summary>
	/// Column positions are looked up once per result set and reused for every row.
	/// </summary>
	class ChecklistItemOrdinals {
        int m_iCheckOrdinal;
        int m_iOrderOrdinal;

		/// <summary>
		/// Create new instance of ordinals storage.
		/// </summary>
		/// <param name="reader">the reader</param>
		public ChecklistItemOrdinals( IDataReader reader ) {
            m_iCheckOrdinal = reader.GetOrdinal("Check");
            m_iOrderOrdinal = reader.GetOrdinal("Order");
        }

		/// <summary>
		/// Populate a ChecklistItem object from reader data.
		/// </summary>
		/// <param name="item">the ChecklistItem object to be populated</param>
		/// <param name="reader">the reader</param>
		public void FillObjectFromReader( ChecklistItem item, IDataReader reader ) {
            item.Check = reader.GetString( m_iCheckOrdinal );
            // GetInt32 throws on a NULL order, so the procedure must return a value for every row.
            item.Order = reader.GetInt32( m_iOrderOrdinal );
        }
    }

	class ChecklistItemXOrdinals : ChecklistItemOrdinals {
        int m_iCheckIDOrdinal ;

		/// <summary>
		/// Create new instance of ordinals storage.
		/// </summary>
		/// <param name="reader">the reader</param>
		public ChecklistItemXOrdinals( IDataReader reader ) : base( reader ) {
            m_iCheckIDOrdinal = reader.GetOrdinal( "CheckID" );
        }

		/// <summary>
		/// Populate a ChecklistItemX object from reader data.
		/// </summary>
		/// <param name="item">the ChecklistItemX object to be populated</param>
		/// <param name="reader">the reader</param>
		public void FillObjectFormReader( ChecklistItemX item, IDataReader reader ) {
            FillObjectFromReader( item, reader );
            item.CheckID = reader.GetInt32( m_iCheckIDOrdinal );
        }
    }

	/// <summary>
	/// Class representing a checklist item.
	/// </summary>
	public class ChecklistItem {
		/// <summary>The checklist item</summary>
        public string Check ;
		/// <summary>The order</summary>
		public int Order ;

		/// <summary>
		/// Fill a sql statements parameters collection with this object's attributes.
		/// </summary>
		/// <param name="parameters"></param>
		public void FillParameters( SqlParameterCollection parameters ) {
			// The text parameter is declared with a size of 50, so longer text is cut at 50
			// characters or rejected, depending on the server.
			parameters.Add("@check", SqlDbType.VarChar, 50).Value = Check ;
			parameters.Add("@order", SqlDbType.Int).Value = Order ;
		}
	}

	/// <summary>
	/// Extended class representing a checklist item with item key/id.
	/// </summary>
	public class ChecklistItemX : ChecklistItem {
		/// <summary>The item key</summary>
        public int CheckID ;
    }
}
